/*
 * Five public operations on the partial Logics class share one body: each reports through
 * error_description that the feature is not enabled and returns -1, leaving any xml_result
 * argument unchanged. Callers therefore always take their failure path for these calls. The file
 * also adds two static fields shared by every Logics instance: a message channel created once when
 * the type initializes, and a counter that starts at 10.
 */
using System.Windows.Forms;
using System.Reflection;
using Shove._Security;
using System.Net.Sockets;
using Shove._IO;
using Shove;
using static Shove._Convert;
using System.Data.SQLite;

namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        #region 备份增加 2016-10-19
        /// <summary>
        /// 目录优化同步数据 获取未发布的页面
        /// </summary>
        /// <param name="site_id">站点标识</param>
        /// <param name="resource_id">资源标识 重要服务:0 普通服务器>0</param> 
        /// <param name="xml_result">结果 xml</param>
        /// <param name="error_description">错误描述</param>
        /// <returns>操作失败 返回-1 成功返回 0 </returns>
        public int eplus_get_unbuilt_pages_new(long site_id, long resource_id, ref string xml_result, ref string error_description)
        {
            // The current method's name is prefixed with no separator, so this call yields
            // "eplus_get_unbuilt_pages_new该功能暂未开启". The value -1 matches the failure code in the
            // summary above.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion 备份增加 2016-10-19

        #region 备份增加 2016-11-21 基于ip连接
        /// <summary>
        /// 获取优化任务列表 根据IP
        /// </summary>
        public int get_seo_key_by_ipaddress(long user_id, string ip_addresss, int client_version_num, ref string xml_result, ref string error_description)
        {
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion 备份增加 2016-11-21

        #region 备份增加 2016-11-21 基于ip连接
        /// <summary>
        /// 更新优化优化关键词计划中 采集执行结果
        /// </summary>
        public int update_seo_execresult(long user_id, string ip_addresss, int relation_id, int status, string logInfo, ref string error_description)
        {
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion 备份增加 2016-11-21

        #region 备份增加 2016-11-24
        /// <summary>
        /// 获取站点上的备份
        /// </summary>
        public int eplus_get_site_page_backup(long site_id, string back_alias_name, ref string xml_result, ref string error_description)
        {
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion 备份增加 2016-11-24

        #region 备份增加 2016-12-22
        /// <summary>
        /// 还原站点页面备份
        /// </summary>
        public int eplus_reset_site_page_backup(long site_id, long back_number, ref string error_description)
        {
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion 备份增加 2016-12-22

        /// <summary>
        /// Created through CreateInstance during static initialization of Logics, before any
        /// instance method can run, and shared by all instances.
        /// </summary>
        private static mcMessageChannel msgChl = mcMessageChannel.CreateInstance();
        private static int heartCount = 10;
    }
}
