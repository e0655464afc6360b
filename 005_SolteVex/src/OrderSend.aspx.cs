/*
 * Prepares the shipping form for one order, named by the Id query value, on first load. It shows
 * the order number, type and state in the two titles. It fills the carriage way list from all
 * Carriage rows and the company list from the companies of the selected way, and preselects both
 * from the order. The express-number row is hidden when the IsWCarriageNo option is on.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using System.Collections.Generic;

public partial class Admin_OrderSend : AdminBasePage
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
        // Titles are cleared first, so an Id below 1 or a missing order leaves them blank.
        title.InnerText = string.Empty;
        title2.InnerText = string.Empty;
        Int64 id = Shove._Convert.StrToLong(Request["Id"], -1);
        if (id < 1)
        {
            return;
        }

        string erMsg = string.Empty;

        if (Option.GetBoolean((Int64)OptionEnum.IsWCarriageNo) == true) // 虚拟单号
        {
            ExpressNo.Visible = false;
        }

        Order orderBll = Order.Create(id);
        if (orderBll.ID < 1L)
        {
            SitePublicFunction.Alert(this.Page, "未找当前订单信息");
            return;
        }
        title.InnerText = "订单号：" + orderBll.OrderNo + " 发货";
        title2.InnerText = "类型：" + orderBll.OrderType + " " + "状态：" + orderBll.OrderStatus.OrderState;
        List<Carriage> carriageList = CarriageCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0, out erMsg);
        if (carriageList != null && carriageList.Count > 0)
        {
            carriageway.DataSource = carriageList;
            carriageway.DataTextField = "Name";
            carriageway.DataValueField = "Id";
            carriageway.DataBind();
            // Setting SelectedValue to a value absent from the bound items throws, so the order's
            // CarriageWayId must be among the listed Ids.
            carriageway.SelectedValue = orderBll.CarriageWayId.ToString();
            //物流方式
            List<CarriageCompany> carriagecompanyList = CarriageCompanyCollection.Create().ChildrensByObject("CarriageWayId=" + (Shove._Convert.StrToInt(carriageway.SelectedValue, -1)).ToString(), string.Empty, 0, 0, out erMsg);
            companyName.DataSource = carriagecompanyList;
            companyName.DataTextField = "Name";
            companyName.DataValueField = "Id";
            companyName.DataBind();
            companyName.SelectedValue = orderBll.CarriageCompanyId.ToString();
        }
        // The carriage number box always starts empty.
        IncarriageNo.Text = string.Empty;

    }

}
