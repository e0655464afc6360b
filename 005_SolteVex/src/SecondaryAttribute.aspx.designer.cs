//------------------------------------------------------------------------------
// Control fields of SecondaryAttribute (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SecondaryAttribute
{
    protected global::System.Web.UI.WebControls.DropDownList typeList;
}
