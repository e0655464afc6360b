namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// cps地址状态
        /// </summary>
        public enum CPSUrlStatus
        {
            /// <summary>
            /// 删除
            /// </summary>
            删除 = -1,
            /// <summary>
            /// 未使用
            /// </summary>
            未使用 = 1,
            /// <summary>
            /// 已使用
            /// </summary>
            已使用 = 2,
        }

    }
}
