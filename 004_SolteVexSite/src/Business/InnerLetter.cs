namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 站内信状态类型(0:未阅读，1：已阅读，2：已回复，3：已删除)
        /// </summary>
        public enum InnerLetter
        {
            /// <summary>
            /// 未阅读
            /// </summary>
            未阅读 = 0,
            /// <summary>
            /// 已阅读
            /// </summary>
            已阅读 = 1,
            /// <summary>
            /// 已回复
            /// </summary>
            已回复 = 2,
            /// <summary>
            /// 已删除
            /// </summary>
            已删除 = 3

        }
    }
}
