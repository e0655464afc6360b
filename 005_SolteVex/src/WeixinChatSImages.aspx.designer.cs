//------------------------------------------------------------------------------
// Control fields of WeixinChatSImages (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeixinChatSImages
{
    protected global::System.Web.UI.WebControls.Repeater img_repeat;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_rowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_totallPage;
}
