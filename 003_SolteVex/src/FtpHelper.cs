/*
 * Static helpers that use a site's FTP settings to rename, upload and download its files, read
 * version numbers from .eims project files, and write those versions into the t_sites and
 * t_usesites tables through SQLiteHelper. The rename, upload and download helpers each build a new
 * FtpClient and LumiSoft FTP_Client, connect, do one operation and disconnect in a finally block.
 * IsCanUpDate and IsCanDownload first download the server's project file into
 * AppConfig.App_System_Ftp_Project_Path and then compare its version with the local project's.
 * Most failures are caught and turned into false, -1 or an error text in AppConfig rather than
 * thrown.
 */
using System;
using System.IO;


using SolteVex.MessageClient;

namespace SolteVex
{
    internal class FtpHelper
    {
        /// <summary>
        /// 站点开启或者关闭 web.config 设置
        /// </summary>
        /// <param name="site"></param>
        /// <param name="enable"></param>
        public static void SetSiteWebConfig(Sites site, bool enable)
        {
            // Does nothing when the host, user or password is blank after trimming, so sites
            // without FTP settings are skipped quietly.
            if (site.FtpIp.Trim() == "" || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == "") return;
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client f = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                // Connect takes f by reference and may replace it, so the finally block
                // disconnects whatever instance f holds after the call.
                if (client.Connect(ref f))
                {
                    // Enabling renames shoveeims.ftp back to web.config, and disabling parks
                    // web.config under that name, so the server stops reading it without the file
                    // being lost.
                    if (enable)
                        f.Rename("shoveeims.ftp", "web.config");
                    else
                        f.Rename("web.config", "shoveeims.ftp");
                }
            }
            catch
            {
            }
            finally
            {
                if (f != null)
                {
                    f.Disconnect();
                }
                client = null;
                f = null;
            }
        }

