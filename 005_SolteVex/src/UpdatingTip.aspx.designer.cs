//------------------------------------------------------------------------------
// Control fields of Admin_UpdatingTip (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_UpdatingTip
{
    protected global::System.Web.UI.WebControls.Label label_tip;
}
