/*
 * Holds one tweakable build property: a name, an optional description and an optional value
 * constraint, null when none is declared.
 */
namespace Weldevia.NAntWizard.Core.ProjectDomain {
	public class Property {
		private string name;
		private string description;
		private PropertyValueConstraint valueConstraint;

		public Property(string name, string description, PropertyValueConstraint valueConstraint) {
			Contract.CheckNotNullNorEmpty(name);

			this.name = name;
			this.description = description;
			this.valueConstraint = valueConstraint;
		}

		public string Name {
			get { return name; }
		}

		public string Description {
			get { return description; }
		}

		public PropertyValueConstraint ValueConstraint {
			get { return valueConstraint; }
		}
	}
}
