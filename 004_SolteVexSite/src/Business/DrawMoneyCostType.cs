namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 媒体费用状态
        /// </summary>
        public enum DrawMoneyCostType
        {
            /// <summary>
            /// Starts at 1, so 0 is not a defined fee type.
            /// </summary>
            标准手续费 = 1,
            非标准手续费 = 2,
        }
    }
}
