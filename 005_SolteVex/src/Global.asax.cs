/*
 * Hooks the ASP.NET application lifecycle. On start it compares the stored site version with
 * EIMS3_Update.LastVersionNo and either upgrades the database on a background thread or loads the
 * cache and starts services. SitePublicValue.SiteUpdateStatus is shared with request handling: 0
 * means updating, -1 means the update failed, and 2 means ready. Every request stores its start
 * time, serves static files inside the site directory, and routes pages by update state and
 * device. It then reads the page cache and runs the injection interceptor. EndRequest logs the
 * time taken.
 */
using System;
using System.Web;

using Shove;
using Shove._Web;

using SolteVex.Ajax;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service;

public class Global : System.Web.HttpApplication
{
    private void Application_Start(object sender, EventArgs e)
    {
        try
        {
            // Failure to find the site URL is ignored so startup continues.
            AppConfig.AppDomain = Utility.GetUrl();
        }
        catch
        {
        }
        EIMS3_Update eims3_Update = new EIMS3_Update();

        string strSiteVersion = eims3_Update.GetSiteVersion();

        int siteVersion = 0;
        if (!string.IsNullOrEmpty(strSiteVersion))
        {
            // The version is the second comma-separated field parsed as a short; for "x,5" the
            // site version is 5. An empty string leaves 0 and takes the ready branch.
            siteVersion = short.Parse(strSiteVersion.Split(',')[1].ToString());
        }



        if (!string.IsNullOrEmpty(strSiteVersion) && siteVersion < EIMS3_Update.LastVersionNo)
        {
            ///更新中
            SitePublicValue.SiteUpdateStatus = 0;

            // A background thread lets startup return while the upgrade runs; requests meanwhile
            // see status 0 and are redirected to the updating page.
            var thread = new System.Threading.Thread(UpdateDataBase) { IsBackground = true };
            thread.Start();
        }
        else
        {

            SitePublicValue.SiteUpdateStatus = 2;

            ///加载全栈变量
            CacheInit.Load();
            var thread = new System.Threading.Thread(StartService) { IsBackground = true };
            thread.Start();
        }
    }



    /// <summary>
    /// 更新数据库
    /// </summary>
    private void UpdateDataBase()
    {
        // Runs on the background thread. When the static update_error flag is set after
        // CreateSystemTable, status becomes -1 and services are never started. Otherwise the cache
        // is loaded, status becomes 2, and StartService runs on this same thread.
        EIMS3_Update eims3_Update = new EIMS3_Update();
        eims3_Update.CreateSystemTable(eims3_Update);

        if (EIMS3_Update.update_error)
        {
            SitePublicValue.SiteUpdateStatus = -1;
            return;
        }
        CacheInit.Load();

        SitePublicValue.SiteUpdateStatus = 2;
        StartService();
    }

    private void Application_End(object sender, EventArgs e)
    { }

    private void Application_Error(object sender, EventArgs e)
    {
        // Logging happens only when the public error log is switched on in the site config.
        if (!SitePublicValue.SiteConfig.IsOpenPublicErrorLog)
            return;

        var err = Server.GetLastError().GetBaseException();
        // Errors whose message contains "file does not exist" are not logged.
        if (err.Message.Contains("文件不存在"))
            return;

        var errInfo = new System.Text.StringBuilder();
        try
        {
            errInfo.Append("异常URL:" + Request.Url.ToString() + "\n");
            errInfo.Append("异常信息:" + err.Message + "\n");
            errInfo.Append("错误源:" + err.Source + "\n");
            errInfo.Append("堆栈信息:" + err.StackTrace + "\n");
            // Failures while building or writing the log entry are swallowed so the error handler
            // cannot throw.
            RuntimeLog.Write.Error(errInfo.ToString());
        }
        catch
        { }
        finally
        {
            errInfo = null;
        }
    }

