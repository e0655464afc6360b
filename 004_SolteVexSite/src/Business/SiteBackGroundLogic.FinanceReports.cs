/*
 * Builds finance reports from order data and changes member money and points. The report methods
 * come in pairs: a paged method returns grouped rows that are enriched one row at a time, and a
 * count method wraps the same grouped query to count its groups for paging. The report methods
 * pick SQL date and string expressions according to the database provider, so the grouping, the
 * returned key and the per-row lookups all use one expression. The money and points methods run
 * their reads and writes in one transaction. Any write that changes no row rolls back everything
 * done before it.
 */
using System;
using System.Data;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
    #region 企业版相关操作的逻辑
    /// <summary>
    /// 企业版相关操作的逻辑
    /// </summary>
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 与财务有关的操作
        /// </summary>
        public partial class Finance
        {
            #region 统计订单金额

            #region 按天统计
            /// <summary>
            /// 按天统计订单金额
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="beginIndex">开始位置</param>
            /// <param name="pageSize">每页显示量</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual DataTable GetDayReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // erMsg starts empty and is overwritten by the provider lookup or by the exception
                // text. Null is returned both on failure and when no order matched, so only erMsg
                // tells these apart.
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;
                string dateCase = string.Empty;

                try
                {
                    // The status filter is always appended, with "and" added only when the caller
                    // gave a condition; an empty condition becomes just "[Status]>1".
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";

                    // The provider decides how a timestamp is cut down to its date; any provider
                    // other than mssql or mysql falls to the plain date() form.
                    string provider = SitePublicFunction.GetDataProvider(out erMsg);

                    if (provider == "mssql")
                    {
                        dateCase = "convert(date,[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date(`DateTime`)";
                    }
                    else
                    {
                        dateCase = "date([DateTime])";
                    }

                    // The group by is attached to the end of the where condition, so the caller's
                    // condition must not carry its own grouping or ordering; each calendar day
                    // yields one row.
                    condition += " group by " + dateCase;
                    // The date expression is aliased as DateTime so the descending order and the
                    // later lookups can use it; beginIndex and pageSize page over days, not over
                    // single orders.
                    daOrders = Data.Open("VF8_Orders", new Factory.FieldCollect(new string[] { dateCase + " as [DateTime]", "sum(Quantity) as QuantitySum", "sum(TotalMoney) as TotalMoneySum", "sum(ActualTotalMoney) as ActualTotalMoneySum" }), condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                // The normal close happens only after enrichment, so this early exit closes the
                // connection itself.
                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    Data.Close();
                    return null;
                }

                // The added columns are empty until the loop below fills them; Id is set to 0 on
                // every row.
                daOrders.Columns.Add("Id", typeof(int));
                daOrders.Columns.Add("Year", typeof(int));
                daOrders.Columns.Add("Month", typeof(int));
                daOrders.Columns.Add("Day", typeof(int));
                daOrders.Columns.Add("Cash", typeof(double));
                daOrders.Columns.Add("Delivery", typeof(double));
                daOrders.Columns.Add("Online", typeof(double));
                daOrders.Columns.Add("Account", typeof(double));
                daOrders.Columns.Add("PayType", typeof(int));

                foreach (DataRow row in daOrders.Rows)
                {
                    // DataTable column lookup falls back to a case-insensitive match, so "id"
                    // reaches the Id column added above.
                    row["id"] = 0;

                    string dt = row["DateTime"].ToString();
                    // Text that does not parse falls back to the current moment, so Year, Month
                    // and Day then show today instead of failing.
                    DateTime dtInfo = Shove._Convert.StrToDateTime(dt, DateTime.Now.ToString());

                    row["Year"] = dtInfo.Year;
                    row["Month"] = dtInfo.Month;
                    row["Day"] = dtInfo.Day;

                    // Sums are parsed with 0 as the fallback and rounded to two decimals with
                    // halves away from zero; for example, 12.345 becomes 12.35.
                    row["TotalMoneySum"] = Math.Round(Shove._Convert.StrToDouble(row["TotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    row["ActualTotalMoneySum"] = Math.Round(Shove._Convert.StrToDouble(row["ActualTotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);

                    // A second query per day splits that day's ActualTotalMoney by PayType. The
                    // day key is written as yyyy-MM-dd from a DateTime value, or taken as the
                    // first ten characters of the returned text, and compared with the grouping
                    // expression. Only the status filter is applied here; the caller's condition
                    // is not.
                    DataTable dtTemp = Data.Open("VF8_Orders", new Factory.FieldCollect(new string[] { "[PayType] as PayType", "sum(ActualTotalMoney) as ActualTotalMoney" }), dateCase + "='" + (row["DateTime"] is DateTime ? ((DateTime)row["DateTime"]).ToString("yyyy-MM-dd") : row["DateTime"].ToString().Substring(0, 10)) + "' and [Status]>1 group by PayType", "", 0, 0);

                    // PayType 1, 2, 3 and 4 fill Account, Cash, Delivery and Online in that order.
                    // A pay type with no orders that day gets 0, and any other PayType value lands
                    // in none of the four columns.
                    DataRow[] drsTemp = dtTemp.Select("PayType=1");
                    if (drsTemp.Length > 0)
                    {
                        row["Account"] = Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Account"] = 0;
                    }

                    drsTemp = dtTemp.Select("PayType=2");
                    if (drsTemp.Length > 0)
                    {
                        row["Cash"] = Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Cash"] = 0;
                    }

                    drsTemp = dtTemp.Select("PayType=3");
                    if (drsTemp.Length > 0)
                    {
                        row["Delivery"] = Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Delivery"] = 0;
                    }

                    drsTemp = dtTemp.Select("PayType=4");
                    if (drsTemp.Length > 0)
                    {
                        // Online is the only payment column rounded to two decimals; the other
                        // three keep the parsed value.
                        row["Online"] = Math.Round(Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        row["Online"] = 0;
                    }
                }

                // The connection closes once, after all per-row queries. AcceptChanges then leaves
                // the returned rows with no pending edits from the enrichment.
                Data.Close();
                daOrders.AcceptChanges();
                return daOrders;
            }

            /// <summary>
            /// 按天统计订单金额
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual long GetDayReportByCondition(string condition, out string erMsg)
            {
                // Gives the total number of day groups for the same filter, which pairs with the
                // paged overload. A result of 0 means no data, or a failure whose text is left in
                // erMsg.
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;
                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";

                    string provider = SitePublicFunction.GetDataProvider(out erMsg);
                    string dateCase = string.Empty;

                    if (provider == "mssql")
                    {
                        dateCase = "convert(date,[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date(`DateTime`)";
                    }
                    else
                    {
                        dateCase = "date([DateTime])";
                    }

                    condition += " group by " + dateCase;
                    // The grouped query is wrapped as a derived table, so count(1) counts groups
                    // and not orders. Orders spread over three distinct days give a RowCount of 3.
                    daOrders = Data.Open("(select 1 from VF8_Orders where " + condition + ") as x", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                Data.Close();

                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    return 0;
                }

                // RowCount arrives as a database value and is parsed to long, with 0 as the
                // fallback.
                return Shove._Convert.StrToLong(daOrders.Rows[0]["RowCount"].ToString(), 0);
            }
            #endregion

            #region 按月统计
            /// <summary>
            /// 按月统计订单金额
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="beginIndex">开始位置</param>
            /// <param name="pageSize">每页显示量</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual DataTable GetMonthReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;
                string dateCase = string.Empty;

                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";

                    string provider = SitePublicFunction.GetDataProvider(out erMsg);

                    if (provider == "mssql")
                    {
                        // Each month key is a seven-character string conversion on mssql, and an
                        // explicit year-month format on mysql and in the strftime fallback. The
                        // grouping, the DateTime column and the per-month lookup all reuse this
                        // expression.
                        dateCase = "convert(nchar(7),[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date_format(`DateTime`,'%Y-%m')";
                    }
                    else
                    {
                        dateCase = "strftime('%Y-%m',[DateTime])";
                    }

                    condition += " group by " + dateCase;
                    daOrders = Data.Open("VF8_Orders", new Factory.FieldCollect(new string[] { dateCase + " as [DateTime]", "sum(Quantity) as QuantitySum", "sum(TotalMoney) as TotalMoneySum", "sum(ActualTotalMoney) as ActualTotalMoneySum" }), condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    Data.Close();
                    return null;
                }

                daOrders.Columns.Add("Id", typeof(int));
                daOrders.Columns.Add("Year", typeof(int));
                daOrders.Columns.Add("Month", typeof(int));
                daOrders.Columns.Add("Cash", typeof(double));
                daOrders.Columns.Add("Delivery", typeof(double));
                daOrders.Columns.Add("Online", typeof(double));
                daOrders.Columns.Add("Account", typeof(double));
                // This AcceptChanges runs before any row is edited; the one after the loop commits
                // the filled values.
                daOrders.AcceptChanges();

                foreach (DataRow row in daOrders.Rows)
                {
                    row["id"] = 0;

                    // Appending "-01" turns a yyyy-MM key into the first day of that month so it
                    // parses as a date; monthly rows get no Day column.
                    string dt = row["DateTime"] + "-01";
                    DateTime dtInfo = Shove._Convert.StrToDateTime(dt, DateTime.Now.ToString());

                    row["Year"] = dtInfo.Year;
                    row["Month"] = dtInfo.Month;

                    row["TotalMoneySum"] = Math.Round(Shove._Convert.StrToDouble(row["TotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    row["ActualTotalMoneySum"] = Math.Round(Shove._Convert.StrToDouble(row["ActualTotalMoneySum"].ToString(), 0), 2, MidpointRounding.AwayFromZero);

                    // The key is cut to its first seven characters and matched against the same
                    // month expression, giving totals per PayType for that month with only the
                    // status filter.
                    DataTable dtTemp = Data.Open("VF8_Orders", new Factory.FieldCollect(new string[] { "[PayType] as PayType", "sum(ActualTotalMoney) as ActualTotalMoney" }), dateCase + "='" + row["DateTime"].ToString().Substring(0, 7) + "' and [Status]>1 group by PayType", "", 0, 0);

                    // The PayType mapping is the same as in the daily report: 1 Account, 2 Cash, 3
                    // Delivery, 4 Online, and 0 when a pay type is absent.
                    DataRow[] drsTemp = dtTemp.Select("PayType=1");
                    if (drsTemp.Length > 0)
                    {
                        row["Account"] = Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Account"] = 0;
                    }

                    drsTemp = dtTemp.Select("PayType=2");
                    if (drsTemp.Length > 0)
                    {
                        row["Cash"] = Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Cash"] = 0;
                    }

                    drsTemp = dtTemp.Select("PayType=3");
                    if (drsTemp.Length > 0)
                    {
                        row["Delivery"] = Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0);
                    }
                    else
                    {
                        row["Delivery"] = 0;
                    }

                    drsTemp = dtTemp.Select("PayType=4");
                    if (drsTemp.Length > 0)
                    {
                        row["Online"] = Math.Round(Shove._Convert.StrToDouble(drsTemp[0]["ActualTotalMoney"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        row["Online"] = 0;
                    }
                }

                Data.Close();
                daOrders.AcceptChanges();
                return daOrders;
            }

            /// <summary>
            /// 按月统计订单金额
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual long GetMonthReportByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;
                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";

                    string provider = SitePublicFunction.GetDataProvider(out erMsg);
                    string dateCase = string.Empty;

                    if (provider == "mssql")
                    {
                        dateCase = "convert(nchar(7),[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date_format(`DateTime`,'%Y-%m')";
                    }
                    else
                    {
                        dateCase = "strftime('%Y-%m',[DateTime])";
                    }

                    condition += " group by " + dateCase;
                    // Counts the month groups behind the paged monthly report; orders in two
                    // distinct months give 2.
                    daOrders = Data.Open("(select 1 from VF8_Orders where " + condition + ") as x", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                Data.Close();

                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    return 0;
                }

                return Shove._Convert.StrToLong(daOrders.Rows[0]["RowCount"].ToString(), 0);
            }
            #endregion

            /// <summary>
            /// 确认付款
            /// </summary>
            /// <param name="drawMoneyId">要确认的提现标识</param>
            /// <param name="operId">操作员标识</param>
            /// <param name="erMsg">出错信息</param>
            /// <returns>执行操作是否成功</returns>
            public virtual bool VerifyDrawMoney(long drawMoneyId, long operId, out string erMsg)
            {
                // All steps share one transaction. Every early exit closes through the transaction
                // helper with true as its second argument, and only the success path closes
                // without it.
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                Data.BeginTransaction();
                try
                {
                    // The withdrawal record must exist; its id goes straight into the filter as a
                    // number.
                    DataTable dtDrawMoney = Data.Open("F8_DrawMoney", null, "Id=" + drawMoneyId, "", 0, 0);
                    if (dtDrawMoney == null || dtDrawMoney.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(Data, true);
                        erMsg = "无效的付款信息";
                        return false;
                    }

                    // The withdrawal mode is read through an option object built on this same Data
                    // instance, so the read takes part in the transaction. A value that does not
                    // parse becomes mode 0.
                    EBOption ebo = new EBOption(Data, true);
                    int withdrawType = Shove._Convert.StrToInt(ebo.GetEBOptionValueById(11064, out erMsg), 0);//0使用可用余额提现  1使用冻结金额提现   2可用余额直接提现

                    long userId = Shove._Convert.StrToLong(dtDrawMoney.Rows[0]["UserId"].ToString(), 0);
                    double drawMoney = Shove._Convert.StrToDouble(dtDrawMoney.Rows[0]["DrawMoney"].ToString(), 0);
                    // The table variable is reused to hold the member's Balance and FreezeMoney,
                    // found by the UserId on the withdrawal row.
                    dtDrawMoney = Data.Open("T_Users", new Factory.FieldCollect(new string[] { "Balance", "FreezeMoney" }), "Id=" + dtDrawMoney.Rows[0]["UserId"].ToString(), "", 0, 0);
                    if (dtDrawMoney == null || dtDrawMoney.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(Data, true);
                        erMsg = "会员不存在";
                        return false;
                    }

                    // The funds check depends on the mode. Mode 1 needs FreezeMoney to cover the
                    // amount and mode 2 needs Balance to; mode 0 or any other value passes
                    // unchecked. Missing values parse as 0, so a null FreezeMoney fails any
                    // positive amount in mode 1.
                    if (withdrawType == 1)
                    {
                        if (Shove._Convert.StrToDouble(dtDrawMoney.Rows[0]["FreezeMoney"].ToString(), 0) < drawMoney)
                        {
                            FactoryTranscation.CloseConnection(Data, true);
                            erMsg = "会员账户冻结金额不足";
                            return false;
                        }
                    }
                    else if (withdrawType == 2)
                    {
                        if (Shove._Convert.StrToDouble(dtDrawMoney.Rows[0]["Balance"].ToString(), 0) < drawMoney)
                        {
                            FactoryTranscation.CloseConnection(Data, true);
                            erMsg = "会员账户余额不足";
                            return false;
                        }
                    }

                    string dateTime = SitePublicFunction.FormatDateTimeToString(DateTime.Now);

                    // The "VerifyTime is null" filter makes verification one-shot: a second call
                    // on the same record updates no row and ends with the failure message.
                    if (Data.Update("F8_DrawMoney", new Factory.FieldCollect(new string[] { "Status", "VerifyTime", "VerifyOperId" }), new Factory.FieldValueCollect(new object[] { (int)SitePublicEnum.DrawMoneyStatus.已处理, dateTime, operId }), "Id=" + drawMoneyId + " and VerifyTime is null") <= 0)
                    {
                        FactoryTranscation.CloseConnection(Data, true);
                        erMsg = "审核失败";
                        return false;
                    }

                    // Only mode 2 moves money at verification, taking the amount out of Balance
                    // and adding it to FreezeMoney, with a null FreezeMoney treated as empty. For
                    // example, Balance 100, FreezeMoney null and amount 30 give Balance 70 and
                    // FreezeMoney 30.
                    if (withdrawType == 2)
                    {
                        Data.ExecuteNonQuery(
                        @"
                            update T_Users 
                            set Balance=Balance-" + drawMoney + @",
                            FreezeMoney=case when FreezeMoney is null then " + drawMoney + " else FreezeMoney+" + drawMoney + " end where Id=" + userId + "");
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(Data, true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                // Reaching this point means the status update, and in mode 2 the balance move, ran
                // without an exception.
                FactoryTranscation.CloseConnection(Data);
                return true;
            }

            /// <summary>
            /// 提现付款
            /// </summary>
            /// <param name="drawMoneyId">提现标识</param>
            /// <param name="costType">手续费类型</param>
            /// <param name="costPercent">费率</param>
            /// <param name="operId">操作员标识</param>
            /// <param name="erMsg">出错信息</param>
            /// <returns>执行操作是否成功</returns>
            public virtual bool DrawMoneyPay(long drawMoneyId, SitePublicEnum.DrawMoneyCostType costType, double costPercent, long operId, out string erMsg)
            {
                // Pays a withdrawal in one transaction by marking the record paid, taking the
                // amount out of FreezeMoney and writing a ledger line. Any step that changes no
                // row rolls back all earlier steps.
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                Data.BeginTransaction();
                try
                {
                    DataTable dtDrawMoney = Data.Open("F8_DrawMoney", null, "Id=" + drawMoneyId, "", 0, 0);
                    if (dtDrawMoney == null || dtDrawMoney.Rows.Count == 0)
                    {
                        Data.RollbackTranscation();
                        Data.Close();
                        erMsg = "无效的付款信息";
                        return false;
                    }

                    // A missing or unparsable UserId becomes -1 and matches no member. The
                    // FreezeMoney update below then changes no row, and the whole payment rolls
                    // back.
                    long userId = Shove._Convert.StrToLong(dtDrawMoney.Rows[0]["UserId"].ToString(), -1);
                    string dateTime = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
                    double drawMoney = Shove._Convert.StrToDouble(dtDrawMoney.Rows[0]["DrawMoney"].ToString(), 0);
                    // costPercent is used in two ways. Under the standard fee type it is a rate
                    // applied to the amount; otherwise it is the fee itself. For example, 200 at
                    // 0.01 gives a fee of 2 under the standard type, while another type passing 5
                    // gives a fee of 5.
                    double cost = costPercent;
                    if (costType == SitePublicEnum.DrawMoneyCostType.标准手续费)
                    {
                        // The product goes through FixedPoint and is parsed back to double,
                        // becoming 0 if the result does not parse.
                        cost = Shove._Convert.StrToDouble(SitePublicFunction.FixedPoint((drawMoney * costPercent)), 0);
                    }

                    // The "PayTime is null" filter makes payment one-shot. The record stores the
                    // fee type, the rate, the computed fee, the success status, the pay time and
                    // the operator.
                    if (Data.Update("F8_DrawMoney", new Factory.FieldCollect(new string[] { "CostType", "CostPercent", "CostMoney", "Status", "PayTime", "PayOperId" }), new Factory.FieldValueCollect(new object[] { costType, costPercent, cost, (int)SitePublicEnum.DrawMoneyStatus.成功, dateTime, operId }), "Id=" + drawMoneyId + " and PayTime is null") <= 0)
                    {
                        Data.RollbackTranscation();
                        Data.Close();
                        erMsg = "提现失败";
                        return false;
                    }

                    // The decrease is written as an expression the database evaluates, so it
                    // applies to the row's current FreezeMoney and not to a value read earlier.
                    if (Data.Update("T_Users", new Factory.FieldCollect(new string[] { "FreezeMoney" }), new Factory.FieldValueCollect(new object[] { new Factory.FieldValueCalculate("FreezeMoney", "FreezeMoney-" + drawMoney) }), "Id=" + userId + "") <= 0)
                    {
                        Data.RollbackTranscation();
                        Data.Close();
                        erMsg = "提现失败";
                        return false;
                    }

                    // The ledger line records the full amount with FormalitiesFees fixed at 0; the
                    // computed fee is kept only on the withdrawal record.
                    if (Data.Insert("F8_UserDetails", new Factory.FieldCollect(new string[] { "UserId", "DateTime", "OperType", "Money", "FormalitiesFees", "Description" }), new Factory.FieldValueCollect(new object[] { userId, dateTime, (int)SitePublicEnum.UserDetailsOperType.提现, drawMoney, 0, "会员提现" })) <= 0)
                    {
                        Data.RollbackTranscation();
                        Data.Close();
                        erMsg = "提现失败";
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    Data.RollbackTranscation();
                    Data.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                // Commit happens only after all three writes changed a row.
                Data.CommitTranscation();
                Data.Close();
                return true;
            }

            /// <summary>
            /// 会员积分冲减或充值
            /// </summary>
            /// <param name="userName">会员用户名</param>
            /// <param name="integral">积分数</param>
            /// <param name="erMsg">出错信息</param>
            /// <returns>执行操作是否成功</returns>
            public virtual bool IntegralCz(string userName, int integral, out string erMsg)
            {
                // Adds a signed number of points to the member with the given name; a negative
                // integral deducts points.
                erMsg = string.Empty;
                string userId = string.Empty;
                SiteFrontBaseLogic.User userBase = new SiteFrontBaseLogic.User();
                // The lookup runs before and outside the transaction, and any error text it
                // returns is replaced by a generic message.
                DataRow user = userBase.QueryByName(userName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                {
                    erMsg = "获取数据错误!";
                    return false;
                }

                if (user == null)
                {
                    erMsg = "会员不存在，请重新输入！";
                    return false;
                }
                userId = user["Id"].ToString();

                // The current points, with missing treated as 0, plus the change must not go below
                // zero. For example, 50 with -80 gives -30 and is refused, while 50 with +20 goes
                // ahead.
                if (Shove._Convert.StrToInt(user["Integral"].ToString(), 0) + integral < 0)
                {
                    erMsg = "会员积分不足！";
                    return false;
                }

                string now = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
                Factory Data = new FactoryManager().factory;

                Data.BeginTransaction();
                try
                {
                    // The database computes the new value and starts from the change alone when
                    // Integral is null.
                    if (Data.Update("T_Users",
                        new Factory.FieldCollect(new string[] { "Integral" }),
                        new Factory.FieldValueCollect(
                            new object[] { 
                                new Factory.FieldValueCalculate("Integral", "case when Integral is null then " + integral + " else Integral+" + integral + " end") }), "Id=" + userId) <= 0)
                    {
                        Data.RollbackTranscation();
                        Data.Close();
                        erMsg = "更新会员刷新失败";
                        return false;
                    }

                    // Every change is logged with the same signed amount and the manual-points
                    // operation type. Both writes share the transaction, so the balance and the
                    // log either both change or, on rollback, neither does.
                    if (Data.Insert("F8_UserIntegral",
                new Factory.FieldCollect(new string[] { "DateTime", "UserId", "OperType", "Integral", "Description" }),
                new Factory.FieldValueCollect(
                    new object[] {
                        now,userId,(int)SitePublicEnum.UserDetailsOperType.领取手工积分,integral,"手工充积分"}))<=0)
                    {
                        Data.RollbackTranscation();
                        Data.Close();
                        erMsg = "更新会员刷新失败";
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    // Any exception rolls back both writes, closes the connection and passes the
                    // exception text back through erMsg.
                    Data.RollbackTranscation();
                    Data.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                Data.CommitTranscation();
                Data.Close();
                return true;
            }
            #endregion
        }

        /// <summary>
        /// 报表相关操作类
        /// </summary>
        public partial class FinanceReport
        {
            #region 产品销售表
            /// <summary>
            /// 按天统计产品销售
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="beginIndex">开始位置</param>
            /// <param name="pageSize">每页显示量</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual DataTable GetProductsSaleReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;
                try
                {
                    // Product reports filter on [Status]>0, which keeps status 1 rows that the
                    // order-amount reports leave out.
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>0" : " and [Status]>0";

                    string provider = SitePublicFunction.GetDataProvider(out erMsg);
                    string dateCase = string.Empty;

                    if (provider == "mssql")
                    {
                        dateCase = "convert(date,[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date(`DateTime`)";
                    }
                    else
                    {
                        dateCase = "date([DateTime])";
                    }

                    // Each output row is one product, product type, type name and day; the
                    // caller's condition can name only columns of VF8_OrderDetails.
                    condition += " group by [ProductId],[ProductTypeId],TypeName," + dateCase;
                    // ProductId is aliased as Id for the lookup below. Rows are ordered newest day
                    // first, then by product and type, before paging.
                    daOrders = Data.Open("VF8_OrderDetails", new Factory.FieldCollect(new string[] { "ProductId as Id", "[ProductTypeId] as ProductTypeId", dateCase + " as DateTime", "sum(Quantity) as SumOrderNum", "sum(ActualPrice) as SumActualPrice", "sum(StockQty) as StockQty" }), condition, "[DateTime] desc,[ProductId],[ProductTypeId]", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    Data.Close();
                    return null;
                }

                // The table is replaced by whatever AddProductLevelType returns for level 10,
                // before the date and product columns are added.
                daOrders = this.AddProductLevelType(daOrders, 10, out erMsg);
                daOrders.Columns.Add("Year", typeof(int));
                daOrders.Columns.Add("Month", typeof(int));
                daOrders.Columns.Add("Day", typeof(int));
                daOrders.Columns.Add("Unit", typeof(String));
                daOrders.Columns.Add("Price", typeof(String));
                daOrders.Columns.Add("Name", typeof(String));
                daOrders.AcceptChanges();

                foreach (DataRow row in daOrders.Rows)
                {
                    DateTime dt = Shove._Convert.StrToDateTime((row["DateTime"]).ToString(), DateTime.Now.ToString());

                    row["Year"] = dt.Year;
                    row["Month"] = dt.Month;
                    row["Day"] = dt.Day;

                    row["SumActualPrice"] = Math.Round(Shove._Convert.StrToDouble(row["SumActualPrice"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                    // Rows with an empty Id skip the product lookup. Those rows, and rows whose id
                    // is not found in T_Products, keep Name, Unit and Price empty.
                    if (!string.IsNullOrEmpty(row["Id"].ToString()))
                    {
                        DataTable dtTemp = Data.Open("T_Products", new Factory.FieldCollect(new string[] { "Unit", "Price", "AliaName" }), "Id=" + row["Id"].ToString(), "", 0, 0);
                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            row["Name"] = dtTemp.Rows[0]["AliaName"].ToString();
                            row["Unit"] = dtTemp.Rows[0]["Unit"].ToString();
                            // Price is copied as text because the column was added as a string.
                            row["Price"] = dtTemp.Rows[0]["Price"].ToString();
                        }
                    }
                }

                Data.Close();

                daOrders.AcceptChanges();
                return daOrders;
            }

            /// <summary>
            /// 按天统计产品销售
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual long GetProductsSaleReportByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;
                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>0" : " and [Status]>0";

                    string provider = SitePublicFunction.GetDataProvider(out erMsg);
                    string dateCase = string.Empty;

                    if (provider == "mssql")
                    {
                        dateCase = "convert(date,[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date(`DateTime`)";
                    }
                    else
                    {
                        dateCase = "date([DateTime])";
                    }

                    condition += " group by [ProductId],[ProductTypeId],TypeName," + dateCase;
                    // Counts product, type and day groups under the same filter; this is the total
                    // used to page the daily product report.
                    daOrders = Data.Open("(select ProductId from VF8_OrderDetails where " + condition + ") as x", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), "", string.Empty, 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                Data.Close();

                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    return 0;
                }

                return Shove._Convert.StrToLong(daOrders.Rows[0]["RowCount"].ToString(), 0);
            }
            #endregion

            #region 产品分类销售表
            /// <summary>
            /// 按天统计产品分类销售
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="beginIndex">开始位置</param>
            /// <param name="pageSize">每页显示量</param>
            /// <param name="erMsg">异常信息</param>
            /// <returns>数据集</returns>
            public virtual DataTable GetProductCategoryReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Factory Data = new FactoryManager().factory;
                DataTable daOrders = null;

                // The condition packs a filter and a level as "filter,level", split on every
                // comma, with only the first piece kept as the filter. So the filter cannot
                // contain a comma. For example, "[ProductId]>0,2" gives the filter
                // "a.[ProductId]>0" and level 2, and an empty string gives no filter and level 1.
                string[] strArray = condition.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                condition = strArray.Length > 0 && strArray[0] != null ? "a." + strArray[0] : string.Empty;
                // A missing or non-numeric level becomes 1.
                int level = strArray.Length > 1 ? Shove._Convert.StrToInt(strArray[1], 1) : 1;

                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "a.[Status]>0" : " and a.[Status]>0";

                    string provider = SitePublicFunction.GetDataProvider(out erMsg);
                    string dateCase = string.Empty;

                    if (provider == "mssql")
                    {
                        // The date expressions carry the a. alias because the detail view is
                        // joined with T_ProductTypes in the query below.
                        dateCase = "convert(date,a.[DateTime])";
                    }
                    else if (provider == "mysql")
                    {
                        dateCase = "date(a.`DateTime`)";
                    }
                    else
                    {
                        dateCase = "date(a.[DateTime])";
                    }

                    //选定的分类
                    string ids = string.Empty;
                    // ids holds the parent ids whose children become the report groups. Level 1
                    // uses -1, so the groups are the types whose ParentId is -1. Level 2 gathers
                    // the top-level types, those with ParentId null or -1, so their children
                    // become the groups. Level 3 and above gather those children, making the
                    // grandchildren the groups; no deeper step exists.
                    if (level == 1)
                    {
                        ids = "-1";
                    }
                    else if (level > 1)
                    {
                        DataTable dtTemp = Data.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "Id" }), "ParentId is null or ParentId=-1", "", 0, 0);
                        foreach (DataRow row in dtTemp.Rows)
                        {
                            ids += "," + row["Id"].ToString();
                        }
                        ids = ids.TrimStart(',');

                        if (level > 2)
                        {
                            string[] firstLevels = ids.Split(',');
                            ids = string.Empty;

                            foreach (string id in firstLevels)
                            {
                                DataTable dtTempSec = Data.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "Id" }), "ParentId=" + id, "", 0, 0);
                                foreach (DataRow row in dtTempSec.Rows)
                                {
                                    ids += "," + row["Id"].ToString();
                                }
                            }

                            ids = ids.TrimStart(',');
                        }
                    }
                    string leftJoin = string.Empty;
                    // A group category b is matched to every summed row whose type has ",b.Id," in
                    // its ParentIDList. The commas on both sides stop id 1 from matching id 12,
                    // and each provider needs its own way of joining strings.
                    if (provider == "sqlite")
                    {
                        leftJoin = "a.ParentIDList like '%,' || b.Id || ',%'";
                    }
                    else if (provider == "mysql")
                    {
                        leftJoin = "a.ParentIDList like concat('%,',b.Id,',%')";
                    }
                    else if (provider == "mssql")
                    {
                        leftJoin = "a.ParentIDList like '%,'+rtrim(convert(nchar,b.Id))+',%'";
                    }

                    // The innermost query sums quantity, price and stock per product type and day.
                    // The middle step pairs each sum with every group-level category found in its
                    // ancestor list. The outer query sums again per group and day and exposes the
                    // group id as both ProductTypeId and Id.
                    string strSource = @"(
                            select 
                                GroupType as ProductTypeId,GroupType as Id,GroupName,sum(SumOrderNum) as SumOrderNum,sum(SumActualPrice) as SumActualPrice,sum(StockQty) as StockQty,DateTime
                            from 
                                (
                                    select a.*,b.Id as GroupType,b.Name as GroupName 
                                    from 
                                        (
		                                select 
                                            sum(a.Quantity) as SumOrderNum,sum(a.ActualPrice) as SumActualPrice,sum(a.StockQty) as StockQty,b.ParentIDList," + dateCase + @" as DateTime
		                                from VF8_OrderDetails as a,T_ProductTypes as b
		                                where a.ProductTypeId=b.Id and " + condition + @"
		                                group by [ProductTypeId],b.ParentIDList," + dateCase + @"
	                                    ) as a,
                                        T_ProductTypes as b
	                                    where " + leftJoin + " and b.ParentId in (" + ids + @")
                                ) as x
                            group by GroupType,GroupName,[DateTime]) as x";


                    // No extra filter is passed because the filter already sits inside the source.
                    // Paging applies to the grouped result, ordered by group and then newest day.
                    daOrders = Data.Open(strSource, null, "", "ProductTypeId,[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    Data.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                Data.Close();

                if (daOrders == null || daOrders.Rows.Count == 0)
                {
                    return null;
                }

                // The requested level goes through a string round trip that returns the same
                // number; AddProductLevelType gets that level.
                daOrders = this.AddProductLevelType(daOrders, Shove._Convert.StrToInt(level.ToString(), 1), out erMsg);

                daOrders.Columns.Add("Year", typeof(int));
                daOrders.Columns.Add("Month", typeof(int));
                daOrders.Columns.Add("Day", typeof(int));
                daOrders.Columns.Add("SumProductsNum", typeof(int));
                daOrders.AcceptChanges();

                foreach (DataRow row in daOrders.Rows)
                {
                    DateTime dt = Shove._Convert.StrToDateTime(row["DateTime"].ToString(), DateTime.Now.ToString());

                    row["Year"] = dt.Year;
                    row["Month"] = dt.Month;
                    row["Day"] = dt.Day;

                    row["SumActualPrice"] = Math.Round(Shove._Convert.StrToDouble(row["SumActualPrice"].ToString(), 0), 2, MidpointRounding.AwayFromZero);

                    // SumProductsNum counts the distinct products sold under the same filter whose
                    // type lists the group id in its ParentIDList. The a. prefix on the filter
                    // still fits because the detail view is aliased a again.
                    if (!string.IsNullOrEmpty(row["Id"].ToString()))
                    {
                        DataTable dtTemp = Data.Open(
                            @"(
                            select 1 
                            from VF8_OrderDetails as a 
                            where " + condition + @" and ProductId in (select Id from T_Products where TypeId in (select Id from T_ProductTypes where ParentIDList like '%," + row["ProductTypeId"].ToString() + ",%')) " + @" 
                            group by ProductId) as x", new Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), "", "", 0, 0);

                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            row["SumProductsNum"] = dtTemp.Rows[0]["RowCount"].ToString();
                        }
                    }
                }

                // The connection closes again after the per-row counting queries; AcceptChanges
                // then clears the pending edits on the returned rows.
                Data.Close();

                daOrders.AcceptChanges();
                return daOrders;
            }
            #endregion
        }
    }
    #endregion
}
