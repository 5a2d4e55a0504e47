/*
 * Checks how the license manager picks the active license and how keys are parsed, saved and
 * judged by their signature. The license file may sit in the build folder or in a tool folder, and
 * without a usable file the free community license applies.
 */
using System;
using Weldevia.NAntWizard.Licensing;
using Xunit;

namespace Weldevia.Tests
{
    public class LicensingTests
    {
        private const string BadSiteKey = "Type=Site;Company=Acme;QUJD";

        [Fact]
        public void MissingOrMalformedFileGivesTheCommunityLicense()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            fs.CreateDirectory(@"\");
            // No file and a file that does not parse both give the community license, which counts
            // as valid.
            Assert.IsType<CommunityLicense>(new LicenseManager(fs).ActiveLicense);

            fs.CreateFile("NAntWizard.license", "garbage");
            License license = new LicenseManager(fs).ActiveLicense;
            Assert.IsType<CommunityLicense>(license);
            Assert.True(license.IsValid);
        }

        [Fact]
        public void ActivateRejectsMalformedKeysAndSavesWellFormedOnes()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            LicenseManager manager = new LicenseManager(fs);

            // A key without its trailing signature part, or a product key without the Version
            // field, is rejected before anything is saved.
            Assert.Throws<InvalidKeyFormatException>(() => manager.Activate("Type=Site;Company=Acme"));
            Assert.Throws<InvalidKeyFormatException>(() => manager.Activate("Type=Product;Product=A;serial"));
            Assert.False(fs.FileExists("NAntWizard.license"));

            // A well-formed key is saved verbatim even though its signature does not verify.
            manager.Activate(BadSiteKey);
            Assert.Equal(BadSiteKey, fs.ReadAllText("NAntWizard.license"));
            SiteLicense saved = Assert.IsType<SiteLicense>(new LicenseManager(fs).ActiveLicense);
            Assert.Equal("Acme", saved.CompanyName);
        }

        [Fact]
        public void WellFormedKeysWithABadSignatureAreInvalid()
        {
            License site = License.Create(BadSiteKey);
            License product = License.Create("Type=Product;Product=NAnt Wizard;Version=1.0;not base64!");

            Assert.False(site.IsValid);
            Assert.False(product.IsValid);
            Assert.EndsWith("(invalid license)", site.Title);
            Assert.Contains("Acme", site.Title);
            Assert.Contains("NAnt Wizard", product.Title);
            // Invalid licenses share one description, and it leaves out the company name.
            Assert.DoesNotContain("Acme", site.HtmlDescription);
            Assert.Equal(site.HtmlDescription, product.HtmlDescription);
        }

        [Fact]
        public void LicenseFileIsFoundInBuildAndToolFolders()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            // The file sits under Tools\NAnt below the root rather than at the root.
            fs.CreateFile(@"Tools\NAnt\NAntWizard.license", BadSiteKey);

            Assert.IsType<SiteLicense>(new LicenseManager(fs).ActiveLicense);
        }
    }
}
