namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 评论状态
        /// </summary>
        public enum CommentStatus
        {
            /// <summary>
            /// 未审核
            /// </summary>
            未审核 = 1,
            /// <summary>
            /// 通过
            /// </summary>
            通过 = 2,
            /// <summary>
            /// 未通过
            /// </summary>
            未通过 = 3
        }

    }
}
