//------------------------------------------------------------------------------
// Control fields of Admin_StandardSite_SiteView (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_StandardSite_SiteView
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl iframeWeb;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl e_released;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgQrCodeMobil;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgQrCodeWechart;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl qrCodeWechartTxt;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgQrCodeAndroid;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgQrCodeIOS;
    protected global::System.Web.UI.WebControls.HiddenField HidFile;
    protected global::System.Web.UI.WebControls.HiddenField hidAction;
    protected global::System.Web.UI.WebControls.HiddenField hidSiteId;
    protected global::System.Web.UI.WebControls.HiddenField hidTempUrl;
    protected global::System.Web.UI.WebControls.HiddenField hidIsAllPage;
    protected global::System.Web.UI.WebControls.HiddenField hidIsDesign;
    protected global::System.Web.UI.WebControls.HiddenField hidIsRelease;
    protected global::System.Web.UI.WebControls.HiddenField hidIsReleased;
    protected global::System.Web.UI.WebControls.HiddenField hidMtType;
    protected global::System.Web.UI.WebControls.HiddenField hidPCStatus;
    protected global::System.Web.UI.WebControls.HiddenField hidMobStatus;
    protected global::System.Web.UI.WebControls.HiddenField hidWeCharStatus;
    protected global::System.Web.UI.WebControls.HiddenField hidAppStatus;
    protected global::System.Web.UI.WebControls.HiddenField hidAppId;
    protected global::System.Web.UI.WebControls.HiddenField hidWxId;
}
