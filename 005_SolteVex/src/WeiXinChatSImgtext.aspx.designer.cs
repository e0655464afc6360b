//------------------------------------------------------------------------------
// Control fields of WeixinChatSImgtext (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeixinChatSImgtext
{
    protected global::System.Web.UI.WebControls.Repeater imgtext_left;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_rowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_totallPage;
}
