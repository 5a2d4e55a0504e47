/*
 * Event data for an exposed artifact: the public form carries an Artifact, and an internal form
 * carries only its file path and alias as strings.
 */
using System;

namespace Weldevia.NAntWizard.Core.BuildProcess
{
    public class ArtifactExposedEventArgs : EventArgs
    {
        private Artifact artifact;

        public ArtifactExposedEventArgs(Artifact artifact)
        {
            Contract.CheckNotNull(artifact);

            this.artifact = artifact;
        }

        public Artifact Artifact
        {
            get { return artifact; }
        }
    }

    // This class is needed to provide .NET Remoting capabilities
    internal class ArtifactExposedRawEventArgs : EventArgs
    {
        private string filePath;
        private string alias;

        /// <summary>
        /// Neither value is checked, so null passes through as given.
        /// </summary>
        public ArtifactExposedRawEventArgs(string filePath, string alias)
        {
            this.filePath = filePath;
            this.alias = alias;
        }

        public string FilePath
        {
            get { return filePath; }
        }

        public string Alias
        {
            get { return alias; }
        }
    }
}
