/*
 * Draws a two-pixel horizontal bevel across the control, with a ButtonShadow line on row 0 and a
 * ButtonHighlight line on row 1 beneath it. Each line spans only the horizontal extent of the
 * repainted clip rectangle. The paint handler is wired in InitializeComponent, and a repaint whose
 * clip starts below row 1 draws nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Weldevia.NAntWizard.UI
{
    /// <summary>
    /// Win32-style bevel line: there are two pixels, one shadowed, another highlighted.
    /// </summary>
    public class Bevel : Control
    {
        private System.ComponentModel.IContainer components;

        public Bevel()
        {
            InitializeComponent();
        }
        
        private void Bevel_Paint(object sender, PaintEventArgs e)
        {
            // Shadow
            if (e.ClipRectangle.Top < 1)
            {
                // The shadow is drawn only when the clip includes row 0. For example, a clip with
                // Top 1 skips the shadow here but still gets the highlight below.
                using (Pen pen = new Pen(Color.FromKnownColor(KnownColor.ButtonShadow)))
                {
                    e.Graphics.DrawLine(pen, e.ClipRectangle.Left, 0, e.ClipRectangle.Right, 0);
                }
            }

            // Highlight
            if (e.ClipRectangle.Top < 2)
            {
                using (Pen pen = new Pen(Color.FromKnownColor(KnownColor.ButtonHighlight)))
                {
                    e.Graphics.DrawLine(pen, e.ClipRectangle.Left, 1, e.ClipRectangle.Right, 1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Bevel
            // 
            this.Name = "Bevel";
            this.Size = new System.Drawing.Size(100, 10);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Bevel_Paint);
            this.ResumeLayout(false);
        }
    }
}
