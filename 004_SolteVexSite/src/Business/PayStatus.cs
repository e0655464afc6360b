namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 订单状态
        /// </summary>
        public enum PayStatus
        {
            /// <summary>
            /// 未处理 is 0, so a fresh or unset value reads as unprocessed.
            /// </summary>
            未处理 = 0,
            支付成功 = 1
        }
    }
}
