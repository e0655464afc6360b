//------------------------------------------------------------------------------
// Control fields of Edit_AddUserGroup (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Edit_AddUserGroup
{
    protected global::System.Web.UI.WebControls.TextBox detailPage;
    protected global::System.Web.UI.WebControls.TextBox groupName;
    protected global::System.Web.UI.WebControls.TextBox groupdesc;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanImage;
}
