//------------------------------------------------------------------------------
// Control fields of Admin_Controls_EIMS_EquelData (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Controls_EIMS_EquelData
{
    protected global::System.Web.UI.WebControls.CheckBox equelApp;
    protected global::System.Web.UI.WebControls.CheckBox equelMobile;
    protected global::System.Web.UI.WebControls.CheckBox equelPc;
    protected global::System.Web.UI.WebControls.CheckBox equelWeixin;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdApp;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDevice;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdMobile;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPC;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWeixin;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl typesAppSpan;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl typesMobileSpan;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl typesPCSpan;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl typesWeixinSpan;
}
