/*
 * Pairs a FileSystem with a directory path so the directory can be checked for or created later;
 * nothing is looked up until asked, so IsValid reflects the file system at the moment of the call.
 */
namespace Weldevia
{
    public class DirectoryLink
    {
        private FileSystem fileSystem;
        private string directoryPath;

        public DirectoryLink(FileSystem fileSystem, string directoryPath)
        {
            Contract.CheckNotNull(fileSystem);
            // Only null is rejected; an empty path is kept as given.
            Contract.CheckNotNull(directoryPath);

            this.fileSystem = fileSystem;
            this.directoryPath = directoryPath;
        }

        public FileSystem FileSystem
        {
            get { return fileSystem; }
        }

        public string DirectoryPath
        {
            get { return directoryPath; }
        }

        public bool IsValid
        {
            get { return fileSystem.DirectoryExists(directoryPath); }
        }

        public void CreateDirectory()
        {
            fileSystem.CreateDirectory(directoryPath);
        }
    }
}
