namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 订单无效类型原因
        /// </summary>
        public enum OrderInvalidType
        {
            /// <summary>
            /// 默认原因
            /// </summary>
            默认原因 = 0,
            /// <summary>
            /// 拒收
            /// </summary>
            拒收 = 1,
            /// <summary>
            /// 无效地址
            /// </summary>
            无效地址 = 2
        }
    }
}
