/*
 * Lets build files use the tweak-property element with name, description and constraint
 * attributes, though the task takes no action when it runs.
 */
using NAnt.Core;
using NAnt.Core.Attributes;

namespace Weldevia.NAntWizard.NAntTasks {
	[TaskName("tweak-property")]
	public class TweakPropertyTask : Task {

		[TaskAttribute("name")]
		public string PropertyName {
			set { }
		}

		[TaskAttribute("description")]
		public string Description {
			set { }
		}

		[TaskAttribute("constraint")]
		public string Constraint {
			set { }
		}

		protected override void ExecuteTask() {
		}

		/// <summary>
		/// True tells NAnt that the element does its own processing of the XML it was built from.
		/// </summary>
		protected override bool CustomXmlProcessing {
			get { return true; }
		}
	}
}
