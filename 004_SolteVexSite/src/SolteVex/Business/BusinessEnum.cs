
namespace SolteVex.Business
{
    /// <summary>
    /// 业务功能枚举
    /// </summary>
    public class BusinessEnum
    {
        /// <summary>
        /// 站点权限
        /// </summary>
        public enum SitePower
        {
            /// <summary>
            /// 使用权
            /// </summary>
            使用权,
            /// <summary>
            /// 拥有权
            /// </summary>
            拥有权
        }
    }
}
