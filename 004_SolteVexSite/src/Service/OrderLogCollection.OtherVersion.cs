/*
 * Reads, inserts, updates and deletes rows of F8_OrdersLog on behalf of OrderLog objects, using
 * the connection helpers inherited from DBFactory. A collection created with an Order is scoped to
 * it: the two query methods and Remove append a ReleationId filter equal to that order's ID to the
 * caller's condition. Add and Update write without that filter. Each method that touches the
 * database opens the factory, does one operation, and closes it with true after an exception and
 * false on success. Failure is signalled by an empty list, null or false.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

using SolteVex.Site.Service.Base;
using ShoveException = Shove.ShoveException;
using SitePublicFunction = SolteVex.Site.Business.SitePublicFunction;
using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;
using SitePublicSet = SolteVex.Site.Business.SitePublicSet;
using Factory = Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Service
    {
        /// <summary>
        /// 订单日志集合类
        /// </summary>
        public class OrderLogCollection : DBFactory
            , Base.ICollection<OrderLog>
        {
            #region class properties
            /// <summary>
            /// Optional owning order. When null, the collection is unscoped and conditions pass
            /// through unchanged; when set, Remove also refuses to run if the order's ID is not
            /// positive.
            /// </summary>
            private Order m_Order;
            #endregion

            #region class constructor
            protected OrderLogCollection() { }
            protected OrderLogCollection(Order order) { m_Order = order; }
            #endregion

            #region class static methods
            public static OrderLogCollection Create()
            {
                return new OrderLogCollection();
            }
            public static OrderLogCollection Create(Order order)
            {
                return new OrderLogCollection(order);
            }
            #endregion

            #region class methods
            /// <summary>
            /// Inserts t's columns (the Id is not among them) and returns the same object with ID
            /// set to the value Factory.Insert returns. Null means one of four things: VerifyAdd
            /// rejected t, the connection failed, the insert threw, or the returned id was not
            /// positive. The field and value arrays below are paired by position.
            /// </summary>
            public OrderLog Add(OrderLog t, out string erMsg)
            {
                erMsg = string.Empty;
                if (!t.VerifyAdd(out erMsg))
                    return null;
                string[] fieldsPairs =
	        {                                 
		        "DateTime"
                ,"OptionContent"
                ,"OptionId"
                ,"ReleationId"
                ,"Status"
	        };
                object[] valuesPairs =
	        {                             
		        SitePublicFunction.FormatDateTimeToString(t.DateTime)
                ,t.OptionContent
                ,t.OptionId
                ,t.ReleationId
                ,t.Status
	        };
                long l = -1;

                if (!OpenFactory(true))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
                try
                {
                    l = Factory.Insert("F8_OrdersLog", new Factory.FieldCollect(fieldsPairs), new Factory.FieldValueCollect(valuesPairs));
                }
                catch (Exception exc)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(exc);
                    return null;
                }
                // ID is assigned before the check, so a rejected insert leaves t holding the
                // non-positive value that came back.
                t.ID = l;
                if (t.ID <= 0)
                {
                    CloseFactory(true);
                    return null;
                }
                CloseFactory(false);

                return t;
            }
            /// <summary>
            /// Builds one OrderLog per row with Create(DataRow), so no extra query runs per item.
            /// An empty list can mean either no matching rows or a failure; failures set erMsg, so
            /// check it. beginIndex and pageSize go straight to Factory.Open.
            /// </summary>
            public List<OrderLog> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                List<OrderLog> _objs = new List<OrderLog>();

                // Example: condition "Status=2" with an order whose ID is 7 becomes "Status=2 and
                // ReleationId=7", while an empty or null condition becomes "ReleationId=7".
                if (m_Order != null)
                {
                    // The filter is on the ReleationId column, and it is
                    // appended as given. An OR in the caller's condition therefore binds loosely.
                    condition += String.IsNullOrEmpty(condition) ? "ReleationId=" + m_Order.ID : " and ReleationId=" + m_Order.ID;
                }
                if (!OpenFactory())
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return _objs;
                }
                try
                {
                    dt = Factory.Open("F8_OrdersLog", new Factory.FieldCollect(OrderLog.QueryFields), condition, order, beginIndex, pageSize);
                }
                catch (Exception exc)
                {
                    CloseFactory(true);
                    erMsg = exc.Message;
                    SitePublicFunction.RecordError(exc);
                    return _objs;
                }
                CloseFactory(false);

                if (dt == null) return _objs;

                foreach (DataRow r in dt.Rows)
                    _objs.Add(OrderLog.Create(r));

                dt.Dispose();

                return _objs;
            }
            /// <summary>
            /// Same scoping and query as ChildrensByObject, but hands back the raw DataTable, which
            /// the caller then owns and disposes. Null comes back on connection failure, on an
            /// exception, or when Open itself returns null.
            /// </summary>
            public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;

                if (m_Order != null)
                {
                    condition += String.IsNullOrEmpty(condition) ? "ReleationId=" + m_Order.ID : " and ReleationId=" + m_Order.ID;
                }
                if (!OpenFactory())
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
                try
                {
                    dt = Factory.Open("F8_OrdersLog", new Factory.FieldCollect(OrderLog.QueryFields), condition, order, beginIndex, pageSize);
                }
                catch (Exception exc)
                {
                    CloseFactory(true);
                    erMsg = exc.Message;
                    SitePublicFunction.RecordError(exc);
                    return null;
                }
                CloseFactory(false);
                return dt;
            }
            /// <summary>
            /// Bulk update with caller-supplied fields, values and condition. It does not add the
            /// order's ReleationId filter, so the condition alone decides which rows change. On an
            /// exception erMsg receives the full exception text rather than just its message.
            /// </summary>
            public bool Update(Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
            {
                erMsg = string.Empty;
                if (!OpenFactory(true))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
                try
                {
                    Factory.Update("F8_OrdersLog", fields, values, condition);
                }
                catch (Exception exc)
                {
                    CloseFactory(true);
                    erMsg = exc.ToString();
                    SitePublicFunction.RecordError(exc);
                    return false;
                }
                CloseFactory(false);
                return true;
            }
            /// <summary>
            /// Delegates to Remove with an empty condition. On a scoped collection that becomes
            /// "ReleationId=&lt;order id&gt;", so only that order's rows match; on an unscoped
            /// collection the empty condition reaches Factory.Delete as it is.
            /// </summary>
            public bool Clear(out string erMsg)
            {
                erMsg = string.Empty;
                return Remove(string.Empty, out erMsg);
            }
            /// <summary>
            /// Deletes by the object's Id. On a scoped collection the filter is added too: Id 5
            /// under order 7 gives "Id=5 and ReleationId=7", so a log of another order is not
            /// matched.
            /// </summary>
            public bool Remove(OrderLog obj, out string erMsg)
            {
                erMsg = string.Empty;
                return Remove("Id=" + obj.ID, out erMsg);
            }

            /// <summary>
            /// A scoped collection checks its order first: a non-positive order ID returns false
            /// with a BuildReturnMsg error instead of building a filter on that ID.
            /// </summary>
            public bool Remove(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                if (m_Order != null)
                {
                    if (m_Order.ID <= 0)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(20040);
                        return false;
                    }
                    condition += String.IsNullOrEmpty(condition) ? "ReleationId=" + m_Order.ID : " and ReleationId=" + m_Order.ID;
                }

                if (!OpenFactory())
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
                try
                {
                    Factory.Delete("F8_OrdersLog", condition);
                }
                catch (Exception exc)
                {
                    CloseFactory(true);
                    erMsg = exc.Message;
                    SitePublicFunction.RecordError(exc);
                    return false;
                }
                CloseFactory(false);
                return true;
            }
            #endregion


            #region ICollection<OrderLog> 成员


            public int Count(string condition)
            {
                throw new NotSupportedException();
            }

            public int BCount(string condition)
            {
                return this.Count(condition);
            }

            #endregion
        }
}
