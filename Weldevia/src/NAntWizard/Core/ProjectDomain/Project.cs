using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	/// <summary>
	/// The constructor reads only the root element and an optional leading description. The full
	/// document, targets and properties load lazily on first request.
	/// </summary>
	public class Project {
		private FileLink fileLink;
		private string name;
		private string description;
		private string defaultTargetName;
		private string baseDirectory;
		private ProjectDocumentProvider documentProvider;
		private TargetSearcher targetSearcher;
		private PropertySearcher propertySearcher;

		public Project(FileLink fileLink) {
			Contract.CheckNotNull(fileLink);
			this.fileLink = fileLink;

			try {
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreProcessingInstructions = true;
				settings.IgnoreWhitespace = true;
				using (Stream stream = fileLink.OpenRead()) {
					using (XmlReader reader = XmlReader.Create(stream, settings)) {
						reader.Read(); // Initialize
						// MoveToContent skips an XML declaration, if there is one, to reach the
						// root. A root with any other name fails the check.
						bool rootIsProject = reader.MoveToContent() == XmlNodeType.Element && reader.Name == "project";
						if (!rootIsProject) {
							throw new InvalidProjectFileException(
								"Root xml-element must be a <project>");
						}

						name = reader.GetAttribute("name");
						if (name == null) {
							throw new InvalidProjectFileException(
								"Root xml-element must contain 'name' attribute");
						}

						defaultTargetName = reader.GetAttribute("default");
						baseDirectory = reader.GetAttribute("basedir");

						// NOTE: This operation is here just to speed up construction.
						reader.Read(); // move to first child
						// The description is read only when it is the first child element, so a
						// description placed later leaves the project private.
						if (reader.NodeType == XmlNodeType.Element && reader.Name == "description") {
							description = Squeeze(reader.ReadString());
						}
					}
				}
			}
			catch (XmlException e) {
				throw new InvalidProjectFileException(
					"Project file is not a well-formed xml", e);
			}
			catch (FileNotFoundException e) {
				throw new InvalidProjectFileException(
					"Project file was not found", e);
			}
		}

		public string FilePath {
			get { return fileLink.FilePath; }
		}

		public string FullFilePath {
			get { return fileLink.FullPath; }
		}

		public string Name {
			get { return name; }
		}

		public string Description {
			get { return description; }
		}

		public Target DefaultTarget {
			get {
				Target[] targets = GetTargets();
				Predicate<Target> match = delegate(Target t) {
					return t.Name == defaultTargetName;
				};
				// Returns null when the default attribute is absent or names no existing target.
				return Array.Find(targets, match);
			}
		}

		// NOTE: Basedir here is a base directory for use this file as a build file of NAnt.
		//       This value itself was only used to calculate search paths for build files.
		//       I don't know how basedir affects other things, thus returning it might be useless.
		//       At this moment, we return this value just to be able to calculate build file's
		//       directory when the code needs it.
		public string BaseDirectory {
			get { return baseDirectory; }
		}

		/// <summary>
		/// Projects and targets without a description count as private.
		/// </summary>
		public bool IsPrivate {
			get { return description == null; }
		}

		public Target[] GetTargets() {
			if (targetSearcher == null) {
				targetSearcher = new TargetSearcher(GetDocument());
			}
			return targetSearcher.GetTargets();
		}

		public Property[] GetProperties() {
			if (propertySearcher == null) {
				propertySearcher = new PropertySearcher(GetDocument());
			}
			return propertySearcher.GetProperties();
		}

		private XmlDocument GetDocument() {
			if (documentProvider == null) {
				documentProvider = new ProjectDocumentProvider(fileLink);
			}
			return documentProvider.GetDocument();
		}

		private static string Squeeze(string s) {
			// Collapses runs of whitespace, so "a\n   b " becomes "a b".
			return Regex.Replace(s, "\\s+", " ").Trim();
		}
	}
}
