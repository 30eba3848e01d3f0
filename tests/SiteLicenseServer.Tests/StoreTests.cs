/*
 * Calls SiteLicenseManager, LicenseService and Logger directly and checks the rows that
 * DataContext shows afterwards, each test on a store the constructor empties. The assembly
 * attribute turns off parallel runs for all test classes, since they share one store and the
 * manager singleton. Scanner, port and panel removals check what each removal takes along with it.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SiteLicenseServer.Tests
{
    /// <summary>
    /// The data store, users, removals and the action log, on an emptied store
    /// </summary>
    public class StoreTests
    {
        /// <summary>
        /// The manager is the shared singleton, while each test instance makes its own
        /// LicenseService.
        /// </summary>
        private readonly SiteLicenseManager m_manager = SiteLicenseManager.Instance;
        private readonly LicenseService m_service = new LicenseService();

        public StoreTests()
        {
            Store.Empty();
        }

        [Fact]
        public void UsersAreAddedValidatedChangedAndDeleted()
        {
            Assert.True(m_manager.AddUser("Bob", "secret"));
            // User names compare without case: bob clashes with Bob, BOB validates, and GetUsers
            // gives the name back as bob.
            Assert.False(m_manager.AddUser("bob", "other"));
            Assert.True(m_manager.ValidateUser("BOB", "secret"));
            Assert.False(m_manager.ValidateUser("bob", "other"));

            // A wrong old password leaves the old password working.
            Assert.False(m_manager.ChangePassword("bob", "wrong", "new"));
            Assert.True(m_manager.ValidateUser("bob", "secret"));
            Assert.True(m_manager.ChangePassword("bob", "secret", "new"));
            Assert.True(m_manager.ValidateUser("bob", "new"));

            Assert.Equal(new[] { "bob" }, m_manager.GetUsers());
            Assert.True(m_manager.DeleteUser("bob"));
            // Deleting the same user a second time returns false.
            Assert.False(m_manager.DeleteUser("bob"));
            Assert.False(m_manager.ValidateUser("bob", "new"));
        }

        [Fact]
        public void ResetAdminPasswordRestoresTheDefault()
        {
            m_manager.AddUser(Global.ADMIN_USER, Global.ADMIN_PASS);
            m_manager.ChangePassword(Global.ADMIN_USER, Global.ADMIN_PASS, "changed");
            Assert.False(m_manager.ValidateUser(Global.ADMIN_USER, Global.ADMIN_PASS));

            // ResetAdminPassword needs no old password and brings back Global.ADMIN_PASS.
            m_manager.ResetAdminPassword();

            Assert.True(m_manager.ValidateUser(Global.ADMIN_USER, Global.ADMIN_PASS));
        }

        [Fact]
        public void RowsAndNewIdsSurviveEachUseOfTheStore()
        {
            int first = Store.AddServer("first");
            int second = Store.AddServer("second");
            int firstPanel = Store.AddPanel(first, 8);
            int secondPanel = Store.AddPanel(second, 8);

            // Each row gets a different Id even though every Add opened its own DataContext, and
            // panel Ids aren't zero.
            Assert.NotEqual(first, second);
            Assert.NotEqual(firstPanel, secondPanel);
            Assert.NotEqual(0, firstPanel);
            using (DataContext dataContext = new DataContext())
            {
                // Servers come back in the order they were added.
                Assert.Equal(new[] { "first", "second" }, dataContext.DataSet.Server.Select(s => s.ServerName));
                Assert.Equal(2, dataContext.DataSet.Panel.Count);
            }
        }

        [Fact]
        public void ReloadDataSetEmptiesTheStore()
        {
            m_manager.AddUser("bob", "secret");
            Store.AddServer("server");

            // ReloadDataSet on its own, without Init, drops both users and servers.
            DataContext.ReloadDataSet();

            Assert.Empty(m_manager.GetUsers());
            Assert.Empty(m_manager.GetServersAndScanners());
        }

        [Fact]
        public void RemoveServerDropsTheScannersLeftWithoutAServer()
        {
            int kept = Store.AddServer("kept");
            // Server names match without case, so RemoveServer("REMOVED") removes this server.
            int removed = Store.AddServer("Removed");
            // Scanner 1 is linked to both servers; scanners 2 and 3 are linked only to the removed
            // one.
            Store.AddScanner(1, 0, kept, removed);
            Store.AddScanner(2, 0, removed);
            Store.AddScanner(3, 1, removed);

            m_service.RemoveServer("REMOVED");

            // Scanners 2 and 3 lose their last server and go with their ports, while scanner 1
            // stays with its port.
            Assert.Equal(new[] { "kept" }, m_manager.GetServersAndScanners().Keys);
            Assert.Equal(new[] { 1 }, m_manager.GetServersAndScanners()["kept"]);
            using (DataContext dataContext = new DataContext())
            {
                Assert.Equal(new[] { 1 }, dataContext.DataSet.Scanner.Select(s => s.Id));
                Assert.Equal(new[] { 1 }, dataContext.DataSet.ScannerPort.Select(p => p.ScannerId));
            }
        }

        [Fact]
        public void RemoveScannerAndPortTakeWhatHangsOnThem()
        {
            int server = Store.AddServer("server");
            Store.AddScanner(1, 0, server);
            Store.AddScanner(2, 0, server);

            // The CC call matches no port, since AddScanner makes only PP ports; the PP call
            // removes scanner 1's port 0 and keeps the scanner.
            m_service.RemoveScannerPort("server", 1, ScannerPortType.CC, 0);
            m_service.RemoveScannerPort("server", 1, ScannerPortType.PP, 0);
            // Removing scanner 2 takes its port too, so no port rows remain.
            m_service.RemoveScanner(2);

            Assert.Equal(new[] { 1 }, m_manager.GetServersAndScanners()["server"]);
            using (DataContext dataContext = new DataContext())
            {
                Assert.Equal(new[] { 1 }, dataContext.DataSet.Scanner.Select(s => s.Id));
                Assert.Equal(0, dataContext.DataSet.ScannerPort.Count);
            }
        }

        [Fact]
        public void RemovePanelsOneByOneOrByServer()
        {
            int first = Store.AddServer("first");
            int second = Store.AddServer("second");
            int single = Store.AddPanel(first, 8);
            Store.AddPanel(second, 8);
            Store.AddPanel(second, 16);
            int kept = Store.AddPanel(first, 24);

            // One panel is removed by Id and both of server second's panels by its name in upper
            // case, leaving only first's 24-port panel.
            m_service.RemoveOfflinePanel(single);
            m_service.RemoveOfflinePanelsOfServer("SECOND");

            using (DataContext dataContext = new DataContext())
            {
                Assert.Equal(new[] { kept }, dataContext.DataSet.Panel.Select(p => p.Id));
            }
        }

        [Fact]
        public void LogIsReadBackNewestFirst()
        {
            // The writer is disposed before the reader opens the log, so both entries have been
            // written.
            using (Logger logger = new Logger(FileAccess.Write))
            {
                logger.WriteLog("alice", "older");
                // A line break in a message leaves a line that is no entry
                logger.WriteLog("bob", "newer\nsecond line");
            }

            using (Logger logger = new Logger(FileAccess.Read))
            {
                // Take(2) keeps the two newest entries, since the log may hold older ones; bob's
                // message reads back as newer alone.
                var entries = logger.ReadLogFields().Take(2).ToList();
                Assert.Equal(new[] { "bob", "alice" }, entries.Select(e => e.UserName));
                Assert.Equal(new[] { "newer", "older" }, entries.Select(e => e.Message));
                // Newest first means the dates don't rise down the list.
                Assert.True(entries[0].Date >= entries[1].Date);
            }
        }
    }
}
