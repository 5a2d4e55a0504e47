/*
 * A white dialog with a fixed border that shows error details in a read-only text box. The caller
 * sets the text through Details, and the close button returns DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Weldevia.NAntWizard.UI
{
    public class UnhandledExceptionDialog : Form
    {
        private IContainer components;
        private TextBox detailsTextBox;
        private Button closeButton;

        public UnhandledExceptionDialog()
        {
            InitializeComponent();
        }

        public string Details
        {
            get
            {
                return detailsTextBox.Text;
            }
            set
            {
                detailsTextBox.Text = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label texts, positions and sizes come from the form's resources through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UnhandledExceptionDialog));
            this.detailsTextBox = new TextBox();
            this.closeButton = new Button();
            Label captionLabel = new Label();
            Label subLabel = new Label();
            this.SuspendLayout();
            // 
            // captionLabel
            // 
            resources.ApplyResources(captionLabel, "captionLabel");
            captionLabel.Name = "captionLabel";
            // 
            // subLabel
            // 
            resources.ApplyResources(subLabel, "subLabel");
            subLabel.Name = "subLabel";
            // 
            // detailsTextBox
            // 
            this.detailsTextBox.BackColor = SystemColors.Window;
            resources.ApplyResources(this.detailsTextBox, "detailsTextBox");
            this.detailsTextBox.Name = "detailsTextBox";
            this.detailsTextBox.ReadOnly = true;
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // UnhandledExceptionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.detailsTextBox);
            this.Controls.Add(subLabel);
            this.Controls.Add(captionLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "UnhandledExceptionDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
