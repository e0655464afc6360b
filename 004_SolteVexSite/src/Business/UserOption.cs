namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 会员操作类型
        /// </summary>
        public enum UserOption
        {
            /// <summary>
            /// Starts at 1; 0 is not a defined member action.
            /// </summary>
            登陆 = 1,
            退出 = 2
        }
    }
}
