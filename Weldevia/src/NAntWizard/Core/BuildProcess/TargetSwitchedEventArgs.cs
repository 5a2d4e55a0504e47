/*
 * Carries the target name OutputAnalyzer took from a matching output line, which NAntRunner uses
 * for progress.
 */
using System;

namespace Weldevia.NAntWizard.Core.BuildProcess {
	internal class TargetSwitchedEventArgs : EventArgs {
		private string newTargetName;

		public TargetSwitchedEventArgs(string newTargetName) {
			Contract.CheckNotNullNorEmpty(newTargetName);
			this.newTargetName = newTargetName;
		}

		public string NewTargetName {
			get { return newTargetName; }
		}
	}
}
