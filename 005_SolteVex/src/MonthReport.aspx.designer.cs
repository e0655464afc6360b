//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_MonthReport (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_MonthReport
{
    protected global::System.Web.UI.WebControls.DropDownList ddlYear;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
}
