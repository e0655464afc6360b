namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 付款方式类型
        /// </summary>
        public enum OnlinePayType
        {
            /// <summary>
            /// 购物车充值
            /// </summary>
            购物车充值 = 1,
            /// <summary>
            /// 换货充值
            /// </summary>
            换货充值 = 2,
            /// <summary>
            /// 会员账户充值
            /// </summary>
            会员账户充值 = 3,
        }
    }
}
