/*
 * Drives the registration, unexpected-error and about dialogs of the wizard's main form and checks
 * what each one shows. Each UI test first registers a callback with Wizard.WhenOpen for the dialog
 * type and then runs the code that opens the dialog, so the checks happen while the dialog is up.
 * The registration test also reads back the license file that registration writes, both directly
 * and through a second wizard.
 */
using System;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Licensing;
using Weldevia.NAntWizard.UI;
using Weldevia.NAntWizard.UI.QiosExtensions;
using Xunit;

namespace Weldevia.Tests
{
    public class DialogTests
    {
        /// <summary>Opens the Register dialog from the menu, enters the key, verifies it and
        /// returns the message shown.</summary>
        private static string Register(Wizard wizard, string key)
        {
            string message = null;
            // The callback is registered before the menu handler at the end runs, because that
            // call opens the dialog and these checks run inside it; message is set by the time the
            // handler returns.
            Wizard.WhenOpen<RegisterDialog>(dialog =>
            {
                QCompositeItemInputBox keyBox = Wizard.Get<QCompositeItemInputBox>(dialog, "keyInputBox");
                QCompositeButton verify = Wizard.Get<QCompositeButton>(dialog, "verifySaveButton");
                // A key made only of blanks keeps the verify button disabled, and any real text
                // enables it.
                keyBox.InputBox.Text = "   ";
                Assert.False(verify.Enabled);
                keyBox.InputBox.Text = key;
                Assert.True(verify.Enabled);
                // Set up before the click so the message box raised by verifying gets answered,
                // and its text is read afterwards through answer.
                Func<string> answer = Wizard.AnswerMessageBox();
                verify.Activate(QCompositeActivationType.Mouse);
                message = answer();
            });
            Wizard.Call(wizard.Form, "OnRegisterMenuItemClick", wizard.Form, EventArgs.Empty);
            return message;
        }

        [Fact]
        public void RegisterReportsMalformedAndInvalidKeysAndSavesTheKey()
        {
            using (TempFolder folder = new TempFolder())
            {
                using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
                {
                    Assert.StartsWith("The key does not have the format", Register(wizard, "not a key"));
                    Assert.Equal("NAnt Wizard - Community Edition", wizard.Form.Text);

                    // A key in the right form whose signature does not check out is still kept:
                    // the title names the company and flags the license as invalid, and the
                    // register menu item stays available.
                    Assert.StartsWith("The key is not valid", Register(wizard, "Type=Site;Company=Acme;QUJD"));
                    Assert.Equal("NAnt Wizard - Site License for Acme (invalid license)", wizard.Form.Text);
                    Assert.True(Wizard.Get<ToolStripMenuItem>(wizard.Form, "registerToolStripMenuItem").Available);
                }

                // The key is written verbatim to a license file in the folder passed to the
                // wizard, and a second wizard over that folder reads it back as the active
                // license.
                Assert.Equal("Type=Site;Company=Acme;QUJD", System.IO.File.ReadAllText(System.IO.Path.Combine(folder.Path, "NAntWizard.license")));
                using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
                {
                    Assert.EndsWith("(invalid license)", wizard.Form.Text);
                }
            }
        }

        [Fact]
        public void AnUnexpectedErrorShowsItsMessageAndStackTrace()
        {
            string details = null;
            Wizard.WhenOpen<UnhandledExceptionDialog>(dialog => details = dialog.Details);
            Exception error;
            // Throwing and catching gives the exception a real stack trace, and that trace lists
            // this test method.
            try
            {
                throw new InvalidOperationException("boom");
            }
            catch (InvalidOperationException e)
            {
                error = e;
            }

            // The handler is private and static on the program class, so it is found by reflection
            // and called with a null sender.
            Type program = typeof(MainForm).Assembly.GetType("Weldevia.NAntWizard.UI.Program");
            program.GetMethod("OnUnhandledException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(error, false) });

            Assert.StartsWith("boom", details);
            Assert.Contains("AnUnexpectedErrorShowsItsMessageAndStackTrace", details);
        }

        [Fact]
        public void AboutShowsTheVersionAndTheLicenseDescription()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            // With the root created and no license file in it, the license manager falls back to
            // the community license.
            fs.CreateDirectory(@"\");
            using (AboutDialog dialog = new AboutDialog(new LicenseManager(fs)))
            {
                Version version = typeof(AboutDialog).Assembly.GetName().Version;
                Assert.Equal(version.ToString(2), Wizard.Get<QCompositeText>(dialog, "versionLabel").Title);
                Assert.Equal(version.ToString(), Wizard.Get<QCompositeText>(dialog, "buildLabel").Title);
                MarkupLabel license = Wizard.Get<MarkupLabel>(dialog, "licenseLabel");
                Assert.Contains("Community Edition", license.MarkupText);
                // The markup text carries tags, but the rendered Text has none.
                Assert.DoesNotContain("<", license.Text);
            }
        }
    }
}
