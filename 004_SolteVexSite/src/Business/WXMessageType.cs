/*
 * WeChat message kinds. Only the first two members have explicit values, so the rest count on from
 * 2: 语音 = 3, 视频 = 4, 图文 = 5, 缩略图 = 6. Inserting a member before them would renumber them all.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 微信消息类型
        /// </summary>
        public enum WXMessageType
        {
            文字 = 1,
            图片 = 2,
            语音,
            视频,
            图文,
            缩略图
        }
    }
}
