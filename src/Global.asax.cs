using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace SiteLicenseServer
{
    public class Global : System.Web.HttpApplication
    {
        public const string VERSION = "5.0.0.19";
        public const string ADMIN_USER = "admin";
        public const string ADMIN_PASS = "admin";
        public const string SU_USER = "su";
        public const string SU_PASS = "supass";
        protected void Application_Start(object sender, EventArgs e)
        {
            // Creates the store file with an empty data set if it does not exist.
            DataContext.Init();

            try
            {
                // Create a default "internal" user - it has no auditing
                SiteLicenseManager.Instance.AddUser(ADMIN_USER, ADMIN_PASS);
            }
            catch (Exception)
            {
                // Fix for CR #24949
                // It should happen only when the dataset is corrupted and unreadable
                // So we are reloading the dataset in an empty one and trying again to create the user
                DataContext.ReloadDataSet();
                // A second failure is not caught and ends Application_Start with that exception.
                SiteLicenseManager.Instance.AddUser(ADMIN_USER, ADMIN_PASS);
            }
            // Started last, so that its thread first runs after the store is set up and the admin
            // user has been added.
            CentralLicenseProxy.Instance.Init();
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
