//------------------------------------------------------------------------------
// Control fields of Edit_UserPower (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Edit_UserPower
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl okBtn;
}
