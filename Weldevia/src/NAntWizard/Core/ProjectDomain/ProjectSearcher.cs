using System;
using System.Collections.Generic;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	public class ProjectSearcher {
		private FileSystem fileSystem;

		public ProjectSearcher(FileSystem fileSystem) {
			Contract.CheckNotNull(fileSystem);
			this.fileSystem = fileSystem;
		}

		/// <summary>
		/// A file found by more than one pattern is added once per pattern, so the result can hold
		/// duplicate projects.
		/// </summary>
		public Project[] GetProjects() {
			List<string> filePaths = new List<string>();

			// First method: search files with ".build" and ".build.xml" exact extension
			filePaths.AddRange(fileSystem.GetFiles(".", "*.build.xml"));
			filePaths.AddRange(fileSystem.GetFiles(".", "*.build"));

			// Second method: search the same extensions in build directories
			filePaths.AddRange(fileSystem.GetFiles(".", @"*Build*\*.build.xml"));
			filePaths.AddRange(fileSystem.GetFiles(".", @"*Build*\*.build"));

			// Create projects from files
			List<Project> projects = new List<Project>(filePaths.Count);
			foreach (string path in filePaths) {
				try {
					FileLink projectFile = new FileLink(fileSystem, path);
					// Files that fail root validation are skipped silently.
					projects.Add(new Project(projectFile));
				}
				catch (InvalidProjectFileException) {
					// Incorrect project, ignore it
				}
			}

			return projects.ToArray();
		}
	}
}
