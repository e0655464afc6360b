/*
 * Edits the regions a carriage company delivers to, stored as F8_CarriageCost rows keyed by
 * company, country, province, city and area. On the first load, BindData picks between the "all of
 * China" and "by province" modes and builds a province checkbox grid from the rows already stored.
 * Unless the site is e-business, it also lists the foreign countries that already have a row. On
 * save, btnSave_Click first stores the company's CostType, then inserts the rows for the current
 * selection through AddCarriageCost, and only then removes the China rows that no longer apply
 * through DeleteCarriageCostByCondition. The selection arrives as comma-separated ids in the
 * chinaselect and otherselect hidden fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Others;
using Shove._Web;
using Shove;

public partial class Admin_BusinessManger_CarriageArea : AdminBasePage
{
    protected HtmlHead Head1;
    protected HtmlGenericControl company;
    protected RadioButton chinaEverwhere;
    protected RadioButton chinaArea;
    protected HtmlTable chinaAreaTable;
    protected HtmlGenericControl areadiv;
    protected HtmlGenericControl foreignArea;
    protected HtmlGenericControl otherArea;
    protected Button btnSave;
    protected HtmlGenericControl content;
    protected HiddenField chinaselect;
    protected HiddenField otherselect;
    protected HtmlForm Form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        // Without Id nothing is bound, and the page only shows an alert.
        if (Request["Id"] == null)
        {
            SitePublicFunction.Alert(this.Page, "请提供操作行参数");
            return;
        }
        int id = Shove._Convert.StrToInt(Request["Id"].ToString(), -1);
        string erMsg = string.Empty;

        // CountryId 1 is the country whose provinces fill the grid. Foreign rows are those with a
        // CountryId above 1.
        List<Province> lprovic = Province.QueryByObject("CountryId=1", string.Empty, 0, 0);

        // All cost rows of the company are loaded once and then filtered in memory for the mode,
        // province and country checks below. The erMsg from this call is not inspected.
        List<CarriageCost> costlist = CarriageCostCollection.Create().ChildrensByObject("CarriageCompanyId=" + id, string.Empty, 0, 0, out erMsg);
        List<CarriageCost> tempList = costlist.FindAll(item => item.CountryId == 1 && item.ProvinceId == -1 && item.CityId == -1 && item.AreaId == -1);
        // "All of China" is shown only when the company has exactly one row and that row is the
        // country-wide China row (province, city and area all -1). For example, that row plus one
        // foreign row gives a count of 2, so the page shows "by province".
        if (costlist.Count == 1 && tempList.Count > 0)
        {
            this.chinaEverwhere.Checked = true;
            this.chinaArea.Checked = false;
            this.areadiv.Style.Add("display", "none");
        }
        else
        {
            this.chinaArea.Checked = true;
            this.chinaEverwhere.Checked = false;
            this.areadiv.Style.Add("display", "");
        }

        // The radio mode is already set at this point. An unknown company (ID below 0) stops
        // before the grid and the foreign list are built.
        CarriageCompany Carr = CarriageCompany.Create(id);
        if (Carr.ID < 0)
        {
            return;
        }
        company.InnerText = Carr.Name.ToString();
        // The grid has five provinces per row. With 34 provinces the rows start at 0, 5, …, 30,
        // which gives 7 rows. Indices past the end throw inside the empty catch, so the last row
        // gets only its 4 remaining cells.
        for (int i = 0; i < lprovic.Count; i = i + 5)
        {
            HtmlTableRow tabletr = new HtmlTableRow();
            chinaAreaTable.Rows.Add(tabletr);

            for (int j = 0; j < 5; j++)
            {
                try
                {
                    CheckBox cb = new CheckBox();
                    cb.Text = lprovic[i + j].Name.ToString();
                    // BindId carries the province ID for the checkbox.
                    cb.Attributes.Add("BindId", lprovic[i + j].ID.ToString());
                    // A province is ticked if any China row exists for it, whatever its city or
                    // area values are.
                    List<CarriageCost> list = costlist.FindAll(item => item.CountryId == 1 && item.ProvinceId == lprovic[i + j].ID);
                    if (list.Count > 0)
                    {
                        cb.Checked = true;
                    }
                    HtmlTableCell cell = new HtmlTableCell();
                    cell.Style.Add("width", "120px");
                    cell.Controls.Add(cb);
                    tabletr.Cells.Add(cell);
                }
                catch
                {
                }
            }
        }

        // E-business sites hide the foreign section entirely and never list countries.
        if (SitePublicValue.SiteInfo.IsEBusiness == 1)
        {
            foreignArea.Visible = false;
            return;
        }

        List<Country> ClistFa = Country.ChildrensByObject(string.Empty, string.Empty, 0, 0);

        // Only countries that already have a cost row are listed, so every box added here starts
        // checked. A row whose country is missing from ClistFa gets no box.
        List<CarriageCost> tempListc = costlist.FindAll(item => item.CountryId > 1);
        for (int i = 0; i < tempListc.Count; i++)
        {
            CheckBox cb = new CheckBox();
            List<Country> CountryList = ClistFa.FindAll(item => item.ID == tempListc[i].CountryId);
            if (CountryList.Count > 0)
            {
                cb.Text = CountryList[0].Name.ToString() + " " + CountryList[0].Name_en.ToString();
                // Here BindId holds the CarriageCost row's ID.
                cb.Attributes.Add("BindId", tempListc[i].ID.ToString());
                cb.Checked = true;
                otherArea.Controls.Add(cb);
            }
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (Request["Id"] == null)
        {
            SitePublicFunction.Alert(this.Page, "请提供操作行参数");
            return;
        }
        int id = Shove._Convert.StrToInt(Request["Id"].ToString(), -1);
        string chinaselectValue = this.chinaselect.Value;
        string otherselectValue = this.otherselect.Value;
        // count sizes the value array. The 1 reserves a slot for the country-wide row. For
        // example, chinaselect "3,5," and otherselect "12" give 1+2+1 = 4 slots. In "by province"
        // mode only 3 are filled, and the null slot is skipped by AddCarriageCost.
        int count = 1;
        string erMsg = string.Empty;
        if (!string.IsNullOrEmpty(chinaselectValue))
        {
            count = count + chinaselectValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }
        if (!string.IsNullOrEmpty(otherselectValue))
        {
            count = count + otherselectValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }
        // 1 means all of China, 2 means by province, and -1 means neither radio is checked.
        int costType = chinaEverwhere.Checked ? 1 : chinaArea.Checked ? 2 : -1;
        CarriageCompany carr = CarriageCompany.Create(id);
        carr.CostType = costType;
        // CostType is saved before any cost rows change. If this update fails, the stored rows are
        // left untouched.
        if (!carr.Update(out erMsg))
        {
            SitePublicFunction.Alert(this.Page, "保存操作失败");
            return;
        }
        // The field order must match the argument order of every FieldValueCollect below: company,
        // country, province, city, area.
        Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect("CarriageCompanyId", "CountryId", "ProvinceId", "CityId", "AreaId");
        Shove.DatabaseFactory.Factory.FieldValueCollect[] values = new Shove.DatabaseFactory.Factory.FieldValueCollect[count];
        // count is reused from here on as the write index into values.
        count = 0;
        if (chinaEverwhere.Checked)
        {
            values[count++] = new Shove.DatabaseFactory.Factory.FieldValueCollect(id, 1, -1, -1, -1);
        }
        else if (chinaArea.Checked)
        {
            foreach (string num in chinaselectValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each selected province becomes a China row with city and area -1. A non-numeric
                // entry is passed through StrToInt with -1 as its fallback.
                values[count++] = new Shove.DatabaseFactory.Factory.FieldValueCollect(id, 1, Shove._Convert.StrToInt(num, -1), -1, -1);
            }
        }
        // Foreign countries are added in both modes, each as a country-wide row. The deletes below
        // only touch CountryId 1, so foreign rows are never removed here.
        foreach (string num in otherselectValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            values[count++] = new Shove.DatabaseFactory.Factory.FieldValueCollect(id, Shove._Convert.StrToInt(num, -1), -1, -1, -1);
        }

        // Inserts run before deletes. If an insert fails, the rows already stored stay in place.
        if (AddCarriageCost(fields, values, out erMsg))
        {
            if (chinaEverwhere.Checked)
            {
                // In "all of China" mode, every province-specific China row is removed and the
                // country-wide row is kept.
                if (!DeleteCarriageCostByCondition("CarriageCompanyId='" + id + "' and CountryId=1 and not ProvinceId=-1", out erMsg))
                {
                    SitePublicFunction.Alert(this.Page, erMsg);
                    return;
                }
            }
            else if (chinaArea.Checked)
            {
                // The ids are re-parsed to int, so the IN list holds only numbers.
                string chinaselectIds = string.Join(",", Array.ConvertAll(chinaselectValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), num => Shove._Convert.StrToInt(num, -1).ToString()));
                // In "by province" mode, this removes the China rows for provinces that are no
                // longer selected, together with the country-wide row.
                if (!DeleteCarriageCostByCondition("CarriageCompanyId='" + id + "' and CountryId=1 and (ProvinceId not in (" + chinaselectIds + ") or ProvinceId=-1)", out erMsg))
                {
                    SitePublicFunction.Alert(this.Page, erMsg);
                    return;
                }
            }

            EIMS3_BPublicFunction.CloseDialog("保存成功", true);
        }
        else
        {
            SitePublicFunction.Alert(this.Page, erMsg);
        }
    }

    /// <summary>
    /// 添加运费成本
    /// </summary>
    /// <param name="fields">字段列</param>
    /// <param name="values">值列</param>
    private bool AddCarriageCost(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect[] values, out string erMsg)
    {
        // First it finds where the company, country and province columns sit in fields. Names
        // match case-insensitively, with or without square brackets, and the method fails if any
        // of the three is absent. Those positions then index into each value set. A row is
        // inserted only when no row with the same company, country and province exists, so saving
        // again skips the rows already present.
        erMsg = string.Empty;
        string erCondition = string.Empty;
        int hasCarriageCompanyIDCount = -1;
        int haCountryIDCount = -1;
        int hasProvinceIDCount = -1;
        for (int i = 0; i < fields.Count; i++)
        {
            if (fields[i].ToLower() == "carriagecompanyid" || fields[i].ToLower() == "[carriagecompanyid]")
            {
                hasCarriageCompanyIDCount = i;
            }
            else if (fields[i].ToLower() == "countryid" || fields[i].ToLower() == "[countryid]")
            {
                haCountryIDCount = i;
            }
            else if (fields[i].ToLower() == "provinceid" || fields[i].ToLower() == "[provinceid]")
            {
                hasProvinceIDCount = i;
            }
        }
        if (hasCarriageCompanyIDCount == -1 || haCountryIDCount == -1 || hasProvinceIDCount == -1)
        {
            erMsg = "缺少必须的参数";
            return false;
        }
        
        DBFactory df = DBFactory.Create(true);
        long er = -1;
        try
        {
            for (int i = 0; i < values.Length; i++)
            {
                // Slots that were never filled, such as the reserved slot in "by province" mode,
                // are null and are skipped.
                if (values[i] != null)
                {
                    System.Data.DataTable table = df.Factory.Open("F8_CarriageCost", null, "CarriageCompanyId=" + values[i][hasCarriageCompanyIDCount] + " and CountryId=" + values[i][haCountryIDCount] + erCondition + " and ProvinceId=" + values[i][hasProvinceIDCount], "", 0, 0);
                    if (table == null || table.Rows.Count <= 0)
                    {
                        er = df.Factory.Insert("F8_CarriageCost", fields, values[i]);
                        if (er <= 0)
                        {
                            // Every failure path closes the factory with true. The false close is
                            // reached only after all inserts succeed.
                            df.CloseFactory(true);
                            erMsg = "添加操作失败";
                            return false;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            df.CloseFactory(true);
            erMsg = e.ToString();
            SitePublicFunction.RecordError(e);
            return false;
        }

        df.CloseFactory(false);

        return true;
    }

    private bool DeleteCarriageCostByCondition(string condition, out string erMsg)
    {
        erMsg = string.Empty;
        DBFactory df = DBFactory.Create(true);
        long er = -1;
        try
        {
            er = df.Factory.Delete("F8_CarriageCost", condition);
        }
        catch (Exception e)
        {
            df.CloseFactory(true);
            erMsg = e.ToString();
            SitePublicFunction.RecordError(e);
            return false;
        }
        // Only a negative result counts as failure. A delete that matches no rows still returns
        // true.
        if (er < 0)
        {
            df.CloseFactory(true);
            erMsg = "删除操作失败";
            return false;
        }
        df.CloseFactory(false);
        return true;
    }
}
