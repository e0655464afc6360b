/*
 * Rewrites the table names in the from clauses of an SQL condition to the view for a given device
 * type. The constructor runs Analysis immediately, so Result only returns the finished string,
 * which is empty for a null or empty condition.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.Caching;
using Shove;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 转换为其他设备类型的条件
    /// </summary>
    public class RebuildContion
    {
        private SitePublicEnum.DeviceDataType DeviceType
        {
            get;
            set;
        }
        private string Condition
        {
            get;
            set;
        }

        private string _Result = string.Empty;
        protected RebuildContion(SitePublicEnum.DeviceDataType deviceType, string condition)
        {
            DeviceType = deviceType;
            Condition = condition;
            Analysis();
        }

        public static RebuildContion Create(SitePublicEnum.DeviceDataType deviceType, string condition)
        {
            return new RebuildContion(deviceType, condition);
        }

        public string Result()
        {
            return _Result;
        }

        /// <summary>
        /// Only tables with these IDs are rewritten. 8, 30 and 58 are the table ids of
        /// NavigateCollection, OrderType and QuestionnaireType.
        /// </summary>
        static long[] _ContvertTables = new long[] { 8L, 17L, 10L, 5L, 2L, 7L, 15L, 25L, 26L, 57L, 18L,
        12L, 6L, 3L, 7L, 29L, 28L, 30L, 27L, 58L };

        /// <summary>
        /// Group 1 is "from" plus the spaces after it. Group 2 is the shortest run without "(" up
        /// to the first ")" or "where". Group 3 is that terminator. In "select Id from T where x",
        /// group 2 is "T ".
        /// </summary>
        static Regex regex = new Regex(@"(from\s+)([^\(]*?)(\)|where)", RegexOptions.IgnoreCase);
        
        #region 转换
        /// <summary>
        /// 分析
        /// </summary>
        private void Analysis()
        {
            if (string.IsNullOrEmpty(Condition))
                return;
            
            _Result = regex.Replace(Condition, OutPutMatch);
        }

        /// <summary>
        /// 输出匹配替换
        /// </summary>
        private string OutPutMatch(Match match)
        {
            string name = match.Groups[2].Value.Trim();
            // Names starting with an uppercase V, and tables not in the list, are kept as matched.
            // A rewritten match puts one space before the terminator.
            if(name.StartsWith("V"))
            {
                return match.Value;
            }
            Table t = Table.Create(name);

            if(Array.Exists(_ContvertTables,(item) => { return item == t.ID;}))
            {   
                return match.Groups[1].Value + t.GetViewName(DeviceType) + " " + match.Groups[3].Value;
            }
            return match.Value;
        }
        #endregion


    }
}
