namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 标准支付类型
        /// </summary>
        public enum OrderPayType
        {
            /// <summary>
            /// Starts at 1, so 0 is not a defined payment type.
            /// </summary>
            账户支付 = 1,
            积分支付 = 2,
            货到付款 = 3,
            在线支付 = 4,
            /// <summary>
            /// 来款结价
            /// </summary>
            来款结价 = 5,
            来料结价 = 6,
            /// <summary>
            /// 上门付款
            /// </summary>
            上门付款 = 7
        }
    }
}
