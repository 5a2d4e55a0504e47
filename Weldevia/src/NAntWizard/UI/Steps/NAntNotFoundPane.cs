using System;
using System.Windows.Forms;

using Qios.DevSuite.Components;

using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.UI.Properties;

namespace Weldevia.NAntWizard.UI.Steps {
    /// <summary>
    /// A pane to be displayed when no NAnt executable has been found. This pane
    /// allows the user to specify a path to a NAnt executable manually.
    /// </summary>
    public class NAntNotFoundPane : UserControl {
        /// <summary>
        /// The <see cref="ExecutableSearcher"/> instance to be used.
        /// </summary>
        private ExecutableSearcher executableSearcher;
        /// <summary>
        /// A subscriber to the OK button's item activation event.
        /// </summary>
        private EventHandler okClickedDelegate;

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="NAntNotFoundPane"/> instance using the specified
        /// searcher.
        /// </summary>
        /// <param name="executableSearcher">The searcher instance to be used.</param>
        /// <exception cref="ArgumentException">
        /// The <paramref name="executableSearcher"/> instance is <c>null</c>.
        /// </exception>
        public NAntNotFoundPane(ExecutableSearcher executableSearcher) {
            // Checked before storing, so a null searcher fails here rather than later in the
            // TextChanged handler.
            Contract.CheckNotNull(executableSearcher);
            this.executableSearcher = executableSearcher;
            // The searcher is assigned first because InitializeComponent wires
            // OnPathInputBoxTextChanged, which uses it.
            InitializeComponent();
        }
        #endregion Constructor

        #region Event handling
        /// <summary>
        /// Occurs if the user clicks the OK button.
        /// </summary>
        public event EventHandler OkClicked {
            // Handlers are kept in okClickedDelegate, which OnOkButtonClicked invokes directly.
            add { okClickedDelegate += value; }
            remove { okClickedDelegate -= value; }
        }

        /// <summary>
        /// Event handler for the Browse button's ItemActivated event. Launches a 
        /// file dialog to allow the user to browse for the NAnt executable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBrowseButtonClick(object sender, QCompositeEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            // Only files named NAnt.exe are offered, so the dialog cannot return another
            // executable name.
            dialog.Filter = "NAnt executable (NAnt.exe)|NAnt.exe";

            // Cancelling leaves the current path and OK state unchanged.
            if (dialog.ShowDialog() == DialogResult.OK) {
                // Setting the text raises TextChanged, so a browsed path is validated the same way
                // as a typed one.
                pathInputBox.InputBox.Text = dialog.FileName;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Event handler for the TextChanged event of the path input box. Enables the
        /// OK button only if the input box holds a valid executable path.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPathInputBoxTextChanged(object sender, EventArgs e) {
            // The OK button starts disabled and stays so until the trimmed text passes
            // IsPathValid.
            okButton.Enabled = executableSearcher.IsPathValid(pathInputBox.InputBox.Text.Trim());
        }

        /// <summary>
        /// Event handler for the OK button's ItemActivated event. Sets the executable
        /// searcher's fallback path and raises the OkClicked event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOkButtonClicked(object sender, QCompositeEventArgs e) {
            // The fallback path is set before raising OkClicked, so subscribers already see the
            // new path.
            executableSearcher.FallbackPath = pathInputBox.InputBox.Text.Trim();
            if (okClickedDelegate != null) {
                okClickedDelegate(this, EventArgs.Empty);
            }
        }
        #endregion Event handling

