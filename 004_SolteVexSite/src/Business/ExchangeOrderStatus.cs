namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 换货订单状态
        /// </summary>
        public enum ExchangeOrderStatus
        {
            /// <summary>
            /// 审核中
            /// </summary>
            审核中 = 1,
            /// <summary>
            /// 审核通过
            /// </summary>
            审核通过 = 2,
            /// <summary>
            /// 买家已发货
            /// </summary>
            买家已发货 = 3,
            /// <summary>
            /// 卖家已收货
            /// </summary>
            卖家已收货 = 4,
            /// <summary>
            /// 卖家已发货
            /// </summary>
            卖家已发货 = 5,
            /// <summary>
            /// 换货完成
            /// </summary>
            换货完成 = 6,
            /// <summary>
            /// 已退回
            /// </summary>
            已退回 = 7

        }
    }
}
