namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 微信会员状态
        /// </summary>
        public enum WXUserStatus
        {
            已关注 = 1,

            /// <summary>
            /// Implicitly 2. An unset Status of 0 matches neither member.
            /// </summary>
            取消关注
        }
    }
}
