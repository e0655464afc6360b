//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_DayReport (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_DayReport
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
}
