/*
 * Front-end business logic that pays a pending order from the member's account balance, works out
 * instalment amounts, looks up delivery options, freight and companies, and manages favorites and
 * department lookups. RePayOrder first reads the order and user rows and checks balance and
 * points. It then uses a fresh factory that begins a transaction, and through it changes the order
 * status, writes logs, records the instalment, consumes coupons, deducts points and balance and
 * optionally lowers stock. Carriage, Favorites and ShoppingCart share one pattern: an optional
 * shared Factory plus flag, passed to FactoryTranscation.OpenConnection, one query, then
 * CloseConnection with true as the second argument on failure and false on success. Failures come
 * back as null, false or a negative number, with erMsg set.
 */
using System;
using System.Data;
using System.Web;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Collections.Generic;

using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Log;
using Enyim.Caching;

/// <summary>
/// Site前台基础类
/// </summary>
namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        #region 内部类
        /// <summary>
        /// 订单相关
        /// </summary>
        public partial class Order : SiteBackGroundLogic.Order
        {
            /// <summary>
            /// Returns true only after every write below has gone through and the transactional
            /// factory has been closed on the success path. Any early check or failed write returns
            /// false, usually with erMsg set and a warning logged. orderType is stored unchanged in
            /// the points and account detail rows.
            /// </summary>
            public virtual bool RePayOrder(long orderId, long userId, int orderType, OnlinePayLog log, out string erMsg)
            {
                // Assigns the out value first so every early return leaves it defined; later calls
                // that take erMsg as an out argument overwrite it.
                erMsg = String.Empty;
                //获取会员
                if (userId <= 0)
                {
                    erMsg = "会员未登陆";
                    return false;
                }
                SiteBackGroundLogic.EBOption eb = new SiteBackGroundLogic.EBOption();
                // The option decides whether stock is lowered later; a missing or unparseable
                // value falls back to false, so by default product quantities are left as they
                // are. This call also overwrites erMsg.
                bool returnProduct = _Convert.StrToBool(eb.GetEBOptionValueByKey("ShoppingChat_ReleProductQuantity", out erMsg), false);

                // Factory used for the read-only checks; the writes later use a second factory
                // created just before BeginTransaction.
                Factory factory = new FactoryManager().factory;

                #region 变量声明
                // The field list is limited to the columns this method reads; CouponIDs and
                // GiftCouponIDs decide later which coupon kinds are consumed.
                Factory.FieldCollect fields = null;
                DataTable dtAllOrders = null;
                //读取订单表数据
                fields = new Factory.FieldCollect();
                fields.Add("Status");
                fields.Add("UsedIntegral");
                fields.Add("TotalMoney");
                fields.Add("ActualTotalMoney");
                fields.Add("OrderNO");
                fields.Add("CouponIDs");
                fields.Add("GiftCouponIDs");
                fields.Add("CarriageCost");
                fields.Add("CouponToMoney");
                fields.Add("IntegralToMoney");
                fields.Add("TotalPrepaidAmount");

                #endregion
                //读取订单记录
                try
                {
                    // Filters on the numeric order id, and only the first returned row is used
                    // from here on.
                    dtAllOrders = factory.Open("F8_Orders", fields, "Id = " + orderId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, true, false);
                    erMsg = "订单表数据库读写错误";
                    log.Warning("OnlinePayedLogic,20:订单表数据库读写错误,原因:" + e.Message);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, false, false);

                if (dtAllOrders == null)
                {
                    FactoryTranscation.CloseConnection(factory, true, false);
                    erMsg = "订单表数据库读写错误";
                    log.Warning("OnlinePayedLogic,20:订单表数据库读写错误");
                    return false;
                }
                // An empty table means no order with this id, so payment stops before anything is
                // written.
                if (dtAllOrders.Rows.Count <= 0)
                {
                    erMsg = "订单表无对应数据";
                    log.Warning("OnlinePayedLogic,21:订单表无对应数据");
                    return false;
                }

                // An unparseable Status falls back to 等待付款, so such a row is treated as still
                // awaiting payment.
                int orderStatus = _Convert.StrToInt(dtAllOrders.Rows[0]["Status"].ToString(), (int)SitePublicEnum.OrderStatus.等待付款);
                int orderUsedIntegral = _Convert.StrToInt(dtAllOrders.Rows[0]["UsedIntegral"].ToString(), 0);

                // Money columns that fail to parse count as 0.
                double orderActualTotalMoney = _Convert.StrToDouble(dtAllOrders.Rows[0]["ActualTotalMoney"].ToString(), 0);
                double orderInstalmentMoney = 0;
                bool isHaveInstalmentProduct = false;
                double orderPrepaidMoney = _Convert.StrToDouble(dtAllOrders.Rows[0]["TotalPrepaidAmount"].ToString(), 0);
                string orderNo = dtAllOrders.Rows[0]["OrderNO"].ToString();

                // Only orders still in 等待付款 go on; any other status returns false without writing
                // a message of its own, so erMsg may still hold text from the option read.
                if (orderStatus != (int)SitePublicEnum.OrderStatus.等待付款)
                {
                    return false;
                }

                //获取会员账户余额,取用户所使用的订单金额
                Order temOrder = new Order(factory, false);
                // Index 1 asks for the first payment. A negative result (GetInstalmentMoney
                // returns -2 on error) stops the payment. When no line has an instalment plan,
                // isHaveInstalmentProduct stays false and the amount is ignored.
                orderInstalmentMoney = temOrder.GetInstalmentMoney(orderId, 1, out isHaveInstalmentProduct, out erMsg);
                if (orderInstalmentMoney < 0)
                {
                    log.Warning("OnlinePayedLogic,26:获取分期付款失败");
                    return false;
                }
                if (isHaveInstalmentProduct)
                {
                    // The charged amount becomes first payment plus carriage minus coupon and
                    // points discounts. Example: 300 + 10 - 20 - 5 = 285.
                    orderInstalmentMoney = orderInstalmentMoney + _Convert.StrToDouble(dtAllOrders.Rows[0]["CarriageCost"].ToString(), 0) - _Convert.StrToDouble(dtAllOrders.Rows[0]["CouponToMoney"].ToString(), 0) - _Convert.StrToDouble(dtAllOrders.Rows[0]["IntegralToMoney"].ToString(), 0);
                    //计算商品的优惠额度
                    if (orderInstalmentMoney < 0)
                    {
                        // Discounts larger than the first payment never make the charge negative.
                        // Example: 10 + 5 - 30 = -15, which is clamped to 0.
                        orderInstalmentMoney = 0;
                    }
                    // Replaces the stored ActualTotalMoney, so the balance check and deduction
                    // below use the instalment first payment.
                    orderActualTotalMoney = orderInstalmentMoney;
                }

                // Reads the payer's current balance and points to check them against what the
                // order needs.
                DataTable dtUserBalance = factory.Open("T_Users", new Factory.FieldCollect("Balance", "Integral"), "Id = " + userId.ToString(), "", 0, 0);
                if (dtUserBalance == null)
                {
                    erMsg = "用户表数据库读写错误";
                    log.Warning("OnlinePayedLogic,22:用户表数据库读写错误");
                    return false;
                }
                if (dtUserBalance.Rows.Count <= 0)
                {
                    erMsg = "用户表数据库读写错误";
                    log.Warning("OnlinePayedLogic,23:用户表无对应数据");
                    return false;
                }
                double userBalance = _Convert.StrToDouble(dtUserBalance.Rows[0]["Balance"].ToString(), 0);
                int userIntegral = _Convert.StrToInt(dtUserBalance.Rows[0]["Integral"].ToString(), 0);

                // A value of 1 for 是否在线支付定金 switches to deposit mode; operType is what the account
                // detail row records.
                int isPrepaid = _Convert.StrToInt(eb.GetEBOptionValueById((int)SitePublicEnum.EBOptionEnum.是否在线支付定金, out erMsg), 0);
                int operType = (int)SitePublicEnum.OperType.全额支付;
                if (isPrepaid == 1)
                {
                    operType = (int)SitePublicEnum.OperType.预付支付;
                }


                double temMoney = orderActualTotalMoney;
                if (isPrepaid == 1)
                {
                    // In deposit mode only the deposit is taken. Example: TotalPrepaidAmount 50
                    // with ActualTotalMoney 500 charges 50.
                    temMoney = orderPrepaidMoney;
                }
                // A balance exactly equal to the amount passes; only a shortfall is rejected.
                if (userBalance < temMoney)
                {
                    erMsg = "用户余额不足，无法处理关联的订单";
                    log.Warning("OnlinePayedLogic,24:用户余额不足，无法处理关联的订单");
                    return false;
                }
                // Checked before any write so that a points shortfall leaves the order untouched.
                if (userIntegral < orderUsedIntegral)
                {
                    erMsg = "用户积分不足，无法处理关联的订单";
                    log.Warning("OnlinePayedLogic,25:用户积分不足，无法处理关联的订单");
                    return false;
                }
                // New factory for the write phase; each failure below calls
                // CloseConnection(factory, true, true) before returning.
                factory = new FactoryManager().factory;

                factory.BeginTransaction();
                // The Coupon instance is built on the same factory that began the transaction, so
                // its coupon updates run through that factory together with the order writes.
                Coupon cm = new Coupon(factory, true);
                try
                {
                    //状态
                    if (factory.Update("F8_Orders", new Factory.FieldCollect("Status"), new Factory.FieldValueCollect((int)SitePublicEnum.OrderStatus.已付款), "Id = " + orderId.ToString() + " and Status = " + ((int)SitePublicEnum.OrderStatus.等待付款).ToString()) <= 0L)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "订单状态更新失败";
                        log.Warning("OnlinePayedLogic,30:订单状态更新失败");
                        return false;
                    }
                    //获取订单详情记录
                    DataTable dtAllOrderDetail = factory.Open("F8_OrderDetails", new Factory.FieldCollect("ProductId", "Quantity"), "OrderId = " + orderId.ToString(), "", 0, 0);
                    if (dtAllOrderDetail == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "订单详情表数据库读写错误";
                        log.Warning("OnlinePayedLogic,31:订单详情表数据库读写错误");
                        return false;
                    }
                    if (dtAllOrderDetail.Rows.Count <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "订单详情表无对应的商品";
                        log.Warning("OnlinePayedLogic,32:订单详情表无对应的商品");
                        return false;
                    }
                    //订单日志
                    if (factory.Insert("F8_OrdersLog", new Factory.FieldCollect("OptionId", "ReleationId", "Status", "DateTime", "OptionContent"), new Factory.FieldValueCollect(userId, orderId, (int)SitePublicEnum.OrderStatus.已付款, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "已付款")) <= 0L)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        erMsg = "订单日志记录写入失败";
                        log.Warning("OnlinePayedLogic,29:订单日志记录写入失败");
                        return false;
                    }
                    if (isHaveInstalmentProduct)
                    {
                        // Records the first payment amount and time for an instalment order so
                        // that later payments can follow it.
                        if (factory.Insert("F8_Instalment", new Factory.FieldCollect("OrderId", "FirstPayTime", "FirstMoney"), new Factory.FieldValueCollect(orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), orderInstalmentMoney)) <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Warning("OnlinePayedLogic,41:插入分期付款明细的败");
                            return false;
                        }
                    }
                    // A non-empty CouponIDs string is handed to UseCoupon as type 优惠券. Its message
                    // is logged, then prefixed and returned to the caller.
                    if (!String.IsNullOrEmpty(dtAllOrders.Rows[0]["CouponIDs"].ToString()))
                    {
                        if (!cm.UseCoupon(SitePublicEnum.CouponType.优惠券, userId, orderId, dtAllOrders.Rows[0]["CouponIDs"].ToString(), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Warning("OnlinePayedLogic,22:更新优惠券信息失败,原因:" + erMsg);
                            erMsg = "更新优惠券信息失败,原因:" + erMsg;
                            return false;
                        }
                    }
                    // Same flow for GiftCouponIDs, using type 礼品卡.
                    if (!String.IsNullOrEmpty(dtAllOrders.Rows[0]["GiftCouponIDs"].ToString()))
                    {
                        if (!cm.UseCoupon(SitePublicEnum.CouponType.礼品卡, userId, orderId, dtAllOrders.Rows[0]["GiftCouponIDs"].ToString(), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Warning("OnlinePayedLogic,22:更新礼品券(卡)信息失败,原因:" + erMsg);
                            erMsg = "更新礼品券(卡)信息失败,原因:" + erMsg;
                            return false;
                        }
                    }

                    SiteFrontBaseLogic.Integral itegral = new SiteFrontBaseLogic.Integral(factory, true);
                    if (orderUsedIntegral > 0)
                    {
                        // Points are deducted as a negative record. Example: 200 used points are
                        // written as -200, with the order number in the description.
                        if (!itegral.AddIntegral(new Factory.FieldCollect("UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description"), new Factory.FieldValueCollect(userId, orderType, orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), (int)SitePublicEnum.UserOperType.订单, orderUsedIntegral * -1, "使用积分,关联订单号" + orderNo), out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Warning("OnlinePayedLogic,28:积分明细写入失败,原因:" + erMsg);
                            return false;
                        }
                    }

                    // Skipped when nothing is owed, for example when discounts reduce the first
                    // payment to 0 or the deposit is 0, so no zero-money detail row is written.
                    if (temMoney > 0)
                    {
                        //余额
                        //修改用户余额,添加明细
                        if (factory.Update("T_Users", new Factory.FieldCollect("Balance"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "Balance - " + temMoney)), "Id = " + userId.ToString()) <= 0L)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "用户余额/积分信息更新失败";
                            log.Warning("OnlinePayedLogic,26:用户余额/积分信息更新失败");
                            return false;
                        }


                        // Account detail row with operType (全额支付 or 预付支付), fee 0, pay detail id -1
                        // and an empty bank name.
                        if (factory.Insert("F8_UserDetails", new Factory.FieldCollect("UserId", "OrderType", "OrderId", "DateTime", "OperType", "Money", "FormalitiesFees", "UserPayDetailId", "PayBank", "Description"), new Factory.FieldValueCollect(userId, orderType, orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), operType, temMoney, 0, -1, "", "关联订单号" + orderNo)) < 1L)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "用户账户明细写入失败";
                            log.Warning("OnlinePayedLogic,27:用户账户明细写入失败");
                            return false;
                        }
                    }

                    string productIds = String.Empty;
                    string productQuantity = String.Empty;
                    foreach (DataRow dr in dtAllOrderDetail.Rows)
                    {
                        // Builds comma lists in detail-row order. Example: products 7 and 9 give
                        // "7,9,".
                        productIds += dr["ProductId"].ToString() + ",";
                        productQuantity += dr["Quantity"].ToString() + ",";
                    }
                    if (productIds.EndsWith(","))
                    {
                        // Drops the trailing comma so the id list can go straight into an IN
                        // clause.
                        productIds = productIds.Remove(productIds.Length - 1, 1);
                        productQuantity += productQuantity.Remove(productQuantity.Length - 1, 1);
                    }
                    // Stock changes only when the option read at the start was true and at least
                    // one product id was collected.
                    if (returnProduct == true && !productIds.Equals(""))
                    {
                        string productCondition = "Id in (" + productIds + ")";
                        DataTable dtAllProducts = factory.Open("T_Products", null, productCondition, "", 0, 0);
                        if (dtAllProducts == null)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "对应的商品信息数据读写错误";
                            log.Warning("OnlinePayedLogic,33:对应的商品信息数据读写错误");
                            return false;
                        }
                        // When none of the listed products exist, the payment is abandoned through
                        // the failure path.
                        if (dtAllProducts.Rows.Count <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "商品表无对应商品数据";
                            log.Warning("OnlinePayedLogic,34:商品表无对应商品数据，Condition：" + productCondition);
                            return false;
                        }
                        // ids and quantity are parallel arrays: the quantity for a product sits at
                        // the same index as its id.
                        string[] ids = productIds.Split(',');
                        string[] quantity = productQuantity.Split(',');
                        foreach (DataRow dr in dtAllProducts.Rows)
                        {
                            for (int i = 0; i < ids.Length; i++)
                            {
                                // Every index whose id matches this product row triggers an
                                // update, so a product on two detail lines is decremented once for
                                // each line.
                                if (dr["Id"].ToString().Equals(ids[i]))
                                {
                                    //更新商品的库存信息
                                    if (factory.Update("T_Products", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "Quantity - " + quantity[i])), "Id = " + dr["Id"].ToString()) <= 0)
                                    {
                                        FactoryTranscation.CloseConnection(factory, true, true);
                                        erMsg = "商品库存信息更新失败";
                                        log.Warning("OnlinePayedLogic,35:商品库存信息更新失败");
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception in the write phase takes the failure close and passes the raw
                    // exception message back in erMsg.
                    FactoryTranscation.CloseConnection(factory, true, true);
                    erMsg = e.Message;
                    log.Fatal("OnlinePayedLogic,31:" + e.Message);
                    return false;
                }

                // Success-path close of the transactional factory, with false as the second
                // argument; it is reached only after every write succeeded.
                FactoryTranscation.CloseConnection(factory, false, true);

                // In deposit mode a 购物赠送 coupon is donated after the close, through a new Coupon
                // instance outside the transaction. Its outcome does not change the true result.
                if (isPrepaid == 1)
                {
                    cm = new Coupon();
                    cm.DonateCoupon(userId, (int)SitePublicEnum.AddCouponType.购物赠送, 0, orderId, out erMsg);
                }

                return true;
            }

            /// <summary>
            /// Sums the amount due for one instalment (1, 2 or 3) across all detail lines.
            /// PayInstalment holds comma-separated ratios. Returns 0 when instalments are switched
            /// off or the index is out of range, -2 on error, otherwise the sum rounded to two
            /// places.
            /// </summary>
            public virtual double GetInstalmentMoney(long orderId, int instalmentIndex, out bool isHaveInstalmentProduct, out string erMsg)
            {
                erMsg = String.Empty;
                isHaveInstalmentProduct = false;
                if (!SitePublicValue.Service.IsOpenInstalment)
                {
                    // With the service switched off, the result is 0 and the flag is false, so
                    // callers treat the order as a normal one.
                    return 0;
                }

                // Uses the instance's factory and transaction flag, so a caller-supplied factory
                // is reused.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dtOrderDetail = null;
                double instalmentMoney = 0;

                try
                {
                    //取出订单详情
                    dtOrderDetail = factory.Open("F8_OrderDetails", new Factory.FieldCollect("ProductId", "ActualPrice"), "OrderId=" + orderId, "", 0, 0);
                    foreach (DataRow dr in dtOrderDetail.Rows)
                    {
                        // One product lookup per detail line, reading the instalment ratio list
                        // from the product view.
                        DataTable dtProudct = factory.Open("VT_Products", new Factory.FieldCollect("PayInstalment as PayInstalment"), "Id=" + dr["ProductId"].ToString(), "", 0, 0);
                        //判断是否有商品已经被删除
                        if (dtProudct == null || dtProudct.Rows.Count == 0)
                        {
                            //无效不处理
                            continue;
                        }
                        //取出分期付款的商品
                        string[] productInstalment = dtProudct.Rows[0]["PayInstalment"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        // First payment: lines without a plan pay in full, and lines with a plan
                        // pay price times the first ratio. Example: 100 (no plan) + 200 × 0.3 =
                        // 160, and the flag is set.
                        if (instalmentIndex == 1)
                        {
                            //首付
                            if (productInstalment.Length <= 0)
                            {
                                instalmentMoney += _Convert.StrToDouble(dr["ActualPrice"].ToString(), 0);
                            }
                            else
                            {
                                isHaveInstalmentProduct = true;
                                instalmentMoney += _Convert.StrToDouble(dr["ActualPrice"].ToString(), 0) * _Convert.StrToDouble(productInstalment[0], 0);
                            }
                        }
                        else if (instalmentIndex == 2)
                        {
                            //尾款
                            if (productInstalment.Length > 1)
                            {
                                isHaveInstalmentProduct = true;
                                instalmentMoney += _Convert.StrToDouble(dr["ActualPrice"].ToString(), 0) * _Convert.StrToDouble(productInstalment[1], 0);
                            }
                        }
                        else if (instalmentIndex == 3)
                        {
                            //尾款
                            if (productInstalment.Length > 2)
                            {
                                isHaveInstalmentProduct = true;
                                instalmentMoney += _Convert.StrToDouble(dr["ActualPrice"].ToString(), 0) * _Convert.StrToDouble(productInstalment[2], 0);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Closes with true as the third argument and returns -2, which RePayOrder's
                    // negative check treats as failure.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    return -2;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                // Rounds half away from zero. Example: 0.125 becomes 0.13.
                return Math.Round(instalmentMoney, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// 配送方式
        /// </summary>
        public class Carriage
        {
            /// <summary>
            /// 构造
            /// </summary>
            public Carriage()
            {
            }
            /// <summary>
            /// 构造，初始化数据库事务
            /// </summary>
            /// <param name="factory"></param>
            public Carriage(Factory factory, bool isOpenTransaction)
            {
                // Keeps the caller's factory so that queries can run inside its transaction.
                _factory = factory;
                if (_factory == null)
                {
                    // Without a supplied factory the flag is forced to false, whatever was passed.
                    _isOpenTransaction = false;
                    return;
                }
                _isOpenTransaction = isOpenTransaction;
            }
            /// <summary>
            /// 构造，需要传入事务体
            /// </summary>
            private Factory _factory;
            /// <summary>
            /// 当前事务体是否由自己管理
            /// </summary>
            private bool _isOpenTransaction;

            /// <summary>
            /// 获取送货方式列表
            /// </summary>
            /// <param name="erMsg">提示信息</param>
            /// <returns>DataTable</returns>
            public virtual DataTable GetCarriageWay(out string erMsg)
            {
                // Returns the delivery methods that are switched on, sorted by Sort. Returns null
                // on error, with the full exception text in erMsg.
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dt = null;
                try
                {
                    // IsUsed = 1 hides disabled methods; an empty table means none are enabled.
                    dt = factory.Open("F8_CarriageWay", null, "IsUsed = 1", "[Sort]", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 获取送货方式列表
            /// </summary>
            /// <param name="erMsg">提示信息</param>
            /// <returns>DataTable</returns>
            public virtual DataTable GetCarriageCompany(out string erMsg)
            {
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dt = null;
                try
                {
                    // Same filter and ordering, applied to carriage companies.
                    dt = factory.Open("F8_CarriageCompany", null, "IsUsed = 1", "[Sort]", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 获取配送费用
            /// </summary>
            /// <param name="CarriageCompanyId"></param>
            /// <param name="CountryId"></param>
            /// <param name="ProvinceId"></param>
            /// <param name="CityId"></param>
            /// <param name="AreaId"></param>
            /// <param name="SumWeight"></param>
            /// <param name="log"></param>
            /// <param name="IsCashOnDelivery"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual double GetFreight(long CarriageCompanyId, int CountryId, int ProvinceId, int CityId, int AreaId, double SumWeight, OnlinePayLog log, out bool IsCashOnDelivery, out string erMsg)
            {
                // Returns the Money of the single cost row for this company, country and province,
                // and reports whether cash on delivery is allowed. Negative results are errors: -1
                // company read failed, -2 company not enabled, -4 cost read failed, -5 address not
                // covered, -6 ambiguous setup.
                erMsg = String.Empty;
                IsCashOnDelivery = false;
                // A negative company id means no company was chosen: freight 0 and no cash on
                // delivery. Id 0 still goes on to the lookup.
                if (CarriageCompanyId < 0)
                {
                    return 0;
                }

                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dtCarriageCompany = null;
                try
                {
                    // Fails with -2 when the company is missing or disabled (isUsed not 1).
                    dtCarriageCompany = factory.Open("F8_CarriageCompany", null, "isUsed = 1 and Id = " + CarriageCompanyId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "物流公司信息读取失败";
                    SitePublicFunction.RecordError(e);
                    return -1;
                }
                if (dtCarriageCompany == null || dtCarriageCompany.Rows.Count == 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "系统未启用该物流公司配送";
                    return -2;
                }
                //获取改物流公司选取的配送费用计算方式
                int costTypeId = _Convert.StrToInt(dtCarriageCompany.Rows[0]["CostType"].ToString(), (int)SitePublicEnum.CarriageCompanyCostType.按省份设置);
                int proID = ProvinceId;
                // Under 统一设置 the cost is looked up under ProvinceId -1. Example: province 12 is
                // looked up as -1.
                if (costTypeId == (int)SitePublicEnum.CarriageCompanyCostType.统一设置)
                {
                    //不判断省份是否存在
                    //在DataTable查询时，把省份的查询语句去掉
                    proID = -1;
                }
                DataTable dtAllCost = null;
                try
                {
                    //获取该物流公司的所有配送地区费用
                    dtAllCost = factory.Open("F8_CarriageCost", null, "CarriageCompanyId = " + CarriageCompanyId.ToString() + " and CountryId = " + CountryId.ToString() + " and ProvinceId = " + proID.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "物流费信息读取失败";
                    SitePublicFunction.RecordError(e);
                    return -4;
                }

                if (dtAllCost == null || dtAllCost.Rows.Count == 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "当前物流公司不支持你的送物地址";
                    return -5;
                }
                // Applies only in uniform mode with a real province. The province-specific query
                // serves as a presence check; the price still comes from the -1 row.
                if (ProvinceId > 0 && proID == -1)
                {

                    DataTable dt = factory.Open("F8_CarriageCost", null, "CarriageCompanyId = " + CarriageCompanyId.ToString() + " and CountryId = " + CountryId.ToString() + " and ProvinceId = " + ProvinceId.ToString(), "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0)
                    {

                        // When this province has no row of its own but the company lists any
                        // province above 0 in this country, the address is refused with -5. So a
                        // uniform rate covers every province only while no province is listed
                        // individually.
                        dt = factory.Open("F8_CarriageCost", new Factory.FieldCollect("count(1) as count"), "CarriageCompanyId = " + CarriageCompanyId.ToString() + " and CountryId = " + CountryId.ToString() + " and ProvinceId>0", "", 0, 0);
                        if (dt != null && dt.Rows.Count > 0 && _Convert.StrToInt(dt.Rows[0]["count"].ToString(), 0) > 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = "当前物流公司不支持你的送物地址";
                            return -5;
                        }
                    }
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                // Two or more matching rows mean the price cannot be chosen, and -6 is returned.
                if (dtAllCost.Rows.Count > 1)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "该地区的物流费设置有误";
                    return -6;
                }

                // Missing or unparseable values count as false for cash on delivery and 0 for
                // Money.
                IsCashOnDelivery = _Convert.StrToBool(dtAllCost.Rows[0]["IsCashOnDelivery"].ToString(), false);

                return _Convert.StrToDouble(dtAllCost.Rows[0]["Money"].ToString(), 0);
            }

            /// <summary>
            /// 获取国外配送费用
            /// </summary>
            /// <param name="deliveryAddressId">收货地址ID</param>
            /// <returns>配送费用</returns>
            public virtual double GetForeignFreight(long deliveryAddressId, double SumWeight, out string erMsg)
            {
                // Reads ChargePrice from the T_News row that the delivery address points to
                // through ForeignChargeId. Returns -1 on error, -2 when there is no such address
                // or row, and otherwise the price (0 if unparseable).
                erMsg = String.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dtCountryInfo = null;

                try
                {
                    // The subquery resolves the address to its ForeignChargeId inside a single
                    // query.
                    dtCountryInfo = factory.Open("T_News", new Factory.FieldCollect("ChargePrice"), "Id in (select ForeignChargeId from F8_DeliveryAddress where Id=" + deliveryAddressId + ")", "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return -1;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (dtCountryInfo == null || dtCountryInfo.Rows.Count == 0)
                {
                    erMsg = "无效的收货地址";
                    return -2;
                }
                return _Convert.StrToDouble(dtCountryInfo.Rows[0]["ChargePrice"].ToString(), 0);
            }

            /// <summary>
            /// 根据物流公司ID获取物流公司数据表数据
            /// </summary>
            /// <param name="lineId">物流公司Id</param>
            /// <param name="erMsg">提示信息</param>
            /// <returns></returns>
            public virtual DataRow GetCarriageCompanyByLineId(long lineId, out string erMsg)
            {
                // Looks the company up by Id without the IsUsed filter, so disabled companies are
                // returned too. Returns null both on error and when no row exists; only the error
                // case sets erMsg.
                erMsg = String.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dtComInfo = null;
                try
                {
                    // Only the first row is returned.
                    dtComInfo = factory.Open("F8_CarriageCompany", null, "[Id]=" + lineId, "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (dtComInfo == null || dtComInfo.Rows.Count == 0)
                {
                    return null;
                }
                return dtComInfo.Rows[0];
            }
        }

        /// <summary>
        /// 收藏商品
        /// </summary>
        public class Favorites
        {
            /// <summary>
            /// 构造
            /// </summary>
            public Favorites()
            {
            }
            /// <summary>
            /// 构造，初始化数据库事务
            /// </summary>
            /// <param name="factory"></param>
            public Favorites(Factory factory, bool isOpenTransaction)
            {
                // Keeps the caller's factory; a null one forces the transaction flag to false.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                    return;
                }
                _isOpenTransaction = isOpenTransaction;
            }
            /// <summary>
            /// 构造，需要传入事务体
            /// </summary>
            private Factory _factory;
            /// <summary>
            /// 当前事务体是否由自己管理
            /// </summary>
            private bool _isOpenTransaction;

            /// <summary>
            /// 添加收藏
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">值</param>
            /// <param name="erMsg">提示信息</param>
            /// <returns>bool</returns>
            public virtual bool Add(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                // Inserts the caller's fields and values as they are. Returns true whenever the
                // insert throws nothing; the insert's return value is not checked.
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    factory.Insert("F8_Favorites", fields, values);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.SysError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }
            /// <summary>
            /// 根据收藏ids删除
            /// </summary>
            /// <param name="FavoriteIds"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool DeleteByLineIds(string FavoriteIds, out string erMsg)
            {
                erMsg = String.Empty;

                // A null or empty id list is refused before any login check or database access.
                if (String.IsNullOrEmpty(FavoriteIds))
                {
                    erMsg = "参数不正确";
                    return false;
                }
                // Accepts only comma-separated integers with optional spaces. Example: "3, 15 ,8"
                // passes, while "3,,8" and "3;8" fail.
                if (!Regex.IsMatch(FavoriteIds, @"^\s*\d+\s*(,\s*\d+\s*)*$"))
                {
                    erMsg = "参数不正确";
                    return false;
                }
                //获取当前登录的用户
                SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
                // IsLogined yields the current user id, and anything below 1 counts as not logged
                // in.
                long userId = user.IsLogined();
                if (userId < 1)
                {
                    erMsg = "会员未登录";
                    return false;
                }
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // UserID in the WHERE clause limits the delete to the current user's own
                    // favorites; ids that belong to other users or do not exist are skipped. The
                    // method returns true even when no row is removed.
                    factory.Delete("F8_Favorites", "ID in (" + FavoriteIds + ") and UserID =" + userId);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.SysError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }
            /// <summary>
            /// 条件查询收藏
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">提出信息</param>
            /// <returns>DataTable</returns>
            public virtual DataTable GetFavoritesByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // The condition string is used as given, and beginIndex and pageSize are
                    // passed on to Open for paging.
                    dt = factory.Open("VF8_Favorites", null, condition, "", beginIndex, pageSize);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;

                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
        }

        /// <summary>
        /// 购物车
        /// </summary>
        public partial class ShoppingCart
        {
            /// <summary>
            /// 构造
            /// </summary>
            public ShoppingCart()
            {
            }
            /// <summary>
            /// 构造，初始化数据库事务
            /// </summary>
            /// <param name="factory"></param>
            public ShoppingCart(Factory factory, bool isOpenTransaction)
            {
                // Same constructor rule as the other classes: the caller's factory is kept, and a
                // null factory forces the transaction flag to false.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                    return;
                }
                _isOpenTransaction = isOpenTransaction;
            }
            /// <summary>
            /// 构造，需要传入事务体
            /// </summary>
            private Factory _factory;
            /// <summary>
            /// 当前事务体是否由自己管理
            /// </summary>
            private bool _isOpenTransaction;
            /// <summary>
            /// 根据条件获取购物车类型
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">提示</param>
            /// <returns>DataTable</returns>
            public virtual DataTable GetDepartmentsTypes(string condition, out string erMsg)
            {
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // The caller's condition is applied to F8_DepartmentsTypes as is; returns null
                    // on error.
                    dt = factory.Open("F8_DepartmentsTypes", null, condition, "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;

                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
            /// <summary>
            /// 根据类型Id获取关联部门信息
            /// </summary>
            /// <param name="typeId"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetDepartments(int typeId, out string erMsg)
            {
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Lists the departments whose TypeId matches; returns null on error.
                    dt = factory.Open("F8_Departments", null, "TypeId=" + typeId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;

                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
            /// <summary>
            /// 返回所有部门
            /// </summary>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetAllDepartments(out string erMsg)
            {
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // An empty condition returns every department row.
                    dt = factory.Open("F8_Departments", null, "", "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
            /// <summary>
            /// 根据部门Id获取部门信息
            /// </summary>
            public virtual DataTable GetDepartmentInfo(int id, out string erMsg)
            {
                erMsg = String.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Matches one Id; callers get an empty table when none exists and null on
                    // error.
                    dt = factory.Open("F8_Departments", null, "Id=" + id.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

        }
        #endregion
    }
}
