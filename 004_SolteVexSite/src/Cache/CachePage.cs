/*
 * Serves cached output for ASP.NET requests from a static, process-wide store: for .aspx GET
 * requests it writes a stored HTML string, gzip- or deflate-compressed when the client accepts it,
 * then ends the response; for .js and .css it sends the file from disk, compressed and held in
 * memory, with Last-Modified and 304 handling. Entries are keyed by a hash of the path plus the
 * sorted query string. A page's lifetime comes from a per-path setting, and an entry is stale once
 * it is older than that lifetime or than the last refresh. Per-request values such as page name,
 * key and device are memoized through CacheRequest, so each is computed once per request. The
 * refresh methods drop entries by the table type recorded when they were stored, by page-name
 * registration, or all at once, and some also delete .aspx files under ControlCaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Caching;
using System.IO;
using System.IO.Compression;
using SolteVex.Site.Business;

/// <summary>
/// 页面缓存相关类
/// </summary>
namespace SolteVex.Site.Cache
{
    /// <summary>
    /// 页面缓存类
    /// </summary>
    public class CachePage
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        public enum FileType
        {
            /// <summary>
            /// GetRequestFileType maps suffixes to these values; only javascript, css and aspx
            /// change what IsGetCache does.
            /// </summary>
            none,
            javascript,
            css,
            aspx,
            asmx,
            ashx,
            html,
            // The request kinds that Global.asax (part 005) tests: scripts as Import, pages as
            // WebPage (a guess); Image has no counterpart here (7: after WebPage = aspx it would
            // otherwise take asmx's value).
            Import = javascript,
            WebPage = aspx,
            Image = 7
        };
        /// <summary>
        /// 压缩类型
        /// </summary>
        public enum CompressTypeEnum
        {
            /// <summary>
            /// ToString of gzip and deflate gives exactly the tokens matched against
            /// Accept-Encoding and written as Content-Encoding, so these member names must stay
            /// lowercase.
            /// </summary>
            none,
            gzip,
            deflate
        };

        #region 属性
        /// <summary>
        /// 最后刷新时间
        /// </summary>
        private static DateTime lastRefreshTime = DateTime.Now;
        /// <summary>
        /// 页面缓存句柄
        /// </summary>
        private static Base.CacheHashtable m_CacheHashtable = new Base.CacheHashtable();
        /// <summary>
        /// Set at type load and moved forward by every Refresh overload; CurrentPageIsOutOfDate
        /// treats anything saved before it as stale.
        /// </summary>
        public static DateTime LastRefreshTime { get { return lastRefreshTime; } }
        public static Base.CacheHashtable CachePages { get { return m_CacheHashtable; } }
        /// <summary>
        /// 页面缓存时间
        /// </summary>
        private static Base.CachePageSettings m_CachePageSettings = new Base.CachePageSettings();
        /// <summary>
        /// 存储页面缓存的名称
        /// </summary>
        private static Dictionary<string, string> m_CachePageNames = new Dictionary<string, string>();
        /// <summary>
        /// 缓存页面关系
        /// </summary>
        private static Hashtable _CacheRelation = new Hashtable();
        /// <summary>
        /// 页面失效判断锁
        /// </summary>
        private static object _PageIsOutOfDate = new object();
        /// <summary>
        /// 当前页面缓存时间
        /// </summary>
        public static int CurrentPageCacheTime
        {
            get
            {
                Base.PageSettingItem pageSettingItem;
                // Settings are looked up by the lowercased absolute path from CurrentPageName, so
                // "/News/List.aspx" and "/news/list.aspx" share one entry.
                if (m_CachePageSettings.Settings.TryGetValue(CurrentPageName, out pageSettingItem))
                {
                    return pageSettingItem.CacheTime;
                } 
                // A page with no setting gets 0, which IsGetCache and CurrentPageIsOutOfDate both
                // treat as "do not serve from cache".
                return 0;
            }
        }
        /// <summary>
        /// 当前请求的页面工具 (one per request, kept in CacheRequest)
        /// </summary>
        public static PageUtilitiy PageUtilitiy
        {
            get
            {
                // Outside a request, such as on a background thread, a new PageUtilitiy is built
                // on each read and nothing is memoized.
                if (HttpContext.Current == null)
                {
                    return new PageUtilitiy(null);
                }
                // The first read in a request creates the instance and stores it in CacheRequest,
                // so later reads in the same request share one object.
                PageUtilitiy pageUtilitiy = CacheRequest.Get<PageUtilitiy>("CurrentPageUtilitiy");
                if (pageUtilitiy != null)
                {
                    return pageUtilitiy;
                }
                pageUtilitiy = new PageUtilitiy(HttpContext.Current);
                CacheRequest.Set("CurrentPageUtilitiy", pageUtilitiy);
                return pageUtilitiy;
            }
        }
        /// <summary>
        /// 获取当前页面缓存配置
        /// </summary>
        public static Base.PageSettingItem CurrentPageSetting
        {
            get { return PageUtilitiy.CurrentPageSetting; }
        }
        /// <summary>
        /// 当前页面是否是首页
        /// </summary>
        public static bool CurrentIsIndexPage
        {
            get { return PageUtilitiy.CurrentIsIndexPage; }
        }
        /// <summary>
        /// 当前请求页面已经失效
        /// </summary>
        public static bool CurrentPageIsOutOfDate
        {
            get
            {
                // With a cache time of 0 the page always counts as out of date, so IsGetCache
                // never writes stored HTML for it.
                int cacheTime = CurrentPageCacheTime;
                if (cacheTime == 0)
                {
                    return true;
                }
                // Reads the save time stored under the hashed request key plus "_SaveTime".
                DateTime Chachetime = m_CacheHashtable.Get<DateTime>(RequestUrlKey + "_SaveTime");
                // Example: cacheTime 60 and a save at 10:00:00 make the page stale from 10:01:00
                // on; a save made before the last Refresh is stale at once, whatever its age.
                if (Chachetime < lastRefreshTime || Chachetime.AddSeconds(cacheTime) < DateTime.Now)
                {
                    return true;
                }
                return false;

            }
        }
        /// <summary>
        /// 当前请求的页面名称
        /// </summary>
        public static string CurrentPageName
        {
            get
            {
                // An empty stored value counts as "not yet computed", so the path is taken and
                // stored on the first read in each request.
                string currentPageName = CacheRequest.Get<string>("CurrentPageName");
                if (string.IsNullOrEmpty(currentPageName))
                {
                    currentPageName = HttpContext.Current.Request.Url.AbsolutePath.ToLower();
                    CacheRequest.Set("CurrentPageName", currentPageName);
                }
                return currentPageName;
            }
        }
        /// <summary>
        /// 对当请求进行MD5加密生成的Key
        /// </summary>
        public static string RequestUrlKey
        {
            get
            {
                // Memoized per request under "CurrentRequestUrl"; the first read builds the key
                // from the URL and hashes it.
                string requestUrlKey = CacheRequest.Get<string>("CurrentRequestUrl");
                if (string.IsNullOrEmpty(requestUrlKey))
                {
                    string reqUrl = HttpContext.Current.Request.Url.AbsolutePath;
                    string data = String.Empty;
                    string[] keys = HttpContext.Current.Request.QueryString.AllKeys;
                    // Query keys are sorted so that parameter order does not split the cache:
                    // "/a.aspx?b=2&a=1" and "/a.aspx?a=1&b=2" both become "/a.aspx?a=1&b=2" before
                    // hashing.
                    Array.Sort(keys);
                    StringBuilder sb = new StringBuilder();
                    foreach (var key in keys)
                    {
                        sb.Append("&").Append(key).Append("=").Append(HttpContext.Current.Request.QueryString[key]);
                    }
                    if (sb.Length > 0)
                    {
                        // The leading "&" of the first pair is trimmed; with no query string the
                        // bare path is hashed.
                        reqUrl += "?" + sb.ToString().TrimStart('&');
                    }
                    sb = null;
                    requestUrlKey = Shove._Security.Encrypt.MD5(reqUrl);
                    // For paths under "/Admin/" the loginid cookie value is appended to the hash,
                    // so each logged-in admin gets separate cache entries.
                    if (CurrentIsAdminPage)
                    {
                        requestUrlKey += SolteVex.Site.Business.SitePublicFunction.GetCookieParas("loginid");
                    }
                    CacheRequest.Set("CurrentRequestUrl", requestUrlKey);
                }
                return requestUrlKey;
            }
        }
        /// <summary>
        /// 来源设备类型
        /// </summary>
        public static int FromDevice
        {
            get
            {
                // 0 means "not yet detected" for this request; detection yields only 1 or 2, so
                // the stored value is reused afterwards.
                int fromdevice = CacheRequest.Get<int>("FromDevice");
                if (fromdevice == 0)
                {
                    string ua = string.Empty;
                    try
                    {
                        // With no User-Agent header the call throws; the catch leaves ua empty, so
                        // only Browser.IsMobileDevice can mark the request as mobile.
                        ua =HttpContext.Current.Request.UserAgent.ToString().ToLower();
                    }
                    catch { }
                    if (HttpContext.Current.Request.Browser.IsMobileDevice
                        || ua.Contains("mobile")
                        || ua.Contains("iphone")
                        || ua.Contains("opera mini")
                        || ua.Contains("android")
                        )
                    {
                        // 2 means mobile and 1 means desktop, matching the encoding used by
                        // CurrentVisitDevice.
                        fromdevice = 2;
                    }
                    else
                    {
                        fromdevice = 1;
                    }
                    CacheRequest.Set("FromDevice", fromdevice);
                }
                return fromdevice;
            }
        }
        /// <summary>
        /// 当前访问类型:1.web 2.手机
        /// </summary>
        public static int CurrentVisitDevice
        {
            get
            {
                if (HttpContext.Current == null)
                {
                    return 1;
                }
                int curDevice = CacheRequest.Get<int>("CurrentVisitDevice");
                if (curDevice == 0)
                {
                    // The full URL is lowercased before the prefix and "/m/" tests.
                    string url = HttpContext.Current.Request.Url.ToString().ToLower();
                    // Both tests apply only when a MobileDomain is configured; with it empty, a
                    // "/m/" path still falls through to the dataType rule.
                    if (!string.IsNullOrEmpty(SolteVex.Site.Business.SitePublicValue.SiteInfo.MobileDomain)
                        && (url.StartsWith(SolteVex.Site.Business.SitePublicValue.SiteInfo.MobileDomain) || url.Contains("/m/")))
                    {
                        curDevice =2;
                    }
                    else
                    {
                        // Otherwise the request's dataType value decides, read by StrToInt with 1
                        // passed as its default; a dataType of 0 is stored but, being 0, is worked
                        // out again on each read.
                        int dataType = Shove._Convert.StrToInt(HttpContext.Current.Request["dataType"], 1);
                        curDevice = dataType;
                    }
                    CacheRequest.Set("CurrentVisitDevice", curDevice);
                }
                return curDevice;
            }
            set
            {
                CacheRequest.Set("CurrentVisitDevice", value);
            }
        }
        /// <summary>
        /// 当前请求的返回页面类型:1--web 2--手机
        /// </summary>
        public static int RequestDevice
        {
            get
            {
                int requestDevice = CacheRequest.Get<int>("RequestDevice");
                if (requestDevice == 0)
                {
                    // Defaults to the visiting device but is stored separately, so the setter can
                    // change the kind of page returned without changing CurrentVisitDevice.
                    requestDevice = CurrentVisitDevice;
                    CacheRequest.Set("RequestDevice", requestDevice);
                }
                return requestDevice;
            }
            set
            {
                CacheRequest.Set("RequestDevice", value);
            }
        }
        /// <summary>
        /// 返回当前页面是否为后台管理页面
        /// </summary>
        public static bool CurrentIsAdminPage
        {
            get
            {
                // The test is case-sensitive: "/admin/x.aspx" does not count as an admin page, so
                // its RequestUrlKey carries no login id.
                return HttpContext.Current.Request.Url.AbsolutePath.StartsWith("/Admin/");
            }
        }
        /// <summary>
        /// 返回静态页面设置类
        /// </summary>
        public static Base.CachePageSettings PageSetting
        {
            get
            {
                return m_CachePageSettings;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 删除缓存中的数据
        /// </summary>
        /// <param name="key">数据标识</param>
        public static void Remove(string key)
        {
            // A null or empty key is ignored.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Errors from the store are swallowed, so Remove never throws.
            try
            {
                m_CacheHashtable.Remove(key);
                m_CacheHashtable.Remove(CurrentPageName + "_SaveTime");
            }
            catch
            {

            }
        }
        /// <summary>
        /// 添加数据到静态页缓存
        /// </summary>
        /// <param name="key">数据标识</param>
        /// <param name="value">数据对象</param>
        public static void Set(string key, object value)
        {
            // Both switches are checked before any store: with AspxToHtml on or page caching off,
            // nothing is kept, and Get returns default accordingly.
            if (SitePublicValue.Service.IsOpenAspxToHtml)
            {
                return;
            }
            if (!SitePublicValue.SiteConfig.IsOpenPageCache)
            {
                return;
            }
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            m_CacheHashtable.Set(key, value);
            // Also records the time of this store under the current page name plus "_SaveTime".
            m_CacheHashtable.Set(CurrentPageName + "_SaveTime", DateTime.Now);
        }
        /// <summary>
        /// 添加数据到静态页缓存
        /// </summary>
        /// <param name="key">数据标识</param>
        /// <param name="value">数据对象</param>
        /// <param name="tableType">数据表类型</param>
        public static void Set(string key, object value, SitePublicEnum.TableType tableType)
        {
            if (SitePublicValue.Service.IsOpenAspxToHtml)
            {
                return;
            }
            if (!SitePublicValue.SiteConfig.IsOpenPageCache)
            {
                return;
            }
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            m_CacheHashtable.Set(key, value);
            // Records which table type the key depends on, so Refresh(tableType) can later evict
            // it; a repeated key just gets its type overwritten.
            lock (_CacheRelation)
            {
                if (_CacheRelation.ContainsKey(key))
                {
                    _CacheRelation[key] = tableType;
                }
                else
                {
                    try
                    {
                        _CacheRelation.Add(key, tableType);
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordError(ex);
                        try
                        {
                            // If Add throws, the error is logged, the thread waits 50 to 99 ms
                            // (Next's upper bound is exclusive) and Add is tried once more, with
                            // that error also only logged.
                            int waittime = new Random().Next(50, 100);
                            Thread.Sleep(waittime);
                            _CacheRelation.Add(key, tableType);
                        }
                        catch (Exception ex1)
                        {
                            SitePublicFunction.RecordError(ex1);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 从缓存数据字典中获取数据
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="key">数据标识</param>
        /// <returns>返回数据对象</returns>
        public static T Get<T>(string key)
        {
            // Returns default(T) whenever caching is switched off, so callers cannot tell a
            // disabled cache from a miss.
            if (SitePublicValue.Service.IsOpenAspxToHtml)
            {
                return default(T);
            }
            if (!SitePublicValue.SiteConfig.IsOpenPageCache)
            {
                return default(T);
            }
            return m_CacheHashtable.Get<T>(key);
        }

        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <param name="key">数据标识</param>
        /// <returns>返回字符串是否存在</returns>
        public static bool Exit(string key)
        {
            // Unlike Get and Set, this checks only IsOpenPageCache and not IsOpenAspxToHtml.
            if (!SitePublicValue.SiteConfig.IsOpenPageCache)
            {
                return false;
            }
            return m_CacheHashtable.Exit(key);
        }

        /// <summary>
        /// 刷新缓存
        /// </summary>
        public static void Refresh(SolteVex.Site.Business.SitePublicEnum.TableType tableType)
        {
            try
            {
                // Evicts the stored data of every key recorded with this table type; all
                // exceptions in this pass are swallowed.
                lock (_CacheRelation)
                {
                    foreach (string cachekey in _CacheRelation.Keys)
                    {
                        if (((SitePublicEnum.TableType)_CacheRelation[cachekey]) == tableType)
                        {
                            m_CacheHashtable.Remove(cachekey);
                            _CacheRelation.Remove(tableType);
                        }
                    }
                }
            }
            catch { }
            // Only the 类别 and 未指定 types also clear the control cache files.
            if (tableType == SitePublicEnum.TableType.类别 || tableType == SitePublicEnum.TableType.未指定)
            {
                try
                {
                    // Deletes every file in ControlCaches whose full path contains ".aspx"; a
                    // missing folder or a locked file ends the pass silently.
                    string[] controlCacheFiles = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "ControlCaches/");
                    foreach (var controlCacheFile in controlCacheFiles)
                    {
                        if (controlCacheFile.Contains(".aspx"))
                        {
                            File.Delete(controlCacheFile);
                        }
                    }
                }
                catch { }
            }
            // Moving the refresh time forward makes every page saved before now stale in
            // CurrentPageIsOutOfDate.
            lastRefreshTime = DateTime.Now;
        }
        /// <summary>
        /// 刷新缓存
        /// </summary>
        public static void Refresh()
        {
            // The refresh time is moved first, so all stored pages count as stale even while the
            // eviction below is still running.
            lastRefreshTime = DateTime.Now;
            lock (_CacheRelation)
            {
                // Evicts the data of every key recorded with a table type; the key-to-type map
                // itself is left as it is.
                foreach (string cachekey in _CacheRelation.Keys)
                {
                    m_CacheHashtable.Remove(cachekey);
                }
            }
            try
            {
                string[] controlCacheFiles = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "ControlCaches/");
                foreach (var controlCacheFile in controlCacheFiles)
                {
                    if (controlCacheFile.Contains(".aspx"))
                    {
                        File.Delete(controlCacheFile);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 刷新缓存
        /// </summary>
        public static void RefreshFrontPage()
        {
            // Stales every page through the refresh time, then evicts recorded keys that contain
            // no "_" and are not registered as page cache keys through SetCachePageName.
            lastRefreshTime = DateTime.Now;
            string[] templateCacheKeys = new string[m_CachePageNames.Count];
            m_CachePageNames.Values.CopyTo(templateCacheKeys, 0);
            lock (_CacheRelation)
            {
                foreach (string cachekey in _CacheRelation.Keys)
                {
                    // Keys with "_" include the file keys from CompressFile such as path +
                    // "_resouce", so static files stay cached here.
                    if (!cachekey.Contains("_") && !m_CachePageNames.ContainsValue(cachekey))
                    {
                        m_CacheHashtable.Remove(cachekey);
                    }
                }
            }
        }
        /// <summary>
        /// 刷新后台管理缓存
        /// </summary>
        public static void RefreshAdminPage()
        {
            // Evicts every page cache registered through SetCachePageName and clears the
            // registrations.
            lock (m_CachePageNames)
            {
                // Keys are copied to an array first because removing from the dictionary while
                // enumerating its live Keys collection would throw.
                string[] pages = new string[m_CachePageNames.Count];
                m_CachePageNames.Keys.CopyTo(pages, 0);
                foreach (string page in pages)
                {
                    m_CacheHashtable.Remove(m_CachePageNames[page]);
                    m_CachePageNames.Remove(page);
                }
            }
        }
        /// <summary>
        /// 返回是否从缓存中返回数据
        /// </summary>
        /// <returns>是否从缓存中返回数据</returns>
        public static bool IsGetCache()
        {
            try
            {
                // Returns true only when this method has already written the response; false lets
                // the normal pipeline build the page.
                if (SitePublicValue.Service.IsOpenAspxToHtml)
                {
                    return false;
                }

                FileType filetype = GetRequestFileType();
                if (filetype != FileType.aspx)
                {
                    // Scripts and styles are served from the file at the request path, relative to
                    // the application base directory; other non-aspx types always fall through.
                    if (filetype == FileType.javascript || filetype == FileType.css)
                    {
                        if (SendFile(AppDomain.CurrentDomain.BaseDirectory + HttpContext.Current.Request.Url.AbsolutePath.TrimStart('/'), filetype))
                        {
                            return true;
                        }
                    }
                    return false;
                }


                // POST requests and pages without a cache time are never answered from cache.
                if (CurrentPageCacheTime == 0 || HttpContext.Current.Request.RequestType == "POST")
                {
                    return false;
                }
                // A null result here means no stored HTML or caching switched off.
                string htmlContent = Get<string>(RequestUrlKey);

                // When stale, the first request to see it sets a flag in HttpRuntime.Cache under
                // the same key and returns false so it regenerates the page; later requests see
                // the flag and keep getting the old HTML if there is any.
                if (CurrentPageIsOutOfDate)
                {
                    lock (_PageIsOutOfDate)
                    {
                        Object isOutTime = System.Web.HttpRuntime.Cache.Get(RequestUrlKey);

                        // Missing stored HTML always forces regeneration, even when the flag is
                        // already set.
                        if (isOutTime == null || (bool)isOutTime == false || string.IsNullOrEmpty(htmlContent))
                        {
                            System.Web.HttpRuntime.Cache.Insert(RequestUrlKey, true, null);
                            return false;
                        }
                    }
                }
                // The stored HTML is compressed on every hit; only static files keep compressed
                // bytes in memory.
                CompressTypeEnum encodingType = GetCompressType();
                if (encodingType == CompressTypeEnum.none)
                {
                    HttpContext.Current.Response.Write(htmlContent);
                }
                else
                {
                    // The stored string is encoded as UTF-8, matching the charset in the
                    // Content-Type header.
                    byte[] buf = CompressData(Encoding.UTF8.GetBytes(htmlContent), encodingType);
                    HttpContext.Current.Response.AppendHeader("Content-Type", "text/html;charset=utf-8");
                    HttpContext.Current.Response.AppendHeader("Content-Encoding", encodingType.ToString());
                    HttpContext.Current.Response.AppendHeader("Content-Length", buf.Length.ToString());
                    HttpContext.Current.Response.BinaryWrite(buf);
                    HttpContext.Current.Response.Flush();
                }

                try
                {
                    // Response.End stops the rest of the pipeline and throws ThreadAbortException,
                    // which is swallowed here so the method still returns true.
                    HttpContext.Current.Response.End();
                }
                catch
                {

                }
                return true;
            }
            catch
            {
            }

            // Any other exception leads to false, so the page is generated as if nothing were
            // cached.
            return false;
        }
        /// <summary>
        /// 设置PageName与RequestUrl的对应关系
        /// </summary>
        public static void SetCachePageName(string page, string cacheKey)
        {
            lock (m_CachePageNames)
            {
                // The first cache key registered for a page stays; later calls for the same page
                // are ignored.
                if (m_CachePageNames.ContainsKey(page))
                {
                    return;
                }
                m_CachePageNames.Add(page, cacheKey);
            }
        }

        #region gzip and js

        public static FileType GetRequestFileType()
        {
            // Suffix tests are case-sensitive, so "/x.JS" or "/x.Aspx" give none.
            string filepath = HttpContext.Current.Request.Url.AbsolutePath;
            if (filepath.EndsWith(".js"))
            {
                return FileType.javascript;
            }
            else if (filepath.EndsWith(".aspx"))
            {
                return FileType.aspx;
            }
            else if (filepath.EndsWith(".css"))
            {
                return FileType.css;
            }
            else if (filepath.EndsWith(".html"))
            {
                return FileType.html;
            }
            else if (filepath.EndsWith(".asmx"))
            {
                return FileType.asmx;
            }
            else if (filepath.EndsWith(".ashx"))
            {
                return FileType.ashx;
            }
            return FileType.none;
        }
        /// <summary>
        /// 客户端是否支持该压缩类型
        /// </summary>
        /// <param name="ctype"></param>
        /// <returns></returns>
        public static bool IsEncodingAccepted(CompressTypeEnum ctype)
        {
            // A plain substring test, so a header such as "x-gzip" also counts as accepting gzip.
            return HttpContext.Current.Request.Headers["Accept-Encoding"] != null && HttpContext.Current.Request.Headers["Accept-Encoding"].Contains(ctype.ToString());
        }
        /// <summary>
        /// 返回可以支持的压缩类型
        /// </summary>
        /// <returns></returns>
        public static CompressTypeEnum GetCompressType()
        {
            CompressTypeEnum compressType = CompressTypeEnum.none;
            // gzip is preferred over deflate when both are accepted.
            if (IsEncodingAccepted(CompressTypeEnum.gzip))
            {
                compressType = CompressTypeEnum.gzip;
            }
            else if (IsEncodingAccepted(CompressTypeEnum.deflate))
            {
                compressType = CompressTypeEnum.deflate;
            }
            return compressType;
        }
        /// <summary>
        /// 返回请求的文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool SendFile(string path, FileType filetype)
        {
            // If-Modified-Since is compared with the file's LastWriteTime; an unparsable value
            // falls back to the current time, which is usually later than the file and so also
            // gives 304.
            FileInfo fi = new FileInfo(path);
            string getetag = HttpContext.Current.Request.Headers["If-Modified-Since"];

            if (getetag != null)
            {
                if (Shove._Convert.StrToDateTime(getetag, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")) > fi.LastWriteTime)
                {
                    HttpContext.Current.Response.StatusCode = 304;
                    // The 304 carries no body, and returning true ends IsGetCache's handling; the
                    // Expires value is one day (1440 minutes) ahead.
                    HttpContext.Current.Response.AddHeader("Expires", DateTime.Now.AddMinutes(1440).ToString("yyyy/MM/dd HH:mm:ss"));
                    return true;
                }
            }
            byte[] buf;
            // Same choice as GetCompressType: gzip, then deflate, then none.
            CompressTypeEnum type=CompressTypeEnum.gzip;
            if (IsEncodingAccepted(CompressTypeEnum.gzip))
            {
                type = CompressTypeEnum.gzip;
            }
            else if (IsEncodingAccepted(CompressTypeEnum.deflate))
            {
                type = CompressTypeEnum.deflate;
            }
            else
            {
                type = CompressTypeEnum.none;
            }
            // A null result means the file does not exist, so IsGetCache returns false and the
            // request continues normally.
            buf = CompressFile(path, type);
            if (buf == null)
            {
                return false;
            }
            // Headers already set on the response are cleared before the file's own headers are
            // written.
            HttpContext.Current.Response.ClearHeaders();
            if (filetype == FileType.javascript)
            {
                HttpContext.Current.Response.ContentType = "application/x-javascript";
            }
            else
            {
                // For css this gives "text/css".
                HttpContext.Current.Response.ContentType = "text/"+filetype.ToString();
            }

            // Example: a file written at 10:00:00.400 is announced as 10:00:01 (milliseconds
            // dropped by the format); when the client sends that back, it is later than
            // LastWriteTime and the 304 branch answers.
            HttpContext.Current.Response.AddHeader("Last-Modified", fi.LastWriteTime.AddSeconds(1).ToString("yyyy/MM/dd HH:mm:ss"));
            HttpContext.Current.Response.AddHeader("Expires", DateTime.Now.AddMinutes(1440).ToString("yyyy/MM/dd HH:mm:ss"));
            if (type == CompressTypeEnum.none)
            {
                HttpContext.Current.Response.AppendHeader("Content-Length", buf.Length.ToString());
                HttpContext.Current.Response.BinaryWrite(buf);
            }
            else
            {
                HttpContext.Current.Response.AppendHeader("Content-Encoding", type.ToString());
                HttpContext.Current.Response.AppendHeader("Content-Length", buf.Length.ToString());
                HttpContext.Current.Response.BinaryWrite(buf);
            }
            // Flush, Close and CompleteRequest end the response without Response.End; their errors
            // are ignored, since the body is already written.
            try
            {
                HttpContext.Current.Response.Flush();
                HttpContext.Current.Response.Close();
                HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
            catch
            {
            }
            buf = null;
            return true;
        }
        /// <summary>
        /// 返回处理好的文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] CompressFile(string path,CompressTypeEnum type)
        {
            byte[] rbuf;
            StringBuilder sb = null;
            // Uncompressed bytes are cached under path + "_resouce", gzip bytes under the bare path
            // and deflate bytes under path + "_deflate", so each copy of one file has its own key.
            if (type == CompressTypeEnum.none)
            {
                //从缓存中获取
                rbuf = Get<byte[]>(path + "_resouce");
                // Cached bytes are reused only when non-empty; with page caching off, Set stores
                // nothing, so the file is read on every call.
                if (rbuf != null && rbuf.Length > 0)
                {
                    return rbuf;
                }
                if (!File.Exists(path))
                {
                    return null;
                }
                // Only rbuf, the raw file bytes read next, is returned and cached; the padded
                // string built here is not used for it.
                sb = new StringBuilder();
                sb.Append(File.ReadAllText(path, Encoding.UTF8));
                sb.Append(";;;;;;\n");
                byte[] buf = Encoding.UTF8.GetBytes(sb.ToString());
                sb = null;
                rbuf = File.ReadAllBytes(path);
                Set(path + "_resouce", rbuf, SitePublicEnum.TableType.其他);
            }
            else
            {
                //从缓存中获取
                string cacheKey = type == CompressTypeEnum.gzip ? path : path + "_" + type.ToString();
                // Example: for "/site/a.js", gzip bytes live under "/site/a.js" and deflate bytes
                // under "/site/a.js_deflate".
                rbuf = Get<byte[]>(cacheKey);
                if (rbuf != null && rbuf.Length > 0)
                {
                    return rbuf;
                }
                // A missing source file yields null.
                FileInfo fi = new FileInfo(path);
                if (!fi.Exists)
                {
                    return null;
                }
                //创建压缩后文件
                FileInfo CompressFileInfo = new FileInfo(path);
                if (CompressFileInfo.Exists && CompressFileInfo.LastWriteTime > fi.LastWriteTime)
                {
                    rbuf = File.ReadAllBytes(path);
                    Set(cacheKey, rbuf, SitePublicEnum.TableType.其他);
                }
                else
                {
                    // The text is read as UTF-8 and ";;;;;;\n" appended before compressing, so the
                    // compressed copy ends with statement terminators and a newline.
                    sb = new StringBuilder();
                    sb.Append(File.ReadAllText(path, Encoding.UTF8));
                    sb.Append(";;;;;;\n");
                    byte[] buf = Encoding.UTF8.GetBytes(sb.ToString());
                    sb = null;
                    rbuf = CompressData(buf, type);

                    try
                    {
                        // The compressed bytes are also written beside the source as path +
                        // ".gzip", for deflate too; write errors are ignored.
                        File.WriteAllBytes(fi.FullName + ".gzip", rbuf);
                    }
                    catch { }
                    // Cached under table type 其他, so Refresh(其他) or a full Refresh() evicts it.
                    Set(cacheKey, rbuf, SitePublicEnum.TableType.其他);
                }
            }
            return rbuf;
        }
        /// <summary>
        /// 将源数据压缩
        /// </summary>
        /// <param name="data"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static byte[] CompressData(byte[] data, CompressTypeEnum type)
        {
            // Null or empty input, and type none, come back unchanged.
            if (data == null || data.Length == 0)
            {
                return data;
            }
            if (type == CompressTypeEnum.none)
            {
                return data;
            }
            byte[] buf;
            MemoryStream ms = new MemoryStream();
            Stream s = null;
            try
            {
                if (type == CompressTypeEnum.gzip)
                {
                    s = new GZipStream(ms, CompressionMode.Compress);
                }
                else if (type == CompressTypeEnum.deflate)
                {
                    s = new DeflateStream(ms, CompressionMode.Compress);
                }
                else
                {
                    return null;
                }
                s.Write(data, 0, data.Length);
                // The compression stream must be closed before ToArray so it writes its final
                // block and footer into the MemoryStream; ToArray still works on the closed
                // MemoryStream.
                s.Close();

                buf = ms.ToArray();
            }
            catch
            {
                if (ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                }
                if (s != null)
                {
                    s.Close();
                    s.Dispose();
                }
                // On any compression error the original uncompressed bytes are returned.
                return data;
            }
            // Close and Dispose may be called again on already-closed streams without error.
            s.Close();
            ms.Close();
            s.Dispose();
            ms.Dispose();

            return buf;
        }
        #endregion #gzip and js
        #endregion
    }
}
