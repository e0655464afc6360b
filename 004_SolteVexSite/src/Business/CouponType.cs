namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 优惠卷类型
        /// </summary>
        public enum CouponType
        {
            /// <summary>
            /// 优惠券
            /// </summary>
            优惠券 = 1,
            /// <summary>
            /// 礼品卡
            /// </summary>
            礼品卡 = 2
        }

    }
}
