/*
 * Builds a single DateTime range condition covering either the day or the month of a requested
 * date. The condition and its two bounds are exposed through public fields for the page markup to
 * read. Nothing is set unless the type query value is present.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;

public partial class Admin_BusinessManger_DayJyRecord : AdminBasePage
{
    /// <summary>
    /// The quotes are written as backslash-quote so the XML can sit inside a quoted script string
    /// in the markup.
    /// </summary>
    public string condition = string.Empty;
    public string begintime = string.Empty;
    public string endtime = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        string tp = Request["type"] == null ? string.Empty : Request["type"].ToString();
        if (string.IsNullOrEmpty(tp))
        {
            return;
        }
        string strbegintime = string.Empty;
        string strendtime = string.Empty;

        string time = Request["DateTime"];  //统计时间
        DateTime t = System.DateTime.Now;
        // A missing or unparsable DateTime value falls back to the current time.
        DateTime dtime = Shove._Convert.StrToDateTime(time, t.ToString());

        if (tp == "day")
        {
            strbegintime = string.Format("{0}/{1}/{2}", dtime.Year.ToString(), dtime.Month.ToString(), dtime.Day.ToString());
            // The end bound is the start of the following day, taken from AddDays, so the 31st of
            // a month ends on the 1st of the next month.
            strendtime = string.Format("{0}/{1}/{2}", dtime.AddDays(+1).Year.ToString(), dtime.AddDays(+1).Month.ToString(), dtime.AddDays(+1).Day.ToString());

        }
        else if (tp == "month")
        {
            // Month bounds run from the 1st of the month to the 1st of the next; AddMonths rolls
            // December over into January of the next year.
            strbegintime = string.Format("{0}/{1}/01", dtime.Year.ToString(), dtime.Month.ToString());

            strendtime = string.Format("{0}/{1}/01", dtime.AddMonths(+1).Year.ToString(), dtime.AddMonths(+1).Month.ToString());

        }
        begintime = SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(strbegintime, DateTime.Now.ToShortDateString()));
        endtime = SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(strendtime, System.DateTime.Now.ToString()));
        // Type 4 is passed through as given, with both bounds joined by a comma in one Value.
        condition = "<Item Name=\\\"DateTime\\\" Value=\\\"" + begintime + "," + endtime + "\\\" Type=\\\"4\\\" />";
        condition = "<Condition>" + condition + "</Condition>";

    }
}
