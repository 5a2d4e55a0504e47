using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.UI {
	/// <summary>
	/// Provides the identities of the sandbox and of projects.
	/// </summary>
    public class IdentityProvider
    {
        /// <summary>
        /// The identity of the sandbox, which is the application's startup path.
        /// </summary>
		public object SandboxIdentity {
			// Same value for every project run from this installation.
			get { return System.Windows.Forms.Application.StartupPath; }
		}

		/// <summary>
		/// Returns an identity for the passed in project that is unique to that project.
		/// </summary>
		/// <param name="project">The project to identity.</param>
		/// <returns>The full file path of the project.</returns>
		public object GetProjectIdentity(Project project)
		{
            // Throws when project is null.
            Contract.CheckNotNull(project);

			// Two projects share an identity only when they share a file path.
			return project.FullFilePath;
        }
	}
}
