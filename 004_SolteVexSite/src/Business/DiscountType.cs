namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 折扣类型
        /// </summary>
        public enum DiscountType
        {
            /// <summary>
            /// 折扣定价
            /// </summary>
            折扣定价 = 1,
            /// <summary>
            /// 定额定价
            /// </summary>
            定额定价 = 2
        }

    }
}
