/*
 * Keeps order export queries and the back-office workflow for return and exchange orders, plus
 * delivery method and carrier lookups, on the shared Shove database factory. ReturnOrder,
 * ExchangeOrder and Carriage each keep an optional caller-supplied factory and transaction flag,
 * obtain a connection through FactoryTranscation.OpenConnection, and hand it back through
 * CloseConnection on every exit path. In these calls the third argument is true on failure paths
 * and false only on success. The status changes write timestamps, move product stock and, when an
 * exchange is received, create a whole new order with details and a log entry before updating the
 * exchange row. The refund methods credit the member balance and record a ledger row.
 */
using Shove.DatabaseFactory;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.Mail;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Util;
using System.ComponentModel;
using Shove;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 订单
        /// </summary>
        public partial class Order
        {
            /// <summary>
            /// 获取订单信息（用于excel导出）
            /// </summary>
            /// <param name="fields"></param>
            /// <param name="condition"></param>
            /// <param name="begindex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetOrderOutExcelData(string fields, string condition, int begindex,
                                                      int pageSize, out string erMsg)
            {
                // erMsg is cleared first so callers get an empty string on success and on any path
                // that does not set it.
                erMsg = string.Empty;
                // With no field list the query would have nothing after the Id column, so the
                // method stops before touching the database.
                if (string.IsNullOrEmpty(fields) == true)
                {
                    erMsg = "字段参数为空";
                    return null;
                }

                // This method builds its own factory rather than a shared one, so it always closes
                // that factory itself.
                Shove.DatabaseFactory.Factory factory = (new Shove.DatabaseFactory.FactoryManager()).factory;
                DataTable table = null;

                try
                {
                    // fields goes in verbatim after the Id column, so it can name columns through
                    // alias a (rows of VF8_Orders matching condition) or b (F8_OrderDetails). The
                    // left join yields one row per order detail, and an order with no details
                    // still gives one row with null b columns. Open pages the aliased derived
                    // table x from begindex for pageSize rows.
                    table = factory.Open(@"
                            (select 
                                    a.Id as 订单Id," + fields + @" 
                             from 
                                    (select * from VF8_Orders where " + condition + @") as a 
                                    left join F8_OrderDetails as b on a.Id=b.OrderId
                            ) 
                            as x", null, "", "", begindex, pageSize);
                }
                catch (Exception e)
                {
                    // erMsg gets the full exception text, including the stack trace, not just the
                    // message.
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    factory.Close();
                    return null;
                }

                // Reached only after a successful Open; the catch block has already closed and
                // returned.
                factory.Close();

                return table;
            }
            
        }

        /// <summary>
        /// 退货单
        /// </summary>
        public class ReturnOrder
        {
            /// <summary>
            /// Factory supplied by the caller so this object can share its connection; null means
            /// OpenConnection is handed null.
            /// </summary>
            private Shove.DatabaseFactory.Factory _factory = null;

            /// <summary>
            /// Passed as the second argument of every CloseConnection; the constructor forces it to
            /// false whenever no factory is given.
            /// </summary>
            private bool _isOpenTransaction = false;


            public ReturnOrder()
            {
            }

            /// <summary>
            /// A null factory always clears the transaction flag, whatever isOpenTransaction says,
            /// so the flag is only true alongside a supplied factory.
            /// </summary>
            public ReturnOrder(Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if ((object)this._factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 获取换退货单
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetReturnOrder(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;

                // The connection comes from the shared factory when one was given; the second
                // argument is true here, as in ExchangeOrder, and false in Carriage.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                DataTable table = null;

                try
                {
                    // Reads a page of VF8_ReturnOrder rows matching condition, newest DateTime
                    // first, starting at beginIndex for pageSize rows.
                    table = factory.Open("VF8_ReturnOrder", null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception e)
                {
                    // erMsg is not set here, so on failure callers get null with an empty message
                    // and the error goes only to RecordError.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(e);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                return table;
            }

            /// <summary>
            /// 改变状态
            /// </summary>
            /// <param name="lineId"></param>
            /// <param name="status"></param>
            /// <param name="backReason"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool ChangeStatus(long lineId, SitePublicEnum.ReturnOrderStatus status, string backReason, out string erMsg)
            {
                erMsg = string.Empty;

                // Every early return below passes this same factory to CloseConnection before
                // leaving.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                // Starts at -1 so that, unless the final Update runs and touches a row, the check
                // after the try reports failure.
                long changeRows = -1;

                try
                {
                    // fc and fvc are parallel lists: the n-th field name pairs with the n-th
                    // value, so every Add to one is matched by an Add to the other. Status is
                    // always written; each branch appends its own extra column.
                    Factory.FieldCollect fc = new Factory.FieldCollect("Status");
                    Factory.FieldValueCollect fvc = new Factory.FieldValueCollect((int)status);

                    // Rejecting a return needs a reason; it stamps VerifyTime and stores
                    // BackReason along with the status.
                    if (status == SitePublicEnum.ReturnOrderStatus.已退回)
                    {
                        // A null or empty reason ends the call before any write.
                        if (string.IsNullOrEmpty(backReason) == true)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "退回理由不能为空";
                            return false;
                        }

                        fc.Add("VerifyTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                        fc.Add("BackReason");
                        fvc.Add(backReason);
                    }
                    else if (status == SitePublicEnum.ReturnOrderStatus.审核通过)
                    {
                        // Approval only stamps VerifyTime.
                        fc.Add("VerifyTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                    }
                    else if (status == SitePublicEnum.ReturnOrderStatus.买家已发货)
                    {
                        // Buyer shipment records SendTime.
                        fc.Add("SendTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                    }
                    else if (status == SitePublicEnum.ReturnOrderStatus.退货完成)
                    {
                        // Completion stamps FinishTime and, before the status update, returns the
                        // returned quantity to product stock.
                        fc.Add("FinishTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));

                        // The return order row supplies OrderDetailId, which links back to the
                        // original order line.
                        DataTable returnOrderTable = factory.Open("F8_ReturnOrder", null, "Id=" + lineId, "", 0, 0);
                        if (returnOrderTable == null || returnOrderTable.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "未知退货单";
                            return false;
                        }
                        // Only ProductId and Quantity of the original line are needed. The stock
                        // update then adds that quantity through a SQL case: with stock 10 and
                        // quantity 3 the new stock is 13; with null stock it becomes 3. If no
                        // product row is updated the call fails before the status changes.
                        DataTable orderDetailTable = factory.Open("F8_OrderDetails", new Factory.FieldCollect("ProductId", "Quantity"), "Id=" + returnOrderTable.Rows[0]["OrderDetailId"].ToString(), "", 0, 0);
                        if (orderDetailTable == null || orderDetailTable.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "未知的订单明细";
                            return false;
                        }

                        //更改产品库存
                        if (factory.Update("T_Products", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "case when Quantity is null then " + orderDetailTable.Rows[0]["Quantity"].ToString() + " else Quantity+" + orderDetailTable.Rows[0]["Quantity"].ToString() + " end")), "Id=" + orderDetailTable.Rows[0]["ProductId"].ToString()) <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "生成订单失败";
                            return false;
                        }
                    }

                    // Status and the branch's extra columns are written in one Update on the
                    // return order row identified by lineId.
                    changeRows = factory.Update("F8_ReturnOrder", fc, fvc, "Id=" + lineId);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(e);
                    return false;
                }

                // No row changed, or an exception left changeRows at -1, so the caller gets false.
                if (changeRows <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "更改状态失败";
                    return false;
                }
                else
                {
                    // The success close is the only call in this method whose third argument is
                    // false.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                    return true;
                }
            }

            /// <summary>
            /// 返回金额到会员
            /// </summary>
            /// <param name="lineId">退货单id</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool ReturnMoneyToUser(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                // All reads and writes below share this one connection.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                try
                {
                    // The return order row carries ReturnToType, ReturnMoney, UserId and OrderId,
                    // all read below.
                    DataTable orderTable = factory.Open("F8_ReturnOrder", null, "Id=" + lineId, "", 0, 0);
                    if (orderTable == null || orderTable.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "未知的退货数据";
                        return false;
                    }

                    // Only a ReturnToType that parses to 1 continues; any other value, including
                    // text that does not parse and so becomes 0, is refused.
                    if (Shove._Convert.StrToInt(orderTable.Rows[0]["ReturnToType"].ToString(), 0) != 1)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "不符合的退款类型";
                        return false;
                    }

                    // ReturnMoney that is null or unparseable is treated as 0.
                    double orderToUserMoney = Shove._Convert.StrToDouble(orderTable.Rows[0]["ReturnMoney"].ToString(), 0);

                    // Adds the refund to T_Users.Balance with a SQL case: a balance of 50 plus a
                    // refund of 20 becomes 70, and a null balance becomes 20. No updated row means
                    // no such user, and the call fails.
                    if (factory.Update("T_Users", new Factory.FieldCollect("Balance"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "case when Balance is null then " + orderToUserMoney + " else Balance + " + orderToUserMoney + " end")), "Id=" + orderTable.Rows[0]["UserId"].ToString()) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "退款到会员账户失败";
                        return false;
                    }

                    // Each credit is matched by a F8_UserDetails row of type 订单退款 with the same
                    // amount, the user, the current time and the original OrderId.
                    if (factory.Insert("F8_UserDetails", new Factory.FieldCollect("UserId", "DateTime", "OperType", "Money", "OrderId", "Description"), new Factory.FieldValueCollect(orderTable.Rows[0]["UserId"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now), (int)SitePublicEnum.SiteBackGroundMemberOperateType.订单退款, orderToUserMoney, Shove._Convert.StrToLong(orderTable.Rows[0]["OrderId"].ToString(), 0), "退货退款")) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "退款到会员账户失败";
                        return false;
                    }

                }
                catch (Exception e)
                {
                    // Any exception closes the connection, is logged, and returns false with erMsg
                    // left empty.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(e);
                    return false;
                }

                // Balance and ledger writes both succeeded, so the connection is closed as a
                // success.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }
        }

        /// <summary>
        /// 换货单
        /// </summary>
        public class ExchangeOrder
        {
            /// <summary>
            /// Optional shared factory, used exactly as in ReturnOrder.
            /// </summary>
            private Shove.DatabaseFactory.Factory _factory = null;

            /// <summary>
            /// Forced to false when no factory is supplied; passed to CloseConnection on every
            /// exit.
            /// </summary>
            private bool _isOpenTransaction = false;


            public ExchangeOrder()
            {
            }

            /// <summary>
            /// Same rule as ReturnOrder: a null factory clears the transaction flag.
            /// </summary>
            public ExchangeOrder(Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if ((object)this._factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 获取换退货单
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetExchangeOrder(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;

                // A connection from the shared factory when present, closed on both paths below.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                DataTable table = null;

                try
                {
                    // Reads a page of VF8_ExChangeOrder rows matching condition, newest DateTime
                    // first.
                    table = factory.Open("VF8_ExChangeOrder", null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(e);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                return table;
            }

            /// <summary>
            /// 改变状态
            /// </summary>
            /// <param name="lineId"></param>
            /// <param name="status"></param>
            /// <param name="operId"></param>
            /// <param name="backReason"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool ChangeStatus(long lineId, SitePublicEnum.ExchangeOrderStatus status, long operId, string backReason, out string erMsg)
            {
                erMsg = string.Empty;

                // One connection carries every read and write of the status change, including the
                // new order built on receipt.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                // Remains -1 unless the final Update runs, so any earlier exception ends in the
                // failure branch after the try.
                long changeRows = -1;

                try
                {
                    // Parallel field and value lists; each branch below appends matching pairs
                    // before the single Update at the end.
                    Factory.FieldCollect fc = new Factory.FieldCollect("Status");
                    Factory.FieldValueCollect fvc = new Factory.FieldValueCollect((int)status);

                    // A rejection must carry a reason and records VerifyTime and BackReason.
                    if (status == SitePublicEnum.ExchangeOrderStatus.已退回)
                    {
                        if (string.IsNullOrEmpty(backReason) == true)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "退回理由不能为空";
                            return false;
                        }

                        fc.Add("VerifyTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                        fc.Add("BackReason");
                        fvc.Add(backReason);
                    }
                    else if (status == SitePublicEnum.ExchangeOrderStatus.审核通过)
                    {
                        #region 审核是检测库存
                        // The stock check on approval depends on the
                        // ShoppingChat_NoInventoryDoNotOrder option.
                        SiteBackGroundLogic.EBOption eb = new EBOption(factory, true);
                        // A missing or unparseable option value counts as false, which skips the
                        // stock check. erMsg is overwritten by this lookup.
                        bool isCheck = Shove._Convert.StrToBool(eb.GetEBOptionValueByKey("ShoppingChat_NoInventoryDoNotOrder", out erMsg), false);

                        //换货单
                        DataTable exMaster = factory.Open("F8_ExChangeOrder", null, "Id=" + lineId, "", 0, 0);
                        // The exchange row is read only to confirm it exists before approval.
                        if (exMaster == null || exMaster.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "未知换货单";
                            return false;
                        }

                        // With the check on, each replacement line must be covered by current
                        // product stock.
                        if (isCheck == true)
                        {
                            // An exchange with no detail lines cannot be approved while checking
                            // is enabled.
                            DataTable exChildren = factory.Open("F8_ExChangeDetail", null, "ExchangeId=" + lineId, "", 0, 0);
                            if (exChildren == null || exChildren.Rows.Count == 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                erMsg = "换货明细为空";
                                return false;
                            }

                            // Product lookups share this connection and run inside the same
                            // transaction.
                            SiteBackGroundLogic.Product product = new Product(factory, true);

                            foreach (DataRow dr in exChildren.Rows)
                            {
                                //验证每个产品 库存是否可用
                                DataRow pr = product.GetProductByLineId(Shove._Convert.StrToLong(dr["ProductId"].ToString(), 0), out erMsg);
                                if (pr == null)
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    erMsg = "未知产品";
                                    return false;
                                }

                                // Stock and requested quantity both parse to 0 when null, so null
                                // stock blocks any positive request: stock 2 against a request of
                                // 3 fails, and 3 against 3 passes.
                                if (Shove._Convert.StrToInt(pr["Quantity"].ToString(), 0) < Shove._Convert.StrToInt(dr["Quantity"].ToString(), 0))
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    erMsg = "商品:" + pr["Id"].ToString() + "(" + pr["Name"].ToString() + ") 库存不足";
                                    return false;
                                }
                            }
                        }
                        #endregion

                        // Approval stamps VerifyTime after the optional stock check passes.
                        fc.Add("VerifyTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                    }
                    else if (status == SitePublicEnum.ExchangeOrderStatus.买家已发货)
                    {
                        // The buyer shipping the item back records ReSendTime.
                        fc.Add("ReSendTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                    }
                    else if (status == SitePublicEnum.ExchangeOrderStatus.换货完成)
                    {
                        // Completion stores the operator id passed in together with ExFinishTime.
                        fc.Add("ExFinishOperId");
                        fvc.Add(operId);
                        fc.Add("ExFinishTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                    }
                    else if (status == SitePublicEnum.ExchangeOrderStatus.卖家已发货)
                    {
                        // The seller shipping the replacement records ExSendTime.
                        fc.Add("ExSendTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));
                    }
                    else if (status == SitePublicEnum.ExchangeOrderStatus.卖家已收货)
                    {
                        //写订单
                        DataTable exMaster = factory.Open("F8_ExChangeOrder", null, "Id=" + lineId, "", 0, 0);
                        // Receipt by the seller turns the exchange into a new order, so the
                        // exchange row must exist.
                        if (exMaster == null || exMaster.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "未知换货单";
                            return false;
                        }

                        // The delivery address chosen for the replacement fills the receiver,
                        // region, street and phone fields of the new order.
                        DataTable addressTable = factory.Open("F8_DeliveryAddress", null, "Id=" + exMaster.Rows[0]["ExReceiveAddressId"].ToString(), "", 0, 0);
                        if (addressTable == null || addressTable.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "会员收货地址为空";
                            return false;
                        }

                        // The price difference is DiffMoney1 plus DiffMoney2, each 0 when null or
                        // unparseable, so 12.5 and -2.5 give 10.
                        double dif = Shove._Convert.StrToDouble(exMaster.Rows[0]["DiffMoney1"].ToString(), 0);
                        dif += Shove._Convert.StrToDouble(exMaster.Rows[0]["DiffMoney2"].ToString(), 0);
                        // The sum is formatted by FixedPoint and parsed back, falling back to 0 if
                        // the result does not parse.
                        dif = Shove._Convert.StrToDouble(SitePublicFunction.FixedPoint(dif), 0);

                        // Every exchange detail line becomes a line of the new order; none means
                        // no order can be built.
                        DataTable exChildren = factory.Open("F8_ExChangeDetail", null, "ExchangeId=" + lineId, "", 0, 0);
                        if (exChildren == null || exChildren.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "生成订单失败";
                            return false;
                        }
                        // ProductNames is the comma-joined list of detail product names, for
                        // example "A,B,C" for three lines.
                        string productName = string.Empty;
                        foreach (DataRow dr in exChildren.Rows)
                        {
                            productName += string.IsNullOrEmpty(productName) ? dr["ProductName"].ToString() : "," + dr["ProductName"].ToString();
                        }

                        // A new Random is created for each call.
                        Random random = new Random();
                        // Order number is the 14-digit timestamp yyyyMMddHHmmss followed by 4
                        // digits from Next(1000, 9999), which returns 1000 to 9998, so it is
                        // always 18 characters.
                        string orderNo = DateTime.Now.ToString("yyyyMMddHHmmss") + random.Next(1000, 9999).ToString();

                        SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order(factory, true);

                        // Creates the exchange order with type 换货 and pay type 不需付款, carriage cost
                        // 0, TotalMoney and ActualTotalMoney both equal to the difference, and
                        // ExchageOrderId linking back to lineId. The value returned by Insert is
                        // used below as the new order's Id for its detail rows and its log entry.
                        long changeRows1 = factory.Insert("F8_Orders", new Factory.FieldCollect("OrderNo", "UserId", "DateTime", "OrderType", "PayType", "ProductNames", "CarriageWayId", "CarriageCompanyId", "CarriageCost", "TotalMoney", "ActualTotalMoney", "Status", "IsDivided", "CouponIDs", "UsedIntegral", "Receiver", "DeliveryAddressId", "CountryId", "ProvinceId", "CityId", "AreaId", "Address", "Telephone", "Mobile", "PostCode", "Description", "IsInvoice", "InvoiceTitle", "ProduceIntegral", "DeliveryTime", "DepartmentId", "IntegralToMoney", "CouponToMoney", "GiftCouponIDs", "ExchageOrderId"),
                                                                        new Factory.FieldValueCollect(orderNo,
                                                                                                    Shove._Convert.StrToLong(exMaster.Rows[0]["UserId"].ToString(), 0),
                                                                                                    SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                                                                                                    (int)SitePublicEnum.OrderType.换货,
                                                                                                    (int)SitePublicEnum.OrderPayType.不需付款,
                                                                                                    productName,
                                                                                                    Shove._Convert.StrToInt(exMaster.Rows[0]["ExCarriageWayId"].ToString(), 0),
                                                                                                    Shove._Convert.StrToInt(exMaster.Rows[0]["ExCarriageCompanyId"].ToString(), 0),
                                                                                                    0,
                                                                                                    dif,
                                                                                                    dif,
                                                                                                    3,
                                                                                                    false,
                                                                                                    string.Empty,
                                                                                                    0,
                                                                                                    addressTable.Rows[0]["Contacter"].ToString(),
                                                                                                    exMaster.Rows[0]["ExReceiveAddressId"].ToString(),
                                                                                                    addressTable.Rows[0]["CountryId"].ToString(),
                                                                                                    addressTable.Rows[0]["ProvinceId"].ToString(),
                                                                                                    addressTable.Rows[0]["CityId"].ToString(),
                                                                                                    addressTable.Rows[0]["AreaId"].ToString(),
                                                                                                    addressTable.Rows[0]["Address"].ToString(),
                                                                                                    addressTable.Rows[0]["Telephone"].ToString(),
                                                                                                    addressTable.Rows[0]["Mobile"].ToString(),
                                                                                                    addressTable.Rows[0]["PostCode"].ToString(),
                                                                                                    string.Empty,
                                                                                                    false,
                                                                                                    string.Empty,
                                                                                                    0,
                                                                                                    string.Empty,
                                                                                                    string.Empty,
                                                                                                    0,
                                                                                                    0,
                                                                                                    string.Empty,
                                                                                                    lineId));
                        // A non-positive result means the order was not created, so nothing else
                        // is written.
                        if (changeRows1 <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "生成订单失败";
                            return false;
                        }

                        #region 库存出库
                        // Product and option helpers share this connection.
                        SiteBackGroundLogic.Product product = new Product(factory, true);
                        SiteBackGroundLogic.EBOption eb = new EBOption(factory, true);
                        // The same inventory option as on approval decides whether stock is
                        // checked before each deduction.
                        bool isCheck = Shove._Convert.StrToBool(eb.GetEBOptionValueByKey("ShoppingChat_NoInventoryDoNotOrder", out erMsg), false);

                        // The original order line being exchanged gives the product and quantity
                        // to put back into stock after the loop.
                        DataTable returningTable = factory.Open("F8_OrderDetails", new Factory.FieldCollect("ProductId", "Quantity"), "Id=" + exMaster.Rows[0]["OrderDetailId"].ToString(), "", 0, 0);
                        if (returningTable == null || returningTable.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "未知的订单明细";
                            return false;
                        }

                        // For each exchange line: insert an order detail, check stock when
                        // required, then deduct the line's quantity.
                        foreach (DataRow dr in exChildren.Rows)
                        {
                            // A line for the same product as the original line is charged 0; any
                            // other product is charged its PriceVip. For example, swapping a size
                            // of the same product costs 0, while a different product at 80 costs
                            // 80.
                            double cost = returningTable.Rows[0]["ProductId"].ToString() == dr["ProductId"].ToString() ? 0 : Shove._Convert.StrToDouble(dr["PriceVip"].ToString(), 0);

                            // Both PriceOrig and PriceVip take the line's PriceVip, ActualPrice
                            // takes the cost above, and Discount is 1.
                            if (factory.Insert("F8_OrderDetails", new Factory.FieldCollect("ProductId", "ProductCode", "ProductName", "Quantity", "OrderId", "PriceOrig", "PriceVip", "ActualPrice", "Discount"), new Factory.FieldValueCollect(Shove._Convert.StrToLong(dr["ProductId"].ToString(), 0),
                                                                                                                                                                                     dr["ProductCode"].ToString(),
                                                                                                                                                                                     dr["ProductName"].ToString(),
                                                                                                                                                                                     Shove._Convert.StrToInt(dr["Quantity"].ToString(), 0),
                                                                                                                                                                                     changeRows1,
                                                                                                                                                                                     Shove._Convert.StrToDouble(dr["PriceVip"].ToString(), 0),
                                                                                                                                                                                     Shove._Convert.StrToDouble(dr["PriceVip"].ToString(), 0),
                                                                                                                                                                                     cost,
                                                                                                                                                                                     1)) <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                erMsg = "生成订单失败";
                                return false;
                            }

                            #region 出库
                            // The detail row is inserted before this check, so a stock failure
                            // here leaves the method after that insert.
                            if (isCheck == true)
                            {
                                //验证每个产品 库存是否可用
                                DataRow pr = product.GetProductByLineId(Shove._Convert.StrToLong(dr["ProductId"].ToString(), 0), out erMsg);
                                if (pr == null)
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    erMsg = "未知产品";
                                    return false;
                                }

                                // The same comparison as on approval: stock below the requested
                                // quantity stops the call.
                                if (Shove._Convert.StrToInt(pr["Quantity"].ToString(), 0) < Shove._Convert.StrToInt(dr["Quantity"].ToString(), 0))
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    erMsg = "商品:" + pr["Id"].ToString() + "(" + pr["Name"].ToString() + ") 库存不足";
                                    return false;
                                }
                            }
                            // Deducts stock through a SQL case: stock 10 with quantity 4 becomes
                            // 6, and null stock becomes -4. After the loop the original line's
                            // quantity is added back to its product the same way, so swapping to
                            // the same product leaves its stock where it started.
                            if (factory.Update("T_Products", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "case when Quantity is null then -" + dr["Quantity"].ToString() + " else Quantity-" + dr["Quantity"].ToString() + " end")), "Id=" + dr["ProductId"].ToString()) <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                erMsg = "生成订单失败";
                                return false;
                            }
                            #endregion
                        }

                        //变更原件库存
                        if (factory.Update("T_Products", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "case when Quantity is null then " + returningTable.Rows[0]["Quantity"].ToString() + " else Quantity+" + returningTable.Rows[0]["Quantity"].ToString() + " end")), "Id=" + returningTable.Rows[0]["ProductId"].ToString()) <= 0)
                        {
                            // Reached when adding the original line's quantity back to its product
                            // updates no row.
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "生成订单失败";
                            return false;
                        }
                        #endregion

                        //订单日志
                        if (factory.Insert("F8_OrdersLog", new Factory.FieldCollect("OptionId", "ReleationId", "Status", "DateTime", "OptionContent"), new Factory.FieldValueCollect(Shove._Convert.StrToLong(exMaster.Rows[0]["UserId"].ToString(), 0), changeRows1, (int)SitePublicEnum.SiteBackGroundOrderStatus.交易成功, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "生成订单")) <= 0)
                        {
                            // Reached when the log row for the new order, written with the
                            // member's id, the new order id and status 交易成功, cannot be inserted.
                            FactoryTranscation.CloseConnection(factory, true, true);
                            erMsg = "写入订单日志失败";
                            return false;
                        }

                        // ReReceiveTime is stamped only after the new order, its details, stock
                        // moves and log all succeeded.
                        fc.Add("ReReceiveTime");
                        fvc.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now));

                    }

                    // Status and the branch's timestamp columns are written last, so the exchange
                    // only changes state after all its side effects.
                    changeRows = factory.Update("F8_ExChangeOrder", fc, fvc, "Id=" + lineId);

                }
                catch (Exception e)
                {
                    // The catch logs and falls through without returning. changeRows is still -1,
                    // so the check below returns false with 更改状态失败.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(e);
                }


                // No changed row, or an exception above, yields false.
                if (changeRows <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "更改状态失败";
                    return false;
                }
                else
                {
                    // Success close with false as the third argument.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                    return true;
                }
            }

            /// <summary>
            /// 返回金额到会员
            /// </summary>
            /// <param name="lineId">换货单id</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool ReturnMoneyToUser(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                // The balance credit and the ledger insert share this connection.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                try
                {
                    // The exchange row supplies the two differences, the IsPayMoney1 flag, UserId
                    // and OrderId.
                    DataTable orderTable = factory.Open("F8_ExChangeOrder", null, "Id=" + lineId, "", 0, 0);
                    if (orderTable == null || orderTable.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "未知的换货数据";
                        return false;
                    }

                    // Starts from DiffMoney1, which is 0 when null or unparseable.
                    double orderToUserMoney = Shove._Convert.StrToDouble(orderTable.Rows[0]["DiffMoney1"].ToString(), 0);
                    // A true IsPayMoney1 drops DiffMoney1 from the refund, and an unparseable flag
                    // counts as false.
                    orderToUserMoney = Shove._Convert.StrToBool(orderTable.Rows[0]["IsPayMoney1"].ToString(), false) ? 0 : orderToUserMoney;
                    orderToUserMoney += Shove._Convert.StrToDouble(orderTable.Rows[0]["DiffMoney2"].ToString(), 0);
                    // A positive total is rejected, so only a total of zero or less is refunded:
                    // DiffMoney1 -30 unpaid plus DiffMoney2 10 gives -20.
                    if (orderToUserMoney > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "数据错误";
                        return false;
                    }

                    // The sign is flipped to get the amount credited, so -20 becomes 20 and a
                    // total of 0 credits 0.
                    orderToUserMoney = Math.Abs(orderToUserMoney);
                    // Adds the amount to T_Users.Balance, with a null balance becoming the amount;
                    // no updated row fails the call.
                    if (factory.Update("T_Users", new Factory.FieldCollect("Balance"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "case when Balance is null then " + orderToUserMoney + " else Balance + " + orderToUserMoney + " end")), "Id=" + orderTable.Rows[0]["UserId"].ToString()) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "退款到会员账户失败";
                        return false;
                    }

                    // A ledger row of type 换货退款 records the same amount against the user and the
                    // exchange's OrderId.
                    if (factory.Insert("F8_UserDetails", new Factory.FieldCollect("UserId", "DateTime", "OperType", "Money", "OrderId", "Description"), new Factory.FieldValueCollect(orderTable.Rows[0]["UserId"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now), (int)SitePublicEnum.SiteBackGroundMemberOperateType.换货退款, orderToUserMoney, Shove._Convert.StrToLong(orderTable.Rows[0]["OrderId"].ToString(), 0), "换货退款")) <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "退款到会员账户失败";
                        return false;
                    }

                }
                catch (Exception e)
                {
                    // Any exception closes the connection, is logged, and returns false with an
                    // empty erMsg.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(e);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }
        }

        /// <summary>
        /// 配送方式
        /// </summary>
        public partial class Carriage
        {
            /// <summary>
            /// Optional shared factory for carriage lookups.
            /// </summary>
            private Shove.DatabaseFactory.Factory _factory = null;

            /// <summary>
            /// Passed to CloseConnection; false whenever no factory is supplied.
            /// </summary>
            private bool _isOpenTransaction = false;


            public Carriage()
            {
            }

            /// <summary>
            /// A null factory clears the transaction flag, as in the other classes.
            /// </summary>
            public Carriage(Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if ((object)this._factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 获取配送方式
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            virtual public DataTable GetCarriageWay(string condition, out string erMsg)
            {
                // Cleared first; only the catch block sets a message.
                erMsg = string.Empty;

                // Carriage reads pass false as the second argument, unlike the return and exchange
                // methods.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable table = null;

                try
                {
                    // Returns all VF8_CarriageWay rows matching condition, highest Id first; 0, 0
                    // is passed for paging.
                    table = factory.Open("VF8_CarriageWay", null, condition, "[Id] desc", 0, 0);
                }
                catch (Exception e)
                {
                    // The fourth argument is false in every Carriage close, while the return and
                    // exchange classes pass true.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // An empty result is returned as null, so callers test for null rather than for
                // zero rows.
                if (table == null || table.Rows.Count == 0)
                {
                    return null;
                }


                return table;
            }


            /// <summary>
            /// 获取配送公司
            /// </summary>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            virtual public DataTable GetCarriageCompany(int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;

                // Connection handling matches GetCarriageWay.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable table = null;

                try
                {
                    // Pages through VF8_CarriageCompany, highest Id first, with an empty
                    // condition.
                    table = factory.Open("VF8_CarriageCompany", null, "", "[Id] desc", beginIndex, pageSize);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return table;
            }

            /// <summary>
            /// 获取配送公司数量
            /// </summary>
            /// <param name="erMsg"></param>
            virtual public long GetCarriageCompany(out string erMsg)
            {
                erMsg = string.Empty;

                // The count overload uses the same connection pattern as the page overload.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable table = null;

                try
                {
                    // Selects a single count(1) column named RowCount from the carrier view, with
                    // no condition.
                    table = factory.Open("VF8_CarriageCompany", new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return 0;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // An exception returns 0, and so does an empty result here, so 0 can mean failure
                // as well as no carriers.
                if (table == null || table.Rows.Count == 0)
                {
                    return 0;
                }

                // A RowCount that does not parse also becomes 0.
                return Shove._Convert.StrToLong(table.Rows[0]["RowCount"].ToString(), 0);
            }


            /// <summary>
            /// 获取配送方式详细
            /// </summary>
            /// <param name="lineId">配送方式id</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            virtual public DataRow GetCarriageWayById(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                // Reuses GetCarriageWay with an Id condition, so its connection handling and
                // null-on-empty rule apply here too.
                DataTable table = GetCarriageWay("Id=" + lineId.ToString(), out erMsg);
                if (table == null || table.Rows.Count == 0)
                {
                    return null;
                }

                return table.Rows[0];

            }
        }

    }
}
