//------------------------------------------------------------------------------
// Control fields of CommentAudit (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class CommentAudit
{
    protected global::System.Web.UI.WebControls.RadioButton radNOPass;
    protected global::System.Web.UI.WebControls.RadioButton radPass;
    protected global::System.Web.UI.WebControls.TextBox txtAuditComment;
}
