/*
 * Fixed-border dialog that guides license registration through three groups: purchase, enter a
 * key, and move the license file. Typing in the multiline key box enables Verify & Save only while
 * the trimmed text is non-empty. Clicking it passes the trimmed key to the LicenseManager supplied
 * to the constructor. A message box then reports whether the resulting ActiveLicense is valid, or
 * whether the key's format was rejected. Close returns DialogResult.OK, and each activation of the
 * form moves focus to the key box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Weldevia.NAntWizard.Licensing;
using Weldevia.NAntWizard.UI.QiosExtensions;
using Weldevia.NAntWizard.UI.Properties;
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI
{
    public class RegisterDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private HeadedControl step1Group;
        private QCompositeItemControl step1ItemControl;
        private MarkupLabel step1Label;
        private HeadedControl step2Group;
        private QCompositeItemInputBox keyInputBox;
        private QCompositeButton verifySaveButton;
        private HeadedControl step3Group;
        private Button closeButton;
        private LicenseManager licenseManager;
        private QCompositeItemControl step3ItemControl;
        private MarkupLabel step3Label;
        private QCompositeItemControl step2ItemControl;
        private MarkupLabel step2Label;

        public RegisterDialog(LicenseManager licenseManager)
        {
            // The manager is checked before the designer code runs, because the verify handler
            // dereferences it on every click.
            Contract.CheckNotNull(licenseManager);
            this.licenseManager = licenseManager;
            InitializeComponent();
        }

        private void OnKeyChanged(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so a key made of spaces leaves the button
            // disabled.
            verifySaveButton.Enabled = keyInputBox.InputBox.Text.Trim().Length > 0;
        }

        private void OnVerifySaveClicked(object sender, QCompositeEventArgs e)
        {
            try
            {
                // Activate may throw InvalidKeyFormatException, which the catch below shows with a
                // Stop icon. Only that exception type is caught here; any other propagates out of
                // the click handler.
                licenseManager.Activate(keyInputBox.InputBox.Text.Trim());

                // Validity is read from ActiveLicense after activation, so a well-formed key that
                // fails validation reaches the warning branch rather than the catch.
                if (licenseManager.ActiveLicense.IsValid)
                {
                    MessageBox.Show(
                        this,
                        Resources.LicenseKeyValid,
                        Resources.LicenseKeyVerifyCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(
                        this,
                        Resources.LicenseKeyInvalid,
                        Resources.LicenseKeyVerifyCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            catch (InvalidKeyFormatException)
            {
                MessageBox.Show(
                    this,
                    Resources.LicenseKeyHasInvalidFormat,
                    Resources.LicenseKeyVerifyCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
        }

        private void OnActivated(object sender, EventArgs e)
        {
            // This runs on every activation, not only the first, so returning to the dialog puts
            // the cursor back in the key box.
            keyInputBox.InputBox.Focus();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisterDialog));
            this.step1Group = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl();
            this.step1ItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.step1Label = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.step2Group = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl();
            this.step2ItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.step2Label = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.keyInputBox = new Qios.DevSuite.Components.QCompositeItemInputBox();
            this.verifySaveButton = new Qios.DevSuite.Components.QCompositeButton();
            this.step3Group = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl();
            this.step3ItemControl = new Qios.DevSuite.Components.QCompositeItemControl();
            this.step3Label = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.step1Group)).BeginInit();
            this.step1Group.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step2Group)).BeginInit();
            this.step2Group.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step3Group)).BeginInit();
            this.step3Group.SuspendLayout();
            this.SuspendLayout();
            // 
            // step1Group
            // 
            this.step1Group.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 202, 0), false);
            this.step1Group.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.step1Group.Configuration.Appearance.BorderWidth = 2;
            this.step1Group.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            this.step1Group.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.step1Group.Items.Add(this.step1ItemControl);
            this.step1Group.Location = new System.Drawing.Point(12, 12);
            this.step1Group.Name = "step1Group";
            this.step1Group.Size = new System.Drawing.Size(303, 79);
            this.step1Group.TabIndex = 0;
            this.step1Group.Text = "Step 1: Purchase License";
            // 
            // step1ItemControl
            // 
            this.step1ItemControl.Control = this.step1Label;
            this.step1ItemControl.ControlSize = new System.Drawing.Size(294, 39);
            // 
            // step1Label
            // 
            this.step1Label.LocalFont = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.step1Label.Location = new System.Drawing.Point(3, 35);
            this.step1Label.MarkupText = "<p>Go to NAnt Wizard\'s <a href=\"www.vendor.example/purchase.php\">order page</a> and f" +
                "ollow instructions to obtain your license key code.</p><p>If you already have one" +
                ", skip this step.</p>";
            this.step1Label.Name = "step1Label";
            this.step1Label.Size = new System.Drawing.Size(294, 39);
            this.step1Label.TabIndex = 1;
            // 
            // step2Group
            // 
            this.step2Group.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 202, 0), false);
            this.step2Group.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.step2Group.Configuration.Appearance.BorderWidth = 2;
            this.step2Group.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            this.step2Group.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.step2Group.Items.Add(this.step2ItemControl);
            this.step2Group.Items.Add(this.keyInputBox);
            this.step2Group.Items.Add(this.verifySaveButton);
            this.step2Group.Location = new System.Drawing.Point(12, 97);
            this.step2Group.Name = "step2Group";
            this.step2Group.Size = new System.Drawing.Size(303, 187);
            this.step2Group.TabIndex = 2;
            this.step2Group.Text = "Step 2: Enter Key Code";
            // 
            // step2ItemControl
            // 
            this.step2ItemControl.Control = this.step2Label;
            this.step2ItemControl.ControlSize = new System.Drawing.Size(294, 39);
            // 
            // step2Label
            // 
            this.step2Label.LocalFont = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.step2Label.Location = new System.Drawing.Point(3, 35);
            this.step2Label.MarkupText = "<p>Enter your license key in field below and click \"Verify &amp; Save\".</p><p>This " +
                "will check your key validity and instruct NAnt Wizard to remember it.</p>";
            this.step2Label.Name = "step2Label";
            this.step2Label.Size = new System.Drawing.Size(294, 39);
            this.step2Label.TabIndex = 4;
            // 
            // keyInputBox
            // 
            this.keyInputBox.Configuration.ShrinkHorizontal = true;
            this.keyInputBox.Configuration.StretchHorizontal = true;
            this.keyInputBox.ControlSize = new System.Drawing.Size(100, 80);
            this.keyInputBox.InputBox.Location = new System.Drawing.Point(3, 76);
            this.keyInputBox.InputBox.Multiline = true;
            this.keyInputBox.InputBox.Name = "";
            this.keyInputBox.InputBox.Size = new System.Drawing.Size(297, 80);
            this.keyInputBox.InputBox.TabIndex = 3;
            this.keyInputBox.InputBox.TextChanged += new System.EventHandler(this.OnKeyChanged);
            // 
            // verifySaveButton
            // 
            this.verifySaveButton.Configuration.AlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Far;
            this.verifySaveButton.Title = "Verify && Save";
            this.verifySaveButton.ItemActivated += new Qios.DevSuite.Components.QCompositeEventHandler(this.OnVerifySaveClicked);
            // 
            // step3Group
            // 
            this.step3Group.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 202, 0), false);
            this.step3Group.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.step3Group.Configuration.Appearance.BorderWidth = 2;
            this.step3Group.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            this.step3Group.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            this.step3Group.Items.Add(this.step3ItemControl);
            this.step3Group.Location = new System.Drawing.Point(12, 290);
            this.step3Group.Name = "step3Group";
            this.step3Group.Size = new System.Drawing.Size(303, 106);
            this.step3Group.TabIndex = 4;
            this.step3Group.Text = "Step 3: Move License File";
            // 
            // step3ItemControl
            // 
            this.step3ItemControl.Control = this.step3Label;
            this.step3ItemControl.ControlSize = new System.Drawing.Size(294, 65);
            // 
            // step3Label
            // 
            this.step3Label.LocalFont = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.step3Label.Location = new System.Drawing.Point(3, 35);
            this.step3Label.MarkupText = resources.GetString("step3Label.MarkupText");
            this.step3Label.Name = "step3Label";
            this.step3Label.Size = new System.Drawing.Size(294, 65);
            this.step3Label.TabIndex = 5;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.Location = new System.Drawing.Point(240, 402);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "&Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // RegisterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(327, 437);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.step3Group);
            this.Controls.Add(this.step2Group);
            this.Controls.Add(this.step1Group);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterDialog";
            this.Text = "Register NAnt Wizard";
            this.Activated += new System.EventHandler(this.OnActivated);
            ((System.ComponentModel.ISupportInitialize)(this.step1Group)).EndInit();
            this.step1Group.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.step2Group)).EndInit();
            this.step2Group.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.step3Group)).EndInit();
            this.step3Group.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
