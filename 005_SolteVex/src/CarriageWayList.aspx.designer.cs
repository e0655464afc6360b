//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_CarriageWayList (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_CarriageWayList
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
}
