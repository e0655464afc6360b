/*
 * Reads the application catalogue (T_Applications, T_ApplicationTypes) through SQLiteHelper
 * without a user id. Reads a user's installed instances (owned ones in t_sites, granted ones in
 * t_usesites) with that user's id. Also turns base64 icon text into images. GetApplications and
 * GetInstalledApp build the lists, and the count, flag and paging helpers call them or the private
 * ApplicationValue lookup, so a change to their filters changes every count. GetInstalledApp reads
 * the instance tables first, then matches each row to the catalogue in memory to set is_system and
 * apply the type and system filters. When nothing is found, the helpers return -1, 0, "", "-1" or
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using SolteVex.MessageClient;

namespace SolteVex.PublicClass
{
    /// <summary>
    /// 应用（ISV）的本机数据：共用库 T_Applications / T_ApplicationTypes 与用户库 t_sites / t_usesites 中的应用和实例，
    /// 以及应用图标（base64 文本）的转换。
    /// </summary>
    public class IsvClientFunction
    {
        /// <summary>
        /// base64 文本表示的图片；不是图片时为 null
        /// </summary>
        public static Image Base64StringToImage(string strbase64)
        {
            // Any failure, such as bad base64 or bytes that are not an image, goes to the catch
            // and yields null, so callers must test for null.
            try
            {
                byte[] data = Convert.FromBase64String(strbase64);
                using (MemoryStream ms = new MemoryStream(data))
                {
                    // Image.FromStream needs its stream for as long as the image lives; copying it
                    // into a new Bitmap lets the MemoryStream be disposed when this block ends.
                    return new Bitmap(Image.FromStream(ms));
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 把 base64 文本表示的图片存为 PNG 文件
        /// </summary>
        public static void Base64StringToImage(string strbase64, string savePath)
        {
            // Unlike the one-argument overload, this one catches nothing: bad base64 or non-image
            // data throws to the caller and no file is written.
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(strbase64)))
            using (Image img = Image.FromStream(ms))
            {
                string dir = Path.GetDirectoryName(savePath);
                // The target folder is created first; a bare file name has no directory part, so
                // it is saved relative to the working directory.
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                img.Save(savePath, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// 订单流水号：时间（到毫秒）加四位随机数
        /// </summary>
        public static string CreatedSerialNumber()
        {
            // The result is 17 digits of local time down to milliseconds plus a number from 1000
            // to 9999, so it is always 21 characters long.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(1000, 10000).ToString();
        }

        /// <summary>
        /// 应用分类（T_ApplicationTypes）
        /// </summary>
        public static DataTable GetAppItemsList()
        {
            // Ties in [Order] are broken by UnifyId; no user id is passed, unlike the t_sites and
            // t_usesites queries.
            return SQLiteHelper.GetDataTable("select [UnifyId],[Name] from T_ApplicationTypes order by [Order],[UnifyId]");
        }

        /// <summary>
        /// 应用的创建者编号；没有该应用时为 -1
        /// </summary>
        public static long GetApplicationCreateId(long appId)
        {
            return ApplicationValue(appId, "EimsId", -1);
        }

        /// <summary>
        /// 应用所属的分类；没有该应用时为 -1
        /// </summary>
        public static long GetAppTypeByAppId(long appId)
        {
            return ApplicationValue(appId, "TypeId", -1);
        }

        /// <summary>
        /// 是私有应用（只有授权的用户可以安装）
        /// </summary>
        public static bool CheckIsPrivateApp(long appId)
        {
            // Any value other than 1 counts as public, and so does an application that is not in
            // the table (default 0).
            return ApplicationValue(appId, "is_private", 0) == 1;
        }

        /// <summary>
        /// 应用实例（网站）的拥有者：先找当前用户自己的，再找被授权使用的；没有时为 -1
        /// </summary>
        public static long GetInstallOwnerId(long instanceId)
        {
            // Owned instances are checked before granted ones, so an instance in both tables
            // reports its t_sites owner.
            foreach (string table in new string[] { "t_sites", "t_usesites" })
            {
                DataTable dt = SQLiteHelper.GetDataTable("select [OwnerId] from " + table + " where [UnifyId] = " + instanceId, PublicValue.currentLoginedUser.ID);
                // The first table with a matching row wins; a non-numeric OwnerId gives -1.
                if (dt != null && dt.Rows.Count > 0) return Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), -1);
            }
            return -1;
        }

        /// <summary>
        /// 应用的状态（T_Applications.State）
        /// </summary>
        public enum GetAppType
        {
            /// <summary>
            /// These numbers are compared with T_Applications.State as integers, so they must match
            /// the stored values.
            /// </summary>
            停用 = 0,
            正常 = 1
        }

        /// <summary>
        /// 应用商店中一个分类的应用数（appTypeId 不大于 0 时为全部分类）
        /// </summary>
        public static int GetAppCount(long appTypeId, bool includePrivate, bool includeSystem)
        {
            // Counts only applications in state 正常; the search is null, so no name filter applies.
            DataTable dt = GetApplications(GetAppType.正常, includeSystem, includePrivate, appTypeId, null);
            return dt == null ? 0 : dt.Rows.Count;
        }

        /// <summary>
        /// 已安装的应用数：isSystem 时为系统应用的个数，否则为本用户的应用实例数（appTypeId 不大于 0 时为全部分类）
        /// </summary>
        public static int GetInstalAppCount(long appTypeId, bool isSystem)
        {
            return GetInstalAppCount(appTypeId, isSystem, false);
        }

        /// <summary>
        /// 已安装的应用数：isSystem 时为系统应用（isAutoInstall 时只数自动安装的），否则为本用户的应用实例数
        /// </summary>
        public static int GetInstalAppCount(long appTypeId, bool isSystem, bool isAutoInstall)
        {
            if (isSystem)
            {
                // Only appTypeId -11 narrows this to is_system = 1 rows. With -1, every 正常
                // application in every category is counted; a positive id counts that category,
                // private applications included.
                DataTable apps = GetApplications(GetAppType.正常, true, true, appTypeId, null);
                if (apps == null) return 0;
                // DataTable.Select with the filter is_auto_install = 1 returns the matching rows,
                // and their Length is the count.
                return isAutoInstall ? apps.Select("is_auto_install = 1").Length : apps.Rows.Count;
            }
            // includeSystem false drops system applications, and includeUsing true adds granted
            // instances to owned ones.
            DataTable dt = GetInstalledApp(PublicValue.currentLoginedUser.ID, false, true, false, appTypeId, "");
            return dt == null ? 0 : dt.Rows.Count;
        }

        /// <summary>
        /// 本用户已安装（拥有或被授权使用）的私有应用编号，逗号分隔；没有时为空串
        /// </summary>
        public static string UserPrivateAppInstallList
        {
            get
            {
                // System and granted instances are included; each application id found costs one
                // more query in CheckIsPrivateApp.
                DataTable dt = GetInstalledApp(PublicValue.currentLoginedUser.ID, true, true, false, -1, "");
                List<string> ids = new List<string>();
                if (dt == null) return "";
                foreach (DataRow dr in dt.Rows)
                {
                    long appId = Shove._Convert.StrToLong(dr["application_id"].ToString(), -1);
                    // Duplicates are skipped because several instances can share an
                    // application_id. Example: rows 5, 5, 8 where only 5 is private give "5".
                    if (appId > 0 && CheckIsPrivateApp(appId) && !ids.Contains(appId.ToString())) ids.Add(appId.ToString());
                }
                return string.Join(",", ids.ToArray());
            }
        }

        /// <summary>
        /// 用户被授权使用的应用编号（t_usesites），逗号分隔；没有时为 -1（可直接放入 in (...)）
        /// </summary>
        public static string GetUserUseAppList(long userId)
        {
            // There is no where clause; the rows are scoped only by the user id passed to
            // GetDataTable, and distinct lists each application once.
            DataTable dt = SQLiteHelper.GetDataTable("select distinct [application_id] from t_usesites", userId);
            List<string> ids = new List<string>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    long appId = Shove._Convert.StrToLong(dr[0].ToString(), -1);
                    if (appId > 0) ids.Add(appId.ToString());
                }
            }
            // "-1" replaces an empty list so a caller's in (...) stays valid SQL and matches no
            // kept id, since only ids above 0 are added; ids 3 and 7 give "3,7".
            return ids.Count == 0 ? "-1" : string.Join(",", ids.ToArray());
        }

        /// <summary>
        /// 用户是否是该应用实例的使用者（被授权使用，记在 t_usesites），而不是拥有者
        /// </summary>
        public static bool ExistsAppUser(long appInstallId, long userId)
        {
            // Only t_usesites is counted, so an instance the user owns in t_sites gives false.
            DataTable dt = SQLiteHelper.GetDataTable("select count(1) from t_usesites where [UnifyId] = " + appInstallId, userId);
            return dt != null && dt.Rows.Count > 0 && Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), 0) > 0;
        }

        /// <summary>
        /// 应用目录（T_Applications）：name、DateTime、Id（应用编号）及各标志列；
        /// includeSystem / includePrivate 为 false 时去掉系统应用 / 私有应用，appTypeId 不大于 0 时为全部分类，search 按名称筛选
        /// </summary>
        public static DataTable GetApplications(GetAppType state, bool includeSystem, bool includePrivate, long appTypeId, string search)
        {
            // The aliases Id, name and DateTime are the names callers and the filters below read;
            // GetInstalledApp selects on Id.
            string sql = "select [UnifyId] as [Id],[Name] as [name],[CreateDate] as [DateTime],[TypeId],[is_system],[is_private],[is_auto_install],[Price],[PriceUnit],[IsFree] from T_Applications where [State] = " + (int)state;
            // Flag combinations: system and private together keep everything, system alone drops
            // private applications, private alone drops system applications, and neither drops
            // both.
            if (includeSystem && !includePrivate) sql += " and [is_private] = 0";
            if (!includeSystem) sql += " and [is_system] = 0" + (includePrivate ? "" : " and [is_private] = 0");
            // appTypeId -11 keeps only system applications when they are allowed; any other value
            // above 0 filters on TypeId, and 0 or a negative value keeps every category.
            if (includeSystem && appTypeId == -11) sql += " and [is_system] = 1";
            else if (appTypeId > 0) sql += " and [TypeId] = " + appTypeId;
            DataTable dt = SQLiteHelper.GetDataTable(sql + " order by [Order],[UnifyId]");
            // A null or empty search skips the name filter and returns the query result as it is.
            if (dt == null || string.IsNullOrEmpty(search)) return dt;
            // The loop runs backwards so RemoveAt does not shift rows not yet visited. Matching is
            // a case-insensitive substring test, so "mail" keeps "WebMail".
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i]["name"].ToString().IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0) dt.Rows.RemoveAt(i);
            }
            return dt;
        }

        /// <summary>
        /// 用户已安装的应用实例（自己的 t_sites，includeUsing 时加上被授权使用的 t_usesites）：
        /// application_id、UnifyId、site_alias、CreateDate、OwnerId、is_system；
        /// includeSystem 为 false 时去掉系统应用，onlyShowOnDesk 时只取显示在桌面上的，appTypeId 不大于 0 时为全部分类，search 按名称筛选
        /// </summary>
        public static DataTable GetInstalledApp(long userId, bool includeSystem, bool includeUsing, bool onlyShowOnDesk, long appTypeId, string search)
        {
            // 列的类型即列表绘制时读取的类型（编号为 long，日期为 DateTime）
            DataTable result = new DataTable();
            result.Columns.Add("application_id", typeof(long));
            result.Columns.Add("UnifyId", typeof(long));
            result.Columns.Add("site_alias", typeof(string));
            result.Columns.Add("CreateDate", typeof(DateTime));
            result.Columns.Add("OwnerId", typeof(long));
            // is_system is stored as the string "0" or "1" and is filled in later from the
            // catalogue.
            result.Columns.Add("is_system", typeof(string));
            // read records whether any source table returned data; if none did, the method returns
            // null instead of an empty table.
            bool read = false;
            foreach (string table in includeUsing ? new string[] { "t_sites", "t_usesites" } : new string[] { "t_sites" })
            {
                // Rows are ordered by the local Id within each table, and owned instances are
                // added before granted ones.
                DataTable dt = SQLiteHelper.GetDataTable("select [application_id],[UnifyId],[Name],[site_alias],[createdate],[create_time],[OwnerId] from " + table
                    + (onlyShowOnDesk ? " where [is_show_on_desk] = 1" : "") + " order by [Id]", userId);
                if (dt == null) continue;
                read = true;
                foreach (DataRow row in dt.Rows)
                {
                    DateTime created;
                    // createdate is tried first, then create_time; if neither parses, the date
                    // becomes DateTime.MinValue so the typed column always gets a value.
                    if (!DateTime.TryParse(row["createdate"].ToString(), out created) && !DateTime.TryParse(row["create_time"].ToString(), out created)) created = DateTime.MinValue;
                    // The display name falls back to Name when site_alias is empty, non-numeric
                    // ids become -1, and is_system starts as "0".
                    result.Rows.Add(Shove._Convert.StrToLong(row["application_id"].ToString(), -1), Shove._Convert.StrToLong(row["UnifyId"].ToString(), -1),
                        row["site_alias"].ToString() == "" ? row["Name"].ToString() : row["site_alias"].ToString(), created,
                        Shove._Convert.StrToLong(row["OwnerId"].ToString(), -1), "0");
                }
            }
            if (!read) result = null;
            if (result == null) return null;
            // The catalogue is loaded once with only the 正常 state filter, so an instance of a
            // disabled or unknown application finds no match and counts as non-system.
            DataTable apps = GetApplications(GetAppType.正常, true, true, -1, null);
            for (int i = result.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = result.Rows[i];
                // If the catalogue read failed, every instance is treated as having no catalogue
                // row.
                DataRow[] app = apps == null ? new DataRow[0] : apps.Select("Id = " + Shove._Convert.StrToLong(dr["application_id"].ToString(), -1));
                bool isSystem = app.Length > 0 && app[0]["is_system"].ToString() == "1";
                dr["is_system"] = isSystem ? "1" : "0";
                // A row is removed when it is a system application and those are excluded, or when
                // a category is asked for and its application is missing or of another category,
                // or when its display name lacks the search text.
                if ((!includeSystem && isSystem)
                    || (appTypeId > 0 && (app.Length == 0 || Shove._Convert.StrToLong(app[0]["TypeId"].ToString(), -1) != appTypeId))
                    || (!string.IsNullOrEmpty(search) && dr["site_alias"].ToString().IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0))
                {
                    result.Rows.RemoveAt(i);
                }
            }
            // AcceptChanges commits the is_system edits so the returned rows are in the Unchanged
            // state.
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// 已安装的应用实例中的一页：从第 startIndex 条起的 count 条（参数同上）
        /// </summary>
        public static DataTable GetInstalledApp(long userId, int startIndex, int count, bool onlyShowOnDesk, long appTypeId, string search)
        {
            // This overload always excludes system applications and includes granted instances;
            // the whole filtered list is built first and then sliced.
            DataTable all = GetInstalledApp(userId, false, true, onlyShowOnDesk, appTypeId, search);
            if (all == null) return null;
            DataTable page = all.Clone();
            // A negative startIndex starts at row 0, but the end is still startIndex + count.
            // Example: startIndex 10 and count 5 on 12 rows copies rows 10 and 11.
            for (int i = Math.Max(0, startIndex); i < all.Rows.Count && i < startIndex + count; i++)
            {
                // ImportRow into a Clone keeps the typed columns and the row values.
                page.ImportRow(all.Rows[i]);
            }
            return page;
        }

        /// <summary>
        /// Callers pass the column name as a literal; a missing row or a non-numeric value gives
        /// defaultValue.
        /// </summary>
        private static long ApplicationValue(long appId, string column, long defaultValue)
        {
            DataTable dt = SQLiteHelper.GetDataTable("select [" + column + "] from T_Applications where [UnifyId] = " + appId);
            if (dt == null || dt.Rows.Count == 0) return defaultValue;
            return Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), defaultValue);
        }
    }
}
