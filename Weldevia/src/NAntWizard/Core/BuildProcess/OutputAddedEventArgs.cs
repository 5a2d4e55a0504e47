/*
 * Carries one piece of build output text, raised through NAntRunner's OutputAdded event.
 */
using System;

namespace Weldevia.NAntWizard.Core.BuildProcess {
	public class OutputAddedEventArgs : EventArgs {
		private string output;

		public OutputAddedEventArgs(string output) {
			Contract.CheckNotNull(output);
			this.output = output;
		}

		public string Output {
			get { return output; }
		}
	}
}
