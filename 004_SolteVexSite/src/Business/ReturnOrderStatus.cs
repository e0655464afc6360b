/*
 * Return states 1 to 5. The names match those in ExchangeOrderStatus, but 已退回 is 5 here and 7
 * there, so the two enums must never be cast into each other.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 退货订单状态
        /// </summary>
        public enum ReturnOrderStatus
        {

            审核中 = 1,

            审核通过 = 2,

            买家已发货 = 3,

            退货完成 = 4,

            已退回 = 5

        }

    }
}
