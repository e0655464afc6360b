//------------------------------------------------------------------------------
// Control fields of Admin_WeiXin_WeixinChatVideos (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_WeiXin_WeixinChatVideos
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_rowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_totallPage;
    protected global::System.Web.UI.WebControls.Repeater videos_repeat;
}
