/*
 * Holds site-wide settings as static members: fixed constants, paths built from the web
 * application's root, values read from appSettings, and options read from the database. Path and
 * appSettings properties compute their value on first read and keep it in a private static field,
 * and an empty field counts as not yet computed. A failed appSettings read falls back to a default
 * or to an empty value, and some failures are written to the log files named at the end of the
 * class. The SEO properties ask EBOption for an option by id on every read. The two
 * edit-permission flags read and write a column of t_options through a Factory that is opened and
 * closed within each call.
 */
using System;
using System.Text;
using System.Web;
using System.Data;
using System.Drawing.Imaging;
using Shove;
using Shove._Web;
using Shove.DatabaseFactory;

namespace CyviZa.Toolbox
{
    public class AppConfig
    {
        #region 安全string Key及相关路径设置


        /// <summary>
        /// Static field initializers run in textual order when the class is first used, so SiteRoot
        /// is set before ReleasedImgSizeXmlPath combines it with "bes". SiteRoot reads
        /// HttpContext.Current, so that first use must happen inside a request, or type
        /// initialization throws.
        /// </summary>
        public static readonly string m_Key = "REPLACE_WITH_24_CHAR_KEY";
        public static readonly string m_CookieCharSet = "utf-8";
        //站点编码
        public static readonly System.Text.Encoding m_SiteEncoding = System.Text.Encoding.UTF8;
        //站点根目录
        public static string SiteRoot = System.Web.HttpContext.Current.Server.MapPath("~/");
        //图片尺寸配置文件路径
        public static string ReleasedImgSizeXmlPath = FileHelper.PathCombine(SiteRoot, "bes");
        /// <summary>
        /// Unlike ReleasedImgSizeXmlPath, which is derived from SiteRoot, this is a fixed absolute
        /// path and does not follow where the site is deployed.
        /// </summary>
        public const string ImgSizeXmlPath = @"D:\wwwroot\bes.seldatro\bes";//图片配置文件
        #endregion

        #region 相关路径

        /// <summary>
        /// Built on first read from SiteRoot and the page template path, then kept in
        /// templatePageRootPath. The jscript and style properties below follow the same pattern
        /// with their own cache fields.
        /// </summary>
        public static string TemplatePageRootPath
        {
            get
            {
                if (string.IsNullOrEmpty(templatePageRootPath))
                {
                    templatePageRootPath = FileHelper.PathCombine(SiteRoot, "\\Admin\\Template\\page.eplus");//获得page
                }
                return templatePageRootPath;
            }
        }
        public static string TemplateJScriptRootPath
        {
            get
            {
                if (string.IsNullOrEmpty(templateJScriptRootPath))
                {
                    templateJScriptRootPath = FileHelper.PathCombine(SiteRoot, "\\Admin\\Template\\jscript.eplus");//获得jscript
                }
                return templateJScriptRootPath;
            }
        }
        public static string TemplateStyleRootPath
        {
            get
            {
                if (string.IsNullOrEmpty(templateStyleRootPath))
                {
                    templateStyleRootPath = FileHelper.PathCombine(SiteRoot, "\\Admin\\Template\\style.eplus");
                }
                return templateStyleRootPath;
            }
        }

        /// <summary>
        /// Combines SiteRoot with SitePCLogoPath, so this rooted path always points at the PC logo.
        /// </summary>
        public static string SiteLogoRootPath
        {
            get
            {
                if (string.IsNullOrEmpty(siteLogoRootPath))
                {
                    siteLogoRootPath = FileHelper.PathCombine(SiteRoot, SitePCLogoPath);
                }
                return siteLogoRootPath;
            }
        }

        public static string EPlusDomainName
        {
            get
            {
                if (string.IsNullOrEmpty(eplusDomainName))
                {
                    try
                    {
                        // If the setting reads as empty, nothing is cached and the next access
                        // reads it again.
                        eplusDomainName = WebConfig.GetAppSettingsString("EPlusDomainName");
                    }
                    catch (Exception ex)
                    {
                        // The fallback is cached like a real value, so after one failed read the
                        // setting is not read again.
                        eplusDomainName = "site.example";
                        Log.WriteLog(LogToolBox, "获取示例网站域名信息出错", ex.ToString());
                    }
                }
                return eplusDomainName;
            }
        }

