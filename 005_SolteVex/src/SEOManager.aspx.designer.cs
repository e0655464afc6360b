//------------------------------------------------------------------------------
// Control fields of SEOManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SEOManager
{
    protected global::MenuNav NaviMenu1;
    protected global::System.Web.UI.WebControls.RadioButton RadSetupAllPage;
    protected global::System.Web.UI.WebControls.RadioButton RadSetupFirstPage;
    protected global::System.Web.UI.WebControls.TextBox tbDescription;
    protected global::System.Web.UI.WebControls.TextBox tbKeywords;
    protected global::System.Web.UI.WebControls.TextBox tbTitle;
}
