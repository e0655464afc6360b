/*
 * Fills the filter lists of a coupon or gift-card list page on its first load. BindData needs
 * option and nId in the query string. nId picks the coupon type code that every query filters on,
 * and option and nId together build the link for the column-display dialog. It then refreshes
 * coupon status and opens one database factory. It adds coupon types to selectProject and distinct
 * batches to selectBatch, then closes the factory. Any exception is recorded, and the page renders
 * with whatever items were added before it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove.Database;
using static Shove._Convert;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public class CouponList1 : AdminBasePage
{
    #region 页面控件
    protected MenuNav NaviMenu1;
    protected HtmlAnchor editChangeColDisplay;
    protected DropDownList selectProject;
    protected DropDownList selectBatch;
    protected DropDownList selectStatus;
    protected HtmlForm form2;
    protected HtmlGenericControl content;
    #endregion

    #region 浏览器对象

    /// <summary>
    /// 声明一个Profile对象。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// 声明一个Application对象。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion

    #region 页面加载时执行函数
    /// <summary>
    /// 页面加载时执行函数。
    /// </summary>
    /// <param name="sender">引发事件的对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, because Items.Add appends: binding again on a postback
        // would add every type and batch a second time.
        if (!IsPostBack)
        {
            BindData();
        }
    }
    #endregion

    #region 内容绑定
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        //表显示字段设置
        if (Request["option"] == null || Request["nId"] == null)
        {
            // Without both parameters the lists stay empty and the dialog link gets no click
            // handler.
            return;
        }

        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);//产品属性字段用（1：商品基本信息  2：商品扩展信息）
        string option = Request["option"].ToString().ToLower();
        // A missing or non-numeric nId becomes -1, which matches neither coupon ID below, so
        // couponType falls to "-1".
        int nId = Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
        // The option value is URL-encoded and its single quotes are turned into %27 because sUrl
        // is later placed inside a single-quoted JavaScript string.
        string sUrl = "../Edit/ChangeColDisplay.aspx?option=" + HttpUtility.UrlEncode(option).Replace("'", "%27") + "&nId=" + nId + "&dataType=" + dataType;
        // Example: an nId equal to CouponID gives the number of 优惠券 as text, and CommissionCardID
        // gives that of 礼品卡. Any other nId gives "-1". The result is pasted into the CouponType
        // filter of each query below.
        string couponType = nId == (int)SitePublicEnum.CouponID.CouponID ? ((int)SitePublicEnum.CouponType.优惠券).ToString() : nId == (int)SitePublicEnum.CouponID.CommissionCardID ? ((int)SitePublicEnum.CouponType.礼品卡).ToString() : "-1";
        this.editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + sUrl + "', 800, 450)");

        //判断是否过期，判断发卡
        Coupons couponsPublic = new Coupons();
        string sErrorMessage = string.Empty;
        // Status is refreshed before the lists are read; the error message it returns is not
        // checked here.
        couponsPublic.RefreshCouponStatus(out sErrorMessage);

        //创建导航
        Navigate picNavi = Navigate.Create((long)nId);

        //基本参数
        Shove.DatabaseFactory.Factory factoryPublic = new Shove.DatabaseFactory.FactoryManager().factory;
        DataTable oDataTable = null;

        try
        {
            //优惠券类型
            oDataTable = factoryPublic.Open("F8_CouponTypes",
                new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id", "Name" }),
                "CouponType=" + couponType, "", 0, 0);
            if (oDataTable != null)
            {
                foreach (DataRow item in oDataTable.Rows)
                {
                    this.selectProject.Items.Add(new ListItem(item["Name"].ToString(), item["Id"].ToString()));
                }
            }
            //批次信息
            oDataTable = factoryPublic.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                        select [Batch] 
                        from F8_Coupons 
                        where TypeId in (select Id from F8_CouponTypes where [CouponType]=" + couponType + ") group by [Batch]"));
            if (oDataTable != null)
            {
                foreach (DataRow item in oDataTable.Rows)
                {
                    // Batches come from a GROUP BY, so each appears once and serves as both the
                    // text and the value of its item.
                    this.selectBatch.Items.Add(new ListItem(item["Batch"].ToString(), item["Batch"].ToString()));
                }
            }

            //优惠券面值或者返利百分比
            oDataTable = factoryPublic.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                        select [Money],Id
                        from F8_CouponMoney 
                        where [CouponType]=" + couponType));
        }
        catch (Exception objException)
        {
            // The exception is logged and the page still renders, keeping any items added before
            // the failure.
            factoryPublic.Close();
            SitePublicFunction.RecordError(objException);
        }

        factoryPublic.Close();
    }
    #endregion
};
