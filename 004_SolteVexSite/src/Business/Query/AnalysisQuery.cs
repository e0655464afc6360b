/*
 * Extracts the tables referenced by a SQL condition string and keeps their ids. Create calls the
 * constructor, which stores the arguments and immediately runs Analysis, and Result returns the
 * list Analysis filled. The work happens once per instance. Result hands out the object's own
 * list, so changes made through it alter the stored result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data.Common;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 分析SQL抽取表
    /// </summary>
    public class AnalysisQuery
    {
        private long TableID;//表标识 2015年8月15日 16:51:16 无用参数 已不再缓存中引用了
        private string Condition;//条件
        private string Order;//排序
        /// <summary>
        /// Ignoring case, the pattern takes the text between "from" plus whitespace and the first
        /// ")" or "where". Group 2 of "select Id from T_A where Id=1" is "T_A " before trimming.
        /// "from T_A, T_B where" yields the single name "T_A, T_B". A name cannot contain "(".
        /// </summary>
        private static Regex regex = new Regex(@"(from\s+)([^\(]*?)(\)|where)", RegexOptions.IgnoreCase);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tableID">表ID</param>
        /// <param name="condition">SQL条件</param>
        /// <param name="order">SQL排序</param>
        protected AnalysisQuery(long tableID, string condition, string order)
        {
            TableID = tableID;
            Condition = condition;
            Order = order == null ? string.Empty : order;
            Analysis();//启动分析
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="tableID">表ID</param>
        /// <param name="condition">SQL条件</param>
        /// <param name="order">SQL排序</param>
        /// <returns></returns>
        public static AnalysisQuery Create(long tableID,
                                                        string condition,
                                                        string order)
        {
            return new AnalysisQuery(tableID, condition, order);
        }

        private List<long> _Result = new List<long>();
        /// <summary>
        /// 取出分析表ID保存到集合中
        /// </summary>
        public List<long> Result
        {
            get { return _Result; }
        }

        private void Analysis()
        {
            // A null or empty condition leaves Result empty.
            if (string.IsNullOrEmpty(Condition))
            {
                return;
            }
            Table _Table = null;
            MatchCollection matches = regex.Matches(Condition);
            foreach (Match match in matches)
            {
                string tName = match.Groups[2].Value.Trim();
                if (!tName.StartsWith("V"))
                {//不是视图
                    _Table = Table.Create(tName);//尝试数据库表实例化
                    // Only names that Table.Create turns into an ID of 1 or more are kept. Repeats
                    // are kept as well, one per match, so Result can hold the same id more than
                    // once.
                    if (_Table.ID >= 1)
                    {
                        _Result.Add(_Table.ID);
                    }
                }
            }
        }
    }
}
