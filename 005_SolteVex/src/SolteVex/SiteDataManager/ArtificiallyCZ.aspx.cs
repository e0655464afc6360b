/*
 * Lets an administrator manually credit a member by name. On submit, the handler checks that a
 * mode radio is chosen and that the name and amount boxes are filled. It then finds the member by
 * name and, in the money mode, passes the parsed amount to that user's ArtificiallyCZ. Each
 * outcome is reported through an alert, and both boxes are cleared on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shove;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using _Web = Shove._Web;
namespace SolteVex.SiteDataManager
{
public partial class Admin_BusinessManger_ArtificiallyCZ : AdminBasePage
{
  protected void Page_Load(object sender, EventArgs e)
  {
  }
  protected void submit(object sender, EventArgs e)
  {
	// czTp goes into the empty-amount alert. If neither radio is checked, the handler stops here.
	string czTp = string.Empty;
	if (raMoney.Checked)
	{
	  czTp = "金额";
	}
	else if (raIntegral.Checked)
	{
	  czTp = "积分";
	}
	else
	{
	  SitePublicFunction.Alert(Page, "参数错误!");
	  return;
	}
	if (string.IsNullOrEmpty(tbName.Text))
	{
	  SitePublicFunction.Alert(Page, "会员不能为空!");
	  return;
	}
	if (string.IsNullOrEmpty(tbBalance.Text))
	{
	  SitePublicFunction.Alert(Page, "充值" + czTp + "不能为空!");
	  return;
	}
	// The typed name is run through FilteSqlInfusion before it is placed inside the quoted Name
	// condition.
	string name = _Web.Utility.FilteSqlInfusion(tbName.Text);
	string erMsg = string.Empty;
	bool result = false;
	List<SolteVex.Site.Service.User> list = UserCollection.Create().ChildrensByObject(" [Name]='" + name + "'", string.Empty, 0, 0, out erMsg);
	// When several members match, only list[0] is used.
	if (list.Count <= 0)
	{
	  erMsg = "会员不存在，请重新输入！";
	  SitePublicFunction.Alert(Page, erMsg);
	  return;
	}
	if (raMoney.Checked)
	{
	  double money = 0;
	  try
	  {
		// StrToDouble falls back to 0, so unparsable text and a typed zero both fail the check
		// below. Any nonzero value passes it, negative ones included.
		money = _Convert.StrToDouble(tbBalance.Text, 0);
	  }
	  catch
	  {
	  }
	  if (money == 0)
	  {
		SitePublicFunction.Alert(Page, "请输入正确的金额");
		return;
	  }
	  result = SolteVex.Site.Service.User.Create(list[0].ID).ArtificiallyCZ(list[0].ID, money, out erMsg);
	}
	else if (raIntegral.Checked)
	{
	  int integral = 0;
	  try
	  {
		integral = _Convert.StrToInt(tbBalance.Text, 0);
	  }
	  catch
	  {
	  }
	  if (integral == 0)
	  {
		SitePublicFunction.Alert(Page, "请输入正确的积分");
		return;
	  }
	}
	// A false result shows erMsg as it was last set by the lookup or by the credit call.
	if (!result)
	{
	  SitePublicFunction.Alert(Page, erMsg);
	  return;
	}
	tbName.Text = string.Empty;
	tbBalance.Text = string.Empty;
	SitePublicFunction.Alert(Page, "操作成功完成！");
  }
}
}
