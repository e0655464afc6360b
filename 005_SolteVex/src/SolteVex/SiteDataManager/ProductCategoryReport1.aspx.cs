/*
 * Prepares a product-category report page on first load. BindData needs both option and nId in the
 * request and binds nothing if either is missing. It wires an anchor to open the column-display
 * editor in a dialog, then fills the category dropdown with a placeholder followed by all product
 * types.
 */
using System;
using System.Collections.Generic;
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
using SolteVex.Site.Business.Navigate.Base;
namespace SolteVex.SiteDataManager
{
public partial class ProductCategoryReport1 : AdminBasePage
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
	// dataType falls back to 1 when it is absent or unparsable, and it is forwarded to the editor
	// page.
	int dataType = _Convert.StrToInt(Request["dataType"], 1);
	if (HttpContext.Current.Request["option"] == null)
	{
	  return;
	}
	if (HttpContext.Current.Request["nId"] == null)
	{
	  return;
	}
	string option = HttpContext.Current.Request["option"].ToString().ToLower();
	int nId = _Convert.StrToInt(HttpContext.Current.Request["nId"].ToString(), -1);
	// option is lowercased and URL-encoded into the query. The whole address is then
	// JavaScript-string-encoded so it can sit inside the quoted argument of JqueryDialog.Open in
	// the onclick handler.
	string controlUrl1 = "../Edit/ChangeColDisplay.aspx?option=" + HttpUtility.UrlEncode(option) + "&nId=" + nId + "&dataType=" + dataType;
	editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + HttpUtility.JavaScriptStringEncode(controlUrl1) + "', 800, 450)");
	List<IDataType> productTypes = ProductTypeCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
	productType.Items.Clear();
	// The placeholder value -1 lets a "no category" choice be told apart. DropDownAddSubType then
	// appends the types, called with -1 and 0 and the Id and Name fields.
	productType.Items.Add("请选择类别");
	productType.Items[productType.Items.Count - 1].Value = "-1";
	EIMS3_BPublicFunction.DropDownAddSubType<IDataType>(productType, productTypes, -1, 0, "Id", "Name");
  }
}
}
