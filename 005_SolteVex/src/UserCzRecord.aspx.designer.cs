//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_UserCzRecord (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_UserCzRecord
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
    protected global::System.Web.UI.WebControls.Label lbMoney;
    protected global::System.Web.UI.WebControls.Label lbPay;
    protected global::System.Web.UI.WebControls.Label lbbalance;
}
