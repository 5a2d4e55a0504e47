// Plain stand-in for Qios.DevSuite.Components (a commercial UI library that no registry serves):
// the input box, a text box that turns into a drop-down list of its Items when its
// Configuration.InputStyle asks for one. Keys, focus and text changes of the inner box are raised
// as this control's own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components {
	/// <summary>
	/// An inner TextBox is replaced, once, by a ComboBox in drop-down-list style when InputStyle
	/// becomes DropDownList, and that ComboBox is refilled from Items on each Add or AddRange. Both
	/// the configuration and the item collection call back into the box through their Changed
	/// delegates, which the QInputBox constructor assigns. While the grey CueText is shown, Text
	/// reports an empty string, and the cueChanging flag keeps the cue's own edits from raising
	/// TextChanged.
	/// </summary>
	public class QInputBoxConfiguration {
		internal Action Changed;
		private QInputBoxStyle inputStyle;

		public QInputBoxStyle InputStyle {
			get { return inputStyle; }
			set {
				inputStyle = value;
				if (Changed != null)
					Changed();
			}
		}
	}

	public class QInputBoxItemCollection : List<string> {
		internal Action Changed;

		public new void Add(string item) {
			base.Add(item);
			Changed();
		}

		public new void AddRange(IEnumerable<string> items) {
			base.AddRange(items);
			Changed();
		}
	}

	public class QInputBox : Control {
		private readonly QInputBoxConfiguration configuration = new QInputBoxConfiguration();
		private readonly QInputBoxItemCollection items = new QInputBoxItemCollection();
		private readonly QAppearance appearance = new QAppearance();
		private readonly TextBox textBox = new TextBox();
		private ComboBox comboBox;
		private string cueText;

		public QInputBox() {
			Hook(textBox);
			textBox.Dock = DockStyle.Fill;
			Controls.Add(textBox);
			configuration.Changed = UpdateStyle;
			items.Changed = UpdateItems;
		}

		public QInputBoxConfiguration Configuration { get { return configuration; } }
		public QInputBoxItemCollection Items { get { return items; } }
		public QAppearance Appearance { get { return appearance; } }

		private Control Inner { get { return comboBox != null ? (Control)comboBox : textBox; } }

		private void Hook(Control inner) {
			inner.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
			inner.GotFocus += delegate { OnGotFocus(EventArgs.Empty); };
			inner.LostFocus += delegate { OnLostFocus(EventArgs.Empty); };
			inner.TextChanged += delegate { if (!cueChanging) OnTextChanged(EventArgs.Empty); };
		}

		private void UpdateStyle() {
			if (configuration.InputStyle != QInputBoxStyle.DropDownList || comboBox != null)
				return;
			comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Dock = DockStyle.Fill;
			comboBox.Font = Font;
			Hook(comboBox);
			comboBox.SelectedIndexChanged += delegate { OnTextChanged(EventArgs.Empty); };
			Controls.Remove(textBox);
			Controls.Add(comboBox);
			UpdateItems();
		}

		private void UpdateItems() {
			if (comboBox == null)
				return;
			comboBox.Items.Clear();
			comboBox.Items.AddRange(items.ToArray());
		}

		public override string Text {
			get { return comboBox != null ? (comboBox.SelectedItem as string ?? string.Empty) : cueShown ? string.Empty : textBox.Text; }
			set {
				if (comboBox != null) {
					int index = comboBox.Items.IndexOf(value ?? string.Empty);
					comboBox.SelectedIndex = index;
				} else {
					HideCue();
					textBox.Text = value;
					ShowCue();
				}
			}
		}

		public override Font Font {
			get { return base.Font; }
			set {
				base.Font = value;
				textBox.Font = value;
				if (comboBox != null)
					comboBox.Font = value;
			}
		}

		public bool Multiline {
			get { return textBox.Multiline; }
			set { textBox.Multiline = value; }
		}

		public bool ReadOnly {
			get { return textBox.ReadOnly; }
			set { textBox.ReadOnly = value; }
		}

		public bool WordWrap {
			get { return textBox.WordWrap; }
			set { textBox.WordWrap = value; }
		}

		public ScrollBars ScrollBars {
			get { return textBox.ScrollBars; }
			set { textBox.ScrollBars = value; }
		}

		/// <summary>Shown in grey while the box is empty and not focused.</summary>
		public string CueText {
			get { return cueText; }
			set {
				cueText = value;
				ShowCue();
				textBox.GotFocus += delegate { HideCue(); };
				textBox.LostFocus += delegate { ShowCue(); };
			}
		}

		private bool cueShown;
		private bool cueChanging;

		private void ShowCue() {
			if (cueShown || textBox.Text.Length > 0 || textBox.Focused || string.IsNullOrEmpty(cueText))
				return;
			cueShown = true;
			cueChanging = true;
			textBox.ForeColor = SystemColors.GrayText;
			textBox.Text = cueText;
			cueChanging = false;
		}

		private void HideCue() {
			if (!cueShown)
				return;
			cueShown = false;
			cueChanging = true;
			textBox.Text = string.Empty;
			textBox.ForeColor = SystemColors.WindowText;
			cueChanging = false;
		}

		public void AppendText(string text) {
			textBox.AppendText(text);
		}

		public void Clear() {
			textBox.Clear();
		}

		public void SelectAll() {
			if (comboBox == null)
				textBox.SelectAll();
		}

		public new bool Focus() {
			return Inner.Focus();
		}
	}
}