        /// <summary>
        /// 是否输出debug日志
        /// </summary>
        public static bool IsOutputDebugLog
        {
            get
            {
                // The value is read once and kept as text; the comparison below runs on every
                // access.
                if (string.IsNullOrEmpty(isOutputDebugLog))
                {
                    try
                    {
                        isOutputDebugLog = WebConfig.GetAppSettingsString("IsOutputDebugLog");
                    }
                    catch (Exception)
                    {
                        // The "false" fallback is cached, so a failing read is attempted only
                        // once.
                        isOutputDebugLog = "false";
                    }
                }
                // Only the exact lowercase text "true" turns debug logging on; "True" or "1" give
                // false.
                if (isOutputDebugLog == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public static string ResourcesSampleUrl
        {
            get
            {
                if (string.IsNullOrEmpty(resourcesSampleUrl))
                {
                    try
                    {
                        resourcesSampleUrl = WebConfig.GetAppSettingsString("IsBate");
                        resourcesSampleUrl = string.Format("http://resources.{0}site.example", resourcesSampleUrl);
                    }
                    catch (Exception ex)
                    {
                        // An empty result is not cached, so each later access retries the read
                        // and, if it keeps failing, logs to ToolBox.log again.
                        resourcesSampleUrl = string.Empty;
                        Log.WriteLog(LogToolBox, "获取示例网站域名信息出错", ex.ToString());
                    }
                }
                return resourcesSampleUrl;
            }
        }

        /// <summary>
        /// Site-relative image paths. Only SitePCLogoPath feeds a computed path in this class,
        /// through SiteLogoRootPath.
        /// </summary>
        public const string SitePCLogoPath = "/Images/logo.png";
        public const string SiteMobileLogoPath = "/Images/m_logo.png";
        public const string SiteWeChatLogoPath = "/Images/w_logo.png";
        public const string SiteAppLogoPath = "/Images/a_logo.png";
        /// <summary>
        /// Unlike the logo paths, this one has no leading slash.
        /// </summary>
        public const string SiteAppWeChatQrCodePath = "Private/WeiXin/TDimen/qrCode_WeiXin.jpg";

        #endregion

        public const string StandardResourceImageDirectory = "standardimagedirectory";
        public const string StandardResourceJsDirectory = "standardjsdirectory";
        public const string StandardResourceFlashDirectory = "standardflashdirectory";
        public const string StandardResourceStyleDirectory = "standardstyledirectory";
        public const string StandardResourceFlashId = "standardflashid";
        public const string StandardResourceCompanyName = "standardresourcecompanyname";
        public const string StandardShortCompanyName = "standardshortcompanyname";

        #region 后台
        public static int EplusBackupCount
        {
            get
            {
                // eplusBackupCount starts at -1 and nothing else in this class writes it, so the
                // first read sets it to 32 and every read returns 32.
                if (eplusBackupCount < 1)
                {
                    eplusBackupCount = 32;
                }
                return eplusBackupCount;
            }
        }
        /// <summary>
        /// Backing fields for the lazy properties above. An empty string means the value has not
        /// been computed yet, and once a value is stored it is kept for the life of the static
        /// fields.
        /// </summary>
        private static string templatePageRootPath = string.Empty;
        private static string templateJScriptRootPath = string.Empty;
        private static string templateStyleRootPath = string.Empty;
        private static string siteLogoRootPath = string.Empty;
        private static string eplusDomainName = string.Empty;
        private static string resourcesSampleUrl = string.Empty;
        private static string isOutputDebugLog = string.Empty;
        private static int eplusBackupCount =-1;

        /// <summary>
        /// 获得全局SEO状态
        /// </summary>
        public static string DBSysSEOStatus
        {
            get
            {
                string optionSEOStatsu = string.Empty;
                SolteVex.Site.Business.SiteBackGroundLogic.EBOption eboption = new SolteVex.Site.Business.SiteBackGroundLogic.EBOption();
                // Nothing is cached: each read builds a new EBOption and looks the option up
                // again.
                optionSEOStatsu = eboption.GetEBOptionValueById(11166/*DBSysOptions.SEOStatus*/, out string erMsg);
                // erMsg is dropped, so the caller receives only what GetEBOptionValueById returns
                // and cannot see the error text.
                return optionSEOStatsu;
            }
        }
        /// <summary>
        /// 获得站点名（全局SEO标题）
        /// </summary>
        public static string DBSysSEOTitle
        {
            get
            {
                string optionSEOTitle = string.Empty;//站点标题
                SolteVex.Site.Business.SiteBackGroundLogic.EBOption eboption = new SolteVex.Site.Business.SiteBackGroundLogic.EBOption();
                // Same uncached lookup as DBSysSEOStatus, for the title option; the error text is
                // again discarded.
                optionSEOTitle = eboption.GetEBOptionValueById(11080/*DBSysOptions.SEOTitle*/, out string erMsg);
                return optionSEOTitle;
            }
        }
        /// <summary>
        /// 获得站点关键字（全局SEO关键字）
        /// </summary>
        public static string DBSysSEOKeywords
        {
            get
            {
                string optionSEOKeywords = string.Empty;//站点关键字
                SolteVex.Site.Business.SiteBackGroundLogic.EBOption eboption =
                    new SolteVex.Site.Business.SiteBackGroundLogic.EBOption();
                // Same pattern for the keywords option: a new EBOption on every read, with erMsg
                // ignored.
                optionSEOKeywords = eboption.GetEBOptionValueById(11081/*DBSysOptions.SEOKeywords*/, out string erMsg);
                return optionSEOKeywords;
            }
        }
        /// <summary>
        /// 获得站点描述（全局SEO描述）
        /// </summary>
        public static string DBSysSEODescription
        {
            get
            {
                string optionSEODescription = string.Empty;//描述
                SolteVex.Site.Business.SiteBackGroundLogic.EBOption eboption =
                    new SolteVex.Site.Business.SiteBackGroundLogic.EBOption();
                // Same pattern for the description option.
                optionSEODescription = eboption.GetEBOptionValueById(11082/*DBSysOptions.SEODescription*/, out string erMsg);
                return optionSEODescription;
            }
        }

        /// <summary>
        /// 查询PC或者终端是否需要控制编辑按钮
        /// </summary>
        public static bool CanEditPageElement
        {
            get
            {
                // Starts as false. No row, a null column, any text other than "1" after trimming,
                // or an exception all leave it false.
                bool isCan = false;
                Factory factory = null;
                try
                {
                    factory = new FactoryManager().factory;
                    DataTable dtOps = factory.Open("t_options", new Factory.FieldCollect("CanEditPageElement"), "", "", -1, -1);
                    // Only the first returned row is examined, and surrounding spaces are trimmed
                    // before the value is compared with "1".
                    if (dtOps != null && dtOps.Rows.Count > 0 && dtOps.Rows[0]["CanEditPageElement"] != null && dtOps.Rows[0]["CanEditPageElement"].ToString().Trim() == "1")
                    {
                        isCan = true;
                    }
                }
                catch (Exception)
                {
                    isCan = false;
                }
                finally
                {
                    // factory stays null if creating it threw, so Close is called only on a
                    // factory that was actually created.
                    if (factory != null)
                    {
                        factory.Close();
                    }
                }
                return isCan;
            }
            set {
                Factory factory = null;
                try
                {
                    factory = new FactoryManager().factory;
                    // Writes "1" or "0", the same text the getter tests for, so a true written
                    // here reads back as true.
                    factory.Update("t_options", new Factory.FieldCollect("CanEditPageElement"), new Factory.FieldValueCollect(value ? "1" : "0"), "");
                }
                catch (Exception ex)
                {
                    // The exception is logged under the name CanEditPageElement with the current
                    // time and is not rethrown, so the caller cannot tell that the update failed.
                    Log.WriteLog("CanEditPageElement", 
                        ex.ToString(),"date："+DateTime.Now.ToString());
                }
                finally
                {
                    if (factory != null)
                    {
                        factory.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 查询手机或者终端是否需要控制编辑按钮
        /// </summary>
        public static bool CanEditMobilePageElement
        {
            get
            {

                bool isCan = false;
                Factory factory = null;
                try
                {
                    factory = new FactoryManager().factory;
                    DataTable dtOps = factory.Open("t_options", new Factory.FieldCollect("CanEditMobilePageElement"), "", "", -1, -1);
                    if (dtOps != null && dtOps.Rows.Count > 0 && dtOps.Rows[0]["CanEditMobilePageElement"] != null
                        && dtOps.Rows[0]["CanEditMobilePageElement"].ToString().Trim() == "1")
                    {
                        isCan = true;
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the PC getter, this one writes the exception message to the debug log
                    // before falling back to false.
                    Log.WriteLog(LogDebug, "[手机]获取数据错误", ex.Message);
                    isCan = false;
                }
                finally
                {
                    if (factory != null)
                    {
                        factory.Close();
                    }
                }
                return isCan;
            }
            set
            {
                Factory factory = null;
                try
                {
                    factory = new FactoryManager().factory;
                    // Uses the same "1"/"0" encoding as CanEditPageElement. An exception here is
                    // caught without any logging, so a failed write goes unnoticed by the caller.
                    factory.Update("t_options", new Factory.FieldCollect("CanEditMobilePageElement"), new Factory.FieldValueCollect(value ? "1" : "0"), "");
                }
                catch (Exception)
                {

                }
                finally
                {
                    if (factory != null)
                    {
                        factory.Close();
                    }
                }
            }
        }
        #endregion
        #region Log相关
        /// <summary>
        /// Log file names passed as the first argument of Log.WriteLog. In this class LogToolBox
        /// and LogDebug are the ones used.
        /// </summary>
        public readonly static string LogToolBox = "ToolBox.log";
        public readonly static string LogMessageclient = "MessageClient.log";
        public readonly static string LogToolBoxMobile = "ToolBox.m.log";
        public readonly static string LogDebug = "ToolBox.Debug.log";
        #endregion
    }
}
