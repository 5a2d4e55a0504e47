/*
 * Builds a bordered, rounded composite control with a top band that holds a title text and a
 * right-aligned group for extra items. Text reads and writes the title, and HeaderItems writes
 * straight into that group. The constructor must run InitializeComponent before building
 * HeaderItems, because InitializeComponent creates the group.
 */
using System.ComponentModel;
using System.Drawing;
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
	public class HeadedControl : QCompositeControl
	{
		private EmbeddedListItemCollection headerItems;

		#region Visual components

		private IContainer components;
		private CustomFontCompositeText title;
		private QCompositeGroup headerItemsGroup;

		#endregion

		public HeadedControl()
		{
			InitializeComponent();

			headerItems = new EmbeddedListItemCollection(headerItemsGroup.Items);

			// This font is disposed along with the control, so it must not be handed to other
			// controls.
			title.Font = new Font(Fonts.Din1451Family, 13.5f);
		}

		public override string Text
		{
			get { return title.Title; }
			set { title.Title = value; }
		}

		public EmbeddedListItemCollection HeaderItems
		{
			get { return headerItems; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			// The title font is made for this control alone.
			if (disposing)
				title.Font.Dispose();
			base.Dispose(disposing);
		}

		#region Visual components initialization

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(HeadedControl));
			title = new CustomFontCompositeText();
			headerItemsGroup = new QCompositeGroup();
			QCompositeGroup headerGroup = new QCompositeGroup();
			((ISupportInitialize)(this)).BeginInit();
			SuspendLayout();
			// 
			// headerGroup
			// 
			headerGroup.ColorScheme.CompositeGroupBackground1.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
			headerGroup.ColorScheme.CompositeGroupBackground2.SetColor("OrangeGreen", Color.Cornsilk, false);
			headerGroup.ColorScheme.CompositeGroupBorder.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
			headerGroup.ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen", null, null));
			headerGroup.Configuration.Appearance.BackgroundStyle = QColorStyle.Metallic;
			headerGroup.Configuration.Appearance.BorderWidth = 0;
			headerGroup.Configuration.Appearance.MetallicNearIntensity = 80;
			headerGroup.Configuration.Appearance.MetallicShineIntensity = 30;
			headerGroup.Configuration.Appearance.Shape = new QShape(QBaseShapeType.SquareContent);
			headerGroup.Configuration.Margin = new QMargin(0, 0, 2, 0);
			headerGroup.Configuration.MinimumSize = new Size(0, 30);
			headerGroup.Configuration.ShrinkHorizontal = true;
			headerGroup.Configuration.StretchHorizontal = true;
			headerGroup.Items.Add(title);
			headerGroup.Items.Add(headerItemsGroup);
			// 
			// title
			// 
			title.ColorScheme.CompositeText.SetColor("LunaBlue", Color.White, false);
			title.ColorScheme.CompositeText.SetColor("OrangeGreen", Color.FromArgb(35, 72, 7), false);
			title.ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen", null, null));
			title.Configuration.AlignmentVertical = QPartAlignment.Centered;
			title.Configuration.FontDefinition = new QFontDefinition("Trebuchet MS", true, false, false, false, 12f);
			title.Configuration.Margin = new QMargin(4, 0, 0, 0);
			resources.ApplyResources(title, "title");
			// 
			// headerItemsGroup
			// 
			headerItemsGroup.Configuration.AlignmentHorizontal = QPartAlignment.Far;
			headerItemsGroup.Configuration.Padding = new QPadding(1, 1, 1, 4);
			headerItemsGroup.Configuration.ShrinkVertical = true;
			headerItemsGroup.Configuration.StretchVertical = true;
			// 
			// HeadedControl
			// 
			ColorScheme.CompositeBorder.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
			ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen", null, null));
			Configuration.Appearance.BorderWidth = 2;
			Configuration.Appearance.Shape = new QShape(QBaseShapeType.RoundedContent);
			Configuration.Direction = QPartDirection.Vertical;
			Items.Add(headerGroup);
			Name = "HeadedControl";
			resources.ApplyResources(this, "$this");
			((ISupportInitialize)(this)).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
