namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 费用计算方式
        /// </summary>
        public enum CostType
        {
            /// <summary>
            /// 一口价
            /// </summary>
            一口价 = 1,
            /// <summary>
            /// 区域定价
            /// </summary>
            区域定价 = 2
        }

    }
}
