/*
 * Keeps the background-service API (name, state check, install) but always reports the service as
 * not running and only logs install attempts; the service's sync work runs in-process through
 * SyncUserSites. SyncUserSites fetches sites, notifications, messages and the application list
 * from PublicValue.messageLogics as XML, turns each into a DataTable and passes it to SaveRows
 * with a map from local column names to server field names. SaveRows upserts by server id: it
 * inserts a bare key row when one is missing, then updates only the mapped columns that have a
 * value, so local columns outside the map survive. Errors are logged per table and do not stop the
 * other steps.
 */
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
            // Both ref values are overwritten whatever serviceName is, so callers always take the
            // not-running path.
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
        /// 后台服务的同步：把云服务器上用户自己的网站（get_all_sites）和被授权使用的网站（get_all_sites_using）
        /// 写入用户本机数据库的 t_sites、t_usesites（按 UnifyId 新增或更新，本机的目录路径、发布版本保留），
        /// 通知（get_notify）和用户消息（get_user_msg，类型 0）写入 t_notifys，应用通知写入 t_app_notifys，
        /// 应用列表（get_applications）写入共用库的 T_Applications。
        /// 这里没有后台服务，登录后由桌面调用一次。
        /// </summary>
        public static void SyncUserSites(long userId)
        {
            // Each user has a separate database file under the Personal folder, in a folder named
            // by the user id; sites and notifications are written there.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + userId.ToString() + "/eims3.s3db";
            string xml = "", err = "";
            // A result below 0 counts as failure, and that part of the sync is skipped.
            if (PublicValue.messageLogics.get_all_sites(userId, 0, ref xml, ref err) >= 0)
            {
                SaveSites(path, "t_sites", Shove._Convert.XMLToDataTable(xml));
            }
            // xml and err are cleared between calls because each call fills them by ref.
            xml = "";
            err = "";
            if (PublicValue.messageLogics.get_all_sites_using(userId, 0, ref xml, ref err) >= 0)
            {
                SaveSites(path, "t_usesites", Shove._Convert.XMLToDataTable(xml));
            }
            // Local-to-server column pairs shared by notifications, messages and application
            // notifications; count 7 writes the first seven pairs and leaves out ApplicationId,
            // while count 8 includes it for t_app_notifys.
            string[,] notify = new string[,] { { "TypeId", "type_id" }, { "Title", "title" }, { "Content", "content" }, { "SenderId", "sender_id" }, { "LinkUrl", "url" },
                { "ReaderCount", "reader_count" }, { "DateTime", "sender_time" }, { "ApplicationId", "application_id" } };
            xml = "";
            if (PublicValue.messageLogics.get_notify(userId, PublicValue.currentLoginedUser.default_identity, ref xml, ref err) >= 0)
            {
                SaveRows(path, "t_notifys", Shove._Convert.XMLToDataTable(xml), notify, 7);
            }
            xml = "";
            if (PublicValue.messageLogics.get_user_msg(userId, ref xml, ref err) >= 0)
            {
                System.Data.DataTable msgs = Shove._Convert.XMLToDataTable(xml);
                if (msgs != null && msgs.Columns.Contains("content"))
                {
                    // User messages have no type_id or title, so computed columns add them:
                    // type_id is always '0' and title copies content. The added type_id also makes
                    // SaveRows key these rows by UnifyId and TypeId, which keeps them apart from
                    // notifications with the same id.
                    msgs.Columns.Add("type_id", typeof(string), "'0'");
                    msgs.Columns.Add("title", typeof(string), "content");
                }
                // msgs may be null here; SaveRows returns at once for a null table.
                SaveRows(path, "t_notifys", msgs, notify, 7);
            }
            xml = "";
            if (PublicValue.messageLogics.get_application_notify(userId, ref xml, ref err) >= 0)
            {
                SaveRows(path, "t_app_notifys", Shove._Convert.XMLToDataTable(xml), notify, 8);
            }
            // 本机还没有应用列表（版本 0），服务器版本取现在，总是取全部应用
            xml = "";
            // The starting value is Unix-time seconds minus a fixed offset, times 1000000; for
            // example, 1261440100 seconds gives 100 × 1000000 = 100000000. It is passed by ref, so
            // the call may overwrite it.
            long appVersion = ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - 1261440000) * 1000000;
            if (PublicValue.messageLogics.get_applications(0, ref appVersion, ref xml, ref err) >= 0)
            {
                string[,] app = new string[,] { { "Name", "name" }, { "TypeId", "application_type_id" }, { "EimsId", "user_id" }, { "State", "state" }, { "Order", "order" },
                    { "is_private", "is_private" }, { "is_system", "is_system" }, { "is_auto_install", "is_auto_install" }, { "is_show_on_desk", "is_show_on_desk" },
                    { "install_count", "install_count" }, { "all_users_count", "all_user_count" }, { "Price", "price" }, { "PriceUnit", "price_unit" },
                    { "Description", "description" }, { "Logo", "icon" }, { "supplier", "company_name" }, { "CreateDate", "create_time" } };
                // The application list goes to the shared template database under the program
                // folder, not the per-user file, and every pair in the map is written.
                SaveRows(AppDomain.CurrentDomain.BaseDirectory + "Data/Templates/Models.s3db", "T_Applications", Shove._Convert.XMLToDataTable(xml), app, app.GetLength(0));
            }
        }

        private static void SaveSites(string path, string table, System.Data.DataTable sites)
        {
            // Some server fields feed two local columns: name fills Name and siteName, and
            // company_name fills company_name and Company.
            string[,] map = new string[,] { { "Name", "name" }, { "site_alias", "site_alias" }, { "description", "description" }, { "company_name", "company_name" },
                { "domain_name", "domain_name" }, { "OwnerId", "owner_id" }, { "CreaterId", "creater_id" }, { "source", "source" }, { "trade_type_id", "trade_type_id" },
                { "province_id", "province_id" }, { "city_id", "city_id" }, { "area_id", "area_id" }, { "Guid", "guid" }, { "count_password", "count_password" },
                { "create_time", "create_time" }, { "ftp_ip", "ftp_ip" }, { "ftp_port", "ftp_port" }, { "ftp_username", "ftp_username" }, { "ftp_password", "ftp_password" },
                { "FtpRootDir", "ftp_path" }, { "m_domain_name", "m_domain_name" }, { "m_on", "m_on" }, { "m_style", "m_style" }, { "m_style_range", "m_style_range" },
                { "m_state", "m_state" }, { "is_show_on_desk", "is_show_on_desk" }, { "status", "status" }, { "application_id", "application_id" },
                { "siteName", "name" }, { "Company", "company_name" }, { "group_id", "group_id" } };
            SaveRows(path, table, sites, map, map.GetLength(0));
        }

        /// <summary>
        /// 按服务器编号（id 列）新增或更新 table 的行：map 是本机列和服务器列的对照，前 count 项写入；
        /// 有 TypeId 列时同一编号按类型分开（通知和用户消息同在 t_notifys）
        /// </summary>
        private static void SaveRows(string path, string table, System.Data.DataTable rows, string[,] map, int count)
        {
            // Without an id column there is no key, so nothing is saved; the same happens for a
            // null table.
            if (rows == null || !rows.Columns.Contains("id")) return;
            // TypeId joins the key only when the incoming table has type_id, so a notification and
            // a user message with the same id stay separate rows.
            string key = "[UnifyId] = @unifyId" + (rows.Columns.Contains("type_id") ? " and [TypeId] = @typeId" : "");
            try
            {
                using (System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + path))
                {
                    conn.Open();
                    foreach (System.Data.DataRow dr in rows.Rows)
                    {
                        long unifyId = Shove._Convert.StrToLong(dr["id"].ToString(), -1);
                        // Rows with a missing, zero or non-numeric id are skipped.
                        if (unifyId <= 0) continue;
                        string typeId = rows.Columns.Contains("type_id") ? dr["type_id"].ToString() : "";
                        // The first step inserts only the key when no row matches, so the update
                        // below always finds a row; an existing row is left unchanged here.
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("insert into " + table + " ([UnifyId]" + (typeId == "" ? "" : ", [TypeId]") + ") select @unifyId" + (typeId == "" ? "" : ", @typeId") + " where not exists (select 1 from " + table + " where " + key + ")", conn))
                        {
                            cmd.Parameters.AddWithValue("@unifyId", unifyId);
                            cmd.Parameters.AddWithValue("@typeId", typeId);
                            cmd.ExecuteNonQuery();
                        }
                        string set = "";
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(conn))
                        {
                            for (int i = 0; i < count; i++)
                            {
                                // Server fields that are absent or empty are skipped, so an empty
                                // value never clears a local column. Example: if only map entries
                                // 0 and 2 have values, the update is set [Name] = @p0,
                                // [description] = @p2.
                                if (!rows.Columns.Contains(map[i, 1]) || dr[map[i, 1]].ToString() == "") continue;
                                set += (set == "" ? "" : ", ") + "[" + map[i, 0] + "] = @p" + i;
                                cmd.Parameters.AddWithValue("@p" + i, dr[map[i, 1]].ToString());
                            }
                            // With no non-empty mapped value there is no update, and the key row
                            // from the first step keeps only its ids.
                            if (set == "") continue;
                            cmd.CommandText = "update " + table + " set " + set + " where " + key;
                            cmd.Parameters.AddWithValue("@unifyId", unifyId);
                            cmd.Parameters.AddWithValue("@typeId", typeId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failure ends the sync of this table, rows already written stay, and the
                // error is recorded; SyncUserSites goes on with the next table.
                Record("云赞服务", "同步" + table + "失败:" + ex.Message);
            }
        }
    }
}
