/*
 * Base for rules that decide whether a string is an acceptable value.
 */
namespace Weldevia.NAntWizard.Core.ProjectDomain {
	public abstract class PropertyValueConstraint {
		public abstract bool IsValid(string value);
	}
}
