/*
 * Locates the license file by trying a fixed list of directory patterns and caches the resulting
 * link, searching again only when there is no link or it reports itself invalid.
 */
namespace Weldevia.NAntWizard.Licensing
{
    class LicenseFileSearcher
    {
        private FileSystem fileSystem;
        private FileLink linkCache;

        public LicenseFileSearcher(FileSystem fileSystem)
        {
            Contract.CheckNotNull(fileSystem);
            this.fileSystem = fileSystem;
        }

        public static string DesiredFileName
        {
            get { return "NAntWizard.license"; }
        }

        public FileLink GetFileLink()
        {
            if (linkCache == null || !linkCache.IsValid)
            {
                linkCache = Search();
            }

            return linkCache;
        }

        /// <summary>
        /// The current directory is tried first, then Build and Tool style directories and NAnt
        /// folders below them; the first pattern with a hit wins, and null means nothing was found.
        /// </summary>
        private FileLink Search()
        {
            return
                Search(".") ??
                Search("*Build*") ??
                Search(@"*Build*\NAnt*") ??
                Search("*Tool*") ??
                Search(@"*Tool*\NAnt*");
        }

        private FileLink Search(string directoryPattern)
        {
            string search = fileSystem.CombinePaths(directoryPattern, DesiredFileName);
            string[] matches = fileSystem.GetFiles(string.Empty, search);

            // With several matches, only the first one that GetFiles returns is used.
            if (matches.Length > 0)
            {
                return new FileLink(fileSystem, matches[0]);
            }

            return null;
        }
    }
}
