using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Provides the project chosen for the build; null while none is chosen.
    /// </summary>
    public interface ISelectedProjectProvider
    {
        Project Selection { get; }
    }
}
