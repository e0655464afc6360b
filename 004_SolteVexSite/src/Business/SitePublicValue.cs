/*
 * Gives the site one static access point to its shared settings, most of them read from a single
 * SiteValues instance held for the life of the process. The setters for SiteConfig and
 * SiteUpdateStatus write into that same instance, so every later reader sees the change. A few
 * members do their own lookups instead: a config key, a cookie parameter and the F8_Language
 * table.
 */
using System;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Others;
using System.Data.SqlClient;
using System.Web;


namespace SolteVex.Site.Business
{
    /// <summary>
    /// 通用的系统公共属性值类
    /// </summary>
    public class SitePublicValue
    {
        /// <summary>
        /// 选项编号 (F8_Options.Id)
        /// </summary>
        public enum OptionType
        {
            /// <summary>
            /// Values are set explicitly, so casting a member to int gives the option id itself.
            /// </summary>
            Weibo_Account = 11073,
            Weibo_Password = 11074,
            Weibo_AppKey = 11075,
            Weibo_AppSecret = 11076,
            BaidiVisitScript = 11133
        }

        /// <summary>
        /// Created on first use of the class and never replaced; RefreshService and the setters
        /// update it in place.
        /// </summary>
        static SiteValues _SiteValues = new SiteValues();

        /// <summary>
        /// Returns the same instance that the private Values property wraps.
        /// </summary>
        public static SiteValues MinInit { get { return _SiteValues; } }

        /// <summary>
        /// Read from configuration on every access and converted with false as the default
        /// argument.
        /// </summary>
        public static bool LogUrlRecord { get { return Shove._Convert.StrToBool(SitePublicFunction.GetConfigKeyValue("Log_UrlRecord"), false); } }

        private static SiteValues Values
        {
            get
            {
                return _SiteValues;
            }
        }

        public static int CurrentVersion
        {
            get
            {
                return Values.CurrentVersion;
            }
        }

        public static SitePublicStruct.CloudControlService Service
        {
            get
            {
                return Values.Service;
            }
        }

        /// <summary>
        /// 系统访问统计表访问密码
        /// </summary>
        public static string VisitStatisticsPws
        {
            get
            {
                return Values.VisitStatisticsPws;
            }
        }

        /// <summary>
        /// 站点Id
        /// </summary>
        public static long SiteId
        {
            get
            {
                return Values.SiteId;
            }
        }

        /// <summary>
        /// 是否运行在测试环境
        /// </summary>
        public static bool IsRunInBeta
        {
            get
            {
                return Values.IsRunInBeta;
            }
        }

        /// <summary>
        /// 访问环境地址前缀
        /// </summary>
        public static string RunEnvironmentUrlPrefix
        {
            get
            {
                return Values.RunEnvironmentUrlPrefix;
            }
        }

        /// <summary>
        /// 是否运营防控E+
        /// </summary>
        public static bool IsEPlus
        {
            get
            {
                return Values.IsEPlus;
            }
        }

        /// <summary>
        /// EPlus平台数据 已有 DataTable 上公用
        /// </summary>
        public static System.Data.DataTable EPlus
        {
            // Each read returns a new empty DataTable and the setter stores nothing, so a value
            // assigned here is never returned by a later read.
            get
            {
                return new DataTable();
            }
            set
            {
                
            }
        }

        public static string DataProvider
        {
            get
            {
                return Values.DataProvider;
            }
        }

        public static SitePublicStruct.ApiConfig ApiConfig
        {
            get
            {
                return Values.ApiConfig;
            }
        }

        public static SitePublicStruct.SiteConfig SiteConfig
        {
            get
            {
                return Values.SiteConfig;
            }
            set
            {
                Values.SiteConfig = value;
            }
        }

        public static string CookieDomain
        {
            get
            {
                // Always returns an empty string.
                return string.Empty;
            }
        }

        public static SitePublicStruct.SiteInfo SiteInfo
        {
            get
            {
                return Values.SiteInfo;
            }
        }

        public static string GetLanguageTip(Int32 number)
        {
            // Opens its own factory instead of going through SiteValues.
            Factory dbFactory = (new FactoryManager()).factory;
            DataTable dtTarget = null;

            try
            {
                // Reads only the CH column for the given number. The factory is closed on both the
                // error path and the normal path.
                dtTarget = dbFactory.Open("F8_Language", new Factory.FieldCollect("CH"), string.Format("Number={0}", number), "", 0, 0);
            }
            catch (Exception e)
            {
                dbFactory.Close();
                SitePublicFunction.RecordError(e);

                return string.Empty;
            }

            dbFactory.Close();

            // An error and a missing row both give an empty string.
            if (dtTarget == null || dtTarget.Rows.Count == 0)
            {
                return string.Empty;
            }

            // Returns the first row's first column, which is CH.
            return dtTarget.Rows[0][0].ToString();
        }

        /// <summary>
        /// 获取站点标识
        /// </summary>
        public static string MultySiteValue
        {
            get
            {
                // Read from the request's cookie parameters on each access, not from the shared
                // instance.
                return SitePublicFunction.GetCookieParas("MultySite", false);
            }
        }

        /// <summary>
        /// 站点更新状态0 程序需要更新 1 程序不需要更新
        /// </summary>
        public static int SiteUpdateStatus
        {
            get
            {
                return Values.SiteUpdateStatus;
            }
            set
            {
                Values.SiteUpdateStatus = value;
            }
        }

        /// <summary>
        /// 得到该表图片的允许上传数（k）
        /// </summary>
        public static string UploadImageSize(int nid,string table,string field)
        {
            // Looked up by nid, table and field on the shared instance.
            return Values.UploadImageSize(nid, table, field);
        }

        public static void RefreshService()
        {
            // Refreshes the service data held by the shared instance, which the Service property
            // then returns.
            _SiteValues.RefreshService();
        }
    }
}
