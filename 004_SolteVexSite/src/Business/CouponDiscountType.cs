namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 优惠卷折扣方式
        /// </summary>
        public enum CouponDiscountType
        {
            /// <summary>
            /// 定额折扣
            /// </summary>
            定额折扣 = 1,
            /// <summary>
            /// 比例折扣
            /// </summary>
            比例折扣 = 2
        }

    }
}
