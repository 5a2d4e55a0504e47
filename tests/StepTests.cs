/*
 * Drives the project and settings steps through the wizard's UI. It covers listing build files,
 * hiding private projects and targets, picking one project, selecting targets and editing property
 * values, and it checks that these choices are read back by a second wizard over the same settings
 * store. Rows in the list controls are reached through the steps' private fields and are acted on
 * by activating them as a mouse click would. Panes for an empty folder and for a broken build file
 * are checked too.
 */
using System.Linq;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.QiosExtensions;
using Weldevia.NAntWizard.UI.Steps;
using Xunit;

namespace Weldevia.Tests
{
    public class StepTests
    {
        /// <summary>
        /// build has a description and depends on init, test has its own description, and init has
        /// none, so init is private.
        /// </summary>
        private const string App = @"<?xml version='1.0'?>
<project name='App' default='build'>
  <description>The application</description>
  <tweak-property name='cfg' description='Configuration' constraint='enum'>
    <items><item value='Debug'/><item value='Release'/></items>
  </tweak-property>
  <tweak-property name='label'/>
  <target name='build' depends='init' description='Builds'/>
  <target name='test' description='Tests'/>
  <target name='init'/>
</project>";

        private static TempFolder Folder()
        {
            TempFolder folder = new TempFolder();
            folder.Write("app.build", App);
            // Hidden is the only project of the three without a description, and the step hides
            // it, while Tools lives in MyBuild and is still listed.
            folder.Write("hidden.build", "<project name='Hidden'><target name='x'/></project>");
            folder.Write("MyBuild/tools.build.xml", "<project name='Tools'><description>Tools</description></project>");
            return folder;
        }

        private static HeadedList List(object step, string field)
        {
            return Wizard.Get<HeadedList>(step, field);
        }

        private static ProjectItem Item(Wizard wizard, string name)
        {
            return List(wizard.ProjectStep, "listBox").ListItems.Cast<ProjectItem>().Single(i => i.Project.Name == name);
        }

