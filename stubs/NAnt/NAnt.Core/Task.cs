// Stand-in for NAnt.Core (no registry serves NAnt): the task API that the project's tasks use.
using System;
using System.IO;
using System.Xml;

namespace NAnt.Core {
	public enum Level {
		Debug = 1000,
		Verbose = 2000,
		Info = 3000,
		Warning = 4000,
		Error = 5000
	}

	/// <summary>Base of every task; the engine sets its attributes and then calls Execute.</summary>
	public abstract class Task {
		internal string Name;
		internal XmlNode XmlNode;
		internal BuildEngine Engine;

		protected abstract void ExecuteTask();

		protected virtual bool CustomXmlProcessing {
			get { return false; }
		}

		internal bool HasCustomXmlProcessing {
			get { return CustomXmlProcessing; }
		}

		internal void Execute() {
			ExecuteTask();
		}

		public void Log(Level messageLevel, string message) {
			Engine.Log(messageLevel, "[" + Name + "] " + message);
		}
	}

	/// <summary>Thrown by a task or the engine to fail the build.</summary>
	[Serializable]
	public class BuildException : Exception {
		public BuildException(string message) : base(message) { }
	}
}

namespace NAnt.Core.Attributes {
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class TaskNameAttribute : Attribute {
		public TaskNameAttribute(string name) { Name = name; }
		public string Name { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class TaskAttributeAttribute : Attribute {
		public TaskAttributeAttribute(string name) { Name = name; }
		public string Name { get; private set; }
		public bool Required { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class StringValidatorAttribute : Attribute {
		public StringValidatorAttribute() { AllowEmpty = true; }
		public bool AllowEmpty { get; set; }
	}
}
