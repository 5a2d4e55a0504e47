/*
 * Paints the wizard's tab strip. Tab backgrounds are bitmaps, with a separate image for the active
 * tab. Tab text always uses the painter's own 13.5-point font. After the standard painting, an
 * image for the active step is drawn in the strip's bottom-right corner.
 */
using System.Drawing;
using Qios.DevSuite.Components;
using System.Windows.Forms;
using Weldevia.NAntWizard.UI.Properties;

namespace Weldevia.NAntWizard.UI
{
    internal class TabStripPainter : QTabStripPainter
    {
        private Font font;

        public TabStripPainter()
            : base()
        {
            // The painter owns this font and disposes it in Dispose.
            font = new Font(Fonts.Din1451Family, 13.5f);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                font.Dispose();
            }
        }

        protected override void DrawTabButtonBackground(QTabButton button, QTabButtonConfiguration buttonConfiguration, QTabStripConfiguration stripConfiguration, QTabButtonAppearance buttonAppearance, Rectangle buttonBounds, Rectangle controlAndButtonBounds, DockStyle dockStyle, Color backColor1, Color backColor2, Color borderColor, Graphics graphics)
        {
            Rectangle buttonBoundsToControl = button.BoundsToControl;

            if(button.IsActivated)
            {
                // The active tab is moved up 3 pixels and made 9 pixels taller, so it also reaches
                // 6 pixels lower. For example, Y=5 and height 20 become Y=2 and height 29, moving
                // the bottom from 25 to 31. The clipped draw keeps the image inside this
                // rectangle.
                buttonBoundsToControl.Y -= 3;
                buttonBoundsToControl.Height += 9;
            }
            
            graphics.DrawImageUnscaledAndClipped(button.IsActivated ? Resources.ActiveTab : Resources.Tab, buttonBoundsToControl);
        }

        protected override void DrawTabButtonContent(QTabButton button, QTabButtonConfiguration buttonConfiguration, string text, Icon icon, Color replaceColor, Color replaceColorWith, Color textColor, Font font, Rectangle bounds, Graphics graphics)
        {
            // The font passed in by the base painter is ignored and the painter's own font is used
            // instead.
            base.DrawTabButtonContent(button, buttonConfiguration, text, icon, replaceColor, replaceColorWith, textColor, this.font, bounds, graphics);
        }

        public override void DrawTabStrip(QTabStrip tabStrip, Graphics graphics)
        {
            base.DrawTabStrip(tabStrip, graphics);

            Image image = null;
            // Button orders 0, 1 and 2 map to the project, settings and build step images. Any
            // other order draws no corner image.
            switch(tabStrip.ActiveButton.ButtonOrder)
            {
                case 0:
                    image = Resources.ProjectStepImage;
                    break;
                case 1:
                    image = Resources.SettingsStepImage;
                    break;
                case 2:
                    image = Resources.BuildStepImage;
                    break;
            }
            if(image == null)
            {
                return;
            }

            // The image is drawn at its natural size, with its right and bottom edges on the
            // strip's bounds.
            graphics.DrawImage(image, tabStrip.Bounds.Right - image.Width, tabStrip.Bounds.Bottom - image.Height, image.Width, image.Height);
        }
    }
}
