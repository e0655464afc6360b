//------------------------------------------------------------------------------
// Control fields of Admin_StaleDatedPageMobile (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_StaleDatedPageMobile
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
    protected global::System.Web.UI.WebControls.Label labPastDueHint;
    protected global::System.Web.UI.WebControls.Label labSiteName;
}
