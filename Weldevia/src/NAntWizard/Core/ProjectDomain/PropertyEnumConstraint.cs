using System;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	/// <summary>
	/// IsValid uses an exact, case-sensitive match against the listed values.
	/// </summary>
	public class PropertyEnumConstraint : PropertyValueConstraint {
		private string[] validValues;

		public PropertyEnumConstraint(string[] validValues) {
			// The value list comes from items/item elements and must satisfy CheckNoNullElements.
			Contract.CheckNoNullElements(validValues);

			this.validValues = validValues;
		}

		public string[] GetValidValues() {
			return validValues;
		}

		public override bool IsValid(string value) {
			return Array.IndexOf(validValues, value) != -1;
		}
	}
}
