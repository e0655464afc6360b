/*
 * Keeps a site's project file in step between the local disk and the site's FTP server, and
 * records version data in the local SQLite tables. Each FTP action builds an FtpClient from the
 * site's host, user, password, port and root folder. It connects that client into a fresh LumiSoft
 * FTP_Client, does one rename, upload or download, and disconnects in a finally block. IsCanUpDate
 * and IsCanDownload first pull the server's .eims file into AppConfig.App_System_Ftp_Project_Path,
 * after renaming a server .ienproj file to .eims. They then compare the siteBuilderVersion read
 * from that copy with the one read from the local project file. Reading the local version also
 * writes the version string into t_sites and t_usesites for the site's UnifyId.
 */
using SolteVex.MessageClient;
namespace SolteVex
{
    using global::SolteVex.MessageClient;
    using Shove;
    using System;
    using System.IO;
    using System.Xml;

    internal class FtpHelper
    {
        private static bool IsEmptyFtpFileList;

        /// <summary>
        /// Switches the server's web.config by renaming: enable=true renames shoveeims.ftp to
        /// web.config, and false renames it back. Connect receives the FTP_Client by ref, and its
        /// bool result decides whether the rename runs. Connection and rename failures are
        /// swallowed, so the caller gets no signal either way.
        /// </summary>
        public static void SetSiteWebConfig(Sites site, bool enable)
        {
            // Host, user and password must be non-blank after trimming; otherwise the method
            // returns before any connection is made.
            if ((site.FtpIp.Trim() == "") || (site.FtpUser.Trim() == "") || (site.FtpPass.Trim() == ""))
            {
                return;
            }
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client client2 = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref client2))
                {
                    if (enable)
                    {
                        client2.Rename("shoveeims.ftp", "web.config");
                    }
                    else
                    {
                        client2.Rename("web.config", "shoveeims.ftp");
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Disconnect runs even when Connect returned false or the rename threw, because it
                // sits in finally.
                if (client2 != null)
                {
                    client2.Disconnect();
                }
                client = null;
                client2 = null;
            }
        }

