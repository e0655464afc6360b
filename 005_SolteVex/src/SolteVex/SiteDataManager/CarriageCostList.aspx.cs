/*
 * Edits the freight costs of the carriage company whose Id comes from the query string. On first
 * load, BindData picks one-price or per-area mode from the company's CostType and fills the
 * one-price box from the nationwide cost row. It also builds a province table with two provinces
 * per row, each with a money box and a cash-on-delivery checkbox. On save, CostType is written
 * first. The handler then builds two parallel arrays of cost row IDs and (money, continued-heavy
 * money, cash-on-delivery) triples and passes them to UpdateCarriageCostByLineId, which applies
 * them one row at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shove;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.Navigate.Others;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
namespace SolteVex.SiteDataManager
{
public partial class Admin_BusinessManger_CarriageCostList : AdminBasePage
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
	// Without an Id nothing is bound. A missing or unparsable Id becomes -1, and a company with a
	// negative ID ends binding quietly.
	if (Request["Id"] == null)
	{
	  SitePublicFunction.Alert(Page, "请提供操作行参数");
	  return;
	}
	int carriageCompanyId = _Convert.StrToInt(Request["Id"].ToString(), -1);
	string erMsg = string.Empty;
	CarriageCompany companyitem = CarriageCompany.Create(carriageCompanyId);
	if (companyitem.ID < 0)
	{
	  return;
	}
	title.InnerText = companyitem.Name.ToString();
	// Copies the site's IsEBusiness flag onto the one-price radio as an IsEBusin attribute in the
	// rendered markup.
	onePriceRadio.Attributes.Add("IsEBusin", SitePublicValue.SiteInfo.IsEBusiness.ToString());
	List<CarriageCost> costitem = CarriageCostCollection.Create().ChildrensByObject("CarriageCompanyId=" + carriageCompanyId, string.Empty, 0, 0, out erMsg);
	if (costitem.Count <= 0)
	{
	  return;
	}
	// One-price mode is chosen when CostType reads "1" or converts to true. Any other value
	// selects area mode and shows the area panel instead.
	if (companyitem.CostType.ToString() == "1" || _Convert.StrToBool(companyitem.CostType.ToString(), false))
	{
	  onePriceRadio.Checked = true;
	  areaPriceRadio.Checked = false;
	  // The nationwide row is the one with CountryId 1 and province, city and area all -1.
	  // notsupport is always set to the opposite of support.
	  var query = costitem.FindAll(item => item.CountryId == 1 && item.ProvinceId == -1 && item.CityId == -1 && item.AreaId == -1);
	  if (query.Count > 0)
	  {
		onpricemoney.Text = query[0].Money.ToString();
		support.Checked = _Convert.StrToBool(query[0].IsCashOnDelivery.ToString(), false);
	  }
	  notsupport.Checked = !support.Checked;
	}
	else
	{
	  areaPriceRadio.Checked = true;
	  onePriceRadio.Checked = false;
	  onePriceDiv.Style.Add("display", "none");
	  ateaPriceDiv.Style.Add("display", "");
	}
	// Each outer pass renders costitem[i] and costitem[i+1] into one table row. With 5 rows, i
	// takes 0, 2 and 4. At i=4, index 5 throws, the empty catch swallows it, and the last row
	// holds a single province.
	for (int i = 0; i < costitem.Count; i += 2)
	{
	  HtmlTableRow trProvince_i = new HtmlTableRow();
	  areaTable.Rows.Add(trProvince_i);
	  for (int j = 0; j < 2; j++)
	  {
		try
		{
		  Province item = Province.Create(_Convert.StrToLong(costitem[i + j].ProvinceId.ToString(), -1));
		  // Rows with a negative ProvinceId, such as the nationwide row, are skipped and leave
		  // their slot empty.
		  if (costitem[i + j].ProvinceId < 0)
		  {
			continue;
		  }
		  Label labelProvince = new Label();
		  labelProvince.Text = item.Name.ToString() + ":";
		  HtmlTableCell provinceTd = new HtmlTableCell();
		  provinceTd.Style.Add(HtmlTextWriterStyle.Width, "60px");
		  provinceTd.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
		  provinceTd.Controls.Add(labelProvince);
		  trProvince_i.Cells.Add(provinceTd);
		  TextBox txtMoney = new TextBox();
		  // Both the money box and the checkbox carry the cost row ID in a BindId attribute, so
		  // each rendered input can be tied back to its row.
		  txtMoney.Attributes.Add("BindId", costitem[i + j].ID.ToString());
		  txtMoney.Text = costitem[i + j].Money.ToString();
		  txtMoney.Style.Add(HtmlTextWriterStyle.Width, "40px");
		  HtmlTableCell txtMoneyTd = new HtmlTableCell();
		  txtMoneyTd.Style.Add(HtmlTextWriterStyle.Width, "40px");
		  txtMoneyTd.Controls.Add(txtMoney);
		  trProvince_i.Cells.Add(txtMoneyTd);
		  string width = "15px";
		  Label lbMoenyUnit = new Label();
		  lbMoenyUnit.Text = "元";
		  lbMoenyUnit.Style.Add(HtmlTextWriterStyle.Width, width);
		  HtmlTableCell lblMoenyUnitTd = new HtmlTableCell();
		  lblMoenyUnitTd.Style.Add(HtmlTextWriterStyle.Width, width);
		  lblMoenyUnitTd.Controls.Add(lbMoenyUnit);
		  trProvince_i.Cells.Add(lblMoenyUnitTd);
		  CheckBox chkArrived = new CheckBox();
		  chkArrived.Attributes.Add("BindId", costitem[i + j].ID.ToString());
		  chkArrived.Checked = _Convert.StrToBool(costitem[i + j].IsCashOnDelivery.ToString(), false);
		  chkArrived.Text = "货到付款";
		  HtmlTableCell chkArrivedTd = new HtmlTableCell();
		  chkArrivedTd.Controls.Add(chkArrived);
		  trProvince_i.Cells.Add(chkArrivedTd);
		}
		catch
		{
		}
	  }
	}
  }
  protected void btnSave_Click(object sender, EventArgs e)
  {
	if (Request["Id"] == null)
	{
	  SitePublicFunction.Alert(Page, "请提供操作行参数");
	  return;
	}
	if (onePriceRadio.Checked && string.IsNullOrEmpty(onpricemoney.Text.Trim()))
	{
	  SitePublicFunction.Alert(Page, "请输入一口价金额");
	  return;
	}
	int carriageCompanyId = _Convert.StrToInt(Request["Id"].ToString(), -1);
	// Maps the radios to CostType: 1 for one-price, 2 for area, and -1 when neither is checked.
	int costType = onePriceRadio.Checked ? 1 : (areaPriceRadio.Checked ? 2 : -1);
	string erMsg = string.Empty;
	FieldValueCollect[] values = new FieldValueCollect[1];
	CarriageCompany _cu = CarriageCompany.Create(carriageCompanyId);
	// CostType is saved before any cost row changes. The company is then reloaded, so
	// costTypeArrivedVal reflects the stored value.
	_cu.CostType = costType;
	if (!_cu.Update(out erMsg))
	{
	  SitePublicFunction.Alert(Page, "保存操作失败");
	  return;
	}
	CarriageCompany companyitem = CarriageCompany.Create(carriageCompanyId);
	int costTypeArrived = companyitem.CostType;
	int costTypeArrivedVal = _Convert.StrToInt(costTypeArrived.ToString(), -1);
	string chinaArrivedMoney = chinaselect.Value;
	string otherArrivedemoney = otherselect.Value;
	long[] arrivedNoData = null;
	List<CarriageCost> costitem = CarriageCostCollection.Create().ChildrensByObject("CarriageCompanyId=" + carriageCompanyId, string.Empty, 0, 0, out erMsg);
	if (onePriceRadio.Checked)
	{
	  if (costitem.Count <= 0)
	  {
		SitePublicFunction.Alert(Page, "请重新刷新数据");
		return;
	  }
	  bool chkSupport = support.Checked;
	  arrivedNoData = new long[costitem.Count];
	  arrivedNoData[0] = -1;
	  values = new FieldValueCollect[costitem.Count];
	  // Only when the stored CostType is 1 is the nationwide row added or updated. A new row
	  // copies ContinuedHeavyMoney from costitem[0]; an existing row gets 0.
	  if (costTypeArrivedVal == 1)
	  {
		var query = costitem.FindAll(item => item.CountryId == 1 && item.ProvinceId == -1 && item.CityId == -1 && item.AreaId == -1);
		if (query.Count == 0)
		{
		  CarriageCost cusitem = CarriageCost.Create();
		  cusitem.CarriageCompanyId = carriageCompanyId;
		  cusitem.CountryId = 1;
		  cusitem.ProvinceId = -1;
		  cusitem.IsCashOnDelivery = false;
		  cusitem.Money = _Convert.StrToDouble(onpricemoney.Text.ToString(), 0);
		  cusitem.ContinuedHeavyMoney = costitem[0].ContinuedHeavyMoney;
		  cusitem.IsCashOnDelivery = chkSupport;
		  // A null return from Add counts as failure.
		  if (CarriageCostCollection.Create().Add(cusitem, out erMsg) == null)
		  {
			SitePublicFunction.Alert(Page, erMsg);
			return;
		  }
		}
		else
		{
		  long CurId = query[0].ID;
		  CarriageCost _cupdate = CarriageCost.Create(_Convert.StrToLong(CurId.ToString(), -1));
		  _cupdate.Money = _Convert.StrToDouble(onpricemoney.Text.ToString(), 0);
		  _cupdate.ContinuedHeavyMoney = 0;
		  _cupdate.IsCashOnDelivery = chkSupport;
		  if (!_cupdate.Update(out erMsg))
		  {
			SitePublicFunction.Alert(Page, erMsg);
			return;
		  }
		}
	  }
	  // Every row fetched earlier, province rows included, gets the one-price text as money and 0
	  // as continued-heavy money. Only the nationwide row takes the chosen cash-on-delivery flag;
	  // the others keep their own.
	  for (int i = 0; i < costitem.Count; i++)
	  {
		arrivedNoData[i] = _Convert.StrToLong(costitem[i].ID.ToString(), -1);
		values[i] = new FieldValueCollect(new object[] { onpricemoney.Text , 0, (costitem[i].CountryId == 1 && costitem[i].ProvinceId == -1 && costitem[i].CityId == -1 && costitem[i].AreaId == -1) ? chkSupport : _Convert.StrToBool(costitem[i].IsCashOnDelivery.ToString(), false) });
	  }
	}
	else
	{
	  int i = 0;
	  // In area mode, chinaselect holds '|'-separated "id:cod,money" items. For
	  // "12:true,8|13:false,10" this yields IDs {12,13} and values {("8",0,true),("10",0,false)}.
	  // The arrays are sized by segment count, so skipped or empty segments leave trailing slots
	  // with ID 0 and a null value.
	  arrivedNoData = new long[chinaArrivedMoney.Split('|').Length];
	  values = new FieldValueCollect[chinaArrivedMoney.Split('|').Length];
	  foreach (string itemstr in chinaArrivedMoney.Split('|'))
	  {
		if (string.IsNullOrEmpty(itemstr))
		{
		  continue;
		}
		string[] pair = itemstr.Split(':');
		if (pair.Length < 2)
		{
		  continue;
		}
		if (string.IsNullOrEmpty(pair[0]))
		{
		  continue;
		}
		if (pair[1].Split(',').Length < 2)
		{
		  continue;
		}
		bool chk = _Convert.StrToBool(pair[1].Split(',')[0], false);
		// The money part stays text here and is parsed in UpdateCarriageCostByLineId.
		string vl = pair[1].Split(',')[1];
		arrivedNoData[i] = _Convert.StrToLong(pair[0], -1);
		values[i] = new FieldValueCollect(new object[] { vl, 0, chk });
		i++;
	  }
	}
	// On success the dialog closes with a message; otherwise erMsg is alerted.
	if (UpdateCarriageCostByLineId(arrivedNoData, values, out erMsg))
	{
	  EIMS3_BPublicFunction.CloseDialog("设置成功", true);
	  return;
	}
	SitePublicFunction.Alert(Page, erMsg);
  }
  private bool UpdateCarriageCostByLineId(long[] lineId, FieldValueCollect[] values, out string erMsg)
  {
	erMsg = string.Empty;
	// Each ID must have a value slot at the same index, so arrays of different lengths are
	// rejected.
	if (lineId.Length != values.Length)
	{
	  erMsg = "行号数量和字段值数量不一至";
	  return false;
	}
	// The factory is opened before any update and closed on every exit path: with true on failure
	// or exception, and with false only after all rows succeed.
	DBFactory dbFactory = DBFactory.Create(true);
	try
	{
	  for (int i = 0; i < lineId.Length; i++)
	  {
		// Null slots are skipped, which is how unused trailing entries from area mode are ignored.
		if (values[i] != null)
		{
		  CarriageCost _cupdate = CarriageCost.Create(lineId[i]);
		  // Index 0 is money, 1 is continued-heavy money and 2 is cash-on-delivery. Unparsable
		  // money becomes 0 and an unparsable flag becomes false.
		  _cupdate.Money = _Convert.StrToDouble(values[i][0].ToString(), 0);
		  _cupdate.ContinuedHeavyMoney = _Convert.StrToDouble(values[i][1].ToString(), 0);
		  _cupdate.IsCashOnDelivery = _Convert.StrToBool(values[i][2].ToString(), false);
		  string errMsg = string.Empty;
		  if (!_cupdate.Update(out errMsg))
		  {
			// The first row whose Update fails stops the loop, and the caller gets a fixed message
			// rather than errMsg.
			dbFactory.CloseFactory(true);
			erMsg = "更改操作失败";
			return false;
		  }
		}
	  }
	}
	catch (Exception e)
	{
	  dbFactory.CloseFactory(true);
	  // The full exception text is returned to the caller and also recorded.
	  erMsg = e.ToString();
	  SitePublicFunction.RecordError(e);
	  return false;
	}
	dbFactory.CloseFactory(false);
	return true;
  }
}
}
