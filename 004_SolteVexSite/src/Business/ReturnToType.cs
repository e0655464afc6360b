namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 退款到
        /// </summary>
        public enum ReturnToType
        {
            /// <summary>
            /// Starts at 1; 0 is not a defined refund target.
            /// </summary>
            退款到网站账户 = 1,
            退款到银行卡 = 2
        }
    }
}
