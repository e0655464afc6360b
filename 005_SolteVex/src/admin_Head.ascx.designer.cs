//------------------------------------------------------------------------------
// Control fields of Head (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Head
{
    protected global::System.Web.UI.WebControls.Label lblCompany;
}
