namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 会员收款账户类型
        /// </summary>
        public enum UserBankType
        {
            /// <summary>
            /// 银行
            /// </summary>
            银行 = 1,
            /// <summary>
            /// 支付宝
            /// </summary>
            支付宝 = 2
        }

    }
}
