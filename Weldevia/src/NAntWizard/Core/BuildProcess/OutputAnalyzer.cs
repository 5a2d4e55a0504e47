/*
 * Watches build output lines and raises TargetSwitched when a line is just a target name followed
 * by a colon.
 */
using System;
using System.Text.RegularExpressions;

namespace Weldevia.NAntWizard.Core.BuildProcess {
	internal class OutputAnalyzer {
		private static readonly Regex targetSwitchRegex = new Regex("^([0-9A-Za-z-\\.]+):$");

		private EventHandler<TargetSwitchedEventArgs> targetSwitchedDelegate;
		public event EventHandler<TargetSwitchedEventArgs> TargetSwitched {
			add { targetSwitchedDelegate += value; }
			remove { targetSwitchedDelegate -= value; }
		}

		public void AnalyzeLine(string line) {
			Contract.CheckNotNull(line);
			char[] EOLChars = Environment.NewLine.ToCharArray();
			// Trailing newline characters go first; "compile:" yields compile, while "  compile:"
			// or "a b:" match nothing.
			line = line.TrimEnd(EOLChars);
			Contract.Check(line.IndexOfAny(EOLChars) == -1, "Argument must be a single line");

			Match match = targetSwitchRegex.Match(line);
			if (match.Success) {
				targetSwitchedDelegate(this, new TargetSwitchedEventArgs(match.Groups[1].Value));
			}
		}
	}
}
