using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Provides the targets chosen for the build.
    /// </summary>
    public interface ISelectedTargetsProvider
    {
        Target[] GetSelection();
    }
}
