//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_PayWayList (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_PayWayList
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
}
