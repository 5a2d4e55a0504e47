/*
 * Builds and fills the application's about box. The constructor lets InitializeComponent create
 * the Qios composite layout and apply the static texts from the form's resources. It then writes
 * the assembly version, build number and active license description into their labels. Those three
 * texts are set after the resources are applied, so they replace any resource text on those
 * labels. The close button returns DialogResult.OK.
 */
using System;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.Licensing;

namespace Weldevia.NAntWizard.UI
{
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button closeButton;
		private Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl productInfoGroup;
		private Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl licensingInfoGroup;
        private Qios.DevSuite.Components.QCompositeItemControl licenseItemControl;
        private Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel licenseLabel;
        private Qios.DevSuite.Components.QCompositeGroup productInfoTextGroup;
        private Qios.DevSuite.Components.QCompositeGroup productInfoContentGroup;
        private Qios.DevSuite.Components.QCompositeGroup versionGroup;
        private Qios.DevSuite.Components.QCompositeText versionLabel;
        private Qios.DevSuite.Components.QCompositeGroup buildGroup;
        private Qios.DevSuite.Components.QCompositeText buildLabel;
        private Qios.DevSuite.Components.QCompositeGroup webSiteGroup;
        private Qios.DevSuite.Components.QCompositeText webSiteLabelCaption;
        private Qios.DevSuite.Components.QCompositeItemControl webSiteItemControl;
        private Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel webSiteLabel;
        private Qios.DevSuite.Components.QCompositeGroup emailGroup;
        private Qios.DevSuite.Components.QCompositeText emailLabelCaption;
        private Qios.DevSuite.Components.QCompositeItemControl emailItemControl;
        private Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel emailLabel;
        private Qios.DevSuite.Components.QCompositeGroup copyrightGroup;
        private Qios.DevSuite.Components.QCompositeItemControl copyrightItemControl;
        private Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel copyrightLabel;
        private Qios.DevSuite.Components.QCompositeImage logoImage;

        #region Constructors
        /// <summary>
        /// licenseManager must not be null. Its ActiveLicense is read once here, so an open dialog
        /// does not follow later license changes.
        /// </summary>
        public AboutDialog(LicenseManager licenseManager)
		{
            Contract.CheckNotNull(licenseManager);

			// This must run first, because versionLabel, buildLabel and licenseLabel are null
			// until it creates them.
			this.InitializeComponent();
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            this.versionLabel.Title = version.ToString(2);
            this.buildLabel.Title = version.ToString();
            this.licenseLabel.MarkupText = licenseManager.ActiveLicense.HtmlDescription;
		}
        #endregion

