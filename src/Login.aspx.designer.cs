namespace SiteLicenseServer
{
    public partial class Login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm formLogin;

        protected global::System.Web.UI.WebControls.Image imgLogo;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.WebControls.Login ctrlLogin;

        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
