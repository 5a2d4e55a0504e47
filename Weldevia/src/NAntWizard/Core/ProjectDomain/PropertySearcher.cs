/*
 * Turns tweak-property elements with a name attribute, at any depth under the project root, into
 * Property objects. The document is scanned once and the list kept for later calls.
 */
using System.Collections.Generic;
using System.Xml;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	internal class PropertySearcher {
		private XmlDocument projectDocument;
		private List<Property> cache;

		public PropertySearcher(XmlDocument projectDocument) {
			Contract.CheckNotNull(projectDocument);
			this.projectDocument = projectDocument;
		}

		public Property[] GetProperties() {
			if (cache == null) {
				cache = new List<Property>();
				XmlNodeList properties = projectDocument.SelectNodes("/project//tweak-property[@name]");
				foreach (XmlNode node in properties) {
					cache.Add(MapNode(node));
				}
			}
			// A fresh array each call, so callers cannot alter the cached list.
			return cache.ToArray();
		}

		private static Property MapNode(XmlNode node) {
			string name = node.Attributes["name"].Value;
			string description = null;
			XmlAttribute descrAttribute = node.Attributes["description"];
			if (descrAttribute != null) {
				description = descrAttribute.Value;
			}

			return new Property(name, description, MapValueConstraint(node));
		}

		/// <summary>
		/// A constraint attribute of exactly bool or enum selects a constraint; a missing or other
		/// value gives null. Enum values are the value attributes of items/item children, in
		/// document order, and may be empty.
		/// </summary>
		private static PropertyValueConstraint MapValueConstraint(XmlNode node) {
			XmlAttribute constrAttribute = node.Attributes["constraint"];
			if (constrAttribute == null) {
				return null;
			}

			if (constrAttribute.Value == "bool") {
				return new PropertyBoolConstraint();
			}
			if (constrAttribute.Value == "enum") {
				List<string> validValues = new List<string>();
				foreach (XmlAttribute attribute in node.SelectNodes("items/item/@value")) {
					validValues.Add(attribute.Value);
				}
				return new PropertyEnumConstraint(validValues.ToArray());
			}

			return null;
		}
	}
}
