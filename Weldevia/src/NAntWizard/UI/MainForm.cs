/*
 * Hosts a three-page wizard: each tab page of a Qios tab control is paired with a step control,
 * and the page's content is whatever control that step offers when activated. Page switches run in
 * two phases: the changing event builds the incoming page's content, and the changed event
 * deactivates the outgoing step and recomputes the Back and Next buttons. The build step can ask
 * to have its page content replaced while it is showing. The window rectangle is read from and
 * written back into a configuration object from the shared storage, and the title and Register
 * menu item follow the active license.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Licensing;
using LicenseManager = Weldevia.NAntWizard.Licensing.LicenseManager;
using Weldevia.NAntWizard.UI.Steps;
using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.UI
{
    public sealed class MainForm : Form
    {
        public MainForm(ProjectSearcher projectSearcher, NAntRunner nantRunner,
            ObjectStorage configurationStorage, IdentityProvider identityProvider,
            LicenseManager licenseManager)
        {
            Contract.CheckNotNull(projectSearcher);
            Contract.CheckNotNull(nantRunner);
            Contract.CheckNotNull(configurationStorage);
            Contract.CheckNotNull(licenseManager);
            this.licenseManager = licenseManager;
            this.InitializeComponent();
            // Done after InitializeComponent, because the tab control and its left strip only
            // exist once that has run.
            this.tabControl.TabStripLeft.Painter = new TabStripPainter();
            this.configuration = configurationStorage.Pull<MainFormConfiguration>();

            // The settings step receives the project step and the build step receives both earlier
            // steps; the settings step is passed twice, filling two parameters.
            this.projectStep = new ProjectStep(projectSearcher, configurationStorage, identityProvider);
            this.settingsStep = new SettingsStep(this.projectStep, configurationStorage, identityProvider);
            this.buildStep = new BuildStep(this.projectStep, this.settingsStep, this.settingsStep,
                nantRunner, configurationStorage);
            this.buildStep.ReactivationRequested += this.OnStepReactivationRequested;

            // Every tab page must be in this map, because UpdatePage and OnActivePageChanged index
            // it directly and an unmapped page throws KeyNotFoundException.
            this.pageMapping[this.projectPage] = this.projectStep;
            this.pageMapping[this.settingsPage] = this.settingsStep;
            this.pageMapping[this.buildPage] = this.buildStep;
        }

        protected override void OnLoad(EventArgs e)
        {
            this.DesktopBounds = Helpers.FitRectangle(this.configuration.WindowRectangle, Screen.PrimaryScreen.Bounds);
            // The first page is set active inside InitializeComponent before the tab events are
            // attached, so no changing event fires for it and its content has to be built here.
            this.UpdatePage(this.tabControl.ActiveTabPage);
            this.UpdateLicenseDependentControls();
            // Matches the starting page, which is the first of three.
            this.backButton.Enabled = false;
            this.nextButton.Enabled = true;
            base.OnLoad(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs after base.OnClosing, so the rectangle is written into the configuration object
            // even when a handler cancels the close.
            this.configuration.WindowRectangle = this.DesktopBounds;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            this.nextButton.Focus();
        }

        private void OnOnlineHelpMenuItemClick(object sender, EventArgs e)
        {
            NativeMethods.ShellExecute(IntPtr.Zero, "open", "http://www.buildassistant.example/help/", null, null, NativeMethods.SW.SHOWNORMAL);
        }

        private void OnRegisterMenuItemClick(object sender, EventArgs e)
        {
            RegisterDialog dialog = new RegisterDialog(this.licenseManager);
            dialog.ShowDialog(this);
            this.UpdateLicenseDependentControls();
        }

        private void OnAboutMenuItemClick(object sender, EventArgs e)
        {
            using (AboutDialog dialog = new AboutDialog(this.licenseManager))
            {
                dialog.ShowDialog(this);
            }
        }

        private void OnMenuButtonClick(object sender, EventArgs e)
        {
            this.mainMenuStrip.Show(this.menuButton, 0, this.menuButton.Height);
        }

        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnNextButtonClick(object sender, EventArgs e)
        {
            this.tabControl.ActivateNextTabPage(false);
        }

        private void OnBackButtonClick(object sender, EventArgs e)
        {
            this.tabControl.ActivatePreviousTabPage(false);
        }

        private void OnActivePageChanged(object sender, QTabPageChangeEventArgs e)
        {
            StepControl oldStepControl = this.pageMapping[e.FromPage];
            oldStepControl.OnDeactivated(EventArgs.Empty);
            // Each button is enabled only while there is an accessible page on its side of the new
            // page.
            this.backButton.Enabled = this.tabControl.GetPreviousAccessibleTabPage(e.ToPage, false) != null;
            this.nextButton.Enabled = this.tabControl.GetNextAccessibleTabPage(e.ToPage, false) != null;
            this.nextButton.Focus();
        }

        private void OnActivePageChanging(object sender, QTabPageChangeEventArgs e)
        {
            // Runs before the switch, so the incoming page already holds its content when it
            // becomes visible.
            this.UpdatePage(e.ToPage);
        }

        private void UpdatePage(QTabPage page)
        {
            StepControl stepControl = this.pageMapping[page];
            // The args start from the step itself; OnActivating may set ActivatingControl to
            // another control, and whatever it holds afterwards is what gets placed.
            StepActivatingEventArgs args = new StepActivatingEventArgs(stepControl);
            stepControl.OnActivating(args);
            MainForm.PlacePageControl(page, args.ActivatingControl);
        }

        private void OnStepReactivationRequested(object sender, StepActivatingEventArgs e)
        {
            QTabPage currentPage = this.tabControl.ActiveTabPage;
            StepControl senderStep = sender as StepControl;
            // Requests from a step whose page is not active are ignored.
            if (this.pageMapping[currentPage] != senderStep)
            {
                return;
            }

            // If the step offers itself, it goes through the full OnActivating path again; any
            // other control is placed directly, without OnActivating.
            if (e.ActivatingControl == senderStep)
            {
                this.UpdatePage(currentPage);
                return;
            }

            MainForm.PlacePageControl(currentPage, e.ActivatingControl);
        }

        private static void PlacePageControl(QTabPage page, Control control)
        {
            control.Dock = DockStyle.Fill;
            // Clearing removes the previous control from the page without disposing it.
            page.Controls.Clear();
            page.Controls.Add(control);
        }

        private void UpdateLicenseDependentControls()
        {
            this.Text = "NAnt Wizard - " + this.licenseManager.ActiveLicense.Title;
            // Shown for a community license or for any license that is not valid.
            this.registerToolStripMenuItem.Visible = this.licenseManager.ActiveLicense is CommunityLicense ||
                !this.licenseManager.ActiveLicense.IsValid;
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.menuButton = new Button();
            this.mainMenuStrip = new ContextMenuStrip(this.components);
            this.onlineHelpMenuItem = new ToolStripMenuItem();
            this.registerToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.nextButton = new Button();
            this.backButton = new Button();
            this.closeButton = new Button();
            this.workAreaPanel = new Panel();
            this.tabControl = new QTabControl();
            this.projectPage = new QTabPage();
            this.settingsPage = new QTabPage();
            this.buildPage = new QTabPage();
            this.qiosGlobalColorSchemeManager = new QGlobalColorSchemeManager(this.components);
            Bevel bevel = new Bevel();
            this.mainMenuStrip.SuspendLayout();
            this.workAreaPanel.SuspendLayout();
            ((ISupportInitialize)this.tabControl).BeginInit();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();

            // 
            // bevel
            // 
            resources.ApplyResources(bevel, "bevel");
            bevel.Name = "bevel";
            // 
            // menuButton
            // 
            resources.ApplyResources(this.menuButton, "menuButton");
            this.menuButton.Image = Properties.Resources.ExpandArrow;
            this.menuButton.Name = "menuButton";
            this.menuButton.UseVisualStyleBackColor = true;
            this.menuButton.Click += this.OnMenuButtonClick;
            // 
            // mainMenuStrip
            // 
            resources.ApplyResources(this.mainMenuStrip, "mainMenuStrip");
            this.mainMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                this.onlineHelpMenuItem,
                this.registerToolStripMenuItem,
                this.aboutToolStripMenuItem
            });
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.ShowImageMargin = false;
            // 
            // onlineHelpMenuItem
            // 
            this.onlineHelpMenuItem.Name = "onlineHelpMenuItem";
            resources.ApplyResources(this.onlineHelpMenuItem, "onlineHelpMenuItem");
            this.onlineHelpMenuItem.Click += this.OnOnlineHelpMenuItemClick;
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            resources.ApplyResources(this.registerToolStripMenuItem, "registerToolStripMenuItem");
            this.registerToolStripMenuItem.Click += this.OnRegisterMenuItemClick;
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += this.OnAboutMenuItemClick;
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += this.OnNextButtonClick;
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.Name = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += this.OnBackButtonClick;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += this.OnCloseButtonClick;
            // 
            // workAreaPanel
            // 
            resources.ApplyResources(this.workAreaPanel, "workAreaPanel");
            this.workAreaPanel.Controls.Add(this.tabControl);
            this.workAreaPanel.Controls.Add(bevel);
            this.workAreaPanel.Name = "workAreaPanel";
            // 
            // projectPage
            // 
            this.projectPage.ButtonDockStyle = QTabButtonDockStyle.Left;
            this.projectPage.ButtonOrder = 0;
            resources.ApplyResources(this.projectPage, "projectPage");
            this.projectPage.Name = "projectPage";
            this.projectPage.PersistGuid = new Guid("64641666-b94f-440a-ae87-db16a5f439e0");
            // 
            // settingsPage
            // 
            this.settingsPage.ButtonDockStyle = QTabButtonDockStyle.Left;
            this.settingsPage.ButtonOrder = 1;
            this.settingsPage.ColorScheme.TabPageBackground1.SetColor("LunaBlue", Color.White, false);
            this.settingsPage.ColorScheme.TabPageBackground2.SetColor("LunaBlue", Color.White, false);
            resources.ApplyResources(this.settingsPage, "settingsPage");
            this.settingsPage.Name = "settingsPage";
            this.settingsPage.PersistGuid = new Guid("28fdc456-b4ae-4f22-8b04-008830a64322");
            // 
            // buildPage
            // 
            this.buildPage.ButtonDockStyle = QTabButtonDockStyle.Left;
            this.buildPage.ButtonOrder = 2;
            this.buildPage.ColorScheme.TabPageBackground1.SetColor("LunaBlue", Color.White, false);
            this.buildPage.ColorScheme.TabPageBackground2.SetColor("LunaBlue", Color.White, false);
            resources.ApplyResources(this.buildPage, "buildPage");
            this.buildPage.Name = "buildPage";
            this.buildPage.PersistGuid = new Guid("e433386d-3006-4a45-8519-e36c31ce4a40");
            // 
            // tabControl
            // 
            this.tabControl.ActiveTabPage = this.projectPage;
            this.tabControl.Appearance.BorderWidth = 0;
            this.tabControl.Controls.Add(this.projectPage);
            this.tabControl.Controls.Add(this.settingsPage);
            this.tabControl.Controls.Add(this.buildPage);
            this.tabControl.Cursor = Cursors.Default;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.FocusTabButtons = false;
            this.tabControl.Name = "tabControl";
            this.tabControl.PersistGuid = new Guid("a38834ba-3d89-4fd1-bc58-d044e920890f");
            this.tabControl.TabStripLeftConfiguration.ButtonAreaClip = true;
            this.tabControl.TabStripLeftConfiguration.ButtonAreaMargin = new QMargin(0, 5, 0, 6);
            this.tabControl.TabStripLeftConfiguration.ButtonConfiguration.Appearance.GradientBlendPosition = 50;
            this.tabControl.TabStripLeftConfiguration.ButtonConfiguration.Appearance.Shape =
                new QShape(QBaseShapeType.SquareTab);
            this.tabControl.TabStripLeftConfiguration.ButtonConfiguration.MinimumSize =
                (Size)resources.GetObject("resource.MinimumSize");
            this.tabControl.TabStripLeftConfiguration.ButtonConfiguration.Padding = new QPadding(10, 2, 1, 0);
            this.tabControl.TabStripLeftConfiguration.ButtonSpacing = 6;
            this.tabControl.TabStripLeftConfiguration.FontStyleHot = new QFontStyle(false, false, false, false);
            this.tabControl.TabStripLeftConfiguration.StripVisibleWithoutButtons = true;
            this.tabControl.ToolTipConfiguration.ShowOnHover = false;
            this.tabControl.ActivePageChanged += this.OnActivePageChanged;
            this.tabControl.ActivePageChanging += this.OnActivePageChanging;
            // 
            // qiosGlobalColorSchemeManager
            // 
            this.qiosGlobalColorSchemeManager.Global.CompositeText.ColorReference = "@TextColor";
            this.qiosGlobalColorSchemeManager.Global.CurrentTheme = "OrangeGreen";
            this.qiosGlobalColorSchemeManager.Global.InheritCurrentThemeFromWindows = false;
            this.qiosGlobalColorSchemeManager.Global.MarkupText.ColorReference = "@CompositeText";
            this.qiosGlobalColorSchemeManager.Global.TabButtonActiveBackground1.SetColor("OrangeGreen", Color.FromArgb(238, 232, 218), false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonActiveBackground2.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonActiveBorder.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonActiveText.SetColor("OrangeGreen", Color.FromArgb(133, 199, 36), false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonBackground1.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonBackground2.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonBorder.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonHotBackground1.ColorReference = "@TabButtonBackground1";
            this.qiosGlobalColorSchemeManager.Global.TabButtonHotBackground2.ColorReference = "@TabButtonBackground2";
            this.qiosGlobalColorSchemeManager.Global.TabButtonHotBorder.ColorReference = "@TabButtonBorder";
            this.qiosGlobalColorSchemeManager.Global.TabButtonHotText.SetColor("OrangeGreen", Color.FromArgb(230, 254, 204), false);
            this.qiosGlobalColorSchemeManager.Global.TabButtonText.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabControlBackground1.SetColor("OrangeGreen", Color.Empty, false);
            this.qiosGlobalColorSchemeManager.Global.TabControlBackground2.SetColor("OrangeGreen", Color.Empty, false);
            this.qiosGlobalColorSchemeManager.Global.TabPageBackground1.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabPageBackground2.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabStripBackground1.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
            this.qiosGlobalColorSchemeManager.Global.TabStripBackground2.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
            this.qiosGlobalColorSchemeManager.Global.TabStripBorder.SetColor("OrangeGreen", Color.White, false);
            this.qiosGlobalColorSchemeManager.Global.TabStripNavigationAreaBackground1.SetColor("OrangeGreen", Color.FromArgb(238, 232, 218), false);
            this.qiosGlobalColorSchemeManager.Global.TabStripNavigationAreaBorder.SetColor("OrangeGreen", Color.Empty, false);
            this.qiosGlobalColorSchemeManager.Global.TextColor.SetColor("OrangeGreen", Color.FromArgb(7, 46, 1), false);
            this.qiosGlobalColorSchemeManager.Global.TextCueColor.SetColor("OrangeGreen", Color.LightGray, false);
            this.qiosGlobalColorSchemeManager.Global.Themes.Add(new QThemeInfo("OrangeGreen", null, null));

            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.workAreaPanel);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.menuButton);
            this.Name = "MainForm";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.mainMenuStrip.ResumeLayout(false);
            this.workAreaPanel.ResumeLayout(false);
            ((ISupportInitialize)this.tabControl).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ProjectStep projectStep;
        private SettingsStep settingsStep;
        private BuildStep buildStep;
        private MainFormConfiguration configuration;
        private LicenseManager licenseManager;
        private IContainer components;
        private Button menuButton;
        private ContextMenuStrip mainMenuStrip;
        private ToolStripMenuItem onlineHelpMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Button nextButton;
        private Button backButton;
        private Button closeButton;
        private Panel workAreaPanel;
        private QTabControl tabControl;
        private QGlobalColorSchemeManager qiosGlobalColorSchemeManager;
        private QTabPage projectPage;
        private QTabPage settingsPage;
        private QTabPage buildPage;
        private ToolStripMenuItem registerToolStripMenuItem;
        /// <summary>
        /// Filled in the constructor once the pages exist, keyed by page instance.
        /// </summary>
        private Dictionary<QTabPage, StepControl> pageMapping = new Dictionary<QTabPage, StepControl>();
    }
}
