//------------------------------------------------------------------------------
// Control fields of _OpenMobilePage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class _OpenMobilePage
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl OpenMobile;
}
