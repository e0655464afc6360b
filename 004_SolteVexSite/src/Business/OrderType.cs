namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 订单类型
        /// </summary>
        public enum OrderType
        {
            /// <summary>
            /// Starts at 1; 0 is not a defined order type.
            /// </summary>
            普通 = 1,
            团购 = 2,
            秒杀 = 3
        }

    }
}
