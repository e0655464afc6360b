//------------------------------------------------------------------------------
// Control fields of Admin_BackDataBase (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BackDataBase
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ContentList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl restorePanel;
}
