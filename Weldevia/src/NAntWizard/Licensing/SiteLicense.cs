/*
 * License tied to a company name, checked like a product license but over the tokens Type=Site and
 * Company only; the result is cached on first use and decides whether title and description show
 * the company or the invalid texts.
 */
using System.Globalization;
using System.Security.Cryptography;

namespace Weldevia.NAntWizard.Licensing
{
    public class SiteLicense : License
    {
        private string companyName;
        private string serialNumber;
        /// <summary>
        /// Caches the signature check result; null means it has not been computed yet.
        /// </summary>
        private bool? isValid;

        public SiteLicense(string companyName, string serialNumber)
        {
            Contract.CheckNotNullNorEmpty(companyName);
            Contract.CheckNotNull(serialNumber);

            this.companyName = companyName;
            this.serialNumber = serialNumber;
        }

        public override bool IsValid
        {
            get
            {
                if (!isValid.HasValue)
                {
                    isValid = GetValidity(GetKeyTokens(companyName), serialNumber);
                }

                return isValid.Value;
            }
        }

        public override string HtmlDescription
        {
            get
            {
                if (!IsValid)
                {
                    return LicenseStrings.InvalidDescription;
                }

                return string.Format(CultureInfo.CurrentUICulture, LicenseStrings.SiteDescription, companyName);
            }
        }

        public override string Title
        {
            get
            {
                // The company title is built even for an invalid license, which then gets the
                // invalid suffix in parentheses.
                string title = string.Format(CultureInfo.CurrentUICulture, LicenseStrings.SiteTitle, companyName);

                if (!IsValid)
                {
                    title += string.Format(CultureInfo.CurrentUICulture, " ({0})", LicenseStrings.InvalidTitleSuffix);
                }

                return title;
            }
        }

        public string CompanyName
        {
            get { return companyName; }
        }

        /// <summary>
        /// For company "Foo" the signed text is "Type=SiteCompany=Foo"; changing the token order or
        /// text makes existing serial numbers fail.
        /// </summary>
        public static KeyToken[] GetKeyTokens(string companyName)
        {
            Contract.CheckNotNullNorEmpty(companyName);

            return new[]
            {
                new KeyToken("Type", "Site"),
                new KeyToken("Company", companyName)
            };
        }
    }
}
