//------------------------------------------------------------------------------
// Control fields of Admin_Business_RebateReport (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Business_RebateReport
{
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddrebateType;
}