        [Fact]
        public void ProjectStepListsChecksAndRemembersTheProject()
        {
            using (TempFolder folder = Folder())
            {
                MemoryFileSystem settings = new MemoryFileSystem();
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    HeadedList list = List(wizard.ProjectStep, "listBox");
                    // All three build files are listed, though Hidden starts invisible.
                    Assert.Equal(3, list.ListItems.Count);
                    Assert.True(Item(wizard, "App").Checked);
                    Assert.False(Item(wizard, "Hidden").Visible);

                    // Selecting a row shows that project's description in the step's description
                    // text.
                    list.SelectedItem = Item(wizard, "Tools");
                    QCompositeText description = Wizard.Get<QCompositeText>(wizard.ProjectStep, "descriptionText");
                    Assert.Equal("Tools", description.Title);

                    HeaderButton toggle = Wizard.Get<HeaderButton>(wizard.ProjectStep, "togglePrivateProjectsButton");
                    toggle.Activate(QCompositeActivationType.Mouse);
                    Assert.True(Item(wizard, "Hidden").Visible);

                    // Activating a row checks it and clears the check on the others, so only one
                    // project is picked at a time.
                    Item(wizard, "Hidden").Activate(QCompositeActivationType.Mouse);
                    Assert.Equal(new[] { "Hidden" }, list.ListItems.Where(i => i.Checked).Cast<ProjectItem>().Select(i => i.Project.Name));
                    Assert.Equal("Hidden", wizard.ProjectStep.Selection.Name);
                    wizard.Next();
                }

                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    // The second wizard, over the same settings store, restores Hidden as the pick
                    // and shows its row on opening.
                    Assert.Equal("Hidden", wizard.ProjectStep.Selection.Name);
                    Assert.True(Item(wizard, "Hidden").Visible);

                    // A list disposed while its form stays open gets none of the form's wheel turns.
                    HeadedList list = List(wizard.ProjectStep, "listBox");
                    Wizard.Call(list, "OnMouseEnter", System.EventArgs.Empty);
                    list.Dispose();
                    // A delta of -120 is one wheel notch turned toward the user.
                    Wizard.Call(wizard.Form, "OnMouseWheel", new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 0, 0, -120));
                }
            }
        }

        [Fact]
        public void NoBuildFilesShowsTheNoProjectsPane()
        {
            using (TempFolder folder = new TempFolder())
            using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
            {
                // With no build file, this pane is shown instead of the project step.
                Assert.IsType<NoProjectsPane>(wizard.Shown);
            }
        }

        [Fact]
        public void SettingsStepChecksTargetsAndEditsProperties()
        {
            using (TempFolder folder = Folder())
            {
                MemoryFileSystem settings = new MemoryFileSystem();
                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    wizard.Next();
                    SettingsStep step = wizard.SettingsStep;
                    HeadedList targets = List(step, "targetListBox");
                    TargetItem init = targets.ListItems.Cast<TargetItem>().Single(t => t.Target.Name == "init");
                    // Only the default target starts selected, and the private init row starts
                    // hidden.
                    Assert.Equal(new[] { "build" }, Names(step));
                    Assert.False(init.Visible);

                    Wizard.Get<HeaderButton>(step, "clearTargetSelectionButton").Activate(QCompositeActivationType.Mouse);
                    Assert.Empty(Names(step));
                    // After clearing, activating test selects it alone, and reset brings back the
                    // default target.
                    targets.ListItems.Cast<TargetItem>().Single(t => t.Target.Name == "test").Activate(QCompositeActivationType.Mouse);
                    Assert.Equal(new[] { "test" }, Names(step));
                    Wizard.Get<HeaderButton>(step, "resetTargetSelectionButton").Activate(QCompositeActivationType.Mouse);
                    Assert.Equal(new[] { "build" }, Names(step));
                    Wizard.Get<HeaderButton>(step, "togglePrivateTargetsButton").Activate(QCompositeActivationType.Mouse);
                    Assert.True(init.Visible);
                    // Activating init adds it to the restored selection, which gives build and
                    // init.
                    init.Activate(QCompositeActivationType.Mouse);

                    Edit(wizard, "cfg", "Release", System.Windows.Forms.Keys.Return);
                    Edit(wizard, "label", "nightly", System.Windows.Forms.Keys.Return);
                    // Escape drops the typed text, so label keeps the value committed with Return.
                    Edit(wizard, "label", "discarded", System.Windows.Forms.Keys.Escape);
                    PropertyValueDictionary values = ((IPropertySpecificationProvider)step).GetSpecification();
                    Assert.Equal("Release", values["cfg"]);
                    Assert.Equal("nightly", values["label"]);
                    // Going back ends this session on the settings step, and the next wizard reads
                    // back the picked targets, the shown init row and the committed label.
                    wizard.Back();
                }

                using (Wizard wizard = new Wizard(folder.Path, settings))
                {
                    wizard.Next();
                    // The order is not fixed, so the names are sorted before comparing.
                    Assert.Equal(new[] { "build", "init" }, Names(wizard.SettingsStep).OrderBy(n => n));
                    Assert.True(List(wizard.SettingsStep, "targetListBox").ListItems.Cast<TargetItem>().Single(t => t.Target.Name == "init").Visible);
                    Assert.Equal("nightly", ((IPropertySpecificationProvider)wizard.SettingsStep).GetSpecification()["label"]);
                }
            }
        }

        private static string[] Names(SettingsStep step)
        {
            return ((ISelectedTargetsProvider)step).GetSelection().Select(t => t.Name).ToArray();
        }

        /// <summary>Activates the property's row, enters the value in its editor and ends with the key.</summary>
        private static void Edit(Wizard wizard, string property, string value, System.Windows.Forms.Keys key)
        {
            PropertyItem item = List(wizard.SettingsStep, "propertyListBox").ListItems.Cast<PropertyItem>().Single(p => p.Property.Name == property);
            // The pump lets the activation open the row's editor before its private input box is
            // looked up.
            item.Activate(QCompositeActivationType.Mouse);
            Wizard.Pump();
            object editor = Wizard.Get<object>(item, "editor");
            QInputBox input = Wizard.Get<QInputBox>(editor, "inputBox");
            Assert.True(input.Visible);
            input.Text = value;
            // The key goes straight to the input box's key handler, and after pumping the editor
            // must have closed, whether the key commits or cancels.
            Wizard.Call(input, "OnKeyDown", new System.Windows.Forms.KeyEventArgs(key));
            Wizard.Pump();
            Assert.False(input.Visible);
        }

        [Fact]
        public void ABrokenBuildFileShowsTheInvalidProjectPane()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The header parses with a name and a description, so the project is listed, and
                // the unclosed target fails only when the next step reads targets.
                folder.Write("broken.build", "<?xml version='1.0'?>\n<project name='Broken'><description>d</description><target name='x'>");
                using (Wizard wizard = new Wizard(folder.Path, new MemoryFileSystem()))
                {
                    wizard.Next();
                    InvalidProjectPane pane = Assert.IsType<InvalidProjectPane>(wizard.Shown);
                    // The pane's description names the file and says it is not well-formed XML.
                    Assert.Contains("broken.build' is not a well-formed xml", pane.Description);
                }
            }
        }
    }
}
