//------------------------------------------------------------------------------
// Control fields of Admin_StaleDatedPagePC (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_StaleDatedPagePC
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
    protected global::System.Web.UI.WebControls.Label labCompany;
    protected global::System.Web.UI.WebControls.Label labDevice;
    protected global::System.Web.UI.WebControls.Label labPastDueHint;
    protected global::System.Web.UI.WebControls.Label labSiteName;
}
