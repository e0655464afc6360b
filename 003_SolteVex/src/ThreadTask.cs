/*
 * Holds a helper that looks up a site by its unified id for the signed-in user and returns the
 * builder version recorded for it locally.
 */
using SolteVex.MessageClient;

namespace SolteVex
{
    /// <summary>
    /// 到达发布时间后生成静态页面的任务线程（PublicValue.threadTask）。
    /// </summary>
    class ThreadTask
    {
        /// <summary>
        /// 本机记下的站点生成器版本（用户库 t_sites/t_usesites 的 SiteBuilderVersion），站点未找到时为空串。
        /// 上传整站后把它报给服务器，使服务器上的版本与本机一致。
        /// </summary>
        public static string GetTrueBuilderVersion(long unifyId)
        {
            Sites site = Sites.GetSiteInformationByUnifyId(unifyId, PublicValue.currentLoginedUser.ID);
            return site == null ? "" : site.SiteBuilderVersion;
        }
    }
}
