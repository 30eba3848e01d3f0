/*
 * Gives the tests a known store. Empty runs DataContext.Init and then ReloadDataSet. Each Add
 * method opens its own DataContext, adds typed rows to its data set and, for servers and panels,
 * returns the new row's Id. The tests rely on rows added inside one using block being there in the
 * next DataContext.
 */
using System;
using System.Text;

namespace SiteLicenseServer.Tests
{
    /// <summary>
    /// Puts rows in the store the way the license service leaves them
    /// </summary>
    internal static class Store
    {
        public static void Empty()
        {
            // Init runs before ReloadDataSet; the store tests show ReloadDataSet leaving no users
            // and no servers.
            DataContext.Init();
            DataContext.ReloadDataSet();
        }

        public static int AddServer(string name)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.ServerRow row = dataContext.DataSet.Server.NewServerRow();
                row.ServerName = name;
                // LastSuccessTime is set to now, as for a server that has just reported.
                row.LastSuccessTime = DateTime.Now;
                dataContext.DataSet.Server.AddServerRow(row);
                // Id is read after AddServerRow, once the table has assigned it; a store test
                // checks that two servers get different Ids.
                return row.Id;
            }
        }

        public static void AddScanner(int scannerId, int portNum, params int[] serverIds)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet ds = dataContext.DataSet;
                SiteLicenseDataSet.ScannerRow scanner = ds.Scanner.NewScannerRow();
                // Scanner Ids come from the caller, not from the table, so each test picks its
                // own.
                scanner.Id = scannerId;
                ds.Scanner.AddScannerRow(scanner);
                // Adds one link row per server Id, so a scanner linked to several servers can
                // outlive removing one of them.
                foreach (int serverId in serverIds)
                {
                    SiteLicenseDataSet.ServerToScannerRow link = ds.ServerToScanner.NewServerToScannerRow();
                    link.ServerId = serverId;
                    link.ScannerId = scannerId;
                    ds.ServerToScanner.AddServerToScannerRow(link);
                }
                // Each scanner gets one PP port numbered portNum, with NumOfPortsInPanel set to
                // 24.
                SiteLicenseDataSet.ScannerPortRow port = ds.ScannerPort.NewScannerPortRow();
                port.Num = portNum;
                port.Type = (byte)ScannerPortType.PP;
                port.ScannerId = scannerId;
                port.NumOfPortsInPanel = 24;
                ds.ScannerPort.AddScannerPortRow(port);
            }
        }

        public static int AddPanel(int serverId, int numOfPorts)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.PanelRow row = dataContext.DataSet.Panel.NewPanelRow();
                row.ServerId = serverId;
                row.NumOfPorts = numOfPorts;
                dataContext.DataSet.Panel.AddPanelRow(row);
                // Id is read after the add; a store test checks that it isn't zero.
                return row.Id;
            }
        }

        /// <summary>
        /// Stores a site license that does not verify: its key is no key
        /// </summary>
        public static void AddLicense(string licenseServerUrl)
        {
            using (DataContext dataContext = new DataContext())
            {
                SiteLicenseDataSet.SiteLicenseRow row = dataContext.DataSet.SiteLicense.NewSiteLicenseRow();
                row.LicenseVer = 5;
                row.SiteId = 7;
                row.SiteName = "site";
                row.ValidTo = DateTime.Now.AddDays(30);
                row.IsOnline = true;
                row.MaxServerCount = 2;
                row.MaxScannerCount = 2;
                row.MaxChannelsCount = 48;
                row.SmallPeriod = 10;
                row.MaxPeriod = 60;
                // The URL is the only field taken from the caller; the sync test points it at the
                // central service and later changes it in the stored row.
                row.LicenseServerURL = licenseServerUrl;
                row.Key = Encoding.ASCII.GetBytes("no key");
                row.Siganture = new byte[] { 1, 2, 3 };
                dataContext.DataSet.SiteLicense.AddSiteLicenseRow(row);
            }
        }
    }
}
