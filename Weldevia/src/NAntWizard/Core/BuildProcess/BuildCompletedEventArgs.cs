/*
 * Event data carrying the BuildResult of a finished build; the result is not checked and may be
 * null.
 */
using System;

namespace Weldevia.NAntWizard.Core.BuildProcess
{
    public class BuildCompletedEventArgs : EventArgs
    {
        private BuildResult result;

        public BuildCompletedEventArgs(BuildResult result)
        {
            this.result = result;
        }

        public BuildResult Result
        {
            get { return result; }
        }
    }
}
