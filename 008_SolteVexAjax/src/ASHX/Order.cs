/*
 * Serves AJAX requests about a logged-in user's orders: paged order lists, paged items from orders
 * in status 5, cancelling, confirming receipt, a combined detail view, the unpaid-order view,
 * paying a pending order and quoting freight. Most methods follow one pattern. They parse and
 * range-check Form values, confirm the current user is logged in, fetch the order through
 * user.Order and act on the first match. Each then writes one AjaxMethod message, with 1 for
 * success and 0 for failure. JSON bodies are put together by hand from each entity's ToJSONString.
 * UserGoPay alone works inside a DBFactory that it closes on every exit.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.IO;

using System.Xml.Xsl;
using Shove;
using Shove._Web;
using Shove._IO;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using Service = SolteVex.Site.Service;

namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 用户订单ajax异步请求处理类
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Request and response for the current call, shared by every handler method.
        /// </summary>
        private HttpContext _context;
        public Order(HttpContext context)
        {
            _context = context;
        }

        /// <summary>
        /// 获取积分换购商品
        /// </summary>
        public void GetBuyProducts()
        {
            string strErr = string.Empty;
            // pageIndex is 1-based; a missing value becomes -1 and is rejected, and pagesize
            // defaults to 10. Page 3 of size 10 passes (3-1)*10 = 20 and 10 as the paging
            // arguments.
            int pageIndex = Shove._Convert.StrToInt(_context.Request.Form["pageIndex"], -1);
            int pageSize = Shove._Convert.StrToInt(_context.Request.Form["pagesize"], 10);
            if (pageIndex < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10032)));
                return;
            }
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            // Selects detail rows whose parent order in F8_Orders belongs to this user and has
            // status 5; the query below lists them by OrderId, newest first.
            string strWhere = " OrderId in (select Id from F8_Orders where UserId=" + user.ID + " and Status=5)";
            List<OrderDetail> lists = OrderDetailCollection.Create().ChildrensByObject(strWhere, "OrderId desc", (pageIndex - 1) * pageSize, pageSize, out strErr);
            // An empty page is reported with status 1 and the body "!", not as an error.
            if (lists.Count == 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "!"));
                return;
            }
            //构造json对象
            Boolean isFirst = true;
            // Joins the items into a JSON array: the first goes in bare and each later one is
            // prefixed with a comma, giving [a,b,c].
            StringBuilder sb = new StringBuilder("[");
            foreach (OrderDetail od in lists)
            {
                if (isFirst)
                {
                    sb.Append(od.ToJSONString());
                    isFirst = false;
                }
                else
                {
                    sb.Append(",").Append(od.ToJSONString());
                }
            }
            sb.Append("]");
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, sb.ToString()));
            sb = null;
        }

        /// <summary>
        /// 获取订单列表
        /// </summary>
        public void GetUserOrders()
        {
            string strErr = string.Empty;
            int PageIndex = Shove._Convert.StrToInt(_context.Request.Form["pageIndex"], -1);
            int pagesize = Shove._Convert.StrToInt(_context.Request.Form["pagesize"], 10);
            // orderStatus is a comma list such as "1,2,4" that is placed in an IN clause; Key is
            // an optional search text.
            string orderStatus = Utility.FilteSqlInfusion(_context.Request.Form["orderStatus"]);
            string key = Utility.FilteSqlInfusion(_context.Request.Form["Key"]);

            if (PageIndex < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10032)));
                return;
            }
            // An empty status list is rejected with the same code as a bad page index.
            if (orderStatus.Length < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10032)));
                return;
            }
            // One part that is not an int, such as "abc" in "1,abc", rejects the request; empty
            // parts, as in "1,,2", are skipped by this check.
            foreach (string statusItem in orderStatus.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int statusValue;
                if (!int.TryParse(statusItem.Trim(), out statusValue))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10032)));
                    return;
                }
            }
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }

            StringBuilder sbWhere = new StringBuilder();
            sbWhere.Append("   Status in (" + orderStatus + ")");
            if (key.Length > 0)
            {
                // Single quotes are doubled so that a key like ab'c stays inside the quoted LIKE
                // pattern; the key is matched as a substring of the product names or the order
                // number.
                string likeKey = key.Replace("'", "''");
                sbWhere.Append(" and ([ProductNames] like '%").Append(likeKey).Append("%' or [OrderNo] like '%").Append(likeKey).Append("%')");
            }

            // Newest orders first by [DateTime], paged the same way as in GetBuyProducts.
            List<Service.Order> lists = user.Order.ChildrensByObject(sbWhere.ToString(), "[DateTime] desc", (PageIndex - 1) * pagesize, pagesize, out strErr);
            if (lists.Count == 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "!"));
                return;
            }
            //构造json对象
            Boolean isFirst = true;
            // Same comma-joined array build as in GetBuyProducts.
            StringBuilder sb = new StringBuilder("[");
            foreach (Service.Order order in lists)
            {
                if (isFirst)
                {
                    sb.Append(order.ToJSONString());
                    isFirst = false;
                }
                else
                {
                    sb.Append(",").Append(order.ToJSONString());
                }
            }
            sb.Append("]");
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, sb.ToString()));
            sb = null;
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        public void CancelOrder()
        {
            string strErr = string.Empty;
            // A missing or invalid Id becomes -1 and fails the positive-id check.
            long id = Shove._Convert.StrToLong(_context.Request.Form["Id"], -1);
            if (id < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            // The order is looked up through the user's own collection; no match returns 20002,
            // the same code as a bad id.
            List<Service.Order> lists = user.Order.ChildrensByObject("Id=" + id, string.Empty, 0, 0, out strErr);
            if (lists.Count <= 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            // The order entity's CancelOrder decides whether the order can be cancelled; its error
            // text is passed through unchanged.
            if (lists[0].CancelOrder(out strErr))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(20054)));
            }
            else
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, strErr));
            }
        }

        /// <summary>
        /// 确认收货
        /// </summary>
        public void ConfirmRevice()
        {
            string strErr = string.Empty;
            // A missing or invalid Id becomes 0 and fails the check below.
            long id = Shove._Convert.StrToInt(_context.Request.Form["Id"], 0);
            if (id < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            Site.Service.User user = Site.Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            List<Service.Order> lists = user.Order.ChildrensByObject("Id=" + id, string.Empty, 0, 0, out strErr);
            if (lists.Count <= 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            // ConfirmGoods carries out the change; on success message code 20055 is returned,
            // otherwise its error text.
            if (lists[0].ConfirmGoods(out strErr))
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, SitePublicFunction.BuildReturnMsg(20055)));
            }
            else
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, strErr));
            }
        }


        /// <summary>
        /// Returns one JSON object for an order's detail view. It combines the order, its carriage
        /// company, its gift-coupon items and the latest time of each logged status.
        /// </summary>
        public void GetCarriageCompAndOrderInfo()
        {
            string err = string.Empty;
            StringBuilder sb = null;
            string compJson = null;
            string orderJson = null;
            long orderId = Shove._Convert.StrToLong(_context.Request.Form["Id"], 0);
            // The bad-id case is handled with if/else rather than an early return; both paths
            // still write exactly one message.
            if (orderId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
            }
            else
            {
                Site.Service.User user = Site.Service.User.Current();
                if (!user.IsLogin)     //用户没有登陆
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                    return;
                }
                List<Service.Order> lists = user.Order.ChildrensByObject("Id=" + orderId, string.Empty, 0, 0, out err);
                if (lists.Count <= 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                    return;
                }

                #region 获取订单对应赠券信息
                
                // Takes this order's detail rows whose GiftCouponId appears among the
                // GiftCouponIDs values in F8_Orders; their alias names are joined and their
                // PriceVip values summed.
                List<OrderDetail> orderList = OrderDetailCollection.Create().ChildrensByObject("GiftCouponId in (select GiftCouponIDs from F8_Orders ) and OrderId=" + orderId,string.Empty, 0, 0, out err);
                // Defaults used when there are no gift rows: the name "无" and an amount of 0.
                string proNames = "无";
                double   proMoney = 0;
                if (orderList.Count > 0)
                {
                    proNames = string.Empty;
                    for (int j = 0; j < orderList.Count; j++)
                    {
                        // For example, items A and B with PriceVip 5 and 3 give proNames "A,B" and
                        // proMoney 8.
                        proNames += (j == 0 ? orderList[j].Product.AliaName : "," + orderList[j].Product.AliaName);
                        proMoney += orderList[j].PriceVip;
                    }
                }
                #endregion
                //获取订单时间节点
                DataTable orderLogTab = OrderLogCollection.Create().ChildrensByTable("ReleationId = " + orderId, string.Empty, 0, 0, out err);
                // The order must have at least one OrderLog row keyed by ReleationId; without one
                // the request fails with 20002 even though the order itself was found.
                if (orderLogTab == null || orderLogTab.Rows.Count <= 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                    return;
                }
                
                // For status 1, 2, 4 and 5 the most recent log row's DateTime fills UnpaidTime,
                // PayedTime, SendTime and CompleteTime; a status with no row leaves an empty
                // string.
                DataRow[] dr = orderLogTab.Select("Status = 1", "DateTime desc");
                string UnpaidTime = dr.Length > 0 ? dr[0]["DateTime"].ToString() : "";
                dr = orderLogTab.Select("Status = 2", "DateTime desc");
                string PayedTime = dr.Length > 0 ? dr[0]["DateTime"].ToString() : "";
                dr = orderLogTab.Select("Status = 4", "DateTime desc");
                string SendTime = dr.Length > 0 ? dr[0]["DateTime"].ToString() : "";
                dr = orderLogTab.Select("Status = 5", "DateTime desc");
                string CompleteTime = dr.Length > 0 ? dr[0]["DateTime"].ToString() : "";
                // The timeline object uses unquoted keys, like the other hand-built objects in
                // this file.
                string orderLogJson = "{UnpaidTime:\"" + UnpaidTime + "\",PayedTime:\"" + PayedTime + "\",SendTime:\"" + SendTime + "\",CompleteTime:\"" + CompleteTime + "\"}";
                orderJson = lists[0].ToJSONString();
                // A missing carriage company is sent as {} so the outer object still parses.
                compJson = lists[0].CarriageCompany == null ? "{}" : lists[0].CarriageCompany.ToJSONString();
                string giftJson = "{proName:\"" + proNames + "\", proMoney:" + proMoney + "}";
                sb = new StringBuilder();
                // Final shape is {orderInfo:…,compay:…, giftInfo:…,orderTime:…}; clients receive
                // the key spelled compay.
                sb.Append("{orderInfo:").Append(orderJson).Append(",compay:").Append(compJson).Append(", giftInfo:" + giftJson).Append(",orderTime:" + orderLogJson + "}");
                _context.Response.Write(AjaxMethod.BuildReturnJSON(1, sb.ToString()));
            }
        }

        #region 获取未支付订单信息
        /// <summary>
        /// 获取未支付订单信息
        /// </summary>
        public void GetNoPayOrderInfo()
        {
            // This method reads the lowercase id field rather than the Id used elsewhere in the
            // class.
            long orderId = Shove._Convert.StrToLong(_context.Request.Form["id"], -1);
            if (orderId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            Service.User user = Service.User.Current();
            if (!user.IsLogin)     //用户没有登陆
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                return;
            }
            string err = string.Empty;
            List<Service.Order> lists = user.Order.ChildrensByObject("Id=" + orderId, string.Empty, 0, 0, out err);
            if (lists.Count <= 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            Service.Order order = lists[0];
            // Only an order still in 待付款状态 can be shown for payment; any other status returns
            // 20056.
            if (order.Status != (int)SitePublicEnum.OrderStatus.待付款状态)     //订单不是待支付状态
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20056)));
                return;
            }
            // Loads every detail row of the order, with no filter or ordering.
            List<OrderDetail> lists2 = order.OrderDetail.ChildrensByObject(string.Empty, string.Empty, 0, 0, out err);
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < lists2.Count; i++)
            {
                // Each row becomes an object holding its id, name, integral, prices, quantity,
                // discount and actual price, with a comma before every row except the first.
                sb.Append((i == 0 ? "" : ","));
                sb.Append("{")
                    .Append("Id:").Append(lists2[i].ID)
                    .Append(",ProductName:\"").Append(lists2[i].ProductName).Append("\"")
                    .Append(",SwapIntegral:").Append(lists2[i].SwapIntegral)
                    .Append(",PriceOrig:").Append(lists2[i].PriceOrig)
                    .Append(",PriceVip:").Append(lists2[i].PriceVip)
                    .Append(",Quantity:").Append(lists2[i].Quantity)
                    .Append(",Discount:").Append(lists2[i].Discount)
                    .Append(",ActualPrice:").Append(lists2[i].ActualPrice).Append("}");
            }
            sb.Append("]");
            // The response bundles the order, its item array and the output of
            // Service.PayWay.ToJSONString.
            string json = "{OrderInfo:" + order.ToJSONString() + ", OrderDetailsInfo:" + sb.ToString() + ", PayWay:" + Service.PayWay.ToJSONString() + "}";
            sb = null;
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, json));
        }
        #endregion


        #region 用户待支付订单直接付款
        /// <summary>
        /// 用户待支付订单直接付款
        /// </summary>
        public void UserGoPay()
        {
            // HttpRequest's indexer is used here, so id, payWay and onlineMoney may come from the
            // query string or the form; payWay defaults to 账户支付 when absent.
            long orderId = Shove._Convert.StrToLong(_context.Request["id"], -1); //订单主键
            SitePublicEnum.OrderPayType payType = (SitePublicEnum.OrderPayType)Shove._Convert.StrToInt(_context.Request["payWay"], (int)SitePublicEnum.OrderPayType.账户支付);//支付类型
            double online_money = Shove._Convert.StrToDouble(_context.Request["onlineMoney"], 0);//线上支付金额
            // The payment password is read only from the posted form.
            string pPwd = Utility.FilteSqlInfusion(_context.Request.Form["payPwd"]);//支付密码

            if (orderId < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20051)));
                return;
            }
            // Only 账户支付, Combine and 货到付款 pass; any other value, including an unknown integer cast
            // to the enum, is rejected with 20057 before any database work.
            switch (payType)
            {
                case SitePublicEnum.OrderPayType.账户支付:          //余额
                case SitePublicEnum.OrderPayType.Combine:           //余额+线上支付
                case SitePublicEnum.OrderPayType.货到付款:               //货到支付
                    break;
                default:        //其他：未知支付方式
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20057)));
                    return;
            }
            // Every exit inside the try calls CloseFactory(true); only the path where the payment
            // succeeds calls CloseFactory(false).
            DBFactory factory = DBFactory.Create(true);
            Site.Service.User user = Site.Service.User.Current();
            try
            {
                // The login check sits inside the try so that this exit also closes the factory.
                if (!user.IsLogin)     //用户没有登陆
                {
                    factory.CloseFactory(true);
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
                    return;
                }
                string strErr = string.Empty;
                List<Service.Order> lists = user.Order.ChildrensByObject("Id=" + orderId, string.Empty, 0, 0, out strErr);
                if (lists.Count <= 0)
                {
                    factory.CloseFactory(true);
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                    return;
                }
                Service.Order order = lists[0];
                #region 检查使用这个功能所需的条件

                #region 检查订单
                if (order.Status != (int)SitePublicEnum.OrderStatus.待付款状态)     //订单不是待支付状态
                {
                    factory.CloseFactory(true);
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20056)));
                    return;
                }
                #endregion

                #region 检查密码
                // PayType is set on the entity here but is saved only by a later Update.
                order.PayType = payType;
                string err = string.Empty;
                // A password is needed whenever the balance is used: always for 账户支付, and for
                // Combine when the online amount is below ActualTotalMoney. With a total of 100,
                // onlineMoney 100 skips the check and onlineMoney 60 requires it; 货到付款 never asks.
                if (payType == SitePublicEnum.OrderPayType.账户支付 || (payType == SitePublicEnum.OrderPayType.Combine && online_money < order.ActualTotalMoney))
                {
                    if (pPwd.Length == 0)
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10074)));
                        return;
                    }
                    if (string.IsNullOrEmpty(user.PayPassword))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, "尚未设置支付密码"));
                        return;
                    }
                    // The stored PayPassword is compared, ignoring case, with the UTF-8 MD5 of the
                    // entered password followed by SitePublicFunction.PublicKey.
                    if (!user.PayPassword.Equals(Shove._Security.Encrypt.MD5(pPwd + SitePublicFunction.PublicKey, "utf-8"), StringComparison.InvariantCultureIgnoreCase))   //支付密码不匹配
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20051)));
                        return;
                    }
                }
                #endregion

                #endregion

                #region 支付
                // 账户支付 takes the whole ActualTotalMoney from the balance, then Pay runs and Update
                // saves the order; a failure in either step ends the request with its error text.
                if (payType == SitePublicEnum.OrderPayType.账户支付)   //余额支付
                {
                    order.UseBanlance = order.ActualTotalMoney;
                    order.UseOnlineMoney = 0;

                    if (!order.Pay(out err))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                        return;
                    }
                    if (!order.Update(out err))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                        return;
                    }
                }
                else if (payType == SitePublicEnum.OrderPayType.Combine)   //余额+线上支付
                {
                    if (online_money <= 0)    //线上支付金额小于等于0，异常
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20058)));
                        return;
                    }
                    // The online part is capped at the total and the balance covers the rest. A
                    // total of 100 with onlineMoney 30 gives UseOnlineMoney 30 and UseBanlance 70,
                    // while onlineMoney 150 gives 100 and 0. Pay is not called here; only the
                    // split is saved.
                    order.UseOnlineMoney = order.ActualTotalMoney < online_money ? order.ActualTotalMoney : online_money;
                    order.UseBanlance = order.ActualTotalMoney - order.UseOnlineMoney;

                    if (!order.Update(out err))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                        return;
                    }
                }
                else if (payType == SitePublicEnum.OrderPayType.货到付款)    //货到付款
                {
                    // 货到付款 uses neither balance nor online money. The order is moved to state 3, a
                    // status message for state 3 is sent, and then the order is saved, stopping at
                    // the first failure.
                    order.UseOnlineMoney = 0;
                    order.UseBanlance = 0;

                    if (!order.ChangeState(3, out err))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                        return;
                    }
                    if (!order.SendOrderStatusMsg(3, out err))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                        return;
                    }
                    if (!order.Update(out err))
                    {
                        factory.CloseFactory(true);
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                        return;
                    }
                }
                // Reached only when the chosen branch succeeded; OnlineMoney carries
                // UseOnlineMoney, which is 0 for 账户支付 and 货到付款.
                factory.CloseFactory(false);
                _context.Response.Write(AjaxMethod.BuildReturnJSON(1, "{OrderId:" + order.ID + ", OnlineMoney:" + order.UseOnlineMoney + "}"));
                #endregion
            }
            catch (Exception err)
            {
                // Any exception closes the factory with true and records the error; the client
                // gets generic message code 1, not the exception text.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(err);
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(1)));
                return;
            }
        }
        #endregion

        #region 获取订单运费
        public void GetOrderFreight()
        {
            // The order is loaded directly by orderId with Service.Order.Create; an ID below 1 on
            // the result is treated as not found.
            long orderid = Shove._Convert.StrToLong(_context.Request.Form["orderId"], -1);
            Service.Order order = Service.Order.Create(orderid);
            if (order.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20002)));
                return;
            }
            //运费
            bool isOpenCOD = false;
            string err = string.Empty;
            // Freight is priced by the order's carriage company; without one the request fails
            // with 20048.
            CarriageCompany comp = order.CarriageCompany;
            if (comp == null)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(20048)));
                return;
            }
            // The company prices delivery for the order's country, province, city and area, with 0
            // as the fifth argument. A negative result means failure, and err explains it.
            double freight = comp.GetFreight(order.CountryId, order.ProvinceId, order.CityId, order.AreaId, 0, out isOpenCOD, out err);
            if (freight < 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, err));
                return;
            }
            // For example, freight 12.5 with isOpenCOD true yields {Freight:12.5, IsCOD:1}.
            _context.Response.Write(AjaxMethod.BuildReturnJSON(1, "{Freight:" + freight + ", IsCOD:" + (isOpenCOD ? 1 : 0) + "}"));
        }
        #endregion
    }
}
