/*
 * Reads and writes rows of the F8_OrderDetails table through the inherited database factory, and
 * can be scoped to one Order. Every database method follows the same pattern. It opens the factory
 * and runs one Insert, Open, Update or Delete. If that throws, it calls CloseFactory(true) and
 * records the error; otherwise it calls CloseFactory() and maps the result. When the collection is
 * created with an order, Add stamps that order's ID on new details, and the query, count and
 * delete methods append an OrderId filter to the caller's condition. Sum and SumReportSale build
 * grouped SUM queries whose rows become Common objects, and the two report methods add product and
 * order data to those totals.
 */
using System;
using IService = SolteVex.Site.Service.Base.IService;
using System.Collections.Generic;
using System.Data;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Base;
using Shove;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 订单明细集合
    /// </summary>
    public class OrderDetailCollection : DBFactory, Base.ICollection<OrderDetail>
    {
        /// <summary>
        /// Optional owning order. When it is non-null, Add overwrites each detail's OrderId with
        /// its ID, and ChildrensByObject, ChildrensByTable, Remove and Count all AND an OrderId
        /// filter onto their conditions.
        /// </summary>
        private Order m_Order = null;    //订单

        #region 构造方法

        /// <summary>
        /// 初始构造
        /// </summary>
        protected OrderDetailCollection()
        {
        }

        /// <summary>
        /// 约定构造
        /// </summary>
        /// <param name="order">置顶订单</param>
        protected OrderDetailCollection(Order order)
            : this()
        {
            // This is the only assignment of m_Order, so the scoping chosen at creation holds for
            // the whole life of the instance.
            m_Order = order;
        }

        #endregion

        #region 静态方法
        /// <summary>
        /// 创建集合实例
        /// </summary>
        /// <returns>返回实例</returns>
        public static OrderDetailCollection Create()
        {
            // The constructors are protected, so these Create methods are how callers get an
            // instance. This one yields a collection that is not tied to any order.
            return new OrderDetailCollection();
        }

        /// <summary>
        /// 创建集合实例
        /// </summary>
        /// <param name="order">订单实例</param>
        /// <returns>返回实例</returns>
        public static OrderDetailCollection Create(Order order)
        {
            // Passing null behaves like the parameterless Create, because every scoping branch
            // tests m_Order for null.
            return new OrderDetailCollection(order);
        }
        #endregion

        #region ICollection 成员

        /// <summary>
        /// 添加子对象
        /// </summary>
        /// <param name="t">子对象</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>错误编号</returns>
        public OrderDetail Add(OrderDetail t, out string erMsg)
        {
            erMsg = string.Empty;

            // Validation runs first. On failure, VerifyAdd's message is returned in erMsg and
            // nothing is written.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // A bound order always wins over whatever OrderId the caller set on t. Only a
            // collection without an order relies on t.OrderId, and it rejects zero or negative
            // values with code 20001.
            if (m_Order != null)
            {
                t.OrderId = m_Order.ID;
            }
            else
            {
                if (t.OrderId <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20001);

                    return null;
                }
            }

            // The column names here and the values array below are matched by position. Both lists
            // must keep the same order and length (25 entries each), and a new column needs its
            // value at the same index.
            FieldCollect fields = new FieldCollect(new string[] { "OrderId", "ProductId","ProductName","ProductPic", "ProductCode", "PriceOrig", "PriceVip", "PrepaidAmount", "RebateMoney", "Quantity", "Weight", "ActualPrice",
                "BindProducts", "SwapIntegral", "Integral", "Discount", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId", "Description", "Params", "DetailStatus", "EventPerson", "IsCommented","GiftCouponId"});

            FieldValueCollect values = new FieldValueCollect(new object[] { t.OrderId, t.ProductId, t.ProductName, t.ProductPic, t.ProductCode, t.PriceOrig, t.PriceVip, t.PrepaidAmount, t.RebateMoney, t.Quantity, t.Weight, 
                t.ActualPrice, t.BindProducts, t.SwapIntegral, t.Integral, t.Discount, t.CustomizedDesc, t.CustomizedMoney, t.DepartmentTypeId, t.Description, t.Params, t.DetailStatus, t.EventPerson, t.IsCommented ,t.GiftCouponId});

            long id = -1L;

            // If the factory cannot be opened, code 1 is reported and null is returned before
            // anything is inserted.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            //插入订单明细记录
            try
            {
                // Insert returns the new row's identity. It is written back to t.ID, so the caller
                // gets the same object back with its key filled in.
                id = this.Factory.Insert("F8_OrderDetails", fields, values);
            }
            catch (Exception e)
            {
                // On a database exception the factory is closed with CloseFactory(true), the
                // exception message becomes erMsg, and the error is recorded before null is
                // returned.
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }

            t.ID = id;

            CloseFactory();

            return t;
        }

        /// <summary>
        /// 按管理员条件返回子系统集合
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始行号</param>
        /// <param name="pageSize">结束行号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>对象集</returns>
        public List<OrderDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;

            List<OrderDetail> list = new List<OrderDetail>();

            if (m_Order != null)
            {
                // Scope example: the condition "DetailStatus=1" with m_Order.ID 42 becomes
                // "DetailStatus=1 and OrderId=42". An empty or null condition becomes just
                // "OrderId=42".
                condition += string.IsNullOrEmpty(condition) ? "OrderId=" + m_Order.ID : " and OrderId=" + m_Order.ID;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                // Failure paths return the empty list rather than null, so callers can iterate the
                // result directly; erMsg is what tells a failure apart from no matching rows.
                return list;
            }

            try
            {
                // Only OrderDetail.QueryFields are selected, and beginIndex and pageSize are
                // passed to the factory for paging.
                dt = this.Factory.Open("F8_OrderDetails", new FieldCollect(OrderDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return list;
            }

            CloseFactory();

            if (dt == null)
            {
                return list;
            }

            // Each row becomes an OrderDetail through OrderDetail.Create. The table is then
            // disposed, since only the mapped objects leave the method.
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(OrderDetail.Create(dr));
            }
            dt.Dispose();
            return list;
        }

        /// <summary>
        /// 按管理员条件返回子系统集合
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始行号</param>
        /// <param name="pageSize">结束行号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>对象集</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            // Unlike ChildrensByObject, this variant returns null when the factory cannot open or
            // the query throws. On success it hands the raw DataTable to the caller, who then owns
            // it.
            DataTable dt = null;

            if (m_Order != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "OrderId=" + m_Order.ID : " and OrderId=" + m_Order.ID;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return dt;
            }

            try
            {
                dt = this.Factory.Open("F8_OrderDetails", new FieldCollect(OrderDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }

            CloseFactory();

            return dt;
        }

        /// <summary>
        /// 更新对象
        /// </summary>
        /// <param name="fields">字段</param>
        /// <param name="values">字段值</param>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>错误编号</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // The caller supplies fields, values and condition directly. No OrderId scope is added
            // here even on a bound collection, so the condition alone decides which rows change.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {
                this.Factory.Update("F8_OrderDetails", fields, values, condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory();

            return true;
        }

        /// <summary>
        /// 清空子系统
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>错误编号</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            // Clear delegates to Remove with an empty condition. On a collection bound to order
            // 42, Remove turns that into "OrderId=42", deleting every detail of that order.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 删除子系统
        /// </summary>
        /// <param name="obj">子系统实例</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>错误编号</returns>
        public bool Remove(OrderDetail obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Deletes by key. For example, obj.ID 7 gives "Id=7", which Remove narrows to "Id=7
            // and OrderId=42" on a collection bound to order 42.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 按条件删除子系统
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>错误编号</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (m_Order != null)
            {
                // A bound order whose ID is zero or less is refused with code 20002 before the
                // factory is opened.
                if (m_Order.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(20002);

                    return false;
                }

                condition += string.IsNullOrEmpty(condition) ? "OrderId=" + m_Order.ID : " and OrderId=" + m_Order.ID;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {
                this.Factory.Delete("F8_OrderDetails", condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory();

            return true;
        }

        /// <summary>
        /// 子对象的个数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int Count(string condition)
        {
            if (m_Order != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "OrderId=" + m_Order.ID : " and OrderId=" + m_Order.ID;
            }

            DataTable dt = null;

            if (!OpenFactory(false))
            {
                return 0;
            }

            try
            {
                // The single selected column is count(1), with no ordering and zero paging
                // arguments, so the result is one row whose first cell holds the count.
                dt = this.Factory.Open("F8_OrderDetails", new FieldCollect(new string[] { "count(1)" }), condition, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                SitePublicFunction.RecordError(e);
                return 0;
            }

            CloseFactory();

            if ((dt.Rows == null) || (dt.Rows.Count == 0))
            {
                return 0;
            }

            // StrToInt falls back to 0 when the cell cannot be parsed. Like the early returns
            // above, this makes a failure read as a count of zero.
            return (Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0));
        }

        /// <summary>
        /// 数据总数
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>数据条数</returns>
        public int BCount(string condition)
        {
            // Same result as Count, including the order scoping.
            return this.Count(condition);
        }

        #endregion

        #region 总和
        /// <summary>
        /// 总和
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="condition"></param>
        public virtual List<IService> Sum(string[] fields, string condition, string[] groupBy)
        {
            FieldCollect fieldss = new FieldCollect();
            string groupBys = string.Empty;
            // A missing condition becomes "1=1", so the group-by clause appended later still
            // follows a valid predicate.
            if (string.IsNullOrEmpty(condition)) condition = "1=1";

            for (int i = 0; i < fields.Length; i++)
            {
                // Brackets are stripped and added again, so Quantity and [Quantity] both produce
                // "sum([Quantity]) as [Quantity]". The trimmed name is written back into the
                // caller's array.
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                fieldss.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }
            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    // Group columns are bracketed in place and also selected. For example,
                    // {"ProductId"} yields the column [ProductId] and the clause " group by
                    // [ProductId]", and the caller's groupBy array now holds "[ProductId]".
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    fieldss.Add(groupBy[i]);
                }
                groupBys = " group by " + string.Join(",", groupBy);
            }

            List<IService> list = new List<IService>();
            DataTable dt = null;

            if (!OpenFactory(false))
            {
                return list;
            }

            // Timing covers only the query call, and it goes to the debug log together with the
            // condition and the grouping clause.
            DateTime tt = DateTime.Now;
            try
            {
                dt = this.Factory.Open("F8_OrderDetails", fieldss, condition + groupBys, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return list;
            }

            CloseFactory();

            Log.RuntimeLog.Write.Debug("#汇总SUM -->表:F8_OrderDetails -->ID:" + condition + " -->GroupBy:" + groupBys + " --->执行时间:" + DateTime.Now.Subtract(tt).Milliseconds);
            if (dt == null)
            {
                return list;
            }

            // Each row becomes a Common whose properties are named by the bare field and group
            // names. The "as [name]" aliases above are what make these dr[f] lookups succeed.
            foreach (DataRow dr in dt.Rows)
            {
                Common common = new Common();

                foreach (string s in fields)
                {
                    string f = s.TrimStart('[').TrimEnd(']');
                    common.SetProperty(f, dr[f]);
                }

                if (groupBy != null)
                {
                    foreach (string s in groupBy)
                    {
                        string f = s.TrimStart('[').TrimEnd(']');
                        common.SetProperty(f, dr[f]);
                    }
                }

                list.Add(common);
            }
            dt.Dispose();

            return list;
        }
        #endregion


        /// <summary>
        /// 单品销售查询
        /// </summary>
        /// <param name="deviceType">订单设备类型</param>
        /// <param name="rowCountput">总数</param>
        /// <param name="start">开始位置</param>
        /// <param name="size">结束位置</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>订单明细</returns>
        public List<IService> ReportSale(SitePublicEnum.DeviceDataType deviceType, string name, string timeScope, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {

            List<IService> ll;
            rowCount = 0;
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }
            try
            {
                string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);

                //查出符合条件的所有项
                ll = SumReportSale(new string[] { "Quantity", "ActualPrice" }, "OrderId", "  OrderId in (select Id from F8_Orders where [Status]>1)", new string[] { "ProductId" });
                // The aggregation sums Quantity and ActualPrice per ProductId over details whose
                // order has Status above 1. An empty result makes this method return null rather
                // than an empty list.
                if (ll.Count == 0)
                {
                    CloseFactory();
                    return null;
                }
                
               //以产品ID分组算出金额，数量
                foreach (IService s in ll)
                {
                    // SumOrderNum and SumActualPrice copy the grouped totals. The price is parsed
                    // with a fallback of 0 and rounded to two places with midpoint away from zero,
                    // so 7.125 becomes 7.13.
                    s.SetProperty("SumOrderNum", s.GetPropertyToString("Quantity"));
                    s.SetProperty("SumActualPrice", Math.Round(Shove._Convert.StrToDouble(s.GetPropertyToString("ActualPrice").ToString(), 0), 2, MidpointRounding.AwayFromZero));//小数点后保留2位,四色五入

                    // A Product and an Order are loaded once per group, so the cost of the report
                    // grows with the number of distinct products.
                    Product p = Product.Create(s.GetPropertyToLong("ProductId"));

                    s.SetProperty("StockQty", p.Quantity);
                    s.SetProperty("InTypePath", p.TypeId);

                    s.SetProperty("TypeName", p.Type.Name);
                    s.SetProperty("Unit", p.Unit);
                    s.SetProperty("MemberPrice", p.MemberPrice);
                    s.SetProperty("Name", p.Name);

                    // OrderId is the max(OrderId) that SumReportSale adds to each group.
                    // DeviceType and the date fields therefore describe the highest-numbered order
                    // containing that product, not every order in the group.
                    Order order = Order.Create(s.GetPropertyToLong("OrderId"));
                    DateTime dt = order.DateTime;
                    s.SetProperty("DeviceType", order.DeviceType.ToString());
                    s.SetProperty("DateTime", dt);
                    s.SetProperty("Year", dt.Year);
                    s.SetProperty("Month", dt.Month);
                    s.SetProperty("Day", dt.Day);
                }
                
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                SitePublicFunction.RecordError(e);
                return null;
            }

            // rowCount is the number of product groups in the returned list.
            rowCount = ll.Count;
            return ll;
        }


        /// <summary>
        /// 单品销售查询
        /// </summary>
        /// <param name="deviceType">订单设备类型</param>
        /// <param name="rowCountput">总数</param>
        /// <param name="start">开始位置</param>
        /// <param name="size">结束位置</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>订单明细</returns>
        public List<IService> ReportSaleByCondition(string condition, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {

            List<IService> ll;
            rowCount = 0;
            erMsg = string.Empty;
            // A non-empty condition is prefixed with " And " and placed inside the subquery on
            // F8_Orders, so it filters orders rather than details. For example, "[Status]=3" gives
            // "OrderId in (select Id from F8_Orders where [Status]>1  And [Status]=3)".
            if (condition != "")
            {
                condition = " And " + condition;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);

                //查出符合条件的所有项
                ll = SumReportSale(new string[] { "Quantity", "ActualPrice"}, "OrderId", "  OrderId in (select Id from F8_Orders where [Status]>1 " + condition + ")", new string[] { "ProductId" });
                // As in ReportSale, no matching groups yields null.
                if (ll.Count == 0)
                {
                    CloseFactory();
                    return null;
                }

                //以产品ID分组算出金额，数量
                foreach (IService s in ll)
                {
                    s.SetProperty("SumOrderNum", s.GetPropertyToString("Quantity"));
                    s.SetProperty("SumActualPrice", Math.Round(Shove._Convert.StrToDouble(s.GetPropertyToString("ActualPrice").ToString(), 0), 2, MidpointRounding.AwayFromZero));//小数点后保留2位,四色五入
 
                    Product p = Product.Create(s.GetPropertyToLong("ProductId"));

                    // Unlike ReportSale, this variant sets the item's ID to the product's ID and
                    // stores the type name, not the type id, under InTypePath.
                    s.ID = p.ID;
                    s.SetProperty("StockQty", p.Quantity);
                    s.SetProperty("InTypePath", p.Type.Name);

                    s.SetProperty("TypeName", p.Type.Name);
                    s.SetProperty("Unit", p.Unit);
                    s.SetProperty("MemberPrice", p.MemberPrice);
                    s.SetProperty("Name", p.Name);

                    Order order = Order.Create(s.GetPropertyToLong("OrderId"));
                    DateTime dt = order.DateTime;
                    s.SetProperty("DeviceType", order.DeviceType.ToString());
                    s.SetProperty("DateTime", dt);
                    s.SetProperty("Year", dt.Year);
                    s.SetProperty("Month", dt.Month);
                    s.SetProperty("Day", dt.Day);
                    
                    // ProductNames comes from the same max-OrderId order, so it describes that
                    // single order's products.
                    s.SetProperty("ProductNames", order.ProductNames);
                }

            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                SitePublicFunction.RecordError(e);
                return null;
            }

            rowCount = ll.Count;
            return ll;
        }

        #region 总和
        /// <summary>
        /// 总和
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="condition"></param>
        public virtual List<IService> SumReportSale(string[] fields,string filed, string condition, string[] groupBy)
        {
            FieldCollect fieldss = new FieldCollect();
            string groupBys = string.Empty;
            if (string.IsNullOrEmpty(condition)) condition = "1=1";

            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = fields[i].TrimStart('[').TrimEnd(']');
                fieldss.Add("sum([" + fields[i] + "]) as [" + fields[i] + "]");
            }
            // Besides the sums, each group carries max of the filed column under its own name.
            // ReportSale passes "OrderId", giving every product group one representative order ID.
            fieldss.Add("max([" + filed + "]) as [" + filed + "]");

            if (groupBy != null)
            {
                for (int i = 0; i < groupBy.Length; i++)
                {
                    groupBy[i] = "[" + groupBy[i].TrimStart('[').TrimEnd(']') + "]";
                    fieldss.Add(groupBy[i]);
                }
                groupBys = " group by " + string.Join(",", groupBy);
            }

            List<IService> list = new List<IService>();
            DataTable dt = null;

            if (!OpenFactory(false))
            {
                return list;
            }

            DateTime tt = DateTime.Now;
            try
            {
                // The condition and group-by clause are joined into one string, as in Sum, which
                // is why an empty condition was replaced by "1=1" earlier.
                dt = this.Factory.Open("F8_OrderDetails", fieldss, condition + groupBys, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return list;
            }

            CloseFactory();

            Log.RuntimeLog.Write.Debug("#汇总SUM -->表:F8_OrderDetails -->ID:" + condition + " -->GroupBy:" + groupBys + " --->执行时间:" + DateTime.Now.Subtract(tt).Milliseconds);
            if (dt == null)
            {
                return list;
            }

            foreach (DataRow dr in dt.Rows)
            {
                Common common = new Common();

                foreach (string s in fields)
                {
                    string f = s.TrimStart('[').TrimEnd(']');
                    common.SetProperty(f, dr[f]);
                }
                // The max column is read back under the unbracketed name passed in filed, which
                // matches the alias built for it above.
                common.SetProperty(filed, dr[filed]);
                if (groupBy != null)
                {
                    foreach (string s in groupBy)
                    {
                        string f = s.TrimStart('[').TrimEnd(']');
                        common.SetProperty(f, dr[f]);
                    }
                }

                list.Add(common);
            }
            dt.Dispose();

            return list;
        }
        #endregion
    }
}
