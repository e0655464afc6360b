namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 微信用户来源
        /// </summary>
        public enum WXUserFrom
        {
            二维码关注 = 1,
            /// <summary>
            /// Implicitly 2. Inserting a member above it would renumber it.
            /// </summary>
            手动关注
        }
    }
}
