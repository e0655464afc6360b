/*
 * Defines the numbered commands a page sends to ask for an operation on a site, nested in
 * SiteOptionHelp.
 */
namespace SolteVex
{
    public partial class SiteOptionHelp
    {
        /// <summary>
        /// 网站菜单命令：应用页面（FrmISVBrowse.OperationItem）按编号请求对网站的操作
        /// </summary>
        public enum SiteMenuCmd
        {
            /// <summary>
            /// Values run from 1 to 11 without gaps; callers pass the number, so renumbering
            /// changes which operation an existing number asks for.
            /// </summary>
            STANDARD_SITE_SERVER_DATA = 1,
            STANDARD_SITE_LOCAL_DATA = 2,
            STANDARD_SITE_TRANSFER = 3,
            STANDARD_SITE_SITEINFOMATION = 4,
            STANDARD_SITE_DESIGN = 5,
            STANDARD_SITE_TRANSFER_MENU = 6,
            STANDARD_SITE_VIEW = 7,
            STANDARD_SITE_VISITRIGHT = 8,
            STANDARD_SITE_SERVICE = 9,
            STANDARD_SITE_UPDATE = 10,
            STANDARD_SITE_UPLOAD = 11
        }
    }
}
