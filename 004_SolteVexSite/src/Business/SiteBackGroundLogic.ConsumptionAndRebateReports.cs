/*
 * Builds the back-office finance reports by composing SQL text and running it through the database
 * factory. The reports cover product-type counts, a one-row user transaction summary for a date
 * range, paged order details, per-user consumption and points, and business rebate totals. Most
 * reports come as a pair: a paged DataTable query and a count query that must apply the same
 * filter and grouping so the page count matches the rows. Every method opens its own factory and
 * closes it on both the success and failure paths. Failures are logged through
 * SitePublicFunction.RecordError and returned as null or 0. User and ProductDiscount keep an
 * optional shared factory and a transaction flag for later calls.
 */
using System;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using System.Linq;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        #region 财务报表
        /// <summary>
        /// 财务报表统计
        /// </summary>
        public partial class FinanceReport
        {
            #region 线路产品类别统计
            /// <summary>
            /// 按查询条件取得线路产品统计行数
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果行数</returns>
            public virtual long GetProductCategoryReportByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                // Each call gets its own factory from FactoryManager, and every exit path below
                // closes it.
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable _dt = null;
                // Strips every parenthesis and qualifies the bare column names so the caller's
                // filter fits the join below, where a is the order detail view and b is the
                // product view; for example "([TypeId]=5)" becomes "b.[TypeId]=5". Parentheses
                // inside literal values are removed too.
                condition = condition.Replace("(", "").Replace(")", "").Replace("[DeviceType]", "a.[DeviceType]").Replace("[DateTime]", "a.[DateTime]").Replace("[TypeId]", "b.[TypeId]");
                string[] types = condition.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int typeLevel = types.Length > 1 ? _Convert.StrToInt(types[1], 1) : 1;
                try
                {
                    // Only detail rows whose status is above 1 are counted; the "and" is added
                    // only when the caller already supplied a filter.
                    condition += string.IsNullOrEmpty(condition) ? "a.[Status]>1" : " and a.[Status]>1";
                    //数据库类型
                    string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
                    // The date expression cuts DateTime down to a calendar day in each provider's
                    // own syntax, so the grouping below yields one row per product type per day
                    // rather than per timestamp.
                    string dt = string.Empty;
                    if (dataProvider == "mssql")
                    {
                        dt = "convert(date,a.[DateTime])";
                    }
                    else if (dataProvider == "mysql")
                    {
                        dt = "date(a.`DateTime`)";
                    }
                    else
                    {
                        dt = "date(a.[DateTime])";
                    }

                    string wheretype = string.Empty;
                    if (typeLevel == 1)
                    {
                        wheretype = "-1";
                    }
                    else
                    {
                        if (typeLevel > 1)
                        {
                            DataTable dt1 = f.Open("T_ProductTypes", new Factory.FieldCollect("Id"), "ParentId is null or ParentId=-1", "", 0, 0);
                            foreach (DataRow dr1 in dt1.Rows)
                            {
                                wheretype += "," + dr1["Id"].ToString();
                            }
                        }
                        wheretype = wheretype.TrimStart(new char[] { ',' });
                        if (typeLevel > 2)
                        {
                            string[] pts = wheretype.Split(new char[] { ',' });
                            wheretype = string.Empty;
                            foreach (string pt in pts)
                            {
                                DataTable dt2 = f.Open("T_ProductTypes", new Factory.FieldCollect("Id"), "ParentId=" + pt, "", 0, 0);
                                foreach (DataRow dr2 in dt2.Rows)
                                {
                                    wheretype += "," + dr2["Id"].ToString();
                                }
                            }
                            wheretype = wheretype.TrimStart(new char[] { ',' });
                        }
                    }

                    // Derived table that sums quantity, actual price and stock per product type
                    // and day. The outer query only counts its rows, so the result is the number
                    // of type/day groups and not the number of order lines.
                    string tablename = @"(
										select 
											sum(a.Quantity) as SumOrderNum,
											sum(a.ActualPrice) as SumActualPrice,
											sum(a.StockQty) as StockQty,
											b.TypeId as ProductTypeId,
                                            b.TypeId as Id,
											b.MasterId as MasterId,
											" + dt + @" as DateTime,
											b.TypeName as GroupName
										from VF8_OrderDetails as a,VT_Products as b
										where a.ProductId=b.Id and " + condition + @"
										group by TypeId,[DateTime]
							        ) as a";
                    // Passing 0, 0 as the paging arguments asks for the single count row with no
                    // paging.
                    _dt = f.Open(tablename, new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    // A failure returns 0, the same value as an empty result, so callers can only
                    // tell the two apart by checking erMsg.
                    erMsg = ex.ToString();
                    f.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }
                f.Close();
                if (_dt == null || _dt.Rows.Count == 0)
                {
                    return 0;
                }
                // A missing or non-numeric count converts to the default 0.
                return _Convert.StrToLong(_dt.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 增加线路级别类型
            /// </summary>
            /// <param name="dt">数据源</param>
            /// <param name="level">线路级别深度</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>转换后的数据</returns>
            private DataTable AddProductLevelType(DataTable dt, int level, out string erMsg)
            {
                erMsg = string.Empty;
                // A null source table is passed back unchanged as null, without touching the
                // database.
                if (dt == null)
                {
                    return null;
                }
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable _dt = null;
                try
                {
                    // Loads the whole product type table once, so the parent walk below runs as
                    // in-memory Select calls instead of one query per row.
                    _dt = f.Open("T_ProductTypes", null, "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    f.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                f.Close();
                // The InTypePath column is added before the empty-type check, so the returned
                // table always has it even when no types exist.
                dt.Columns.Add("InTypePath", Type.GetType("System.String"));
                dt.AcceptChanges();
                if (_dt == null || _dt.Rows.Count == 0)
                {
                    return dt;
                }
                // The caller's sort expression is saved here and restored before returning, so the
                // sort used in this method does not leak out.
                string oldsort = dt.DefaultView.Sort;
                dt.DefaultView.Sort = "ProductTypeId";
                dt = dt.DefaultView.Table;

                // The sentinel value never equals a real id, so the first row always triggers a
                // lookup. After that, the computed types array is reused while consecutive rows
                // keep the same ProductTypeId.
                string temp = "anything";
                string typepath = string.Empty;
                string[] types = new string[] { };
                foreach (DataRow dr in dt.Rows)
                {
                    typepath = string.Empty;
                    string ProductTypeId = dr["ProductTypeId"].ToString();
                    if (!string.IsNullOrEmpty(ProductTypeId))
                    {
                        if (ProductTypeId != temp)
                        {
                            temp = ProductTypeId;
                            // Walks from the row's type up through ParentId, prepending each Name.
                            // For example, type 7 "C" with parent 3 "B" with parent 1 "A" and an
                            // empty parent gives "A,B,C,". The walk stops when ParentId is empty
                            // or matches no row, for example -1.
                            DataRow[] drs = _dt.Select("Id=" + ProductTypeId);
                            int i = 0;
                            while (drs.Length > 0)
                            {
                                ProductTypeId = drs[0]["ParentId"].ToString();
                                typepath = drs[0]["Name"].ToString() + "," + typepath;
                                drs = string.IsNullOrEmpty(ProductTypeId) ? new DataRow[0] : _dt.Select("Id=" + ProductTypeId);
                                // Caps the climb at level + 2 lookups, so a ParentId chain that
                                // loops back on itself cannot spin forever.
                                if (i > level) break;
                                i++;
                            }
                            // RemoveEmptyEntries drops the empty piece left by the trailing comma,
                            // so types holds only names, ordered from root to leaf.
                            types = typepath.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        // Joins at most the first level names from the root with "/", for example
                        // "A/B" for level 2 on A,B,C. If the path is shorter than level, the loop
                        // stops early.
                        for (int i = 1; i <= level; i++)
                        {
                            if (i > types.Length)
                            {
                                break;
                            }
                            dr["InTypePath"] = string.IsNullOrEmpty(dr["InTypePath"].ToString()) ? (types[i - 1]).Trim() : dr["InTypePath"].ToString() + "/" + (types[i - 1]).Trim();
                        }
                    }
                }
                // Accepts the InTypePath edits so the table returns with no pending row changes.
                dt.AcceptChanges();

                dt.DefaultView.Sort = oldsort;
                return dt;
            }
            #endregion

            #region CRM用户交易统计

            #region 用户交易统计

            /// <summary>
            /// 按查询条件取得用户交易行信息
            /// </summary>
            /// <param name="beginDate">开始日期</param>
            /// <param name="endDate">结束日期</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果</returns>
            public virtual DataTable GetUserTransactionReportByCondition(DateTime beginDate, DateTime endDate, out string erMsg)
            {
                erMsg = string.Empty;
                // The range uses BETWEEN, so both ends are inclusive. The same text filters users
                // by registration DateTime and orders by order DateTime, so both tables must
                // expose a [DateTime] column.
                string condition = "[DateTime] between '" + SitePublicFunction.FormatDateTimeToString(beginDate) + "' and '" + SitePublicFunction.FormatDateTimeToString(endDate) + "'";
                // The result is always a fixed-schema table with exactly one summary row, built in
                // memory rather than read from the database.
                DataTable _dt = new DataTable();
                _dt.Columns.Add("Id", typeof(Int32));
                _dt.Columns.Add("Year", typeof(Int32));
                _dt.Columns.Add("Month", typeof(Int32));
                _dt.Columns.Add("Day", typeof(Int32));
                _dt.Columns.Add("NewUsersNum", typeof(Int16));
                _dt.Columns.Add("TransactionUsersNum", typeof(Int16));
                _dt.Columns.Add("TransactionRate", typeof(string));
                _dt.Columns.Add("TransactionNum", typeof(Int16));
                _dt.Columns.Add("NewUsersConsumer", typeof(Int16));
                _dt.Columns.Add("NewUsersRate", typeof(string));
                _dt.Columns.Add("OldUsersRate", typeof(string));
                _dt.Columns.Add("TotalMoneySum", typeof(double));
                _dt.Columns.Add("EachConsumer", typeof(double));
                _dt.Columns.Add("EachUserMoney", typeof(double));
                _dt.Columns.Add("EachUserNum", typeof(double));
                _dt.Columns.Add("UsersNum", typeof(double));
                _dt.AcceptChanges();

                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable dt = null;
                DataRow dr = _dt.NewRow();
                try
                {
                    dr["Id"] = 1;
                    dr["Year"] = beginDate.Year;
                    // Month is set to 0 when begin and end fall on the same month and day (the
                    // year is not compared), and Day is set to 0 whenever the day of month
                    // matches. For example, a range that starts and ends on day 1 of different
                    // months keeps the month but sets Day to 0.
                    if (beginDate.Month == endDate.Month && beginDate.Day == endDate.Day)
                    {
                        dr["Month"] = 0;
                    }
                    else
                    {
                        dr["Month"] = beginDate.Month;
                    }
                    if (beginDate.Day == endDate.Day)
                    {
                        dr["Day"] = 0;
                    }
                    else
                    {
                        dr["Day"] = beginDate.Day;
                    }

                    //新增用户数
                    dt = f.Open("T_Users", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                    // Returning from inside the try still runs the finally block, so the factory
                    // is closed on these early exits.
                    if (dt == null || dt.Rows.Count == 0) { return null; }
                    dr["NewUsersNum"] = dt.Rows[0]["RowCount"];

                    //总用户数
                    dt = f.Open("T_Users", new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0) { return null; }
                    long UsersNum = _Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);

                    //交易用户数
                    int TransactionUserNum = 0;
                    // Counts distinct buyers among orders with status above 0. Unlike the other
                    // queries, an empty result here leaves 0 instead of aborting the report.
                    dt = f.Open("F8_Orders", new Factory.FieldCollect("count(distinct UserId) as [RowCount]"), condition + " and Status >0", "", 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        TransactionUserNum = _Convert.StrToInt(dt.Rows[0]["RowCount"].ToString(), 0);
                    }
                    dr["TransactionUsersNum"] = TransactionUserNum;

                    //交易用户比率
                    if (UsersNum == 0)
                    {
                        dr["TransactionRate"] = "0%";
                    }
                    else
                    {
                        double TransactionUserRate = (double)(TransactionUserNum) / (double)(UsersNum) * 100;
                        dr["TransactionRate"] = (System.Math.Round(TransactionUserRate, 2, MidpointRounding.AwayFromZero)).ToString() + "%";
                    }

                    //交易单数
                    dt = f.Open("F8_Orders", new Factory.FieldCollect("count(1) as [RowCount],sum(ActualTotalMoney) as Money"), condition + " and Status >0", "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0) { return null; }
                    long TransactionOrdersSum = _Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
                    dr["TransactionNum"] = TransactionOrdersSum;

                    //交易总额
                    double TransactionNum = System.Math.Round(_Convert.StrToDouble(dt.Rows[0]["Money"].ToString(), 0), 2, MidpointRounding.AwayFromZero);

                    //新增用户交易数
                    dt = f.Open("F8_Orders", new Factory.FieldCollect("count(1) as [RowCount],sum(ActualTotalMoney) as Money"), condition + " and Status >0 and UserId in (select Id from T_Users where " + condition + ")", "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0) { return null; }
                    dr["NewUsersConsumer"] = dt.Rows[0]["RowCount"];

                    //新增用户交易额比率
                    double NewUsersTransactionTotalMoney = _Convert.StrToDouble(dt.Rows[0]["Money"].ToString(), 0);
                    // With no sales, both shares show "0%". Otherwise, new-user money of 250 out
                    // of 1000 gives "25%" and old users get "75%". The old share is always 100
                    // minus the rounded new share, so the two always add up to 100.
                    if (TransactionNum == 0)
                    {
                        dr["NewUsersRate"] = "0%";
                        dr["OldUsersRate"] = "0%";
                    }
                    else
                    {
                        double rate = (NewUsersTransactionTotalMoney / TransactionNum) * 100;
                        rate = System.Math.Round(rate, 2, MidpointRounding.AwayFromZero);
                        dr["NewUsersRate"] = rate.ToString() + "%";
                        dr["OldUsersRate"] = (100 - rate).ToString() + "%";
                    }

                    //总金额
                    dr["TotalMoneySum"] = TransactionNum;

                    //客单价
                    if (TransactionOrdersSum == 0)
                    {
                        dr["EachConsumer"] = 0;
                    }
                    else
                    {
                        double EachConsumer = TransactionNum / (double)(TransactionOrdersSum);
                        dr["EachConsumer"] = System.Math.Round(EachConsumer, 2, MidpointRounding.AwayFromZero);
                    }

                    //人均交易次数
                    //人均交易金额
                    if (TransactionUserNum == 0)
                    {
                        dr["EachUserNum"] = 0;
                        dr["EachUserMoney"] = 0;
                    }
                    else
                    {
                        double EachUserNum = (double)(TransactionOrdersSum) / (double)(TransactionUserNum);
                        dr["EachUserNum"] = System.Math.Round(EachUserNum, 2, MidpointRounding.AwayFromZero);
                        double EachUserMoney = TransactionNum / (TransactionUserNum);
                        dr["EachUserMoney"] = System.Math.Round(EachUserMoney, 2, MidpointRounding.AwayFromZero);
                    }
                }
                catch (Exception ex)
                {
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                finally
                {
                    f.Close();
                }
                // The summary row is added only after every query has succeeded, so a failure
                // never returns a half-filled row.
                _dt.Rows.Add(dr);
                _dt.AcceptChanges();
                if (_dt.Rows.Count == 0)
                {
                    return null;
                }
                return _dt;
            }

            #endregion

            #endregion

            #region 交易明细

            /// <summary>
            /// 按查询条件取得交易明细信息列表
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="beginIndex">起始数</param>
            /// <param name="pageSize">页大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果列表</returns>
            public virtual DataTable GetOrderDetailsByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable dt = null;
                try
                {
                    // Both overloads append the same Status>1 filter, so the paged rows and the
                    // row count always describe the same set.
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";
                    // Rows come newest OrderId first. beginIndex and pageSize are handed to the
                    // factory to pick the page.
                    dt = f.Open("VF8_OrderDetails", null, condition, "[OrderId] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    // The factory is closed before logging, so the connection is released even if
                    // logging throws.
                    f.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                f.Close();
                return dt;
            }

            /// <summary>
            /// 按查询条件取得交易明细信息行数
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果行数</returns>
            public virtual long GetOrderDetailsByCondition(string condition, out string erMsg)
            {
                // This count overload must keep the same filter as the paged overload above, so a
                // grid's page count matches its rows.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable _dt = null;
                try
                {
                    condition += string.IsNullOrEmpty(condition) ? "[Status]>1" : " and [Status]>1";
                    _dt = f.Open("VF8_OrderDetails", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    f.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }
                f.Close();
                if (_dt == null || _dt.Rows.Count == 0)
                {
                    return 0;
                }
                return _Convert.StrToLong(_dt.Rows[0]["RowCount"].ToString(), 0);
            }

            #endregion

            #region 用户消费统计

            /// <summary>
            /// 获取去除重复值的Table行数
            /// </summary>
            /// <param name="drs">数据集</param>
            /// <param name="FieldNames">字段名</param>
            /// <returns>标的行数</returns>
            private int GetDistincts(DataRow[] drs, string FieldNames)
            {
                // An empty array returns 0 without reading the field.
                if (drs.Length < 1)
                    return 0;
                int DistRows = 0;
                // Seen values are stored as a comma-delimited string, and each candidate is
                // searched with commas on both sides so "2" does not match inside "12". For
                // example, values 12, 3, 12 build ",12,3," and return 2.
                string hashstr = ",";
                string tmpstr = "";
                foreach (DataRow dr in drs)
                {
                    tmpstr = dr[FieldNames].ToString() + ",";
                    if (hashstr.IndexOf("," + tmpstr) < 0)
                    {
                        DistRows++;
                        hashstr += tmpstr;
                    }
                }
                return DistRows;
            }

            /// <summary>
            /// 按查询条件取得用户消费统计信息列表
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="beginIndex">起始数</param>
            /// <param name="pageSize">页大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果列表</returns>
            public virtual DataTable GetUserConsumptionReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                // Sums money and points per user; the columns added next choose the extra grouping
                // key.
                Factory.FieldCollect fields = new Factory.FieldCollect(
                    "UserId as Id",
                    "UserName as Name",
                    "sum(TotalMoney) as TotalMoney",
                    "sum(ActualTotalMoney) AS ActualTotalMoney",
                    "sum(UsedIntegral) AS UsedIntegral",
                    "sum(ProduceIntegral) AS ProduceIntegral");

                string totring = string.Empty;
                // The condition must be non-null here, because Contains runs before the empty
                // check further down. Sites with Industry 6 group by product type, and so does any
                // filter that mentions ProductType=; all other cases group by order type.
                if (condition.Contains("ProductType=") || SitePublicValue.SiteInfo.Industry == 6)
                {
                    // pType keeps the raw product type number, and ProductType carries the text
                    // label for codes 1 to 6. Any other code yields NULL.
                    fields.Add("ProductType as pType,case when ProductType=1 then '线路订单' when ProductType=2 then '酒店订单' when ProductType=3 then '机票订单' when ProductType=4 then '签证订单' when ProductType=5 then '其他订单' when ProductType=6 then '自主订单' end as ProductType");
                    totring = " group by UserId,UserName,ProductType";
                }
                else
                {
                    fields.Add("CASE WHEN OrderType=1 THEN '普通订单' WHEN OrderType=2 THEN '团购订单' WHEN OrderType=3 THEN '秒杀订单' END AS OrderType");
                    totring = " group by UserId,UserName,OrderType";
                }
                // The caller's filter is wrapped in parentheses so an OR inside it cannot escape
                // the Status > 0 restriction.
                condition = string.IsNullOrEmpty(condition) ? "[Status] > 0" : "(" + condition + ") and [Status] > 0";
                try
                {
                    // The GROUP BY clause is appended to the condition text, so it follows the
                    // WHERE filter in the generated statement.
                    dt = f.Open("VF8_Orders", fields, condition + totring, "", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    f.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                f.Close();
                return dt;
            }

            /// <summary>
            /// 按查询条件取得用户消费统计信息行数
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果行数</returns>
            public virtual long GetUserConsumptionReportByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;

                // Chooses the same grouping as the paged overload, but tolerates a null condition.
                // If the two rules ever differ, the count no longer matches the pages.
                string totring = ((!string.IsNullOrEmpty(condition) && condition.Contains("ProductType=")) || SitePublicValue.SiteInfo.Industry == 6) ? " group by UserId,UserName,ProductType" : " group by UserId,UserName,OrderType";
                condition = string.IsNullOrEmpty(condition) ? "[Status] > 0" : "(" + condition + ") and [Status] > 0";
                condition += totring;
                try
                {
                    // The inner select returns one row per group, so counting it gives the number
                    // of user/type groups, which is the row count of the paged overload.
                    dt = f.Open("(select UserId from VF8_Orders where " + condition + ") as a", new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    f.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }
                f.Close();
                if (dt == null || dt.Rows.Count == 0)
                {
                    return 0;
                }
                return _Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            }

            #region 用户消费统计统计

            /// <summary>
            /// 用户消费统计列表统计
            /// </summary>
            /// <param name="beginIndex">开始数</param>
            /// <param name="pageSize">页面大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>用户消费统计列表</returns>
            public virtual DataTable GetUserConsumptionOutOrder(int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;

                // Per-order columns come first. The Order-prefixed columns carry the user's totals
                // over all orders, so every order line of a user repeats the same totals.
                Factory.FieldCollect fields = new Factory.FieldCollect(
                    "UserId as UserId",
                    "UserName as UserName",
                    "OrderTotallMoney as OrderTotallMoney",
                    "OrderActualTotalMoney as OrderActualTotalMoney",
                    "OrderUsedIntegral as OrderUsedIntegral",
                    "OrderProduceIntegral as OrderProduceIntegral",
                    "OrderNo as OrderNo",
                    "[DateTime] as DateTime");
                // Both branches alias their label as OrderType, so callers see a single column
                // name whichever type drives it.
                if (SitePublicValue.SiteInfo.Industry == 6)
                {
                    fields.Add("case when ProductType=1 then '线路订单' when ProductType=2 then '酒店订单' when ProductType=3 then '机票订单' when ProductType=4 then '签证订单' when ProductType=5 then '其他订单' when ProductType=6 then '自主订单' end as OrderType");
                }
                else
                {
                    fields.Add("CASE WHEN OrderType=1 THEN '普通订单' when OrderType=2 THEN '团购订单' when OrderType=3 then '秒杀订单' END AS OrderType");
                }

                fields.Add(
                    "ProductNames as ProductNames",
                    "TotalMoney as TotalMoney",
                    "ActualTotalMoney as ActualTotalMoney",
                    "UsedIntegral as UsedIntegral",
                    "ProduceIntegral as ProduceIntegral");

                // Each order with status above 0 is joined to that user's sums over all of their
                // F8_Orders rows with status above 0. A user with no matching sums gets NULL
                // totals through the left join.
                string table = @"
                (select 
                    a.UserId as UserId,
                    a.UserName as UserName,
                    b.TotalMoney as OrderTotallMoney,
                    b.ActualTotalMoney as OrderActualTotalMoney,
                    b.UsedIntegral as OrderUsedIntegral,
                    b.ProduceIntegral as OrderProduceIntegral,
                    a.OrderNo as OrderNo,
                    a.[DateTime] as DateTime,
                    a.[ProductType] as ProductType,
                    a.[OrderType] as OrderType,
                    a.ProductNames as ProductNames,
                    a.TotalMoney as TotalMoney,
                    a.ActualTotalMoney as ActualTotalMoney,
                    a.UsedIntegral as UsedIntegral,
                    a.ProduceIntegral as ProduceIntegral
                    from VF8_Orders as a
                    left join (select UserId,sum(TotalMoney) as TotalMoney,sum(ActualTotalMoney) as ActualTotalMoney,sum(UsedIntegral) as UsedIntegral,sum(ProduceIntegral) as ProduceIntegral from F8_Orders where [Status] > 0 group by UserId) as b on b.UserId=a.UserId
                    where a.[Status] > 0
                ) as x";
                try
                {
                    // No filter is applied, and rows are ordered by UserId so all of a user's
                    // orders appear together on a page.
                    dt = f.Open(table, fields, "", "UserId", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    f.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                f.Close();
                return dt;
            }


            /// <summary>
            /// 用户积分获取统计列表统计
            /// </summary>
            /// <param name="beginIndex">开始数</param>
            /// <param name="pageSize">页面大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>用户积分统计列表</returns>
            public virtual DataTable GetUserConsumptionOutIntegral(int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                // Each points record is joined to that user's lifetime points totals (d), the
                // user's name (a), and the user's order money totals over orders with status above
                // 0 (c). All joins are left joins, so points rows without a user or orders still
                // appear, with NULLs.
                string table = @"
                        (select 
                            a.Id as UserId,
                            a.[Name] as UserName,
                            c.TotalMoney as OrderTotallMoney,
                            c.ActualTotalMoney as OrderActualTotalMoney,
                            d.OutIntegral as OrderOutIntegral,
                            d.InComeIntegral as OrderInComeIntegral,
                            b.[DateTime] as DateTime,
                            b.OutIntegral as OutIntegral,
                            b.InComeIntegral as InComeIntegral,
                            b.Description as Description
                        from VF8_UserIntegral as b
                        left join (select UserId,sum(OutIntegral) as OutIntegral,sum(InComeIntegral) as InComeIntegral from VF8_UserIntegral group by UserId) as d on b.UserId=d.UserId
                        left join T_Users as a on b.UserId=a.Id
                        left join (select UserId,sum(TotalMoney) as TotalMoney,sum(ActualTotalMoney) as ActualTotalMoney from F8_Orders where [Status] > 0 group by UserId) as c on b.UserId=c.UserId) as x
                ";
                try
                {
                    // Sorting by user name and then by time keeps each user's points history
                    // together and in order.
                    dt = f.Open(table, null, "", "UserName,[DateTime]", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    f.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                f.Close();
                return dt;
            }
            #endregion
            #endregion

            #region 返利统计

            /// <summary>
            /// 按查询条件获取商机返利统计信息
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="beginIndex">起始数</param>
            /// <param name="pageSize">页大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果列表</returns>
            public virtual DataTable GetRebateReportByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {
                    // Builds a year-month key in each provider's syntax, such as a seven-character
                    // "yyyy-MM" text, so rebates are summed per business per month. An unknown
                    // provider groups by the raw DateTime, giving one group per timestamp.
                    string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
                    string table = string.Empty;
                    if (dataProvider == "mssql")
                    {
                        table = "CONVERT(nchar(7),[DateTime],120)";
                    }
                    else if (dataProvider == "mysql")
                    {
                        table = "DATE_FORMAT(DateTime,'%Y-%m')";
                    }
                    else if (dataProvider == "sqlite")
                    {
                        table = "strftime('%Y-%m',[DateTime])";
                    }
                    else
                    {
                        table = "[DateTime]";
                    }
                    // The alias is added for the select list and then removed again with Replace
                    // in the GROUP BY, which needs the bare expression.
                    table += string.IsNullOrEmpty(table) ? "" : " as DateTime";
                    if (!string.IsNullOrEmpty(condition))
                    {
                        // A filter that mentions Name= is treated as a user filter and moved into
                        // a subquery on T_Users, matched by UserId. Any other filter is used
                        // directly on the detail view.
                        if (condition.Contains("Name="))
                        {
                            condition = "WHERE UserId IN (SELECT Id FROM T_Users WHERE " + condition + ")";
                        }
                        else
                        {
                            condition = "WHERE " + condition;
                        }
                    }
                    // The derived table gives one row per BusinessId and month with the summed
                    // quantity and rebate money. Paging is applied to this grouped result.
                    dt = factory.Open(@"(SELECT BusinessId AS Id," + table + @",sum(Quantity) AS SumSalesQuantity,
                                        sum(RebateMoney) AS SumRebateMoney 
                                        FROM VF8_OrderDetails " + condition + @"
                                        GROUP BY BusinessId," + table.Replace(" as DateTime", "") + @") AS a", null, "", "", beginIndex, pageSize); ;
                    // An empty page returns null rather than an empty table.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        return null;
                    }
                    // These columns are filled in memory for each row after the query.
                    dt.Columns.Add("UsersName", Type.GetType("System.String"));
                    dt.Columns.Add("Year", Type.GetType("System.Int32"));
                    dt.Columns.Add("Month", Type.GetType("System.Int32"));
                    dt.Columns.Add("GroupName", Type.GetType("System.String"));
                    foreach (DataRow row in dt.Rows)
                    {
                        // Year and Month come from parsing the grouped month text. If the text
                        // cannot be converted, the fallback is the current time.
                        DateTime dttime = _Convert.StrToDateTime(row["DateTime"].ToString(), DateTime.Now.ToString());
                        row["Year"] = dttime.Year;
                        row["Month"] = dttime.Month;
                        if (!string.IsNullOrEmpty(row["Id"].ToString()))
                        {
                            // The business id is looked up in VT_Users for its name and group, one
                            // query per row on the same open factory, so the cost grows with page
                            // size.
                            DataTable _dt = factory.Open("VT_Users", new Factory.FieldCollect("[Name] as Name", "[GroupName] as GroupName"), "[Id]=" + row["Id"].ToString(), "", 0, 0);
                            if (_dt != null && _dt.Rows.Count != 0)
                            {
                                row["UsersName"] = _dt.Rows[0]["Name"].ToString();
                                row["GroupName"] = _dt.Rows[0]["GroupName"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                factory.Close();
                return dt;
            }

            /// <summary>
            /// 按查询条件获取商机返利统计信息行数
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果行数</returns>
            public virtual long GetRebateReportByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                // The month key and condition rewrite here must match the paged overload exactly,
                // otherwise the count and the pages disagree.
                string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
                string table = string.Empty;
                if (dataProvider == "mssql")
                {
                    table = "CONVERT(nchar(7),[DateTime],120)";
                }
                else if (dataProvider == "mysql")
                {
                    table = "DATE_FORMAT(DateTime,'%Y-%m')";
                }
                else if (dataProvider == "sqlite")
                {
                    table = "strftime('%Y-%m',[DateTime])";
                }
                else
                {
                    table = "[DateTime]";
                }
                table += string.IsNullOrEmpty(table) ? "" : " as DateTime";
                if (!string.IsNullOrEmpty(condition))
                {
                    if (condition.Contains("Name="))
                    {
                        condition = "WHERE UserId IN (SELECT Id FROM T_Users WHERE " + condition + ")";
                    }
                    else
                    {
                        condition = "WHERE " + condition;
                    }
                }
                DataTable dt = null;
                Shove.DatabaseFactory.Factory f = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {

                    // Counts the grouped business/month rows instead of raw detail lines.
                    dt = f.Open(@"(SELECT BusinessId AS Id," + table + @",sum(Quantity) AS SumSalesQuantity,
                                        sum(RebateMoney) AS SumRebateMoney 
                                        FROM VF8_OrderDetails " + condition + @"
                                        GROUP BY BusinessId," + table.Replace(" as DateTime", "") + @") AS a", new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    f.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }
                f.Close();
                if (dt == null || dt.Rows.Count == 0)
                {
                    return 0;
                }
                return _Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 按查询条件获取商机返利统计信息
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="beginIndex">起始数</param>
            /// <param name="pageSize">页大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果列表</returns>
            public virtual DataTable GetRebateReportByConditionMonth(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {

                    // Reads the rebate totals table directly, with UserId also exposed as Id so
                    // the lookup below and callers can use one key name.
                    dt = factory.Open("F8_RebateTotall", new Factory.FieldCollect("UserId as Id,*"), condition, "", beginIndex, pageSize);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        return null;
                    }
                    // GroupName is added in memory and filled from VT_Users with one query per
                    // row. Rows with an empty Id, or no matching user, keep it empty.
                    dt.Columns.Add("GroupName", Type.GetType("System.String"));
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(row["Id"].ToString()))
                        {
                            DataTable _dt = factory.Open("VT_Users", new Factory.FieldCollect("[GroupName] as [GroupName]"), "[Id]=" + row["Id"].ToString(), "", 0, 0);
                            if (_dt != null && _dt.Rows.Count != 0)
                            {
                                row["GroupName"] = _dt.Rows[0]["GroupName"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                factory.Close();
                return dt;
            }


            /// <summary>
            /// 按查询条件获取商机返利统计信息行数
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果行数</returns>
            public virtual long GetRebateReportByConditionMonth(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                DataTable dt = null;
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {

                    // Uses the same condition as the paged overload, with no grouping, so the
                    // count is a plain row count.
                    dt = factory.Open("F8_RebateTotall", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    factory.Close();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }
                factory.Close();
                if (dt == null || dt.Rows.Count == 0)
                {
                    return 0;
                }
                return _Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            }
            #endregion
        }
        #endregion

        #region 会员管理
        /// <summary>
        /// 会员管理类
        /// </summary>
        public class User
        {
            /// <summary>
            /// Optional shared factory; when it is null, each call works without a shared
            /// connection.
            /// </summary>
            private Factory _factory;
            /// <summary>
            /// The transaction flag is passed to CloseConnection to control how the connection is
            /// closed.
            /// </summary>
            private bool _isOpenTransaction;

            /// <summary>
            /// 初始化新增用户
            /// </summary>
            public User()
            {
            }

            /// <summary>
            /// 初始化新增用户
            /// </summary>
            /// <param name="factory">数据工厂</param>
            /// <param name="isOpenTransaction">是否打开事务</param>
            public User(Factory factory, bool isOpenTransaction)
            {
                // A null factory always forces the transaction flag to false, whatever the caller
                // passed.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                    return;
                }
                _isOpenTransaction = isOpenTransaction;
            }

            /// <summary>
            /// 根据线路编号取得用户
            /// </summary>
            /// <param name="lineId">语句编号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>查询结果</returns>
            public virtual DataRow GetUserByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // The connection comes from FactoryTranscation based on the shared factory, so a
                // caller that supplies a factory can run this lookup inside its own work.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable dt = null;
                try
                {
                    // The lineId value is matched against the user's primary key Id.
                    dt = factory.Open("T_Users", null, "[Id]=" + lineId.ToString(), "", 0, 0);
                }
                catch (Exception ex)
                {
                    // The failure path passes true as the third argument to CloseConnection, while
                    // the success path below passes false.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                // Only the first matching row is returned; when there is no match, the result is
                // null.
                return dt.Rows[0];
            }
            #endregion
        }


        #region 产品折扣
        /// <summary>
        /// 产品折扣设置
        /// </summary>
        public partial class ProductDiscount
        {
            /// <summary>
            /// Optional shared factory, with the same role as in User.
            /// </summary>
            private Factory _factory;
            private bool _isOpenTransaction;

            /// <summary>
            /// 初始化折扣设置
            /// </summary>
            public ProductDiscount()
            {
            }

            /// <summary>
            /// 初始化线路折扣设置
            /// </summary>
            /// <param name="factory">数据工厂</param>
            /// <param name="isOpenTransaction">是否打开事务</param>
            public ProductDiscount(Factory factory, bool isOpenTransaction)
            {
                // As in User, a null factory resets the transaction flag to false.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                    return;
                }
                _isOpenTransaction = isOpenTransaction;
            }
        }
        #endregion
    }
}
