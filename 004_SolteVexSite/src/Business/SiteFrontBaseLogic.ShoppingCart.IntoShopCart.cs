/*
 * Moves existing orders back into a member's shopping cart and adds products to that cart, as
 * members of the nested ShoppingCart class. Each method finds the user's current cart order with
 * GetShopCartId, keyed by user, order type and a buy type taken from PayType. It then rewrites
 * rows in F8_Orders and F8_OrderDetails so that the lines end up under one order id. Once a method
 * opens a connection through FactoryTranscation, each of its returns closes that connection; early
 * error returns pass true in the flag position where the normal exit passes false.
 * OldOrderInsertOrder, ReBuyOrder and the add path then recalculate totals with UpdateOrderInfo.
 * Results are a positive order id or a negative code, and erMsg carries the message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using Shove;
using Shove._Web;
using Shove.DatabaseFactory;
using SolteVex.Site;
using SolteVex.Site.Log;
using SolteVex.Site.Business;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.IO;
using System.Web.SessionState;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        #region 购物车服务
        /// <summary>
        /// 购物车
        /// </summary>
        public partial class ShoppingCart
        {
            /// <summary>
            /// 合并或退回购物车订单[OldOrderInsertOrderID]
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="orderId"></param>
            /// <param name="isMerge"></param>
            /// <param name="erMsg"></param>
            /// <returns>
            /// -1:查询订单失败 
            /// -2:订单不存在
            /// -3:订单已支付
            /// -4：合并/重新购物车失败
            /// -7：未知错误
            ///> 0 返回订单ID
            /// </returns>
            public virtual long OldOrderInsertOrder(long userId, long orderId, int isMerge ,out string erMsg)
            {
                erMsg = string.Empty;
                // The connection follows this instance's _isOpenTransaction setting, and the Order
                // and ShoppingCart helpers below are built on this same factory, so all their
                // writes go through one connection.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                Order order = new Order(factory, _isOpenTransaction);

                //查询订单
                DataTable table = order.QueryByCondition("Id = " + orderId.ToString() + " and UserId = " + userId.ToString(), out erMsg);

                // A non-empty error from the query ends with -1 and the generic query-failure
                // message, even if a table came back.
                if (!string.IsNullOrEmpty(erMsg))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20005);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -1;
                }

                if (table == null || table.Rows.Count <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20006);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -2;
                }

                // Status is parsed with a default of 0, so a blank or non-numeric value is
                // rejected here like a real 0. Together with the next check, only status 1 or a
                // negative status goes on; both rejections return -3 but with different messages.
                if (_Convert.StrToInt(table.Rows[0]["Status"].ToString(), 0) == 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20007);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -3;
                }

                if (_Convert.StrToInt(table.Rows[0]["Status"].ToString(), 0) > 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20012);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -3;
                }

                // OrderType defaults to -1 when unreadable and is passed unchanged to the cart
                // lookup.
                int orderType = _Convert.StrToInt(table.Rows[0]["OrderType"].ToString(),-1);

                //[OldBuyType]
                int buyType = table.Rows[0]["PayType"].ToString() == "2" ? 2 : 1;//1积分兑换 2积分+现金 [OldJfPlus]

                ShoppingCart shopCart = new ShoppingCart(factory, _isOpenTransaction);
                // buyType reduces PayType to two values: the string "2" gives 2, and anything
                // else, including empty, gives 1. The cart is looked up before any write, and only
                // a positive id is treated as an existing cart below.
                long shopCartID = shopCart.GetShopCartId(userId, orderType, buyType, out erMsg);
                long updateResult = 0;
                // Inside the try, the order is first set to status 0. Then its lines whose product
                // is not listed with isShow=1 in T_Products are deleted; a delete of zero rows is
                // fine and only a negative count fails. Each failure returns -4 with the same
                // message, replacing any erMsg set by the failing call.
                try
                {
                    //先确定订单会退到购物车 否则合并到订单 
                    if (!order.ChangeOrderStatus(orderId, 0, out erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(20013);
                        return -4;
                    }
                    
                    //清空下架过的商品
                    updateResult = factory.Delete("F8_OrderDetails", "OrderId=" + orderId.ToString() + " and ProductId not in (select Id from T_Products where isShow=1)");
                    if (updateResult < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(20013);
                        return -4;
                    }

                    // When a cart exists, its own row is set to status 1 and the update must touch
                    // at least one row; the order's lines are not moved into it. Either way the id
                    // that is refreshed and returned becomes orderId. Example: user 7 with cart
                    // 300 re-opens order 500; 500 gets status 0, 300 gets status 1, and 500 is
                    // returned.
                    if (shopCartID > 0)
                    {
                        //合并订单到购物车
                        updateResult = factory.Update("F8_Orders", new Factory.FieldCollect("Status"), new Factory.FieldValueCollect(1), "Id = " + shopCartID + " and UserId = " + userId.ToString());
                        if (updateResult <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20013);
                            return -4;
                        }
                    }

                    //返回订单ID
                    shopCartID = orderId;

                }
                catch (Exception ex)
                {
                    // Any exception returns -7 with only the exception message.
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    erMsg = ex.Message;
                    return -7;
                }

                //刷新金额信息
                double curTurePrice = 0,
                        curProductsAmount = 0;
                string strBonus = "",
                    strDeliverDescription = "";
                int qualifyDeliver = 0,
                    integrationQualify = 0;

                // UpdateOrderInfo recalculates totals for orderId. Its numeric result and out
                // values are discarded, and only erMsg decides which flags close the connection.
                // orderId is returned in both cases, so a caller must check erMsg to learn whether
                // the refresh succeeded.
                updateResult = shopCart.UpdateOrderInfo(shopCartID, userId, out curTurePrice, out curProductsAmount, out strBonus, out strDeliverDescription, out qualifyDeliver, out integrationQualify, out erMsg);

                if (string.IsNullOrEmpty(erMsg))
                {
                    FactoryTranscation.CloseConnection(factory, true, false, true);
                }
                else
                {
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                }

                return shopCartID;
            }

            /// <summary>
            /// 重新购物车
            /// </summary>
            /// <param name="userId">会员ID</param>
            /// <param name="orderId">长订单号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>
            /// -1:查询订单失败 
            /// -2:订单不存在||重新购物车失败
            /// -3:订单已支付
            /// -4：合并/重新购物车失败
            /// -7：未知错误
            ///> 0 返回订单ID
            /// </returns>
            public virtual long ReBuyOrder(long userId, long orderId, out string erMsg)
            {
                erMsg = string.Empty;
                // A transactional connection is opened here whatever _isOpenTransaction is, while
                // the helpers below are built with the instance setting.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                Order order = new Order(factory, _isOpenTransaction);

                //查询订单
                DataTable table = order.QueryByCondition("Id = " + orderId.ToString() + " and UserId = " + userId.ToString(), out erMsg);

                if (!string.IsNullOrEmpty(erMsg))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20005);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -1;
                }

                if (table == null || table.Rows.Count <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20006);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -2;
                }

                // A status of 0, or one that cannot be parsed, returns -3. Unlike
                // OldOrderInsertOrder there is no separate rejection of status above 1, because
                // such orders are handled by copying below.
                if (_Convert.StrToInt(table.Rows[0]["Status"].ToString(), 0) == 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20007);
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    return -3;
                }
                int orderType = _Convert.StrToInt(table.Rows[0]["OrderType"].ToString(), -1);

                //[OldBuyType]
                int buyType = table.Rows[0]["PayType"].ToString() == "2" ? 2 : 1;

                ShoppingCart shopCart = new ShoppingCart(factory, _isOpenTransaction);
                // buyType is reduced from PayType in the same way as in OldOrderInsertOrder, so
                // the same order finds the same cart.
                long shopCartID = shopCart.GetShopCartId(userId, orderType, buyType, out erMsg);
                // Status is re-read with default -100, though unreadable values were already
                // rejected above. Status -2 moves the order itself into the cart, status above 1
                // copies its lines and leaves it in place, and anything else, for example 1,
                // returns -2. Failures inside return -2 and leave erMsg as the failing call set
                // it.
                try
                {
                    //如果是一个未产生ID订单 则修改订单为购物车订单
                    if (_Convert.StrToInt(table.Rows[0]["Status"].ToString(), -100) == -2)
                    {
                        // With no cart, the order is switched to status 0 and its own id is
                        // returned as the cart.
                        if (shopCartID <= 0)
                        {
                            if (!order.ChangeOrderStatus(orderId, 0, out erMsg))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true, true);
                                return -2;
                            }
                            shopCartID = orderId;
                        }
                        else
                        {
                            // With a cart, every line is repointed to the cart id and then the
                            // order row is deleted; the delete must remove at least one row.
                            // Example: order 500 with status -2 and cart 300 ends with its lines
                            // under 300, row 500 gone, and 300 returned.
                            if (!order.UpdateDetailByCondition(new Factory.FieldCollect("OrderId"), new Factory.FieldValueCollect(shopCartID), "OrderId=" + orderId.ToString(), out erMsg))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true, true);
                                return -2;
                            }
                            if (factory.Delete("F8_Orders", "Id=" + orderId.ToString()) <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true, true);
                                return -2;
                            }
                        }
                    }
                    else if (_Convert.StrToInt(table.Rows[0]["Status"].ToString(), -100) > 1)
                    {
                        // The copy path needs a cart first, so one is inserted for this user with
                        // the current time, orderType and buyType, and Insert's return is used as
                        // its id.
                        if (shopCartID <= 0)
                        {
                            shopCartID = factory.Insert("F8_Orders", new Factory.FieldCollect("UserId", "DateTime", "OrderType", "PayType"),
                                                              new Factory.FieldValueCollect(userId.ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now), orderType, buyType)); 
                        }

                        // All columns of the old lines are read. The field list takes every column
                        // except id and orderid, compared case-insensitively and in table order,
                        // and OrderId is appended last to receive the cart id.
                        DataTable dtDetail = factory.Open("F8_OrderDetails", null, "OrderId=" + orderId.ToString(), "", 0, 0);
                        Factory.FieldCollect fcDetail = new Factory.FieldCollect();
                        for (int i = 0; i < dtDetail.Columns.Count; i++)
                        {
                            string fieldName = dtDetail.Columns[i].ColumnName.ToLower();
                            if (fieldName != "id" && fieldName != "orderid")
                                fcDetail.Add(dtDetail.Columns[i].ColumnName);
                        }
                        fcDetail.Add("OrderId");

                        // Lines whose product is not listed with isShow=1 are skipped, so a re-buy
                        // can copy fewer lines than the original, or none.
                        foreach (DataRow dr in dtDetail.Rows)
                        {
                            //[OldJfPlus]
                            DataTable prodTB = factory.Open("T_Products", new Factory.FieldCollect("Id"), "Id=" + dr["ProductId"].ToString() + " and isShow=1", "", 0, 0);
                            if (prodTB == null || prodTB.Rows.Count == 0)
                                continue;

                            Factory.FieldValueCollect fvcDetail = new Factory.FieldValueCollect();
                            // Values are collected by the same column index and the same filter as
                            // the field list, so names and values stay aligned. Each value is
                            // converted with ToString, so a DBNull cell is written as an empty
                            // string.
                            for (int i = 0; i < dtDetail.Columns.Count; i++)
                            {
                                string fieldName = dtDetail.Columns[i].ColumnName.ToLower();
                                if (fieldName != "id" && fieldName != "orderid")
                                    fvcDetail.Add(dr[i].ToString());
                            }
                            fvcDetail.Add(shopCartID);

                            // A negative insert result stops the copy with -2 and closes with the
                            // failure flags.
                            if (factory.Insert("F8_OrderDetails", fcDetail, fvcDetail) < 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true, true);
                                return -2;
                            }
                        }
                    }
                    else
                    {
                        FactoryTranscation.CloseConnection(factory, true, true, true);
                        return -2;
                    }
                }
                catch (Exception exp)
                {
                    // The exception is recorded through RecordError, and erMsg gets the full
                    // exception text rather than just its message before -7 is returned.
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return -7;
                }

                double curTurePrice = 0,
                       curProductsAmount = 0;
                int qualifyDeliver = 0,
                    integrationQualify = 0;
                string strBonus = "",
                        strDeliverDescription = "";

                // Totals are recalculated for the cart id. As in OldOrderInsertOrder, the id is
                // returned whether or not the refresh reported an error, and erMsg only chooses
                // the close flags.
                shopCart.UpdateOrderInfo(shopCartID, userId, out curTurePrice, out curProductsAmount, out strBonus, out strDeliverDescription, out qualifyDeliver, out integrationQualify, out erMsg);

                if (string.IsNullOrEmpty(erMsg))
                {
                    FactoryTranscation.CloseConnection(factory, true, false, true);
                }
                else
                {
                    FactoryTranscation.CloseConnection(factory, true, true, true);
                }

                return shopCartID;
            }

            /// <summary>
            /// 未支付订单与购物车合并(不完美)
            /// </summary>
            /// <param name="UserId"></param>
            /// <param name="OrderId"></param>
            /// <param name="IsMerge"></param>
            /// <param name="erMsg"></param>
            /// <returns>
            /// -1:查询订单失败 
            /// -2:订单不存在
            /// -3:订单已支付
            /// -4：合并/重新购物车失败
            /// -5：合并订单(方式未选择1)清除购物车中原有订单信息失败
            /// -6：合并订单(方式未选择1)清除购物车信息失败
            /// -7：合并订单(方式未选择1)重新购物车失败
            /// -8: 1合并订单失败
            /// -9: 清除原有订单信息失败
            /// -10: 未知错误
            /// </returns>
            public virtual long NoPayOrderMergeToCart(long UserId, long OrderId, int IsMerge, out string erMsg)
            {
                erMsg = string.Empty;
                // This first Order works on the shared _factory before this method opens a
                // connection, so the three lookup failures return without closing anything.
                Order order = new Order(_factory, _isOpenTransaction);

                //查询订单
                DataTable table = order.QueryByCondition("Id = " + OrderId.ToString() + " and UserId = " + UserId.ToString(), out erMsg);
                // Only a null table counts as a failed query here; the query's erMsg is
                // overwritten, not inspected.
                if (table == null)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20005);
                    return -1;
                }

                if (table.Rows.Count <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20006);
                    return -2;
                }

                // Status 0 or an unparsable status returns -3; any other status, including one
                // above 1, continues.
                if (_Convert.StrToInt(table.Rows[0]["Status"].ToString(), 0) == 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20007);
                    return -3;
                }

                // From here a transactional connection is open, and the Order is rebuilt on it so
                // the later writes share that connection.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                int orderType = _Convert.StrToInt(table.Rows[0]["OrderType"].ToString(), -1);

                //[OldBuyType]
                int buyType = table.Rows[0]["PayType"].ToString() == "2" ? 2 : 1;
                ShoppingCart shopCart = new ShoppingCart(factory, true);
                order = new Order(factory, true);
                long shopCartID = shopCart.GetShopCartId(UserId, orderType, buyType, out erMsg);

                bool flag = false;
                // Only a negative id counts as no cart here. The order is then set to status 0 and
                // returned directly, with no lines moved. A cart id of 0 goes on to the branches
                // below.
                if (shopCartID < 0)
                {
                    flag = order.UpdateByLineId(new Factory.FieldCollect("Status"), new
                                                                            Factory.FieldValueCollect(0), OrderId, out erMsg);
                    if (!flag)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = SitePublicFunction.BuildReturnMsg(20008);
                        return -4;
                    }
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                    return OrderId;
                }

                long result = -1;
                try
                {
                    // Any IsMerge other than 1 replaces the cart with the order: the cart's lines,
                    // then the cart row, are deleted, and then the order is set to status 0.
                    // Deletes that touch zero rows still count as success. The order's id is
                    // returned.
                    if (IsMerge != 1)
                    {
                        flag = (factory.Delete("F8_OrderDetails", "OrderId = " + shopCartID.ToString()) < 0);
                        if (flag)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20009);
                            return -5;
                        }
                        flag =
                        (factory.Delete("F8_Orders", "Id = " + shopCartID.ToString()) < 0);
                        if (flag)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20009);
                            return -6;
                        }
                        flag = order.UpdateByLineId(new Factory.FieldCollect("Status"), new
                                                                                Factory.FieldValueCollect(0), OrderId, out erMsg);
                        if (!flag)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20008);
                            return -7;
                        }

                        result = OrderId;
                    }
                    else
                    {
                        // IsMerge 1 folds the order into the cart: its lines are repointed to the
                        // cart id, its row is deleted, and the cart id is returned. Example: order
                        // 500 merged into cart 300 leaves all lines under 300 and returns 300.
                        flag = factory.Update("F8_OrderDetails", new Factory.FieldCollect("OrderId"), new
                                                                                    Factory.FieldValueCollect(shopCartID), "OrderId = " + OrderId.ToString()) < 0;
                        if (flag)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20010);
                            return -8;
                        }

                        flag = factory.Delete("F8_Orders", "Id = " + OrderId.ToString()) < 0;
                        if (flag)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20011);
                            return -9;
                        }

                        result = shopCartID;
                    }
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = exp.Message;
                    return -10;
                }

                // This method never calls UpdateOrderInfo, on success or on failure.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return result;
            }

            /// <summary>
            /// 加入购物车
            /// </summary>
            /// <param name="productID">商品ID</param>
            /// <param name="quantity">购买数量</param>
            /// <param name="param">参数</param>
            /// <param name="paramsIds">参数IDs</param>
            /// <param name="description">描述</param>
            /// <param name="orderType">订单类型</param>
            /// <param name="buyType">积分购买类型</param>
            /// <returns>购物车返回订单ID;错误:-100:未登录||-2:生成新购物车失败||-3:</returns>
            public int IntoShopCart(long productID, int quantity, string param, string paramsIds, string description, string origPriceDescription, int orderType, int buyType)
            {
                //SQL注入过滤
                param = Shove._Web.Utility.FilteSqlInfusion(param);
                // param and paramsIds go through the library's filter before they are stored on
                // the new line.
                paramsIds = Shove._Web.Utility.FilteSqlInfusion(paramsIds);

                // The warnings written to this log carry the failure reasons and the step markers
                // "03" and "04".
                OnlinePayLog log = OnlinePayLog.Create("Ajax.ShopCart");

                // A transactional connection is opened here whatever the instance setting is.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                User user = new User(factory, true);
                string erMsg = string.Empty;

                //验证登陆
                long userId = user.IsLogined();
                int result = 0;
                // A negative user id means not logged in, and -100 is returned before any cart is
                // touched.
                if (userId < 0)
                {
                    FactoryTranscation.CloseConnection(factory, true, true);
                    return -100;
                }

                ShoppingCart shopCart = new ShoppingCart(factory, true);
                Proudct product = new Proudct(factory, true);
                // The option read into jsqd defaults to false when it is missing. Together with
                // buyType 2, it decides whether each line records swap points.
                EBOption option = new EBOption(factory, true);

                //商城支持积分兑换
                bool jsqd = _Convert.StrToBool(option.GetEBOptionValueById(11034, out erMsg), false);

                //查询购物车
                long shopCartID = shopCart.GetShopCartId(userId, orderType, buyType, out erMsg);
                // If no cart with a positive id exists, a new F8_Orders row is inserted for this
                // user, orderType and buyType. An exception and a non-positive id both return -2,
                // but only the exception is recorded and logged.
                if (shopCartID <= 0)
                {
                    try
                    {
                        shopCartID = factory.Insert("F8_Orders", new Factory.FieldCollect(
                                                                                    "UserId","DateTime", "OrderType", "PayType"),
                                                              new Factory.FieldValueCollect(userId.ToString(), 
                                                                SitePublicFunction.FormatDateTimeToString(DateTime.Now), orderType, buyType));
                    }
                    catch (Exception exp)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);

                        SitePublicFunction.RecordError(exp);

                        log.Warning("03");
                        return -2;
                    }

                    if (shopCartID <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return -2;
                    }
                }

                //合并cookies中类型的购物车
                string strSessionCartID = "";
                // The cookie name joins order type, buy type and site id as plain digits; for
                // example orderType 1, buyType 2 and site 5 give "ShopCart125". The cookie's lines
                // are imported before the new product, so the cart id must already exist.
                string cookieName = "ShopCart" + orderType.ToString() + buyType.ToString() + SitePublicFunction.GetSiteId().ToString();
                if (HttpContext.Current.Request.Cookies[cookieName] != null)
                {
                    // The cookie value is URL-decoded three times before it is parsed.
                    strSessionCartID = HttpUtility.UrlDecode(HttpUtility.UrlDecode(HttpUtility.UrlDecode(HttpContext.Current.Request.Cookies[cookieName].Value.ToString())));
                }

                #region 登录时先存储cookie数据，因为未登录和登出都存cookie
                if (!string.IsNullOrEmpty(strSessionCartID))
                {
                    // Entries are separated by '|' and fields by ','. Blank entries and entries
                    // with fewer than 10 fields are skipped.
                    string[] strSessionCart = strSessionCartID.Split('|');
                    for (int i = 0; i < strSessionCart.Length; i++)
                    {
                        if (!strSessionCart[i].Trim().Equals(""))
                        {
                            string[] strTemp = strSessionCart[i].Split(',');
                            if (strTemp.Length < 10)
                                continue;

                            // Field 0 is the product id and field 6 the quantity; a non-numeric or
                            // non-positive value skips the entry. Fields 8 and 9 become Params and
                            // ParamsIds, field 11 the description and field 15 the price
                            // description, when present.
                            long tmpProdID = _Convert.StrToLong(strTemp[0], -1);
                            int tmpQuantity = _Convert.StrToInt(strTemp[6], -1);
                            if (tmpProdID <= 0 || tmpQuantity <= 0)
                                continue;

                            double origPrice = -1; //调价格，不为-1时直接使用此价格调整原有现价 [未来兼容多规格]
                            int presentIntegral = -1;

                            string desc = strTemp.Length > 11 ? strTemp[11] : string.Empty;
                            string origPriceDesc = strTemp.Length > 15 ? strTemp[15] : string.Empty;  //调价格描述，不为空直接使用此描述加兑调整原有现价 [未来兼容多规格]

                            int orderDetailType = strTemp.Length > 16 ? _Convert.StrToInt(strTemp[16], 0) : 0;                                                

                            // When a price description is present, the price is looked up from it.
                            // A negative price ends the whole call with -5, closed with the
                            // failure flags like the other errors.
                            if (!string.IsNullOrEmpty(origPriceDesc)) //调价格
                            {
                                origPrice = product.GetPriceByFieldDescription(tmpProdID, origPriceDesc, out erMsg);
                                if (origPrice < 0)
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    if (string.IsNullOrEmpty(erMsg))
                                        erMsg = SitePublicFunction.BuildReturnMsg(20004);

                                    log.Warning("添加至会员购物车失败,原因:" + erMsg);

                                    return -5;
                                }
                            }
                            
                            // Swap points are the product's SwapIntegral times the quantity when
                            // buyType is 2 or jsqd is on, and 0 otherwise. Example: SwapIntegral
                            // 50 and quantity 3 store 150. A product that cannot be read returns
                            // -6.
                            if (buyType == 2 || jsqd)
                            {
                                DataRow dr = product.GetProductByLineId(tmpProdID, out erMsg);
                                if (dr == null)
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);

                                    log.Warning("获取产品信息失败,原因:" + erMsg);

                                    return -6;
                                }
                                presentIntegral = _Convert.StrToInt(dr["SwapIntegral"].ToString(), 0) * tmpQuantity; //[JFTEST]
                            }
                            else
                            {
                                presentIntegral = 0;	//[默认为0]
                            }
                            
                            // PriceOrig stays -1 when no price description was given.
                            result = shopCart.InsertOrderDetail(new Factory.FieldCollect(
                                                                                    "ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral"),
                                                              new Factory.FieldValueCollect(tmpProdID, tmpQuantity, strTemp[8], strTemp[9], shopCartID, desc, origPrice, origPriceDesc, presentIntegral), out erMsg);

                            // A negative insert result is returned as it is, so callers can
                            // receive codes beyond those documented.
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Warning("添加至会员购物车失败,原因:" + erMsg);
                                return result;
                            }
                        }
                    }

                    // The cookie named from order type and buy type is deleted only after every
                    // entry has been stored.
                    SitePublicFunction.DelCookie("ShopCart" + orderType.ToString() + buyType.ToString());
                }
                #endregion

                //新产品数据存储
                if (productID > 0)
                {
                    // The new product follows the same price and swap-point rules as the cookie
                    // entries, with the same -5 and -6 results.
                    double origPrice = -1d; //调价格，不为-1时直接使用此价格调整原有现价
                    int presentIntegral = 0;
                    if (!string.IsNullOrEmpty(origPriceDescription)) //调价格
                    {
                        origPrice = product.GetPriceByFieldDescription(productID, origPriceDescription, out erMsg);
                        if (origPrice < 0)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            if (string.IsNullOrEmpty(erMsg))
                                erMsg = SitePublicFunction.BuildReturnMsg(20004);

                            log.Warning("添加至会员购物车失败,原因:" + erMsg);

                            return -5;
                        }
                    }

                    if (buyType == 2 || jsqd)
                    {
                        DataRow dr = product.GetProductByLineId(productID, out erMsg);
                        if (dr == null)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            log.Warning("添加至会员购物车失败,原因:" + erMsg);
                            return -6;
                        }
                        presentIntegral = _Convert.StrToInt(dr["SwapIntegral"].ToString(), 0) * quantity;
                    }
                    else
                    {
                        presentIntegral = 0;	//[默认为0]
                    }

                    // This line takes the caller's description and price description rather than
                    // cookie fields.
                    result = shopCart.InsertOrderDetail(new Factory.FieldCollect(
                                                                                    "ProductId", "Quantity", "Params", "ParamsIds", "OrderId", "Description", "PriceOrig", "OrigPriceFrom", "SwapIntegral"),
                                                              new Factory.FieldValueCollect(productID, quantity, param, paramsIds, shopCartID, description, origPrice, origPriceDescription, presentIntegral), out erMsg);

                    // Totals are recalculated only after a successful insert. A non-negative
                    // refresh result is returned and closed with the success flags; a negative one
                    // returns -4 with the failure flags.
                    if (result >= 0)
                    {
                        double curTurePrice = 0,
                               curProductsAmount = 0;
                        int qualifyDeliver = 0,
                            integrationQualify = 0;
                        string strBonus = "",
                                 strDeliverDescription = "";
                        result = shopCart.UpdateOrderInfo(shopCartID, userId, out curTurePrice, out curProductsAmount, out strBonus, out strDeliverDescription, out qualifyDeliver, out integrationQualify, out erMsg);
                        if (result >= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, false, true);
                            return result;
                        }
                        FactoryTranscation.CloseConnection(factory, true, true);
                        log.Warning("04---购物车信息更新失败！,返回:" + result.ToString() + erMsg);
                        return -4;
                    }
                }

                // Reached when productID is 0 or less, or when the new line's insert returned a
                // negative value. result is then 0, the last cookie line's insert result, or that
                // negative value, and imported cookie lines are left without UpdateOrderInfo being
                // called.
                FactoryTranscation.CloseConnection(factory, false, true);
                return result;
            }

            /// <summary>
            /// 加入购物车
            /// </summary>
            /// <param name="productID">商品ID</param>
            /// <param name="quantity">购买数量</param>
            /// <param name="param">参数</param>
            /// <param name="paramsIds">参数IDs</param>
            /// <returns>购物车返回订单ID;错误-100:未登录||-2:生成新购物车失败||-3:</returns>
            public int IntoShopCart(long productID, int quantity, string param, string paramsIds)
            {
                string description = string.Empty;
                string origPriceDescription = string.Empty;

                // The defaults are order type 1 and buy type 1 with no description or price
                // description, so the cookie read is "ShopCart11" followed by the site id.
                int orderType   = 1;
                int buyType     = 1;//[OldBuyType]

                // A new ShoppingCart on the instance's factory makes the call, and the
                // eight-argument overload still opens its own transactional connection.
                ShoppingCart shopCart = new ShoppingCart(_factory, _isOpenTransaction);

                return shopCart.IntoShopCart(productID, quantity, param, paramsIds, description, origPriceDescription, orderType, buyType);
            }

            /// <summary>
            /// 加入购物车[非EBOption引用][1B_INT 已使用]
            /// </summary>
            /// <param name="productID">商品ID</param>
            /// <param name="quantity">购买数量</param>
            /// <param name="param">参数</param>
            /// <param name="paramsIds">参数IDs</param>
            /// <param name="description">描述</param>
            /// <param name="orderType">订单类型</param>
            /// <param name="buyType">积分购买类型</param>
            /// <returns>购物车返回订单ID;错误-100:未登录||-2:生成新购物车失败||-3:</returns>
            public int IntoShopCart2(long productID, int quantity, string param, string paramsIds, string description, string origPriceDescription, int orderType, int buyType)
            {
                // Both trailing strings are passed empty to the ten-argument overload.
                return IntoShopCart2(productID, quantity, param, paramsIds, description, origPriceDescription, orderType, buyType, String.Empty, String.Empty);
            }


            /// <summary>
            /// 加入购物车[非EBOption引用][1B_INT  已使用]
            /// </summary>
            /// <param name="productID">商品ID</param>
            /// <param name="quantity">购买数量</param>
            /// <param name="param">参数</param>
            /// <param name="paramsIds">参数IDs</param>
            /// <param name="description">描述</param>
            /// <param name="orderType">订单类型</param>
            /// <param name="buyType">积分购买类型</param>
            /// <returns>购物车返回订单ID;错误-100:未登录||-2:生成新购物车失败||-3:</returns>
            public int IntoShopCart2(long productID, int quantity, string param, string paramsIds, string description, string origPriceDescription, int orderType, int buyType, string customizedDesc)
            {
                // Passes customizedDesc through and an empty string for the last argument.
                return IntoShopCart2(productID, quantity, param, paramsIds, description, origPriceDescription, orderType, buyType, customizedDesc, String.Empty);
            }
        }
        #endregion
    }
}
