/*
 * xUnit tests that drive the NAnt wizard's UI end to end against a throwaway project folder.
 * Folder writes the build file below and an existing artifact, and can copy a built NAnt into
 * Tools/NAnt. Each test opens a Wizard on that folder with an in-memory settings store, moves
 * through its steps with Next and Back, and reads or works controls and fields fetched by name
 * with Wizard.Get. Builds run asynchronously, so tests poll with Wizard.WaitFor until the Build
 * step's buildRunning field turns false, and only then check the result label, output box and
 * artifact list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.UI.QiosExtensions;
using Weldevia.NAntWizard.UI.Steps;
using Xunit;

namespace Weldevia.Tests
{
    public class BuildTests
    {
        /// <summary>
        /// The default target second depends on first, so choosing both runs first once before
        /// second. Greeting is both a tweakable property and a plain property, so the value set in
        /// the wizard must show in first's echo. Second exposes one artifact whose file Folder
        /// writes and one that never exists. Broken always fails, and slow sleeps long enough to be
        /// canceled while it runs.
        /// </summary>
        private const string Project = @"<?xml version='1.0'?>
<project name='App' default='second'>
  <description>d</description>
  <tweak-property name='greeting'/>
  <property name='greeting' value='world'/>
  <target name='first' description='one'><echo message='hello ${greeting}'/></target>
  <target name='second' depends='first' description='two'>
    <expose-artifact path='out\app.txt' alias='The app'/>
    <expose-artifact path='missing.dll'/>
  </target>
  <target name='broken' description='fails'><fail message='it broke'/></target>
  <target name='slow' description='waits'><sleep milliseconds='30000'/></target>
</project>";

        /// <summary>The NAnt stand-in as the build lays it out.</summary>
        private static string NAntFolder
        {
            get
            {
                // The NAnt folder is found from the test assembly's location. An assembly in
                // /repo/tests/bin gives /repo/out/Tools/NAnt.
                string tests = Path.GetDirectoryName(typeof(BuildTests).Assembly.Location);
                return Path.GetFullPath(Path.Combine(tests, "..", "..", "out", "Tools", "NAnt"));
            }
        }

        /// <summary>
        /// With withNAnt false, the project has no Tools/NAnt, which is the case that makes the
        /// wizard show its NAnt-not-found pane.
        /// </summary>
        private static TempFolder Folder(bool withNAnt = true)
        {
            TempFolder folder = new TempFolder();
            folder.Write("app.build", Project);
            folder.Write(@"out/app.txt", "built");
            if (withNAnt)
            {
                string target = Path.Combine(folder.Path, "Tools", "NAnt");
                Directory.CreateDirectory(target);
                // Only files at the top of the NAnt folder are copied, not subfolders.
                foreach (string file in Directory.GetFiles(NAntFolder))
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
                }
            }
            return folder;
        }

        /// <summary>Checks the targets on the Settings step and goes on to the Build step.</summary>
        private static void Choose(Wizard wizard, params string[] targets)
        {
            HeadedList list = Wizard.Get<HeadedList>(wizard.SettingsStep, "targetListBox");
            foreach (TargetItem item in list.ListItems.Cast<TargetItem>())
            {
                // Every target is set explicitly, so targets checked by default are cleared unless
                // they are named.
                item.Checked = targets.Contains(item.Target.Name);
            }
            // This leaves the Settings step. It shows the Build step, or the NAnt-not-found pane
            // when NAnt is missing.
            wizard.Next();
        }

        private static string Result(Wizard wizard)
        {
            return Wizard.Get<Label>(wizard.BuildStep, "progressLabel").Text;
        }

        private static string Output(Wizard wizard)
        {
            return Wizard.Get<QCompositeItemInputBox>(wizard.BuildStep, "nantOutputBox").InputBox.Text;
        }

        private static void Build(Wizard wizard)
        {
            // The same button starts a build and, while one runs, cancels it; the cancel test
            // presses it twice.
            Wizard.Get<QCompositeItem>(wizard.BuildStep, "controlButton").Activate(QCompositeActivationType.Mouse);
        }

        private static bool Finished(Wizard wizard)
        {
            return !Wizard.Get<bool>(wizard.BuildStep, "buildRunning");
        }

        [Fact]
        public void BuildsTheChosenTargetsWithTheirValuesAndShowsArtifacts()
        {
            using (TempFolder folder = Folder())
            using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
            {
                // The first Next reaches the Settings step, where property values and targets are
                // set.
                wizard.Next();
                // The embedded quotes check that the value reaches NAnt's echo unchanged.
                PropertyItemValue(wizard, "greeting", "wizard \"quoted\"");
                Choose(wizard, "first", "second");
                List<int> progress = new List<int>();
                NAntRunner runner = Wizard.Get<NAntRunner>(wizard.BuildStep, "nantRunner");
                // Subscribing before the build starts records every progress report.
                runner.ProgressChanged += (sender, e) => progress.Add(e.Progress);

                Build(wizard);
                Assert.True(Wizard.WaitFor(() => Finished(wizard)), Output(wizard));

                Assert.True(Result(wizard) == "Success", Output(wizard));
                string output = Output(wizard);
                Assert.Contains("first:", output);
                Assert.Contains("second:", output);
                Assert.Contains("hello wizard \"quoted\"", output);
                Assert.NotEmpty(progress);
                // Reported progress stays between 1 and 99, while the bar itself reaches 100 once
                // the build has finished.
                Assert.All(progress, value => Assert.InRange(value, 1, 99));
                Assert.Equal(100, Wizard.Get<ProgressBar>(wizard.BuildStep, "progressBar").Value);

                ArtifactItem[] artifacts = Wizard.Get<HeadedList>(wizard.BuildStep, "artifactList").ListItems.Cast<ArtifactItem>().ToArray();
                // Artifacts are listed in build-file order. One without an alias is shown under
                // its path, so missing.dll appears as given.
                Assert.Equal(new[] { "The app", "missing.dll" }, artifacts.Select(a => a.Artifact.Alias));
                Assert.True(artifacts[0].Artifact.FileLink.IsValid);
                // The backslashed relative path resolves against the project folder.
                Assert.Equal(Path.Combine(folder.Path, "out", "app.txt"), artifacts[0].Artifact.FileLink.FullPath);
                Assert.False(artifacts[1].Artifact.FileLink.IsValid);

                // Returning to the Build step keeps the finished output and the two artifacts
                // rather than clearing them.
                wizard.Back();
                wizard.Next();
                Assert.Equal(output, Output(wizard));
                Assert.Equal(2, Wizard.Get<HeadedList>(wizard.BuildStep, "artifactList").ListItems.Count);
            }
        }

        [Fact]
        public void AnExistingArtifactOpensWithTheShell()
        {
            using (TempFolder folder = Folder())
            using (RecordingShell shell = new RecordingShell())
            using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
            {
                wizard.Next();
                // The second Next goes to the Build step with the targets checked by default.
                wizard.Next();
                Build(wizard);
                Assert.True(Wizard.WaitFor(() => Finished(wizard)));
                HeadedList list = Wizard.Get<HeadedList>(wizard.BuildStep, "artifactList");
                // Activating in reverse order tries the missing artifact first; only the existing
                // file is expected to reach the shell.
                foreach (ArtifactItem item in list.ListItems.Cast<ArtifactItem>().Reverse())
                {
                    item.Activate(QCompositeActivationType.Mouse);
                }

                Assert.Equal(new[] { Path.Combine(folder.Path, "out", "app.txt") }, shell.Opened(1));
            }
        }

        [Fact]
        public void WordWrapIsRemembered()
        {
            using (TempFolder folder = Folder())
            {
                // Both wizards share this settings store, so the toggle made in the first is read
                // by the second.
                MemoryFileSystem settings = new MemoryFileSystem();
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    wizard.Next();
                    wizard.Next();
                    // Word wrap starts on.
                    Assert.True(Wizard.Get<QCompositeItemInputBox>(wizard.BuildStep, "nantOutputBox").InputBox.WordWrap);
                    Wizard.Get<HeaderButton>(wizard.BuildStep, "toggleWordWrapButton").Activate(QCompositeActivationType.Mouse);
                }
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    wizard.Next();
                    wizard.Next();
                    Assert.False(Wizard.Get<QCompositeItemInputBox>(wizard.BuildStep, "nantOutputBox").InputBox.WordWrap);
                }
            }
        }

        private static void PropertyItemValue(Wizard wizard, string name, string value)
        {
            HeadedList list = Wizard.Get<HeadedList>(wizard.SettingsStep, "propertyListBox");
            // Single throws unless exactly one property has the name.
            list.ListItems.Cast<PropertyItem>().Single(p => p.Property.Name == name).Value = value;
        }

        [Fact]
        public void FailingAndCanceledBuildsReportTheirResult()
        {
            using (TempFolder folder = Folder())
            using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
            {
                wizard.Next();
                Choose(wizard, "broken");
                Build(wizard);
                // A fail task ends the build with the Failure result and puts its message in the
                // output.
                Assert.True(Wizard.WaitFor(() => Finished(wizard)));
                Assert.Equal("Failure", Result(wizard));
                Assert.Contains("it broke", Output(wizard));

                wizard.Back();
                Choose(wizard, "slow");
                Build(wizard);
                // Waiting until slow's header appears ensures the second press cancels a running
                // build rather than starting another.
                Assert.True(Wizard.WaitFor(() => Output(wizard).Contains("slow:")));
                Build(wizard);
                Assert.True(Wizard.WaitFor(() => Finished(wizard)));
                Assert.Equal("Canceled", Result(wizard));
                Assert.Contains("BUILD WAS TERMINATED BY USER", Output(wizard));
            }
        }

        [Fact]
        public void WithoutNAntThePaneAsksForItsPath()
        {
            using (TempFolder folder = Folder(false))
            using (TempFolder elsewhere = Folder())
            using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
            {
                wizard.Next();
                Choose(wizard, "first");
                // Without NAnt, leaving Settings shows this pane instead of the Build step.
                NAntNotFoundPane pane = Assert.IsType<NAntNotFoundPane>(wizard.Shown);
                QCompositeItemInputBox path = Wizard.Get<QCompositeItemInputBox>(pane, "pathInputBox");
                QCompositeButton ok = Wizard.Get<QCompositeButton>(pane, "okButton");
                Assert.False(ok.Enabled);
                path.InputBox.Text = Path.Combine(elsewhere.Path, "app.build");
                // A path to an existing file that is not NAnt.exe still leaves OK disabled.
                Assert.False(ok.Enabled);
                path.InputBox.Text = Path.Combine(elsewhere.Path, "Tools", "NAnt", "NAnt.exe");
                Assert.True(ok.Enabled);

                ok.Activate(QCompositeActivationType.Mouse);
                // Pump lets queued UI work run so that the switch to the Build step has happened
                // before it is checked.
                Wizard.Pump();
                Assert.Same(wizard.BuildStep, wizard.Shown);

                // NAnt gone since it was found: the build does not start, and starts once it is back.
                string tools = Path.Combine(elsewhere.Path, "Tools");
                Directory.Move(tools, tools + ".away");
                // Starting the build throws the process-start error out of the button press, and
                // no build is left marked as running.
                Assert.Throws<System.ComponentModel.Win32Exception>(() => Build(wizard));
                Assert.True(Finished(wizard));
                Directory.Move(tools + ".away", tools);
                // Once the folder is back, the remembered path builds as usual.
                Build(wizard);
                Assert.True(Wizard.WaitFor(() => Finished(wizard)), Output(wizard));
                Assert.Equal("Success", Result(wizard));
            }
        }

        [Fact]
        public void TasksRunInNAntWithoutAWizard()
        {
            using (TempFolder folder = Folder())
            {
                // The custom tasks run in plain NAnt without the wizard: a tweak-property with an
                // enum constraint is accepted, and expose-artifact is skipped.
                folder.Write("tasks.build", @"<project name='T' default='t'>
  <tweak-property name='mode' constraint='enum'><items><item value='a'/></items></tweak-property>
  <target name='t'><expose-artifact path='out/app.txt'/></target>
</project>");
                // NAnt.exe is started through mono, with -v for verbose output, from the project
                // folder so the relative build file and artifact path resolve.
                ProcessStartInfo start = new ProcessStartInfo("mono",
                    "\"" + Path.Combine(folder.Path, "Tools", "NAnt", "NAnt.exe") + "\" -v -f:tasks.build")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = folder.Path
                };
                using (Process nant = Process.Start(start))
                {
                    string output = nant.StandardOutput.ReadToEnd();
                    nant.WaitForExit();

                    Assert.Equal(0, nant.ExitCode);
                    // With no wizard hosting the build, expose-artifact logs that it was ignored,
                    // and the build still exits with 0.
                    Assert.Contains("[expose-artifact] Task was ignored because hosting application was not found", output);
                }
            }
        }
    }
}
