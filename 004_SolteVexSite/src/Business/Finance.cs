/*
 * Handles withdrawal records for the member who is currently logged in, as reported by
 * User.IsLogined. Listing limits results to that member's rows, both through the SQL filter and by
 * removing any returned row with a different UserId. Adding a withdrawal first validates the
 * amount, then inserts the record in a transaction. When the option checked at that point equals
 * 1, it also checks the balance and moves the amount from Balance to FreezeMoney before closing
 * the connection.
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
        /// 会员资金
        /// </summary>
        public class Finance
        {
            private Shove.DatabaseFactory.Factory _factory;
            private bool _isOpenTransaction;

            /// <summary>
            /// 会员资金-逻辑-构造函数
            /// </summary>
            public Finance() { }

            /// <summary>
            /// 会员资金-逻辑-构造函数
            /// </summary>
            /// <param name="factory">数据库实例对象</param>
            /// <param name="isOpenTransaction">是否开启事务</param>
            public Finance(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                // A null factory forces the transaction flag off. Note that AddDrawMoney opens its
                // connection with a transaction regardless of this flag.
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
            /// 根据条件获取提现记录
            /// </summary>           
            /// <param name="condition">条件</param>
            /// <param name="pageIndex">页码</param>
            /// <param name="pageSize">每页记录数</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>返回提现记录</returns> 
            public virtual DataTable GetDrawMoneyByCondition(string condition, int pageIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;

                User userLogic = new User();
                // A zero or negative id means no member is logged in, and the method returns null
                // before any connection is opened.
                long userId = userLogic.IsLogined();
                if (userId <= 0)
                {
                    erMsg = "请先登陆会员";
                    return null;
                }

                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // The caller's condition is wrapped so it can only narrow the member's own
                    // rows. For example, userId 42 and "Status=1" give "UserId=42 and (Status=1)",
                    // while an empty condition gives "UserId=42".
                    condition = string.IsNullOrEmpty(condition) ? "UserId=" + userId : "UserId=" + userId + " and (" + condition + ")";
                    dt = factory.Open("VF8_DrawMoney", null, condition, string.Empty);
                    if (dt != null && dt.Columns.Contains("UserId"))
                    {
                        string userIdText = userId.ToString();
                        // Rows are removed from the end back toward the start so that RemoveAt
                        // never shifts a row that has not yet been checked. AcceptChanges then
                        // commits the removals so the returned table carries no pending deletions.
                        for (int i = dt.Rows.Count - 1; i >= 0; i--)
                        {
                            if (dt.Rows[i]["UserId"].ToString() != userIdText)
                            {
                                dt.Rows.RemoveAt(i);
                            }
                        }
                        dt.AcceptChanges();
                    }

                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = er.ToString();
                    SitePublicFunction.RecordError(er);
                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return dt;
            }

            /// <summary>
            /// 增加一个提现记录
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="values">字段对应的值集合</param>
            /// <param name="erMsg">出错消息</param>
            /// <returns>成功返回true,失败返回false</returns>
            public virtual bool AddDrawMoney(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;

                User userLogic = new User();
                long userId = userLogic.IsLogined();
                if (userId <= 0)
                {
                    erMsg = "请先登陆会员";
                    return false;
                }

                double drawMoney = 0;
                int index = 0;
                // Finds the amount column case-insensitively, with or without brackets, and takes
                // its value from the matching index in values. If the column appears twice the
                // last one wins, and a missing or unparsable column leaves the amount at 0.
                for (index = 0; index < fields.Count; index++)
                {
                    if (fields[index].ToLower() == "drawmoney" || fields[index].ToLower() == "[drawmoney]")
                    {
                        drawMoney = _Convert.StrToDouble(values[index].ToString(), 0);
                    }
                }
                // Written as !(drawMoney > 0) so that zero, negative amounts and NaN are all
                // rejected.
                if (!(drawMoney > 0))
                {
                    erMsg = "提现金额必须大于0";
                    return false;
                }

                // Always opened with a transaction so the insert and the balance update succeed or
                // fail together.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long line = -1;
                try
                {
                    line = factory.Insert("F8_DrawMoney", fields, values);
                    // An insert failure returns false with erMsg still empty.
                    if (line < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return false;
                    }

                    SiteFrontBaseLogic.EBOption ebLogic = new EBOption(factory, true);
                    // Only when this option equals 1 is the member's balance checked and changed.
                    // Otherwise only the withdrawal record is inserted.
                    int isIntegralSystem = _Convert.StrToInt(ebLogic.GetEBOptionValueById(11064, out erMsg), 0);
                    if (isIntegralSystem == 1)
                    {
                        DataTable dt1 = factory.Open("T_Users", new Shove.DatabaseFactory.Factory.FieldCollect("Balance")
                            , "Id=" + userId);
                        if (dt1 == null || dt1.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "会员不存在";
                            return false;
                        }
                        // Allows a withdrawal of exactly the whole balance and rejects anything
                        // larger.
                        if (_Convert.StrToDouble(dt1.Rows[0]["Balance"].ToString(), 0) < drawMoney)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "会员账户余额不足";
                            return false;
                        }

                        // Moves the amount from Balance into FreezeMoney, treating a NULL
                        // FreezeMoney as a fresh start. For example, Balance 500 and FreezeMoney
                        // NULL with a withdrawal of 100 become 400 and 100.
                        factory.ExecuteNonQuery(@"
                            update T_Users 
                            set Balance=Balance-" + drawMoney + @",
                            FreezeMoney=case when FreezeMoney is null then " + drawMoney + " else FreezeMoney+" + drawMoney + @" end where Id=" + userId);
                    }
                }
                catch (Exception er)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = er.ToString();
                    SitePublicFunction.RecordError(er);
                    return false;
                }

                // A failed close is reported as an error only when this object does not share a
                // caller's transaction. Inside a caller's transaction the method returns true
                // regardless of what CloseConnection returned.
                if (!FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true) && !_isOpenTransaction)
                {
                    erMsg = "提现保存失败";
                    return false;
                }
                return true;
            }
        }
    }
}
