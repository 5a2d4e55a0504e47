/*
 * Builds a header button of at least 22 by 22 pixels that shows one centered image and can
 * optionally act as a toggle.
 */
using System.Drawing;
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
	public sealed class HeaderButton : QCompositeItem
	{
		QCompositeImage image;
		bool checkable;

        public HeaderButton()
		{
			Configuration.MinimumSize = new System.Drawing.Size(22, 22);
			Configuration.AlignmentVertical = QPartAlignment.Centered;

			image = new QCompositeImage();
			image.Configuration.AlignmentHorizontal = QPartAlignment.Centered;
			image.Configuration.AlignmentVertical = QPartAlignment.Centered;
			Items.Add(image);
		}

		public Image Image
		{
			get { return image.Image; }
			set { image.Image = value; }
		}

		public bool Checkable
		{
			get { return checkable; }
			set
			{
				checkable = value;
				// Turning toggling off also clears Checked, so a button is never left checked
				// after it stops being checkable.
				if (!checkable)
					Checked = false;
			}
		}

		protected override void OnItemActivated(QCompositeEventArgs e)
		{
			// The state flips before the base activation runs, so an ItemActivated handler such as
			// the build step's word wrap handler reads the new value.
			if (checkable)
				Checked = !Checked;

			base.OnItemActivated(e);
		}
	}
}
