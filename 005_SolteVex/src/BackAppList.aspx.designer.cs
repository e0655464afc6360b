//------------------------------------------------------------------------------
// Control fields of Admin_Edit_BackAppList (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_BackAppList
{
    protected global::System.Web.UI.WebControls.DropDownList filedList;
}
