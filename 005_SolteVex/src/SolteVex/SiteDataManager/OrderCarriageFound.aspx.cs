/*
 * Shows the shipping details of one order. BindData reads the order Id from the query string,
 * loads the order and shows its carriage number. It then loads the order's carriage company and
 * fills labels with the company name, email, tracking address, contact person, phone and website.
 * Any failed lookup alerts and stops, leaving the remaining fields unfilled.
 */
using System;
using Shove;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SiteBackGroundLogic;
namespace SolteVex.SiteDataManager
{
public partial class Admin_BusinessManger_OrderCarriageFound : AdminBasePage
{
  protected void Page_Load(object sender, EventArgs e)
  {
	if (!IsPostBack)
	{
	  BindData();
	}
  }
  private void BindData()
  {
	// Both titles are cleared before any check, so they stay empty on every early exit.
	title.InnerText = string.Empty;
	title2.InnerText = string.Empty;
	if (Request["Id"] == null)
	{
	  SitePublicFunction.Alert(Page, "请提示Id参数");
	  return;
	}
	int orderId = _Convert.StrToInt(Request["Id"].ToString(), -1);
	SolteVex.Site.Service.Order order = SolteVex.Site.Service.Order.Create(orderId);
	// The order must have an ID of at least 1, while the company check below rejects only negative
	// IDs.
	if (order.ID < 1)
	{
	  SitePublicFunction.Alert(Page, "未找当前订单信息");
	  return;
	}
	carriageNo.Text = order.CarriageNo;
	long carriageCompanyId = order.CarriageCompanyId;
	CarriageCompany carriageCompany = CarriageCompany.Create(_Convert.StrToInt(carriageCompanyId.ToString(), -1));
	if (carriageCompany.ID < 0)
	{
	  SitePublicFunction.Alert(Page, "物流公司信息不存在可能物流公司信息已删除");
	  return;
	}
	carriagecompanyName.Text = carriageCompany.Name.ToString();
	carriageEmail.Text = carriageCompany.Email.ToString();
	// The tracking address is shown as the text of a LinkButton rather than a Label.
	carriageFoundUrl.Text = carriageCompany.FoundUrl.ToString();
	carriagePerson.Text = carriageCompany.Contacter.ToString();
	carriageTelephone.Text = carriageCompany.Telephone.ToString();
	carriageUrl.Text = carriageCompany.CompanyUrl.ToString();
  }
}
}
