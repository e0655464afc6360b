//------------------------------------------------------------------------------
// Control fields of Managers_DataManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Managers_DataManager
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl detail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl firstSet;
    protected global::System.Web.UI.WebControls.TextBox inPws;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl logindiv;
}
