/*
 * Collects the ids of the tables named in a SQL condition. The constructor stores its arguments
 * and runs Analysis at once, Analysis scans every from-clause match, and Result exposes the ids it
 * gathered.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using SolteVex.Site.Business.Navigate.Private;
using SolteVex.Site.Business.Navigate.Interface;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 分析查询类
    /// </summary>
    public class AnalysisQuery
    {
        /// <summary>
        /// Ignoring case, captures the text after "from" and whitespace, lazily, up to the first
        /// ")" or "where". In "Id in (select TypeId from T_Products where X=1)" group 2 is
        /// "T_Products ". A from clause followed by neither yields no match.
        /// </summary>
        static Regex regex = new Regex(@"(from\s+)([^\(]*?)(\)|where)", RegexOptions.IgnoreCase);

        private List<long> _Result = new List<long>();
        private long TableID;
        private string Condition;
        private string Order;

        protected AnalysisQuery(long tableID, string condition, string order)
        {
            this.TableID = tableID;
            this.Condition = condition;
            this.Order = order == null ? string.Empty : order;
            Analysis();
        }

        public static AnalysisQuery Create(long tableID, string condition, string order)
        {
            return new AnalysisQuery(tableID, condition, order);
        }

        public List<long> Result { get { return _Result; } }

        private void Analysis()
        {
            if (string.IsNullOrEmpty(Condition)) return;
            foreach (Match match in regex.Matches(Condition))
            {
                string table = match.Groups[2].Value.Trim();
                // Names starting with an upper-case V are skipped. A table that appears in several
                // matches is added once per match.
                if (!table.StartsWith("V"))
                {
                    SolteVex.Site.Business.Navigate.Base.Table tbl = SolteVex.Site.Business.Navigate.Base.Table.Create(table);
                    if (tbl.ID >= 1) _Result.Add(tbl.ID);
                }
            }
        }
    }
}
