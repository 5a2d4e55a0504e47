/*
 * Wizard step that runs NAnt for the selected project, targets and property values, showing the
 * output text, progress and produced artifacts. The control button starts a build through the
 * runner or cancels the one in progress. The runner's events then fill the output box, progress
 * bar, label and artifact list, and the completion event restores the button. On activation the
 * step shows a pane asking for the NAnt executable when none is found. It also clears old results
 * once the inputs differ from those of the last build.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps
{
	public sealed class BuildStep : StepControl
	{
		#region Constants

		private static readonly Color buildNotStartedColor = Color.Black;
		private static readonly Color buildSucceededColor = Color.Green;
		private static readonly Color buildFailedColor = Color.Red;
		private static readonly Color buildInProgressColor = Color.DarkBlue;

		#endregion

		#region Instance fields

		private NAntRunner nantRunner;
		private bool buildRunning;
		private ISelectedProjectProvider selectedProjectProvider;
		private ISelectedTargetsProvider selectedTargetsProvider;
		private IPropertySpecificationProvider propertySpecificationProvider;
		private NAntNotFoundPane nantNotFoundPane;
		/// <summary>
		/// Inputs of the last started build, which OnActivating compares against the current
		/// selections. lastBuildTargets stays null until the first build starts.
		/// </summary>
		private Project lastBuildProject;
		private Target[] lastBuildTargets;
		private PropertyValueDictionary lastBuildPropertySpecification;
		private BuildStepConfiguration configuration;
		private HeaderButton toggleWordWrapButton;

		#endregion

		#region Visual components

		private IContainer components;

		private ImageList artifactsImageList;
		private ProgressBar progressBar;
		private Label progressLabel;
		private QCompositeItem controlButton;
		private QCompositeImage controlButtonImage;
		private QCompositeItemInputBox nantOutputBox;
		private HeadedList artifactList;
		private HeadedControl nantOutputGroup;

		#endregion

		public BuildStep(ISelectedProjectProvider selectedProjectProvider, ISelectedTargetsProvider selectedTargetsProvider,
			IPropertySpecificationProvider propertySpecificationProvider, NAntRunner nantRunner, ObjectStorage configurationStorage)
		{
			#region Preconditions

			Contract.CheckNotNull(selectedProjectProvider);
			Contract.CheckNotNull(selectedTargetsProvider);
			Contract.CheckNotNull(propertySpecificationProvider);
			Contract.CheckNotNull(nantRunner);
			Contract.CheckNotNull(configurationStorage);

			#endregion

			this.selectedProjectProvider = selectedProjectProvider;
			this.selectedTargetsProvider = selectedTargetsProvider;
			this.propertySpecificationProvider = propertySpecificationProvider;
			this.nantRunner = nantRunner;

			InitializeComponent();
			
			// OnActivating reads the word wrap choice from this object, and
			// OnWordWrapButtonClicked writes it.
			configuration = configurationStorage.Pull<BuildStepConfiguration>();

			nantNotFoundPane = new NAntNotFoundPane(nantRunner.ExecutableSearcher);
			nantNotFoundPane.OkClicked += OnNAntNotFoundPaneOkClicked;

			nantOutputBox.InputBox.Font = new Font(FontFamily.GenericMonospace, 8);

			toggleWordWrapButton = new HeaderButton();
			toggleWordWrapButton.Checkable = true;
			// The button starts checked, and OnActivating flips it when the stored choice differs.
			toggleWordWrapButton.Checked = true;
			toggleWordWrapButton.Image = Properties.Resources.WordWrap;
			toggleWordWrapButton.ItemActivated += OnWordWrapButtonClicked;
			toggleWordWrapButton.ToolTipText = Properties.Resources.ToolTip_WordWrap;
			nantOutputGroup.HeaderItems.Add(toggleWordWrapButton);

			nantRunner.OutputAdded += OnOutputAdded;
			nantRunner.ProgressChanged += OnProgressChanged;
			nantRunner.ArtifactExposed += OnArtifactExposed;
			nantRunner.BuildCompleted += OnBuildCompleted;
		}

		protected internal override void OnActivating(StepActivatingEventArgs e)
		{
			base.OnActivating(e);

			// Without an executable, the pane takes this step's place and nothing else is
			// refreshed. The pane's OK button requests activation again, which repeats this check.
			if (nantRunner.ExecutableSearcher.GetPath() == null)
			{
				e.ActivatingControl = nantNotFoundPane;
				return;
			}

			// The button is activated rather than having Checked set, so its toggle and the click
			// handler run and the output box and stored value follow.
			if (configuration.OutputWordWrap != toggleWordWrapButton.Checked)
				toggleWordWrapButton.Activate(QCompositeActivationType.None);

			// While a build runs, the shown results belong to it and must not be cleared.
			if (buildRunning)
				return;

			bool projectChanged = selectedProjectProvider.Selection != lastBuildProject;
			// Targets compare as sets, so order does not count: A,B equals B,A. A null value means
			// no build has started yet, which counts as changed.
			bool targetsChanged = lastBuildTargets == null ||
			 	!Wintellect.PowerCollections.Algorithms.EqualSets(selectedTargetsProvider.GetSelection(), lastBuildTargets);
			bool propertiesChanged = !propertySpecificationProvider.GetSpecification().Equals(lastBuildPropertySpecification);

			bool buildEnabled = selectedProjectProvider.Selection != null;
			controlButton.Enabled = buildEnabled;

			if (projectChanged || targetsChanged || propertiesChanged)
			{
				ResetOutput();
				progressBar.Value = 0;
				progressLabel.Text = Properties.Resources.ProgressLabel_NotStarted;
				progressLabel.ForeColor = buildNotStartedColor;
			}
		}

		private void OnNAntNotFoundPaneOkClicked(object sender, EventArgs e)
		{
			RequestReactivation(new StepActivatingEventArgs(this));
		}

		private void OnWordWrapButtonClicked(object sender, QCompositeEventArgs e)
		{
			nantOutputBox.InputBox.WordWrap = toggleWordWrapButton.Checked;
			configuration.OutputWordWrap = toggleWordWrapButton.Checked;
		}

		private void ResetOutput()
		{
			artifactList.ListItems.Clear();
			nantOutputBox.InputBox.Clear();
		}

		private void OnBuildCompleted(object sender, BuildCompletedEventArgs e)
		{
			progressBar.Value = 100;
			// The label text is looked up by result name, for example ProgressLabel_Success for a
			// Success result. Any other result is shown in the failure color.
			progressLabel.Text = Properties.Resources.ResourceManager.GetString("ProgressLabel_" + e.Result);
			progressLabel.ForeColor = e.Result == BuildResult.Success ? buildSucceededColor : buildFailedColor;
			buildRunning = false;
			controlButtonImage.Image = Properties.Resources.BuildButton;
			// The button is enabled again here because a cancel request disables it.
			controlButton.Enabled = true;
		}

		private void OnProgressChanged(object sender, BuildProgressChangedEventArgs e)
		{
			progressBar.Value = e.Progress;
			progressLabel.Text = String.Format(CultureInfo.InvariantCulture, Properties.Resources.ProgressLabel_InProgress, e.CurrentTarget);
			progressLabel.ForeColor = buildInProgressColor;
		}

		private void OnOutputAdded(object sender, OutputAddedEventArgs e)
		{
			nantOutputBox.InputBox.AppendText(e.Output);
		}

		private void OnArtifactExposed(object sender, ArtifactExposedEventArgs e)
		{
			Icon icon = null;
			try
			{
				// A file missing on disk gets a placeholder icon. Other exceptions from the lookup
				// pass up.
				icon = ShellIconProvider.GetFileIcon(e.Artifact.FileLink.FullPath);
			}
			catch (System.IO.FileNotFoundException)
			{
				icon = Properties.Resources.NoFile;
			}

			artifactList.ListItems.Add(new ArtifactItem(e.Artifact, icon));
		}

		private void OnArtifactListItemActivated(object sender, QCompositeEventArgs e)
		{
			ArtifactItem artifactItem = e.Item as ArtifactItem;
			// Only artifacts whose file link is valid are opened, using the shell open verb on the
			// file's full path.
			if (artifactItem == null || !artifactItem.Artifact.FileLink.IsValid)
				return;

			// for now, just simply execute it
			NativeMethods.ShellExecute(IntPtr.Zero, "open", artifactItem.Artifact.FileLink.FullPath, null, null, NativeMethods.SW.SHOWNORMAL);
		}

		private void OnControlButtonClick(object sender, QCompositeEventArgs e)
		{
			if (buildRunning)
			{
				// Disabling the button stops a second cancel request until OnBuildCompleted
				// enables it again.
				controlButton.Enabled = false;
				nantRunner.CancelAsync();
			}
			else
			{
				// The running state and stop image are set before RunAsync, and the catch below
				// undoes both if the build fails to start.
				buildRunning = true;
				controlButtonImage.Image = Properties.Resources.StopButton;

				ResetOutput();

				nantOutputBox.InputBox.Focus();

				progressLabel.Text = Properties.Resources.ProgressLabel_BuildStarted;
				progressLabel.ForeColor = buildInProgressColor;

				try
				{
					nantRunner.RunAsync(selectedProjectProvider.Selection, selectedTargetsProvider.GetSelection(), propertySpecificationProvider.GetSpecification());
				}
				catch (Exception exception)
				{
					// A build that does not start leaves the button ready to start one. A missing
					// executable activates the step again, which shows the pane that asks for it.
					buildRunning = false;
					controlButtonImage.Image = Properties.Resources.BuildButton;
					if (!(exception is NAntExecutableNotFoundException))
						throw;
					RequestReactivation(new StepActivatingEventArgs(this));
					return;
				}
				
				// The inputs are recorded only after a successful start, so a failed start keeps
				// the previous comparison basis.
				lastBuildProject = selectedProjectProvider.Selection;
				lastBuildTargets = selectedTargetsProvider.GetSelection();
				lastBuildPropertySpecification = propertySpecificationProvider.GetSpecification();

				// needed to provide the control button for cancelling
				progressBar.Value = 1;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Visual components initialization

		/// <summary>
		/// Wires controlButton to OnControlButtonClick and artifact activation to
		/// OnArtifactListItemActivated. Sizes and positions come from the resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuildStep));
			Qios.DevSuite.Components.QCompositeControl buttonsComposite = new Qios.DevSuite.Components.QCompositeControl();
			this.controlButton = new Qios.DevSuite.Components.QCompositeItem();
			this.controlButtonImage = new Qios.DevSuite.Components.QCompositeImage();
			System.Windows.Forms.SplitContainer splitContainer = new System.Windows.Forms.SplitContainer();
			this.nantOutputGroup = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedControl();
			this.nantOutputBox = new Qios.DevSuite.Components.QCompositeItemInputBox();
			this.artifactList = new Weldevia.NAntWizard.UI.QiosExtensions.HeadedList();
			this.artifactsImageList = new System.Windows.Forms.ImageList(this.components);
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.progressLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(buttonsComposite)).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nantOutputGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.artifactList)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonsComposite
			// 
			buttonsComposite.Configuration.Appearance.BorderWidth = 0;
			buttonsComposite.Items.Add(this.controlButton);
			resources.ApplyResources(buttonsComposite, "buttonsComposite");
			buttonsComposite.Name = "buttonsComposite";
			// 
			// controlButton
			// 
			this.controlButton.Configuration.ShrinkHorizontal = true;
			this.controlButton.Configuration.ShrinkVertical = true;
			this.controlButton.Configuration.StretchHorizontal = true;
			this.controlButton.Configuration.StretchVertical = true;
			this.controlButton.Items.Add(this.controlButtonImage);
			this.controlButton.ItemActivated += new Qios.DevSuite.Components.QCompositeEventHandler(this.OnControlButtonClick);
			// 
			// controlButtonImage
			// 
			this.controlButtonImage.Configuration.AlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Centered;
			this.controlButtonImage.Configuration.AlignmentVertical = Qios.DevSuite.Components.QPartAlignment.Centered;
			this.controlButtonImage.Image = global::Weldevia.NAntWizard.UI.Properties.Resources.BuildButton;
			// 
			// splitContainer
			// 
			resources.ApplyResources(splitContainer, "splitContainer");
			splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(this.nantOutputGroup);
			resources.ApplyResources(splitContainer.Panel1, "splitContainer.Panel1");
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(this.artifactList);
			resources.ApplyResources(splitContainer.Panel2, "splitContainer.Panel2");
			// 
			// nantOutputGroup
			// 
			this.nantOutputGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
			resources.ApplyResources(this.nantOutputGroup, "nantOutputGroup");
			this.nantOutputGroup.Items.Add(this.nantOutputBox);
			this.nantOutputGroup.Name = "nantOutputGroup";
			// 
			// nantOutputBox
			// 
			this.nantOutputBox.Configuration.Margin = new Qios.DevSuite.Components.QMargin(0, 0, 0, 0);
			this.nantOutputBox.Configuration.ShrinkHorizontal = true;
			this.nantOutputBox.Configuration.ShrinkVertical = true;
			this.nantOutputBox.Configuration.StretchHorizontal = true;
			this.nantOutputBox.Configuration.StretchVertical = true;
			this.nantOutputBox.ControlSize = new System.Drawing.Size(236, 54);
			this.nantOutputBox.InputBox.Appearance.BorderWidth = 0;
			this.nantOutputBox.InputBox.Location = ((System.Drawing.Point)(resources.GetObject("nantOutputBox.InputBox.Location")));
			this.nantOutputBox.InputBox.Multiline = ((bool)(resources.GetObject("nantOutputBox.InputBox.Multiline")));
			this.nantOutputBox.InputBox.Name = "";
			this.nantOutputBox.InputBox.ReadOnly = true;
			this.nantOutputBox.InputBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("nantOutputBox.InputBox.ScrollBars")));
			this.nantOutputBox.InputBox.Size = ((System.Drawing.Size)(resources.GetObject("nantOutputBox.InputBox.Size")));
			this.nantOutputBox.InputBox.TabIndex = ((int)(resources.GetObject("nantOutputBox.InputBox.TabIndex")));
			// 
			// artifactList
			// 
			this.artifactList.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
			resources.ApplyResources(this.artifactList, "artifactList");
			this.artifactList.Focusable = true;
			this.artifactList.ListGrowthDirection = Qios.DevSuite.Components.QPartDirection.Horizontal;
			this.artifactList.ListItemsLayout = Qios.DevSuite.Components.QCompositeItemLayout.Flow;
			this.artifactList.Name = "artifactList";
			this.artifactList.ListItemActivated += new Qios.DevSuite.Components.QCompositeEventHandler(this.OnArtifactListItemActivated);
			// 
			// artifactsImageList
			// 
			this.artifactsImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.artifactsImageList, "artifactsImageList");
			this.artifactsImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// progressLabel
			// 
			resources.ApplyResources(this.progressLabel, "progressLabel");
			this.progressLabel.Name = "progressLabel";
			// 
			// BuildStep
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(splitContainer);
			this.Controls.Add(buttonsComposite);
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.progressBar);
			this.Name = "BuildStep";
			((System.ComponentModel.ISupportInitialize)(buttonsComposite)).EndInit();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nantOutputGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.artifactList)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
