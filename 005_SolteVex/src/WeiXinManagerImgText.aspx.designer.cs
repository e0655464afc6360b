//------------------------------------------------------------------------------
// Control fields of Admin_WeiXin_WeiXinUploadImgText (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_WeiXin_WeiXinUploadImgText
{
    protected global::System.Web.UI.WebControls.Repeater imgtext_left;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_rowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl page_totallPage;
}