        #region IDisposable methods
        /// <summary>
        /// The components container is disposed only on an explicit Dispose (disposing true). The
        /// null check covers the case where no container was created. The base form cleanup runs in
        /// both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
                }
            }
            
            base.Dispose(disposing);
		}
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Each BeginInit/SuspendLayout at the top is matched by an EndInit/ResumeLayout at the
        /// end, so items are added without layout passes in between. Keep these calls paired when
        /// adding controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.productInfoTextGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.productInfoContentGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.versionGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.versionLabel = new Qios.DevSuite.Components.QCompositeText();
            this.buildGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.buildLabel = new Qios.DevSuite.Components.QCompositeText();
            this.webSiteGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.webSiteLabelCaption = new Qios.DevSuite.Components.QCompositeText();
            this.webSiteItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.webSiteLabel = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.emailGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.emailLabelCaption = new Qios.DevSuite.Components.QCompositeText();
            this.emailItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.emailLabel = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.copyrightGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.copyrightItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.copyrightLabel = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.logoImage = new Qios.DevSuite.Components.QCompositeImage();
            this.closeButton = new System.Windows.Forms.Button();
            this.productInfoGroup = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl();
            this.licensingInfoGroup = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl();
            this.licenseItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.licenseLabel = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            Qios.DevSuite.Components.QCompositeGroup licenseGroup = new Qios.DevSuite.Components.QCompositeGroup();
            Qios.DevSuite.Components.QCompositeText versionCaptionLabel = new Qios.DevSuite.Components.QCompositeText();
            Qios.DevSuite.Components.QCompositeText buildLabelCaption = new Qios.DevSuite.Components.QCompositeText();
            ((System.ComponentModel.ISupportInitialize)(this.productInfoGroup)).BeginInit();
            this.productInfoGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.licensingInfoGroup)).BeginInit();
            this.licensingInfoGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // licenseGroup
            // 
            licenseGroup.Items.Add(this.productInfoTextGroup);
            licenseGroup.Items.Add(this.logoImage);
            // 
            // productInfoTextGroup
            // 
            this.productInfoTextGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.productInfoTextGroup.Items.Add(this.productInfoContentGroup);
            this.productInfoTextGroup.Items.Add(this.copyrightGroup);
            // 
            // productInfoContentGroup
            // 
            this.productInfoContentGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.productInfoContentGroup.Configuration.Layout = Qios.DevSuite.Components.QCompositeItemLayout.Table;
            this.productInfoContentGroup.Items.Add(this.versionGroup);
            this.productInfoContentGroup.Items.Add(this.buildGroup);
            this.productInfoContentGroup.Items.Add(this.webSiteGroup);
            this.productInfoContentGroup.Items.Add(this.emailGroup);
            // 
            // versionGroup
            // 
            this.versionGroup.Items.Add(versionCaptionLabel);
            this.versionGroup.Items.Add(this.versionLabel);
            // 
            // versionCaptionLabel
            // 
            versionCaptionLabel.Configuration.FontDefinition = new Qios.DevSuite.Components.QFontDefinition(null, true, false, false, false, -1F);
            versionCaptionLabel.Configuration.Margin = new Qios.DevSuite.Components.QMargin(0, 0, 0, 10);
            resources.ApplyResources(versionCaptionLabel, "versionCaptionLabel");
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            // 
            // buildGroup
            // 
            this.buildGroup.Items.Add(buildLabelCaption);
            this.buildGroup.Items.Add(this.buildLabel);
            // 
            // buildLabelCaption
            // 
            buildLabelCaption.Configuration.FontDefinition = new Qios.DevSuite.Components.QFontDefinition(null, true, false, false, false, -1F);
            resources.ApplyResources(buildLabelCaption, "buildLabelCaption");
            // 
            // buildLabel
            // 
            resources.ApplyResources(this.buildLabel, "buildLabel");
            // 
            // webSiteGroup
            // 
            this.webSiteGroup.Items.Add(this.webSiteLabelCaption);
            this.webSiteGroup.Items.Add(this.webSiteItemControl);
            // 
            // webSiteLabelCaption
            // 
            this.webSiteLabelCaption.Configuration.FontDefinition = new Qios.DevSuite.Components.QFontDefinition(null, true, false, false, false, -1F);
            this.webSiteLabelCaption.Configuration.Margin = new Qios.DevSuite.Components.QMargin(0, 0, 0, 10);
            resources.ApplyResources(this.webSiteLabelCaption, "webSiteLabelCaption");
            // 
            // webSiteItemControl
            // 
            this.webSiteItemControl.Control = this.webSiteLabel;
            this.webSiteItemControl.ControlSize = new System.Drawing.Size(107, 13);
            // 
            // webSiteLabel
            // 
            resources.ApplyResources(this.webSiteLabel, "webSiteLabel");
            this.webSiteLabel.Name = "webSiteLabel";
            // 
            // emailGroup
            // 
            this.emailGroup.Items.Add(this.emailLabelCaption);
            this.emailGroup.Items.Add(this.emailItemControl);
            // 
            // emailLabelCaption
            // 
            this.emailLabelCaption.Configuration.FontDefinition = new Qios.DevSuite.Components.QFontDefinition(null, true, false, false, false, -1F);
            resources.ApplyResources(this.emailLabelCaption, "emailLabelCaption");
            // 
            // emailItemControl
            // 
            this.emailItemControl.Control = this.emailLabel;
            this.emailItemControl.ControlSize = new System.Drawing.Size(127, 13);
            // 
            // emailLabel
            // 
            resources.ApplyResources(this.emailLabel, "emailLabel");
            this.emailLabel.Name = "emailLabel";
            // 
            // copyrightGroup
            // 
            this.copyrightGroup.Configuration.Margin = new Qios.DevSuite.Components.QMargin(0, 26, 0, 0);
            this.copyrightGroup.Items.Add(this.copyrightItemControl);
            // 
            // copyrightItemControl
            // 
            this.copyrightItemControl.Control = this.copyrightLabel;
            this.copyrightItemControl.ControlSize = new System.Drawing.Size(197, 26);
            // 
            // copyrightLabel
            // 
            resources.ApplyResources(this.copyrightLabel, "copyrightLabel");
            this.copyrightLabel.Name = "copyrightLabel";
            // 
            // logoImage
            // 
            this.logoImage.Image = global::Weldevia.NAntWizard.UI.Properties.Resources.Logo;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // productInfoGroup
            // 
            resources.ApplyResources(this.productInfoGroup, "productInfoGroup");
            this.productInfoGroup.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 202, 0), false);
            this.productInfoGroup.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.productInfoGroup.Configuration.Appearance.BorderWidth = 2;
            this.productInfoGroup.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            this.productInfoGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.productInfoGroup.Items.Add(licenseGroup);
            this.productInfoGroup.Name = "productInfoGroup";
            // 
            // licensingInfoGroup
            // 
            resources.ApplyResources(this.licensingInfoGroup, "licensingInfoGroup");
            this.licensingInfoGroup.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 202, 0), false);
            this.licensingInfoGroup.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.licensingInfoGroup.Configuration.Appearance.BorderWidth = 2;
            this.licensingInfoGroup.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            this.licensingInfoGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.licensingInfoGroup.Items.Add(this.licenseItemControl);
            this.licensingInfoGroup.Name = "licensingInfoGroup";
            // 
            // licenseItemControl
            // 
            this.licenseItemControl.Control = this.licenseLabel;
            this.licenseItemControl.ControlSize = new System.Drawing.Size(333, 13);
            // 
            // licenseLabel
            // 
            resources.ApplyResources(this.licenseLabel, "licenseLabel");
            this.licenseLabel.Name = "licenseLabel";
            // 
            // AboutDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.licensingInfoGroup);
            this.Controls.Add(this.productInfoGroup);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.productInfoGroup)).EndInit();
            this.productInfoGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.licensingInfoGroup)).EndInit();
            this.licensingInfoGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
