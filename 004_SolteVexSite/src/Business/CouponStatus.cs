namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 优惠卷状态
        /// </summary>
        public enum CouponStatus
        {
            /// <summary>
            /// 未发放
            /// </summary>
            未使用 = 1,
            /// <summary>
            /// 已发放
            /// </summary>
            已发放 = 2,
            /// <summary>
            /// 已使用
            /// </summary>
            已使用 = 3,
            /// <summary>
            /// 过期
            /// </summary>
            过期 = 4,
            /// <summary>
            /// 作废
            /// </summary>
            作废 = 5,
            /// <summary>
            /// 暂停
            /// </summary>
            暂停 = 6,
            /// <summary>
            /// 已删除
            /// </summary>
            已删除 = 7
        }

    }
}
