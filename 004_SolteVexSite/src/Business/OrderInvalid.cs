namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 订单无效类型
        /// </summary>
        public enum OrderInvalid
        {
            /// <summary>
            /// The only member is 0, which equals default(OrderInvalid).
            /// </summary>
            无效订单 = 0,
        }
    }
}
