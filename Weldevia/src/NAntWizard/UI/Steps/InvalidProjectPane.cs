/*
 * Shows a fixed heading and lead-in beside an icon, with a caller-set description under them,
 * centred in the pane.
 */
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
                // Angle brackets are escaped so the text is not read as markup: "a<b>" becomes
                // "<p>a&lt;b&gt;</p>".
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
            QCompositeControl bottomLayerComposite = new QCompositeControl();
            QCompositeGroup topLayerComposite = new QCompositeGroup();
            QCompositeImage iconImage = new QCompositeImage();
            QCompositeGroup textBlockGroup = new QCompositeGroup();
            MarkupLabel immutableTextLabel = new MarkupLabel();
            QCompositeItemControl descriptionContainer = new QCompositeItemControl();
            ((ISupportInitialize)bottomLayerComposite).BeginInit();
            bottomLayerComposite.SuspendLayout();
            this.SuspendLayout();

            // 
            // bottomLayerComposite
            // 
            bottomLayerComposite.Configuration.Appearance.BorderWidth = 0;
            bottomLayerComposite.Dock = DockStyle.Fill;
            bottomLayerComposite.Items.Add(topLayerComposite);
            bottomLayerComposite.Location = new Point(0, 0);
            bottomLayerComposite.Name = "bottomLayerComposite";
            bottomLayerComposite.Size = new Size(370, 306);
            bottomLayerComposite.TabIndex = 0;
            // 
            // topLayerComposite
            // 
            topLayerComposite.Configuration.AlignmentHorizontal = QPartAlignment.Centered;
            topLayerComposite.Configuration.AlignmentVertical = QPartAlignment.Centered;
            topLayerComposite.Items.Add(iconImage);
            topLayerComposite.Items.Add(textBlockGroup);
            // 
            // iconImage
            // 
            iconImage.Image = Properties.Resources.InfoPane;
            // 
            // textBlockGroup
            // 
            textBlockGroup.Configuration.Direction = QPartDirection.Vertical;
            textBlockGroup.Items.Add(this.immutableTextContainer);
            textBlockGroup.Items.Add(descriptionContainer);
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
            this.Controls.Add(bottomLayerComposite);
            this.Name = "InvalidProjectPane";
            this.Size = new Size(370, 306);
            ((ISupportInitialize)bottomLayerComposite).EndInit();
            bottomLayerComposite.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IContainer components;
        private QCompositeItemControl immutableTextContainer;
        private MarkupLabel descriptionLabel;
    }
}
