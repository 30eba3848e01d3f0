namespace SiteLicenseServer
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm formFrame;
        protected global::System.Web.UI.WebControls.Table tblTitle;
        protected global::System.Web.UI.WebControls.Image imgLogo;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Table tbl;
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.LoginName LoginName1;
        protected global::System.Web.UI.WebControls.LinkButton btnLogout;
        protected global::System.Web.UI.WebControls.Literal Literal2;
        protected global::System.Web.UI.WebControls.Menu menuMain;
        protected global::System.Web.UI.WebControls.MultiView multyView;
        protected global::System.Web.UI.WebControls.View viewLicense;
        protected global::System.Web.UI.WebControls.View viewLog;
        protected global::SiteLicenseServer.LogControl LogControl1;
        protected global::System.Web.UI.WebControls.View viewUsers;
        protected global::System.Web.UI.WebControls.View viewReset;
        protected global::SiteLicenseServer.ResetAdminPass resetAdminPass;
        protected global::System.Web.UI.WebControls.Label lblCopyright;
    }
}
