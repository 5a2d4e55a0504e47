/*
 * Restricts a value to exactly "false" or "true", case-sensitive.
 */
namespace Weldevia.NAntWizard.Core.ProjectDomain {
	public class PropertyBoolConstraint : PropertyEnumConstraint {
		public PropertyBoolConstraint() : base(new string[] { "false", "true" }) {}
	}
}
