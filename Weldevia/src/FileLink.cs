/*
 * Binds a file path to the FileSystem it belongs to and forwards each operation to that file
 * system with the stored path. Nothing is cached, so every call, IsValid included, sees the file
 * system's current state.
 */
using System.IO;

namespace Weldevia
{
    public class FileLink
    {
        private FileSystem fileSystem;
        private string filePath;
             
        public FileLink(FileSystem fileSystem, string filePath)
        {            
            Contract.CheckNotNull(fileSystem);
            // The path must be non-null and non-empty; it is stored as given and resolved by the
            // file system on each call.
            Contract.CheckNotNullNorEmpty(filePath);

            this.fileSystem = fileSystem;
            this.filePath = filePath;
        }

        public string FilePath
        {
            get { return filePath; }
        }

        public FileSystem FileSystem
        {
            get { return fileSystem; }
        }        

        public Stream OpenRead()
        {
            return fileSystem.OpenRead(filePath);
        }

        public Stream OpenWrite()
        {
            return fileSystem.OpenWrite(filePath);
        }

        /// <summary>
        /// With createIfNotExists true, a missing file is first created empty; see
        /// FileSystem.OpenWrite.
        /// </summary>
        public Stream OpenWrite(bool createIfNotExists)
        {
            return fileSystem.OpenWrite(filePath, createIfNotExists);
        }            

        public string ParentDirectory
        {
            get { return fileSystem.GetParentDirectory(filePath); }
        }

        public string FullPath
        {
            get { return fileSystem.GetFullPath(filePath); }
        }            

        public bool IsValid
        {
            get { return fileSystem.FileExists(filePath); }
        }

        public void DeleteFile()
        {
            fileSystem.DeleteFile(filePath);
        }

        public string ReadAllText()
        {
            return fileSystem.ReadAllText(filePath);
        }

        /// <summary>
        /// Returns the path as given, not the full path.
        /// </summary>
        public override string ToString()
        {
            return filePath;
        }
    }
}
