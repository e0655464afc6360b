namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 旅游订单类型
        /// </summary>
        public enum TravelOrderType
        {
            /// <summary>
            /// 线路订单
            /// </summary>
            线路订单 = 1,
            /// <summary>
            /// 酒店订单
            /// </summary>
            酒店订单 = 2,
            /// <summary>
            /// 机票订单
            /// </summary>
            机票订单 = 3,
            /// <summary>
            /// 签证订单
            /// </summary>
            签证订单 = 4,
            /// <summary>
            /// 其他订单
            /// </summary>
            其他订单 = 5,
            /// <summary>
            /// 自主订单
            /// </summary>
            自主订单 = 6


        }
    }
}
