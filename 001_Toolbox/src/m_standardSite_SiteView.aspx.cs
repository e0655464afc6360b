/*
 * Serves a mobile page that, when given an encrypted "p" parameter, replaces the published mobile
 * pages under the site's "m" folder with a new set, then redirects to the mobile home or error
 * page. Page_Load handles the "Fn" shortcut first. Otherwise InitializeParames decrypts "p" into a
 * '|'-separated array and passes it by action code to ChangeElement. ChangeElement checks the
 * timestamp, signature and site ownership, saves cookies, backs up the current mobile files, can
 * download and unzip a package, copies the new pages in and rewrites them. The static
 * AppConfig.CanEditMobilePageElement flag controls the file work, and both ChangeElement and
 * LastHandler clear it when they finish.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.Serialization.Json;
using Shove;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Profile;
using CyviZa.Toolbox;
using SolteVex.Business;
using SolteVex.MessageClient;
using SolteVex.Site.Business;
using siteadmin = SolteVex.Site.Business;


public partial class m_standardSite_SiteView : System.Web.UI.Page
{
    /// <summary>
    /// Site-relative logo path. Its leading slash is stripped before each Path.Combine because
    /// Path.Combine returns a rooted second argument unchanged, so Combine(root,
    /// "/Images/m_logo.png") would lose the site root.
    /// </summary>
    private const string MobileLogoPath = "/Images/m_logo.png";

    #region 事件

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The empty catch keeps an exception from the logger from stopping the page load.
        try { Log.WriteLog(AppConfig.LogDebug, "进入Page_Load事件", "Url：" + Request.Url.ToString()); } catch { }
        if (!IsPostBack)
        {
            // A non-empty "Fn" value bypasses the parameter handling. Only "LastHandler" does any
            // work, and every "Fn" value ends at the return with no redirect.
            if (!string.IsNullOrEmpty(Request["Fn"]))
            {
                switch (Request["Fn"])
                {
                    case "LastHandler":
                        LastHandler();
                        break;
                    default:
                        break;
                }
                return;
            }

            string errorDescription = string.Empty;
            //初始化参数
            if (!InitializeParames(ref errorDescription))
            {
                // Only a false result reaches the error page. That comes from a failed "101"
                // ChangeElement call, and errorDescription is sent URL-encoded in "errorInfo".
                Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=" + HttpUtility.UrlEncode(errorDescription));
                return;
            }
            else
            {
                // The "eplusd" value is a 17-digit yyyyMMddHHmmssfff stamp followed by a random
                // number from 100000 to 999999, 23 digits in all, so each redirect URL is
                // different.
                Response.Redirect("/m/index.aspx?eplusd=" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(100000, 999999));
            }
        }

        // A one-argument Response.Redirect ends the response and the "Fn" branch returns, so these
        // no-cache headers are written only on postbacks.
        HttpContext.Current.Response.Buffer = true;
        HttpContext.Current.Response.Expires = 0;
        HttpContext.Current.Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1);
        HttpContext.Current.Response.AddHeader("pragma", "no-cache");
        HttpContext.Current.Response.AddHeader("cache-control", "private");
        HttpContext.Current.Response.CacheControl = "no-cache";
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    private bool InitializeParames(ref string errorDescription)
    {
        // An empty "p" is logged and returns true, which sends the user to the mobile index rather
        // than the error page.
        string action = Shove._Web.Utility.GetRequest("p");
        string[] arguments = null;
        if (string.IsNullOrEmpty(action))
        {
            errorDescription = "手机工具箱参数为空。";
            Log.WriteLog(AppConfig.LogToolBoxMobile, "InitializeParames is null", errorDescription);
            return true;
        }
        try
        {
            // Decryption errors are swallowed and leave arguments null, so the length check below
            // handles them too.
            arguments= Utility.UnEncryptString(action).Split('|');
        }
        catch { }
        // This check needs only an action code and one more field. ChangeElement then requires all
        // twelve.
        if (arguments == null || arguments.Length < 2)
        {
            errorDescription = "手机工具箱参数错误。";
            Log.WriteLog(AppConfig.LogToolBoxMobile, "InitializeParames error", errorDescription);
            return true;
        }
        switch (arguments[0])
        {
            // "101" is the only action whose result reaches Page_Load: false leads to the error
            // page and true to the index.
            case "101":
                return ChangeElement(arguments, ref errorDescription);
            case "103"://开通（关闭）手机导航菜单
            // "103" answers a script caller in plain text, either "1" or "-1," followed by the
            // error text. Response.End stops the request, so neither the return below nor
            // Page_Load's redirect runs.
            if (ChangeElement(arguments, ref errorDescription))
            {
                Response.Write("1");
                Response.End();
            }
            else
            {
                Response.Write("-1," + errorDescription);
                Response.End();
            }
                return true;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// A missing siteID does nothing, and an unparsable one becomes 0. Both navigation steps run
    /// even if the first fails, and failures are only logged. The edit flag is then cleared, so
    /// later ChangeElement calls take the refresh-only path.
    /// </summary>
    private void LastHandler()
    {
        if (!string.IsNullOrEmpty(Request["siteID"]))
        {
            Log.WriteLog("LastHandler", "[手机导航的处理开始]", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
            long siteid = Shove._Convert.StrToLong(Request["siteID"], 0);
            SiteCreativeHelper helper = new SiteCreativeHelper();
            if (!helper.ExecuteConfigToNavigateData(SolteVex.Site.Business.SiteDeviceType.MobilePhone, siteid))
            {
                Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]调用DB系统ExecuteConfigToNavigateData(2)错误", "调用DB系统ExecuteConfigToNavigateData(2)错误");
            }
            if (!helper.ExecuteConfigToNavigateShow(SolteVex.Site.Business.SiteDeviceType.MobilePhone, siteid))
            {
                Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]调用DB系统ExecuteConfigToNavigateShow(2)错误", "调用DB系统ExecuteConfigToNavigateShow(2)错误");
            }
            Log.WriteLog("LastHandler", "[手机导航的处理结束]", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
            AppConfig.CanEditMobilePageElement = false;
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
    }

    #endregion
    #region 公用方法

    /// <summary>
    /// Returns true only when the mobile EIMSID cookie parses to a positive number. A missing or
    /// non-numeric cookie becomes -1, and "0" also gives false. ChangeElement writes this cookie
    /// from arguments[1].
    /// </summary>
    public bool CheckUserIsLogin()
    {
        long siteId = siteadmin.SitePublicValue.SiteId;

        long eimsId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机登录的EIMSID)), -1);
        if (eimsId > 0)
            return true;
        return false;
    }

    #endregion

    #region 修改操作

    /// <summary>
    /// 修改操作
    /// </summary>
    /// <param name="arguments">0.操作参数；1.用户编号；2.站点编号；3.本地页面文件路径；4.输入公司名称；5.输入公司缩写；6.是否下载；7.下载路径；8.数据库发布ID；9.数据库地址；10.时间戳；11.签名(0~10做MD5加密)</param>
    private bool ChangeElement(string[] arguments, ref string errorDescription)
    {
        // Fields 0 to 10 carry the data listed above and field 11 is the signature, so fewer than
        // twelve fields are rejected.
        if (arguments == null || arguments.Length < 12)
        {
            errorDescription = "arguments error";
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]参数错误", "f.ChangeElement_101，参数错误");
            return false;
        }
        // The field-10 timestamp is also one of the signed fields, so its value feeds both this
        // check and the signature check.
        if (!Utility.VerifiTimeStamp(arguments[10]))
        {
            errorDescription = "arguments timespase error";
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]参数错误", "时间戳错误");
            return false;
        }
        // The expected signature is the MD5 of fields 0 to 10 joined with '|', for example
        // "101|5|7|..." up to the timestamp. The supplied value is lower-cased and trimmed, and
        // the computed one only lower-cased.
        string md5Str = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}", arguments[0], arguments[1], arguments[2], arguments[3], arguments[4], arguments[5], arguments[6], arguments[7], arguments[8], arguments[9], arguments[10]);
        if (arguments[11].ToLower().Trim() != Utility.MD5(md5Str).ToLower())
        {
            errorDescription = "arguments design error";
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]参数错误", "签名错误");
            return false;
        }

        try
        {
            // Fields 1 and 2 must equal, as strings, the current site's owner id and site id. Any
            // exception while reading the site info is reported as a db error rather than a
            // permission error.
            if (SitePublicValue.SiteInfo.OwnerId.ToString() != arguments[1] || SitePublicValue.SiteId.ToString() != arguments[2])
            {
                errorDescription = "competence error";
                Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]参数错误", "用户权限不足");
                return false;
            }
        }
        catch
        {
            errorDescription = "dbSystem error";
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]参数错误", "获取工程文件错误或参数错误");
            return false;
        }

        //保存Cookie
        EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机当前操作用户Id), arguments[1]);
        // The user id in field 1 is saved both as the operating user and as the login id that
        // CheckUserIsLogin reads, and field 2 is saved as the operating site.
        EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机登录的EIMSID), arguments[1]);
        EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机当前操作站点Id), arguments[2]);
        SitePublicFunction.SaveCookieParas("ViewMobile", "1", false);

        // The device right is checked after the cookies are written, so the cookies stay set even
        // when this check fails.
        if (!Utility.CheckSiteRight(SolteVex.Site.Business.SiteDeviceType.MobilePhone))
        {
            errorDescription = "贵司的手机云网站试用已到期，如确认需要，请登陆移动云网站销售官网(http://site.vendor.example) 或下载飞鹿客户端进行付费开通。";
            return false;
        }

        //刷新页面
        if (!AppConfig.CanEditMobilePageElement)
        {
            // When editing is closed the call returns success here without changing any files, so
            // action "103" still answers "1". Page_Load ignores the description on a true result.
            errorDescription = "no open status";
            Log.WriteLog(AppConfig.LogDebug, "[手机]参数错误", "手动刷新");
            return true;
        }

        // 传递参数
        string projectPath = arguments[3];
        string compnyName = arguments[4];
        string compnyShortName = arguments[5];
        bool isDownload = arguments[6] == "1";
        string downPath = arguments[7];
        // An unparsable publish id becomes -1, which gives the folder "bes\Mobiles\-1".
        long pubID = Shove._Convert.StrToLong(arguments[8], -1);
        string databaseUrl = arguments[9];

        // By default the new pages come from this folder under the project path. A download below
        // points it at the same folder under the site root.
        string projectMobilePath = Path.Combine(projectPath, string.Format(@"bes\Mobiles\{0}", pubID));

        //原工程mobile相应文件移到backup/mobile目录下
        string mobileRoot = Path.Combine(AppConfig.SiteRoot, "m");
        // The backup runs only when "m" already exists, so on a first publish nothing is moved.
        if (Directory.Exists(mobileRoot))
        {
            string backupMoblieRoot = Path.Combine(AppConfig.SiteRoot, "Backup\\m");
            if (!Directory.Exists(backupMoblieRoot))
            {
                Directory.CreateDirectory(backupMoblieRoot);
            }
            string[] bakMobileFiles = Directory.GetFiles(backupMoblieRoot);
            // If Backup\m holds any top-level file, it is deleted with all its subfolders and
            // recreated. If it holds only folders, they stay and are replaced one by one below.
            if (bakMobileFiles != null && bakMobileFiles.Length > 0)
            {
                Directory.Delete(backupMoblieRoot, true);

                if (!Directory.Exists(backupMoblieRoot))
                {
                    Directory.CreateDirectory(backupMoblieRoot);
                }
            }

            String[] mobileFiles = Directory.GetFiles(mobileRoot);
            String[] mobileDirs = Directory.GetDirectories(mobileRoot);

            if (mobileFiles != null && mobileFiles.Length > 0)
            {
                string bakPath = string.Empty;
                foreach (string pathStr in mobileFiles)
                {
                    // index.htm and error.htm stay in "m". Every other top-level file replaces any
                    // file of the same name in the backup.
                    if (Path.GetFileName(pathStr).ToLower() == "index.htm" || Path.GetFileName(pathStr).ToLower() == "error.htm") continue;
                    bakPath = Path.Combine(backupMoblieRoot, Path.GetFileName(pathStr));
                    if (File.Exists(bakPath))
                    {
                        File.Delete(bakPath);
                    }
                    File.Move(pathStr, bakPath);
                }
            }

            if (mobileDirs != null && mobileDirs.Length > 0)
            {
                string moveToDir = string.Empty;
                foreach (string pathDir in mobileDirs)
                {
                    // Folders whose backup path contains "standardsite" are neither moved here nor
                    // rewritten later.
                    moveToDir = Path.Combine(backupMoblieRoot, Path.GetFileNameWithoutExtension(pathDir));
                    //防止standsite目录太大，暂时去掉
                    if (moveToDir.ToLower().Contains("standardsite")) continue;
                    if (Directory.Exists(moveToDir))
                    {
                        FileHelper.DelDirectory(moveToDir);
                    }
                    FileHelper.MoveDirectory(pathDir, moveToDir);
                }
            }

            //logo备份
            string logoSrcPath = Path.Combine(AppConfig.SiteRoot, MobileLogoPath.StartsWith("/") ? MobileLogoPath.Substring(1) : MobileLogoPath);
            // The logo is outside "m", at Images/m_logo.png under the site root. It is moved to
            // Backup\m\Images\m_logo.png, and that folder is created if needed.
            string logoTargPath = Path.Combine(backupMoblieRoot, MobileLogoPath.StartsWith("/") ? MobileLogoPath.Substring(1) : MobileLogoPath);
            if (File.Exists(logoSrcPath))
            {
                if (File.Exists(logoTargPath))
                {
                    File.Delete(logoTargPath);
                }
                if (!Directory.Exists(Path.GetDirectoryName(logoTargPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(logoTargPath));
                }
                File.Move(logoSrcPath, logoTargPath);
            }
        }

        if (isDownload && databaseUrl.Trim().ToLower().StartsWith("http://"))
        {
            string localApplicationPath = AppConfig.SiteRoot;
            // localApplicationPath starts as the site root, is passed by ref, and is then the file
            // UnZip reads. The package is unpacked into the site root, and the check below
            // requires it to contain bes\Mobiles\{pubID}.
            if (!Utility.HttpDownLoad(databaseUrl, ref localApplicationPath, ref errorDescription))
            {
                Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]获取资源文件失败", "获取资源文件失败");
                errorDescription = "get resources error";
                return false;
            }
            if (!Utility.UnZip(localApplicationPath, AppConfig.SiteRoot, true))
            {
                Log.WriteLog(AppConfig.LogToolBoxMobile, "UnZip 错误", "文件路径：" + AppConfig.SiteRoot + "，解压目录：" + mobileRoot);
                errorDescription = "unZip error";
                return false;
            }

            projectMobilePath = Path.Combine(AppConfig.SiteRoot, string.Format(@"bes\Mobiles\{0}", pubID));
        }
        // Both sources are checked here. A missing folder fails the call after the old pages have
        // already been moved to the backup.
        if (!Directory.Exists(projectMobilePath))
        {
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]资源文件不存在", projectMobilePath);
            errorDescription = "mobile resource no exists";
            return false;
        }

        // The new pages are copied into "m", where only index.htm, error.htm and any
        // "standardsite" folders remain.
        FileHelper.CopyDirectory(projectMobilePath, mobileRoot);

        //处理新logo,匹配到哪一个算哪一个
        string[] newLogoSrcPaths = Directory.GetFiles(Path.Combine(mobileRoot, "Images"), "m_logo.png", SearchOption.AllDirectories);
        // Among all m_logo.png files found at any depth under m\Images, the first one returned is
        // moved, not copied, to the site-root logo path.
        string newLogoTargetPath = Path.Combine(AppConfig.SiteRoot, MobileLogoPath.StartsWith("/") ? MobileLogoPath.Substring(1) : MobileLogoPath);
        if (newLogoSrcPaths != null && newLogoSrcPaths.Length > 0)
        {
            File.Move(newLogoSrcPaths[0], newLogoTargetPath);
        }

        //更改文件:替换资源文件名，清除缓存
        string[] mobileAllFiles = Directory.GetFiles(mobileRoot, "*.*", SearchOption.AllDirectories);
        // If "m" is empty the call returns success and skips the flag reset and the navigation
        // steps at the end.
        if (mobileAllFiles == null || mobileAllFiles.Length < 1) return true;

        string fileExtension = ".aspx";
        string tempFileContents = string.Empty;
        string tempFileDirection = string.Empty;
        foreach (string path in mobileAllFiles)
        {
            fileExtension = Path.GetExtension(path).ToLower();
            tempFileDirection = Path.GetDirectoryName(path).ToLower();
            // Files in any folder whose path contains "standardsite" are left unchanged.
            if (tempFileDirection.ToLower().IndexOf("standardsite") > -1)
                continue;

            if (fileExtension == ".aspx")
            {   //aspx
                tempFileContents = FileHelper.ReadAllText(path);
                // The two placeholder tokens are replaced with the company name and short name
                // from fields 4 and 5.
                tempFileContents = tempFileContents.Replace("standardresourcecompanyname", compnyName);
                tempFileContents = tempFileContents.Replace("standardshortcompanyname", compnyShortName);

                // Removes every c_attribute element together with its content. (\w|\W) matches any
                // character including newlines, and the lazy *? stops at the first closing tag, so
                // neighbouring elements are removed separately.
                string xmlNodeContent = @"<c_attribute[^>]*?>((\w|\W)*?)</c_attribute>";
                Regex r = new Regex(xmlNodeContent, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = r.Replace(tempFileContents, "");

                string matchCss = @"[.]{1}css";
                Regex rc = new Regex(matchCss, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                try
                {
                    // Each ".css" reference gets a query to force a fresh download; for example
                    // "site.css" becomes "site.css?d=" followed by the 17-digit stamp. A page with
                    // no match is logged in full.
                    if (rc.IsMatch(tempFileContents))
                    {
                        tempFileContents = rc.Replace(tempFileContents, ".css?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                    }
                    else
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "[手机]覆盖页面Html清除缓存", "tempFileContents:" + tempFileContents + "\r\n没有匹配到正则");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "[手机]覆盖页面Html异常，正则替换失败", "路径：" + path + "，异常：" + ex.ToString());
                }
                //clear cache
                matchCss = @"[.]{1}js";
                rc = new Regex(matchCss, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                try
                {
                    // ".js" references get the same kind of query, with a stamp taken at this
                    // moment.
                    if (rc.IsMatch(tempFileContents))
                    {
                        tempFileContents = rc.Replace(tempFileContents, ".js?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "[手机]覆盖页面Html异常，正则替换失败", "error: -1，路径：" + path + "，异常：" + ex.ToString());
                }

                //clear cache
                string timeStr = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                // All five image extensions share one stamp. Running ".jpg" before ".jpeg" leaves
                // ".jpeg" names untouched, because ".jpg" does not occur inside them.
                Regex rPng = new Regex(".png", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rPng.Replace(tempFileContents, ".png?d=" + timeStr);
                Regex rGif = new Regex(".gif", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rGif.Replace(tempFileContents, ".gif?d=" + timeStr);
                Regex rJpg = new Regex(".jpg", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rJpg.Replace(tempFileContents, ".jpg?d=" + timeStr);
                Regex rBmp = new Regex(".bmp", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rBmp.Replace(tempFileContents, ".bmp?d=" + timeStr);
                Regex rJpeg = new Regex(".jpeg", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rJpeg.Replace(tempFileContents, ".jpeg?d=" + timeStr);

                FileHelper.WriteAllText(path, tempFileContents);
            }
            else if (fileExtension == ".css")
            {   //css
                // Style sheets get only the image stamps. Their ".css" and ".js" references are
                // not changed.
                tempFileContents = FileHelper.ReadAllText(path);
                //clear cache
                string timeStr = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                Regex rPng = new Regex(".png", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rPng.Replace(tempFileContents, ".png?d=" + timeStr);
                Regex rGif = new Regex(".gif", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rGif.Replace(tempFileContents, ".gif?d=" + timeStr);
                Regex rJpg = new Regex(".jpg", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rJpg.Replace(tempFileContents, ".jpg?d=" + timeStr);
                Regex rBmp = new Regex(".bmp", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rBmp.Replace(tempFileContents, ".bmp?d=" + timeStr);
                Regex rJpeg = new Regex(".jpeg", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                tempFileContents = rJpeg.Replace(tempFileContents, ".jpeg?d=" + timeStr);
                FileHelper.WriteAllText(path, tempFileContents);
            }
        }

        //还原状态配置
        AppConfig.CanEditMobilePageElement = false;
        // Clearing the flag sends repeat requests down the refresh-only path. Both navigation
        // steps run for the current site, and a failure only sets errorDescription; the method
        // still returns true.
        SiteCreativeHelper siteCrtHelper = new SiteCreativeHelper();
        if (!siteCrtHelper.ExecuteConfigToNavigateData(SolteVex.Site.Business.SiteDeviceType.MobilePhone))
        {
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]调用DB系统ExecuteConfigToNavigateData(2)错误", "调用DB系统ExecuteConfigToNavigateData(2)错误");
              errorDescription = "execute config to navigate data";
        }
        if (!siteCrtHelper.ExecuteConfigToNavigateShow(SolteVex.Site.Business.SiteDeviceType.MobilePhone))
        {
            Log.WriteLog(AppConfig.LogToolBoxMobile, "[手机]调用DB系统ExecuteConfigToNavigateShow(2)错误", "调用DB系统ExecuteConfigToNavigateShow(2)错误");
            errorDescription = "execute config to navigate show";
        }
        return true;
    }

    #endregion
}
