/*
 * Serializable holder for the build step's single setting, whether output word-wraps; it defaults
 * to true, so a fresh instance has wrapping on.
 */
using System;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Represents build process step configuration.
    /// </summary>
    [Serializable]
    public class BuildStepConfiguration
    {
        private bool outputWordWrap = true;
    
        public bool OutputWordWrap
        {
            get
            {
                return outputWordWrap;
            }
            set
            {
                outputWordWrap = value;
            }
        }
    }
}
