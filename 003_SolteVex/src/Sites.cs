/*
 * Holds one site's record as public fields whose -1, "" and 0 defaults mean "no value". The
 * lookups query the user's local SQLite database through SQLiteHelper, try t_sites before
 * t_usesites, and build the object from the first row they find. EidtSiteInformation writes the
 * fields back to both tables by UnifyId and then rewrites the project file's Project attributes,
 * including a projVersion check value. CreateSite follows a fixed order: register on the server to
 * get UnifyId, copy the template, write the project file, then insert the local row. A failure at
 * a later step does not undo the earlier ones.
 */
using System;
using System.Data;
using SolteVex.MessageClient;

namespace SolteVex
{
    /// <summary>
    /// 一个网站的资料：用户本机数据库中 t_sites（自己拥有的网站）或 t_usesites（被授权使用的网站）的一行。
    /// </summary>
    public class Sites
    {
        public long Id = -1;
        public long UnifyId = -1;
        public string Name = "";
        public string Alias = "";
        public string Description = "";
        public string Company = "";
        public string Url = "";
        public long OwnerId = -1;
        public long CreaterId = -1;
        public int Source = 0;
        public long SiteType = -1;
        public long ProvinceId = -1;
        public long CityId = -1;
        public long AreaId = -1;
        public string Guid = "";
        public string CountPassword = "";
        /// <summary>
        /// Set at construction; CreateSite stores it as text, and FromRow replaces it with the
        /// stored value.
        /// </summary>
        public DateTime CreateDate = DateTime.Now;
        public string DirectoryPath = "";
        public string SiteBuilderVersion = "";
        public string FtpIp = "";
        /// <summary>
        /// Both this default and FromRow's fallback are 21.
        /// </summary>
        public int FtpPort = 21;
        public string FtpUser = "";
        public string FtpPass = "";
        public string FtpRootDir = "";
        /// <summary>
        /// The m_ fields are saved to the database and the project file, and EidtSiteInformation
        /// hashes them into projVersion.
        /// </summary>
        public string m_Domain = "";
        public int m_On = 0;
        public int m_Style = 0;
        public string m_Style_Range = "";
        public int m_State = 0;
        public int m_Period = 0;

        /// <summary>
        /// 按网站编号取网站（先找自己拥有的，再找被授权使用的）；没有时为 null
        /// </summary>
        public static Sites GetSiteInformationByUnifyId(long unifyId, long userId)
        {
            // unifyId is a long, so the concatenated clause holds only digits and an optional
            // minus sign.
            return Find("UnifyId = " + unifyId, userId);
        }

        /// <summary>
        /// 按网站的本机目录（工程路径）取网站；没有时为 null
        /// </summary>
        public static Sites GetSiteInformationByGuid(string projPath, long userId)
        {
            if (string.IsNullOrEmpty(projPath)) return null;
            string path = projPath.TrimEnd('\\', '/');
            // 传入的是工程文件时，按它所在的目录找
            if (path.EndsWith(".eims", StringComparison.OrdinalIgnoreCase)) path = path.Substring(0, Math.Max(path.LastIndexOfAny(new char[] { '\\', '/' }), 0));
            // Single quotes are doubled because the value is placed inside an SQL string literal.
            path = path.Replace("'", "''");
            // SQLite's rtrim strips trailing slashes from the stored DirectoryPath so it matches
            // the trimmed path. Guid is compared with the untrimmed projPath as passed in.
            return Find("rtrim(DirectoryPath, '\\/') = '" + path + "' or Guid = '" + projPath.Replace("'", "''") + "'", userId);
        }

