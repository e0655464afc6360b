//------------------------------------------------------------------------------
// Control fields of AdminLogin (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AdminLogin
{
    protected global::System.Web.UI.WebControls.TextBox tbCheckCode;
    protected global::System.Web.UI.WebControls.TextBox tbPassword;
    protected global::System.Web.UI.WebControls.TextBox tbUserName;
}
