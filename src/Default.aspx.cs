using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace SiteLicenseServer
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            imgLogo.ImageUrl = "~/Brands/logo" + ConfigurationManager.AppSettings["brand"].ToLower() + ".png";
            lblCopyright.Text = ConfigurationManager.AppSettings["copyright"];

            if (!this.IsPostBack)
            {
                // Runs only on the first request, so on postbacks the multi-view keeps its index.
                // User su gets view 3 with the menu hidden.
                if (Request.ServerVariables["AUTH_USER"] == "su")
                {
                    menuMain.Visible = false;
                    multyView.ActiveViewIndex = 3;
                }
                else
                    multyView.ActiveViewIndex = 0;
            }
            Literal2.Text = "Version: " + Global.VERSION;
        }

        protected void btnLogout_Click(object sender, EventArgs e)
        {
            Session.Abandon();
            System.Web.Security.FormsAuthentication.SignOut();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }

        protected void menuMain_MenuItemClick(object sender, MenuEventArgs e)
        {
            multyView.ActiveViewIndex = Int32.Parse(menuMain.SelectedValue);
        }
    }
}
