/*
 * Clamps a rectangle into an area: it first shrinks the rectangle to the area's size, then shifts
 * it inside only as far as needed.
 */
using System;
using System.Drawing;

namespace Weldevia.NAntWizard.UI {
    internal static class Helpers {
        public static Rectangle FitRectangle(Rectangle rectangle, Rectangle fitArea) {
            int width = Math.Min(rectangle.Width, fitArea.Width);
            int height = Math.Min(rectangle.Height, fitArea.Height);
            int left = Math.Max(rectangle.Left, fitArea.Left);
            // For example, left 90 and width 30 in an area spanning 0 to 100 gives min(90, 100 -
            // 30) = 70.
            left = Math.Min(left, fitArea.Right - width);
            int top = Math.Max(rectangle.Top, fitArea.Top);
            top = Math.Min(top, fitArea.Bottom - height);
            return new Rectangle(left, top, width, height);
        }
    }
}
