/*
 * Prepares the add-coupon admin page. The nId query value picks the coupon kind: 33 gives cash
 * coupons (type 1) and 38 gives gift coupons (type 2), while any other value leaves the page
 * unbound. BindData fills the project dropdown with that type's F8_CouponTypes rows, stamps a
 * batch label from the current time, and binds face values from GetMoneys, showing a tip when
 * there are none.
 */
using System;
using Shove;
using System.Data;
using System.Data.SqlClient;
using Shove._Web;
using SolteVex;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;
namespace SolteVex.SiteDataManager
{
public partial class CouponAdd1 : AdminBasePage
{
  /// <summary>
  /// Holds the display name of the coupon kind. BindData declares a local int with the same name,
  /// so it must write this.couponType to set the field.
  /// </summary>
  public string couponType = string.Empty;
  protected void Page_Load(object sender, EventArgs e)
  {
	// ScriptTimeout is in seconds, so requests to this page may run up to 36000 seconds.
	Server.ScriptTimeout = 36000;
	if (!IsPostBack)
	{
	  BindData();
	}
  }
  private void BindData()
  {
	int nId = Request["nId"] == null ? -1 : _Convert.StrToInt(Request["nId"].ToString(), -1);
	int couponType = -1;
	if (nId == 33)
	{
	  this.couponType = "现金优惠券";
	  couponType = 1;
	}
	else if (nId == 38)
	{
	  this.couponType = "礼品优惠券";
	  couponType = 2;
	}
	else
	{
	  return;
	}
	BackLogic bll = new BackLogic();
	string erMsg = string.Empty;
	DataTable dt = bll.GetTableByNameWithCondition("F8_CouponTypes", "CouponType=" + couponType, out erMsg);
	couponProject.DataTextField = "Name";
	couponProject.DataValueField = "Id";
	couponProject.DataSource = dt;
	couponProject.DataBind();
	// The batch label uses 12-hour hh followed by seconds. A time of 14:05:09, for example, ends
	// the label with "0209".
	couponBacth.Text = DateTime.Now.ToString("yyyyMMddhhss");
	DataTable moneyTable = GetMoneys(nId);
	if (moneyTable == null || moneyTable.Rows.Count == 0)
	{
	  noDataTip.Text = "<p style=\"margin-left:100px;color:red;font-weight:600\">请先在优惠券设置添加优惠券面值</p>";
	  return;
	}
	couponMoneys.DataSource = moneyTable;
	couponMoneys.DataBind();
  }
  public DataTable GetMoneys(int nId)
  {
	// Repeats the nId-to-type mapping, giving -1 for any other nId, and returns only rows with
	// IsDelete=0.
	int couponType = nId == 38 ? 2 : (nId == 33 ? 1 : -1);
	BackLogic backLogic = new BackLogic();
	string erMsg = string.Empty;
	System.Data.DataTable dtResult = new System.Data.DataTable(); ;
	dtResult = backLogic.GetTableByNameWithCondition("F8_CouponMoney", "CouponType=" + couponType + " and IsDelete=0", out erMsg);
	return dtResult;
  }
}
}
