namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 会员认证状态
        /// </summary>
        public enum UserVerifyStatus
        {
            /// <summary>
            /// Starts at 1; 0 is not a defined review state.
            /// </summary>
            未审核 = 1,
            通过 = 2,
            未通过 = 3
        }
    }
}
