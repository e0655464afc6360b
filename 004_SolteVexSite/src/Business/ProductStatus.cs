namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 商品状态
        /// </summary>
        public enum ProductStatus
        {
            /// <summary>
            /// Starts at 1, so 0 is neither listed nor unlisted.
            /// </summary>
            上架 = 1,
            下架 = 2
        }
    }
}
