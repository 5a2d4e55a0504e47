// Plain stand-in for Qios.DevSuite.Components (a commercial UI library that no registry serves):
// the enumerations, value types and colour, appearance and configuration holders that the
// wizard's UI code sets. Colours and looks are kept as given; painting reads only the few that a
// caller reads back or that mark a part.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Qios.DevSuite.Components {
	public enum QPartDirection { Horizontal, Vertical }
	public enum QPartAlignment { Near, Centered, Far }
	public enum QCompositeItemLayout { Default, Table, Flow, Auto }
	public enum QTristateBool { Undefined, True, False }
	[Flags]
	public enum QDrawTextOptions { None = 0, EndEllipsis = 1, PathEllipsis = 2, WordEllipsis = 4 }
	public enum QCompositeActivationType { None, Mouse, Keyboard }
	public enum QBaseShapeType { SquareTab, RoundedContent, SquareContent }
	public enum QColorStyle { Solid, Gradient, Metallic }
	public enum QTabButtonDockStyle { Top, Bottom, Left, Right }
	[Flags]
	public enum QCompositeExpandBehavior { None = 0, NotAutoExpand = 1, ExpandOnNavigationKeys = 2, CloseExpandedItemOnClick = 4 }
	public enum QCompositeExpandDirection { Automatic, Down, Up, Left, Right }
	public enum QCompositeScrollType { None, ScrollBar }
	public enum QCompositeScrollVisibility { None, Automatic, Always }
	public enum QInputBoxStyle { TextBox, DropDownList }
	public enum QPartLayoutStage { CalculatingSize, ApplyingConstraints, LayingOut }
	public enum QPartPaintStage { PaintingBackground, PaintingContent, ContentPainted }
	public enum QPartPaintLayer { Background, Content }

	/// <summary>Space around a part, given as left, top, bottom, right.</summary>
	[Serializable]
	public struct QMargin {
		public QMargin(int left, int top, int bottom, int right) : this() {
			Left = left;
			Top = top;
			Bottom = bottom;
			Right = right;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Bottom { get; set; }
		public int Right { get; set; }
		internal int Horizontal { get { return Left + Right; } }
		internal int Vertical { get { return Top + Bottom; } }
	}

	/// <summary>Space inside a part, given as left, top, bottom, right.</summary>
	[Serializable]
	public struct QPadding {
		public QPadding(int left, int top, int bottom, int right) : this() {
			Left = left;
			Top = top;
			Bottom = bottom;
			Right = right;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Bottom { get; set; }
		public int Right { get; set; }
	}

	[Serializable]
	public struct QFontStyle {
		public QFontStyle(bool bold, bool italic, bool underline, bool strikeout) : this() {
			Bold = bold;
			Italic = italic;
			Underline = underline;
			Strikeout = strikeout;
		}

		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public bool Strikeout { get; set; }
	}

	/// <summary>A font relative to the control's font: a null family or a size below zero keeps
	/// the control's.</summary>
	[Serializable]
	public struct QFontDefinition {
		public QFontDefinition(string fontFamily, bool bold, bool italic, bool underline, bool strikeout, float size) : this() {
			Family = fontFamily;
			Bold = bold;
			Italic = italic;
			Underline = underline;
			Strikeout = strikeout;
			Size = size;
			IsSet = true;
		}

		public QFontDefinition(string fontFamily, QFontStyle style, float size, bool useParentStyle)
			: this(fontFamily, style.Bold, style.Italic, style.Underline, style.Strikeout, size) {
		}

		public string Family { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public bool Strikeout { get; set; }
		public float Size { get; set; }
		internal bool IsSet { get; private set; }

		internal Font CreateFont(Font baseFont) {
			FontStyle style = baseFont.Style;
			if (Bold) style |= FontStyle.Bold;
			if (Italic) style |= FontStyle.Italic;
			if (Underline) style |= FontStyle.Underline;
			if (Strikeout) style |= FontStyle.Strikeout;
			float size = IsSet && Size > 0 ? Size : baseFont.Size;
			return new Font(Family ?? baseFont.FontFamily.Name, size, style);
		}
	}

	public class QShape {
		public QShape(QBaseShapeType baseShape) {
			BaseShape = baseShape;
		}

		public QBaseShapeType BaseShape { get; private set; }
	}

	public class QThemeInfo {
		public QThemeInfo(string name) : this(name, null, null) { }

		public QThemeInfo(string name, string baseTheme, string description) {
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>One named colour of a scheme: a colour per theme, a reference, or a colour set
	/// directly.</summary>
	public class QColor {
		private readonly Dictionary<string, Color> themeColors = new Dictionary<string, Color>();
		private Color current = Color.Empty;

		public string ColorReference { get; set; }

		public Color Current {
			get { return current; }
			set { current = value; }
		}

		public void SetColor(string theme, Color color, bool dummy) {
			themeColors[theme] = color;
			if (current.IsEmpty)
				current = color;
		}
	}

	public class QThemeInfoCollection : List<QThemeInfo> { }

	/// <summary>The colours that the UI code names; each is kept, and read back where a part
	/// marks itself with it.</summary>
	public class QColorScheme {
		private readonly Dictionary<string, QColor> colors = new Dictionary<string, QColor>();
		private readonly QThemeInfoCollection themes = new QThemeInfoCollection();

		protected QColor Get(string name) {
			QColor color;
			if (!colors.TryGetValue(name, out color)) {
				color = new QColor();
				colors[name] = color;
			}
			return color;
		}

		public QThemeInfoCollection Themes { get { return themes; } }
		public string CurrentTheme { get; set; }
		public bool InheritCurrentThemeFromWindows { get; set; }
		public QColor CompositeBorder { get { return Get("CompositeBorder"); } }
		public QColor CompositeText { get { return Get("CompositeText"); } }
		public QColor CompositeGroupBackground1 { get { return Get("CompositeGroupBackground1"); } }
		public QColor CompositeGroupBackground2 { get { return Get("CompositeGroupBackground2"); } }
		public QColor CompositeGroupBorder { get { return Get("CompositeGroupBorder"); } }
		public QColor MarkupText { get { return Get("MarkupText"); } }
		public QColor TabButtonActiveBackground1 { get { return Get("TabButtonActiveBackground1"); } }
		public QColor TabButtonActiveBackground2 { get { return Get("TabButtonActiveBackground2"); } }
		public QColor TabButtonActiveBorder { get { return Get("TabButtonActiveBorder"); } }
		public QColor TabButtonActiveText { get { return Get("TabButtonActiveText"); } }
		public QColor TabButtonBackground1 { get { return Get("TabButtonBackground1"); } }
		public QColor TabButtonBackground2 { get { return Get("TabButtonBackground2"); } }
		public QColor TabButtonBorder { get { return Get("TabButtonBorder"); } }
		public QColor TabButtonHotBackground1 { get { return Get("TabButtonHotBackground1"); } }
		public QColor TabButtonHotBackground2 { get { return Get("TabButtonHotBackground2"); } }
		public QColor TabButtonHotBorder { get { return Get("TabButtonHotBorder"); } }
		public QColor TabButtonHotText { get { return Get("TabButtonHotText"); } }
		public QColor TabButtonText { get { return Get("TabButtonText"); } }
		public QColor TabControlBackground1 { get { return Get("TabControlBackground1"); } }
		public QColor TabControlBackground2 { get { return Get("TabControlBackground2"); } }
		public QColor TabPageBackground1 { get { return Get("TabPageBackground1"); } }
		public QColor TabPageBackground2 { get { return Get("TabPageBackground2"); } }
		public QColor TabStripBackground1 { get { return Get("TabStripBackground1"); } }
		public QColor TabStripBackground2 { get { return Get("TabStripBackground2"); } }
		public QColor TabStripBorder { get { return Get("TabStripBorder"); } }
		public QColor TabStripNavigationAreaBackground1 { get { return Get("TabStripNavigationAreaBackground1"); } }
		public QColor TabStripNavigationAreaBorder { get { return Get("TabStripNavigationAreaBorder"); } }
		public QColor TextColor { get { return Get("TextColor"); } }
		public QColor TextCueColor { get { return Get("TextCueColor"); } }
	}

	/// <summary>Holds the application-wide colour scheme.</summary>
	public class QGlobalColorSchemeManager : Component {
		private readonly QColorScheme global = new QColorScheme();

		public QGlobalColorSchemeManager() { }

		public QGlobalColorSchemeManager(IContainer container) {
			container.Add(this);
		}

		public QColorScheme Global { get { return global; } }
	}

	public class QAppearance {
		public int BorderWidth { get; set; }
		public QShape Shape { get; set; }
		public QColorStyle BackgroundStyle { get; set; }
		public int MetallicNearIntensity { get; set; }
		public int MetallicShineIntensity { get; set; }
		public int GradientBlendPosition { get; set; }
	}

	public class QScrollConfiguration {
		public QCompositeScrollType ScrollType { get; set; }
		public QCompositeScrollVisibility ScrollVertical { get; set; }
	}

	/// <summary>The layout and look settings of a composite part or control; a change lays the
	/// owner out again.</summary>
	public class QPartConfiguration {
		internal Action Changed;
		private QPartDirection direction;
		private QCompositeItemLayout layout;
		private QMargin margin;
		private QPadding padding;
		private Size minimumSize;
		private Size maximumSize;
		private QPartAlignment alignmentHorizontal;
		private QPartAlignment alignmentVertical;
		private bool shrinkHorizontal;
		private bool shrinkVertical;
		private bool stretchHorizontal;
		private bool stretchVertical;
		private QFontDefinition fontDefinition;
		private bool wrapText;
		private Size iconSize = new Size(16, 16);

		private T Set<T>(T value) {
			if (Changed != null)
				Changed();
			return value;
		}

		public QPartDirection Direction { get { return direction; } set { direction = Set(value); } }
		public QCompositeItemLayout Layout { get { return layout; } set { layout = Set(value); } }
		public QMargin Margin { get { return margin; } set { margin = Set(value); } }
		public QPadding Padding { get { return padding; } set { padding = Set(value); } }
		public Size MinimumSize { get { return minimumSize; } set { minimumSize = Set(value); } }
		public Size MaximumSize { get { return maximumSize; } set { maximumSize = Set(value); } }
		public QPartAlignment AlignmentHorizontal { get { return alignmentHorizontal; } set { alignmentHorizontal = Set(value); } }
		public QPartAlignment AlignmentVertical { get { return alignmentVertical; } set { alignmentVertical = Set(value); } }
		public QPartAlignment ContentAlignmentHorizontal { get; set; }
		public bool ShrinkHorizontal { get { return shrinkHorizontal; } set { shrinkHorizontal = Set(value); } }
		public bool ShrinkVertical { get { return shrinkVertical; } set { shrinkVertical = Set(value); } }
		public bool StretchHorizontal { get { return stretchHorizontal; } set { stretchHorizontal = Set(value); } }
		public bool StretchVertical { get { return stretchVertical; } set { stretchVertical = Set(value); } }
		public QTristateBool HasHotState { get; set; }
		public QTristateBool HasPressedState { get; set; }
		public QFontDefinition FontDefinition { get { return fontDefinition; } set { fontDefinition = Set(value); } }
		public QFontDefinition FontDefinitionHot { get; set; }
		public QFontDefinition FontDefinitionPressed { get; set; }
		public QDrawTextOptions DrawTextOptions { get; set; }
		public bool WrapText { get { return wrapText; } set { wrapText = Set(value); } }
		public Size IconSize { get { return iconSize; } set { iconSize = Set(value); } }
		public QAppearance Appearance { get; } = new QAppearance();
		public QScrollConfiguration ScrollConfiguration { get; } = new QScrollConfiguration();
		public QCompositeExpandBehavior ExpandBehavior { get; set; }
		public QCompositeExpandDirection ExpandDirection { get; set; }
	}

	public class QColorSet { }

	public class QPartLayoutContext {
		public Font Font { get; set; }
		public Graphics Graphics { get; internal set; }
	}

	public class QPartPaintContext {
		public Font Font { get; set; }
		public Graphics Graphics { get; internal set; }
	}

	public class QPartLayoutStageProperties { }

	/// <summary>Draws a text part; a font set here wins over the part's own.</summary>
	public class QPartTextPainter {
		public Font Font { get; set; }
	}

	public interface IQPart {
		object GetObjectPainter(QPartPaintLayer layer, Type painterType);
	}

	public class QCompositeEventArgs : EventArgs {
		public QCompositeEventArgs(QPart item) {
			Item = item;
		}

		public QPart Item { get; private set; }
	}

	public delegate void QCompositeEventHandler(object sender, QCompositeEventArgs e);
}
