//------------------------------------------------------------------------------
// Control fields of Admin_Edit_UserList (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_UserList
{
    protected global::System.Web.UI.WebControls.DropDownList fieldList;
}
