using Weldevia.NAntWizard.Core.ProjectDomain;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Provides the property values passed to the build.
    /// </summary>
    public interface IPropertySpecificationProvider
    {
        PropertyValueDictionary GetSpecification();
    }
}
