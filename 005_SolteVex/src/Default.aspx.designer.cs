//------------------------------------------------------------------------------
// Control fields of Default (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Default
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl left;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl right;
}
