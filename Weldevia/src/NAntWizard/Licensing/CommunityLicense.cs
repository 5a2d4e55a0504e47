/*
 * Fallback license that is valid unconditionally and shows fixed community title and description
 * text from the string resources.
 */
using System.Security.Cryptography;

namespace Weldevia.NAntWizard.Licensing
{
    public class CommunityLicense : License
    {
        public override bool IsValid
        {
            get { return true; }
        }

        public override string HtmlDescription
        {
            get { return LicenseStrings.CommunityDescription; }
        }

        public override string Title
        {
            get { return LicenseStrings.CommunityTitle; }
        }
    }
}
