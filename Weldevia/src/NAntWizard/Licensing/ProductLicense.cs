/*
 * License tied to a product name and version; its validity is the RSA check of the serial number
 * against the tokens Type=Product, Product and Version, computed on first use and cached. Title
 * and description put both names into localized resource strings, and an invalid license gets the
 * invalid description and a suffixed title.
 */
using System.Security.Cryptography;
using System.Globalization;

namespace Weldevia.NAntWizard.Licensing
{
    public class ProductLicense : License
    {
        private string productName;
        private string versionDescription;
        private string serialNumber;
        /// <summary>
        /// Null until IsValid first runs; after that it holds the verification result, so the
        /// signature check runs once per instance.
        /// </summary>
        private bool? isValid;

        public ProductLicense(string productName, string versionDescription, string serialNumber)
        {
            Contract.CheckNotNullNorEmpty(productName);
            Contract.CheckNotNullNorEmpty(versionDescription);
            Contract.CheckNotNull(serialNumber);

            this.productName = productName;
            this.versionDescription = versionDescription;
            this.serialNumber = serialNumber;
        }

        public override bool IsValid
        {
            get
            {
                if (!isValid.HasValue)
                {
                    isValid = GetValidity(GetKeyTokens(productName, versionDescription), serialNumber);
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

                return string.Format(CultureInfo.CurrentUICulture, LicenseStrings.ProductDescription,
                                     productName, versionDescription);
            }
        }

        public override string Title
        {
            get
            {
                string title = string.Format(CultureInfo.CurrentUICulture, LicenseStrings.ProductTitle, 
                                    productName, versionDescription);

                if (!IsValid)
                {
                    // Appends the resource suffix in parentheses, after a space, to the formatted
                    // title.
                    title += string.Format(CultureInfo.CurrentUICulture, " ({0})", LicenseStrings.InvalidTitleSuffix);
                }

                return title;
            }
        }

        public string ProductName
        {
            get { return productName; }
        }

        public string VersionDescription
        {
            get { return versionDescription; }
        }

        /// <summary>
        /// Token order matters: the signed bytes are "Type=Product", "Product=name" and
        /// "Version=version" joined without separators, e.g. "Type=ProductProduct=XVersion=1.0".
        /// </summary>
        public static KeyToken[] GetKeyTokens(string productName, string versionDescription)
        {
            Contract.CheckNotNullNorEmpty(productName);
            Contract.CheckNotNullNorEmpty(versionDescription);

            return new[]
            {
                new KeyToken("Type", "Product"),
                new KeyToken("Product", productName),
                new KeyToken("Version", versionDescription)
            };
        }
    }
}
