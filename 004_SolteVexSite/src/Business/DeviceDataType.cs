namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 设备数据类型
        /// </summary>
        public enum DeviceDataType
        {
            /// <summary>
            /// PC数据
            /// </summary>
            PC数据 = 1,
            /// <summary>
            /// 手机数据
            /// </summary>
            手机数据 = 2,
            /// <summary>
            /// 微信数据
            /// </summary>
            微信数据 = 3,
            /// <summary>
            /// APP数据
            /// </summary>
            APP数据 = 4
        }
    }
}
