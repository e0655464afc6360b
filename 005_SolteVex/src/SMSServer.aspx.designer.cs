//------------------------------------------------------------------------------
// Control fields of Admin_ServerManagers_SMSServer (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_ServerManagers_SMSServer
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbSMSAccount;
    protected global::System.Web.UI.WebControls.TextBox tbSMSpws;
}