    private void Application_BeginRequest(object sender, EventArgs e)
    {
        // Read back by Application_EndRequest to compute how long the request took.
        CacheRequest.Set("BeginReuestTime", DateTime.Now);

        var fileType = CachePage.GetRequestFileType();
        if (fileType == CachePage.FileType.Import || fileType == CachePage.FileType.Image)
        {
            // The file path is the base directory plus the request path without its leading slash;
            // it is checked before anything is sent.
            var filePath = AppDomain.CurrentDomain.BaseDirectory + HttpContext.Current.Request.Url.AbsolutePath.TrimStart('/');
            if (!IsInsideBaseDirectory(AppDomain.CurrentDomain.BaseDirectory, filePath))
            {
                Response.StatusCode = 404;
                Response.End();
                return;
            }
            CachePage.SendFile(filePath, fileType);
        }
        else if (fileType == CachePage.FileType.WebPage)
        {
            var path = System.Web.HttpContext.Current.Request.Url.AbsolutePath.ToLower();

            // Status 2 means ready; any other status sends the request to the else branch below.
            if (SitePublicValue.SiteUpdateStatus == 2)
            {
                SitePublicFunction.GetCookieParas("ViewMobile", false);


                if (!path.EndsWith("share.aspx") && !path.EndsWith("buildimage.aspx"))
                {
                    // The updating tip page is redirected to itself with UpdateFinished=2 so that,
                    // once ready, it shows as finished; a request that already carries
                    // UpdateFinished=2 passes through.
                    if (path.EndsWith("updatingtip.aspx"))
                    {
                        if (Request["UpdateFinished"] != null && Request["UpdateFinished"].ToString() == "2")
                        {
                            return;
                        }
                        var baseUrl = EIMS3_BPublicFunction.GetUrl();

                        System.Web.HttpContext.Current.Response.Redirect(baseUrl + "/Admin/UpdatingTip.aspx?UpdateFinished=2");
                        System.Web.HttpContext.Current.Response.End();
                        return;
                    }
                    else if (!System.Text.RegularExpressions.Regex.IsMatch(path, "/admin|standardsite|onlinepay|kindeditor/"))
                    {
                        //PC访问的页面
                        if (SitePublicValue.SiteInfo.DesignFrom == 1)
                        {
                            if (CachePage.CurrentVisitDevice == 2)
                            {
                                if (!SitePublicValue.SiteInfo.MobileSiteRuning)
                                {
                                    if (SitePublicValue.SiteInfo.PCSiteRuning)
                                    {
                                        Response.Redirect(SitePublicValue.SiteInfo.Domain);
                                        Response.End();
                                    }
                                    else
                                    {
                                        Response.Redirect("/Admin/StaleDatedPageMobile.aspx"); Response.End();
                                    }
                                }
                            }
                            else
                            {
                                if (!SitePublicValue.SiteInfo.PCSiteRuning)
                                {
                                    if (SitePublicValue.SiteInfo.MobileSiteRuning)
                                    {
                                        Response.Redirect(SitePublicValue.SiteInfo.MobileDomain+"/m");
                                        Response.End();
                                    }
                                    else
                                    {
                                        Response.Redirect("/Admin/StaleDatedPagePC.aspx"); Response.End();
                                    }                                    
                                }                                
                            }
                            
                        }
                        

                        // A mobile visitor outside /m/ is sent to the mobile site when it is
                        // running. Otherwise a request with FromDevice 2 is sent there when the
                        // mobile service is open and the current device is not 2.
                        if (CachePage.CurrentVisitDevice == 2 && !path.Contains("/m/"))
                        {
                            if (SitePublicValue.SiteInfo.MobileSiteRuning)
                            {
                                System.Web.HttpContext.Current.Response.Redirect(SitePublicValue.SiteInfo.MobileDomain + "/m");
                                return;
                            }
                        }
                        else if (CachePage.FromDevice == 2)
                        {
                            if (SitePublicValue.Service.IsOpenMobile > 0 && CachePage.CurrentVisitDevice != 2)
                            {
                                if (SitePublicValue.SiteInfo.MobileSiteRuning)
                                {
                                    System.Web.HttpContext.Current.Response.Redirect(SitePublicValue.SiteInfo.MobileDomain + "/m");
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //如果是强制并且不需要提示的情况
                if (path.Contains("/bankofhelp.aspx") || path.Contains("/updatingtip.aspx") || path.Contains("apixiniuupdate.asmx"))
                {
                    return;
                }

                //更新数据库中
                var baseUrl = EIMS3_BPublicFunction.GetUrl();
                System.Web.HttpContext.Current.Response.Redirect(baseUrl + "/Admin/UpdatingTip.aspx?UpdateFinished=" + SitePublicValue.SiteUpdateStatus);
                System.Web.HttpContext.Current.Response.End();
                return;
            }
            //文件缓存
            if (CachePage.IsGetCache())
            {
                return;
            }
        }
        try
        {
            // Runs for every request that reaches this point; its exceptions are ignored.
            Shove._Web.Security.InjectionInterceptor.Run();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Both paths are normalized with GetFullPath so that ".." segments are resolved before the
    /// prefix test.
    /// </summary>
    private static bool IsInsideBaseDirectory(string baseDirectory, string filePath)
    {
        try
        {
            var fullBase = System.IO.Path.GetFullPath(baseDirectory);
            // The trailing separator stops "C:\site" from matching "C:\site2\a.jpg" as a prefix.
            if (!fullBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += System.IO.Path.DirectorySeparatorChar;
            }
            var fullPath = System.IO.Path.GetFullPath(filePath);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            // A path that GetFullPath rejects counts as outside, so the file request gets a 404.
            return false;
        }
    }

    private void Application_EndRequest(object sender, EventArgs e)
    {
        var path = System.Web.HttpContext.Current.Request.Url.AbsolutePath;
        // The suffix test is case-sensitive, so only lower-case .aspx and .ashx requests are
        // logged. A request begun at 10:00:00.000 and ended 250 ms later logs 250 milliseconds.
        if (path.EndsWith(".aspx") || path.EndsWith(".ashx"))
        {
            var beginTime = CacheRequest.Get<DateTime>("BeginReuestTime");
            RuntimeLog.Write.Debug("#请求处理 -->URL:" + System.Web.HttpContext.Current.Request.Url.ToString() + " -->用时:" + (int)(DateTime.Now - beginTime).TotalMilliseconds + "毫秒");
        }        
    }

    private void Session_End(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Runs on a background thread after startup or after a successful update. Each step has its
    /// own try so a failure in one does not skip the rest, and failures are not reported. The cache
    /// is loaded again as the last step.
    /// </summary>
    private void StartService()
    {
        try
        {
            #region 初始化后台eims线程领域参数
            EimsToHtml.InitializeThreadParameter();
            #endregion
        }
        catch { }

        try
        {
            SitePublicThread.InitMonitorThread();
        }
        catch { }

        try
        {
            SolteVex.Site.Business.WeiXin.WeiXinFactory.Create().SetCacheAccessToken();
        }
        catch { };

        try
        {
            CacheInit.Load();
        }
        catch { }
    }
}
