/*
 * Checks how a build file is read into a project model: its header, targets with their dependency
 * links, and tweak properties with value constraints, merged across included files. It also checks
 * how broken files are reported and how the project searcher picks build files on disk.
 */
using System.Linq;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Xunit;

namespace Weldevia.Tests
{
    public class ProjectDomainTests
    {
        /// <summary>
        /// The description spans lines with runs of spaces, the include path is relative to this
        /// file's folder, and compile has no description.
        /// </summary>
        private const string Main = @"<?xml version='1.0'?>
<project name='App' default='build' basedir='.'>
  <description>Builds   the
     app</description>
  <include buildfile='sub\common.build.xml'/>
  <tweak-property name='cfg' description='Configuration' constraint='enum'>
    <items><item value='Debug'/><item value='Release'/></items>
  </tweak-property>
  <tweak-property name='sign' constraint='bool'/>
  <target name='build' depends='compile, init' description='Builds all'/>
  <target name='compile' depends='init'/>
</project>";

        private const string Common = @"<project name='Common'>
  <target name='init'><description>Prepares</description></target>
  <tweak-property name='version'/>
</project>";

        private static Project Load(MemoryFileSystem fs)
        {
            return new Project(new FileLink(fs, @"\p\app.build"));
        }

        private static MemoryFileSystem Files()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            fs.CreateFile(@"\p\app.build", Main);
            fs.CreateFile(@"\p\sub\common.build.xml", Common);
            return fs;
        }

        [Fact]
        public void ReadsHeaderTargetsAndPropertiesWithIncludes()
        {
            Project project = Load(Files());

            Assert.Equal("App", project.Name);
            // The line break and runs of spaces collapse to single spaces.
            Assert.Equal("Builds the app", project.Description);
            Assert.False(project.IsPrivate);
            Assert.Equal("build", project.DefaultTarget.Name);

            Target[] targets = project.GetTargets();
            Assert.Equal(new[] { "build", "compile", "init" }, targets.Select(t => t.Name).OrderBy(n => n));
            Target init = targets.Single(t => t.Name == "init");
            Target compile = targets.Single(t => t.Name == "compile");
            // The depends list is split on commas and trimmed in written order, so compile comes
            // first, and init is found in the included file.
            Assert.Same(compile, project.DefaultTarget.Dependencies[0]);
            Assert.Equal(new[] { "build", "compile" }, init.Dependents.Select(t => t.Name).OrderBy(n => n));
            Assert.Equal("Prepares", init.Description);
            // A target without a description is private, and init takes its description from a
            // child element instead of an attribute.
            Assert.True(targets.Single(t => t.Name == "compile").IsPrivate);
            Assert.Equal(new[] { "compile", "init" },
                project.DefaultTarget.GetDependenciesRecursively().Select(t => t.Name).OrderBy(n => n));

            Property[] properties = project.GetProperties();
            // Properties from the included file come before the project's own, which keep document
            // order.
            Assert.Equal(new[] { "version", "cfg", "sign" }, properties.Select(p => p.Name));
            PropertyEnumConstraint cfg = Assert.IsType<PropertyEnumConstraint>(properties[1].ValueConstraint);
            Assert.Equal(new[] { "Debug", "Release" }, cfg.GetValidValues());
            // Enum values are matched with case.
            Assert.False(cfg.IsValid("debug"));
            Assert.IsType<PropertyBoolConstraint>(properties[2].ValueConstraint);
            // A property without a constraint has a null constraint.
            Assert.Null(properties[0].ValueConstraint);
        }

        [Fact]
        public void BrokenFilesAreReported()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            fs.CreateFile(@"\p\a.build", "<project name='A'><target name='x'>");
            fs.CreateFile(@"\p\b.build", "<build name='B'/>");
            fs.CreateFile(@"\p\c.build", "<project/>");
            fs.CreateFile(@"\p\d.build", "<project name='D'><include buildfile='none.build'/></project>");

            // An unclosed element does not stop the constructor, and the error shows once targets
            // are read; a wrong root element or a project without a name fails at once.
            Assert.Throws<InvalidProjectFileException>(() => new Project(new FileLink(fs, @"\p\a.build")).GetTargets());
            Assert.Throws<InvalidProjectFileException>(() => new Project(new FileLink(fs, @"\p\b.build")));
            Assert.Throws<InvalidProjectFileException>(() => new Project(new FileLink(fs, @"\p\c.build")));
            // The files e and f include each other, and that is reported as an error too.
            fs.CreateFile(@"\p\e.build", "<project name='E'><include buildfile='f.build'/></project>");
            fs.CreateFile(@"\p\f.build", "<project name='F'><include buildfile='..\\p\\e.build'/></project>");

            Project d = new Project(new FileLink(fs, @"\p\d.build"));
            // A missing include names the file in its message, and reading properties fails the
            // same way.
            InvalidProjectFileException missing = Assert.Throws<InvalidProjectFileException>(() => d.GetTargets());
            Assert.Contains("none.build", missing.Message);
            Assert.Throws<InvalidProjectFileException>(() => d.GetProperties());
            Assert.Throws<InvalidProjectFileException>(() => new Project(new FileLink(fs, @"\p\e.build")).GetTargets());
        }

        [Fact]
        public void ProjectSearcherFindsBuildFilesBesideAndInBuildFolders()
        {
            using (TempFolder folder = new TempFolder())
            {
                folder.Write("a.build", "<project name='A'/>");
                folder.Write("b.build.xml", "<project name='B'/>");
                folder.Write("MyBuild/c.build", "<project name='C'/>");
                folder.Write("Other/d.build", "<project name='D'/>");
                // Only .build and .build.xml files beside the start folder and in MyBuild count,
                // so the one in Other is not found, and the file that is not XML is left out
                // without an error.
                folder.Write("bad.build", "not xml");

                Project[] projects = new ProjectSearcher(new NativeFileSystem(folder.Path)).GetProjects();

                Assert.Equal(new[] { "A", "B", "C" }, projects.Select(p => p.Name).OrderBy(n => n));
            }
        }
    }
}
