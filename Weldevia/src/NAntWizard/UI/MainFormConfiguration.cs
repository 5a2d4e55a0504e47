/*
 * A serializable holder for the main window's bounds. A new instance starts at 50,50 with a size
 * of 620 by 450.
 */
using System;
using System.Drawing;

namespace Weldevia.NAntWizard.UI {
    [Serializable]
    public class MainFormConfiguration {
        private Rectangle windowRectangle;

        public MainFormConfiguration() {
            WindowRectangle = new Rectangle(50, 50, 620, 450);
        }

        public Rectangle WindowRectangle {
            get { return windowRectangle; }
            set { windowRectangle = value; }
        }
    }
}
