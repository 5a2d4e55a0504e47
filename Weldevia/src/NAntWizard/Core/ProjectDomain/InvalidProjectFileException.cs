/*
 * Signals a build file that cannot be read as a project; ProjectSearcher skips files that raise
 * it.
 */
using System;
using System.Globalization;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	[Serializable]
	public class InvalidProjectFileException : Exception {
		public InvalidProjectFileException() : this("Project file is invalid") { }
		public InvalidProjectFileException(string invariantMessage) : base(invariantMessage) { }
		public InvalidProjectFileException(string invariantMessage, Exception inner) : base(invariantMessage, inner) { }

		public InvalidProjectFileException(Project project) : this(project, "") { }
		public InvalidProjectFileException(Project project, string invariantMessage)
			: this(project, invariantMessage, null) { }
		public InvalidProjectFileException(Project project, string invariantMessage, Exception inner)
			: this(ComposeMessage(project, invariantMessage), inner) { }

		/// <summary>
		/// Formats with the invariant culture; a project whose FilePath is a.build and message "x"
		/// gives "Project file (a.build) is invalid. x", and a null project shows &lt;null&gt; in
		/// place of the path.
		/// </summary>
		private static string ComposeMessage(Project project, string invariantMessage) {
			return string.Format(CultureInfo.InvariantCulture,
				"Project file ({0}) is invalid. {1}",
				project != null ? project.FilePath : "<null>",
				invariantMessage);
		}
	}
}
