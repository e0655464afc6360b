/*
 * Stores, reads, deletes and reports on orders held in the F8_Orders table. An instance may be
 * bound to a User through Create(user), and the list, remove, count and status-count methods then
 * add a UserId clause to the caller's condition. Each database method follows the same pattern:
 * open the inherited factory, run Shove factory calls inside try/catch, pass any exception to
 * SitePublicFunction.RecordError, and close the factory on every exit. CloseFactory gets true on
 * failure paths and false on success. The report methods build their result DataTables from
 * aggregate queries and then fill extra columns row by row with follow-up queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 订单集合的服务方法实现类。
    /// </summary>
    public class OrderCollection : Base.DBFactory, Base.ICollection<Order>
    {
        # region 构造函数

        /// <summary>
        /// 初始化 OrderCollection 类的新实例。
        /// </summary>
        protected OrderCollection()
        {
        }

        /// <summary>
        /// 访问支持特定用户的订单信息的构造方法。
        /// </summary>
        /// <param name="user">指定的用户。</param>
        protected OrderCollection(User user)
        {
            // This is the only place m_User is set, so passing a null user gives an instance that
            // behaves the same as one from the parameterless constructor.
            this.m_User = user;
        }

        # endregion

        # region 公共属性

        /// <summary>
        /// Holds the user whose orders this instance is limited to. Every method that rewrites its
        /// condition with a UserId clause reads this field, and when it is null no clause is added.
        /// </summary>
        private User m_User;

        /// <summary>
        /// 初始化一个可以操作符合指定权限的实例对象。
        /// </summary>
        /// <returns>返回可以操作符合指定权限的OrderCollection实例。</returns>
        public static OrderCollection Create()
        {
            // Both constructors are protected, so outside code gets instances through these
            // factory methods. This one returns an unbound collection that sees every user's
            // orders.
            return new OrderCollection();
        }

        /// <summary>
        /// 创建一个可以操作符合指定权限的实例对象。
        /// </summary>
        /// <param name="user">用户对象。</param>
        /// <returns>返回可以操作符合指定权限的OrderCollection实例。</returns>
        public static OrderCollection Create(User user)
        {
            // The returned instance limits ChildrensByObject, ChildrensByTable, Remove, Clear,
            // Count, BCount and ReportCountByStatus to user.ID. Update, Sum, ReportSaleData,
            // MarketTrendData and the day, month and detail reports never read m_User.
            return new OrderCollection(user);
        }

        # endregion

        #region ICollection<Order> 成员

        /// <summary>
        /// 添加一个订单对象。
        /// </summary>
        /// <param name="t">指定要添加的订单。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>如果成功返回Order添加后的对象，失败则返回null。</returns>
        public Order Add(Order t, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd writes its own reason into erMsg, and a failed check returns null before
            // any database work starts.
            if (!t.VerifyAdd(out erMsg))
                return null;

            // Column names here and the values in the FieldValueCollect below are matched by
            // position. Adding, removing or reordering a column must be mirrored in the value
            // list. Id is not listed, because the value returned by Insert becomes the new order's
            // ID.
            FieldCollect fields = new FieldCollect(
                "UserId",
                "DateTime",
                "ProductNames",
                "OrderNo",
                "OrderType",
                "ExchageOrderId",
                "InvalidType",
                "IsInvoice",
                "InvoiceTitle",
                "TaxInvoiceId",
                "PayType",
                "PrintNum",
                "CarriageWayId",
                "CarriageCompanyId",
                "CarriageCost",
                "CarriageNo",
                "CouponIDs",
                "CouponToMoney",
                "GiftCouponIDs",
                "IntegralToMoney",
                "ProduceIntegral",
                "DeliveryAddressId",
                "DeliveryTime",
                "CountryId",
                "ProvinceId",
                "CityId",
                "AreaId",
                "PostCode",
                "Receiver",
                "Address",
                "Telephone",
                "Mobile",
                "Email",
                "Description",
                "DepartmentId",
                "Status",
                "TotalMoney",
                "TotalPrepaidAmount",
                "TotalWeight",
                "UseBanlance",
                "UsedIntegral",
                "UseOnlineMoney",
                "ActualTotalMoney",
                "DeviceType");
            // There are 44 entries here, one for each name above and in the same order. Only
            // DateTime is formatted through FormatDateTimeToString; DeliveryTime and every other
            // property are passed unchanged.
            FieldValueCollect values = new FieldValueCollect(
                t.UserId,
                SitePublicFunction.FormatDateTimeToString(t.DateTime),
                t.ProductNames,
                t.OrderNo,
                t.OrderType,
                t.ExchageOrderId,
                t.InvalidType,
                t.IsInvoice,
                t.InvoiceTitle,
                t.TaxInvoiceId,
                t.PayType,
                t.PrintNum,
                t.CarriageWayId,
                t.CarriageCompanyId,
                t.CarriageCost,
                t.CarriageNo,
                t.CouponIDs,
                t.CouponToMoney,
                t.GiftCouponIDs,
                t.IntegralToMoney,
                t.ProduceIntegral,
                t.DeliveryAddressId,
                t.DeliveryTime,
                t.CountryId,
                t.ProvinceId,
                t.CityId,
                t.AreaId,
                t.PostCode,
                t.Receiver,
                t.Address,
                t.Telephone,
                t.Mobile,
                t.Email,
                t.Description,
                t.DepartmentId,
                t.Status,
                t.TotalMoney,
                t.TotalPrepaidAmount,
                t.TotalWeight,
                t.UseBanlance,
                t.UsedIntegral,
                t.UseOnlineMoney,
                t.ActualTotalMoney,
                t.DeviceType);

            // Starts at -1 so that the positive-ID check after the insert is the single test for
            // whether a row was created.
            long id = -1;
            // Add opens with true, as Update does, while the query methods and Remove open with
            // false. If opening fails, the caller gets the message built from code 1 and nothing
            // is written.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                id = this.Factory.Insert("F8_Orders", fields, values);
            }
            catch (Exception _Error)
            {
                // On an exception erMsg is set to empty rather than to the exception text, so the
                // caller sees null with an empty message and the detail goes only to RecordError.
                this.CloseFactory(true);
                erMsg = string.Empty;
                SitePublicFunction.RecordError(_Error);
                return null;
            }

            // The ID is written into the caller's object before it is checked, so the passed-in
            // order carries the returned value even when Add then returns null.
            t.ID = id;

            // A zero or negative ID returned by Insert counts as failure. The factory is closed
            // with true and null is returned without setting a new message.
            if (t.ID <= 0)
            {
                this.CloseFactory(true);
                return null;
            }

            // The status log entry is written through a separate OrderLogCollection while this
            // factory is still open. This factory is closed only after that write has either
            // succeeded or failed.
            OrderLogCollection orderLogCollection = OrderLogCollection.Create();      //记录订单状态修改记录
            OrderLog orderLog = OrderLog.Create();
            orderLog.OptionId = t.UserId;
            orderLog.OptionContent = "未付款";
            // ReleationId links the log row to the order just inserted, so it must be assigned
            // after t.ID has been set from Insert.
            orderLog.ReleationId = t.ID;
            orderLog.Status = 1;
            orderLog.DateTime = DateTime.Now;

            // erMsg is replaced by whatever OrderLogCollection.Add reports, so a logging failure
            // is what the caller sees.
            orderLog = orderLogCollection.Add(orderLog, out erMsg);
            // If the log row cannot be written, the whole Add fails: the factory is closed with
            // true and null is returned, even though Insert already produced an ID.
            if (orderLog == null || orderLog.ID < 1)
            {
                this.CloseFactory(true);
                return null;
            }

            // Closing with false is reached only after both the insert and the log write have
            // succeeded.
            this.CloseFactory(false);

            // Returns the same instance that was passed in, now carrying its database ID.
            return t;
        }

        /// <summary>
        /// 根据指定的条件获取订单信息。
        /// </summary>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="order">排序，为空在默认为“按时间由新到旧”。</param>
        /// <param name="beginIndex">记录的开始位置。</param>
        /// <param name="pageSize">记录返回的最大数量,如果为0,则返回全部。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>包含订单对象的泛型数组。</returns>
        public List<Order> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            // When the instance is bound to a user, the caller's condition is wrapped in
            // parentheses before the UserId clause is added, so an OR inside it cannot escape the
            // filter. For user 42, "Status=1 or Status=3" becomes "(Status=1 or Status=3) and
            // UserId=42", and an empty condition becomes just "UserId=42".
            if (this.m_User != null) condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;

            // Failures in this method return an empty list rather than null, so callers can
            // iterate the result without checking for null; erMsg tells them whether something
            // went wrong.
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<Order>();
            }

            try
            {
                // Only the Id column is fetched. Full Order objects are built afterwards by
                // Order.Create from those IDs, while order, beginIndex and pageSize pass straight
                // to the factory for sorting and paging.
                dt = this.Factory.Open("F8_Orders", new FieldCollect("Id"), condition, order, beginIndex, pageSize);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                // Here erMsg carries the exception's Message, whereas Add leaves it empty and
                // Update uses the full ToString text.
                erMsg = _Error.Message;
                SitePublicFunction.RecordError(_Error);
                return new List<Order>();
            }

            this.CloseFactory(false);

            // A null table is reported with the message built from code 20006. An empty table is
            // not an error: it falls through and produces an empty list.
            if (dt == null)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20006);
                return new List<Order>();
            }

            int i = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow r in dt.Rows)
                ids[i++] = _Convert.StrToLong(r["Id"].ToString(), -1);

            // The table is disposed as soon as the IDs are copied out, because only the array is
            // used afterwards.
            dt.Dispose();

            // The IDs keep the row order produced by the order argument, and Order.Create turns
            // that array into the list the caller receives.
            return Order.Create(ids);
        }

        /// <summary>
        /// 根据指定的条件获取订单视图信息。
        /// </summary>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="order">排序，为空在默认为“按时间由新到旧”。</param>
        /// <param name="beginIndex">记录的开始位置。</param>
        /// <param name="pageSize">记录返回的最大数量,如果为0,则返回全部。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>包含订单对象的泛型数组。</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            // Same user scoping as ChildrensByObject: the caller's condition is wrapped in
            // parentheses and ANDed with UserId.
            if (this.m_User != null) condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;

            DataTable dt = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Reads VF8_Orders instead of F8_Orders and passes null as the field list, so
                // every column of that source comes back as a raw DataTable rather than as Order
                // objects. Failures in this method return null, not an empty table.
                dt = this.Factory.Open("VF8_Orders", null, condition, order, beginIndex, pageSize);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                erMsg = _Error.Message;
                SitePublicFunction.RecordError(_Error);
                return null;
            }

            this.CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 更新当前表。
        /// </summary>
        /// <param name="fields">要更新的字段集合。</param>
        /// <param name="values">要更新的值集合。</param>
        /// <param name="condition">要更新的条件，为空则更新该表的所有记录。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>如果成功返回 true,失败返回 false。</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // The condition is passed to the factory exactly as given. m_User is not consulted,
            // and an empty condition reaches every row of the table.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The value returned by Factory.Update is ignored, so success means only that no
                // exception was thrown, not that any row matched.
                this.Factory.Update("F8_Orders", fields, values, condition);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                // erMsg receives the full exception text from ToString, including the stack trace,
                // unlike the Message used by the query methods.
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return false;
            }

            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 清除表中的所有记录。
        /// </summary>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>如果成功返回 true,失败返回 false。</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // Delegates to Remove with an empty condition. For a user-bound instance that becomes
            // "UserId=<id>", so only that user's orders are cleared; otherwise every order is
            // removed.
            return this.Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 删除订单对象。
        /// </summary>
        /// <param name="obj">订单对象实例。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>如果成功返回 true,失败返回 false。</returns>
        public bool Remove(Order obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Builds an Id condition from obj.ID. Remove(string) still adds the UserId clause, so
            // on a user-bound instance an order belonging to another user is never found or
            // deleted.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 根据条件删除表中的指定记录。
        /// </summary>
        /// <param name="condition">条件，为空则删除所有记录。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>如果成功返回 true,失败返回 false。</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // The user filter is added here and again inside ChildrensByObject. For user 42 and
            // condition "Id=5" the final query condition is "((Id=5) and UserId=42) and
            // UserId=42", and the repeated clause does not change which rows match.
            if (this.m_User != null) condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            // The matching orders are first loaded as Order objects, because each one's TableName,
            // OrderDetail and OrderLog are needed for deletion. Begin 0 and page size 0 are passed
            // so no paging is applied, and erMsg from this lookup may be replaced by the steps
            // below.
            List<Order> orders = this.ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
            try
            {
                foreach (Order o in orders)
                {
                    // Each order row is deleted by its own Id from o.TableName. Only a negative
                    // result from Delete stops the loop with false; a result of zero rows lets the
                    // loop continue.
                    if (this.Factory.Delete(o.TableName, "Id=" + o.ID) < 0)
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                    // After the order row is deleted, its details and then its log entries are
                    // cleared through their own collections. Because of the short-circuit, the log
                    // is not cleared when clearing the details fails, and the failing collection's
                    // erMsg is returned.
                    if (!o.OrderDetail.Clear(out erMsg) || !o.OrderLog.Clear(out erMsg))
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                }
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                erMsg = _Error.Message;
                SitePublicFunction.RecordError(_Error);
                return false;
            }

            this.CloseFactory(false);

            // Cache entries keyed "Order." plus the ID are removed only after the factory has
            // closed successfully, so a failed removal leaves the cache as it was. Order 17, for
            // example, removes "Order.17".
            foreach (Order o in orders)
                SolteVex.Site.Cache.CacheData.Remove("Order." + o.ID);

            return true;
        }

        #endregion

        #region ICollection<Order> 成员


        /// <summary>
        /// 按照订单状态和订单数量
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public DataTable ReportCountByStatus(out string erMsg)
        {
            erMsg = string.Empty;
            // strWhere is a complete WHERE clause for the raw SQL below, while
            // strWhereExchangeReturn is a bare condition for Factory.Open. Both gain the UserId
            // filter only when the instance is user-bound.
            string strWhere = string.Empty;
            string strWhereExchangeReturn = "Status = 1";
            if (this.m_User != null)
            {
                strWhere = "where UserId=" + this.m_User.ID;
                strWhereExchangeReturn += " and UserId=" + this.m_User.ID;
            }
            // The result is one row with six integer counters. All six start at 0, so a status
            // with no orders reports zero rather than DBNull.
            DataTable resultDt = new DataTable();
            resultDt.Columns.Add("OrderPayment", typeof(int));
            resultDt.Columns.Add("OrderDelivery", typeof(int));
            resultDt.Columns.Add("OrderConfirm", typeof(int));
            resultDt.Columns.Add("OrderComplete", typeof(int));
            resultDt.Columns.Add("OrderAuditExchange", typeof(int));
            resultDt.Columns.Add("OrderAuditReturns", typeof(int));
            resultDt.AcceptChanges();
            DataRow dr = resultDt.NewRow();
            dr["OrderPayment"] = 0;
            dr["OrderDelivery"] = 0;
            dr["OrderConfirm"] = 0;
            dr["OrderComplete"] = 0;
            dr["OrderAuditExchange"] = 0;
            dr["OrderAuditReturns"] = 0;
            // If this first open fails, the method returns null with erMsg still empty; the second
            // open below is the one that sets a message.
            if (!this.OpenFactory(false))
            {
                return null;
            }

            DataTable dt = null;

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            try
            {
                // One grouped query counts orders per Status, and the SQL text is passed through
                // SitePublicFunction.ConvertSqlForDbs before it is executed. Statuses other than
                // 1, 3, 4 and 5 are read but not stored in any counter.
                dt = this.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT Status,count(1) as Number FROM F8_Orders " + strWhere + " GROUP BY Status"));
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Each row is tested against the four status values independently. A
                        // Status that cannot be parsed becomes 0 and matches none of them, so no
                        // counter changes for that row.
                        if (_Convert.StrToInt(row["Status"].ToString(), 0) == 1)        //待付款
                        {
                            dr["OrderPayment"] = _Convert.StrToInt(row["Number"].ToString(), 0);
                        }
                        if (_Convert.StrToInt(row["Status"].ToString(), 0) == 3)        //待发货
                        {
                            dr["OrderDelivery"] = _Convert.StrToInt(row["Number"].ToString(), 0);
                        }
                        if (_Convert.StrToInt(row["Status"].ToString(), 0) == 4)        //待收货
                        {
                            dr["OrderConfirm"] = _Convert.StrToInt(row["Number"].ToString(), 0);
                        }
                        if (_Convert.StrToInt(row["Status"].ToString(), 0) == 5)        //已完成
                        {
                            dr["OrderComplete"] = _Convert.StrToInt(row["Number"].ToString(), 0);
                        }
                    }
                }

                // The exchange and return tables are each counted with a single count(*) field,
                // and only the first row's value is read. If no row comes back, the counter stays
                // 0.
                dt = this.Factory.Open("F8_ExChangeOrder", new FieldCollect("count(*) as exchangeNumber"), strWhereExchangeReturn, "", 0, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dr["OrderAuditExchange"] = _Convert.StrToInt(dt.Rows[0]["exchangeNumber"].ToString(), 0);      //待审核换货,审核状态为1
                }
                dt = this.Factory.Open("F8_ReturnOrder", new FieldCollect("count(*) as returnsNumber"), strWhereExchangeReturn, "", 0, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dr["OrderAuditReturns"] = _Convert.StrToInt(dt.Rows[0]["returnsNumber"].ToString(), 0);      //待审核退货，审核状态为1
                }
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }



            this.CloseFactory(false);
            // The row is added to the table only after every query has succeeded, so on an
            // exception the caller gets null rather than a partly filled row.
            resultDt.Rows.Add(dr);
            resultDt.AcceptChanges();
            return resultDt;
        }

        /// <summary>
        /// 获取今日、昨日、前日销售数据。
        /// </summary>
        /// <param name="type">1：今日、昨日、前日，2：本周、上周、上上周，3：本月、上月、上上月</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns></returns>
        public DataTable ReportSaleData(int type, out string erMsg)
        {
            erMsg = string.Empty;

            // The loop runs cycleNum times, but only indexes 0, 1 and 2 have a label and a
            // condition. A larger value would reuse the third period's condition and leave
            // TypeTime unset.
            int cycleNum = 3; //显示多少个周期的数据
            string strFirstCycleWhere = string.Empty;  //第一个周期的查询条件
            string strSecondCycleWhere = string.Empty;  //第二个周期的查询条件
            string strThirdCycleWhere = string.Empty;  //第三个周期的查询条件
            string strFirstOrderTip = string.Empty;
            string strSecondOrderTip = string.Empty;
            string strThirdOrderTip = string.Empty;

            // now is read once, so the three periods are all computed from the same instant and
            // cannot drift across midnight while the conditions are built.
            DateTime now = DateTime.Now;

            if (type == 1)
            {
                // For type 1 the current period runs from today's midnight to the current time,
                // while the two earlier periods span whole days. Run at 15:20 on day D, the
                // periods are D 00:00:00 to D 15:20, D-1 00:00:00 to D-1 23:59:59, and D-2
                // 00:00:00 to D-2 23:59:59.
                strFirstCycleWhere = "[DateTime] BETWEEN '" + now.ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(now) + "'";
                strSecondCycleWhere = "[DateTime] BETWEEN '" + now.AddDays(-1).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + now.AddDays(-1).ToString("yyyy-MM-ddT23:59:59") + "'";
                strThirdCycleWhere = "[DateTime] BETWEEN '" + now.AddDays(-2).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + now.AddDays(-2).ToString("yyyy-MM-ddT23:59:59") + "'";

                strFirstOrderTip = "今日";
                strSecondOrderTip = "昨日";
                strThirdOrderTip = "前日";
            }
            else if (type == 2)
            {
                //计算当前日期是星期几
                int weekDay = 0;
                // DayOfWeek.ToString() yields the English enum name whatever the culture, so the
                // switch maps Monday to 1 through Sunday to 7 and treats Monday as the first day
                // of the week.
                string da = now.DayOfWeek.ToString();
                switch (da)
                {
                    case "Monday":		//周一
                        weekDay = 1;
                        break;
                    case "Tuesday":	//周二
                        weekDay = 2;
                        break;
                    case "Wednesday":	//周三
                        weekDay = 3;
                        break;
                    case "Thursday":	//周四
                        weekDay = 4;
                        break;
                    case "Friday":		//周五
                        weekDay = 5;
                        break;
                    case "Saturday":	//周六
                        weekDay = 6;
                        break;
                    case "Sunday":		//周日
                        weekDay = 7;
                        break;
                    default:
                        weekDay = 0;
                        break;
                }

                // With weekDay w, AddDays(1 - w) lands on this week's Monday. On a Wednesday (w =
                // 3), this week starts 2 days back, last week runs from 9 days back to 3 days back
                // (the Sunday), and the week before runs from 16 days back to 10 days back.
                strFirstCycleWhere = "[DateTime] BETWEEN '" + now.AddDays(1 - weekDay).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(now) + "'";
                strSecondCycleWhere = "[DateTime] BETWEEN '" + now.AddDays(1 - weekDay - 7).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + now.AddDays(-weekDay).ToString("yyyy-MM-ddT23:59:59") + "'";
                strThirdCycleWhere = "[DateTime] BETWEEN '" + now.AddDays(1 - weekDay - 14).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + now.AddDays(-weekDay - 7).ToString("yyyy-MM-ddT23:59:59") + "'";

                strFirstOrderTip = "本周";
                strSecondOrderTip = "上周";
                strThirdOrderTip = "上上周";
            }
            else if (type == 3)
            {
                //计算本月1号距离今天的天数
                int monthDay = now.Day;

                // monthDay is today's day number, so AddDays(1 - monthDay) is the 1st of this
                // month. On the 20th, the previous month runs from AddMonths(-1) minus 19 days
                // (its 1st) to AddDays(-20) (its last day), and the month before ends 20 days
                // before the same day of last month.
                strFirstCycleWhere = "[DateTime] BETWEEN '" + now.AddDays(1 - monthDay).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + SitePublicFunction.FormatDateTimeToString(now) + "'";
                strSecondCycleWhere = "[DateTime] BETWEEN '" + now.AddMonths(-1).AddDays(1 - monthDay).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + now.AddDays(-monthDay).ToString("yyyy-MM-ddT23:59:59") + "'";
                strThirdCycleWhere = "[DateTime] BETWEEN '" + now.AddMonths(-2).AddDays(1 - monthDay).ToString("yyyy-MM-ddT00:00:00") + "' AND '" + now.AddMonths(-1).AddDays(-monthDay).ToString("yyyy-MM-ddT23:59:59") + "'";

                strFirstOrderTip = "本月";
                strSecondOrderTip = "上月";
                strThirdOrderTip = "上上月";
            }
            else
            {
                // Any type other than 1, 2 or 3 returns null here, before the database is opened.
                erMsg = "无效的参数";
                return null;
            }

            // The result has one row per period, in the order current, previous, one before.
            // DealMoney is a string column, so the database's sum text is stored as returned.
            DataTable resultTable = new DataTable();
            resultTable.Columns.Add("TypeTime", typeof(string));        //类型为时间
            resultTable.Columns.Add("DealNumber", typeof(int));             //订单数量
            resultTable.Columns.Add("DealMoney", typeof(string));           //订单总额
            resultTable.Columns.Add("DealPN", typeof(int));                 //商品数量
            resultTable.Columns.Add("DealUN", typeof(int));                 //客户数量
            resultTable.Columns.Add("RefundOrder", typeof(int));            //退款数量
            resultTable.AcceptChanges();

            // A failure on this first open returns null with erMsg empty; the second open below
            // sets the message built from code 1.
            if (!this.OpenFactory(false))
            {
                return null;
            }


            DataRow newRow = null;
            DataTable dtTemp = null;
            string strCycleWhere = string.Empty;

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            try
            {
                for (int i = 0; i < cycleNum; i++)
                {
                    newRow = resultTable.NewRow();
                    if (i == 0)        //第一个周期
                    {
                        newRow["TypeTime"] = strFirstOrderTip;
                        strCycleWhere = strFirstCycleWhere;
                    }
                    else if (i == 1)   //第二个周期
                    {
                        newRow["TypeTime"] = strSecondOrderTip;
                        strCycleWhere = strSecondCycleWhere;
                    }
                    else if (i == 2)   //第三个周期
                    {
                        newRow["TypeTime"] = strThirdOrderTip;
                        strCycleWhere = strThirdCycleWhere;
                    }
                    //订单数量，订单总额
                    dtTemp = this.Factory.Open("F8_Orders", new FieldCollect("count(*) as sumNumber", "sum(ActualTotalMoney) AS sumMoney"), strCycleWhere, string.Empty, 0, 0);
                    // Order count and money come back together in one row. sum(ActualTotalMoney)
                    // is empty when no order falls in the period, which is why DealMoney falls
                    // back to "0".
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        newRow["DealNumber"] = Shove._Convert.StrToInt(dtTemp.Rows[0]["sumNumber"].ToString(), 0);
                        newRow["DealMoney"] = (string.IsNullOrEmpty(dtTemp.Rows[0]["sumMoney"].ToString()) ? "0" : dtTemp.Rows[0]["sumMoney"].ToString());
                    }
                    else
                    {
                        newRow["DealNumber"] = 0;
                        newRow["DealMoney"] = "0";
                    }

                    //商品数量
                    dtTemp = this.Factory.Open("F8_OrderDetails", new FieldCollect("sum(Quantity) as sumNumber"), "OrderId IN (SELECT Id FROM F8_Orders WHERE " + strCycleWhere + ")", string.Empty, 0, 0);
                    // Product quantity sums F8_OrderDetails.Quantity for those orders whose
                    // DateTime falls in the period, reusing the period condition inside an IN
                    // subquery on F8_Orders.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        newRow["DealPN"] = Shove._Convert.StrToInt(dtTemp.Rows[0]["sumNumber"].ToString(), 0);
                    }
                    else
                    {
                        newRow["DealPN"] = 0;
                    }

                    //客户数量
                    dtTemp = this.Factory.Open(@"(SELECT UserId FROM F8_Orders 
		                                        WHERE " + strCycleWhere + @"
		                                        GROUP BY UserId
                                            ) AS A", new FieldCollect("count(*) as sumNumber"), "", string.Empty, 0, 0);
                    // The customer count groups the period's orders by UserId in a derived table
                    // named A and counts its rows, which gives the number of distinct buyers.
                    // Orders from users 5, 5 and 9 give 2.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        newRow["DealUN"] = Shove._Convert.StrToInt(dtTemp.Rows[0]["sumNumber"].ToString(), 0);
                    }
                    else
                    {
                        newRow["DealUN"] = 0;
                    }

                    //退货数量
                    dtTemp = this.Factory.Open("F8_ReturnOrder", new FieldCollect("count(1) as returnNumber"), strCycleWhere, string.Empty, 0, 0);
                    // Return orders are counted with the same [DateTime] condition, so
                    // F8_ReturnOrder's own DateTime column decides which period a return belongs
                    // to.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        newRow["RefundOrder"] = Shove._Convert.StrToInt(dtTemp.Rows[0]["returnNumber"].ToString(), 0);
                    }
                    else
                    {
                        newRow["RefundOrder"] = 0;
                    }

                    resultTable.Rows.Add(newRow);
                    resultTable.AcceptChanges();
                }

            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }

            this.CloseFactory(false);

            return resultTable;
        }

        /// <summary>
        /// 获取指定的条件下的记录的数量；
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>成功返回数量，失败返回：0</returns>
        public int Count(string condition)
        {
            // Same user scoping as the list methods. Any failure, whether opening, an exception or
            // no rows, returns 0, so callers cannot tell an error from an empty result.
            if (this.m_User != null) condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            DataTable dt = null;

            if (!this.OpenFactory(false))
                return 0;

            try
            {
                // The only field is count(1), which is read back by position as dt.Rows[0][0]; a
                // value that cannot be parsed becomes 0.
                dt = this.Factory.Open("F8_Orders", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(_Error);
                return 0;
            }

            this.CloseFactory(false);

            if (dt.Rows == null || dt.Rows.Count == 0) return 0;
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// Works like Count but queries VF8_Orders, so the condition may use that source's columns.
        /// The user filter, the positional read of count(1) and the return of 0 on any failure are
        /// the same.
        /// </summary>
        public int BCount(string condition)
        {
            if (this.m_User != null) condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            DataTable dt = null;

            if (!this.OpenFactory(false))
                return 0;

            try
            {
                dt = this.Factory.Open("VF8_Orders", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(_Error);
                return 0;
            }

            this.CloseFactory(false);

            if (dt.Rows == null || dt.Rows.Count == 0) return 0;
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 根据指定的条件分组后求和。
        /// </summary>
        /// <param name="fields">汇总条件。</param>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="groupBy">汇总方式。</param>
        /// <returns>类实例序列</returns>
        public virtual List<Base.IService> Sum(string[] fields, string condition, string[] groupBy)
        {
            // Each requested field becomes "sum([f]) as [f]", so the aggregate keeps the field's
            // own name. fields {"[TotalMoney]"} yields "sum([TotalMoney]) as [TotalMoney]".
            FieldCollect fcol = new FieldCollect();
            string groupByStr = string.Empty;

            // An empty condition becomes 1=1, so the group by text can always be appended after a
            // real condition.
            if (string.IsNullOrEmpty(condition)) condition = "1=1";

            for (int i = 0; i < fields.Length; i++)
            {
                // Both arrays passed in are rewritten in place: fields lose their brackets and
                // groupBy entries gain them. Callers therefore see the changed values after the
                // call.
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                fcol.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }

            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    // Group columns are added to the select list as well, so each result row
                    // carries its group key. groupBy {"UserId"} adds [UserId] to the fields and "
                    // group by [UserId]" to the condition.
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    fcol.Add(groupBy[i]);
                }

                groupByStr = " group by " + string.Join(",", groupBy);
            }

            List<Base.IService> services = new List<Base.IService>();
            DataTable dt = null;

            if (!this.OpenFactory(false))
            {
                return services;
            }

            DateTime timeBegin = DateTime.Now;

            try
            {
                // The group by clause travels inside the condition string passed to Factory.Open,
                // right after the caller's filter.
                dt = this.Factory.Open("F8_Orders", fcol, condition + groupByStr, string.Empty, 0, 0);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(_Error);
                return services;
            }

            this.CloseFactory(false);

            // TimeSpan.Milliseconds is only the millisecond component (0–999), not the total
            // duration, so a query taking 1.2 seconds logs 200.
            SolteVex.Site.Log.RuntimeLog.Write.Debug("#汇总SUM -->表:F8_Orders -->ID:" + condition + " -->GroupBy:" + groupByStr + " --->执行时间:" + DateTime.Now.Subtract(timeBegin).Milliseconds);

            if (dt == null) return services;

            foreach (DataRow r in dt.Rows)
            {
                // Each result row becomes a Common object with one property per summed field and
                // per group column, set by name through SetProperty, and is returned as
                // Base.IService.
                SolteVex.Site.Business.Navigate.Base.Common com = new SolteVex.Site.Business.Navigate.Base.Common();
                if (fields != null)
                {
                    foreach (string field in fields)
                    {
                        string tempField = field.TrimStart('[').TrimEnd(']');
                        com.SetProperty(tempField, r[tempField]);
                    }
                }

                if (groupBy != null)
                {
                    foreach (string g in groupBy)
                    {
                        string tempField = g.TrimStart('[').TrimEnd(']');
                        com.SetProperty(tempField, r[tempField]);
                    }
                }

                services.Add((Base.IService)com);
            }

            // The table is disposed after all rows have been copied into the Common objects.
            dt.Dispose();

            return services;
        }

        /// <summary>
        /// 统计市场走势数据。
        /// </summary>
        /// <param name="condition">查询条件。</param>
        /// <param name="searchType">时间跨度1：按年统计，其他：按月统计</param>
        /// <param name="type">统计类型1：销售额，2：订单量</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>市场走势数据表。</returns>
        public DataTable MarketTrendData(string condition, int searchType, int type, out string erMsg)
        {
            erMsg = string.Empty;
            // The default is monthly grouping: the pattern %Y-%m for the function-based providers,
            // and a 7-character nchar of SQL Server style 120 (yyyy-mm). searchType 1 switches to
            // %Y and 4 characters for yearly grouping.
            string strPartten = "%Y-%m";
            int strLen = 7;

            if (searchType == 1)        //按年统计
            {
                strPartten = "%Y";
                strLen = 4;
            }

            // type 2 counts orders; any other type sums ActualTotalMoney into the same YaxisField
            // alias.
            string yAxisField = "sum(ActualTotalMoney) as YaxisField";
            if (type == 2)
            {
                yAxisField = "count(1) as YaxisField";
            }

            // The date expression depends on the provider name returned by GetDataProvider. Any
            // value other than mssql or mysql, including sqlite, uses strftime.
            string provider = SitePublicFunction.GetDataProvider(out erMsg);
            string dateFormatFunction = string.Empty;
            if (provider == "mssql")
            {
                dateFormatFunction = "CONVERT(nchar(" + strLen + "),[DateTime],120)";
            }
            else if (provider == "mysql")
            {
                dateFormatFunction = "DATE_FORMAT(DateTime,'" + strPartten + "')";
            }
            else if (provider == "sqlite")
            {
                dateFormatFunction = "strftime('" + strPartten + "',[DateTime])";
            }
            else
            {
                dateFormatFunction = "strftime('" + strPartten + "',[DateTime])";
            }

            string dateFormatGroupBy = string.Empty;
            dateFormatGroupBy = dateFormatFunction;
            // The bare expression is kept for the GROUP BY, while the select list gets it with the
            // alias DateTime, so each result row exposes its period in a column named DateTime.
            dateFormatFunction += string.IsNullOrEmpty(dateFormatFunction) ? "" : " as DateTime";

            if (!this.OpenFactory(false)) return null;

            DataTable dt = null;
            // Only orders with Status greater than 1 are counted, and the GROUP BY is appended to
            // the condition. With condition "UserId=3" and monthly SQLite grouping, the text
            // becomes "UserId=3 and Status>1 GROUP BY strftime('%Y-%m',[DateTime])".
            condition = string.IsNullOrEmpty(condition) ? "Status>1 GROUP BY " + dateFormatGroupBy : condition + " and Status>1 GROUP BY " + dateFormatGroupBy;
            try
            {
                // Rows are sorted by the DateTime alias in ascending order, so the oldest period
                // comes first.
                dt = this.Factory.Open("F8_Orders", new FieldCollect(dateFormatFunction, yAxisField), condition, "DateTime", 0, 0);
            }
            catch (Exception _Error)
            {
                this.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }

            this.CloseFactory(false);

            // An empty result returns null just as a failure does; erMsg separates the two only
            // when an exception occurred.
            if (dt == null || dt.Rows.Count == 0)
                return null;

            DataTable returnData = new DataTable();
            returnData.Columns.Add("Yaxis", typeof(double));
            returnData.Columns.Add("Xaxis", typeof(string));
            returnData.AcceptChanges();
            try
            {
                DataRow newRow = null;
                //只显示最近6个数据的统计
                int beginNum;
                // Because rows are sorted oldest first, starting at Count - 6 keeps the six most
                // recent periods. With 10 rows, beginNum is 4 and rows 4 through 9 are copied.
                if (dt.Rows.Count <= 6)
                {
                    beginNum = 0;
                }
                else
                {
                    beginNum = dt.Rows.Count - 6;
                }
                for (int i = beginNum; i < dt.Rows.Count; i++)
                {
                    newRow = returnData.NewRow();
                    // A monthly key such as yyyy-mm becomes yyyy/mm for the axis label; a yearly
                    // key has no dash and stays unchanged.
                    newRow["Xaxis"] = dt.Rows[i]["DateTime"].ToString().Replace("-", "/"); //DateTime内容格式为：年，年/月
                    // A value that cannot be parsed is plotted as 0.
                    newRow["Yaxis"] = Shove._Convert.StrToDouble(dt.Rows[i]["YaxisField"].ToString(), 0.00);
                    returnData.Rows.Add(newRow);
                    returnData.AcceptChanges();
                }
            }
            catch (Exception _Error)
            {
                // No CloseFactory call is needed here, because the factory was already closed
                // before this block.
                erMsg = _Error.ToString();
                return null;
            }

            return returnData;
        }

        /// <summary>
        /// 获取日结账表数据。
        /// </summary>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="beginIndex">记录的开始位置。</param>
        /// <param name="pageSize">记录返回的最大数量,如果为0,则返回全部。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>日结账表数据。</returns>
        public System.Data.DataTable GetDayReportByCondition(string condition, int beginIndex, int pageSize,out string erMsg)
        {
            erMsg = string.Empty;

            // Uses its own DBFactory from Base.DBFactory.Create(true) instead of this instance's
            // factory. Every exit below closes spFactory, passing true on exceptions and false
            // otherwise.
            Base.DBFactory spFactory = Base.DBFactory.Create(true);
            DataTable dt = null;

            string strSelectDate = string.Empty;

            try
            {
                // [Status]>1 is always appended, so an empty condition becomes just "[Status]>1".
                condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";

                // The date-only expression is chosen by provider: convert(date,[DateTime]) for
                // mssql, date(`DateTime`) for mysql, and date([DateTime]) for anything else.
                string provider = SitePublicFunction.GetDataProvider(out erMsg);

                if (provider == "mssql")
                {
                    strSelectDate = "convert(date,[DateTime])";
                }
                else if (provider == "mysql")
                {
                    strSelectDate = "date(`DateTime`)";
                }
                else
                {
                    strSelectDate = "date([DateTime])";
                }

                condition = condition + " group by " + strSelectDate;

                // Each row is one day, with its date aliased to DateTime and its summed TotalMoney
                // and ActualTotalMoney, newest day first. The selected Id value is what the
                // quantity lookup below uses.
                dt = spFactory.Factory.Open("F8_Orders", new FieldCollect(strSelectDate + " as [DateTime]", "Id", "sum(TotalMoney) as TotalMoneySum", "sum(ActualTotalMoney) as ActualTotalMoneySum"), condition, "[DateTime] desc", beginIndex, pageSize);
            }
            catch (Exception _Error)
            {
                spFactory.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }
            // A null or empty result closes the factory normally and returns null, so an empty
            // report and a failure look alike apart from erMsg.
            if (dt == null|| dt.Rows.Count==0)
            {
                spFactory.CloseFactory(false);
                return null;
            }
            try
            {
                
                // These columns are appended to the fetched table and filled row by row below;
                // AcceptChanges at the end clears the modified state the filling creates.
                dt.Columns.Add("Year", typeof(int));
                dt.Columns.Add("Month", typeof(int));
                dt.Columns.Add("Day", typeof(int));
                dt.Columns.Add("Cash", typeof(double));
                dt.Columns.Add("Delivery", typeof(double));
                dt.Columns.Add("Online", typeof(double));
                dt.Columns.Add("Account", typeof(double));
                dt.Columns.Add("PayType", typeof(int));
                dt.Columns.Add("QuantitySum", typeof(double));

                foreach (DataRow row in dt.Rows)
                {
                    string dateText = row["DateTime"].ToString();
                    DateTime now = DateTime.Now;
                    // The day text is parsed back into a date. If parsing fails, the current time
                    // is the fallback, so Year, Month and Day would show today's values.
                    DateTime rowDate = _Convert.StrToDateTime(dateText,now.ToString());
                    row["Year"] = rowDate.Year;
                    row["Month"] = rowDate.Month;
                    row["Day"] = rowDate.Day;
                    // Both sums are rounded to two places with midpoints away from zero, so 1.125
                    // becomes 1.13.
                    row["TotalMoneySum"] = Math.Round(_Convert.StrToDouble(row["TotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    row["ActualTotalMoneySum"] = Math.Round(_Convert.StrToDouble(row["ActualTotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    // A follow-up query sums ActualTotalMoney per PayType for the same day,
                    // comparing the date expression with the row's date as yyyy-MM-dd. A DateTime
                    // value is formatted, and any other value contributes the first 10 characters
                    // of its text.
                    DataTable sumByPayType = spFactory.Factory.Open("F8_Orders", new FieldCollect("[PayType] as PayType", "sum(ActualTotalMoney) as ActualTotalMoney"), strSelectDate + "='" + (row["DateTime"] is DateTime ? ((DateTime)row["DateTime"]).ToString("yyyy-MM-dd") : row["DateTime"].ToString().Substring(0, 10)) + "' and [Status]>1 group by PayType", "", 0, 0);

                    // PayType 1 fills Account, 2 Cash, 3 Delivery and 4 Online. A pay type with no
                    // orders that day leaves 0, and only Online is rounded to two places.
                    DataRow[] drs = sumByPayType.Select("PayType=1");
                    if (drs.Length > 0)
                    {
                        row["Account"] = _Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Account"] = 0;
                    }
                    drs = sumByPayType.Select("PayType=2");
                    if (drs.Length > 0)
                    {
                        row["Cash"] = _Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Cash"] = 0;
                    }
                    drs = sumByPayType.Select("PayType=3");
                    if (drs.Length > 0)
                    {
                        row["Delivery"] = _Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Delivery"] = 0;
                    }
                    drs = sumByPayType.Select("PayType=4");
                    if (drs.Length > 0)
                    {
                        row["Online"] = Math.Round(_Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        row["Online"] = 0;
                    }

                    // QuantitySum sums F8_OrderDetails.Quantity where OrderId equals the Id value
                    // carried by this report row. A null sum parses to 0.
                    DataTable dtQuantitySum = spFactory.Factory.Open("F8_OrderDetails", new FieldCollect("sum(Quantity) as QuantitySum"), "OrderId=" + row["Id"].ToString(), string.Empty, 0, 0);
                    row["QuantitySum"] = _Convert.StrToDouble(dtQuantitySum.Rows[0]["QuantitySum"].ToString(), 0);
                }

                
            }
            catch (Exception _Error)
            {
                spFactory.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }
            spFactory.CloseFactory(false);
            dt.AcceptChanges();
            return dt;
        }


        /// <summary>
        /// 获取月度账表数据。
        /// </summary>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="beginIndex">记录的开始位置。</param>
        /// <param name="pageSize">记录返回的最大数量,如果为0,则返回全部。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>月度账表数据。</returns>
        public DataTable GetMonthReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            // Same structure as the day report, with a month key in place of a date key; spFactory
            // is closed on every exit.
            Base.DBFactory spFactory = Base.DBFactory.Create(true);
            DataTable dt = null;

            string strSelectDate = string.Empty;

            try
            {
                condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";

                string provider = SitePublicFunction.GetDataProvider(out erMsg);

                // Every provider yields a yyyy-mm string: nchar(7) of style 120 for mssql,
                // date_format with %Y-%m for mysql, and strftime otherwise.
                if (provider == "mssql")
                {
                    strSelectDate = "convert(nchar(7),[DateTime],120)";
                }
                else if (provider == "mysql")
                {
                    strSelectDate = "date_format(`DateTime`,'%Y-%m')";
                }
                else
                {
                    strSelectDate = "strftime('%Y-%m',[DateTime])";
                }

                condition = condition + " group by " + strSelectDate;

                dt = spFactory.Factory.Open("F8_Orders", new FieldCollect(strSelectDate + " as [DateTime]", "Id", "sum(TotalMoney) as TotalMoneySum", "sum(ActualTotalMoney) as ActualTotalMoneySum"), condition, "[DateTime] desc", beginIndex, pageSize);
            }
            catch (Exception _Error)
            {
                spFactory.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }
            if (dt == null || dt.Rows.Count == 0)
            {
                spFactory.CloseFactory(false);
                return null;
            }
            try
            {
                dt.Columns.Add("Year", typeof(int));
                dt.Columns.Add("Month", typeof(int));
                dt.Columns.Add("Cash", typeof(double));
                dt.Columns.Add("Delivery", typeof(double));
                dt.Columns.Add("Online", typeof(double));
                dt.Columns.Add("Account", typeof(double));
                dt.Columns.Add("QuantitySum", typeof(double));
                dt.AcceptChanges();
                foreach (DataRow row in dt.Rows)
                {
                    // Appending "-01" turns the yyyy-mm key into a parseable first-of-month date,
                    // so Year and Month can be read from it; a parse failure falls back to the
                    // current time.
                    string dateText = row["DateTime"].ToString()+"-01";
                    DateTime now = DateTime.Now;
                    DateTime rowDate = _Convert.StrToDateTime(dateText, now.ToString());
                    row["Year"] = rowDate.Year;
                    row["Month"] = rowDate.Month;
                    row["TotalMoneySum"] = Math.Round(_Convert.StrToDouble(row["TotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    row["ActualTotalMoneySum"] = Math.Round(_Convert.StrToDouble(row["ActualTotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    // The pay-type breakdown compares the same month expression with the first 7
                    // characters of the row's key, then maps PayType 1 to 4 onto Account, Cash,
                    // Delivery and Online as in the day report.
                    DataTable sumByPayType = spFactory.Factory.Open("F8_Orders", new FieldCollect("[PayType] as PayType", "sum(ActualTotalMoney) as ActualTotalMoney"), strSelectDate + "='" + row["DateTime"].ToString().Substring(0, 7) + "' and [Status]>1 group by PayType", "", 0, 0);

                    DataRow[] drs = sumByPayType.Select("PayType=1");
                    if (drs.Length > 0)
                    {
                        row["Account"] = _Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Account"] = 0;
                    }
                    drs = sumByPayType.Select("PayType=2");
                    if (drs.Length > 0)
                    {
                        row["Cash"] = _Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Cash"] = 0;
                    }
                    drs = sumByPayType.Select("PayType=3");
                    if (drs.Length > 0)
                    {
                        row["Delivery"] = _Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Delivery"] = 0;
                    }
                    drs = sumByPayType.Select("PayType=4");
                    if (drs.Length > 0)
                    {
                        row["Online"] = Math.Round(_Convert.StrToDouble(drs[0]["ActualTotalMoney"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        row["Online"] = 0;
                    }

                    // QuantitySum comes from details whose OrderId equals this row's Id value; a
                    // null sum parses to 0.
                    DataTable dtQuantitySum = spFactory.Factory.Open("F8_OrderDetails", new FieldCollect("sum(Quantity) as QuantitySum"), "OrderId=" + row["Id"].ToString(), string.Empty, 0, 0);
                    row["QuantitySum"] = _Convert.StrToDouble(dtQuantitySum.Rows[0]["QuantitySum"].ToString(), 0);
                }
            }
            catch (Exception _Error)
            {
                spFactory.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }
            spFactory.CloseFactory(false);
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// 获取销量统计数据。
        /// </summary>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="beginIndex">记录的开始位置。</param>
        /// <param name="pageSize">记录返回的最大数量,如果为0,则返回全部。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>订单数据。</returns>
        public DataTable GetOrderyByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            // Uses Base.DBFactory.Create(false), while the day and month reports use Create(true).
            Base.DBFactory spFactory = Base.DBFactory.Create(false);
            DataTable dtOrders = null;
            DataTable dtOrdersLog = null;


            try
            {
                condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";


                // Derived table A gives one row per order, with its summed detail quantity (0 when
                // it has no details), a text name for DeviceType 1 to 4, and status, carriage,
                // region and user columns. The joins are left outer joins, so orders with missing
                // references are kept, and joined columns use dotted aliases such as
                // [CarriageCompany.Name].
                string strTableName = @"(
                                   select 
                    c.*,
                    F8_OrderStatus.OrderStatus as [OrderStatus.OrderState],
                    F8_OrderStatus.FontStatus as [OrderStatus.FontStatus],
                    F8_CarriageCompany.Name as [CarriageCompany.Name],
                    F8_CarriageCompany.CompanyUrl as [CarriageCompany.CompanyUrl],
                    F8_CarriageCompany.FoundUrl as [CarriageCompany.FoundUrl],
                    F8_CarriageWay.Name as [CarriageWay.Name],
                    T_System_Country.Name as [Country.Name],
                    T_System_Provinces.Name as [Province.Name],
                    T_System_Citys.Name as [City.Name],
                    T_System_Areas.Name as [Area.Name],
                    T_Users.Name as [User.Name],
                    T_Users.TypeId as UserGroupId
                from (select F8_Orders.*,
	                    case when F8_Orders.DeviceType=1 THEN 'PC端' 
	                    when F8_Orders.DeviceType=2 THEN '手机端' 
	                    when F8_Orders.DeviceType=3 THEN '微信端' 
	                    when F8_Orders.DeviceType=4 THEN 'APP端' 
	                    end as DeviceTypeName, 
                    case when b.Quantity is null then 0 else b.Quantity end as Quantity 
                    from F8_Orders 
                    left outer join (select sum(Quantity) as Quantity,OrderId 
                    from F8_OrderDetails 
                    group by OrderId) as b 
                    on F8_Orders.Id=b.OrderId) as c
                left outer join F8_OrderStatus on c.Status=F8_OrderStatus.Identify
                left outer join F8_CarriageCompany on c.CarriageCompanyID=F8_CarriageCompany.Id
                left outer join F8_CarriageWay on c.CarriageWayId=F8_CarriageWay.Id
                left outer join T_System_Country on c.CountryId=T_System_Country.Id
                left outer join T_System_Provinces on c.ProvinceId=T_System_Provinces.Id
                left outer join T_System_Citys on c.CityId=T_System_Citys.Id
                left outer join T_System_Areas on c.AreaId=T_System_Areas.Id
                left outer join T_Users on c.UserId=T_Users.Id) as A";

                // The caller's condition and the added [Status]>1 apply to A's columns. Rows come
                // newest first and are paged by beginIndex and pageSize.
                dtOrders = spFactory.Factory.Open(strTableName, null, condition, "[DateTime] desc", beginIndex, pageSize);
            }
            catch (Exception _Error)
            {
                erMsg = _Error.ToString();
                spFactory.CloseFactory(true);
                SitePublicFunction.RecordError(_Error);
                return null;
            }

            if (dtOrders == null)
            {
                spFactory.CloseFactory(false);
                return null;
            }

            // ConfirmDateTime is an added string column, filled below from the order log.
            dtOrders.Columns.Add("ConfirmDateTime", System.Type.GetType("System.String"));//增加列，确认日期
            dtOrders.AcceptChanges();


            try
            {
                // All status-5 log rows are read at once through this instance's Factory rather
                // than spFactory, then matched to orders in memory.
                dtOrdersLog = this.Factory.Open("F8_OrdersLog", null, "[Status] = 5", "", 0, 0);

            }
            catch (Exception _Error)
            {
                erMsg = _Error.ToString();
                spFactory.CloseFactory(true);
                SitePublicFunction.RecordError(_Error);
                return null;
            }

            spFactory.CloseFactory(false);

            if (dtOrdersLog != null && dtOrdersLog.Rows.Count > 0)
            {
                DataRow[] drs = null;
                foreach (DataRow row in dtOrders.Rows)
                {
                    // Each order takes the DateTime of the first log row whose ReleationId matches
                    // its Id, or an empty string if there is none. When no status-5 log rows exist
                    // at all, the column stays DBNull for every order.
                    drs = dtOrdersLog.Select("ReleationId=" + row["Id"].ToString());
                    row["ConfirmDateTime"] = drs.Length > 0 ? drs[0]["DateTime"].ToString() : string.Empty;
                }
                dtOrders.AcceptChanges();
            }

            return dtOrders;
        }


        /// <summary>
        /// 获取销量统计数据。
        /// </summary>
        /// <param name="condition">条件，为空则返回所有未删除的数据。</param>
        /// <param name="beginIndex">记录的开始位置。</param>
        /// <param name="pageSize">记录返回的最大数量,如果为0,则返回全部。</param>
        /// <param name="erMsg">如果失败返回出错信息。</param>
        /// <returns>订单明细数据。</returns>
        public DataTable GetOrderDetailsByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            Base.DBFactory spFactory = Base.DBFactory.Create(false);
            DataTable dtOrders = null;
            try
            {
                // [Status]>1 tests the order Status carried into each detail row. Details whose
                // order is at status 1, or that have no matching order, are excluded.
                condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";


                // One row per order detail, joined with its order's header fields and product,
                // product-extension, type and navigation data. ProuductShowName joins the trimmed
                // ProductName and Params with a space, using || and treating null Params as an
                // empty string.
                string strTableName = @"(
                                   select 
                        F8_OrderDetails.*,
                        F8_Orders.DateTime,
                        F8_Orders.OrderNo,
                        F8_Orders.OrderType,
                        F8_Orders.PayType,
                        F8_Orders.UserId,
                        F8_Orders.Status,rtrim(F8_OrderDetails.ProductName) || ' ' || rtrim(case when F8_OrderDetails.Params is null then '' else F8_OrderDetails.Params end) as ProuductShowName,
                        F8_Orders.DeviceType,
                        case when F8_Orders.DeviceType=1 THEN 'PC端' 
						when F8_Orders.DeviceType=2 THEN '手机端' 
						when F8_Orders.DeviceType=3 THEN '微信端' 
						when F8_Orders.DeviceType=4 THEN 'APP端' 
						end as DeviceTypeName,
                        b.Name, 
                        b.AliaName, 
                        b.TypeId as ProductTypeId,
                        b.TypeName,
                        b.NavigateId,
                        b.Unit, 
                        b.Quantity as StockQty, 
                        b.Price,
                        b.MarketPrice,
                        b.Spec,
                        b.Model,
                        b.SmallImageUrl
                    from F8_OrderDetails
                    left join (select 
                        a.*,
						e.Spec as Spec,
						e.Model as Model,
						e.SmallImageUrl as SmallImageUrl,
                        b.Id as TypeId,
						d.Name as TypeName,
                        b.NavigateId,
                        b.PayInstalment as PayInstalment,
						c.DetailPageUrl as DetailPageUrl
                    from T_Products as a
						   LEFT JOIN T_ProductExtends as e on a.id=e.MasterId
										 left join T_ProductTypes as b on b.Id=e.TypeId
										 left join T_Navigates as c on c.Id=b.NavigateId
										 LEFT JOIN T_ProductTypeExtends as d on b.Id=d.MasterId) b 
									on F8_OrderDetails.ProductId = b.Id
                    left join F8_Orders on F8_OrderDetails.OrderId = F8_Orders.Id) as A";

                // Detail rows are sorted by OrderId descending and paged by beginIndex and
                // pageSize.
                dtOrders = spFactory.Factory.Open(strTableName, null, condition, "[OrderId] desc", beginIndex, pageSize);

            }
            catch (Exception _Error)
            {
                spFactory.CloseFactory(true);
                erMsg = _Error.ToString();
                SitePublicFunction.RecordError(_Error);
                return null;
            }


            // spFactory is closed normally once the query has run, and the table is returned as
            // the factory produced it, possibly null.
            spFactory.CloseFactory(false);

            return dtOrders;
        }

        #endregion
    }
}
