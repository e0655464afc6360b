namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站公共信息结构体
    /// </summary>
    public partial class SitePublicStruct
    {
        /// <summary>
        /// Default instance has null strings and a null SiteLogoPaths array. The logo indexes
        /// listed run up to 15, so the array needs at least 16 entries before reading index 15.
        /// Copying the struct copies the array reference, so two copies share and modify the same
        /// logo array. WeixinAccountType defaults to 0, which is not one of the listed codes, so an
        /// unset value is neither -1 nor a valid type.
        /// </summary>
        public struct SiteConfig
        {
            /// <summary>
            /// 是否在手机端页面显示二维码
            /// </summary>
            public bool IsShowQRCodeMobile;
            /// <summary>
            /// 是否在微信端页面显示二维码
            /// </summary>
            public bool IsShowQRCodeWeiXin;
            /// <summary>
            /// 是否在页面显示安卓版APP二维码
            /// </summary>
            public bool IsShowQRCodeAPPAndroid;
            /// <summary>
            /// 是否在页面显示IOS版APP二维码
            /// </summary>
            public bool IsShowQRCodeAPPIOS;
            /// <summary>
            /// 默认微信商城二维码存储地址
            /// </summary>
            public string DefaultQRCodeWeixin;
            /// <summary>
            /// 手机端二维码图片样式
            /// </summary>
            public string QRCodeStyleMobile;
            /// <summary>
            /// 微信二维码图片样式
            /// </summary>
            public string QRCodeStyleWeixin;
            /// <summary>
            /// IOS 手机端二维码图片样式
            /// </summary>
            public string QRCodeStyleAPPIOS;
            /// <summary>
            /// 安卓 手机端二维码图片样式
            /// </summary>
            public string QRCodeStyleAPPAndroid;
            /// <summary>
            /// 是否开启产业数据子站模式
            /// </summary>
            public bool IsIndustryDataSubsite;
            /// <summary>
            /// 是否开启产业数据主站模式
            /// </summary>
            public bool IsIndustryDataMasterSite;
            /// <summary>
            /// 产业主站点所在产业分类的资源Id
            /// </summary>
            public int MasterSiteIndustryId;
            /// <summary>
            /// 手机端二维码显示提示
            /// </summary>
            public string QRCodeMobileTip;
            /// <summary>
            /// 微信端二维码显示提示
            /// </summary>
            public string QRCodeWeixinTip;
            /// <summary>
            /// 是否开启客户端定做下单功能
            /// </summary>
            public bool IsOpenCustomOrder;
            /// <summary>
            /// 网站LOGO图片路径(8:正常的PC记录LOGO,10:正常的PC联系LOGO,9:手机记录LOGO,11:手机联系LOGO,12:微信记录LOGO,13:微信联系LOGO,14:APP独立页面LOGO,15:微信分享LOGO)
            /// </summary>
            public string[] SiteLogoPaths;
            /// <summary>
            /// 百度统计模块js代码
            /// </summary>
            public string BaiduVisitStatisticCode;
            /// <summary>
            /// 微信公共平台账户类型
            /// </summary>
            /// <remarks>
            /// -1 未知,1 普通订阅号,2 认证订阅号,3 普通服务号,4 认证服务号
            /// </remarks>
            public int WeixinAccountType;
            /// <summary>
            /// 是否开启页面缓存模式
            /// </summary>
            public bool IsOpenPageCache;
            /// <summary>
            /// 是否开启数据缓存模式
            /// </summary>
            public bool IsOpenDataCache;
            /// <summary>
            /// 是否记录前台错误日志
            /// </summary>
            public bool IsOpenPublicErrorLog;
            /// <summary>
            /// 安卓版二维码显示提示
            /// </summary>
            public string QRCodeAPPAndroidTip;
            /// <summary>
            /// IOS版二维码显示提示
            /// </summary>
            public string QRCodeAPPIOSTip;
            /// <summary>
            /// 是否有AjaxPro.dll
            /// </summary>
            public bool IsHaveAjaxPro;

        }
    }
}
