/*
 * A wizard step that lists the selected project's targets and properties. The user can check
 * targets and enter property values, and these choices are remembered for each project. On
 * activation both lists are rebuilt from the current project using the saved choices; an invalid
 * project file swaps in an error pane instead. On deactivation the checked target names, whether
 * private targets are shown, and every property value are written back through Configuration,
 * which looks them up by the project's identity. Two provider interfaces pass the checked targets
 * and non-empty property values to other code.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.Properties;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps
{
    public sealed class SettingsStep : StepControl, ISelectedTargetsProvider, IPropertySpecificationProvider
    {
        private ISelectedProjectProvider selectedProjectProvider;
        private HeaderButton clearTargetSelectionButton;
        private HeaderButton resetTargetSelectionButton;
        private HeaderButton togglePrivateTargetsButton;
        private ObjectStorage configurationStorage;
        private IdentityProvider identityProvider;
        private IContainer components;
        private HeadedList targetListBox;
        private HeadedList propertyListBox;
        private QCompositeText descriptionText;

        public SettingsStep(ISelectedProjectProvider selectedProjectProvider, ObjectStorage configurationStorage, IdentityProvider identityProvider)
        {
            Contract.CheckNotNull(selectedProjectProvider);
            Contract.CheckNotNull(configurationStorage);
            Contract.CheckNotNull(identityProvider);

            this.selectedProjectProvider = selectedProjectProvider;
            this.configurationStorage = configurationStorage;
            this.identityProvider = identityProvider;

            // InitializeComponent must run first, because the header buttons below are added to
            // targetListBox, which it creates.
            InitializeComponent();

            clearTargetSelectionButton = new HeaderButton();
            clearTargetSelectionButton.Image = Resources.DeselectTargets;
            clearTargetSelectionButton.ToolTipText = Resources.ToolTip_ClearSelection;
            clearTargetSelectionButton.ItemActivated += OnClearTargetSelectionButtonClicked;
            targetListBox.HeaderItems.Add(clearTargetSelectionButton);

            resetTargetSelectionButton = new HeaderButton();
            resetTargetSelectionButton.Image = Resources.DefaultTargets;
            resetTargetSelectionButton.ToolTipText = Resources.ToolTip_ResetTargetSelection;
            resetTargetSelectionButton.ItemActivated += OnResetTargetSelectionButtonClicked;
            targetListBox.HeaderItems.Add(resetTargetSelectionButton);

            togglePrivateTargetsButton = new HeaderButton();
            togglePrivateTargetsButton.Image = Resources.ShowPrivate;
            togglePrivateTargetsButton.ToolTipText = Resources.ToolTip_TogglePrivateTargetsDisplay;
            // Being checkable gives this button a Checked state, and that state decides whether
            // private targets are visible.
            togglePrivateTargetsButton.Checkable = true;
            togglePrivateTargetsButton.ItemActivated += OnTogglePrivateTargetsButtonClicked;
            targetListBox.HeaderItems.Add(togglePrivateTargetsButton);

            targetListBox.SelectedItemChanged += OnTargetItemHover;
            propertyListBox.SelectedItemChanged += OnPropertyItemHover;
        }

        /// <summary>
        /// Each read looks the settings up again. With no project selected, a fresh object is
        /// returned that is not in storage, so anything written to it is not kept.
        /// </summary>
        private SettingsStepConfiguration Configuration
        {
            get
            {
                Project currentProject = selectedProjectProvider.Selection;

                if(currentProject == null)
                {
                    return new SettingsStepConfiguration();
                }

                object projectIdentity = identityProvider.GetProjectIdentity(currentProject);
                return configurationStorage.Pull<SettingsStepConfiguration>(projectIdentity);
            }
        }

        public PropertyValueDictionary GetPropertySpecification()
        {
            PropertyValueDictionary propertyValues = new PropertyValueDictionary();

            foreach(PropertyItem item in propertyListBox.ListItems)
            {
                // Properties with an empty value are left out. For example, values "" and
                // "Release" give a dictionary with only the second property.
                if(item.Value.Length > 0)
                {
                    propertyValues[item.Property] = item.Value;
                }
            }

            return propertyValues;
        }

        public Target[] GetSelectedTargets()
        {
            List<Target> selectedTargets = new List<Target>();

            foreach(TargetItem item in targetListBox.ListItems)
            {
                if(item.Checked)
                {
                    selectedTargets.Add(item.Target);
                }
            }

            return selectedTargets.ToArray();
        }

        /// <summary>
        /// The explicit interface members just forward to the public methods.
        /// </summary>
        Target[] ISelectedTargetsProvider.GetSelection()
        {
            return GetSelectedTargets();
        }

        PropertyValueDictionary IPropertySpecificationProvider.GetSpecification()
        {
            return GetPropertySpecification();
        }

        protected internal override void OnActivating(StepActivatingEventArgs e)
        {
            base.OnActivating(e);
            // The target list is filled before the property list, so an invalid project file found
            // in either one makes the step show the error pane instead.
            try
            {
                PopulateTargetList();
                PopulatePropertyList();
            }
            catch(InvalidProjectFileException exception)
            {
                InvalidProjectPane invalidProjectPane = new InvalidProjectPane();
                // The pane's own description is replaced only when there is a message.
                if(exception.Message != null)
                {
                    invalidProjectPane.Description = exception.Message;
                }
                e.ActivatingControl = invalidProjectPane;
            }
        }

        protected internal override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);

            // Target names are stored rather than Target objects, because the targets are rebuilt
            // on every activation and matched by name again in PopulateTargetList.
            StringCollection selectedTargetNames = new StringCollection();
            foreach(Target target in GetSelectedTargets())
            {
                selectedTargetNames.Add(target.Name);
            }
            Configuration.SelectedTargets = selectedTargetNames;
            Configuration.PrivateTargetsVisible = togglePrivateTargetsButton.Checked;

            Dictionary<string, string> propertyValues = new Dictionary<string, string>();
            foreach(PropertyItem item in propertyListBox.ListItems)
            {
                // Unlike GetPropertySpecification, empty values are stored too, so a value the
                // user cleared is restored as not set.
                propertyValues[item.Property.Name] = item.Value;
            }
            Configuration.PropertyValues = propertyValues;
        }

        private void PopulateTargetList()
        {
            // The list is cleared first, so with no project it stays empty.
            targetListBox.ListItems.Clear();

            Project currentProject = selectedProjectProvider.Selection;

            if(currentProject == null)
            {
                return;
            }

            Target defaultTarget = currentProject.DefaultTarget;
            int publicTargetCount = 0;
            int checkedPrivateTargetCount = 0;
            foreach(Target target in currentProject.GetTargets())
            {
                TargetItem item = new TargetItem(target);
                // A null saved selection means nothing was saved, and only the default target is
                // checked. A saved selection, even an empty one, is used as it is: saved {"build"}
                // checks only "build", whatever the default is.
                item.Checked = (Configuration.SelectedTargets != null) ? Configuration.SelectedTargets.Contains(target.Name) : (target == defaultTarget);

                if(target.IsPrivate)
                {
                    // A private target is hidden unless the toggle is already on. Checked private
                    // targets are counted so the toggle can be turned on below.
                    item.Visible = togglePrivateTargetsButton.Checked;
                    if(item.Checked)
                    {
                        checkedPrivateTargetCount++;
                    }
                }
                else
                {
                    publicTargetCount++;
                }

                targetListBox.ListItems.Add(item);
            }

            // Private targets are shown if there are no public targets, if any private target is
            // checked, or if they were visible last time. For example, 0 public and 3 private
            // targets shows them so the list is not empty. Activating the button, rather than
            // setting Checked, runs the toggle handler on the items just added.
            bool shouldDisplayPrivateTargets = publicTargetCount == 0 || checkedPrivateTargetCount > 0 || Configuration.PrivateTargetsVisible;
            if(shouldDisplayPrivateTargets != togglePrivateTargetsButton.Checked)
            {
                togglePrivateTargetsButton.Activate(QCompositeActivationType.None);
            }
        }

        private void OnClearTargetSelectionButtonClicked(object sender, QCompositeEventArgs e)
        {
            foreach(TargetItem item in targetListBox.ListItems)
            {
                item.Checked = false;
            }
        }

        private void OnResetTargetSelectionButtonClicked(object sender, QCompositeEventArgs e)
        {
            Project currentProject = selectedProjectProvider.Selection;

            if(currentProject == null)
            {
                return;
            }

            Target defaultTarget = currentProject.DefaultTarget;
            foreach(TargetItem item in targetListBox.ListItems)
            {
                // Only the default target ends up checked. If the project has no default target,
                // every item ends up unchecked.
                item.Checked = (item.Target == defaultTarget);
            }
        }

        private void OnTogglePrivateTargetsButtonClicked(object sender, QCompositeEventArgs e)
        {
            foreach(TargetItem item in targetListBox.ListItems)
            {
                if(item.Target.IsPrivate)
                {
                    // Public targets always stay visible; only private ones follow the toggle.
                    item.Visible = togglePrivateTargetsButton.Checked;
                }
            }
        }

        private void OnTargetItemHover(object sender, QCompositeEventArgs e)
        {
            TargetItem targetItem = e.Item as TargetItem;

            // When no item is selected, the general prompt is shown instead of a description.
            if(targetItem == null)
            {
                descriptionText.Title = Resources.ItemDescription;
                return;
            }

            if(string.IsNullOrEmpty(targetItem.Target.Description))
            {
                descriptionText.Title = Resources.TargetItem_NoDescription;
            }
            else
            {
                descriptionText.Title = targetItem.Target.Description;
            }
        }

        private void PopulatePropertyList()
        {
            propertyListBox.ListItems.Clear();

            Project currentProject = selectedProjectProvider.Selection;

            if(currentProject == null)
            {
                return;
            }

            foreach(Property property in currentProject.GetProperties())
            {
                PropertyItem item = new PropertyItem(property);
                // A saved value is applied only to a property with the same name. New properties
                // start as not set.
                if(Configuration.PropertyValues.ContainsKey(property.Name))
                {
                    item.Value = Configuration.PropertyValues[property.Name];
                }

                propertyListBox.ListItems.Add(item);
            }
        }

        private void OnPropertyItemHover(object sender, QCompositeEventArgs e)
        {
            PropertyItem propertyItem = e.Item as PropertyItem;

            if(propertyItem == null)
            {
                descriptionText.Title = Resources.ItemDescription;
                return;
            }

            if(string.IsNullOrEmpty(propertyItem.Property.Description))
            {
                descriptionText.Title = Resources.PropertyItem_NoDescription;
            }
            else
            {
                descriptionText.Title = propertyItem.Property.Description;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a vertical split between the target list and the property list, above a
        /// description pane that keeps its size. The target list allows several items to be checked
        /// at once.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsStep));
            this.targetListBox = new HeadedList();
            this.propertyListBox = new HeadedList();
            this.descriptionText = new QCompositeText();
            Panel listsPanel = new Panel();
            SplitContainer horizontalSplitContainer = new SplitContainer();
            SplitContainer verticalSplitContainer = new SplitContainer();
            QCompositeControl descriptionComposite = new QCompositeControl();
            listsPanel.SuspendLayout();
            horizontalSplitContainer.Panel1.SuspendLayout();
            horizontalSplitContainer.Panel2.SuspendLayout();
            horizontalSplitContainer.SuspendLayout();
            verticalSplitContainer.Panel1.SuspendLayout();
            verticalSplitContainer.Panel2.SuspendLayout();
            verticalSplitContainer.SuspendLayout();
            ((ISupportInitialize)(this.targetListBox)).BeginInit();
            ((ISupportInitialize)(this.propertyListBox)).BeginInit();
            ((ISupportInitialize)(descriptionComposite)).BeginInit();
            this.SuspendLayout();
            // 
            // listsPanel
            // 
            listsPanel.Controls.Add(horizontalSplitContainer);
            resources.ApplyResources(listsPanel, "listsPanel");
            listsPanel.Name = "listsPanel";
            // 
            // horizontalSplitContainer
            // 
            resources.ApplyResources(horizontalSplitContainer, "horizontalSplitContainer");
            horizontalSplitContainer.FixedPanel = FixedPanel.Panel2;
            horizontalSplitContainer.Name = "horizontalSplitContainer";
            horizontalSplitContainer.Panel1.Controls.Add(verticalSplitContainer);
            horizontalSplitContainer.Panel2.Controls.Add(descriptionComposite);
            resources.ApplyResources(horizontalSplitContainer.Panel2, "horizontalSplitContainer.Panel2");
            // 
            // verticalSplitContainer
            // 
            resources.ApplyResources(verticalSplitContainer, "verticalSplitContainer");
            verticalSplitContainer.Name = "verticalSplitContainer";
            verticalSplitContainer.Panel1.Controls.Add(this.targetListBox);
            resources.ApplyResources(verticalSplitContainer.Panel1, "verticalSplitContainer.Panel1");
            verticalSplitContainer.Panel2.Controls.Add(this.propertyListBox);
            resources.ApplyResources(verticalSplitContainer.Panel2, "verticalSplitContainer.Panel2");
            // 
            // targetListBox
            // 
            this.targetListBox.CheckBehavior = CheckBehavior.Nonexclusive;
            this.targetListBox.ColorScheme.CompositeBorder.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
            this.targetListBox.ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen", null, null));
            this.targetListBox.Configuration.Appearance.BorderWidth = 2;
            this.targetListBox.Configuration.Appearance.Shape = new QShape(QBaseShapeType.RoundedContent);
            this.targetListBox.Configuration.Direction = QPartDirection.Vertical;
            resources.ApplyResources(this.targetListBox, "targetListBox");
            this.targetListBox.Focusable = true;
            this.targetListBox.ListItemsLayout = QCompositeItemLayout.Auto;
            this.targetListBox.Name = "targetListBox";
            // 
            // propertyListBox
            // 
            this.propertyListBox.ColorScheme.CompositeBorder.SetColor("OrangeGreen", Color.FromArgb(255, 202, 0), false);
            this.propertyListBox.ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen", null, null));
            this.propertyListBox.Configuration.Appearance.BorderWidth = 2;
            this.propertyListBox.Configuration.Appearance.Shape = new QShape(QBaseShapeType.RoundedContent);
            this.propertyListBox.Configuration.Direction = QPartDirection.Vertical;
            this.propertyListBox.Configuration.ExpandBehavior = QCompositeExpandBehavior.NotAutoExpand | QCompositeExpandBehavior.ExpandOnNavigationKeys | QCompositeExpandBehavior.CloseExpandedItemOnClick;
            this.propertyListBox.Configuration.ExpandDirection = QCompositeExpandDirection.Down;
            resources.ApplyResources(this.propertyListBox, "propertyListBox");
            this.propertyListBox.Focusable = true;
            this.propertyListBox.ListItemsLayout = QCompositeItemLayout.Table;
            this.propertyListBox.Name = "propertyListBox";
            // 
            // descriptionComposite
            // 
            descriptionComposite.ColorScheme.CompositeBorder.SetColor("OrangeGreen", Color.FromArgb(255, 222, 98), false);
            descriptionComposite.ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen", null, null));
            descriptionComposite.Configuration.Appearance.BorderWidth = 2;
            descriptionComposite.Configuration.Appearance.Shape = new QShape(QBaseShapeType.RoundedContent);
            resources.ApplyResources(descriptionComposite, "descriptionComposite");
            descriptionComposite.Items.Add(this.descriptionText);
            descriptionComposite.Name = "descriptionComposite";
            // 
            // descriptionText
            // 
            this.descriptionText.Configuration.AlignmentHorizontal = QPartAlignment.Centered;
            this.descriptionText.Configuration.AlignmentVertical = QPartAlignment.Centered;
            this.descriptionText.Configuration.ContentAlignmentHorizontal = QPartAlignment.Centered;
            this.descriptionText.Configuration.DrawTextOptions = QDrawTextOptions.WordEllipsis;
            this.descriptionText.Configuration.ShrinkHorizontal = true;
            this.descriptionText.Configuration.ShrinkVertical = true;
            this.descriptionText.Configuration.WrapText = true;
            resources.ApplyResources(this.descriptionText, "descriptionText");
            // 
            // SettingsStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(listsPanel);
            this.Name = "SettingsStep";
            listsPanel.ResumeLayout(false);
            horizontalSplitContainer.Panel1.ResumeLayout(false);
            horizontalSplitContainer.Panel2.ResumeLayout(false);
            horizontalSplitContainer.ResumeLayout(false);
            verticalSplitContainer.Panel1.ResumeLayout(false);
            verticalSplitContainer.Panel2.ResumeLayout(false);
            verticalSplitContainer.ResumeLayout(false);
            ((ISupportInitialize)(this.targetListBox)).EndInit();
            ((ISupportInitialize)(this.propertyListBox)).EndInit();
            ((ISupportInitialize)(descriptionComposite)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