        #region Windows forms designer code
        /// <summary>
        /// No container is assigned in InitializeComponent, so components may be null here.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NAntNotFoundPane));
            this.labelContainer = new Qios.DevSuite.Components.QCompositeItemControl();
            this.textLabel = new Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel();
            this.pathGroup = new Qios.DevSuite.Components.QCompositeGroup();
            this.pathInputBox = new Qios.DevSuite.Components.QCompositeItemInputBox();
            this.browseButton = new Qios.DevSuite.Components.QCompositeButton();
            this.okButton = new Qios.DevSuite.Components.QCompositeButton();
            Qios.DevSuite.Components.QCompositeControl bottomLayerCompositeControl;
            Qios.DevSuite.Components.QCompositeGroup topLayerGroup;
            Qios.DevSuite.Components.QCompositeImage iconImage;
            Qios.DevSuite.Components.QCompositeGroup centralGroup;
            bottomLayerCompositeControl = new Qios.DevSuite.Components.QCompositeControl();
            topLayerGroup = new Qios.DevSuite.Components.QCompositeGroup();
            iconImage = new Qios.DevSuite.Components.QCompositeImage();
            centralGroup = new Qios.DevSuite.Components.QCompositeGroup();
            ((System.ComponentModel.ISupportInitialize)(bottomLayerCompositeControl)).BeginInit();
            bottomLayerCompositeControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomLayerCompositeControl
            // 
            bottomLayerCompositeControl.Configuration.Appearance.BorderWidth = 0;
            bottomLayerCompositeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            bottomLayerCompositeControl.Items.Add(topLayerGroup);
            bottomLayerCompositeControl.Location = new System.Drawing.Point(0, 0);
            bottomLayerCompositeControl.Name = "bottomLayerCompositeControl";
            bottomLayerCompositeControl.Size = new System.Drawing.Size(449, 354);
            bottomLayerCompositeControl.TabIndex = 0;
            // 
            // topLayerGroup
            // 
            topLayerGroup.Configuration.AlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Centered;
            topLayerGroup.Configuration.AlignmentVertical = Qios.DevSuite.Components.QPartAlignment.Centered;
            topLayerGroup.Items.Add(iconImage);
            topLayerGroup.Items.Add(centralGroup);
            // 
            // iconImage
            // 
            iconImage.Image = global::Weldevia.NAntWizard.UI.Properties.Resources.InfoPane;
            // 
            // centralGroup
            // 
            centralGroup.Configuration.Direction = Qios.DevSuite.Components.QPartDirection.Vertical;
            centralGroup.Items.Add(this.labelContainer);
            centralGroup.Items.Add(this.pathGroup);
            centralGroup.Items.Add(this.okButton);
            // 
            // labelContainer
            // 
            this.labelContainer.Control = this.textLabel;
            this.labelContainer.ControlSize = new System.Drawing.Size(260, 85);
            // 
            // textLabel
            // 
            this.textLabel.Location = new System.Drawing.Point(119, 110);
            this.textLabel.MarkupText = resources.GetString("textLabel.MarkupText");
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(260, 85);
            this.textLabel.TabIndex = 1;
            // 
            // pathGroup
            // 
            this.pathGroup.Configuration.StretchHorizontal = true;
            this.pathGroup.Items.Add(this.pathInputBox);
            this.pathGroup.Items.Add(this.browseButton);
            // 
            // pathInputBox
            // 
            this.pathInputBox.Configuration.AlignmentVertical = Qios.DevSuite.Components.QPartAlignment.Centered;
            this.pathInputBox.Configuration.Margin = new Qios.DevSuite.Components.QMargin(1, 0, 0, 1);
            this.pathInputBox.Configuration.ShrinkHorizontal = true;
            this.pathInputBox.Configuration.StretchHorizontal = true;
            this.pathInputBox.ControlSize = new System.Drawing.Size(235, 19);
            this.pathInputBox.InputBox.CueText = "Specify NAnt.exe Path";
            this.pathInputBox.InputBox.Location = new System.Drawing.Point(120, 198);
            this.pathInputBox.InputBox.Name = "";
            this.pathInputBox.InputBox.Size = new System.Drawing.Size(235, 19);
            this.pathInputBox.InputBox.TabIndex = 2;
            this.pathInputBox.InputBox.TextChanged += new System.EventHandler(this.OnPathInputBoxTextChanged);
            // 
            // browseButton
            // 
            this.browseButton.Configuration.Margin = new Qios.DevSuite.Components.QMargin(1, 0, 0, 0);
            this.browseButton.Configuration.MinimumSize = new System.Drawing.Size(22, 16);
            this.browseButton.Title = "...";
            this.browseButton.ItemActivated += new Qios.DevSuite.Components.QCompositeEventHandler(this.OnBrowseButtonClick);
            // 
            // okButton
            // 
            this.okButton.Configuration.AlignmentHorizontal = Qios.DevSuite.Components.QPartAlignment.Centered;
            this.okButton.Configuration.MinimumSize = new System.Drawing.Size(64, 22);
            this.okButton.Enabled = false;
            this.okButton.HotkeyText = "O";
            this.okButton.Title = "&OK";
            this.okButton.ItemActivated += new Qios.DevSuite.Components.QCompositeEventHandler(this.OnOkButtonClicked);
            // 
            // NAntNotFoundPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(bottomLayerCompositeControl);
            this.Name = "NAntNotFoundPane";
            this.Size = new System.Drawing.Size(449, 354);
            ((System.ComponentModel.ISupportInitialize)(bottomLayerCompositeControl)).EndInit();
            bottomLayerCompositeControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Qios.DevSuite.Components.QCompositeItemControl labelContainer;
        private Weldevia.NAntWizard.UI.QiosExtensions.MarkupLabel textLabel;
        private Qios.DevSuite.Components.QCompositeGroup pathGroup;
        private Qios.DevSuite.Components.QCompositeItemInputBox pathInputBox;
        private Qios.DevSuite.Components.QCompositeButton browseButton;
        private Qios.DevSuite.Components.QCompositeButton okButton;
        #endregion Windows Forms designer code
    }
}
