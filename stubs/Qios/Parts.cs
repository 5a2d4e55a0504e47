// Plain stand-in for Qios.DevSuite.Components (a commercial UI library that no registry serves):
// the composite parts. Parts nest in groups and items, are laid out in their direction by
// QCompositeControl, paint their text, images and marks, and raise ItemActivated from an item up
// through its parents.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components {
	public abstract class QPart : IQPart {
		private readonly QPartConfiguration configuration = new QPartConfiguration();
		private readonly QColorScheme colorScheme = new QColorScheme();
		private readonly QPartTextPainter textPainter = new QPartTextPainter();
		private bool visible = true;
		internal QPart Parent;
		internal QCompositeControl OwnerControl;

		protected QPart() {
			configuration.Changed = delegate { HandleChange(true); };
		}

		public QPartConfiguration Configuration { get { return configuration; } }
		public QColorScheme ColorScheme { get { return colorScheme; } }
		public Rectangle Bounds { get; internal set; }

		public bool Visible {
			get { return visible; }
			set {
				visible = value;
				UpdateHostedControls();
				HandleChange(true);
			}
		}

		/// <summary>The control that shows this part, or null while it is shown nowhere.</summary>
		public QCompositeControl ParentControl {
			get {
				QPart part = this;
				while (part.Parent != null)
					part = part.Parent;
				return part.OwnerControl;
			}
		}

		internal bool IsShown {
			get {
				for (QPart part = this; part != null; part = part.Parent) {
					if (!part.visible)
						return false;
				}
				return ParentControl != null;
			}
		}

		public object GetObjectPainter(QPartPaintLayer layer, Type painterType) {
			return painterType.IsInstanceOfType(textPainter) ? textPainter : null;
		}

		internal QPartTextPainter TextPainter { get { return textPainter; } }

		protected void HandleChange(bool relayout) {
			QCompositeControl control = ParentControl;
			if (control != null)
				control.RequestLayout();
		}

		internal virtual IList<QPart> Children { get { return new QPart[0]; } }

		internal void UpdateHostedControls() {
			OnShownChanged();
			foreach (QPart child in Children)
				child.UpdateHostedControls();
		}

		internal virtual void OnShownChanged() { }

		internal Font GetFont(Font baseFont) {
			return configuration.FontDefinition.IsSet || configuration.FontDefinition.Bold
				? configuration.FontDefinition.CreateFont(baseFont) : (Font)baseFont.Clone();
		}

		/// <summary>The part's size with padding, within its minimum and maximum.</summary>
		internal Size Measure(Graphics graphics, Font font, Size available) {
			QPadding padding = configuration.Padding;
			Size content = MeasureContent(graphics, font,
				new Size(available.Width - padding.Left - padding.Right, available.Height - padding.Top - padding.Bottom));
			Size size = new Size(content.Width + padding.Left + padding.Right, content.Height + padding.Top + padding.Bottom);
			return Constrain(size);
		}

		internal Size Constrain(Size size) {
			Size min = configuration.MinimumSize, max = configuration.MaximumSize;
			if (max.Width > 0) size.Width = Math.Min(size.Width, max.Width);
			if (max.Height > 0) size.Height = Math.Min(size.Height, max.Height);
			size.Width = Math.Max(size.Width, min.Width);
			size.Height = Math.Max(size.Height, min.Height);
			return size;
		}

		internal abstract Size MeasureContent(Graphics graphics, Font font, Size available);

		internal virtual void Arrange(Graphics graphics, Font font, Rectangle bounds) {
			Bounds = bounds;
		}

		internal abstract void Paint(Graphics graphics, Font font);

		internal virtual QCompositeItem FindItemAt(Point point) {
			return null;
		}

		internal virtual QCompositeGroup FindScrollableAt(Point point) {
			return null;
		}

		internal Rectangle ContentBounds {
			get {
				QPadding p = configuration.Padding;
				return new Rectangle(Bounds.X + p.Left, Bounds.Y + p.Top,
					Math.Max(0, Bounds.Width - p.Left - p.Right), Math.Max(0, Bounds.Height - p.Top - p.Bottom));
			}
		}

		/// <summary>The same font looked up by its family name. Mono's GDI+ draws no glyphs of a
		/// font from a PrivateFontCollection, while the named family draws.</summary>
		internal static Font Usable(Font font) {
			return new Font(font.FontFamily.Name, font.Size, font.Style, font.Unit);
		}

		internal Color TextColor(Color fallback) {
			Color color = colorScheme.CompositeText.Current;
			return color.IsEmpty ? fallback : color;
		}
	}

	/// <summary>The parts of a group or item; adding a part that is held elsewhere moves it.</summary>
	public class QPartCollection : Collection<QPart> {
		private readonly QPart owner;
		private readonly QCompositeControl ownerControl;

		internal QPartCollection(QPart owner) {
			this.owner = owner;
		}

		internal QPartCollection(QCompositeControl ownerControl) {
			this.ownerControl = ownerControl;
		}

		protected override void InsertItem(int index, QPart item) {
			if (item.Parent != null || item.OwnerControl != null) {
				QPartCollection holder = item.Parent != null ? ((QCompositeContainer)item.Parent).Items : item.OwnerControl.Items;
				int oldIndex = holder.IndexOf(item);
				holder.RemoveAt(oldIndex);
				if (holder == this && oldIndex < index)
					index--;
			}
			base.InsertItem(index, item);
			Attach(item);
		}

		protected override void SetItem(int index, QPart item) {
			RemoveAt(index);
			Insert(index, item);
		}

		protected override void RemoveItem(int index) {
			QPart item = this[index];
			base.RemoveItem(index);
			Detach(item);
		}

		protected override void ClearItems() {
			List<QPart> removed = new List<QPart>(this);
			base.ClearItems();
			foreach (QPart item in removed)
				Detach(item);
		}

		private void Attach(QPart item) {
			item.Parent = owner;
			item.OwnerControl = ownerControl;
			Changed(item);
		}

		private void Detach(QPart item) {
			QCompositeControl control = item.ParentControl;
			item.Parent = null;
			item.OwnerControl = null;
			if (control != null)
				control.OnPartRemoved(item);
			Changed(item);
		}

		private void Changed(QPart item) {
			item.UpdateHostedControls();
			QCompositeControl control = ownerControl ?? (owner != null ? owner.ParentControl : null);
			if (control != null)
				control.RequestLayout();
		}
	}

	/// <summary>A part that holds parts and lays them out in its direction.</summary>
	public abstract class QCompositeContainer : QPart {
		private readonly QPartCollection items;
		private QCompositeEventHandler itemActivated;
		internal int ScrollOffset;
		internal int ScrollExtent;

		protected QCompositeContainer() {
			items = new QPartCollection(this);
		}

		public QPartCollection Items { get { return items; } }

		public event QCompositeEventHandler ItemActivated {
			add { itemActivated += value; }
			remove { itemActivated -= value; }
		}

		internal override IList<QPart> Children { get { return items; } }

		internal void RaiseItemActivated(QCompositeEventArgs e) {
			if (itemActivated != null)
				itemActivated(this, e);
		}

		internal bool Scrolls {
			get {
				return Configuration.Direction == QPartDirection.Vertical &&
					Configuration.ScrollConfiguration.ScrollVertical != QCompositeScrollVisibility.None;
			}
		}

		private List<QPart> VisibleItems {
			get {
				List<QPart> result = new List<QPart>();
				foreach (QPart part in Children) {
					if (part.Visible)
						result.Add(part);
				}
				return result;
			}
		}

		private bool Vertical { get { return Configuration.Direction == QPartDirection.Vertical; } }

		private static int Main(Size size, bool vertical) { return vertical ? size.Height : size.Width; }
		private static int Cross(Size size, bool vertical) { return vertical ? size.Width : size.Height; }
		private static Size Make(int main, int cross, bool vertical) { return vertical ? new Size(cross, main) : new Size(main, cross); }
		private static Size Outer(QPart part, Size size) {
			QMargin m = part.Configuration.Margin;
			return new Size(size.Width + m.Horizontal, size.Height + m.Vertical);
		}

		internal override Size MeasureContent(Graphics graphics, Font font, Size available) {
			bool vertical = Vertical;
			int main = 0, cross = 0;
			using (Font own = GetFont(font)) {
				foreach (QPart part in VisibleItems) {
					QMargin m = part.Configuration.Margin;
					Size size = Outer(part, part.Measure(graphics, own,
						new Size(available.Width - m.Horizontal, available.Height - m.Vertical)));
					main += Main(size, vertical);
					cross = Math.Max(cross, Cross(size, vertical));
				}
			}
			return Make(main, cross, vertical);
		}

		internal override void Arrange(Graphics graphics, Font font, Rectangle bounds) {
			base.Arrange(graphics, font, bounds);
			Rectangle inner = ContentBounds;
			bool vertical = Vertical;
			List<QPart> parts = VisibleItems;
			using (Font own = GetFont(font)) {
				Size[] sizes = new Size[parts.Count];
				int total = 0;
				for (int i = 0; i < parts.Count; ++i) {
					QMargin m = parts[i].Configuration.Margin;
					sizes[i] = parts[i].Measure(graphics, own, new Size(inner.Width - m.Horizontal, inner.Height - m.Vertical));
					total += Main(Outer(parts[i], sizes[i]), vertical);
				}
				int mainSpace = Main(inner.Size, vertical), crossSpace = Cross(inner.Size, vertical);
				if (!vertical && Configuration.Layout == QCompositeItemLayout.Flow) {
					ArrangeFlow(graphics, own, inner, parts, sizes);
					return;
				}
				int extra = mainSpace - total;
				ScrollExtent = 0;
				if (extra < 0 && Scrolls) {
					ScrollExtent = -extra;
					extra = 0;
				} else {
					Distribute(parts, sizes, extra, vertical);
					if (extra < 0) extra = 0;
				}
				ScrollOffset = Math.Max(0, Math.Min(ScrollOffset, ScrollExtent));
				bool anyStretch = parts.Exists(p => vertical ? p.Configuration.StretchVertical : p.Configuration.StretchHorizontal);
				int position = Main(new Size(inner.X, inner.Y), vertical) - ScrollOffset;
				for (int i = 0; i < parts.Count; ++i) {
					QPart part = parts[i];
					QMargin m = part.Configuration.Margin;
					QPartAlignment mainAlignment = vertical ? part.Configuration.AlignmentVertical : part.Configuration.AlignmentHorizontal;
					if (!anyStretch && extra > 0 && mainAlignment != QPartAlignment.Near) {
						position += mainAlignment == QPartAlignment.Far ? extra : extra / 2;
						extra = 0;
					}
					int mainMarginBefore = vertical ? m.Top : m.Left;
					int crossMargin = vertical ? m.Horizontal : m.Vertical;
					int crossMarginBefore = vertical ? m.Left : m.Top;
					bool stretchCross = vertical ? part.Configuration.StretchHorizontal : part.Configuration.StretchVertical;
					int cross = Cross(sizes[i], vertical);
					int crossRoom = Math.Max(0, crossSpace - crossMargin);
					if (stretchCross || cross > crossRoom)
						cross = crossRoom;
					QPartAlignment crossAlignment = vertical ? part.Configuration.AlignmentHorizontal : part.Configuration.AlignmentVertical;
					int crossStart = Cross(new Size(inner.X, inner.Y), vertical) + crossMarginBefore;
					if (crossAlignment == QPartAlignment.Centered)
						crossStart += (crossRoom - cross) / 2;
					else if (crossAlignment == QPartAlignment.Far)
						crossStart += crossRoom - cross;
					int main = Main(sizes[i], vertical);
					Rectangle rect = vertical
						? new Rectangle(crossStart, position + mainMarginBefore, cross, main)
						: new Rectangle(position + mainMarginBefore, crossStart, main, cross);
					part.Arrange(graphics, own, rect);
					position += main + (vertical ? m.Vertical : m.Horizontal);
				}
			}
		}

		/// <summary>Gives extra room to the parts that stretch, or takes missing room from those
		/// that shrink.</summary>
		private static void Distribute(List<QPart> parts, Size[] sizes, int extra, bool vertical) {
			if (extra == 0)
				return;
			List<int> takers = new List<int>();
			for (int i = 0; i < parts.Count; ++i) {
				QPartConfiguration c = parts[i].Configuration;
				bool takes = extra > 0 ? (vertical ? c.StretchVertical : c.StretchHorizontal)
					: (vertical ? c.ShrinkVertical : c.ShrinkHorizontal);
				if (takes)
					takers.Add(i);
			}
			int remaining = extra;
			for (int n = 0; n < takers.Count; ++n) {
				int i = takers[n];
				int share = remaining / (takers.Count - n);
				int main = Main(sizes[i], vertical);
				int min = Main(parts[i].Configuration.MinimumSize, vertical);
				int max = Main(parts[i].Configuration.MaximumSize, vertical);
				int wanted = Math.Max(min, main + share);
				if (max > 0)
					wanted = Math.Min(wanted, Math.Max(max, main));
				remaining -= wanted - main;
				sizes[i] = Make(wanted, Cross(sizes[i], vertical), vertical);
			}
		}

		private void ArrangeFlow(Graphics graphics, Font font, Rectangle inner, List<QPart> parts, Size[] sizes) {
			int x = inner.X, y = inner.Y, rowHeight = 0;
			for (int i = 0; i < parts.Count; ++i) {
				Size outer = Outer(parts[i], sizes[i]);
				if (x > inner.X && x + outer.Width > inner.Right) {
					x = inner.X;
					y += rowHeight;
					rowHeight = 0;
				}
				QMargin m = parts[i].Configuration.Margin;
				parts[i].Arrange(graphics, font, new Rectangle(x + m.Left, y + m.Top, sizes[i].Width, sizes[i].Height));
				x += outer.Width;
				rowHeight = Math.Max(rowHeight, outer.Height);
			}
		}

		internal override void Paint(Graphics graphics, Font font) {
			PaintBackground(graphics);
			Region clip = graphics.Clip;
			if (ScrollExtent > 0)
				graphics.SetClip(Bounds, System.Drawing.Drawing2D.CombineMode.Intersect);
			using (Font own = GetFont(font)) {
				foreach (QPart part in VisibleItems) {
					if (part.Bounds.IntersectsWith(Bounds) || part.Bounds.IsEmpty)
						part.Paint(graphics, own);
				}
			}
			graphics.Clip = clip;
			if (ScrollExtent > 0) {
				int height = Bounds.Height;
				int thumb = Math.Max(10, height * height / (height + ScrollExtent));
				int top = Bounds.Y + (height - thumb) * ScrollOffset / ScrollExtent;
				graphics.FillRectangle(Brushes.DarkGray, Bounds.Right - 4, top, 3, thumb);
			}
		}

		internal virtual void PaintBackground(Graphics graphics) {
			Color back = ColorScheme.CompositeGroupBackground1.Current;
			if (!back.IsEmpty) {
				using (Brush brush = new SolidBrush(back))
					graphics.FillRectangle(brush, Bounds);
			}
		}

		internal override QCompositeItem FindItemAt(Point point) {
			if (!Bounds.Contains(point))
				return null;
			foreach (QPart part in VisibleItems) {
				QCompositeItem found = part.FindItemAt(point);
				if (found != null)
					return found;
			}
			return null;
		}

		internal override QCompositeGroup FindScrollableAt(Point point) {
			if (!Bounds.Contains(point))
				return null;
			foreach (QPart part in VisibleItems) {
				QCompositeGroup found = part.FindScrollableAt(point);
				if (found != null)
					return found;
			}
			return ScrollExtent > 0 ? this as QCompositeGroup : null;
		}
	}

	public class QCompositeGroup : QCompositeContainer { }

	/// <summary>A part that can be checked and activated; the pointer marks it while over it.</summary>
	public class QCompositeItem : QCompositeContainer {
		private bool isChecked;
		private bool enabled = true;

		public virtual bool Checked {
			get { return isChecked; }
			set {
				isChecked = value;
				HandleChange(false);
			}
		}

		public bool Enabled {
			get { return enabled; }
			set {
				enabled = value;
				HandleChange(false);
			}
		}

		public string ToolTipText { get; set; }

		/// <summary>The control that shows this item, where its selected item is kept.</summary>
		public QCompositeControl Composite { get { return ParentControl; } }

		public void Activate(QCompositeActivationType activationType) {
			if (enabled)
				OnItemActivated(new QCompositeEventArgs(this));
		}

		/// <summary>Raises ItemActivated here and then on each parent in turn.</summary>
		protected virtual void OnItemActivated(QCompositeEventArgs e) {
			for (QPart part = this; part != null; part = part.Parent)
				((QCompositeContainer)part).RaiseItemActivated(e);
		}

		internal bool Selectable {
			get { return enabled && Configuration.HasHotState != QTristateBool.False; }
		}

		internal override QCompositeItem FindItemAt(Point point) {
			if (!Bounds.Contains(point))
				return null;
			QCompositeItem inner = base.FindItemAt(point);
			if (inner != null && inner.Selectable)
				return inner;
			return Configuration.HasHotState != QTristateBool.False ? this : null;
		}

		internal override void PaintBackground(Graphics graphics) {
			base.PaintBackground(graphics);
			QCompositeControl control = ParentControl;
			Color mark = Color.Empty;
			if (Checked)
				mark = Color.FromArgb(255, 228, 150);
			else if (control != null && control.SelectedItem == this && Selectable)
				mark = Color.FromArgb(255, 244, 208);
			if (!mark.IsEmpty) {
				using (Brush brush = new SolidBrush(mark))
					graphics.FillRectangle(brush, Bounds);
			}
		}
	}

	/// <summary>A push button with a title.</summary>
	public class QCompositeButton : QCompositeItem {
		private string title = string.Empty;

		public QCompositeButton() {
			Configuration.Padding = new QPadding(8, 3, 3, 8);
		}

		public string Title {
			get { return title; }
			set {
				title = value ?? string.Empty;
				HandleChange(true);
			}
		}

		public string HotkeyText { get; set; }

		private string Shown { get { return title.Replace("&&", "\u0001").Replace("&", "").Replace('\u0001', '&'); } }

		internal override Size MeasureContent(Graphics graphics, Font font, Size available) {
			return TextRenderer.MeasureText(graphics, Shown, font, Size.Empty, TextFormatFlags.NoPrefix);
		}

		internal override void Paint(Graphics graphics, Font font) {
			ControlPaint.DrawButton(graphics, Bounds, Enabled ? ButtonState.Normal : ButtonState.Inactive);
			TextRenderer.DrawText(graphics, Shown, font, Bounds, Enabled ? SystemColors.ControlText : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
		}
	}

	/// <summary>A text; its font and colour come from its configuration, a layout or paint stage
	/// may change them.</summary>
	public class QCompositeText : QPart {
		private string title = string.Empty;

		public string Title {
			get { return title; }
			set {
				title = value ?? string.Empty;
				HandleChange(true);
			}
		}

		protected virtual void HandleLayoutStage(IQPart part, QPartLayoutStage layoutStage, QPartLayoutContext layoutContext, QPartLayoutStageProperties additionalProperties) {
		}

		protected virtual QColorSet HandlePaintStage(IQPart part, QPartPaintStage paintStage, QPartPaintContext paintContext) {
			return null;
		}

		private TextFormatFlags Flags {
			get {
				TextFormatFlags flags = TextFormatFlags.NoPrefix;
				QDrawTextOptions options = Configuration.DrawTextOptions;
				if ((options & QDrawTextOptions.EndEllipsis) != 0) flags |= TextFormatFlags.EndEllipsis;
				if ((options & QDrawTextOptions.PathEllipsis) != 0) flags |= TextFormatFlags.PathEllipsis;
				if ((options & QDrawTextOptions.WordEllipsis) != 0) flags |= TextFormatFlags.WordEllipsis;
				if (Configuration.WrapText) flags |= TextFormatFlags.WordBreak;
				else flags |= TextFormatFlags.SingleLine;
				if (Configuration.ContentAlignmentHorizontal == QPartAlignment.Centered) flags |= TextFormatFlags.HorizontalCenter;
				if (Configuration.ContentAlignmentHorizontal == QPartAlignment.Far) flags |= TextFormatFlags.Right;
				return flags | TextFormatFlags.VerticalCenter;
			}
		}

		internal override Size MeasureContent(Graphics graphics, Font font, Size available) {
			using (Font own = GetFont(font)) {
				QPartLayoutContext context = new QPartLayoutContext { Font = own, Graphics = graphics };
				HandleLayoutStage(this, QPartLayoutStage.CalculatingSize, context, new QPartLayoutStageProperties());
				HandleLayoutStage(this, QPartLayoutStage.ApplyingConstraints, context, new QPartLayoutStageProperties());
				string text = title.Length == 0 ? " " : title;
				using (Font usable = Usable(context.Font)) {
					if (Configuration.WrapText && available.Width > 0)
						return TextRenderer.MeasureText(graphics, text, usable, new Size(available.Width, int.MaxValue), TextFormatFlags.WordBreak);
					return TextRenderer.MeasureText(graphics, text, usable, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
				}
			}
		}

		internal override void Paint(Graphics graphics, Font font) {
			using (Font own = GetFont(font)) {
				QPartPaintContext context = new QPartPaintContext { Font = own, Graphics = graphics };
				TextPainter.Font = null;
				HandlePaintStage(this, QPartPaintStage.PaintingContent, context);
				Font used = TextPainter.Font ?? context.Font ?? own;
				QCompositeItem item = Parent as QCompositeItem;
				Color color = item != null && !item.Enabled ? SystemColors.GrayText : TextColor(SystemColors.ControlText);
				using (Font usable = Usable(used))
					TextRenderer.DrawText(graphics, title, usable, ContentBounds, color, Flags);
				HandlePaintStage(this, QPartPaintStage.ContentPainted, context);
			}
		}
	}

	public class QCompositeImage : QPart {
		private Image image;

		public Image Image {
			get { return image; }
			set {
				image = value;
				HandleChange(true);
			}
		}

		internal override Size MeasureContent(Graphics graphics, Font font, Size available) {
			return image == null ? Size.Empty : image.Size;
		}

		internal override void Paint(Graphics graphics, Font font) {
			if (image != null)
				graphics.DrawImage(image, ContentBounds.X, ContentBounds.Y, image.Width, image.Height);
		}
	}

	public class QCompositeIcon : QPart {
		private Icon icon;

		public Icon Icon {
			get { return icon; }
			set {
				icon = value;
				HandleChange(true);
			}
		}

		internal override Size MeasureContent(Graphics graphics, Font font, Size available) {
			return Configuration.IconSize;
		}

		internal override void Paint(Graphics graphics, Font font) {
			if (icon != null)
				graphics.DrawIcon(icon, new Rectangle(ContentBounds.Location, Configuration.IconSize));
		}
	}

	/// <summary>A part that shows a Windows Forms control at its place.</summary>
	public abstract class QHostingPart : QPart {
		private Size controlSize;

		public Size ControlSize {
			get { return controlSize; }
			set {
				controlSize = value;
				HandleChange(true);
			}
		}

		internal abstract Control HostedControl { get; }

		/// <summary>The control size, made taller where the control needs more height at that
		/// width (a wrapped markup label).</summary>
		internal override Size MeasureContent(Graphics graphics, Font font, Size available) {
			Control control = HostedControl;
			if (!(control is QMarkupLabel))
				return controlSize;
			return new Size(controlSize.Width, Math.Max(controlSize.Height, control.GetPreferredSize(new Size(controlSize.Width, 0)).Height));
		}

		internal override void Arrange(Graphics graphics, Font font, Rectangle bounds) {
			base.Arrange(graphics, font, bounds);
			if (HostedControl != null)
				HostedControl.Bounds = ContentBounds;
		}

		internal override void OnShownChanged() {
			Control control = HostedControl;
			if (control == null)
				return;
			QCompositeControl owner = IsShown ? ParentControl : null;
			if (owner != null) {
				if (control.Parent != owner)
					owner.Controls.Add(control);
				control.Visible = true;
			} else if (control.Parent is QCompositeControl) {
				control.Visible = false;
				control.Parent.Controls.Remove(control);
			}
		}

		internal override void Paint(Graphics graphics, Font font) { }
	}

	public class QCompositeItemControl : QHostingPart {
		private Control control;

		public Control Control {
			get { return control; }
			set {
				if (control != null && control.Parent is QCompositeControl)
					control.Parent.Controls.Remove(control);
				control = value;
				OnShownChanged();
				HandleChange(true);
			}
		}

		internal override Control HostedControl { get { return control; } }
	}

	public class QCompositeItemInputBox : QHostingPart {
		private readonly QInputBox inputBox = new QInputBox();

		public QCompositeItemInputBox() {
			ControlSize = new Size(100, 20);
		}

		public QInputBox InputBox { get { return inputBox; } }

		internal override Control HostedControl { get { return inputBox; } }
	}
}
