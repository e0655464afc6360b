namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 产品折扣类型
        /// </summary>
        public enum ProductDiscountType
        {
            /// <summary>
            /// 百分比折扣
            /// </summary>
            百分比折扣 = 1,
        }

    }
}
