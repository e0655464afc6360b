/*
 * On first load, when both option and nId are present, wires an anchor to open the column-display
 * editor in a dialog for this report.
 */
using System;
using Shove;
using System.Data.SqlClient;
using Shove._Web;
using SolteVex;
using System.Web;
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
public partial class TransactionReport1 : AdminBasePage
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
	if (HttpContext.Current.Request["option"] == null)
	{
	  return;
	}
	if (HttpContext.Current.Request["nId"] == null)
	{
	  return;
	}
	string option = HttpContext.Current.Request["option"].ToString().ToLower();
	// Here nId is not parsed as a number: it is URL-encoded as text, and no dataType is passed on.
	string nId = HttpContext.Current.Request["nId"].ToString();
	string controlUrl1 = "../Edit/ChangeColDisplay.aspx?option=" + HttpUtility.UrlEncode(option) + "&nId=" + HttpUtility.UrlEncode(nId);
	// The URL is JavaScript-string-encoded because it is embedded in single quotes inside the
	// onclick script.
	editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + HttpUtility.JavaScriptStringEncode(controlUrl1) + "', 800, 450)");
  }
}
}
