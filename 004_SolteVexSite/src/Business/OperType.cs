/*
 * Operation codes come in blocks of one hundred (101–106, 201, 301, 501, 601, 701, 801, 901–902),
 * with 在线充值 = 1 standing alone. A new code belongs in the block of its kind, and existing numbers
 * must not change.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public enum OperType
        {
            在线充值 = 1,

            购物消费 = 101,
            手工充值 = 102,
            无效订单 = 103,
            订单分润 = 104,
            购物预付 = 105,
            取消订单 = 106,

            推广积分 = 201,

            评论积分 = 301,

            问卷投票 = 501,
            会员资料 = 601,

            会员提现 = 701,

            退货退款 = 801,

            换货补价 = 901,
            换货退款 = 902
        }
    }
}
