/*
 * Reads the current user's site list from that user's local SQLite database and returns it as a
 * DataTable. The query text is built step by step from the list type, an optional text search, a
 * release-state filter and optional paging, and every value is bound as a parameter. A missing
 * database file or any failure returns null instead of a table, so callers must tell null apart
 * from an empty result.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace SolteVex.Business
{
    /// <summary>
    /// 客户端本机业务：从用户本机数据库（我的文档/ElbeMex Data/用户ID/eims3.s3db）读取数据。
    /// </summary>
    public class ClientBusinessLogic
    {
        /// <summary>
        /// 网站管理的网站列表
        /// </summary>
        /// <param name="userId">当前登录用户</param>
        /// <param name="listType">1 我的网站（t_sites 中自己创建或拥有的），2 我使用的网站（t_usesites），3 我家族的网站（t_sites 中别人拥有的）</param>
        /// <param name="searchType">查询字段：网站简称、网站名称、域名</param>
        /// <param name="key">查询内容（空为不查询）</param>
        /// <param name="releaseState">0 全部，1 未发布，2 已发布（已记入发布的版本 SiteBuilderVersion）</param>
        /// <param name="siteType">0 自己的网站，1 使用的网站（网站管理窗体同时给出；表已由 listType 决定）</param>
        /// <param name="pageSize">每页行数，0 为全部</param>
        /// <param name="pageIndex">页码，从 1 开始</param>
        public DataTable Client_Get_SiteAnalyses_SiteList(long userId, short listType, string searchType, string key, long releaseState, long siteType, int pageSize, int pageIndex)
        {
            // listType 2 reads t_usesites with no owner filter; every other value, including 1 and
            // 3, reads t_sites.
            string table = listType == 2 ? "t_usesites" : "t_sites";
            string sql = "select * from " + table + " where 1 = 1";
            if (table == "t_sites")
            {
                // ifnull maps a NULL owner or creator to -1, so for list 3 such rows still count
                // as someone else's site instead of being dropped by a NULL comparison.
                sql += listType == 3 ? " and ifnull([OwnerId], -1) <> @user and ifnull([CreaterId], -1) <> @user" : " and ([OwnerId] = @user or [CreaterId] = @user)";
            }

            string field = null;
            // A null or unrecognized search field leaves field null, so no text filter is applied
            // even when key is given.
            switch ((searchType ?? "").Trim())
            {
                case "网站简称":
                    field = "[Name]";
                    break;
                case "网站名称":
                    field = "[site_alias]";
                    break;
                case "企业名称":
                    field = "[company_name]";
                    break;
                case "域名":
                    field = "[domain_name]";
                    break;
            }
            if (field != null && !string.IsNullOrEmpty(key))
            {
                sql += " and " + field + " like @key";
            }

            if (releaseState == 1)
            {
                sql += " and ifnull([SiteBuilderVersion], '') = ''";
            }
            else if (releaseState == 2)
            {
                sql += " and ifnull([SiteBuilderVersion], '') <> ''";
            }

            // Newest first, with Id breaking ties so that paging keeps a stable order.
            sql += " order by [create_time] desc, [Id] desc";
            if (pageSize > 0)
            {
                sql += " limit @size offset @skip";
            }

            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + userId.ToString() + "/eims3.s3db";
            if (!System.IO.File.Exists(path))
            {
                return null;
            }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + path))
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@user", userId);
                    // @key is always bound and wrapped in % for a contains match; when the query
                    // has no like clause it is simply not referenced.
                    cmd.Parameters.AddWithValue("@key", "%" + key + "%");
                    cmd.Parameters.AddWithValue("@size", pageSize);
                    // Page numbers below 1 are treated as page 1; for example, pageSize 20 and
                    // pageIndex 3 skip 40 rows.
                    cmd.Parameters.AddWithValue("@skip", pageSize * (pageIndex < 1 ? 0 : pageIndex - 1));
                    DataTable dt = new DataTable(table);
                    new SQLiteDataAdapter(cmd).Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                new Shove._IO.Log("Error").Write(ex.Message);
                return null;
            }
        }
    }
}
