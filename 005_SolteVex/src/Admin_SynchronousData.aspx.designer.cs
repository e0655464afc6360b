//------------------------------------------------------------------------------
// Control fields of SynchronousData (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SynchronousData
{
    protected global::MenuNav NaviMenu1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl body;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spPrompt;
}
