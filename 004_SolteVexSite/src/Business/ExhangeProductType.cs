/*
 * Exchange scopes 1 to 3, and each higher number allows a wider range of replacement products.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 可换产品类型
        /// </summary>
        public enum ExhangeProductType
        {

            只能换相同产品 = 1,

            可换同类产品 = 2,

            可换所有产品 = 3

        }
    }
}
