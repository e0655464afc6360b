namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 数据表类型
        /// </summary>
        public enum TableType
        {
            /// <summary>
            /// 栏目 is 0, so default(TableType) reads as 栏目, not 其他.
            /// </summary>
            其他 = -1,
            栏目 = 0,
            类别 = 1,
            内容 = 2
        }
    }
}
