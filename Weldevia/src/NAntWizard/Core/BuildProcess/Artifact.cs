/*
 * Pairs a FileLink with a display alias and uses the file's path as the alias when none is given.
 */
namespace Weldevia.NAntWizard.Core.BuildProcess
{
    public class Artifact
    {
        private FileLink fileLink;
        private string alias;

        public Artifact(FileLink fileLink, string alias)
        {
            Contract.CheckNotNull(fileLink);

            this.fileLink = fileLink;
            // Only null falls back to the path; an empty alias is kept.
            this.alias = alias ?? fileLink.FilePath;
        }

        public FileLink FileLink
        {
            get { return fileLink; }
        }

        public string Alias
        {
            get { return alias; }
        }
    }
}
