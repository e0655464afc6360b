/*
 * Back-office finance operations: a manual top-up and paged reads of payment records and of orders
 * past the paid state. The top-up adds to a user's balance and writes a money-change record and a
 * payment record, all in one transaction. Each paged read has a count overload with the same
 * condition; for orders both add a filter on status above OrderStatus.Pay so the counts agree.
 * Every method opens its own FactoryManager connection and closes it on every return path. Display
 * columns such as payment name, status text and confirmation time are added to the returned tables
 * in memory after the query.
 */
using System;
using System.Linq;
using System.Data;
using Shove.DatabaseFactory;
using Shove;
using static SolteVex.Site.Business.OnlinePayLogic.PayLogic;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 财务类
        /// </summary>
        public partial class Finance
        {
            /// <summary>
            /// 手工充值
            /// </summary>
            /// <param name="userName"></param>
            /// <param name="money"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool ArtificiallyCZ(string userName, double money, out string erMsg)
            {
                // Credits money to the user found by name and records the credit. The lookup
                // happens before any connection is opened here.
                erMsg = string.Empty;
                string result = string.Empty;

                SiteFrontBaseLogic.User userClass = new SiteFrontBaseLogic.User();
                // Any error text from QueryByName is replaced by a generic message. A null row
                // with no error means the user name is unknown.
                DataRow row = userClass.QueryByName(userName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                {
                    erMsg = "获取数据错误!";
                    return false;
                }

                if (row == null)
                {
                    erMsg = "会员不存在，请重新输入！";
                    return false;
                }

                result = row["Id"].ToString();

                string time = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                long res = -1;

                // The balance change and both inserts share this transaction, so a failure at any
                // step also rolls back the balance. The new balance is computed in SQL: a null
                // Balance becomes money, otherwise money is added, so 100 plus 50 gives 150. The
                // amount is written into the expression as a number, so a negative money lowers
                // the balance.
                factory.BeginTransaction();
                try
                {
                    //账户余额更新
                    res = factory.Update("T_Users",
                        new Factory.FieldCollect("Balance"),
                        new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "case when Balance is null then "+money+" else Balance + "+money+" end")),
                        "Id = " + result);
                    // The update fails only on a negative result, while each insert below must
                    // report at least one row.
                    if (res < 0)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        erMsg = "用户账户余额更新失败!";
                        return false;
                    }

                    //账户记录更新
                    res = factory.Insert("F8_UserDetails",
                        new Factory.FieldCollect("UserId", "DateTime", "OperType", "Money", "FormalitiesFees", "Description"),
                        new Factory.FieldValueCollect(result, time, (int)SiteGlobals.MoneyChangeType.ArtificiallyCz, money, 0, "会员手工充值"));
                    // The detail row uses MoneyChangeType.ArtificiallyCz, a zero fee and the same
                    // timestamp as the payment record.
                    if (res < 1)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        erMsg = "用户账户余用户账户明细写入失败额更新失败!";
                        return false;
                    }

                    //账户充值记录更新
                    res = factory.Insert("F8_UserPayDetails",
                        new Factory.FieldCollect("UserId", "PayType", "Money", "FormalitiesFees", "RealMoney", "Status", "DateTime", "DealDateTime", "Description"),
                        new Factory.FieldValueCollect(result, "PayByHand", money, 0, money, 1, time, time, "手工充值"));
                    // The payment record is stored with PayType "PayByHand", Status 1, RealMoney
                    // equal to money, and the same time for creation and dealing.
                    if (res < 1)
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        erMsg = "写入充值记录失败!";
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;                    
                }

                // The commit is reached only after all three writes succeeded.
                factory.CommitTranscation();
                factory.Close();
                return true;                
            }

            /// <summary>
            /// 获取付款记录
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetPayDetailsByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Reads one page of VF8_UserPayDetails, newest first. After closing the connection
                // it adds PayName and StatusName to each row.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;

                try
                {
                    res = factoryCordis.Open("VF8_UserPayDetails", null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    factoryCordis.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                factoryCordis.Close();
                if (res != null)
                {
                    res.Columns.Add("PayName", typeof(string));
                    res.Columns.Add("StatusName", typeof(string));
                    //获取支付方式名称
                    string bankName = "";
                    Alipay dbank = new Alipay();
                    string sBank = "";
                    foreach (DataRow dr in res.Rows)
                    {
                        try
                        {
                            // The part of PayType after the first underscore, upper-cased, is the
                            // lookup key, so "x_icbc" gives "ICBC". With no underscore IndexOf
                            // returns -1, so the whole value is used.
                            sBank = dr["PayType"].ToString().Substring(dr["PayType"].ToString().IndexOf("_") + 1).ToUpper();
                            dbank.BankCodeAndName().TryGetValue(sBank, out bankName);
                        }
                        catch
                        {
                        }
                        // bankName is declared outside the loop and any exception in the lookup is
                        // swallowed, so PayName gets whatever bankName holds at this point.
                        dr["PayName"] = bankName;

                        // Only "0" is shown as not successful; every other Status value, including
                        // empty, is shown as successful.
                        switch (dr["Status"].ToString())
                        {
                            case "0":
                                dr["StatusName"] = "未成功";
                                break;
                            default:
                                dr["StatusName"] = "已成功";
                                break;

                        }
                    }
                    res.AcceptChanges();
                }
                return res;
            }

            /// <summary>
            /// 获取付款记录数
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual long GetPayDetailsByCondition(string condition, out string erMsg)
            {
                // Counts VF8_UserPayDetails rows for the same condition as the paged read. It
                // returns 0 on an exception or an empty result.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;

                try
                {
                    res = factoryCordis.Open("VF8_UserPayDetails", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    factoryCordis.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                factoryCordis.Close();
                if (res == null || res.Rows.Count == 0)
                {
                    return 0;
                }

                return _Convert.StrToLong(res.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 获取清算记录
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetOrderyByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Pages orders whose status is above OrderStatus.Pay, newest first, and adds the
                // time each order was confirmed.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;
                DataTable dtaTemp = null;

                try
                {
                    // The status filter is joined with "and" when a condition exists and stands
                    // alone otherwise, so results are always limited to orders past Pay.
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>"+((int)SiteGlobals.OrderStatus.Pay) : " and [Status]>" + ((int)SiteGlobals.OrderStatus.Pay);
                    res = factoryCordis.Open("VF8_Orders", null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    factoryCordis.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                if (res == null)
                {
                    factoryCordis.Close();
                    return null;
                }

                // ConfirmDateTime is added as a string column. It stays DBNull for every row when
                // no confirm log rows exist.
                res.Columns.Add("ConfirmDateTime", System.Type.GetType("System.String"));
                res.AcceptChanges();

                try
                {
                    // Loads every confirm log row regardless of the page, then matches them in
                    // memory. The connection stays open across both reads and closes only after
                    // this one.
                    dtaTemp = factoryCordis.Open("F8_OrdersLog", null, "[Status] = "+((int)SiteGlobals.OrderStatus.Confirm), "", 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    factoryCordis.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                factoryCordis.Close();
                if (dtaTemp != null && dtaTemp.Rows.Count > 0)
                {
                    DataRow[] rows;
                    foreach (DataRow dr in res.Rows)
                    {
                        // The first log row whose ReleationId equals the order Id supplies the
                        // time; an order with no such row gets an empty string.
                        rows = dtaTemp.Select("ReleationId=" + dr["Id"].ToString());
                        dr["ConfirmDateTime"] = rows.Length > 0 ? rows[0]["DateTime"].ToString() : string.Empty;
                    }

                    res.AcceptChanges();
                }

                return res;
            }

            /// <summary>
            /// 获取清算记录数
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual long GetOrderyByCondition(string condition, out string erMsg)
            {
                // Applies the same status filter as the paged read, so the total matches the
                // listed orders.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;

                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>" + ((int)SiteGlobals.OrderStatus.Pay) : " and [Status]>" + ((int)SiteGlobals.OrderStatus.Pay);
                    res = factoryCordis.Open("VF8_Orders", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    factoryCordis.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                factoryCordis.Close();
                if (res == null || res.Rows.Count == 0)
                {
                    return 0;
                }

                return _Convert.StrToLong(res.Rows[0]["RowCount"].ToString(), 0);
            }
        }
    }
}
