namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 微信二维码类型
        /// </summary>
        public enum WXTwoDimension
        {
            /// <summary>
            /// 永久二维码
            /// </summary>
            永久二维码 = 1,
            /// <summary>
            /// 临时二维码
            /// </summary>
            临时二维码 = 2

        }
    }
}
