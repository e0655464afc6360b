//------------------------------------------------------------------------------
// Control fields of WeiXinAddGroup (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeiXinAddGroup
{
    protected global::System.Web.UI.WebControls.TextBox txtGroupName;
}
