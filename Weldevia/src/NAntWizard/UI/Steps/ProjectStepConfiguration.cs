using System;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Represents project step configuration.
    /// </summary>
    [Serializable]
    public class ProjectStepConfiguration
    {
		/// <summary>
		/// May be null when no project has been selected.
		/// </summary>
		private string selectedProjectPath;
        /// <summary>
        /// Defaults to false, so private projects stay hidden until enabled.
        /// </summary>
        private bool privateProjectsVisible;
    
        /// <summary>
        /// Gets or sets selected project path.
        /// </summary>
        public string SelectedProjectPath
        {
            get
            {
                return selectedProjectPath;
            }
            set
            {
                selectedProjectPath = value;
            }
        }
        
        /// <summary>
        /// Gets or sets value whether private projects are visible.
        /// </summary>
        public bool PrivateProjectsVisible
        {
            get
            {
                return privateProjectsVisible;
            }
            set
            {
                privateProjectsVisible = value;
            }
        }
    }
}
