/*
 * Finds the NAnt executable for a build: tries fixed wildcard patterns relative to the current
 * directory, then a stored fallback path, and caches the first non-null answer. NAntRunner asks
 * GetPath before each run.
 */
using System;

namespace Weldevia.NAntWizard.Core.BuildProcess {
	public class ExecutableSearcher {
		private FileSystem fileSystem;
		private string executablePath;
		private ExecutableSearcherConfiguration configuration;

		public ExecutableSearcher(FileSystem fileSystem, ObjectStorage configurationStorage) {
			Contract.CheckNotNull(fileSystem);
			this.fileSystem = fileSystem;

			configuration = configurationStorage.Pull<ExecutableSearcherConfiguration>();
		}

		/// <summary>
		/// Getter and setter both go through IsPathValid, so an invalid value is stored as null and
		/// a stored file that later disappears reads as null.
		/// </summary>
		public string FallbackPath {
			get { return (IsPathValid(configuration.FallbackPath) ? configuration.FallbackPath : null); }
			set { configuration.FallbackPath = (IsPathValid(value) ? value : null); }
		}

		/// <summary>
		/// A null result is not cached, so later calls search again.
		/// </summary>
		public string GetPath() {
			if (executablePath == null)
				executablePath = Search();

			return executablePath;
		}

		/// <summary>
		/// Needs a non-null path to an existing file whose last path token equals nant.exe,
		/// ignoring case.
		/// </summary>
		public bool IsPathValid(string exePath) {
			return (exePath != null &&
				fileSystem.FileExists(exePath) &&
				fileSystem.GetLastPathToken(exePath).Equals("nant.exe", StringComparison.OrdinalIgnoreCase));
		}

		private string Search() {
			// Paths below are tried in the specified order. First met will be returned
			string[] searchPatterns = {
				"NAnt.exe",
				@"NAnt*\NAnt.exe",
				@"*Build*\NAnt.exe",
				@"*Build*\NAnt*\NAnt.exe",
				@"*Tool*\NAnt.exe",
				@"*Tool*\NAnt*\NAnt.exe"
			};

			foreach (string pattern in searchPatterns) {
				// Once a pattern matches, its first file is returned as a full path and later
				// patterns are not tried.
				string[] files = fileSystem.GetFiles(".", pattern);
				if (files.Length > 0) {
					return fileSystem.GetFullPath(files[0]);
				}
			}

			return FallbackPath;
		}
	}

	[Serializable]
	public class NAntExecutableNotFoundException : Exception {
		public NAntExecutableNotFoundException() { }
		public NAntExecutableNotFoundException(string message) : base(message) { }
		public NAntExecutableNotFoundException(string message, Exception inner) : base(message, inner) { }
	}
}
