//------------------------------------------------------------------------------
// Control fields of CommentEdit1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class CommentEdit1
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl commentImages;
    protected global::System.Web.UI.WebControls.Label contentLabel;
    protected global::System.Web.UI.WebControls.TextBox tbContent;
    protected global::System.Web.UI.WebControls.TextBox tbReplyContent;
}
