//------------------------------------------------------------------------------
// Control fields of Admin_ServerManagers_WeiboServer (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_ServerManagers_WeiboServer
{
    protected global::System.Web.UI.WebControls.TextBox weiboAccount;
    protected global::System.Web.UI.WebControls.TextBox weiboAppkey;
    protected global::System.Web.UI.WebControls.TextBox weiboPws;
    protected global::System.Web.UI.WebControls.TextBox weiboSecret;
}
