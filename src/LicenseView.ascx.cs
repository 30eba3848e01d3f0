/*
 * Lets a user upload a license, download a license request and remove registered servers, and
 * shows the current license and its servers with their scanners and channels. Page_Load calls
 * PrintLicenseInfo on every request, and the click handlers call it again after changing data so
 * the display shows the change. The server table and its Delete buttons are rebuilt each time,
 * which keeps their click events wired on postback. Uploads, failed uploads and removals are
 * logged with the authenticated user name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using SiteLicenseServer;

namespace SiteLicenseServer
{
    public partial class LicenseView : System.Web.UI.UserControl
    {
        /// <summary>
        /// Delete button IDs are this prefix plus the server name, so btnDelete_Click can recover
        /// the name; for example, btnDeleteSRV1 yields SRV1.
        /// </summary>
        const string BTN_DELETE_PREFIX = "btnDelete";

        /// <summary>
        /// Runs on postbacks too, so the dynamic Delete buttons exist before their click events are
        /// raised.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            PrintLicenseInfo();
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            // A missing or empty upload stops here and leaves the current license untouched.
            if (licenceFilePath.PostedFile == null || licenceFilePath.PostedFile.ContentLength == 0)
            {
                lblResult.Text = "No license file has been provided";
                lblResult.ControlStyle.ForeColor = Color.Red;
                return;
            }

            // Get the uploaded file data
            int len = licenceFilePath.PostedFile.ContentLength;
            byte[] buf = new byte[len];
            // The upload is read into a buffer sized from ContentLength and decoded as UTF-8 text.
            licenceFilePath.PostedFile.InputStream.Read(buf, 0, len);
            string license = System.Text.Encoding.UTF8.GetString(buf);
            // The mode-change notice is hidden first and shown again only if this upload changes
            // the server mode.
            info.Visible = false;

            bool serverModeChanged = false;
            // When serverModeChanged comes back true, the notice asks for a resume from server on
            // the scanners.
            if (SiteLicenseManager.Instance.SetNewLicense(license, out serverModeChanged))
            {
                lblResult.Text = "The new license has been set";
                lblResult.ControlStyle.ForeColor = Color.Green;

                if (serverModeChanged)
                {
                    info.Visible = true;
                    info.Text = "Server mode changed from offline to online, in order to synchronize the server with the scanners perform &quot;resume from server&quot; for all scanners";
                    info.ControlStyle.ForeColor = Color.Red;
                }

                using (var logger = new Logger(System.IO.FileAccess.Write))
                    logger.WriteLog(Request.ServerVariables["AUTH_USER"], "The new license has been set");
            }
            else
            {
                lblResult.Text = "The license file is corrupted";
                lblResult.ControlStyle.ForeColor = Color.Red;
                using (var logger = new Logger(System.IO.FileAccess.Write))
                    logger.WriteLog(Request.ServerVariables["AUTH_USER"], "Tried to set a corrupted license");
            }
            // Redraws the panels, because Page_Load already drew them from the old license earlier
            // in this request.
            PrintLicenseInfo();
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // Only a Button whose ID contains the prefix is handled, and the server name is the ID
            // without its first nine characters.
            if (btn != null && btn.ID.IndexOf(BTN_DELETE_PREFIX) >= 0)
            {
                string serverName = btn.ID.Substring(BTN_DELETE_PREFIX.Length);
                SiteLicenseManager.Instance.RemoveServer(serverName);
                using (var logger = new Logger(System.IO.FileAccess.Write))
                    logger.WriteLog(Request.ServerVariables["AUTH_USER"], "Server license '" + serverName + "' has been removed");
            }

            // Rebuilds the table so the removed server's column and button disappear.
            PrintLicenseInfo();            
        }

        /// <summary>
        /// Shows the error panel and hides the data panel when no license is set or it fails
        /// validation. Otherwise it fills the data panel and shows any license message in the error
        /// panel. The server table is built on every path.
        /// </summary>
        private void PrintLicenseInfo()
        {
            if (SiteLicenseManager.Instance.LicenseExists() == false)
            {
                panelNoLicense.Visible = true;
                panleLicenseData.Visible = false;
                lblLicenseError.Text = "No license set";
                BuildServerTable();
                return;
            }

            if (SiteLicenseManager.Instance.ValidateLicense() == false)
            {
                panelNoLicense.Visible = true;
                panleLicenseData.Visible = false;
                lblLicenseError.Text = "The license is not valid";
                BuildServerTable();
                return;
            }

            // license exists and is valid
            SiteLicenseManager.LicenseData info = SiteLicenseManager.Instance.GetLicenseData();
            // A valid license can still carry a message, which is shown in the error panel next to
            // the data.
            if (string.IsNullOrEmpty(info.Message))
            {            
                panelNoLicense.Visible = false;
            }
            else
            {
                panelNoLicense.Visible = true;
                lblLicenseError.Text = info.Message;
            }
            
            panleLicenseData.Visible = true;
            lblSiteId.Text = info.SiteId.ToString();
            lblMaxServersCount.Text = string.Format("{0} of {1} allowed", info.ServersCount, info.MaxServersCount);
            // A count above its licensed maximum turns red (for example, 5 of 4 allowed). An equal
            // count stays black.
            lblMaxServersCount.ControlStyle.ForeColor = (info.ServersCount > info.MaxServersCount ? Color.Red : Color.Black);
            lblMaxScannersCount.Text = string.Format("{0} of {1} allowed", info.ScannersCount, info.MaxScannersCount);
            lblMaxScannersCount.ControlStyle.ForeColor = (info.ScannersCount > info.MaxScannersCount) ? Color.Red : Color.Black; 
            lblMaxChannelsCount.Text = string.Format("{0} of {1} allowed", info.ChannelsCount, info.MaxChannelsCount);
            lblMaxChannelsCount.ControlStyle.ForeColor = (info.ChannelsCount > info.MaxChannelsCount) ? Color.Red : Color.Black;
            lblValidTo.Text = info.ValidTo.ToShortDateString();
            if (info.ValidTo < DateTime.Now)
            {
                lblValidTo.Text += "; Expired";
                lblValidTo.ControlStyle.ForeColor = Color.Red;
            }

            lblIsOnline.Text = info.IsOnline ? "Online" : "Offline";            
            lblOnlineUrl.Text = info.IsOnline ? info.OnlineUrl : "None";
            lblEnableDashboard.Text = info.DashboardFlag ? "Yes" : "No";
            lblEnableDataCenter.Text = info.DataCenterFlag ? "Yes" : "No";
                        
            BuildServerTable();
       }

        /// <summary>
        /// Builds a transposed table: four rows labelled Servers, Scanners, Channels and Action,
        /// one column per server, with the rows alternating between two background colours. Scanner
        /// numbers are stacked with &lt;br&gt; in a single cell.
        /// </summary>
        private void BuildServerTable()
        {
            tblServers.Rows.Clear();
            // Both dictionaries are keyed by server name. Each server in the scanner map is looked
            // up in the channel map, so every such server needs a channel entry.
            Dictionary<String,List<int>> serversToScanners = SiteLicenseManager.Instance.GetServersAndScanners();
            Dictionary<String,int> serverChannels = SiteLicenseManager.Instance.GetServerChannels();
            Color[] rowColor = new Color[2] {Color.FromArgb(0xf7f7de), Color.White}; 
            TableRow header1 = new TableRow();
            tblServers.Rows.Add(header1);
            header1.BackColor = rowColor[0];
            TableRow header2 = new TableRow();
            tblServers.Rows.Add(header2);
            header2.BackColor = rowColor[1];
            TableRow header3 = new TableRow();
            tblServers.Rows.Add(header3);
            header3.BackColor = rowColor[0];
            TableRow header4 = new TableRow();
            tblServers.Rows.Add(header4);
            header4.BackColor = rowColor[1];
            TableHeaderCell headerCell1 = new TableHeaderCell();
            headerCell1.Text = "Servers:";
            headerCell1.HorizontalAlign = HorizontalAlign.Left;
            header1.Cells.Add(headerCell1);
            headerCell1 = new TableHeaderCell();
            headerCell1.Text = "Scanners:";
            headerCell1.VerticalAlign = VerticalAlign.Top;
            headerCell1.HorizontalAlign = HorizontalAlign.Left;
            header2.Cells.Add(headerCell1);
            headerCell1 = new TableHeaderCell();
            headerCell1.Text = "Channels:";
            headerCell1.VerticalAlign = VerticalAlign.Top;
            headerCell1.HorizontalAlign = HorizontalAlign.Left;
            header3.Cells.Add(headerCell1);
            headerCell1 = new TableHeaderCell();
            headerCell1.Text = "Action:";
            headerCell1.HorizontalAlign = HorizontalAlign.Left;
            header4.Cells.Add(headerCell1);
            foreach (var serverName in serversToScanners.Keys)
            {
                TableCell cell = new TableCell();
                header1.Cells.Add(cell);
                // Server names are HTML-encoded, while the scanner cells are built only from
                // integers.
                cell.Text = HttpUtility.HtmlEncode(serverName);
                TableCell scannersCell = new TableCell();
                header2.Cells.Add(scannersCell);
                string scanners = "";
                foreach (int scanner in serversToScanners[serverName])
                {
                    scanners += scanner.ToString() + "<br>";
                }
                scannersCell.Text = scanners;
                scannersCell.VerticalAlign = VerticalAlign.Top;

                TableCell channelsCell = new TableCell();
                header3.Cells.Add(channelsCell);
                channelsCell.Text = serverChannels[serverName].ToString();
                channelsCell.VerticalAlign = VerticalAlign.Top;

                TableCell ctrlCell = new TableCell();
                header4.Cells.Add(ctrlCell);
                Button btn = new Button();
                // The ID carries the server name so the shared handler knows which server to
                // remove. The client confirm dialog must return true before the postback is sent.
                btn.ID = BTN_DELETE_PREFIX + serverName;
                btn.Text = "Delete";
                btn.Click += new EventHandler(this.btnDelete_Click);
                btn.OnClientClick = "return confirm('Are you sure deleting server " + HttpUtility.JavaScriptStringEncode(serverName) + "?');";
                ctrlCell.Controls.Add(btn);
            }
        }


        /// <summary>
        /// Sends the license request text as a downloadable License.req file. Response.End stops
        /// the page so no page markup follows the text.
        /// </summary>
        protected void btnRequest_Click(object sender, EventArgs e)
        {
            Response.AppendHeader("content-disposition", "attachment; filename=License.req");
            Response.ContentType = "text/plain";
            Response.Write(SiteLicenseManager.Instance.GetLicenseRequest());
            Response.End();
        }
    }
}
