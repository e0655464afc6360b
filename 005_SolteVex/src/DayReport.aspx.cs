/*
 * On first load, wires the column-display editor dialog to the edit control and carries the
 * incoming option, nId and dataType through to that editor's query string. Unlike dataType, which
 * defaults to 1, option and nId are required and are taken as raw strings.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using SolteVex.Site.Business;
using Shove;

public partial class Admin_BusinessManger_DayReport : AdminBasePage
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
        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);
        // If either value is missing, no onclick is attached and the edit control does nothing
        // when clicked.
        if (System.Web.HttpContext.Current.Request["option"] == null)
        {
            return;
        }
        if (System.Web.HttpContext.Current.Request["nId"] == null)
        {
            return;
        }
        //功能类型
        string option = System.Web.HttpContext.Current.Request["option"].ToString().ToLower();
        string nid = System.Web.HttpContext.Current.Request["nId"].ToString();
        string strurl = "../Edit/ChangeColDisplay.aspx?option=" + option + "&nId=" + nid + "&dataType=" + dataType;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + HttpUtility.JavaScriptStringEncode(strurl) + "', 800, 450)");
    }
}
