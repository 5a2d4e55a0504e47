using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Wintellect.PowerCollections;

using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.Core.BuildProcess {
	/// <summary>
	/// Runs one NAnt process at a time. The locker object guards process state and is shared with
	/// the background killer thread.
	/// </summary>
	public class NAntRunner {
		private static readonly string killingMessage =
			Environment.NewLine + "BUILD WAS TERMINATED BY USER" + Environment.NewLine;

		private FileSystem fileSystem;
		private ExecutableSearcher executableSearcher;
		private object locker = new object();
		private Process process;
		private Project project;
		private volatile bool cancelPending;
		private volatile bool canceled;
		private OutputAnalyzer outputAnalyzer;
		private Set<string> knownExpectedTargets;
		private int knownExpectedTargetsTouched;

		public NAntRunner(FileSystem fileSystem, ExecutableSearcher executableSearcher) {
			Contract.CheckNotNull(fileSystem);
			Contract.CheckNotNull(executableSearcher);
			this.fileSystem = fileSystem;
			this.executableSearcher = executableSearcher;

			// The killer thread waits on locker for the whole lifetime of the object. It is a
			// background thread so it does not keep the application alive.
			Thread processKiller = new Thread(SpinProcessKiller);
			processKiller.Name = "NAnt killer thread";
			processKiller.IsBackground = true;
			processKiller.Start();

			Communicator.ArtifactExposed += OnArtifactExposed;
		}

		private EventHandler<BuildProgressChangedEventArgs> progressChangedDelegate;
		public event EventHandler<BuildProgressChangedEventArgs> ProgressChanged {
			add { progressChangedDelegate += value; }
			remove { progressChangedDelegate -= value; }
		}

		private EventHandler<OutputAddedEventArgs> outputAddedDelegate;
		public event EventHandler<OutputAddedEventArgs> OutputAdded {
			add { outputAddedDelegate += value; }
			remove { outputAddedDelegate -= value; }
		}

		private EventHandler<BuildCompletedEventArgs> buildCompletedDelegate;
		public event EventHandler<BuildCompletedEventArgs> BuildCompleted {
			add { buildCompletedDelegate += value; }
			remove { buildCompletedDelegate -= value; }
		}

		private EventHandler<ArtifactExposedEventArgs> artifactExposedDelegate;
		public event EventHandler<ArtifactExposedEventArgs> ArtifactExposed {
			add { artifactExposedDelegate += value; }
			remove { artifactExposedDelegate -= value; }
		}


		public ExecutableSearcher ExecutableSearcher {
			get { return executableSearcher; }
		}

		public void RunAsync(Project project, Target[] targets, PropertyValueDictionary propertySpecification) {
			Contract.CheckNotNull(project);
			// Target names are gathered together with all their transitive dependencies. The
			// progress calculation relies on this set.
			Contract.CheckNoNullElements(targets);

			string nantPath = executableSearcher.GetPath();
			if (nantPath == null)
				throw new NAntExecutableNotFoundException();

			string argumentsLine = BuildArgumentsLine(project, targets, propertySpecification);

			Set<string> targetNames = new Set<string>();
			foreach (Target target in targets) {
				targetNames.Add(target.Name);
				Target[] dependencies = target.GetDependenciesRecursively();
				foreach (Target dependency in dependencies) {
					targetNames.Add(dependency.Name);
				}
			}

			lock (locker) {
				if (process != null)
					throw new InvalidOperationException("NAnt is already running");

				this.project = project;
				// Hosting starts inside the lock, after the already-running check. StopHosting
				// runs on exit, so a second concurrent start would throw.
				Communicator.StartHosting();
				cancelPending = false;
				canceled = false;
				knownExpectedTargets = targetNames;
				knownExpectedTargetsTouched = 0;

				outputAnalyzer = new OutputAnalyzer();
				outputAnalyzer.TargetSwitched += OnTargetSwitched;

				process = new Process();
				// Since we are redirecting output streams, this property must be false
				process.StartInfo.UseShellExecute = false;
				// NAnt stuff is redirected to get better control over it: ability to show log in a multiline textbox
				// processing NAnt <expose-artifact> task, and so on
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				// If RedirectStandardX is turned on, corresponding outputs must be consumed, to prevent
				// eternal blocking. To consume them, just add OutputDataReceived/ErrorDataReceived handlers
				// In addition, for console applications it is important to have this property in true value
				// otherwise the process starts its own console without any ability to redirect
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.FileName = nantPath;
				process.StartInfo.Arguments = argumentsLine;
				process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
				process.OutputDataReceived += OnOutputDataReceived;
				process.ErrorDataReceived += OnOutputDataReceived;

				// EnableRaisingEvents must be set for Exited to fire. OnProcessExited frees the
				// process and stops hosting.
				process.EnableRaisingEvents = true;
				process.Exited += OnProcessExited;

				// A process that does not start is dropped and hosting stops, so a later run can
				// start.
				try {
					process.Start();
				}
				catch {
					process.Dispose();
					process = null;
					Communicator.StopHosting();
					this.project = null;
					throw;
				}
				// Both streams must be read, otherwise NAnt can block once a pipe buffer fills up.
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
			}
		}

		/// <summary>
		/// Example result: -f:"C:\p\a.build" clean build "-D:cfg=Release". Properties with a null
		/// value are left out.
		/// </summary>
		private string BuildArgumentsLine(Project project, Target[] targets, PropertyValueDictionary propertySpecification) {
			StringBuilder builder = new StringBuilder();

			builder.Append("-f:\"");
			builder.Append(fileSystem.GetFullPath(project.FilePath));
			builder.Append("\"");

			foreach (Target target in targets) {
				builder.Append(' ');
				builder.Append(target.Name);
			}

			// Since NAnt executable must be a valid NAnt process, we can't call Environment.SetEnvironmentVariables
			// and use <sysproperty>. That's why command line switches are used.
			foreach (var pair in propertySpecification) {
				if (pair.Value != null) {
					builder.Append(" \"-D:" + pair.Key.Name + '=' + EscapeArgument(pair.Value) + '"');
				}
			}

			return builder.ToString();
		}

		// Escapes a value placed inside a double-quoted command line argument
		private static string EscapeArgument(string value) {
			// Follows the Windows command-line quoting rule. Backslashes before a quote are
			// doubled and the quote is escaped, so a\"b becomes a\\\"b.
			string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
			// Trailing backslashes are doubled so that they do not escape the closing quote added
			// by the caller.
			return Regex.Replace(escaped, @"(\\+)$", "$1$1");
		}

		/// <summary>
		/// Only sets a flag and wakes the killer thread. The kill happens on that thread.
		/// </summary>
		public void CancelAsync() {
			lock (locker) {
				cancelPending = true;
				// Kill thread here and there may be deadlocks
				Monitor.Pulse(locker);
			}
		}

		private void OnTargetSwitched(object sender, TargetSwitchedEventArgs e) {
			if (knownExpectedTargets.Contains(e.NewTargetName)) {
				knownExpectedTargetsTouched++;
			}

			// The count is divided by Count+1, so progress stays below 100 until the build
			// completes. Example: 3 of 4 targets touched gives 3/5, which is 60.
			int value = (int)(knownExpectedTargetsTouched / (knownExpectedTargets.Count + 1f) * 100f);
			SafeInvoke(progressChangedDelegate, new BuildProgressChangedEventArgs(value, e.NewTargetName));
		}

		private void SpinProcessKiller() {
			// The lock is held only while checking and killing, because Monitor.Wait releases it
			// while waiting.
			lock (locker) {
				while (true) {
					// If the process has already exited, a pending cancel stays set until RunAsync
					// clears it.
					if (cancelPending && process != null && !process.HasExited) {
						process.Kill();

						cancelPending = false;
						canceled = true;
						BroadcastOutput(killingMessage);
					}
					else {
						Monitor.Wait(locker);
					}
				}
			}
		}

		private void BroadcastOutput(string output) {
			SafeInvoke(outputAddedDelegate, new OutputAddedEventArgs(output));
		}

		/// <summary>
		/// Runs on a thread-pool thread. The exit code must be read before Dispose.
		/// </summary>
		private void OnProcessExited(object sender, EventArgs e) {
			int exitCode;

			lock (locker) {
				exitCode = process.ExitCode;
				process.Dispose();
				process = null;
				Communicator.StopHosting();
				project = null;
			}

			BuildResult result = BuildResult.Success;
			// A cancel takes priority over the exit code, since a killed process also exits with a
			// nonzero code.
			if (canceled)
				result = BuildResult.Canceled;
			else if (exitCode != 0)
				result = BuildResult.Failure;

			SafeInvoke(buildCompletedDelegate, new BuildCompletedEventArgs(result));
		}

		private void OnOutputDataReceived(object sender, DataReceivedEventArgs e) {
			if (e.Data == null)
				return;

			BroadcastOutput(e.Data + Environment.NewLine);
			outputAnalyzer.AnalyzeLine(e.Data);
		}

		private void OnArtifactExposed(object sender, ArtifactExposedRawEventArgs e) {
			// A relative artifact path is resolved against the build file's directory and then the
			// project basedir, if it has one. This requires project to be non-null, which holds
			// only while a build is running.
			string filePath = fileSystem.CombinePaths(fileSystem.GetParentDirectory(project.FilePath), project.BaseDirectory ?? "", e.FilePath);
			filePath = fileSystem.NormalizePath(filePath);
			Artifact artifact = new Artifact(new FileLink(fileSystem, filePath), e.Alias);
			SafeInvoke(artifactExposedDelegate, new ArtifactExposedEventArgs(artifact));
		}

		// This method applied to invoke event delegates when handler is a method of a Windows Form
		// Do not use it for other cases, since it may cause a redundand delay
		private void SafeInvoke(Delegate dg, EventArgs eventArgs) {
			if (dg == null)
				return;

			// Handlers owned by controls are marshalled asynchronously onto the UI thread. All
			// other handlers run synchronously on the calling thread.
			ISynchronizeInvoke syncInvoke = dg.Target as ISynchronizeInvoke;
			object[] args = { this, eventArgs };
			if (syncInvoke != null && syncInvoke.InvokeRequired) {
				syncInvoke.BeginInvoke(dg, args);
			}
			else {
				dg.DynamicInvoke(args);
			}
		}
	}
}
