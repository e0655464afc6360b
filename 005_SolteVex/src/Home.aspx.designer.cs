//------------------------------------------------------------------------------
// Control fields of Home (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Home
{
    protected global::System.Web.UI.WebControls.DropDownList SelectLanguage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl bottomLastBackdate;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl bottomSpaceDay;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAPP;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divM;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divWX;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lastBackdate;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl navisAPPList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl navisList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl navisMobileList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl navisPCList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl navisWeiXinList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spContentQuality;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spExpireTime;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spHomeCompanyName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spInstallCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMeshIntegrateAssess;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spMeshMarketQuality;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spOpenTime;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spaceDay;
}
