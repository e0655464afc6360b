/*
 * On first load, wires the edit-columns link to open the column-display editor in a dialog for
 * this report's option, nId and dataType. It then fills the year list with an "all" entry (-1)
 * followed by each year from 2012 to the current year.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;

public partial class Admin_BusinessManger_MonthReport : AdminBasePage
{
    
    #region 页面载入
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    //绑定数据
    private void BindData()
    {
        // dataType is 1 when it is absent or not numeric.
        int sqlid = Shove._Convert.StrToInt(Request["dataType"], 1);
       
        // Without option or nId the method returns before the link or the year list is set up.
        if (System.Web.HttpContext.Current.Request["option"] == null)
            return;
        if (System.Web.HttpContext.Current.Request["nId"] == null)
            return;
        string option = System.Web.HttpContext.Current.Request["option"].ToString().ToLower();
        string nId = System.Web.HttpContext.Current.Request["nId"].ToString();
        // option and nId are URL-encoded for the query, and the whole URL is then
        // JavaScript-string-encoded because it sits inside single quotes in the onclick script.
        string url = "../Edit/ChangeColDisplay.aspx?option=" + HttpUtility.UrlEncode(option) + "&nId=" + HttpUtility.UrlEncode(nId) + "&dataType=" + sqlid;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + HttpUtility.JavaScriptStringEncode(url) + "', 800, 450)");
        ddlYear.Items.Add(new ListItem("全部", "-1"));
        // The loop runs once per year up to the current one, so the list gains an entry each new
        // year.
        for (int year = 2012; year <= DateTime.Now.Year; year++)
        {
            ddlYear.Items.Add(new ListItem(year.ToString(), year.ToString()));
        }
    }
    #endregion
}
