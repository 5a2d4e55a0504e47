// Plain stand-in for Qios.DevSuite.Components (a commercial UI library that no registry serves):
// a tab control whose pages have their buttons on a strip at the left, drawn by the strip's
// painter in ButtonOrder. A click on a button, or ActivateNext/PreviousTabPage, changes the page
// and raises ActivePageChanging before and ActivePageChanged after.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components {
	/// <summary>
	/// Every child QTabPage is a page, and pages are ordered by ButtonOrder. On each layout or
	/// added control, the left strip's buttons are rebuilt top-down from the button-area margin, 30
	/// pixels high unless the button MinimumSize sets a height. Each page is sized to the area
	/// right of the fixed 130-pixel strip, and only the active page stays visible. The strip is
	/// painted only while some button is active. The change events fire only when both the old and
	/// the new page are non-null, so the first activation raises neither.
	/// </summary>
	public class QTabPageChangeEventArgs : EventArgs {
		public QTabPageChangeEventArgs(QTabPage fromPage, QTabPage toPage) {
			FromPage = fromPage;
			ToPage = toPage;
		}

		public QTabPage FromPage { get; private set; }
		public QTabPage ToPage { get; private set; }
	}

	public delegate void QTabPageChangeEventHandler(object sender, QTabPageChangeEventArgs e);

	public class QTabButtonAppearance : QAppearance { }

	public class QTabButtonConfiguration {
		public QTabButtonAppearance Appearance { get; } = new QTabButtonAppearance();
		public Size MinimumSize { get; set; }
		public QPadding Padding { get; set; }
	}

	public class QTabStripConfiguration {
		public bool ButtonAreaClip { get; set; }
		public QMargin ButtonAreaMargin { get; set; }
		public QTabButtonConfiguration ButtonConfiguration { get; } = new QTabButtonConfiguration();
		public int ButtonSpacing { get; set; }
		public QFontStyle FontStyleHot { get; set; }
		public bool StripVisibleWithoutButtons { get; set; }
	}

	public class QToolTipConfiguration {
		public bool ShowOnHover { get; set; }
	}

	public class QTabPage : Panel {
		private readonly QColorScheme colorScheme = new QColorScheme();

		public QTabPage() {
			BackColor = Color.White;
		}

		public QTabButtonDockStyle ButtonDockStyle { get; set; }
		public int ButtonOrder { get; set; }
		public Guid PersistGuid { get; set; }
		public QColorScheme ColorScheme { get { return colorScheme; } }
	}

	public class QTabButton {
		internal QTabButton(QTabPage page) {
			Page = page;
		}

		public QTabPage Page { get; private set; }
		public bool IsActivated { get; internal set; }
		public int ButtonOrder { get { return Page.ButtonOrder; } }
		public Rectangle Bounds { get; internal set; }
		public Rectangle BoundsToControl { get; internal set; }
	}

	public class QTabStrip {
		private QTabStripPainter painter = new QTabStripPainter();

		internal QTabStrip(QTabStripConfiguration configuration) {
			Configuration = configuration;
		}

		public QTabStripPainter Painter {
			get { return painter; }
			set { painter = value ?? new QTabStripPainter(); }
		}

		public QTabStripConfiguration Configuration { get; private set; }
		public Rectangle Bounds { get; internal set; }
		public QTabButton ActiveButton { get; internal set; }
		public List<QTabButton> Buttons { get; } = new List<QTabButton>();
	}

	/// <summary>Draws the strip background and each button's background and content.</summary>
	public class QTabStripPainter : IDisposable {
		public virtual void DrawTabStrip(QTabStrip tabStrip, Graphics graphics) {
			graphics.FillRectangle(Brushes.White, tabStrip.Bounds);
			foreach (QTabButton button in tabStrip.Buttons) {
				QTabButtonConfiguration configuration = tabStrip.Configuration.ButtonConfiguration;
				DrawTabButtonBackground(button, configuration, tabStrip.Configuration, configuration.Appearance,
					button.Bounds, button.BoundsToControl, DockStyle.Left, Color.White, Color.White, Color.White, graphics);
				QPadding padding = configuration.Padding;
				Rectangle content = new Rectangle(button.Bounds.X + padding.Left, button.Bounds.Y + padding.Top,
					button.Bounds.Width - padding.Left - padding.Right, button.Bounds.Height - padding.Top - padding.Bottom);
				DrawTabButtonContent(button, configuration, button.Page.Text, null, Color.Empty, Color.Empty,
					button.IsActivated ? Color.FromArgb(133, 199, 36) : Color.FromArgb(7, 46, 1), SystemFonts.DefaultFont, content, graphics);
			}
		}

		protected virtual void DrawTabButtonBackground(QTabButton button, QTabButtonConfiguration buttonConfiguration, QTabStripConfiguration stripConfiguration, QTabButtonAppearance buttonAppearance, Rectangle buttonBounds, Rectangle controlAndButtonBounds, DockStyle dockStyle, Color backColor1, Color backColor2, Color borderColor, Graphics graphics) {
			using (Brush brush = new SolidBrush(button.IsActivated ? Color.FromArgb(238, 232, 218) : Color.FromArgb(255, 202, 0)))
				graphics.FillRectangle(brush, buttonBounds);
		}

		protected virtual void DrawTabButtonContent(QTabButton button, QTabButtonConfiguration buttonConfiguration, string text, Icon icon, Color replaceColor, Color replaceColorWith, Color textColor, Font font, Rectangle bounds, Graphics graphics) {
			using (Font usable = QPart.Usable(font))
				TextRenderer.DrawText(graphics, text, usable, bounds, textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) { }
	}

	public class QTabControl : Control, ISupportInitialize {
		private const int StripWidth = 130;
		private readonly QTabStripConfiguration stripConfiguration = new QTabStripConfiguration();
		private readonly QTabStrip stripLeft;
		private QTabPage activeTabPage;
		private QTabPageChangeEventHandler activePageChanging;
		private QTabPageChangeEventHandler activePageChanged;

		public QTabControl() {
			stripLeft = new QTabStrip(stripConfiguration);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public QAppearance Appearance { get; } = new QAppearance();
		public QTabStrip TabStripLeft { get { return stripLeft; } }
		public QTabStripConfiguration TabStripLeftConfiguration { get { return stripConfiguration; } }
		public QToolTipConfiguration ToolTipConfiguration { get; } = new QToolTipConfiguration();
		public bool FocusTabButtons { get; set; }
		public Guid PersistGuid { get; set; }

		public event QTabPageChangeEventHandler ActivePageChanging {
			add { activePageChanging += value; }
			remove { activePageChanging -= value; }
		}

		public event QTabPageChangeEventHandler ActivePageChanged {
			add { activePageChanged += value; }
			remove { activePageChanged -= value; }
		}

		void ISupportInitialize.BeginInit() { }

		void ISupportInitialize.EndInit() {
			PerformLayout();
		}

		private List<QTabPage> Pages {
			get {
				List<QTabPage> pages = new List<QTabPage>();
				foreach (Control control in Controls) {
					if (control is QTabPage)
						pages.Add((QTabPage)control);
				}
				pages.Sort((a, b) => a.ButtonOrder.CompareTo(b.ButtonOrder));
				return pages;
			}
		}

		public QTabPage ActiveTabPage {
			get { return activeTabPage; }
			set {
				QTabPage old = activeTabPage;
				if (old == value)
					return;
				bool notify = old != null && value != null;
				if (notify && activePageChanging != null)
					activePageChanging(this, new QTabPageChangeEventArgs(old, value));
				activeTabPage = value;
				UpdatePages();
				if (notify && activePageChanged != null)
					activePageChanged(this, new QTabPageChangeEventArgs(old, value));
			}
		}

		public QTabPage GetNextAccessibleTabPage(QTabPage page, bool wrap) {
			List<QTabPage> pages = Pages;
			int index = pages.IndexOf(page) + 1;
			return index < pages.Count ? pages[index] : (wrap && pages.Count > 0 ? pages[0] : null);
		}

		public QTabPage GetPreviousAccessibleTabPage(QTabPage page, bool wrap) {
			List<QTabPage> pages = Pages;
			int index = pages.IndexOf(page) - 1;
			return index >= 0 ? pages[index] : (wrap && pages.Count > 0 ? pages[pages.Count - 1] : null);
		}

		public void ActivateNextTabPage(bool wrap) {
			QTabPage page = GetNextAccessibleTabPage(activeTabPage, wrap);
			if (page != null)
				ActiveTabPage = page;
		}

		public void ActivatePreviousTabPage(bool wrap) {
			QTabPage page = GetPreviousAccessibleTabPage(activeTabPage, wrap);
			if (page != null)
				ActiveTabPage = page;
		}

		protected override void OnControlAdded(ControlEventArgs e) {
			base.OnControlAdded(e);
			UpdatePages();
		}

		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);
			UpdatePages();
		}

		private void UpdatePages() {
			Size buttonSize = stripConfiguration.ButtonConfiguration.MinimumSize;
			if (buttonSize.Height <= 0) buttonSize.Height = 30;
			stripLeft.Bounds = new Rectangle(0, 0, StripWidth, Height);
			stripLeft.Buttons.Clear();
			stripLeft.ActiveButton = null;
			int y = stripConfiguration.ButtonAreaMargin.Top;
			foreach (QTabPage page in Pages) {
				QTabButton button = new QTabButton(page);
				button.IsActivated = page == activeTabPage;
				button.Bounds = new Rectangle(stripConfiguration.ButtonAreaMargin.Left, y, StripWidth - stripConfiguration.ButtonAreaMargin.Left, buttonSize.Height);
				button.BoundsToControl = button.Bounds;
				y += buttonSize.Height + stripConfiguration.ButtonSpacing;
				stripLeft.Buttons.Add(button);
				if (button.IsActivated)
					stripLeft.ActiveButton = button;
				page.Bounds = new Rectangle(StripWidth, 0, Math.Max(0, Width - StripWidth), Height);
				page.Visible = page == activeTabPage;
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if (stripLeft.ActiveButton != null)
				stripLeft.Painter.DrawTabStrip(stripLeft, e.Graphics);
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			QTabButton button = stripLeft.Buttons.Find(b => b.Bounds.Contains(e.Location));
			if (button != null)
				ActiveTabPage = button.Page;
		}
	}
}
