using System;

namespace SolteVex
{
    /// <summary>
    /// 本机后台服务（Windows 服务 SIUS）的检查与安装。
    /// 这里没有 Windows 服务管理器：服务总是“未安装、未运行”，安装只记入日志。
    /// </summary>
    partial class PublicFunction
    {
        /// <summary>
        /// 后台服务名称
        /// </summary>
        public static string ServiceName
        {
            get { return PublicValue.ServiceName; }
        }

        /// <summary>
        /// 服务是否在运行、是否是云服务
        /// </summary>
        public static void CheckWindowsServerState(string serviceName, ref bool isRunning, ref bool isCloud)
        {
            isRunning = false;
            isCloud = false;
        }

        /// <summary>
        /// 安装并启动后台服务
        /// </summary>
        public static void InstallStartWindowsService()
        {
            Record("云赞服务", "本系统没有 Windows 服务管理器，服务 " + ServiceName + " 未安装");
        }

        /// <summary>
        /// 后台服务的网站同步：把云服务器上用户自己的网站（get_all_sites）和被授权使用的网站（get_all_sites_using）
        /// 写入用户本机数据库的 t_sites、t_usesites（按 UnifyId 新增或更新，本机的目录路径、发布版本保留）。
        /// 这里没有后台服务，登录后由桌面调用一次。
        /// </summary>
        public static void SyncUserSites(long userId)
        {
            string xml = "", err = "";
            if (PublicValue.messageLogics.get_all_sites(userId, 0, ref xml, ref err) >= 0)
            {
                SaveSites("t_sites", Shove._Convert.XMLToDataTable(xml), userId);
            }
            xml = "";
            err = "";
            if (PublicValue.messageLogics.get_all_sites_using(userId, 0, ref xml, ref err) >= 0)
            {
                SaveSites("t_usesites", Shove._Convert.XMLToDataTable(xml), userId);
            }
        }

        private static void SaveSites(string table, System.Data.DataTable sites, long userId)
        {
            if (sites == null || !sites.Columns.Contains("id")) return;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + userId.ToString() + "/eims3.s3db";
            string[,] map = new string[,] { { "Name", "name" }, { "site_alias", "site_alias" }, { "description", "description" }, { "company_name", "company_name" },
                { "domain_name", "domain_name" }, { "OwnerId", "owner_id" }, { "CreaterId", "creater_id" }, { "source", "source" }, { "trade_type_id", "trade_type_id" },
                { "province_id", "province_id" }, { "city_id", "city_id" }, { "area_id", "area_id" }, { "Guid", "guid" }, { "count_password", "count_password" },
                { "create_time", "create_time" }, { "ftp_ip", "ftp_ip" }, { "ftp_port", "ftp_port" }, { "ftp_username", "ftp_username" }, { "ftp_password", "ftp_password" },
                { "ftp_path", "ftp_path" }, { "m_domain_name", "m_domain_name" }, { "m_on", "m_on" }, { "m_style", "m_style" }, { "m_style_range", "m_style_range" },
                { "m_state", "m_state" }, { "is_show_on_desk", "is_show_on_desk" }, { "status", "status" }, { "application_id", "application_id" },
                { "siteName", "name" }, { "Company", "company_name" }, { "group_id", "group_id" } };
            try
            {
                using (System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + path))
                {
                    conn.Open();
                    foreach (System.Data.DataRow dr in sites.Rows)
                    {
                        long unifyId = Shove._Convert.StrToLong(dr["id"].ToString(), -1);
                        if (unifyId <= 0) continue;
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("insert into " + table + " ([UnifyId]) select @unifyId where not exists (select 1 from " + table + " where [UnifyId] = @unifyId)", conn))
                        {
                            cmd.Parameters.AddWithValue("@unifyId", unifyId);
                            cmd.ExecuteNonQuery();
                        }
                        string set = "";
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(conn))
                        {
                            for (int i = 0; i < map.GetLength(0); i++)
                            {
                                if (!sites.Columns.Contains(map[i, 1]) || dr[map[i, 1]].ToString() == "") continue;
                                set += (set == "" ? "" : ", ") + "[" + map[i, 0] + "] = @p" + i;
                                cmd.Parameters.AddWithValue("@p" + i, dr[map[i, 1]].ToString());
                            }
                            if (set == "") continue;
                            cmd.CommandText = "update " + table + " set " + set + " where [UnifyId] = @unifyId";
                            cmd.Parameters.AddWithValue("@unifyId", unifyId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Record("云赞服务", "同步网站失败:" + ex.Message);
            }
        }
    }
}
