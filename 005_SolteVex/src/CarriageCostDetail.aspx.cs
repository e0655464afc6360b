/*
 * Renders a read-only view of one carriage company and its cost rows, chosen by the Id query
 * value, on the first (non-postback) load. BindData fills the company labels and then loads every
 * CarriageCost row for that company. With CostType 1 it shows a single nationwide price, taken
 * from the row whose province, city and area are all -1. Otherwise it labels the pricing as
 * per-region and hides the page-level cash-on-delivery block. It then lays the rows out three per
 * table row, adding province names to carriagearea and, for CostType 2, name, price and
 * cash-on-delivery cells to a table nested inside priceType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service;
using SolteVex.Site.Business;


public partial class Admin_BusinessManger_CarriageCostDetail : AdminBasePage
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
        // A missing Id alerts and stops before any control is filled. A non-numeric Id is passed
        // to Create as -1, and the method returns silently whenever the loaded company's ID is
        // negative.
        if (Request["Id"] == null)
        {
            SitePublicFunction.Alert(this.Page, "请提供行操作参数");
            return;
        }
        Int64 id = Shove._Convert.StrToLong(Request["Id"].ToString(), -1);
        string erMsg = string.Empty;
        CarriageCompany carriageCompanyBll = CarriageCompany.Create(id);
        if (carriageCompanyBll.ID < 0)
        {
            return;
        }
        title.InnerText = carriageCompanyBll.Name.ToString();
        companyName.Text = carriageCompanyBll.Name.ToString();
        address.Text = carriageCompanyBll.Address.ToString();
        carriageMen.Text = carriageCompanyBll.Contacter.ToString();
        carriageTel.Text = carriageCompanyBll.Telephone.ToString();
        foundUrl.Text = carriageCompanyBll.FoundUrl.ToString();

        List<CarriageCost> lists = CarriageCostCollection.Create().ChildrensByObject("CarriageCompanyId=" + id.ToString(), string.Empty, 0, 0, out erMsg);
        // With no cost rows the company header stays filled, but the price, area and
        // cash-on-delivery sections are left as the markup has them.
        if (lists.Count <= 0)
        {
            return;
        }

        List<SolteVex.Site.Business.Navigate.Others.Province> provinceList = SolteVex.Site.Business.Navigate.Others.Province.QueryByObject("CountryId=1 ", string.Empty, 0, 0);
        int type = carriageCompanyBll.CostType;
        // CostType 1 is a flat price whose nationwide row has CountryId 1 and ProvinceId, CityId
        // and AreaId all -1. If no such row exists the page shows a price of 0 and no
        // cash-on-delivery. If it is the only row, the area reads as nationwide.
        if (type.ToString() == "1")
        {
            List<CarriageCost> zouchang = lists.FindAll(item => item.CountryId == 1 && item.ProvinceId == -1 && item.CityId == -1 && item.AreaId == -1);
            if (zouchang.Count <= 0)
            {
                priceType.InnerHtml = "<p>运费方式：一口价</p><p>收费标准：" + 0 + "</p>";
                cashOnDelivery.InnerHtml = "<p>不支持</p>";
            }
            else
            {
                if (lists.Count == 1)
                {
                    areadiv.InnerHtml = "<p>中国(全国)</p>";
                }
                priceType.InnerHtml = "<p>运费方式：一口价</p><p>收费标准：" + zouchang[0].Money.ToString() + "元</p>";
                // Cash on delivery counts as on when the flag's text is "1" or reads as true, so
                // both integer and boolean storage render as supported.
                if ((zouchang[0].IsCashOnDelivery).ToString() == "1" || Shove._Convert.StrToBool((zouchang[0].IsCashOnDelivery).ToString(), false))
                {
                    cashOnDelivery.InnerHtml = "<p>支持</p>";
                }
                else
                {
                    cashOnDelivery.InnerHtml = "<p>不支持</p>";
                }
            }
        }
        else
        {
            // Any CostType other than 1 is shown as regional pricing, with the page-level
            // cash-on-delivery heading and value hidden; per-province flags appear only in the
            // CostType 2 cells built below.
            priceType.InnerHtml = "<p>运费方式:区域定价</p>";
            deliverytitle.Visible = false;
            cashOnDelivery.Visible = false;
        }

        // The table is added after priceType's InnerHtml was set, because setting InnerHtml
        // replaces the control's children; adding it earlier would lose it, and this order renders
        // it after the pricing text.
        HtmlTable table = new HtmlTable();
        table.Style.Add("width", "100%");
        priceType.Controls.Add(table);
        // Cost rows go three per table row: i steps by 3 and j picks the column. With 7 rows, i
        // runs 0, 3, 6; the last pass reads lists[6], then lists[7] and lists[8] throw an
        // out-of-range exception that the catch turns into skipped cells.
        for (int i = 0; i < lists.Count; i = i + 3)
        {
            HtmlTableRow row = new HtmlTableRow();
            HtmlTableRow row2 = new HtmlTableRow();
            for (int j = 0; j < 3; j++)
            {
                try
                {
                    long provinceId = lists[i + j].ProvinceId;
                    SolteVex.Site.Business.Navigate.Others.Province provinceBll = SolteVex.Site.Business.Navigate.Others.Province.Create(Shove._Convert.StrToLong(provinceId.ToString(), -1));
                    // Rows with a negative ProvinceId, such as the nationwide flat-price row, get
                    // no cells, and a skipped cell leaves its table row shorter rather than
                    // padded.
                    if (lists[i + j].ProvinceId < 0)
                    {
                        continue;
                    }
                    Label provincelabel = new Label();
                    provincelabel.Text = provinceBll.Name.ToString();
                    HtmlTableCell provincecell = new HtmlTableCell();
                    provincecell.Style.Add("width", "50px");
                    provincecell.Controls.Add(provincelabel);
                    row2.Cells.Add(provincecell);

                    // Only CostType 2 adds the name, price and flag cells, three per cost row, so
                    // a full pass over three cost rows puts nine cells in the price row.
                    if (carriageCompanyBll.CostType.ToString() == "2")
                    {
                        //每省名称
                        HtmlTableCell provincenamecell = new HtmlTableCell();
                        Label provincename = new Label();
                        provincename.Text = provinceBll.Name.ToString() + ":";
                        provincenamecell.Style.Add("width", "110px");
                        provincenamecell.Style.Add("text-align", "right");
                        provincenamecell.Controls.Add(provincename);
                        row.Cells.Add(provincenamecell);

                        //每省价格
                        HtmlTableCell provincecostcell = new HtmlTableCell();
                        Label provincecost = new Label();
                        provincecost.Text = lists[i + j].Money.ToString() + "元";
                        provincecostcell.Style.Add("width", "40px");
                        provincecostcell.Style.Add("text-align", "left");
                        provincecostcell.Controls.Add(provincecost);
                        row.Cells.Add(provincecostcell);

                        //每省运费支持情况
                        HtmlTableCell provinceconddcell = new HtmlTableCell();
                        Label provincecondd = new Label();
                        // The label stays empty when cash on delivery is off, so every province
                        // still contributes exactly three cells.
                        if (lists[i + j].IsCashOnDelivery.ToString() == "1" || Shove._Convert.StrToBool(lists[i + j].IsCashOnDelivery.ToString(), false))
                        {
                            provincecondd.Text = "支持货到付款";
                        }
                        provinceconddcell.Controls.Add(provincecondd);
                        row.Cells.Add(provinceconddcell);
                    }
                }
                catch
                {
                    continue;
                }
            }

            // Both rows are added on every pass of i, including passes whose cells were all
            // skipped.
            carriagearea.Rows.Add(row2);
            table.Rows.Add(row);
        }
    }

}
