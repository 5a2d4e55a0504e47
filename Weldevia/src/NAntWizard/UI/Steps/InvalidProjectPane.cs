using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps
{
    public class InvalidProjectPane : UserControl
    {
        public InvalidProjectPane()
        {
            this.InitializeComponent();
        }

        public string Description
        {
            get { return this.descriptionLabel.Text; }
            set
            {
                Contract.CheckNotNull(value);
                this.descriptionLabel.MarkupText = "<p>" + value.Replace("<", "&lt;").Replace(">", "&gt;") + "</p>";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.immutableTextContainer = new QCompositeItemControl();
            this.descriptionLabel = new MarkupLabel();
            QCompositeControl compositeControl1 = new QCompositeControl();
            QCompositeGroup compositeGroup1 = new QCompositeGroup();
            QCompositeImage compositeImage1 = new QCompositeImage();
            QCompositeGroup compositeGroup2 = new QCompositeGroup();
            MarkupLabel immutableTextLabel = new MarkupLabel();
            QCompositeItemControl descriptionContainer = new QCompositeItemControl();
            ((ISupportInitialize)compositeControl1).BeginInit();
            compositeControl1.SuspendLayout();
            this.SuspendLayout();

            // 
            // compositeControl1
            // 
            compositeControl1.Configuration.Appearance.BorderWidth = 0;
            compositeControl1.Dock = DockStyle.Fill;
            compositeControl1.Items.Add(compositeGroup1);
            compositeControl1.Location = new Point(0, 0);
            compositeControl1.Name = "bottomLayerComposite";
            compositeControl1.Size = new Size(370, 306);
            compositeControl1.TabIndex = 0;
            // 
            // compositeGroup1
            // 
            compositeGroup1.Configuration.AlignmentHorizontal = QPartAlignment.Centered;
            compositeGroup1.Configuration.AlignmentVertical = QPartAlignment.Centered;
            compositeGroup1.Items.Add(compositeImage1);
            compositeGroup1.Items.Add(compositeGroup2);
            // 
            // compositeImage1
            // 
            compositeImage1.Image = Properties.Resources.InfoPane;
            // 
            // compositeGroup2
            // 
            compositeGroup2.Configuration.Direction = QPartDirection.Vertical;
            compositeGroup2.Items.Add(this.immutableTextContainer);
            compositeGroup2.Items.Add(descriptionContainer);
            // 
            // immutableTextContainer
            // 
            this.immutableTextContainer.Control = immutableTextLabel;
            this.immutableTextContainer.ControlSize = new Size(260, 33);
            // 
            // immutableTextLabel
            // 
            immutableTextLabel.Location = new Point(79, 119);
            immutableTextLabel.MarkupText = "<h1>Selected project file is invalid</h1>" +
                "<p>An error occured while file processing:</p>";
            immutableTextLabel.Name = "immutableTextLabel";
            immutableTextLabel.Size = new Size(260, 33);
            immutableTextLabel.TabIndex = 2;
            // 
            // descriptionContainer
            // 
            descriptionContainer.Control = this.descriptionLabel;
            descriptionContainer.ControlSize = new Size(260, 32);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new Point(79, 154);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(260, 32);
            this.descriptionLabel.TabIndex = 1;

            // 
            // InvalidProjectPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(compositeControl1);
            this.Name = "InvalidProjectPane";
            this.Size = new Size(370, 306);
            ((ISupportInitialize)compositeControl1).EndInit();
            compositeControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IContainer components;
        private QCompositeItemControl immutableTextContainer;
        private MarkupLabel descriptionLabel;
    }
}
