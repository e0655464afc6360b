/*
 * 无 = 0 is the enum's default value, so an uninitialised or zero-filled InvoicesType reads as no
 * invoice rather than as an error.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 发票类型
        /// </summary>
        public enum InvoicesType
        {
            无 = 0,
            普通单据 = 1,
            个人发票 = 2,
            企业发票 = 3,
            个人普通发票 = 4,
            企业普通发票 = 5,
            增值税专用发票 = 6
        }
    }
}
