/*
 * Maps the FileSystem operations onto the real disk through System.IO and resolves every path
 * against a fixed working directory. Paths are combined and normalized with Windows rules and, on
 * systems whose separator is '/', turned into forward slashes at the end. GetSubsystem returns a
 * new instance rooted at a subdirectory, and GetFiles walks the pattern tokens one directory level
 * at a time.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Weldevia
{
    public sealed class NativeFileSystem : FileSystem
    {
        /// <summary>
        /// The absolute path that every relative path is resolved against; it does not change after
        /// construction.
        /// </summary>
        private string workingDirectory;
        private PathProcessor pathProcessor = new PathProcessor(RootStyle.Windows);

        public NativeFileSystem()
        {
            // Captured once, so later changes to the process's current directory do not affect
            // this instance.
            workingDirectory = Environment.CurrentDirectory;
        }

        public NativeFileSystem(string workingDirectoryFullPath)
        {            
            Contract.CheckNotNullNorEmpty(workingDirectoryFullPath);
            // Field initializers run before the constructor body, so pathProcessor is already set
            // for this check.
            Contract.Check(IsPathRooted(workingDirectoryFullPath), 
                "workingDirectoryFullPath must be an absolute path");

            workingDirectory = workingDirectoryFullPath;
        }

        internal override PathProcessor PathProcessor
        {
            get { return pathProcessor; }
        }

        public override void CreateFile(string filePath, string content)
        {
            Contract.CheckNotNull(filePath);
            Contract.CheckNotNull(content);

            // FileMode.Create truncates a file that exists, so no old bytes are left at the end.
            using (FileStream stream = new FileStream(GetFullPath(filePath), FileMode.Create, FileAccess.Write))
            {
                // StreamWriter without an explicit encoding writes UTF-8 without a byte order
                // mark, and disposing it also closes the file stream.
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(content);
                }   
            }
        }

        public override string[] GetFiles(string path, string searchPattern)
        {
            Contract.CheckNotNull(path);
            Contract.CheckNotNullNorEmpty(searchPattern);

            CheckSearchPatternValid(searchPattern);

            searchPattern = NormalizePath(searchPattern);

            // Splits the pattern into one token per directory level: "src\*\*.cs" gives "src", "*"
            // and "*.cs". Every token but the last selects directories, and the last selects
            // files.
            string[] searchTokens = searchPattern.Split(
                Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            string fullPath = this.GetFullPath(path);

            string normalizedSearchPath = NormalizePath(path);

            Converter<string, string> converter = 
                delegate(string p) 
                {
                    // When the search path is the working directory itself, results lose the
                    // working directory and its separator: "C:\w\a.cs" becomes "a.cs".
                    if (normalizedSearchPath == ".")
                    {
                        return p.Substring(fullPath.Length + 1);
                    }

                    // Otherwise the working directory is replaced by the normalized search path:
                    // searching "lib" under "C:\w" turns "C:\w\lib\a.dll" into "lib\a.dll".
                    return normalizedSearchPath + p.Substring(fullPath.Length);                    
                };

            string[] files = GetFiles(fullPath, new List<string>(searchTokens));

            return Array.ConvertAll(files, converter);            
        }

        private string[] GetFiles(string path, List<string> searchPatternTokens)
        {
            // On the last token, matches files in this directory; Directory.GetFiles returns them
            // joined to path.
            if (searchPatternTokens.Count == 1)
            {
                return Directory.GetFiles(path, searchPatternTokens[0]);
            }

            // Each matching subdirectory is searched with the remaining tokens, depth first, so
            // results come grouped by directory.
            string[] subDirectories = Directory.GetDirectories(path, searchPatternTokens[0]);
            List<string> result = new List<string>();

            foreach (string subDir in subDirectories)
            {
                string[] subFiles = this.GetFiles(subDir,
                    searchPatternTokens.GetRange(1, searchPatternTokens.Count - 1));
                result.AddRange(subFiles);
            }

            return result.ToArray();
        }        

        public override string GetFullPath(string path)
        {
            Contract.CheckNotNull(path);

            // Path.Combine returns path unchanged when it is rooted, so absolute paths ignore the
            // working directory.
            string fullPath = NormalizePath(Path.Combine(workingDirectory, path));
            // Outside Windows the system takes forward slashes only, for example where the path
            // starts a process or goes to the shell.
            return Path.DirectorySeparatorChar == '/' ? fullPath.Replace('\\', '/') : fullPath;
        }

        public override bool FileExists(string path)
        {
            Contract.CheckNotNull(path);            

            // A trailing slash names a directory, and normalization would drop it, so such a path
            // never counts as a file.
            if (pathProcessor.EndsWithSlash(path))
            {
                return false;
            }

            return File.Exists(GetFullPath(path));
        }

        public override Stream OpenRead(string path)
        {
            Contract.CheckNotNull(path);

            if (!FileExists(path))
            {
                throw new FileNotFoundException("File was not found", path);
            }

            return File.OpenRead(GetFullPath(path));
        }

        public override Stream OpenWrite(string path)
        {
            Contract.CheckNotNull(path);

            // FileMode.Truncate empties an existing file and throws if the file is missing;
            // FileSystem.OpenWrite(path, true) creates the file first for callers that need that.
            return new FileStream(GetFullPath(path), FileMode.Truncate);
        }         

        public override void DeleteFile(string path)
        {
            Contract.CheckNotNull(path);

            if (!FileExists(path))
            {
                throw new FileNotFoundException("File was not found", path);
            }

            File.Delete(GetFullPath(path));
        }

        public override bool DirectoryExists(string path)
        {
            Contract.CheckNotNull(path);

            return Directory.Exists(GetFullPath(path));
        }

        public override void CreateDirectory(string path)
        {
            Contract.CheckNotNull(path);

            // Directory.CreateDirectory also creates missing parents and does nothing when the
            // directory already exists.
            Directory.CreateDirectory(GetFullPath(path));
        }

        public override FileSystem GetSubsystem(string directoryPath)
        {
            Contract.CheckNotNull(directoryPath);

            if (!DirectoryExists(directoryPath))
            {
                throw new DirectoryNotFoundException(directoryPath);
            }

            // The full path becomes the new instance's working directory, so its relative paths
            // resolve inside that directory.
            return new NativeFileSystem(GetFullPath(directoryPath));
        }        
    }
}
