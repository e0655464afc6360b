//------------------------------------------------------------------------------
// Control fields of AddAppNavigates (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AddAppNavigates
{
    protected global::System.Web.UI.WebControls.DropDownList ddlPCNavigates;
    protected global::System.Web.UI.WebControls.CheckBox isInvokeLink;
    protected global::System.Web.UI.WebControls.CheckBox isManage;
    protected global::System.Web.UI.WebControls.CheckBox isShow;
    protected global::System.Web.UI.WebControls.TextBox linkUrl;
    protected global::System.Web.UI.WebControls.TextBox nDescription;
    protected global::System.Web.UI.WebControls.TextBox naviName;
}
