//------------------------------------------------------------------------------
// Control fields of AddSecondaryAttribute (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AddSecondaryAttribute
{
    protected global::System.Web.UI.WebControls.TextBox txtProperty;
}
