namespace SiteLicenseServer
{
    public partial class ResetAdminPass
    {
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Button btnResetPasswd;
        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
