//------------------------------------------------------------------------------
// Control fields of PageMove (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class PageMove
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ulNvgList;
}
