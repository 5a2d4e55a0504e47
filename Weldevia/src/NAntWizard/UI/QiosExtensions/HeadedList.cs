/*
 * Adds a scrolling list group below the header, with its items exposed through ListItems and its
 * activation event through ListItemActivated. The list handles its own activation event to apply
 * CheckBehavior. Nonexclusive toggles the activated item, Exclusive checks it and unchecks the
 * rest, and None leaves items alone. After the mouse enters, the list listens to its parent form's
 * wheel events and takes focus when the wheel turns over it.
 */
using System;
using System.ComponentModel;
using Qios.DevSuite.Components;
using Form=System.Windows.Forms.Form;
using Point=System.Drawing.Point;
using MouseEventArgs=System.Windows.Forms.MouseEventArgs;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
	public sealed class HeadedList : HeadedControl
	{
		#region Instance fields

		private QCompositeGroup listBox;
		private EmbeddedListItemCollection items;
		private CheckBehavior checkBehavior;
		private Form parentForm;

		#endregion

		#region Visual components

		private IContainer components;

		#endregion

		public HeadedList()
		{
			InitializeComponent();

			listBox = new QCompositeGroup();
			listBox.Configuration.Direction = QPartDirection.Vertical;
			listBox.Configuration.ShrinkHorizontal = true;
			listBox.Configuration.ShrinkVertical = true;
			listBox.Configuration.StretchHorizontal = true;
			listBox.Configuration.StretchVertical = true;
			listBox.Configuration.ScrollConfiguration.ScrollType = QCompositeScrollType.ScrollBar;
			listBox.Configuration.ScrollConfiguration.ScrollVertical = QCompositeScrollVisibility.Automatic;
			Items.Add(listBox);

			// This handler attaches through the forwarding event to listBox, so listBox must
			// already exist at this point.
			ListItemActivated += OnListItemActivated;

			items = new EmbeddedListItemCollection(listBox.Items);
		}

		/// <summary>
		/// Handlers added here go straight onto listBox.ItemActivated, so they fire only for items
		/// inside the list group.
		/// </summary>
		public event QCompositeEventHandler ListItemActivated
		{
			add { listBox.ItemActivated += value; }
			remove { listBox.ItemActivated -= value; }
		}

		public EmbeddedListItemCollection ListItems
		{
			get { return items; }
		}

		[DefaultValue(CheckBehavior.None)]
		public CheckBehavior CheckBehavior
		{
			get { return checkBehavior; }
			set { checkBehavior = value; }
		}

		[DefaultValue(QCompositeItemLayout.Default)]
		public QCompositeItemLayout ListItemsLayout
		{
			get { return listBox.Configuration.Layout; }
			set { listBox.Configuration.Layout = value; }
		}

		[DefaultValue(QPartDirection.Vertical)]
		public QPartDirection ListGrowthDirection
		{
			get { return listBox.Configuration.Direction; }
			set { listBox.Configuration.Direction = value; }
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			// extremely dangerous accessing another control function on mouse event multiple times! you've been warned
			if (parentForm == ParentForm)
				return;

			// Reaching this line means the parent form changed since the last entry. The old form
			// is detached so it stops calling this list, and the comparison above stops repeated
			// entries from adding the handler twice.
			if (parentForm != null)
				parentForm.MouseWheel -= OnParentFormMouseWheel;

			parentForm = ParentForm;

			if (parentForm != null)
				parentForm.MouseWheel += OnParentFormMouseWheel;
		}

		private void OnListItemActivated(object sender, QCompositeEventArgs e)
		{
			QCompositeItem item = e.Item as QCompositeItem;
			if (item == null)
				return;

			if (checkBehavior == CheckBehavior.Nonexclusive)
				item.Checked = !item.Checked;
			// The activated item always ends up checked, even if it was checked already. For
			// example, with items A, B and C where B is checked, activating A leaves only A
			// checked.
			if (checkBehavior == CheckBehavior.Exclusive)
				foreach (QCompositeItem innerItem in ListItems)
					innerItem.Checked = innerItem == item;
		}

		private void OnParentFormMouseWheel(object sender, MouseEventArgs e)
		{
			// A list that already has focus needs nothing more.
			if (Focused)
				return;

			// extremely dangerous accessing another control function on mouse event multiple times! you've been warned
			var controlArea = RectangleToScreen(new System.Drawing.Rectangle(Point.Empty, Size));
			var mousePosition = parentForm.PointToScreen(e.Location);

			if (controlArea.Contains(mousePosition))
				Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			// The parent form outlives the list, so it must not keep calling into it.
			if (disposing && parentForm != null)
				parentForm.MouseWheel -= OnParentFormMouseWheel;
			base.Dispose(disposing);
		}

		#region Visual components initialization

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(HeadedList));
			((ISupportInitialize)(this)).BeginInit();
			SuspendLayout();
			// 
			// HeadedList
			// 
			Configuration.Direction = QPartDirection.Vertical;
			Name = "HeadedList";
			resources.ApplyResources(this, "$this");
			((ISupportInitialize)(this)).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
