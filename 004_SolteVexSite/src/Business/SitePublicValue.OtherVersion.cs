/*
 * Exposes one shared SiteValues instance as static, site-wide settings and state. Members read
 * through Values load the instance on first use: a double-checked lock makes sure InitData runs
 * once. Other members read the instance directly and never start a load. Among these, MinInit
 * hands out the instance even before loading, for bootstrap code. RefreshService reloads under the
 * same lock that guards the first load, so the two never overlap. GetLanguageTip is the only
 * member that queries the database; it reads a text for the current request's language.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.Caching;
using Shove;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 公共变量(本类的方法不允许引用底层接口ORC)
    /// </summary>
    public class SitePublicValue
    {
        #region 内部字段，对象

        /// <summary>
        /// 初始化对象
        /// </summary>
        private static SiteValues _SiteValues = new SiteValues();

        /// <summary>
        /// 数据工厂创建后的计数
        /// </summary>
        private static long _DataFactoryOpenCloseCount = 0;

        /// <summary>
        /// 是否正在刷新
        /// </summary>
        private static bool _Refreshing = false;
        #endregion

        #region 公共属性

        /// <summary>
        /// 初始化最外层对象
        /// </summary>
        private static SiteValues Values
        {
            // The first IsLoaded check skips the lock once data is loaded. The second check,
            // inside the lock, stops threads that were waiting on the lock from running InitData
            // again after the first thread finished.
            get
            {
                if (!_SiteValues.IsLoaded)
                {
                    // Locks on the shared instance itself, the same object RefreshService locks
                    // on, so a first load and a refresh cannot run at the same time.
                    lock (_SiteValues)
                    {
                        if (!_SiteValues.IsLoaded)
                        {
                            _SiteValues.InitData();
                        }
                    }
                }

                return SitePublicValue._SiteValues;
            }
        }

        /// <summary>
        /// 第一次初始化最外层对象对对象,该方法不会重新初始化最外层对象，只用于公共类库 Minit 的初始化
        /// </summary>
        public static SiteValues MinInit
        {
            // Returns the instance without calling InitData, so its members may not be loaded yet;
            // reading through Values or a property that uses it triggers the load.
            get
            {
                return _SiteValues;
            }
        }

        /// <summary>
        /// 初始化该变量中包含的子对象
        /// </summary>
        public static bool IsLoaded
        {
            get
            {
                return _SiteValues.IsLoaded;
            }
        }

        /// <summary>
        /// 当前版本,用于覆盖退出
        /// </summary>
        public static int CurrentVersion
        {
            get
            {
                return _SiteValues.CurrentVersion;
            }
        }

        /// <summary>
        /// 接口列表
        /// </summary>
        public static SitePublicStruct.CloudControlService Service
        {
            get
            {
                return Values.Service;
            }
        }

        /// <summary>
        /// 访问统计模块口令,""表示没有启用
        /// </summary>
        public static string VisitStatisticsPws
        {
            get
            {
                return Values.VisitStatisticsPws;
            }
        }

        /// <summary>
        /// 站点ID
        /// </summary>
        public static long SiteId
        {
            // Read straight from the shared instance without going through Values, so reading it
            // never triggers InitData; the same holds for CurrentVersion, DataProvider,
            // LogUrlRecord and SiteUpdateStatus.
            get
            {
                return _SiteValues.SiteId;
            }
        }

        /// <summary>
        /// 是否运行在测试环境 - 专门为 Beta 站点准备
        /// </summary>
        public static bool IsRunInBeta
        {
            get
            {
                return Values.IsRunInBeta;
            }
        }

        /// <summary>
        /// 测试环境的 URL 前缀 - 专门为 Beta 站点准备
        /// </summary>
        public static string RunEnvironmentUrlPrefix
        {
            get
            {
                return Values.RunEnvironmentUrlPrefix;
            }
        }

        /// <summary>
        /// 是否为EPlus站点
        /// </summary>
        public static bool IsEPlus
        {
            get
            {
                return Values.IsEPlus;
            }
        }

        public static DataTable EPlus
        {
            get
            {   
                return new DataTable();
            }
            set
            {
                 
            }
            
        }

        /// <summary>
        /// 数据驱动类型
        /// </summary>
        public static string DataProvider
        {
            get
            {
                return _SiteValues.DataProvider;
            }
        }

        /// <summary>
        /// API配置
        /// </summary>
        public static SitePublicStruct.ApiConfig ApiConfig
        {
            get
            {
                return Values.ApiConfig;
            }
        }

        /// <summary>
        /// 网站配置
        /// </summary>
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
        #endregion

        #region 基础信息

        /// <summary>
        /// SESSION存储区
        /// </summary>
        public static string CookieDomain
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 是否运行URL访问日志
        /// </summary>
        public static bool LogUrlRecord
        {
            get
            {
                return _SiteValues.LogUrlRecord;
            }
        }
        #endregion

        #region 与后台通讯

        /// <summary>
        /// 网站信息 -->第二级
        /// </summary>
        public static SitePublicStruct.SiteInfo SiteInfo
        {
            get
            {
                return Values.SiteInfo;
            }
        }
        #endregion

        #region "多语言支持"
        /// <summary>
        /// 取语言的方块字提示
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string GetLanguageTip(int number)
        {
            string _LanguageKey = string.Empty;
            // LanguageTag returns an empty string for the main language and a tag such as "EN"
            // otherwise; the tag is used as the column name in the query below.
            _LanguageKey = Cache.CachePage.PageUtilitiy.LanguageTag();

            //主站点的语言为默认语言
            if (string.IsNullOrEmpty(_LanguageKey))
            {
                // The empty tag is mapped to "CH", so the main-language text comes from the CH
                // column of F8_Language.
                _LanguageKey = "CH";
            }

            DataTable _Data = null;
            SolteVex.Site.Service.Base.DBFactory _DBAssi = SolteVex.Site.Service.Base.DBFactory.Create(false);

            try
            {
                // Selects only the column named by the language key, for rows whose Number equals
                // the argument; for example, tag "EN" and number 12 read column EN where
                // Number=12.
                _Data = _DBAssi.Factory.Open("F8_Language", new Shove.DatabaseFactory.Factory.FieldCollect(_LanguageKey), "Number=" + number, "", 0, 0);
            }
            catch (Exception exp)
            {
                // On a failed query the factory is closed, the error is recorded and an empty
                // string is returned, so callers see the same result as for a missing entry.
                _DBAssi.CloseFactory(true);

                SitePublicFunction.RecordError(exp);

                return string.Empty;
            }

            // The factory is closed on both paths before returning.
            _DBAssi.CloseFactory(false);

            if (_Data == null || _Data.Rows.Count == 0)
            {
                return string.Empty;
            }

            // Only the first column of the first row is used; any further matching rows are
            // ignored.
            return _Data.Rows[0][0].ToString();
        }

        #endregion

        /// <summary>
        /// 多站点值
        /// </summary>
        public static string MultySiteValue
        {
            get
            {
                // The value comes from the MultySite cookie parameter on every read; it is not
                // stored here.
                return SitePublicFunction.GetCookieParas("MultySite", false);
            }
        }

        /// <summary>
        /// 数据更新状态，0为正常使用，1为数据文件更新中，2为数据文件更新完成
        /// </summary>
        public static int SiteUpdateStatus
        {
            get
            {
                return _SiteValues.SiteUpdateStatus;
            }
            set
            {
                _SiteValues.SiteUpdateStatus = value;
            }
        }

        /// <summary>
        /// 取得图片大小
        /// </summary>
        /// <param name="nid"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string UploadImageSize(int nid, string table, string field)
        {
            return Values.UploadImageSize(nid, table, field);
        }

        /// <summary>
        /// 在资源回收状态的数据工厂耗用计数
        /// </summary>
        public static long DataFactoryOpenCloseCount
        {
            get
            {
                return SitePublicValue._DataFactoryOpenCloseCount;
            }
            set
            {
                SitePublicValue._DataFactoryOpenCloseCount = value;
            }
        }

        /// <summary>
        /// 后台数据发生变化时，调用该方法
        /// </summary>
        public static void RefreshService()
        {
            // The flag is checked before taking the lock, so a call made while another refresh is
            // running returns at once instead of waiting and refreshing a second time.
            if (_Refreshing)
            {   
                return;
            }

            // Uses the same lock as the lazy load in Values, so a refresh waits for any first load
            // in progress.
            lock (_SiteValues)
            {
                _Refreshing = true;

                try
                {
                    _SiteValues.RefreshService();
                }
                finally
                {
                    // The flag is cleared even if RefreshService throws.
                    _Refreshing = false;
                }
            }

        }
    }
}
