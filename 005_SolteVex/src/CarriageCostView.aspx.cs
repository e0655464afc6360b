/*
 * Builds the carriage-cost admin page on first load. It fills the carriage-way drop-down from the
 * carriage collection, then wires the column-display editor link to open in a dialog. Neither step
 * runs on postback, and a load error stops binding before the link is wired.
 */
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// 运费查看
/// </summary>
public class AdminCarriageCostView : AdminBasePage
{
    protected MenuNav NaviMenu1;
    protected DropDownList carriageWayList;
    protected DropDownList companyList;
    protected HtmlForm form2;
    protected HtmlAnchor editChangeColDisplay;
    protected HtmlGenericControl content;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        string errMsg = String.Empty;
        // Errors come back through errMsg rather than as exceptions. Any non-empty message is
        // alerted and ends binding, so the editor link below is then left without its click
        // handler.
        List<Carriage> Carriages = CarriageCollection.Create().ChildrensByObject("", "", 0, 0, out errMsg);
        if (!String.IsNullOrEmpty(errMsg))
        {
            SitePublicFunction.Alert(this.Page, errMsg);
            return;
        }

        if (Carriages != null)
        {
            foreach (Carriage c in Carriages)
            {
                this.carriageWayList.Items.Add(new ListItem(c.Name, c.ID.ToString()));
            }
        }

        // Each query value is parsed with 1 as the default and passed on unchanged. For example, a
        // request with none of them builds option=1&nId=1&dataType=1.
        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);
        int option = Shove._Convert.StrToInt(Request["option"], 1);
        int nId =Shove._Convert.StrToInt(Request["nId"], 1);
        string queryString = "../Edit/ChangeColDisplay.aspx?option=" + option + "&nId=" + nId + "&dataType=" + dataType;

        //多栏显示管理 IFrame
        this.editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + queryString + "', 800, 450)");

    }
}
