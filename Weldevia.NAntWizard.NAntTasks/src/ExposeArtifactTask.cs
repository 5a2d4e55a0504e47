/*
 * An NAnt task that connects over .NET Remoting IPC to a front-end object published by a hosting
 * application and passes it a file path together with a display alias. If no host answers, the
 * call throws a RemotingException, and the task only logs a verbose message so the build carries
 * on.
 */
using Weldevia.NAntWizard.Ipc;
using System;
using System.Runtime.Remoting;
using NAnt.Core;
using NAnt.Core.Attributes;
using System.IO;

namespace Weldevia.NAntWizard.NAntTasks {

	[TaskName("expose-artifact")]
	public class ExposeArtifactTask : Task {
		private string path;
		private string alias;

		[TaskAttribute("path", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public string Path {
			set { path = value; }
			get { return path;  }
		}

		[TaskAttribute("alias")]
		public string Alias {
			set { alias = value; }
			// If no alias is set, the file-name part of the path is used, so "out/app.zip" yields
			// "app.zip".
			get { return alias ?? System.IO.Path.GetFileName(path); }
		}

		protected override void ExecuteTask() {
			try {
				IIpcFrontEnd frontEnd = (IIpcFrontEnd)
					Activator.GetObject(
						typeof(IIpcFrontEnd), "ipc://NAnt/WizardFrontEnd");
				frontEnd.ExposeArtifact(Path, Alias);
			} catch (RemotingException) {
				Log(Level.Verbose, "Task was ignored because hosting application was not found");
			}
		}
	}
}
