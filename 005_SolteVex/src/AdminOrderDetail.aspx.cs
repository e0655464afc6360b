/*
 * Shows a read-only admin view of one order on the first load. It reads the order id from the
 * request and stops with an alert when that id is missing, invalid or unknown. BindData fills the
 * page in a fixed order: order number and type, status images and payment state, stage timestamps
 * from the order log, the line-item grid, money totals, delivery, receiver, invoice and print-time
 * blocks. GetCoupons and GetGiftCouponReleProduct turn the comma-separated coupon id fields into
 * display text. Any early return leaves every later section at its markup value.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

using DataHelper;
using Shove.DatabaseFactory;
using System.Security.Cryptography;

public partial class AdminOrderDetail1 : AdminBasePage
{
    /// <summary>
    /// 窗体加载
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps postbacks from rebuilding the view, since the
        // filled controls travel in view state.
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        long id = 0;
        try
        {
            // StrToLong falls back to 0 on unparsable input and the empty catch swallows anything
            // else, so both paths end at the id < 1 check.
            id = _Convert.StrToLong(Request["id"], 0); ;
        }
        catch
        {
        }
        // An id of 0 or below, including a missing "id" parameter, ends binding here with an
        // alert.
        if (id < 1)
        {
            SitePublicFunction.Alert(this.Page, "提供ID参数错误");
            return;
        }

        Order orderObj = Order.Create(id);
        // A non-positive ID on the created object is the not-found test; nothing else on the page
        // is filled in that case.
        if (orderObj.ID <= 0)
        {
            SitePublicFunction.Alert(this.Page, "没有找到相关的订单");
            return;
        }
        this.lbOrderNo.Text = orderObj.OrderNo.ToString();

        string orderType = "";
        // Order types 1, 2 and 3 get their own labels; any other value leaves the type label
        // empty.
        switch (orderObj.OrderType.ToString())
        {
            case "1":
                orderType = "普通";
                break;
            case "2":
                orderType = "团购";
                break;
            case "3":
                orderType = "秒杀";
                break;
        }

        
        int intOrderstate = Convert.ToInt32(orderObj.Status);
        // This status name is only a default, because the payment branches below overwrite
        // lbOrderState for several statuses.
        OrderStatus tOrderState = OrderStatus.StatusName(intOrderstate);

        

        this.lbOrderType.Text = orderType;
        this.lbOrderState.Text = tOrderState.OrderState;
        string PaymentWay = orderObj.PayType.ToString();
        string PaymentState = string.Empty;

        #region 订单状态处理

        int ststua = orderObj.Status;
        int orderstateint = Shove._Convert.StrToInt(ststua.ToString(), 0);
        // Status -1 sets both progress images to orderstatus_2. Otherwise step 2 switches at
        // status 4 and step 3 at status 5; for example, status 4 gives Orderstate2 = _2 and
        // Orderstate3 = _1.
        if (orderstateint == -1)
        {
            this.Orderstate2.Src = "/Admin/Images/orderstatus_2.jpg";
            this.Orderstate3.Src = "/Admin/Images/orderstatus_2.jpg";
        }
        else
        {
            this.Orderstate2.Src = orderstateint > 3 ? "/Admin/Images/orderstatus_2.jpg" : "/Admin/Images/orderstatus_1.jpg";
            this.Orderstate3.Src = orderstateint > 4 ? "/Admin/Images/orderstatus_2.jpg" : "/Admin/Images/orderstatus_1.jpg";
        }

        // The branches are tried in order. Above 4 hides the payment row. At 2 to 4 with a pay
        // type other than Forward the order shows as paid, and exactly 2 is relabelled as awaiting
        // shipment. Status -1 shows paid and completed. Everything else, including 0, 1 and 2 to 4
        // with Forward, shows unpaid and awaiting shipment.
        if (orderstateint > 4)
        {
            this.lbPayMentTitle.Visible = false;
            this.lbPayMentState.Visible = false;
        }
        else if (orderstateint >= 2 && PaymentWay != SitePublicEnum.OrderPayType.Forward.ToString())
        {
            this.lbPayMentState.Text = "已付款";
            if (orderstateint == 2)
            {
                this.lbOrderState.Text = "待发货";
            }
        }
        else if (orderstateint == -1)
        {
            this.lbPayMentState.Text = "已付款";
            this.lbOrderState.Text = "已完成";
        }
        else
        {
            this.lbPayMentState.Text = "待付款";
            this.lbOrderState.Text = "待发货";
        }

        #endregion

        #region 订单订单详情状态处理

        string sqlTmp = string.Empty;
        // Loads the log rows whose ReleationId equals the order id. A null table stops binding
        // before the line items and totals are filled.
        DataTable sdtOrderDesc = OrderLogCollection.Create().ChildrensByTable("ReleationId=" + id.ToString(), string.Empty, 0, 0, out sqlTmp);

        if (sdtOrderDesc == null)
        {
            SitePublicFunction.Alert(this.Page, "没有找到相关的订单详情");
            return;
        }

        // Each Select takes the newest log row for one stage: status 3 or lower, then 4, then 5.
        // StrToDateTime falls back to the current time when the stored value does not parse.
        DataRow[] rowsTemp = sdtOrderDesc.Select("Status <= 3", "DateTime desc");
        if (rowsTemp.Length > 0)
        {
            this.OrderstateDateTime.Text = Shove._Convert.StrToDateTime(rowsTemp[0]["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyy-MM-dd HH:mm:ss");
        }

        // The shipped time shows only once the order's own status exceeds 3, even when a status-4
        // log row exists.
        rowsTemp = sdtOrderDesc.Select("Status = 4", "DateTime desc");
        if (rowsTemp.Length > 0)
        {
            //已发货
            this.OrderstateDateTime2.Text = orderstateint <= 3 ? string.Empty : Shove._Convert.StrToDateTime(rowsTemp[0]["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyy-MM-dd HH:mm:ss");
        }

        // This time is likewise blank until the order's status exceeds 4.
        rowsTemp = sdtOrderDesc.Select("Status = 5", "DateTime desc");
        if (rowsTemp.Length > 0)
        {
            this.OrderstateDateTime3.Text = orderstateint <= 4 ? string.Empty : Shove._Convert.StrToDateTime(rowsTemp[0]["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyy-MM-dd HH:mm:ss");
        }

        #endregion

        #region 添加订单详情

        SiteFrontBaseLogic.Order s = new SiteFrontBaseLogic.Order();
        s.GetOrderyByCondition("id=" + id.ToString(), 0, 0, out sqlTmp);
        // The order is loaded again by id, and this instance supplies the detail rows and every
        // money, delivery and invoice field below.
        Order order = Order.Create(id);

        DataTable datatable = order.OrderDetail.ChildrensByTable(string.Empty, string.Empty, 0, 0, out sqlTmp);

        // These two columns exist only in the in-memory table for the grid and are filled row by
        // row below.
        datatable.Columns.Add(new System.Data.DataColumn("PreferentialPrice", typeof(string)));
        datatable.Columns.Add(new System.Data.DataColumn("SmallImageUrl", typeof(string)));
        for (int i = 0; i < datatable.Rows.Count; i++)
        {
            // The + "" turns DBNull into an empty string for the test. A customised row gets a
            // parenthesised suffix built from Params and CustomizedMoney; any other row just has
            // Params appended after a space.
            if (!string.IsNullOrEmpty(datatable.Rows[i]["CustomizedDesc"] + ""))
            {
                datatable.Rows[i]["ProductName"] = datatable.Rows[i]["ProductName"] + " （定制描述：" + datatable.Rows[i]["Params"] + "，定制金额：" + datatable.Rows[i]["CustomizedMoney"] + "）";
            }
            else
            {
                datatable.Rows[i]["ProductName"] = datatable.Rows[i]["ProductName"] + " " + datatable.Rows[i]["Params"];
            }

            // PreferentialPrice = (PriceOrig + CustomizedMoney) × Quantity − ActualPrice, with
            // unparsable values counted as 0. For example, price 50, custom 10, quantity 2 and
            // actual 100 give 60 × 2 − 100 = 20.
            datatable.Rows[i]["PreferentialPrice"] = (Shove._Convert.StrToDouble(datatable.Rows[i]["PriceOrig"].ToString(), 0) + Shove._Convert.StrToDouble(datatable.Rows[i]["CustomizedMoney"].ToString(), 0)) * Shove._Convert.StrToInt(datatable.Rows[i]["Quantity"].ToString(), 0) - Shove._Convert.StrToDouble(datatable.Rows[i]["ActualPrice"].ToString(), 0);
            long productId = Convert.ToInt64(datatable.Rows[i]["ProductId"]);
            // Each line item loads its product separately to read the small image URL.
            string SmallImageUrl = Product.Create(productId).SmallImageUrl;
            datatable.Rows[i]["SmallImageUrl"] = SmallImageUrl;

        }
        // AcceptChanges marks the computed edits as unchanged before the table becomes the grid's
        // data source.
        datatable.AcceptChanges();
        this.ShoveWebContrl_Data.DataSource = datatable;
        this.ShoveWebContrl_Data.DataBind();


        this.lbUseIntegral.Text = order.UsedIntegral.ToString();
        this.lbIntegralToMoney.Text = SitePublicFunction.FixedPoint(order.IntegralToMoney.ToString());
        // Type 2 lists gift coupon codes only, while the type-1 call below also adds each coupon's
        // face value.
        this.lbUseGiftCouponNo.Text = GetCoupons(2, order.GiftCouponIDs.ToString());

        this.lbGiftProducts.Text = GetGiftCouponReleProduct(order.GiftCouponIDs.ToString());
        this.lbCouponIds.Text = GetCoupons(1, order.CouponIDs.ToString());
        this.lbCouponToMoney.Text = SitePublicFunction.FixedPoint(order.CouponToMoney.ToString());
        // Money fields are parsed with a 0 fallback and shown with two decimals.
        this.lbTotalMoney.Text = _Convert.StrToDouble(order.TotalMoney.ToString(), 0).ToString("F2") + "元";
        this.lbCarriageCost.Text = _Convert.StrToDouble(order.CarriageCost.ToString(), 0).ToString("F2") + "元";
        this.lbActualTotalMoney.Text = _Convert.StrToDouble(order.ActualTotalMoney.ToString(), 0).ToString("F2");
        this.lbInvoiceTitle.Text = HttpUtility.HtmlEncode(order.InvoiceTitle.ToString());
        // The discount total is TotalMoney − ActualTotalMoney; for example, 120.00 and 95.50 give
        // 24.50.
        this.lbFavourableSumMoney.Text = (_Convert.StrToDouble(order.TotalMoney.ToString(), 0) - _Convert.StrToDouble(order.ActualTotalMoney.ToString(), 0)).ToString("F2");
        // The amount still owed is ActualTotalMoney minus TotalPrepaidAmount.
        this.lbNotPayMoney.Text = (_Convert.StrToDouble(order.ActualTotalMoney.ToString(), 0) - _Convert.StrToDouble(order.TotalPrepaidAmount.ToString(), 0)).ToString("F2");
        string payment = PaymentWay;
        this.lbPayInfo.Text = payment;

        #region 配送信息

        // A positive DepartmentId means store pickup and shows that store's name and delivery
        // expense. Otherwise the carriage company name and the order's carriage cost are shown.
        if (_Convert.StrToInt(order.DepartmentId.ToString(), 0) > 0)
        {
            Department department = Department.Create(order.DepartmentId);

            if (department.ID < 0)
            {
                this.carriageWay.InnerHtml = string.Empty;
            }
            else
            {
                this.carriageWay.InnerHtml = "自提，提货门店：" + department.Name.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;送货费用：" + _Convert.StrToDouble(department.DeliveryExpense.ToString(), 0).ToString("F2") + "元";
            }

        }
        else
        {
            int carriageCompanyID = Convert.ToInt32(order.CarriageCompanyId);
            string carriageCompanyName = CarriageCompany.Create(carriageCompanyID).Name;
            this.carriageWay.InnerHtml = "<span>" + carriageCompanyName + "</span><span style=\"margin-left:10px;\">运费：" + _Convert.StrToDouble(order.CarriageCost.ToString(), 0).ToString("F2") + "元</span>";
            // A carriage cost of zero or less hides the shipping-method and delivery-time blocks,
            // including the time block that the later DeliveryTime check would fill.
            if (_Convert.StrToDouble(order.CarriageCost.ToString(), 0) <= 0)
            {
                divSendWay.Visible = false;
                carriageWay.Visible = false;
                this.divSendTimeTitle.Visible = false;
                this.divSendTimeContent.Visible = false;
            }
        }

        #endregion

        long userID = Convert.ToInt64(order.UserId);
        string userName = SolteVex.Site.Service.User.Create(userID).Name;

        // User-supplied values are HTML-encoded before they are concatenated into InnerHtml.
        this.divUserName.InnerHtml = "<span style=\"font-weight: bold;\">下单会员：</span><span>" + HttpUtility.HtmlEncode(userName) + "</span>";
        this.divReciver1.InnerHtml = @"
                <span style=""font-weight: bold;"">收货人：</span><span>" + HttpUtility.HtmlEncode(order.Receiver.ToString()) + @"</span>
                <span style=""font-weight: bold;margin-left:10px;"">地址：</span><span>" + HttpUtility.HtmlEncode(order.Address.ToString()) + @"</span>";

        // Telephone is shown when present; otherwise Mobile is shown.
        this.divReciver2.InnerHtml = @"
                <span style=""font-weight: bold;"">联系电话：</span><span>" + HttpUtility.HtmlEncode(string.IsNullOrEmpty(order.Telephone.ToString()) ? order.Mobile.ToString() : order.Telephone.ToString()) + @"</span>";
        // The postcode span is appended only when the postcode is non-empty.
        this.divReciver2.InnerHtml += string.IsNullOrEmpty(order.PostCode.ToString()) ? string.Empty : @"<span style=""font-weight: bold;margin-left:10px;"">邮编：</span><span>" + HttpUtility.HtmlEncode(order.PostCode.ToString()) + @"</span>";
        if (string.IsNullOrEmpty(order.DeliveryTime.ToString()))
        {
            this.divSendTimeTitle.Visible = false;
            this.divSendTimeContent.Visible = false;
        }
        else
        {
            this.divSendTimeContent.InnerHtml = HttpUtility.HtmlEncode(order.DeliveryTime.ToString());
        }

        // IsInvoice holds the invoice type. Values 1 to 6 display the matching InvoicesType name,
        // and any other value leaves the text empty, which hides the normal-invoice block.
        int invoices = _Convert.StrToInt(order.IsInvoice.ToString(), 0);

        //发票类型
        this.inVoiceType.Text = invoices >= 1 && invoices <= 6 ? ((SitePublicEnum.InvoicesType)invoices).ToString() : string.Empty;
        if (string.IsNullOrEmpty(this.inVoiceType.Text))
        {
            divNormalInvoices.Visible = false;
        }
        // A type below 1 means no invoice, so the whole invoice section is hidden.
        if (invoices < 1)
        {
            this.divInvoicesTitle.Visible = false;
            this.divInvoicesContent.Visible = false;
        }

        if (invoices == 1)
        {
            //普通发票
            this.divBussinessInvoices.Visible = false;
        }

        // Type 6 replaces the business-invoice block with the added-tax block, filled from a
        // joined query on the tax invoice record.
        if (invoices == 6)
        {
            //增值票票发票			
            long taxInvoiceId = order.TaxInvoiceId;
            string TaxInvoiceID = taxInvoiceId.ToString();
            if (!string.IsNullOrEmpty(TaxInvoiceID))
            {
                this.divBussinessInvoices.Visible = false;
                this.divAddedTaxInvoices.Style.Add("display", "");

                DataTable tab = null;
                // Every exit from this block closes the factory: an empty result, an exception,
                // and normal completion.
                Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {
                    // Left joins keep the invoice row even when a province, city or area id has no
                    // match; the missing names come back empty.
                    tab = (factory.ExecuteQuery(@"select 
		                                    A.*,
		                                    T_System_Provinces.Name as ProvincesName,
		                                    T_System_Citys.Name as CityName,
		                                    T_System_Areas.Name as AreaName
                                    from F8_TaxInvoice as A
                                    left outer join T_System_Provinces on A.ProvinceId=T_System_Provinces.Id
                                    left outer join T_System_Citys on A.CityId=T_System_Citys.Id
                                    left outer join T_System_Areas on A.AreaId=T_System_Areas.Id
                                    where A.Id="
                                    + TaxInvoiceID));


                    // When no invoice row is found, the method returns, which also skips the memo
                    // and print-time steps.
                    if (tab == null || tab.Rows.Count == 0)
                    {
                        factory.Close();
                        return;
                    }
                    //公司名称
                    this.lbUnitName.Text = HttpUtility.HtmlEncode(tab.Rows[0]["UnitName"].ToString());
                    //纳税人识别号
                    this.lbTaxpayerNumber.Text = HttpUtility.HtmlEncode(tab.Rows[0]["TaxpayerNumber"].ToString());
                    //注册地址
                    this.lbRegisterAddress.Text = HttpUtility.HtmlEncode(tab.Rows[0]["RegisterAddress"].ToString());
                    //注册电话
                    this.lbRegisterPhone.Text = HttpUtility.HtmlEncode(tab.Rows[0]["RegisterPhone"].ToString());
                    //开户银行
                    this.lbBankName.Text = HttpUtility.HtmlEncode(tab.Rows[0]["BankName"].ToString());
                    //银行帐户
                    this.lbBankAccount.Text = HttpUtility.HtmlEncode(tab.Rows[0]["BankAccount"].ToString());
                    //收票人姓名
                    this.lbTakerName.Text = HttpUtility.HtmlEncode(tab.Rows[0]["TakerName"].ToString());
                    //收票人联系方式
                    this.lbTakerPhone.Text = HttpUtility.HtmlEncode(tab.Rows[0]["TakerPhone"].ToString());
                    //收票省市县
                    this.lbTakerProvinceCityCounty.Text = tab.Rows[0]["ProvincesName"].ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;" + tab.Rows[0]["CityName"].ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;" + tab.Rows[0]["AreaName"].ToString();
                    //收票人详细地址
                    this.lbTakerAddress.Text = HttpUtility.HtmlEncode(tab.Rows[0]["TakerAddress"].ToString());

                    //营业执照
                    this.imgBusinessLicense.Src = "~/Images/Upload/" + tab.Rows[0]["BusinessLicense"].ToString();
                    //税务登记
                    this.imgTaxRegistration.Src = "~/Images/Upload/" + tab.Rows[0]["TaxRegistration"].ToString();
                    //银行开户许可
                    this.imgBankLicence.Src = "~/Images/Upload/" + tab.Rows[0]["BankLicence"].ToString();
                    //一般纳税人资格证明
                    this.imgTaxpayerCertif.Src = "~/Images/Upload/" + tab.Rows[0]["TaxpayerCertif"].ToString();
                    //开票内容
                    this.lbInvoiceContent.Text = HttpUtility.HtmlEncode(tab.Rows[0]["InvoiceContent"].ToString());

                    // Each download link passes the same upload path used for the matching image.
                    this.aBusinessLicense.Attributes.Add("href", "../Others/DownLoadFile.aspx?file=~/Images/Upload/" + tab.Rows[0]["BusinessLicense"].ToString());
                    this.aTaxRegistration.Attributes.Add("href", "../Others/DownLoadFile.aspx?file=~/Images/Upload/" + tab.Rows[0]["TaxRegistration"].ToString());
                    this.aBankLicence.Attributes.Add("href", "../Others/DownLoadFile.aspx?file=~/Images/Upload/" + tab.Rows[0]["BankLicence"].ToString());
                    this.aTaxpayerCertif.Attributes.Add("href", "../Others/DownLoadFile.aspx?file=~/Images/Upload/" + tab.Rows[0]["TaxpayerCertif"].ToString());
                }
                catch (Exception ex)
                {
                    // The error is logged and the method returns, so the memo and print-time steps
                    // are skipped.
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                    return;
                }
                factory.Close();
            }
        }


        //绑定备忘信息
        this.orderMarket.InnerText = order.Description.ToString();

        #endregion

        // A positive PrintNum shows the current server time in the print-time block; otherwise
        // that block is hidden.
        ststua = order.PrintNum;
        if (_Convert.StrToInt(ststua.ToString(), 0) > 0)
        {
            this.lbSystemTime.Text = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
        }
        else
        {
            this.divPrintTime.Visible = false;
        }

    }

    /// <summary>
    /// 获取优惠礼券赠送产品
    /// </summary>
    /// <param name="giftCouponIds"></param>
    /// <returns></returns>
    private string GetGiftCouponReleProduct(string giftCouponIds)
    {
        // An empty id string gives "无"; any other input gives an empty string.
        if (string.IsNullOrEmpty(giftCouponIds))
            return "无";
        return string.Empty;
    }

    /// <summary>
    /// 获取优惠券编号
    /// </summary>
    /// <param name="couponType">优惠券类型 1：优惠券 2：优惠礼券</param>
    /// <param name="couponIds">优惠券编号</param>
    /// <returns></returns>
    private string GetCoupons(int couponType, string couponIds)
    {

        // An empty id string returns "无" without querying.
        if (string.IsNullOrEmpty(couponIds))
        {
            return "无";
        }
        string sqlTmp = string.Empty;

        // Builds an Id in (...) filter: single quotes are doubled, the string is split on commas
        // with empty entries dropped, and each entry keeps the text before its first '-'. For
        // example, "12-A,15" becomes Id in ('12','15').
        DataTable datatab = CouponCollection.Create((SitePublicEnum.CouponType)couponType).ChildrensByTable("Id in ('" + string.Join("','", Array.ConvertAll(couponIds.Replace("'", "''").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), id => id.Split('-')[0])) + "')", string.Empty, 0, 0, out sqlTmp);


        string repareCouponNo = string.Empty;
        if (!string.IsNullOrEmpty(repareCouponNo))
        {
            return "无";
        }
        string couponNo = string.Empty;
        // Each match is prefixed with a comma. Type 1 adds the face value, type 2 adds the code
        // only, and any other type produces nothing.
        foreach (DataRow dr in datatab.Rows)
        {
            if (couponType == 1)
            {
                couponNo += "," + dr["CouponNo"].ToString() + "(面值:" + dr["Money"].ToString() + ")";
            }
            else if (couponType == 2)
            {
                couponNo += "," + dr["CouponNo"].ToString();
            }
        }

        // Trimming the leading comma turns ",C1(面值:10),C2(面值:5)" into "C1(面值:10),C2(面值:5)".
        return couponNo.TrimStart(',');
    }
}
