using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Qios.DevSuite.Components;

using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.Properties;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps {
    /// <summary>
    /// A step control for choosing a NAnt project to be used for build.
    /// </summary>
    public class ProjectStep :StepControl, ISelectedProjectProvider {
        /// <summary>
        /// Toggle button for displaying private projects.
        /// </summary>
        private HeaderButton togglePrivateProjectsButton;
        /// <summary>
        /// The project searcher to be used.
        /// </summary>
        private ProjectSearcher projectSearcher;
        /// <summary>
        /// An <see cref="ObjectStorage"/> instance to read and write configuration data.
        /// </summary>
        private ObjectStorage configurationStorage;
        /// <summary>
        /// An <see cref="IdentityProvider"/> instance that provides an identity for
        /// deserializing the configuration object.
        /// </summary>
        private IdentityProvider identityProvider;

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="ProjectStep"/> instance using the specified
        /// searcher.
        /// </summary>
        /// <param name="projectSearcher">The searcher instance to be used.</param>
        /// <param name="configurationStorage">
        /// The object storage instance to be used to read and write the configuration
        /// object.
        /// </param>
        /// <param name="identityProvider">
        /// The identity provider to be used to deserialize the configuration object.
        /// </param>
        /// <exception cref="ArgumentException">
        /// The <paramref name="projectSearcher"/>, <paramref name="configurationStorage"/>
        /// or <paramref name="identityProvider"/> argument is <c>null</c>.
        /// </exception>
        public ProjectStep(ProjectSearcher projectSearcher, ObjectStorage configurationStorage, IdentityProvider identityProvider) {
            // All three dependencies are required; a null fails here instead of on first
            // activation.
            Contract.CheckNotNull(projectSearcher);
            Contract.CheckNotNull(configurationStorage);
            Contract.CheckNotNull(identityProvider);
            this.projectSearcher = projectSearcher;
            this.configurationStorage = configurationStorage;
            this.identityProvider = identityProvider;

            // Must run before the header button is added, because listBox is created here.
            InitializeComponent();

            // Create and add the toggle button:
            togglePrivateProjectsButton = new HeaderButton();
            togglePrivateProjectsButton.Image = Resources.ShowPrivate;
            // A checkable button keeps a Checked state, which the visibility code reads as the
            // current show-private setting.
            togglePrivateProjectsButton.Checkable = true;
            togglePrivateProjectsButton.ToolTipText = Resources.ToolTip_TogglePrivateProjectsDisplay;
            togglePrivateProjectsButton.ItemActivated += OnShowPrivateButtonClicked;
            // To avoid confusion, directly add to listBox
            // instead of HeaderComposite doing this job:
            listBox.HeaderItems.Add(togglePrivateProjectsButton);
        }
        #endregion Constructor

        #region Public members
        /// <summary>
        /// Gets the currently selected project.
        /// </summary>
        public Project Selection {
            // Returns the first checked item's project. The value is null only while no item is
            // checked, for example before the first activation.
            get {
                foreach (ProjectItem item in listBox.ListItems) {
                    if (item.Checked) {
                        return item.Project;
                    }
                }
                return null;
            }
        }
        #endregion Public members

        #region Private properties
        /// <summary>
        /// Gets the <see cref="ProjectStepConfiguration"/> object holding the
        /// configuration data for this step.
        /// </summary>
        private ProjectStepConfiguration Configuration {
            // Every access pulls from storage anew, so no copy of the configuration is held in a
            // field.
            get { return configurationStorage.Pull<ProjectStepConfiguration>(identityProvider.SandboxIdentity); }
        }
        #endregion Private properties

        #region OnActivate/Deactivated
        /// <summary>
        /// Event handler for the OnActivating event of a step control. Determines if 
        /// private projects are shown or hidden for this page of the wizard.
        /// </summary>
        /// <param name="e"></param>
        protected internal override void OnActivating(StepActivatingEventArgs e) {
            base.OnActivating(e);

            // With no projects, the step shows NoProjectsPane and the list keeps whatever it held
            // before.
            Project[] projects = projectSearcher.GetProjects();
            if (projects.Length == 0) {
                e.ActivatingControl = new NoProjectsPane();
            } else {
                // Items are rebuilt on every activation, so projects added or removed since the
                // last visit appear.
                PopulateListBox(projects);
                // Needs a non-empty list. With at least one item, the last fallback always checks
                // something, so Selection is not null below.
                ResetSelection();

                // Make sure that private projects are visible if the
                // already selected project is private:
                bool isPrivateVisible = Configuration.PrivateProjectsVisible || Selection.IsPrivate;
                // The button is activated only when its state differs from the wanted one. That
                // activation flips it and runs OnShowPrivateButtonClicked, which updates item
                // visibility.
                if (isPrivateVisible != togglePrivateProjectsButton.Checked) {
                    togglePrivateProjectsButton.Activate(QCompositeActivationType.None);
                }
            }
        }

        /// <summary>
        /// Event handler for the OnDeactivated event. Writes the current settings for
        /// this step into the configuration.
        /// </summary>
        /// <param name="e"></param>
        protected internal override void OnDeactivated(EventArgs e) {
            base.OnDeactivated(e);
            // Stored so the next activation restores the same toggle state.
            Configuration.PrivateProjectsVisible = togglePrivateProjectsButton.Checked;
            // The path is stored rather than the project, because items are rebuilt on each
            // activation and matched again by path.
            Configuration.SelectedProjectPath = Selection == null ? null : Selection.FilePath;
        }
        #endregion OnActivate/Deactivated

        #region Populating the ProjectStep
        /// <summary>
        /// Populates the list box in this step with items representing the specified
        /// projects.
        /// </summary>
        /// <param name="projects"></param>
        private void PopulateListBox(Project[] projects) {
            // Clearing first prevents duplicates when the step is activated again.
            listBox.ListItems.Clear();
            foreach (Project project in projects) {
                ProjectItem item = new ProjectItem(project);
                // Uses the button's state before OnActivating may flip it; the flip reapplies
                // visibility.
                item.Visible = !project.IsPrivate || togglePrivateProjectsButton.Checked;
                listBox.ListItems.Add(item);
            }
        }

        /// <summary>
        /// Initializes selection in this step's list box. Items are checked according to
        /// the following rules:
        /// <list type="bullet">
        /// <item>If the path of the selected project as defined in the configuration
        /// matches an item's project path, the item is checked.</item>
        /// <item>If no item's path matched the path in the configuration, the first
        /// non-private project is checked.</item>
        /// <item>If no non-private projects exist, the first one simply gets checked.</item>
        /// </list>
        /// </summary>
        private void ResetSelection() {
            // Plain string equality, so the stored path must match exactly, case included. Every
            // list item is assumed to be a ProjectItem; header items live in HeaderItems.
            Predicate<QCompositeItem> projectMatchesConfigPath = (QCompositeItem item) =>
                ((ProjectItem)item).Project.FilePath == Configuration.SelectedProjectPath;
            Predicate<QCompositeItem> projectIsPublic = (QCompositeItem item) =>
                !((ProjectItem)item).Project.IsPrivate;
            Predicate<QCompositeItem> alwaysTrue = (QCompositeItem item) =>
                true;

            // The first match wins at each level. A stored private project can be chosen even
            // while hidden, which OnActivating answers by showing private projects.
            QCompositeItem matchingItem =
                listBox.ListItems.Find(projectMatchesConfigPath) ??
                listBox.ListItems.Find(projectIsPublic) ??
                listBox.ListItems.Find(alwaysTrue);

            // Exactly one item ends up checked, or none if the list is empty.
            foreach (ProjectItem item in listBox.ListItems) {
                item.Checked = (item == matchingItem);
            }
        }
        #endregion Populating the ProjectStep

        #region Event handling
        /// <summary>
        /// Event handler for the ShowPrivateButton's ItemActivated event. Toggles display
        /// of private projects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowPrivateButtonClicked(object sender, QCompositeEventArgs e) {
            // Only visibility changes; the checked item stays checked even if it becomes hidden.
            foreach (ProjectItem item in listBox.ListItems) {
                item.Visible = !item.Project.IsPrivate || togglePrivateProjectsButton.Checked;
            }
        }

        /// <summary>
        /// Wired to the list's SelectedItemChanged event, so the description follows the item under
        /// the pointer.
        /// </summary>
        private void OnProjectItemHover(object sender, QCompositeEventArgs e) {
            ProjectItem hoveredProjectItem = e.Item as ProjectItem;
            if (hoveredProjectItem == null) {
                // null indicates end of hover => display default text:
                descriptionText.Title = Resources.ProjectDescription;
                return;
            }
            // A null or empty description shows a fixed placeholder instead of a blank pane.
            if (String.IsNullOrEmpty(hoveredProjectItem.Project.Description)) {
                descriptionText.Title = Resources.ProjectItem_NoDescription;
            } else {
                descriptionText.Title = hoveredProjectItem.Project.Description;
            }
        }
        #endregion Event handling

        #region Windows forms designer code
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectStep));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.listBox = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedList();
            this.descriptionControl = new Qios.DevSuite.Components.QCompositeControl();
            this.descriptionText = new Qios.DevSuite.Components.QCompositeText();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionControl)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.listBox);
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.descriptionControl);
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            // 
            // listBox
            // 
            this.listBox.CheckBehavior = Weldevia.NAntWizard.UI.QiosExtensions.CheckBehavior.Exclusive;
            this.listBox.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 202, 0), false);
            this.listBox.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.listBox.Configuration.Appearance.BorderWidth = 2;
            this.listBox.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            this.listBox.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.Focusable = true;
            this.listBox.ListItemsLayout = Qios.DevSuite.Components.QCompositeItemLayout.Auto;
            this.listBox.Name = "listBox";
            this.listBox.SelectedItemChanged += new Qios.DevSuite.Components.QCompositeEventHandler(this.OnProjectItemHover);
            // 
            // descriptionControl
            // 
            this.descriptionControl.ColorScheme.CompositeBorder.SetColor("OrangeGreen", System.Drawing.Color.FromArgb(255, 222, 98), false);
            this.descriptionControl.ColorScheme.Themes.Add(new Qios.DevSuite.Components.QThemeInfo("OrangeGreen", null, null));
            this.descriptionControl.Configuration.Appearance.BorderWidth = 2;
            this.descriptionControl.Configuration.Appearance.Shape = new Qios.DevSuite.Components.QShape(Qios.DevSuite.Components.QBaseShapeType.RoundedContent);
            resources.ApplyResources(this.descriptionControl, "descriptionControl");
            this.descriptionControl.Focusable = true;
            this.descriptionControl.Items.Add(this.descriptionText);
            this.descriptionControl.Name = "descriptionControl";
            // 
            // descriptionText
            // 
            this.descriptionText.Configuration.AlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Centered;
            this.descriptionText.Configuration.AlignmentVertical = Qios.DevSuite.Components.QPartAlignment.Centered;
            this.descriptionText.Configuration.ContentAlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Centered;
            this.descriptionText.Configuration.DrawTextOptions = Qios.DevSuite.Components.QDrawTextOptions.WordEllipsis;
            this.descriptionText.Configuration.ShrinkHorizontal = true;
            this.descriptionText.Configuration.ShrinkVertical = true;
            this.descriptionText.Configuration.WrapText = true;
            resources.ApplyResources(this.descriptionText, "descriptionText");
            // 
            // ProjectStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "ProjectStep";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionControl)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Weldevia.NAntWizard.UI.QiosExtensions.HeadedList listBox;
        private Qios.DevSuite.Components.QCompositeControl descriptionControl;
        private Qios.DevSuite.Components.QCompositeText descriptionText;
        #endregion Windows Forms designer code
    }
}
