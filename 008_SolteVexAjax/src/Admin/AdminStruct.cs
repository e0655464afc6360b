namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 后台结构
    /// </summary>
    public class AdminStruct
    {
        /// <summary>
        /// 系统权限（T_BPList 的 ID）
        /// </summary>
        public enum EnumSystemRule
        {
            ContentCheck = 4,
            MemberManage = 7,
            ShoppingCarCheck = 8,
            MessageManage = 9,
            IntegralSet = 10,
            CpsOrderCheck = 11,
            CapitalStatistics = 12,
            Finance = 13,
            MobileManage = 14,
            CashCoupon = 16,
            GiftCoupon = 17
        }
    }

    /// <summary>
    /// 业务常量
    /// </summary>
    public class BusinessHelper
    {
        /// <summary>
        /// 默认最大上传文件大小（30720 KB）
        /// </summary>
        public const long MAXUPLOADFILESIZE = 30720L * 1024;
    }
}
