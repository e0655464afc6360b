/*
 * Shows an order's invalidation dialog and records why the order is invalid. BindData loads the
 * order named by the "Id" query value and fills its number, type and status. It also sets the
 * progress images and step times from the order log and restores the stored reason and invalid
 * type. btnconfirm_Click saves the reason and type and sets the order status to -1 inside one
 * database transaction. After both steps succeed it closes the connection with false as the second
 * argument; after either failure it passes true.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using System.Data;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Order = SolteVex.Site.Business.SiteBackGroundLogic.Order;

public partial class Admin_BusinessManger_OrderInvalidWhy : AdminBasePage
{
    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //绑定数据
            BindData();
        }
    }
    #endregion

    #region BindData 绑定数据
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        if (Request["Id"] == null)
        {
            SitePublicFunction.Alert(this.Page, "未提供行号参数");
            return;
        }
        long Id = Shove._Convert.StrToInt(Request["Id"].ToString(), -1);

        string error = string.Empty;
        Order logic = new Order();
        DataRow dr = logic.GetOrderByLineId(Id, out error);
        if (dr == null)
        {
            SitePublicFunction.Alert(this.Page, "未找到订单信息");
            return;
        }
        invalidWhy.Text = dr["InvalidWhy"].ToString();
        lbOrderNoTitle.Text = dr["OrderNo"].ToString();
        lbOrderNoContent.Text = dr["OrderNo"].ToString();
        string orderType =string.Empty;
        // Order types 1, 2 and 3 map to their labels; any other value leaves both type labels
        // empty.
        switch (dr["OrderType"].ToString())
        {
            case "1":
                orderType="普通";
                break;
            case "2":
                orderType="团购";
                break;
            case "3":
                orderType="秒杀";
                break;
        }
        lbOrderTypeTitle.Text=orderType;
        lbOrderTypeContent.Text = orderType;
        lbOrderStateTitle.Text = dr["OrderStatusName"].ToString();
        lbOrderStateContent.Text = dr["OrderStatusName"].ToString();
        // Status -1 is the value the confirm handler sets; an unparsable status counts as 0.
        int status = Shove._Convert.StrToInt(dr["Status"].ToString(), 0);
        // Step 2 uses the first image for statuses up to 3 and step 3 for statuses up to 4, while
        // -1 always gets the second image; status 4 gives step 2 the second image and step 3 the
        // first.
        Orderstate2.Src = (status <= 3 && status != -1) ? "/Admin/Images/orderstatus_1.jpg" : "/Admin/Images/orderstatus_2.jpg";
        Orderstate3.Src = (status <= 4 && status != -1) ? "/Admin/Images/orderstatus_1.jpg":"/Admin/Images/orderstatus_2.jpg";
        if (status == -1)
        {
            EndState.Text = "交易失败";
        }
         //订单状态日志
        DataTable orderlogic = logic.GetOrderLog(Id, out error);
        // A missing log stops the method before the reason checkboxes are restored.
        if (orderlogic == null)
        {
            SitePublicFunction.Alert(this.Page, "没有找到相关的订单详情");
            return;
        }
        // Each step time comes from the newest matching log entry, sorted by DateTime descending;
        // -1 entries match both later steps.
        DataRow[] dts = orderlogic.Select("Status <= 3", "DateTime desc");
        if(dts.Length>0)
        {
            // An unparsable log time falls back to the current time.
            OrderstateDateTime.Text = Shove._Convert.StrToDateTime(dts[0]["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyy-MM-dd HH:mm:ss");
        }
        dts = orderlogic.Select("Status = 4 Or Status=-1" , "DateTime desc");
        if (dts.Length > 0)
        {
            // The second and third times show only once status is above 3 or 4 respectively, so a
            // -1 order shows neither.
            OrderstateDateTime2.Text = status > 3 ? Shove._Convert.StrToDateTime(dts[0]["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
        }
        dts = orderlogic.Select("Status = 5 Or Status=-1", "DateTime desc");
        if (dts.Length > 0)
        {
            OrderstateDateTime3.Text =  status > 4 ? Shove._Convert.StrToDateTime(dts[0]["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyy-MM-dd HH:mm:ss"):string.Empty;
        }
        // invalidType 1 or 2 ticks its box; 0 or any other value leaves both clear.
        int invalidType=Shove._Convert.StrToInt(dr["InvalidType"].ToString(),0);
        if (invalidType==1)
        {
            chkRejectReceive.Checked=true;
        }
        else if (invalidType == 2)
        {
            chkNosuchperson.Checked = true;
        }
    }
    #endregion

    #region 按钮
    /// <summary>
    /// btnconfirm 确定
    /// </summary>
    protected void btnconfirm_Click(object sender, EventArgs e)
    {
        int invalidatType=0;
        // If both boxes are ticked, reject-receive (1) wins.
        if(chkRejectReceive.Checked)
        {
            invalidatType=1;
        }
        else if (chkNosuchperson.Checked)
        {
            invalidatType=2;
        }
        if (Request["Id"] == null)
        {
            SitePublicFunction.Alert(this.Page, "需要提供ID参数");
            return;
        }
        // The reason is required after trimming, but the untrimmed text is what gets saved.
        if (string.IsNullOrEmpty( invalidWhy.Text.Trim()))
        {
            SitePublicFunction.Alert(this.Page, "请输入无效原因");
            return;
        }
        long Id = Shove._Convert.StrToLong(Request["Id"].ToString(),-1);
        string error = string.Empty;
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        // The transaction begins before Order is built on this factory, so the field update and
        // the status change run in it together.
        factory.BeginTransaction();
        Order logic = new Order(factory,true);
        if (logic.UpdateByLineId(new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "InvalidWhy", "InvalidType" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { invalidWhy.Text, invalidatType }), Id, out error))
        {
            if(!logic.ChangeOrderStatus(Id,-1,out error))
            {
                // Both failure paths pass true as the second CloseConnection argument and show the
                // error text; only success passes false and closes the dialog.
                FactoryTranscation.CloseConnection(factory, true, true);
                SitePublicFunction.Alert(this.Page, error);
                return;
            }
            FactoryTranscation.CloseConnection(factory, false, true);
            EIMS3_BPublicFunction.CloseDialog("操作成功!", true);
        }
        else
        {
            FactoryTranscation.CloseConnection(factory, true, true);
            SitePublicFunction.Alert(this.Page, error);
        }

    }
     #endregion
   
}
