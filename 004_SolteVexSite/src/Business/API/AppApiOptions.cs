namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// 选项编号 (F8_Options.Id) that APIApp reads and writes: IsAPI/IsAPP as the other version of
    /// APIApp reads them (11115, 11153), the version numbers (APPSet_AndroidVersion,
    /// APPSet_IOSVersion) and the download addresses as the QR code contents
    /// (APPSet_AndroidQrcodeContent, APPSet_IOSQrcodeContent).
    /// </summary>
    public enum EOption
    {
        IsAPI = 11115,
        IsAPP = 11153,
        AndroidApp = 11164,
        IOSApp = 11168,
        AndroidAppDow = 11169,
        IOSAppDow = 11167
    }

    /// <summary>
    /// 生成二维码的设备 (as SitePublicEnum.AppDeviceType: 1 安卓, 2 IOS)
    /// </summary>
    public enum ECreateQrcode
    {
        Android = 1,
        IOS = 2
    }

    /// <summary>
    /// 配置的站点 (SiteTorneniaConfigData takes SitePublicEnum.DeviceDataType's number: 4 APP数据)
    /// </summary>
    public enum ConfigSite
    {
        APP = 4
    }

    /// <summary>
    /// 二维码 logo 的设备 (SiteQrCodeHelper.CompoundQrCodeAndLogo's deviceType: WeChat passes 3, APP 4)
    /// </summary>
    public enum ETableIndex
    {
        APP = 4
    }
}
