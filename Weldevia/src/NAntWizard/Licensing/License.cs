/*
 * Base for the license kinds: turns a semicolon-separated key into a site or product license and
 * checks a serial number as an RSA signature over key tokens. Create checks the two accepted
 * patterns, splits the key and picks the subclass by its Type segment; subclasses pass their own
 * tokens and serial to GetValidity to compute IsValid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace Weldevia.NAntWizard.Licensing
{
    public abstract class License
    {
        public abstract bool IsValid { get; }
        public abstract string HtmlDescription { get; }
        public abstract string Title { get; }

        /// <summary>
        /// Site keys need exactly three segments and product keys four; the last segment, the
        /// serial number, may contain '=' but not ';', which leaves room for Base64 padding.
        /// </summary>
        public static bool KeyMatchesPattern(string key)
        {
            return Regex.IsMatch(key, @"^Type=Site;Company=[^;=]+;[^;]+$") ||
                   Regex.IsMatch(key, @"^Type=Product;Product=[^;=]+;Version=[^;=]+;[^;]+$");
        }

        public static License Create(string key)
        {
            Contract.CheckNotNull(key);

            if (!KeyMatchesPattern(key))
            {
                string message =
                    string.Format(CultureInfo.InvariantCulture, "Key '{0}' has invalid format", key);

                throw new InvalidKeyFormatException(message);
            }

            // Example: "Type=Site;Company=Foo;abc=" splits into three parts, giving company "Foo"
            // and serial "abc="; the pattern check guarantees that the indexes used below exist.
            string[] parts = key.Split(';');
            string type = parts[0].Substring("Type=".Length);

            if (type == "Site")
            {
                string company = parts[1].Substring("Company=".Length);
                string serialNumber = parts[2];

                return new SiteLicense(company, serialNumber);
            }

            if (type == "Product")
            {
                string product = parts[1].Substring("Product=".Length);
                string version = parts[2].Substring("Version=".Length);
                string serialNumber = parts[3];

                return new ProductLicense(product, version, serialNumber);
            }

            throw new InvalidOperationException("Unknown license type");
        }

        /// <summary>
        /// Joins the tokens' "Key=Value" bytes in their given order with no separator, so a serial
        /// verifies only against that exact text and order; a serial that is not Base64 yields
        /// false instead of an exception.
        /// </summary>
        protected bool GetValidity(IEnumerable<KeyToken> tokens, string serialNumber)
        {
            Contract.CheckNotNull(tokens);
            Contract.CheckNotNull(serialNumber);

            string publicKey =
                @"<RSAKeyValue>
                  <Modulus>psB04MnUAKa2TiLlQvsiWx16YWBSCZICl0j6N/A4M+bxLoEbEQmIBnWgAHOsCjz3vCELW3PjJLyWlFwjD78jwpCDOVeLytES7PslgiwYdUg65SXaPZuAkNiPetFhTMjM7JviN7DFO0GuL3AdI7ozRXU//hXzvzke6s3ji6/QCLc=</Modulus>
                  <Exponent>AQAB</Exponent>
                </RSAKeyValue>";

            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(publicKey);

            List<byte> signedData = new List<byte>();

            foreach (KeyToken token in tokens)
            {
                signedData.AddRange(token.ToBytes());
            }

            byte[] serialNumberBytes = null;

            try
            {
                serialNumberBytes = Convert.FromBase64String(serialNumber);
            }
            catch (FormatException)
            {
                return false;
            }

            // Checks the SHA-1 signature with the embedded RSA public key and returns false on a
            // mismatch.
            return rsa.VerifyData(signedData.ToArray(), typeof(SHA1CryptoServiceProvider), serialNumberBytes);
        }
    }
}
