/*
 * Entry point: it attaches exception and assembly-resolution handlers, builds a file system over
 * the startup folder and another over the per-user data folder, and runs the main form with a
 * configuration storage over the user folder. The Qios component library is served from a gzip
 * resource embedded in this assembly and loaded at most once. Exceptions from the UI thread and
 * the app domain both end in a dialog that shows their message and stack trace.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.IO.Compression;
using System.Collections.Generic;
using Weldevia.NAntWizard.Licensing;
using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.UI
{
    /// <summary>
    /// Provides application entry point.
    /// </summary>
    internal static class Program
    {
        private static Assembly devSuiteAssembly;

        [STAThread]
        private static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            // Exceptions in the UI thread's event handlers come here, not to the domain's event.
            Application.ThreadException += (sender, e) => OnUnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, false));
            // Registered before MainForm is created, because the form is built from Qios types
            // that this handler supplies.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            FileSystem executionFileSystem = new NativeFileSystem(Application.StartupPath);
            string settingsDirectoryPath = Application.UserAppDataPath;
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(settingsDirectoryPath);
            FileSystem settingsFileSystem = new NativeFileSystem(settingsDirectoryPath);
            // The storage is disposed only after Application.Run returns, so the form's OnClosing
            // write into its configuration still happens before disposal.
            using (ObjectStorage configurationStorage = new ObjectStorage(settingsFileSystem))
            {
                MainForm mainForm = new MainForm(
                    new ProjectSearcher(executionFileSystem),
                    new NAntRunner(executionFileSystem, new ExecutableSearcher(executionFileSystem, configurationStorage)),
                    configurationStorage, new IdentityProvider(), new LicenseManager(executionFileSystem));
                Application.Run(mainForm);
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = e.ExceptionObject as Exception;
            string text = "Absolutely impossible error occured";
            // ExceptionObject may be something other than an Exception; then the fixed text is
            // shown.
            if (exception != null)
            {
                text = exception.Message + Environment.NewLine + exception.StackTrace;
            }

            new UnhandledExceptionDialog { Details = text }.ShowDialog();
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            // Satellite resources are not embedded, so they are left to the default probing.
            if (!e.Name.StartsWith("Qios.DevSuite") || e.Name.Contains(".resources"))
            {
                return null;
            }

            // Loaded once, so later requests get the same assembly and its types.
            if (devSuiteAssembly != null)
            {
                return devSuiteAssembly;
            }

            Stream compressedStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                "Weldevia.NAntWizard.UI.Qios.DevSuite.Components.dll.gz");
            if (compressedStream == null)
            {
                // Without the resource, resolution fails as it would with no handler.
                return null;
            }

            GZipStream decompressionStream = new GZipStream(compressedStream, CompressionMode.Decompress);
            // Reserves four times the compressed length; a 100000-byte resource starts with room
            // for 400000 bytes, and the list grows past that if needed.
            List<byte> devSuiteAssemblyBytes = new List<byte>((int)compressedStream.Length * 4);
            int @byte = decompressionStream.ReadByte();
            while (@byte != -1)
            {
                devSuiteAssemblyBytes.Add((byte)@byte);
                @byte = decompressionStream.ReadByte();
            }
            // Closes the resource stream as well.
            decompressionStream.Dispose();

            devSuiteAssembly = AppDomain.CurrentDomain.Load(devSuiteAssemblyBytes.ToArray());
            return devSuiteAssembly;
        }
    }
}
