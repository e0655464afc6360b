//------------------------------------------------------------------------------
// Control fields of Edit_GroupPower (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Edit_GroupPower
{
    protected global::System.Web.UI.WebControls.TextBox powerName;
    protected global::System.Web.UI.WebControls.TextBox powerdesc;
}
