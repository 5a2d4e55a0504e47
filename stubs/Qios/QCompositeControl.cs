// Plain stand-in for Qios.DevSuite.Components (a commercial UI library that no registry serves):
// the control that shows composite parts. It lays its parts out, paints them, marks the item
// under the pointer (SelectedItemChanged), activates the clicked item and scrolls a long list with
// the wheel.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components {
	/// <summary>
	/// A private group arranges the parts inside the border width and paints them. Layout is redone
	/// directly on resize and wheel scrolling. After configuration changes, EndInit or handle
	/// creation, it is redone through one posted BeginInvoke call, and the layoutPending flag
	/// merges repeated requests into that one call. SelectedItem updates the tooltip, repaints and
	/// raises its event only when the item actually changes. An item is activated only when the
	/// left button is pressed and released over the same selectable item.
	/// </summary>
	public class QCompositeControl : Control, ISupportInitialize {
		private readonly QPartCollection items;
		private readonly LayoutGroup root;
		private readonly ToolTip toolTip = new ToolTip();
		private QCompositeEventHandler selectedItemChanged;
		private QCompositeItem selectedItem;
		private QCompositeItem pressedItem;
		private bool layoutPending;

		public QCompositeControl() {
			items = new QPartCollection(this);
			root = new LayoutGroup(this);
			root.Configuration.Changed = RequestLayout;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
		}

		public QPartCollection Items { get { return items; } }
		public Form ParentForm { get { return FindForm(); } }
		public QPartConfiguration Configuration { get { return root.Configuration; } }
		public QColorScheme ColorScheme { get { return root.ColorScheme; } }

		[DefaultValue(false)]
		public bool Focusable {
			get { return GetStyle(ControlStyles.Selectable); }
			set { SetStyle(ControlStyles.Selectable, value); }
		}

		/// <summary>Raised with the item under the pointer, and with null when it leaves.</summary>
		public event QCompositeEventHandler SelectedItemChanged {
			add { selectedItemChanged += value; }
			remove { selectedItemChanged -= value; }
		}

		public QCompositeItem SelectedItem {
			get { return selectedItem; }
			set {
				if (selectedItem == value)
					return;
				selectedItem = value;
				toolTip.SetToolTip(this, value != null ? value.ToolTipText : null);
				Invalidate();
				if (selectedItemChanged != null)
					selectedItemChanged(this, new QCompositeEventArgs(value));
			}
		}

		void ISupportInitialize.BeginInit() { }

		void ISupportInitialize.EndInit() {
			RequestLayout();
		}

		internal void OnPartRemoved(QPart part) {
			for (QPart p = selectedItem; p != null; p = p.Parent) {
				if (p == part) {
					selectedItem = null;
					break;
				}
			}
			pressedItem = null;
		}

		/// <summary>Lays the parts out again at the next chance, and repaints.</summary>
		internal void RequestLayout() {
			Invalidate();
			if (!layoutPending && IsHandleCreated) {
				layoutPending = true;
				BeginInvoke((MethodInvoker)LayoutParts);
			}
		}

		internal void LayoutParts() {
			layoutPending = false;
			if (IsDisposed)
				return;
			using (Graphics graphics = CreateGraphics()) {
				int border = Configuration.Appearance.BorderWidth;
				root.Arrange(graphics, Font, Rectangle.Inflate(ClientRectangle, -border, -border));
			}
			Invalidate();
		}

		/// <summary>Lays out and paints the control's own parts with the control's configuration;
		/// the parts keep the control as their owner.</summary>
		private sealed class LayoutGroup : QCompositeGroup {
			private readonly QCompositeControl control;

			public LayoutGroup(QCompositeControl control) {
				this.control = control;
			}

			internal override System.Collections.Generic.IList<QPart> Children { get { return control.items; } }
		}

		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			RequestLayout();
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			if (IsHandleCreated)
				LayoutParts();
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			root.Paint(e.Graphics, Font);
			int border = Configuration.Appearance.BorderWidth;
			if (border > 0) {
				Color color = ColorScheme.CompositeBorder.Current;
				using (Pen pen = new Pen(color.IsEmpty ? SystemColors.ControlDark : color, border)) {
					pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
				}
			}
		}

		private QCompositeItem FindItemAt(Point point) {
			QCompositeItem item = root.FindItemAt(point);
			return item != null && item.Selectable ? item : null;
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			SelectedItem = FindItemAt(e.Location);
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			SelectedItem = null;
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if (Focusable)
				Focus();
			pressedItem = e.Button == MouseButtons.Left ? FindItemAt(e.Location) : null;
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			QCompositeItem item = FindItemAt(e.Location);
			if (item != null && item == pressedItem)
				item.Activate(QCompositeActivationType.Mouse);
			pressedItem = null;
		}

		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);
			QCompositeGroup group = root.FindScrollableAt(e.Location);
			if (group != null) {
				group.ScrollOffset = Math.Max(0, Math.Min(group.ScrollExtent, group.ScrollOffset - e.Delta / 120 * 24));
				LayoutParts();
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
