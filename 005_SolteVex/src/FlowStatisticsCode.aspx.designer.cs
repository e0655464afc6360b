//------------------------------------------------------------------------------
// Control fields of Admin_VisitSatistics_FlowStatisticsCode (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_VisitSatistics_FlowStatisticsCode
{
    protected global::System.Web.UI.WebControls.TextBox txtCode;
}
