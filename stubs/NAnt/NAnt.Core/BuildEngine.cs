// Stand-in for NAnt's build engine (no registry serves NAnt). It reads a build file with its
// <include buildfile> elements, runs the asked targets after their dependencies, prints each
// target's header as "name:", and knows the tasks named by [TaskName] in the assemblies beside it
// plus the built-ins echo, property, fail and sleep.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using NAnt.Core.Attributes;

namespace NAnt.Core {
	public class BuildEngine {
		private readonly TextWriter output;
		private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
		private readonly HashSet<string> readOnlyProperties = new HashSet<string>();
		private readonly Dictionary<string, XmlElement> targets = new Dictionary<string, XmlElement>();
		private readonly HashSet<string> executedTargets = new HashSet<string>();
		private readonly Dictionary<string, Type> taskTypes = new Dictionary<string, Type>();
		private bool verbose;

		private BuildEngine(TextWriter output) {
			this.output = output;
		}

		/// <summary>Runs a build from NAnt's command line; returns the exit code.</summary>
		public static int Run(string[] args, TextWriter output) {
			BuildEngine engine = new BuildEngine(output);
			try {
				engine.Build(args);
				output.WriteLine();
				output.WriteLine("BUILD SUCCEEDED");
				return 0;
			} catch (BuildException e) {
				output.WriteLine();
				output.WriteLine("BUILD FAILED");
				output.WriteLine();
				output.WriteLine(e.Message);
				return 1;
			}
		}

		internal void Log(Level level, string message) {
			if (level >= Level.Info || (verbose && level >= Level.Verbose))
				output.WriteLine("     " + message);
		}

		private void Build(string[] args) {
			string buildFile = null;
			List<string> targetNames = new List<string>();
			foreach (string arg in args) {
				if (arg.StartsWith("-f:") || arg.StartsWith("-buildfile:")) {
					buildFile = arg.Substring(arg.IndexOf(':') + 1);
				} else if (arg.StartsWith("-D:")) {
					int equals = arg.IndexOf('=');
					if (equals < 0)
						throw new BuildException("Invalid property definition: " + arg);
					string name = arg.Substring(3, equals - 3);
					properties[name] = arg.Substring(equals + 1);
					readOnlyProperties.Add(name);
				} else if (arg == "-v" || arg == "-verbose") {
					verbose = true;
				} else if (!arg.StartsWith("-")) {
					targetNames.Add(arg);
				}
			}
			// NAnt, given no -f, looks for a single *.build file in the current directory; this
			// stub fails instead.
			if (buildFile == null)
				throw new BuildException("No build file was given (-f:<file>).");
			if (Path.DirectorySeparatorChar == '/')
				buildFile = buildFile.Replace('\\', '/');
			output.WriteLine("Buildfile: " + buildFile);

			LoadTaskTypes();
			XmlElement project = Load(buildFile);
			if (targetNames.Count == 0) {
				string defaultTarget = project.GetAttribute("default");
				if (defaultTarget.Length == 0)
					throw new BuildException("No target was given and the project has no default target.");
				targetNames.Add(defaultTarget);
			}
			output.WriteLine("Target(s) specified: " + string.Join(" ", targetNames.ToArray()));
			output.WriteLine();

			foreach (XmlNode node in project.ChildNodes) {
				XmlElement element = node as XmlElement;
				if (element != null && element.Name != "target" && element.Name != "description")
					ExecuteTask(element);
			}
			foreach (string name in targetNames)
				ExecuteTarget(name);
		}

		private XmlElement Load(string buildFile) {
			XmlDocument document = new XmlDocument();
			try {
				document.Load(buildFile);
			} catch (Exception e) {
				if (e is XmlException || e is IOException || e is UnauthorizedAccessException)
					throw new BuildException("Could not load build file '" + buildFile + "': " + e.Message);
				throw;
			}
			XmlElement project = document.DocumentElement;
			if (project.Name != "project")
				throw new BuildException("Root element of '" + buildFile + "' must be <project>.");

			string directory = Path.GetDirectoryName(Path.GetFullPath(buildFile));
			foreach (XmlNode node in new List<XmlNode>(Enumerate(project.ChildNodes))) {
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				if (element.Name == "include") {
					string included = Path.Combine(directory, element.GetAttribute("buildfile").Replace('\\', Path.DirectorySeparatorChar));
					XmlElement includedProject = Load(included);
					foreach (XmlNode child in new List<XmlNode>(Enumerate(includedProject.ChildNodes)))
						project.InsertBefore(document.ImportNode(child, true), element);
					project.RemoveChild(element);
				} else if (element.Name == "target") {
					targets[element.GetAttribute("name")] = element;
				}
			}
			return project;
		}

		private static IEnumerable<XmlNode> Enumerate(XmlNodeList nodes) {
			foreach (XmlNode node in nodes)
				yield return node;
		}

		private void ExecuteTarget(string name) {
			if (executedTargets.Contains(name))
				return;
			XmlElement target;
			if (!targets.TryGetValue(name, out target))
				throw new BuildException("Target '" + name + "' does not exist in this project.");
			// NAnt skips a target whose if or unless attribute says so; this stub ignores both and
			// runs every reached target.
			executedTargets.Add(name);

			List<string> dependencies = new List<string>(target.GetAttribute("depends").Split(','));
			foreach (XmlNode node in target.SelectNodes("depends/@on"))
				dependencies.AddRange(node.Value.Split(','));
			foreach (string dependency in dependencies) {
				if (dependency.Trim().Length > 0)
					ExecuteTarget(dependency.Trim());
			}

			output.WriteLine(name + ":");
			output.WriteLine();
			foreach (XmlNode node in target.ChildNodes) {
				XmlElement element = node as XmlElement;
				if (element != null && element.Name != "depends" && element.Name != "description")
					ExecuteTask(element);
			}
			output.WriteLine();
		}