        /// <summary>
        /// 保存网站资料：写入用户本机数据库中这个网站的行（t_sites、t_usesites），
        /// 工程文件存在时同时更新其 Project 节点（名称、域名、手机网站各项）和校验值 projVersion。
        /// </summary>
        public bool EidtSiteInformation(string projPath, ref string errorMessage)
        {
            long userId = PublicValue.currentLoginedUser.ID;
            // Each logged-in user has their own database file under the Personal folder, so edits
            // only reach the current user's copy.
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + userId.ToString() + "/eims3.s3db";
            try
            {
                using (System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + path))
                {
                    conn.Open();
                    // The same update runs on both tables. A site present in only one of them
                    // changes there, and the other table matches no rows. The affected count is
                    // not checked, so a UnifyId with no rows still reaches the project-file step.
                    foreach (string table in new string[] { "t_sites", "t_usesites" })
                    {
                        // Table names come only from the fixed array; every value is bound as a
                        // parameter.
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("update " + table + " set [Name] = @name, [site_alias] = @alias, [description] = @description, [company_name] = @company, [domain_name] = @url, "
                            + "[count_password] = @count_password, [DirectoryPath] = @path, [SiteBuilderVersion] = @version, [ftp_ip] = @ftp_ip, [ftp_port] = @ftp_port, [ftp_username] = @ftp_user, "
                            + "[ftp_password] = @ftp_pass, [FtpRootDir] = @ftp_path, [m_domain_name] = @m_domain, [m_on] = @m_on, [m_style] = @m_style, [m_style_range] = @m_style_range, "
                            + "[m_state] = @m_state, [m_period] = @m_period where [UnifyId] = @unifyId", conn))
                        {
                            cmd.Parameters.AddWithValue("@name", Name);
                            cmd.Parameters.AddWithValue("@alias", Alias);
                            cmd.Parameters.AddWithValue("@description", Description);
                            cmd.Parameters.AddWithValue("@company", Company);
                            cmd.Parameters.AddWithValue("@url", Url);
                            cmd.Parameters.AddWithValue("@count_password", CountPassword);
                            cmd.Parameters.AddWithValue("@path", DirectoryPath);
                            cmd.Parameters.AddWithValue("@version", SiteBuilderVersion);
                            cmd.Parameters.AddWithValue("@ftp_ip", FtpIp);
                            cmd.Parameters.AddWithValue("@ftp_port", FtpPort);
                            cmd.Parameters.AddWithValue("@ftp_user", FtpUser);
                            cmd.Parameters.AddWithValue("@ftp_pass", FtpPass);
                            cmd.Parameters.AddWithValue("@ftp_path", FtpRootDir);
                            cmd.Parameters.AddWithValue("@m_domain", m_Domain);
                            cmd.Parameters.AddWithValue("@m_on", m_On);
                            cmd.Parameters.AddWithValue("@m_style", m_Style);
                            cmd.Parameters.AddWithValue("@m_style_range", m_Style_Range);
                            cmd.Parameters.AddWithValue("@m_state", m_State);
                            cmd.Parameters.AddWithValue("@m_period", m_Period);
                            cmd.Parameters.AddWithValue("@unifyId", UnifyId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A database error returns before the project file is touched.
                errorMessage = "保存网站信息失败：" + ex.Message;
                return false;
            }

            // With no project file, a successful database save alone counts as success.
            if (string.IsNullOrEmpty(projPath) || !System.IO.File.Exists(projPath))
            {
                return true;
            }
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Without a resolver, Load does not fetch external DTDs or entities named in the
                // file.
                doc.XmlResolver = null;
                doc.Load(projPath);
                System.Xml.XmlElement project = doc.GetElementsByTagName("Project").Item(0) as System.Xml.XmlElement;
                if (project == null)
                {
                    errorMessage = "工程文件被损坏！";
                    return false;
                }
                project.SetAttribute("name", Name);
                project.SetAttribute("url", Url);
                project.SetAttribute("siteType", SiteType.ToString());
                project.SetAttribute("m_State", m_State.ToString());
                project.SetAttribute("m_Domain", m_Domain);
                project.SetAttribute("m_Style", m_Style.ToString());
                project.SetAttribute("m_Style_Range", m_Style_Range);
                project.SetAttribute("m_Period", m_Period.ToString());
                project.SetAttribute("m_On", m_On.ToString());
                // unifyId, guid, createrId and siteBuilderVersion are read from the file, as
                // written by CreateSite or ChangeClientVersion. They are followed by the current
                // m_ values and PublicFunction.m_Key, in that order. Any code that recomputes this
                // value must concatenate in the same order to match.
                project.SetAttribute("projVersion", Security.MD5(project.GetAttribute("unifyId") + project.GetAttribute("guid") + project.GetAttribute("createrId") + project.GetAttribute("siteBuilderVersion")
                    + m_State.ToString() + m_Domain + m_Style.ToString() + m_Style_Range + m_Period.ToString() + m_On.ToString() + PublicFunction.m_Key));
                doc.Save(projPath);
            }
            catch (Exception ex)
            {
                errorMessage = "保存工程文件失败：" + ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 新建网站：在云服务器上登记（得到 UnifyId），把模板目录 templatePath 复制为 DirectoryPath\Name，
        /// 模板的工程文件 templateName.eims 改名为 Name.eims 并写入网站的资料，再记入用户本机数据库 t_sites。
        /// </summary>
        public bool CreateSite(string templatePath, string templateName, ref string errorMessage)
        {
            if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(DirectoryPath))
            {
                errorMessage = "网站名称和网站路径不能为空！";
                return false;
            }
            string target = System.IO.Path.Combine(DirectoryPath, Name);
            // An existing but empty directory is accepted and reused.
            if (System.IO.Directory.Exists(target) && System.IO.Directory.GetFileSystemEntries(target).Length > 0)
            {
                errorMessage = "网站目录 " + target + " 已存在，请换一个网站名称或路径！";
                return false;
            }

            long siteId = -1;
            string err = "";
            int result = PublicValue.messageLogics.create_site(CreaterId, Name, Alias, Description, Guid, Company, (int)SiteType, (int)ProvinceId, (int)CityId, (int)AreaId,
                Url, m_Domain, FtpIp, FtpPort, FtpUser, FtpPass, FtpRootDir, 1, (short)Source, ref siteId, ref err);
            // A negative result or a non-positive id counts as failure; the server's message is
            // preferred over the generic one.
            if (result < 0 || siteId <= 0)
            {
                errorMessage = string.IsNullOrEmpty(err) ? "在服务器上创建网站失败！" : err;
                return false;
            }
            // The server's id becomes UnifyId before anything local is written, so the file and
            // the row both carry it.
            UnifyId = siteId;

            try
            {
                System.IO.Directory.CreateDirectory(target);
                if (!string.IsNullOrEmpty(templatePath) && System.IO.Directory.Exists(templatePath))
                {
                    // Without a template directory, target stays empty and a fresh project file is
                    // built below.
                    PublicFunction.CopyDirectorySecurity(templatePath.TrimEnd('\\', '/'), target);
                }
                string projPath = System.IO.Path.Combine(target, Name + ".eims");
                string templateProj = System.IO.Path.Combine(target, templateName + ".eims");
                // The template's project file is renamed only when Name.eims isn't already there;
                // when templateName equals Name, nothing moves.
                if (!System.IO.File.Exists(projPath) && System.IO.File.Exists(templateProj))
                {
                    System.IO.File.Move(templateProj, projPath);
                }
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                // If there is still no file, doc stays empty, the lookup below finds no Project,
                // and a new one is built.
                if (System.IO.File.Exists(projPath))
                {
                    doc.Load(projPath);
                }
                System.Xml.XmlElement project = doc.GetElementsByTagName("Project").Item(0) as System.Xml.XmlElement;
                if (project == null)
                {
                    // Clears anything loaded that lacked a Project element before the minimal
                    // structure is built.
                    doc.RemoveAll();
                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                    project = doc.CreateElement("Project");
                    doc.AppendChild(project);
                }
                project.SetAttribute("name", Name);
                project.SetAttribute("url", Url);
                project.SetAttribute("siteType", SiteType.ToString());
                project.SetAttribute("unifyId", UnifyId.ToString());
                project.SetAttribute("guid", Guid);
                project.SetAttribute("createrId", CreaterId.ToString());
                project.SetAttribute("siteBuilderVersion", SiteBuilderVersion);
                // The template's project file carries the web root's own site's mobile domain and check value.
                project.SetAttribute("m_Domain", m_Domain);
                // Unlike the value EidtSiteInformation writes, this hash covers only the identity
                // fields plus PublicFunction.m_Key, with no m_ values.
                project.SetAttribute("projVersion", Security.MD5(UnifyId.ToString() + Guid + CreaterId.ToString() + SiteBuilderVersion + PublicFunction.m_Key));
                doc.Save(projPath);
                // DirectoryPath changes to the full site folder only after the file is saved, and
                // that full path is what the insert stores. On an earlier failure it keeps the
                // parent path.
                DirectoryPath = target;
            }
            catch (Exception ex)
            {
                // The site is already registered on the server by now; returning false does not
                // undo that or remove copied files.
                errorMessage = "创建网站目录失败：" + ex.Message;
                return false;
            }

            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + PublicValue.currentLoginedUser.ID.ToString() + "/eims3.s3db";
            try
            {
                // The insert writes m_domain_name but not count_password or the other m_ columns.
                using (System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + path))
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("insert into t_sites ([UnifyId], [Name], [site_alias], [description], [company_name], [domain_name], [OwnerId], [CreaterId], [source], "
                    + "[trade_type_id], [province_id], [city_id], [area_id], [Guid], [create_time], [DirectoryPath], [SiteBuilderVersion], [ftp_ip], [ftp_port], [ftp_username], [ftp_password], [FtpRootDir], [m_domain_name], [application_id]) "
                    + "values (@unifyId, @name, @alias, @description, @company, @url, @owner, @creater, @source, @type, @province, @city, @area, @guid, @time, @path, @version, @ftp_ip, @ftp_port, @ftp_user, @ftp_pass, @ftp_path, @m_domain, 1)", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@unifyId", UnifyId);
                    cmd.Parameters.AddWithValue("@name", Name);
                    cmd.Parameters.AddWithValue("@alias", Alias);
                    cmd.Parameters.AddWithValue("@description", Description);
                    cmd.Parameters.AddWithValue("@company", Company);
                    cmd.Parameters.AddWithValue("@url", Url);
                    cmd.Parameters.AddWithValue("@owner", OwnerId);
                    cmd.Parameters.AddWithValue("@creater", CreaterId);
                    cmd.Parameters.AddWithValue("@source", Source);
                    cmd.Parameters.AddWithValue("@type", SiteType);
                    cmd.Parameters.AddWithValue("@province", ProvinceId);
                    cmd.Parameters.AddWithValue("@city", CityId);
                    cmd.Parameters.AddWithValue("@area", AreaId);
                    cmd.Parameters.AddWithValue("@guid", Guid);
                    // Stored as "yyyy-MM-dd HH:mm:ss" text, which FromRow parses back through
                    // StrToDateTime.
                    cmd.Parameters.AddWithValue("@time", CreateDate.ToString("yyyy-MM-dd HH:mm:ss"));
                    cmd.Parameters.AddWithValue("@path", DirectoryPath);
                    cmd.Parameters.AddWithValue("@version", SiteBuilderVersion);
                    cmd.Parameters.AddWithValue("@ftp_ip", FtpIp);
                    cmd.Parameters.AddWithValue("@ftp_port", FtpPort);
                    cmd.Parameters.AddWithValue("@ftp_user", FtpUser);
                    cmd.Parameters.AddWithValue("@ftp_pass", FtpPass);
                    cmd.Parameters.AddWithValue("@ftp_path", FtpRootDir);
                    cmd.Parameters.AddWithValue("@m_domain", m_Domain);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                errorMessage = "保存网站信息失败：" + ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The clause is inserted as raw SQL, so callers must escape any quoted values themselves.
        /// The first table with a match wins, and limit 1 keeps one row of possibly several.
        /// </summary>
        private static Sites Find(string where, long userId)
        {
            foreach (string table in new string[] { "t_sites", "t_usesites" })
            {
                DataTable dt = SQLiteHelper.GetDataTable("select * from " + table + " where " + where + " limit 1", userId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return FromRow(dt.Rows[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// A column missing from the row, or holding NULL, leaves that field at its Str or Long
        /// fallback. A row from t_usesites fills the same fields wherever the column names match.
        /// </summary>
        private static Sites FromRow(DataRow dr)
        {
            Sites s = new Sites();
            s.Id = Long(dr, "Id", -1);
            s.UnifyId = Long(dr, "UnifyId", -1);
            s.Name = Str(dr, "Name");
            s.Alias = Str(dr, "site_alias");
            s.Description = Str(dr, "description");
            s.Company = Str(dr, "company_name");
            s.Url = Str(dr, "domain_name");
            s.OwnerId = Long(dr, "OwnerId", -1);
            s.CreaterId = Long(dr, "CreaterId", -1);
            s.Source = (int)Long(dr, "source", 0);
            s.SiteType = Long(dr, "trade_type_id", -1);
            s.ProvinceId = Long(dr, "province_id", -1);
            s.CityId = Long(dr, "city_id", -1);
            s.AreaId = Long(dr, "area_id", -1);
            s.Guid = Str(dr, "Guid");
            s.CountPassword = Str(dr, "count_password");
            // A missing or unparsable create_time falls back to the current time.
            s.CreateDate = Shove._Convert.StrToDateTime(Str(dr, "create_time"), DateTime.Now.ToString());
            s.DirectoryPath = Str(dr, "DirectoryPath");
            s.SiteBuilderVersion = Str(dr, "SiteBuilderVersion");
            s.FtpIp = Str(dr, "ftp_ip");
            s.FtpPort = (int)Long(dr, "ftp_port", 21);
            s.FtpUser = Str(dr, "ftp_username");
            s.FtpPass = Str(dr, "ftp_password");
            s.FtpRootDir = Str(dr, "FtpRootDir");
            s.m_Domain = Str(dr, "m_domain_name");
            s.m_On = (int)Long(dr, "m_on", 0);
            s.m_Style = (int)Long(dr, "m_style", 0);
            s.m_Style_Range = Str(dr, "m_style_range");
            s.m_State = (int)Long(dr, "m_state", 0);
            s.m_Period = (int)Long(dr, "m_period", 0);
            return s;
        }

        private static string Str(DataRow dr, string column)
        {
            // Checking the column first lets one mapping serve tables whose column sets differ.
            if (!dr.Table.Columns.Contains(column) || dr[column] == DBNull.Value) return "";
            return dr[column].ToString();
        }

        private static long Long(DataRow dr, string column, long defaultValue)
        {
            // Values go through their string form, so empty or non-numeric text yields
            // defaultValue.
            return Shove._Convert.StrToLong(Str(dr, column), defaultValue);
        }
    }
}
