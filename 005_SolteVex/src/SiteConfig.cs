/*
 * Supplies site-wide settings: fixed logo paths, the main portal domain read lazily from
 * appSettings with a fallback, and backup folders under the site's physical root. SiteRoot is
 * mapped once when the type initializes, through the current HTTP context, so the class must first
 * be used during a request.
 */
using System;
using System.IO;
using System.Web;
using System.Configuration;

public class SiteConfig
{
    public SiteConfig()
    {
    }

    public const string SitePCLogoPath = "/Images/Logo.png";
    public const string SiteMobileLogoPath = "/Images/m_Logo.png";
    public const string SiteWeChatLogoPath = "/Images/w_logo.png";
    public const string SiteAppLogoPath = "/Images/a_logo.png";

    /// <summary>
    /// 主站的域名
    /// </summary>
    public static string EPlusDomainName
    {
        get
        {
            // An empty value means "not loaded yet", so an empty configured value is looked up
            // again on every call.
            if (string.IsNullOrEmpty(eplusDomainName))
            {
                try
                {
                    eplusDomainName = ConfigurationManager.AppSettings["EPlusDomainName"].ToString();
                }
                catch (Exception e)
                {
                    // A missing key makes ToString throw on null; this fallback is then cached, so
                    // the lookup isn't retried.
                    eplusDomainName = "site.mainportal.example";
                    SolteVex.Site.Business.SitePublicFunction.RecordMsg("获取主站网站域名信息出错:" + e);
                }
            }
            return eplusDomainName;
        }
    }

    /// <summary>
    /// 当前网站物理路径
    /// </summary>
    public static string SiteRoot=HttpContext.Current.Server.MapPath("~/");

    private static string eplusDomainName = string.Empty;

    /// <summary>
    /// 获取现网页修改备份的根目录
    /// </summary>
    public static string SiteEditedBackUpRoot()
    {
        return Path.Combine(SiteConfig.SiteRoot, "EditedBackup");
    }

    /// <summary>
    /// 获取现网文件修改备份的根目录
    /// </summary>
    public static string SiteEditedFileBackUpRoot()
    {
        return Path.Combine(SiteConfig.SiteRoot, "EditedFilesBackup");
    }
}
