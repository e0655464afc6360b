/*
 * Reads app visit statistics from T_AppVisitTotall in two overloads that share one filter: the
 * caller's condition, matched with LIKE against YearMonth. The count overload returns how many
 * rows the paged listing shows. The paged overload returns those rows with a derived month and
 * Android-plus-iOS totals. When the condition parses to the current year, the paged overload also
 * puts a computed whole-year summary row from T_AppVisitDetail first, and the count overload adds
 * one to match it. Each call creates its own factory and closes it before every return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SolteVex.Site.Business;
using System.Data.SQLite;
using SolteVex.MessageClient;

/// <summary>
/// APP端业务类
/// </summary>
public static class EIMS3_BApp
{
    /// <summary>
    /// APP端-获取访问统计信息总行数
    /// </summary>
    /// <param name="condition">条件语句</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>失败时返回0</returns>
    public static long GetAppVisitStatistics(string condition, out string erMsg)
    {
        erMsg = string.Empty;
        DataTable dt = new DataTable();
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        // Single quotes are doubled so the condition stays inside the quoted LIKE pattern. A null
        // condition becomes the pattern '%%', which matches any non-null YearMonth.
        string safeCondition = (condition ?? string.Empty).Replace("'", "''");
        try
        {
            dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(
                "SELECT count(*) as [RowCount] FROM T_AppVisitTotall WHERE [YearMonth] LIKE '%" + safeCondition + "%'"));
        }
        catch (Exception ex)
        {
            // On a query error the exception is logged and 0 is returned, the same value an empty
            // table gives; erMsg stays empty.
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return 0;
        }
        factory.Close();
        if (dt == null || dt.Rows.Count == 0)
        {
            return 0;
        }
        long count = Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
        // Counts the summary row that the paged overload inserts for the current year. Example:
        // condition "2024" during 2024 with 3 stored months gives 4, while "2023" or a non-numeric
        // condition gives 3.
        if (DateTime.Now.Year == Shove._Convert.StrToInt(condition, 0))
        {
            count = Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0) + 1;
        }
        return count;
    }

    /// <summary>
    /// APP端-获取访问统计信息
    /// </summary>
    /// <param name="condition">条件语句</param>
    /// <param name="beginIndex">开始行索引</param>
    /// <param name="pageSize">读取行数</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>返回null表示失败</returns>
    public static DataTable GetAppVisitStatistics(string condition, int beginIndex, int pageSize, out string erMsg)
    {
        erMsg = string.Empty;
        DataTable dt = new DataTable();
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        string safeCondition = (condition ?? string.Empty).Replace("'", "''");
        // Year for the detail queries below. A condition that is not a plain integer gives 0, so
        // the queries ask for Year=0 and the summary row is never inserted, since 0 never equals
        // the current year.
        int year = Shove._Convert.StrToInt(condition, 0);
        try
        {
            // Reads one page of all columns, newest YearMonth first; beginIndex and pageSize go
            // straight to the factory's paging.
            dt = factory.Open(
                "T_AppVisitTotall",
                new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }),
                "[YearMonth] LIKE '%" + safeCondition + "%'",
                "[YearMonth] DESC",
                beginIndex, pageSize);
        }
        catch (Exception ex)
        {
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return null;
        }

        // These three columns exist only in the returned table and are filled for each row below.
        dt.Columns.Add("Month", typeof(int));
        dt.Columns.Add("SumTotall", typeof(int));
        dt.Columns.Add("SumActiveUsers", typeof(int));
        DateTime obj = DateTime.Now;
        string dateString = string.Empty;
        foreach (DataRow tmpDr in dt.Rows)
        {
            dateString = tmpDr["YearMonth"].ToString();
            // A YearMonth that does not parse falls back to the current time, so its Month becomes
            // the current month.
            obj = Shove._Convert.StrToDateTime(dateString, DateTime.Now.ToString());
            tmpDr["Month"] = obj.Month;
            // Blank or non-numeric counts are taken as 0. Example: AndroidTotall 120 and IOSTotall
            // 80 give SumTotall 200.
            tmpDr["SumTotall"] = Shove._Convert.StrToInt(tmpDr["AndroidTotall"].ToString(), 0) + Shove._Convert.StrToInt(tmpDr["IOSTotall"].ToString(), 0);
            tmpDr["SumActiveUsers"] = Shove._Convert.StrToInt(tmpDr["AndroidUsers"].ToString(), 0) + Shove._Convert.StrToInt(tmpDr["IOSUsers"].ToString(), 0);
        }

        // The summary row is stamped with the current date and month. Its counts start at 0 and
        // are overwritten below, so an early return still leaves numeric zeros.
        DataRow dr = dt.NewRow();
        DataTable tmpDt = new DataTable();
        dr["YearMonth"] = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
        dr["Month"] = DateTime.Now.Month;
        dr["AndroidTotall"] = 0;
        dr["AndroidUsers"] = 0;
        dr["IOSTotall"] = 0;
        dr["IOSUsers"] = 0;
        dr["SumTotall"] = 0;
        dr["SumActiveUsers"] = 0;
        //访问设备总数
        int SumTotall = 0;
        //活跃用户总数
        int SumActiveUsers = 0;
        try
        {
            // Counts distinct devices per DeviceType. The inner query yields one row per DeviceId
            // and DeviceType pair in the year, and the outer query counts those rows per type.
            tmpDt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(
                @"
                                SELECT DeviceType,COUNT(1) as deviceCount FROM 
                                (
                                    SELECT DeviceType FROM T_AppVisitDetail 
                                    WHERE [Year]=" + year + @" GROUP BY DeviceId,DeviceType
                                ) as A
                                GROUP BY DeviceType"));
            // With no detail rows the summary keeps all zeros and the active-user query is
            // skipped. The row is still inserted for the current year.
            if (tmpDt == null || tmpDt.Rows.Count == 0)
            {
                factory.Close();
                dr["SumTotall"] = SumTotall;
                dr["SumActiveUsers"] = SumActiveUsers;
                if (DateTime.Now.Year == Shove._Convert.StrToInt(condition, 0))
                {
                    dt.Rows.InsertAt(dr, 0);
                }
                dt.AcceptChanges();
                return dt;
            }

            for (int i = 0; i < tmpDt.Rows.Count; i++)
            {
                // DeviceType 1 fills the Android column and 2 the iOS column; other types are
                // ignored. Example: rows (1, 40) and (2, 25) give AndroidTotall 40, IOSTotall 25
                // and SumTotall 65.
                if (Shove._Convert.StrToInt(tmpDt.Rows[i]["DeviceType"].ToString(), 0) == 1)
                {
                    dr["AndroidTotall"] = Shove._Convert.StrToInt(tmpDt.Rows[i]["deviceCount"].ToString(), 0);
                    SumTotall += Shove._Convert.StrToInt(tmpDt.Rows[i]["deviceCount"].ToString(), 0);
                }
                if (Shove._Convert.StrToInt(tmpDt.Rows[i]["DeviceType"].ToString(), 0) == 2)
                {
                    dr["IOSTotall"] = Shove._Convert.StrToInt(tmpDt.Rows[i]["deviceCount"].ToString(), 0);
                    SumTotall += Shove._Convert.StrToInt(tmpDt.Rows[i]["deviceCount"].ToString(), 0);
                }
            }

            // A device is an active user when it has more than five rows with a non-null Day in
            // the year. Example: a device with 6 rows counts and one with 5 does not.
            tmpDt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(
                @"
                        select DeviceType,COUNT(1) as userCount from 
                        (
	                        select DeviceId,DeviceType,count(`Day`) as DayCount from T_AppVisitDetail
	                        where [Year]=" + year + @" GROUP BY DeviceId,DeviceType
                        ) as a 
                        where DayCount>5 GROUP BY DeviceType"));
            // With no active devices, the device totals already gathered are kept and the user
            // counts stay 0.
            if (tmpDt == null || tmpDt.Rows.Count == 0)
            {
                factory.Close();
                dr["SumTotall"] = SumTotall;
                dr["SumActiveUsers"] = SumActiveUsers;
                if (DateTime.Now.Year == Shove._Convert.StrToInt(condition, 0))
                {
                    dt.Rows.InsertAt(dr, 0);
                }
                dt.AcceptChanges();
                return dt;
            }

            for (int i = 0; i < tmpDt.Rows.Count; i++)
            {
                if (Shove._Convert.StrToInt(tmpDt.Rows[i]["DeviceType"].ToString(), 0) == 1)
                {
                    dr["AndroidUsers"] = Shove._Convert.StrToInt(tmpDt.Rows[i]["userCount"].ToString(), 0);
                    SumActiveUsers += Shove._Convert.StrToInt(tmpDt.Rows[i]["userCount"].ToString(), 0);
                }
                if (Shove._Convert.StrToInt(tmpDt.Rows[i]["DeviceType"].ToString(), 0) == 2)
                {
                    dr["IOSUsers"] = Shove._Convert.StrToInt(tmpDt.Rows[i]["userCount"].ToString(), 0);
                    SumActiveUsers += Shove._Convert.StrToInt(tmpDt.Rows[i]["userCount"].ToString(), 0);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure in either detail query logs the error and returns null, so the page read
            // above is dropped.
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return null;
        }
        dr["SumTotall"] = SumTotall;
        dr["SumActiveUsers"] = SumActiveUsers;
        // The summary row goes first only for the current year; for any other year it is built but
        // never added. AcceptChanges leaves every row unchanged for the caller.
        if (DateTime.Now.Year == Shove._Convert.StrToInt(condition, 0))
        {
            dt.Rows.InsertAt(dr, 0);
        }
        dt.AcceptChanges();
        factory.Close();
        return dt;
    }
}
