//------------------------------------------------------------------------------
// Control fields of Admin_Edit_GroupBatchSet (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_GroupBatchSet
{
    protected global::System.Web.UI.WebControls.TextBox groupNames;
    protected global::System.Web.UI.WebControls.TextBox textBackUGroupId;
}
