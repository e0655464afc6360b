/*
 * Builds the running site's settings once, when the object is created. It reads the site id from a
 * project file in the application folder, the data provider from web.config and API settings from
 * Config/Api.config. It then loads a site-info row, either from the encrypted cache file
 * Config/SiteInfo.txt or from the cloud service, and maps that row into the Service flags and the
 * SiteInfo values. A fixed set of F8_Options rows becomes SiteConfig. _SiteInfoRow and
 * _SiteConfigTable are load-once caches: LoadSiteInfo and LoadOption return early while they are
 * set, so a reload must null them first. A background thread runs RefreshService once, 30 seconds
 * after construction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Shove;
using SolteVex.Business;
using System.Threading;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// 站点参数类
    /// </summary>
    public class SiteValues
    {
        /// <summary>
        /// 当前环境版本
        /// </summary>
        public int _CurrentVersion = 108;

        /// <summary>
        /// Set in the constructor from the IsEPlus config key or from SiteInfo.DesignFrom == 1, so
        /// it is only valid after InitService has filled SiteInfo.
        /// </summary>
        private bool _IsEPlus = false;
        private bool _IsRunInBeta = false;
        /// <summary>
        /// Counts cloud retries for the whole life of the instance and is never reset, so
        /// LoadSiteInfo makes at most three retries across all of its calls.
        /// </summary>
        private int _TryGetServiceCount = 0;
        /// <summary>
        /// Cached site-info row shared by InitService, InitSiteInfo and InitSiteConfig; null means
        /// not loaded yet and makes LoadSiteInfo fetch it again.
        /// </summary>
        private DataRow _SiteInfoRow = null;
        /// <summary>
        /// Cached Id/Value option rows; null makes LoadOption query the database, and the
        /// GetOptionTo* helpers return defaults while it stays null.
        /// </summary>
        private DataTable _SiteConfigTable = null;
        private SitePublicStruct.CloudControlService _Service = new SitePublicStruct.CloudControlService();
        /// <summary>
        /// Stays -1 only until InitSiteId runs; LoadSiteInfo sends this id to the cloud, so
        /// InitSiteId must run first.
        /// </summary>
        private long _SiteId = -1;
        private string _VisitStatisticsPws = string.Empty;
        private string _RunEnvironmentUrlPrefix = string.Empty;
        /// <summary>
        /// Stays empty when InitDataProvider cannot read the web.config entry.
        /// </summary>
        private string _DataProvider = string.Empty;
        private SitePublicStruct.SiteInfo _SiteInfo = new SitePublicStruct.SiteInfo();
        private SitePublicStruct.SiteConfig _SiteConfig = new SitePublicStruct.SiteConfig();
        private int _SiteUpdateStatus = 1; //0未申请 1正常申请 2修改申请
        private UploadImageSettings _UploadImageSettings = new UploadImageSettings();
        private SitePublicStruct.ApiConfig _ApiConfig = new SitePublicStruct.ApiConfig();
        /// <summary>
        /// The order matters: the site id is needed to fetch the site row, and SiteInfo must be
        /// filled before IsEPlus is computed. Any exception from InitSiteId (no project file, or no
        /// unifyId) leaves this constructor without a result.
        /// </summary>
        public SiteValues()
        {
            InitSiteId();

            InitDataProvider();

            InitAppConfig();

            InitService();

            // The key is read as spelled and lowercased, so "False" and "FALSE" also count as off.
            string isBeta = SitePublicFunction.GetConfigKeyValue("IsBate").ToLower();
            _IsRunInBeta = (isBeta == "false" || string.IsNullOrEmpty(isBeta)) ? false : true;
            // "true" gives the prefix "test-", and any other non-empty value other than "false" is
            // used as the prefix itself. For example IsBate = "dev-" gives IsRunInBeta true and
            // the prefix "dev-"; "false" or empty gives false and an empty prefix.
            _RunEnvironmentUrlPrefix = isBeta == "true" ? "test-" : (_IsRunInBeta ? isBeta : string.Empty);

            _IsEPlus = Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsEPlus"), false)
                || SiteInfo.DesignFrom == 1;
            // Runs after InitService has loaded the row, so LoadSiteInfo inside it returns early
            // and only the option table is fetched here.
            InitSiteConfig();

            // A background thread does not keep the process alive; it runs RefreshData once and
            // then ends.
            Thread Th = new Thread(RefreshData);
            Th.IsBackground = true;
            Th.Start();
        }

        #region 属性列表

        /// <summary>
        /// 环境版本
        /// </summary>
        public int CurrentVersion
        {
            get { return _CurrentVersion; }
        }

        /// <summary>
        /// 控制服务
        /// </summary>
        public SitePublicStruct.CloudControlService Service
        {
            get { return _Service; }
        }

        /// <summary>
        /// 刷新站点服务
        /// </summary>
        internal void RefreshService()
        {
            // Deleting the cache file makes LoadSiteInfo skip the file and ask the cloud. If the
            // delete fails, the error is swallowed and the same file is read again.
            string siteInfoFilePath = AppDomain.CurrentDomain.BaseDirectory + "Config/SiteInfo.txt";
            FileInfo file = new FileInfo(siteInfoFilePath);
            if (file.Exists)
            {
                try
                {
                    file.Delete();
                }
                catch
                {
                }
            }

            // Nulls the cached row and reloads it, then refills the service flags and site info
            // from it.
            InitService();

            // LoadSiteInfo returns early here because the row was just loaded. LoadOption also
            // returns early because _SiteConfigTable is not cleared, so only the row-based parts
            // of SiteConfig are recomputed from the options already held.
            InitSiteConfig();
        }

        /// <summary>
        /// 访问统计密码
        /// </summary>
        public string VisitStatisticsPws
        {
            get { return _VisitStatisticsPws; }
        }

        /// <summary>
        /// 站点ID
        /// </summary>
        public long SiteId
        {
            get { return _SiteId; }
        }

        /// <summary>
        /// 是否运行在测试环境
        /// </summary>
        public bool IsRunInBeta
        {
            get { return _IsRunInBeta; }
        }

        /// <summary>
        /// 运行环境URL前缀
        /// </summary>
        /// <value></value>
        public string RunEnvironmentUrlPrefix
        {
            get { return _RunEnvironmentUrlPrefix; }
        }

        /// <summary>
        /// 是否A+产品
        /// </summary>
        public bool IsEPlus
        {
            get { return _IsEPlus; }
        }

        /// <summary>
        /// 定义使用数据库类型(默认:mssql)
        /// </summary>
        public string DataProvider
        {
            get { return _DataProvider; }
        }

        /// <summary>
        /// 网店API配置
        /// </summary>
        public SitePublicStruct.ApiConfig ApiConfig
        {
            get { return _ApiConfig; }
        }

        /// <summary>
        /// 网站配置
        /// </summary>
        public SitePublicStruct.SiteConfig SiteConfig
        {
            get
            {
                return _SiteConfig;
            }
            set
            {
                // The assigned value is not stored. Any assignment clears both caches, so
                // InitSiteConfig fetches the site row and the options again and rebuilds
                // _SiteConfig.
                _SiteInfoRow = null;
                _SiteConfigTable = null;
                InitSiteConfig();
            }
        }

        /// <summary>
        /// 站点信息
        /// </summary>
        public SitePublicStruct.SiteInfo SiteInfo
        {
            get { return _SiteInfo; }
        }

        /// <summary>
        /// 检查申请
        /// </summary>
        public int SiteUpdateStatus
        {
            get
            {
                return _SiteUpdateStatus;
            }
            set
            {
                _SiteUpdateStatus = value;
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 上传图片限制尺寸(为空表示不限制)
        /// </summary>
        /// <param name="nid">类型的nid，暂时支持product和album</param>
        /// <param name="table">表名</param>
        /// <param name="field">字段名</param>
        /// <returns></returns>
        public string UploadImageSize(int nid, string table, string field)
        {
            // The lookup key is the plain concatenation of the three arguments, e.g. nid 3,
            // "product", "pic" gives "3productpic". A missing key returns an empty string, which
            // the summary treats as no limit.
            if (!_UploadImageSettings.Settings.ContainsKey(nid + table + field))
                return string.Empty;

            return _UploadImageSettings.Settings[nid + table + field];
        }
        #endregion

        #region 初始化

        /// <summary>
        /// 初始服务控制(云端控制站点服务权限)
        /// </summary>
        /// <param name="_SiteInfoRow"></param>
        public void InitService(DataRow _SiteInfoRow)
        {
            // A null row leaves every service flag at its previous value.
            if (_SiteInfoRow == null) return;

            // Any exception, such as a missing column, is logged and ends the mapping. Flags
            // assigned before the failing column keep their new values; later ones keep their old
            // values.
            try
            {
                this._Service.IsOpenComments = Shove._Convert.StrToBool(_SiteInfoRow["is_open_comment"].ToString().ToLower(), false);
                this._Service.IsOpenMember = Shove._Convert.StrToBool(_SiteInfoRow["member_on"].ToString().ToLower(), false);
                this._Service.IsOpenOrders = Shove._Convert.StrToBool(_SiteInfoRow["is_open_order"].ToString().ToLower(), false);
                // Unlike the boolean switches this is an integer state; InitSiteInfo treats 1 as
                // open until MobileOpenExpireTime and 2 as open until MobileReleaseTestExpireTime.
                this._Service.IsOpenMobile = Shove._Convert.StrToInt(_SiteInfoRow["m_on"].ToString().ToLower(), 0);
                // This is the only flag parsed without ToLower, so its parse depends on how
                // StrToBool handles case.
                this._Service.IsOpenPWSView = Shove._Convert.StrToBool(_SiteInfoRow["is_open_page_password"].ToString(), false);
                this._Service.IsOpenContentCheck = Shove._Convert.StrToBool(_SiteInfoRow["is_check_content"].ToString().ToLower(), false);
                this._Service.IsOpenAspxToHtml = Shove._Convert.StrToBool(_SiteInfoRow["is_aspx_to_html"].ToString().ToLower(), false);
                this._Service.IsOpenProductDiscount = Shove._Convert.StrToBool(_SiteInfoRow["is_open_discount"].ToString().ToLower(), false);
                this._Service.IsOpenVisitStatistics = Shove._Convert.StrToBool(_SiteInfoRow["is_open_statistical_access_content"].ToString().ToLower(), false);
                this._Service.IsOpenOrderAssistDetail = Shove._Convert.StrToBool(_SiteInfoRow["is_open_orderassistdetail"].ToString().ToLower(), false);
                this._Service.IsOpenShoppingCar = Shove._Convert.StrToBool(_SiteInfoRow["is_open_shop_card_manager"].ToString().ToLower(), false);
                this._Service.IsOpenIntegralSet = Shove._Convert.StrToBool(_SiteInfoRow["is_open_integral_set"].ToString().ToLower(), false);
                this._Service.IsOpenInnerLetter = Shove._Convert.StrToBool(_SiteInfoRow["is_open_site_notify"].ToString().ToLower(), false);
                this._Service.IsOpenFinanceMgr = Shove._Convert.StrToBool(_SiteInfoRow["is_open_finance_manager"].ToString().ToLower(), false);
                this._Service.IsOpenFinaceReport = Shove._Convert.StrToBool(_SiteInfoRow["is_open_statistical_report"].ToString().ToLower(), false);
                this._Service.IsOpenCps = Shove._Convert.StrToBool(_SiteInfoRow["is_open_cps"].ToString().ToLower(), false);
                this._Service.IsOpenSalestorage = Shove._Convert.StrToBool(_SiteInfoRow["is_open_salestorage"].ToString().ToLower(), false);
                this._Service.IsOpenUserGroupLevel = Shove._Convert.StrToBool(_SiteInfoRow["is_open_usergrouplevel"].ToString().ToLower(), false);
                this._Service.IsOpenDepartment = Shove._Convert.StrToBool(_SiteInfoRow["is_open_department"].ToString().ToLower(), false);
                this._Service.IsOpenAdvisory = Shove._Convert.StrToBool(_SiteInfoRow["is_open_advisory"].ToString().ToLower(), false);
                this._Service.IsOpenCashCoupon = Shove._Convert.StrToBool(_SiteInfoRow["is_open_cashcoupon"].ToString().ToLower(), false);
                this._Service.IsOpenGiftCoupon = Shove._Convert.StrToBool(_SiteInfoRow["is_open_giftcoupon"].ToString().ToLower(), false);
                this._Service.IsOpenInstalment = Shove._Convert.StrToBool(_SiteInfoRow["is_open_instalment"].ToString().ToLower(), false);
                this._Service.IsOpenPGDiscount = Shove._Convert.StrToBool(_SiteInfoRow["is_open_pgdiscount"].ToString().ToLower(), false);
                this._Service.IsOpenMessageNotify = Shove._Convert.StrToBool(_SiteInfoRow["is_open_messagenotify"].ToString().ToLower(), false);

                // InitSiteInfo also assigns this password from the same column.
                this._VisitStatisticsPws = _SiteInfoRow["count_password"].ToString();
                this._Service.IsOpenApp = Shove._Convert.StrToInt(_SiteInfoRow["app_on"].ToString().ToLower(), 0);

                // source 0 forces the PC state to 1 and IsBuyPC to true whatever pc_on and
                // is_buy_pc hold. An unparseable source defaults to 1, so the pc_on and is_buy_pc
                // columns are used.
                this._Service.IsOpenPCSite = Shove._Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1) == 0 ? 1 : Shove._Convert.StrToInt(_SiteInfoRow["pc_on"].ToString().ToLower(), 0);
                this._Service.IsBuyPC = Shove._Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1) == 0 ? true : Shove._Convert.StrToBool(_SiteInfoRow["is_buy_pc"].ToString().ToLower(), false);
                this._Service.IsBuyMobile = Shove._Convert.StrToBool(_SiteInfoRow["is_buy_m"].ToString().ToLower(), false);
                this._Service.IsBuyApp = Shove._Convert.StrToBool(_SiteInfoRow["is_buy_app"].ToString().ToLower(), false);
                this._Service.IsBuyWeixin = Shove._Convert.StrToBool(_SiteInfoRow["is_buy_weixin"].ToString().ToLower(), false);

                this._Service.IsOpenWeChat = Shove._Convert.StrToInt(_SiteInfoRow["weixin_on"].ToString().ToLower(), 0);
                // Each date that fails to parse falls back to the moment of this call.
                this._Service.PcOpenExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["expire_time"].ToString(), DateTime.Now.ToString());
                this._Service.PcReleaseTestExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["pc_release_time"].ToString(), DateTime.Now.ToString());

                this._Service.MobileOpenExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["m_expire_time"].ToString(), DateTime.Now.ToString());
                this._Service.MobileReleaseTestExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["m_release_time"].ToString(), DateTime.Now.ToString());

                this._Service.WeixinOpenExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["weixin_expire_time"].ToString(), DateTime.Now.ToString());
                this._Service.WeixinReleaseTestExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["weixin_release_time"].ToString(), DateTime.Now.ToString());

                this._Service.AppOpenExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["app_expire_time"].ToString(), DateTime.Now.ToString());
                this._Service.AppReleaseTestExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["app_release_time"].ToString(), DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
        }

        /// <summary>
        /// 初始站点信息
        /// </summary>
        /// <returns></returns>
        public void InitSiteInfo(DataRow _SiteInfoRow)
        {
            // Fields are blanked before the null check, so a null row leaves empty strings rather
            // than values from an earlier load.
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

            //强制设置为1，所有站点都为**商铺
            this._SiteInfo.IsEBusiness = 1;

            // With no row, IsEBusiness stays at the forced 1 and the numeric and date fields keep
            // whatever they held before.
            if (_SiteInfoRow == null) return;

            try
            {
                this._VisitStatisticsPws = _SiteInfoRow["count_password"].ToString();

                this._SiteInfo.SiteName = _SiteInfoRow["site_alias"].ToString();

                this._SiteInfo.Company = _SiteInfoRow["company_name"].ToString();

                this._SiteInfo.CompanyShortName = _SiteInfoRow["short_company_name"].ToString();

                this._SiteInfo.Domain = _SiteInfoRow["domain_name"].ToString();//需要配置域名+文件夹绑定

                this._SiteInfo.Telephone = _SiteInfoRow["telephone"].ToString();

                this._SiteInfo.Fax = _SiteInfoRow["fax"].ToString();

                this._SiteInfo.IPC = _SiteInfoRow["icp_number"].ToString();

                this._SiteInfo.PostCode = _SiteInfoRow["postcode"].ToString();

                this._SiteInfo.Address = _SiteInfoRow["address"].ToString();

                if (!string.IsNullOrEmpty(this._SiteInfo.Domain)
                    && !this._SiteInfo.Domain.StartsWith("https://")
                    && !this._SiteInfo.Domain.StartsWith("http://"))
                    this._SiteInfo.Domain = "http://" + this._SiteInfo.Domain;

                this._SiteInfo.Domain = this._SiteInfo.Domain.TrimEnd('/');

                this._SiteInfo.OwnerId = Shove._Convert.StrToInt(_SiteInfoRow["owner_id"].ToString(), -1);

                SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
                string data = string.Empty;
                // These two options are read through EBOption, not from _SiteConfigTable. When
                // option 11153 parses as true, Industry comes from option 11150 with a default of
                // 24; otherwise it comes from trade_type_id with a default of 0.
                if (Shove._Convert.StrToBool(op.GetEBOptionValueById(11153, out data), false))
                {
                    this._SiteInfo.Industry = Shove._Convert.StrToInt(op.GetEBOptionValueById(11150, out data), 24);
                }
                else
                {
                    this._SiteInfo.Industry = Shove._Convert.StrToInt(_SiteInfoRow["trade_type_id"].ToString(), 0);
                }

                this._SiteInfo.ProvinceId = Shove._Convert.StrToInt(_SiteInfoRow["province_id"].ToString(), -1);

                this._SiteInfo.CityId = Shove._Convert.StrToInt(_SiteInfoRow["city_id"].ToString(), -1);

                this._SiteInfo.AreaId = Shove._Convert.StrToInt(_SiteInfoRow["area_id"].ToString(), -1);

                this._SiteInfo.DesignFrom = Shove._Convert.StrToInt(_SiteInfoRow["source"].ToString(), 1);

                // Overrides the forced 1 above: IsEBusiness is 0 only when source is not 1 and the
                // IsEPlus config key is not true. For example source 0 with IsEPlus off gives 0.
                this._SiteInfo.IsEBusiness = this._SiteInfo.DesignFrom != 1 && !Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsEPlus"), false) ? 0 : 1;

                this._SiteInfo.OpenTime = Shove._Convert.StrToDateTime(_SiteInfoRow["open_time"].ToString(), DateTime.Now.ToString());

                this._SiteInfo.ExpireTime = Shove._Convert.StrToDateTime(_SiteInfoRow["expire_time"].ToString(), DateTime.Now.ToString());

                this._SiteInfo.AppInstallCount = Shove._Convert.StrToInt(_SiteInfoRow["app_install_count"].ToString(), 0);

                this._SiteInfo.IsBuyPreview = Shove._Convert.StrToBool(_SiteInfoRow["is_preview"].ToString(), false);

                this._SiteInfo.CountPassword = _SiteInfoRow["count_password"].ToString();

                string mDomain = string.Empty;
                // Read in its own try so that a row without this column yields an empty value and
                // the default below, instead of aborting the whole mapping.
                try { mDomain = _SiteInfoRow["m_domain_name"].ToString(); }
                catch { }

                if (string.IsNullOrEmpty(mDomain))
                {
                    //默认移动域名,使用w_开通适配站点支持原域名+www切换
                    if (this._SiteInfo.Domain.StartsWith("https://"))
                        mDomain = "https://m." + this._SiteInfo.Domain.ToLower().Replace("https://", "").Replace("www.", "");
                    else if (this._SiteInfo.Domain.StartsWith("http://") || this._SiteInfo.Domain.StartsWith("www."))
                        mDomain = "http://m." + this._SiteInfo.Domain.Replace("http://", "").Replace("www.", "");
                    else
                        mDomain = "http://m." + this._SiteInfo.Domain;
                }
                else if (!mDomain.StartsWith("https://")
                    && !mDomain.StartsWith("http://"))
                    mDomain = "http://" + mDomain;

                // Lowercased and stripped of a trailing slash, so callers can compare it with
                // request hosts without normalizing it again.
                this._SiteInfo.MobileDomain = mDomain.ToLower().TrimEnd('/');//强制转小写

                // Reads Service, so InitService(row) must run before this method. A site counts as
                // running when its state is 1 and the open expiry has not passed, or when its
                // state is 2 and the release-test expiry has not passed; the mobile flag uses the
                // same rule.
                this._SiteInfo.PCSiteRuning = (this.Service.IsOpenPCSite == 1 && this.Service.PcOpenExpireTime >= DateTime.Now
                    || (this.Service.IsOpenPCSite == 2 && this.Service.PcReleaseTestExpireTime >= DateTime.Now));
                this._SiteInfo.MobileSiteRuning = (this.Service.IsOpenMobile == 1 && this.Service.MobileOpenExpireTime >= DateTime.Now
                    || (this.Service.IsOpenMobile == 2 && this.Service.MobileReleaseTestExpireTime >= DateTime.Now));
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
        }

        /// <summary>
        /// Nulling the row forces a fresh load. Service is filled before SiteInfo because
        /// InitSiteInfo reads the Service states and expiry times.
        /// </summary>
        private void InitService()
        {
            _SiteInfoRow = null;
            LoadSiteInfo();
            InitService(_SiteInfoRow);
            InitSiteInfo(_SiteInfoRow);
        }

        /// <summary>
        /// Tries the encrypted cache file first and falls back to the cloud service. If both fail,
        /// _SiteInfoRow stays null and every caller treats the site as not loaded.
        /// </summary>
        private void LoadSiteInfo()
        {
            if (_SiteInfoRow != null) return;
            string erMsg = string.Empty;

            DateTime Tn = DateTime.Now;
            // Retries stop at whichever comes first: the time window, the error flag clearing, or
            // the instance-wide retry counter reaching 4.
            int timeout = 15;//总尝试获取时间15秒
            string siteInfoFilePath = AppDomain.CurrentDomain.BaseDirectory + "Config/SiteInfo.txt";

            try
            {
                string xmlData = string.Empty;
                FileInfo file = new FileInfo(siteInfoFilePath);
                if (file.Exists)
                {
                    xmlData = File.ReadAllText(siteInfoFilePath);
                }

                if (!string.IsNullOrEmpty(xmlData))
                {
                    try
                    {
                        // Any failure while decrypting, splitting or parsing is swallowed, and the
                        // code falls through to the cloud fetch.
                        string strTmp = Shove._Security.Encrypt.DecryptSES(xmlData, SitePublicFunction.PublicKey, "utf-8");

                        // Empty parts are dropped, and the file is accepted only if exactly two
                        // parts remain; the first holds the row as XML.
                        string[] tmpArr = strTmp.Split(new char[] { '|', '|', '|', '|' }, StringSplitOptions.RemoveEmptyEntries);

                        if (tmpArr.Length == 2)
                        {
                            xmlData = tmpArr[0];
                            var dataTable = Shove._Convert.XMLToDataTable(xmlData);

                            if (dataTable != null && dataTable.Rows.Count > 0)
                            {
                                // Only the first row is kept. An empty table still returns below
                                // without a cloud call, which leaves the row null.
                                this._SiteInfoRow = dataTable.Rows[0];
                            }

                            RuntimeLog.Write.Info("获取站点信息完成(从缓存读取) --->执行时间:" + (DateTime.Now - Tn).TotalMilliseconds);
                            return;
                        }
                    }
                    catch
                    {
                    }
                }

                // The client is disposed when the block ends. The retry loop waits 30 ms between
                // attempts and re-checks the static IsError_Get_Site_SiteInfo flag after each
                // call.
                using (var excloud = new CloudBusinessLogic())
                {
                    this._SiteInfoRow = excloud.Cloud_Get_Site_SiteInfo(_SiteId, out erMsg);
                    while (DateTime.Now.Subtract(Tn).Seconds < timeout
                        && CloudBusinessLogic.IsError_Get_Site_SiteInfo && (++_TryGetServiceCount) < 4)
                    {
                        System.Threading.Thread.Sleep(30);
                        Tn = DateTime.Now;
                        this._SiteInfoRow = excloud.Cloud_Get_Site_SiteInfo(_SiteId, out erMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("获取站点信息失败", ex);
            }

            // Both log lines can be written for one failure: one for the cloud error flag and one
            // for a non-empty error message.
            if (CloudBusinessLogic.IsError_Get_Site_SiteInfo)
                RuntimeLog.Write.Info("源:InitService,从云端获取站点" + _SiteId.ToString() + "信息出错,原因:" + erMsg);

            if (!string.IsNullOrEmpty(erMsg))
                RuntimeLog.Write.Info("源:InitService,获取站点" + _SiteId.ToString() + "信息出错,原因:" + erMsg);
            else
                RuntimeLog.Write.Info("获取站点信息完成 --->执行时间:" + (DateTime.Now - Tn).TotalMilliseconds);
        }

        /// <summary>
        /// 初始化站点标识
        /// </summary>
        private void InitSiteId()
        {
            // Failures throw instead of returning, and since the constructor calls this first,
            // nothing else is initialized without a site id.
            string erMsg;

            XmlElement projectElement = this.GetProjectInformation(out erMsg);

            if (projectElement == null) throw new Exception(erMsg);

            // An unparseable unifyId gives 0, not an exception; only a missing attribute throws.
            if (projectElement.HasAttribute("unifyId")) this._SiteId = Shove._Convert.StrToLong(projectElement.Attributes["unifyId"].Value.ToString(), 0);
            else throw new Exception("工程文件损坏,无效的工程信息");
        }

        /// <summary>
        /// 初始化数据库连接类型
        /// </summary>
        private void InitDataProvider()
        {
            // Reads web.config as plain XML instead of through the configuration API, and
            // lowercases the value, e.g. "MSSQL" becomes "mssql".
            string xPath = @"/configuration/appSettings/add[@key='DataProvider']";

            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                xmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + "web.config");

                if (xmlDoc == null) this._DataProvider = "sqlite";
                XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);

                // A missing node makes this line throw; the catch logs it and _DataProvider keeps
                // its previous value.
                this._DataProvider = xmlNode.Attributes["value"].Value.ToLower();
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
            finally
            {
                xmlDoc = null;
            }
        }

        /// <summary>
        /// 初始化网店API应用程序配置
        /// </summary>
        private void InitAppConfig()
        {
            // The defaults are set before loading, so a missing file, a missing node or a load
            // error leaves the API disabled with an empty key. A missing PubKey node still keeps
            // the Enabled value already read.
            this._ApiConfig.APIUserEnabled = false;
            this._ApiConfig.APIUserPubKey = string.Empty;

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + "Config/Api.config");

                if (xmlDoc == null) { return; }

                XmlNode xmlNode = xmlDoc.SelectSingleNode("/API/Enabled");
                if (xmlNode == null) { return; }
                this._ApiConfig.APIUserEnabled = Shove._Convert.StrToBool(xmlNode.InnerText, false);

                xmlNode = xmlDoc.SelectSingleNode("/API/PubKey");
                if (xmlNode == null) { return; }
                this._ApiConfig.APIUserPubKey = xmlNode.InnerText;
            }
            catch { return; }
            finally
            {
                xmlDoc = null;
            }
        }

        /// <summary>
        /// 初始化网站配置
        /// </summary>
        public void InitSiteConfig()
        {
            // Needs the site row; when none can be loaded it returns and leaves _SiteConfig
            // untouched.
            string[] optionArray = new string[0];


            LoadSiteInfo();

            if (_SiteInfoRow == null) return;

            // Loads only the option ids listed in LoadOption. Any id not in that list reads as
            // empty, 0 or false through the GetOptionTo* helpers.
            LoadOption(); //加载并缓存站点所有配置

            string erMsg = string.Empty;

            // The config key, not the IsEPlus property, decides this flag, so DesignFrom has no
            // effect here.
            _SiteConfig.IsHaveAjaxPro = Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsEPlus"), false);

            //行业数据同步
            _SiteConfig.IsIndustryDataMasterSite = GetOptionToBool(11153);
            _SiteConfig.IsIndustryDataSubsite = GetOptionToBool(11115);

            _SiteConfig.MasterSiteIndustryId = GetOptionToInt(11150);
            _SiteConfig.IsOpenCustomOrder = GetOptionToBool(11112);

            // Index 0 is left empty, so the four option values sit at indexes 1 to 4.
            _SiteConfig.SiteLogoPaths = new string[]{
                "",
                GetOptionToString(11077),
                GetOptionToString(11154),
                GetOptionToString(11155),
                GetOptionToString(11158)
            };

            // The QR option is a pipe-separated list: show flag | side (1 left, 2 right) |
            // horizontal px | top px | tip. For example "true|2|30|150|Scan" shows the code with
            // style "right:30px;top:150px;" and the tip "Scan".
            if (Shove._Convert.StrToInt(_SiteInfoRow["m_on"].ToString().ToLower(), 0) > 0)
            {
                //移动二位码
                _SiteConfig.QRCodeStyleMobile = string.Empty;
                optionArray = GetOptionToString(11134).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                _SiteConfig.IsShowQRCodeMobile =
                    optionArray.Length > 0 ? Shove._Convert.StrToBool(optionArray[0], false) : false;

                if (optionArray.Length > 1 && optionArray[1] == "1")
                    _SiteConfig.QRCodeStyleMobile = "left:";
                else if (optionArray.Length > 1 && optionArray[1] == "2")
                    _SiteConfig.QRCodeStyleMobile = "right:";

                if (optionArray.Length > 2)
                    _SiteConfig.QRCodeStyleMobile += optionArray[2] + "px;";

                if (optionArray.Length > 3)
                    _SiteConfig.QRCodeStyleMobile += "top:" + optionArray[3] + "px;";

                if (optionArray.Length > 4)
                    _SiteConfig.QRCodeMobileTip = optionArray[4];

                //手机二维码默认位置
                if (string.IsNullOrEmpty(_SiteConfig.QRCodeStyleMobile))
                    _SiteConfig.QRCodeStyleMobile = "right:20px;top:200px";
            }
            else
            {
                _SiteConfig.IsShowQRCodeMobile = false;
            }

            // Account type 2 switches the layout option from 11135 to 11170. The code is shown
            // only when the decrypted value of option 11107 is non-empty and the first part parses
            // as true.
            if (Shove._Convert.StrToInt(_SiteInfoRow["weixin_on"].ToString().ToLower(), 0) > 0)
            {
                int weixinOptionId = 11135;
                _SiteConfig.WeixinAccountType = GetOptionToInt(11163);
                string publicKey = Shove._Security.Encrypt.DecryptSES(GetOptionToString(11107), SitePublicFunction.PublicKey, "utf-8");
                _SiteConfig.QRCodeStyleWeixin = string.Empty;

                if (_SiteConfig.WeixinAccountType == 2)
                    weixinOptionId = 11170;

                //服务号绑定
                optionArray = GetOptionToString(weixinOptionId).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                _SiteConfig.IsShowQRCodeWeiXin = (optionArray.Length > 0 && !string.IsNullOrEmpty(publicKey)) ? Shove._Convert.StrToBool(optionArray[0], false) : false;

                if (optionArray.Length > 1 && optionArray[1] == "1")
                    _SiteConfig.QRCodeStyleWeixin = "left:";
                else if (optionArray.Length > 1 && optionArray[1] == "2")
                    _SiteConfig.QRCodeStyleWeixin = "right:";

                if (optionArray.Length > 2)
                    _SiteConfig.QRCodeStyleWeixin += optionArray[2] + "px;";

                if (optionArray.Length > 3)
                    _SiteConfig.QRCodeStyleWeixin += "top:" + optionArray[3] + "px;";

                if (optionArray.Length > 4)
                    _SiteConfig.QRCodeWeixinTip = optionArray[4];
            }
            else
            {
                _SiteConfig.IsShowQRCodeWeiXin = false;
            }

            // The Android code uses option 11136 and the iOS code uses 11137, in the same pipe
            // format as the mobile code. An empty option leaves the show flag at its previous
            // value, because it is assigned only when at least one part exists.
            if (Shove._Convert.StrToInt(_SiteInfoRow["app_on"].ToString().ToLower(), 0) > 0)
            {
                _SiteConfig.QRCodeStyleAPPAndroid = string.Empty;
                _SiteConfig.QRCodeStyleAPPIOS = string.Empty;

                optionArray = GetOptionToString(11136).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                if (optionArray.Length > 0)
                    _SiteConfig.IsShowQRCodeAPPAndroid = Shove._Convert.StrToBool(optionArray[0], false);

                if (optionArray.Length > 1 && optionArray[1] == "1")
                    _SiteConfig.QRCodeStyleAPPAndroid = "left:";
                else if (optionArray.Length > 1 && optionArray[1] == "2")
                    _SiteConfig.QRCodeStyleAPPAndroid = "right:";

                if (optionArray.Length > 2)
                    _SiteConfig.QRCodeStyleAPPAndroid += optionArray[2] + "px;";

                if (optionArray.Length > 3)
                    _SiteConfig.QRCodeStyleAPPAndroid += "top:" + optionArray[3] + "px;";

                if (optionArray.Length > 4)
                    _SiteConfig.QRCodeAPPAndroidTip = optionArray[4];


                optionArray = GetOptionToString(11137).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                if (optionArray.Length > 0)
                    _SiteConfig.IsShowQRCodeAPPIOS = Shove._Convert.StrToBool(optionArray[0], false);

                if (optionArray.Length > 1 && optionArray[1] == "1")
                    _SiteConfig.QRCodeStyleAPPIOS = "left:";
                else if (optionArray.Length > 1 && optionArray[1] == "2")
                    _SiteConfig.QRCodeStyleAPPIOS = "right:";

                if (optionArray.Length > 2)
                    _SiteConfig.QRCodeStyleAPPIOS += optionArray[2] + "px;";

                if (optionArray.Length > 3)
                    _SiteConfig.QRCodeStyleAPPIOS += "top:" + optionArray[3] + "px;";

                if (optionArray.Length > 4)
                    _SiteConfig.QRCodeAPPIOSTip = optionArray[4];

            }
            else
            {
                _SiteConfig.IsShowQRCodeAPPAndroid = false;
                _SiteConfig.IsShowQRCodeAPPIOS = false;
            }



            // Picks the default WeChat image: account type 2 uses a fixed file, and other types
            // use the first system row of T_WXTwoDimension. The code is hidden when there is no
            // such row or its file is missing on disk.
            if (this._SiteConfig.IsShowQRCodeWeiXin)
            {
                if (_SiteConfig.WeixinAccountType == 2)
                {
                    _SiteConfig.DefaultQRCodeWeixin = @"/Images/qrCode_WeiXinSubscibe.jpg";
                }
                else
                {
                    SiteBackGroundLogic.BackLogic blogic = new SiteBackGroundLogic.BackLogic();
                    DataTable dt = blogic.GetTableByNameWithCondition("T_WXTwoDimension", "FileName", "IsSystemData = 1", 0, 1, out erMsg);

                    if (dt == null || dt.Rows.Count == 0)
                    {
                        _SiteConfig.IsShowQRCodeWeiXin = false;
                    }
                    else
                    {
                        _SiteConfig.DefaultQRCodeWeixin = @"/Private/WeiXin/TDimen/" + dt.Rows[0]["FileName"].ToString();
                        // The leading slash is trimmed so the web path can be appended to the
                        // application base directory.
                        if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + this._SiteConfig.DefaultQRCodeWeixin.TrimStart('/')))
                            _SiteConfig.IsShowQRCodeWeiXin = false;
                    }
                }
            }

            // The statistics code is assigned only when both options 11128 and 11129 are
            // non-empty; otherwise it keeps its previous value.
            if (!string.IsNullOrEmpty(GetOptionToString(11128))
                && !string.IsNullOrEmpty(GetOptionToString(11129)))
            {
                _SiteConfig.BaiduVisitStatisticCode = GetOptionToString(11133);
            }

            // These three come from config keys rather than options; the data cache defaults to on
            // and the other two default to off.
            _SiteConfig.IsOpenPageCache = Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsOpenCache"), false);

            _SiteConfig.IsOpenDataCache = Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsOpenDataCache"), true);

            _SiteConfig.IsOpenPublicErrorLog = Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("IsOpenPublicErrorLog"), false);
        }

        /// <summary>
        /// 获取项目文件信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private XmlElement GetProjectInformation(out string erMsg)
        {
            // Returns the first Project element of the first .eims or .ienproj file
            // (case-insensitive) found in the base directory, in the order Directory.GetFiles
            // returns them. On failure it returns null with erMsg set and logs the error.
            erMsg = string.Empty;

            XmlDocument xmlDoc = new XmlDocument();

            string fullPath = string.Empty;

            try
            {
                //查找目录下的.IENPROJ和.EIMS文件
                string[] files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory);
                foreach (string file in files)
                {
                    FileInfo fileInfo = new FileInfo(file);

                    if (fileInfo.Extension.ToLower() == ".eims" || fileInfo.Extension.ToLower() == ".ienproj")
                    {
                        fullPath = file;
                        break;
                    }
                }

                // Reached when no file in the folder has either extension.
                if (string.IsNullOrEmpty(fullPath))
                {
                    erMsg = "无网站文件";
                    RuntimeLog.Write.Error(erMsg);
                    return null;
                }

                if (!File.Exists(fullPath))
                {
                    erMsg = "工程文件不存在或无网站文件";
                    RuntimeLog.Write.Error(erMsg);
                    return null;
                }

                // A malformed file throws here, and the catch reports it as a damaged project
                // file.
                xmlDoc.Load(fullPath);

                XmlNodeList nodeCollect = xmlDoc.GetElementsByTagName("Project");

                if (nodeCollect == null || nodeCollect.Count == 0)
                {
                    erMsg = "工程文件信息丢失";
                    RuntimeLog.Write.Error(erMsg);
                }

                return (XmlElement)nodeCollect[0];
            }
            catch (Exception ex)
            {
                erMsg = "工程文件损坏";
                RuntimeLog.Write.Error(erMsg, ex);
                return null;
            }
            finally
            {
                xmlDoc = null;
            }
        }

        /// <summary>
        /// Finds the first row whose Id equals the argument. It returns an empty string when
        /// options are not loaded, the id is absent or the value is empty.
        /// </summary>
        private string GetOptionToString(int id)
        {
            if (_SiteConfigTable == null) return string.Empty;

            DataRow[] rows = _SiteConfigTable.Select("Id=" + id);

            if (rows.Length == 0) return string.Empty;

            return (!string.IsNullOrEmpty(rows[0]["Value"].ToString()) ? rows[0]["Value"].ToString() : string.Empty);
        }

        /// <summary>
        /// Returns 0 when options are not loaded, the id is absent or the value does not parse.
        /// </summary>
        private int GetOptionToInt(int id)
        {
            if (_SiteConfigTable == null) return 0;

            DataRow[] rows = _SiteConfigTable.Select("Id=" + id);

            if (rows.Length == 0) return 0;

            return Shove._Convert.StrToInt(rows[0]["Value"].ToString(), 0);
        }

        /// <summary>
        /// Returns false when options are not loaded, the id is absent or the value does not parse.
        /// </summary>
        private bool GetOptionToBool(int id)
        {
            if (_SiteConfigTable == null) return false;

            DataRow[] rows = _SiteConfigTable.Select("Id=" + id);

            if (rows.Length == 0) return false;

            return Shove._Convert.StrToBool(rows[0]["Value"].ToString(), false);
        }

        /// <summary>
        /// 加载站点数据缓存
        /// </summary>
        private void LoadOption()
        {
            // Runs at most once while the table is held. A failed query is logged and leaves the
            // table null, so the next InitSiteConfig tries again; the connection is closed in
            // every case.
            if (_SiteConfigTable != null) return;

            Shove.DatabaseFactory.FactoryManager manger = new Shove.DatabaseFactory.FactoryManager();
            Shove.DatabaseFactory.Factory dbFactory = manger.factory;
            try
            {
                // The id list must include every option InitSiteConfig reads through the helpers;
                // an id read there but missing here always yields its default.
                _SiteConfigTable = dbFactory.Open("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Value"), "Id in (" + "11153,11115,11150,11112,11077,11154,11155,11158,11134,11163,11107,11135,11136,11137,11128,11129,11133,11170" + ")", "", 0, 0);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
            finally
            {
                dbFactory.Close();
            }
        }
        #endregion

        /// <summary>
        /// Waits 30 seconds after construction, then deletes the cache file and reloads the site
        /// row from the cloud once.
        /// </summary>
        private void RefreshData()
        {
            System.Threading.Thread.Sleep(30000);
            this.RefreshService();
        }
    }
}
