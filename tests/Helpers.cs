/*
 * Test helpers for throwaway folders on disk and for recording what the wizard hands to the shell.
 * RecordingShell changes PATH for its lifetime and puts back the old value on disposal.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Weldevia.Tests
{
    /// <summary>A temporary folder that the test fills with files.</summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            // The "N" format gives 32 hex digits without dashes, so each folder gets its own name.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nantwizard-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string Write(string relativePath, string content)
        {
            string full = System.IO.Path.Combine(Path, relativePath);
            // Missing folders on the way are created first, and the full path is returned for use
            // as a real file path.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
            File.WriteAllText(full, content);
            return full;
        }

        public void Dispose()
        {
            // A folder that is still in use is left behind rather than failing the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    /// <summary>A recording <c>xdg-open</c> first on PATH, which notes what the wizard hands to the shell.</summary>
    public sealed class RecordingShell : IDisposable
    {
        private readonly TempFolder bin = new TempFolder();
        private readonly string path = Environment.GetEnvironmentVariable("PATH");
        private readonly string record;

        public RecordingShell()
        {
            record = System.IO.Path.Combine(bin.Path, "opened");
            // The script appends its first argument as a line to the record file, and PATH entries
            // are joined with ":" as on Unix-like systems.
            bin.Write("xdg-open", "#!/bin/sh\necho \"$1\" >> '" + record + "'\n");
            Process.Start("chmod", "+x " + System.IO.Path.Combine(bin.Path, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin.Path + ":" + path);
        }

        /// <summary>Waits for the given number of hand-offs, and a little longer for any more.</summary>
        public string[] Opened(int count)
        {
            Wizard.WaitFor(() => File.Exists(record) && File.ReadAllLines(record).Length >= count);
            // A condition that never holds makes this wait last its whole limit.
            Wizard.WaitFor(() => false, 300);
            return File.Exists(record) ? File.ReadAllLines(record) : new string[0];
        }

        public void Dispose()
        {
            // Restores the PATH value read at construction.
            Environment.SetEnvironmentVariable("PATH", path);
            bin.Dispose();
        }
    }
}
