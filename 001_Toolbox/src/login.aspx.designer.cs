//------------------------------------------------------------------------------
// Control fields of m_standardSite_Login (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class m_standardSite_Login
{
    protected global::System.Web.UI.WebControls.TextBox tbUserId;
    protected global::System.Web.UI.WebControls.TextBox tbPassWord;
}
