/*
 * Manages site users through a list box of names, a detail form and buttons to add, delete or
 * change a password. The form has two modes. In normal mode the name box is disabled and Change
 * Password is shown. In create mode, entered through btnAdd_Click, the name box is enabled and
 * Create and Cancel are shown. RestoreControlStates reloads the list and returns to normal mode.
 * Page_Load hides every error marker on each request, so a handler shows only the markers for its
 * own failure. Successful changes are reported in green and logged.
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
    public partial class Users : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is bound and set to the first user only on the first request. After a
            // change, the handlers rebind it through RestoreControlStates.
            if (!IsPostBack)
            {
                List<String> users = SiteLicenseManager.Instance.GetUsers();
                listUsers.DataSource = users; 
                listUsers.DataBind();
                // SelectedIndex 0 needs a non-empty list. Setting the index in code raises no
                // event, so the handler is called directly to fill the name box.
                listUsers.SelectedIndex = 0;
                listUsers_SelectedIndexChanged(this, EventArgs.Empty);

            }
            lblOldPassErr.Visible = false;
            lblUserErr.Visible = false;
            lblPass1Err.Visible = false;
            lblPass2Err.Visible = false;
            lblError.Visible = false;
            // The colour is reset to red here because NotifyAndLog turns the label green for
            // success messages.
            lblError.ForeColor = Color.Red;
        }

        protected void listUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            String val = listUsers.SelectedItem.Text;
            txtUserName.Text = val;
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            txtUserName.Text = "";
            txtUserName.Enabled = true;
            txtOldPassword.Enabled = false;
            btnDelete.Enabled = false;
            btnAdd.Enabled = false;
            btnChangePasswd.Visible = false;
            btnCreate.Visible = true;
            btnCancel.Visible = true;
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // The admin account is protected by an exact, case-sensitive match, while the
            // logged-in user check below ignores case.
            if (listUsers.SelectedItem.Text == "admin")
            {
                lblError.Visible = true;
                lblError.Text = "User 'admin' cannot be deleted";
                return;
            }
            if (listUsers.SelectedItem.Text.ToLower() == Request.ServerVariables["AUTH_USER"].ToLower())
            {
                lblError.Visible = true;
                lblError.Text = "Logged in user cannot be deleted";
                return;
            }


            if (SiteLicenseManager.Instance.DeleteUser(listUsers.SelectedItem.Text) == false)
            {
                lblError.Visible = true;
                // The name shown comes from txtUserName, which listUsers_SelectedIndexChanged
                // keeps equal to the selected item.
                lblError.Text = "Error deleting user '" + HttpUtility.HtmlEncode(txtUserName.Text) + "'";
                return;
            }
            NotifyAndLog("The user '" + txtUserName.Text + "' has been deleted"); 
            RestoreControlStates();
        }

        /// <summary>
        /// Validates in this order: name, non-empty password, matching confirmation, then the old
        /// password through ChangePassword. The first failure marks its field and returns.
        /// </summary>
        protected void btnChangePasswd_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtUserName.Text))
            {
                lblUserErr.Visible = true;
                lblError.Visible = true;
                lblError.Text = "No user is selected";
                return;
            }

            if (String.IsNullOrEmpty(txtPassword.Text))
            {
                lblPass1Err.Visible = true;
                lblError.Visible = true;
                lblError.Text = "Password cannot be empty";
                return;
            }

            if (txtPassword.Text != txtPassword2.Text)
            {
                lblPass2Err.Visible = true;
                lblError.Visible = true;
                lblError.Text = "Passwords don't match";
                return;
            }

            // Any false result from ChangePassword is reported as a wrong old password.
            if (SiteLicenseManager.Instance.ChangePassword(txtUserName.Text, txtOldPassword.Text, txtPassword.Text) == false)
            {
                lblOldPassErr.Visible = true;
                lblError.Visible = true;
                lblError.Text = "Old password is incorrect";
                return;
            }

            NotifyAndLog("The password has been changed for user '" + txtUserName.Text + "'");
            RestoreControlStates();
        }

        protected void btnCreate_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtUserName.Text))
            {
                lblUserErr.Visible = true;
                lblError.Visible = true;
                lblError.Text = "User name is empty";
                return;
            }

            List<String> users = SiteLicenseManager.Instance.GetUsers();
            // The duplicate check looks up the lowercased name (for example, Bob becomes bob) in
            // the list from GetUsers. AddUser gets the name as typed and can still refuse it.
            String userName = txtUserName.Text.ToLower();
            if (users.Contains(userName))
            {
                lblUserErr.Visible = true;
                lblError.Visible = true;
                lblError.Text = "User with a given user name already exists";
                return;
            }


            if (String.IsNullOrEmpty(txtPassword.Text))
            {
                lblPass1Err.Visible = true;
                lblError.Visible = true;
                lblError.Text = "Password cannot be empty";
                return;
            }

            if (txtPassword.Text != txtPassword2.Text)
            {
                lblPass2Err.Visible = true;
                lblError.Visible = true;
                lblError.Text = "Passwords don't match";
                return;
            }

            if (SiteLicenseManager.Instance.AddUser(txtUserName.Text, txtPassword.Text)==false)
            {
                lblError.Visible = true;
                lblError.Text = "Error creating a new user";
                return;
            }

            NotifyAndLog("User '" + txtUserName.Text + "' has been created");
            RestoreControlStates();
            // users was read before AddUser, so users.Count - 1 is the last index of the old list
            // (2 when there were three users), applied to the rebound list.
            listUsers.SelectedIndex = users.Count - 1;
            listUsers_SelectedIndexChanged(this, EventArgs.Empty);
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            RestoreControlStates();
        }

        /// <summary>
        /// The label text is HTML-encoded for display, while the log receives the raw message.
        /// </summary>
        private void NotifyAndLog(string message)
        {
            lblError.ForeColor = Color.Green;
            lblError.Visible = true;
            lblError.Text = HttpUtility.HtmlEncode(message);
            using (var logger = new Logger(System.IO.FileAccess.Write))
                logger.WriteLog(Request.ServerVariables["AUTH_USER"], message);
        }

        /// <summary>
        /// Rebinds the list from GetUsers, selects the first user and switches the form back to
        /// normal mode. It is called after each successful change and by Cancel.
        /// </summary>
        private void RestoreControlStates()
        {
            listUsers.DataSource = SiteLicenseManager.Instance.GetUsers();
            listUsers.DataBind();
            listUsers.SelectedIndex = 0;
            listUsers_SelectedIndexChanged(this, EventArgs.Empty);
            txtUserName.Enabled = false;
            txtOldPassword.Enabled = true;
            btnDelete.Enabled = true;
            btnAdd.Enabled = true;
            btnChangePasswd.Visible = true;
            btnCreate.Visible = false;
            btnCancel.Visible = false;
        }
    }
}
