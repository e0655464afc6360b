/*
 * Holds a parse result: one related-table number and an array of related-field numbers, with no
 * logic.
 */
using SitePublicFunction;
using Shove.DatabaseFactory;
using SiteFrontBaseLogic = SiteFrontDefaultLogic;

namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 解析结果的类
    /// </summary>
    public class AnalysisResult
    {
        public long ReleTable { get; set; }
        public long[] ReleFields { get; set; }
    }
}
