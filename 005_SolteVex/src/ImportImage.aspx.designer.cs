//------------------------------------------------------------------------------
// Control fields of ImportImage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class ImportImage
{
    protected global::System.Web.UI.WebControls.DropDownList imageInPNavi;
}
