/*
 * Tests LicenseService and SiteLicenseManager.Instance against the store, which the constructor
 * empties; xUnit makes a new instance for each test, so each test starts from Store.Empty. The
 * tests cover a refusal answered with no license, a refusal for a wrong major server version,
 * license files too short to be accepted, and the XML request that describes the site. Sign
 * rebuilds the HMAC expected on a ServerLicense from the response's own fields, so a signature
 * check compares against an independent computation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace SiteLicenseServer.Tests
{
    /// <summary>
    /// The license service and the site license, behind the license's signature check
    /// </summary>
    public class LicenseServiceTests
    {
        private readonly LicenseService m_service = new LicenseService();

        public LicenseServiceTests()
        {
            Store.Empty();
        }

        [Fact]
        public void ValidateWithNoLicenseAnswersASignedRefusal()
        {
            ServerLicense license = m_service.Validate("Server1", "5.0.0.1",
                new Dictionary<int, List<SiteLicenseManager.Port>>());

            Assert.Equal(LicenseResponseResult.NAckNoLicense, license.Result);
            Assert.Equal(Global.VERSION, license.SiteVersion);
            // Sign uses the salt as the AES key, so its 16 bytes give AES-128.
            Assert.Equal(16, license.Salt.Length);
            Assert.Equal(Sign(license, "Server1", "5.0.0.1"), license.Signature);
            // Signing the same response for another server name must give a different value, which
            // shows the key depends on the server name.
            Assert.NotEqual(Sign(license, "Server2", "5.0.0.1"), license.Signature);
            Assert.Empty(SiteLicenseManager.Instance.GetServersAndScanners());

            SiteLicenseManager.AuthorizedPanel panel =
                new SiteLicenseManager.AuthorizedPanel(0, ScannerPortType.PP, Architecture.CrossConnect, 1, 8);
            Assert.Equal(LicenseResponseResult.NAckNoLicense, m_service.UpdateOfflinePanel("Server1", "5.0.0.1", panel).Result);
        }

        [Fact]
        public void WrongMajorServerVersionIsRefusedBeforeTheLicenseCheck()
        {
            Store.AddLicense("http://127.0.0.1:1");

            Assert.Equal(LicenseResponseResult.NAckSiteLicenseCorrupted, m_service.AddServer("Server1", "4.2.0.0").Result);
            Assert.Empty(SiteLicenseManager.Instance.GetServersAndScanners());
        }

        [Fact]
        public void CorruptedLicenseFilesAreNotStored()
        {
            // Each of the three files holds too little license data: 8, 4 and 4 bytes. All must be
            // refused, and no license may exist afterwards.
            Assert.False(m_service.SetNewLicense(LicenseFile(4, 7)));
            Assert.False(m_service.SetNewLicense(LicenseFile(5)));
            Assert.False(m_service.SetNewLicense(
                new XElement("SiteLicense", new XElement("LicenseData", Convert.ToBase64String(new byte[4]))).ToString()));

            Assert.False(SiteLicenseManager.Instance.LicenseExists());
        }

        [Fact]
        public void LicenseRequestDescribesTheSite()
        {
            int server = Store.AddServer("Server1");
            Store.AddScanner(3, 0, server);

            XElement request = XElement.Parse(SiteLicenseManager.Instance.GetLicenseRequest());

            Assert.Equal("SiteLicense", request.Name.LocalName);
            Assert.Equal(Environment.MachineName, (string)request.Element("ServerName"));
            Assert.Null(request.Element("LicenseData"));
            Assert.Equal(new byte[4], Convert.FromBase64String((string)request.Element("ChannelsInfo")));
            byte[] siteInfo = Convert.FromBase64String((string)request.Element("SiteInfo"));
            // SiteInfo starts with two ints at offsets 0 and 4, then the lower-cased server name
            // as 7 UTF-8 bytes at 8 to 14, so the next two ints start at 15 and 19.
            Assert.Equal(new[] { 1, 7 }, new[] { BitConverter.ToInt32(siteInfo, 0), BitConverter.ToInt32(siteInfo, 4) });
            Assert.Equal("server1", Encoding.UTF8.GetString(siteInfo, 8, 7));
            Assert.Equal(new[] { 1, 3 }, new[] { BitConverter.ToInt32(siteInfo, 15), BitConverter.ToInt32(siteInfo, 19) });

            Store.AddLicense("http://127.0.0.1:1");
            request = XElement.Parse(SiteLicenseManager.Instance.GetLicenseRequest());
            byte[] licenseData = Convert.FromBase64String((string)request.Element("LicenseData"));
            Assert.Equal(new[] { 5, 7 }, new[] { BitConverter.ToInt32(licenseData, 0), BitConverter.ToInt32(licenseData, 4) });
            Assert.NotNull(request.Element("ValidTo"));
            // ChannelsInfo was four zero bytes before the license existed and changes once one is
            // added.
            Assert.Equal(new byte[] { 24, 0, 0, 0 }, Convert.FromBase64String((string)request.Element("ChannelsInfo")));
        }

        /// <summary>
        /// A license file whose data holds only the given leading numbers
        /// </summary>
        private static string LicenseFile(params int[] numbers)
        {
            // Each int becomes 4 bytes in BitConverter's order, so LicenseFile(4, 7) gives 8 bytes
            // of data.
            byte[] data = numbers.SelectMany(BitConverter.GetBytes).ToArray();
            return new XElement("SiteLicense",
                new XElement("ValidTo", DateTime.Now.AddDays(1).ToString("o")),
                new XElement("LicenseData", Convert.ToBase64String(data))).ToString();
        }

        /// <summary>
        /// The HMAC-SHA1 a scanner server checks: keyed by its own name encrypted with the salt
        /// </summary>
        private static byte[] Sign(ServerLicense license, string serverName, string serverVersion)
        {
            // The two 8-byte tick counts make a 16-byte IV, the AES block size.
            byte[] iv = BitConverter.GetBytes(license.TimeStamp.Ticks)
                .Concat(BitConverter.GetBytes(license.LicenseExpirationDate.Ticks)).ToArray();
            byte[] key;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(license.Salt, iv))
            {
                byte[] name = Encoding.UTF8.GetBytes(serverName);
                // With Aes's default CBC mode and PKCS7 padding, the 7 bytes of "Server1" pad to
                // one 16-byte block, which becomes the HMAC key.
                key = encryptor.TransformFinalBlock(name, 0, name.Length);
            }
            MemoryStream message = new MemoryStream();
            message.Write(BitConverter.GetBytes((int)license.Result), 0, 4);
            foreach (DateTime date in new[] { license.TimeStamp, license.LicenseExpirationDate, license.SiteLicenseExpirationDate })
            {
                message.Write(BitConverter.GetBytes(date.Ticks), 0, 8);
            }
            message.Write(BitConverter.GetBytes(license.RetryPeriod), 0, 4);
            byte[] version = Encoding.UTF8.GetBytes(serverVersion);
            message.Write(version, 0, version.Length);
            message.Write(license.Salt, 0, license.Salt.Length);
            return new HMACSHA1(key).ComputeHash(message.ToArray());
        }
    }
}