        /// <summary>
        /// Renames &lt;site.Name&gt;.ienproj to &lt;site.Name&gt;.eims on the server. A failure
        /// does not throw. Instead the 502 message is stored in AppConfig.App_System_Ftp_Error, so
        /// a caller has to read that field to notice it.
        /// </summary>
        public static void CheckFtPProjectFile(Sites site)
        {
            if ((site.FtpIp.Trim() == "") || (site.FtpUser.Trim() == "") || (site.FtpPass.Trim() == ""))
            {
                return;
            }
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client client2 = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref client2))
                {
                    client2.Rename(site.Name + ".ienproj", site.Name + ".eims");
                }
            }
            catch
            {
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:  502 修改后缀 .ienproj 为 .eims 时失败！后缀为.ienproj的工程文件不存在。或者网络设备工作是否正常。";
            }
            finally
            {
                if (client2 != null)
                {
                    client2.Disconnect();
                }
                client = null;
                client2 = null;
            }
        }

        /// <summary>
        /// Uploads clientpath to remoterpath on a new connection and returns FtpClient.UpLoadFile's
        /// result. It returns false when Connect fails or anything throws.
        /// </summary>
        private static bool UpDateFile(Sites site, string remoterpath, string clientpath)
        {
            bool bUpDateFile = false;
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client c = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref c))
                {
                    bUpDateFile = client.UpLoadFile(clientpath, remoterpath);
                }
            }
            catch
            {
                bUpDateFile = false;
            }
            finally
            {
                c.Disconnect();
                client = null;
                c = null;
            }
            return bUpDateFile;
        }

        /// <summary>
        /// Downloads remoterpath to clientpath and returns FtpClient.DownFile's result. It returns
        /// false on a failed connection or any exception.
        /// </summary>
        private static bool DownLoadFile(Sites site, string remoterpath, string clientpath)
        {
            bool bDownLoadFile = false;
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            LumiSoft.Net.FTP.Client.FTP_Client c = new LumiSoft.Net.FTP.Client.FTP_Client();
            try
            {
                if (client.Connect(ref c))
                {
                    // The local folder is created before the download so the file can be written.
                    // A clientpath with no directory part makes CreateDirectory throw, which ends
                    // as false.
                    if (!Directory.Exists(Path.GetDirectoryName(clientpath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(clientpath));
                    }
                    bDownLoadFile = client.DownFile(remoterpath, clientpath);
                }
            }
            catch
            {
                bDownLoadFile = false;
            }
            finally
            {
                c.Disconnect();
                client = null;
                c = null;
            }
            return bDownLoadFile;
        }

        /// <summary>
        /// 某些文件要求在本地一定要存在.
        /// </summary>
        /// <param name="site">Sites.</param>
        /// <param name="remoter_path">string.</param>
        /// <param name="client_path">string.</param>
        /// <returns>bool.</returns>
        public static bool Client_File_Must_Exists(Sites site, string remoter_path, string client_path)
        {
            // Downloads only when the local file is missing or _FtpC.UpFileSizeZero gives 0 for
            // it. An existing file with any other result is left as it is, and a null site skips
            // the download.
            if (File.Exists(client_path) == false || (_FtpC.UpFileSizeZero(client_path) == 0))
            {
                if (site != null)
                {
                    SolteVex.SystemForms.FtpClass ftp = null;
                    try
                    {
                        // The FtpClass key is the UnifyId, an underscore, then the lowercase MD5
                        // of UnifyId, host, user, password and port concatenated. A different site
                        // or different credentials therefore give a different key. For example,
                        // UnifyId 7 gives a key starting with "7_".
                        string key = site.UnifyId + "_" + Security.MD5(site.UnifyId.ToString() + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower();
                        ftp = new SolteVex.SystemForms.FtpClass(key, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);
                        // ChokeDownFile's result is not checked. Exceptions are swallowed, and the
                        // FtpClass is disposed either way.
                        ftp.ChokeDownFile(remoter_path, client_path);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (ftp != null)
                        {
                            ftp.Dispose();
                        }
                    }
                }
            }

            // Every path returns false, so callers such as ReSetClientDataBase cannot learn from
            // the result whether the file now exists; they have to check the disk themselves.
            return false;
        }

        public static bool ReSetClientDataBase(Sites site)
        {
            // Makes sure the site's App_Data\#sd.asmx exists locally, fetching it from the same
            // relative path under the site name on the server.
            return Client_File_Must_Exists(site, site.Name + "\\App_Data\\#sd.asmx", site.DirectoryPath + "\\App_Data\\#sd.asmx");
        }

        private static bool ReSetClientProjectFile(Sites site)
        {
            // Same for the project file. The local name folds doubled backslashes in site.Name
            // into single ones, while the remote name uses site.Name unchanged.
            return Client_File_Must_Exists(site, site.Name + ".eims", site.DirectoryPath + "\\" + site.Name.Replace("\\\\", "\\") + ".eims");//项目文件必须存在
        }

        /// <summary>
        /// Checks the local project without touching the network. A site with a blank DirectoryPath
        /// counts as ready and returns true. Otherwise the result is false for a null site or an
        /// empty SiteBuilderVersion. It is also false when the project path mapped by
        /// PublicFunction.UpDateProj does not exist or _FtpC.UpFileSizeZero gives 0 for it. The ref
        /// parameter is never reassigned here.
        /// </summary>
        public static bool ReSetClientProject(ref Sites site)
        {
            if (site != null)
            {
                if (site.DirectoryPath.Trim() == "")
                {
                    return true;
                }
            }

            if ((site == null) ||
                (string.IsNullOrEmpty(site.SiteBuilderVersion) == true) ||
                (File.Exists(PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims")) != true) ||
                (_FtpC.UpFileSizeZero(PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims")) == 0)
                )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Downloads the server's &lt;Name&gt;.eims into App_System_Ftp_Project_Path for version
        /// comparison and returns the download result. The .ienproj rename runs first, so a server
        /// copy under that suffix is fetched too. The remote path is Name.eims when FtpRootDir is
        /// empty, else FtpRootDir\Name.eims; for example, root "www" and name "shop" give
        /// www\shop.eims.
        /// </summary>
        private static bool GetFtpProjectFile(Sites site)
        {
            //防止出现文件后缀为.ienproj的情况
            CheckFtPProjectFile(site);
            return DownLoadFile(site, (site.FtpRootDir == "" ? (site.Name) : (site.FtpRootDir + "\\" + site.Name)) + ".eims",
                AppConfig.App_System_Ftp_Project_Path + "\\" + site.Name + ".eims");
        }

        /// <summary>
        /// Removes the downloaded server copy; any error while deleting is ignored.
        /// </summary>
        private static void DeleteTempProjectFiles(Sites site)
        {
            try
            {
                string path = AppConfig.App_System_Ftp_Project_Path + "\\" + site.Name + ".eims";
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the project version.
        /// </summary>
        /// <param name="project_path">Project_path.</param>
        /// <param name="site">Site.</param>
        /// <param name="strVirtual">StrVirtual.</param>
        /// <returns>int.</returns>
        private static int GetProjectVersion(string project_path, Sites site, ref string strVirtual)
        {
            // Stays -1 when the file is missing, has no Project element, lacks siteBuilderVersion,
            // or fails to load or parse.
            int iVersion = -1;

            try
            {
                if (File.Exists(project_path))
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(project_path);
                    XmlElement xproject = xdoc.GetElementsByTagName("Project")[0] as XmlElement;
                    if (xproject != null)
                    {
                        if (xproject.HasAttribute("siteBuilderVersion") == true)
                        {
                            // The attribute is either a single number or "text,number", and the
                            // number after the comma is the comparable version. "3.0.10,10" gives
                            // iVersion 10 and strVirtual "3.0.10,10"; "12" gives 12 and "12".
                            // Three or more comma-separated parts leave iVersion at -1.
                            string[] d = xproject.GetAttribute("siteBuilderVersion").Split(',');
                            if (d.Length == 1)
                            {
                                iVersion = Shove._Convert.StrToInt(d[0], 1);
                                strVirtual = iVersion.ToString();
                            }
                            else if (d.Length == 2)
                            {
                                iVersion = Shove._Convert.StrToInt(d[1], 1);
                                strVirtual = d[0] + ","+ iVersion.ToString();
                            }
                        }
                        // The tables are updated only when a site is passed. The file must carry a
                        // unifyId attribute, but the rows are matched on site.UnifyId.
                        if (site != null)
                        {
                            if (xproject.HasAttribute("unifyId") == true && xproject.GetAttribute("unifyId") != null)
                            {
                                int unifyid = _Convert.StrToInt(xproject.GetAttribute("unifyId"), -1);

                                // Single quotes are doubled for the SQL literal. If no version
                                // attribute was read, strVirtual keeps the caller's value, which
                                // is empty from both callers here.
                                SQLiteHelper.ExecuteNonQuery("update t_sites set SiteBuilderVersion = '" + strVirtual.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                                SQLiteHelper.ExecuteNonQuery("update t_usesites set SiteBuilderVersion = '" + strVirtual.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                            }
                        }
                    }
                }
            }
            catch
            {
                iVersion = -1;
            }

            return iVersion;
        }

        /// <summary>
        /// Ups the project version to string.
        /// </summary>
        /// <param name="site_full_path">Site_full_path.</param>
        /// <returns>True b.</returns>
        public static bool UpProjectVersionToString(string site_full_path)
        {
            // This value is written when the project has no siteBuilderVersion attribute.
            string siteBuilderVersion = "3.0.10,10";
            try
            {
                string project_path = site_full_path;

                // The file is read from the path mapped by PublicFunction.UpDateProj. The unmapped
                // site_full_path supplies the DirectoryPath stored in the tables.
                project_path = PublicFunction.UpDateProj(project_path);
                if (File.Exists(project_path))
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(project_path);
                    XmlElement xproject = xdoc.GetElementsByTagName("Project")[0] as XmlElement;
                    if (xproject != null)
                    {
                        if (xproject.HasAttribute("siteBuilderVersion") == true)
                        {
                            siteBuilderVersion = xproject.GetAttribute("siteBuilderVersion");
                        }
                        // Unlike the Sites overload, rows are matched on the unifyId read from the
                        // file, which is -1 if it does not parse. DirectoryPath is written as
                        // well, so the tables point at the folder passed in.
                        if (site_full_path != "")
                        {
                            if (xproject.HasAttribute("unifyId") == true && xproject.GetAttribute("unifyId") != null)
                            {
                                int unifyid = -1;

                                unifyid = _Convert.StrToInt(xproject.GetAttribute("unifyId"), -1);

                                SQLiteHelper.ExecuteNonQuery("update t_sites set SiteBuilderVersion = '"+siteBuilderVersion.Replace("'", "''")+"', DirectoryPath = '"+Path.GetDirectoryName(site_full_path).Replace("'", "''")+"' where [UnifyId] =" + unifyid, PublicValue.currentLoginedUser.ID);
                                SQLiteHelper.ExecuteNonQuery("update t_usesites set SiteBuilderVersion = '" + siteBuilderVersion.Replace("'", "''") + "', DirectoryPath = '" + Path.GetDirectoryName(site_full_path).Replace("'", "''") + "' where [UnifyId] =" + unifyid, PublicValue.currentLoginedUser.ID);
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            // Also true when the project file does not exist; only an exception gives false.
            return true;
        }

        /// <summary>
        /// Ups the project version to string.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <returns>True b.</returns>
        public static bool UpProjectVersionToString(ref Sites site)
        {
            // Here a missing project file returns false, and rows are matched on site.UnifyId
            // rather than the file's unifyId.
            string siteBuilderVersion = "3.0.10,10";
           
            try
            {
                string path = site.DirectoryPath + "\\" + site.Name + ".eims";
                path = PublicFunction.UpDateProj(path);
                if (File.Exists(path))
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(path);
                    XmlElement xproject = xdoc.GetElementsByTagName("Project")[0] as XmlElement;
                    if (xproject != null)
                    {
                        if (xproject.HasAttribute("siteBuilderVersion") == true)
                        {
                            siteBuilderVersion = xproject.GetAttribute("siteBuilderVersion");
                        }
                        if (site != null)
                        {
                            if (xproject.HasAttribute("unifyId") == true && xproject.GetAttribute("unifyId") != null)
                            {
                                int unifyid = -1;

                               
                                unifyid = _Convert.StrToInt(xproject.GetAttribute("unifyId"), -1);

                                SQLiteHelper.ExecuteNonQuery("update t_sites set SiteBuilderVersion = '" + siteBuilderVersion.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                                SQLiteHelper.ExecuteNonQuery("update t_usesites set SiteBuilderVersion = '" + siteBuilderVersion.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                            }
                            // site is replaced with a freshly read row, so the caller's reference
                            // sees the stored values. This also happens when the file has no
                            // unifyId attribute and nothing was updated.
                            site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                        }
                    }
                }
                else
                {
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
        /// Gets the ftp version for FTP.
        /// </summary>
        /// <param name="site">Sites.</param>
        /// <returns>int.</returns>
        private static int GetFtpVersionForFTP(Sites site)
        {
            // Reads the version from the copy that GetFtpProjectFile downloaded. Passing a null
            // site keeps the tables unchanged.
            string dir = AppConfig.App_System_Ftp_Project_Path + "\\" + site.Name + ".eims";
            string strVirtual = "";
            return GetProjectVersion(dir, null, ref strVirtual);
        }

        /// <summary>
        /// Gets the client version for FTP.
        /// </summary>
        /// <param name="site">Sites.</param>
        /// <returns>int.</returns>
        internal static int GetClientVersionForFTP(Sites site)
        {
            // Reads the local project version; passing site also writes that version into the
            // tables.
            string dir = site.DirectoryPath + "\\" + site.Name + ".eims";
            dir = PublicFunction.UpDateProj(dir);
            string strVirtual = "";
            return GetProjectVersion(dir, site, ref strVirtual);
        }

        /// <summary>
        /// Determines whether this {what?} is [can up date] [the specified site].
        /// </summary>
        /// <param name="site">Sites.</param>
        /// <returns>True or false.</returns>
        public static bool IsCanUpDate(Sites site)
        {
            // Upload is allowed when the server has no project file, or when the local version is
            // at least the server's.
            try
            {
                // The download result is ignored. If it fails, the server version below is read
                // from whatever copy is already at the temporary path, or is -1 when none is
                // there.
                GetFtpProjectFile(site);

                bool isnotexists = false;
                bool isnotThrow = true;//默认不抛出异常
                string ftppath = site.FtpIp + "\\" + site.FtpRootDir + "\\" + site.Name + ".eims";
                // GetFileSize reports absence through isnotexists. Only a size of 0 or less
                // together with isnotexists returns early. An empty FtpRootDir leaves two
                // backslashes in a row in ftppath, which the Replace folds into one.
                if (_FtpC.GetFileSize(ftppath.Replace("\\\\", "\\"), site.FtpUser, site.FtpPass, ref isnotexists, ref isnotThrow) <= 0)
                {
                    if (isnotexists == true)
                    {
                        return true;
                    }
                }


                // Equal versions allow the upload: local 10 and server 10 give true, while local 9
                // and server 10 give false. An unreadable local file gives -1, which loses to any
                // readable server version.
                if (GetClientVersionForFTP(site) >= GetFtpVersionForFTP(site))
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

        /// <summary>
        /// Determines whether this {what?} is [can download] [the specified site].
        /// </summary>
        /// <param name="site">Sites.</param>
        /// <returns>True or false.</returns>
        public static bool IsCanDownload(Sites site)
        {
            try
            {
                // Without the server's project file there is nothing to download. With it, the
                // local version must not be above the server's.
                if (!GetFtpProjectFile(site))
                {
                    return false;
                }
                // Equal versions allow the download too, so at 10 and 10 both IsCanUpDate and
                // IsCanDownload return true. An unreadable local file (-1) allows the download.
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
    }
}
