/*
 * Upgrades a site's local files and its server copy to the template under
 * Data\Templates\Sites\System\Empty, and reads site versions from several sources. A caller builds
 * one instance with a form, progress and status callbacks and three flags; UpdateEClientWeb
 * renames live items to "#…Back" backups and copies the template, UpdateEServerWeb asks the update
 * service to upgrade the server and polls its status, and CheckUpdated then runs CommitOption to
 * merge saved Web.Config settings, delete backups and store the version. RollbackOption renames
 * backups back locally and over FTP. Callbacks run through the form's Invoke, and every progress
 * call returns false once _CancelUpdate is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;

using Shove;
using Shove._Web;
using SolteVex.SystemForms;
using System.IO.Compression;
using Shove._IO;
using Shove._Net.Ftp;
using SolteVex.Web.UI.WebControls;
using SolteVex.MessageClient;
using File = System.IO.File; // Shove._IO.File is visible to SolteVex too: a bare File here is System.IO.File

namespace SolteVex.PublicClass
{
    /// <summary>
    /// 升级类
    /// </summary>
    public class UpgradeClass
    {
        /// <summary>
        /// 获取网站版本类型的错误信息
        /// </summary>
        public enum  GetVersionErrorMsg:int 
        {
            /// <summary>
            /// 无错误
            /// </summary>
            NONE,
            /// <summary>
            /// 无站点ID
            /// </summary>
            无网站ID,
            /// <summary>
            /// 无可用信息
            /// </summary>
            无可用信息,
            /// <summary>
            /// 连接失败
            /// </summary>
            连接失败,
            /// <summary>
            /// 无网站文件
            /// </summary>
            无网站文件,
            /// <summary>
            /// 获取版本号失败
            /// </summary> 
            获取版本失败,
            /// <summary>
            /// 网站文件损坏
            /// </summary>
            网站文件损坏,
            /// <summary>
            /// 传输失败
            /// </summary>
            传输失败,
            /// <summary>
            /// 无FTP信息
            /// </summary>
            无FTP信息,
            /// <summary>
            /// 连接FTP失败
            /// </summary>
            连接FTP失败
        }
        /// <summary>
        /// 获取网站版本类型的错误信息
        /// </summary>
        public enum GetVersionErrorByURL : int
        {
            /// <summary>
            /// 无错误
            /// </summary>
            NONE,
            /// <summary>
            /// 无站点ID
            /// </summary>
            无网站ID,
            /// <summary>
            /// 无域名
            /// </summary>
            无网站域名,
            /// <summary>
            /// 获取版本失败
            /// </summary> 
            获取版本失败,  
            /// <summary>
            /// 通过帮助文件获得的版本无效
            /// </summary>
            无效的网站版本
        }
        /// <summary>
        /// 版本号说明
        /// </summary>
        public enum VersionMsg:int
        {
            /// <summary>
            /// 无错误
            /// </summary>
            NONE,
            /// <summary>
            /// 无效的网站版本。 参数为空或 为 "-3"
            /// </summary>
            无效的网站版本
        }
        #region 返回码
        /// <summary>
        /// 返回码
        /// </summary>
        public enum ReturnCode
        {
            /// <summary>
            /// 成功
            /// </summary>
            完成=1,
            /// <summary>
            /// 成处理中
            /// </summary>
            进行中=2,
            /// <summary>
            /// 失败
            /// </summary>
            失败=3
        }
        #endregion
        /// <summary>
        /// 升级的线程对象
        /// </summary>
        ThreadUpdate _ThreadUpdateETerrace;
        /// <summary>
        /// 显示升级进度
        /// </summary>
        /// <param name="process">进度</param>
        public delegate void ShowProcess(Double process);
        /// <summary>
        /// Progress sink used by ShowProgress through _CallFrom.Invoke with a fraction such as 0.6
        /// for step 3 of 5; when null, nothing is shown but ShowProgress still answers the cancel
        /// check.
        /// </summary>
        private ShowProcess _ShowProcess;
        /// <summary>
        /// 显示升级状态
        /// </summary>
        /// <param name="state">状态</param>
        public delegate void ShowState(String state);
        /// <summary>
        /// Status text sink used by ShowStat through _CallFrom.Invoke; null turns status display
        /// off.
        /// </summary>
        private ShowState _ShowState;
        /// <summary>
        /// 出发地
        /// </summary>
        System.Windows.Forms.Form _CallFrom;
        /// <summary>
        /// 是否升级终端
        /// </summary>
        bool _UpdateTerrace;
        /// <summary>
        /// 是否升级本地网站
        /// </summary>
        bool _UpdateLocalWeb;
        /// <summary>
        /// 是否升级服务端网站
        /// </summary>
        bool _UpdateServerWeb;
        /// <summary>
        /// 用以终止升级
        /// </summary>
        bool _CancelUpdate;
        /// <summary>
        /// 用以确定是否回滚升级
        /// </summary>
        bool _Rollback;
        /// <summary>
        /// 升级终端是否成功
        /// </summary>
        bool _UpTerraceSucess;
        /// <summary>
        /// 升级本地101文件是否成功
        /// </summary>
        bool _UpLocalWebSucess;
        /// <summary>
        /// 升级服务端101文件是否成功
        /// </summary>
        bool _UpServerWebSucess;
        /// <summary>
        /// 是否终止请求
        /// </summary>
        public static bool isFinish;
        /// <summary>
        /// Gate for the server branch of both CommitOption overloads, which upload the project file
        /// and a merged Web.Config over FTP and delete the server backups; it is false on a new
        /// instance.
        /// </summary>
        bool isFptUpDate;//是否是FPT升级
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callFrom">触发者</param>
        /// <param name="showProcess">显示升级进度的回调函数</param>
        /// <param name="showState">显示升级进度的回调函数</param>
        /// <param name="updateTerrace">是否升级终端</param>
        /// <param name="updateLocalWeb">是否升级本地网站</param>
        /// <param name="updateServerWeb">是否升级服务端网站（如果存在）</param>
        public UpgradeClass(
            System.Windows.Forms.Form callFrom, 
            ShowProcess showProcess, 
            ShowState showState, 
            bool updateTerrace, 
            bool updateLocalWeb, 
            bool updateServerWeb
            )
        {
            // Only stores the arguments; nothing is checked, so a null form with callbacks shows
            // up only as swallowed Invoke failures in ShowStat and ShowProgress.
            _CallFrom = callFrom;
            _ShowProcess = showProcess;
            _ShowState = showState;
            _UpdateTerrace = updateTerrace;
            _UpdateLocalWeb = updateLocalWeb;
            _UpdateServerWeb = updateServerWeb;
        }
        /// <summary>
        /// 是否终止升级
        /// </summary>
        public bool CancelUpdate
        {
            // Setting true, from the UI or by RollbackOption, makes the next ComputeProgress or
            // ShowProgress return false, and the running update stops at that step.
            set
            {
                _CancelUpdate = value;
            }
            get
            {
                return _CancelUpdate;
            }
        }
        /// <summary>
        /// 浏览版本
        /// </summary>
        public string SiteVersion { get; set; }
        /// <summary>
        /// Last exception text from the file helpers, or the first FTP error message when a
        /// commit's upload loop gives up; nothing in this class clears it.
        /// </summary>
        private string _LastError = "";
        /// <summary>
        /// 上一个错误
        /// </summary>
        public string LastError
        {
            get { return _LastError; }
            
        }
        /// <summary>
        /// Prefix of the status line RollbackOption shows; the commit upload loops replace it with
        /// "FTP传输错误" before giving up.
        /// </summary>
        private string _ShowErrorMessage = "升级中出现异常错误";
        /// <summary>
        /// 相应升级终端
        /// </summary>
        public bool UpTerraceSucess
        {
            set { _UpTerraceSucess = value; }
        }
        /// <summary>
        /// 返回是否回滚完毕
        /// </summary>
        public bool Rollbacked
        {
            get{return _Rollback;}
        }
           //获取升级进度
        private long GetUpdateProgress()
        {
            // Asks the update service how the server upgrade is going: posts action 400 with user,
            // site and SiteVersion, polls the reply and returns its result as a number.
            // UpdateEServerWeb reads 完成 (1) as done, 进行中 (2) as keep waiting and anything else as
            // failure; every failure here, from a bad site to a missing reply or an exception, is
            // logged and returns 失败 (3).
            try
            {
                long t_site_Id = long.Parse(PublicValue.nowSite.SiteId);
                Sites sites = Sites.GetSiteInformationByUnifyId(t_site_Id, PublicValue.currentLoginedUser.ID);
                // A missing site or a negative UnifyId is logged with the id and ends as 失败
                // without any request.
                if (sites == null || sites.UnifyId < 0)
                {
                    PublicFunction.Record("获取站点升级状态异常", "站点ID错误:" + t_site_Id);
                    return (long)ReturnCode.失败;
                }

                // SortedDictionary orders the fields by key; site_version carries whatever
                // SiteVersion was set to before the call.
                SortedDictionary<string, string> sortedDictionaryPostString = new SortedDictionary<string, string>();
                sortedDictionaryPostString.Add("action", "400");
                sortedDictionaryPostString.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
                sortedDictionaryPostString.Add("site_id", sites.UnifyId.ToString());

                // 加入用户传递的参数
                sortedDictionaryPostString.Add("site_version", SiteVersion);
                string payUrl = AppConfig.SiteUpDateUrl;
                if (string.IsNullOrEmpty(payUrl))
                {
                    payUrl = "http://update.example/Service/GeteWay.aspx";
                }

                SendPost email = new SendPost();
                // SendPostInfo gets 10000 ms, while the loop below polls XmlDoc only 30 times 100
                // ms apart, about 3 s, and a reply still null then counts as 失败.
                email.SendPostInfo(sortedDictionaryPostString, payUrl, SendPost.PayConfig_Key, 10000);
                XmlDocument xmlDoc = null;
                int waitCount = 30;
                while (xmlDoc == null && waitCount-- > 0)
                {
                    xmlDoc = email.XmlDoc;
                    // DoEvents lets pending window messages run between polls, so the form stays
                    // responsive while this loop waits.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }

                if (xmlDoc == null)
                {
                    PublicFunction.Record("获取站点升级状态异常", "获取升级进度为NULL");
                    return (long)ReturnCode.失败;
                }
                // SelectSingleNode gives null when eplus/head/result or description is missing, so
                // InnerText throws and the catch returns 失败.
                string result = xmlDoc.SelectSingleNode("eplus/head/result").InnerText;
                string description = xmlDoc.SelectSingleNode("eplus/head/description").InnerText;
                if (string.IsNullOrEmpty(result) && _Convert.StrToLong(result, (long)ReturnCode.失败) == (long)ReturnCode.失败)
                {
                    PublicFunction.Record("获取站点升级状态异常", description);
                    return (long)ReturnCode.失败;
                }
                // StrToLong falls back to 失败 (3) for text that isn't a number: "2" gives 进行中, "1"
                // gives 完成, "abc" gives 3.
                return _Convert.StrToLong(result, (long)ReturnCode.失败);

            }
            catch (Exception error)
            {
                PublicFunction.Record("获取站点升级状态异常", error.Message);
                return (long)ReturnCode.失败;
            }

        }

        private static string GetRemoteWebVersionByHttp(out GetVersionErrorMsg erMsg)
        {
            // Posts action 402 with site, user and a yyyyMMddHHmmss timestamp and returns the
            // reply's description as the version text. On a failed result the description is still
            // returned, now with 获取版本失败, so callers must check erMsg or the text's format; an
            // exception or a missing reply returns "" with 获取版本失败.
            try
            {
                erMsg = GetVersionErrorMsg.NONE;
                if (PublicValue.nowSite.SiteId == "-1" || string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
                {
                    erMsg = GetVersionErrorMsg.无网站ID;
                    
                }
                // A non-numeric SiteId makes long.Parse throw, and the catch turns that into
                // 获取版本失败 with "".
                long t_site_Id = long.Parse(PublicValue.nowSite.SiteId);
                Sites sites = Sites.GetSiteInformationByUnifyId(t_site_Id, PublicValue.currentLoginedUser.ID);
                // A missing site or a negative UnifyId ends the lookup before any request is sent.
                if (sites == null || sites.UnifyId < 0)
                {
                    erMsg = GetVersionErrorMsg.无网站ID;
                    return "";
                }
                SortedDictionary<string, string> sortedDictionaryPostString = new SortedDictionary<string, string>();
                sortedDictionaryPostString.Add("action", "402");
                sortedDictionaryPostString.Add("site_id", sites.UnifyId.ToString());
                // 加入用户传递的参数
                sortedDictionaryPostString.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
                sortedDictionaryPostString.Add("expire_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                string payUrl = AppConfig.SiteUpDateUrl;
                if (string.IsNullOrEmpty(payUrl))
                {
                    payUrl = "http://update.example/Service/GeteWay.aspx";
                }

                SendPost email = new SendPost();
                // The reply is polled 30 × 100 ms, about 3 s, even though SendPostInfo is given
                // 10000 ms.
                email.SendPostInfo(sortedDictionaryPostString, payUrl, SendPost.PayConfig_Key, 10000);
                XmlDocument xmlDoc = null;
                int waitCount = 30;
                while (xmlDoc == null && waitCount-- > 0)
                {
                    xmlDoc = email.XmlDoc;
                    // DoEvents keeps window messages flowing while the loop waits for the reply.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }

                if (xmlDoc == null)
                {
                    erMsg = GetVersionErrorMsg.获取版本失败;
                    return "";
                }
                string result = xmlDoc.SelectSingleNode("eplus/head/result").InnerText;
                string description = xmlDoc.SelectSingleNode("eplus/head/description").InnerText;
                // Failure means an empty result or one parsed below 0, with non-numbers parsing to
                // -1; "0" and "1" both count as success.
                if (string.IsNullOrEmpty(result) || _Convert.StrToLong(result, -1) < 0)
                {
                    erMsg = GetVersionErrorMsg.获取版本失败;
                    if (!string.IsNullOrEmpty(description))
                    {
                        return description;
                    }
                    return "";
                }
                else
                {
                    return description;
                }
            }
            catch
            {
            }
            erMsg = GetVersionErrorMsg.获取版本失败;
            return "";

        }
        /// <summary>
        /// 获取指定站点的版本信息
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>
        /// 正确值:XXXX,5.1
        /// 错误值:
        /// "" :是网站错误
        /// </returns>
        public static string GetRemoteWebVersion(out GetVersionErrorMsg erMsg)
        {
            // Keeps the HTTP reply only if its second comma field is a number above 0, such as
            // "5.1,510"; "5.1,-100", a bare "5.1" or an error text fall through to the FTP lookup,
            // whose code replaces erMsg.
            string httpVer = GetRemoteWebVersionByHttp(out erMsg);
            if (!string.IsNullOrEmpty(httpVer))
            {
                string[] strs = httpVer.Split(',');
                if (strs != null && strs.Length > 1 && _Convert.StrToLong(strs[1].ToString(), -1) > 0)
                {
                    return httpVer;
                }
            }
            return GetRemoteWebVersionByFtp(out erMsg);
        }
        /// <summary>
        /// 获取远程网站的版本
        /// </summary>
        /// <param name="erMsg">获取错误的信息</param>
        /// <returns>获取的版本信息，例如：XXXXX,5.10</returns>
        private static string GetRemoteWebVersionByFtp(out GetVersionErrorMsg erMsg)
        {
            // Reads the version from the project file on the site's FTP server: "<Name>.eims"
            // first, else "<Name>.ienproj", downloaded into BaseDirectory\Temp and read for
            // Project/@siteBuilderVersion. The copy stays in Temp, where the server branch of
            // CommitOption reads it. Each return path that has a client disposes it.
            FtpClass ftp = null;
            try
            {
                erMsg = GetVersionErrorMsg.NONE;
                string version = "";
                if (PublicValue.nowSite.SiteId == "-1" || string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
                {
                    erMsg = GetVersionErrorMsg.无网站ID;
                }
                long t_site_Id = long.Parse(PublicValue.nowSite.SiteId);
                Sites sites = Sites.GetSiteInformationByUnifyId(t_site_Id, PublicValue.currentLoginedUser.ID);
                if (sites == null)
                {
                    erMsg = GetVersionErrorMsg.无网站ID;
                }
                else if (string.IsNullOrEmpty(sites.FtpIp)
                    || string.IsNullOrEmpty(sites.FtpUser)
                    || string.IsNullOrEmpty(sites.FtpPass))
                {
                    erMsg = GetVersionErrorMsg.无可用信息;
                }
                else
                {
                    string fileName = sites.Name + ".eims";
                    // The task tag is "GetVersion_" plus the lowercase MD5 of unify id, host,
                    // user, password and port, so the same site and credentials give the same tag.
                    string taskName = "GetVersion_" + Security.
                        MD5(sites.UnifyId.ToString() + sites.FtpIp + sites.FtpUser + sites.FtpPass + sites.FtpPort.ToString()).ToLower();
                    ftp = new FtpClass(
                        taskName,
                        sites.FtpIp,
                        sites.FtpPort,
                        sites.FtpRootDir,
                        sites.FtpUser,
                        sites.FtpPass,
                        true);
                    if (!ftp.ConnectSucess)
                    {
                        erMsg = GetVersionErrorMsg.连接失败;
                    }
                    else
                    {
                        // The code treats -1 as a failed check, tried once more, and 0 as file
                        // absent; two -1 results in a row give 传输失败.
                        int index = ftp.FileExists(fileName);
                        if (index == -1)
                        {
                            index = ftp.FileExists(fileName);
                        }
                        if (index == -1)
                        {
                            erMsg = GetVersionErrorMsg.传输失败;
                        }
                        else
                        {
                            if (index == 0)
                            {
                                // The older project extension is checked only when "<Name>.eims"
                                // is absent; 0 gives 无网站文件 and -1 gives 获取版本失败, both returning "".
                                fileName = sites.Name + ".ienproj";
                                index = ftp.FileExists(fileName);
                                if (index == 0)
                                {
                                    erMsg = GetVersionErrorMsg.无网站文件;
                                    if(ftp!=null)
                                    {
                                        ftp.Dispose();
                                    }
                                    return "";
                                }
                                else if (index == -1)
                                {
                                    erMsg = GetVersionErrorMsg.获取版本失败;
                                    if (ftp != null)
                                    {
                                        ftp.Dispose();
                                    }
                                    return "";
                                }
                            }
                            // Temp is created on demand, and a stale copy of the file is deleted
                            // first so the File.Exists check after the download reflects this
                            // download; a failed delete is ignored.
                            string downPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
                            if (!Directory.Exists(downPath))
                            {
                                Directory.CreateDirectory(downPath);
                            }
                            if (File.Exists(Path.Combine(downPath, fileName)))
                            {
                                try
                                {
                                    File.Delete(Path.Combine(downPath, fileName));
                                }
                                catch
                                {
                                }
                            }
                            // The leading slash addresses the file from the FTP root; a false
                            // result or a missing local file afterwards both give 获取版本失败.
                            if (!ftp.ChokeDownFile("/" + fileName, Path.Combine(downPath, fileName)))
                            {
                                erMsg = GetVersionErrorMsg.获取版本失败;
                            }
                            else
                            {
                                if (!File.Exists(Path.Combine(downPath, fileName)))
                                {
                                    erMsg = GetVersionErrorMsg.获取版本失败;
                                    if (ftp!=null)
                                    {
                                        ftp.Dispose();
                                    }
                                    return "";
                                }
                                ftp.Dispose();

                                fileName = Path.Combine(downPath, fileName);
                                XmlDocument xmlDoc = new XmlDocument();
                                xmlDoc.Load(fileName);
                                // The indexer yields null without a Project element, so the cast
                                // gives null and the file counts as 网站文件损坏; a file that isn't XML
                                // throws into the catch.
                                XmlElement xmlElement = xmlDoc.GetElementsByTagName("Project")[0] as XmlElement;
                                if (xmlElement == null)
                                {
                                    erMsg = GetVersionErrorMsg.网站文件损坏;
                                    if (ftp != null)
                                    {
                                        ftp.Dispose();
                                    }
                                    return "";
                                }
                                string builderVersion = "";
                                if (xmlElement.HasAttribute("siteBuilderVersion"))
                                {
                                    builderVersion = xmlElement.GetAttribute("siteBuilderVersion");
                                }
                                xmlDoc = null;
                                // Normalizing: a value with a dot, such as "5.1,510", is returned
                                // as is; an empty or missing one becomes "3.1.0,-100"; "1,2"
                                // becomes "3.1.2,-100". GetVersionBySiteBuilderVersion returns
                                // -100 for the last two.
                                if(builderVersion.Contains("."))
                                {
                                    version=builderVersion;
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(builderVersion))
                                    {
                                        version = "3.1.0,-100";
                                    }
                                    else
                                    {
                                        version = "3." + builderVersion.Replace(",", ".") + ",-100";
                                    }
                                }
                                return version;
                            }
                        }
                    }
                }
                // Reached after a failure code was set in the branches above that don't return on
                // their own.
                if (ftp != null)
                {
                    ftp.Dispose();
                }
                return "";
            }
            catch
            {
                if (ftp != null)
                {
                    ftp.Dispose();
                }
                // Any exception, from parsing the id, from the FTP client or from Load, reports
                // 获取版本失败 with "".
                erMsg = GetVersionErrorMsg.获取版本失败;
                return "";
            }
        }
        /// <summary>
        /// 通过FTP方式获取远程网传信息
        /// </summary>
        /// <param name="siteId"> 站点id</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public static string GetRemoteWebVersion(long siteId, out GetVersionErrorByURL erMsg)
        {
            // Reads the version from the running site: fetches <Url>/Admin/Others/BankOfHelp.aspx,
            // splits the body on '|' and returns the third field when it has a comma and
            // GetVersionBySiteBuilderVersion finds a positive number in it. Example: "a|b|5.1,510"
            // returns "5.1,510"; "a|b|5.1" gives 无效的网站版本; a body with fewer than three fields
            // gives 获取版本失败. Every failure returns "".
            erMsg = GetVersionErrorByURL.NONE;
            Sites sites = Sites.GetSiteInformationByUnifyId(siteId,  PublicValue.currentLoginedUser.ID);
            if (sites == null)  
            {
                erMsg = GetVersionErrorByURL.无网站ID;
                return string.Empty;
               
            }



            if (string.IsNullOrEmpty(sites.Url.Trim()))
            {
                erMsg = GetVersionErrorByURL.无网站域名;  
                
                }
            try

            { 
            string  url = (sites.Url.ToLower().StartsWith("http://") || sites.Url.ToLower().StartsWith("https://")) ? sites.Url : "http://" + sites.Url;

            // Trailing slashes are trimmed so the page path joins the address with exactly one
            // slash.
            string  eTerraceVersion = FrmDeskSiteAdmin.GetURlHTML(url.TrimEnd('/') + "/Admin/Others/BankOfHelp.aspx");

            if (eTerraceVersion.Trim() == "") { erMsg = GetVersionErrorByURL.获取版本失败; return string.Empty; }

            string[] strNoCacheKey = eTerraceVersion.Split('|');

            // Fewer than three fields set 获取版本失败 and fall through to the final empty return.
            if (strNoCacheKey == null || strNoCacheKey.Length <= 2)
            {
                erMsg = GetVersionErrorByURL.获取版本失败;
            }
            else
            {
                if (strNoCacheKey[2].Split(',').Length > 1 )
                {
                    VersionMsg erMsgVersion;
                    if (GetVersionBySiteBuilderVersion(strNoCacheKey[2], out erMsgVersion) <= 0)
                    {
                        erMsg = GetVersionErrorByURL.无效的网站版本;
                        return string.Empty;
                    }
                    return strNoCacheKey[2];
                }
                else
                {
                    erMsg = GetVersionErrorByURL.无效的网站版本;
                }

            }

        }

        catch (Exception) { erMsg = GetVersionErrorByURL.获取版本失败; }

        return string.Empty;
        }
        /// <summary>
        /// 获取服务端的版本信息
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public static string GetServerLastVersion(out string erMsg)
        {
            // Asks messageLogics for update information about the console's version_num and
            // returns the first ref value; a negative result sets erMsg but still returns whatever
            // that value holds.
            erMsg = "";
            string version = "";
            string updateFileInfo = "";//版本信息
            string sequence = "";
            //更新前再次获取在线信息
            long resultValue = PublicValue.messageLogics.get_update_information(PublicValue.systemConfig.version_num, ref version, ref updateFileInfo, ref sequence);
            if (resultValue < 0)
            {
                erMsg = "获取版本失败!";
                return version;
            }
            return version;
        }
        /// <summary>
        /// 获取服务端的版本信息
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public static string GetSiteServerLastVersion(out string erMsg)
        {
            // Same query through get_update_information_db; CheckThreeVersionEquals compares the
            // remote site version with the second field of its result.
            erMsg = "";
            string version = "";
            string updateFileInfo = "";//版本信息
            string sequence = "";
            //更新前再次获取在线信息
            long resultValue = PublicValue.messageLogics.get_update_information_db(PublicValue.systemConfig.version_num, ref version, ref updateFileInfo, ref sequence);
            if (resultValue < 0)
            {
                erMsg = "获取版本失败!";
                return version;
            }
            return version;
        }
        /// <summary>
        /// 获得升级文件名（UpdatePacker）
        /// </summary>
        public static string GetUpdatePacherName()
        {
            // Turns the update XML into a DataTable, picks a random row and places the file-name
            // part of its update_filename under the console's Update folder, e.g.
            // "packs/Up510.zip" gives "<BaseDirectory>Update\Up510.zip". A failed call, an empty
            // table or an empty file name gives "".
            string version = "";
            string updateFileInfo = "";//版本信息
            string sequence = "";
            long resultValue = PublicValue.messageLogics.get_update_information(PublicValue.systemConfig.version_num, ref version, ref updateFileInfo, ref sequence);
            if (resultValue < 0)
            {
                return "";
            }
            DataTable serverUpdateInformation = Shove._Convert.XMLToDataTable(updateFileInfo);
            if (serverUpdateInformation == null || serverUpdateInformation.Rows.Count==0)
            {
                return "";
            }
            Random r = new Random();
            // Next's upper bound is exclusive, so the index stays in 0..Count-1; with several
            // rows, repeated calls can pick different packages.
            int index = r.Next(0, serverUpdateInformation.Rows.Count);
            string oldpath = serverUpdateInformation.Rows[index]["update_filename"].ToString();
            if (string.IsNullOrEmpty(oldpath))
            {
                return "";
            }
            FileInfo fiOld = new FileInfo(oldpath);
            // BaseDirectory, which ends with a separator, is joined to "Update" by plain
            // concatenation before Combine adds the file name.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory+"Update", fiOld.Name);
        }
        /// <summary>
        /// 检查三方的版本是否一致
        /// </summary>
        /// <returns>是否一致</returns>
        public static bool CheckThreeVersionEquals(out GetVersionErrorMsg erMsg)
        {
            // Makes up to three comparisons of second comma fields, and any mismatch gives false:
            // for a site with a local folder, version_num against client_server_version_num; and,
            // when the remote site version is not empty, that version against
            // GetSiteServerLastVersion's result and against the site's stored SiteBuilderVersion.
            // Example: stored "5.1,510" with remote "5.1,509" gives false. A missing site gives
            // false; erMsg comes from GetRemoteWebVersion.
            erMsg = GetVersionErrorMsg.NONE;
           
            string webServer = string.Empty;
            string localWebBuilderVersion = "";//本地网站的版本
            string localSocketVersion = "";//本地Socket的版本
            string localBuilderVersion = "";//本地网站生成器的版本
            string remoteWebBuilderVersion = string.Empty;
            string remoteSocketVersion = "";//远程服务端网站的版本
            bool allEquals = true;
            // Convert.ToInt64 throws on an empty or non-numeric SiteId, and nothing in this method
            // catches it.
            long t_site_Id = Convert.ToInt64(PublicValue.nowSite.SiteId);
            Sites sites = Sites.GetSiteInformationByUnifyId(t_site_Id, PublicValue.currentLoginedUser.ID);
            if (sites == null)
            {
                return false;            
            }
            try
            {
                // Both lookups share one try: a stored SiteBuilderVersion without a comma throws
                // on [1] before GetSiteServerLastVersion is called, leaving remoteSocketVersion
                // "", which then differs from any non-empty remote version.
                localWebBuilderVersion = sites.SiteBuilderVersion.Split(',')[1];
                string temp = GetSiteServerLastVersion(out webServer);
                remoteSocketVersion = temp;
                if (remoteSocketVersion.Contains(","))
                {
                    remoteSocketVersion = remoteSocketVersion.Split(',')[1];
                }
            }
            catch
            {
            }
            try
            {
                // A console version without a comma throws here and the empty catch leaves the
                // remaining field "", so two empty local fields still count as equal.
                localBuilderVersion = PublicValue.systemConfig.version_num.Split(',')[1];
                localSocketVersion = PublicValue.systemConfig.client_server_version_num.Split(',')[1];
            }
            catch
            {
            }
            
            // GetRemoteWebVersion may try HTTP and then FTP; only the second comma field is
            // compared, and an empty result skips both remote checks below, so an unreachable site
            // alone doesn't make the result false.
            string temp1 = GetRemoteWebVersion(out erMsg);
            if (temp1 != null && temp1.Contains(","))
            {
                temp1 = temp1.Split(',')[1];
            }
            remoteWebBuilderVersion = temp1;
            if (!string.IsNullOrEmpty(sites.DirectoryPath) && localBuilderVersion != localSocketVersion)
            {
                allEquals = false;
            }
            if (!string.IsNullOrEmpty(remoteWebBuilderVersion) 
                && remoteWebBuilderVersion != remoteSocketVersion)
            {
                allEquals = false;
            }
            if (!string.IsNullOrEmpty(remoteWebBuilderVersion) 
                && remoteWebBuilderVersion != localWebBuilderVersion)
            {
                allEquals = false;
            }            
            return allEquals;
        }

        /// <summary>
        /// 通过网站生成器的版本信息获取版本信息
        /// </summary>
        /// <param name="builderVersion">网站版本信息</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>如果有错误则返回-3</returns>
        public static long GetVersionBySiteBuilderVersion(string builderVersion, out VersionMsg erMsg)
        {
            // Turns a builder version string into its number: "-1" gives -1, null or "" gives -3
            // with 无效的网站版本, a value with a comma gives its second field, any other value is parsed
            // whole, and a part that doesn't parse gives -3. Examples: "5.1,510" gives 510, "510"
            // gives 510, "5.1,abc" gives -3, "3.1.0,-100" gives -100.
            erMsg = VersionMsg.NONE;
            if (builderVersion == "-1")
            {
                return -1;//无此版本生成器 [1.00,1.01]
            }
            if (string.IsNullOrEmpty(builderVersion))
            {
                erMsg = VersionMsg.无效的网站版本;
                return -3;
            }
            else
            {
                if (builderVersion.Contains(","))
                {
                    if (builderVersion.Contains(","))
                    {
                        return _Convert.StrToLong(builderVersion.Split(',')[1], -3);
                    }
                    else
                    {
                        erMsg = VersionMsg.无效的网站版本;
                        return -3;//无效的网站版本
                    }
                }
                else
                {
                    return _Convert.StrToLong(builderVersion, -3);
                }
            }
        }

        internal void UpdateClientTerrace(ThreadUpdate threadUpdate)
        {
            // Sets JumpSleep before Run so the run sees it; the status line is shown only after
            // Run returns.
            _ThreadUpdateETerrace = threadUpdate;
            _ThreadUpdateETerrace.JumpSleep = true;
            _ThreadUpdateETerrace.Run();
            ShowStat("升级中...");
        }
        /// <summary>
        /// 本地101版本文件的升级
        /// 通过移动文件的方式升级
        /// </summary>
        /// <returns>成功:true;不成功:false;</returns>
        public bool UpdateEClientWeb()
        {
            // Upgrades the site folder on disk: each live item the template replaces is first
            // renamed to a "#…Back" backup beside it, then the template folders and files are
            // copied in. A failed rename or copy calls RollbackOption and returns false; a cancel
            // seen at one of the five progress steps returns false at once.
            int maxStep = 5;
            string path = AppDomain.CurrentDomain.BaseDirectory;            

            Sites sites = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
            if (sites == null)
            {
                return false;
            }
            
            string directoryPath = sites.DirectoryPath;
            if (string.IsNullOrEmpty(directoryPath))
            {
                return false;
            }

            ShowStat("升级中...");

            // path is reused for the template root, which ends with a separator, so parts such as
            // "Admin" combine directly.
            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty\\");
            //备份站点配置
            if (File.Exists(Path.Combine(directoryPath, "Web.Config")))
                if (!ReNameFile(Path.Combine(directoryPath, "Web.Config"), Path.Combine(directoryPath, "#WebBack.Config"), true)) 
                { RollbackOption(); return false; } 
            //备份global
            if (File.Exists(Path.Combine(directoryPath, "Global.asax")))
                if (!ReNameFile(Path.Combine(directoryPath, "Global.asax"), Path.Combine(directoryPath, "#GlobalBack.asax"), true)) 
                { RollbackOption(); return false; } 
            // Each backup is attempted only when the live item exists, so absent items are skipped
            // rather than failing; overwrite true lets the rename delete a leftover backup of the
            // same name first.
            if (File.Exists(Path.Combine(directoryPath, "BuildImage.aspx")))
                if (!ReNameFile(Path.Combine(directoryPath, "BuildImage.aspx"), Path.Combine(directoryPath, "#BuildImageBack.aspx"), true)) 
                { RollbackOption(); return false; }
            if (File.Exists(Path.Combine(directoryPath, "SendMessage.aspx")))
                if (!ReNameFile(Path.Combine(directoryPath, "SendMessage.aspx"), Path.Combine(directoryPath, "#SendMessageBack.aspx"), true)) 
                { RollbackOption(); return false; }
            // The CSS backup stays in the Css folder, where RollbackOption and CommitOption look
            // for "#Control_SaleChatBack.css".
            if (File.Exists(Path.Combine(directoryPath, "Css\\Control_SaleChat.css")))
                if (!ReNameFile(Path.Combine(directoryPath, "Css\\Control_SaleChat.css"), Path.Combine(directoryPath, "Css\\#Control_SaleChatBack.css"), true))
                { RollbackOption(); return false; }
            //备份Admin
            if (Directory.Exists(Path.Combine(directoryPath, "Admin")))
                if (!ReNameDir(Path.Combine(directoryPath, "Admin"), Path.Combine(directoryPath, "#AdminBack"), true)) 
                { RollbackOption(); return false; }
            //备份Bin
            if (Directory.Exists(Path.Combine(directoryPath, "Bin")))
                if (!ReNameDir(Path.Combine(directoryPath, "Bin"), Path.Combine(directoryPath, "#BinBack"), true)) 
                { RollbackOption(); return false; }
            //备份kindEditor
            if (Directory.Exists(Path.Combine(directoryPath, "kindEditor")))
                if (!ReNameDir(Path.Combine(directoryPath, "kindEditor"), Path.Combine(directoryPath, "#kindEditorBack"), true))
                { RollbackOption(); return false; }

            //备份OnlinePay
            if (Directory.Exists(Path.Combine(directoryPath, "OnlinePay")))
                if (!ReNameDir(Path.Combine(directoryPath, "OnlinePay"), Path.Combine(directoryPath, "#OnlinePayBack"), true))
                { RollbackOption(); return false; }
            //备份jBox
            if (Directory.Exists(Path.Combine(directoryPath, "jBox")))
                if (!ReNameDir(Path.Combine(directoryPath, "jBox"), Path.Combine(directoryPath, "#jBoxBack"), true)) 
                { RollbackOption(); return false; }
            //备份m/StandardSite
            if (Directory.Exists(Path.Combine(directoryPath, "m/StandardSite")))
                if (!ReNameDir(Path.Combine(directoryPath, "m/StandardSite"), Path.Combine(directoryPath, "m/#StandardSiteBack"), true)) 
                { RollbackOption(); return false; }

            ///////////////////////////////////////////////////////
            if (!ComputeProgress(1, maxStep)) return false;
            ///////////////////////////////////////////////////////
            string[] images = Directory.GetFiles(Path.Combine(path, "Images"));
            string sourceUpateString = string.Empty;
            foreach (string image in images)
            {
                FileInfo info = new FileInfo(image);
                if (info.Name.StartsWith("logo") || info.Name.EndsWith("_logo.png"))
                {
                    sourceUpateString += "," + info.Name;

                }
                        
            }
            // The copies are nested: any copy that fails drops out of the nesting to the
            // RollbackOption at the end, while a cancel at a progress step returns false from
            // inside without it.
            if (CopyDirectory(Path.Combine(path, "Admin"), Path.Combine(directoryPath, "Admin"), true))
            {
                //////////////////////////////////////////
                if (!ComputeProgress(2, maxStep)) return false;
                //////////////////////////////////////////
                if (CopyDirectory(Path.Combine(path, "Bin"), Path.Combine(directoryPath, "Bin"), true))
                {
                    //////////////////////////////////////////
                    if (!ComputeProgress(3, maxStep)) return false;
                    //////////////////////////////////////////

                    if (CopyDirectory(Path.Combine(path, "Ashx"), Path.Combine(directoryPath, "Ashx"), true))
                    {
                        // Ueditor and kindEditor are copied only when the template has them;
                        // Ueditor has no backup, so RollbackOption leaves it as it is.
                        if (Directory.Exists(Path.Combine(path,"Ueditor")))
                        {
                            if (!CopyDirectory(Path.Combine(path,"Ueditor"),Path.Combine(directoryPath,"Ueditor"),true))
                            { RollbackOption(); return false; }
                        }
                        if (Directory.Exists(Path.Combine(path, "kindEditor")))
                        {
                            if (!CopyDirectory(Path.Combine(path, "kindEditor"), Path.Combine(directoryPath, "kindEditor"), true))
                            { RollbackOption(); return false; }
                        }
                        // The && chain stops at the first failing copy. Ashx, Js and m/Js are
                        // copied over existing files without a backup, while the others replace
                        // items renamed above; Images comes last with overWrite false, so images
                        // the site already has, such as its logos, stay.
                        if (CopyDirectory(Path.Combine(path, "m/StandardSite"), Path.Combine(directoryPath, "m/StandardSite"), true)
                            && CopyDirectory(Path.Combine(path, "Js"), Path.Combine(directoryPath, "Js"), true)
                            && CopyDirectory(Path.Combine(path, "m/Js"), Path.Combine(directoryPath, "m/Js"), true)
                            && CopyDirectory(Path.Combine(path, "OnlinePay"), Path.Combine(directoryPath, "OnlinePay"), true)
                            && CopyDirectory(Path.Combine(path, "jBox"), Path.Combine(directoryPath, "jBox"), true)
                            && CopyFile(Path.Combine(path, "Web.Config"), Path.Combine(directoryPath, "Web.Config"), true)
                            && CopyFile(Path.Combine(path, "PrecompiledApp.config"), Path.Combine(directoryPath, "PrecompiledApp.config"), true)
                            && CopyFile(Path.Combine(path, "BuildImage.aspx"), Path.Combine(directoryPath, "BuildImage.aspx"), true)
                            && CopyFile(Path.Combine(path, "SendMessage.aspx"), Path.Combine(directoryPath, "SendMessage.aspx"), true)
                            && CopyFile(Path.Combine(path, "Css\\Control_SaleChat.css"), Path.Combine(directoryPath, "Css\\Control_SaleChat.css"), true)
                            )
                        {
                              //////////////////////////////////////////
                            if (!ComputeProgress(4, maxStep)) return false;
                            //////////////////////////////////////////

                            if (CopyDirectory(Path.Combine(path, "Images"), Path.Combine(directoryPath, "Images"), false))
                            {
                                //////////////////////////////////////////
                                if (!ComputeProgress(5, maxStep)) return false;
                                //////////////////////////////////////////
                                ShowStat("完成");
                                // Read by CommitOption, which finalizes the local folder only when
                                // this is set.
                                _UpLocalWebSucess = true;
                                return true;
                            }
                        }                        
                    }
                }
            }

            //失败了 ，撤消
            RollbackOption();
            // Every failure that drops out of the nested copies ends here.
            return false;



        }
        public bool UpdateEServerWeb()
        {
            // Has the update service upgrade the server copy: up to three times it sends the
            // request (action 401) and, once accepted, polls the progress (action 400) every 2 s
            // until it reports 完成 or anything other than 进行中. 完成 sets isFinish, which also stops
            // the progress thread and the retries. The return value is the acceptance flag from
            // the last request; exceptions are logged, and nothing is rolled back here.
            long result = 2;
            try
            {
                PublicFunction.Record("升级:", "升级服务端网站文件.......");
                // isFinish is static and reset before the progress thread starts, because that
                // thread exits as soon as it sees true.
                isFinish = false;
                int MaxRequest = 3;
                // A Thread created this way is a foreground thread; it runs for at most about 60 s
                // unless isFinish ends it earlier.
                Thread updateValueThread = new Thread(new ThreadStart(thUpDateValue));
                updateValueThread.Start();
                
                ShowStat("升级中...");
                PublicFunction.Record("升级:", "调用远程接口开始.......");
                for (int i = 0; i < MaxRequest; i++)
                {
                    // A 完成 from an earlier attempt ends the retries here.
                    if (isFinish) break;
                    _UpServerWebSucess = UpdateEServerWebByLink();
                    //等待升级结果
                    while (_UpServerWebSucess)
                    {
                        // GetUpdateProgress returns 失败 on any error of its own, so a failed status
                        // request ends this attempt like a failure reported by the service.
                        result = GetUpdateProgress();
                        if (result == (long)ReturnCode.进行中)
                        {
                            Thread.Sleep(2000);
                        }
                        else if (result != (long)ReturnCode.完成)
                        {
                            PublicFunction.Record("升级:", "调用远程接口失败.......");
                            isFinish = false;
                            break;
                        }
                        else if (result == (long)ReturnCode.完成)
                        {
                            // Setting isFinish here stops both the progress thread and the outer
                            // retry loop.
                            isFinish = true;
                            break;
                        }
                    }
                }
                PublicFunction.Record("升级:", "调用远程接口结束.......");
            }
            catch (Exception e)
            {
                PublicFunction.Record("升级:", "升级服务端网站文件异常:" + e.Message);
            }
            return  _UpServerWebSucess;
        }

        /***********************  eims_3.2增加 begin********************************/

        /// <summary>
        /// 请求备份站点
        /// </summary>
        public void UpdateSiteBack()
        {
            // Asks the update service to back up the site (action 403), sending the second field
            // of server_version_num as siteversion, waits up to 15 × 2 s = 30 s for the reply and
            // writes it to Update.log through Record; the outcome is not returned. A missing site
            // or user skips the request, and a server_version_num without a comma throws out of
            // this method at Split(...)[1].
            Record("远程方法调用", "", "403", false, "备份站点开始....");

            Sites sites = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
            if (sites != null && sites.UnifyId > 0 && PublicValue.currentLoginedUser != null && PublicValue.currentLoginedUser.ID > 0)
            {
                SortedDictionary<string, string> sortedDictionaryPostString = new SortedDictionary<string, string>();
                sortedDictionaryPostString.Add("action", "403");
                sortedDictionaryPostString.Add("site_id", sites.UnifyId.ToString());
                sortedDictionaryPostString.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
                sortedDictionaryPostString.Add("siteversion", PublicValue.systemConfig.server_version_num.Split(',')[1].ToString());

              
                string payUrl = AppConfig.SiteUpDateUrl;
                if (string.IsNullOrEmpty(payUrl))
                {
                    payUrl = "http://update.example/Service/GeteWay.aspx";
                }
                SendPost email = new SendPost();

                email.SendPostInfo(sortedDictionaryPostString, payUrl, SendPost.PayConfig_Key, 1000 * 60 * 3);
                XmlDocument xmlDoc = null;
                int waitCount = 15;
                while (xmlDoc == null && waitCount-- > 0)
                {
                    xmlDoc = email.XmlDoc;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000 * 2);
                }

                if (xmlDoc != null)
                {
                    Record("远程方法调用", "", "401", false, "备份站点结束!结果:" + xmlDoc.InnerXml);

                }
                
            }

        }
        /// <summary>
        /// 通过frmLocalUpgradeConfirm的升级方式
        /// </summary>
        /// <returns></returns>
        private  bool UpdateEServerWebByLink()
        {
            // Sends the upgrade request (action 401) with site, user, timestamp and SiteVersion,
            // and returns true only when the reply's result parses to exactly 1. Result and
            // description are read from eplus/head or, failing that, from message; if either is
            // still missing the result becomes "-10000" and the text a failure message. Failures
            // show the text, wait 2.5 s and return false; exceptions are logged and return false.
            XmlNode retCode;
            XmlNode retMessage=null;
            try
            {

                //调用接收消息接口用的siteid
                Record("远程方法调用", "", "401", false, "远程方法调用开始!");

                Sites sites = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                // A missing site, a non-positive UnifyId or no logged-in user ends the call before
                // any request is sent.
                if (sites == null || sites.UnifyId <= 0 || PublicValue.currentLoginedUser == null || PublicValue.currentLoginedUser.ID <= 0)
                {
                    return false;
                }

                SortedDictionary<string, string> sortedDictionaryPostString = new SortedDictionary<string, string>();
                sortedDictionaryPostString.Add("action", "401");
                sortedDictionaryPostString.Add("site_id", sites.UnifyId.ToString());
                // 加入用户传递的参数
                sortedDictionaryPostString.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
                sortedDictionaryPostString.Add("expire_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                sortedDictionaryPostString.Add("site_version", SiteVersion);
                Record("远程方法调用", "", "401", false, "site_id:" + sites.UnifyId.ToString() +" ,user_id:" + PublicValue.currentLoginedUser.ID.ToString());
                string payUrl = AppConfig.SiteUpDateUrl;
                if (string.IsNullOrEmpty(payUrl))
                {
                    payUrl = "http://update.example/Service/GeteWay.aspx";
                }
                
                SendPost email = new SendPost();
                
                 // SendPostInfo gets three minutes, while the loop below polls XmlDoc 15 times 2 s
                 // apart, about 30 s, before treating the call as unanswered.
                 email.SendPostInfo(sortedDictionaryPostString, payUrl, SendPost.PayConfig_Key, 1000*60*3);
                XmlDocument xmlDoc=null;
                 int waitCount = 15;
                 while (xmlDoc == null && waitCount-- > 0)
                 {
                     xmlDoc = email.XmlDoc;
                     Application.DoEvents();
                     System.Threading.Thread.Sleep(1000 * 2);
                 }
            
                 if(xmlDoc==null)
                 {
                     Record("远程方法调用", "", "401", false, "返回信息为空");
                     ShowStat("服务端网站文件升级失败！");
                     return false;
                 }
                 Record("远程方法调用", "", "401", false, "远程方法调用结束!结果:"+xmlDoc.InnerXml);
                
               
                 retCode = xmlDoc.SelectSingleNode("eplus/head/result");
                 retMessage =xmlDoc.SelectSingleNode("eplus/head/description");
                 // Replies may use either root: eplus/head is tried first and message second, for
                 // each node separately.
                 if (retCode == null)
                 {
                     retCode = xmlDoc.SelectSingleNode("message/result");
                 }
                 if (retMessage == null)
                 {
                     retMessage = xmlDoc.SelectSingleNode("message/description");
                 }
                 string result;//返回码
                 string message;//返回信息
                 // If either node is still missing, the result becomes "-10000", which parses to a
                 // value other than 1 and fails below.
                 if (retCode == null || retMessage == null)
                 {
                     result = "-10000";
                     message = "升级失败";
                 }
                 else
                 {
                     result = retCode.InnerText;
                     message = retMessage.InnerText;
                 }
                 Record("远程方法调用", "", "401", false, result);
                 if (string.IsNullOrEmpty(result))
                 {
                     Record("远程方法调用", "", "401", false, message);
                     ShowStat("失败，"+message);
                     System.Threading.Thread.Sleep(2500);
                     return false;
                 }
                 else
                 {
                     // Only exactly 1 passes: "0", "2", "-10000" or a non-number, parsed as -1,
                     // all fail.
                     if (Shove._Convert.StrToLong(result, -1) != 1)
                     {
                         ShowStat("失败，" + message);
                         Record("远程方法调用", "", "401", false, message);
                         System.Threading.Thread.Sleep(2500);
                         return false;
                     }
                 }
                return true;
            }
            catch (Exception ex)
            {
                Record("远程方法调用", "", "401", false, ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 开启一个线程来跟踪消息的升级状态
        /// </summary>
        private void thUpDateValue()
        {
            // Moves the bar from 0 to 59/60 once a second, about 60 s in all, and returns as soon
            // as the static isFinish is true; ComputeProgress marshals each step onto the form's
            // thread.
            for (int i = 0; i < 60; i++)
            {
                if (isFinish) return;
                ComputeProgress(i, 60);
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// 验证升级结果
        /// </summary>
        /// <returns></returns>
        public bool CheckUpdated()
        {
            
            // Shows step 1 of 3, runs CommitOption with version_num, then shows 3 of 3; && stops
            // at the first false, so a cancel or a failed commit returns false, and no rollback is
            // done here.
            ShowStat("验证升级结果中...");
            //这个升级
            if (ComputeProgress(1, 3) && CommitOption() && ComputeProgress(3, 3))
            {
                ShowStat("完成");
                return true;
            }
            return false;
            
        }
        /// <summary>
        /// 验证升级结果
        /// </summary>
        /// <returns></returns>
        public bool CheckUpdated(string  siteLastVersion)
        {

            // Same as CheckUpdated() except that siteLastVersion, not the console's version_num,
            // is committed through CommitOption(string).
            ShowStat("验证升级结果中...");
            //这个升级
            if (ComputeProgress(1, 3) && CommitOption(siteLastVersion) && ComputeProgress(3, 3))
            {
                ShowStat("完成");
                return true;
            }
            return false;
            
        }
        /// <summary>
        /// 回滚操作
        /// </summary>
        public void RollbackOption()
        {
            //升级本地101
            if (_UpdateLocalWeb )
            {
                // Local part: each "#…Back" item is renamed back over the upgraded one with
                // overwrite, so the copied item is deleted first; a backup that doesn't exist only
                // logs a failure. A missing site or an empty folder skips this part.
                Sites sites = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (sites != null && !string.IsNullOrEmpty(sites.DirectoryPath))
                {
                    string oldpath=sites.DirectoryPath;

                    ReNameDir(Path.Combine(oldpath, "#AdminBack"), Path.Combine(oldpath, "Admin"), true);
                    ReNameDir(Path.Combine(oldpath, "#BinBack"), Path.Combine(oldpath, "Bin"), true);
                    ReNameDir(Path.Combine(oldpath, "m/#StandardSiteBack"), Path.Combine(oldpath, "m/StandardSite"), true);
                    ReNameDir(Path.Combine(oldpath, "#kindEditorBack"), Path.Combine(oldpath, "kindEditor"), true);
                    ReNameDir(Path.Combine(oldpath, "#OnlinePayBack"), Path.Combine(oldpath, "OnlinePay"), true);
                    ReNameDir(Path.Combine(oldpath, "#jBoxBack"), Path.Combine(oldpath, "jBox"), true);
                    
                    ReNameFile(Path.Combine(oldpath, "#SendMessageBack.aspx"), Path.Combine(oldpath, "SendMessage.aspx"), true);
                    ReNameFile(Path.Combine(oldpath, "#BuildImageBack.aspx"), Path.Combine(oldpath, "BuildImage.aspx"), true);
                    ReNameFile(Path.Combine(oldpath, "#GlobalBack.asax"), Path.Combine(oldpath, "Global.asax"), true);
                    ReNameFile(Path.Combine(oldpath, "Css\\#Control_SaleChatBack.css"), Path.Combine(oldpath, "Css\\Control_SaleChat.css"), true);
                    // Web.Config is restored last among the local items.
                    ReNameFile(Path.Combine(oldpath, "#WebBack.Config"), Path.Combine(oldpath, "Web.Config"), true);
               
                }
 
            }

            //升级服务端101信息
            if (_UpdateServerWeb)
            {
                //构造Ftp地址
                Sites sites = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);

                if(sites !=null)
                {
                    bool HasError;
                    // HasError is true while every rename so far succeeded. The do-while repeats
                    // the whole FTP pass, with a new connection each time, until one pass has all
                    // renames succeed, at most three passes, so an unreachable server ends the
                    // rollback.
                    int passes = 0;
                    do
                    {
                        HasError = true;
                        // Same tag as the commit's FTP client for this site and credentials.
                        string taskName = sites.UnifyId + "_" + Security.MD5(sites.UnifyId.ToString() + sites.FtpIp + sites.FtpUser + sites.FtpPass + sites.FtpPort.ToString()).ToLower();
                        FtpClass ftp = new FtpClass(taskName, sites.FtpIp, sites.FtpPort, sites.FtpRootDir, sites.FtpUser, sites.FtpPass, true);
                       
                        // Js backup names are rebuilt from the template folder's file list, e.g.
                        // "common.js" gives "Js/#commonBack.js".
                        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty\\Js");
                        if (Directory.Exists(path))
                        {
                            string[] paths = Directory.GetFiles(path);
                            foreach (string s in paths)
                            {
                                FileInfo fileInfo = new FileInfo(s);
                                string newName = "Js/#" + fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + "Back" + fileInfo.Extension;
                                // After the first failed rename HasError is false, so every later
                                // rename in this pass is skipped and the pass repeats from the
                                // start with a new client.
                                if (HasError)
                                    HasError = ftp.ReNameFile(newName, ("Js/" + fileInfo.Name));
                            }
                        }
                        path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty\\m\\Js");
                        if (Directory.Exists(path))
                        {
                            string[] paths = Directory.GetFiles(path);
                            foreach (string s in paths)
                            {
                                FileInfo fileInfo = new FileInfo(s);
                                string newName = "m/Js/#" + fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + "Back" + fileInfo.Extension;
                                if (HasError)
                                    HasError = ftp.ReNameFile(newName, ("m/Js/" + fileInfo.Name));
                            }
                        }

                       
                        if (HasError)
                            HasError = ftp.ReNameDir("#AdminBack", "Admin");
                        if (HasError)
                            HasError = ftp.ReNameFile("#BuildImageBack.aspx", "BuildImage.aspx");
                        if (HasError)
                            HasError = ftp.ReNameFile("#SendMessageBack.aspx", "SendMessage.aspx");
                        if (HasError)
                            HasError = ftp.ReNameFile("/Css/#Control_SaleChatBack.css", "/Css/Control_SaleChat.css");
                        if (HasError)
                           HasError=ftp.ReNameFile("#GlobalBack.asax", "Global.asax");
                        if (HasError)
                            HasError = ftp.ReNameDir("#BinBack", "Bin");
                        if (HasError)
                            HasError = ftp.ReNameDir("#kindEditorBack", "kindEditor");
                        if (HasError)
                            HasError = ftp.ReNameDir("#OnlinePayBack", "OnlinePay");
                        if (HasError)
                            HasError = ftp.ReNameDir("#jBoxBack", "jBox");
                        if (HasError)
                           HasError= ftp.ReNameFile("#WebBack.Config", "Web.Config");
                        if (HasError)
                           HasError= ftp.ReNameDir("m/#StandardSiteBack", "m/StandardSite");
                        ftp.CloseConnect();
                        ftp.Dispose();
                        System.Threading.Thread.Sleep(100);
                    }
                    while (!HasError && ++passes < 3);                    
                }
            }

            // Set even when the server renames failed; callers read Rollbacked to see that a
            // rollback happened, and any running update stops at its next progress check.
            this._CancelUpdate = true;
            _Rollback = true;
            ShowStat(_ShowErrorMessage + ",已撤销操作");
            
        }
        /// <summary>
        /// 回滚用户数据库
        /// </summary>
        /// <returns></returns>
        public void UpdateRollBack()
        {
            if (_UpdateServerWeb)
            {
                Sites sites = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (sites != null)
                {
                    bool HasError;
                    do
                    {
                        HasError = true;
                        System.Threading.Thread.Sleep(100);
                    }
                    while (!HasError);
                }
            }
        }

        #region 撤销操作
        public static  bool EmptyExists
        {
            get
            {
                // True when the template folder holds a Web.Config, which the code uses as the
                // sign that the template is present.
                return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty\\Web.Config"));       
            }
        }

        /// <summary>
        /// 确认升级
        /// </summary>
        /// <returns></returns>
        public bool CommitOption()
        {
            // Finalizes a successful run with the console's version_num. Locally it merges the
            // site's saved settings from #WebBack.Config into the new Web.Config, deletes the
            // backups and updates the project. On the server, when isFptUpDate is set, it uploads
            // the project file and a merged Web.Config, waits for the FTP queue and deletes the
            // server backups. Then it writes the version to both site tables and clears Temp; a
            // failed database write is only logged and true is still returned.
            string tempLog = "";
            int resend = 0;
            string path = AppDomain.CurrentDomain.BaseDirectory;
            int lastValue = 0;
            int value = 0;
            long siteUnifyId = long.Parse(PublicValue.nowSite.SiteId);

            
            //本地101的确认
            
            
            
            Sites sites = Sites.GetSiteInformationByUnifyId(siteUnifyId,PublicValue.currentLoginedUser.ID);
            if (sites == null)
            {
                return false;
            }
            // Only the in-memory copy changes; UpdateSiteInformation at the end writes the version
            // to the database.
            sites.SiteBuilderVersion =PublicValue.systemConfig.version_num;
            // The local part needs a successful UpdateEClientWeb in this run and a local folder;
            // without a project file, "<Name>.eims" or "<Name>.ienproj", the commit stops with
            // false and the backups stay.
            if (_UpdateLocalWeb && _UpLocalWebSucess && !string.IsNullOrEmpty(sites.DirectoryPath))
            {
                //如果集中中没有生成器的参数，那么就不修改配置文件
                if (File.Exists(Path.Combine(sites.DirectoryPath, sites.Name + ".eims")))
                {
                    tempLog = Path.Combine(sites.DirectoryPath, sites.Name + ".eims");
                }
                else if (File.Exists(Path.Combine(sites.DirectoryPath, sites.Name + ".ienproj")))
                {
                    // An old .ienproj goes through PublicFunction.UpDateProj, and the path it
                    // returns is used as the project file.
                    tempLog = PublicFunction.UpDateProj(Path.Combine(sites.DirectoryPath, sites.Name + ".ienproj"));
                }
                else
                {
                    return false;
                }
                string nouse = string.Empty;
                // The merge must run before "#WebBack.Config" is deleted on the next line. The
                // merge copies this site's settings into the template Web.Config. A failed merge
                // keeps the backup and ends the commit.
                if (!SyncWebConfig(Path.Combine(sites.DirectoryPath, "#WebBack.Config"),Path.Combine(sites.DirectoryPath, "Web.Config"),out nouse)
                    && File.Exists(Path.Combine(sites.DirectoryPath, "#WebBack.Config")))
                {
                    Record(Path.Combine(sites.DirectoryPath, "#WebBack.Config"), Path.Combine(sites.DirectoryPath, "Web.Config"), "SyncWebConfig", false, nouse);
                    return false;
                }
                // Backup deletions that fail are logged but don't stop the commit; a folder that
                // can't be deleted keeps its "#…Back" name.
                DelFile(Path.Combine(sites.DirectoryPath, "#WebBack.Config"));
                DelFile(Path.Combine(sites.DirectoryPath, "#GlobalBack.asax"));
                DelFile(Path.Combine(sites.DirectoryPath, "#SendMessageBack.aspx"));
                DelFile(Path.Combine(sites.DirectoryPath, "#BuildImageBack.aspx"));
                DelFile(Path.Combine(sites.DirectoryPath, "Css\\#Control_SaleChatBack.css"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#AdminBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#BinBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "m/#StandardSiteBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#kindEditorBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#OnlinePayBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#jBoxBack"));
                SiteUpdate.UpDateEmptyProject(sites.Name, sites.DirectoryPath);
                // GetDirectoryName plus a backslash passes the project's folder, e.g.
                // D:\Sites\Shop\ for D:\Sites\Shop\Shop.eims.
                SiteUpdate.ChangeClientVersion(PublicValue.nowSite.SiteId, sites.Name, Path.GetDirectoryName(tempLog) + "\\", PublicValue.currentLoginedUser.ID,PublicValue.systemConfig.version_num);
            }

            //服务端文件
            if (_UpdateServerWeb && _UpServerWebSucess && isFptUpDate)
            {
                ////如果集中中没有生成器的参数，那么就不修改配置文件
                tempLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");

                // delOldProj records that the project came from .ienproj, so that file is deleted
                // on the server before the .eims file is uploaded.
                bool delOldProj = false;
                GetVersionErrorMsg erMsg;
                
                // Temp is where GetRemoteWebVersionByFtp leaves the downloaded project; when
                // neither file is there, that method is called again just to download it, and a
                // second miss ends the commit with false.
                if (File.Exists(Path.Combine(tempLog, sites.Name + ".eims")))
                {
                    tempLog = Path.Combine(tempLog, sites.Name + ".eims");
                }
                else if (File.Exists(Path.Combine(tempLog, sites.Name + ".ienproj")))
                {
                    tempLog = PublicFunction.UpDateProj(Path.Combine(tempLog, sites.Name + ".ienproj"));
                    delOldProj = true;
                }
                else
                {
                    GetRemoteWebVersionByFtp(out erMsg);
                    if (File.Exists(Path.Combine(tempLog, sites.Name + ".eims")))
                    {
                        tempLog = Path.Combine(tempLog, sites.Name + ".eims");
                    }
                    else if (File.Exists(Path.Combine(tempLog, sites.Name + ".ienproj")))
                    {
                        tempLog = PublicFunction.UpDateProj(Path.Combine(tempLog, sites.Name + ".ienproj"));
                        delOldProj = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Temp is passed as the project folder, so the project updated here is the file
                // uploaded below.
                SiteUpdate.ChangeClientVersion(PublicValue.nowSite.SiteId, sites.Name, Path.GetDirectoryName(tempLog) + "\\", PublicValue.currentLoginedUser.ID,PublicValue.systemConfig.version_num);
                SiteUpdate.UpDateEmptyProject(sites.Name, Path.GetDirectoryName(tempLog));
                string taskName = sites.UnifyId + "_" + Security.MD5(sites.UnifyId.ToString() + sites.FtpIp + sites.FtpUser + sites.FtpPass + sites.FtpPort.ToString()).ToLower();
                FtpClass ftp = new FtpClass(taskName, sites.FtpIp, sites.FtpPort, sites.FtpRootDir, sites.FtpUser, sites.FtpPass, true);
                if (delOldProj)
                {
                    ftp.DeleteFile(sites.Name + ".ienproj");
                }
                // The current server project is kept as "#<Name>.eims.back" until all uploads have
                // finished and is deleted afterwards.
                ftp.ReNameFile(sites.Name + ".eims", "#" + sites.Name + ".eims.back");
                // Any Web.Config on the server is deleted before the merged one is queued.
                ftp.DeleteFile("Web.Config");
                ftp.UploadFile("/" + sites.Name + ".eims", tempLog);
                bool webConfigMerged = true;
                // The template Web.Config is copied to Temp\Web<Name>.Config and the settings in
                // the downloaded Temp\#Web<Name>Back.Config are merged into it; a failed merge is
                // logged, the copy is still uploaded, and webConfigMerged false keeps the server's
                // #WebBack.Config. If the copy fails, the bare template goes up.
                if (CopyFile(Path.Combine(path, "Data\\Templates\\Sites\\System\\Empty\\Web.Config"), Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"), true))
                {
                    string nouse = string.Empty;
                    webConfigMerged = SyncWebConfig(Path.Combine(path, "Temp\\#Web" + sites.Name + "Back.Config"), Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"), out nouse);
                    if (!webConfigMerged)
                        Record(Path.Combine(path, "Temp\\#Web" + sites.Name + "Back.Config"), Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"), "SyncWebConfig", false, nouse);

                    ftp.UploadFile("/Web.Config", Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"));
                }
                else
                {
                    ftp.UploadFile("/Web.Config", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty\\Web.Config"));
                }
                // Waits for all queued FTP transfers. On error it waits 20 seconds, retries, and
                // waits 2 more seconds. resend counts retries and goes back to 0 whenever more
                // tasks have finished than on the last pass. Past 12 retries the error text is
                // recorded and the method returns false. Otherwise the loop ends on a pass with no error.
                while (true)
                {
                    value = 0;
                    if (PublicValue.FtpTask != null)
                    {
                        for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                        {
                            TaskItem item = PublicValue.FtpTask[i];
                            if (item.TransferStatus == Shove._Net.Ftp.Status.Finish)
                            {
                                value++;
                            }
                        }
                        if (value != lastValue)
                        {
                            resend = 0;
                        }
                    }

                    lastValue = value;

                    while (!ftp.AllComplete)
                    {
                        Thread.Sleep(1000);
                    }

                    if (!ftp.IsHaveError) break;                 
                    if (resend > 12)
                    {
                        _ShowErrorMessage = "FTP传输错误";
                        if (ftp.GetOneErrorMessage != null)
                        {
                            _LastError = ftp.GetOneErrorMessage.Message;
                        }
                        ftp.Dispose();
                        return false;
                    }
                    Thread.Sleep(20 * 1000);
                    ftp.Retry();
                    Thread.Sleep(2 * 1000);
                    resend++;
                }
                // With the uploads done, the Js and m/Js backups are deleted, their names rebuilt
                // from the template file list.
                string path2 = Path.Combine(path, "Data\\Templates\\Sites\\System\\Empty\\Js");
                if (Directory.Exists(path2))
                {
                    string[] paths = Directory.GetFiles(path2);
                    foreach (string s in paths)
                    {
                        FileInfo fileInfo = new FileInfo(s);
                        string newName = "Js/#" + fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + "Back" + fileInfo.Extension;
                        ftp.DeleteFile(newName);
                    }
                }
                path2 = Path.Combine(path, "Data\\Templates\\Sites\\System\\Empty\\m\\Js");
                if (Directory.Exists(path2))
                {
                    string[] paths = Directory.GetFiles(path2);
                    foreach (string s in paths)
                    {
                        FileInfo fileInfo = new FileInfo(s);
                        string newName = "m/Js/#" + fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + "Back" + fileInfo.Extension;
                        ftp.DeleteFile(newName);
                    }
                }
                // OpenConnect is called before the backup folders and files are deleted.
                ftp.OpenConnect();
                ftp.DeleteFile("#" + sites.Name + ".eims.back");
                //删除备份信息
                ftp.DeleteDir("#AdminBack");
                ftp.DeleteDir("#BinBack");
                ftp.DeleteDir("m/#StandardSiteBack");
                ftp.DeleteDir("#kindEditorBack");
                ftp.DeleteDir("#OnlinePayBack");
                ftp.DeleteDir("#jBoxBack");
                ftp.DeleteFile("#BuildImageBack.aspx");
                ftp.DeleteFile("#SendMessageBack.aspx");
                ftp.DeleteFile("Css/#Control_SaleChatBack.css");
                // The server's own config backup is deleted only after a successful merge, so
                // otherwise its settings stay on the server.
                if (webConfigMerged)
                    ftp.DeleteFile("#WebBack.Config");
                ftp.DeleteFile("#GlobalBack.asax");
                ftp.Dispose();
            }


            string erMsg1 = "";
            // A failed database write is logged as an operation that can't be rolled back; erMsg1
            // stays empty and the commit still returns true.
            if (!UpdateSiteInformation(sites.UnifyId, PublicValue.systemConfig.version_num))
            {
                 Record("无法回滚的操作", "", "提交数据库", false, erMsg1);
            }

            ////讲2个配置文件删除掉
            DelFile(Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"));
            // Temp files of this run are removed in every case that reaches here; DelFile counts
            // absent files as done.
            DelFile(Path.Combine(path, "Temp\\#Web" + sites.Name + "Back.Config"));
            DelFile(Path.Combine(path, "Temp\\" + sites.Name + ".eims"));

            return true;
        }
        /// <summary>
        /// 确认升级
        /// </summary>
        /// <returns></returns>
        public bool CommitOption(string lastSiteVersion)
        {
            // Same commit as CommitOption() except that lastSiteVersion, not the console's
            // version_num, goes into the in-memory site, into both SiteUpdate.ChangeClientVersion
            // calls and into the database. The local part needs a successful UpdateEClientWeb and
            // a local folder; the server part needs isFptUpDate. A missing project file or a
            // failed upload loop returns false.
            string tempLog = "";
            int resend = 0;
            string path = AppDomain.CurrentDomain.BaseDirectory;
            int lastValue = 0;
            int value = 0;
            long siteUnifyId = long.Parse(PublicValue.nowSite.SiteId);



            //本地101的确认



            Sites sites = Sites.GetSiteInformationByUnifyId(siteUnifyId, PublicValue.currentLoginedUser.ID);
            if (sites == null)
            {
                return false;
            }
            // Only the in-memory site changes here; the database gets lastSiteVersion through
            // UpdateSiteInformation at the end.
            sites.SiteBuilderVersion = lastSiteVersion;
            if (_UpdateLocalWeb && _UpLocalWebSucess && !string.IsNullOrEmpty(sites.DirectoryPath))
            {
                //如果集中中没有生成器的参数，那么就不修改配置文件
                if (File.Exists(Path.Combine(sites.DirectoryPath, sites.Name + ".eims")))
                {
                    tempLog = Path.Combine(sites.DirectoryPath, sites.Name + ".eims");
                }
                else if (File.Exists(Path.Combine(sites.DirectoryPath, sites.Name + ".ienproj")))
                {
                    tempLog = PublicFunction.UpDateProj(Path.Combine(sites.DirectoryPath, sites.Name + ".ienproj"));
                }
                else
                {
                    return false;
                }
                string nouse = string.Empty;
                // The merge must run before the "#WebBack.Config" backup is deleted. A failed
                // merge keeps the backup and ends the commit.
                if (!SyncWebConfig(Path.Combine(sites.DirectoryPath, "#WebBack.Config"), Path.Combine(sites.DirectoryPath, "Web.Config"), out nouse)
                    && File.Exists(Path.Combine(sites.DirectoryPath, "#WebBack.Config")))
                {
                    Record(Path.Combine(sites.DirectoryPath, "#WebBack.Config"), Path.Combine(sites.DirectoryPath, "Web.Config"), "SyncWebConfig", false, nouse);
                    return false;
                }
                // Backup deletions that fail are logged and don't stop the commit.
                DelFile(Path.Combine(sites.DirectoryPath, "#WebBack.Config"));
                DelFile(Path.Combine(sites.DirectoryPath, "#GlobalBack.asax"));
                DelFile(Path.Combine(sites.DirectoryPath, "#SendMessageBack.aspx"));
                DelFile(Path.Combine(sites.DirectoryPath, "#BuildImageBack.aspx"));
                DelFile(Path.Combine(sites.DirectoryPath, "Css\\#Control_SaleChatBack.css"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#AdminBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#BinBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "m/#StandardSiteBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#kindEditorBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#OnlinePayBack"));
                DelDirectory(Path.Combine(sites.DirectoryPath, "#jBoxBack"));
                SiteUpdate.UpDateEmptyProject(sites.Name, sites.DirectoryPath);
                // The project's folder with a trailing backslash and the caller's version are
                // handed to SiteUpdate.
                SiteUpdate.ChangeClientVersion(PublicValue.nowSite.SiteId, sites.Name, Path.GetDirectoryName(tempLog) + "\\", PublicValue.currentLoginedUser.ID, lastSiteVersion);
            }

            //服务端文件
            if (_UpdateServerWeb && _UpServerWebSucess && isFptUpDate)
            {
                ////如果集中中没有生成器的参数，那么就不修改配置文件
                tempLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");

                bool delOldProj = false;
                GetVersionErrorMsg erMsg;

                // Temp holds the project downloaded by GetRemoteWebVersionByFtp; if neither file
                // is there it is downloaded again, and a second miss returns false.
                if (File.Exists(Path.Combine(tempLog, sites.Name + ".eims")))
                {
                    tempLog = Path.Combine(tempLog, sites.Name + ".eims");
                }
                else if (File.Exists(Path.Combine(tempLog, sites.Name + ".ienproj")))
                {
                    tempLog = PublicFunction.UpDateProj(Path.Combine(tempLog, sites.Name + ".ienproj"));
                    delOldProj = true;
                }
                else
                {
                    GetRemoteWebVersionByFtp(out erMsg);
                    if (File.Exists(Path.Combine(tempLog, sites.Name + ".eims")))
                    {
                        tempLog = Path.Combine(tempLog, sites.Name + ".eims");
                    }
                    else if (File.Exists(Path.Combine(tempLog, sites.Name + ".ienproj")))
                    {
                        tempLog = PublicFunction.UpDateProj(Path.Combine(tempLog, sites.Name + ".ienproj"));
                        delOldProj = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                SiteUpdate.ChangeClientVersion(PublicValue.nowSite.SiteId, sites.Name, Path.GetDirectoryName(tempLog) + "\\", PublicValue.currentLoginedUser.ID, lastSiteVersion);
                SiteUpdate.UpDateEmptyProject(sites.Name, Path.GetDirectoryName(tempLog));
                string taskName = sites.UnifyId + "_" + Security.MD5(sites.UnifyId.ToString() + sites.FtpIp + sites.FtpUser + sites.FtpPass + sites.FtpPort.ToString()).ToLower();
                FtpClass ftp = new FtpClass(taskName, sites.FtpIp, sites.FtpPort, sites.FtpRootDir, sites.FtpUser, sites.FtpPass, true);
                // A project converted from .ienproj has that file deleted on the server; only the
                // .eims file is uploaded.
                if (delOldProj)
                {
                    ftp.DeleteFile(sites.Name + ".ienproj");
                }
                // The current server project is kept as "#<Name>.eims.back" until the uploads
                // finish.
                ftp.ReNameFile(sites.Name + ".eims", "#" + sites.Name + ".eims.back");
                ftp.DeleteFile("Web.Config");
                ftp.UploadFile("/" + sites.Name + ".eims", tempLog);
                bool webConfigMerged = true;
                // The template Web.Config is copied to Temp and merged with the downloaded backup
                // before upload; a failed merge is logged and, through webConfigMerged, keeps the
                // server's #WebBack.Config.
                if (CopyFile(Path.Combine(path, "Data\\Templates\\Sites\\System\\Empty\\Web.Config"), Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"), true))
                {
                    string nouse = string.Empty;
                    webConfigMerged = SyncWebConfig(Path.Combine(path, "Temp\\#Web" + sites.Name + "Back.Config"), Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"), out nouse);
                    if (!webConfigMerged)
                        Record(Path.Combine(path, "Temp\\#Web" + sites.Name + "Back.Config"), Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"), "SyncWebConfig", false, nouse);

                    ftp.UploadFile("/Web.Config", Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"));
                }
                else
                {
                    ftp.UploadFile("/Web.Config", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty\\Web.Config"));
                }
                // Same retry loop as in CommitOption(). Past 12 retries it records the error and
                // returns false.
                while (true)
                {
                    value = 0;
                    if (PublicValue.FtpTask != null)
                    {
                        for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                        {
                            TaskItem item = PublicValue.FtpTask[i];
                            if (item.TransferStatus == Shove._Net.Ftp.Status.Finish)
                            {
                                value++;
                            }
                        }
                        if (value != lastValue)
                        {
                            resend = 0;
                        }
                    }

                    lastValue = value;

                    while (!ftp.AllComplete)
                    {
                        Thread.Sleep(1000);
                    }

                    if (!ftp.IsHaveError) break;
                    if (resend > 12)
                    {
                        _ShowErrorMessage = "FTP传输错误";
                        if (ftp.GetOneErrorMessage != null)
                        {
                            _LastError = ftp.GetOneErrorMessage.Message;
                        }
                        ftp.Dispose();
                        return false;
                    }
                    Thread.Sleep(20 * 1000);
                    ftp.Retry();
                    Thread.Sleep(2 * 1000);
                    resend++;
                }
                // After the queue drains, the Js and m/Js backups named from the template files
                // are deleted.
                string path2 = Path.Combine(path, "Data\\Templates\\Sites\\System\\Empty\\Js");
                if (Directory.Exists(path2))
                {
                    string[] paths = Directory.GetFiles(path2);
                    foreach (string s in paths)
                    {
                        FileInfo fileInfo = new FileInfo(s);
                        string newName = "Js/#" + fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + "Back" + fileInfo.Extension;
                        ftp.DeleteFile(newName);
                    }
                }
                path2 = Path.Combine(path, "Data\\Templates\\Sites\\System\\Empty\\m\\Js");
                if (Directory.Exists(path2))
                {
                    string[] paths = Directory.GetFiles(path2);
                    foreach (string s in paths)
                    {
                        FileInfo fileInfo = new FileInfo(s);
                        string newName = "m/Js/#" + fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + "Back" + fileInfo.Extension;
                        ftp.DeleteFile(newName);
                    }
                }
                // OpenConnect is called before the backup folders and files are deleted.
                ftp.OpenConnect();
                ftp.DeleteFile("#" + sites.Name + ".eims.back");
                //删除备份信息
                ftp.DeleteDir("#AdminBack");
                ftp.DeleteDir("#BinBack");
                ftp.DeleteDir("m/#StandardSiteBack");
                ftp.DeleteDir("#kindEditorBack");
                ftp.DeleteDir("#OnlinePayBack");
                ftp.DeleteDir("#jBoxBack");
                ftp.DeleteFile("#BuildImageBack.aspx");
                ftp.DeleteFile("#SendMessageBack.aspx");
                ftp.DeleteFile("Css/#Control_SaleChatBack.css");
                // Without a successful merge the server's #WebBack.Config is kept.
                if (webConfigMerged)
                    ftp.DeleteFile("#WebBack.Config");
                ftp.DeleteFile("#GlobalBack.asax");
                ftp.Dispose();
            }


            string erMsg1 = "";
            // lastSiteVersion is written to both site tables; a failure is logged only and the
            // commit still returns true.
            if (!UpdateSiteInformation(sites.UnifyId, lastSiteVersion))
            {
                Record("无法回滚的操作", "", "提交数据库", false, erMsg1);
            }

            ////讲2个配置文件删除掉
            DelFile(Path.Combine(path, "Temp\\Web" + sites.Name + ".Config"));
            // The temp copies of this run are removed; absent files count as done.
            DelFile(Path.Combine(path, "Temp\\#Web" + sites.Name + "Back.Config"));
            DelFile(Path.Combine(path, "Temp\\" + sites.Name + ".eims"));

            return true;
        }
        /// <summary>
        /// 更新数据库的站点信息
        /// </summary>
        /// <param name="siteUnifyId">站点id</param>
        /// <param name="siteVersion">站点的版本信息</param>
        /// <returns>成功true，失败false</returns>
        public bool UpdateSiteInformation(long siteUnifyId, string siteVersion)
        {
            // Writes the version into t_sites and then, only if that succeeded, into t_usesites,
            // both matched by UnifyId; single quotes in the version are doubled so the text stays
            // inside the SQL string literal, e.g. a'b becomes a''b, and null becomes "". Any
            // exception is logged and gives false.
            try
            {
                string safeVersion = (siteVersion ?? string.Empty).Replace("'", "''");
                if (!SQLiteHelper.ExecuteNonQuery("update t_sites set [SiteBuilderVersion] = '" + safeVersion + "' where [UnifyId] = " + siteUnifyId, PublicValue.currentLoginedUser.ID))
                    return false;
                return SQLiteHelper.ExecuteNonQuery("update t_usesites set [SiteBuilderVersion] = '" + safeVersion
                    + "'  where [UnifyId] = " + siteUnifyId, PublicValue.currentLoginedUser.ID);
            }
            catch (Exception ex)
            {
                PublicFunction.Record("更新站点", "升级时更新数据库信息失败:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 同步配置文件
        /// </summary>
        /// <param name="sourceFile">源文件</param>
        /// <param name="targetFile">目标文件</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public bool SyncWebConfig(string sourceFile, string targetFile, out string erMsg)
        {
            // Copies the site's own settings from one Web.Config into another: for each of the
            // eight node paths below found in the source, the matching target node is found or
            // created and every attribute of the first source match is copied onto it, replacing
            // values or adding attributes, while attributes only the target has stay. The target
            // is saved in place. Missing files give false with a message; XML or path errors give
            // false with the exception text.
            erMsg = string.Empty;
            if (!File.Exists(sourceFile))
            {
                erMsg = "同步网站配置文件失败，原文件不存在";
                return false;
            }
            if (!File.Exists(targetFile))
            {
                erMsg = "同步网站配置文件失败，目标文件不存在";
                return false;
            }
            string[] nodeXpaths = 
            {
                "/configuration/appSettings/add[@key='DataProvider']",
                "/configuration/appSettings/add[@key='ConnectionString']",
                "/configuration/appSettings/add[@key='HtmlHandlerState']",
                "/configuration/appSettings/add[@key='SecurityCharset']",
                "/configuration/appSettings/add[@key='Eims3_IsAllowLogin']",
                "/configuration/appSettings/add[@key='IsEPlus']",
                "/configuration/system.web/httpRuntime",
                "/configuration/system.web/machineKey"
            };
            XmlDocument soureFileDoc = new XmlDocument();
            XmlDocument targetFileDoc = new XmlDocument();
            try
            {
                soureFileDoc.Load(sourceFile);
                targetFileDoc.Load(targetFile);
                foreach (string nodePath in nodeXpaths)
                {
                    // A path absent from the source is skipped, so the target keeps its template
                    // value for that setting.
                    XmlNodeList sourceGroup = soureFileDoc.SelectNodes(nodePath);
                    if (sourceGroup.Count != 0)
                    {
                        XmlNodeList targetGroup = targetFileDoc.SelectNodes(nodePath);
                        XmlElement targetNode = null;
                        if (targetGroup.Count == 0)
                        {
                            int lastIndex = 0;
                            int startIndex = 0;
                            if (nodePath.Contains("@key"))
                            {
                                // For keyed paths the name sits between the last '/' and the last
                                // '[': in "/configuration/appSettings/add[@key='IsEPlus']" the '/'
                                // is at 26 and the '[' at 30, so startIndex, used as a length, is
                                // 3 and the name is "add". The key and value arrive later with the
                                // copied source attributes.
                                lastIndex = nodePath.LastIndexOf("/");
                                startIndex = nodePath.LastIndexOf("[") - lastIndex - 1;
                                targetNode = (XmlElement)targetFileDoc.CreateNode(XmlNodeType.Element, nodePath.Substring(lastIndex + 1, startIndex), string.Empty);
                            }
                            else
                            {
                                lastIndex = nodePath.LastIndexOf("/");
                                // A plain path's element is appended here and again below;
                                // re-appending a node already in that parent only moves it to the
                                // end, so it appears once. A missing parent makes [0] null and
                                // throws into the catch.
                                targetNode = (XmlElement)targetFileDoc.SelectNodes(nodePath.Substring(0, lastIndex))[0].AppendChild((XmlNode)targetFileDoc.CreateElement(nodePath.Substring(lastIndex + 1)));
                            }
                            targetFileDoc.SelectNodes(nodePath.Substring(0, lastIndex))[0].AppendChild(targetNode);
                        }
                        else
                        {
                            targetNode = (XmlElement)targetGroup[0];
                        }
                        XmlAttribute newAttr;
                        // Only the first source match is used; each of its attributes replaces or
                        // adds to the target's, and with duplicate keys the later source entries
                        // are ignored.
                        foreach (XmlAttribute attr in sourceGroup[0].Attributes)
                        {
                            if (targetNode.HasAttribute(attr.Name))
                            {
                                targetNode.Attributes[attr.Name].Value = attr.Value;
                            }
                            else
                            {
                                newAttr = targetNode.OwnerDocument.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                targetNode.Attributes.Append(newAttr);
                            }
                        }
                    }
                }
                // The target file is overwritten; the source is only read.
                targetFileDoc.Save(targetFile);
                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                return false;
            }
            finally
            {
                soureFileDoc = null;
                targetFileDoc = null;
            }
        }
        #endregion
        /// <summary>
        /// 通过委托的方式委任给调用的form来显示升级状态
        /// </summary>
        /// <param name="Msg">介绍升级进度</param>
        private void ShowStat(string Msg)
        {
            try
            {
                // Runs the status callback on the form's thread through Invoke, which waits for it
                // to finish; any exception, including one from a disposed or null form, is
                // swallowed so status display doesn't stop an update.
                if (_ShowState != null) _CallFrom.Invoke(_ShowState, Msg);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 通过委托的方式委任给调用的form来显示升级进度
        /// </summary>
        /// <param name="step">步骤</param>
        /// <param name="maxStep">最大步骤</param>
        /// <returns>True:继续,False:终止</returns>
        private bool ComputeProgress(int step, int maxStep)
        {
            // Turns a step into a fraction, e.g. 3 of 5 gives 0.6, and passes on ShowProgress's
            // answer, which is false once the run is cancelled.
            double progress = (Double)step / (Double)maxStep;
            return ShowProgress(progress);
        }
        /// <summary>
        /// 通过委托的方式委任给调用的form来显示升级进度
        /// </summary>
        /// <param name="progress">进度比例 0-1</param>
        /// <returns>True:继续,False:终止</returns>
        private Boolean ShowProgress(Double progress)
        {
            // Shows the progress if a callback is set, ignoring any display error, then reports
            // whether to go on; the cancel answer is given even with no callback.
            if (_ShowProcess != null)
            {
                try
                {
                    _CallFrom.Invoke(_ShowProcess, progress);
                }
                catch
                {
         
                }
            }
            return !_CancelUpdate;
        }

        #region ************************************************************
        /// <summary>
        /// 获取文件大小/字节
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>文件大小；无此文件：0；文件是文件夹：1</returns>
        public long GetFileSize(string fileName)
        {
            // Returns 0 for a null or empty name, the byte length for an existing file, and 1 for
            // any other path.
            if (string.IsNullOrEmpty(fileName))
            {
                return 0;
            }
            if (File.Exists(fileName))
            {
                FileInfo fi = new FileInfo(fileName);
                return fi.Length;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 执行Exe
        /// </summary>
        /// <param name="targetPath"></param>
        /// <param name="toPath"></param>
        /// <param name="waitExit">等待退出</param>
        /// <returns></returns>
        public Boolean ExcuteExe(string targetPath, string toPath, Boolean waitExit)
        {
            // Starts an executable hidden, without the shell, with standard output redirected and
            // toPath, created if needed, as the working folder. With waitExit false it returns
            // true right after starting; otherwise it drains the output before WaitForExit, which
            // keeps a full output buffer from blocking the child. It returns false only when
            // starting or waiting throws.
            if (!Directory.Exists(toPath))
            {
                Directory.CreateDirectory(toPath);
            }
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo(targetPath);
                processStartInfo.RedirectStandardOutput = true;
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                processStartInfo.UseShellExecute = false;
                // 设置路径
                processStartInfo.WorkingDirectory = toPath;
                Process process = Process.Start(processStartInfo);
                StreamReader reader = process.StandardOutput;
                if (!waitExit) return true;
                // 等待执行完毕
                reader.ReadToEnd();
                process.WaitForExit();

                string strLine;
                try
                {
                    process.Close();

                    if (process.HasExited)
                    {
                        strLine = reader.ReadToEnd();
                    }
                }
                catch { }

            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourceDirName">原文件夹</param>
        /// <param name="destDirName">目标文件夹</param>
        /// <param name="overWrite">覆盖选项</param>
        /// <returns></returns>
        private bool CopyDirectory(string sourceDirName, string destDirName, bool overWrite)
        {
            // Copies files first, then recurses into subfolders; the first failing copy or folder
            // creation returns false and leaves what was copied so far. A missing source folder is
            // logged and gives false, which UpdateEClientWeb treats as a failed step.
            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDirName);
            if (!sourceDirInfo.Exists) { Record(sourceDirName, "", "Copy", false, "原文件夹不存在"); return false; }//源文件夹不存在
            DirectoryInfo[] directoryList = sourceDirInfo.GetDirectories();//获取子目录
            if (!Directory.Exists(destDirName))
            {
                try
                {
                    Directory.CreateDirectory(destDirName);
                }
                catch (Exception ex)
                {
                    _LastError = ex.ToString();
                    Record(destDirName, "", "Create", false, ex.ToString());
                    return false;
                }
                Record(destDirName, "", "Create", true, "");
            }//创建目标文件夹
            FileInfo[] fileList = sourceDirInfo.GetFiles();//获取子文件信息
            foreach (FileInfo file in fileList)//拷贝文件
            {
                string name = Path.Combine(destDirName, file.Name);
                if (!CopyFile(file.FullName, name, overWrite)) return false;
            }
            foreach (DirectoryInfo subDir in directoryList)//递归
            {
                string name = Path.Combine(destDirName, subDir.Name);
                if (!CopyDirectory(subDir.FullName, name, overWrite)) return false;
            }
            return true;
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="dirName">文件夹</param>
        /// <returns></returns>
        private bool DelDirectory(string dirName)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(dirName);
            // A folder that doesn't exist counts as deleted; a delete that throws is logged and
            // gives false.
            if (!dirInfo.Exists) { return true; }//文件夹不存在
            try
            {
                dirInfo.Delete(true);
            }
            catch (Exception ex)
            {
                Record(dirInfo.FullName, "", "Delete", false, ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourceFile">原文件</param>
        /// <param name="toFile">目标文件</param>
        /// <param name="overWrite">覆盖选项</param>
        /// <returns></returns>
        private bool CopyFile(string sourceFile, string toFile, bool overWrite)
        {
            // A missing source is logged and fails. With overWrite false an existing target counts
            // as success without copying; once past that check, File.Copy always overwrites.
            if (!File.Exists(sourceFile)) { Record(sourceFile, "", "Copy", false, "原文件不存在"); return false; }//原文件不存在
            if (!overWrite && File.Exists(toFile)) return true;//不覆盖文件
            try
            {
                File.Copy(sourceFile, toFile, true);
            }
            catch (Exception ex)
            {
                _LastError = ex.ToString();
                Record(sourceFile, toFile, "Copy", false, ex.ToString());
                return false;
            }
            Record(sourceFile, toFile, "Copy", true, "");
            return true;
        }
        /// <summary>
        /// 重命名文件夹
        /// </summary>
        /// <param name="oldDirName">原名</param>
        /// <param name="newDirName">新名字</param>
        /// <param name="overWrite">覆盖选项</param>
        /// <returns></returns>
        private bool ReNameDir(string oldDirName, string newDirName, bool overWrite)
        {
            // A missing source folder is logged and gives false, which is how RollbackOption skips
            // backups that were never made. With overwrite true an existing target is deleted
            // first; Move failures are logged and give false.
            if (!Directory.Exists(oldDirName)) { Record(oldDirName, "", "ReName", false, "原文件夹不存在"); return false; }
            if (Directory.Exists(newDirName))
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
                Directory.Move(oldDirName, newDirName);
            }
            catch (Exception ex) 
            {
                _LastError = ex.ToString();
                Record(oldDirName, newDirName, "ReNameDir", false, ex.ToString());
                return false;
            }
            Record(oldDirName, newDirName, "ReNameDir", true, "");
            return true;
        }
        /// <summary>
        /// 重命名文件
        /// </summary>
        /// <param name="oldFileName">原名</param>
        /// <param name="newFileName">新名字</param>
        /// <param name="overWrite">覆盖选项</param>
        /// <returns></returns>
        private bool ReNameFile(string oldFileName, string newFileName, bool overWrite)
        {
            // Same rules as ReNameDir for files: a missing source is logged and fails, and an
            // existing target is deleted when overwrite is true and makes the call return false
            // otherwise.
            if (!File.Exists(oldFileName)) { Record(oldFileName, "", "ReName", false, "原文件不存在"); return false; }
            if (File.Exists(newFileName))
            {
                if (overWrite)
                {
                    File.Delete(newFileName);
                }
                else
                {
                    return false;
                }
            }
            try
            {
                File.Move(oldFileName, newFileName);
            }
            catch (Exception ex)
            {
                _LastError = ex.ToString();
                Record(oldFileName, newFileName, "ReNameFile", false, ex.ToString());
                return false;
            }
            Record(oldFileName, newFileName, "ReNameFile", true, "");
            return true;
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public bool DelFile(string fileName)
        {
            // An absent file counts as deleted; a failed delete keeps its text in _LastError and
            // is logged.
            if (!File.Exists(fileName)) return true;//文件不存在
            try
            {
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                _LastError = ex.ToString();
                Record(fileName, "", "DeleteFile", false, ex.ToString());
                return false;
            }
            Record(fileName, "", "DeleteFile", true, "");
            return true;
        }

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="fromPath">起点</param>
        /// <param name="toPath">目标</param>
        /// <param name="option">动作</param>
        /// <param name="result">结果</param>
        /// <param name="msg">信息</param>
        private void Record(String fromPath, String toPath, String option, Boolean result, String msg)
        {
            // Successful operations return here, so only failures reach Update.log under
            // BaseDirectory, one line each, appended or creating the file; if the log can't be
            // opened the entry is dropped without notice.
            if(result)return;//只记录失败的项目
            string updateLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update.log");
            FileStream fs;
            try
            {
                if (File.Exists(updateLogFile))
                {
                    fs = File.Open(updateLogFile, FileMode.Append);
                }
                else
                {
                    fs = File.Open(updateLogFile, FileMode.CreateNew);
                }
            }
            catch
            {
                return;
            }

            StreamWriter sw = new StreamWriter(fs);
            sw.Write("{0} \r\n", "<LocalUpFile DataTime=" + DateTime.Now.ToString() + ",FromPath=" + fromPath + ",ToPath=" + toPath + ",Option=" + option + ",Result=" + result + ",Message=" + msg + " />");
            sw.Flush();
            fs.Flush();
            fs.Close();
        }
        #endregion



    }
}
