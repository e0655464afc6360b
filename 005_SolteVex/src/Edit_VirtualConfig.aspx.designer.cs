//------------------------------------------------------------------------------
// Control fields of Admin_Edit_VirtualConfig (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_VirtualConfig
{
    protected global::System.Web.UI.WebControls.DropDownList tbAccount;
    protected global::System.Web.UI.WebControls.TextBox tbFixedPrice;
    protected global::System.Web.UI.WebControls.TextBox tbScalePrice;
    protected global::System.Web.UI.WebControls.DropDownList tbSelctPrice;
}
