/*
 * Checks what the site's start leaves behind: a store holding broken XML in the site assembly's
 * machine-scoped isolated storage ends up holding only the admin user once Application_Start has
 * run. The central license sync also writes the central service's answer and the online flag into
 * the license data. The constructor empties the store before each test. The sync test polls
 * GetLicenseData through WaitFor until the expected state shows up.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using Xunit;

namespace SiteLicenseServer.Tests
{
    /// <summary>
    /// What the site's start sets going: the store, the admin user and the central license sync
    /// </summary>
    public class SiteStartTests : IDisposable
    {
        /// <summary>
        /// The message the sync test expects from the central service for the license that
        /// Store.AddLicense stores.
        /// </summary>
        private const string REFUSAL = "The license server refuses to reissue the license";

        public SiteStartTests()
        {
            // Each test starts on an emptied store, so rows left by other tests can't change the
            // user list or the license data.
            Store.Empty();
        }

        public void Dispose()
        {
            // Lets the scheduling thread end, so that it doesn't keep the test run alive
            CentralLicenseProxy.Instance.StopScheduler();
        }

        [Fact]
        public void StartResetsACorruptedStoreAndCreatesAdmin()
        {
            // The store is picked by the site assembly's code base as evidence, so this opens the
            // store file that the site reads, not a store for the test assembly.
            Url siteAssembly = new Url(typeof(DataContext).Assembly.CodeBase);
            using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.Machine | IsolatedStorageScope.Assembly, null, siteAssembly))
            using (StreamWriter writer = new StreamWriter(new IsolatedStorageFileStream("DataStore.xml", FileMode.Create, store)))
            {
                // The XML stops in the middle of an element, so it can't be read; FileMode.Create
                // drops any earlier content first.
                writer.Write("<SiteLicenseDataSet><User><UserName>");
            }

            // Application_Start is a non-public instance method, so reflection calls it with the
            // usual sender and EventArgs pair.
            typeof(Global).GetMethod("Application_Start", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new Global(), new object[] { this, EventArgs.Empty });

            Assert.Equal(new[] { Global.ADMIN_USER }, SiteLicenseManager.Instance.GetUsers());
            Assert.True(SiteLicenseManager.Instance.ValidateUser(Global.ADMIN_USER, Global.ADMIN_PASS));
        }

        [Fact]
        public void SyncStoresTheCentralServiceAnswerAndTheOnlineStatus()
        {
            // The port comes from CENTRAL_LICENSE_PORT and falls back to 8090 when that variable
            // isn't set.
            string port = Environment.GetEnvironmentVariable("CENTRAL_LICENSE_PORT") ?? "8090";
            Store.AddLicense("http://127.0.0.1:" + port);

            CentralLicenseProxy.Instance.Init();
            // The test waits until Message is not null, which is when an answer has been stored.
            SiteLicenseManager.LicenseData data = WaitFor(d => d.Message != null);
            Assert.Equal(REFUSAL, data.Message);
            Assert.True(data.IsOnline);

            // The license's URL changes to a port where nothing answers
            using (DataContext dataContext = new DataContext())
            {
                dataContext.DataSet.SiteLicense.Rows[0]["LicenseServerURL"] = "http://127.0.0.1:1";
            }
            CentralLicenseProxy.Instance.Init();
            // WaitFor returns its last read even if the condition never held, so a status that
            // stays online fails this assertion.
            Assert.False(WaitFor(d => !d.IsOnline).IsOnline);
        }

        /// <summary>
        /// Reads the license data up to 301 times, with 100 ms between reads, about 30 seconds in
        /// all. It returns the first read that meets the condition, or else the last one.
        /// </summary>
        private static SiteLicenseManager.LicenseData WaitFor(Func<SiteLicenseManager.LicenseData, bool> condition)
        {
            SiteLicenseManager.LicenseData data = SiteLicenseManager.Instance.GetLicenseData();
            for (int i = 0; i < 300 && !condition(data); i++)
            {
                Thread.Sleep(100);
                data = SiteLicenseManager.Instance.GetLicenseData();
            }
            return data;
        }
    }
}
