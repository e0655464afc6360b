//------------------------------------------------------------------------------
// Control fields of WeixinChatSVoice (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeixinChatSVoice
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_rowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_totallPage;
    protected global::System.Web.UI.WebControls.Repeater voice_repeat;
}
