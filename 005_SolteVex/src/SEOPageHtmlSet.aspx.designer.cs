//------------------------------------------------------------------------------
// Control fields of Admin_SubManagers_SEOPageHtmlSet (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_SubManagers_SEOPageHtmlSet
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
}
