/*
 * Exercises the file-system layer used by the wizard. It covers path arithmetic for the in-memory
 * and native kinds, the in-memory store and its wildcard search, the native level-by-level pattern
 * search, file and folder links, the insertable byte stream, the object storage that keeps
 * settings, and the argument checks. The memory kind uses backslash paths rooted at a lone
 * separator and has no drive letters, while the native kind also knows drive roots.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Weldevia.NAntWizard.Core.BuildProcess;
using Xunit;

namespace Weldevia.Tests
{
    public class FileSystemTests
    {
        [Fact]
        public void PathsAreNormalisedAndCombinedByRootStyle()
        {
            FileSystem memory = new MemoryFileSystem();
            FileSystem native = new NativeFileSystem("/work");

            // The ".." cancels "b", the "." is dropped and so is the trailing separator, which
            // leaves a\c.
            Assert.Equal(@"a\c", memory.NormalizePath(@"a\b\..\.\c\"));
            // A relative path may keep a leading "..", but climbing above the root throws, as the
            // next lines show.
            Assert.Equal(@"..\x", memory.NormalizePath(@"..\x"));
            // Forward slashes count as separators.
            Assert.Equal(@"\", memory.NormalizePath("/"));
            Assert.Throws<ArgumentException>(() => memory.NormalizePath(@"\.."));
            Assert.Equal(@"\a", memory.GetParentDirectory(@"\a\b"));
            // The parent of "." is "..", not an empty string.
            Assert.Equal("..", memory.GetParentDirectory("."));
            // A rooted later part replaces everything before it.
            Assert.Equal(@"\r", memory.CombinePaths(@"a\", @"\r"));
            Assert.Equal(@"a\b\c", memory.CombinePaths(@"a\", "b", "c"));
            Assert.Equal("b", memory.GetLastPathToken(@"a\b\"));

            // Only the native kind treats a drive letter as rooted; a drive-relative path such as
            // C:x is resolved against the drive root, so C:x\y becomes C:\x\y and the parent of
            // C:x is C:\.
            Assert.False(memory.IsPathRooted("C:x"));
            Assert.True(native.IsPathRooted("C:x"));
            Assert.Equal(@"C:\", native.GetPathRoot(@"C:\a"));
            Assert.Equal(@"C:\", native.NormalizePath(@"C:\a\.."));
            Assert.Equal(@"C:\x\y", native.NormalizePath(@"C:x\y"));
            Assert.Equal(@"C:\", native.GetParentDirectory("C:x"));
        }

        [Fact]
        public void MemoryFileSystemKeepsFilesFoldersAndFindsByWildcard()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            fs.CreateFile(@"\w\a.txt", "one");
            // A path without a leading separator also lands under the root, and every missing
            // folder on the way is created.
            fs.CreateFile(@"w\sub\b.TXT", "two");
            fs.CreateFile(@"\w\sub\deep\c.txt", "three");
            fs.WriteAllText(@"\w\a.txt", "1");

            // Lookups ignore case.
            Assert.Equal("1", fs.ReadAllText(@"\W\A.txt"));
            Assert.True(fs.DirectoryExists(@"\w\sub\deep"));
            Assert.False(fs.FileExists(@"\w\a.txt\"));
            Assert.Equal(new[] { @"\w\sub\b.TXT" }, fs.GetFiles(@"\w", @"*\*.txt"));
            Assert.Equal(new[] { @"w\a.txt" }, fs.GetFiles("w", "?.txt"));
            // A pattern may not climb with "..", and creating a file that already exists throws
            // here, unlike the native file system below.
            Assert.Throws<ArgumentException>(() => fs.GetFiles(@"\w", @"..\*"));
            Assert.Throws<ArgumentException>(() => fs.CreateFile(@"\w\a.txt", "again"));
            Assert.Throws<FileNotFoundException>(() => fs.OpenRead(@"\w\none.txt"));

            // A subsystem reads paths relative to its folder, with or without a leading separator.
            FileSystem sub = fs.GetSubsystem(@"\w\sub");
            Assert.Equal("three", sub.ReadAllText(@"deep\c.txt"));
            // A file deleted through the parent stays readable in the subsystem taken before the
            // delete.
            fs.DeleteFile(@"\w\sub\deep\c.txt");
            Assert.True(sub.FileExists(@"\deep\c.txt"));
            Assert.Throws<DirectoryNotFoundException>(() => fs.GetSubsystem(@"\none"));
            Assert.Equal("1", fs.GetSubsystem(@"\").ReadAllText(@"w\a.txt"));
        }

        [Fact]
        public void NativeFileSystemSearchesPatternsLevelByLevel()
        {
            using (TempFolder folder = new TempFolder())
            {
                // Files at three levels: x.build at the top, y.build in MyBuild and z.build in
                // MyBuild/Tools.
                folder.Write("x.build", "");
                folder.Write("MyBuild/y.build", "");
                folder.Write("MyBuild/Tools/z.build", "");
                NativeFileSystem fs = new NativeFileSystem(folder.Path);

                Assert.Equal(new[] { "x.build" }, fs.GetFiles(".", "*.build"));
                // The *Build* segment matches the MyBuild folder, and the results keep the
                // searched folder as a prefix, as the next line shows; turning separators into
                // forward slashes keeps the comparison independent of the platform.
                Assert.Equal(new[] { @"MyBuild/y.build" }, fs.GetFiles(".", @"*Build*\*.build").Select(p => p.Replace('\\', '/')));
                Assert.Equal(new[] { @"MyBuild/Tools/z.build" }, fs.GetFiles("MyBuild", @"Tools\*").Select(p => p.Replace('\\', '/')));
                Assert.True(fs.GetSubsystem("MyBuild").FileExists("y.build"));
                // Creating over an existing native file replaces it whole, so the shorter second
                // content leaves nothing of the first behind.
                fs.CreateFile("x.build", "longer content");
                fs.CreateFile("x.build", "short");
                Assert.Equal("short", fs.ReadAllText("x.build"));
            }
        }

        [Fact]
        public void LinksDelegateToTheirFileSystem()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            FileLink file = new FileLink(fs, @"d\f.txt");
            DirectoryLink directory = new DirectoryLink(fs, "d");

            // Neither link is valid until its target exists, and writing through the file link
            // creates both the file and its folder.
            Assert.False(file.IsValid);
            Assert.False(directory.IsValid);
            using (StreamWriter writer = new StreamWriter(file.OpenWrite(true)))
            {
                writer.Write("text");
            }
            Assert.True(file.IsValid);
            Assert.True(directory.IsValid);
            // FullPath is rooted, while ParentDirectory keeps the relative form the link was made
            // with.
            Assert.Equal(@"\d\f.txt", file.FullPath);
            Assert.Equal("d", file.ParentDirectory);
            Assert.Equal("text", file.ReadAllText());
            Assert.Throws<ArgumentException>(() => new FileLink(fs, ""));
        }

        [Fact]
        public void ByteListStreamInsertsAndSeeks()
        {
            ByteListStream stream = new ByteListStream();
            // Writing at an inner position inserts rather than overwrites: after 9 goes in at
            // position 1 the bytes are 1, 9, 2, 3, so the length is 4 and the byte before the end
            // is 3.
            stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
            stream.Position = 1;
            stream.Write(new byte[] { 9 }, 0, 1);
            stream.Seek(-1, SeekOrigin.End);
            byte[] buffer = new byte[10];

            Assert.Equal(1, stream.Read(buffer, 0, 10));
            Assert.Equal(3, buffer[0]);
            Assert.Equal(4, stream.Length);
            // Writing past the end fills the gap, so a byte at position 6 makes the length 7.
            stream.Position = 6;
            stream.Write(new byte[] { 7 }, 0, 1);
            Assert.Equal(7, stream.Length);
            Assert.Throws<IOException>(() => stream.Seek(-1, SeekOrigin.Begin));
            // A stream built over an array with true rejects writes.
            Assert.Throws<NotSupportedException>(() => new ByteListStream(new byte[2], true).Write(buffer, 0, 1));
        }

        [Fact]
        public void ObjectStorageSavesOnFlushAndReadsBackInANewInstance()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            using (ObjectStorage storage = new ObjectStorage(fs))
            {
                // Changes made to a pulled object are kept, and the keys form a path, so ("a","b")
                // and ("b","a") are separate entries and ("c","c") is not ("c").
                storage.Pull<ExecutableSearcherConfiguration>("a").FallbackPath = "first";
                storage.Put(new ExecutableSearcherConfiguration { FallbackPath = "second" }, "b");
                storage.Put(new ExecutableSearcherConfiguration { FallbackPath = "ab" }, "a", "b");
                storage.Put(new ExecutableSearcherConfiguration { FallbackPath = "ba" }, "b", "a");
                storage.Put(new ExecutableSearcherConfiguration { FallbackPath = "cc" }, "c", "c");
                // Nothing reaches the file system until the storage is disposed.
                Assert.Empty(fs.GetFiles(@"\", "*"));
            }

            ObjectStorage again = new ObjectStorage(fs);
            Assert.Equal("first", again.Pull<ExecutableSearcherConfiguration>("a").FallbackPath);
            Assert.Equal("second", again.Pull<ExecutableSearcherConfiguration>("b").FallbackPath);
            Assert.Null(again.Pull<ExecutableSearcherConfiguration>("c").FallbackPath);
            Assert.Equal("ab", again.Pull<ExecutableSearcherConfiguration>("a", "b").FallbackPath);
            Assert.Equal("ba", again.Pull<ExecutableSearcherConfiguration>("b", "a").FallbackPath);
            // Pulling a key that was never stored gives a new object with default values.
            Assert.Null(again.Pull<ExecutableSearcherConfiguration>().FallbackPath);

            // Left to the finalizer, an instance does not reach the file system from its thread.
            PutAndDrop(fs);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Null(again.Pull<ExecutableSearcherConfiguration>("d").FallbackPath);

            foreach (string file in fs.GetFiles(@"\", "*"))
            {
                // Once the files hold text that is not XML, a new storage returns defaults instead
                // of throwing.
                fs.WriteAllText(file, "not xml");
            }
            Assert.Null(new ObjectStorage(fs).Pull<ExecutableSearcherConfiguration>("a").FallbackPath);
        }

        /// <summary>
        /// Without inlining, the dropped instance stays confined to this method's frame, so the
        /// forced collection in the caller can finalize it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void PutAndDrop(FileSystem fs)
        {
            new ObjectStorage(fs).Put(new ExecutableSearcherConfiguration { FallbackPath = "d" }, "d");
        }

        [Fact]
        public void ContractChecksThrowArgumentExceptions()
        {
            Assert.Throws<ArgumentNullException>(() => Contract.CheckNotNull<string>(null));
            Assert.Throws<ArgumentException>(() => Contract.CheckNotNullNorEmpty(""));
            Assert.Throws<ArgumentException>(() => Contract.CheckNoNullElements(new object[] { 1, null }));
            // Bounds are inclusive, so 100 passes for 0..100 while 101 throws; no index is valid
            // in an empty array, and an empty array has no null elements.
            Assert.Throws<ArgumentOutOfRangeException>(() => Contract.CheckRange(101, 0, 100));
            Assert.Throws<ArgumentOutOfRangeException>(() => Contract.CheckIndexValid(0, new int[0]));
            Contract.CheckRange(100, 0, 100);
            Contract.CheckNoNullElements(new object[0]);
        }
    }
}
