using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Qios.DevSuite.Components;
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
                    Assert.Equal(new[] { "Project", "Settings", "Build" },
                        wizard.Tabs.Controls.Cast<QTabPage>().OrderBy(p => p.ButtonOrder).Select(p => p.Text));
                    Assert.Same(wizard.ProjectStep, wizard.Shown);
                    Assert.True(Wizard.Get<ToolStripMenuItem>(wizard.Form, "registerToolStripMenuItem").Available);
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
                MemoryFileSystem settings = new MemoryFileSystem();
                Rectangle placement = new Rectangle(60, 70, 640, 480);
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    wizard.Form.DesktopBounds = placement;
                    Wizard.Pump();
                }
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    Assert.Equal(placement, wizard.Form.DesktopBounds);
                }
            }
        }
    }
}
