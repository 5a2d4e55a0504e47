using System;

using Qios.DevSuite.Components;

using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.Properties;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps {
    /// <summary>
    /// A composite item representing a <see cref="Project"/> instance.
    /// </summary>
    public sealed class ProjectItem : QCompositeItem {
        /// <summary>
        /// The <see cref="Project"/> instance displayed by this item.
        /// </summary>
        private Project project;
        /// <summary>
        /// Radio button component.
        /// </summary>
        private QCompositeImage radioButton;
        /// <summary>
        /// Whether this item is checked.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// Initializes a new <see cref="ProjectItem"/> instance representing the specified
        /// project.
        /// </summary>
        /// <param name="project">The project to be displayed by the instance.</param>
        /// <exception cref="ArgumentException">
        /// The <paramref name="project"/> argument is <c>null</c>.
        /// </exception>
        public ProjectItem(Project project) {
            // A null project is rejected before any child item reads its name or path.
            Contract.CheckNotNull(project);
            this.project = project;

            // Stretching lets the item fill the list width and shrink with it.
            Configuration.ShrinkHorizontal = true;
            Configuration.StretchHorizontal = true;
            radioButton = new QCompositeImage();
            // Starts unchecked, matching the default of isChecked.
            radioButton.Image = Resources.RadioOff;
            radioButton.Configuration.Margin = new QMargin(3, 3, 3, 3);
            Items.Add(radioButton);
            // The file path is passed as the description text, so two projects with the same name
            // can still be told apart.
            Items.Add(new TitleDescriptionItem(project.Name, project.FilePath));
        }

        /// <summary>
        /// Gets the <see cref="Project"/> instance represented by this item.
        /// </summary>
        public Project Project {
            get { return project; }
        }

        /// <summary>
        /// Gets or sets whether this item is checked.
        /// </summary>
        public override bool Checked {
            get { return isChecked; }
            // The image is updated on every set, so the radio icon always reflects isChecked. Only
            // this item is affected; unchecking the others is left to the caller.
            set {
                isChecked = value;
                radioButton.Image = isChecked ? Resources.RadioOn : Resources.RadioOff;
            }
        }
    }
}
