namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 页面名称
        /// </summary>
        public enum PageName
        {
            /// <summary>
            /// 网站首页
            /// </summary>
            index = 1,
            /// <summary>
            /// 商品详情页面
            /// </summary>
            pro = 2,
        }
    }
}
