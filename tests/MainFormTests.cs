/*
 * Checks the main form's startup state, its three wizard steps and their navigation, and that the
 * window placement is kept in the settings store between runs. It also checks that online help and
 * the about dialog's licensing link are handed to the shell.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.UI;
using Weldevia.NAntWizard.UI.QiosExtensions;
using Xunit;

namespace Weldevia.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpensWithThreeStepsAndTheLicenseInTheTitle()
        {
            using (TempFolder folder = new TempFolder())
            {
                folder.Write("app.build", "<project name='App'><description>d</description></project>");
                using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
                {
                    Assert.Equal("NAnt Wizard - Community Edition", wizard.Form.Text);
                    // Tabs are compared in their button order, not in the order of the tab
                    // control's children.
                    Assert.Equal(new[] { "Project", "Settings", "Build" },
                        wizard.Tabs.Controls.Cast<QTabPage>().OrderBy(p => p.ButtonOrder).Select(p => p.Text));
                    Assert.Same(wizard.ProjectStep, wizard.Shown);
                    Assert.True(Wizard.Get<ToolStripMenuItem>(wizard.Form, "registerToolStripMenuItem").Available);
                    // Back is disabled on the first step and enabled once the settings step is
                    // shown.
                    Assert.False(Wizard.Get<Button>(wizard.Form, "backButton").Enabled);

                    wizard.Next();
                    Assert.Same(wizard.SettingsStep, wizard.Shown);
                    Assert.True(Wizard.Get<Button>(wizard.Form, "backButton").Enabled);
                }
            }
        }

        [Fact]
        public void RemembersTheWindowPlacement()
        {
            using (TempFolder folder = new TempFolder())
            {
                // One in-memory store serves both wizards and carries the saved placement from the
                // first to the second.
                MemoryFileSystem settings = new MemoryFileSystem();
                Rectangle placement = new Rectangle(60, 70, 640, 480);
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    wizard.Form.DesktopBounds = placement;
                    // Pumping lets the form handle the move and resize before it is disposed.
                    Wizard.Pump();
                }
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    Assert.Equal(placement, wizard.Form.DesktopBounds);
                }
            }
        }

        [Fact]
        public void OnlineHelpAndDocumentationLinksGoToTheShell()
        {
            using (TempFolder folder = new TempFolder())
            using (RecordingShell shell = new RecordingShell())
            using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
            {
                Wizard.Get<ToolStripMenuItem>(wizard.Form, "onlineHelpMenuItem").PerformClick();
                // The help menu hands a single fixed help address to the shell.
                Assert.Equal(new[] { "http://www.buildassistant.example/help/" }, shell.Opened(1));

                Wizard.WhenOpen<AboutDialog>(dialog =>
                {
                    MarkupLabel license = Wizard.Get<MarkupLabel>(dialog, "licenseLabel");
                    license.Refresh();
                    // Points along the label until the cursor shows a link, and clicks there.
                    Point link = Point.Empty;
                    // Steps of 2 pixels keep the search short, and both loops stop as soon as the
                    // cursor turns into a hand, so link holds the point where it did.
                    for (int y = 0; y < license.Height && license.Cursor != Cursors.Hand; y += 2)
                    {
                        for (int x = 0; x < license.Width && license.Cursor != Cursors.Hand; x += 2)
                        {
                            link = new Point(x, y);
                            Wizard.Call(license, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                        }
                    }
                    Wizard.Call(license, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, link.X, link.Y, 0));
                });
                Wizard.Call(wizard.Form, "OnAboutMenuItemClick", wizard.Form, EventArgs.Empty);

                Version version = typeof(MainForm).Assembly.GetName().Version;
                // The second hand-off is the licensing page, whose address includes the full
                // assembly version.
                Assert.Equal("http://www.help-site.example/help/" + version + "/licensing.html", shell.Opened(2)[1]);
            }
        }
    }
}
