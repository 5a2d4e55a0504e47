/*
 * Serializable settings holding one fallback path, which is stored as set without any check.
 */
using System;
using System.Windows.Forms;

namespace Weldevia.NAntWizard.Core.BuildProcess
{
    [Serializable]
    public class ExecutableSearcherConfiguration
    {
        private string fallbackPath;

        public string FallbackPath
        {
            get { return fallbackPath; }
            set { fallbackPath = value; }
        }
    }
}
