using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using Wintellect.PowerCollections;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	/// <summary>
	/// Loads the build file as XML once and inlines its include elements. Later calls return the
	/// same document.
	/// </summary>
	internal class ProjectDocumentProvider {
		private FileLink fileLink;
		private XmlDocument document;
		// Full paths of the files whose expansion includes this one
		private List<string> includingPaths = new List<string>();

		public ProjectDocumentProvider(FileLink fileLink) {
			Contract.CheckNotNull(fileLink);
			this.fileLink = fileLink;
		}

		public XmlDocument GetDocument() {
			if (document == null) {
				Stream stream = null;
				try {
					stream = fileLink.OpenRead();
				}
				catch (FileNotFoundException e) {
					string message = string.Format(
						CultureInfo.InvariantCulture,
						"Project file '{0}' was not found",
						fileLink.FilePath);
					throw new InvalidProjectFileException(message, e);
				}

				using (stream) {
					using (XmlTextReader reader = new XmlTextReader(stream)) {
						// Namespaces are off so that XPath such as /project/target matches without
						// namespace prefixes. XmlResolver is null so no external entities or DTDs
						// are fetched.
						reader.Namespaces = false;
						reader.XmlResolver = null;
						document = new XmlDocument();
						try {
							document.Load(reader);
						}
						catch (XmlException e) {
							document = null; // Set this to make this method throw all the time
							string message = string.Format(
								CultureInfo.InvariantCulture,
								"Project file '{0}' is not a well-formed xml. {1}",
								fileLink.FilePath,
								e.Message);
							throw new InvalidProjectFileException(message, e);
						}
					}
				}

				// Expand build file inclusions. A failed expansion drops the document, so the next
				// call throws too.
				try {
					ExpandInclusions();
				}
				catch {
					document = null;
					throw;
				}
			}
			return document;
		}

		/// <summary>
		/// Include paths are resolved against the file's directory combined with its basedir
		/// attribute, if one is present.
		/// </summary>
		private void ExpandInclusions() {
			// Calculate build file directory
			string baseDir = fileLink.ParentDirectory;
			XmlAttribute baseDirAttr = (XmlAttribute) document.SelectSingleNode("/project/@basedir");
			if (baseDirAttr != null) {
				baseDir = fileLink.FileSystem.CombinePaths(baseDir, baseDirAttr.Value);
			}

			// Find inclusions
			// Copied first, since each include is removed from the document below.
			XmlNode[] includes = Algorithms.ToArray(Algorithms.TypedAs<XmlNode>(document.SelectNodes("/project/include[@buildfile]")));
			foreach (XmlNode include in includes) {
				// NOTE: Currently the code just inserts the content of the included file
				//       into current xml document instead of evaluating includes while
				//       searching targets and properties. This updates the target model
				//       really fast, but has one drawback. It can cause obscure behavior
				//       in the following case:
				//           1) Open project's file and include placeholders
				//           2) Modify the files that are included via <include> tags
				//           3) Back to project's file, refresh it
				//           4) Target/Property model does not change in situations where
				//              inclusion expand is dynamic and each time the model is re-calculated
				//              Fortunately, expanding occurs once when loading each project (see XmlNodeList above)
				//              and NAnt Wizard has no function to reload projects

				// Get included file path
				string filePath = fileLink.FileSystem.CombinePaths(
					baseDir,
					include.Attributes["buildfile"].Value);

				// Load and get its document
				FileLink includedFile = new FileLink(fileLink.FileSystem, filePath);
				// Each included file is expanded recursively through its own provider. A file that
				// is already being expanded ends a cycle of includes.
				ProjectDocumentProvider subprovider = new ProjectDocumentProvider(includedFile);
				subprovider.includingPaths.AddRange(includingPaths);
				subprovider.includingPaths.Add(fileLink.FileSystem.NormalizePath(fileLink.FullPath));
				string includedPath = fileLink.FileSystem.NormalizePath(includedFile.FullPath);
				if (subprovider.includingPaths.Exists(p => string.Equals(p, includedPath, System.StringComparison.OrdinalIgnoreCase))) {
					string message = string.Format(
						CultureInfo.InvariantCulture,
						"Project file '{0}' is included in itself",
						includedFile.FilePath);
					throw new InvalidProjectFileException(message);
				}
				XmlDocument includedDocument = subprovider.GetDocument();

				// Insert file content into current document
				XmlNode insertParent = include.ParentNode;
				XmlNode insertAfter = include;
				// Each inserted node becomes the next anchor, which keeps the included children in
				// their original order after the include element.
				foreach (XmlNode insertNode in includedDocument.SelectNodes("/project/*")) {
					XmlNode newNode = document.ImportNode(insertNode, true);
					insertParent.InsertAfter(newNode, insertAfter);
					insertAfter = newNode;
				}

				// Remove NAnt inclusion
				include.ParentNode.RemoveChild(include);
			}
		}
	}
}
