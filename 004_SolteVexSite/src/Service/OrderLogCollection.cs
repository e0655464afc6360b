/*
 * Reads and writes order log rows in the F8_OrdersLog table. A collection created with an Order
 * scopes its queries and deletes to rows whose ReleationId equals that order's ID; one created
 * without an Order works on the whole table. Each method opens the inherited factory, runs one
 * statement and closes it. CloseFactory gets true on failure paths and false on success. Failures
 * are reported through erMsg, the error log and empty or false results rather than exceptions.
 */
using System;
using static Shove.DatabaseFactory.Factory;
using System.Data;
using System.Collections.Generic;
using Shove._Web;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;

/// <summary>
/// 订单日志
/// </summary>
/// 

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 订单日志集合类
    /// </summary>
    public partial class OrderLogCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<OrderLog>
    {
        /// <summary>
        /// 订单
        /// </summary>
        private Order m_Order;

        /// <summary>
        /// Unscoped collection: the conditions are used exactly as the caller passes them.
        /// </summary>
        protected OrderLogCollection()
        {
        }

        /// <summary>
        /// Scoped collection: the order's ID is added to every query and delete filter.
        /// </summary>
        protected OrderLogCollection(Order order)
        {
            this.m_Order = order;
        }

        public static OrderLogCollection Create()
        {
            return new OrderLogCollection();
        }

        public static OrderLogCollection Create(Order order)
        {
            return new OrderLogCollection(order);
        }

        /// <summary>
        /// Returns the same OrderLog with its ID set to the new row ID, or null if validation,
        /// opening, the insert or a non-positive ID fails.
        /// </summary>
        public OrderLog Add(OrderLog t, out string erMsg)
        {
            erMsg = string.Empty;

            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // The field names line up by position with the values below; reordering one list
            // without the other would write values into the wrong columns.
            FieldCollect fields = new FieldCollect(
                new string[] { 
					"DateTime",
                    "OptionContent",
					//-- 订单操作ID
					"OptionId",
                    //-- 成立Id
                    "ReleationId",
                    //-- 状态
                    "Status"
				}
            );

            FieldValueCollect values = new FieldValueCollect(
                                    new object[] { 
					SitePublicFunction.FormatDateTimeToString(t.DateTime),
                    t.OptionContent,
					t.OptionId,
                    t.ReleationId,
                    t.Status
				}
            );

            long result = -1;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            try
            {
                result = Factory.Insert("F8_OrdersLog", fields, values);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return null;
            }

            t.ID = result;

            // An insert that returns no positive ID is treated as a failure, although t.ID has
            // already been overwritten with it.
            if (t.ID <= 0)
            {
                CloseFactory(true);

                return null;
            }

            CloseFactory(false);

            return t;
        }

        /// <summary>
        /// 获取订单信息集合
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始位置</param>
        /// <param name="pageSize">尺寸</param>
        /// <returns></returns>
        public List<OrderLog> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dtbOrder = null;
            List<OrderLog> list = new List<OrderLog>();

            if (this.m_Order != null)
            {
                // Example: condition "Status=1" on order 7 becomes "Status=1 and ReleationId=7";
                // an empty condition becomes "ReleationId=7".
                condition += string.IsNullOrEmpty(condition) ? "ReleationId=" + m_Order.ID : " and ReleationId=" + m_Order.ID;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                // Never returns null: failures give an empty list, so callers can iterate without
                // checking.
                return list;
            }

            try
            {
                dtbOrder = Factory.Open("F8_OrdersLog", new FieldCollect(OrderLog.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return list;
            }

            CloseFactory(false);

            if (dtbOrder == null)
            {
                return list;
            }

            foreach (DataRow rowInfo in dtbOrder.Rows)
            {
                // Each row becomes an OrderLog through OrderLog.Create, which is given the columns
                // listed in OrderLog.QueryFields.
                list.Add(OrderLog.Create(rowInfo));
            }

            dtbOrder.Dispose();

            return list;
        }

        /// <summary>
        /// 获取订单信息集合
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始位置</param>
        /// <param name="pageSize">尺寸</param>
        /// <returns></returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dtbInfo = null;

            if (this.m_Order != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReleationId=" + this.m_Order.ID : " and ReleationId=" + this.m_Order.ID;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            try
            {
                dtbInfo = Factory.Open("F8_OrdersLog", new FieldCollect(OrderLog.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }

            CloseFactory(false);
            return dtbInfo;
        }

        /// <summary>
        /// Applies the caller's fields, values and condition unchanged; the order scope is not
        /// added here. On failure erMsg holds the full exception text.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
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
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.ToString();
                SitePublicFunction.RecordError(e);

                return false;
            }

            this.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// Passes an empty condition, so on a scoped collection it removes only that order's logs.
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            return this.Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// Removes one row by its primary key, still limited to the order when one is set.
        /// </summary>
        public bool Remove(OrderLog obj, out string erMsg)
        {
            erMsg = string.Empty;

            return this.Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (this.m_Order != null)
            {
                // A scoped collection whose order has no valid ID refuses to delete, so it never
                // falls back to an unscoped condition.
                if (m_Order.ID <= 0)
                {
                    SitePublicFunction.BuildReturnMsg(20040);

                    return false;
                }

                condition += string.IsNullOrEmpty(condition) ? "ReleationId=" + m_Order.ID : " and ReleationId=" + m_Order.ID;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {
                Factory.Delete("F8_OrdersLog", condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// 统计满足条件的记录数
        /// </summary>
        public int Count(string condition)
        {
            // Unlike the query methods, it does not add the ReleationId filter. A return of 0 can
            // mean no rows or a database failure.
            if (!OpenFactory(false))
            {
                return 0;
            }
            long count = 0;
            try
            {
                count = Factory.GetRowCount("F8_OrdersLog", condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return 0;
            }
            CloseFactory(false);
            // The long row count is narrowed to int.
            return (int)count;
        }

        /// <summary>
        /// Same result as Count.
        /// </summary>
        public int BCount(string condition)
        {
            return Count(condition);
        }
    }
}
