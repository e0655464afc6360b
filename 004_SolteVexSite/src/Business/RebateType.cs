namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 返利类型
        /// </summary>
        public enum RebateType
        {
            /// <summary>
            /// Starts at 1; 0 is not a defined rebate type.
            /// </summary>
            返利百分点 = 1,

            固定返利 = 2,

            单件产品销售数量累积范围返利 = 3
        }
    }
}
