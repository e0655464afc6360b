/*
 * On first load, sets the edit-columns link to open the column-display editor for this report in a
 * dialog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;

public partial class StatisticsReport1 : AdminBasePage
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
        int option = Shove._Convert.StrToInt(Request["option"],-1);
        int nId = Shove._Convert.StrToInt(Request["nId"], -1);
        // option and nId must both parse to non-negative integers; otherwise the link gets no
        // click handler. Unlike the other report pages, this URL carries no dataType.
        if (option < 0 || nId < 0)
            return;
       
        string url = "../Edit/ChangeColDisplay.aspx?option=" +option + "&nId=" + nId ;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + url + "', 800, 450)");
    }
    #endregion
}
