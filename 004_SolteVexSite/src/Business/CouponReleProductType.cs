namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 优惠卷适用产品类型
        /// </summary>
        public enum CouponReleProductType
        {
            /// <summary>
            /// 关联指定类别
            /// </summary>
            关联指定类别 = 1,
            /// <summary>
            /// 关联指定产品
            /// </summary>
            关联指定产品 = 2,
            /// <summary>
            /// 关联所有类别
            /// </summary>
            关联所有类别 = 3
        }

    }
}
