/*
 * Defines numbered enums for the editable areas of a page and for the cookie values the site
 * keeps, and maps each cookie entry to the cookie name stored in the browser.
 */
namespace CyviZa.Toolbox
{
    public class SiteEnum
    {
        /// <summary>
        /// Each member has an explicit value from 0 to 8, so a stored or cast int keeps its meaning
        /// even if the members are reordered.
        /// </summary>
        public enum CurrentEditArea
        {
            Head = 0,
            Navigate = 1,//这个是Navigation(导航栏公告板区域)
            Banner = 2,
            Content = 3,
            Bottom = 4,
            Background = 5,
            Creative = 6,
            Marketing = 7,
            BannerLead = 8
        }

        /// <summary>
        /// Each member has an explicit number from 0 to 13; GetCookieName turns a member into the
        /// actual cookie name.
        /// </summary>
        public enum CookieParaments
        {
            登录者EIMSID = 0,
            当前站点编号 = 1,
            当前站点是否已发布 = 2,
            云端根路径 = 3,
            当前站点页面名称 = 4,
            用户填入的企业名称 = 5,
            用户填入的企业简称 = 6,
            用户当前引导页状态 = 7,
            云网站发布URL = 8,
            终端发布状态 = 9,
            手机登录的EIMSID = 10,
            手机资源存储根路径 = 11,
            手机当前操作用户Id = 12,
            手机当前操作站点Id=13

        }

        /// <summary>
        /// 根据枚举项获取cookie的名称
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public static string GetCookieName(CookieParaments para)
        {
            // Desktop entries map to names that start with "CreaterCloudSite.", and mobile entries
            // map to unprefixed names such as "MobileUserId". 终端发布状态 has no case, so it falls to
            // the default and gets an empty string, as does any int outside 0–13 cast to this
            // enum.
            switch (para)
            {
                case CookieParaments.登录者EIMSID:
                    return "CreaterCloudSite.UserId";
                case CookieParaments.当前站点编号:
                    return "CreaterCloudSite.SiteId";
                case CookieParaments.当前站点是否已发布:
                    return "CreaterCloudSite.IsReleased";
                case CookieParaments.用户填入的企业名称:
                    return "CreaterCloudSite.Company";
                case CookieParaments.用户填入的企业简称:
                    return "CreaterCloudSite.Short.Company";
                case CookieParaments.云端根路径:
                    return "CreaterCloudSite.CloudRoot";
                case CookieParaments.当前站点页面名称:
                    return "CreaterCloudSite.SitePageName";
                case CookieParaments.用户当前引导页状态:
                    return "CreaterCloudSite.BNState";
                case CookieParaments.云网站发布URL:
                    return "CreaterCloudSite.CloudReleasedURL";
                
                case CookieParaments.手机登录的EIMSID:
                    return "MobileUserId";
                case CookieParaments.手机当前操作用户Id:
                    return "MobileControlsUserId";
                case CookieParaments.手机资源存储根路径:
                    return "MobileBesRootPath";
                case CookieParaments.手机当前操作站点Id:
                    return "MobileSiteId"; 
                default:
                    return "";
            }
        }

    }
}
