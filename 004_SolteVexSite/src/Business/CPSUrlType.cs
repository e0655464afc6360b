namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 生成链接类型
        /// </summary>
        public enum CPSUrlType
        {
            /// <summary>
            /// Starts at 1, so an unset value of 0 is not a valid link type.
            /// </summary>
            推广链接 = 1,
            红包推广 = 2,
        }

    }
}
