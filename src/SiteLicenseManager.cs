/*
 * Keeps one site license and enforces its limits on the servers, scanners, ports and panels that
 * connect to this license server. All data lives in the SiteLicenseDataSet tables reached through
 * a DataContext, and each public method opens its own. A license arrives as XML carrying a base64
 * binary record; it is parsed into a SiteLicense row, checked against the RSA public key it
 * carries, and then replaces the previous row. The mode follows MaxScannerCount: above zero the
 * server tracks scanners and their ports, at zero it tracks panels, and switching modes clears the
 * other mode's table. Servers call GetServerLicense or UpdatePanel, which validate, record what
 * the server reports and return a signed ServerLicense, while GetLicenseRequest writes the current
 * state back out in the same binary layout. ValidateLicense stores the machine name that matched
 * the signature, and the feature keys and the license request read that stored name, so validation
 * must run first.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.IO;
using System.Data;
using System.Text;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace SiteLicenseServer
{
    public class SiteLicenseManager
    {
        #region LicenseData class

        /// <summary>
        /// Flat snapshot of the stored license plus current usage counts, filled by GetLicenseData.
        /// When no license row exists every field keeps its default: zero, null, false or
        /// DateTime.MinValue.
        /// </summary>
        public class LicenseData
        {
            public int LicenseVer;
            public int SiteId;
            public string SiteName;
            public int MaxServersCount;
            public int MaxScannersCount;
            public int MaxChannelsCount;
            public int ServersCount;
            public int ScannersCount;
            /// <summary>
            /// Computed the same way as the limit checks: summed panel ports in offline mode,
            /// summed NumOfPortsInPanel of scanner ports in online mode.
            /// </summary>
            public int ChannelsCount;
            public DateTime ValidTo;
            /// <summary>
            /// Copied from the row's IsOnline column, which UpdateOnlineStatus sets. It does not
            /// decide the mode, which follows MaxScannerCount.
            /// </summary>
            public bool IsOnline;
            /// <summary>
            /// Stays null when the row's LicenseServerURL column is null.
            /// </summary>
            public string OnlineUrl;
            /// <summary>
            /// Copied from the row's SitePeriod column.
            /// </summary>
            public int SiteRetryPeriod;
            public int RetryPeriod;
            public int RetryNumber;
            /// <summary>
            /// Copied from PbMessage, which SetMessage writes.
            /// </summary>
            public string Message;
            public bool DashboardFlag;
            public bool DataCenterFlag;
        }
        #endregion

        #region Internal Data contracts

        /// <summary>
        /// Port reported by a server for one scanner in online mode. GetServerLicense turns each
        /// one into a ScannerPort row unless a row with the same scanner, number and type already
        /// exists, and NumOfPortsInPanel is what the online channel total sums.
        /// </summary>
        [DataContract]
        public class Port
        {
            [DataMember]
            public int Num;
            [DataMember]
            public ScannerPortType Type;
            [DataMember]
            public int NumOfPortsInPanel;

            public Port(int num, ScannerPortType type, int numOfPortsInPanel)
            {
                Num = num;
                Type = type;
                NumOfPortsInPanel = numOfPortsInPanel;
            }
        }

        /// <summary>
        /// Panel reported by a server in offline mode. IDInLicense is the Panel row Id the server
        /// holds for it, or zero for a panel not yet registered. AddPanel overwrites it with the
        /// new row Id, which is how GetServerLicense and UpdatePanel tell the caller which panels
        /// received an id.
        /// </summary>
        [DataContract]
        public class AuthorizedPanel
        {
            [DataMember]
            public int IDInLicense;
            [DataMember]
            public int IDInServer;
            [DataMember]
            public ScannerPortType Type;
            [DataMember]
            public Architecture Architecture;
            /// <summary>
            /// Channels this panel contributes to the offline channel total that is compared with
            /// MaxChannelsCount.
            /// </summary>
            [DataMember]
            public int NumOfPorts;

            public AuthorizedPanel(int idInLicense, ScannerPortType type, Architecture arch, int idInServer, int numOfPorts)
            {
                this.IDInLicense = idInLicense;
                this.Type = type;
                this.Architecture = arch;
                this.IDInServer = idInServer;
                this.NumOfPorts = numOfPorts;
            }
        }


        #endregion

        #region Constructor and Instance static functions

        /// <summary>
        /// Private, so Instance is the only way to obtain an object.
        /// </summary>
        private SiteLicenseManager()
        {
        }

        /// <summary>
        /// Fixed channel count per port, used by AddScannerPort's limit check. With
        /// MaxChannelsCount 96, a fifth port is refused because 4 existing ports times 24 already
        /// reach 96.
        /// </summary>
        private const int CHANNELS_IN_PANEL = 24;
        /// <summary>
        /// Its first character is what ValidateServerLicense compares against a server's version.
        /// Its part before the first dot is the MajorVersion that a license record must carry.
        /// </summary>
        private const string ApplicationVersion = "5.0.0.19";
        /// <summary>
        /// Created lazily on the first Instance read and then kept.
        /// </summary>
        private static SiteLicenseManager _instance;

        public static SiteLicenseManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SiteLicenseManager();
                }
                return _instance;
            }
        }
        #endregion

        #region Public fields


        private string _userName = "";
        /// <summary>
        /// Plain stored value; no check is applied when it is set.
        /// </summary>
        public string CurrentUser
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        /// <summary>
        /// Machine name whose signature check passed in ValidateLicense: the upper-cased
        /// Environment.MachineName or "DEFAULT". It is empty until a validation runs, and
        /// GetDashboardKey, GetDataCenterKey, VerifyData and GetLicenseRequest all read it.
        /// </summary>
        string _machineName = "";
        #endregion

        #region Public functions

        /// <summary>
        /// True when at least one SiteLicense row is stored; says nothing about whether its
        /// signature or dates are valid.
        /// </summary>
        public bool LicenseExists()
        {
            using (DataContext dataContext = new DataContext())
            {
                return dataContext.DataSet.SiteLicense.Count > 0;
            }
        }

        /// <summary>
        /// Reads only the first SiteLicense row and never returns null. The counts come from the
        /// current Scanner and Server tables, and ChannelsCount uses the mode-dependent total from
        /// CalculateNumberOfChannels.
        /// </summary>
        public LicenseData GetLicenseData()
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.SiteLicenseRow row = dataContext.DataSet.SiteLicense.FirstOrDefault();

                LicenseData data = new LicenseData();
                if (row != null)
                {
                    data.LicenseVer = row.LicenseVer;
                    data.SiteId = row.SiteId;
                    data.SiteName = row.SiteName;
                    data.ValidTo = row.ValidTo;
                    data.IsOnline = row.IsOnline;
                    data.MaxScannersCount = row.MaxScannerCount;
                    data.MaxServersCount = row.MaxServerCount;
                    data.MaxChannelsCount = row.MaxChannelsCount;
                    // Counts every Scanner row, not only those linked to a server.
                    data.ScannersCount = dataContext.DataSet.Scanner.Count;
                    data.ServersCount = dataContext.DataSet.Server.Count;
                    data.SiteRetryPeriod = row.SitePeriod;
                    data.Message = row.PbMessage;
                    data.ChannelsCount = CalculateNumberOfChannels(dataContext);
                    // The URL column may be null in the row, and the typed accessor is only read
                    // when it is not.
                    if (!row.IsLicenseServerURLNull())
                    {
                        data.OnlineUrl = row.LicenseServerURL;
                    }

                    // A null flag column reads as false instead of throwing on the typed accessor.
                    data.DashboardFlag = !row.IsDashboardFlagNull() && row.DashboardFlag;
                    data.DataCenterFlag = !row.IsDataCenterFlagNull() && row.DataCenterFlag;
                }

                return data;
            }
        }

        /// <summary>
        /// Returns the hash of the machine name stored by the last ValidateLicense, or null when
        /// the license does not enable the dashboard. The caller must have validated first so that
        /// _machineName is set.
        /// </summary>
        private string GetDashboardKey(bool enable)
        {
            if (enable)
            {
                return HashKey(_machineName);
            }
            return null;
        }

        /// <summary>
        /// Same derivation as GetDashboardKey, so when both flags are set the two keys are equal.
        /// </summary>
        private string GetDataCenterKey(bool enable)
        {
            if (enable)
            {
                return HashKey(_machineName);
            }
            return null;
        }

        /// <summary>
        /// Hashes the UTF-16 little-endian bytes of key with SHA-1 and returns "0x" followed by 40
        /// lowercase hex digits, 42 characters in all. Null input gives null.
        /// </summary>
        public static string HashKey(string key)
        {
            if (key == null)
                return null;

            SHA1Managed sha1 = new SHA1Managed();
            byte[] hash = sha1.ComputeHash(Encoding.Unicode.GetBytes(key));
            // BitConverter.ToString gives dash-separated pairs such as "A1-B2-…", which are joined
            // and lower-cased next.
            string str = BitConverter.ToString(hash);
            return "0x" + str.Replace("-", "").ToLower();
        }

        /// <summary>
        /// Replaces the stored license with one parsed from licenseData. Returns false, keeping the
        /// old license, when parsing fails or the signature does not verify.
        /// offlineToOnlineTransition reports a switch from MaxScannerCount zero to non-zero.
        /// </summary>
        public bool SetNewLicense(string licenseData, out bool offlineToOnlineTransition)
        {
            offlineToOnlineTransition = false;
            using (DataContext dataContext = new DataContext())
            {
                string prevUrl = null;
                // The previous URL is captured before the swap, so a change of license server can
                // be detected afterwards.
                LicenseData data = GetLicenseData();
                if (data != null)
                {
                    prevUrl = data.OnlineUrl;
                }
                SiteLicenseDataSet.SiteLicenseRow newSiteLicense =
                    DeserializeLicenseData(licenseData, dataContext);
                if (newSiteLicense == null)
                    return false;
                // Validation runs before the old row is touched, so a license that fails here
                // never removes the stored one. As a side effect it sets _machineName.
                if (!ValidateLicense(newSiteLicense))
                    return false; // Signature validation failed

                //remove old site license
                SiteLicenseDataSet.SiteLicenseRow oldSiteLicense = dataContext.DataSet.SiteLicense.FirstOrDefault();
                if (oldSiteLicense != null)
                {
                    // Mode is derived from MaxScannerCount, not from the IsOnline column; zero
                    // means offline panel tracking.
                    bool oldIsOnline = !(oldSiteLicense.MaxScannerCount == 0);
                    bool newIsOnline = !(newSiteLicense.MaxScannerCount == 0);
                    if (!oldIsOnline && newIsOnline)
                    {
                        // Offline panels are not used in online mode, so all Panel rows are
                        // dropped and the caller is told through the out flag.
                        dataContext.DataSet.Panel.Clear();
                        offlineToOnlineTransition = true;
                    }
                    else if (oldIsOnline && !newIsOnline)
                    {
                        // Moving to offline mode drops the scanner port rows that the online
                        // channel count sums.
                        dataContext.DataSet.ScannerPort.Clear();
                    }
                    oldSiteLicense.Delete();
                }
                //add new site license
                dataContext.DataSet.SiteLicense.AddSiteLicenseRow(newSiteLicense);
                // Re-read after the swap. A different OnlineUrl triggers CentralLicenseProxy.Init.
                data = GetLicenseData();
                if (data != null && prevUrl != data.OnlineUrl)
                {
                    CentralLicenseProxy.Instance.Init();
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the XML envelope: ValidTo as text and LicenseData as base64 of a binary record.
        /// Returns null on a missing or unparsable ValidTo, a major version other than
        /// MajorVersion, or any field the stream ends before. The row is created but not added to
        /// the table; SetNewLicense adds it after validation.
        /// </summary>
        private SiteLicenseDataSet.SiteLicenseRow DeserializeLicenseData(string licenseData, DataContext dataContext)
        {
            StringReader stringReader = new StringReader(licenseData);
            XElement root = XElement.Load(stringReader);
            stringReader.Close();

            DateTime validTo;
            // The explicit string cast on XElement yields null when the element is missing, and
            // the next check turns that into a null result.
            string strValidTo = (string)root.Element("ValidTo");
            if (strValidTo == null || !DateTime.TryParse(strValidTo, out validTo))
            {
                return null;
            }

            // Record layout, with integers as 4-byte BitConverter values in machine byte order:
            // version, site id, length-prefixed UTF-8 site name, length-prefixed machine name, max
            // servers, max scanners, max channels, small period, max period multiplier, site
            // period, length-prefixed URL, two 1-byte flags, length-prefixed signature, and a
            // length-prefixed ASCII XML public key.
            string base64 = root.Element("LicenseData").Value;
            byte[] data = Convert.FromBase64String(base64);


            int majorVer;
            int siteId;
            string siteName;
            int maxChan;
            int maxScanners;
            int maxServers;
            int smallPr;
            int maxPr;
            int sitePr;
            string licenseServerUrl;
            bool dashboardFlag;
            bool dataCenterFlag;
            byte[] signature;
            byte[] publicRsaKeyData;

            // One scratch buffer the size of the whole record is reused for every field, and each
            // read overwrites its start.
            byte[] buffer = new byte[data.Length];

            using (MemoryStream mstr = new MemoryStream(data))
            {
                // Each Read is checked against the requested count, so a truncated record yields
                // null rather than a partly filled row.
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Major Version - should be equal to current
                majorVer = BitConverter.ToInt32(buffer, 0);
                if (majorVer != MajorVersion) return null;

                if (mstr.Read(buffer, 0, 4) != 4) return null; // Site ID
                siteId = BitConverter.ToInt32(buffer, 0);

                if (mstr.Read(buffer, 0, 4) != 4) return null; // Site Name length
                int siteNameLen = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, siteNameLen) != siteNameLen) return null; // Site Name
                siteName = Encoding.UTF8.GetString(buffer, 0, siteNameLen);

                if (mstr.Read(buffer, 0, 4) != 4) return null; // Machine name length
                int machineNameLen = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, machineNameLen) != machineNameLen) return null; // Machine name
                Encoding.UTF8.GetString(buffer, 0, machineNameLen);

                if (mstr.Read(buffer, 0, 4) != 4) return null; // Max servers count
                maxServers = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Max scanners count
                maxScanners = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Max channels count
                maxChan = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Center retry period
                smallPr = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Max retry period
                maxPr = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Site retry time
                sitePr = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Server URL length
                int licenseServerUrlLen = BitConverter.ToInt32(buffer, 0);
                if (mstr.Read(buffer, 0, licenseServerUrlLen) != licenseServerUrlLen) return null; // Server URL
                licenseServerUrl = Encoding.UTF8.GetString(buffer, 0, licenseServerUrlLen);
                // Each flag is one byte; BitConverter.ToBoolean treats any non-zero byte as true.
                if (mstr.Read(buffer, 0, 1) != 1) return null; // Dashboard flag
                dashboardFlag = BitConverter.ToBoolean(buffer, 0);
                if (mstr.Read(buffer, 0, 1) != 1) return null; // DataCenter flag
                dataCenterFlag = BitConverter.ToBoolean(buffer, 0);
                if (mstr.Read(buffer, 0, 4) != 4) return null; // Signature length
                int sigLen = BitConverter.ToInt32(buffer, 0);
                // Signature and key get their own arrays of exactly the declared length, because
                // they are stored in the row as they are.
                signature = new byte[sigLen];
                if (mstr.Read(signature, 0, sigLen) != sigLen) return null; // Signature

                if (mstr.Read(buffer, 0, 4) != 4) return null; // PublicRsa key length
                int keyRsaLen = BitConverter.ToInt32(buffer, 0);
                publicRsaKeyData = new byte[keyRsaLen];
                if (mstr.Read(publicRsaKeyData, 0, keyRsaLen) != keyRsaLen) return null; // PublicRsa key
            }

            SiteLicenseDataSet.SiteLicenseRow newSiteLicense = dataContext.DataSet.SiteLicense.NewSiteLicenseRow();
            newSiteLicense.LicenseVer = majorVer;
            newSiteLicense.SiteId = siteId;
            newSiteLicense.SiteName = siteName;
            newSiteLicense.ValidTo = validTo;
            // A freshly parsed license always starts with IsOnline set; UpdateOnlineStatus changes
            // it later.
            newSiteLicense.IsOnline = true;
            newSiteLicense.LicenseServerURL = licenseServerUrl;
            newSiteLicense.MaxScannerCount = maxScanners;
            newSiteLicense.MaxServerCount = maxServers;
            newSiteLicense.MaxChannelsCount = maxChan;
            // The record carries a multiplier, stored here as a product. A small period of 60 and
            // a multiplier of 5 give MaxPeriod 300, and GetLicenseRequest divides it back to 5.
            newSiteLicense.MaxPeriod = maxPr * smallPr;
            newSiteLicense.SmallPeriod = smallPr;
            newSiteLicense.SitePeriod = sitePr;
            // The key travels inside the license and is what VerifyData checks the signature
            // against.
            newSiteLicense.Key = publicRsaKeyData;
            newSiteLicense.Siganture = signature;
            newSiteLicense.DashboardFlag = dashboardFlag;
            newSiteLicense.DataCenterFlag = dataCenterFlag;

            return newSiteLicense;
        }

        private int MajorVersion
        {
            get
            {
                // Major version:  first number (before first dot)
                string version = ApplicationVersion.ToString();
                try
                {
                    string[] verNums = version.Split('.');
                    if (verNums.Length == 0)
                        return -1;
                    int ver = Convert.ToInt32(verNums[0]);
                    return ver;
                }
                catch (Exception)
                {
                    return -1;
                }

            }
        }

        /// <summary>
        /// Writes the message onto the first license row and expects that row to exist.
        /// </summary>
        public void SetMessage(string message)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.SiteLicenseRow data = dataContext.DataSet.SiteLicense.FirstOrDefault();
                data.PbMessage = message;
            }
        }

        /// <summary>
        /// Re-checks the stored license's signature and refreshes _machineName along the way; false
        /// when no license is stored.
        /// </summary>
        public bool ValidateLicense()
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.SiteLicenseRow siteLicense = dataContext.DataSet.SiteLicense.FirstOrDefault();
                return ValidateLicense(siteLicense);
            }
        }

        /// <summary>
        /// Handles a server's license request. Validation comes first: license present, version,
        /// signature, expiry and server registration. Then the limits of the current mode are
        /// checked and what the server reports is recorded. A result still null after all checks
        /// means success and becomes an Ack carrying expiry, periods, site id and feature keys, and
        /// every result is signed for this server name and version.
        /// </summary>
        public ServerLicense GetServerLicense(string serverName, string serverVersion,
            Dictionary<int, List<Port>> scannersWithPorts, List<AuthorizedPanel> panels)
        {
            ServerLicense result = null;
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.SiteLicenseRow siteLicense = dataContext.DataSet.SiteLicense.FirstOrDefault();
                // Collects panels whose IDInLicense was assigned during this call, so the server
                // learns the row ids of the panels it reported.
                List<AuthorizedPanel> updatedPanels = new List<AuthorizedPanel>();
                // With no license row, isOnline stays true; ValidateServerLicense then returns
                // NAckNoLicense and the later branches are skipped.
                bool isOnline = true;
                if (siteLicense != null)
                {
                    isOnline = siteLicense.MaxScannerCount > 0;
                }

                // Besides checking, this registers the server or refreshes its LastSuccessTime. It
                // also sets _machineName, which the key helpers below use.
                LicenseResponseResult validateResult = ValidateServerLicense(serverName, serverVersion, dataContext);
                if (validateResult != LicenseResponseResult.Ack)
                {
                    result = new ServerLicense(validateResult, isOnline);
                }
                else if (dataContext.DataSet.Scanner.Count > siteLicense.MaxScannerCount
                    || (!isOnline && scannersWithPorts != null && scannersWithPorts.Count() > 0))
                {
                    // In offline mode any reported scanner is refused outright; in either mode,
                    // more stored scanners than the limit also fails.
                    result = new ServerLicense(LicenseResponseResult.NAckScannerLimit, isOnline);
                }
                else if (isOnline)
                {
                    // Check channels limit
                    if (CalculateNumberOfChannels(dataContext) > siteLicense.MaxChannelsCount)
                    {
                        // The current stored total is compared before anything new is added.
                        result = new ServerLicense(LicenseResponseResult.NAckChannelLimit, isOnline);
                    }
                    else if (scannersWithPorts != null)
                    {
                        // Failures in this loop do not stop it: later scanners and ports are still
                        // recorded, and the last failure sets the result.
                        foreach (KeyValuePair<int, List<Port>> scnr in scannersWithPorts)
                        {
                            // Adds the scanner if the limit allows and links it to this server.
                            if (!AddScanner(serverName, scnr.Key, siteLicense.MaxScannerCount))
                            {
                                result = new ServerLicense(LicenseResponseResult.NAckScannerLimit, isOnline);
                            }
                            if (scnr.Value != null)
                            {
                                foreach (Port prt in scnr.Value)
                                {
                                    // Existing ports pass without a limit check; only new ones
                                    // count against it.
                                    if (!AddScannerPort(serverName, scnr.Key, prt.Num, prt.Type, prt.NumOfPortsInPanel, siteLicense.MaxChannelsCount))
                                    {
                                        result = new ServerLicense(LicenseResponseResult.NAckChannelLimit, isOnline);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (!isOnline)
                {
                    // Sums NumOfPorts over every stored panel of all servers.
                    int newChancount = CalculateOfflineNumberOfChannels(dataContext.DataSet.Panel.ToList());
                    if (newChancount > siteLicense.MaxChannelsCount)
                    {
                        result = new ServerLicense(LicenseResponseResult.NAckChannelLimit, isOnline);
                    }
                    else if (panels != null)
                    {
                        // Unlike the online loop, the first panel that would exceed the channel
                        // limit stops this loop, and the NAck still returns the panels registered
                        // before it.
                        foreach (AuthorizedPanel panel in panels)
                        {
                            // AddPanel writes the new row Id into panel.IDInLicense, so comparing
                            // against the saved value tells whether a row was created.
                            int originalId = panel.IDInLicense;
                            if (!AddPanel(serverName, panel, 
                                siteLicense.MaxChannelsCount))
                            {
                                result = new ServerLicense(LicenseResponseResult.NAckChannelLimit, updatedPanels, isOnline);
                                break;
                            }
                            if (panel.IDInLicense != originalId)
                            {
                                updatedPanels.Add(panel);
                            }
                        }
                    }
                }
                // Still null only when every check passed.
                if (result == null)
                {
                    result = new ServerLicense(LicenseResponseResult.Ack, 
                        siteLicense.ValidTo, 
                    siteLicense.MaxPeriod, siteLicense.SmallPeriod, siteLicense.SiteId, 
                    GetDashboardKey(siteLicense.DashboardFlag), GetDataCenterKey(siteLicense.DataCenterFlag), 
                    isOnline, updatedPanels);
                }
                // Rejections are signed as well as acknowledgements.
                result.Sign(serverName, serverVersion);

            }
            return result;
        }

        /// <summary>
        /// Adds or changes one panel in offline mode. In online mode no check or change is made,
        /// and an Ack with the current license values is returned. In offline mode, an IDInLicense
        /// of zero adds the panel; otherwise the stored panel with that id gets the new type,
        /// architecture and port count if the resulting channel total stays within
        /// MaxChannelsCount.
        /// </summary>
        public ServerLicense UpdatePanel(string serverName, string serverVersion,  AuthorizedPanel updatedPanel)
        {
            using (DataContext dataContext = new DataContext())
            {
                ServerLicense result = null;
                SiteLicenseDataSet.SiteLicenseRow siteLicense = dataContext.DataSet.SiteLicense.FirstOrDefault();
                List<AuthorizedPanel> updatedPanels = new List<AuthorizedPanel>();
                bool isOnline = siteLicense == null || siteLicense.MaxScannerCount > 0;

                if (siteLicense == null || siteLicense.MaxScannerCount == 0)
                {
                    LicenseResponseResult validateResult = ValidateServerLicense(serverName, serverVersion, dataContext);
                    if (validateResult != LicenseResponseResult.Ack)
                    {
                        result = new ServerLicense(validateResult, isOnline);
                    }
                    else if (dataContext.DataSet.Scanner.Count > siteLicense.MaxScannerCount)
                    {
                        result = new ServerLicense(LicenseResponseResult.NAckScannerLimit, isOnline);
                    }
                    else  if (updatedPanel != null)
                    {
                        // Zero marks a panel the server has never registered; on success its new
                        // id is returned in the updated panel list.
                        if (updatedPanel.IDInLicense == 0)
                        {
                            if (!AddPanel(serverName, updatedPanel,
                                siteLicense.MaxChannelsCount))
                            {
                                result = new ServerLicense(LicenseResponseResult.NAckChannelLimit, isOnline);
                            }
                            else
                            {
                                updatedPanels.Add(updatedPanel);
                            }
                        }
                        else
                        {
                            // Builds the panel list as it would look after the change, so the
                            // limit check sees the new port count instead of the old one. For
                            // example, panels of 8 and 16 ports with a limit of 24: changing the 8
                            // to 12 gives 28 and is refused.
                            List<SiteLicenseDataSet.PanelRow> panels = new List<SiteLicenseDataSet.PanelRow>();
                            foreach (SiteLicenseDataSet.PanelRow p in dataContext.DataSet.Panel.ToList())
                            {
                                if (p.Id == updatedPanel.IDInLicense)
                                {
                                    // NewPanelRow creates a row that is not added to the table, so
                                    // the trial leaves stored data unchanged.
                                    SiteLicenseDataSet.PanelRow panel = dataContext.DataSet.Panel.NewPanelRow();
                                    panel.Type = (byte)updatedPanel.Type;
                                    panel.Architecture = (byte)updatedPanel.Architecture;
                                    panel.NumOfPorts = updatedPanel.NumOfPorts;
                                    panels.Add(panel);
                                }
                                else
                                {
                                    panels.Add(p);
                                }
                            }
                            int newChancount = CalculateOfflineNumberOfChannels(panels);
                            if (newChancount <= siteLicense.MaxChannelsCount)
                            {
                                // The stored row is changed in place only after the trial total
                                // has passed.
                                SiteLicenseDataSet.PanelRow panelToUpd = dataContext.DataSet.Panel.ToList().FirstOrDefault(p => p.Id == updatedPanel.IDInLicense);
                                panelToUpd.Type = (byte)updatedPanel.Type;
                                panelToUpd.Architecture = (byte)updatedPanel.Architecture;
                                panelToUpd.NumOfPorts = updatedPanel.NumOfPorts;
                            }
                            else
                            {
                                result = new ServerLicense(LicenseResponseResult.NAckChannelLimit, isOnline);
                            }
                        }
                    }
                }
                if (result == null)
                {
                    result = new ServerLicense(LicenseResponseResult.Ack, 
                        siteLicense.ValidTo, 
                    siteLicense.MaxPeriod, 
                    siteLicense.SmallPeriod,
                    siteLicense.SiteId, 
                    GetDashboardKey(siteLicense.DashboardFlag),
                    GetDataCenterKey(siteLicense.DataCenterFlag),
                    siteLicense.MaxScannerCount != 0, updatedPanels);
                }
                // As in GetServerLicense, every result is signed.
                result.Sign(serverName, serverVersion);

                return result;

            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: no license, version
        /// mismatch, bad signature, expiry, then the server limit. The last step registers the
        /// server, so an Ack always leaves the server recorded with a fresh LastSuccessTime.
        /// </summary>
        public LicenseResponseResult ValidateServerLicense(string serverName, string serverVersion, DataContext dataContext)
        {
            SiteLicenseDataSet.SiteLicenseRow siteLicense = dataContext.DataSet.SiteLicense.FirstOrDefault();
            if (siteLicense == null)
            {
                return LicenseResponseResult.NAckNoLicense;
            }

            if (!serverVersion.StartsWith(ApplicationVersion.ElementAt(0).ToString()))
            {
                return LicenseResponseResult.NAckSiteLicenseCorrupted;
            }

            // This call opens its own DataContext to reread the license and sets _machineName.
            if (!ValidateLicense())
            {
                return LicenseResponseResult.NAckSiteLicenseCorrupted;
            }

            // Expiry is compared with local time.
            if (siteLicense.ValidTo < DateTime.Now)
            {
                return LicenseResponseResult.NAckSiteLicenseExpired;
            }

            // The count check rejects only when more servers than the maximum are already stored;
            // AddServer then applies its own check for an unknown server.
            if (dataContext.DataSet.Server.Count > siteLicense.MaxServerCount
                || !AddServer(serverName, siteLicense.MaxServerCount))
            {
                return LicenseResponseResult.NAckServerLimit;
            }

            return LicenseResponseResult.Ack;
        }

        /// <summary>
        /// Current channel total for the stored license's mode, or zero when there is no license.
        /// </summary>
        private int CalculateNumberOfChannels(DataContext dataContext)
        {
            if (dataContext.DataSet.SiteLicense.FirstOrDefault() == null)
            {
                return 0;
            }

            if (dataContext.DataSet.SiteLicense.FirstOrDefault().MaxScannerCount == 0)
            {
                return CalculateOfflineNumberOfChannels(dataContext.DataSet.Panel.ToList());
            }

            return CalculateOnlineNumberOfChannels(dataContext.DataSet.ScannerPort.ToList());
        }

        /// <summary>
        /// Sums NumOfPorts, so an empty list gives zero. It serves both stored lists and trial
        /// lists that hold detached rows.
        /// </summary>
        private int CalculateOfflineNumberOfChannels(List<SiteLicenseDataSet.PanelRow> panelsRows)
        {
            int channelCounter = 0;
            foreach (SiteLicenseDataSet.PanelRow panel in panelsRows)
            {
                channelCounter += panel.NumOfPorts;
            }
            return channelCounter;
        }

        /// <summary>
        /// Sums NumOfPortsInPanel over the given port rows. AddScannerPort's own limit check uses
        /// port count times CHANNELS_IN_PANEL instead.
        /// </summary>
        private int CalculateOnlineNumberOfChannels(List<SiteLicenseDataSet.ScannerPortRow> scannerPortRows)
        {
            int channelCounter = 0;
            foreach (SiteLicenseDataSet.ScannerPortRow portRow in scannerPortRows)
            {
                channelCounter += portRow.NumOfPortsInPanel;
            }
            return channelCounter;
        }

        /// <summary>
        /// Removes the named server, matched case-insensitively. It then deletes every scanner left
        /// without a ServerToScanner link, together with its port rows. Nothing happens if the name
        /// is unknown.
        /// </summary>
        public void RemoveServer(string Key)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet ds = dataContext.DataSet;

                SiteLicenseDataSet.ServerRow serverRow = ds.Server.FirstOrDefault(lic => lic.ServerName.ToLower() == Key.ToLower());
                if (serverRow != null)
                {
                    ds.Server.RemoveServerRow(serverRow);

                    // Remove all scanners without servers
                    List<int> scannersList = new List<int>(ds.Scanner.Count);
                    // Ids are copied first, so rows are not deleted while the Rows collection is
                    // being iterated.
                    foreach (SiteLicenseDataSet.ScannerRow sr in ds.Scanner.Rows)
                    {
                        scannersList.Add(sr.Id);
                    }
                    foreach (int scannerId in scannersList)
                    {
                        // A scanner still linked to another server is kept.
                        if (ds.ServerToScanner.Where(sts => sts.ScannerId == scannerId).Count() == 0) // No servers
                        {
                            SiteLicenseDataSet.ScannerRow scanner =
                                ds.Scanner.Where(sc => sc.Id == scannerId).First();
                            // Ports are deleted before their scanner.
                            SiteLicenseDataSet.ScannerPortRow[] ports = scanner.GetScannerPortRows();
                            foreach (SiteLicenseDataSet.ScannerPortRow sp in ports)
                            {
                                sp.Delete();
                            }
                            scanner.Delete();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every Panel row whose ServerId is the named server's id, leaving the server row
        /// itself in place.
        /// </summary>
        public void RemoveOfflinePanelsOfServer(string Key)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet ds = dataContext.DataSet;

                SiteLicenseDataSet.ServerRow serverRow = ds.Server.FirstOrDefault(lic => lic.ServerName.ToLower() == Key.ToLower());
                if (serverRow != null)
                {
                    int serverId = serverRow.Id;
                    
                    // Remove all panels of the server
                    List<int> panelsListToRemove = new List<int>(ds.Panel.Count);
                    foreach (SiteLicenseDataSet.PanelRow pr in ds.Panel.Rows)
                    {
                        if (pr.ServerId == serverId)
                        {
                            panelsListToRemove.Add(pr.Id);
                        }
                    }
                    // Each removal goes through RemovePanel, which opens its own DataContext.
                    foreach (int panelId in panelsListToRemove)
                    {
                        RemovePanel(panelId);
                    }
                }
            }
        }

        /// <summary>
        /// This method removes the Scanner row itself; it does not explicitly delete port or link
        /// rows.
        /// </summary>
        public void RemoveScanner(int scannerId)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.ScannerRow scanner =
                    dataContext.DataSet.Scanner.FirstOrDefault(sc => sc.Id == scannerId);
                if (scanner != null)
                {
                    dataContext.DataSet.Scanner.RemoveScannerRow(scanner);
                }
            }
        }

        /// <summary>
        /// A port is identified by scanner id, port number and type together.
        /// </summary>
        public void RemoveScannerPort(int scannerId, int portNum, ScannerPortType type)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.ScannerPortRow port =
                    dataContext.DataSet.ScannerPort.FirstOrDefault(sc => sc.ScannerId == scannerId && sc.Num == portNum && sc.Type == (byte) type);
                if (port != null)
                {
                    dataContext.DataSet.ScannerPort.RemoveScannerPortRow(port);
                }
            }
        }

        public void RemovePanel(int panelId)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.PanelRow panel = dataContext.DataSet.Panel.FirstOrDefault(p => p.Id == panelId);
                if (panel != null)
                {
                    dataContext.DataSet.Panel.RemovePanelRow(panel);
                }
            }
        }

        /// <summary>
        /// Maps each server name to its channel total in the current mode, and is empty when there
        /// is no license. In online mode a server's total sums NumOfPortsInPanel over the ports of
        /// every scanner linked to it, so a scanner shared by two servers counts for both. In
        /// offline mode it sums NumOfPorts over the server's panels.
        /// </summary>
        public Dictionary<string, int> GetServerChannels()
        {
            Dictionary<string, int> res = new Dictionary<string, int>();
            Dictionary<int, int> scannerChanCount = new Dictionary<int, int>();
            using (DataContext dataContext = new DataContext())
            {
                if (dataContext.DataSet.SiteLicense.FirstOrDefault() == null) // No license
                {
                    return res;
                }

                if (dataContext.DataSet.SiteLicense.FirstOrDefault().MaxScannerCount > 0) // Online
                {
                    // Calculate scanner channels counts
                    List<int> scannerIdList =
                        dataContext.DataSet.Scanner.ToDictionary(s => s.Id).Keys.ToList();
                    foreach (int scannerId in scannerIdList)
                    {
                        if (!scannerChanCount.ContainsKey(scannerId))
                        {
                            scannerChanCount.Add(scannerId,
                                dataContext.DataSet.ScannerPort.Count(
                                    s => s.ScannerId == scannerId));
                        }
                    }
                    // Calculate server channels counts
                    foreach (SiteLicenseDataSet.ServerRow server in
                        dataContext.DataSet.Server)
                    {
                        var scannersOfServer = dataContext.DataSet.ServerToScanner.Where(
                            sts => sts.ServerId == server.Id);

                        int servChanCount = 0;
                        foreach (var srvToScanner in scannersOfServer)
                        {
                            foreach (SiteLicenseDataSet.ScannerPortRow sp in
                                dataContext.DataSet.ScannerPort.Where(
                                    s => s.ScannerId == srvToScanner.ScannerId))
                            {
                                servChanCount += sp.NumOfPortsInPanel;
                            }
                        }
                        // A repeated server name keeps the first total.
                        if (!res.ContainsKey(server.ServerName))
                        {
                            res.Add(server.ServerName, servChanCount);
                        }
                    }
                }
                else // Offline
                {
                    foreach (SiteLicenseDataSet.ServerRow server in dataContext.DataSet.Server)
                    {
                        // Get panels of the server
                        List<SiteLicenseDataSet.PanelRow> panels = new List<SiteLicenseDataSet.PanelRow>();
                        foreach (SiteLicenseDataSet.PanelRow panelRow in dataContext.DataSet.Panel)
                        {
                            if (panelRow.ServerId == server.Id)
                            {
                                panels.Add(panelRow);
                            }
                        }
                        // A server with no panels gets zero.
                        int chanCount = CalculateOfflineNumberOfChannels(panels);

                        res.Add(server.ServerName, chanCount);
                        
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Maps each server name to the ids of scanners linked to it through ServerToScanner; a
        /// server with no links gets an empty list.
        /// </summary>
        public Dictionary<string, List<int>> GetServersAndScanners()
        {
            Dictionary<string, List<int>> res = new Dictionary<string, List<int>>();

            using (DataContext dataContext = new DataContext())
            {
                foreach (SiteLicenseDataSet.ServerRow server in
                    dataContext.DataSet.Server)
                {
                    List<int> scnrList = new List<int>();
                    var scannersOfServer = dataContext.DataSet.ServerToScanner.Where(
                        sts => sts.ServerId == server.Id);
                    foreach (SiteLicenseDataSet.ServerToScannerRow srvToScanner in scannersOfServer)
                    {
                        scnrList.Add(srvToScanner.ScannerId);
                    }
                    res.Add(server.ServerName, scnrList);
                }
            }

            return res;
        }

        /// <summary>
        /// Builds the XML sent to request a license. It holds the machine name and, when a license
        /// exists, its data in the layout DeserializeLicenseData reads but without the public key,
        /// plus ValidTo. It also holds the current channel total and each server with its scanner
        /// ids. _machineName is written as stored by the last validation, so it is empty before any
        /// validation.
        /// </summary>
        public string GetLicenseRequest()
        {
            XElement xe = null;
            using (DataContext dataContext = new DataContext())
            {
                xe = new XElement("SiteLicense");
                // This is the raw Environment.MachineName, not the upper-cased or "DEFAULT" value
                // kept in _machineName.
                xe.Add(new XElement("ServerName", Environment.MachineName));
                SiteLicenseDataSet.SiteLicenseRow license = dataContext.DataSet.SiteLicense.FirstOrDefault();
                if (license != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        byte[] urlBytes = Encoding.UTF8.GetBytes(license.LicenseServerURL);  // Server URL
                        byte[] macNameBytes = Encoding.UTF8.GetBytes(_machineName); // Machine name
                        byte[] siteNameBytes = Encoding.UTF8.GetBytes(license.SiteName);
                        ms.Write(BitConverter.GetBytes(license.LicenseVer), 0, 4); // Major version
                        ms.Write(BitConverter.GetBytes(license.SiteId), 0, 4); // Site ID
                        ms.Write(BitConverter.GetBytes(siteNameBytes.Length), 0, 4);
                        ms.Write(siteNameBytes, 0, siteNameBytes.Length); // Site Name
                        ms.Write(BitConverter.GetBytes(macNameBytes.Length), 0, 4);
                        ms.Write(macNameBytes, 0, macNameBytes.Length); // Machine name
                        ms.Write(BitConverter.GetBytes(license.MaxServerCount), 0, 4);
                        ms.Write(BitConverter.GetBytes(license.MaxScannerCount), 0, 4);
                        ms.Write(BitConverter.GetBytes(license.MaxChannelsCount), 0, 4);
                        ms.Write(BitConverter.GetBytes(license.SmallPeriod), 0, 4);
                        // Undoes the multiplication in DeserializeLicenseData: a MaxPeriod of 300
                        // over a SmallPeriod of 60 writes 5.
                        ms.Write(BitConverter.GetBytes(license.MaxPeriod/license.SmallPeriod), 0, 4);
                        ms.Write(BitConverter.GetBytes(license.SitePeriod), 0, 4);
                        ms.Write(BitConverter.GetBytes(urlBytes.Length), 0, 4); // Url length
                        ms.Write(urlBytes, 0, urlBytes.Length); // URL
                        bool dashboardFlag = !license.IsDashboardFlagNull() && license.DashboardFlag;
                        bool dataCenterFlag = !license.IsDataCenterFlagNull() && license.DataCenterFlag;
                        ms.Write(BitConverter.GetBytes(dashboardFlag), 0, 1);
                        ms.Write(BitConverter.GetBytes(dataCenterFlag), 0, 1);
                        ms.Write(BitConverter.GetBytes(license.Siganture.Length), 0, 4);  // Signature length
                        ms.Write(license.Siganture, 0, license.Siganture.Length);
                        // "o" is the round-trip format, so ValidTo parses back to the same ticks
                        // that VerifyData signs.
                        xe.Add(new XElement("ValidTo", license.ValidTo.ToString("o")),
                            new XElement("LicenseData", Convert.ToBase64String(ms.ToArray())));

                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    //collecting servers&channels
                    int channelCounter = CalculateNumberOfChannels(dataContext);
                    // A single 4-byte total from CalculateNumberOfChannels.
                    ms.Write(BitConverter.GetBytes(channelCounter), 0, 4);
                    xe.Add(new XElement("ChannelsInfo", Convert.ToBase64String(ms.ToArray())));
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    // Collect server state
                    ms.Write(BitConverter.GetBytes(dataContext.DataSet.Server.Count()), 0, 4);
                    foreach (SiteLicenseDataSet.ServerRow server in
                        dataContext.DataSet.Server)
                    {
                        // Names are lower-cased, matching how AddServer stores them.
                        byte[] nameBytes = Encoding.UTF8.GetBytes(server.ServerName.ToLower());
                        ms.Write(BitConverter.GetBytes(nameBytes.Length), 0, 4);
                        ms.Write(nameBytes, 0, nameBytes.Length);
                        var scannersOfServer = dataContext.DataSet.ServerToScanner.Where(
                            sts => sts.ServerId == server.Id);

                        // The block starts with the server count. Each server then contributes its
                        // name length, UTF-8 name, scanner count, and each scanner id as 4 bytes.
                        ms.Write(BitConverter.GetBytes(scannersOfServer.Count()), 0,
                                 4);
                        foreach (var srvToScanner in scannersOfServer)
                        {
                            ms.Write(BitConverter.GetBytes(srvToScanner.ScannerId), 0,
                                     4);
                        }
                    }
                    xe.Add(new XElement("SiteInfo", Convert.ToBase64String(ms.ToArray())));
                }
            }
            return xe.ToString();
        }

        /// <summary>
        /// Sets only the IsOnline column of the first license row, which must exist. The mode used
        /// for limits still follows MaxScannerCount.
        /// </summary>
        public void UpdateOnlineStatus(bool isOnline)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.SiteLicenseRow lic = dataContext.DataSet.SiteLicense.FirstOrDefault();
                lic.IsOnline = isOnline;
            }
        }

        #region general user handling

        /// <summary>
        /// Returns all user names, sorted with the default string comparer.
        /// </summary>
        public List<string> GetUsers()
        {
            using (DataContext dataContext = new DataContext())
            {
                List<string> users = new List<string>();
                foreach (var user in dataContext.DataSet.User)
                {
                    users.Add(user.UserName);
                }
                users.Sort();
                return users;
            }
        }

        /// <summary>
        /// Stores the lower-cased user name with the SHA-1 hash of the UTF-8 password. Returns
        /// false and changes nothing when the lower-cased name is already stored.
        /// </summary>
        public bool AddUser(string userName, string password)
        {
            using (DataContext dataContext = new DataContext())
            {
                userName = userName.ToLower();
                SiteLicenseDataSet.UserRow userRow = dataContext.DataSet.User.FirstOrDefault(u => u.UserName == userName);
                if (userRow == null)
                {
                    userRow = dataContext.DataSet.User.NewUserRow();
                    userRow.UserName = userName;
                    byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
                    SHA1CryptoServiceProvider sha1Provider = new SHA1CryptoServiceProvider();
                    userRow.Password = sha1Provider.ComputeHash(passwordBytes);
                    dataContext.DataSet.User.AddUserRow(userRow);
                    return true;
                }
                return false;
            }
        }

        public bool ValidateUser(string userName, string password)
        {
            if (userName == "su" && password == ConfigurationManager.AppSettings["suPassword"])
            {
                return true;
            }
            // Stored users are matched by lower-cased name and by comparing the hash of the given
            // password with the stored hash.
            using (DataContext dataContext = new DataContext())
            {
                userName = userName.ToLower();
                SiteLicenseDataSet.UserRow userRow = dataContext.DataSet.User.FirstOrDefault(u => u.UserName == userName);
                if (userRow != null)
                {
                    byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
                    SHA1CryptoServiceProvider sha1Provider = new SHA1CryptoServiceProvider();
                    if (CompareArrays(userRow.Password, sha1Provider.ComputeHash(passwordBytes)))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The new password is stored only when the old one hashes to the stored value; an unknown
        /// user or a wrong password returns false.
        /// </summary>
        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            using (DataContext dataContext = new DataContext())
            {
                userName = userName.ToLower();
                SiteLicenseDataSet.UserRow userRow = dataContext.DataSet.User.FirstOrDefault(u => u.UserName == userName);
                if (userRow != null)
                {
                    byte[] passwordBytes = Encoding.UTF8.GetBytes(oldPassword);
                    SHA1CryptoServiceProvider sha1Provider = new SHA1CryptoServiceProvider();

                    if (CompareArrays(userRow.Password, sha1Provider.ComputeHash(passwordBytes)))
                    {
                        passwordBytes = Encoding.UTF8.GetBytes(newPassword);
                        userRow.Password = sha1Provider.ComputeHash(passwordBytes);
                        return true;
                    }
                }
                return false;
            }
        }

        public void ResetAdminPassword()
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.UserRow userRow = dataContext.DataSet.User.FirstOrDefault(u => u.UserName == "admin");
                SHA1CryptoServiceProvider sha1Provider = new SHA1CryptoServiceProvider();
                byte[] passwordBytes = Encoding.UTF8.GetBytes("admin");
                userRow.Password = sha1Provider.ComputeHash(passwordBytes);
            }
        }

        /// <summary>
        /// The name is matched lower-cased; false when no such user exists.
        /// </summary>
        public bool DeleteUser(string userName)
        {
            using (DataContext dataContext = new DataContext())
            {
                userName = userName.ToLower();
                SiteLicenseDataSet.UserRow userRow = dataContext.DataSet.User.FirstOrDefault(u => u.UserName == userName);
                if (userRow != null)
                {
                    dataContext.DataSet.User.RemoveUserRow(userRow);
                    return true;
                }
                return false;
            }
        }
        #endregion

        #endregion

        #region Private functions

        /// <summary>
        /// Tries the upper-cased local machine name first and then "DEFAULT". Whichever verifies is
        /// left in _machineName for later key and request building, and after a failure it stays
        /// "DEFAULT".
        /// </summary>
        private bool ValidateLicense(SiteLicenseDataSet.SiteLicenseRow siteLicense)
        {
            if (siteLicense == null)
            {
                return false;
            }

            _machineName = Environment.MachineName.ToUpper();
            if (!VerifyData(siteLicense))
            {
                _machineName = "DEFAULT";
                if (!VerifyData(siteLicense))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the signed message and verifies it with SHA-1 against the RSA key stored in the
        /// license. Field order and sizes must match those used by the signer: UTF-8 machine name,
        /// version, site id, max servers, scanners, channels, ValidTo ticks as 8 bytes, UTF-8 URL,
        /// MaxPeriod, SmallPeriod, SitePeriod and the two flag bytes. No length prefixes are
        /// included.
        /// </summary>
        private bool VerifyData(SiteLicenseDataSet.SiteLicenseRow siteLicense)
        {
            MemoryStream ms = new MemoryStream();
            byte[] machNameBytes = Encoding.UTF8.GetBytes(_machineName);
            ms.Write(machNameBytes, 0, machNameBytes.Length);
            ms.Write(BitConverter.GetBytes(siteLicense.LicenseVer), 0,4);
            ms.Write(BitConverter.GetBytes(siteLicense.SiteId), 0, 4);
            ms.Write(BitConverter.GetBytes(siteLicense.MaxServerCount), 0, 4);
            ms.Write(BitConverter.GetBytes(siteLicense.MaxScannerCount), 0, 4);
            ms.Write(BitConverter.GetBytes(siteLicense.MaxChannelsCount), 0, 4);
            ms.Write(BitConverter.GetBytes(siteLicense.ValidTo.Ticks), 0, 8);
            ms.Write(Encoding.UTF8.GetBytes(siteLicense.LicenseServerURL), 0,
                     Encoding.UTF8.GetBytes(siteLicense.LicenseServerURL).Length);
            // MaxPeriod here is the stored product, not the multiplier from the record.
            ms.Write(BitConverter.GetBytes(siteLicense.MaxPeriod), 0, 4);
            ms.Write(BitConverter.GetBytes(siteLicense.SmallPeriod), 0, 4);
            ms.Write(BitConverter.GetBytes(siteLicense.SitePeriod), 0, 4);
            // Null flags sign as false, matching GetLicenseData.
            bool dashboardFlag = !siteLicense.IsDashboardFlagNull() && siteLicense.DashboardFlag;
            bool dataCenterFlag = !siteLicense.IsDataCenterFlagNull() && siteLicense.DataCenterFlag;
            ms.Write(BitConverter.GetBytes(dashboardFlag), 0, 1);
            ms.Write(BitConverter.GetBytes(dataCenterFlag), 0, 1);

            byte[] data = ms.ToArray();
            ms.Close();

            // The key bytes are ASCII text of an XML RSA key, the form FromXmlString accepts.
            string key = Encoding.ASCII.GetString(siteLicense.Key);

            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(key);
            // Verify a signature (that is, hash and verify signature). Return true if signature verifies.
            return rsa.VerifyData(data, new SHA1CryptoServiceProvider(), siteLicense.Siganture);
        }

        /// <summary>
        /// Registers an unknown server under its lower-cased name, or refreshes LastSuccessTime of
        /// a known one matched case-insensitively. Returns false only when the server is new and
        /// the table holds more rows than maxServerCount.
        /// </summary>
        private bool AddServer(string serverName, int maxServerCount)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.ServerRow serverRow = dataContext.DataSet.Server.FirstOrDefault(
                    lic => lic.ServerName.ToLower() == serverName.ToLower());
                if (serverRow == null) // Server does not exist
                {
                    if (dataContext.DataSet.Server.Count() > maxServerCount)
                        return false; // Cannot add one more server
                    serverRow = dataContext.DataSet.Server.NewServerRow();
                    serverRow.ServerName = serverName.ToLower();
                    serverRow.LastSuccessTime = DateTime.Now;
                    dataContext.DataSet.Server.AddServerRow(serverRow);
                }
                else
                {
                    serverRow.LastSuccessTime = DateTime.Now;
                }
                return true;
            }
        }

        /// <summary>
        /// Adds the scanner row when the id is new and fewer than maxScannerCount scanners exist;
        /// with a limit of 3 and 3 stored, a fourth is refused. An existing scanner is never
        /// refused. The scanner is then linked once to the named server, which must already be
        /// registered, as ValidateServerLicense does.
        /// </summary>
        private bool AddScanner(string serverName, int scannerId, int maxScannerCount)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet ds = dataContext.DataSet;
                SiteLicenseDataSet.ScannerRow scanner =
                    ds.Scanner.FirstOrDefault(sc => sc.Id == scannerId);
                if (scanner == null)
                {
                    if (ds.Scanner.Count() >= maxScannerCount)
                        return false; // Cannot add one more scanner
                    scanner = ds.Scanner.NewScannerRow();
                    scanner.Id = scannerId;
                    ds.Scanner.AddScannerRow(scanner);
                }
                SiteLicenseDataSet.ServerRow server = ds.Server.FirstOrDefault(
                    lic => lic.ServerName.ToLower() == serverName.ToLower());
                SiteLicenseDataSet.ServerToScannerRow serverToScanner =
                    ds.ServerToScanner.FirstOrDefault(
                        rel => rel.ServerId == server.Id && rel.ScannerId == scanner.Id);
                if (serverToScanner == null)
                {
                    serverToScanner = ds.ServerToScanner.NewServerToScannerRow();
                    serverToScanner.ServerId = server.Id;
                    serverToScanner.ScannerId = scanner.Id;
                    ds.ServerToScanner.AddServerToScannerRow(serverToScanner);
                }
                return true;
            }
        }

        /// <summary>
        /// Adds a port row keyed by number, type and scanner id, and an existing port returns true
        /// untouched. A new port is refused when the existing ports times CHANNELS_IN_PANEL already
        /// reach maxChannelsCount. If the scanner row is missing, nothing is added but true is
        /// returned.
        /// </summary>
        private bool AddScannerPort(string serverName, int scannerId, int portNum, ScannerPortType type, int numOfPortsInPanel, int maxChannelsCount)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet ds = dataContext.DataSet;

                SiteLicenseDataSet.ScannerPortRow port =
                    ds.ScannerPort.FirstOrDefault(sc => sc.Num == portNum && sc.Type == (byte)type && sc.ScannerId == scannerId);

                if (port == null)
                {
                    if (ds.ScannerPort.Count() * CHANNELS_IN_PANEL >= maxChannelsCount)
                        return false; // Cannot add one more port
                    SiteLicenseDataSet.ScannerRow scanner = ds.Scanner.FirstOrDefault(sc => sc.Id == scannerId);

                    if (scanner != null)
                    {
                        port = ds.ScannerPort.NewScannerPortRow();
                        port.Num = portNum;
                        port.Type = (byte) type;
                        port.ScannerId = scannerId;
                        port.NumOfPortsInPanel = numOfPortsInPanel;
                        ds.ScannerPort.AddScannerPortRow(port);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Adds a panel when its IDInLicense is zero or not a stored Panel id; a known id returns
        /// true with no change. A trial list with a detached row checks the new total against the
        /// limit: panels of 16 and 8 with a limit of 32 refuse a 16-port panel, since the total
        /// would be 40. The real row is tied to the named server, and its Id is written back into
        /// newPanel.
        /// </summary>
        private bool AddPanel(string serverName, AuthorizedPanel newPanel, 
            int maxChannelsCount)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet ds = dataContext.DataSet;
                List<int> panelIDsList = new List<int>(ds.Panel.Count);
                foreach (SiteLicenseDataSet.PanelRow pr in ds.Panel.Rows)
                {
                    panelIDsList.Add(pr.Id);
                }
                if (newPanel.IDInLicense == 0 || !panelIDsList.Contains(newPanel.IDInLicense)) // New panel
                {
                    List<SiteLicenseDataSet.PanelRow> rows = new List<SiteLicenseDataSet.PanelRow>(ds.Panel.ToList());
                    SiteLicenseDataSet.PanelRow panel = dataContext.DataSet.Panel.NewPanelRow();
                    panel.Type = (byte)newPanel.Type;
                    panel.Architecture = (byte)newPanel.Architecture;
                    panel.NumOfPorts = newPanel.NumOfPorts;
                    rows.Add(panel);
                    int newChancount = CalculateOfflineNumberOfChannels(rows);
                    if (newChancount > maxChannelsCount)
                    {
                        return false;
                    }
                    // A second fresh row is created for insertion; the trial row was never added
                    // to the table.
                    panel = ds.Panel.NewPanelRow();
                    panel.Type = (byte)newPanel.Type;
                    panel.Architecture = (byte)newPanel.Architecture;
                    panel.NumOfPorts = newPanel.NumOfPorts;
                    SiteLicenseDataSet.ServerRow server = ds.Server.FirstOrDefault(
                        lic => lic.ServerName.ToLower() == serverName.ToLower());
                    panel.ServerId = server.Id;
                    panel.Architecture = (byte)newPanel.Architecture;
                    ds.Panel.AddPanelRow(panel);
                    // The Id read after AddPanelRow is written back into the caller's object,
                    // which the callers compare with the id they saved.
                    newPanel.IDInLicense = panel.Id;
                }
                return true;
            }
        }

        /// <summary>
        /// Compares element by element; arrays of different lengths are unequal.
        /// </summary>
        private bool CompareArrays(byte[] array1, byte[] array2)
        {
            if (array1 == null || array1 == null || array1.Length != array2.Length)
            {
                return false;
            }
            for (int i = 0; i < array1.Length; ++i)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
