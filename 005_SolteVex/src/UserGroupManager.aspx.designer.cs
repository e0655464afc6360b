//------------------------------------------------------------------------------
// Control fields of Admin_SubManagers_UserGroupManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_SubManagers_UserGroupManager
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
    protected global::System.Web.UI.WebControls.DropDownList fieldsList;
}
