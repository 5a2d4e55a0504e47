/*
 * Parses and builds path strings for one root style: Unix style roots a path only at a leading
 * slash, and Windows style also at a drive letter and colon. Both '/' and '\' are read as
 * separators, but the strings built here always use '\'. NormalizePath resolves "." and "..", and
 * GetParentDirectory and the file systems rely on it to bring paths into one form.
 */
using System;
using System.Collections.Generic;

namespace Weldevia
{
    // Platform-dependent path functions
    internal class PathProcessor
    {   
        /// <summary>
        /// Both separators, used for trimming and searching.
        /// </summary>
        private static readonly char[] slashes = new char[] { '/', '\\' };

        private RootStyle rootStyle;

        public PathProcessor(RootStyle rootStyle)
        {
            this.rootStyle = rootStyle;
        }

        public bool IsPathRooted(string path)
        {
            Contract.CheckNotNull(path);

            switch (rootStyle)
            {
                case RootStyle.Unix:
                    if (path.Length == 0)
                    {
                        return false;
                    }
                    // "/a" and "\a" are rooted; "" and "a" are not.
                    return IsSlash(path[0]);
                case RootStyle.Windows:
                    if (path.Length > 0 && IsSlash(path[0]))
                    {
                        return true;
                    }
                    if (path.Length < 2)
                    {
                        return false;
                    }
                    // "C:" and "C:x" count as rooted; a single letter does not.
                    return char.IsLetter(path[0]) && path[1] == ':';
                default:
                    throw new NotImplementedException();
            }
        }

        public string GetPathRoot(string path)
        {
            Contract.CheckNotNull(path);

            if (!IsPathRooted(path))
            {
                return string.Empty;
            }

            switch (rootStyle)
            {
                case RootStyle.Unix:
                    // Always a backslash, even for a path that starts with '/'.
                    return "\\";
                case RootStyle.Windows:
                    if (IsSlash(path[0]))
                    {
                        return "\\";
                    }
                    // "C:x" gives "C:\", and the drive letter keeps the case it was written in.
                    return new string(new char[] { path[0], ':', '\\' });
                default:
                    throw new NotImplementedException();
            }
        }

        public string CombinePaths(string path1, string path2)
        {
            Contract.CheckNotNull(path1);
            Contract.CheckNotNull(path2);

            if (path1.Length == 0)
            {
                return path2;
            }

            if (path2.Length == 0)
            {
                return path1;
            }

            // A rooted second part replaces the first: CombinePaths("a", "\b") is "\b".
            if (IsPathRooted(path2))
            {
                return path2;
            }

            // Trailing slashes are trimmed first so none is doubled: "a\" and "b" give "a\b", and
            // "\" and "b" give "\b".
            return path1.TrimEnd(slashes) + "\\" + path2;
        }

        public string CombinePaths(params string[] parts)
        {
            Contract.CheckNotNull(parts);
            
            if (parts.Length == 0)
            {
                return string.Empty;
            }

            string result = parts[0];
            for (int i = 1; i < parts.Length; ++i)
            {
                // Folds from the left, so a rooted part drops everything before it.
                result = CombinePaths(result, parts[i]);
            }

            return result;
        }

        public string GetParentDirectory(string path)
        {
            Contract.CheckNotNull(path);

            // "\a\b" gives "\a", "a" gives "." and "." gives "..". For a root such as "\" the ".."
            // has nothing to remove, so NormalizePath's contract check throws.
            return NormalizePath(CombinePaths(path, ".."));            
        }               

        public string NormalizePath(string path)
        {
            Contract.CheckNotNull(path);

            if (path.Length == 0)
            {
                // An empty path means the current directory.
                return ".";            
            }

            // A drive with a name right after the colon, as in "C:x", gets the backslash that its
            // root "C:\" has, so the name is not taken for the root.
            if (IsPathRooted(path) && !IsSlash(path[0]) && path.Length > 2 && !IsSlash(path[2]))
            {
                path = path.Insert(2, @"\");
            }

            // For a rooted path, tokens[0] is the root: "" for "\a" and "C:" for "C:\a".
            string[] tokens = path.Split('/', '\\');            
            string pathRoot = tokens[0];
            bool isRooted = IsPathRooted(path);

            List<string> resultList = new List<string>(tokens.Length);
            int poppedDirectories = 0;

            // Walks the tokens from the end so each ".." cancels the nearest name before it: in
            // "a\b\..\c" it keeps "c", counts one pop at "..", spends that pop on "b", keeps "a",
            // and gives "a\c".
            for (int i = isRooted ? 1 : 0, n = tokens.Length - 1; n >= i; --n)
            {                
                string token = tokens[n];

                if (token == "..")
                {
                    ++poppedDirectories;
                }
                else if (token.Length > 0 && token != ".")
                {
                    if (poppedDirectories > 0)
                    {
                        --poppedDirectories;
                    }
                    else
                    {
                        resultList.Add(token);
                    }
                }
            }

            if (isRooted)
            {
                // A rooted path that climbs above its root, such as "\..", throws
                // ArgumentException here.
                Contract.Check(poppedDirectories == 0, 
                    "Rooted path must not have negative deepness");

                if (resultList.Count == 0)
                {
                    // Only the root is left, so this returns "\" or "C:\".
                    return pathRoot + @"\";
                }

                resultList.Add(pathRoot);
            }
            else
            {
                // Unspent pops stay as leading "..": "..\..\a" stays "..\..\a".
                for (int i = 0; i < poppedDirectories; ++i)
                {
                    resultList.Add("..");
                }

                if (resultList.Count == 0)
                {
                    return ".";
                }
            }

            // The list was built from the end, so it is reversed before joining with backslashes.
            resultList.Reverse();
            return string.Join(@"\", resultList.ToArray());
        }

        public string GetLastPathToken(string path)
        {
            Contract.CheckNotNull(path);

            // Trailing slashes are dropped so "a\b\" gives "b"; a path without a separator is
            // returned whole, and "\" gives "".
            path = path.TrimEnd(slashes);
            int index = path.LastIndexOfAny(slashes);
            return path.Substring(index + 1);
        }

        public bool EndsWithSlash(string path)
        {
            Contract.CheckNotNull(path);

            // An empty path has no trailing slash.
            return path.Length > 0 && IsSlash(path[path.Length - 1]);
        }

        private static bool IsSlash(char c)
        {
            return c == '/' || c == '\\';
        }
    }
}
