namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// Source document that a payment belongs to; 0 is not defined.
        /// </summary>
        public enum PayFromType
        {
            /// <summary>
            /// 销售订单
            /// </summary>
            销售订单 = 1,
            /// <summary>
            /// 换货申请单
            /// </summary>
            换货申请单 = 2
        }
    }
}
