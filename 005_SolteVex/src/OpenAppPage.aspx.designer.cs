//------------------------------------------------------------------------------
// Control fields of Admin_Managers_OpenAppPage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Managers_OpenAppPage
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl OpenApp;
}
