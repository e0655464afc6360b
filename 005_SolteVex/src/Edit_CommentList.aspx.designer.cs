//------------------------------------------------------------------------------
// Control fields of Admin_Edit_CommentList (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_CommentList
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl OneLineTip;
    protected global::System.Web.UI.HtmlControls.HtmlInputText contentName;
    protected global::System.Web.UI.WebControls.DropDownList fieldList;
    protected global::System.Web.UI.WebControls.Label lbTitle;
}
