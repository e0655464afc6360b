/*
 * Navigation data kinds numbered 1 to 12 without gaps; zero is not a defined member, so a default
 * value matches none of them.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 导航数据类型
        /// </summary>
        public enum NavigateDataType
        {
            产品 = 1,
            新闻 = 2,
            文件 = 3,
            咨询 = 4,
            用户 = 5,
            友情链接 = 6,
            订购 = 7,
            招聘 = 8,
            简历 = 9,
            订购明细 = 10,
            问卷调查 = 11,
            虚拟数据 = 12,
        }
    }
}
