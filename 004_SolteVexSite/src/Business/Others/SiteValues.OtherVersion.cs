/*
 * Collects one site's settings from three sources and exposes them as properties: a site row from
 * the cloud service, an options table from the local database, and files under Config/ that cache
 * both and keep a small snapshot. The constructor restores only that snapshot. InitData then
 * resolves the site id, database provider, API settings, cloud row and options in that order, and
 * starts a thread that after 30 seconds drops the held row and table and reloads them from their
 * live sources. _SiteInfoRow and _SiteConfigTable act as a shared cache: the loaders return early
 * while they are set, ClearCache empties them, and the Init methods derive _Service, _SiteInfo and
 * _SiteConfig from them. Successful database reads rewrite the option and QR code cache files, and
 * a refresh rewrites the snapshot, while the site info cache file is only read here.
 */
using System;
using System.Text;
using Shove;
using _Security = Shove._Security;
using System.Web;
using System.Xml;
using System.Data;
using System.Threading;
using System.IO;
using SolteVex.Site.Log;
using SolteVex.Business;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// Holds one site's identity, channel switches and display options. It is filled from the cloud
    /// service and the local database, with files under Config/ as fallback, and is refreshed once
    /// in the background after startup.
    /// </summary>
    public class SiteValues
    {
        /// <summary>
        /// 站点配置信息
        /// </summary>
        private SitePublicStruct.CloudControlService _Service = new SitePublicStruct.CloudControlService();

        /// <summary>
        /// 站点编号
        /// </summary>
        private Int64 _SiteId = -1;

        /// <summary>
        /// True when the IsEPlus config key is true or the site row's source is 1. It is set once
        /// in InitData and is not recomputed by the background refresh.
        /// </summary>
        bool _IsEPlus = false;

        /// <summary>
        /// 是否正在更新
        /// </summary>
        private int _SiteUpdateStatus = 100;

        /// <summary>
        /// 访问统计密码
        /// </summary>
        private string _VisitStatisticsPws = string.Empty;

        /// <summary>
        /// 网站数据库
        /// </summary>
        private string _DataProvider = string.Empty;

        /// <summary>
        /// Set only in InitData from the IsBate config key. RunEnvironmentUrlPrefix is derived from
        /// the same key at the same time.
        /// </summary>
        private bool _IsRunInBeta = false;
        /// <summary>
        /// 运行环境（特殊网站）
        ///  空：正式环境
        /// </summary>
        private string _RunEnvironmentUrlPrefix = string.Empty;

        /// <summary>
        /// 站点信息结构
        /// </summary>
        private SitePublicStruct.SiteInfo _SiteInfo = new SitePublicStruct.SiteInfo();
        /// <summary>
        /// 站点其它配置信息
        /// </summary>
        private SitePublicStruct.SiteConfig _SiteConfig = SiteValues.CreateSiteConfig();



        /// <summary>
        /// Only MinInit sets this. The value comes from the snapshot file or, when no site id was
        /// saved, from the Log_UrlRecord config key.
        /// </summary>
        private bool _LogUrlRecord = false;
        /// <summary>
        /// Created on the first UploadImageSize call and then reused for the life of this object.
        /// </summary>
        private UploadImageSettings _UploadImageSettings = null;
        /// <summary>
        /// API配置信息
        /// </summary>
        private SitePublicStruct.ApiConfig _ApiConfig = new SitePublicStruct.ApiConfig();


        /// <summary>
        /// The raw site row from the cloud or the SiteInfo.txt cache. While it is non-null,
        /// LoadSiteInfo returns at once, so ClearCache or InitService(bool) must set it to null to
        /// force a new read.
        /// </summary>
        private DataRow _SiteInfoRow = null;
        /// <summary>
        /// The Id/Value rows of the site options, taken from F8_Options or Cache_Option.xml. Null
        /// means not loaded, and LoadOption returns at once while it is set.
        /// </summary>
        private DataTable _SiteConfigTable = null;

        /// <summary>
        /// 当前APP版本
        /// </summary>
        public int _CurrentVersion = 112;
        /// <summary>
        /// 当前APP版本
        /// </summary>
        public int CurrentVersion
        {
            // The getter returns the public field, so any code that assigns _CurrentVersion
            // changes this value as well.
            get { return _CurrentVersion; }
        }

        /// <summary>
        /// The constructor only restores the small set of values saved by SaveMinValue, so early
        /// requests can see domain and running state before InitData has reached the cloud.
        /// </summary>
        public SiteValues()
        {
            // When the snapshot holds no site id, MinInit reads the project file through
            // InitSiteId. That call throws if the file is missing or lacks unifyId, so
            // construction itself can throw.
            MinInit();
        }

        /// <summary>
        /// The order matters: the site id must be known before the cloud lookup, and
        /// InitService(true) must fill SiteInfo.DesignFrom before _IsEPlus reads it below.
        /// </summary>
        public void InitData()
        {
            // InitSiteId throws when the project file cannot be used, so InitData fails before any
            // cloud call is made. It always rereads the id, even when MinInit restored one.
            InitSiteId();
            InitDataProvider();
            // API settings come only from Config/Api.config and are not touched by the background
            // refresh.
            InitAppConfig();
            InitService(true);
            // The value is lower-cased so that "True" or "FALSE" compare the same as "true" and
            // "false".
            string bateflag = SitePublicFunction.GetConfigKeyValue("IsBate").ToLower();
            // Any value other than empty or "false" counts as beta.
            _IsRunInBeta = bateflag == "false" || string.IsNullOrEmpty(bateflag) ? false : true;
            // "true" maps to the prefix "test-", while any other beta value is used as the prefix
            // itself. For example, IsBate "abc-" gives the prefix "abc-", and "false" gives an
            // empty prefix.
            _RunEnvironmentUrlPrefix = bateflag == "true" ? "test-" : (_IsRunInBeta ? bateflag : string.Empty);
            // DesignFrom here comes from the cloud row or the SiteInfo.txt cache. When neither
            // gave a row, or the options were missing, InitSiteInfo did not set it, and the value
            // restored by MinInit is used.
            _IsEPlus = _Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsEPlus"), false) || SiteInfo.DesignFrom == 1;
            // If the options table cannot be loaded from either the database or the cache, the
            // background refresh is not started and IsLoaded stays false.
            if (!InitSiteConfig(true))
            {
                return;
            }
            // This is a one-shot refresh: RefreshData sleeps 30 seconds, reloads once and ends. As
            // a background thread, it does not keep the process alive.
            Thread _Thread = new Thread(RefreshData);
            _Thread.IsBackground = true;
            _Thread.Start();
            // IsLoaded turns true as soon as the thread starts, before the delayed refresh has
            // run.
            IsLoaded = true;
        }

        private void Test()
        {
        }
        #region 外部调用属性

        /// <summary>
        /// 云端配置信息
        /// </summary>
        public SitePublicStruct.CloudControlService Service
        {
            get
            {
                // MinInit assigns a member through this getter, which the language allows only for
                // a reference type. Every caller therefore shares the one instance that
                // InitService(DataRow) updates in place.
                return _Service;
            }
        }

        /// <summary>
        /// 刷新服务端配置
        /// </summary>
        internal void RefreshService()
        {
            // Clearing is required because LoadSiteInfo and LoadOption return at once when their
            // data is already held. Without it, nothing would be re-read.
            ClearCache();
            // Passing false sends LoadSiteInfo and LoadOption to the cloud and the database first.
            // The cache files are used only when those fail.
            this.InitService(false);
            // When the options cannot be loaded, the snapshot file and the AdminUser cache are
            // left untouched.
            if (!InitSiteConfig(false))
            {
                return;
            }
            // This persists the refreshed values so that the next process start can use them in
            // MinInit.
            this.SaveMinValue();
            // The AdminUser cache is cleared only after a refresh that succeeded.
            SolteVex.Site.Business.Navigate.AdminRule.AdminUser.ClearCache();
          
        }

        /// <summary>
        /// 获取网站访问统计码
        /// </summary>
        public string VisitStatisticsPws
        {
            // Filled from count_password by both InitService(DataRow) and InitSiteInfo.
            get { return _VisitStatisticsPws; }
        }
        /// <summary>
        /// 获取当前网站编号
        /// </summary>
        public Int64 SiteId
        {
            // The id is -1 until MinInit or InitSiteId sets it. A unifyId that cannot be parsed
            // leaves it at 0.
            get { return _SiteId; }
        }
        /// <summary>
        /// 是否运行在测试环境中(如正式环境需要自已维护编号)
        /// </summary>
        public bool IsRunInBeta
        {
            get { return _IsRunInBeta; }
        }
        /// <summary>
        /// 获取网站运行环境（前缀，正式空，其它环境会带机构名前缀）
        /// </summary>
        public string RunEnvironmentUrlPrefix
        {
            get { return _RunEnvironmentUrlPrefix; }
        }
        /// <summary>
        /// 是否是E+
        /// </summary>
        public bool IsEPlus
        {
            get { return _IsEPlus; }
        }
        /// <summary>
        /// 数据库
        /// </summary>
        public String DataProvider
        {
            // Lower-cased text from web.config, or the text restored from the snapshot file.
            get { return _DataProvider; }
        }
        /// <summary>
        /// API权限
        /// </summary>
        public SitePublicStruct.ApiConfig ApiConfig
        {
            get
            {
                return _ApiConfig;
            }
        }
        /// <summary>
        /// 站点配置
        /// </summary>
        public SitePublicStruct.SiteConfig SiteConfig
        {
            get
            {
                return _SiteConfig;
            }
            // Assigning any value only triggers a reload from the sources. The assigned value
            // itself is never stored.
            set
            {
                ClearCache();
                InitSiteConfig(false);
                SaveMinValue();
            }
        }
        /// <summary>
        /// 站点信息
        /// </summary>
        public SitePublicStruct.SiteInfo SiteInfo
        {
            get
            {
                return _SiteInfo;
            }
        }
        /// <summary>
        /// 站点内容更新状态(100%代表已更新成功)
        /// </summary>
        public int SiteUpdateStatus
        {
            get { return _SiteUpdateStatus; }
            // The setter accepts any int without a range check. 100 is the starting value.
            set { _SiteUpdateStatus = value; }
        }

        /// <summary>
        /// 判断是否是要显示尺寸的产品和图片，是的话返回要显示的尺寸
        /// </summary>
        /// <param name="nid">值编号</param>
        /// <param name="table">表名</param>
        /// <param name="field">要显示尺寸的字段名</param>
        /// <returns>要显示的尺寸(EG:100*100)</returns>
        public string UploadImageSize(int nid, string table, string field)
        {
            if (_UploadImageSettings == null)
            {
                _UploadImageSettings = new UploadImageSettings();
            }
            // The lookup key is the three values joined without a separator. For example, nid 5,
            // table "Product" and field "Pic" give "5ProductPic". A missing key returns an empty
            // string.
            if (!_UploadImageSettings.Settings.ContainsKey(nid + table + field))
            {
                return string.Empty;
            }
            else
            {
                return _UploadImageSettings.Settings[nid + table + field];
            }
        }

        /// <summary>
        /// 记录云端访问统计
        /// </summary>
        public bool LogUrlRecord
        {
            get { return _LogUrlRecord; }
        }

        #endregion

        /// <summary>
        /// 初始化站点云端设置信息
        /// </summary>
        public void InitService(DataRow _SiteInfoRow)
        {
            // A null row returns without touching _Service, so earlier flag values stay in place.
            // InitSiteInfo, by contrast, clears its fields first.
            if (_SiteInfoRow == null)
            {
                return;
            }
            
            // Each flag uses StrToBool with false as the default, so a value that cannot be parsed
            // switches the feature off.
            _Service.IsOpenComments = _Convert.StrToBool(_SiteInfoRow["is_open_comment"].ToString(), false);
            _Service.IsOpenMember = _Convert.StrToBool(_SiteInfoRow["member_on"].ToString(), false);
            _Service.IsOpenOrders = _Convert.StrToBool(_SiteInfoRow["is_open_order"].ToString(), false);
            // The channel "on" values are ints, not bools. InitSiteInfo treats 1 as opened,
            // checked against the open expiry, and 2 as test release, checked against the release
            // expiry.
            _Service.IsOpenMobile = _Convert.StrToInt(_SiteInfoRow["m_on"].ToString(), 0);
            _Service.IsOpenPWSView = _Convert.StrToBool(_SiteInfoRow["is_open_page_password"].ToString(), false);
            _Service.IsOpenContentCheck = _Convert.StrToBool(_SiteInfoRow["is_check_content"].ToString(), false);
            _Service.IsOpenProductDiscount = _Convert.StrToBool(_SiteInfoRow["is_open_discount"].ToString(), false);
            _Service.IsOpenVisitStatistics = _Convert.StrToBool(_SiteInfoRow["is_open_statistical_access_content"].ToString(), false);
            _Service.IsOpenOrderAssistDetail = _Convert.StrToBool(_SiteInfoRow["is_open_orderassistdetail"].ToString(), false);
            _Service.IsOpenShoppingCar = _Convert.StrToBool(_SiteInfoRow["is_open_shop_card_manager"].ToString(), false);
            _Service.IsOpenIntegralSet = _Convert.StrToBool(_SiteInfoRow["is_open_integral_set"].ToString(), false);
            _Service.IsOpenInnerLetter = _Convert.StrToBool(_SiteInfoRow["is_open_site_notify"].ToString(), false);
            _Service.IsOpenFinanceMgr = _Convert.StrToBool(_SiteInfoRow["is_open_finance_manager"].ToString(), false);
            _Service.IsOpenFinaceReport = _Convert.StrToBool(_SiteInfoRow["is_open_statistical_report"].ToString(), false);
            _Service.IsOpenCps = _Convert.StrToBool(_SiteInfoRow["is_open_cps"].ToString(), false);
            _Service.IsOpenSalestorage = _Convert.StrToBool(_SiteInfoRow["is_open_salestorage"].ToString(), false);
            _Service.IsOpenUserGroupLevel = _Convert.StrToBool(_SiteInfoRow["is_open_usergrouplevel"].ToString(), false);
            _Service.IsOpenDepartment = _Convert.StrToBool(_SiteInfoRow["is_open_department"].ToString(), false);
            _Service.IsOpenAdvisory = _Convert.StrToBool(_SiteInfoRow["is_open_advisory"].ToString(), false);
            _Service.IsOpenCashCoupon = _Convert.StrToBool(_SiteInfoRow["is_open_cashcoupon"].ToString(), false);
            _Service.IsOpenGiftCoupon = _Convert.StrToBool(_SiteInfoRow["is_open_giftcoupon"].ToString(), false);
            _Service.IsOpenInstalment = _Convert.StrToBool(_SiteInfoRow["is_open_instalment"].ToString(), false);
            _Service.IsOpenPGDiscount = _Convert.StrToBool(_SiteInfoRow["is_open_pgdiscount"].ToString(), false);
            _Service.IsOpenMessageNotify = _Convert.StrToBool(_SiteInfoRow["is_open_messagenotify"].ToString(), false);
            // InitSiteInfo reads the same column again into this field and into
            // SiteInfo.CountPassword.
            this._VisitStatisticsPws = _SiteInfoRow["count_password"].ToString();
            // app_on, like m_on and weixin_on, is a state number and becomes 0 when it cannot be
            // parsed.
            _Service.IsOpenApp = _Convert.StrToInt(_SiteInfoRow["app_on"].ToString(), 0);
            // When source is 0, the PC site is always treated as open (1) and, on the next line,
            // as bought, whatever pc_on and is_buy_pc say.
            _Service.IsOpenPCSite = _Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1) == 0 ?1 : _Convert.StrToInt(_SiteInfoRow["pc_on"].ToString(), 0);
            //增加B2B兼容，2015-10-19
            _Service.IsBuyPC = _Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1) == 0 || _Convert.StrToBool(_SiteInfoRow["is_buy_pc"].ToString(), false);
            // The bought flags for mobile, app and WeChat come only from their own columns,
            // without the source override that PC has.
            _Service.IsBuyMobile = _Convert.StrToBool(_SiteInfoRow["is_buy_m"].ToString(),false);
            _Service.IsBuyApp = _Convert.StrToBool(_SiteInfoRow["is_buy_app"].ToString(), false);
            _Service.IsBuyWeixin = _Convert.StrToBool(_SiteInfoRow["is_buy_weixin"].ToString(), false);
            _Service.IsOpenWeChat = _Convert.StrToInt(_SiteInfoRow["weixin_on"].ToString(), 0);
            

            // A missing or unparsable expiry falls back to the moment of reading.
            _Service.PcOpenExpireTime=_Convert.StrToDateTime(_SiteInfoRow["expire_time"].ToString(),DateTime.Now.ToString());
            // Each channel has a pair of dates: the open expiry is used for state 1 and the
            // release test expiry for state 2.
            _Service.PcReleaseTestExpireTime = _Convert.StrToDateTime(_SiteInfoRow["pc_release_time"].ToString(),DateTime.Now.ToString());

            _Service.MobileOpenExpireTime = _Convert.StrToDateTime(_SiteInfoRow["m_expire_time"].ToString(),DateTime.Now.ToString());
            _Service.MobileReleaseTestExpireTime = _Convert.StrToDateTime(_SiteInfoRow["m_release_time"].ToString(),DateTime.Now.ToString());

            _Service.WeixinOpenExpireTime = _Convert.StrToDateTime(_SiteInfoRow["weixin_expire_time"].ToString(),DateTime.Now.ToString());
            _Service.WeixinReleaseTestExpireTime = _Convert.StrToDateTime(_SiteInfoRow["weixin_release_time"].ToString(),DateTime.Now.ToString());

            _Service.AppOpenExpireTime = _Convert.StrToDateTime(_SiteInfoRow["app_expire_time"].ToString(),DateTime.Now.ToString());
            _Service.AppReleaseTestExpireTime = _Convert.StrToDateTime(_SiteInfoRow["app_release_time"].ToString(), DateTime.Now.ToString());


            //如果所有系统都没开，则默认开启PC，解决B2B开通E+设计器和E+微信的客户修改模板都没有的问题
            if (_Service.IsOpenPCSite == 0 && _Service.IsOpenMobile == 0 && _Service.IsOpenWeChat == 0 && _Service.IsOpenApp==0 && _Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1) == 2)
            {
                _Service.IsOpenPCSite = 1;
                _Service.IsOpenMobile = 1;
            }
        }

        /// <summary>
        /// Resets the identity fields first, so a null row or a missing options table leaves them
        /// empty rather than stale.
        /// </summary>
        public void InitSiteInfo(bool isFromCache,DataRow _SiteInfoRow)
        {
            this._SiteInfo.SiteName = string.Empty;
            this._SiteInfo.Company = string.Empty;
            this._SiteInfo.CompanyShortName = string.Empty;
            this._SiteInfo.Domain = string.Empty;
            this._SiteInfo.Telephone = string.Empty;
            this._SiteInfo.Fax = string.Empty;
            this._SiteInfo.IPC = string.Empty;
            this._SiteInfo.PostCode = string.Empty;
            this._SiteInfo.Address = string.Empty;
            this._SiteInfo.MobileDomain = string.Empty;
            //增加B2B兼容，2015-10-19
            this._SiteInfo.IsEBusiness = 1;

            // With no row, the identity fields stay empty, IsEBusiness stays 1, and DesignFrom and
            // the running flags keep their earlier values.
            if (_SiteInfoRow == null)
            {
                return;
            }
            // The options are needed here because the industry below may come from the
            // IsIndustryDataMasterSite and DesignIndustryType options.
            LoadOption(isFromCache);
            // Without options, the method returns with every identity field empty even though a
            // row is present.
            if (_SiteConfigTable == null)
            {
                return;
            }
            this._VisitStatisticsPws = _SiteInfoRow["count_password"].ToString();

            // Identity fields are copied as text, without trimming or validation.
            this._SiteInfo.SiteName = _SiteInfoRow["site_alias"].ToString();
            this._SiteInfo.Company = _SiteInfoRow["company_name"].ToString();
            this._SiteInfo.CompanyShortName = _SiteInfoRow["short_company_name"].ToString();
            this._SiteInfo.Domain = _SiteInfoRow["domain_name"].ToString();
            this._SiteInfo.Telephone = _SiteInfoRow["telephone"].ToString();
            this._SiteInfo.Fax = _SiteInfoRow["fax"].ToString();
            this._SiteInfo.IPC = _SiteInfoRow["icp_number"].ToString();
            this._SiteInfo.PostCode = _SiteInfoRow["postcode"].ToString();
            this._SiteInfo.Address = _SiteInfoRow["address"].ToString();
            if (!string.IsNullOrEmpty(_SiteInfo.Domain) && (!_SiteInfo.Domain.StartsWith("https://")) && (!_SiteInfo.Domain.StartsWith("http://")))//域名地址特殊处理
            {
                _SiteInfo.Domain = "http://" + _SiteInfo.Domain;
            }
            _SiteInfo.Domain = _SiteInfo.Domain.TrimEnd('/');
            // An id that cannot be parsed falls back to -1, here and for the province, city and
            // area below.
            _SiteInfo.OwnerId = _Convert.StrToInt(_SiteInfoRow["owner_id"].ToString(), -1);
            // For an industry master site, the industry comes from the options, with 0 replaced by
            // 24. Otherwise it comes from trade_type_id.
            if (GetOptionToBool((int)SitePublicEnumeration.Option.IsIndustryDataMasterSite))
            {
                _SiteInfo.Industry = GetOptionToInt((int)SitePublicEnumeration.Option.DesignIndustryType);
                if (_SiteInfo.Industry == 0)
                {
                    _SiteInfo.Industry = 24;
                }
            }
            else
            {
                _SiteInfo.Industry = _Convert.StrToInt(_SiteInfoRow["trade_type_id"].ToString(), 0);
            }
            _SiteInfo.ProvinceId = _Convert.StrToInt(_SiteInfoRow["province_id"].ToString(), -1);
            _SiteInfo.CityId = _Convert.StrToInt(_SiteInfoRow["city_id"].ToString(), -1);
            _SiteInfo.AreaId = _Convert.StrToInt(_SiteInfoRow["area_id"].ToString(), -1);
            // source falls back to 1 when it cannot be parsed, which also makes IsEBusiness 1 on
            // the next line.
            _SiteInfo.DesignFrom = _Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1);
            // This is 1 when source is 1 or the IsEPlus setting is true, and 0 otherwise.
            _SiteInfo.IsEBusiness = ((_SiteInfo.DesignFrom == 1 || _Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsEPlus"), false)) ? 1 : 0);
            //增加B2B兼容，2015-10-19
            
            _SiteInfo.OpenTime = _Convert.StrToDateTime(_SiteInfoRow["open_time"].ToString(), DateTime.Now.ToString());
            _SiteInfo.ExpireTime = _Convert.StrToDateTime(_SiteInfoRow["expire_time"].ToString(), DateTime.Now.ToString());
            _SiteInfo.AppInstallCount = _Convert.StrToInt(_SiteInfoRow["app_install_count"].ToString(), 0);
            _SiteInfo.IsBuyPreview = _Convert.StrToBool(_SiteInfoRow["is_preview"].ToString(), false);
            _SiteInfo.CountPassword = _SiteInfoRow["count_password"].ToString();
            string _MobileDomain = _SiteInfoRow["m_domain_name"].ToString();
            if (string.IsNullOrEmpty(_MobileDomain))
            {
                if (_SiteInfo.Domain.StartsWith("https://"))
                {
                    _MobileDomain = "https://m." + _SiteInfo.Domain.ToLower().Replace("https://", "").Replace("www.", "");
                }
                else if (_SiteInfo.Domain.StartsWith("http://") || _SiteInfo.Domain.StartsWith("www."))
                {
                    _MobileDomain = "http://m." + _SiteInfo.Domain.Replace("http://", "").Replace("www.", "");
                }
                else if (!string.IsNullOrEmpty(_SiteInfo.Domain))
                {
                    _MobileDomain = "http://m." + _SiteInfo.Domain;
                }
            }
            else if ((!_MobileDomain.StartsWith("https://")) && (!_MobileDomain.StartsWith("http://")))
            {
                _MobileDomain = "http://" + _MobileDomain;
            }
            // Every mobile domain is lower-cased and loses trailing slashes. An empty PC domain
            // together with an empty column leaves it empty.
            _SiteInfo.MobileDomain = _MobileDomain.ToLower().TrimEnd('/');
            // A channel is running only when it is in state 1 and before its open expiry, or in
            // state 2 and before its release test expiry. Any other state means not running.
            _SiteInfo.PCSiteRuning = ((this._Service.IsOpenPCSite == 1 && this._Service.PcOpenExpireTime >= DateTime.Now) || (this._Service.IsOpenPCSite == 2 && this._Service.PcReleaseTestExpireTime >= DateTime.Now)) ? true : false;
            _SiteInfo.MobileSiteRuning = ((this._Service.IsOpenMobile == 1 && this._Service.MobileOpenExpireTime >= DateTime.Now) || (this._Service.IsOpenMobile == 2 && this._Service.MobileReleaseTestExpireTime >= DateTime.Now)) ? true : false;
        }

        #region 初始化网站云端设置
        /// <summary>
        /// 初始化云端设置信息
        /// </summary>
        /// <param name="isFromCache">是否来源于缓存文件</param>
        private void InitService(bool isFromCache)
        {
            // Setting the row to null first makes LoadSiteInfo read again instead of returning the
            // row it already holds.
            _SiteInfoRow = null;
            LoadSiteInfo(isFromCache);
            // The flags must be filled before InitSiteInfo, whose running checks read the channel
            // states and expiries from _Service.
            InitService(_SiteInfoRow);
            InitSiteInfo(isFromCache, _SiteInfoRow);
        }
        /// <summary>
        /// 获取站点信息
        /// </summary>
        private void LoadSiteInfo(bool isFromCache)
        {
            if (this._SiteInfoRow != null)
            {
                return;
            }
            string erMsg = string.Empty;
            
            DateTime start = DateTime.Now;
            {
                
                // The site info cache file is read here but never written by this class.
                string _cacheFile = AppDomain.CurrentDomain.BaseDirectory + "Config/SiteInfo.txt";
                string responseText = string.Empty;
                int num = 1;
                
                System.IO.FileInfo fInfo = new FileInfo(_cacheFile);
                // With isFromCache set, a cache file that loads skips the cloud call altogether.
                if (isFromCache && LoadSiteinfoFromCacheFile(fInfo))
                {
                    return;
                }
                using (CloudBusinessLogic business = new CloudBusinessLogic())
                {
                    while (true)
                    {
                        // IsError_Get_Site_SiteInfo is a static flag on CloudBusinessLogic. It is
                        // read after each call to tell failure from success.
                        this._SiteInfoRow = business.Cloud_Get_Site_SiteInfo(this._SiteId, out erMsg);
                        DateTime end = DateTime.Now;
                        TimeSpan _TimeSpan = end.Subtract(start);
                        // This retries only when the call failed and took under 15 seconds. num
                        // starts at 1 and must stay below 5, which gives at most 4 calls with 30
                        // ms pauses between them. Note that _TimeSpan.Seconds is only the seconds
                        // component of the duration.
                        if (_TimeSpan.Seconds < 15 && CloudBusinessLogic.IsError_Get_Site_SiteInfo)
                        {
                            if (++num < 5)
                            {
                                Thread.Sleep(30);
                                // start is reset before each retry, so each attempt is timed on
                                // its own. The final log time covers only the last attempt and
                                // what follows it.
                                start = DateTime.Now;
                                continue;
                            }
                        }
                        // The loop ends on success, on a failure that took 15 seconds or more, or
                        // after the fourth failed call.
                        break;
                    }
                }
                // When the cloud fails, the encrypted cache file is tried even if the caller did
                // not ask for the cache.
                if (CloudBusinessLogic.IsError_Get_Site_SiteInfo)
                {
                    if (LoadSiteinfoFromCacheFile(fInfo))
                    {
                        RuntimeLog.Write.Info("源:InitService,从云端获取站点" + this._SiteId.ToString() + "信息出错,将从缓存文件初始化.失败原因:" + erMsg);
                    }
                    else
                    {
                        RuntimeLog.Write.Info("源:InitService,从云端获取站点" + this._SiteId.ToString() + "信息出错,原因:" + erMsg);
                    }
                }
                // num was advanced once per call, so decrementing it gives the number of retries.
                RuntimeLog.Write.Info("获取站点信息完成(从服务器) --->重试次数:" + (--num) + " -->执行时间:" + DateTime.Now.Subtract(start).Duration().TotalMilliseconds);
            }
        }
        #region 从缓存文件初始化站点信息
        /// <summary>
        /// 从缓存文件初始化站点信息
        /// </summary>
        private bool LoadSiteinfoFromCacheFile(FileInfo fInfo)
        {
            DateTime startTime = DateTime.Now;
            string _response = string.Empty;
            if (fInfo.Exists)
            {
                try
                {
                    _response = File.ReadAllText(fInfo.FullName);
                }
                catch (Exception err)
                {
                    RuntimeLog.Write.Error("从缓存文件获取站点信息失败", err);
                    return false;
                }
            }
            // A missing or empty file ends here with false.
            if (string.IsNullOrEmpty(_response))
            {
                return false;
            }
            string _descResponse = string.Empty;
            try
            {
                // The file text is decrypted with SitePublicFunction.PublicKey as UTF-8. A
                // decryption error is logged and returns false.
                _descResponse = _Security.Encrypt.DecryptSES(_response, SitePublicFunction.PublicKey, "utf-8");
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("从缓存文件获取站点信息失败", err);
                return false;
            }
            // The decrypted text must hold XML followed by "||||". Only the part before the
            // separator is used, and index > 0 also rejects text that starts with the separator.
            int index = _descResponse.IndexOf("||||");
            if (index > 0)
            {
                string _xmlString = _descResponse.Substring(0, index);
                DataTable _siteInfo = _Convert.XMLToDataTable(_xmlString);
                // The method returns true once the separator is found, even when no row could be
                // parsed. In that case _SiteInfoRow keeps the value it had before.
                if (_siteInfo != null && _siteInfo.Rows.Count > 0)
                {
                    this._SiteInfoRow = _siteInfo.Rows[0];
                }
                RuntimeLog.Write.Info("获取站点信息完成(从缓存读取) --->执行时间:" + DateTime.Now.Subtract(startTime).Duration().TotalMilliseconds);
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region 获取网站编号和数据库链接字符串
        /// <summary>
        /// 获取网站编号
        /// </summary>
        private void InitSiteId()
        {
            string erMsg = string.Empty;
            XmlElement _ProjectInformation = GetProjectInformation(out erMsg);
            if (_ProjectInformation == null)
            {
                // The message comes from GetProjectInformation and says why the project file could
                // not be used.
                throw new Exception(erMsg);
            }

            if (_ProjectInformation.HasAttribute("unifyId"))
            {
                // A unifyId that cannot be parsed gives 0. Because 0 is below 1, the next MinInit
                // reads the project file again instead of trusting the snapshot.
                _SiteId = _Convert.StrToLong(_ProjectInformation.Attributes["unifyId"].Value.ToString(), 0);
            }
            else
            {
                throw new Exception("工程文件损坏,无效的工程信息");
            }
        }
        /// <summary>
        /// 初始化数据库链接字符串
        /// </summary>
        private void InitDataProvider()
        {
            const string _NodePath = "/configuration/appSettings/add[@key='DataProvider']";
            XmlDocument _Document = new XmlDocument();
            // With no resolver, external resources referenced from the XML are not loaded.
            _Document.XmlResolver = null;
            try
            {
                _Document.Load(AppDomain.CurrentDomain.BaseDirectory + "web.config");
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("#初始化数据库配置失败", err);
                // After a load failure, the provider keeps its previous value, such as the one
                // restored by MinInit.
                return;
            }
            if (_Document == null)
            {
                _DataProvider = "sqlite";
            }
            XmlNode _Node = _Document.SelectSingleNode(_NodePath);
            _Document = null;
            // The appSettings entry with key DataProvider must exist, because _Node is used
            // without a null check. Its value is stored lower-cased, so "SQLite" becomes "sqlite".
            this._DataProvider = _Node.Attributes["value"].Value.ToLower();
        }

        /// <summary>
        /// 初始化API权限
        /// </summary>
        private void InitAppConfig()
        {
            // Defaults are set first, so a missing file or node leaves the API disabled with no
            // key.
            this._ApiConfig.APIUserEnabled = false;
            this._ApiConfig.APIUserPubKey = string.Empty;
            XmlDocument _Document = new XmlDocument();
            _Document.XmlResolver = null;
            try
            {
                _Document.Load(AppDomain.CurrentDomain.BaseDirectory + "Config/Api.config");
            }
            catch
            {
                return;
            }
            XmlNode _Node = _Document.SelectSingleNode("/API/Enabled");
            if (_Node == null)
            {
                return;
            }
            // PubKey is read only when its node exists. Otherwise the key stays empty whatever
            // Enabled says.
            this._ApiConfig.APIUserEnabled = _Convert.StrToBool(_Node.InnerText, false);
            _Node = _Document.SelectSingleNode("/API/PubKey");
            if (_Node == null)
            {
                return;
            }
            this._ApiConfig.APIUserPubKey = _Node.InnerText;
            _Document = null;
        }

        #endregion
        #region 初始化网站其它配置
        #region 初始化站点其它设置
        /// <summary>
        /// 初始化站点设置信息
        /// </summary>
        public bool InitSiteConfig(bool isFromCache)
        {
            string[] _Strings = new string[] { };
            // Both loaders return at once when their data is already held, so when called from
            // RefreshService these calls reuse what InitService(false) has just loaded.
            LoadSiteInfo(isFromCache);
            LoadOption(isFromCache);

            if (_SiteConfigTable == null)
            {
                return false;
            }

            string _Value = string.Empty;
            #region 移动站默认首页设置
            // The mobile default page comes from the MobileDefaultPage config key, or "index.aspx"
            // when the key is empty.
            _SiteConfig.MobileSiteDefaultPage = SitePublicFunction.GetConfigKeyValue("MobileDefaultPage");
            if (string.IsNullOrEmpty(_SiteConfig.MobileSiteDefaultPage))
            {
                _SiteConfig.MobileSiteDefaultPage = "index.aspx";
            }
            #endregion

            // IsHaveAjaxPro follows only the IsEPlus config key, not the source column.
            _SiteConfig.IsHaveAjaxPro = _Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsEPlus"), false);

            #region 得到是否是选择工业模板母站
            _SiteConfig.IsIndustryDataMasterSite = GetOptionToBool((int)SitePublicEnumeration.Option.IsIndustryDataMasterSite);
            #endregion

            #region 是否是工业模板子站
            _SiteConfig.IsIndustryDataSubsite = GetOptionToBool((int)SitePublicEnumeration.Option.IsIndustryDataSubsite);
            #endregion

            #region
            // The raw option is kept here, so 0 stays 0, unlike SiteInfo.Industry.
            _SiteConfig.MasterSiteIndustryId = GetOptionToInt((int)SitePublicEnumeration.Option.DesignIndustryType);
            #endregion

            #region 是否是开启定制下单

            _SiteConfig.IsOpenCustomOrder = GetOptionToBool((int)SitePublicEnumeration.Option.IsOpenCustomOrder);

            #endregion
            #region 前台网站标题、关键词、描述
            _SiteConfig.SEOTitle = GetOptionToString((int)SitePublicEnumeration.Option.SEOTitle);
            // Keywords are comma separated, and empty entries are dropped. For example, "a,,b"
            // gives ["a","b"].
            _SiteConfig.SEOKeywords = GetOptionToString((int)SitePublicEnumeration.Option.SEOKeywords).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            _SiteConfig.SEODescription = GetOptionToString((int)SitePublicEnumeration.Option.SEODescription);
            #endregion

            #region 将网站页面转换为静态
            _SiteConfig.IsOpenAspxToHtml = GetOptionToBool((int)SitePublicEnumeration.Option.IsOpenAspxToHtml);
            #endregion

            // Returning here leaves the SEO, industry and page settings above updated, while
            // logos, QR codes and the rest keep their previous values.
            if (_SiteInfoRow == null)
            {
                return false;
            }
            // Index 0 is left empty, so PC, mobile, WeChat and app logos sit at indexes 1 to 4.
            _SiteConfig.SiteLogoPaths = new string[]{string.Empty,
                 GetOptionToString((int)SitePublicEnumeration.Option.LogoPathPC),
                GetOptionToString((int)SitePublicEnumeration.Option.LogoPathMobile),
                GetOptionToString((int)SitePublicEnumeration.Option.LogoPathWeiXin),
                GetOptionToString((int)SitePublicEnumeration.Option.LogoPathApp)
            };
            #region 是否启用手机站
            //手机站启用时
            if (_Convert.StrToInt(this._SiteInfoRow["m_on"].ToString().ToLower(), 0) == 1)
            {

                // Only m_on state 1 enters this branch, so a test release (2) hides the mobile QR
                // code. The style is rebuilt from empty on each call, and the tip is overwritten
                // only when a fifth part is given.
                _SiteConfig.QRCodeStyleMobile = string.Empty;

                // The option is "show|side|offset|top|tip", where side 1 is left and side 2 is
                // right. For example, "true|2|20|200|Scan" gives "right:20px;top:200px;" with the
                // tip "Scan".
                _Strings = GetOptionToString((int)SitePublicEnumeration.Option.DisplayQRCode).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (_Strings.Length > 0)
                {
                    _SiteConfig.IsShowQRCodeMobile = _Convert.StrToBool(_Strings[0], false);
                }
                else
                {
                    _SiteConfig.IsShowQRCodeMobile = false;
                }

                // A side other than 1 or 2 adds no side prefix. For example, "true|3|20" yields
                // the style "20px;".
                if (_Strings.Length > 1 && _Strings[1] == "1")
                {
                    _SiteConfig.QRCodeStyleMobile = "left:";
                }
                else if (_Strings.Length > 1 && _Strings[1] == "2")
                {
                    _SiteConfig.QRCodeStyleMobile = "right:";
                }
                if (_Strings.Length > 2)
                {
                    _SiteConfig.QRCodeStyleMobile += _Strings[2] + "px;";
                }
                if (_Strings.Length > 3)
                {
                    _SiteConfig.QRCodeStyleMobile += "top:" + _Strings[3] + "px;";
                }
                if (_Strings.Length > 4)
                {
                    _SiteConfig.QRCodeMobileTip = _Strings[4];
                }
                // The fallback position applies only when no style part was given.
                if (string.IsNullOrEmpty(_SiteConfig.QRCodeStyleMobile))
                {
                    _SiteConfig.QRCodeStyleMobile = "right:20px;top:200px";
                }
            }
            else
            {
                // Style and tip keep their previous values when the mobile channel is not in state
                // 1.
                _SiteConfig.IsShowQRCodeMobile = false;
            }
            #endregion
            #region 微信
            // As with mobile, only weixin_on state 1 can show the WeChat QR code.
            if (_Convert.StrToInt(this._SiteInfoRow["weixin_on"].ToString().ToLower(), 0) == 1)
            {
                int _defOptionId = (int)SitePublicEnumeration.Option.DisplayWeiXinQRCode;
                _SiteConfig.WeixinAccountType = GetOptionToInt((int)SitePublicEnumeration.Option.WeiXinAccountType);//1表示微信账户类型服务号，2表示微信账户类型订阅号
                // A WeChat QR code is shown only when this decrypted data source is non-empty.
                string DateSource = _Security.Encrypt.DecryptSES(GetOptionToString((int)SitePublicEnumeration.Option.DataSource), SitePublicFunction.PublicKey, "utf-8");
                _SiteConfig.QRCodeStyleWeixin = string.Empty;
                // Subscription accounts read their own display option. All other account types use
                // DisplayWeiXinQRCode.
                if (_SiteConfig.WeixinAccountType == (int)SitePublicEnumeration.WeiXinAccount.Subscription)
                {
                    _defOptionId = (int)SitePublicEnumeration.Option.DisplayWeiXinSubscriptQRCode;
                }

                // The parts follow the same "show|side|offset|top|tip" layout as the mobile
                // option.
                _Strings = GetOptionToString(_defOptionId).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (_Strings.Length > 0 && (!string.IsNullOrEmpty(DateSource)))
                {
                    _SiteConfig.IsShowQRCodeWeiXin = _Convert.StrToBool(_Strings[0], false);
                }
                else
                {
                    _SiteConfig.IsShowQRCodeWeiXin = false;
                }

                // Unlike the mobile branch, there is no fallback position here, so the style stays
                // empty when only the show flag is given.
                if (_Strings.Length > 1 && _Strings[1] == "1")
                {
                    _SiteConfig.QRCodeStyleWeixin = "left:";
                }
                else if (_Strings.Length > 1 && _Strings[1] == "2")
                {
                    _SiteConfig.QRCodeStyleWeixin = "right:";
                }
                if (_Strings.Length > 2)
                {
                    _SiteConfig.QRCodeStyleWeixin += _Strings[2] + "px;";
                }
                if (_Strings.Length > 3)
                {
                    _SiteConfig.QRCodeStyleWeixin += "top:" + _Strings[3] + "px;";
                }
                if (_Strings.Length > 4)
                {
                    _SiteConfig.QRCodeWeixinTip = _Strings[4];
                }
            }
            else
            {
                _SiteConfig.IsShowQRCodeWeiXin = false;
            }
            #endregion
            #region APP
            // Android and iOS each read their own option in the same layout. Neither gets a
            // fallback position, and both are hidden unless app_on is 1.
            if (_Convert.StrToInt(this._SiteInfoRow["app_on"].ToString().ToLower(), 0) == 1)
            {
                _SiteConfig.QRCodeStyleAPPAndroid = string.Empty;
                _SiteConfig.QRCodeStyleAPPIOS = string.Empty;
                _Strings = GetOptionToString((int)SitePublicEnumeration.Option.DisplayAppAndroidQRCode).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (_Strings.Length > 0)
                {
                    _SiteConfig.IsShowQRCodeAPPAndroid = _Convert.StrToBool(_Strings[0], false);
                }
                else
                {
                    _SiteConfig.IsShowQRCodeAPPAndroid = false;
                }
                if (_Strings.Length > 1 && _Strings[1] == "1")
                {
                    _SiteConfig.QRCodeStyleAPPAndroid = "left:";
                }
                else if (_Strings.Length > 1 && _Strings[1] == "2")
                {
                    _SiteConfig.QRCodeStyleAPPAndroid = "right:";
                }
                if (_Strings.Length > 2)
                {
                    _SiteConfig.QRCodeStyleAPPAndroid += _Strings[2] + "px;";
                }
                if (_Strings.Length > 3)
                {
                    _SiteConfig.QRCodeStyleAPPAndroid += "top:" + _Strings[3] + "px;";
                }
                if (_Strings.Length > 4)
                {
                    _SiteConfig.QRCodeAPPAndroidTip = _Strings[4];
                }
                //IOS
                _Strings = GetOptionToString((int)SitePublicEnumeration.Option.DisplayAppIOSQRCode).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (_Strings.Length > 0)
                {
                    _SiteConfig.IsShowQRCodeAPPIOS = _Convert.StrToBool(_Strings[0], false);
                }
                else
                {
                    _SiteConfig.IsShowQRCodeAPPIOS = false;
                }
                if (_Strings.Length > 1 && _Strings[1] == "1")
                {
                    _SiteConfig.QRCodeStyleAPPIOS = "left:";
                }
                else if (_Strings.Length > 1 && _Strings[1] == "2")
                {
                    _SiteConfig.QRCodeStyleAPPIOS = "right:";
                }
                if (_Strings.Length > 2)
                {
                    _SiteConfig.QRCodeStyleAPPIOS += _Strings[2] + "px;";
                }
                if (_Strings.Length > 3)
                {
                    _SiteConfig.QRCodeStyleAPPIOS += "top:" + _Strings[3] + "px;";
                }
                if (_Strings.Length > 4)
                {
                    _SiteConfig.QRCodeAPPIOSTip = _Strings[4];
                }
            }
            else
            {
                // Styles and tips keep their previous values here. Only the show flags are turned
                // off.
                _SiteConfig.IsShowQRCodeAPPAndroid = false;
                _SiteConfig.IsShowQRCodeAPPIOS = false;
            }
            #endregion

            #region 微信
            // Subscription accounts use a fixed image. Other accounts need a default QR file name
            // from the database or cache, and that file must exist on disk, otherwise the code is
            // hidden.
            if (_SiteConfig.IsShowQRCodeWeiXin)
            {
                if (_SiteConfig.WeixinAccountType == (int)SitePublicEnumeration.WeiXinAccount.Subscription)
                {
                    // The fixed image is used without checking that it exists on disk.
                    _SiteConfig.DefaultQRCodeWeixin = "/Images/qrCode_WeiXinSubscibe.jpg";
                }
                else
                {
                    // Passing isFromCache lets the startup path use the cached file name before it
                    // tries the database.
                    string _QRCode = GetDefaultTwoDimension(isFromCache);
                    if (string.IsNullOrEmpty(_QRCode))
                    {
                        _SiteConfig.IsShowQRCodeWeiXin = false;
                    }
                    else
                    {
                        // For example, the file name "a.jpg" gives "/Private/WeiXin/TDimen/a.jpg",
                        // which is looked for on disk as BaseDirectory plus
                        // "Private/WeiXin/TDimen/a.jpg".
                        _SiteConfig.DefaultQRCodeWeixin = "/Private/WeiXin/TDimen/" + _QRCode;
                        if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + _SiteConfig.DefaultQRCodeWeixin.TrimStart('/')))
                        {
                            _SiteConfig.IsShowQRCodeWeiXin = false;
                        }
                    }
                }
            }
            #endregion
            #region 百度
            // The statistic code is set only when both the count type and the count id are
            // non-empty. Otherwise it keeps its previous value.
            if (!string.IsNullOrEmpty(GetOptionToString((int)SitePublicEnumeration.Option.CountType))
                            && !string.IsNullOrEmpty(GetOptionToString((int)SitePublicEnumeration.Option.CountId)))
            {
                _SiteConfig.BaiduVisitStatisticCode = GetOptionToString((int)SitePublicEnumeration.Option.BaiduVisitStatisticCode);
            }
            #endregion
            #region 是否开启页面缓存
            // These four values come from config keys on every call, not from the options table.
            _SiteConfig.IsOpenPageCache = _Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsOpenCache"), false);
            _SiteConfig.IsOpenPublicErrorLog = _Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsOpenPublicErrorLog"), false);
            _SiteConfig.FilteSqlKey = SitePublicFunction.GetConfigKeyValue("FilteSqlKey");
            _SiteConfig.FilteUrlReg = SitePublicFunction.GetConfigKeyValue("FilteUrlReg");

            
            //增加B2B兼容，2015-10-19
            if (this.SiteInfoRow.Table.Columns.Contains("pc_language"))
            {
                // Only the pc_language column is checked for. When it exists, the other three
                // language columns are read too, and values that cannot be parsed give 0.
                this._SiteConfig.PCLanguage = _Convert.StrToInt(this._SiteInfoRow["pc_language"].ToString(), 0);
                this._SiteConfig.MobileLanguage = _Convert.StrToInt(this._SiteInfoRow["m_language"].ToString(), 0);
                this._SiteConfig.WeixinLanguage = _Convert.StrToInt(this._SiteInfoRow["weixin_language"].ToString(), 0);
                this._SiteConfig.AppLanguage = _Convert.StrToInt(this._SiteInfoRow["app_language"].ToString(), 0);
            }
            #endregion
            return true;
        }
        #endregion

        #region 获取工程配置文件
        /// <summary>
        /// 获取工程配置文件
        /// </summary>
        /// <returns></returns>
        private XmlElement GetProjectInformation(out string erMsg)
        {
            erMsg = string.Empty;
            string _ProjectPath = string.Empty;
            // When several *.eims files exist, only the first one returned by Directory.GetFiles
            // is used.
            string[] _FilesName = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.eims");
            if (_FilesName.Length == 0)
            {
                erMsg = "无网站文件";
                RuntimeLog.Write.Error(erMsg);
                return null;
            }
            _ProjectPath = _FilesName[0];
            if (!File.Exists(_ProjectPath))
            {
                erMsg = "工程文件不存在或无网站文件";
                RuntimeLog.Write.Error(erMsg);
                return null;
            }
            XmlDocument _FileXml = new XmlDocument();
            _FileXml.XmlResolver = null;
            try
            {
                _FileXml.Load(_ProjectPath);
            }
            catch (Exception err)
            {
                erMsg = "工程文件损坏";
                RuntimeLog.Write.Error(erMsg, err);
                return null;
            }
            XmlNodeList _ProjectXmlNodeList = _FileXml.GetElementsByTagName("Project");
            // With no Project element, the error is only logged. The list indexer then yields null
            // for index 0, so the method returns null with erMsg set, and InitSiteId throws with
            // that message.
            if (_ProjectXmlNodeList == null || _ProjectXmlNodeList.Count == 0)
            {
                erMsg = "工程文件信息丢失";
                RuntimeLog.Write.Error(erMsg);
            }
            _FileXml = null;
            return (XmlElement)_ProjectXmlNodeList[0];
        }

        #endregion

        #region 站点数据配置
        /// <summary>
        /// 从访问数据配置表中返回对应序号的值所有值为通用字符串值
        ///  为空时返回空
        /// </summary>
        /// <param name="id">序号</param>
        /// <returns></returns>
        private string GetOptionToString(int id)
        {
            if (_SiteConfigTable == null)
            {
                return string.Empty;
            }
            // The filter text is built from the number, so id 7 gives "Id=7". Only the first
            // matching row is read.
            DataRow[] _Rows = _SiteConfigTable.Select("Id=" + id, "Id");
            if (_Rows.Length == 0)
            {
                return string.Empty;
            }
            // An empty value and a missing row both give an empty string.
            if (!string.IsNullOrEmpty(_Rows[0]["Value"].ToString()))
            {
                return _Rows[0]["Value"].ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// 从访问数据库配置表中返回对应序号的值所有值为int
        /// 为空时返回0
        /// </summary>
        /// <param name="id">序号</param>
        /// <returns></returns>
        private int GetOptionToInt(int id)
        {
            if (_SiteConfigTable == null)
            {
                return 0;
            }
            DataRow[] _Rows = _SiteConfigTable.Select("Id=" + id, "Id");
            if (_Rows.Length == 0)
            {
                return 0;
            }
            // Text that cannot be parsed gives 0, the same as a missing row.
            return _Convert.StrToInt(_Rows[0]["Value"].ToString(), 0);
        }

        /// <summary>
        /// 从访问数据库配置表中返回对应序号的值所有值为bool
        ///  为空时返回false
        /// </summary>
        /// <param name="id">序号</param>
        /// <returns></returns>
        private bool GetOptionToBool(int id)
        {
            if (_SiteConfigTable == null)
            {
                return false;
            }
            DataRow[] _Rows = _SiteConfigTable.Select("Id=" + id, "Id");
            if (_Rows.Length == 0)
            {
                return false;
            }
            // Text that cannot be parsed gives false, the same as a missing row.
            return _Convert.StrToBool(_Rows[0]["Value"].ToString(), false);
        }
        /// <summary>
        /// 获取默认微信二维码文件
        /// </summary>
        /// <returns></returns>
        private string GetDefaultTwoDimension(bool isFromCache)
        {
            DataTable _DataSource = null;
            string _DefaultTwoDimension = string.Empty;
            string _CacheFile = AppDomain.CurrentDomain.BaseDirectory + "Config/Cache_DefTwoDimension.xml";
            //试图从缓存文件获取默认二维码
            if (isFromCache && GetDefaultTwoDimensionFromCache(_CacheFile, out _DefaultTwoDimension))
            {
                return _DefaultTwoDimension;
            }
            //从数据库获取
            Shove.DatabaseFactory.Factory _Factory = null;
            // If the connection cannot be opened, the method returns an empty string at once.
            // Unlike a query failure, it does not fall back to the cache file.
            try
            {
                _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("#初始化 -->查询默认二维码数据失败,打开数据库连接时失败", err);
                return string.Empty;
            }
            try
            {
                // Only the FileName column is read, and the first returned row supplies the
                // default file.
                _DataSource = _Factory.Open("T_WXTwoDimension",
                    new Shove.DatabaseFactory.Factory.FieldCollect("FileName"),
                    "IsSystemData", string.Empty, 0, 0);
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("从数据库获取微信默认二维码失败", err);
            }
            finally
            {
                // The connection is closed whether or not the query failed.
                _Factory.Close();
            }
            // An empty result is treated like a failure, and the cache file is tried.
            if (_DataSource == null || _DataSource.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("从数据库获取微信默认二维码失败，将试图从缓存文件获取");
                //试图从缓存文件获取默认二维码
                if (!GetDefaultTwoDimensionFromCache(_CacheFile, out _DefaultTwoDimension))
                {
                    RuntimeLog.Write.Error("试图从缓存文件获取微信默认二维码时失败");
                    return string.Empty;
                }
                return _DefaultTwoDimension;
            }
            _DefaultTwoDimension = _DataSource.Rows[0]["FileName"].ToString();
            //写入缓存
            try
            {
                // The cache file holds the bare file name as UTF-8 text, despite its .xml
                // extension. A write failure is logged, and the name is still returned.
                File.WriteAllText(_CacheFile, _DefaultTwoDimension, Encoding.UTF8);
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("写入缓存文件 Cache_DefTwoDimension.xml 失败", err);
            }
            return _DefaultTwoDimension;
        }
        private bool GetDefaultTwoDimensionFromCache(string cacheFile, out string defaultTwoDimension)
        {
            defaultTwoDimension = string.Empty;
            // An existing file counts as success even when it is empty. An empty name then makes
            // InitSiteConfig hide the WeChat QR code.
            if (File.Exists(cacheFile))
            {
                try
                {
                    defaultTwoDimension = File.ReadAllText(cacheFile, Encoding.UTF8);
                }
                catch (Exception err)
                {
                    RuntimeLog.Write.Error("读取缓存文件 Cache_DefTwoDimension.xml 失败", err);
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region 加载站点选项
        /// <summary>
        /// 加载站点选项
        /// </summary>
        private void LoadOption(bool isFromCache)
        {
            string _cacheFile = AppDomain.CurrentDomain.BaseDirectory + "Config/Cache_Option.xml";
            if (this._SiteConfigTable != null)
            {
                return;
            }
            // With isFromCache set, a non-empty cache file spares the database query.
            if (isFromCache && LoadOptionFromCache(_cacheFile))
            {
                return;
            }
            Shove.DatabaseFactory.Factory _Factory = null;
            try
            {
                // A connection failure returns with the table still null and, unlike a query
                // failure, without trying the cache file.
                _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("#初始化 -->查询操作项数据,打开数据库连接时失败", err);
                return;
            }
            try
            {
                // The id list must name every option read through GetOption*. An id left out
                // always yields the default, and the cache file holds only the listed ids.
                _SiteConfigTable = _Factory.Open("F8_Options",
                        new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Value"),
                        "Id in(" + (int)SitePublicEnumeration.Option.DisplayQRCode + "," +
                            (int)SitePublicEnumeration.Option.DisplayWeiXinQRCode + "," +
                            (int)SitePublicEnumeration.Option.DisplayAppIOSQRCode + "," +
                            (int)SitePublicEnumeration.Option.DisplayAppAndroidQRCode + "," +
                            (int)SitePublicEnumeration.Option.DataSource+"," +
                            (int)SitePublicEnumeration.Option.IsIndustryDataMasterSite + ","
                            + (int)SitePublicEnumeration.Option.IsIndustryDataSubsite + ","
                            + (int)SitePublicEnumeration.Option.DesignIndustryType + ","
                            + (int)SitePublicEnumeration.Option.IsOpenCustomOrder + ","
                            + (int)SitePublicEnumeration.Option.LogoPathPC + ","
                            + (int)SitePublicEnumeration.Option.LogoPathWeiXin + ","
                            + (int)SitePublicEnumeration.Option.LogoPathApp + ","
                            + (int)SitePublicEnumeration.Option.LogoPathMobile + ","
                            + (int)SitePublicEnumeration.Option.CountId + "," +
                            (int)SitePublicEnumeration.Option.CountType + "," +
                            (int)SitePublicEnumeration.Option.DisplayWeiXinSubscriptQRCode + "," +
                            (int)SitePublicEnumeration.Option.WeiXinAccountType + "," +
                            (int)SitePublicEnumeration.Option.BaiduVisitStatisticCode + "," +
                            (int)SitePublicEnumeration.Option.SEOTitle + "," +
                            (int)SitePublicEnumeration.Option.SEOKeywords + "," +
                            (int)SitePublicEnumeration.Option.SEODescription + "," +
                            (int)SitePublicEnumeration.Option.IsOpenAspxToHtml + ")"
                        , "Id", 0, 0);
            }
            catch (Exception err)
            {
                // A query failure leaves the table null, which sends control to the cache fallback
                // below.
                RuntimeLog.Write.Error("查询操作项数据失败", err);
            }
            finally
            {
                _Factory.Close();
            }
            // The cache is rewritten only from a non-empty database result, so an empty result
            // never overwrites a good cache.
            if (_SiteConfigTable == null || _SiteConfigTable.Rows.Count == 0)
            {
                RuntimeLog.Write.Info("从数据库获取操作项失败，将试图从缓存文件获取");
                //试图从缓存文件获取
                if (!LoadOptionFromCache(_cacheFile))
                {
                    RuntimeLog.Write.Error("试图从缓存文件获取操作项失败");
                    return;
                }
            }
            else
            {
                // The table name must match the name used by LoadOptionFromCache for ReadXml to
                // fill it.
                this._SiteConfigTable.TableName = "OptionCache";
                //写入缓存文件
                try
                {
                    // The whole Id/Value table is written as XML and overwrites any previous
                    // cache.
                    _SiteConfigTable.WriteXml(_cacheFile);
                }
                catch (Exception err)
                {
                    RuntimeLog.Write.Error("写入缓存文件 Cache_Option.xml 失败", err);
                }
            }
        }
        private bool LoadOptionFromCache(string cacheFile)
        {
            if (File.Exists(cacheFile))
            {
                DateTime startTime = DateTime.Now;
                // The schema is declared before ReadXml so that Id is an int, which the "Id="
                // filters in GetOption* compare against.
                this._SiteConfigTable = new DataTable("OptionCache");
                this._SiteConfigTable.Columns.Add("Id", typeof(int));
                this._SiteConfigTable.Columns.Add("Value", typeof(string));
                //试图从缓存文件获取操作项数据
                try
                {
                    this._SiteConfigTable.ReadXml(cacheFile);
                }
                catch (Exception err)
                {
                    RuntimeLog.Write.Warning("读取缓存文件 Cache_Option.xml 失败", err);
                    return false;
                }
                if (_SiteConfigTable != null && _SiteConfigTable.Rows.Count > 0)
                {
                    RuntimeLog.Write.Debug("#初始化 ----------------->从缓存文件读取操作项 --> 执行时间:" + DateTime.Now.Subtract(startTime).Duration().TotalMilliseconds);
                    return true;
                }
                // An empty cache counts as a failure, and the table is reset to null so that
                // callers see it as not loaded.
                this._SiteConfigTable = null;
            }
            return false;
        }
        #endregion

        #endregion

        #region 延时刷新站点设置信息
        /// <summary>
        /// 30秒后刷新一次云端配置信息
        /// </summary>
        private void RefreshData()
        {
            // 30000 ms is 30 seconds, counted from the thread start in InitData. The refresh then
            // runs on this background thread.
            Thread.Sleep(30000);
            RefreshService();
        }
        #endregion
        /// <summary>
        /// 创建站点其它配置
        /// </summary>
        /// <returns></returns>
        private static SitePublicStruct.SiteConfig CreateSiteConfig()
        {
            // Filling strings and arrays up front means that code reading them before
            // InitSiteConfig gets empty values rather than null. SiteLogoPaths holds four empty
            // entries here but five once InitSiteConfig has run.
            SitePublicStruct.SiteConfig _configs = new SitePublicStruct.SiteConfig();
            _configs.DefaultQRCodeWeixin = string.Empty;
            _configs.QRCodeStyleMobile = string.Empty;
            _configs.QRCodeStyleWeixin = string.Empty;
            _configs.QRCodeStyleAPPIOS = string.Empty;
            _configs.QRCodeStyleAPPAndroid = string.Empty;
            _configs.QRCodeMobileTip = string.Empty;
            _configs.QRCodeWeixinTip = string.Empty;
            _configs.SiteLogoPaths = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            _configs.BaiduVisitStatisticCode = string.Empty;
            _configs.QRCodeAPPAndroidTip = string.Empty;
            _configs.QRCodeAPPIOSTip = string.Empty;
            _configs.SEOTitle = string.Empty;
            _configs.SEOKeywords = new string[] { };
            _configs.SEODescription = string.Empty;
            return _configs;
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        private void ClearCache()
        {
            // Only the raw sources are dropped. _Service, _SiteInfo and _SiteConfig keep their
            // values until they are computed again.
            this._SiteInfoRow = null;
            this._SiteConfigTable = null;
        }
        /// <summary>
        /// 初始化项目值
        /// </summary>
        private void MinInit()
        {
            // The element names read here must match those written by SaveMinValue. The filter
            // values are URL-decoded because SaveMinValue URL-encodes them.
            string cacheFile = AppDomain.CurrentDomain.BaseDirectory + "Config/Cache_MinValue.xml";
            // Without the snapshot file, all fields keep their defaults, and the site id stays -1
            // until the branch below.
            if (File.Exists(cacheFile))
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                try
                {
                    document.Load(cacheFile);
                }
                catch (Exception err)
                {
                    RuntimeLog.Write.Error("读取XML文件 Cache_MinValue.xml 失败", err);
                    document = null;
                }
                
                if (document != null)
                {
                    // Each section is read child by child, and element names that the switch does
                    // not list are ignored.
                    XmlNode node = document.SelectSingleNode("Config/SiteInfo");
                    foreach (XmlNode c in node.ChildNodes)
                    {
                        switch (c.Name)
                        {
                            case "DesignFrom":
                                // DesignFrom falls back to -1 here, while the site row path uses
                                // 1.
                                this._SiteInfo.DesignFrom = _Convert.StrToInt(c.InnerText, -1);
                                break;
                            case "Domain":
                                this._SiteInfo.Domain = c.InnerText;
                                break;
                            case "PCSiteRuning":
                                this._SiteInfo.PCSiteRuning = _Convert.StrToBool(c.InnerText, false);
                                break;
                            case "MobileDomain":
                                this._SiteInfo.MobileDomain = c.InnerText;
                                break;
                            case "MobileSiteRuning":
                                this._SiteInfo.MobileSiteRuning = _Convert.StrToBool(c.InnerText, false);
                                break;
                            case "SiteId":
                                // An id that cannot be parsed gives -1, which sends MinInit into
                                // the project file read below.
                                this._SiteId = _Convert.StrToLong(c.InnerText, -1);
                                break;

                        }
                    }
                    node = document.SelectSingleNode("Config/SiteConfig");
                    foreach (XmlNode c in node.ChildNodes)
                    {
                        switch (c.Name)
                        {
                            case "MobileSiteDefaultPage":
                                this._SiteConfig.MobileSiteDefaultPage = c.InnerText;
                                break;
                            case "FilteSqlKey":
                                this._SiteConfig.FilteSqlKey = HttpUtility.UrlDecode(c.InnerText);
                                break;
                            case "FilteUrlReg":
                                this._SiteConfig.FilteUrlReg = HttpUtility.UrlDecode(c.InnerText);
                                break;
                            case "IsOpenPublicErrorLog":
                                this._SiteConfig.IsOpenPublicErrorLog = _Convert.StrToBool(c.InnerText, false);
                                break;
                            case "IsOpenPageCache":
                                this._SiteConfig.IsOpenPageCache = _Convert.StrToBool(c.InnerText, false);
                                break;
                            case "DataProvider":
                                // The saved provider text is used as it stands, without
                                // lower-casing it again.
                                this._DataProvider = c.InnerText;
                                break;
                            case "LogUrlRecord":
                                this._LogUrlRecord = _Convert.StrToBool(c.InnerText,false);
                                break;
                            case "IsOpenAspxToHtml":
                                this._SiteConfig.IsOpenAspxToHtml = _Convert.StrToBool(c.InnerText, false);
                                break;
                        }
                    }
                    node = document.SelectSingleNode("Config/Service");
                    foreach (XmlNode c in node.ChildNodes)
                    {
                        switch (c.Name)
                        {
                            case "IsOpenMobile":
                                this.Service.IsOpenMobile = _Convert.StrToInt(c.InnerText, 0);
                                break;
                        }
                    }
                    document = null;
                }
                
            }
            // Without a saved positive site id, the project file and web.config are read directly.
            if (this._SiteId < 1)
            {
                // The provider and the Log_UrlRecord key are read here only when no positive id
                // was saved. Otherwise those values come from the snapshot.
                this.InitSiteId();
                this.InitDataProvider();
                this._LogUrlRecord = _Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("Log_UrlRecord"), false);
            }
        }
        /// <summary>
        /// 保存站点最小项目值
        /// </summary>
        private void SaveMinValue()
        {
            StringBuilder content = new StringBuilder();
            content.Append("<Config>");
            content.Append("<SiteInfo>");
            // Numbers and bools are appended with their default ToString text, such as "True",
            // which MinInit parses back with _Convert.
            content.Append("<DesignFrom>").Append(this.SiteInfo.DesignFrom).Append("</DesignFrom>");
            content.Append("<Domain>").Append(this.SiteInfo.Domain).Append("</Domain>");
            content.Append("<PCSiteRuning>").Append(this.SiteInfo.PCSiteRuning).Append("</PCSiteRuning>");
            content.Append("<MobileDomain>").Append(this.SiteInfo.MobileDomain).Append("</MobileDomain>");
            content.Append("<MobileSiteRuning>").Append(this.SiteInfo.MobileSiteRuning).Append("</MobileSiteRuning>");
            content.Append("<SiteId>").Append(this._SiteId).Append("</SiteId>");
            content.Append("</SiteInfo>");
            content.Append("<SiteConfig>");
            content.Append("<MobileSiteDefaultPage>").Append(this._SiteConfig.MobileSiteDefaultPage).Append("</MobileSiteDefaultPage>");
            // The filter strings are URL-encoded so their characters cannot break the XML. MinInit
            // decodes them again.
            content.Append("<FilteSqlKey>").Append(HttpUtility.UrlEncode(this._SiteConfig.FilteSqlKey)).Append("</FilteSqlKey>");
            content.Append("<FilteUrlReg>").Append(HttpUtility.UrlEncode(this._SiteConfig.FilteUrlReg)).Append("</FilteUrlReg>");
            content.Append("<IsOpenPublicErrorLog>").Append(this._SiteConfig.IsOpenPublicErrorLog).Append("</IsOpenPublicErrorLog>");
            content.Append("<IsOpenPageCache>").Append(this._SiteConfig.IsOpenPageCache).Append("</IsOpenPageCache>");
            content.Append("<DataProvider>").Append(this._DataProvider).Append("</DataProvider>");
            content.Append("<LogUrlRecord>").Append(this._LogUrlRecord).Append("</LogUrlRecord>");
            content.Append("<IsOpenAspxToHtml>").Append(this._SiteConfig.IsOpenAspxToHtml).Append("</IsOpenAspxToHtml>");
            content.Append("</SiteConfig>");
            content.Append("<Service>");
            content.Append("<IsOpenMobile>").Append(this.Service.IsOpenMobile).Append("</IsOpenMobile>");
            content.Append("</Service>");
            content.Append("</Config>");
            // This is the same path that MinInit reads, and the whole file is overwritten each
            // time.
            string cacheFile = AppDomain.CurrentDomain.BaseDirectory + "Config/Cache_MinValue.xml";
            try
            {
                File.WriteAllText(cacheFile, content.ToString(), Encoding.UTF8);
            }
            catch (Exception err)
            {
                RuntimeLog.Write.Error("写入缓存文件 Cache_MinValue.xml 失败", err);
                return;
            }
            finally
            {
                content = null;
            }
        }
        /// <summary>
        /// Returns the row currently held. It is null between ClearCache and the next load, and
        /// after a load that found no row.
        /// </summary>
        public DataRow SiteInfoRow
        {
            get {return  _SiteInfoRow;}
        }

        /// <summary>
        /// Only InitData sets this, after the options loaded and the refresh thread started.
        /// Nothing here sets it back to false.
        /// </summary>
        public bool IsLoaded
        {
            get; set;
        }
    }
}
