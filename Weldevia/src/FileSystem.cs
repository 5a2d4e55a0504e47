/*
 * Base for file systems addressed by path strings: derived classes supply the storage operations
 * and a PathProcessor, and this class builds text reading, text writing, create-on-open and path
 * helpers on top of them. Every path helper forwards to the derived class's PathProcessor, so its
 * root style decides how paths are rooted, combined and normalized.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace Weldevia
{
    public abstract class FileSystem
    {
        public virtual string ReadAllText(string filePath)
        {
            // Disposing the reader also closes the stream, so both usings close the same stream.
            using (Stream stream = OpenRead(filePath))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public virtual void WriteAllText(string filePath, string content)
        {
            // Passing true creates a missing file first, so writing to a new path works.
            using (Stream stream = OpenWrite(filePath, true))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(content);
                }   
            }
        }

        public virtual Stream OpenWrite(string filePath, bool createIfNotExists)
        {
            // When the file is missing and createIfNotExists is false, nothing is created and the
            // derived OpenWrite below receives the missing path.
            if (!FileExists(filePath))
            {
                if (createIfNotExists)
                {
                    CreateFile(filePath);
                }
            }

            return OpenWrite(filePath);
        }        

        public virtual void CreateFile(string filePath)
        {            
            // Creates an empty file.
            CreateFile(filePath, "");
        }

        public abstract void CreateFile(string filePath, string content);

        public virtual string[] GetFiles(string path)
        {            
            // "*" matches every file directly inside the path.
            return GetFiles(path, "*");
        }

        public abstract string[] GetFiles(string path, string searchPattern);

        public abstract string GetFullPath(string path);

        public abstract bool FileExists(string path);        

        public abstract Stream OpenRead(string path);

        public abstract Stream OpenWrite(string path);

        public abstract void DeleteFile(string path);

        public abstract bool DirectoryExists(string path);

        public abstract void CreateDirectory(string path);             

        public abstract FileSystem GetSubsystem(string directoryPath);        

        public virtual string NormalizePath(string path)
        {
            return PathProcessor.NormalizePath(path);             
        }

        public virtual bool IsPathRooted(string path)
        {
            return this.PathProcessor.IsPathRooted(path);
        }

        public virtual string GetPathRoot(string path)
        {
            return this.PathProcessor.GetPathRoot(path);
        }

        public virtual string CombinePaths(string path1, string path2)
        {
            return PathProcessor.CombinePaths(path1, path2);
        }

        public virtual string CombinePaths(params string[] parts)
        {
            return PathProcessor.CombinePaths(parts);
        }

        public virtual string GetParentDirectory(string path)
        {
            return PathProcessor.GetParentDirectory(path);
        }

        public virtual string GetLastPathToken(string path)
        {
            return PathProcessor.GetLastPathToken(path);
        }

        /// <summary>
        /// Supplied by each derived class; every path helper above depends on it.
        /// </summary>
        internal abstract PathProcessor PathProcessor { get; }

        protected static void CheckSearchPatternValid(string searchPattern)
        {
            // Matches ".." only when a slash or the end follows, so "..\*.cs" and "src\.." are
            // rejected but "*..txt" passes.
            string doubleDotPattern = @"\.\.([\/\\]|$)";
            Contract.Check(!Regex.IsMatch(searchPattern, doubleDotPattern),
                "Search pattern must not contain '..' token");
        }
    }
}
