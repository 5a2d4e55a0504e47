/*
 * Event data for build progress, made of a percentage and the target currently running.
 */
using System;

namespace Weldevia.NAntWizard.Core.BuildProcess
{
    public class BuildProgressChangedEventArgs : EventArgs
    {
        private int progress;
        private string currentTarget;

        public BuildProgressChangedEventArgs(int progress, string currentTarget)
        {
            // Progress is a percentage from 0 to 100 inclusive, and the target name must be
            // non-empty.
            Contract.CheckRange(progress, 0, 100);
            Contract.CheckNotNullNorEmpty(currentTarget);

            this.progress = progress;
            this.currentTarget = currentTarget;
        }

        public int Progress
        {
            get { return progress; }
        }

        public string CurrentTarget
        {
            get { return currentTarget; }
        }
    }
}
