/*
 * Groups plain field-only classes, nested in SitePublicStruct, that carry site-wide settings; they
 * hold data and have no behaviour of their own. The groups cover which modules are switched on or
 * bought and when each channel expires, which setup steps have been loaded, API user access, the
 * site's registration and contact details, and display, caching, filtering, SEO and language
 * options. All fields are public and unvalidated, so whatever fills an instance decides its
 * values.
 */
namespace SolteVex.Site.Business
{
    using SolteVex.Site.Cache;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Query;
    using SolteVex.Site.Business.Navigate;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using SolteVex.Site.Log;
    using static SolteVex.Site.Log.RuntimeLog;
    using SolteVex.Site.Service.Base;
    using Enyim.Caching;
    using Shove;
    using Shove.DatabaseFactory;
    using System;
    using System.Drawing.Imaging;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;

    /// <summary>
    /// Acts only as a container: it has no members besides the nested types, so an instance carries
    /// no state.
    /// </summary>
    public class SitePublicStruct
    {
        public SitePublicStruct()
        {
        }
        #region CloudControlService

        /// <summary>
        /// IsOpenMobile, IsOpenApp, IsOpenWeChat and IsOpenPCSite are ints rather than bools, so
        /// they can hold more than two states. Each channel (PC, mobile, Weixin, App) has both an
        /// open expiry time and a release-test expiry time. DateTime fields stay at
        /// DateTime.MinValue until assigned.
        /// </summary>
        public class CloudControlService
        {
            public bool IsOpenComments;
            public bool IsOpenOrders;
            public int IsOpenMobile;
            public bool IsOpenMember;
            public bool IsOpenPWSView;
            public bool IsOpenContentCheck;
            public bool IsOpenAspxToHtml;
            public bool IsOpenVisitStatistics;
            public bool IsOpenProductDiscount;
            public bool IsOpenOrderAssistDetail;
            public bool IsOpenShoppingCar;
            public bool IsOpenIntegralSet;
            public bool IsOpenInnerLetter;
            public bool IsOpenFinanceMgr;
            public bool IsOpenFinaceReport;
            public bool IsOpenCps;
            public bool IsOpenSalestorage;
            public bool IsOpenUserGroupLevel;
            public bool IsOpenDepartment;
            public bool IsOpenAdvisory;
            public bool IsOpenCashCoupon;
            public bool IsOpenGiftCoupon;
            public bool IsOpenMultiSite;
            public bool IsOpenInstalment;
            public bool IsOpenPGDiscount;
            public int IsOpenApp;
            public bool IsBuyPC;
            public bool IsBuyMobile;
            public bool IsBuyApp;
            public bool IsBuyWeixin;
            public int IsOpenWeChat;
            public bool IsOpenMessageNotify;
            public int IsOpenPCSite;
            public DateTime PcOpenExpireTime;
            public DateTime PcReleaseTestExpireTime;
            public DateTime MobileOpenExpireTime;
            public DateTime MobileReleaseTestExpireTime;
            public DateTime WeixinOpenExpireTime;
            public DateTime WeixinReleaseTestExpireTime;
            public DateTime AppOpenExpireTime;
            public DateTime AppReleaseTestExpireTime;
        }

        #endregion
        #region InitedValues

        /// <summary>
        /// Every flag starts false because bool fields default to false, so a newly created
        /// instance reports nothing as loaded. IsLoaedSiteConfig keeps its spelling, and code that
        /// reads it must use that name.
        /// </summary>
        public class InitedValues
        {
            public bool IsLoadedService;
            public bool IsLoadedSiteId;
            public bool IsLoadedRunEnvironment;
            public bool IsLoadedEPlus;
            public bool IsLoadedEPlusConfig;
            public bool IsLoadedApiConfig;
            public bool IsLoaedSiteConfig;
        }

        #endregion
        #region ApiConfig

        /// <summary>
        /// APIUserEnabled starts false and APIUserPubKey starts null until assigned.
        /// </summary>
        public class ApiConfig
        {
            public bool APIUserEnabled;
            public string APIUserPubKey;
        }

        #endregion
        #region SiteInfo

        /// <summary>
        /// IsEBusiness is an int, while MobileSiteRuning and PCSiteRuning are bools. String fields
        /// default to null and numeric fields to 0 until filled, so an unfilled instance has no
        /// site name or domain.
        /// </summary>
        public class SiteInfo
        {
            public int Industry;
            public int OwnerId;
            public string SiteName;
            public string IPC;
            public string Domain;
            public string Company;
            public string CompanyShortName;
            public int ProvinceId;
            public int CityId;
            public int AreaId;
            public string Telephone;
            public string Fax;
            public string PostCode;
            public string Address;
            public int DesignFrom;
            public DateTime OpenTime;
            public DateTime ExpireTime;
            public int AppInstallCount;
            public bool IsBuyPreview;
            public string CountPassword;
            public string MobileDomain;
            public int IsEBusiness;
            public bool MobileSiteRuning;
            public bool PCSiteRuning;
        }

        #endregion
        #region SiteConfig

        /// <summary>
        /// SiteLogoPaths and SEOKeywords are arrays that stay null until assigned, so readers must
        /// check them before indexing. FilteSqlKey and FilteUrlReg are plain strings, and nothing
        /// in this class applies them. Language is kept as a separate int per channel, and
        /// IsOpenAspxToHtml is a field separate from the one of the same name in
        /// CloudControlService.
        /// </summary>
        public class SiteConfig
        {
            public bool IsShowQRCodeMobile;
            public bool IsShowQRCodeWeiXin;
            public bool IsShowQRCodeAPPAndroid;
            public bool IsShowQRCodeAPPIOS;
            public string DefaultQRCodeWeixin;
            public string QRCodeStyleMobile;
            public string QRCodeStyleWeixin;
            public string QRCodeStyleAPPIOS;
            public string QRCodeStyleAPPAndroid;
            public bool IsIndustryDataSubsite;
            public bool IsIndustryDataMasterSite;
            public int MasterSiteIndustryId;
            public string QRCodeMobileTip;
            public string QRCodeWeixinTip;
            public bool IsOpenCustomOrder;
            public string[] SiteLogoPaths;
            public string BaiduVisitStatisticCode;
            public int WeixinAccountType;
            public bool IsOpenPageCache;
            public bool IsOpenDataCache;
            public bool IsOpenPublicErrorLog;
            public string QRCodeAPPAndroidTip;
            public string QRCodeAPPIOSTip;
            public bool IsHaveAjaxPro;
            public string FilteSqlKey;
            public string FilteUrlReg;
            public string SEOTitle;
            public string[] SEOKeywords;
            public string SEODescription;
            public int PCLanguage;
            public int MobileLanguage;
            public int WeixinLanguage;
            public int AppLanguage;
            public string MobileSiteDefaultPage;
            public bool IsOpenAspxToHtml;
        }

        #endregion
    }
}
