namespace SiteLicenseServer
{
    public partial class LogControl
    {
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.GridView gridViewLog;
    }
}
