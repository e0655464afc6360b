/*
 * Reads the promoter data behind the back-office CPS pages: a paged list of promoter users from
 * VF8_CPSUsers and a paged totals report from VF8_CPSTotall. Each has a count overload that runs
 * the same condition with count(1), so a pager can work out page numbers. The user methods go
 * through FactoryTranscation with the enclosing instance's factory and transaction flag. The
 * report methods always open and close their own connection. Every method signals failure by
 * returning null or 0 and putting the logged exception text in erMsg.
 */
using System;
using System.Data;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        public partial class CPS
        {
            /// <summary>
            /// 获取推广员用户列表。
            /// </summary>
            /// <param name="condition">取多条记录的条件，不包括关键字where。</param>
            /// <param name="beginIndex">起始取数据的索引。</param>
            /// <param name="pageSize">返回记录数量。</param>        
            /// <param name="erMsg">错误信息。</param>
            public virtual DataTable GetRegisterUserByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                // Joins the shared factory when the instance was built with one. The failure path
                // passes true as the third CloseConnection argument and the success path passes
                // false, so every exit must close through this helper.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable table = null;
                try
                {
                    // condition is used unchanged as the WHERE text. Rows come newest first by
                    // DateTime, starting at beginIndex and limited to pageSize.
                    table = factory.Open("VF8_CPSUsers", (Shove.DatabaseFactory.Factory.FieldCollect)null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                return table;
            }

            /// <summary>
            /// 按条件取得用户数。
            /// </summary>
            /// <param name="condition">查询条件，不包括 WHERE 关键字。不指定条件则返回表中记录总的用户数</param>
            /// <param name="erMsg">错误信息</param>
            public virtual long GetRegisterUserByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable table = null;
                try
                {
                    // Selects only count(1) and passes 0 and 0 for the paging arguments. The
                    // single row's RowCount holds the total for the same condition the paged
                    // overload uses.
                    table = factory.Open("VF8_CPSUsers", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), condition, "", 0, 0);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return 0;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                // A missing table, a missing row or a RowCount that does not parse as a long all
                // give 0. The exception path also returns 0, so check erMsg to tell an empty
                // result from a failure.
                if ((table == null) || (table.Rows.Count == 0))
                {
                    return 0;
                }
                return Shove._Convert.StrToLong(table.Rows[0]["RowCount"].ToString(), 0);
            }
            /// <summary>
            /// 获取推广员总计信息报表
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="beginIndex">起始索引</param>
            /// <param name="pageSize">每页取多少行</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>推广员总计信息报表</returns>
            public virtual DataTable GetCPSStatisticsReport(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                // Opens its own connection instead of the shared factory, so this report reads
                // outside any transaction the instance carries. It must close that connection on
                // every exit.
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable table = null;
                try
                {
                    table = factory.Open("VF8_CPSTotall", (Shove.DatabaseFactory.Factory.FieldCollect)null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception exp)
                {
                    factory.Close();
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return null;
                }
                factory.Close();
                // An empty report returns null rather than an empty table, and erMsg stays empty
                // in that case.
                if (table == null || table.Rows.Count == 0)
                {
                    return null;
                }
                EBOption eBOp = new EBOption();//通信用户分润比例
                // The per-hundred rate comes from the CPS_UserShoppingOneHundredGiveMoney option.
                // This call overwrites erMsg, and a missing option row makes the whole report
                // return null.
                DataRow rowEBOp = eBOp.GetEBOptionRowByKey("CPS_UserShoppingOneHundredGiveMoney", out erMsg);
                if (rowEBOp == null)
                {
                    return null;
                }
                double communicateOptionMoney = Shove._Convert.StrToDouble(rowEBOp["Value"].ToString(), 0);
                // Both columns are computed here, not read from the view. AcceptChanges keeps the
                // added columns and the values written below from leaving rows marked as modified.
                table.Columns.Add(new DataColumn("CpsTotallDay", System.Type.GetType("System.Int16")));//推广员拥有天数
                table.Columns.Add(new DataColumn("CpsEarning", System.Type.GetType("System.Double")));//推广预计收益
                table.AcceptChanges();
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        // Counts whole days since CpsDateTime; an unparsable date falls back to
                        // now and gives 0. The day string is converted by the Int16 column on
                        // assignment.
                        row["CpsTotallDay"] = (DateTime.Now - Shove._Convert.StrToDateTime(row["CpsDateTime"].ToString(), DateTime.Now.ToString())).Days.ToString();
                        // ShoppingMoney divided by 100, times the option rate, plus CpsGetMoney.
                        // With ShoppingMoney 250, rate 5 and CpsGetMoney 3 this gives 250 / 100 *
                        // 5 + 3 = 15.5. Unparsable amounts count as 0.
                        row["CpsEarning"] = Shove._Convert.StrToDouble(row["ShoppingMoney"].ToString(), 0) / 100 * communicateOptionMoney + Shove._Convert.StrToDouble(row["CpsGetMoney"].ToString(), 0);
                    }
                    catch (Exception exp)
                    {
                        erMsg = exp.ToString();
                        SitePublicFunction.RecordError(exp);
                        // One row that fails to compute discards the whole page.
                        return null;
                    }
                }
                table.AcceptChanges();
                return table;
            }
            /// <summary>
            /// 获取推广员总计信息报表记录总数
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>推广员总计信息报表记录总数</returns>
            public virtual long GetCPSStatisticsReport(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable table = null;
                try
                {
                    // Counts rows in VF8_CPSTotall with the same condition as the paged report, on
                    // a fresh connection.
                    table = factory.Open("VF8_CPSTotall", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(1) as [RowCount]" }), condition, "", 0, 0);
                }
                catch (Exception exp)
                {
                    factory.Close();
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return 0;
                }
                factory.Close();
                if ((table == null) || (table.Rows.Count == 0))
                {
                    return 0;
                }
                return Shove._Convert.StrToLong(table.Rows[0]["RowCount"].ToString(), 0);
            }
        }
    }
}
