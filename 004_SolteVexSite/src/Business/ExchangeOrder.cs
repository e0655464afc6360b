/*
 * Stores and reads exchange orders and their detail lines, using either a caller-supplied database
 * factory or one opened per call. Every method follows the same pattern: it opens a connection
 * through FactoryTranscation.OpenConnection with the stored factory and transaction flag and does
 * one or two operations inside a try. It then closes the connection with a failure flag on errors
 * and false on success, and reports problems through erMsg and a sentinel return value. Deleting
 * an order also deletes its details, while detail reads go to VF8_ExChangeDetail rather than the
 * F8_ExChangeDetail table that AddExchangeDetail writes.
 */
using System;
using System.Web;
using System.Data;
using Shove;
using Enyim.Caching;
using Enyim.Caching.Memcached;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 兑换-逻辑
        /// </summary>
        public partial class ExchangeOrder
        {
            /// <summary>
            /// When this is null, OpenConnection is called with null on each call. The constructor
            /// ensures _isOpenTransaction can only be true when a factory was supplied.
            /// </summary>
            private Shove.DatabaseFactory.Factory _factory;
            /// <summary>
            /// The same flag is passed both to OpenConnection and as the fourth CloseConnection
            /// argument, so a caller-owned transaction is opened and closed on the caller's terms.
            /// </summary>
            private bool _isOpenTransaction;

            /// <summary>
            /// 兑换-逻辑-构造函数
            /// </summary>
            public ExchangeOrder() { }

            /// <summary>
            /// 兑换-逻辑-构造函数
            /// </summary>
            /// <param name="factory">数据库实例对象</param>
            /// <param name="isOpenTransaction">是否开启事务</param>
            public ExchangeOrder(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                // A null factory forces the transaction flag off whatever the caller asked for, so
                // a transaction is never requested on a per-call connection.
                _factory = factory;
                if (factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 添加兑换
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="values">字段对应的值集合</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>返回添加活动ID</returns>
            public long AddExchangeOrder(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                // erMsg is set to empty first, so a successful call always returns an empty
                // message.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long line = -1;
                try
                {
                    // The value Insert returns is passed back to the caller as the new record's
                    // id. Zero or a negative value is treated as failure, and in that case the
                    // method returns -1.
                    line = factory.Insert("F8_ExChangeOrder", fields, values);
                    if (line <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(EmReturnMsgTypes.添加数据失败);
                        return -1;
                    }
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(er);
                    erMsg = er.ToString();
                    return -1;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return line;
            }

            /// <summary>
            /// 添加兑换明细
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="values">字段对应的值集合</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>成功返回true,失败返回false</returns>
            public bool AddExchangeDetail(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                // Inserts one detail row with the caller's columns and values. Any non-positive
                // insert result or exception makes it return false.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long line = -1;
                try
                {
                    line = factory.Insert("F8_ExChangeDetail", fields, values);
                    if (line <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(EmReturnMsgTypes.修改数据失败);
                        return false;
                    }
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(er);
                    erMsg = er.ToString();
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 删除兑换
            /// </summary>
            /// <param name="id">兑换ID</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>成功返回true,失败返回false</returns>
            public bool DelExchangeOrder(long id, out string erMsg)
            {
                // Deletes the exchange order first and then every detail row whose ExchangeId
                // matches, all on the same connection. A negative result from either delete is a
                // failure, while deleting zero rows counts as success.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long line = -1;
                try
                {
                    line = factory.Delete("F8_ExChangeOrder", "Id=" + id);
                    if (line < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(EmReturnMsgTypes.删除数据失败);
                        return false;
                    }

                    // The result of this detail delete is checked only after the try block. A
                    // negative count then closes the connection with the failure flag, the same as
                    // an exception would.
                    line = factory.Delete("F8_ExChangeDetail", "ExchangeId=" + id);

                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(er);
                    erMsg = er.ToString();
                    return false;
                }

                if (line < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = SitePublicFunction.BuildReturnMsg(EmReturnMsgTypes.删除数据失败);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 根据兑换ID获取兑换记录
            /// </summary>
            /// <param name="id">兑换ID</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>兑换记录</returns>
            public DataRow GetExchangeOrderByLineId(long id, out string erMsg)
            {
                // Returns the first matching row, or null both when the query throws and when no
                // row has this Id. Callers must check erMsg to tell the two cases apart.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("F8_ExChangeOrder", null, "Id=" + id);
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(er);
                    erMsg = er.ToString();
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                return dt.Rows[0];
            }

            /// <summary>
            /// 根据条件获取兑换记录
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>兑换记录</returns>
            public DataTable GetExchangeOrderByCondition(string condition, out string erMsg)
            {
                // The condition is passed unchanged as the filter on F8_ExChangeOrder. The caller
                // must supply valid SQL condition text, and null is returned only when the query
                // throws.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("F8_ExChangeOrder", null, condition, string.Empty);
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(er);
                    erMsg = er.ToString();
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 根据条件获取兑换明细
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>兑换明细</returns>
            public DataTable GetExchangeDetailByCondition(string condition, out string erMsg)
            {
                // Same as GetExchangeOrderByCondition but reads VF8_ExChangeDetail, so the columns
                // returned are those of that source rather than of the table AddExchangeDetail
                // inserts into.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    dt = factory.Open("VF8_ExChangeDetail", null, condition, string.Empty);
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(er);
                    erMsg = er.ToString();
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }
        }
    }

}
