namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 折扣依据
        /// </summary>
        public enum ProductDiscountWay
        {
            /// <summary>
            /// 产品自身折扣
            /// </summary>
            产品自身折扣 = 1,
            /// <summary>
            /// 会员组折扣
            /// </summary>
            会员组折扣 = 2
        }
    }
}
