/*
 * A user control that records a schedule for one content row under a navigation node, as weekday,
 * month or specific-day entries, each with up to three prices. InitValue reads the node id and an
 * IsInputPrice flag from XML config through GetSetting. The schedule itself travels in the hidden
 * field setting, exposed as BindValue. After the host has saved the row, AfterSave deletes that
 * row's existing plan entries and dispatches on the "kind:data" prefix of BindValue to SaveWeek,
 * SaveMonth or SaveDay, which add one NavigatePlan per entry. InitValue must run before AfterSave,
 * or _NavId stays -1 and AfterSave returns false for any non-empty schedule.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Xml;
using Shove;
using DataHelper;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

using Navigation = SolteVex.Site.Business.Navigate.Public;
using NService = SolteVex.Site.Business.Navigate.Public;

public partial class Admin_Controls_EIMS_DateTime : System.Web.UI.UserControl, IUserControl
{
    private int _ControlIndex = -1;
    private string _BindField = string.Empty;
    /// <summary>
    /// Navigation node id parsed in InitValue. It stays -1 until then, and AfterSave adds no plan
    /// rows while it is not positive.
    /// </summary>
    private int _NavId = -1;

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    #region 设置

    /// <summary>
    /// Only the first element of an assigned array is kept, so the setter needs at least one
    /// element. The getter wraps that single name in a one-element array.
    /// </summary>
    public string[] BindField
    {
        get
        {
            return new string[] { this._BindField };
        }
        set
        {
            this._BindField = value[0];
        }
    }

    /// <summary>
    /// Reads and writes the setting control's Value, so whatever the browser posts back is what
    /// AfterSave parses. Only the first element of an assigned array is used.
    /// </summary>
    public string[] BindValue
    {
        get
        {
            return new string[] { this.setting.Value };
        }
        set
        {
            this.setting.Value = value[0];
        }
    }

    public string InitValue
    {
        set
        {
            // The value must contain at least one '|'. The second segment is the XML config passed
            // to GetSetting, and any later segments are ignored; for example
            // "x|<Config><NavID>12</NavID></Config>" yields node id 12.
            string[] arrIinitValue = value.Split(new Char[] { '|' });
            this._NavId = _Convert.StrToInt(GetSetting(arrIinitValue[1], "NavID"), -1);
            // The IsInputPrice setting is copied onto TDateTime as an inputPrice attribute. It is
            // an empty string when the element is missing, reads "null", or the XML fails to
            // parse.
            this.TDateTime.Attributes.Add("inputPrice", GetSetting(arrIinitValue[1], "IsInputPrice"));
        }
    }
    private bool _Enabled;

    public bool Enabled
    {
        get
        {
            return this._Enabled;
        }
        set
        {
            this._Enabled = value;
        }
    }

    public int ControlIndex
    {
        get
        {
            return this._ControlIndex;
        }
        set
        {
            this._ControlIndex = value;
        }
    }
    private string _SaveFolder = string.Empty;

    public string SaveFolder
    {
        get
        {
            return this._SaveFolder;
        }
        set
        {
            this._SaveFolder = value;
        }
    }
    private int _MaxLength = 50;

    public int MaxLength
    {
        get
        {
            return this._MaxLength;
        }
        set
        {
            this._MaxLength = value;
        }
    }

    /// <summary>
    /// Does no work and reports success; the schedule is written in AfterSave, which receives the
    /// saved row's id.
    /// </summary>
    public bool Save()
    {
        return true;
    }

    /// <summary>
    /// 保存设置
    /// </summary>
    /// <param name="nId">节点Id</param>
    /// <param name="dataType">数据类型</param>
    /// <param name="type">栏目表类型</param>
    /// <param name="lineId">行Id</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>true 保存成功 false  保存失败</returns>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        // Existing plan rows for this node, table type and content row are removed first, so a
        // save replaces the schedule rather than appending to it. The guards below run after this
        // removal, so a schedule they reject still leaves the old rows deleted.
        erMsg = string.Empty;

        // 移除原来设置
        if (!SolteVex.Site.Business.Navigate.Public.NavigatePlan.Remove("NavigateId=" + this._NavId + " and TableType=" + (int)type + " and ContentId=" + lineId, out erMsg))
        {
            return false;
        }

        // An empty value means the schedule was cleared, and the removal above is the whole save.
        if (String.IsNullOrEmpty(this.BindValue[0]))
        {
            return true;
        }

        string[] arr;
        // The value has the form "kind:data", where kind 1 means weekdays, 2 months and 3 specific
        // days. Splitting happens on every ':', so only arr[1] is passed on and any text after a
        // second ':' is dropped.
        arr = this.BindValue[0].Split(new Char[] { ':' });

        if (arr.Length < 2)
        {
            return false;
        }

        if (this._NavId <= 0)
        {
            return false;
        }

        if (lineId <= 0)
        {
            return false;
        }

        // An unknown kind returns false without adding anything.
        if (arr[0] == "1")
        {
            return this.SaveWeek(lineId, type, arr[1], out erMsg);
        }
        else if (arr[0] == "2")
        {
            return this.SaveMonth(lineId, type, arr[1], out erMsg);
        }
        else if (arr[0] == "3")
        {
            return this.SaveDay(lineId, type, arr[1], out erMsg);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 保存星期
    /// </summary>
    /// <param name="contentId">内容Id</param>
    /// <param name="type">栏目表类型</param>
    /// <param name="data">星期的数据</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>true 保存成功 false 保存失败</returns>
    private bool SaveWeek(long contentId, SitePublicEnum.TableType type, string data, out string erMsg)
    {
        erMsg = string.Empty;
        // data is "values&prices": comma-separated values, then one '|'-separated price group per
        // value, each group "p1,p2,p3". For example "1,3&10,20|15" gives weekday 1 with prices
        // 10,20,0 and weekday 3 with 15,0,0.
        string[] openData = data.Split(new Char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

        string[] weeks = openData[0].Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        var priceData = openData.Length > 1 ? openData[1].Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

        // index pairs each value with the price group at the same position. Values beyond the last
        // price group get zero prices, and missing parts of a group default to 0.
        int index = -1;
        // Every exit path closes the factory: with true on each failure and with false only after
        // all rows have been added.
        DBFactory factory = DBFactory.Create(true);
        try
        {
            foreach (string week in weeks)
            {
                index++;
                double price1 = 0, price2 = 0, price3 = 0;
                if (priceData.Length > index)
                {
                    string[] priceArr = priceData[index].Split(new Char[] { ',' });
                    price1 = priceArr.Length > 0 ? _Convert.StrToDouble(priceArr[0], 0) : 0;
                    price2 = priceArr.Length > 1 ? _Convert.StrToDouble(priceArr[1], 0) : 0;
                    price3 = priceArr.Length > 2 ? _Convert.StrToDouble(priceArr[2], 0) : 0;
                }

                NService.NavigatePlan item = NService.NavigatePlan.Create();
                item.NavigateId = this._NavId;
                item.TableType = type;
                item.ContentId = contentId;
                // Weekday text that cannot be converted falls back to 0.
                item.WeekPlan = _Convert.StrToInt(week, 0);
                item.Price1 = price1;
                item.Price2 = price2;
                item.Price3 = price3;

                // The first failing Add ends the save and passes on Add's error message.
                if (!item.Add(out erMsg))
                {
                    factory.CloseFactory(true);
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            factory.CloseFactory(true);
            // The full exception text, including its stack trace, becomes the error message.
            erMsg = ex.ToString();
            return false;
        }

        factory.CloseFactory(false);

        return true;
    }

    /// <summary>
    /// 保存月
    /// </summary>
    /// <param name="contentId">内容Id</param>
    /// <param name="type">栏目表类型</param>
    /// <param name="data">月的数据</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>true 保存成功 false 保存失败</returns>
    private bool SaveMonth(long contentId, SitePublicEnum.TableType type, string data, out string erMsg)
    {
        // Uses the same "values&prices" format and position pairing as SaveWeek, but each value
        // sets MonthPlan instead of WeekPlan.
        erMsg = string.Empty;
        string[] openData = data.Split(new Char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

        string[] months = openData[0].Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        var priceData = openData.Length > 1 ? openData[1].Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

        int index = -1;

        DBFactory factory = DBFactory.Create(true);
        try
        {
            foreach (string month in months)
            {
                index++;
                double price1 = 0, price2 = 0, price3 = 0;
                if (priceData.Length > index)
                {
                    string[] priceArr = priceData[index].Split(new Char[] { ',' });
                    price1 = priceArr.Length > 0 ? _Convert.StrToDouble(priceArr[0], 0) : 0;
                    price2 = priceArr.Length > 1 ? _Convert.StrToDouble(priceArr[1], 0) : 0;
                    price3 = priceArr.Length > 2 ? _Convert.StrToDouble(priceArr[2], 0) : 0;
                }
                NService.NavigatePlan item = NService.NavigatePlan.Create();
                item.NavigateId = this._NavId;
                item.TableType = type;
                item.ContentId = contentId;
                // Month text that cannot be converted falls back to 0.
                item.MonthPlan = _Convert.StrToInt(month, 0);
                item.Price1 = price1;
                item.Price2 = price2;
                item.Price3 = price3;

                if (!item.Add(out erMsg))
                {
                    factory.CloseFactory(true);
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            factory.CloseFactory(true);
            erMsg = ex.ToString();
            return false;
        }

        factory.CloseFactory(false);

        return true;
    }

    /// <summary>
    /// 保存日
    /// </summary>
    /// <param name="contentId">内容Id</param>
    /// <param name="type">栏目表类型</param>
    /// <param name="data">日的数据</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>true 保存成功 false 保存失败</returns>
    private bool SaveDay(long contentId, SitePublicEnum.TableType type, string data, out string erMsg)
    {
        erMsg = string.Empty;
        // data is "dates&prices". The dates part holds ';'-separated entries of the form
        // "year/month|day1,day2". The prices part holds one ';'-separated list per entry, made of
        // '|'-separated "p1,p2,p3" groups with one group per day. For example, entry "Y/M|1,2"
        // with price list "10|20,5" gives day 1 at 10,0,0 and day 2 at 20,5,0.
        string[] openData = data.Split(new Char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

        string[] dates = openData[0].Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        string[] priceData = openData.Length > 1 ? openData[1].Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

        int index = -1;
        DBFactory factory = DBFactory.Create(true);
        try
        {
            foreach (string date in dates)
            {
                #region 获得年月日
                index++;
                //year,month|day1,day2
                string[] dateArr = date.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                //day1,day2
                string[] days = dateArr[1].Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // An entry without '|' or without '/' throws an index error at these lookups. The
                // catch block turns that into a failed save and records the error.
                string strYear = dateArr[0].Split('/')[0];
                int year = _Convert.StrToInt(strYear, DateTime.Now.Year);
                string strMonth = dateArr[0].Split('/')[1];
                int month = _Convert.StrToInt(strMonth, DateTime.Now.Year);
                // Entries beyond the last price list get an empty price array.
                string[] prices = priceData.Length > index ? priceData[index].Split(new Char[] { '|' }) : new string[0];
                // A non-empty price list must cover every day. For example, days 1,2,3 with only
                // two price groups fail with a fixed message, while an entry with no price list is
                // accepted and gets zero prices.
                if (prices.Length > 0 && days.Length > prices.Length)
                {
                    factory.CloseFactory(true);
                    erMsg = "添加周期日期失败,原因:价格和日期不一至";
                    return false;
                }
                #endregion
                int i = -1;
                foreach (string day in days)
                {
                    #region 获得价格
                    i++;
                    double price1 = 0, price2 = 0, price3 = 0;
                    // Day text that cannot be converted falls back to day 1.
                    int iday = _Convert.StrToInt(day, 1);
                    if (prices.Length > i)
                    {
                        string[] priceArr = prices[i].Split(new Char[] { ',' });

                        price1 = priceArr.Length > 0 ? _Convert.StrToDouble(priceArr[0], 0) : 0;
                        price2 = priceArr.Length > 1 ? _Convert.StrToDouble(priceArr[1], 0) : 0;
                        price3 = priceArr.Length > 2 ? _Convert.StrToDouble(priceArr[2], 0) : 0;
                    }
                    #endregion
                    NService.NavigatePlan item = NService.NavigatePlan.Create();
                    item.NavigateId = this._NavId;
                    item.TableType = type;
                    item.ContentId = contentId;
                    item.YearPlan = year;
                    item.MonthPlan = month;
                    item.DayPlan = iday;
                    item.Price1 = price1;
                    item.Price2 = price2;
                    item.Price3 = price3;

                    if (!item.Add(out erMsg))
                    {
                        factory.CloseFactory(true);
                        return false;
                    }
                }
                
            }
        }
        catch (Exception ex)
        {
            factory.CloseFactory(true);
            // Unlike the week and month saves, this path also logs the exception through
            // RecordError before returning its text.
            SitePublicFunction.RecordError(ex);
            erMsg = ex.ToString();
            return false;
        }

        factory.CloseFactory(false);

        return true;
    }

    /// <summary>
    /// 日期时间配置反释
    /// </summary>
    /// <param name="releValue">配置</param>
    /// <param name="settingName">配置标识</param>
    /// <returns>配置值</returns>
    private string GetSetting(string releValue, string settingName)
    {
        // Parses releValue as XML and returns the inner text of the first Config/settingName
        // element, with Config as the root. It returns an empty string when no such element
        // exists, when its text is literally "null", or when parsing fails; parse errors go to
        // SysError.
        XmlDocument doc = new XmlDocument();

        try
        {
            doc.LoadXml(releValue);

            XmlNodeList nodelist = doc.SelectNodes("Config/" + settingName);
            if (nodelist.Count == 0 || nodelist[0].InnerText == "null")
            {
                return "";
            }

            return nodelist[0].InnerText;
        }
        catch (System.Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return string.Empty;
        }
        finally
        {
            doc = null;
        }
    }

    #endregion
}
