/*
 * Models one row of the T_Visits page-visit log and keeps it rolled up into T_VisitCounts. Add
 * records at most one row per IP, page and calendar day, checking first through QueryByObject for
 * a matching row. VisitCount turns raw visit rows into per-day, per-page counts and then deletes
 * the rows it counted. Instances are created from scratch or from a DataRow whose columns match
 * QueryFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using DatabaseFactory = Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    public class Visit : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// Column list used both for loading rows in QueryByObject and by Init, which reads the
        /// same five names.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IP", "Page", "Params" };
        public DateTime DateTime { get; set; }
        public string IP { get; set; }
        public SitePublicEnum.PageName Page { get; set; }
        public string Params { get; set; }
        protected Visit()
            : this(null)
        { }
        protected Visit(DataRow rowInfo)
        {
            TableName = "T_Visits";
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            // A missing or unparsable DateTime is replaced with the current time, and an
            // unparsable Page becomes the enum value -1.
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            IP = rowInfo["IP"].ToString();
            Page = (SitePublicEnum.PageName)_Convert.StrToInt(rowInfo["Page"].ToString(), -1);
            Params = rowInfo["Params"].ToString();
        }

        public static Visit Create()
        {
            return new Visit();
        }
        public static Visit Create(DataRow rowInfo)
        {
            return new Visit(rowInfo);
        }

        /// <summary>
        /// beginIndex and pageSize are ignored; every matching row is loaded. On failure, an empty
        /// list is returned with erMsg set.
        /// </summary>
        public static List<Visit> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            List<Visit> visits = new List<Visit>();

            DataTable dt = null;
            DBFactory dbFactory = DBFactory.Create(false);
            if (!dbFactory.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return visits;
            }
            try
            {
                dt = dbFactory.Factory.Open("T_Visits", new DatabaseFactory.Factory.FieldCollect(QueryFields), condition, order, 0, 0);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return visits;
            }
            dbFactory.CloseFactory(false);
            if (dt == null)
            {
                return visits;
            }
            foreach (DataRow dr in dt.Rows)
            {
                visits.Add(Create(dr));
            }
            return visits;
        }


        public static bool VisitCount(DateTime date)
        {
            DBFactory dbFactory = DBFactory.Create(false);
            if (!dbFactory.OpenFactory(false))
            {
                return false;
            }
            // Only the calendar day matters, so the time part of the given date is dropped.
            date = date.Date;
            try
            {
                // Reads only the newest Year/Month/Day row, and the loop below starts from that
                // day. With no stored counts, the loop runs once, for date alone.
                DataTable dtNew = dbFactory.Factory.Open("T_VisitCounts", new Factory.FieldCollect("Year", "Month", "Day"), string.Empty, "[Year] desc,[Month] desc,[Day] desc", 0, 1);
                DateTime newDate = date;
                if (dtNew != null && dtNew.Rows.Count > 0)
                {
                    newDate = new DateTime(_Convert.StrToInt(dtNew.Rows[0]["Year"].ToString(), 0),
                        _Convert.StrToInt(dtNew.Rows[0]["Month"].ToString(), 0),
                        _Convert.StrToInt(dtNew.Rows[0]["Day"].ToString(), 0));
                }
                // For each day d, the window runs from the start of d minus one day to one second
                // before d. Its per-page counts are stored under d's year, month and day, then
                // those raw rows are deleted. For example, from stored day D up to D+2, the loop
                // runs three times.
                for (DateTime d = newDate; d <= date; d = d.AddDays(1))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    StringBuilder sbCondition = new StringBuilder();
                    sbCondition.Append("[DateTime] between '").Append(SitePublicFunction.FormatDateTimeToString(d.AddDays(-1))).Append("' and '").Append(SitePublicFunction.FormatDateTimeToString(d.AddSeconds(-1))).Append("'");
                    sbQuery.Append("select [Page],count(1) as c from T_Visits where ").Append(sbCondition.ToString()).Append(" group by [Page]");
                    DataTable dt = dbFactory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sbQuery.ToString()));
                    foreach (DataRow dr in dt.Rows)
                    {
                        // One T_VisitCounts row is inserted for each Page value that had visits in
                        // the window; pages with no visits get no row.
                        dbFactory.Factory.Insert("T_VisitCounts", new Factory.FieldCollect("Year", "Month", "Day", "Page", "Count"),
                            new DatabaseFactory.Factory.FieldValueCollect(d.Year, d.Month, d.Day, dr["Page"].ToString(), _Convert.StrToInt(dr["c"].ToString(), 0)));
                    }
                    dbFactory.Factory.Delete("T_Visits", sbCondition.ToString());
                }
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
            }
            dbFactory.CloseFactory(false);
            return true;

        }

        /// <summary>
        /// Returns true without inserting when the same IP already has a row for this Page today,
        /// so repeat visits on one day are stored once.
        /// </summary>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            DateTime dtNow = DateTime.Now;
            DateTime date = dtNow.Date;
            StringBuilder sbCondition = new StringBuilder();
            // The window is today from 00:00:00 to 23:59:59 by the current clock, while the
            // inserted row uses the object's own DateTime. Single quotes in IP are doubled before
            // it is put into the condition.
            sbCondition.Append("[DateTime] between '").Append(SitePublicFunction.FormatDateTimeToString(date)).Append("' and '")
                .Append(SitePublicFunction.FormatDateTimeToString(date.AddDays(1).AddSeconds(-1))).Append("'")
                .Append(" and Page='" + (int)Page + "'")
                .Append(" and IP='").Append((IP ?? string.Empty).Replace("'", "''")).Append("'");
            List<Visit> lt = QueryByObject(sbCondition.ToString(), string.Empty, 0, 0, out erMsg);
            if (lt.Count > 0)
            {
                return true;
            }
            sbCondition = null;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                if (!VerifyAdd(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
                Factory.Insert(TableName, new DatabaseFactory.Factory.FieldCollect("DateTime", "IP", "Page", "Params"),
                    new DatabaseFactory.Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime), IP, Page, Params));
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Every new visit passes verification, with an empty message.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Update verification always fails, and erMsg stays empty.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }
    }
}
