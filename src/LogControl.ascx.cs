/*
 * On every request, opens the log for reading and binds the records from ReadLogFields to the
 * grid, with binding done inside the using block before the logger is disposed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SiteLicenseServer;

namespace SiteLicenseServer
{
    public partial class LogControl : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            PrintLog();
        }

        private void PrintLog()
        {
            using (var logger = new Logger(System.IO.FileAccess.Read))
            {
                gridViewLog.DataSource = logger.ReadLogFields();
                gridViewLog.DataBind();
            }
        }
    }
}
