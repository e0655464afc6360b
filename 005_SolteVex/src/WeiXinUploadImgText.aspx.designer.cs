//------------------------------------------------------------------------------
// Control fields of WeiXinUploadImgText (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeiXinUploadImgText
{
    protected global::System.Web.UI.HtmlControls.HtmlTextArea media_content;
    protected global::System.Web.UI.WebControls.Repeater media_repeaterow;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl media_title;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl media_top_img;
}
