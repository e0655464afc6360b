/*
 * Serves the admin page that previews a site being edited, and answers its Ajax calls. On a first
 * GET, a request carrying Fn=LastHandler skips everything else and regenerates navigation data for
 * a site. Otherwise the encrypted "p" query value is decrypted into a '|' list and dispatched by
 * its first field (101, 102 or 103). Each action checks an MD5 signature and a timestamp, writes
 * session facts into cookies through EIMS3_BPublicFunction and drives SiteCreativeHelper. PageInit
 * then fills hidden fields, QR code images and the preview iframe. The AjaxPro methods read those
 * same cookies to edit page files and CSS, and AppConfig.CanEditPageElement is the shared flag
 * that lets actions 101 and 102 run their heavy work only once.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Threading;
using System.IO;

using System.Text.RegularExpressions;
using System.Collections.Generic;
using CyviZa.Toolbox;
using SolteVex.Site.Business;
using System.Net;
using System.Text;
public partial class Admin_StandardSite_SiteView : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Request flow: a Fn request is handled and returns first. Otherwise InitializeParames runs
    /// once per GET; success falls through to PageInit, which also runs on every postback.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // 30 * 6 gives a script timeout of 180 seconds, which leaves room for the element
        // rewriting and page generation that actions 102 and 103 start.
        Server.ScriptTimeout = 30 * 6;
        if (!IsPostBack)
        {
            // This check comes before any "p" parsing, so a LastHandler call needs no signed
            // payload; LastHandler always ends the response itself.
            if (!string.IsNullOrEmpty(Request["Fn"]))
            {
                switch (Request["Fn"])
                {
                    case "LastHandler":
                        LastHandler();
                        break;
                }
                return;
            }
            bool status = false;
            bool isSuccess = false;
            string errorInfo = string.Empty;
            Log.WriteLog("PostData", "接收到请求时间", System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss ffff"));
            // The return value reports success, while status is set to true only by action 103.
            // That lets this page tell an inline edit call apart from a normal page entry.
            isSuccess = InitializeParames(ref status, ref errorInfo);
            // Inside this branch status is always true, so the body written is always "1".
            // Response.End stops the page, which means PageInit never runs for action 103.
            if (status)
            {
                Response.Write(status ? "1" : errorInfo);
                Log.WriteLog("PostData", " Response.End() ", System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss ffff"));
                Response.End();
                return;
            }
            // Response.Redirect ends the response, so a failed 101 or 102 never reaches PageInit.
            // The raw error text is appended unencoded to the error page query string.
            if (!isSuccess)
            {
                Log.WriteLog(AppConfig.LogToolBox, "InitializeParames Error", errorInfo);
                Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=" + errorInfo);
            }
        }
        // On postbacks the hid* fields read by PageInit hold whatever InitializeParames wrote into
        // the first response.
        PageInit();
    }

    /// <summary>
    /// Builds the visible page: no-cache headers, the four QR images, the encrypted folder name in
    /// HidFile, and the iframe URL. The same etime value is appended to every URL so that each load
    /// bypasses browser caches.
    /// </summary>
    private void PageInit()
    {
        ClearCache();
        DateTime dateTimeNow = DateTime.Now;
        // The etime format is "yyyyMMddHHmmssffff", a 14-digit timestamp plus four
        // fractional-second digits, used only as a cache-busting query value.
        string etime = dateTimeNow.ToString("yyyyMMddHHmmssffff");
        string tempUrl = Shove._Web.Utility.GetUrl();
        string domainMobil = AppConfig.EPlusDomainName;//手机
        string weCharBaseUrl = AppConfig.ResourcesSampleUrl;//微信resources的地址
        GetImgQrCodeMobil(tempUrl, etime);
        // StrToLong falls back to -1 for empty or non-numeric hidden fields. The QR helpers treat
        // -1 ids as "none" and use placeholder folders or remote URLs.
        GetImgQrCodeWechat(hidAction.Value, Shove._Convert.StrToLong(hidWeCharStatus.Value, -1), Shove._Convert.StrToLong(hidWxId.Value, -1), weCharBaseUrl, etime);
        GetImgQrCodeApp(hidAction.Value, Shove._Convert.StrToLong(hidAppStatus.Value, -1), Shove._Convert.StrToLong(hidAppId.Value, -1), domainMobil, etime);
        GetImgQrCodeIOS(hidAction.Value, Shove._Convert.StrToLong(hidAppStatus.Value, -1), Shove._Convert.StrToLong(hidAppId.Value, -1), domainMobil, etime);

        // MapPath("../../") resolves two levels above this page's folder and ends in a separator.
        string temppath = Server.MapPath("../../");
        if (!string.IsNullOrEmpty(temppath))
        {
            // Because the path ends with a separator, the split leaves an empty last element.
            // Index Length - 2 is therefore the last folder name: "D:\\w\\site1\\" splits into
            // {"D:","w","site1",""} and yields "site1".
            string[] tempFiles = temppath.Split('\\', '/');
            string tempFileNew = tempFiles[tempFiles.Length - 2];
            tempFileNew = CyviZa.Toolbox.Utility.EncryptString(tempFileNew);
            HidFile.Value = tempFileNew;
        }
        string sitePath = GetCurrentPageSitePath();

        //移除历史地址中的
        if (sitePath.IndexOf("etime=") > -1)
        {
            // Cutting at IndexOf("etime=") - 1 also drops the '?' or '&' before it:
            // "/index.aspx?etime=9" becomes "/index.aspx". Any parameters after etime are
            // discarded too.
            sitePath = sitePath.Substring(0, sitePath.IndexOf("etime=") - 1);
        }
        // Re-appends a fresh etime with '&' when a query string remains and with '?' otherwise, so
        // there is exactly one etime parameter.
        if (sitePath.IndexOf("?") > -1)
        {
            sitePath = string.Format("{0}&etime={1}", sitePath, etime);
        }
        else
        {
            sitePath = string.Format("{0}?etime={1}", sitePath, etime);
        }
        iframeWeb.Attributes.Add("src", sitePath);
        iframeWeb.Attributes.Add("src", sitePath);
        iframeWeb.Visible = true;
    }

    /// <summary>
    /// 清除缓存
    /// </summary>
    private void ClearCache()
    {
        HttpContext.Current.Response.Buffer = true;
        HttpContext.Current.Response.Expires = 0;
        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddDays(-1);
        HttpContext.Current.Response.AddHeader("pragma", "no-cache");
        HttpContext.Current.Response.AddHeader("cache-control", "private");
        HttpContext.Current.Response.CacheControl = "no-cache";
    }

    private string GetCurrentPageSitePath()
    {
        //判断是否是引导页的标志
        bool isDefaultPage = File.Exists(Path.Combine(AppConfig.SiteRoot, "default.aspx"));
        // Chooses the page to preview from the page-name cookie and falls back in steps. An empty
        // cookie or an exception gives "/default.aspx" when that file exists, else "/index.aspx".
        // An error page gives the same choice. A name whose file is missing under
        // AppConfig.SiteRoot gives "/index.aspx". The returned value keeps any query string;
        // callers strip it themselves.
        Log.WriteLog(AppConfig.LogDebug, "是否引导页", isDefaultPage.ToString());
        //primary 整站区分
        string pageTemp = string.Empty;
        // Any exception while reading or logging the cookie value falls to the catch below and
        // picks the default page.
        try
        {//primary 获取的是主页地址
            pageTemp = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称));

            Log.WriteLog(AppConfig.LogDebug, "当前站点页面名称", pageTemp.ToString());
            //如果为主页
            if (string.IsNullOrEmpty(pageTemp))
            {
                pageTemp = isDefaultPage ? "/default.aspx" : "/index.aspx";
            }
            // Cookie values without a leading slash are made root-relative, so "about.aspx"
            // becomes "/about.aspx" before the file check.
            if (!pageTemp.StartsWith("/"))
            {
                pageTemp = FileHelper.PathCombine("/", pageTemp, true);
            }
        }
        catch
        {
            pageTemp = isDefaultPage ? "/default.aspx" : "/index.aspx";
        }
        //异常处理
        if (pageTemp.ToLower().IndexOf("error.aspx") > -1)
        {
            // The match is case-insensitive, so any page whose name contains "error.aspx" is
            // replaced by the default page rather than shown in the preview.
            pageTemp = isDefaultPage ? "/default.aspx" : "/index.aspx";
        }

        // The leading slash is removed because Path.Combine returns its second argument unchanged
        // when that argument is rooted. Without this, the existence check below would ignore
        // SiteRoot.
        string tempFileName = pageTemp.StartsWith("/") ? pageTemp.Substring(1) : pageTemp;

        //remove htmlstring
        tempFileName = tempFileName.IndexOf("?") > -1 ? tempFileName.Substring(0, tempFileName.IndexOf("?")) : tempFileName;
        // The query string is removed only for the disk check; pageTemp still carries it. For
        // example, "/news.aspx?id=3" is tested as "news.aspx" and returned as "/news.aspx?id=3".
        Log.WriteLog(AppConfig.LogDebug, "tempFileName", tempFileName.ToString());
        //?实现访问导航链接。当莫栏目不存在时，跳转到前台首页
        if (!File.Exists(Path.Combine(AppConfig.SiteRoot, tempFileName)))
        {
            // This fallback always uses "/index.aspx", even when default.aspx exists.
            pageTemp = "/index.aspx";
        }

        Log.WriteLog(AppConfig.LogDebug, "跳转地址", pageTemp.ToString());
        return pageTemp;
    }

    /// <summary>
    /// 初始化相关参数
    /// </summary>
    /// <returns>>成功状态</returns>
    private bool InitializeParames(ref bool isPost, ref string errorDescription)
    {
        // Decodes and validates the "p" payload and carries out its action. The fields are
        // decrypted with Utility.UnEncryptString and split on '|', and field 0 selects 101, 102 or
        // 103; any other value returns false with no message. On every failure path
        // errorDescription is set before returning false.
        errorDescription = string.Empty;
        string argruments = Shove._Web.Utility.GetRequest("p");
        string[] param = null;
        if (string.IsNullOrEmpty(argruments))
        {
            errorDescription = "arguments is null";
            return false;
        }
        try
        {
            // A payload that cannot be decrypted throws here and is reported as "arguments is
            // error" instead of escaping to the page.
            argruments = CyviZa.Toolbox.Utility.UnEncryptString(argruments);
            param = argruments.Split('|');
        }
        catch
        {
            errorDescription = "arguments is error";
            return false;
        }
        //payload验证
        //格式校验
        if (param == null || param.Length < 2)
        {
            // Two fields is only the minimum for dispatch. Each action then checks for, or
            // indexes, its own larger count.
            errorDescription = "arguments format error";
            return false;
        }

        //发出请求的域名
        string temStr = SitePublicValue.RunEnvironmentUrlPrefix + "site.webbuilder.example";
        if (Request.UrlReferrer != null)
        {
            temStr = Request.UrlReferrer.AbsoluteUri;
            if (temStr.ToLower().StartsWith("http://"))
            {
                temStr = temStr.Remove(0, 7);
            }
            else if (temStr.ToLower().StartsWith("https://"))
            {
                temStr = temStr.Remove(0, 8);
            }
            if (temStr.IndexOf("/") > -1)
            {
                temStr = temStr.Substring(0, temStr.IndexOf("/"));
            }
        }
        // The -1 defaults stand in for ids that fail to parse; the site-id comparison later
        // rejects them.
        long id = -1;
        long siteId = -1;
        // A single helper instance serves 102 and 103, which set besDownLoadUrl on it before
        // calling ChanggeElementContents.
        SiteCreativeHelper obj = new SiteCreativeHelper();
        switch (param[0])
        {
            case "101"://外链接工具箱Action
                // Action 101 is entry from outside the toolbox. These two cookies are written
                // before any validation, so even a rejected 101 resets the current page to
                // "/index.aspx".
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称), "/index.aspx");

                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态), "1");
                // Fields 0 to 13 are read below, so fewer than 14 fields is rejected before any
                // indexing.
                if (param.Length < 14)
                {
                    errorDescription = "arguments format error";
                    return false;
                }
                id = Shove._Convert.StrToLong(param[1], -1);
                siteId = Shove._Convert.StrToLong(param[2], -1);
                string fileUrl = param[3];
                string siteName = param[4];
                string siteShortName = param[5];
                bool isReleased = Shove._Convert.StrToBool(param[6], false);
                bool isDesign = false;
                isDesign = Shove._Convert.StrToBool(param[7], false);

                string timestamp = param[8];
                string sign = param[9];
                long appId = Shove._Convert.StrToLong(param[10], -1);//app ID
                long wxId = Shove._Convert.StrToLong(param[11], -1);//weixin ID
                // mtType and _curHtmlStatus use the "a-b-c-d" form with one slot each for PC,
                // mobile, WeChat and app.
                string mtType = param[12];//发布终端是否允许 格式 【0-0-0-0】
                string _curHtmlStatus = param[13];//发布状态 【0-0-0-0】

                hidIsDesign.Value = param[7];
                hidSiteId.Value = siteId.ToString();
                hidIsReleased.Value = isReleased ? "1" : "0";
                hidAppId.Value = appId.ToString();
                hidWxId.Value = wxId.ToString();
                hidMtType.Value = mtType;
                hidTempUrl.Value = temStr;

                // AnalyzeStatus also fills the four per-terminal hidden fields; it returns true
                // only when all four slots are "1".
                bool isStatus = AnalyzeStatus(_curHtmlStatus);
                hidIsRelease.Value = isStatus ? "1" : "0";

                //status
                ControlReleaseBtn(isStatus);

                hidAction.Value = param[0];//payload
                // The string to sign is the literal "101" followed by fields 1 to 8 joined by '|'.
                // The sender must hash exactly this sequence. The digest comparison trims and
                // lowercases the supplied sign.
                string signStr = string.Format("101|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", param[1], param[2], param[3], param[4], param[5], param[6], param[7], param[8]);
                if (sign.ToLower().Trim() != CyviZa.Toolbox.Utility.MD5(signStr).ToLower())
                {
                    errorDescription = "action.101, sign error";
                    return false;
                }
                // The signature is checked before the timestamp, so a bad signature is reported as
                // such even when the timestamp has also expired.
                if (!CyviZa.Toolbox.Utility.VerifiTimeStamp(timestamp))
                {
                    errorDescription = "action.101, timestamp error";
                    return false;
                }
                try
                {
                    // The site id in the payload must equal SitePublicValue.SiteId. When that
                    // lookup throws, the request is refused with "dbSystem check error" and the
                    // exception is logged.
                    if (SitePublicValue.SiteId != siteId)
                    {
                        errorDescription = "action.101, competence error";
                        return false;
                    }
                }
                catch (Exception ex1)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex1.ToString());
                    errorDescription = "action.101, dbSystem check error";
                    return false;
                }

                // Site ids below this threshold are refused, and the error page shows the message
                // text.
                if (siteId < 10732)
                {
                    errorDescription = "当前云网站无法进入创意工具箱，请联系客服人员协助处理：<br/>1、请登陆建站平台，录入工单，寻求协助！<br/>2、致电400-000-0000，协助处理！<br/>3、请将问题发送至客服邮箱support@webbuilder.example";
                    return false;
                }
                // The try/catch keeps a failure while logging the URL from aborting an otherwise
                // valid entry.
                try
                {
                    Log.WriteLog(AppConfig.LogDebug, "PC.Page_Load 【101】", "url：" + Request.Url.ToString());
                }
                catch { }
                // These cookies are written only after every check has passed. Later 102 requests,
                // the Ajax methods and GetCurrentPageSitePath read them back, so they must be set
                // before the iframe loads.
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号), siteId.ToString());
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID), id.ToString());
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云端根路径), fileUrl);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点是否已发布), isReleased ? "1" : "0");
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户填入的企业名称), siteName);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户填入的企业简称), siteShortName);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云网站发布URL), temStr);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.终端发布状态), _curHtmlStatus);
                EIMS3_BPublicFunction.SaveCookieParas("loginid", id.ToString());

                //备份
                try
                {
                    // The first backup of a released site runs on a new thread so the response is
                    // not held up. Exceptions inside the thread are caught and logged there, and
                    // the thread is not awaited.
                    if (isReleased)
                    {
                        Thread _backThread = new Thread(delegate()
                        {
                            try
                            {
                                BackupAfterRelease(isReleased, siteId);
                            }
                            catch (Exception exBack)
                            {
                                Log.WriteLog(AppConfig.LogDebug, "发布后初次备份失败", "Exception：" + exBack.ToString());
                            }
                        });
                        _backThread.Start();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogDebug, "发布后初次备份失败", "Exception：" + ex.ToString());
                }
                // When the flag is already false, the config table is not rebuilt, so a browser
                // refresh returns success without repeating the work. The flag is cleared before
                // TorneniaConfigSiteType runs and set back to true only when that call fails, so a
                // failed run can be retried.
                if (!AppConfig.CanEditPageElement)
                {
                    Log.WriteLog(AppConfig.LogDebug, "手动刷新拦截", "101手动刷新拦截了，程序终止！");
                    return true;
                }

                //初始化 config表
                AppConfig.CanEditPageElement = false;
                SiteTorneniaConfigData xm = new SiteTorneniaConfigData();
                string Errorinfo = string.Empty;
                if (!xm.TorneniaConfigSiteType(false, false, out Errorinfo))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "调用DB系统函数\"TorneniaConfigSiteType\"失败", Errorinfo);
                    errorDescription = "init config row number error";
                    AppConfig.CanEditPageElement = true;
                    return false;
                }

                return true;
            // Action 102 expects at least 12 fields. Unlike 101, it reads the terminal release
            // status from the cookie that 101 stored, not from the payload.
            case "102"://initialize.
                if (param.Length < 12)
                {
                    errorDescription = "arguments format error";
                    return false;
                }

                siteId = Shove._Convert.StrToLong(param[1], -1);
                // The default of -999 makes an unparseable value fail the "< -1" test below;
                // accepted values are -1 and above.
                int isShowHtmlBottom = Shove._Convert.StrToInt(param[2], -999);
                string appintActType = param[3].ToLower();
                bool isAllPageTemp = Shove._Convert.StrToBool(param[4], false);
                bool isDesign2 = Shove._Convert.StrToBool(param[5], false);
                string downLoadUrl = param[6];

                timestamp = param[7];
                sign = param[8];
                hidAppId.Value = param[9];
                hidWxId.Value = param[10];
                hidMtType.Value = param[11];

                // When the cookie is missing, AnalyzeStatus gets an empty value, returns false,
                // and the release button stays visible.
                string curHtmlStatus = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.终端发布状态));
                bool isStatus1 = AnalyzeStatus(curHtmlStatus);
                hidIsRelease.Value = isStatus1 ? "1" : "0";

                //status
                ControlReleaseBtn(isStatus1);
                hidAction.Value = param[0];//payload

                hidIsDesign.Value = param[5];
                hidSiteId.Value = param[1];
                hidIsAllPage.Value = param[4];
                hidIsReleased.Value = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点是否已发布));
                // A missing or empty action type, or a bottom-display value below -1, is rejected
                // before the timestamp and signature checks.
                if (isShowHtmlBottom < -1 || string.IsNullOrEmpty(appintActType))
                {
                    errorDescription = "action.102, arguments error";
                    return false;
                }
                if (!CyviZa.Toolbox.Utility.VerifiTimeStamp(timestamp))
                {
                    errorDescription = "action.102, timestamp error";
                    return false;
                }
                // For 102 the signed string is "102" plus fields 1 to 7, with the timestamp in
                // field 7. Fields 9 to 11, which feed the hidden fields, are not part of it.
                signStr = string.Format("102|{0}|{1}|{2}|{3}|{4}|{5}|{6}", param[1], param[2], param[3], param[4], param[5], param[6], param[7]);
                if (sign.ToLower().Trim() != CyviZa.Toolbox.Utility.MD5(signStr).ToLower())
                {
                    errorDescription = "action.102, design error";
                    return false;
                }
                // With no login-id cookie, which only 101 or 103 set, the user is redirected to
                // the login page on AppConfig.EPlusDomainName. Response.Redirect ends the request,
                // so nothing below runs.
                if (string.IsNullOrEmpty(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID))))
                {
                    string loginUrl = AppConfig.EPlusDomainName;

                    if (!loginUrl.ToLower().StartsWith("http://"))
                    {
                        loginUrl = string.Format("http://{0}", loginUrl);
                    }
                    loginUrl = FileHelper.PathCombine(loginUrl, "/Account/Login.aspx", true);
                    Response.Redirect(loginUrl);
                }

                // This is the same run-once guard as in 101. Here the flag stays false after
                // success, so reloading the iframe does not rewrite elements a second time.
                if (!AppConfig.CanEditPageElement)
                {
                    Log.WriteLog(AppConfig.LogDebug, "手动刷新拦截", "102手动刷新拦截了，程序终止！");
                    return true;
                }
                AppConfig.CanEditPageElement = false;
                try
                {
                    Log.WriteLog(AppConfig.LogDebug, "PC.Page_Load", "url：" + Request.Url.ToString());
                }
                catch { }
                bool isOk10 = false;

                //设定一个默认页面
                if (!string.IsNullOrEmpty(Request["Mapping"]) && Request["Mapping"].ToString() == "True")
                {
                    //primary 整站首页应用
                    if (appintActType == "ba_n" && isShowHtmlBottom > -1)
                    {
                        // The page-name and guide-state cookies are only set when the request
                        // carries Mapping=True, the type is "ba_n" and isShowHtmlBottom is at
                        // least 0.
                        EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称), "/default.aspx");
                        EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态), "1");
                        Log.WriteLog(AppConfig.LogDebug, "设置当前站点页面名称", "/default.aspx");
                    }
                    Log.WriteLog(AppConfig.LogDebug, "Mapping 拦截成功", "");
                    // A Mapping request sleeps 200 ms and returns true without calling
                    // ChanggeElementContents.
                    Thread.Sleep(200);
                    return true;
                }

                Log.WriteLog(AppConfig.LogDebug, "拦截失败", "");

                // besDownLoadUrl must be assigned before ChanggeElementContents, which is the call
                // that uses the downloaded resources.
                obj.besDownLoadUrl = downLoadUrl;
                isOk10 = obj.ChanggeElementContents(isShowHtmlBottom, appintActType, isAllPageTemp);

                // After a successful change the follow-up depends on the type. "bg" and "ba_n"
                // need nothing more. "s" extracts navigation data and then shows it. Every other
                // type extracts navigation data and then builds missing pages, and that result
                // becomes the return value.
                if (isOk10)
                {
                    if (appintActType != "bg" && appintActType != "ba_n")
                    {
                        obj.ExecuteConfigToNavigateData();//提取数据

                        if (appintActType != "s")
                        {
                            isOk10 = obj.CreateUnbuiltPages(isShowHtmlBottom);
                        }
                    }
                    if (appintActType == "s")
                    {
                        obj.ExecuteConfigToNavigateShow();
                    }
                    AppConfig.CanEditPageElement = false;
                }
                else
                {
                    errorDescription = "更换资源异常。";
                }
                return isOk10;
            // Action 103 is an inline edit from an open editor. Fields 0 to 12 are read directly,
            // and the string to sign is "103" plus fields 1 to 11, with the timestamp last.
            case "103":
                #region code panel
                id = Shove._Convert.StrToLong(param[1], -1);
                siteId = Shove._Convert.StrToLong(param[2], -1);
                fileUrl = param[3];
                siteName = param[4];
                siteShortName = param[5];
                appintActType = param[6].ToLower();
                isShowHtmlBottom = Shove._Convert.StrToInt(param[7], -1);
                downLoadUrl = param[8];
                string pageName = param[9];
                string elementParam = param[10];
                timestamp = param[11];
                sign = param[12];
                signStr = string.Format("103|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}", param[1], param[2], param[3], param[4], param[5], param[6], param[7], param[8], param[9], param[10], param[11]);
                if (sign.ToLower().Trim() != CyviZa.Toolbox.Utility.MD5(signStr).ToLower())
                {
                    errorDescription = "sign error";
                    return false;
                }
                if (!CyviZa.Toolbox.Utility.VerifiTimeStamp(timestamp))
                {
                    errorDescription = "timestamp errro";
                    return false;
                }
                try
                {
                    // The same site-id match as in 101 is required before any cookie or file is
                    // touched.
                    if (SitePublicValue.SiteId != siteId)
                    {
                        errorDescription = "competence error";
                        return false;
                    }
                }
                catch (Exception ex2)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "[action=103]", "用户权限不足/验证工程文件信息错误，详情：" + ex2.ToString());
                    errorDescription = "dbSystem check error";
                    return false;
                }
                // The logged value is the still-encrypted "p" parameter.
                Log.WriteLog(AppConfig.LogDebug, "PC.Page_Load.103", "argruments：" + Shove._Web.Utility.GetRequest("p"));
                #region save cookie

                // The payload's page name becomes the current-page cookie, so PageInit and the
                // Ajax methods target this page from now on.
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称), pageName);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号), siteId.ToString());
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID), id.ToString());
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云端根路径), fileUrl);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户填入的企业名称), siteName);
                EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户填入的企业简称), siteShortName);
                #endregion

                // isPost is set before the element change runs. Page_Load then writes "1" and ends
                // the response, whatever value this method returns.
                isPost = true;

                bool isOk = false;
                obj.besDownLoadUrl = downLoadUrl;
                // isAllPageTemp is fixed to false here, and the element parameter from field 10 is
                // passed as the extra argument.
                isOk = obj.ChanggeElementContents(isShowHtmlBottom, appintActType, false, elementParam);
                if (isOk)
                {
                    // Every type except "bg" shows the navigation config and then builds missing
                    // pages; that result replaces isOk.
                    if (appintActType != "bg")
                    {
                        obj.ExecuteConfigToNavigateShow();//save config data 时
                        isOk = obj.CreateUnbuiltPages(isShowHtmlBottom);
                    }
                    AppConfig.CanEditPageElement = false;
                }
                else
                {
                    errorDescription = "更换失败";
                }
                return isOk;
                #endregion
            default:
                return false;
        }
    }

    /// <summary>
    /// 备份站点文件
    /// </summary>
    /// <param name="isReleased"></param>
    /// <param name="siteId"></param>
    private void BackupAfterRelease(bool isReleased, long siteId)
    {
        // Creates the automatic first backup after a release, separately for PC and mobile. A
        // backup is taken only when the matching backup table is null or empty, so repeated 101
        // entries do not pile up backups. When isReleased is false, nothing happens.
        if (isReleased)
        {
            DataTable backupData = null;
            string backupNote = "(系统) 发布后初始备份文件";//备份文件说明

            backupData = FileHelper.GetSitePageBackupDataTable();
            if (backupData == null || backupData.Rows.Count < 1)
            {
                FileHelper.BackupSiteFiles(siteId, backupNote);
            }

            backupData = FileHelper.GetMSitePageBackupDataTable();
            if (backupData == null || backupData.Rows.Count < 1)
            {
                FileHelper.BackupMSiteFiles(siteId, backupNote);
            }
        }

    }

    /// <summary>
    /// The target and new text come from the hid_written_id and hid_written_value cookies, not from
    /// the arguments. An id with '|' after position 1 that splits into a count other than two is a
    /// database field reference: table, field, key and column sit in parts 1 to 4. Any other id
    /// marks a span block in HTML files.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public void changeSpanText(string siteId, int isAll)
    {
        string siteIdTemp = EIMS3_BPublicFunction.GetCookieParas("hid_written_id");
        string tableName = string.Empty;
        string tbFieldName = string.Empty;
        // The values -987 and -9 are sentinels; -9 also serves as the parse fallback, and the
        // update runs only when the key differs from -9.
        int primaryKeyId = -987;
        string columnName = string.Empty;
        if (!string.IsNullOrEmpty(siteIdTemp) && siteIdTemp.IndexOf("|") > 1)
        {
            if (siteIdTemp.Split('|').Length != 2)
            {
                //primary 局部更换文字
                try
                {
                    tableName = string.Empty;
                    tbFieldName = string.Empty;
                    primaryKeyId = -9;
                    columnName = string.Empty;
                    string elementValue = EIMS3_BPublicFunction.GetCookieParas("hid_written_value");
                    string[] parames = siteIdTemp.Split('|');
                    if (parames != null && parames.Length >= 4)
                    {
                        tableName = parames[1];
                        tbFieldName = parames[2];
                        primaryKeyId = Shove._Convert.StrToInt(parames[3], -9);
                        columnName = parames[4];

                        // All four parts must be non-empty and the key must parse before
                        // UpDateTbFieldValue is called. Exceptions are logged and the method
                        // returns either way.
                        if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(tbFieldName) && primaryKeyId != -9 && !string.IsNullOrEmpty(columnName))
                        {
                            CyviZa.Toolbox.Utility.UpDateTbFieldValue(tableName, tbFieldName, primaryKeyId, columnName, elementValue);
                        }

                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "changeSpanText在修改来自数据库的Span标签时失败！", ex.ToString());
                }
                return;
            }
        }

        // The block is rebuilt with both markers and the new text. For an id "a|b", the pattern
        // becomes "ea_spana\|b" and the lazy match runs from the first opening marker to the
        // nearest closing one.
        string replacePattern = string.Format("ea_span{0}", siteIdTemp);
        string ea_styleHtml = string.Format("<!--ea_span{0}--><span name=\"{0}\">{1}</span><!--ea_span{0}-->", siteIdTemp, EIMS3_BPublicFunction.GetCookieParas("hid_written_value"));
        // Only '|' is escaped, so any other regex metacharacter in the id keeps its regex meaning
        // in the pattern.
        replacePattern = replacePattern.Replace("|", "\\|");
        string _initHtml = "<!--*" + replacePattern + "-->[\\s\\S]*?<!--" + replacePattern + "-->";

        // When isAll is 1, every file listed by GetSiteDirectoryEmptyFiles under SiteRoot is
        // rewritten. An empty list is logged and ends the method without changes.
        if (isAll == 1)
        {//primary 整站文字替换
            //Select Files in SiteDirectory
            List<string> EditPageFileNames = new List<string>();
            FileHelper.GetSiteDirectoryEmptyFiles(AppConfig.SiteRoot, ref EditPageFileNames);
            if (EditPageFileNames.Count < 1)
            {
                Log.WriteLog(AppConfig.LogToolBox, "更换局部文字，获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
                return;
            }

            foreach (string editFullPath in EditPageFileNames)
            {
                string htmlFile = editFullPath;
                string replaceContents = FileHelper.ReplaceStringByPattern(ea_styleHtml, _initHtml, FileHelper.ReadAllText(htmlFile));
                FileHelper.WriteAllText(htmlFile, replaceContents);
            }
        }
        else
        {//primary 单页面替换
            // Single-page mode edits the current preview page: the query string is stripped and
            // the path is joined to SiteRoot.
            string siteOnlyPage = GetCurrentPageSitePath();
            if (siteOnlyPage.IndexOf("?") > -1)
            {
                siteOnlyPage = siteOnlyPage.Substring(0, siteOnlyPage.IndexOf("?"));
            }
            siteOnlyPage = FileHelper.PathCombine(AppConfig.SiteRoot, siteOnlyPage);

            string replaceContents = FileHelper.ReplaceStringByPattern(ea_styleHtml, _initHtml, FileHelper.ReadAllText(siteOnlyPage));
            FileHelper.WriteAllText(siteOnlyPage, replaceContents);
        }
    }
    #region Ajax.独立调用函数,cookie相关，文字更换，二维码，区块样式更新，banner模块娱乐工具等

    [AjaxPro.AjaxMethod]
    public bool SetCookieValue(string strName, string strValue, string siteId)
    {
        // Any cookie name chosen by the caller is written, and the method always returns true.
        EIMS3_BPublicFunction.SaveCookieParas(strName, strValue);
        return true;
    }

    /// <summary>
    /// 返回Cookie值
    /// </summary>
    /// <param name="key">键</param>
    /// <param name="SiteId">SiteId</param>
    /// <returns>key=userId,cookieValue为userId ;  key=released,cookieValue为当前站点是否发布 ;curPage 当前站点页面名称 </returns>
    [AjaxPro.AjaxMethod]
    public string GetCookieParas(string key, Object SiteId)
    {
        // Keys are trimmed and matched case-insensitively; an unknown key, or an exception inside
        // the switch, yields "".
        string strBackResult = "";
        string siteName = SiteId.ToString();
        try
        {
            switch (key.ToLower().Trim())
            {
                case "userid"://用户编号
                    strBackResult = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
                    break;
                case "released":
                    #region 站点发布地址
                    strBackResult = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云网站发布URL));
                    if (string.IsNullOrEmpty(strBackResult))
                    {
                        strBackResult = SitePublicValue.RunEnvironmentUrlPrefix + "site.webbuilder.example";
                    }
                    if (!strBackResult.ToLower().StartsWith("http://"))
                    {
                        strBackResult = string.Format("http://{0}", strBackResult);
                    }
                    strBackResult = FileHelper.PathCombine(strBackResult, "/Account/ReleaseSite/Releases.aspx", true);

                    strBackResult = string.Format("{0}{1}{2}", strBackResult, "?sid=", siteName);
                    #endregion
                    break;
                case "curpage"://获取当前站点名称
                    strBackResult = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称));
                    break;
                case "bnstate":
                    strBackResult = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态));
                    // "bnstate" is read-once: the guide-state cookie is emptied right after it is
                    // read, so a second call returns "".
                    EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态), "");
                    break;
            }
        }
        catch
        {

        }
        return strBackResult;
    }

    /// <summary>
    /// 返回cookie中存储的适用于内容的线上发布域名
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetCloudDomain()
    {
        string strBackResult = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云网站发布URL));
        if (string.IsNullOrEmpty(strBackResult))
        {
            strBackResult = SitePublicValue.RunEnvironmentUrlPrefix + "site.webbuilder.example";
        }
        if (!strBackResult.ToLower().StartsWith("http://"))
        {
            strBackResult = string.Format("http://{0}", strBackResult);
        }
        return strBackResult;
    }

    /// <summary>
    /// 发布后方式一  渠道接入接口
    /// </summary>
    /// <param name="siteId">站点编号</param>
    /// <param name="pageId">当前站点页面编号</param>
    /// <param name="appId">APPID</param>
    /// <param name="wxId">微信ID</param>
    /// <param name="mtType">发布终端是否允许标<pc-mob-wec-wap>识</param>
    /// <param name="isRelease">当前发布状态<pc-mob-wec-wap>标识</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetRequestParames(string siteId, string pageId, string appId, string wxId, string mtType, string isRelease)
    {
        // Requires the login-id cookie and every argument except pageId. When any of them is
        // empty, "" is returned.
        string userid = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
        if (string.IsNullOrEmpty(userid) || string.IsNullOrEmpty(siteId) || string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(wxId) || string.IsNullOrEmpty(mtType) || string.IsNullOrEmpty(isRelease))
        {
            return "";
        }

        // The seven fields are joined with '|' in a fixed order, with the user id first, and
        // encrypted with Utility.EncryptString for the receiving channel.
        string str = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", userid, siteId, pageId, appId, wxId, mtType, isRelease);
        return CyviZa.Toolbox.Utility.EncryptString(str);
    }

    /// <summary>
    /// 保存修改的访问链接
    /// </summary>
    /// <param name="oldUrl">原链接</param>
    /// <param name="newUrl">新链接</param>
    /// <param name="imgName">Banner坐标</param>
    /// <param name="imgIdentity">被修改的PageIdentity</param>
    /// <param name="site_id">SiteId</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int UpdateBannerLink(string oldUrl, string newUrl, string imgName, string imgIdentity, string site_id)
    {
        // When the URL is unchanged, nothing is written; both paths return 0.
        if (newUrl != oldUrl)
        {
            if (string.IsNullOrEmpty(newUrl))
            {
                // An empty new link becomes "javascript:void(0)", so the anchor stays clickable
                // but goes nowhere.
                newUrl = "javascript:void(0)";
            }

            // This is a plain text replace, not a regex. It matches only the exact ` href="old"
            // name="imgName"` sequence with this spacing and attribute order, and it changes every
            // occurrence in the file.
            string oldRegexString = string.Format(" href=\"{0}\" name=\"{1}\"", oldUrl, imgName);
            string newRegexString = string.Format(" href=\"{0}\" name=\"{1}\"", newUrl, imgName);
            // The current preview page is resolved the same way as in PageInit; its query string
            // is stripped before reading.
            string filePath = FileHelper.PathCombine(AppConfig.SiteRoot, GetCurrentPageSitePath());

            if (filePath.IndexOf("?") > -1)
            {
                filePath = filePath.Substring(0, filePath.IndexOf("?"));
            }

            string strValue = FileHelper.ReadAllText(filePath).Replace(oldRegexString, newRegexString);

            FileHelper.WriteAllText(filePath, strValue);
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// 获取样式表内容(css内容)
    /// </summary>
    /// <param name="area">区域代号 栗子："ea_ba"</param>
    /// <param name="className">样式名称</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public DataSet GetStyleSheets(string area, string className)
    {
        // Returns the style values of one CSS class from the current page's stylesheet as four
        // tables. The sheet is Css/<page path without extension>.css under SiteRoot. A missing or
        // empty file, no matching rule, or a regex error returns null.
        string pageFileName = GetCurrentPageSitePath();

        if (pageFileName.IndexOf("?") > -1)
        {
            pageFileName = pageFileName.Substring(0, pageFileName.IndexOf("?"));
        }

        // Everything before the first '.' is kept, so "/index.aspx" gives "/index". A name without
        // a dot leaves the base empty and points at "Css/.css".
        string clr_pageName = string.Empty;
        if (pageFileName.IndexOf(".") > -1)
        {
            clr_pageName = pageFileName.Substring(0, pageFileName.IndexOf("."));
        }

        string clr_filePath = Path.Combine(AppConfig.SiteRoot, string.Format("Css/{0}.css", clr_pageName));
        string fileContents = FileHelper.ReadAllText(clr_filePath);
        if (string.IsNullOrEmpty(fileContents))
        {
            Log.WriteLog(AppConfig.LogToolBox, "样式文件中未获取到相应的标签", "路径：" + clr_filePath + "，样式名称：" + className + "，获取文件内容为空");
            return null;
        }

        // Split always returns at least one element, so only the last space-separated class is
        // used: "box nav" becomes "nav".
        string[] clr_multy = className.Split(' ');
        if (clr_multy.Length > 0)
        {
            className = clr_multy[clr_multy.Length - 1];
        }
        // This matches ".className" followed by "{", ":hover", or whitespace and more selector
        // text up to "{", and then lazily up to the first "}". For "nav", ".nav a{color:#fff}" is
        // captured whole. The class name goes into the pattern unescaped.
        string regexString = @"\." + className + @"(\s*\{{1}|:hover|\s+.+?\{)[\s\S]*?\}";
        string styleContents = string.Empty;
        MatchCollection matches = null;
        Regex inst = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        try
        {
            matches = inst.Matches(fileContents);
            if (matches == null || matches.Count < 1)
            {
                Log.WriteLog(AppConfig.LogToolBox, "样式文件中未获取到相应的标签", "路径：" + clr_filePath + "，样式名称：" + className);
                return null;
            }
            foreach (Match _match in matches)
            {
                if (_match.Success)
                {
                    // Each matched rule is appended on its own line, and the four value scans
                    // below search only this collected text.
                    styleContents = string.Format("{0}{1}\r\n", styleContents, _match.Value);
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLog(AppConfig.LogToolBox, "样式文件获取到相应的标签错误", "路径：" + clr_filePath + "，样式名称：" + className + "，错误描述：" + ex.ToString());
            return null;
        }
        // The tables are added in a fixed order: color, border, background color, background
        // image. Each has an int "id", which is the match index, and a string "val".
        DataSet ds = new DataSet();

        #region 分析color
        // "color" is not anchored, so "background-color:#fff" also matches and shows up in this
        // table. The class [0-f] spans the character range '0' to 'f', not just hex digits.
        regexString = @"color[\s]*:[\s]*#[\s]*[0-f]{3,6}";
        inst = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        matches = inst.Matches(styleContents);
        DataTable dtColor = new DataTable();
        dtColor.Columns.Add("id", typeof(int));
        dtColor.Columns.Add("val", typeof(string));
        if (matches != null || matches.Count > 0)
        {
            string temp = string.Empty;
            for (int i = 0; i < matches.Count; i++)
            {
                if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
                {
                    temp = matches[i].Value;
                    // The value is the text after the colon, leading spaces included: "color:
                    // #f00" gives " #f00". The pattern never includes ';', so the semicolon trim
                    // does nothing here.
                    temp = temp.Substring(temp.IndexOf(":") + 1);
                    if (temp.IndexOf(";") > -1)
                    {
                        temp = temp.Substring(0, temp.IndexOf(";"));
                    }
                    dtColor.Rows.Add(i, temp);
                }
            }
        }
        #endregion 分析color

        #region 分析border-color
        // This lazily matches from "border" to the first '#', then word characters and a ';'. For
        // "border:1px solid #ccc;" the stored value is "#ccc".
        regexString = @"border.*?#\w*;";
        inst = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        matches = inst.Matches(styleContents);
        DataTable dtBorder = new DataTable();
        dtBorder.Columns.Add("id", typeof(int));
        dtBorder.Columns.Add("val", typeof(string));
        if (matches != null || matches.Count > 0)
        {
            string temp = string.Empty;
            for (int i = 0; i < matches.Count; i++)
            {
                if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
                {
                    temp = matches[i].Value;
                    temp = temp.Substring(temp.IndexOf("#"));
                    if (temp.IndexOf(";") > -1)
                    {
                        temp = temp.Substring(0, temp.IndexOf(";"));
                    }
                    dtBorder.Rows.Add(i, temp);
                }
            }
        }
        #endregion 分析border-color

        #region 分析bgcolor
        // This matches "background" or "background-color" followed by a '#' value, and the value
        // is stored from '#' onward.
        regexString = @"background([\s]*|\-color[\s]*):[\s]*#[0-f]{3,6}";
        inst = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        matches = inst.Matches(styleContents);
        DataTable dtBGColor = new DataTable();
        dtBGColor.Columns.Add("id", typeof(int));
        dtBGColor.Columns.Add("val", typeof(string));
        if (matches != null || matches.Count > 0)
        {
            string temp = string.Empty;
            for (int i = 0; i < matches.Count; i++)
            {
                if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
                {
                    temp = matches[i].Value;
                    temp = temp.Substring(temp.IndexOf("#"));
                    if (temp.IndexOf(";") > -1)
                    {
                        temp = temp.Substring(0, temp.IndexOf(";"));
                    }
                    dtBGColor.Rows.Add(i, temp);
                }
            }
        }
        #endregion 分析bgcolor

        #region 分析bgimg
        // .{0,} is greedy, so the match runs to the last ')' on that line; the value is cut at the
        // first ')' instead.
        regexString = @"background[\s]{0,}:[\s]{0,}url[\s]{0,}\(.{0,}\)";
        inst = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        matches = inst.Matches(styleContents);
        DataTable dtBGImg = new DataTable();
        dtBGImg.Columns.Add("id", typeof(int));
        dtBGImg.Columns.Add("val", typeof(string));
        if (matches != null || matches.Count > 0)
        {
            string temp = string.Empty;
            for (int i = 0; i < matches.Count; i++)
            {
                if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
                {
                    temp = matches[i].Value;
                    // The URL between the parentheses keeps any quotes. Only the query is dropped,
                    // so "url(../a.png?d=1)" gives "../a.png".
                    temp = temp.Substring(temp.IndexOf("(") + 1);
                    temp = temp.Substring(0, temp.IndexOf(")"));
                    if (temp.IndexOf("?") > -1)
                    {
                        temp = temp.Substring(0, temp.IndexOf("?"));
                    }
                    dtBGImg.Rows.Add(i, temp);
                }
            }
        }
        #endregion 分析bgimg

        ds.Tables.Add(dtColor);
        ds.Tables.Add(dtBorder);
        ds.Tables.Add(dtBGColor);
        ds.Tables.Add(dtBGImg);
        return ds;
    }


    /// <summary>
    /// 设置样式表内容
    /// </summary>
    /// <param name="area"></param>
    /// <param name="className">样式名称</param>
    /// <param name="contents">修改结果 格式： color|bgColor|borderColor|bgImage </param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int SetStyleSheets(string area, string className, string contents)
    {
        //primary 更换样式表

        #region
        try
        {
            // contents holds four '|' parts, each a comma list. Parts 0 to 2 are "old_new" pairs
            // that UpdateStringStyleColor applies in this order: color, border, background. Part 3
            // lists image items whose text after '?' is the new image path. The method returns -1
            // on bad input and -1001 when no stylesheet is found; otherwise it returns 0, even
            // after a logged exception.
            string[] newFilePath = contents.Split('|');

            if (newFilePath.Length < 4 || string.IsNullOrEmpty(className))
            {
                Log.WriteLog(AppConfig.LogToolBox, "修改文字颜色失败", "参数错误。ClassName：" + className + "，contents：" + contents);
                return -1;
            }
            string[] clr_multy = className.Split(' ');
            if (clr_multy.Length > 0)
            {
                className = clr_multy[clr_multy.Length - 1];
            }

            //primary 样式表
            string[] transcationFile = null;
            //取路径
            try
            {
                // Only .css files directly in Css are scanned; subfolders are ignored. A missing
                // folder leaves the array null.
                transcationFile = Directory.GetFiles(Path.Combine(AppConfig.SiteRoot, "Css"), "*.css", SearchOption.TopDirectoryOnly);
            }
            catch { }

            if (transcationFile == null || transcationFile.Length < 1)
            {
                Log.WriteLog(AppConfig.LogToolBox, "获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
                return -1001;
            }
            //遍历文件
            foreach (string editFullPath in transcationFile)
            {
                //获取文件内容
                string fileContents = FileHelper.ReadAllText(editFullPath);
                if (string.IsNullOrEmpty(fileContents))
                {
                    Log.WriteLog(AppConfig.LogDebug, "(SetStyleSheets)样式文件中未获取到相应的标签", "路径：" + editFullPath + "，样式名称：" + className + "，获取文件内容为空");
                    continue;
                }
                //免费样式串更新
                fileContents = UpdateStringStyleColor(fileContents, className, newFilePath);

                //更新样式表字本内容
                if (!string.IsNullOrEmpty(fileContents))
                {

                    // Only one backup per sheet is kept: the previous .bak is deleted and replaced
                    // by a copy of the current file before the new content is written.
                    if (File.Exists(editFullPath + ".bak"))
                    {
                        File.Delete(editFullPath + ".bak");
                    }

                    File.Copy(editFullPath, editFullPath + ".bak");

                    if (!FileHelper.WriteAllText(editFullPath, fileContents))
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "(SetStyleSheets)样式文件覆盖失败", "路径：" + editFullPath + "，样式名称：" + className + "，FileHelper.WriteAllText异常。");
                    }
                }
            }
            #endregion

            //update background image and refresh the static resource
            if (!string.IsNullOrEmpty(newFilePath[3]))
            {
                // Each image item carries the new path after its first '?'. The old path is the
                // same path with "_eplusnew" removed, so "x?/Images/Banners/a_eplusnew.jpg" pairs
                // with "/Images/Banners/a.jpg". Items without that marker are skipped.
                if (newFilePath[3].Split(',').Length > 0)
                {
                    string[] array = newFilePath[3].Split(',');
                    string newImage = string.Empty;
                    string oldImage = string.Empty;
                    foreach (string items in array)
                    {
                        if (items.Split('?').Length >= 2)
                        {
                            newImage = items.Split('?')[1];
                            oldImage = newImage.Replace("_eplusnew", "");
                            if (newImage != oldImage)
                            {
                                //primary 修改背景图片，全部项目的图片。不能修改部分 
                                string siteRootFull = Path.GetFullPath(AppConfig.SiteRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                                // The path is resolved to a full path and must start with the full
                                // SiteRoot and exist. A new image that resolves outside the site
                                // root, or is missing, is ignored.
                                newImage = Path.GetFullPath(Path.Combine(AppConfig.SiteRoot, newImage.StartsWith("/") ? newImage.Substring(1) : newImage));
                                if (newImage.StartsWith(siteRootFull, StringComparison.OrdinalIgnoreCase) && File.Exists(newImage))
                                {
                                    // Only the old file name is used: every file of that name
                                    // under Images/<area folder> is replaced, whatever the
                                    // subfolder.
                                    string imageName = Path.GetFileName(oldImage);

                                    //获取所有的文件路径
                                    string[] streamPath = null;

                                    try
                                    {
                                        // GetAreaCode returns "" for an unknown area, and the
                                        // search then covers the whole Images folder. A missing
                                        // folder leaves streamPath null, and no replacement
                                        // happens.
                                        streamPath = Directory.GetFiles(Path.Combine(AppConfig.SiteRoot, string.Format("Images/{0}", GetAreaCode(area))), imageName, SearchOption.AllDirectories);
                                    }
                                    catch { }

                                    if (streamPath != null)
                                    {
                                        for (int i = 0; i < streamPath.Length; i++)
                                        {
                                            oldImage = streamPath[i];
                                            if (File.Exists(oldImage + ".bak"))
                                            {
                                                File.Delete(oldImage + ".bak");
                                            }
                                            // Each old copy is renamed to .bak, replacing any
                                            // earlier .bak, and the new image is copied in under
                                            // the old name, so pages keep their existing
                                            // references.
                                            File.Move(oldImage, oldImage + ".bak");
                                            File.Copy(newImage, oldImage);
                                        }
                                        // For the menu area ("ea_h"), files of the same name in
                                        // the navigation folder are replaced the same way.
                                        if (area == "ea_h")
                                        {
                                            //当前是菜单tab区域，需同时替换导航区域
                                            imageName = Path.GetFileName(oldImage);
                                            streamPath = Directory.GetFiles(Path.Combine(AppConfig.SiteRoot, string.Format("Images/{0}", GetAreaCode("ea_n"))), imageName, SearchOption.AllDirectories);//修改导航Logo的图片
                                            for (int i = 0; i < streamPath.Length; i++)
                                            {
                                                oldImage = streamPath[i];
                                                if (File.Exists(oldImage + ".bak"))
                                                {
                                                    File.Delete(oldImage + ".bak");
                                                }
                                                File.Move(oldImage, oldImage + ".bak");
                                                File.Copy(newImage, oldImage);
                                            }
                                        }

                                        // The uploaded "_eplusnew" source file is deleted once all
                                        // the copies exist.
                                        File.Delete(newImage);//移除？向后的完成工作
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
        catch (Exception ex)
        {
            Log.WriteLog(AppConfig.LogToolBox, "SetStyleSheets 严重异常", ex.ToString());
        }
        return 0;
    }

    /// <summary>
    /// Indexes 0 to 10 are accepted and passed on as 1-based positions, so 0 becomes 1 and 10
    /// becomes 11. Anything else returns -1.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public int BannerRemoveFrame(int index)
    {
        //全部替换置为空值
        if (index < 0 || index > 10)
        {
            return -1;
        }
        SiteCreativeHelper siteCreative = new SiteCreativeHelper();
        siteCreative.RemoveBanner("ba", index + 1);
        return 0;
    }

    /// <summary>
    /// Rewrites one class's rules in a stylesheet text. Every block matching the same pattern as
    /// GetStyleSheets is copied into an array, the edits are applied to those copies, and each
    /// original block is swapped for its edited copy. It returns null when the class has no block
    /// or matching fails, and expects bgType to have at least four entries.
    /// </summary>
    public string UpdateStringStyleColor(string styleContents, string className, string[] bgType)
    {
        string regexString = @"\." + className + @"(\s*\{{1}|:hover|\s+.+?\{)[\s\S]*?\}";
        string[] matches = null;
        MatchCollection inst = null;
        Regex instance = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        try
        {
            inst = instance.Matches(styleContents);
            if (inst == null || inst.Count < 1)
            {
                Log.WriteLog(AppConfig.LogToolBox, "样式文件中未获取到相应的标签", "样式名称：" + className);
                return null;
            }
            // Each slot of the array lines up with one match of the first scan. The write-back at
            // the end relies on the same pattern finding the same blocks in the same order.
            matches = new string[inst.Count];
            for (int _i = 0; _i < inst.Count; _i++)
            {
                if (inst[_i].Success)
                {
                    matches[_i] = inst[_i].Value;
                }
                else
                {
                    matches[_i] = string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLog(AppConfig.LogToolBox, "样式文件获取到相应的标签错误", "样式名称：" + className + "，错误描述：" + ex.ToString());
            return null;
        }

        if (matches == null || matches.Length < 1)
        {
            return null;
        }

        //color  update
        string[] path = null;
        string tempValue = string.Empty;
        if (!string.IsNullOrEmpty(bgType[0]))
        {
            if (bgType[0].Split(',').Length > 0)
            {
                path = bgType[0].Split(',');
                // _k is a block cursor shared by all pairs in this part. Each pair edits the next
                // block, from the cursor on, that contains a color declaration, and then moves
                // past that block. For "fff_000,aaa_bbb" and blocks B0 (no color), B1 (#fff) and
                // B2 (#aaa), pair 1 skips B0 and edits B1, and pair 2 edits B2.
                int _k = 0;
                for (int _i = 0; _i < path.Length; _i++)
                {
                    // Entries without '_' are skipped and do not move the cursor. Only the text
                    // before the first '_' and the text between the first and second '_' are used.
                    if (path[_i].Split('_').Length < 2)
                    {
                        continue;
                    }
                    string valueRegex = "color[\\s]*:[\\s]*#[\\s]*[0-f]{3,6}";
                    while (_k < matches.Length)
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(matches[_k], valueRegex))
                        {
                            tempValue = System.Text.RegularExpressions.Regex.Match(matches[_k], valueRegex).Groups[0].Value;
                            // Only the first color declaration in the block is rewritten, but the
                            // old text is replaced everywhere inside that declaration: "#fff" with
                            // pair "f_0" becomes "#000".
                            matches[_k] = matches[_k].Replace(tempValue, tempValue.Replace(path[_i].Split('_')[0], path[_i].Split('_')[1]));
                            _k++;
                            break;
                        }
                        _k++;
                    }
                }
            }
        }

        //border-color update regex= border.*#\w*;
        if (!string.IsNullOrEmpty(bgType[1]))
        {
            if (bgType[1].Split(',').Length > 0)
            {
                path = bgType[1].Split(',');
                int _k = 0;
                for (int _i = 0; _i < path.Length; _i++)
                {
                    if (path[_i].Split('_').Length < 2)
                    {
                        continue;
                    }
                    // Border pairs follow the same cursor rule, and the edit is limited to the
                    // span from "border" to the first "#…;".
                    string valueRegex = "border.*?#\\w*;";
                    while (_k < matches.Length)
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(matches[_k], valueRegex))
                        {
                            tempValue = System.Text.RegularExpressions.Regex.Match(matches[_k], valueRegex).Groups[0].Value;
                            matches[_k] = matches[_k].Replace(tempValue, tempValue.Replace(path[_i].Split('_')[0], path[_i].Split('_')[1]));
                            _k++;
                            break;
                        }
                        _k++;
                    }
                }
            }
        }

        //bgColor update  regex bg-color: #FFFFFF / background:#ffffff;
        if (!string.IsNullOrEmpty(bgType[2]))
        {
            if (bgType[2].Split(',').Length > 0)
            {
                path = bgType[2].Split(',');
                int _k = 0;
                for (int _i = 0; _i < path.Length; _i++)
                {
                    if (path[_i].Split('_').Length < 2)
                    {
                        continue;
                    }
                    // Background-color pairs use the same pattern as the background table in
                    // GetStyleSheets and the same cursor rule.
                    string valueRegex = @"background([\s]*|\-color[\s]*):[\s]*#[0-f]{3,6}";
                    while (_k < matches.Length)
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(matches[_k], valueRegex))
                        {
                            tempValue = System.Text.RegularExpressions.Regex.Match(matches[_k], valueRegex).Groups[0].Value;
                            matches[_k] = matches[_k].Replace(tempValue, tempValue.Replace(path[_i].Split('_')[0], path[_i].Split('_')[1]));
                            _k++;
                            break;
                        }
                        _k++;
                    }
                }
            }
        }

        //bgimg image update
        if (!string.IsNullOrEmpty(bgType[3]))
        {
            if (bgType[3].Split(',').Length > 0)
            {
                path = bgType[3].Split(',');
                string newImage = string.Empty;
                string oldImage = string.Empty;

                foreach (string items in path)
                {
                    if (items.Split('_').Length >= 2)
                    {
                        // The image part changes no paths here. The '?' lookup assumes the item
                        // contains '?', and the file swap itself happens in SetStyleSheets.
                        oldImage = items.Split('?')[1];
                        if (oldImage.IndexOf("_eplusnew") > -1)
                        {
                            //为了让guide.js 页面重新加载图片
                            for (int i = 0; i < matches.Length; i++)
                            {
                                if (matches[i].IndexOf("?") > -1)
                                {
                                    MatchCollection mcid = System.Text.RegularExpressions.Regex.Matches(matches[i], "\\?d=[0-9]*");
                                    for (int ij = 0; ij < mcid.Count; ij++)
                                    {
                                        // When an item marks a new image, every "?d=digits" in
                                        // every block gets the current "yyyyMMddHHmmssfff"
                                        // timestamp, so browsers fetch the swapped image again
                                        // under its unchanged name.
                                        matches[i] = matches[i].Replace(mcid[ij].Value, "?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        if (System.Text.RegularExpressions.Regex.IsMatch(styleContents, regexString))
        {
            inst = System.Text.RegularExpressions.Regex.Matches(styleContents, regexString);
            for (int _i = 0; _i < inst.Count; _i++)
            {
                // string.Replace replaces every occurrence, so two identical blocks both receive
                // the edit made to the first copy.
                styleContents = styleContents.Replace(inst[_i].Value, matches[_i]);
            }
        }

        return styleContents;
    }

    /// <summary>
    /// Maps an area id, case-insensitively, to the Images subfolder that holds its pictures. An
    /// unknown id returns "", which widens the SetStyleSheets search to the whole Images folder.
    /// </summary>
    public string GetAreaCode(string identity)
    {
        identity = identity.ToLower();
        switch (identity)
        {
            case "ea_h":      //菜单
                return "Heads";
            case "ea_n":     //导航
                return "Navigates";
            case "ea_ba":     //轮播
                return "Banners";
            case "ea_c":      //浏览
                return "Contents";
            case "ea_b":      //底栏
                return "Bottoms";
            case "ea_bg":      //网页黄金方案
                return "Backgrounds";
            case "ea_m":       //娱乐方案
                return "Marketings";
            default: return "";
        }
    }

    /// <summary>
    /// 访问最新资源路径
    /// </summary>
    /// <param name="wxId">微信ID</param>
    /// <param name="appId">APPID</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetPreviewUrl(string wxId, string appId)
    {
        string url = AppConfig.ResourcesSampleUrl;
        // A -1 id is replaced by the placeholder folders "weixin" and "app" under the resource
        // host.
        string weChatID = wxId == "-1" ? "weixin" : wxId;
        string appID = appId == "-1" ? "app" : appId;

        // The result is a JavaScript array literal in text form with five entries: two empty, the
        // mobile path, the WeChat index and the app index. Client script indexes it by position.
        return string.Format("['','','/m/index.aspx','{0}/{1}/index.html','{2}/{3}/index.html']", url, weChatID, url, appID);

    }

    /// <summary>
    /// 前台首页跳转（Copy Button）
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public String GetHomeUrl()
    {
        return string.Format("http://{0}", AppConfig.EPlusDomainName);
    }

    #region 二维码
    private void GetImgQrCodeMobil(string tempUrl, string etime)
    {
        string tempDomain = tempUrl.Replace(".", "").Replace("http://", "").Replace("www", "");
        imgQrCodeMobil.Src = string.Format("{0}/Images/qrCode_{1}.jpg?etime={2}", tempUrl, tempDomain, etime);
    }
    private void GetImgQrCodeWechat(string action, long weCharStatus, long wxId, string resourceUrl, string etime)
    {
        // For action 101 with a WeChat status of 1, the local QR image is used when it exists.
        // When it is missing, both the image and its caption are hidden. All other 101 and 102
        // cases use the resource-server image. Any other action leaves the image source unchanged.
        string weCharId = wxId != -1 ? wxId.ToString() : "weixin";
        string qrWeChatUrl = string.Format("{0}/{1}/Images/qrcode_Wechart.jpg?etime={2}", resourceUrl, weCharId, etime);
        if (action == "101")
        {
            if (weCharStatus == 1)
            {
                //微信的二维码图片使用本地的                
                if (File.Exists(Path.Combine(AppConfig.SiteRoot, "Private/WeiXin/TDimen/qrCode_WeiXin.jpg")))
                {
                    imgQrCodeWechart.Src = string.Format("/Private/WeiXin/TDimen/qrCode_WeiXin.jpg?etime={0}", etime);
                }
                else
                {
                    imgQrCodeWechart.Visible = false;
                    qrCodeWechartTxt.Visible = false;
                }

            }
            else
            {
                imgQrCodeWechart.Src = qrWeChatUrl;
            }
        }
        else if (action == "102")
        {
            //微信端需要使用服务器资源中的图片
            imgQrCodeWechart.Src = qrWeChatUrl;
        }
    }
    private void GetImgQrCodeApp(string action, long appStatus, long appID, string resourceUrl, string etime)
    {
        // For action 101 with an app status of 1, the locally generated image is used; otherwise
        // the app-store URL is built from the app id, even when that id is -1.
        string qrAppUrl = string.Format("http://{0}/appstore/{1}/qrCode_Android.png?etime={2}", resourceUrl, appID, etime);

        if (action == "101")
        {
            imgQrCodeAndroid.Src = appStatus == 1 ? string.Format("/Images/qrCode_Android.jpg?etime={0}", etime) : qrAppUrl;
        }
        else if (action == "102")
        {
            //app安卓端二维码
            imgQrCodeAndroid.Src = qrAppUrl;
        }
    }
    private void GetImgQrCodeIOS(string action, long appStatus, long iosId, string resourceUrl, string etime)
    {
        //app苹果端二维码
        string qrAppUrl = string.Format("http://{0}/appstore/{1}/qrCode_IOS.png?etime={2}", resourceUrl, iosId, etime);

        // iOS follows the same rule as Android and uses the same app status and app id hidden
        // fields.
        if (action == "101")
        {
            imgQrCodeIOS.Src = appStatus == 1 ? string.Format("/Images/qrCode_IOS.jpg?etime={0}", etime) : qrAppUrl;
        }
        else if (action == "102")
        {
            imgQrCodeIOS.Src = qrAppUrl;
        }
    }
    #endregion

    #region 是否控制为发布后再添加访问
    /// <summary>
    /// 是否控制已发布后再访问
    /// </summary>
    /// <param name="isRelease"></param>
    private void ControlReleaseBtn(bool isRelease)
    {
        // The release button is hidden only when every terminal is released; nothing here ever
        // shows it again.
        if (isRelease)
        {
            e_released.Visible = false;
        }
    }
    #endregion 是否控制为发布后再添加访问

    /// <summary>
    /// 分离发布状态码
    /// </summary>
    /// <param name="mtStatus">发布状态码 0-0-0-0</param>
    /// <returns></returns>
    private bool AnalyzeStatus(string mtStatus)
    {
        // For "1-1-0-1", the hidden fields get 1, 1, 0 and 1, and three slots count as 1, so the
        // result is false. The count must be exactly four, so "1-1-1-1-1" is also false. The
        // hidden fields are filled only when there are at least four parts, and an empty or
        // dash-free status returns false.
        long mtTotal = 0;
        if (!string.IsNullOrEmpty(mtStatus) && mtStatus.Contains("-"))
        {
            string[] arrMt = mtStatus.Split('-');
            if (arrMt.Length > 3)
            {
                //获取值
                hidPCStatus.Value = arrMt[0];
                hidMobStatus.Value = arrMt[1];
                hidWeCharStatus.Value = arrMt[2];
                hidAppStatus.Value = arrMt[3];
            }

            //判断发布状态
            for (int i = 0; i < arrMt.Length; i++)
            {
                if (Shove._Convert.StrToLong(arrMt[i].ToString(), -1) == 1)
                {
                    mtTotal++;
                }
            }
        }
        if (mtTotal != 4)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 异步执行创意工具箱所有方法
    private void LastHandler()
    {
        {
            // Without a siteID nothing runs, and the response just ends.
            if (!string.IsNullOrEmpty(Request["siteID"]))
            {
                // A non-numeric siteID becomes 0 and is still passed to the helper.
                long siteID = Shove._Convert.StrToLong(Request["siteID"], 0);
                string Number = Request["Number"];
                SiteCreativeHelper obj = new SiteCreativeHelper();
                // The edit flag is cleared before regeneration, which blocks a following 101 or
                // 102 from re-running its one-time work.
                AppConfig.CanEditPageElement = false;
                string strdomain = System.Web.HttpContext.Current.Request.Url.Host;

                Log.WriteLog("LastHandler", "Number:" + Number, DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));

                // "2" regenerates PC navigation data and display, and "3" only the data. Any other
                // value handles PC and mobile, and then requests the QR logo page and the server
                // callback page on the same host.
                if (Number == "2")
                {
                    obj.ExecuteConfigToNavigateData(siteID);
                    obj.ExecuteConfigToNavigateShow(siteID);
                }
                else if (Number == "3")
                {
                    obj.ExecuteConfigToNavigateData(siteID);
                }
                else
                {
                    AppConfig.CanEditMobilePageElement = false;
                    Log.WriteLog("LastHandler", "开始处理PC", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
                    obj.ExecuteConfigToNavigateData(siteID);
                    obj.ExecuteConfigToNavigateShow(siteID);
                    Log.WriteLog("LastHandler", "结束处理PC", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));

                    obj.ExecuteConfigToNavigateData(SiteDeviceType.MobilePhone, siteID);
                    obj.ExecuteConfigToNavigateShow(SiteDeviceType.MobilePhone, siteID);
                    Log.WriteLog("LastHandler", "结束处理手机", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));

                    Log.WriteLog("LastHandler", "开始处理二维码 URL:" + strdomain + "/Admin/Others/ReturnEditLogo.aspx?deviceType=2", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
                    // GetHtml makes these calls synchronously and discards the body; a failure is
                    // only logged, and the handler carries on.
                    GetHtml(strdomain + "/Admin/Others/ReturnEditLogo.aspx?deviceType=2");

                    Log.WriteLog("LastHandler", " 结束二维码 开始刷新Db系统", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
                    GetHtml(strdomain + "/Admin/Others/openservercallback.aspx?t=1,2,3,4");
                    Log.WriteLog("LastHandler", "结束Db URL:" + strdomain + "/Admin/Others/openservercallback.aspx?t=1,2,3,4", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
                }
                if (!string.IsNullOrEmpty(Request["callback"]))
                {
                    string _jsonCallback = Request["callback"];
                    // The callback is echoed only when it is a dotted JavaScript identifier such
                    // as "a.b_c". Any other value gets an empty body.
                    if (Regex.IsMatch(_jsonCallback, @"^[A-Za-z_$][A-Za-z0-9_$]*(\.[A-Za-z_$][A-Za-z0-9_$]*)*$"))
                    {
                        Response.Write(_jsonCallback + "([{'Post':'True'}])");
                    }
                }
                Log.WriteLog("LastHandler", "[PC导航的处理结束]", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
            }
        }
        // Response.End runs on every path, so a Fn request never reaches PageInit.
        Response.End();
    }
    /// <summary>
    /// 获取html
    /// </summary>
    /// <param name="Url"></param>
    /// <returns></returns>
    public static string GetHtml(string Url)
    {
        if (!Url.ToLower().StartsWith("http://"))
        {
            Url = "http://" + Url;
        }
        HttpWebRequest webRequest = null;
        HttpWebResponse webResponse = null;
        StreamReader sr = null;
        string strResult = string.Empty;
        try
        {
            // DefaultConnectionLimit is a process-wide static, so every call resets the outgoing
            // connection limit to 100 for the whole application.
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
            webRequest = (HttpWebRequest)WebRequest.Create(Url);
            webRequest.UserAgent = "www.agent.example";
            webRequest.Timeout = 40000;
            // Redirects are not followed, so a redirect status returns "" instead of the target
            // page; 40000 ms is the timeout for the request.
            webRequest.AllowAutoRedirect = false;
            webResponse = (HttpWebResponse)webRequest.GetResponse();
            if (webResponse.StatusCode == HttpStatusCode.OK)
            {
                sr = new System.IO.StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.UTF8);
                strResult = sr.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            Log.WriteLog("LastHandler", " 获取 Url 返回的 Html 流 失败", "Url：" + Url + "异常：" + ex.ToString());
            strResult = string.Empty;
        }
        finally
        {
            // The reader, the response and the request are released in this order whether the call
            // succeeded or not.
            if (sr != null)
            {
                sr.Close();
            }
            if (webResponse != null)
            {
                webResponse.Close();
            }
            if (webRequest != null)
            {
                webRequest.Abort();
            }
        }
        return strResult;
    }
    #endregion


}
