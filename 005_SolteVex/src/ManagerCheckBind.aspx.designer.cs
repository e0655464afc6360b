//------------------------------------------------------------------------------
// Control fields of Admin_ManagerCheckBind (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_ManagerCheckBind
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl aSendCheck;
    protected global::System.Web.UI.WebControls.TextBox ainmobile;
    protected global::System.Web.UI.WebControls.Label alabelcode;
    protected global::System.Web.UI.WebControls.Label alabelmobile;
    protected global::System.Web.UI.WebControls.Label bbindcontent;
    protected global::System.Web.UI.WebControls.Label bbindtip;
    protected global::System.Web.UI.WebControls.Label bchange;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl binded;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl binding;
    protected global::System.Web.UI.WebControls.Label title;
}
