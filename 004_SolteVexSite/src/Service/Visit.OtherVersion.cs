/*
 * Records page visits in T_Visits and rolls them up into per-day, per-page counts in
 * T_VisitCounts. Add first looks for a visit today from the same IP to the same page and inserts a
 * new row only when none is found. VisitCount finds the newest day already in T_VisitCounts. For
 * each day from there through the given date it counts T_Visits rows per page in a one-day window,
 * inserts one count row per page, and deletes the counted visits. QueryByObject is the reader Add
 * uses for its duplicate check.
 */
using System;
using System.Collections.Generic;
using System.Text;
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
        /// 流量记录类
        /// </summary>
        public class Visit : Service
        {
            /// <summary>
            /// 数据集
            /// </summary>
            public static string[] QueryFields = new string[] { "Id"
                , "DateTime"
                , "IP"
                , "Page"
                , "Params"
            };
            public DateTime DateTime { get; set; }
            /// <summary>
            /// 访问IP
            /// </summary>
            public string IP { get; set; }
            /// <summary>
            /// 页面编号
            /// </summary>
            public SitePublicEnum.PageName Page { get; set; }
            /// <summary>
            /// 参数
            /// </summary>
            public string Params { get; set; }

            #region 构造方法
            protected Visit() : this(null) { }
            protected Visit(DataRow rowInfo)
            {
                // TableName is the table Add inserts into.
                this.TableName = "T_Visits";
            }
            private void Init(DataRow rowInfo)
            {
                if (rowInfo == null)
                    return;
                ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
                DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-HH-mm hh:mm:ss"));
                IP = rowInfo["IP"].ToString();
                Page = (SitePublicEnum.PageName)Shove._Convert.StrToInt(rowInfo["Page"].ToString(), -1);
                Params = rowInfo["Params"].ToString();
            }
            #endregion

            #region 静态方法

            public static Visit Create()
            {
                return new Visit();
            }
            public static Visit Create(DataRow rowInfo)
            {
                return new Visit(rowInfo);
            }

            /// <summary>
            /// Static, so it opens its own DBFactory instead of an instance connection. On
            /// connection failure or an exception it returns an empty list with erMsg set; when
            /// Open returns null the list is empty and erMsg stays empty.
            /// </summary>
            public static List<Visit> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                List<Visit> _objs = new List<Visit>();

                DataTable dt = null;
                DBFactory dbFact = DBFactory.Create();
                if (!dbFact.OpenFactory())
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return _objs;
                }
                else
                {
                    try
                    {
                        dt = dbFact.Factory.Open("T_Visits", new Factory.FieldCollect(QueryFields), condition, order, 0, 0);
                    }
                    catch (Exception exc)
                    {
                        dbFact.CloseFactory(true);
                        SitePublicFunction.RecordError(exc);
                        erMsg = exc.Message;
                        return _objs;
                    }
                    dbFact.CloseFactory(false);
                    if (dt == null) return _objs;
                    foreach (DataRow r in dt.Rows)
                        _objs.Add(Create(r));
                }
                return _objs;
            }

            /// <summary>
            /// 访问流量统计
            /// </summary>
            public static bool VisitCount(DateTime date)
            {
                // Returns false when the connection cannot be opened; otherwise it rolls up visits
                // day by day on this single connection.
                DBFactory dbFact = DBFactory.Create();
                if (!dbFact.OpenFactory())
                    return false;
                // Dropping the time of day makes the loop below step over whole days.
                date = date.Date;
                StringBuilder sb;
                StringBuilder cdn;
                try
                {
                    // Reads just the newest counted day: sorted descending by Year, Month, Day
                    // with a page size of 1.
                    DataTable dtCounts = dbFact.Factory.Open("T_VisitCounts"
                        , new Factory.FieldCollect(new string[] { "Year", "Month", "Day" })
                        , string.Empty
                        , "[Year] desc,[Month] desc,[Day] desc"
                        , 0, 1);
                    // With no counted day yet, lastDate equals date and the loop makes a single
                    // pass; a lastDate later than date means no pass at all.
                    DateTime lastDate = date;
                    if (dtCounts != null && dtCounts.Rows.Count > 0)
                        lastDate = new DateTime(Shove._Convert.StrToInt(dtCounts.Rows[0]["Year"].ToString(), 0)
                            , Shove._Convert.StrToInt(dtCounts.Rows[0]["Month"].ToString(), 0)
                            , Shove._Convert.StrToInt(dtCounts.Rows[0]["Day"].ToString(), 0));
                    // The loop starts at the newest counted day itself. Example: newest counted
                    // day D-2 and date D give passes for D-2, D-1 and D.
                    for (DateTime countDateTime = lastDate; countDateTime <= date; countDateTime = countDateTime.AddDays(1))
                    {
                        sb = new StringBuilder();
                        cdn = new StringBuilder();
                        // For a pass day D the window runs from D minus one day at 00:00:00 to D
                        // minus one second, so it covers the day before D.
                        cdn.Append("[DateTime] between '")
                            .Append(SitePublicFunction.FormatDateTimeToString(countDateTime.AddDays(-1))).Append("' and '")
                            .Append(SitePublicFunction.FormatDateTimeToString(countDateTime.AddSeconds(-1))).Append("'");
                        // Grouping by [Page] yields one row per page, with that page's visit count
                        // in column c.
                        sb.Append("select [Page],count(1) as c from T_Visits where ").Append(cdn.ToString()).Append(" group by [Page]");
                        DataTable dt = dbFact.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sb.ToString()));
                        // Each page row becomes one T_VisitCounts row stored under countDateTime's
                        // year, month and day; a page with no visits in the window gets no row.
                        foreach (DataRow row in dt.Rows)
                            dbFact.Factory.Insert("T_VisitCounts"
                                , new Factory.FieldCollect(new string[]{"Year","Month","Day"
                                    ,"Page","Count"
                                })
                                , new Factory.FieldValueCollect(new object[] {countDateTime.Year,countDateTime.Month,countDateTime.Day
                                    ,row["Page"].ToString(),Shove._Convert.StrToInt(row["c"].ToString(),0)
                                }));
                        // Deletes the counted T_Visits rows using the [DateTime] range condition.
                        // This runs after the inserts for the same day.
                        dbFact.Factory.Delete("T_Visits", cdn.ToString());
                    }
                }
                catch (Exception exc)
                {
                    dbFact.CloseFactory(true);
                    SitePublicFunction.RecordError(exc);
                }
                dbFact.CloseFactory(false);
                cdn = null;
                sb = null;
                return true;
            }
            #endregion

            #region 类方法
            /// <summary>
            /// A visit already logged today for the same Page and IP returns true without writing,
            /// so a repeat visit is reported as success.
            /// </summary>
            public bool Add(out string erMsg)
            {
                erMsg = string.Empty;
                DateTime date = DateTime.Now.Date;
                StringBuilder cdn = new StringBuilder();
                // The window spans today from 00:00:00 to 23:59:59. Single quotes in IP are
                // doubled so the value stays inside its SQL string literal, and a null IP appends
                // nothing, giving IP=''.
                cdn.Append("[DateTime] between '")
                    .Append(SitePublicFunction.FormatDateTimeToString(date)).Append("' and '")
                    .Append(SitePublicFunction.FormatDateTimeToString(date.AddDays(1).AddSeconds(-1))).Append("'")
                    .Append(" and Page='" + Page + "'")
                    .Append(" and IP='").Append(IP == null ? null : IP.Replace("'", "''")).Append("'");
                // QueryByObject overwrites erMsg. If it fails it returns an empty list, and the
                // method goes on to attempt the insert.
                List<Visit> _objs = QueryByObject(cdn.ToString(), string.Empty, 0, 0, out erMsg);
                cdn = null;
                if (_objs.Count > 0)
                    return true;

                if (!OpenFactory())
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
                else
                {
                    try
                    {
                        // VerifyAdd runs after the connection is open, so a rejection must close
                        // it with true before returning.
                        if (!this.VerifyAdd(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                        // Stores the DateTime property formatted as text, not the current time; Id
                        // is not in the field list.
                        Factory.Insert(TableName
                            , new Factory.FieldCollect(new string[] { "DateTime"
                                , "IP"
                                , "Page"
                                , "Params"
                            })
                            , new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime)
                                , IP
                                , Page
                                , Params
                            }));
                    }
                    catch (Exception exc)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(exc);
                        erMsg = exc.Message;
                        return false;
                    }
                    CloseFactory(false);
                    return true;
                }
            }
            /// <summary>
            /// Accepts every visit; no add precondition is enforced here.
            /// </summary>
            public override bool VerifyAdd(out string erMsg)
            {
                erMsg = string.Empty;
                return true;
            }
            public override bool VerifyUpdate(out string erMsg)
            {
                throw new NotSupportedException();
            }
            #endregion
        }

}
