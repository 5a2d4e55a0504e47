/*
 * Supplies the current license, loading it lazily from the file found by LicenseFileSearcher, and
 * activates a new key by writing it under that file name. A missing or malformed file falls back
 * to a community license, and the loaded license is kept until Activate replaces it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;

namespace Weldevia.NAntWizard.Licensing
{
    public class LicenseManager
    {
        private FileSystem fileSystem;
        private License activeLicense;
        private LicenseFileSearcher fileSearher;

        public LicenseManager(FileSystem fileSystem)
        {
            Contract.CheckNotNull(fileSystem);

            this.fileSystem = fileSystem;
            this.fileSearher = new LicenseFileSearcher(fileSystem);
        }

        public License ActiveLicense
        {
            get 
            {
                if (activeLicense == null)
                {
                    activeLicense = GetActiveLicense();
                }

                return activeLicense;
            }
        }

        public void Activate(string key)
        {
            Contract.CheckNotNull(key);

            // Only the format is checked here; a key with a wrong serial is still saved and
            // becomes a license whose IsValid is false.
            if (!License.KeyMatchesPattern(key))
            {
                string message = 
                    string.Format(CultureInfo.InvariantCulture, "Key '{0}' doesn't match valid key pattern", key);
                
                throw new InvalidKeyFormatException(message);
            }

            // Written before the license is created; Create cannot fail on format here because the
            // pattern already matched.
            fileSystem.WriteAllText(LicenseFileSearcher.DesiredFileName, key);

            activeLicense = License.Create(key);
        }

        private License GetActiveLicense()
        {
            FileLink link = fileSearher.GetFileLink();
            if (link == null)
            {
                return new CommunityLicense();
            }

            // Errors other than a bad key format propagate to the caller.
            try
            {
                return License.Create(link.ReadAllText());
            }
            catch (InvalidKeyFormatException)
            {
                return new CommunityLicense();
            }
        }
    }
}
