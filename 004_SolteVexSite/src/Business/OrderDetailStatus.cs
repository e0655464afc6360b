namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 订单明细行状态
        /// </summary>
        public enum OrderDetailStatus
        {
            /// <summary>
            /// 已退货
            /// </summary>
            已退货 = 1,
            /// <summary>
            /// 已换货
            /// </summary>
            已换货 = 2,
            /// <summary>
            /// 已退货并换货
            /// </summary>
            已退换货 = 3,
        }
    }
}
