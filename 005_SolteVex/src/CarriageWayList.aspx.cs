/*
 * Attaches the dialog link for editing which table columns are shown, on first load only. The
 * query values dataType, option and nId are parsed as integers, defaulting to 1, -1 and -1, and
 * passed on to the column-display editor page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using SolteVex.Site.Business;
using Shove;

public partial class Admin_BusinessManger_CarriageWayList : AdminBasePage
{
    public void BindData()
    {
        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);
        //功能类型
        int option = Shove._Convert.StrToInt(Request["option"], -1);
        int nid = Shove._Convert.StrToInt(Request["nId"], -1);
        // Parsing to integers means a non-numeric value becomes its default, e.g. option=abc puts
        // option=-1 into the URL.
        string strurl = "../Edit/ChangeColDisplay.aspx?option=" + option + "&nId=" + nid + "&dataType=" + dataType;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + strurl + "', 800, 450)");
    }
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }
}