		private void LoadTaskTypes() {
			foreach (Type type in typeof(BuildEngine).Assembly.GetTypes())
				RegisterTaskType(type);
			string directory = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string file in Directory.GetFiles(directory, "*.dll")) {
				Assembly assembly;
				try {
					assembly = Assembly.LoadFrom(file);
				} catch (BadImageFormatException) {
					continue;
				}
				if (assembly == typeof(BuildEngine).Assembly)
					continue;
				Type[] types;
				try {
					types = assembly.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types;
				}
				foreach (Type type in types) {
					if (type != null)
						RegisterTaskType(type);
				}
			}
		}

		private void RegisterTaskType(Type type) {
			TaskNameAttribute name = (TaskNameAttribute)Attribute.GetCustomAttribute(type, typeof(TaskNameAttribute));
			if (name != null && typeof(Task).IsAssignableFrom(type) && !type.IsAbstract)
				taskTypes[name.Name] = type;
		}

		private void ExecuteTask(XmlElement element) {
			Type type;
			if (!taskTypes.TryGetValue(element.Name, out type))
				throw new BuildException("Invalid element <" + element.Name + ">. Unknown task or datatype.");
			Task task = (Task)Activator.CreateInstance(type);
			task.Name = element.Name;
			task.XmlNode = element;
			task.Engine = this;

			// Only properties marked TaskAttribute are filled, so NAnt's common task attributes
			// such as failonerror, if and unless have no effect here.
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				TaskAttributeAttribute attribute = (TaskAttributeAttribute)Attribute.GetCustomAttribute(property, typeof(TaskAttributeAttribute));
				if (attribute == null)
					continue;
				XmlAttribute xmlAttribute = element.Attributes[attribute.Name];
				if (xmlAttribute == null) {
					if (attribute.Required)
						throw new BuildException("'" + attribute.Name + "' is a required attribute of <" + element.Name + ">.");
					continue;
				}
				string value = Expand(xmlAttribute.Value);
				StringValidatorAttribute validator = (StringValidatorAttribute)Attribute.GetCustomAttribute(property, typeof(StringValidatorAttribute));
				if (validator != null && !validator.AllowEmpty && value.Length == 0)
					throw new BuildException("'" + attribute.Name + "' of <" + element.Name + "> must not be empty.");
				property.SetValue(task, value, null);
			}
			if (!task.HasCustomXmlProcessing && element.SelectSingleNode("*") != null)
				throw new BuildException("<" + element.Name + "> does not take child elements.");

			try {
				task.Execute();
			} catch (BuildException) {
				throw;
			} catch (Exception e) {
				throw new BuildException("<" + element.Name + "> failed: " + e.Message);
			}
		}

		private string Expand(string value) {
			// NAnt evaluates the text between ${ and } as an expression with functions and
			// operators; this stub reads it only as a property name, so anything else fails as an
			// unset property.
			return Regex.Replace(value, @"\$\{([^}]+)\}", delegate(Match match) {
				string name = match.Groups[1].Value.Trim();
				string propertyValue;
				if (!properties.TryGetValue(name, out propertyValue))
					throw new BuildException("Property '" + name + "' has not been set.");
				return propertyValue;
			});
		}

		internal void SetProperty(string name, string value) {
			if (!readOnlyProperties.Contains(name))
				properties[name] = value;
		}
	}

	[Attributes.TaskName("echo")]
	internal class EchoTask : Task {
		/// <summary>
		/// NAnt's echo also takes inline text and level, file and append attributes; this stub logs
		/// only this attribute, at Info.
		/// </summary>
		[TaskAttribute("message")]
		public string Message { get; set; }

		protected override void ExecuteTask() {
			Log(Level.Info, Message ?? string.Empty);
		}
	}

	[TaskName("property")]
	internal class PropertyTask : Task {
		[TaskAttribute("name", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public string PropertyName { get; set; }

		/// <summary>
		/// NAnt's property task also has overwrite, readonly and dynamic attributes, which this
		/// stub lacks.
		/// </summary>
		[TaskAttribute("value", Required = true)]
		public string Value { get; set; }

		protected override void ExecuteTask() {
			Engine.SetProperty(PropertyName, Value);
		}
	}

	[TaskName("fail")]
	internal class FailTask : Task {
		[TaskAttribute("message")]
		public string Message { get; set; }

		protected override void ExecuteTask() {
			throw new BuildException(Message ?? "No message.");
		}
	}

	[TaskName("sleep")]
	internal class SleepTask : Task {
		/// <summary>
		/// NAnt's sleep also accepts hours, minutes and seconds and does not require milliseconds;
		/// here it is required and the only unit.
		/// </summary>
		[TaskAttribute("milliseconds", Required = true)]
		public string Milliseconds { get; set; }

		protected override void ExecuteTask() {
			System.Threading.Thread.Sleep(int.Parse(Milliseconds, System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
