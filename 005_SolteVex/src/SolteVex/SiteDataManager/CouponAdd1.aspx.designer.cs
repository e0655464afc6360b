namespace SolteVex.SiteDataManager
{
public partial class CouponAdd1
{
  protected global::System.Web.UI.WebControls.Label couponBacth;
  protected global::System.Web.UI.WebControls.DropDownList couponProject;
  protected global::System.Web.UI.WebControls.Repeater couponMoneys;
  protected global::System.Web.UI.WebControls.Label noDataTip;
  protected global::SolteVex.Web.UI.WebControls.CyteNex_TextBox endTime;
  protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
}
