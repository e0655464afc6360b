namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// App 设备类型
        /// </summary>
        public enum AppDeviceType
        {
            /// <summary>
            /// Numbering starts at 1, so default(AppDeviceType), which is 0, names no device.
            /// </summary>
            安卓 = 1,
            IOS = 2,
        }

    }
}
