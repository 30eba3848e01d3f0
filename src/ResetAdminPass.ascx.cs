/*
 * Resets the admin account's password through the license manager when the button is clicked.
 * Shows a green confirmation that includes the default password, and logs the message without the
 * password under the authenticated user.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using SiteLicenseServer;


namespace SiteLicenseServer
{
    public partial class ResetAdminPass : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnResetPasswd_Click(object sender, EventArgs e)
        {
            SiteLicenseManager.Instance.ResetAdminPassword();
            string message = String.Format("Password for user '{0}' has been successfully reset to default", "admin");
            lblError.ForeColor = Color.Green;
            lblError.Visible = true;
            lblError.Text = message + ": admin";
            using (var logger = new Logger(System.IO.FileAccess.Write))
                logger.WriteLog(Request.ServerVariables["AUTH_USER"], message);
        }
    }
}
