/*
 * Keeps files and directories in memory: file contents are byte lists in a dictionary keyed by
 * canonical path, and directories are a set of canonical paths. Every public method first turns
 * its path into canonical form, rooted at "\" with backslash separators, so "a/b", "\a\b" and
 * "a\.\b" name the same entry. The streams from OpenRead and OpenWrite work directly on the stored
 * lists, and creating a file also records every ancestor directory.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using Wintellect.PowerCollections;

namespace Weldevia
{
    public class MemoryFileSystem : FileSystem
    {
        /// <summary>
        /// File keys compare without regard to case, so "\A.txt" and "\a.txt" are one file.
        /// </summary>
        private Dictionary<string, List<byte>> files =
            new Dictionary<string, List<byte>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds directory paths in canonical form; a path counts as a directory only after
        /// CreateDirectory or CreateFile has added it.
        /// </summary>
        private Set<string> directories = new Set<string>();
        /// <summary>
        /// Unix root style: only a leading slash roots a path, and the root is always "\".
        /// </summary>
        private PathProcessor pathProcessor = new PathProcessor(RootStyle.Unix);                       
   
        internal override PathProcessor PathProcessor
        {
            get { return pathProcessor; }
        }

        public override void CreateFile(string filePath, string content)
        {
            Contract.CheckNotNull(filePath);
            Contract.CheckNotNull(content);

            // UTF8.GetBytes writes no byte order mark, so the stored bytes are the text alone.
            byte[] bytes = Encoding.UTF8.GetBytes(content);

            string path = GetCanonicalPath(filePath);
            // Records the parent and, through CreateDirectory, all of its ancestors, so
            // DirectoryExists is true for them afterwards.
            CreateDirectory(GetParentDirectory(path));

            // Dictionary.Add throws ArgumentException if the file already exists, so this method
            // never overwrites a file.
            files.Add(path, new List<byte>(bytes));            
        }        

        public override string[] GetFiles(string path, string searchPattern)
        {
            Contract.CheckNotNull(path);
            Contract.CheckNotNullNorEmpty(searchPattern);

            CheckSearchPatternValid(searchPattern);

            // Normalizing turns forward slashes into backslashes before the pattern is joined to
            // the search path.
            searchPattern = NormalizePath(searchPattern);            

            string canonicalPath = GetCanonicalPath(path);

            Set<string> filePathList = new Set<string>(files.Keys);
            Predicate<string> predicate = p =>
            {
                // Builds an anchored, case-insensitive pattern for the whole canonical path:
                // searching "src" with "*.cs" matches "\src\a.cs" but not "\src\sub\a.cs", since
                // "*" stops at separators.
                string regex = WildcardToRegex(Path.Combine(canonicalPath, searchPattern));
                return System.Text.RegularExpressions.Regex.IsMatch(p, regex,
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            };

            IEnumerable<string> candidates = filePathList.FindAll(predicate);

            // Relative searches return relative paths: "\src\a.cs" comes back as "src\a.cs".
            if (!IsPathRooted(path))
            {
                candidates = Algorithms.Convert<string, string>(candidates, GetRelativePath);
            }                        

            return Algorithms.ToArray(candidates);
        }

        public override string GetFullPath(string path)
        {
            Contract.CheckNotNull(path);

            // Relative paths are taken from the root, so "a\b" becomes "\a\b"; there is no working
            // directory.
            return IsPathRooted(path) ? path : "\\" + path;
        }

        public override bool FileExists(string path)
        {
            Contract.CheckNotNull(path);

            // Normalizing would drop a trailing slash, so without this check "a\b\" would find the
            // file "a\b".
            if (pathProcessor.EndsWithSlash(path))
            {
                return false;
            }

            string canonicalPath = GetCanonicalPath(path);
            return files.ContainsKey(canonicalPath);
        }

        public override Stream OpenRead(string path)
        {
            Contract.CheckNotNull(path);
            VerifyFileExists(path);

            string canonicalPath = GetCanonicalPath(path);
            
            // The stream reads the stored list itself, not a copy; a later OpenWrite puts a new
            // list in the dictionary, so a stream opened before that keeps seeing the old bytes.
            return new ByteListStream(files[canonicalPath]);
        }

        public override Stream OpenWrite(string path)
        {
            Contract.CheckNotNull(path);
            VerifyFileExists(path);

            string canonicalPath = GetCanonicalPath(path);

            // A fresh empty list replaces the old contents at once, before anything is written;
            // this is how opening for write truncates.
            List<byte> fileContents = new List<byte>();
            files[canonicalPath] = fileContents;                                                                

            return new ByteListStream(fileContents, false);
        }        

        public override void DeleteFile(string path)
        {
            Contract.CheckNotNull(path);
            VerifyFileExists(path);

            string canonicalPath = GetCanonicalPath(path);
            files.Remove(canonicalPath);
        }

        public override bool DirectoryExists(string path)
        {
            Contract.CheckNotNull(path);            

            return directories.Contains(GetCanonicalPath(path));
        }

        public override void CreateDirectory(string path)
        {
            Contract.CheckNotNull(path);            
            
            string canonicalPath = GetCanonicalPath(path);

            // Do not try to create a directory for relative root
            if (!canonicalPath.StartsWith("..")) 
            {
                // Recurses up to the root: for "\a\b" it adds "\", then "\a", then "\a\b"; the
                // root ends the recursion because GetParentDirectory of the root would throw.
                if (canonicalPath != GetPathRoot(canonicalPath))
                {
                    CreateDirectory(GetParentDirectory(canonicalPath));
                }   
            }

            // Adds the directory itself after its ancestors.
            directories.Add(GetCanonicalPath(path));
        }

        public override FileSystem GetSubsystem(string directoryPath)
        {
            Contract.CheckNotNull(directoryPath);

            if (!DirectoryExists(directoryPath))
            {
                throw new DirectoryNotFoundException(directoryPath);
            }            

            // The trailing backslash stops "\ab" from matching a sibling such as "\abc". The root
            // "\" already ends with one.
            string parentPath = GetCanonicalPath(directoryPath).TrimEnd('\\') + @"\";
            // The new file system holds copies made through ReadAllText and CreateFile, so later
            // changes on either side do not reach the other, and the contents pass through as
            // UTF-8 text.
            MemoryFileSystem result = new MemoryFileSystem();

            foreach (string filepath in files.Keys)
            {                
                if (filepath.StartsWith(parentPath))
                {
                    string relativePath = filepath.Substring(parentPath.Length);
                    // With parent "\ab\", "\ab\x\y.txt" becomes "x\y.txt" and is created as
                    // "\x\y.txt" in the new system.
                    result.CreateFile(relativePath, ReadAllText(filepath));
                }
            }
            
            return result;
        }        

        private string GetCanonicalPath(string path)
        {
            // GetFullPath roots the path at "\" and NormalizePath resolves "." and "..", which
            // gives the key form used by the dictionary and the set.
            return NormalizePath(GetFullPath(path));
        }

        private string GetRelativePath(string path)
        {
            if (IsPathRooted(path))
            {
                // Drops the leading "\" that GetFullPath added.
                return path.Substring(1);
            }

            return path;
        }

        private void VerifyFileExists(string path)
        {
            if (!FileExists(path))
            {
                throw new FileNotFoundException("File was not found", path);
            }
        }

        /// <summary>
        /// Anchors with ^ and $ so the whole path must match; "*" and "?" never cross a separator,
        /// and any other character is escaped, so "." matches only a dot.
        /// </summary>
        private static string WildcardToRegex(string pattern)
        {
            StringBuilder builder = new StringBuilder(pattern.Length * 2);
            builder.Append('^');
            foreach (char ch in pattern)
            {
                switch (ch)
                {
                    case '/':
                    case '\\':
                        // Either slash in the pattern matches only a backslash, the separator used
                        // in canonical keys.
                        builder.Append(@"\\");
                        break;

                    case '*':
                        builder.Append(@"[^\/\\]*");
                        break;

                    case '?':
                        builder.Append(@"[^\/\\]");
                        break;

                    default:
                        builder.Append(System.Text.RegularExpressions.Regex.Escape(new string(ch, 1)));
                        break;
                }
            }
            builder.Append('$');

            return builder.ToString();
        }        
    }
}
