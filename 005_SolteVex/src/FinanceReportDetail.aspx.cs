/*
 * Builds, on the first load, a filter string in the public condition field that limits report data
 * to one calendar day and, optionally, to products. The day comes from the DateTime query value,
 * falling back to now, and the range runs from that day's start to the next day's start. For type
 * "type", product ids are gathered by a SQL query over the chosen product type and all its
 * descendants. For type "content", the single product id is used. Each attribute quote in the Item
 * elements is emitted preceded by a backslash.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

public partial class Admin_BusinessManger_FinanceReportDetail : AdminBasePage
{
    public string condition = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BinData();
        }
    }

    private void BinData()
    {
        // Without both type and Id, condition stays empty and is not wrapped in a Condition
        // element.
        if (Request["type"] == null)
        {
            return;
        }

        if (Request["Id"] == null)
        {
            return;
        }

        string urlType = Request["type"].ToString();//大分类还是单个类型
        string id = Request["Id"].ToString();
        string dateTime = Request["DateTime"];

        string currentDate = DateTime.Now.ToString();

        DateTime startDateTime = Shove._Convert.StrToDateTime(dateTime, currentDate);

        // Rebuilding the date as year/month/day drops the time part, so an input at 15:30 yields
        // that day's start. AddDays(1) rolls month and year ends over for the end bound.
        string startTimeString = string.Format("{0}/{1}/{2}", startDateTime.Year.ToString(), startDateTime.Month.ToString(), startDateTime.Day.ToString());

        string endTimeString = string.Format("{0}/{1}/{2}", startDateTime.AddDays(1).Year.ToString(), startDateTime.AddDays(1).Month.ToString(), startDateTime.AddDays(1).Day.ToString());

        string beginTime = SolteVex.Site.Business.SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(startTimeString, DateTime.Now.ToShortDateString()));
        string endTime = SolteVex.Site.Business.SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(endTimeString, DateTime.Now.ToString()));
        // The DateTime item holds the begin and end strings joined by a comma, and this assignment
        // replaces the field's initial empty value.
        condition = "<Item Name=\\\"DateTime\\\" Value=\\\"" + beginTime + "," + endTime + "\\\" Type=\\\"4\\\" />";

        if (urlType == "type")
        {
            DBFactory factory = DBFactory.Create(false);

            DataTable dt = null;

            try
            {
                long typeId = Shove._Convert.StrToLong(id, -1);
                // The subquery matches products whose extension type is the given type, or any
                // type whose ParentIDList contains it between commas, so descendants at any depth
                // match; typeId is a parsed long that defaults to -1.
                string strSql = @"(
                                   SELECT a.Id from  T_Products as a
                                    INNER  JOIN T_ProductExtends as b
                                    on b.MasterId=a.id
                                    and b.TypeId in (
                                    select Id from T_ProductTypes where Id='" + typeId + "' OR ParentIDList like '%," + typeId + ",%')) as A";
                dt = factory.Factory.Open(strSql, null, string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On failure the factory is closed with true and the exception recorded.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
            }

            if (dt.Rows.Count > 0)
            {
                StringBuilder strStr = new StringBuilder();
                foreach (DataRow dr in dt.Rows)
                {
                    strStr.Append(dr["Id"] + ",");
                }

                // Ids are joined by commas with the trailing comma trimmed, so rows 5 and 9 give
                // "5,9".
                string pid = strStr.ToString().TrimEnd(',');

                condition = condition + "<Item Name=\\\"ProductId\\\" Value=\\\"" + pid + "\\\" Type=\\\"3\\\" />";
            }

            factory.CloseFactory(false);
        }
        else if (urlType == "content")
        {
            long productId = Shove._Convert.StrToLong(id, -1);
            condition = condition + "<Item Name=\\\"ProductId\\\" Value=\\\"" + productId + "\\\" Type=\\\"1\\\" />";
        }

        // The wrapper is added last, after whichever product item the branches appended.
        condition = "<Condition>" + condition + "</Condition>";
    }
}
