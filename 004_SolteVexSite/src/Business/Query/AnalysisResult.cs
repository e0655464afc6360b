/*
 * Carries a parse result as two plain auto-properties: the related table as a long and the related
 * fields as an array of longs; nothing is validated.
 */
using Shove;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 解析结果类
    /// </summary>
    public class AnalysisResult
    {
        /// <summary>
        /// 关联表名称
        /// </summary>
        public long ReleTable
        {
            get;
            set;
        }
        /// <summary>
        /// 关联字段名称
        /// </summary>
        public long[] ReleFields
        {
            get;
            set;
        }
    }
}
