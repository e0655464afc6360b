/*
 * Withdrawal states numbered from 1, so a default or zero value matches no defined member.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 提现状态
        /// </summary>
        public enum DrawMoneySatus
        {
            待审核 = 1,
            待付款 = 2,
            已完成 = 3,
            已退回 = 4
        }

    }
}
