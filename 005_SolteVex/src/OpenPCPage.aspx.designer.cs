//------------------------------------------------------------------------------
// Control fields of OpenPCPage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class OpenPCPage
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl OpenPC;
}
