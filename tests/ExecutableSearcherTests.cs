/*
 * Checks how the build tool's executable is found: first by search patterns under the build
 * folder, then by a fallback path kept in object storage, which only accepts a path to a file with
 * the expected name.
 */
using Weldevia.NAntWizard.Core.BuildProcess;
using Xunit;

namespace Weldevia.Tests
{
    public class ExecutableSearcherTests
    {
        [Fact]
        public void FindsNAntByPatternsThenByTheFallbackPath()
        {
            using (TempFolder folder = new TempFolder())
            using (TempFolder elsewhere = new TempFolder())
            {
                NativeFileSystem fs = new NativeFileSystem(folder.Path);
                ObjectStorage storage = new ObjectStorage(new MemoryFileSystem());
                ExecutableSearcher searcher = new ExecutableSearcher(fs, storage);
                Assert.Null(searcher.GetPath());

                string other = elsewhere.Write("nant.EXE", "");
                // The file name is matched whole, so a .bak copy fails, while the upper-case
                // extension written above passes below.
                Assert.False(searcher.IsPathValid(elsewhere.Write("nant.exe.bak", "")));
                searcher.FallbackPath = elsewhere.Path;
                // A folder is not accepted as the fallback and leaves it null.
                Assert.Null(searcher.FallbackPath);
                searcher.FallbackPath = other;
                Assert.Equal(other, searcher.GetPath());

                folder.Write("BuildTools/NAnt-0.92/NAnt.exe", "");
                ExecutableSearcher fresh = new ExecutableSearcher(fs, storage);
                // Once a file matches the patterns, a new searcher returns it ahead of the
                // fallback stored earlier.
                Assert.EndsWith("BuildTools/NAnt-0.92/NAnt.exe", fresh.GetPath().Replace('\\', '/'));
            }
        }
    }
}
