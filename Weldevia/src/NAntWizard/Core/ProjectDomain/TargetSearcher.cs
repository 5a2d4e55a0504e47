/*
 * Builds the Target graph from target elements directly under the project root. Because a Target
 * needs its dependencies when created, mapping a target first maps each named dependency,
 * recursively, and registers every result by name in foundTargets, which also serves as the cache:
 * the first GetTargets call fills it and later calls copy its values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Wintellect.PowerCollections;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	internal class TargetSearcher {
		private XmlDocument projectDocument;
		private Dictionary<string, Target> foundTargets;

		public TargetSearcher(XmlDocument projectDocument) {
			Contract.CheckNotNull(projectDocument);
			this.projectDocument = projectDocument;
		}

		public Target[] GetTargets() {
			Target[] result = GetCache();
			if (result == null) {
				foundTargets = new Dictionary<string, Target>();
				XmlNodeList targetNodes = projectDocument.SelectNodes("/project/target[@name]");
				foreach (XmlNode node in targetNodes) {
					// A target already mapped as a dependency of an earlier one is kept, so every
					// link points at the one instance.
					if (!foundTargets.ContainsKey(node.Attributes["name"].Value)) {
						MapNode(node); // will register found target as a side-effect
					}
				}
				result = GetCache();
			}
			return result;
		}

		/// <summary>
		/// Null until the first scan; afterwards a new array of all found targets, in the
		/// dictionary's value order.
		/// </summary>
		private Target[] GetCache() {
			if (foundTargets == null)
				return null;
			return Algorithms.ToArray(foundTargets.Values);
		}

		private Target MapNode(XmlNode node) {
			string name = node.Attributes["name"].Value;

			XmlAttribute descrAttr = node.Attributes["description"];
			XmlNode descrNode = node.SelectSingleNode("description");
			// A child description element wins over a description attribute; with neither, the
			// description stays null and the Target counts as private.
			string description = null;
			if (descrNode != null) {
				description = descrNode.InnerText;
			}
			else if (descrAttr != null) {
				description = descrAttr.Value;
			}

			// Dependencies come from the depends attribute and then from the on attribute of each
			// depends child, in that order.
			List<Target> dependencies = new List<Target>();
			XmlAttribute dependsAttr = node.Attributes["depends"];
			if (dependsAttr != null) {
				dependencies.AddRange(MapNames(dependsAttr.Value));
			}
			XmlNodeList dependsNodes = node.SelectNodes("depends");
			foreach (XmlNode dependsNode in dependsNodes) {
				XmlAttribute onAttr = dependsNode.Attributes["on"];
				if (onAttr != null) {
					dependencies.AddRange(MapNames(onAttr.Value));
				}
			}

			Target target = new Target(name, description, dependencies.ToArray());
			foundTargets[name] = target;
			return target;
		}

		private Target[] MapNames(string commaSeparatedNames) {
			List<Target> mappedTargets = new List<Target>();
			// For "init, compile,," empty entries are dropped and the rest trimmed, giving init
			// and compile; a name with no matching target element is skipped.
			string[] names = commaSeparatedNames.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string untrimmedName in names) {
				string name = untrimmedName.Trim();
				if (foundTargets.ContainsKey(name))
				{
					mappedTargets.Add(foundTargets[name]);
				}
				else {
					string xpath = string.Format(CultureInfo.InvariantCulture, "/project/target[@name='{0}']", name);
					XmlNode node = projectDocument.SelectSingleNode(xpath);
					if (node != null) {
						mappedTargets.Add(MapNode(node));
					}
				}
			}
			return mappedTargets.ToArray();
		}
	}
}
