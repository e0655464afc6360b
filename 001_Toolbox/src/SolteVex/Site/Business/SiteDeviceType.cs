namespace SolteVex.Site.Business
{
    /// <summary>
    /// 站点设备类型: the device numbers that the site's checks and navigation set-up take
    /// (1 PC, 2 mobile phone, 3 WeChat, 4 App).
    /// </summary>
    public static class SiteDeviceType
    {
        /// <summary>
        /// 手机站
        /// </summary>
        public const int MobilePhone = 2;
    }
}
