/*
 * Exposes the WCF operations that servers call to register themselves, their scanners, ports and
 * offline panels and to get a license back, and defines the signed ServerLicense reply. The add
 * and validate operations reshape their arguments into a scanner-to-ports map and a panel list and
 * pass them to SiteLicenseManager.GetServerLicense. The remove operations forward a single name or
 * id. ServerLicense constructors fill the reply fields with a UTC timestamp and an all-zero salt.
 * Sign then fills the salt with random bytes and computes Signature over the fields; until Sign
 * runs, Signature is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Text;

namespace SiteLicenseServer
{
    /// <summary>
    /// Allowed means the service runs whether or not ASP.NET compatibility mode is turned on for
    /// the host.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceContractAttribute]
    public class LicenseService
    {
        [OperationContractAttribute]
        public bool SetNewLicense(string licenseData)
        {
            bool valid;
            // The valid flag is thrown away; the caller sees only the boolean that SetNewLicense
            // returns.
            return SiteLicenseManager.Instance.SetNewLicense(licenseData, out valid);
        }

        // Validates a server and its scanners
        [OperationContractAttribute]
        public ServerLicense Validate(string serverName, string serverVersion,
            Dictionary<int, List<SiteLicenseManager.Port>> scannersWithPorts,
            List<SiteLicenseManager.AuthorizedPanel> panels = null)
        {
            // Callers that omit panels pass null, the same value AddServer passes.
            return SiteLicenseManager.Instance.GetServerLicense(serverName, serverVersion, scannersWithPorts, panels);
        }

        // REST method to do any of these:
        // Add a server
        // Add a server and scanner
        [OperationContractAttribute]
        public ServerLicense AddServer(string serverName, string serverVersion)
        {
            // With no scanners and no panels, only the server itself is registered or validated.
            return SiteLicenseManager.Instance.GetServerLicense(serverName, serverVersion, null, null);
        }

        [OperationContractAttribute]
        public ServerLicense AddScanner(string serverName, string serverVersion, int scannerId)
        {
            var scannersWithPorts = new Dictionary<int, List<SiteLicenseManager.Port>>();
            // A null port list means this scanner is reported without any ports.
            scannersWithPorts.Add(scannerId, null);
            return SiteLicenseManager.Instance.GetServerLicense(serverName, serverVersion, scannersWithPorts, null);
        }

        [OperationContractAttribute]
        public ServerLicense AddOfflinePanel(string serverName, string serverVersion, SiteLicenseManager.AuthorizedPanel panel)
        {
            // The single panel is wrapped in a one-item list, the same shape Validate accepts.
            return SiteLicenseManager.Instance.GetServerLicense(serverName, serverVersion, null, new List<SiteLicenseManager.AuthorizedPanel> { panel });
        }

        [OperationContractAttribute]
        public ServerLicense UpdateOfflinePanel(string serverName, string serverVersion, SiteLicenseManager.AuthorizedPanel panel)
        {
            // Updating goes through UpdatePanel rather than GetServerLicense.
            return SiteLicenseManager.Instance.UpdatePanel(serverName, serverVersion, panel);
        }

        // REST method to remove a server
        [OperationContractAttribute]
        public void RemoveServer(string serverName)
        {
            SiteLicenseManager.Instance.RemoveServer(serverName);
        }

        // REST method to remove a scanner and all server logs and alarms related to it
        [OperationContractAttribute]
        public void RemoveScanner(int scannerId)
        {
            SiteLicenseManager.Instance.RemoveScanner(scannerId);
        }

        [OperationContractAttribute]
        public void RemoveOfflinePanel(int panelId)
        {
            SiteLicenseManager.Instance.RemovePanel(panelId);
        }

        // REST method to remove all offline panels if related to a specific server
        [OperationContractAttribute]
        public void RemoveOfflinePanelsOfServer(string serverName)
        {
            SiteLicenseManager.Instance.RemoveOfflinePanelsOfServer(serverName);
        }

        [OperationContractAttribute]
        public ServerLicense AddScannerPort(string serverName, string serverVersion, int scannerId, ScannerPortType portType, int portNum, int numOfPortsInPanel)
        {
            var scannersWithPorts = new Dictionary<int, List<SiteLicenseManager.Port>>();
            var ports = new List<SiteLicenseManager.Port>();
            // One Port is built from the port number, type and panel port count, and is stored
            // under the scanner id.
            ports.Add(new SiteLicenseManager.Port(portNum, portType, numOfPortsInPanel));
            scannersWithPorts.Add(scannerId, ports);
            return SiteLicenseManager.Instance.GetServerLicense(serverName, serverVersion, scannersWithPorts, null);
        }

        [OperationContractAttribute]
        public void RemoveScannerPort(string serverName, int scannerId, ScannerPortType portType, int portNum)
        {
            SiteLicenseManager.Instance.RemoveScannerPort(scannerId, portNum, portType);
        }
    }

    [DataContractAttribute]
    public class ServerLicense
    {
        /// <summary>
        /// 16 bytes is 128 bits, which is both the AES key size used in Sign and the AES block size
        /// that the IV must match.
        /// </summary>
        private const int SALT_SIZE = 16;
        private const int VALIDITY_HOURS = 6;

        [DataMemberAttribute]
        public LicenseResponseResult Result;      // Site License response to the client
        [DataMemberAttribute]
        public DateTime TimeStamp;    // Timestamp = Time at the license is issued
        [DataMemberAttribute]
        public DateTime LicenseExpirationDate;   // License expiration time, after this time License becomes invalid if no new license is supplied
        [DataMemberAttribute]
        public DateTime SiteLicenseExpirationDate;   // License expiration date - the site license 
        [DataMemberAttribute]
        public int RetryPeriod;
        [DataMemberAttribute]
        public byte[] Salt;   // Random bytes, also used as the AES key
        [DataMemberAttribute]
        public byte[] Signature;      // HMAC-SHA1 code
        [DataMemberAttribute]
        public string SiteVersion;
        [DataMemberAttribute]
        public string DashboardKey;
        [DataMemberAttribute]
        public string DataCenterKey;
        [DataMemberAttribute]
        public int SiteID;
        [DataMemberAttribute]
        public bool IsServerOnlineMode;
        [DataMemberAttribute]
        public List<SiteLicenseManager.AuthorizedPanel> AuthorizedPanels;

        public ServerLicense(LicenseResponseResult result, DateTime siteLicenseExpiration,
            int expirationPeriod, int retryPeriod, int siteId, string dashboardKey, string dataCenterKey, 
            bool isOnlineMode, List<SiteLicenseManager.AuthorizedPanel> panels)
        {
            // U_SLM07_01, U_SLM15
            Result = result;
            // UTC, so the ticks that Sign mixes into the IV and the message do not depend on the
            // server's time zone.
            TimeStamp = DateTime.Now.ToUniversalTime();
            // expirationPeriod is in minutes; 90 puts the expiry one and a half hours after
            // TimeStamp.
            LicenseExpirationDate = TimeStamp.AddMinutes(expirationPeriod);
            RetryPeriod = retryPeriod;
            SiteLicenseExpirationDate = siteLicenseExpiration;
            // All zero until Sign overwrites it.
            Salt = new byte[SALT_SIZE];
            SiteVersion = Global.VERSION;
            DashboardKey = dashboardKey;
            DataCenterKey = dataCenterKey;
            SiteID = siteId;
            IsServerOnlineMode = isOnlineMode;
            AuthorizedPanels = panels; // The list is only for offline mode
        }

        public ServerLicense(LicenseResponseResult result, bool isOnlineMode)
        {
            // U_SLM15
            Result = result;
            TimeStamp = DateTime.Now.ToUniversalTime();
            // The license expires at the moment it is issued, and SiteLicenseExpirationDate below
            // does too, so this reply carries no validity time.
            LicenseExpirationDate = TimeStamp;
            RetryPeriod = 0;
            SiteLicenseExpirationDate = TimeStamp;
            Salt = new byte[SALT_SIZE];
            SiteVersion = Global.VERSION;
            DashboardKey = null;
            DataCenterKey = null;
            IsServerOnlineMode = isOnlineMode;
            // -1 is used where no site id is given.
            SiteID = -1;
            AuthorizedPanels = null;
        }

        public ServerLicense(LicenseResponseResult result, List<SiteLicenseManager.AuthorizedPanel> panels, bool isOnlineMode)
        {
            // U_SLM15
            Result = result;
            TimeStamp = DateTime.Now.ToUniversalTime();
            LicenseExpirationDate = TimeStamp;
            RetryPeriod = 0;
            SiteLicenseExpirationDate = TimeStamp;
            Salt = new byte[SALT_SIZE];
            SiteVersion = Global.VERSION;
            DashboardKey = null;
            DataCenterKey = null;
            IsServerOnlineMode = isOnlineMode;
            SiteID = -1;
            // Same as the two-argument constructor, except that the panel list is passed through.
            AuthorizedPanels = panels;
        }

        public void Sign(string serverName, string serverVersion)
        {
            // SLM09
            var rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            // The random salt becomes the AES key below and is sent with the reply.
            rng.GetBytes(Salt);
            // 128-bit encryption algo
            var aesManager = new System.Security.Cryptography.AesCryptoServiceProvider();
            // IV built from the timestamp and the license expiration ticks
            var IV = new byte[SALT_SIZE];
            // On a little-endian machine the IV is the 8 bytes of TimeStamp ticks followed by the
            // 8 bytes of expiry ticks, so any change to either date changes the key that is
            // derived.
            Array.Copy(BitConverter.GetBytes(TimeStamp.Ticks), IV, 8);
            Array.Copy(BitConverter.GetBytes(LicenseExpirationDate.Ticks), 0, IV, 8, 8);
            // The UTF-8 server name is encrypted with the salt as key; with the default PKCS7
            // padding a 4-byte name gives one 16-byte block, and a 16-byte name gives 32 bytes.
            var encryptor = aesManager.CreateEncryptor(Salt, IV);
            var ms = new System.IO.MemoryStream();
            var csEncrypt = new System.Security.Cryptography.CryptoStream(ms, encryptor,
                System.Security.Cryptography.CryptoStreamMode.Write);
            var hash = System.Text.Encoding.UTF8.GetBytes(serverName);
            csEncrypt.Write(hash, 0, hash.Length);
            csEncrypt.FlushFinalBlock();
            // The ciphertext is the HMAC key, so the signature binds the server name without
            // putting it in the message.
            var key = ms.ToArray();
            ms.Close();
            csEncrypt.Close();
            var data = new System.IO.MemoryStream();
            data.Write(BitConverter.GetBytes((int)this.Result), 0, 4);
            data.Write(BitConverter.GetBytes(TimeStamp.Ticks), 0, 8);
            data.Write(BitConverter.GetBytes(LicenseExpirationDate.Ticks), 0, 8);
            data.Write(BitConverter.GetBytes(SiteLicenseExpirationDate.Ticks), 0, 8);
            data.Write(BitConverter.GetBytes(RetryPeriod), 0, 4);
            // This is the version the caller sent, not SiteVersion, and it has no length prefix.
            data.Write(System.Text.Encoding.UTF8.GetBytes(serverVersion), 0, System.Text.Encoding.UTF8.GetBytes(serverVersion).Length);
            data.Write(Salt, 0, Salt.Length);
            var message = data.ToArray();
            data.Close();
            var hmac = new System.Security.Cryptography.HMACSHA1(key);
            // HMAC-SHA1 gives a 20-byte signature.
            Signature = hmac.ComputeHash(message);
        }
    }
}
