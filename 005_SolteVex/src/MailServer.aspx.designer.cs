//------------------------------------------------------------------------------
// Control fields of MailServer (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class MailServer
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmailLoginAddress;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmailPass;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmailPoP3Host;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmailSTMPHost;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmailUser;
}
