namespace SiteLicenseServer
{
    public partial class LicenseView
    {
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Button btnRequest;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.FileUpload licenceFilePath;
        protected global::System.Web.UI.WebControls.Label lblResult;
        protected global::System.Web.UI.WebControls.Button btnSet;
        protected global::System.Web.UI.WebControls.Label info;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Panel panleLicenseData;
        protected global::System.Web.UI.WebControls.Table tblSiteInfo;
        protected global::System.Web.UI.WebControls.Label lblSiteId;
        protected global::System.Web.UI.WebControls.Label lblMaxServersCount;
        protected global::System.Web.UI.WebControls.Label lblMaxScannersCount;
        protected global::System.Web.UI.WebControls.Label lblMaxChannelsCount;
        protected global::System.Web.UI.WebControls.Label lblValidTo;
        protected global::System.Web.UI.WebControls.Label lblIsOnline;
        protected global::System.Web.UI.WebControls.Label lblOnlineUrl;
        protected global::System.Web.UI.WebControls.Label lblEnableDashboard;
        protected global::System.Web.UI.WebControls.Label lblEnableDataCenter;
        protected global::System.Web.UI.WebControls.Panel panelNoLicense;
        protected global::System.Web.UI.WebControls.Label lblLicenseError;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Panel panelServer;
        protected global::System.Web.UI.WebControls.Table tblServers;
    }
}
