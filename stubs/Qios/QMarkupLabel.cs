// Plain stand-in for Qios.DevSuite.Components (a commercial UI library that no registry serves):
// a label that shows markup text (<p>, <br>, <b>, <a href>, custom styles such as <h1>, and
// entities) as wrapped text with links; a click on a link calls OnElementLinkClick with its HRef.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Qios.DevSuite.Components {
	/// <summary>
	/// Parse splits MarkupText into word fragments and line-break fragments, and each word fragment
	/// carries its own font and optional link target. A break is added for br, for an opening p
	/// that does not follow a break, for a closing p, and for a closing custom tag with
	/// NewLineAfter. Parsing reruns whenever the markup, LocalFont or Font changes. Each paint
	/// re-wraps the fragments at the client width, and GetPreferredSize uses the same arrangement
	/// to report the height. OnElementLinkClick has an empty body here.
	/// </summary>
	public class QMarkupTextStyle {
		public QMarkupTextStyle(string tagName) {
			TagName = tagName;
		}

		public string TagName { get; private set; }
		public QFontDefinition FontDefinition { get; set; }
		public bool NewLineAfter { get; set; }
		public QTristateBool WrapText { get; set; }
	}

	public class QMarkupTextStyleCollection : List<QMarkupTextStyle> { }

	public class QMarkupTextElementEventArgs : EventArgs {
		public QMarkupTextElementEventArgs(string href) {
			HRef = href;
		}

		public string HRef { get; private set; }
	}

	public class QMarkupLabel : Control {
		private static readonly Regex token = new Regex(@"<(/?)([A-Za-z0-9]+)([^>]*?)(/?)>|[^<]+");
		private static readonly Regex hrefAttribute = new Regex("href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase);
		private readonly QMarkupTextStyleCollection customStyles = new QMarkupTextStyleCollection();
		private readonly List<Fragment> fragments = new List<Fragment>();
		private string markupText = string.Empty;
		private string plainText = string.Empty;
		private Font localFont;

		private sealed class Fragment {
			public string Text;
			public Font Font;
			public string HRef;
			public bool LineBreak;
			public Rectangle Bounds;
		}

		public QMarkupLabel() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		public QMarkupTextStyleCollection CustomStyles { get { return customStyles; } }

		public Font LocalFont {
			get { return localFont; }
			set {
				localFont = value;
				Parse();
			}
		}

		public string MarkupText {
			get { return markupText; }
			set {
				markupText = value ?? string.Empty;
				Parse();
			}
		}

		/// <summary>The markup's text without its tags.</summary>
		public override string Text {
			get { return plainText; }
			set { MarkupText = value; }
		}

		protected virtual void OnElementLinkClick(QMarkupTextElementEventArgs e) {
		}

		private Font BaseFont { get { return localFont ?? Font; } }

		private void Parse() {
			fragments.Clear();
			StringBuilder plain = new StringBuilder();
			Stack<string> open = new Stack<string>();
			bool bold = false;
			string href = null;
			QMarkupTextStyle style = null;
			foreach (Match match in token.Matches(markupText)) {
				if (!match.Groups[2].Success) {
					string text = WebUtility.HtmlDecode(Regex.Replace(match.Value, @"\s+", " "));
					plain.Append(text);
					foreach (string word in Regex.Split(text, @"(?<= )")) {
						if (word.Length == 0)
							continue;
						Font font = style != null ? style.FontDefinition.CreateFont(BaseFont)
							: new Font(BaseFont, bold ? FontStyle.Bold : href != null ? FontStyle.Underline : FontStyle.Regular);
						fragments.Add(new Fragment { Text = word, Font = font, HRef = href });
					}
					continue;
				}
				string name = match.Groups[2].Value.ToLowerInvariant();
				bool closing = match.Groups[1].Value == "/";
				bool selfClosing = match.Groups[4].Value == "/";
				QMarkupTextStyle custom = customStyles.Find(s => s.TagName == name);
				bool afterBreak = fragments.Count == 0 || fragments[fragments.Count - 1].LineBreak;
				if (name == "br" || (!closing && name == "p" && !afterBreak)) {
					fragments.Add(new Fragment { LineBreak = true });
					plain.Append(Environment.NewLine);
				}
				if (closing && (name == "p" || (custom != null && custom.NewLineAfter))) {
					fragments.Add(new Fragment { LineBreak = true });
					plain.Append(Environment.NewLine);
				}
				if (selfClosing)
					continue;
				if (name == "b" || name == "strong")
					bold = !closing;
				else if (name == "a")
					href = closing ? null : hrefAttribute.Match(match.Groups[3].Value).Groups[1].Value;
				else if (custom != null)
					style = closing ? null : custom;
			}
			plainText = plain.ToString().Trim();
			Invalidate();
		}

		private static int Measure(Graphics graphics, string text, Font font) {
			const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix;
			string trimmed = text.TrimEnd(' ');
			int width = TextRenderer.MeasureText(graphics, trimmed, font, Size.Empty, flags).Width;
			if (trimmed.Length < text.Length)
				width += TextRenderer.MeasureText(graphics, "a a", font, Size.Empty, flags).Width - TextRenderer.MeasureText(graphics, "aa", font, Size.Empty, flags).Width;
			return width;
		}

		/// <summary>The height the text needs when wrapped at the given width.</summary>
		public override Size GetPreferredSize(Size proposedSize) {
			using (Graphics graphics = CreateGraphics())
				return new Size(proposedSize.Width, Arrange(graphics, proposedSize.Width > 0 ? proposedSize.Width : ClientSize.Width));
		}

		private int Arrange(Graphics graphics) {
			return Arrange(graphics, ClientSize.Width);
		}

		private int Arrange(Graphics graphics, int width) {
			int x = 0, y = 0, lineHeight = BaseFont.Height;
			foreach (Fragment fragment in fragments) {
				if (fragment.LineBreak) {
					x = 0;
					y += lineHeight;
					lineHeight = BaseFont.Height;
					continue;
				}
				Size size = new Size(Measure(graphics, fragment.Text, fragment.Font), fragment.Font.Height);
				if (x > 0 && x + size.Width > width) {
					x = 0;
					y += lineHeight;
					lineHeight = BaseFont.Height;
					if (fragment.Text == " ")
						continue;
				}
				fragment.Bounds = new Rectangle(x, y, size.Width, size.Height);
				x += size.Width;
				lineHeight = Math.Max(lineHeight, size.Height);
			}
			return x > 0 ? y + lineHeight : y;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Arrange(e.Graphics);
			foreach (Fragment fragment in fragments) {
				if (!fragment.LineBreak)
					TextRenderer.DrawText(e.Graphics, fragment.Text, fragment.Font, fragment.Bounds.Location,
						fragment.HRef != null ? Color.Blue : ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
			}
		}

		private Fragment LinkAt(Point point) {
			return fragments.Find(f => f.HRef != null && f.Bounds.Contains(point));
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			Cursor = LinkAt(e.Location) != null ? Cursors.Hand : Cursors.Default;
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			Fragment link = LinkAt(e.Location);
			if (link != null)
				OnElementLinkClick(new QMarkupTextElementEventArgs(link.HRef));
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			Parse();
		}
	}
}
