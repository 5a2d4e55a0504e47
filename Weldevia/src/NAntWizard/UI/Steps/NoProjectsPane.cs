/*
 * Shows an info icon beside a message loaded from resources; ProjectStep.OnActivating displays
 * this pane instead of the project list when the project searcher returns no projects.
 */
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.UI.Properties;

namespace Weldevia.NAntWizard.UI.Steps {
    public class NoProjectsPane : UserControl {
        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="NoProjectsPane"/> instance.
        /// </summary>
        public NoProjectsPane() {
            // The pane has no state or behavior beyond the layout built here.
            InitializeComponent();
        }
        #endregion Constructor

        #region Windows forms designer code
        protected override void Dispose(bool disposing) {
            // The null check matters because InitializeComponent never creates the components
            // container.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Child controls added to Controls, including the composite layout, are disposed by
            // the base implementation.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.iconImage = new Qios.DevSuite.Components.QCompositeImage();
            this.textContainer = new Qios.DevSuite.Components.QCompositeItemControl();
            this.textLabel = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoProjectsPane));
            Qios.DevSuite.Components.QCompositeControl bottomLayerComposite;
            Qios.DevSuite.Components.QCompositeGroup topLayerComposite;
            Qios.DevSuite.Components.QCompositeGroup textBlockGroup;
            bottomLayerComposite = new Qios.DevSuite.Components.QCompositeControl();
            topLayerComposite = new Qios.DevSuite.Components.QCompositeGroup();
            textBlockGroup = new Qios.DevSuite.Components.QCompositeGroup();
            ((System.ComponentModel.ISupportInitialize)(bottomLayerComposite)).BeginInit();
            bottomLayerComposite.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomLayerComposite
            // 
            bottomLayerComposite.Configuration.Appearance.BorderWidth = 0;
            bottomLayerComposite.Dock = System.Windows.Forms.DockStyle.Fill;
            bottomLayerComposite.Items.Add(topLayerComposite);
            bottomLayerComposite.Location = new System.Drawing.Point(0, 0);
            bottomLayerComposite.Name = "bottomLayerComposite";
            bottomLayerComposite.Size = new System.Drawing.Size(366, 241);
            bottomLayerComposite.TabIndex = 0;
            // 
            // topLayerComposite
            // 
            topLayerComposite.Configuration.AlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Centered;
            topLayerComposite.Configuration.AlignmentVertical = Qios.DevSuite.Components.QPartAlignment.Centered;
            topLayerComposite.Items.Add(this.iconImage);
            topLayerComposite.Items.Add(textBlockGroup);
            // 
            // iconImage
            // 
            this.iconImage.Image = global::Weldevia.NAntWizard.UI.Properties.Resources.InfoPane;
            // 
            // textBlockGroup
            // 
            textBlockGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            textBlockGroup.Items.Add(this.textContainer);
            // 
            // textContainer
            // 
            this.textContainer.Control = this.textLabel;
            this.textContainer.ControlSize = new System.Drawing.Size(260, 98);
            // 
            // textLabel
            // 
            this.textLabel.Location = new System.Drawing.Point(77, 71);
            this.textLabel.MarkupText = resources.GetString("textLabel.MarkupText");
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(260, 98);
            this.textLabel.TabIndex = 1;
            // 
            // NoProjectsPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(bottomLayerComposite);
            this.Name = "NoProjectsPane";
            this.Size = new System.Drawing.Size(366, 241);
            ((System.ComponentModel.ISupportInitialize)(bottomLayerComposite)).EndInit();
            bottomLayerComposite.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Qios.DevSuite.Components.QCompositeImage iconImage;
        private Qios.DevSuite.Components.QCompositeItemControl textContainer;
        private Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel textLabel;
        #endregion Windows Forms designer code
    }
}
