//------------------------------------------------------------------------------
// Control fields of Admin_Others_ReturnEditLogo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Others_ReturnEditLogo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl imgPath;
}
