/*
 * Builds the messages sent when an order's status changes and runs the back-office order
 * operations. It reads and updates the order log and order status rows, and counts or pages
 * instalment orders. Each read and update opens a connection through FactoryTranscation with the
 * instance's _factory and _isOpenTransaction, so it can join a transaction the caller already
 * holds. The two submit methods instead open their own Factory and begin a transaction. They hand
 * that same factory to the User, Proudct and Integral helpers, and on every exit they close it in
 * either the failure form or the success form. Failures are reported through the out erMsg string
 * and a false, null or zero return, not by throwing.
 */
using System;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;

using SiteFrontBaseLogic = SolteVex.Site.Business.SiteFrontBaseLogic;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// SiteBackGroundLogic 系统设置
    /// </summary>
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 订单（班级）
        /// </summary>
        public partial class Order
        {
            /// <summary>
            /// 发送订单状态短信、站内信、邮件
            /// </summary>
            /// <param name="status"></param>
            /// <param name="orderList"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool SendOrderStatusMsg(int status, DataRow orderList, out string erMsg)
            {
                // Turns a requested status into up to three notices (SMS, email, in-site letter),
                // each built from a per-status option template. Returns true when nothing needs
                // sending or every enabled channel was handed off. erMsg is passed to every option
                // read, so after the reads it holds whatever the last read left there; it is only
                // meaningful when the method returns false.
                erMsg = string.Empty;
                SiteBackGroundLogic.EBOption eBOption = new SiteBackGroundLogic.EBOption();
                // Each channel has its own boolean switch option, and an unreadable value counts
                // as false.
                bool isSendSMS = _Convert.StrToBool(eBOption.GetEBOptionValueById(11007, out erMsg), false);
                bool isSendEmail = _Convert.StrToBool(eBOption.GetEBOptionValueById(11008, out erMsg), false);
                bool isSendLetter = _Convert.StrToBool(eBOption.GetEBOptionValueById(11009, out erMsg), false);
                // With all three switches off, no template is read and no row field is touched.
                if (!isSendSMS && !isSendEmail && !isSendLetter)
                    return true;

                string smsContent = string.Empty;
                string emailContent = string.Empty;
                string letterContent = string.Empty;
                string statusName = string.Empty;

                // orderList must carry the UserName, OrderNo, ProductNames, Mobile, Email, Status
                // and PayType columns; a missing column throws here rather than being reported in
                // erMsg.
                string userName = orderList["UserName"].ToString();
                string orderNo = orderList["OrderNo"].ToString();
                string productNames = orderList["ProductNames"].ToString();
                // The change time is this call's local time, not a value stored on the order.
                string statusTime = DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
                string mobile = orderList["Mobile"].ToString();
                string email = orderList["Email"].ToString();

                // If the order already has the requested status, nothing is sent and the call
                // counts as a success. A Status that cannot be parsed becomes -100, so it never
                // matches a real status and messages still go out.
                if (_Convert.StrToInt(orderList["Status"].ToString(), -100) == status)
                    return true;

                // The pay type only matters for the 已经下单 branch below; an unparseable value
                // becomes 0.
                int OrderPayType = _Convert.StrToInt(orderList["PayType"].ToString(), 0);
                // Only four target statuses have templates. Any other status leaves all three
                // contents empty, so every send block below is skipped and true is returned.
                if (status == (int)SitePublicEnum.OrderStatus.已经下单)
                {
                    // Orders paid by 货到付款, 分期支付 or 公费充值 take the same templates and "待发货" label as
                    // the 物品已经发货 branch. All other pay types use the "待付款" templates.
                    if (OrderPayType == (int)SitePublicEnum.OrderPayType.货到付款
                        || OrderPayType == (int)SitePublicEnum.OrderPayType.分期支付
                        || OrderPayType == (int)SitePublicEnum.OrderPayType.公费充值)
                    {
                        // A template is fetched only for enabled channels, so a disabled channel
                        // keeps an empty content and its send block is skipped.
                        if (isSendSMS)
                            smsContent = eBOption.GetEBOptionValueById(11089, out erMsg).ToString();
                        if (isSendEmail)
                            emailContent = eBOption.GetEBOptionValueById(11093, out erMsg).ToString();
                        if (isSendLetter)
                            letterContent = eBOption.GetEBOptionValueById(11097, out erMsg).ToString();
                        statusName = "待发货";
                    }
                    else
                    {
                        if (isSendSMS)
                            smsContent = eBOption.GetEBOptionValueById(11088, out erMsg).ToString();
                        if (isSendEmail)
                            emailContent = eBOption.GetEBOptionValueById(11092, out erMsg).ToString();
                        if (isSendLetter)
                            letterContent = eBOption.GetEBOptionValueById(11096, out erMsg).ToString();
                        statusName = "待付款";
                    }
                }
                else if (status == (int)SitePublicEnum.OrderStatus.物品已经发货)
                {
                    // Same templates and label as the deferred-payment case of 已经下单.
                    if (isSendSMS)
                        smsContent = eBOption.GetEBOptionValueById(11089, out erMsg).ToString();
                    if (isSendEmail)
                        emailContent = eBOption.GetEBOptionValueById(11093, out erMsg).ToString();
                    if (isSendLetter)
                        letterContent = eBOption.GetEBOptionValueById(11097, out erMsg).ToString();
                    statusName = "待发货";
                }
                else if (status == (int)SitePublicEnum.OrderStatus.物品已经收货)
                {
                    // Templates for the received state, shown to the user as "待确认".
                    if (isSendSMS)
                        smsContent = eBOption.GetEBOptionValueById(11090, out erMsg).ToString();
                    if (isSendEmail)
                        emailContent = eBOption.GetEBOptionValueById(11094, out erMsg).ToString();
                    if (isSendLetter)
                        letterContent = eBOption.GetEBOptionValueById(11098, out erMsg).ToString();
                    statusName = "待确认";
                }
                else if (status == (int)SitePublicEnum.OrderStatus.交易成功)
                {
                    // Templates for 交易成功, shown as "已完成".
                    if (isSendSMS)
                        smsContent = eBOption.GetEBOptionValueById(11091, out erMsg).ToString();
                    if (isSendEmail)
                        emailContent = eBOption.GetEBOptionValueById(11095, out erMsg).ToString();
                    if (isSendLetter)
                        letterContent = eBOption.GetEBOptionValueById(11099, out erMsg).ToString();
                    statusName = "已完成";
                }

                // An SMS needs both a template and a mobile number; with no number it is skipped
                // silently and still counts as success.
                if (!string.IsNullOrEmpty(smsContent) && !string.IsNullOrEmpty(mobile))
                {
                    // The queued payload is the recipient, then "###", then the text. The
                    // placeholders are replaced after this prefix is added, so the same
                    // replacement also runs over the mobile part.
                    smsContent = mobile + "###" + smsContent;
                    // Each bracketed placeholder is replaced at every occurrence. For example,
                    // "【会员名称】你的订单【订单编号】" with user "li" and order "A1" becomes "li你的订单A1".
                    smsContent = smsContent.Replace("【会员名称】", userName)
                                                    .Replace("【订单编号】", orderNo)
                                                    .Replace("【订单状态】", statusName)
                                                    .Replace("【产品名称】", productNames)
                                                    .Replace("【状态更改时间】", statusTime);
                    // The SMS is only queued through SitePublicThread, not sent here. A false from
                    // the queue aborts before email and letter are tried.
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, smsContent, "订单状态更改发送短信内容"))
                    {
                        erMsg = "发送短信失败";
                        return false;
                    }
                }

                // Email follows the SMS rules. If the SMS was already queued and this queueing
                // fails, the SMS stays queued while the method still returns false.
                if (!string.IsNullOrEmpty(emailContent) && !string.IsNullOrEmpty(email))
                {
                    emailContent = email + "###" + emailContent;
                    emailContent = emailContent.Replace("【会员名称】", userName)
                                                    .Replace("【订单编号】", orderNo)
                                                    .Replace("【订单状态】", statusName)
                                                    .Replace("【产品名称】", productNames)
                                                    .Replace("【状态更改时间】", statusTime);
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, emailContent, "订单状态更改发送邮件内容"))
                    {
                        erMsg = "发送邮件失败";
                        return false;
                    }
                }

                // The in-site letter needs no address, only a template; it is stored against the
                // user name.
                if (!string.IsNullOrEmpty(letterContent))
                {
                    letterContent = letterContent.Replace("【会员名称】", userName)
                                                    .Replace("【订单编号】", orderNo)
                                                    .Replace("【订单状态】", statusName)
                                                    .Replace("【产品名称】", productNames)
                                                    .Replace("【状态更改时间】", statusTime);
                    // The letter template must hold a title and a body separated by "###". A
                    // template without the separator leaves a single piece, and reading the second
                    // piece throws out of this method.
                    string[] strEliminate = System.Text.RegularExpressions.Regex.Split(letterContent, "###");
                    SiteBackGroundLogic.InnerLetter innerLetter = new SiteBackGroundLogic.InnerLetter();
                    // The letter is stored as a system message (IsSystem 1, sender "system"). The
                    // receiver is wrapped in commas, so a user "li" is stored as ",li,".
                    if (!innerLetter.Add(new Factory.FieldCollect(new string[] { "Sender", "ReceiveUser", "Title", "Content", "SendTime", "IsSystem" }),
                                          new Factory.FieldValueCollect(new object[] { "system", "," + userName + ",", strEliminate[0].ToString(), strEliminate[1].ToString(),
                                                                                       SitePublicFunction.FormatDateTimeToString(DateTime.Now), 1 }), out erMsg))
                    {
                        // This replaces any message InnerLetter.Add placed in erMsg.
                        erMsg = "发送站内信失败";
                        return false;
                    }
                }

                // Reached when every enabled channel with content was queued or stored.
                return true;
            }

            /// <summary>
            /// 获得订单操作日志
            /// </summary>
            /// <param name="lineId">订单Id</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>订单操作日志</returns>
            public virtual DataTable GetOrderLog(Int64 lineId, out string erMsg)
            {
                // Returns every F8_OrdersLog row whose ReleationId equals lineId. Both a failed
                // query and an order with no log rows return null; only the failure sets erMsg and
                // records the error.
                erMsg = string.Empty;
                // Reuses _factory when the instance was built to join a transaction, and the
                // matching CloseConnection calls pass the same flag back.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;

                try
                {
                    // The id is a number, so concatenating it into the filter yields a plain
                    // numeric comparison such as ReleationId=42.
                    dt = factory.Open("F8_OrdersLog", null, "ReleationId=" + lineId.ToString(), "", 0, 0);
                }
                catch (Exception er)
                {
                    // Failure form of the close: the third argument is true, unlike the success
                    // close after the try.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = er.ToString();
                    SitePublicFunction.RecordError(er);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                // An empty table is turned into null, so callers test only for null.
                if (dt == null || dt.Rows.Count == 0)
                    return null;

                return dt;
            }

            /// <summary>
            /// 根据订单Id获得状态信息
            /// </summary>
            /// <param name="lineId"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataRow GetStatusByLineId(int lineId, out string erMsg)
            {
                // Loads the F8_OrderStatus row whose Id is lineId and returns only the first row.
                // A failed query and a missing id both return null, told apart by erMsg.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;

                try
                {
                    // Id is the table key here, not the order id used by the log lookup above.
                    dt = factory.Open("F8_OrderStatus", null, "Id=" + lineId, "", 0, 0);
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = er.ToString();
                    SitePublicFunction.RecordError(er);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (dt == null || dt.Rows.Count == 0)
                    return null;

                // Any further matching rows are ignored.
                return dt.Rows[0];
            }

            /// <summary>
            /// 根据订单Id修改状态
            /// </summary>
            /// <param name="lineId"></param>
            /// <param name="fontStatus"></param>
            /// <param name="backStatus"></param>
            /// <param name="description"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool UpdateStatusByLineId(int lineId, string fontStatus, string backStatus, string description, out string erMsg)
            {
                // Writes new FontStatus, OrderStatus and Description values to the F8_OrderStatus
                // row with the given Id.
                erMsg = string.Empty;
                // Both status strings are required; the description may be empty or null and is
                // written as given.
                if (string.IsNullOrEmpty(fontStatus) || string.IsNullOrEmpty(backStatus))
                {
                    erMsg = "状态不能为空";
                    return false;
                }
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                Int64 result = -1;
                try
                {
                    // backStatus goes into the OrderStatus column and fontStatus into FontStatus.
                    result = factory.Update("F8_OrderStatus",
                                            new Factory.FieldCollect(new string[] { "FontStatus", "OrderStatus", "Description" }),
                                            new Factory.FieldValueCollect(new object[] { fontStatus, backStatus, description }),
                                            "Id=" + lineId);
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = er.ToString();
                    SitePublicFunction.RecordError(er);
                    return false;
                }

                // Only a negative result is a failure. A result of zero, for example an id that
                // matches no row, still returns true.
                if (result < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "更改状态失败";
                    return false;
                }

                // Success form of the close, with the same transaction flag the connection was
                // opened with.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }
            
            /// <summary>
            /// 后台提交订单
            /// </summary>
            /// <param name="userId">用户Id</param>
            /// <param name="pIds">产品Id数组</param>
            /// <param name="pQuantitys">产品数量数组</param>
            /// <param name="price">产品价格数组</param>
            /// <param name="orderStatus">订单状态</param>
            /// <param name="integral">积分</param>
            /// <param name="coupons">优惠券可用优惠券</param>
            /// <param name="money">订单金额</param>
            /// <param name="payMode">支付类型</param>
            /// <param name="integralToMoney">积分抵扣金额</param>
            /// <param name="couponToMoney">优惠券抵扣总金额</param>
            /// <param name="deliverAddressId">收获地址</param>
            /// <param name="description">备注</param>
            /// <param name="erMsg">错误描述</param>
            /// <returns></returns>
            public virtual Boolean BSubmitOrder(Int64 userId, string[] pIds, string[] pQuantitys, string[] price, int integral, string coupons,
                double money, int payMode, int deliverAddressId, int orderStatus, double integralToMoney, double couponToMoney, string description, out string erMsg)
            {
                // Creates a back-office order in one transaction. It writes the order row, its
                // detail rows, an optional stock decrease, a log row, point entries, a balance
                // deduction and an account entry. Every check that fails, and every exception,
                // closes the factory in the failure form and returns false with erMsg set; only
                // the final line closes in the success form.
                erMsg = string.Empty;
                // Status and pay type are chosen from the arguments. orderStatus equal to 已经下单
                // gives 交易成功 with 在线支付 whatever payMode is. Otherwise payMode 在线支付 gives 已经支付, and
                // payMode 货到付款 gives 物品已经发货 with pay type 货到付款. Any other payMode keeps 已经下单 and
                // 在线支付.
                SitePublicEnum.OrderPayType OrderPayType = SitePublicEnum.OrderPayType.在线支付;
                int OrderStatus = (int)SitePublicEnum.OrderStatus.已经下单;
                if (orderStatus == (int)SitePublicEnum.OrderStatus.已经下单)
                {
                    OrderStatus = (int)SitePublicEnum.OrderStatus.交易成功;
                }
                else if (payMode == (int)SitePublicEnum.EBOrderPayMode.在线支付)
                {
                    OrderStatus = (int)SitePublicEnum.OrderStatus.已经支付;
                    OrderPayType = SitePublicEnum.OrderPayType.在线支付;
                }
                else if (payMode == (int)SitePublicEnum.EBOrderPayMode.货到付款)
                {
                    OrderStatus = (int)SitePublicEnum.OrderStatus.物品已经发货;
                    OrderPayType = SitePublicEnum.OrderPayType.货到付款;
                }

                // The option reads below go through their own EBOption object, not through this
                // transaction's factory.
                SiteBackGroundLogic.EBOption mEBOption = new SiteBackGroundLogic.EBOption();

                // A fresh factory is used, not _factory, so this order always runs in its own
                // transaction whatever the instance was built with.
                Factory factory = new FactoryManager().factory;
                factory.BeginTransaction();
                // The helpers receive the same factory, so their queries and updates run inside
                // the transaction begun just above.
                SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User(factory, true);
                SiteFrontBaseLogic.Proudct product = new SiteFrontBaseLogic.Proudct(factory, true);

                try
                {
                    #region 检查所有条件，生成订单
                    string productNames = string.Empty;

                    System.Random rd = new Random();
                    // The order number is the 14-digit local timestamp followed by
                    // Random.Next(1000, 9999), which yields 1000 to 9998. That makes an
                    // 18-character number; two orders in the same second can draw the same suffix.
                    string strOrderItemCode = DateTime.Now.ToString("yyyyMMddHHmmss") + rd.Next(1000, 9999).ToString();

                    // Each id is parsed to a long before it is joined into the IN list, so a
                    // non-numeric id becomes 0. For example, {"5","x","9"} gives "5,0,9".
                    string productIdList = string.Join(",", Array.ConvertAll(pIds, id => _Convert.StrToLong(id, 0).ToString()));
                    // A null table aborts the order. Products that are not found simply produce no
                    // row, so they get no detail line.
                    DataTable dtProducts = product.GetProudctInfo("Id in (" + productIdList + ")", out erMsg);
                    if (dtProducts == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "无效订单明细";
                        return false;
                    }
                    // The user row supplies the balance and points that both checks below compare
                    // against.
                    DataRow drUser = user.QueryByUserId(userId, out erMsg);
                    if (drUser == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "无效的会员";
                        return false;
                    }

                    // The whole order amount must be covered by the stored Balance, whatever the
                    // pay mode; an unparseable balance counts as 0.
                    if (_Convert.StrToDouble(drUser["Balance"].ToString(), 0) < money)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "会员余额不足";
                        return false;
                    }
                    // Points used must not exceed the stored Integral.
                    if (_Convert.StrToDouble(drUser["Integral"].ToString(), 0) < integral)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "会员积分不足";
                        return false;
                    }

                    // This option turns on both the stock check in the loop below and the stock
                    // decrease after each detail row.
                    bool isNoInventoryDoNotOrder = _Convert.StrToBool(mEBOption.GetEBOptionValueByKey("ShoppingChat_NoInventoryDoNotOrder", out erMsg), false);

                    // First pass over the found products: it gathers the comma-separated product
                    // names and, when the option is on, rejects any line whose quantity exceeds
                    // stock.
                    foreach (DataRow drProduct in dtProducts.Rows)
                    {
                        productNames += string.IsNullOrEmpty(productNames) ? drProduct["AliaName"].ToString() : "," + drProduct["AliaName"].ToString();

                        if (isNoInventoryDoNotOrder)
                        {
                            for (int i = 0; i < pIds.Length; i++)
                            {
                                // Ids are matched as strings against the row's Id text, so "05"
                                // never matches 5 even though it was found by the query. An
                                // unparseable quantity is treated as 0 and never fails the check.
                                if (pIds[i] == drProduct["Id"].ToString()
                                    && _Convert.StrToInt(pQuantitys[i], 0) > _Convert.StrToInt(drProduct["Quantity"].ToString(), 0))
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    erMsg = "商品 " + drProduct["AliaName"].ToString() + " 库存不足";
                                    return false;
                                }
                            }
                        }
                    }

                    // The address must belong to this user. Its first row supplies the receiver
                    // and location fields copied into the order row.
                    DataTable dt = user.GetDeliveryAddress(deliverAddressId, userId, out erMsg);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "无效的收货地址";
                        return false;
                    }

                    // Earned points are given only when the option is on and the rate is positive.
                    bool isGetIntegral = _Convert.StrToBool(mEBOption.GetEBOptionValueById((int)SitePublicEnum.EBOptionIdType.订单消费赠送积分开启, out erMsg), false);
                    double oneMoneyToIntegral = _Convert.StrToDouble(mEBOption.GetEBOptionValueById((int)SitePublicEnum.EBOptionIdType.订单消费赠送积分一元兑换数, out erMsg), 0);
                    int produceIntegral = 0;
                    // Earned points are truncated, not rounded. For example, money 99.5 at rate 2
                    // gives 199.
                    if (isGetIntegral && oneMoneyToIntegral > 0 && money > 0)
                        produceIntegral = (int)(money * oneMoneyToIntegral);

                    #region 写订单主表

                    // Both TotalMoney and ActualTotalMoney receive money, and carriage is left
                    // unset (-1 ids, cost 0). The returned value is the new order's id and links
                    // every row written afterwards.
                    Int64 OrderId = factory.Insert("F8_Orders",
                                new Factory.FieldCollect(new string[] { "OrderNo", "UserId", "DateTime", "OrderType", "PayType", "ProductNames", "CarriageWayId", "CarriageCompanyId", "CarriageCost", "TotalMoney",
                                                                        "ActualTotalMoney", "Status", "IsDivided", "CouponIDs", "UsedIntegral", "Receiver", "DeliveryAddressId", "CountryId",
                                                                        "ProvinceId", "CityId", "AreaId", "Address", "Telephone", "Mobile", "PostCode", "Description", "IsInvoice", "InvoiceTitle", "ProduceIntegral",
                                                                        "DeliveryTime", "DepartmentId", "IntegralToMoney", "CouponToMoney", "GiftCouponIDs"}),
                                new Factory.FieldValueCollect(new object[] { strOrderItemCode, userId, SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                            (int)SitePublicEnum.ProductType.业务类型, (int)OrderPayType, productNames, -1, -1, 0, money,
                                                                            money, OrderStatus, false, coupons, integral, dt.Rows[0]["Contacter"].ToString(), deliverAddressId, dt.Rows[0]["CountryId"].ToString(),
                                                                            dt.Rows[0]["ProvinceId"].ToString(), dt.Rows[0]["CityId"].ToString(), dt.Rows[0]["AreaId"].ToString(), dt.Rows[0]["Address"].ToString(),
                                                                            dt.Rows[0]["Telephone"].ToString(), dt.Rows[0]["Mobile"].ToString(), dt.Rows[0]["PostCode"].ToString(),
                                                                            description, false, string.Empty, produceIntegral, string.Empty,
                                                                            string.Empty, integralToMoney, couponToMoney, string.Empty}));
                    // A non-positive id means no order row was written.
                    if (OrderId <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "生成订单失败";
                        return false;
                    }

                    #endregion

                    #region 写订单明细表

                    // Second pass over the found products, writing one detail row for each.
                    foreach (DataRow drProduct in dtProducts.Rows)
                    {
                        int ProductIndex = 0;
                        {
                            ProductIndex = 0;
                            // Finds the matching position in the request arrays. If nothing
                            // matches, the index ends at pIds.Length and the array reads below
                            // throw, which the catch handler turns into a failed order.
                            for (; ProductIndex < pIds.Length; ProductIndex++)
                            {
                                if (pIds[ProductIndex] == drProduct["Id"].ToString())
                                {
                                    break;
                                }
                            }
                        }
                        // PriceOrig comes from the product's stored MemberPrice, and PriceVip
                        // comes from the caller's price array.
                        double PriceOrig = _Convert.StrToDouble(drProduct["MemberPrice"].ToString(), 0);
                        double PriceVip = _Convert.StrToDouble(price[ProductIndex], 0);
                        int Quantity = _Convert.StrToInt(pQuantitys[ProductIndex], 0);
                        // The line total is quantity times the caller's unit price. For example, 3
                        // at 12.5 gives 37.5.
                        double ActualPrice = Quantity * PriceVip;
                        if (factory.Insert("F8_OrderDetails",
                                    new Factory.FieldCollect(new string[] { "ProductId", "ProductCode", "ProductName", "Quantity", "OrderId", 
                                                                            "PriceOrig", "PriceVip", "ActualPrice", "Discount" }),
                                    new Factory.FieldValueCollect(new object[] { _Convert.StrToLong(drProduct["Id"].ToString(), 0), drProduct["ProductCode"].ToString(),
                                                                                drProduct["AliaName"].ToString(), Quantity, OrderId, 
                                                                                PriceOrig, PriceVip, ActualPrice, 1 })) <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "生成订单失败";
                            return false;
                        }

                        #region 下单抵扣库存

                        // Stock is decreased only when the no-stock option is on, which matches
                        // the check in the first pass.
                        if (isNoInventoryDoNotOrder)
                        {
                            // The decrease is done by an SQL expression on the row itself: a null
                            // Quantity becomes 0, otherwise the ordered amount is subtracted. Zero
                            // rows updated aborts the order.
                            if (factory.Update("T_Products",
                                        new Factory.FieldCollect(new string[] { "Quantity" }),
                                        new Factory.FieldValueCollect(new object[]{
                                                new Factory.FieldValueCalculate("Quantity","case when Quantity is null then 0 else Quantity-"+Quantity+" end"),
                                        }),
                                        "Id=" + drProduct["Id"].ToString()) <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                erMsg = "生成订单失败";
                                return false;
                            }
                        }

                        #endregion
                    }

                    // The log row records the user as the operator and ties itself to the order by
                    // ReleationId, the key GetOrderLog reads.
                    if (factory.Insert("F8_OrdersLog",
                                 new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }),
                                 new Factory.FieldValueCollect(new object[] { userId, OrderId, (int)SitePublicEnum.UserPanelLogType.订单状态, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "后台新增订单" })) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "写入订单日志失败";
                        return false;
                    }

                    // The points helper shares the transaction, so its entries are undone together
                    // with the order on failure.
                    SiteFrontBaseLogic.Integral mIntegral = new SiteFrontBaseLogic.Integral(factory, true);

                    // Spent points are recorded as a negative amount. For example, 50 points used
                    // are stored as -50, tagged with the order number.
                    if (integral > 0)
                    {
                        if (!mIntegral.AddIntegral(new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description" }),
                                            new Factory.FieldValueCollect(new object[] { userId, (int)SitePublicEnum.ProductType.业务类型, OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                                        (int)SitePublicEnum.UserMoneyIntegralOperationType.消费, integral * -1, "使用积分,关联订单号" + strOrderItemCode }), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "用户积分明细写入失败";
                            return false;
                        }
                    }
                    // Earned points are recorded as a positive entry with the same OperType.
                    if (isGetIntegral && produceIntegral > 0)
                    {
                        if (!mIntegral.AddIntegral(new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description" }),
                                            new Factory.FieldValueCollect(new object[] { userId, (int)SitePublicEnum.ProductType.业务类型, OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                                        (int)SitePublicEnum.UserMoneyIntegralOperationType.消费, produceIntegral, "消费积分,关联订单号" + strOrderItemCode }), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "用户积分明细写入失败";
                            return false;
                        }
                    }

                    // The balance is reduced by an SQL expression. For example, money 12.5 becomes
                    // "Balance-12.5", so the subtraction happens in the database.
                    if (!user.UpdateByUserId(new Factory.FieldCollect(new string[] { "Balance" }),
                                        new Factory.FieldValueCollect(new object[] {
                                                new Factory.FieldValueCalculate("Balance","Balance-"+money)
                                        }),
                                        userId, out erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "扣除余额失败";
                        return false;
                    }

                    // The account entry records the deducted amount with no fee and no payment
                    // record (-1). Fewer than one inserted row aborts the order.
                    if (factory.Insert("F8_UserDetails",
                                       new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Money", "FormalitiesFees", "UserPayDetailId", "PayBank", "Description" }),
                                       new Factory.FieldValueCollect(new object[] { userId, (int)SitePublicEnum.ProductType.业务类型, OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                                    (int)SitePublicEnum.UserMoneyIntegralOperationType.消费, money, 0, -1, string.Empty, "关联订单号" + strOrderItemCode })) < 1)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "用户账户明细写入失败";
                        return false;
                    }

                    #endregion
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any exception, including the array and index errors above, closes the
                    // factory in the failure form, and the full exception text goes to erMsg.
                    FactoryTranscation.CloseConnection(factory, true, true);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }

                // The only success close; the order, stock, points and balance changes are all
                // kept together here.
                FactoryTranscation.CloseConnection(factory, false, true);

                return true;
            }

            /// <summary>
            /// 后台提交旅行订单
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="pId"></param>
            /// <param name="pName"></param>
            /// <param name="pQuantitys"></param>
            /// <param name="pMoney"></param>
            /// <param name="integral"></param>
            /// <param name="money"></param>
            /// <param name="integralToMoney"></param>
            /// <param name="description"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual Boolean BSubmitOrderTour(Int64 userId, string pId, string pName, string pQuantitys, string pMoney, int integral, double money
                , double integralToMoney, string eventPerson, string description, int productType, string travelTime, string preorderTime, out string erMsg)
            {
                // Creates a single-product travel order in its own transaction, using the same
                // close forms as BSubmitOrder. Unlike that method it checks no balance and no
                // stock, changes no balance, and writes no account entry. Status is always 交易成功
                // and pay type always 货到付款.
                erMsg = string.Empty;
                SitePublicEnum.OrderPayType OrderPayType = SitePublicEnum.OrderPayType.货到付款;
                int OrderStatus = (int)SitePublicEnum.OrderStatus.交易成功;
                SiteBackGroundLogic.EBOption mEBOption = new SiteBackGroundLogic.EBOption();

                // A fresh factory and transaction, shared with the helpers below, exactly as in
                // BSubmitOrder.
                Factory factory = new FactoryManager().factory;
                factory.BeginTransaction();
                SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User(factory, true);
                SiteFrontBaseLogic.Proudct product = new SiteFrontBaseLogic.Proudct(factory, true);

                try
                {
                    #region 检查所有条件，生成订单

                    System.Random rd = new Random();
                    // Same 18-character order number scheme as BSubmitOrder.
                    string strOrderItemCode = DateTime.Now.ToString("yyyyMMddHHmmss") + rd.Next(1000, 9999).ToString();
                    DataRow drUser = user.QueryByUserId(userId, out erMsg);
                    if (drUser == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "无效的会员";
                        return false;
                    }

                    // Only points are checked; this method never reads the user's balance.
                    if (_Convert.StrToDouble(drUser["Integral"].ToString(), 0) < integral)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "会员积分不足";
                        return false;
                    }

                    // An unparseable quantity defaults to 1, but an explicit zero or negative
                    // value is rejected.
                    int Quantity = _Convert.StrToInt(pQuantitys, 1);
                    if (Quantity <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "数量错误";
                        return false;
                    }

                    // pMoney is the total price for the whole quantity; an unparseable value
                    // becomes 0.
                    double PriceVip = _Convert.StrToDouble(pMoney, 0);
                    string productCode = string.Empty;
                    string productName = pName;
                    // The unit price is derived from the total. For example, pMoney "300" with
                    // quantity 3 gives 100; the quantity check above keeps the divisor positive.
                    double PriceOrig = PriceVip / Quantity;
                    double ActualPrice = PriceOrig;
                    int produceIntegral = 0;
                    // A product id is optional. Without one, the caller's name is used and the
                    // product code stays empty. With one, the stored code and AliaName replace
                    // them, as long as the query returns a table.
                    if (!string.IsNullOrEmpty(pId))
                    {
                        DataTable dt = product.GetProudctInfo("Id =" + _Convert.StrToLong(pId, 0), out erMsg);
                        if (dt != null)
                        {
                            productCode = dt.Rows[0]["ProductCode"].ToString();
                            productName = dt.Rows[0]["AliaName"].ToString();
                        }
                    }


                    // Earned points follow the same rule as BSubmitOrder and are truncated from
                    // money times the rate.
                    bool isGetIntegral = _Convert.StrToBool(mEBOption.GetEBOptionValueById((int)SitePublicEnum.EBOptionIdType.订单消费赠送积分开启, out erMsg), false);
                    double oneMoneyToIntegral = _Convert.StrToDouble(mEBOption.GetEBOptionValueById((int)SitePublicEnum.EBOptionIdType.订单消费赠送积分一元兑换数, out erMsg), 0);
                    if (isGetIntegral && oneMoneyToIntegral > 0 && money > 0)
                        produceIntegral = (int)(money * oneMoneyToIntegral);

                    // 预约订单 orders are dated with the caller's preorderTime string, written as
                    // given; all others get the current time.
                    string createTime = "";
                    if (productType == (int)SitePublicEnum.ProductType.预约订单)
                    {
                        createTime = preorderTime;
                    }
                    else
                    {
                        createTime = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
                    }

                    #region 写订单主表

                    // TotalMoney receives the parsed pMoney and ActualTotalMoney receives money.
                    // OrderType is always 业务类型, while the caller's productType goes into its own
                    // ProductType column together with TravelTime.
                    Int64 OrderId = factory.Insert("F8_Orders",
                                new Factory.FieldCollect(new string[] { "OrderNo", "UserId", "DateTime", "OrderType", "PayType", "ProductNames", "CarriageWayId", "CarriageCompanyId", "CarriageCost", "TotalMoney",
                                                                        "ActualTotalMoney", "Status", "IsDivided", "UsedIntegral", 
                                                                        "IsInvoice", "InvoiceTitle", "ProduceIntegral", "DeliveryTime", "DepartmentId", "IntegralToMoney", "GiftCouponIDs",
                                                                        "Description", "ProductType", "TravelTime" }),
                                new Factory.FieldValueCollect(new object[] { strOrderItemCode, userId, createTime,
                                                                            (int)SitePublicEnum.ProductType.业务类型, (int)OrderPayType, productName, -1, -1, 0, PriceVip,
                                                                            money, OrderStatus, false, integral, false, string.Empty, produceIntegral, string.Empty, 
                                                                            string.Empty, integralToMoney, string.Empty,
                                                                            description,productType, travelTime }));
                    if (OrderId <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "生成订单失败";
                        return false;
                    }

                    #endregion

                    #region 写订单明细表

                    // The detail row stores FixedPoint of the unit price in both PriceOrig and
                    // PriceVip, and the undivided total in ActualPrice. A missing pId is stored as
                    // product 0.
                    if (factory.Insert("F8_OrderDetails",
                                new Factory.FieldCollect(new string[] { "ProductId", "ProductCode", "ProductName", "Quantity", "OrderId", 
                                                                            "PriceOrig", "PriceVip", "ActualPrice", "Discount","EventPerson" }),
                                new Factory.FieldValueCollect(new object[] { _Convert.StrToLong(pId, 0), productCode,
                                                                                productName, Quantity, OrderId, 
                                                                                SitePublicFunction.FixedPoint(PriceOrig), SitePublicFunction.FixedPoint(ActualPrice), PriceVip, 1 ,eventPerson})) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "生成订单失败";
                        return false;
                    }

                    // Same log row as BSubmitOrder, so GetOrderLog finds back-office travel orders
                    // too.
                    if (factory.Insert("F8_OrdersLog",
                                 new Factory.FieldCollect(new string[] { "OptionId", "ReleationId", "Status", "DateTime", "OptionContent" }),
                                 new Factory.FieldValueCollect(new object[] { userId, OrderId, (int)SitePublicEnum.UserPanelLogType.订单状态, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "后台新增订单" })) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "写入订单日志失败";
                        return false;
                    }

                    // Point entries mirror BSubmitOrder: spent points as a negative amount, earned
                    // points as a positive one, both inside this transaction.
                    SiteFrontBaseLogic.Integral mIntegral = new SiteFrontBaseLogic.Integral(factory, true);
                    if (integral > 0)
                    {
                        if (!mIntegral.AddIntegral(new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description" }),
                                            new Factory.FieldValueCollect(new object[] { userId, (int)SitePublicEnum.ProductType.业务类型, OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                                        (int)SitePublicEnum.UserMoneyIntegralOperationType.消费, integral * -1, "使用积分,关联订单号" + strOrderItemCode }), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "用户积分明细写入失败";
                            return false;
                        }
                    }

                    if (isGetIntegral && produceIntegral > 0)
                    {
                        if (!mIntegral.AddIntegral(new Factory.FieldCollect(new string[] { "UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description" }),
                                            new Factory.FieldValueCollect(new object[] { userId, (int)SitePublicEnum.ProductType.业务类型, OrderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                                        (int)SitePublicEnum.UserMoneyIntegralOperationType.消费, produceIntegral, "消费积分,关联订单号" + strOrderItemCode }), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "用户积分明细写入失败";
                            return false;
                        }
                    }

                    #endregion
                    #endregion
                }
                catch (Exception ex)
                {
                    // Exceptions close the factory in the failure form and return the exception
                    // text in erMsg.
                    FactoryTranscation.CloseConnection(factory, true, true);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }

                // Success close; the order, detail, log and point rows are kept together.
                FactoryTranscation.CloseConnection(factory, false, true);

                return true;
            }

            /// <summary>
            /// 获得分期待付款的订单数
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual Int64 GetInstalmentOrder(string condition, out string erMsg)
            {
                // Counts VF8_Orders rows that match the caller's condition and have an
                // F8_Instalment record with a missing second or third payment time. Errors and
                // empty results both return 0, told apart by erMsg.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;

                try
                {
                    // The caller's condition is a raw SQL fragment, and the instalment filter is
                    // ANDed onto it. For example, "UserId=5" becomes "UserId=5 and Id in (select
                    // ...)"; an empty condition becomes the filter alone.
                    if (string.IsNullOrEmpty(condition))
                        condition += "Id in (select OrderId from F8_Instalment where SecondPayTime is null or ThreePayTime is null)";
                    else
                        condition += " and Id in (select OrderId from F8_Instalment where SecondPayTime is null or ThreePayTime is null)";

                    // Only the count is selected, aliased RowCount so it can be read by name
                    // below.
                    dt = factory.Open("VF8_Orders", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), condition, "", 0, 0);
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = er.ToString();
                    SitePublicFunction.RecordError(er);
                    return 0;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (dt == null || dt.Rows.Count == 0)
                    return 0;

                // A count that cannot be parsed comes back as 0.
                return _Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);

            }

            /// <summary>
            /// 获得分期待付款的订单
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetInstalmentOrder(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Builds the same instalment filter as the count overload, so the paged rows and
                // the count match for the same condition. A change to one filter must be copied to
                // the other.
                erMsg = string.Empty;
                if (string.IsNullOrEmpty(condition))
                    condition += "Id in (select OrderId from F8_Instalment where SecondPayTime is null or ThreePayTime is null)";
                else
                    condition += " and Id in (select OrderId from F8_Instalment where SecondPayTime is null or ThreePayTime is null)";

                // Delegates to a new Order built on this instance's _factory and transaction flag,
                // so the page query joins the same connection setup.
                SiteBackGroundLogic.Order mOrder = new SiteBackGroundLogic.Order(_factory, _isOpenTransaction);
                return mOrder.GetOrderyByCondition(condition, beginIndex, pageSize, out erMsg);
            }
        }
    }
}
