//------------------------------------------------------------------------------
// Control fields of Admin_Edit_VirtualTypeSet (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_VirtualTypeSet
{
    protected global::System.Web.UI.WebControls.TextBox tbItemCount;
}
