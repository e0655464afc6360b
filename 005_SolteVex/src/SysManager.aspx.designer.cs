//------------------------------------------------------------------------------
// Control fields of Managers_SysManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Managers_SysManager
{
    protected global::System.Web.UI.WebControls.DropDownList ddlIndustry;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAreaId;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCityId;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProvinceId;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbAddress;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbCompanyName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbFax;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbIcpNum;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbMobileSiteUrl;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbPostCode;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbShortCompanyName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbSiteName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbSiteUrl;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbTelephone;
}
