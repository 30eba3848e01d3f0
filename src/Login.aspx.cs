/*
 * Code-behind of the login page: it shows the logo for the configured brand, checks the Login
 * control's credentials with SiteLicenseManager, and on success issues the forms-authentication
 * ticket and redirects.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SiteLicenseServer
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A brand setting of "Blue" gives "~/Brands/logoblue.png"; if the setting is missing,
            // ToLower throws.
            imgLogo.ImageUrl = "~/Brands/logo" + ConfigurationManager.AppSettings["brand"].ToLower() + ".png";
        }

        protected void ctrlLogin_Authenticate(object sender, AuthenticateEventArgs e)
        {
            if (SiteLicenseManager.Instance.ValidateUser(ctrlLogin.UserName, ctrlLogin.Password))
            {
                e.Authenticated = true;
            }
            else
            {
                e.Authenticated = false;
            }
        }
        protected void ctrlLogin_LoggedIn(object sender, EventArgs e)
        {
            // RememberMeSet makes the authentication cookie persistent; the redirect goes to the
            // return URL or to the default page.
            FormsAuthentication.RedirectFromLoginPage(ctrlLogin.UserName, ctrlLogin.RememberMeSet);
        }
    }
}
