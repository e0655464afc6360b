/*
 * Brings a site's local files and its server copy up to the template under
 * Data\Templates\Sites\System\Empty, and reads site and console versions from a web service, FTP
 * and the site's own pages. A caller builds one instance with a form, progress and status
 * callbacks and three flags, runs UpdateEClientWeb and/or UpdateEServerWeb, then CheckUpdated,
 * whose CommitOption merges saved Web.Config settings, deletes the "#…Back" backups and writes the
 * new version to the local database. A failed step calls RollbackOption to rename backups back.
 * Callbacks run through the form's Invoke, and each progress call doubles as a cancel check on
 * _CancelUpdate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Shove.Database;
using Shove._Web;
using Shove;
using SolteVex.MessageClient;
using Shove._Text;
using SolteVex.SystemForms;
using SolteVex.Site.Business;

namespace SolteVex.PublicClass
{
    /// <summary>
    /// One instance carries one upgrade run: the constructor flags decide which sides
    /// RollbackOption and CommitOption touch, and the success flags that UpdateEClientWeb and
    /// UpdateEServerWeb set decide which side CommitOption finalizes.
    /// </summary>
    public class UpgradeClass
    {
        /// <summary>
        /// Set only by UpdateClientTerrace, which receives an already built ThreadUpdate, sets
        /// JumpSleep on it and runs it.
        /// </summary>
        private ThreadUpdate _ThreadUpdateETerrace = null;
        /// <summary>
        /// Progress sink called by ShowProgress through _CallFrom.Invoke with a fraction such as
        /// 0.6 for step 3 of 5; when null, progress is not shown but ShowProgress still answers the
        /// cancel check.
        /// </summary>
        private ShowProcess _ShowProcess = null;
        /// <summary>
        /// Status text sink called by ShowStat through _CallFrom.Invoke; null turns status display
        /// off.
        /// </summary>
        private ShowState _ShowState = null;
        /// <summary>
        /// Form whose Invoke runs both callbacks on its thread; if it is null while a callback is
        /// set, Invoke throws and the catch in ShowStat or ShowProgress swallows it, so nothing is
        /// shown and the upgrade goes on.
        /// </summary>
        private Form _CallFrom = null;

        private bool _UpdateTerrace = false;
        /// <summary>
        /// Read by RollbackOption and CommitOption: only when true is the local site folder
        /// restored or finalized.
        /// </summary>
        private bool _UpdateLocalWeb = false;
        /// <summary>
        /// Read by RollbackOption and CommitOption: only when true are the server backups renamed
        /// back over FTP or the server files finalized.
        /// </summary>
        private bool _UpdateServerWeb = false;
        /// <summary>
        /// ShowProgress returns the inverse of this, so setting it through CancelUpdate, or by
        /// RollbackOption, makes the next progress step return false and the running update method
        /// stop at that step.
        /// </summary>
        private bool _CancelUpdate = false;
        /// <summary>
        /// Holds the text of the last exception caught by the file helpers, or the first FTP error
        /// message when an upload loop gives up; nothing in this class clears it.
        /// </summary>
        private string _LastError = "";

        /// <summary>
        /// Set to true only at the end of RollbackOption and read through Rollbacked.
        /// </summary>
        private bool _Rollback = false;
        private bool _UpTerraceSucess = false;
        /// <summary>
        /// Set true only at the successful end of UpdateEClientWeb; CommitOption finalizes the
        /// local folder only when this and _UpdateLocalWeb are both true.
        /// </summary>
        private bool _UpLocalWebSucess = false;
        /// <summary>
        /// Set from the remote call's result in UpdateEServerWeb, or true at the end of its FTP
        /// path; CommitOption's server branch needs this together with isFptUpDate.
        /// </summary>
        private bool _UpServerWebSucess = false;
        /// <summary>
        /// Prefix of the status line RollbackOption shows; the FTP paths replace it with a more
        /// specific text before they jump to rollback.
        /// </summary>
        private string _ShowErrorMessage = "升级中出现异常错误";

        public delegate void ShowProcess(double process);
        public delegate void ShowState(string state);

        /// <summary>
        /// True only after UpdateEServerWeb falls through to its FTP path; CommitOption's server
        /// branch, which uploads the project file and a merged Web.Config, runs only when it is
        /// true, so a server upgraded by the remote call skips that work.
        /// </summary>
        private bool isFptUpDate = false;

        /// <summary>
        /// Only stores its arguments; nothing is checked, so a null form with non-null callbacks
        /// shows up only as swallowed Invoke failures later.
        /// </summary>
        public UpgradeClass(Form callFrom, ShowProcess showProcess, ShowState showState, bool updateTerrace, bool updateLocalWeb, bool updateServerWeb)
        {
            _CallFrom = callFrom;
            _ShowProcess = showProcess;
            _ShowState = showState;

            _UpdateTerrace = updateTerrace;
            _UpdateLocalWeb = updateLocalWeb;
            _UpdateServerWeb = updateServerWeb;
        }

        /// <summary>
        /// Setting true from the UI stops the running update at its next ComputeProgress or
        /// ShowProgress call; RollbackOption also sets it.
        /// </summary>
        public bool CancelUpdate
        {
            get { return _CancelUpdate; }
            set { _CancelUpdate = value; }
        }

        public string LastError
        { get { return _LastError; } }

        public bool UpTerraceSucess
        {
            set { _UpTerraceSucess = value; }
        }

        public bool Rollbacked
        {
            get { return _Rollback; }
        }

        /// <summary>
        /// Out codes filled by the version lookups; callers should read the returned string and the
        /// code together, because GetRemoteWebVersionByHttp can return description text alongside
        /// 获取版本失败.
        /// </summary>
        public enum GetVersionErrorMsg
        {
            NONE = 0,
            无网站ID = 1,
            无可用信息 = 2,
            连接失败 = 3,
            无网站文件 = 4,
            获取版本失败 = 5,
            网站文件损坏 = 6,
            传输失败 = 7,
            无FTP信息 = 8,
            连接FTP失败 = 9,
        }

        /// <summary>
        /// Out codes of the lookup that reads the version from the site's own help page,
        /// GetRemoteWebVersion(long, out GetVersionErrorByURL).
        /// </summary>
        public enum GetVersionErrorByURL
        {
            NONE = 0,
            无网站ID = 1,
            无网站域名 = 2,
            获取版本失败 = 3,
            无效的网站版本 = 4,
        }

        /// <summary>
        /// Posts action 402 with the site's unify id, the user id and the current time as
        /// yyyyMMddHHmmss to AppConfig.SiteUpDateUrl, or to a built-in address when that is empty,
        /// and returns the reply's description text. On a failed result it still returns a
        /// non-empty description together with 获取版本失败, so the text alone doesn't prove success; any
        /// exception ends in "" with 获取版本失败.
        /// </summary>
        private static string GetRemoteWebVersionByHttp(out GetVersionErrorMsg erMsg)
        {   //获取网站在线版本
            try
            {
                erMsg = GetVersionErrorMsg.NONE;
                string remoteWebVer = "";
                if (PublicValue.nowSite.SiteId == "-1" || string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
                { erMsg = GetVersionErrorMsg.无网站ID; }

                // A non-numeric SiteId makes long.Parse throw; the outer catch then returns ""
                // with 获取版本失败.
                long siteId = long.Parse(PublicValue.nowSite.SiteId);
                Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
                // A missing site, or one whose UnifyId is negative, ends the lookup before any
                // request is sent.
                if (site == null || site.UnifyId < 0L)
                {
                    erMsg = GetVersionErrorMsg.无网站ID; return "";
                }
                 // SortedDictionary orders the fields by key, so SendPostInfo always receives
                 // action, expire_time, site_id and user_id in that order.
                 SortedDictionary<string, string> data = new SortedDictionary<string, string>();
                 data.Add("action", "402");
                 data.Add("site_id", site.UnifyId.ToString());
                 data.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());                
                 data.Add("expire_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                 string postUrl = AppConfig.SiteUpDateUrl;
                 if (string.IsNullOrEmpty(postUrl))
                     postUrl = "http://site.updates.example/Service/GeteWay.aspx";
                 SendPost post = new SendPost();
                 // SendPostInfo gets a 10000 ms timeout, while the loop below stops polling after
                 // 30 × 100 ms, about 3 s, and treats a still-null XmlDoc as no answer.
                 post.SendPostInfo(data, postUrl, SendPost.PayConfig_Key, 10000);
                 System.Xml.XmlDocument docPost = null;
                 int nWaitCount = 30;
                 while (docPost == null && nWaitCount-- > 0)
                 {
                     docPost = post.XmlDoc;
                     // DoEvents lets pending window messages run between polls, so the form stays
                     // responsive while this loop waits.
                     Application.DoEvents();
                     System.Threading.Thread.Sleep(100);
                 }
                 if (docPost == null)
                 {
                     erMsg = GetVersionErrorMsg.获取版本失败; return "";
                 }
                 // SelectSingleNode returns null when eplus/head/result or eplus/head/description
                 // is absent, so InnerText throws and the catch returns 获取版本失败.
                 string result = docPost.SelectSingleNode("eplus/head/result").InnerText;
                 string deString = docPost.SelectSingleNode("eplus/head/description").InnerText;
                 // The result counts as failure when it is empty or parses below 0, with
                 // non-numbers parsing to -1; "0" and "1" both pass, and the description is then
                 // returned as the version text.
                 if (string.IsNullOrEmpty(result) || Shove._Convert.StrToLong(result, -1) < 0)
                 {
                     erMsg = GetVersionErrorMsg.获取版本失败;
                     if (!string.IsNullOrEmpty(deString))
                         return deString;
                     return "";
                 }
                 return deString;
                
            }
            catch
            { }
            erMsg = GetVersionErrorMsg.获取版本失败;
            return "";
        }

        /// <summary>
        /// Tries the HTTP lookup first and keeps its text only when its second comma-separated
        /// field parses to a number above 0: "5.1,510" is returned, while "5.1,-100", a bare "5.1"
        /// or an error description fall through to the FTP lookup, whose code then replaces erMsg.
        /// </summary>
        public static string GetRemoteWebVersion(out GetVersionErrorMsg erMsg)
        {   //获取网站在线版本
            string siteVersion = GetRemoteWebVersionByHttp(out erMsg);
            if (!string.IsNullOrEmpty(siteVersion))
            {
                string[] aVers = siteVersion.Split(new char[] { ',' });
                if (aVers != null && aVers.Length > 1 && Shove._Convert.StrToLong(aVers[1].ToString(), -1) > 0)
                    return siteVersion;
            }
            return GetRemoteWebVersionByFtp(out erMsg);
        }

        /// <summary>
        /// Reads the version from the site's project file on its FTP server: it checks for
        /// "&lt;Name&gt;.eims", then "&lt;Name&gt;.ienproj", downloads the one found into
        /// BaseDirectory\Temp and returns the Project element's siteBuilderVersion attribute,
        /// normalized as shown below. The downloaded copy stays in Temp, where CommitOption later
        /// looks for it. Each failure leaves "" and sets erMsg to the matching code.
        /// </summary>
        private static string GetRemoteWebVersionByFtp(out GetVersionErrorMsg erMsg)
        {   //获取网站在线版本
            FtpClass remote = null;
            try
            {
                erMsg = GetVersionErrorMsg.NONE;
                string remoteWebVer = "";
                if (PublicValue.nowSite.SiteId == "-1" || string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
                { erMsg = GetVersionErrorMsg.无网站ID; }

                long siteId = long.Parse(PublicValue.nowSite.SiteId);
                Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);

                // A missing site, or any of host, user or password empty, stops here with a code
                // and nothing is downloaded.
                if (site == null) { erMsg = GetVersionErrorMsg.无网站ID; }
                else if (string.IsNullOrEmpty(site.FtpIp) || string.IsNullOrEmpty(site.FtpUser) || string.IsNullOrEmpty(site.FtpPass)) { erMsg = GetVersionErrorMsg.无可用信息; }
                else
                {
                    string filePath = site.Name + ".eims";
                    // The tag is "GetVersion_" plus the lowercase MD5 of unify id, host, user,
                    // password and port, so repeated lookups for the same site and credentials use
                    // the same tag.
                    string clientTag = "GetVersion_" + SolteVex.MessageClient.Security.MD5(site.UnifyId.ToString() + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower();
                    remote = new FtpClass(clientTag, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);
                    if (!remote.ConnectSucess)
                    { erMsg = GetVersionErrorMsg.连接失败; }
                    else
                    {
                        // The code reads -1 as a failed check and retries it once, and 0 as file
                        // absent; two failures in a row give 传输失败.
                        short nRet = remote.FileExists(filePath);
                        if (nRet == -1) nRet = remote.FileExists(filePath);
                        if (nRet == -1)
                        {   //连接失败
                            erMsg = GetVersionErrorMsg.传输失败;
                        }
                        else
                        {
                            if(nRet == 0)
                            {   //连接后也没有就是没有
                                // Only when "<Name>.eims" is absent is the older "<Name>.ienproj"
                                // checked; its 0 gives 无网站文件, its -1 gives 获取版本失败, and both jump
                                // to l1 to dispose the connection.
                                filePath = site.Name + ".ienproj";
                                nRet = remote.FileExists(filePath);
                                if(nRet == 0)
                                { erMsg = GetVersionErrorMsg.无网站文件; goto l1; ; }
                                if(nRet == -1)
                                { erMsg = GetVersionErrorMsg.获取版本失败; goto l1; ; }
                            }
                            // The Temp folder is created on demand; CommitOption's server branch
                            // reads the project file from this same folder and deletes
                            // Temp\<Name>.eims when it finishes.
                            string directoryPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp");
                            if (!System.IO.Directory.Exists(directoryPath))
                            { System.IO.Directory.CreateDirectory(directoryPath); }
                            // A stale copy from an earlier run is deleted first so that the
                            // File.Exists check after the download reflects this download; a
                            // failed delete is ignored.
                            if (System.IO.File.Exists(System.IO.Path.Combine(directoryPath, filePath)))
                            {
                                try { System.IO.File.Delete(System.IO.Path.Combine(directoryPath, filePath)); }
                                catch { }
                            }
                            // The leading slash addresses the file from the FTP root; a false
                            // result, or a missing local file afterwards, both give 获取版本失败.
                            if (!remote.ChokeDownFile(@"/" + filePath, System.IO.Path.Combine(directoryPath, filePath)))
                            {   //下载文件失败
                                erMsg = GetVersionErrorMsg.获取版本失败;
                            }
                            else if (!System.IO.File.Exists(System.IO.Path.Combine(directoryPath, filePath)))
                            {   //磁盘上没有找到文件
                                erMsg = GetVersionErrorMsg.获取版本失败;
                            }
                            else
                            {   //成功
                                // The connection is released before parsing, since nothing more is
                                // read from the server on this path.
                                remote.Dispose();
                                filePath = System.IO.Path.Combine(directoryPath, filePath);
                                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                                // With no resolver, Load does not fetch DTDs or external entities
                                // the project file refers to.
                                xmlDoc.XmlResolver = null;
                                xmlDoc.Load(filePath);
                                // The indexer yields null when there is no Project element, so the
                                // as-cast gives null and the file counts as 网站文件损坏; a file that
                                // isn't XML makes Load throw into the catch instead.
                                System.Xml.XmlElement projectElement = xmlDoc.GetElementsByTagName("Project")[0] as System.Xml.XmlElement;
                                if (projectElement == null)
                                { erMsg = GetVersionErrorMsg.网站文件损坏; }
                                else
                                {
                                    string temp = "";
                                    if (projectElement.HasAttribute("siteBuilderVersion"))
                                        temp = projectElement.GetAttribute("siteBuilderVersion");
                                    xmlDoc = null;
                                    // Normalizing the attribute: a value with a dot, such as
                                    // "5.1,510", is returned as is; a missing or empty one becomes
                                    // "3.1.0,-100"; a value without a dot such as "1,2" becomes
                                    // "3.1.2,-100". GetVersionBySiteBuilderVersion returns -100
                                    // for the last two.
                                    if (temp.Contains("."))
                                        remoteWebVer = temp;
                                    else if (string.IsNullOrEmpty(temp))
                                        remoteWebVer = "3.1.0,-100";
                                    else
                                        remoteWebVer = string.Concat(new object[] { 3, ".", temp.Replace(",", "."), ",-100" });

                                    return remoteWebVer;
                                }
                            }
                        }
                    }
                // Failure paths inside the site branch jump or fall here to dispose the
                // connection; control then reaches the final return "" with erMsg already set.
                l1:
                    if (remote != null)
                        remote.Dispose();
                }
            }
            catch
            {
                // Any exception, from long.Parse, from Load or from the FTP client, disposes the
                // connection and reports 获取版本失败.
                if (remote != null)
                    remote.Dispose();
                erMsg = GetVersionErrorMsg.获取版本失败;
                return "";
            }
            return "";
        }

        /// <summary>
        /// Reads the version from the running site rather than its files: it fetches
        /// &lt;Url&gt;/Admin/Others/BankOfHelp.aspx, splits the body on '|' and returns the third
        /// field when it contains a comma and GetVersionBySiteBuilderVersion gives a positive
        /// number for it. Example: "a|b|5.1,510" returns "5.1,510"; "a|b|5.1" gives 无效的网站版本; "a|b"
        /// gives 获取版本失败; every failure returns "".
        /// </summary>
        public static string GetRemoteWebVersion(long siteId, out GetVersionErrorByURL erMsg)
        {
            erMsg = GetVersionErrorByURL.NONE;
            Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                erMsg = GetVersionErrorByURL.无网站ID; return string.Empty;
            }
            if (string.IsNullOrEmpty(site.Url.Trim()))
            { erMsg = GetVersionErrorByURL.无网站域名; }
            try
            {
                string url = site.Url.ToLower().StartsWith("http://") || site.Url.ToLower().StartsWith("https://") ? site.Url : "http://" + site.Url;
                string json = FrmDeskSiteAdmin.GetURlHTML(url.TrimEnd(new char[] { '/' }) + "/Admin/Others/BankOfHelp.aspx");

                if (json.Trim() == "")
                {
                    erMsg = GetVersionErrorByURL.获取版本失败;
                    return string.Empty;
                }

                string[] datas = json.Split('|');

                if (datas == null || datas.Length <= 2)
                {
                    erMsg = GetVersionErrorByURL.获取版本失败;
                    return string.Empty;
                }

                if (datas[2].Split(',').Length <= 1)
                {
                    erMsg = GetVersionErrorByURL.无效的网站版本;
                    return string.Empty;
                }
                VersionMsg message;
                if (UpgradeClass.GetVersionBySiteBuilderVersion(datas[2], out message) <= 0)
                {
                    erMsg = GetVersionErrorByURL.无效的网站版本;
                    return string.Empty;
                }
                return datas[2];
            }
            catch (Exception)
            {
                // Any exception from the fetch or the parsing ends as 获取版本失败 with an empty result.
                erMsg = GetVersionErrorByURL.获取版本失败;
                return string.Empty;
            }
        }

        /// <summary>
        /// Asks messageLogics for the update information of the console's version_num and returns
        /// only the last ref value; a negative return code sets erMsg but still returns whatever
        /// that value holds.
        /// </summary>
        public static string GetServerLastVersion(out string erMsg)
        {   //获取服务器升级信息XML
            erMsg = "";
            string linkName = "";
            string lastVersion = "";
            string updateXml = "";
            int ret = PublicValue.messageLogics.get_update_information(PublicValue.systemConfig.version_num, ref linkName, ref updateXml, ref lastVersion);
            if (ret < 0)
            { erMsg = "获取版本失败!"; }
            return lastVersion;
        }

        /// <summary>
        /// Picks one update package: the update XML from get_update_information becomes a
        /// DataTable, a random row is chosen, and the file-name part of its update_filename is
        /// placed under the console's Update folder. Example: "packs/Up510.zip" gives
        /// "&lt;BaseDirectory&gt;Update\Up510.zip". A failed call, an empty table or an empty file
        /// name returns "".
        /// </summary>
        public static string GetUpdatePacherName()
        {   //获取升级包名
            int i;
            string linkName = "";
            string lastVersion = "";
            string updateXml = "";
            int ret = PublicValue.messageLogics.get_update_information(PublicValue.systemConfig.version_num, ref linkName, ref updateXml, ref lastVersion);
            if (ret < 0)
            { return ""; }
            System.Data.DataTable dtbl = _Convert.XMLToDataTable(updateXml);
            if (dtbl == null || dtbl.Rows.Count == 0)
            { return ""; }
            Random ran = new Random();
            // Random.Next's upper bound is exclusive, so the index stays within 0..Count-1; with
            // several rows, repeated calls can return different packages.
            i = ran.Next(0, dtbl.Rows.Count);
            string upFile = dtbl.Rows[i]["update_filename"].ToString();
            if (string.IsNullOrEmpty(upFile))
            { return ""; }
            System.IO.FileInfo fInfo = new System.IO.FileInfo(upFile);
            // BaseDirectory, which ends with a separator, is joined to "Update" by plain
            // concatenation before Combine adds the file name.
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "Update", fInfo.Name);
        }

        /// <summary>
        /// Compares the second comma field of the console's version_num with the remote site
        /// version and, when the site has a local folder, with the site's stored
        /// SiteBuilderVersion; any mismatch returns false. Example: version_num "5.1,510" with
        /// remote "5.1,509" gives false. erMsg comes from GetRemoteWebVersion.
        /// </summary>
        public static bool CheckThreeVersionEquals(out GetVersionErrorMsg erMsg)
        {   //判断服务器版本，网站版本，主控台版本是否一致
            erMsg = GetVersionErrorMsg.NONE;
            string siteVer = "";
            string sysVer = "";
            bool retSucc = true;
            // Convert.ToInt64 throws on an empty or non-numeric SiteId, and nothing in this method
            // catches it.
            long siteId = System.Convert.ToInt64(PublicValue.nowSite.SiteId);
            Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
            if (site == null)
            { return false; }
            try
            { siteVer = (site.SiteBuilderVersion).Split(',')[1]; }
            catch { }
            try
            { sysVer = PublicValue.systemConfig.version_num.Split(',')[1]; }
            catch { }
            string webVer = GetRemoteWebVersion(out erMsg);
            // Only the second field is compared; an empty remote version skips the remote check
            // entirely, so an unreachable server alone doesn't make the result false.
            if (webVer.Contains(","))
            { webVer = webVer.Split(',')[1]; }
            if (!string.IsNullOrEmpty(webVer) && sysVer != webVer)
            { retSucc = false; }
            // The stored-version check applies only to sites that have a local folder.
            if (!string.IsNullOrEmpty(site.DirectoryPath) && sysVer != siteVer)
            { retSucc = false; }
            return retSucc;
        }
        public enum VersionMsg
        {
            NONE = 0,
            无效的网站版本 = 1,

        }
        /// <summary>
        /// Turns a builder version string into its number: "-1" gives -1, null or "" gives -3 with
        /// 无效的网站版本, a value with a comma gives its second field, any other value is parsed whole,
        /// and a part that doesn't parse gives -3. Examples: "5.1,510" gives 510, "510" gives 510,
        /// "5.1,abc" gives -3, "3.1.0,-100" gives -100.
        /// </summary>
        public static long GetVersionBySiteBuilderVersion(string builderVersion, out VersionMsg erMsg)
        {
            erMsg = VersionMsg.NONE;
            if (builderVersion == "-1")
                return -1;
            if (string.IsNullOrEmpty(builderVersion))
            {
                erMsg = VersionMsg.无效的网站版本;
                return -3;
            }
            else if (builderVersion.Contains(","))
            {
                if (builderVersion.Contains(","))
                {
                    return _Convert.StrToLong(builderVersion.Split(new char[] { ',' })[1], -3);
                }
                else
                {
                    erMsg = VersionMsg.无效的网站版本;
                    return -3;
                }
            }
            else
            {
                return _Convert.StrToLong(builderVersion, -3);
            }
        }
        /// <summary>
        /// Sets JumpSleep before Run so the run sees it; the status line is shown only after Run
        /// returns.
        /// </summary>
        internal void UpdateClientTerrace(ThreadUpdate threadUpdate)
        {
            _ThreadUpdateETerrace = threadUpdate;
            _ThreadUpdateETerrace.JumpSleep = true;
            _ThreadUpdateETerrace.Run();
            ShowStat("升级中...");
        }

        /// <summary>
        /// Upgrades the site folder on disk in two phases: first each live item the template
        /// replaces is renamed to a "#…Back" backup beside it, then the template folders and files
        /// are copied in. Every failed rename or copy calls RollbackOption and returns false; a
        /// cancel seen at one of the STEP progress checks returns false at once.
        /// </summary>
        public bool UpdateEClientWeb()
        {   //升级主控台网站(本地)
            const int STEP = 5;
            string UpdateProgramPath = AppDomain.CurrentDomain.BaseDirectory;
            //获取网站路径
            Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                return false;
            }
            string siteWebPath = site.DirectoryPath;
            if (string.IsNullOrEmpty(siteWebPath))
            { return false; }
            ShowStat("升级中...");
            // emptyPath ends with a separator, so Combine appends template parts such as "Admin"
            // directly to it.
            string emptyPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\");

            // Each backup is attempted only when the live item exists, so absent items are
            // skipped, not counted as failures. The true flag lets ReNameFile delete a leftover
            // "#WebBack.Config" from an earlier run before moving.
            if (System.IO.File.Exists(System.IO.Path.Combine(siteWebPath, "Web.Config")) &&
                !ReNameFile(System.IO.Path.Combine(siteWebPath, "Web.Config"), System.IO.Path.Combine(siteWebPath, "#WebBack.Config"), true))
            {//删除原Web.Config
                RollbackOption();
                return false;
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(siteWebPath, "Global.asax"))
                && !ReNameFile(System.IO.Path.Combine(siteWebPath, "Global.asax"), System.IO.Path.Combine(siteWebPath, "#GlobalBack.asax"), true))
            {//删除原Global.asax
                RollbackOption();
                return false;
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(siteWebPath, "BuildImage.aspx"))
                && !ReNameFile(System.IO.Path.Combine(siteWebPath, "BuildImage.aspx"), System.IO.Path.Combine(siteWebPath, "#BuildImageBack.aspx"), true))
            {//删除原BuildImage.aspx
                RollbackOption();
                return false;
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(siteWebPath, "SendMessage.aspx"))
                && !ReNameFile(System.IO.Path.Combine(siteWebPath, "SendMessage.aspx"), System.IO.Path.Combine(siteWebPath, "#SendMessageBack.aspx"), true))
            {//删除原SendMessage.aspx
                RollbackOption();
                return false;
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(siteWebPath, "Css\\Control_SaleChat.css"))
                && !ReNameFile(System.IO.Path.Combine(siteWebPath, "Css\\Control_SaleChat.css"), System.IO.Path.Combine(siteWebPath, "Css\\#Control_SaleChatBack.css"), true))
            {//删除原Control_SaleChat.css
                RollbackOption();
                return false;
            }
            // Whole folders are backed up by renaming, so after this block Admin, Bin, kindEditor,
            // OnlinePay, jBox and m/StandardSite no longer exist under the site, and the copies
            // below recreate them from the template.
            if (System.IO.Directory.Exists(System.IO.Path.Combine(siteWebPath, "Admin"))
                && !ReNameDir(System.IO.Path.Combine(siteWebPath, "Admin"), System.IO.Path.Combine(siteWebPath, "#AdminBack"), true))
            {//删除原Admin文件夹
                RollbackOption();
                return false;
            }
            if (System.IO.Directory.Exists(System.IO.Path.Combine(siteWebPath, "Bin"))
                && !ReNameDir(System.IO.Path.Combine(siteWebPath, "Bin"), System.IO.Path.Combine(siteWebPath, "#BinBack"), true))
            {//删除原Bin文件夹
                RollbackOption();
                return false;
            }

            if (System.IO.Directory.Exists(System.IO.Path.Combine(siteWebPath, "kindEditor"))
                && !ReNameDir(System.IO.Path.Combine(siteWebPath, "kindEditor"), System.IO.Path.Combine(siteWebPath, "#kindEditorBack"), true))
            {
                RollbackOption();
                return false;
            }
            if (System.IO.Directory.Exists(System.IO.Path.Combine(siteWebPath, "OnlinePay"))
                && !ReNameDir(System.IO.Path.Combine(siteWebPath, "OnlinePay"), System.IO.Path.Combine(siteWebPath, "#OnlinePayBack"), true))
            {
                RollbackOption();
                return false;
            }
            if (System.IO.Directory.Exists(System.IO.Path.Combine(siteWebPath, "jBox"))
                && !ReNameDir(System.IO.Path.Combine(siteWebPath, "jBox"), System.IO.Path.Combine(siteWebPath, "#jBoxBack"), true))
            {
                RollbackOption();
                return false;
            }

            // m/#StandardSiteBack stays inside the m folder, which is where RollbackOption and
            // CommitOption look for it.
            if (System.IO.Directory.Exists(System.IO.Path.Combine(siteWebPath, @"m/StandardSite"))
            && !ReNameDir(System.IO.Path.Combine(siteWebPath, @"m/StandardSite"), System.IO.Path.Combine(siteWebPath, @"m/#StandardSiteBack"), true))
            {
                RollbackOption();
                return false;
            }

            // A false here means _CancelUpdate is set; this return comes after the backups and
            // before any template file is copied.
            if (!ComputeProgress(1, STEP))
                return false;
            string[] files = System.IO.Directory.GetFiles(System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Images"));
            string logoes = string.Empty;
            foreach (string file in files)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(file);
                if (info.Name.StartsWith("logo") || info.Name.EndsWith(@"_logo.png"))
                {
                    logoes += "," + info.Name;
                }
            }
            // CopyDirectory creates the destination and copies files before subfolders; on failure
            // some files may already be in place, and RollbackOption's overwrite rename deletes
            // them together with the folder before moving the backup back.
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"Admin"), System.IO.Path.Combine(siteWebPath, @"Admin"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!ComputeProgress(2, STEP))
                return false;
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"Bin"), System.IO.Path.Combine(siteWebPath, @"Bin"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!ComputeProgress(3, STEP))
                return false;
            // Ashx, Js, m/Js and Private have no backup: their template files are copied over
            // existing ones, other files there stay, and RollbackOption leaves these folders as
            // they are.
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"Ashx"), System.IO.Path.Combine(siteWebPath, @"Ashx"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"m/StandardSite"), System.IO.Path.Combine(siteWebPath, @"m/StandardSite"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            //覆盖自己的js文件
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"Js"), System.IO.Path.Combine(siteWebPath, @"Js"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"m/Js"), System.IO.Path.Combine(siteWebPath, @"m/Js"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"kindEditor"), System.IO.Path.Combine(siteWebPath, @"kindEditor"), true))
            {
                RollbackOption();   //回滚
                return false;
            }

            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"OnlinePay"), System.IO.Path.Combine(siteWebPath, @"OnlinePay"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"jBox"), System.IO.Path.Combine(siteWebPath, @"jBox"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            // The template Web.Config replaces the one renamed to #WebBack.Config; CommitOption
            // later merges the site's own settings from that backup into it.
            if (!CopyFile(System.IO.Path.Combine(emptyPath, @"Web.Config"), System.IO.Path.Combine(siteWebPath, @"Web.Config"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyFile(System.IO.Path.Combine(emptyPath, @"Global.asax"), System.IO.Path.Combine(siteWebPath, @"Global.asax"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyFile(System.IO.Path.Combine(emptyPath, @"BuildImage.aspx"), System.IO.Path.Combine(siteWebPath, @"BuildImage.aspx"), true))
            {//升级BuildImage.aspx文件
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyFile(System.IO.Path.Combine(emptyPath, @"SendMessage.aspx"), System.IO.Path.Combine(siteWebPath, @"SendMessage.aspx"), true))
            {//升级SendMessage.aspx文件
                RollbackOption();   //回滚
                return false;
            }
            if (!CopyFile(System.IO.Path.Combine(emptyPath, @"Css\Control_SaleChat.css"), System.IO.Path.Combine(siteWebPath, @"Css\Control_SaleChat.css"), true))
            {//升级Control_SaleChat.css文件
                RollbackOption();   //回滚
                return false;
            }
            if (!ComputeProgress(4, STEP))
                return false;
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"Private"), System.IO.Path.Combine(siteWebPath, @"Private"), true))
            {
                RollbackOption();   //回滚
                return false;
            }
            // Images is copied with overWrite false, so images already in the site, such as its
            // own logos, are kept and only missing template images are added.
            if (!CopyDirectory(System.IO.Path.Combine(emptyPath, @"Images"), System.IO.Path.Combine(siteWebPath, @"Images"), false))
            {
                RollbackOption();   //回滚
                return false;
            }
            if (!ComputeProgress(5, STEP))
                return false;
            ShowStat("完成");
            // Read by CommitOption, which finalizes the local folder only when this is set.
            _UpLocalWebSucess = true;
            return true;
        }
        /// <summary>
        /// Upgrades the server copy: first it asks the update service to do it
        /// (UpdateEServerWebByLink) while thUpDateValue animates the bar, and returns true on
        /// success. On failure or an exception it falls back to FTP, renaming server items to
        /// backups and uploading the template folders, waiting on the FTP queue with retries. Jumps
        /// to l2 roll back; jumps to l1 only restore the FTP task limit and return false.
        /// </summary>
        public bool UpdateEServerWeb()
        {   //升级服务端网站
            try
            {
                PublicFunction.Record("升级:", "升级服务端网站文件.......");
                // isFinish is reset before the progress thread starts, because the thread exits as
                // soon as it sees true; both the success path and the fallback set it again to
                // stop the thread.
                isFinish = false;
                isFptUpDate = false;
                // A Thread created this way is a foreground thread; it ends by itself after at
                // most 60 × 1.5 s, about 90 s, or earlier once isFinish is set.
                System.Threading.Thread thWaite = new System.Threading.Thread(thUpDateValue);
                thWaite.Start();
                ShowStat("升级中...");
                PublicFunction.Record("升级:", "调用远程接口开始.......");
                _UpServerWebSucess = UpdateEServerWebByLink();
                PublicFunction.Record("升级:", "调用远程接口结束.......");
                if (_UpServerWebSucess)
                {
                    isFinish = true;
                    ComputeProgress(3, 3);
                    ShowStat("完成"); return _UpServerWebSucess;
                }
            }
            catch { }
            PublicFunction.Record("升级:", "进入客户端FTP升级.......");
            // Setting isFinish stops the animation thread before the FTP path starts reporting its
            // own progress through the same callback.
            isFinish = true;
            isFptUpDate = true;
            const int STEP = 10;
            // s counts retries in the upload loops and goes back to 0 when the count of uploaded
            // tasks changes; nMinSleep is the wait in seconds before each retry, so each retry
            // costs 20 s plus 2 s.
            int s = 0; int lastCount = 0; int newCount = 0; const int nMinSleep = 20;
            string UpdateProgramPath = AppDomain.CurrentDomain.BaseDirectory;

            //获取网站路径
            Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                return false;
            }
            // Without host, user and password the FTP fallback can't run; l1 returns false without
            // rollback, and nothing on the server has been touched yet.
            if (string.IsNullOrEmpty(site.FtpIp) || string.IsNullOrEmpty(site.FtpUser) || string.IsNullOrEmpty(site.FtpPass))
            {
                goto l1;
            }
            ShowStat("尝试采用FTP升级！");
            System.Threading.Thread.Sleep(2000);
            // This tag starts with the unify id and "_", unlike the "GetVersion_" tag of the
            // version lookup; RollbackOption and CommitOption build the same tag as here.
            string clientTag = site.UnifyId.ToString() + "_" + SolteVex.MessageClient.Security.MD5(site.UnifyId.ToString() + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower();
            FtpClass remote = new FtpClass(clientTag, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);

            // The shared FTP queue may run only two tasks while renaming and three while
            // uploading; both exit labels set the limit back to systemConfig.Max_Ftp_Thread.
            PublicValue.FtpTask.MaxRuningTaskNumber = 2;
            if (!remote.ConnectSucess)
            {
                ShowStat("FTP信息错误,请检查FTP是否正确!");
                goto l1; ;
            }
            else
            {
                ShowStat("已成功建立连接，升级中...");
            }
            //文件已存在验证!!,替换Images\Style\Default
            string[] files = System.IO.Directory.GetFiles(System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Images"));
            string logoes = string.Empty;
            foreach (string file in files)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(file);
                if (info.Name.StartsWith("logo") || info.Name.EndsWith(@"_logo.png") || info.Name == "Main.swf")
                {
                    // A check that returns below 0 is tried up to two more times, 100 ms apart:
                    // -1, -1, 1 adds the name, 0 adds nothing, and a result still below 0 after
                    // the third try ends with l1 before any server file is changed.
                    short bExists = remote.FileExists("/Images/" + info.Name); if (bExists == 1)
                    { logoes = logoes + "," + info.Name; }
                    else if (bExists < 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        bExists = remote.FileExists("/Images/" + info.Name); if (bExists == 1)
                        { logoes = logoes + "," + info.Name; }
                    }
                    if (bExists < 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        bExists = remote.FileExists("/Images/" + info.Name); if (bExists == 1)
                        { logoes = logoes + "," + info.Name; }
                    }
                    if (bExists < 0)
                    {
                        ShowStat("效验升级文件失败...");
                        goto l1;
                    }
                }
            }
            // Web.Config is renamed first and tried three times; if all three fail, the run rolls
            // back through l2 with "FTP异常错误" as the message.
            if (!remote.ReNameFile(@"Web.Config", @"#WebBack.Config"))
            {
                if (!remote.ReNameFile(@"Web.Config", @"#WebBack.Config"))
                {
                    if (!remote.ReNameFile(@"Web.Config", @"#WebBack.Config"))
                    {
                        _ShowErrorMessage = "FTP异常错误";
                        goto l2;
                    }
                }
            }
            // Stale temp copies are removed so the download and CommitOption's merge use this
            // run's files; the names carry the site name, e.g. Temp\#WebShopBack.Config and
            // Temp\WebShop.Config for a site named Shop.
            DelFile(System.IO.Path.Combine(UpdateProgramPath, @"Temp\#Web" + site.Name + "Back.Config"));
            DelFile(System.IO.Path.Combine(UpdateProgramPath, @"Temp\Web" + site.Name + ".Config"));
            // The downloaded backup is the merge source CommitOption uses to carry the site's
            // settings into the uploaded Web.Config; failing to get it rolls back.
            if (!remote.ChokeDownFile(@"#WebBack.Config", System.IO.Path.Combine(UpdateProgramPath, @"Temp\#Web" + site.Name + "Back.Config")))
            {
                _ShowErrorMessage = "获取网站配置文件失败";
                goto l2;
            }
            
            // From here on a failed rename jumps to l1, which returns false without calling
            // RollbackOption, so items already renamed on the server keep their backup names.
            if (!remote.ReNameFile(@"Global.asax", @"#GlobalBack.asax"))
            { goto l1; }
            if (!remote.ReNameFile(@"BuildImage.aspx", @"#BuildImageBack.aspx"))
            { goto l1; }
            if (!remote.ReNameFile(@"SendMessage.aspx", @"#SendMessageBack.aspx"))
            { goto l1; }
            if (!remote.ReNameFile(@"/Css/Control_SaleChat.css", @"/Css/#Control_SaleChatBack.css"))
            { goto l1; }
            if (!ComputeProgress(1, STEP))
                goto l1;
            // For each file in the template's Js folder, the same-named server file is renamed to
            // a backup such as "Js/#commonBack.js" for "common.js"; RollbackOption and
            // CommitOption rebuild these names the same way from the template folder.
            string sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\Js");
            if (System.IO.Directory.Exists(sPath))
            {
                string[] fs = System.IO.Directory.GetFiles(sPath);
                foreach (string f in fs)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(f);
                    string file = "Js/" + fi.Name;
                    string toFile = @"Js/#" + fi.Name.Substring(0, fi.Name.LastIndexOf(".")) + "Back" + fi.Extension;
                    if (!remote.ReNameFile(file, toFile))
                        goto l1;
                }
            }
            // Same backup renames for the mobile m/Js folder, e.g. "m/Js/#appBack.js" for
            // "app.js".
            sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\m\Js");
            if (System.IO.Directory.Exists(sPath))
            {
                string[] fs = System.IO.Directory.GetFiles(sPath);
                foreach (string f in fs)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(f);
                    string file = "m/Js/" + fi.Name;
                    string toFile = "m/Js/#" + fi.Name.Substring(0, fi.Name.LastIndexOf(".")) + "Back" + fi.Extension;
                    if (!remote.ReNameFile(file, toFile))
                        goto l1;
                }
            }
            // Folder renames: Admin, Bin, m/StandardSite, kindEditor, OnlinePay and jBox become
            // "#…Back" folders, with a progress and cancel check after each; the bar stays at 3 of
            // STEP through the last four.
            if (!remote.ReNameDir("Admin", @"#AdminBack"))
            {
                goto l1; ;
            }
            if (!ComputeProgress(2, STEP))
                goto l1;
            if (!remote.ReNameDir("Bin", @"#BinBack"))
            {
                goto l1; ;
            }
            if (!ComputeProgress(3, STEP))
                goto l1;
            if (!remote.ReNameDir(@"/m/StandardSite", @"/m/#StandardSiteBack"))
            { goto l1; }
            if (!ComputeProgress(3, STEP))
                goto l1;
            if (!remote.ReNameDir("kindEditor", @"#kindEditorBack"))
            {
                goto l1; ;
            }
            if (!ComputeProgress(3, STEP))
                goto l1;
            if (!remote.ReNameDir("OnlinePay", @"#OnlinePayBack"))
            {
                goto l1; ;
            }
            if (!ComputeProgress(3, STEP))
                goto l1;
            if (!remote.ReNameDir("jBox", @"#jBoxBack"))
            {
                goto l1; ;
            }
            if (!ComputeProgress(3, STEP))
                goto l1;
            PublicValue.FtpTask.MaxRuningTaskNumber = 3;

            // Bin is uploaded on its own and waited for before the other folders are queued.
            remote.UploadDir("/Bin", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Bin"));
            // Wait-and-retry loop: each pass counts queue tasks with status Uploaded and resets s
            // when the count changed since the previous pass, so retries that make progress don't
            // use up the limit. It then waits for the transfer, leaves when there is no error, and
            // otherwise waits, retries and counts the retry.
            while (true)
            {
                newCount = 0;
                if (PublicValue.FtpTask != null)
                {
                    for (int n = 0; n < PublicValue.FtpTask.Count; n++)
                    {
                        Shove._Net.Ftp.TaskItem task = PublicValue.FtpTask[n];
                        if (task.TransferStatus == Shove._Net.Ftp.Status.Uploaded)
                        {
                            newCount++;
                        }
                    }
                    if (newCount != lastCount)
                        s = 0;
                }
                lastCount = newCount;
                while (!remote.AllComplete)
                {
                    // 3.0f / STEP is 0.3 in float, so the bar runs from about 0.3 to about 0.689
                    // over this upload; a cancel disposes the client and leaves through l1.
                    double tag = 3.0f / STEP + remote.AllFinishedPercent * 0.38888;
                    if (!ShowProgress(tag))
                    {
                        remote.Dispose();
                        goto l1;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                if (!remote.IsHaveError)
                    break;
                // With s counted from 0 and raised after each retry, an error seen with s at 9
                // gives up: nine retries in a row without any change in the uploaded count. The
                // first FTP error message is kept in _LastError and the run rolls back.
                if (s > 8)
                {
                    _ShowErrorMessage = "FTP传输错误";
                    if (remote.GetOneErrorMessage != null)
                    {
                        _LastError = remote.GetOneErrorMessage.Message;
                    }
                    goto l2;
                }
                System.Threading.Thread.Sleep(nMinSleep * 1000);
                remote.Retry();
                System.Threading.Thread.Sleep(2000);
                s++;
            }
            // The remaining template folders and files are queued in one go and waited for
            // together in the loop below.
            remote.UploadDir("/Admin", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Admin"));
            //覆盖Js文件
            //覆盖自己的js文件

            remote.UploadDir("/Js", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Js"));
            remote.UploadDir("/Ashx", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Ashx"));
            remote.UploadDir("/m/Js", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\m\Js"));
            remote.UploadDir("/m/StandardSite", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\m\StandardSite"));
            remote.UploadDir("/kindEditor", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\kindEditor"));
            remote.UploadDir("/OnlinePay", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\OnlinePay"));
            remote.UploadDir("/jBox", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\jBox"));  
            remote.UploadDir("/Private", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Private"));
            // RemoveEmptyEntries drops the empty piece before logoes' leading comma, so
            // ",logo.png,top_logo.png" becomes two names.
            remote.UploadDir("/Images", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Images"), logoes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            remote.UploadFile(@"/Global.asax", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Global.asax"));
            remote.UploadFile(@"/BuildImage.aspx", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\BuildImage.aspx"));
            remote.UploadFile(@"/SendMessage.aspx", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\SendMessage.aspx"));
            //升级Control_SaleChat.css
            remote.UploadFile(@"/Css/Control_SaleChat.css", System.IO.Path.Combine(UpdateProgramPath, @"Data\Templates\Sites\System\Empty\Css\Control_SaleChat.css"));
            while (true)
            {
                newCount = 0;
                if (PublicValue.FtpTask != null)
                {
                    for (int n = 0; n < PublicValue.FtpTask.Count; n++)
                    {
                        Shove._Net.Ftp.TaskItem task = PublicValue.FtpTask[n];
                        if (task.TransferStatus == Shove._Net.Ftp.Status.Uploaded)
                        {
                            newCount++;
                        }
                    }
                    if (newCount != lastCount)
                        s = 0;
                }
                lastCount = newCount;
                while (!remote.AllComplete)
                {
                    // This stage starts at about 0.689 (0.3 + 0.3888) and adds up to 0.38888 more
                    // as the queue finishes, e.g. about 0.883 at 50%.
                    double tag = 3.0f / STEP + 0.3888 + remote.AllFinishedPercent * 0.38888;
                    if (!ShowProgress(tag))
                    {
                        remote.Dispose();
                        goto l1;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                if (!remote.IsHaveError)
                    break;
                if (s > 8)
                {
                    _ShowErrorMessage = "FTP传输错误";
                    if (remote.GetOneErrorMessage != null)
                    {
                        _LastError = remote.GetOneErrorMessage.Message;
                    }
                    goto l2; 
                }
                System.Threading.Thread.Sleep(nMinSleep * 1000);
                remote.Retry();
                System.Threading.Thread.Sleep(2000);
                s++;
            }
            // Success: the client is released and _UpServerWebSucess set, so CommitOption sees
            // both it and isFptUpDate as true.
            remote.Dispose();
            ShowStat("完成");
            _UpServerWebSucess = true;
            return true;
        // l2 restores the FTP task limit and calls RollbackOption, which renames backups back on
        // the server and, when _UpdateLocalWeb is set, in the local folder too.
        l2:
            PublicValue.FtpTask.MaxRuningTaskNumber = PublicValue.systemConfig.Max_Ftp_Thread;
            RollbackOption();   //回滚
            return false;
        // l1 restores the FTP task limit only; no backup is renamed back.
        l1:
            PublicValue.FtpTask.MaxRuningTaskNumber = PublicValue.systemConfig.Max_Ftp_Thread;
            return false;
        }

        /// <summary>
        /// Asks the update service to upgrade the server copy itself: posts action 401 with site,
        /// user and timestamp, polls the reply, and returns true only when eplus/head/result parses
        /// to exactly 1. Any other result shows the description, waits 2.5 s and returns false; an
        /// exception is logged and returns false.
        /// </summary>
        private bool UpdateEServerWebByLink()
        {
            try
            {
                Record("远程方法调用", "", "401", false, "远程方法调用开始!");
                Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                // A missing site, a non-positive UnifyId or no logged-in user ends the call before
                // any request is sent.
                if (site == null || site.UnifyId <= 0L || PublicValue.currentLoginedUser == null || PublicValue.currentLoginedUser.ID <= 0L)
                {
                    return false;
                }
                SortedDictionary<string, string> data = new SortedDictionary<string, string>();
                data.Add("action", "401");
                data.Add("site_id", site.UnifyId.ToString());
                data.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());                
                data.Add("expire_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                Record("远程方法调用", "", "401", false, "site_id:" + data["site_id"] + " ,user_id:" + data["user_id"]);
                string postUrl = AppConfig.SiteUpDateUrl;
                if (string.IsNullOrEmpty(postUrl))
                    postUrl = "http://site.updates.example/Service/GeteWay.aspx";
                SendPost post = new SendPost();
                // The request may run for three minutes. The loop below polls XmlDoc 90
                // times, 2 s apart (about three minutes), before treating the call as unanswered.
                post.SendPostInfo(data, postUrl, SendPost.PayConfig_Key, 3 * 60 * 1000);
                System.Xml.XmlDocument docPost = null;
                int nWaitCount = 90;
                while (docPost == null && nWaitCount-- > 0)
                {
                    docPost = post.XmlDoc;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(2000);
                }
                if (docPost == null)
                {
                    Record("远程方法调用", "", "401", false, "返回信息为空");
                    ShowStat("服务端网站文件升级失败！");
                    return false;
                }
                Record("远程方法调用", "", "401", false, "远程方法调用结束!结果:" + docPost.InnerXml);
                // A reply without these nodes throws on InnerText and ends in the catch as false.
                string result = docPost.SelectSingleNode("eplus/head/result").InnerText;
                string deString = docPost.SelectSingleNode("eplus/head/description").InnerText;
                Record("远程方法调用", "", "401", false, result);
                if (string.IsNullOrEmpty(result))
                {
                    Record("远程方法调用", "", "401", false, deString);
                    ShowStat("失败，" + deString);
                    System.Threading.Thread.Sleep(2500);
                    return false;
                }
                // Only exactly 1 counts: "0", "2" or a non-number, parsed as -1, all fail.
                if (Shove._Convert.StrToLong(result, -1) != 1)
                {
                    Record("远程方法调用", "", "401", false, deString);
                    ShowStat("失败，" + deString);
                    System.Threading.Thread.Sleep(2500);
                    return false;
                }
                ShowStat("成功，" + deString);
                return true;
            }
            catch (Exception ex)
            {
                Record("远程方法调用", "", "401", false, ex.ToString());
                return false;
            }        
        }
        /// <summary>
        /// Shared with the thread running thUpDateValue: UpdateEServerWeb writes it, and the thread
        /// reads it to know when to stop.
        /// </summary>
        private bool isFinish = false;
        /// <summary>
        /// Moves the bar from 0 to 59/60 in 1.5 s steps, about 90 s in all, and returns as soon as
        /// isFinish is true; ComputeProgress marshals each update onto the form's thread.
        /// </summary>
        private void thUpDateValue()
        {
            for (int i = 0; i < 60; i++)
            {
                if (isFinish)
                    return;
                ComputeProgress(i, 60);
                System.Threading.Thread.Sleep(1500);
            }
        }
       

        /// <summary>
        /// Finalizes a finished run: shows step 1 of 3, runs CommitOption, then shows 3 of 3; a
        /// cancel or a failed commit returns false, and no rollback is done here.
        /// </summary>
        public bool CheckUpdated()
        {   //检查升级情况
            ShowStat("验证升级结果中...");
            if (!ComputeProgress(1, 3))
                goto l1;
            if (!this.CommitOption())
                goto l1;
            if (!ComputeProgress(3, 3))
                goto l1;
            ShowStat("完成");
            return true;
        l1:
            return false;
        }

        /// <summary>
        /// Undoes the backups: locally, each "#…Back" item is renamed back over the upgraded one
        /// with overwrite, so the copied item is deleted first, and an absent backup only logs a
        /// failure. On the server the same names are renamed back over FTP. It ends by setting
        /// _CancelUpdate, so any update still running stops at its next progress step, and shows
        /// _ShowErrorMessage.
        /// </summary>
        public void RollbackOption()
        {   //回滚操作
            Sites site = null;
            #region 回滚本地网站
            if (_UpdateLocalWeb)
            {
                // Each part looks the site up again; a missing site or an empty local folder skips
                // the local part.
                site = Site.Business.Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (site != null && !string.IsNullOrEmpty(site.DirectoryPath))
                {
                    string localSitePath = site.DirectoryPath;
                    ReNameDir(System.IO.Path.Combine(localSitePath, @"#AdminBack"), System.IO.Path.Combine(localSitePath, @"Admin"), true);
                    ReNameDir(System.IO.Path.Combine(localSitePath, @"#BinBack"), System.IO.Path.Combine(localSitePath, @"Bin"), true);
                    ReNameDir(System.IO.Path.Combine(localSitePath, @"m/#StandardSiteBack"), System.IO.Path.Combine(localSitePath, @"m/StandardSite"), true);
                    ReNameDir(System.IO.Path.Combine(localSitePath, @"#kindEditorBack"), System.IO.Path.Combine(localSitePath, @"kindEditor"), true);
                    ReNameDir(System.IO.Path.Combine(localSitePath, @"#OnlinePayBack"), System.IO.Path.Combine(localSitePath, @"OnlinePay"), true);
                    ReNameDir(System.IO.Path.Combine(localSitePath, @"#jBoxBack"), System.IO.Path.Combine(localSitePath, @"jBox"), true);
        
                    ReNameFile(System.IO.Path.Combine(localSitePath, @"#SendMessageBack.aspx"), System.IO.Path.Combine(localSitePath, @"SendMessage.aspx"), true);
                
                    ReNameFile(System.IO.Path.Combine(localSitePath, @"#BuildImageBack.aspx"), System.IO.Path.Combine(localSitePath, @"BuildImage.aspx"), true);
                    ReNameFile(System.IO.Path.Combine(localSitePath, @"#GlobalBack.asax"), System.IO.Path.Combine(localSitePath, @"Global.asax"), true);

                    ReNameFile(System.IO.Path.Combine(localSitePath, @"Css\#Control_SaleChatBack.css"), System.IO.Path.Combine(localSitePath, @"Css\Control_SaleChat.css"), true);
                    ReNameFile(System.IO.Path.Combine(localSitePath, @"#WebBack.Config"), System.IO.Path.Combine(localSitePath, @"Web.Config"), true);
                }
            }
            #endregion
            #region 回滚服务端网站
            if (_UpdateServerWeb)
            {
                // The server part needs only the site record for its FTP fields; a missing site
                // skips it.
                site = Site.Business.Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (site != null)
                {
                // Server restore steps run in order, each tried whether or not an earlier one
                // succeeded, so a backup that does not exist is skipped. When the connection could
                // not be made, it is closed and the whole pass starts again with a new connection,
                // at most three passes, so an unreachable server ends the rollback.
                int passes = 0;
                l1:
                    bool boolRet = true;
                    // Same tag that UpdateEServerWeb and CommitOption build for this site and
                    // credentials.
                    string clientTag = site.UnifyId.ToString() + "_" + SolteVex.MessageClient.Security.MD5(site.UnifyId.ToString() + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower();
                    FtpClass remote = new FtpClass(clientTag, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);
                    bool connected = remote.ConnectSucess;
                    // Js backup names are rebuilt from the template folder's file list, the same
                    // way UpdateEServerWeb created them.
                    string sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\Js");
                    if (System.IO.Directory.Exists(sPath))
                    {
                        string[] fs = System.IO.Directory.GetFiles(sPath);
                        foreach (string f in fs)
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(f);
                            string file = @"Js/#" + fi.Name.Substring(0, fi.Name.LastIndexOf(".")) + "Back" + fi.Extension;
                            string toFile = "Js/" + fi.Name;
                            // The rename call comes before && boolRet so it runs even after an
                            // earlier failure; with the operands swapped, one failure would skip
                            // every later rename.
                            boolRet = remote.ReNameFile(file, toFile) && boolRet;
                        }
                    }
                    sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\m\Js");
                    if (System.IO.Directory.Exists(sPath))
                    {
                        string[] fs = System.IO.Directory.GetFiles(sPath);
                        foreach (string f in fs)
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(f);
                            string file = "m/Js/#" + fi.Name.Substring(0, fi.Name.LastIndexOf(".")) + "Back" + fi.Extension;
                            string toFile = "m/Js/" + fi.Name;
                            boolRet = remote.ReNameFile(file, toFile) && boolRet;
                        }
                    }
                    boolRet = remote.ReNameDir("#AdminBack", @"Admin") && boolRet;
                    boolRet = remote.ReNameFile("#BuildImageBack.aspx", @"BuildImage.aspx") && boolRet;
                    boolRet = remote.ReNameFile("#SendMessageBack.aspx", @"SendMessage.aspx") && boolRet;
                    boolRet = remote.ReNameFile("/Css/#Control_SaleChatBack.css", @"/Css/Control_SaleChat.css") && boolRet;
                    boolRet = remote.ReNameFile("#GlobalBack.asax", @"Global.asax") && boolRet;
                    boolRet = remote.ReNameDir("#BinBack", @"Bin") && boolRet;
                    boolRet = remote.ReNameDir("#kindEditorBack", @"kindEditor") && boolRet;
                    boolRet = remote.ReNameDir("#OnlinePayBack", @"OnlinePay") && boolRet;
                    boolRet = remote.ReNameDir("#jBoxBack", @"jBox") && boolRet;

                    boolRet = remote.ReNameFile("#WebBack.Config", @"Web.Config") && boolRet;

                    boolRet = remote.ReNameDir(@"m/#StandardSiteBack", @"m/StandardSite") && boolRet;
                    remote.CloseConnect();
                    remote.Dispose();
                    System.Threading.Thread.Sleep(100);
                    if (!boolRet && !connected && ++passes < 3)
                        goto l1;
                }
            }
            #endregion
            // Set even when nothing could be restored; callers read Rollbacked to know a rollback
            // happened.
            _CancelUpdate = true;
            _Rollback = true;
            ShowStat(_ShowErrorMessage + ",已撤销操作");
        }

        /// <summary>
        /// True when the template folder holds a Web.Config, which the code uses as the sign that
        /// the template is present.
        /// </summary>
        public static bool EmptyExists
        {
            get
            {
                return System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\Web.Config"));
            }
        }
        /// <summary>
        /// Finalizes a successful run. Locally it merges the site's saved settings from
        /// #WebBack.Config into the new Web.Config, deletes the backups and updates the project
        /// file. On the server, only after the FTP path, it uploads the updated project file and a
        /// merged Web.Config, waits for the queue and deletes the server backups. Then it writes
        /// version_num to both site tables and clears the temp files; a failed database write is
        /// only logged and true is still returned.
        /// </summary>
        public bool CommitOption()
        {   //客户端升级后操作！
            string infPath = "";
            int s = 0;
            string programPath = AppDomain.CurrentDomain.BaseDirectory;//获取主程序当前的路径

            int lastCount = 0; int newCount = 0;

            long siteId = long.Parse(PublicValue.nowSite.SiteId);
            Sites site = Site.Business.Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                return false;
            }
            // Only the in-memory copy changes here; UpdateSiteInformation at the end writes the
            // version to the database.
            site.SiteBuilderVersion = PublicValue.systemConfig.version_num;
            if (_UpdateLocalWeb && _UpLocalWebSucess)
            {
                if (!string.IsNullOrEmpty(site.DirectoryPath))
                {
                    string localSitePath = site.DirectoryPath;
                    // The project file tells SiteUpdate where the project lives: "<Name>.eims" is
                    // used directly, "<Name>.ienproj" goes through PublicFunction.UpDateProj,
                    // whose returned path is used, and with neither the commit stops and the
                    // backups stay.
                    if (System.IO.File.Exists(System.IO.Path.Combine(localSitePath, site.Name + ".eims")))
                    {
                        infPath = System.IO.Path.Combine(localSitePath, site.Name + ".eims");
                    }
                    else if (System.IO.File.Exists(System.IO.Path.Combine(localSitePath, site.Name + ".ienproj")))
                    {
                        infPath = PublicFunction.UpDateProj(System.IO.Path.Combine(localSitePath, site.Name + ".ienproj"));
                    }
                    else
                    {
                        return false;
                    }
                    string erMsg = string.Empty;
                    // The merge has to run before #WebBack.Config is deleted below, because
                    // that backup is its source. A failed merge keeps the backup and ends the commit.
                    if (!SyncWebConfig(System.IO.Path.Combine(localSitePath, @"#WebBack.Config"), System.IO.Path.Combine(localSitePath, @"Web.Config"), out erMsg)
                        && System.IO.File.Exists(System.IO.Path.Combine(localSitePath, @"#WebBack.Config")))
                    {
                        Record(System.IO.Path.Combine(localSitePath, @"#WebBack.Config"), System.IO.Path.Combine(localSitePath, @"Web.Config"), "SyncWebConfig", false, erMsg);
                        return false;
                    }
                    // Backup deletions that fail are logged but don't stop the commit; a folder
                    // that can't be deleted keeps its "#…Back" name.
                    DelFile(System.IO.Path.Combine(localSitePath, @"#WebBack.Config"));
                    DelFile(System.IO.Path.Combine(localSitePath, @"#GlobalBack.asax"));
                    DelFile(System.IO.Path.Combine(localSitePath, @"#SendMessageBack.aspx"));

                    DelFile(System.IO.Path.Combine(localSitePath, @"#BuildImageBack.aspx"));
                    DelFile(System.IO.Path.Combine(localSitePath, @"Css\#Control_SaleChatBack.css"));

                    DelDirectory(System.IO.Path.Combine(localSitePath, @"#AdminBack"));
                    DelDirectory(System.IO.Path.Combine(localSitePath, @"#BinBack"));
                    DelDirectory(System.IO.Path.Combine(localSitePath, @"m/#StandardSiteBack"));
                    DelDirectory(System.IO.Path.Combine(localSitePath, @"#kindEditorBack"));
                    DelDirectory(System.IO.Path.Combine(localSitePath, @"#OnlinePayBack"));
                    DelDirectory(System.IO.Path.Combine(localSitePath, @"#jBoxBack"));
                    //处理空白站版本，存在信息不一致的问题！
                    SiteUpdate.UpDateEmptyProject(site.Name, localSitePath);
                    // GetDirectoryName plus a trailing backslash passes the folder that holds the
                    // project file, e.g. D:\Sites\Shop\ for D:\Sites\Shop\Shop.eims.
                    SiteUpdate.ChangeClientVersion(PublicValue.nowSite.SiteId, site.Name, System.IO.Path.GetDirectoryName(infPath) + "\\", PublicValue.currentLoginedUser.ID, PublicValue.systemConfig.version_num);
                }
            }
            if (_UpdateServerWeb && _UpServerWebSucess && isFptUpDate)
            {//先更新文件在提交数据库，避免网络原因文件未更新
                // The server branch works on the project file that GetRemoteWebVersionByFtp
                // downloaded into Temp; when it is no longer there, that method is called again
                // just to download it, and if it still can't be found the commit stops with false.
                infPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp");
                bool isOldProj = false;
                bool webConfigMerged = true;
                if (System.IO.File.Exists(System.IO.Path.Combine(infPath, site.Name + ".eims")))
                {
                    infPath = System.IO.Path.Combine(infPath, site.Name + ".eims");
                }
                else if (System.IO.File.Exists(System.IO.Path.Combine(infPath, site.Name + ".ienproj")))
                {
                    infPath = PublicFunction.UpDateProj(System.IO.Path.Combine(infPath, site.Name + ".ienproj"));
                    isOldProj = true;
                }
                else
                {
                    GetVersionErrorMsg erMsgs;
                    // Called only for its download into Temp; the returned version and code are
                    // ignored.
                    GetRemoteWebVersionByFtp(out erMsgs);
                    if (System.IO.File.Exists(System.IO.Path.Combine(infPath, site.Name + ".eims")))
                    {
                        infPath = System.IO.Path.Combine(infPath, site.Name + ".eims");
                    }
                    else if (System.IO.File.Exists(System.IO.Path.Combine(infPath, site.Name + ".ienproj")))
                    {
                        infPath = PublicFunction.UpDateProj(System.IO.Path.Combine(infPath, site.Name + ".ienproj"));
                        isOldProj = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Temp is passed as the project folder, so the project file updated here is the
                // one uploaded below.
                SiteUpdate.ChangeClientVersion(PublicValue.nowSite.SiteId, site.Name, System.IO.Path.GetDirectoryName(infPath) + "\\", PublicValue.currentLoginedUser.ID, PublicValue.systemConfig.version_num);
                SiteUpdate.UpDateEmptyProject(site.Name, System.IO.Path.GetDirectoryName(infPath));
                string clientTag = site.UnifyId.ToString() + "_" + SolteVex.MessageClient.Security.MD5(site.UnifyId.ToString() + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower();
                FtpClass remote = new FtpClass(clientTag, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);
                // When the project came from .ienproj, that file is deleted on the server and only
                // the .eims file is uploaded.
                if (isOldProj)
                {
                    remote.DeleteFile(site.Name + ".ienproj");
                }
                // The current server project is kept as "#<Name>.eims.back" until all uploads have
                // finished; it is deleted further down.
                remote.ReNameFile(site.Name + ".eims", "#" + site.Name + ".eims.back");
                // Any Web.Config on the server is deleted before the merged one is queued for
                // upload.
                remote.DeleteFile("Web.Config");
                remote.UploadFile("/" + site.Name + ".eims", infPath);
                // The template Web.Config is copied to Temp\Web<Name>.Config and the settings from
                // the downloaded #Web<Name>Back.Config are merged into it; a failed merge is
                // logged and the unmerged copy is still uploaded, but webConfigMerged false keeps
                // the server's #WebBack.Config. If even the copy fails, the bare template is
                // uploaded.
                if (CopyFile(System.IO.Path.Combine(programPath, @"Data\Templates\Sites\System\Empty\Web.Config"), System.IO.Path.Combine(programPath, @"Temp\Web" + site.Name + ".Config"), true))
                {
                    string erMsg = string.Empty;
                    webConfigMerged = SyncWebConfig(System.IO.Path.Combine(programPath, @"Temp\#Web" + site.Name + "Back.Config"), System.IO.Path.Combine(programPath, @"Temp\Web" + site.Name + ".Config"), out erMsg);
                    if (!webConfigMerged)
                        Record(System.IO.Path.Combine(programPath, @"Temp\#Web" + site.Name + "Back.Config"), System.IO.Path.Combine(programPath, @"Temp\Web" + site.Name + ".Config"), "SyncWebConfig", false, erMsg);
                    remote.UploadFile("/Web.Config", System.IO.Path.Combine(programPath, @"Temp\Web" + site.Name + ".Config"));
                }
                else
                {
                    remote.UploadFile("/Web.Config", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\Web.Config"));
                }

                // Same wait pattern as the upload loops in UpdateEServerWeb. It polls until
                // transfers finish and leaves once there is no error. Otherwise it waits 20 s plus
                // 2 s and retries, and s goes back to 0 whenever the number of uploaded tasks
                // changes. Past 12 retries it records the error and returns false.
                while (true)
                {
                    newCount = 0;
                    if (PublicValue.FtpTask != null)
                    {
                        for (int n = 0; n < PublicValue.FtpTask.Count; n++)
                        {
                            Shove._Net.Ftp.TaskItem task = PublicValue.FtpTask[n];
                            if (task.TransferStatus == Shove._Net.Ftp.Status.Uploaded)
                            {
                                newCount++;
                            }
                        }
                        if (newCount != lastCount)
                            s = 0;
                    }
                    lastCount = newCount;
                    while (!remote.AllComplete)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    if (!remote.IsHaveError)
                        break;
                    if (s > 12)
                    {
                        _ShowErrorMessage = "FTP传输错误";
                        if (remote.GetOneErrorMessage != null)
                        {
                            _LastError = remote.GetOneErrorMessage.Message;
                        }
                        remote.Dispose();
                        return false;
                    }
                    System.Threading.Thread.Sleep(20000);
                    remote.Retry();
                    System.Threading.Thread.Sleep(2000);
                    s++;
                }
                // With the uploads done, the Js and m/Js backups created in UpdateEServerWeb are
                // deleted, named from the template file list as before.
                string sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\Js");
                if (System.IO.Directory.Exists(sPath))
                {
                    string[] fs = System.IO.Directory.GetFiles(sPath);
                    foreach (string f in fs)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(f);
                        string toFile = @"Js/#" + fi.Name.Substring(0, fi.Name.LastIndexOf(".")) + "Back" + fi.Extension;
                        remote.DeleteFile(toFile);
                    }
                }
                sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\Templates\Sites\System\Empty\m\Js");
                if (System.IO.Directory.Exists(sPath))
                {
                    string[] fs = System.IO.Directory.GetFiles(sPath);
                    foreach (string f in fs)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(f);
                        string toFile = "m/Js/#" + fi.Name.Substring(0, fi.Name.LastIndexOf(".")) + "Back" + fi.Extension;
                        remote.DeleteFile(toFile);
                    }
                }
                // OpenConnect is called before the backup folders and files are deleted directly.
                remote.OpenConnect();
                remote.DeleteFile("#" + site.Name + ".eims.back");
                remote.DeleteDir("#AdminBack");
                remote.DeleteDir("#BinBack");
                remote.DeleteDir("m/#StandardSiteBack");
                remote.DeleteDir("#kindEditorBack");
                remote.DeleteDir("#OnlinePayBack");
                remote.DeleteDir("#jBoxBack");
                
                remote.DeleteFile("#BuildImageBack.aspx");
                remote.DeleteFile("#SendMessageBack.aspx");
                remote.DeleteFile("Css/#Control_SaleChatBack.css");
                // The server's own config backup is removed only when the merge succeeded, so
                // otherwise its settings remain on the server.
                if (webConfigMerged)
                    remote.DeleteFile("#WebBack.Config");
                remote.DeleteFile("#GlobalBack.asax");
                remote.Dispose();
            }

            //提交数据库操作
            string msg = "";
            // The version goes into both site tables through UpdateSiteInformation; a failure is
            // logged as an operation that can't be rolled back, with an empty message, and the
            // commit still returns true.
            if (!this.UpdateSiteInformation(site.UnifyId, PublicValue.systemConfig.version_num))
            {
                Record("无法回滚的操作", "", "提交数据库", false, msg);
            }
            // Temp files of this run are removed whether or not the server branch ran; DelFile
            // treats absent files as done.
            DelFile(System.IO.Path.Combine(programPath, @"Temp\Web" + site.Name + ".Config"));
            DelFile(System.IO.Path.Combine(programPath, @"Temp\#Web" + site.Name + "Back.Config"));
            DelFile(System.IO.Path.Combine(programPath, @"Temp\" + site.Name + ".eims"));
            return true;
        }
        /// <summary>
        /// Writes the version into t_sites and then, only if that succeeded, into t_usesites, both
        /// matched by UnifyId; single quotes in the version are doubled so the text stays inside
        /// the SQL string literal, e.g. a'b becomes a''b. Any exception is logged through
        /// SitePublicFunction.RecordMsg and gives false.
        /// </summary>
        public bool UpdateSiteInformation(long siteUnifyId, string siteVersion)
        {
            try
            {
                string safeVersion = (siteVersion ?? "").Replace("'", "''");
                if (!SQLiteHelper.ExecuteNonQuery("update t_sites set [SiteBuilderVersion] = '" + safeVersion + "' where [UnifyId] = " + siteUnifyId + "", PublicValue.currentLoginedUser.ID))
                {
                    return false;
                }
                return SQLiteHelper.ExecuteNonQuery("update t_usesites set [SiteBuilderVersion] = '" + safeVersion + "'  where [UnifyId] = " + siteUnifyId + "", PublicValue.currentLoginedUser.ID);
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordMsg("升级时更新数据库信息失败:" + e.Message);
                return false;
            }

        }
        /// <summary>
        /// Copies the site's own settings from one Web.Config into another: for each of the eight
        /// node paths below found in the source, the matching target node is found or created and
        /// every attribute of the first source match is copied onto it, replacing values or adding
        /// attributes, while attributes only the target has stay. The target is saved in place.
        /// Missing files give false with a message; XML or path errors give false with the
        /// exception text.
        /// </summary>
        public bool SyncWebConfig(string sourceFile, string targetFile, out string erMsg)
        {
            erMsg = string.Empty;
            if (!System.IO.File.Exists(sourceFile))
            {
                erMsg = "同步网站配置文件失败，原文件不存在";
                return false;
            }
            if (!System.IO.File.Exists(targetFile))
            {
                erMsg = "同步网站配置文件失败，目标文件不存在";
                return false;
            }
            string[] configNode = new string[]{"/configuration/appSettings/add[@key='DataProvider']", 
                "/configuration/appSettings/add[@key='ConnectionString']", 
                "/configuration/appSettings/add[@key='HtmlHandlerState']",
                "/configuration/appSettings/add[@key='SecurityCharset']",
                "/configuration/appSettings/add[@key='Eims3_IsAllowLogin']",
                "/configuration/appSettings/add[@key='IsEPlus']",
                "/configuration/system.web/httpRuntime",
                "/configuration/system.web/machineKey"};
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            System.Xml.XmlDocument xmlDestDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDestDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(sourceFile);
                xmlDestDoc.Load(targetFile);
                foreach (string sPath in configNode)
                {
                    // A path absent from the source is skipped, so the target keeps its template
                    // value for that setting.
                    System.Xml.XmlNodeList sNodeList = xmlDoc.SelectNodes(sPath);
                    if (sNodeList.Count == 0)
                        continue;
                    System.Xml.XmlNodeList tNodeList = xmlDestDoc.SelectNodes(sPath);
                    System.Xml.XmlElement element = null;
                    if (tNodeList.Count == 0)
                    {
                        int index = 0;
                        int length = 0;
                        // For keyed paths the element name sits between the last '/' and the last
                        // '[': in "/configuration/appSettings/add[@key='IsEPlus']" the '/' is at
                        // 26 and the '[' at 30, so the length is 30 - 26 - 1 = 3 and the name
                        // "add". The new element has no attributes yet; key and value come from
                        // the source attributes copied below.
                        if (sPath.Contains(@"@key"))
                        {
                            index = sPath.LastIndexOf("/");
                            length = sPath.LastIndexOf("[") - index - 1;
                            element = (System.Xml.XmlElement)xmlDestDoc.CreateNode(System.Xml.XmlNodeType.Element, sPath.Substring(index + 1, length), string.Empty);
                        }
                        else
                        {
                            index = sPath.LastIndexOf("/");
                            // For a plain path the element is appended here and again below;
                            // appending a node already in that parent only moves it to the end, so
                            // it appears once. A missing parent makes [0] null and throws into the
                            // catch.
                            element = (System.Xml.XmlElement)xmlDestDoc.SelectNodes(sPath.Substring(0, index))[0].AppendChild(xmlDestDoc.CreateElement(sPath.Substring(index + 1)));
                        }
                        xmlDestDoc.SelectNodes(sPath.Substring(0, index))[0].AppendChild(element);
                    }
                    else
                    {
                        element = (System.Xml.XmlElement)tNodeList[0];
                    }
                    // Only the first match in the source is used; with duplicate keys the later
                    // ones are ignored.
                    foreach (System.Xml.XmlAttribute attr in sNodeList[0].Attributes)
                    {
                        if (element.HasAttribute(attr.Name))
                        {
                            element.Attributes[attr.Name].Value = attr.Value;
                        }
                        else
                        {
                            System.Xml.XmlAttribute newAttr = element.OwnerDocument.CreateAttribute(attr.Name);
                            newAttr.Value = attr.Value;
                            element.Attributes.Append(newAttr);
                        }

                    }
                }
                // Save overwrites the target file; the source file is only read.
                xmlDestDoc.Save(targetFile);
                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                return false;
            }
            finally
            {
                xmlDoc = null;
                xmlDestDoc = null;
            }
        }

        #region private

        /// <summary>
        /// Runs the status callback on the form's thread through Invoke, which waits for it to
        /// finish; any exception, including one from a disposed or null form, is swallowed so
        /// status display doesn't stop an update.
        /// </summary>
        private void ShowStat(string Msg)
        {
            try
            {
                if (_ShowState != null)
                {
                    _CallFrom.Invoke(_ShowState, Msg);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Turns a step into a fraction, e.g. 3 of 5 gives 0.6, and returns ShowProgress's answer,
        /// which is false once the run is cancelled.
        /// </summary>
        private bool ComputeProgress(int step, int maxStep)
        {   //计算进度
            double ret = (double)step / (double)maxStep;
            return ShowProgress(ret);
        }
        /// <summary>
        /// Shows the progress if a callback is set, ignoring any display error, then reports
        /// whether to go on; the cancel answer is given even with no callback.
        /// </summary>
        private bool ShowProgress(double progress)
        {
            if (_ShowProcess != null)
            {
                try
                {
                    _CallFrom.Invoke(_ShowProcess, new object[] { progress });
                }
                catch { }
            }
            return !_CancelUpdate;
        }
        /// <summary>
        /// Returns 0 for a null or empty name, the byte length for an existing file, and 1 for any
        /// other path.
        /// </summary>
        public long GetFileSize(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return 0;
            }
            if (System.IO.File.Exists(fileName))
            {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
                return fInfo.Length;
            }
            return 1;
        }

        /// <summary>
        /// Starts an executable hidden, without the shell, with standard output redirected and
        /// toPath, created if needed, as the working folder. With waitExit false it returns true
        /// right after starting; otherwise it reads all output before WaitForExit, which keeps a
        /// full output buffer from blocking the child. It returns false only when starting or
        /// reading throws.
        /// </summary>
        public bool ExcuteExe(string targetPath, string toPath, bool waitExit)
        {
            if (!System.IO.Directory.Exists(toPath))
            {
                System.IO.Directory.CreateDirectory(toPath);
            }
            string result = "";
            try
            {
                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(targetPath);
                psi.RedirectStandardOutput = true;
                psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                psi.UseShellExecute = false;
                psi.WorkingDirectory = toPath;
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi);
                System.IO.StreamReader ss = p.StandardOutput;
                if (!waitExit)
                    return true;
                string output = ss.ReadToEnd();
                p.WaitForExit();
                try
                {
                    if (p.HasExited)
                    {
                        string ret = output;
                        result = ret;
                    }
                    p.Close();
                }
                catch
                {
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 拷贝目录及其中的文件
        /// </summary>
        /// <param name="sourceDirName">源文件夹</param>
        /// <param name="destDirName">目标文件夹</param>
        /// <param name="overWrite">是否覆盖</param>
        /// <returns>布尔值,拷贝结果,true表示拷贝成功,false表示拷贝失败</returns>
        private bool CopyDirectory(string sourceDirName, string destDirName, bool overWrite)
        {
            // Copies files first, then recurses into subfolders; the first failing copy or folder
            // creation returns false and leaves what was copied so far. A missing source folder is
            // logged and gives false, which the upgrade treats as a failed step.
            System.IO.DirectoryInfo sourceDir = new System.IO.DirectoryInfo(sourceDirName);
            if (!sourceDir.Exists)
            {
                Record(sourceDirName, "", "Copy", false, "原文件夹不存在");
                return false;
            }
            System.IO.DirectoryInfo[] dirs = sourceDir.GetDirectories();
            if (!System.IO.Directory.Exists(destDirName))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(destDirName);
                }
                catch (Exception e)
                {
                    _LastError = e.ToString();
                    Record(destDirName, "", "Create", false, e.ToString());
                    return false;
                }
                Record(destDirName, "", "Create", true, "");
            }
            System.IO.FileInfo[] fileInfos = sourceDir.GetFiles();
            foreach (System.IO.FileInfo file in fileInfos)
            {
                string filePath = System.IO.Path.Combine(destDirName, file.Name);
                if (!CopyFile(file.FullName, filePath, overWrite))
                {
                    return false;
                }
            }
            foreach (System.IO.DirectoryInfo subDir in dirs)
            {
                string path = System.IO.Path.Combine(destDirName, subDir.Name);
                if (!CopyDirectory(subDir.FullName, path, overWrite))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 删除目录及其中的文件
        /// </summary>
        /// <param name="dirName">文件夹名</param>
        /// <returns>布尔值,删除结果,true表示删除成功,false表示删除失败</returns>
        private bool DelDirectory(string dirName)
        {
            // A folder that doesn't exist counts as deleted; a delete that throws is logged and
            // gives false.
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(dirName);
            if (!dir.Exists)
                return true;

            try
            {
                dir.Delete(true);
            }
            catch (Exception e)
            {
                Record(dir.FullName, "", "Delete", false, e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// 拷贝文件到指定目录
        /// </summary>
        /// <param name="sourceFile">原文件</param>
        /// <param name="toFile">目标文件</param>
        /// <param name="overWrite">是否覆盖</param>
        /// <returns>布尔值,拷贝结果,true表示拷贝成功,false表示拷贝失败</returns>
        private bool CopyFile(string sourceFile, string toFile, bool overWrite)
        {
            // A missing source is logged and fails. With overWrite false an existing target counts
            // as success without copying; once past that check, File.Copy always overwrites.
            if (!System.IO.File.Exists(sourceFile))
            {
                Record(sourceFile, "", "Copy", false, "原文件不存在");
                return false;
            }
            if (!overWrite && System.IO.File.Exists(toFile))
            {
                return true;
            }
            try
            {
                System.IO.File.Copy(sourceFile, toFile, true);
            }
            catch (Exception e)
            {
                _LastError = e.ToString();
                Record(sourceFile, toFile, "Copy", false, e.ToString());
                return false;
            }
            Record(sourceFile, toFile, "Copy", true, "");
            return true;
        }
        /// <summary>
        /// 将一个文件夹或文件夹内的所有文件改为另外一个名称
        /// </summary>
        /// <param name="oldDirName">原文件名</param>
        /// <param name="newDirName">理文件名</param>
        /// <param name="overWrite">是否覆盖</param>
        /// <returns>布尔值,true移动成功,false移动失败</returns>
        private bool ReNameDir(string oldDirName, string newDirName, bool overWrite)
        {
            // A missing source folder is logged and gives false, which is how RollbackOption skips
            // backups that were never made. With overwrite true an existing target is deleted
            // first; Move failures are logged and give false.
            if (!System.IO.Directory.Exists(oldDirName))
            {
                Record(oldDirName, "", "ReName", false, "原文件夹不存在");
                return false;
            }
            if (System.IO.Directory.Exists(newDirName))
            {
                if (overWrite)
                {
                    DelDirectory(newDirName);
                }
                else
                {
                    return false;
                }
            }
            try
            {
                System.IO.Directory.Move(oldDirName, newDirName);
            }
            catch (Exception e)
            {
                _LastError = e.ToString();
                Record(oldDirName, newDirName, "ReNameDir", false, e.ToString());
                return false;
            }
            Record(oldDirName, newDirName, "ReNameDir", true, "");
            return true;

        }
        /// <summary>
        /// 将一个文件修改为另外一个名称
        /// </summary>
        /// <param name="oldFileName">原文件名</param>
        /// <param name="newFileName">理文件名</param>
        /// <param name="overWrite">是否覆盖</param>
        /// <returns>布尔值,true移动成功,false移动失败</returns>
        private bool ReNameFile(string oldFileName, string newFileName, bool overWrite)
        {
            // Same rules as ReNameDir for files: a missing source is logged and fails, and an
            // existing target is deleted when overwrite is true and makes the call return false
            // otherwise.
            if (!System.IO.File.Exists(oldFileName))
            {
                Record(oldFileName, "", "ReName", false, "原文件不存在");
                return false;
            }
            if (System.IO.File.Exists(newFileName))
            {
                if (overWrite)
                {
                    System.IO.File.Delete(newFileName);
                }
                else
                {
                    return false;
                }
            }
            try
            {
                System.IO.File.Move(oldFileName, newFileName);
            }
            catch (Exception e)
            {
                _LastError = e.ToString();
                Record(oldFileName, newFileName, "ReNameFile", false, e.ToString());
                return false;
            }
            Record(oldFileName, newFileName, "ReNameFile", true, "");
            return true;
        }
        /// <summary>
        /// 移除文件
        /// </summary>
        /// <param name="fileName">文件的路径</param>
        /// <returns>布尔值</returns>
        public bool DelFile(string fileName)
        {
            // An absent file counts as deleted; a failed delete keeps its text in _LastError and
            // is logged.
            if (!System.IO.File.Exists(fileName))
            {
                return true;
            }
            try
            {
                System.IO.File.Delete(fileName);
            }
            catch (Exception e)
            {
                _LastError = e.ToString();
                Record(fileName, "", "DeleteFile", false, e.ToString());
                return false;
            }
            Record(fileName, "", "DeleteFile", true, "");
            return true;
        }
        private void Record(string fromPath, string toPath, string option, bool result, string msg)
        {
            // Only failures are written: each becomes one line in Update.log under BaseDirectory,
            // appended to the file or creating it; if the log can't be opened the entry is dropped
            // without notice.
            string fileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Update.log");
            System.IO.FileStream fs;
            if (result)
            {
                return;
            }
            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    fs = System.IO.File.Open(fileName, System.IO.FileMode.Append);
                }
                else
                {
                    fs = System.IO.File.Open(fileName, System.IO.FileMode.CreateNew);
                }
            }
            catch
            {
                return;
            }
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
            sw.Write("{0} \r\n", "<LocalUpFile DataTime=" + DateTime.Now.ToString() + ",FromPath=" + fromPath + ",ToPath=" + toPath + ",Option=" + option + ",Result=" + result.ToString() + ",Message=" + msg + " />");
            sw.Flush();
            fs.Flush();
            fs.Close();
        }
        #endregion
    }
}