        /// <summary>
        /// 将 FTP 上后缀为 .ienproj 的工程文件改名为 .eims
        /// </summary>
        public static void CheckFtPProjectFile(Sites site)
        {
            if (site.FtpIp.Trim() == "" || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == "") return;
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client f = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref f))
                {
                    // The remote name is built from site.Name alone and is relative to the folder
                    // the connection opens in.
                    f.Rename(site.Name + ".ienproj", site.Name + ".eims");
                }
            }
            catch
            {
                // Instead of throwing, the failure is reported by storing a message in
                // AppConfig.App_System_Ftp_Error for other code to show.
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:  502 修改后缀 .ienproj 为 .eims 时失败！后缀为.ienproj的工程文件不存在。或者网络设备工作是否正常。";
            }
            finally
            {
                if (f != null)
                {
                    f.Disconnect();
                }
                client = null;
                f = null;
            }
        }

        /// <summary>
        /// 本地文件 => 服务器文件 上传
        /// </summary>
        /// <param name="site">站点信息</param>
        /// <param name="remoterpath">服务器文件</param>
        /// <param name="clientpath">本地文件</param>
        /// <returns></returns>
        private static bool UpDateFile(Sites site, string remoterpath, string clientpath)
        {
            // Stays false unless a connection succeeds and UpLoadFile reports success, and any
            // exception also yields false.
            bool flag = false;
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client f = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref f))
                {
                    flag = client.UpLoadFile(clientpath, remoterpath);
                }
            }
            catch
            {
                flag = false;
            }
            finally
            {
                f.Disconnect();
                client = null;
                f = null;
            }
            return flag;
        }

        /// <summary>
        /// 服务器文件 => 本地文件 下载
        /// </summary>
        /// <param name="site">站点信息</param>
        /// <param name="remoterpath">服务器文件</param>
        /// <param name="clientpath">本地文件</param>
        /// <returns></returns>
        private static bool DownLoadFile(Sites site, string remoterpath, string clientpath)
        {
            bool flag = false;
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client f = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref f))
                {
                    // Creates the local target folder first, so that the download is not blocked
                    // by a missing directory.
                    if (!Directory.Exists(Path.GetDirectoryName(clientpath)))
                        Directory.CreateDirectory(Path.GetDirectoryName(clientpath));
                    flag = client.DownFile(remoterpath, clientpath);
                }
            }
            catch
            {
                flag = false;
            }
            finally
            {
                f.Disconnect();
                client = null;
                f = null;
            }
            return flag;
        }

        /// <summary>
        /// 本地文件恢复
        /// </summary>
        /// <param name="site"></param>
        /// <param name="remoter_path"></param>
        /// <param name="client_path"></param>
        /// <returns></returns>
        public static bool Client_File_Must_Exists(Sites site, string remoter_path, string client_path)
        {
            // Restoring happens only when the local file is missing or UpFileSizeZero returns 0
            // for it. An existing non-empty file is left untouched.
            if (!File.Exists(client_path) || _FtpC.UpFileSizeZero(client_path) == 0)
            {
                if (site != null)
                {
                    SystemForms.FtpClass repairFTPClass = null;
                    try
                    {
                        try
                        {
                            // The first argument is the site's UnifyId plus "_" plus the
                            // lowercased Security.MD5 of UnifyId, host, user, password and port,
                            // so any change to the connection settings gives a different value.
                            repairFTPClass = new SystemForms.FtpClass(site.UnifyId.ToString() + "_" + Security.MD5(site.UnifyId.ToString() + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower(), site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);
                            // Download errors are swallowed by the inner catch, while the outer
                            // finally still disposes the FtpClass when it was created.
                            repairFTPClass.ChokeDownFile(remoter_path, client_path);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        if (repairFTPClass != null)
                        {
                            repairFTPClass.Dispose();
                        }
                    }
                }
            }
            // Returns false on every path, so its effect is only the download attempt and the
            // result does not report success.
            return false;
        }

        /// <summary>
        /// Restores App_Data\#sd.asmx from the server's site.Name folder to the same relative place
        /// under site.DirectoryPath.
        /// </summary>
        public static bool ReSetClientDataBase(Sites site)
        {
            return Client_File_Must_Exists(site, site.Name + "\\App_Data\\#sd.asmx", site.DirectoryPath + "\\App_Data\\#sd.asmx");
        }

        private static bool ReSetClientProjectFile(Sites site)
        {
            // Replace turns each doubled backslash in the site name into a single one. For example
            // a name "a\\b" becomes "a\b" before ".eims" is added to the local path.
            return Client_File_Must_Exists(site, site.Name + ".eims", site.DirectoryPath + "\\" + site.Name.Replace("\\\\", "\\") + ".eims");
        }

        /// <summary>
        /// 恢复站点工程信息等文件
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public static bool ReSetClientProject(ref Sites site)
        {
            // A site with a blank DirectoryPath counts as restored and returns true before any
            // file check. A null site skips this line and fails the next test.
            if (site != null && site.DirectoryPath.Trim() == "")
                return true;
            // The .eims path goes through PublicFunction.UpDateProj before the existence and
            // zero-size checks. A missing SiteBuilderVersion on the record also gives false.
            if (site == null || string.IsNullOrEmpty(site.SiteBuilderVersion) || !File.Exists(PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims")) || _FtpC.UpFileSizeZero(PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims")) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 从 FTP 服务器下载站点工程文件
        /// </summary>
        private static bool GetFtpProjectFile(Sites site)
        {
            // Tries the .ienproj to .eims rename on the server first, so a project stored under
            // the older suffix can still be downloaded.
            CheckFtPProjectFile(site);
            // For example, with an empty FtpRootDir and name "shop" the remote path is
            // "shop.eims". With root "www" it is "www\shop.eims".
            string remoter_path = (site.FtpRootDir == "" ? site.Name : site.FtpRootDir + "\\" + site.Name) + ".eims";
            // The copy goes to a shared temporary folder keyed only by site name, and
            // GetFtpVersionForFTP reads it from this same path.
            string client_path = AppConfig.App_System_Ftp_Project_Path + "\\" + site.Name + ".eims";
            return DownLoadFile(site, remoter_path, client_path);
        }

        /// <summary>
        /// 删除从 FTP 服务器下载的临时工程文件
        /// </summary>
        private static void DeleteTempProjectFiles(Sites site)
        {
            try
            {
                string client_path = AppConfig.App_System_Ftp_Project_Path + "\\" + site.Name + ".eims";
                // Delete errors are ignored, so a locked or vanished temp file leaves no trace.
                if (File.Exists(client_path)) File.Delete(client_path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取工程文件版本号
        /// </summary>
        /// <param name="project_path">工程文件路径</param>
        /// <param name="site">站点信息，不为空时同时更新数据库中的版本号</param>
        private static int GetProjectVersion(string project_path, Sites site, ref string strVirtual)
        {
            // -1 is returned when the file is missing, has no Project element, has no
            // siteBuilderVersion attribute, holds more than two comma parts, or throws while
            // loading.
            int intVersion = -1;
            int cUnifyId = -1;
            try
            {
                if (File.Exists(project_path))
                {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(project_path);
                    System.Xml.XmlElement element = xmlDoc.GetElementsByTagName("Project")[0] as System.Xml.XmlElement;
                    if (element != null)
                    {
                        if (element.HasAttribute("siteBuilderVersion"))
                        {
                            // A one-part value such as "7" gives 7 and strVirtual "7". A two-part
                            // value such as "3.0.10,12" gives 12, the part after the comma, and
                            // strVirtual "3.0.10,12".
                            string[] versions = element.GetAttribute("siteBuilderVersion").Split(',');
                            if (versions.Length == 1)
                            {
                                intVersion = Shove._Convert.StrToInt(versions[0], 1);
                                strVirtual = intVersion.ToString();
                            }
                            else if (versions.Length == 2)
                            {
                                intVersion = Shove._Convert.StrToInt(versions[1], 1);
                                strVirtual = versions[0] + "," + intVersion;
                            }
                        }
                        // Only when a site is passed are the database rows updated, and they are
                        // keyed by site.UnifyId, not by the unifyId read from the file. cUnifyId
                        // is parsed only to gate the update.
                        if (site != null)
                        {
                            if (element.HasAttribute("unifyId"))
                            {
                                if (element.GetAttribute("unifyId") != null)
                                {
                                    cUnifyId = Shove._Convert.StrToInt(element.GetAttribute("unifyId"), -1);
                                    // Single quotes in the version text are doubled because the
                                    // value is placed inside a quoted SQL literal. t_sites and
                                    // t_usesites get the same value.
                                    SQLiteHelper.ExecuteNonQuery("update t_sites set SiteBuilderVersion = '" + strVirtual.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                                    SQLiteHelper.ExecuteNonQuery("update t_usesites set SiteBuilderVersion = '" + strVirtual.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                intVersion = -1;
            }
            return intVersion;
        }

        /// <summary>
        /// 更新站点的工程版本号
        /// </summary>
        public static bool UpProjectVersionToString(string site_full_path)
        {
            // The literal here is kept when the project has no siteBuilderVersion attribute, and
            // is then written to the database as is.
            string version = "3.0.10,10";
            try
            {
                string project_path = site_full_path;
                // The given path is first passed through PublicFunction.UpDateProj, and the file
                // found at the returned path is the one read.
                project_path = PublicFunction.UpDateProj(project_path);
                if (File.Exists(project_path))
                {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(project_path);
                    System.Xml.XmlElement element = xmlDoc.GetElementsByTagName("Project")[0] as System.Xml.XmlElement;
                    if (element != null)
                    {
                        if (element.HasAttribute("siteBuilderVersion"))
                        {
                            version = element.GetAttribute("siteBuilderVersion");
                        }
                        if (site_full_path != "")
                        {
                            if (element.HasAttribute("unifyId"))
                            {
                                if (element.GetAttribute("unifyId") != null)
                                {
                                    int cUnifyId = -1;
                                    cUnifyId = Shove._Convert.StrToInt(element.GetAttribute("unifyId"), -1);
                                    // Unlike the other overload, this one keys the update by the
                                    // unifyId read from the file and also stores the folder of
                                    // site_full_path as DirectoryPath. A missing or unparsable
                                    // unifyId makes the key -1.
                                    SQLiteHelper.ExecuteNonQuery("update t_sites set SiteBuilderVersion = '" + version.Replace("'", "''") + "', DirectoryPath = '" + Path.GetDirectoryName(site_full_path).Replace("'", "''") + "' where [UnifyId] =" + cUnifyId, PublicValue.currentLoginedUser.ID);

                                    SQLiteHelper.ExecuteNonQuery("update t_usesites set SiteBuilderVersion = '" + version.Replace("'", "''") + "', DirectoryPath = '" + Path.GetDirectoryName(site_full_path).Replace("'", "''") + "' where [UnifyId] =" + cUnifyId, PublicValue.currentLoginedUser.ID);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            // True is returned even when the file does not exist and nothing was written. Only an
            // exception gives false.
            return true;
        }

        /// <summary>
        /// 更新站点的工程版本号
        /// </summary>
        public static bool UpProjectVersionToString(ref Sites site)
        {
            string version = "3.0.10,10";
            try
            {
                // The project path is built from DirectoryPath and Name, so both must be set on
                // the site passed in.
                string project_path = site.DirectoryPath + "\\" + site.Name + ".eims";
                project_path = PublicFunction.UpDateProj(project_path);
                if (File.Exists(project_path))
                {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(project_path);
                    System.Xml.XmlElement element = xmlDoc.GetElementsByTagName("Project")[0] as System.Xml.XmlElement;
                    if (element != null)
                    {
                        if (element.HasAttribute("siteBuilderVersion"))
                        {
                            version = element.GetAttribute("siteBuilderVersion");
                        }
                        if (site != null)
                        {
                            if (element.HasAttribute("unifyId"))
                            {
                                if (element.GetAttribute("unifyId") != null)
                                {
                                    int cUnifyId = -1;
                                    cUnifyId = Shove._Convert.StrToInt(element.GetAttribute("unifyId"), -1);
                                    SQLiteHelper.ExecuteNonQuery("update t_sites set SiteBuilderVersion = '" + version.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                                    SQLiteHelper.ExecuteNonQuery("update t_usesites set SiteBuilderVersion = '" + version.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                                }
                            }
                            // Reloads the record from the database and replaces the caller's
                            // reference, so the caller sees the stored version afterwards.
                            site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                        }
                    }
                }
                else
                {
                    // A missing project file gives false here, whereas the string overload returns
                    // true in that case.
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取站点的工程版本号
        /// </summary>
        private static int GetFtpVersionForFTP(Sites site)
        {
            string virtural = "";
            // Passing null as the site keeps the downloaded server copy from changing the
            // database. The version text output is discarded.
            return GetProjectVersion(AppConfig.App_System_Ftp_Project_Path + "\\" + site.Name + ".eims", null, ref virtural);
        }

        /// <summary>
        /// 获取站点的工程版本号
        /// </summary>
        internal static int GetClientVersionForFTP(Sites site)
        {
            string project_path = site.DirectoryPath + "\\" + site.Name + ".eims";
            project_path = PublicFunction.UpDateProj(project_path);
            string virtural = "";
            // Passing the site means reading the local version also writes it to t_sites and
            // t_usesites.
            return GetProjectVersion(project_path, site, ref virtural);
        }

        /// <summary>
        /// 是否可以更新
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public static bool IsCanUpDate(Sites site)
        {
            try
            {
                // Downloads the server's project file first, so GetFtpVersionForFTP below has a
                // copy to read. A failed download is not checked here.
                GetFtpProjectFile(site);
                bool onError = false;
                bool onlyOneFile = true;
                // For example, host "host", root "" and name "shop" give "host\\shop.eims", which
                // the Replace below collapses to "host\shop.eims".
                string _remoter_path = site.FtpIp + "\\" + site.FtpRootDir + "\\" + site.Name + ".eims";
                // When the size lookup returns zero or less and sets onError, the server is taken
                // to have no usable project, and updating is allowed.
                if (_FtpC.GetFileSize(_remoter_path.Replace("\\\\", "\\"), site.FtpUser, site.FtpPass, ref onError, ref onlyOneFile) <= 0 && onError)
                {
                    return true;
                }
                else
                {
                    // Otherwise the local version must be at least the server's. If both reads
                    // fail, -1 >= -1 still allows the update.
                    if (GetClientVersionForFTP(site) >= GetFtpVersionForFTP(site))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                // Any exception, including one from the download or the version reads, means the
                // update is refused.
                return false;
            }
        }

        /// <summary>
        /// 是否可以下载
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public static bool IsCanDownload(Sites site)
        {
            try
            {
                // Without the server's project file there is nothing to download. With it, the
                // local version must not be above the server's.
                if (!GetFtpProjectFile(site)) return false;
                // Downloading is allowed when the versions are equal, and if both reads fail, -1
                // <= -1 also passes.
                if (GetClientVersionForFTP(site) <= GetFtpVersionForFTP(site))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        static bool IsEmptyFtpFileList = false;
    }
}
