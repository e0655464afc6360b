/*
 * Wraps one HttpContext to classify a request and to serve cached output for it. Per-request facts
 * are computed lazily and kept in instance fields that use -1 for "not yet known": device type,
 * page name, index, root and detail status, and the URL key. Static members are shared by all
 * requests: page settings, the tablet pattern, a lock object and the language tags. SendFile and
 * CompressFile answer JavaScript and CSS requests with conditional GET support and compressed
 * bytes held in memory. IsGetCache serves whole pages from a cache keyed by an MD5 of the
 * normalized URL. CheckJumpPage and DoJumpTo redirect between PC and mobile sites and to the
 * update notice page.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using Shove;
using _Security = Shove._Security;
using System.IO.Compression;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Cache.Base;


namespace SolteVex.Site.Cache
{
    /// <summary>
    /// 页面相关定义
    /// </summary>
    public class PageUtilitiy
    {
        #region 常量，字段

        /// <summary>
        /// 当前页面设置
        /// </summary>
        private static CachePageSettings m_CachePageSettings = new CachePageSettings();
        /// <summary>
        /// Applied only after the user agent already looks mobile, to move tablets back to the
        /// desktop type; "nexus\s+[789]+" matches agents such as "nexus 7".
        /// </summary>
        private static Regex _RegexTablet = new Regex("ipad|tablet|playbook|kindle|nexus\\s+[789]+");
        /// <summary>
        /// May be null. FromDevice and CurrentVisitDevice then return 1. RequestUrlKey,
        /// CurrentIsAdminPage, CurrentIsIndexPage and CurrentIsRoot throw NotImplementedException.
        /// </summary>
        private HttpContext _HttpContext;

        /// <summary>
        /// 当前页面名称
        /// </summary>
        private string _CurrentPageName = string.Empty;

        /// <summary>
        /// 请求URL
        /// </summary>
        private string _RequestUrlKey = string.Empty;

        /// <summary>
        /// 请求来源形式
        /// </summary>
        private int _FromDevice = -1;

        /// <summary>
        /// 当前访问页面形式
        /// </summary>
        private int _CurrentVisitDevice = -1;

        /// <summary>
        /// 当前请求形式
        /// </summary>
        private int _RequestDevice = -1;

        /// <summary>
        /// 是否首页
        /// </summary>
        private int _CurrentIsIndexPage = -1;

        /// <summary>
        /// 是否根目录
        /// </summary>
        private int _CurrentIsRoot = -1;

        /// <summary>
        /// 是否明细页面
        /// </summary>
        private int _IsDetailPage = -1;

        /// <summary>
        /// 页面是否重新生成
        /// </summary>
        private static object _PageIsOutOfDate = new object();

        /// <summary>
        /// 语言标识
        /// </summary>
        private static string[] _LanguageTag = new string[] { "", "EN" };
        #endregion

        #region 构造函数

        /// <summary>
        /// 页面相关定义
        /// </summary>
        /// <param name="context">当前请求</param>
        public PageUtilitiy(HttpContext context)
        {
            _HttpContext = context;
        }
        #endregion

        #region 公共属性

        /// <summary>
        /// 页面设置
        /// </summary>
        public static CachePageSettings CachePageSettings
        {
            get
            {
                return m_CachePageSettings;
            }
        }

        /// <summary>
        /// 当前的页面设置
        /// </summary>
        public PageSettingItem CurrentPageSetting
        {
            get
            {
                PageSettingItem _PageSetting;
                // Settings are keyed by the lowercase absolute path. A page with no entry gets a
                // new default PageSettingItem each time; the default is not stored in the
                // dictionary.
                if (CachePageSettings.Settings.TryGetValue(this.CurrentPageName, out _PageSetting))
                {
                    return _PageSetting;
                }
                else
                {
                    return new PageSettingItem();
                }
            }
        }

        /// <summary>
        /// 当前页面缓存是否已过期
        /// </summary>
        public bool CurrentPageIsOutOfDate
        {
            get
            {   
                // CacheTime is counted in seconds, as used with AddSeconds below.
                int cacheTime = this.CurrentPageSetting.CacheTime;
                if (cacheTime == 0)//Set the Page Cache Time to zero,disable cache
                    return true;
                else
                {
                    DateTime lastUpdate = CachePage.CachePages.Get<DateTime>(this.RequestUrlKey + "_SaveTime");
                    // A page counts as stale if it was saved before the global
                    // CachePage.LastRefreshTime or if its save time plus CacheTime has passed.
                    // Example: CacheTime 60 and a save at 10:00:00 make a request at 10:01:05
                    // stale.
                    if (lastUpdate < CachePage.LastRefreshTime || lastUpdate.AddSeconds(cacheTime) < DateTime.Now)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 当前页面名称
        /// </summary>
        public string CurrentPageName
        {
            get
            {
                if (string.IsNullOrEmpty(_CurrentPageName) && _HttpContext != null)
                {   
                    // Lowercased once per instance, so dictionary lookups and the EndsWith checks
                    // below compare against lower case.
                    _CurrentPageName = _HttpContext.Request.Url.AbsolutePath.ToLower();
                }

                return _CurrentPageName;
            }
        }

        /// <summary>
        /// 当前请求的请求参数Url和请求参数
        /// </summary>
        public string RequestUrlKey
        {
            get
            {
                if (_HttpContext == null)
                {   
                    throw new NotImplementedException();
                }

                // Computed once per instance; GetRequestUrlKey hashes the path and the sorted
                // query.
                if (string.IsNullOrEmpty(_RequestUrlKey))
                    _RequestUrlKey = GetRequestUrlKey();

                return _RequestUrlKey;
            }
        }

        /// <summary>
        /// 请求来源形式
        /// Request.Url,User-Agent匹配Mobile,mobile,iphone,opera mini,android匹配,满足其中任意条件则为手机浏览
        /// </summary>
        public int FromDevice
        {
            get
            {
                // Gives 1 for desktop or tablet and 2 for phone. Example: an iPad agent contains
                // "mobile", so it passes the first test, but it also matches "ipad" in the tablet
                // pattern and ends as 1.
                if (_FromDevice == -1)
                {
                    string _Agent = string.Empty;
                    if (_HttpContext == null)
                    {
                        // Returns 1 without storing it, so a later read still sees -1 in the
                        // field.
                        return 1;
                    }

                    if (_HttpContext.Request.UserAgent != null)
                    {
                        // The agent is lowercased so the Contains checks and the lowercase tablet
                        // pattern match regardless of the sender's casing.
                        _Agent = _HttpContext.Request.UserAgent.ToString().ToLower();
                    }

                    if (_HttpContext.Request.Browser.IsMobileDevice || _Agent.Contains("mobile") || _Agent.Contains("iphone") || _Agent.Contains("opera mini") || _Agent.Contains("android"))
                    {
                        if (_RegexTablet != null && _RegexTablet.IsMatch(_Agent))
                        {
                            _FromDevice = 1;
                        }
                        else
                        {
                            _FromDevice = 2;
                        }
                    }
                    else
                    {
                        _FromDevice = 1;
                    }
                }

                return _FromDevice;
            }
        }

        /// <summary>
        /// 当前访问页面形式
        /// </summary>
        public int CurrentVisitDevice
        {
            get
            {
                if (_HttpContext == null)
                {
                    return 1;
                }

                if (_CurrentVisitDevice == -1)
                {
                    // The whole URL is lowercased, so MobileDomain only matches as a prefix if it
                    // is written in lower case and includes the scheme.
                    string _Url = _HttpContext.Request.Url.ToString().ToLower();

                    if ((!string.IsNullOrEmpty(SitePublicValue.MinInit.SiteInfo.MobileDomain)
                                    && _Url.StartsWith(SitePublicValue.MinInit.SiteInfo.MobileDomain))
                                    || _Url.Contains("/m/"))
                    {
                        // A URL on the mobile domain, or any URL containing "/m/", is treated as
                        // mobile (2) whatever the user agent says.
                        _CurrentVisitDevice = 2;
                    }
                    else
                    {
                        // Otherwise the dataType request value decides, with 1 as the fallback
                        // argument; LanguageTag also knows 3 and 4, which can only come from this
                        // value.
                        int _DataType = _Convert.StrToInt(_HttpContext.Request["dataType"], 1);
                        _CurrentVisitDevice = _DataType;
                    }
                }
                return _CurrentVisitDevice;
            }
            set
            {
                // Overrides the detected value. RequestDevice copies it only on its own first
                // read, so a later change here does not reach RequestDevice.
                _CurrentVisitDevice = value;
            }
        }

        /// <summary>
        /// 当前请求形式
        /// 若值存在则为使用该值，否则为当前访问地址的数据类型
        /// </summary>
        public int RequestDevice
        {
            get
            {
                if (_RequestDevice == -1)
                {
                    // Filled from CurrentVisitDevice on first read unless a value was set earlier.
                    _RequestDevice = CurrentVisitDevice;
                }

                return _RequestDevice;
            }
            set
            {
                _RequestDevice = value;
            }
        }

        /// <summary>
        /// 当前页面是否后台
        /// </summary>
        public bool CurrentIsAdminPage
        {
            get
            {
                if (_HttpContext == null)
                {
                    throw new NotImplementedException();
                }

                // Compares the raw, case-sensitive path, unlike the lowercased CurrentPageName, so
                // "/admin/x.aspx" does not count as an admin page.
                return _HttpContext.Request.Url.AbsolutePath.StartsWith("/Admin/");
            }
        }

        /// <summary>
        /// 当前页面是否为首页
        /// </summary>
        public bool CurrentIsIndexPage
        {
            get
            {
                if (_CurrentIsIndexPage > -1)
                {
                    if (_CurrentIsIndexPage != 1)
                    {
                        return false;
                    }

                    return true;
                }
                else
                {
                    if (_HttpContext == null)
                    {
                        throw new NotImplementedException();
                    }

                    // Matches index.aspx or default.aspx in any folder; for example
                    // "/news/index.aspx" counts as an index page.
                    bool _Is = CurrentPageName.EndsWith("index.aspx") || CurrentPageName.EndsWith("default.aspx");

                    _CurrentIsIndexPage = _Is ? 1 : 0;

                    return _Is;
                }
            }
        }

        /// <summary>
        /// 当前页面是否为根目录
        /// </summary>
        public bool CurrentIsRoot
        {
            get
            {
                if (_CurrentIsRoot > -1)
                {
                    if (_CurrentIsRoot != 1)
                    {
                        return false;
                    }

                    return true;
                }
                else
                {
                    if (_HttpContext == null)
                    {
                        throw new NotImplementedException();
                    }

                    string _PageName = CurrentPageName;

                    // Both "/m" and "/m/" count as roots, so the mobile home folder gets the same
                    // handling as "/".
                    bool _Is = (_PageName == "/" || _PageName == "/m" || _PageName == "/m/");

                    _CurrentIsRoot = _Is ? 1 : 0;

                    return _Is;
                }
            }
        }

        /// <summary>
        /// 当前页面是否为明细页面
        /// </summary>
        public bool CurrentIsDetailPage
        {
            get
            {
                if (_IsDetailPage == -1)
                {
                    // QueryString lookups ignore case, so "?id=3" also marks a detail page. With
                    // no context the page counts as a detail page (1).
                    if (_HttpContext != null && _HttpContext.Request.QueryString["Id"] == null)
                    {
                        _IsDetailPage = 0;
                    }
                    else
                    {
                        _IsDetailPage = 1;
                    }
                }

                return _IsDetailPage == 1;
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 发送文件资源文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="filetype">类型</param>
        public bool SendFile(string path, SitePublicEnum.FileType filetype)
        {
            // Returns true once a 304 or the full file has been written, and false only when no
            // bytes could be produced, so the caller can go on with normal processing.
            FileInfo _f = new FileInfo(path);

            //检测文件是否最新
            string _IfModifiedSince = _HttpContext.Request.Headers["If-Modified-Since"];

            string _IfNoneMatch = _HttpContext.Request.Headers["If-None-Match"];

            if (!string.IsNullOrEmpty(_IfModifiedSince))
            {
                // An unparseable If-Modified-Since falls back to 30 days before now. A file last
                // written earlier than that still gets a 304; a newer file is sent in full.
                if (_Convert.StrToDateTime(_IfModifiedSince, DateTime.Now.AddDays(-30).ToString("yyyy/MM/dd HH:mm:ss")) > _f.LastWriteTime)
                {
                    _HttpContext.Response.StatusCode = 304;
                    _HttpContext.Response.AddHeader("Expires", DateTime.Now.AddMinutes(1440).GetDateTimeFormats('r')[0].ToString());
                    return true;
                }
            }
            else if (!string.IsNullOrEmpty(_IfNoneMatch))
            {
                // The entity tag is an MD5 of the full path plus the last write time, the same
                // formula used for the ETag header below. It is checked only when
                // If-Modified-Since is absent.
                if (_IfNoneMatch == _Security.Encrypt.MD5(_f.FullName + _f.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss")))
                {
                    _HttpContext.Response.StatusCode = 304;
                    _HttpContext.Response.AddHeader("Expires", DateTime.Now.AddMinutes(1440).GetDateTimeFormats('r')[0].ToString());
                    return true;
                }
            }

            //取出要返回的压缩数据

            byte[] _gzipBytes;

            SitePublicEnum.CompressTypeEnum _Compress = SitePublicEnum.CompressTypeEnum.gzip;

            // gzip is preferred over deflate when the client accepts both; if it accepts neither,
            // uncompressed bytes are sent.
            if (IsEncodingAccepted(SitePublicEnum.CompressTypeEnum.gzip))
            {
                _Compress = SitePublicEnum.CompressTypeEnum.gzip;
            }
            else if (IsEncodingAccepted(SitePublicEnum.CompressTypeEnum.deflate))
            {
                _Compress = SitePublicEnum.CompressTypeEnum.deflate;
            }
            else
            {
                _Compress = SitePublicEnum.CompressTypeEnum.none;
            }

            // For gzip and deflate the bytes come from CompressFile, which keeps them in memory
            // with a separate entry for each compression type.
            _gzipBytes = CompressFile(path, _Compress);

            if (_gzipBytes == null)
            {
                return false;
            }

            //构建响应
            _HttpContext.Response.ClearHeaders();
            if (filetype == SitePublicEnum.FileType.javascript)
            {
                _HttpContext.Response.ContentType = "application/x-javascript";
            }
            else
            {
                // The enum name forms the media type, so css gives "text/css"; JavaScript is
                // handled separately above.
                _HttpContext.Response.ContentType = "text/" + filetype.ToString();
            }

            _HttpContext.Response.AddHeader("ETag", _Security.Encrypt.MD5(_f.FullName + _f.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss")));


            _HttpContext.Response.AddHeader("Last-Modified", _f.LastWriteTime.AddSeconds(1).ToString(""));
            _HttpContext.Response.AddHeader("Expires", DateTime.Now.AddMinutes(1440).GetDateTimeFormats('r')[0].ToString());
            _HttpContext.Response.AddHeader("Age", 1440.ToString());
            _HttpContext.Response.HeaderEncoding = System.Text.Encoding.UTF8;


            // Both branches send the same bytes; only the compressed branch adds Content-Encoding,
            // whose value is the enum name ("gzip" or "deflate").
            if (_Compress == SitePublicEnum.CompressTypeEnum.none)
            {
                _HttpContext.Response.AppendHeader("Content-Length", _gzipBytes.Length.ToString());
                _HttpContext.Response.BinaryWrite(_gzipBytes);
            }
            else
            {
                _HttpContext.Response.AppendHeader("Content-Encoding", _Compress.ToString());
                _HttpContext.Response.AppendHeader("Content-Length", _gzipBytes.Length.ToString());
                _HttpContext.Response.BinaryWrite(_gzipBytes);
            }

            // Skips the remaining pipeline events, so no later handler writes to the response.
            _HttpContext.ApplicationInstance.CompleteRequest();

            _gzipBytes = null;

            return true;
        }

        /// <summary>
        /// 获取当前请求的压缩方式
        /// </summary>
        /// <returns></returns>
        public SitePublicEnum.CompressTypeEnum GetCompressType()
        {
            // If the client accepts neither encoding, the field keeps its earlier value, which is
            // the enum's default on the first call.
            if (IsEncodingAccepted(SitePublicEnum.CompressTypeEnum.gzip))
            {
                _CompressType = SitePublicEnum.CompressTypeEnum.gzip;
            }
            else if (IsEncodingAccepted(SitePublicEnum.CompressTypeEnum.deflate))
            {
                _CompressType = SitePublicEnum.CompressTypeEnum.deflate;
            }

            return _CompressType;
        }
        SitePublicEnum.CompressTypeEnum _CompressType;

        /// <summary>
        /// 获取请求的文件类型
        /// </summary>
        /// <returns></returns>
        public SitePublicEnum.FileType GetRequestFileType()
        {
            // Extensions are matched against the raw, case-sensitive path. A root URL counts as
            // aspx. A path that matches nothing returns the field's earlier value.
            string _Url = _HttpContext.Request.Url.AbsolutePath;
            if (_Url.EndsWith(".js"))
            {
                _RequestFileType = SitePublicEnum.FileType.javascript;
            }
            else if (_Url.EndsWith(".css"))
            {
                _RequestFileType = SitePublicEnum.FileType.css;
            }
            else if (_Url.EndsWith(".aspx"))
            {
                _RequestFileType = SitePublicEnum.FileType.aspx;
            }
            else if (_Url.EndsWith(".html"))
            {
                _RequestFileType = SitePublicEnum.FileType.html;
            }
            else if (_Url.EndsWith(".asmx"))
            {
                _RequestFileType = SitePublicEnum.FileType.asmx;
            }
            else if (_Url.EndsWith(".ashx"))
            {
                _RequestFileType = SitePublicEnum.FileType.ashx;
            }
            else if (this.CurrentIsRoot)//当前访问的是根目录
            {
                _RequestFileType = SitePublicEnum.FileType.aspx;
            }

            return _RequestFileType;
        }
        SitePublicEnum.FileType _RequestFileType;

        /// <summary>
        /// 检查当前请求的压缩方式是否可用
        /// </summary>
        /// <param name="ctype">请求的压缩方式</param>
        /// <returns></returns>
        public bool IsEncodingAccepted(SitePublicEnum.CompressTypeEnum ctype)
        {
            // A plain substring test on Accept-Encoding, so a header such as "gzip, deflate, br"
            // accepts both gzip and deflate.
            return _HttpContext.Request.Headers["Accept-Encoding"] != null && _HttpContext.Request.Headers["Accept-Encoding"].Contains(ctype.ToString());
        }

        /// <summary>
        /// 把数据压缩
        /// </summary>
        /// <param name="path"></param>
        /// <param name="type">压缩方式</param>
        /// <returns></returns>
        public static byte[] CompressFile(string path, SitePublicEnum.CompressTypeEnum type)
        {
            byte[] _Res;
            byte[] _Res1;

            StringBuilder _Content = null;


            if (type == SitePublicEnum.CompressTypeEnum.none)
            {
                // Uncompressed bytes are cached under the path plus "_resouce", so they do not
                // collide with the gzip entry, which is stored under the bare path.
                _Res1 = CachePage.Get<byte[]>(path + "_resouce");

                if (_Res1 != null && _Res1.Length > 0)
                {
                    return _Res1;
                }

                _Content = new StringBuilder();

                try
                {
                    _Content.Append(File.ReadAllText(path, Encoding.UTF8));
                }
                catch
                {
                    return null;
                }

                _Content.Append(";;;;;;" + "\n");

                _Res = Encoding.UTF8.GetBytes(_Content.ToString());

                _Content = null;

                try
                {
                    _Res = File.ReadAllBytes(path);
                }
                catch
                {
                    return null;
                }

                CachePage.Set(path + "_resouce", _Res, SitePublicEnum.TableType.其他);

                return _Res;
            }

            // Gzip bytes are keyed by the path alone; other compression types add their name.
            string _CacheKey = type == SitePublicEnum.CompressTypeEnum.gzip ? path : path + "_" + type.ToString();

            _Res1 = CachePage.Get<byte[]>(_CacheKey);

            // An empty cached array counts as a miss, so the file is read and compressed again.
            if (_Res1 != null && _Res1.Length > 0)
            {
                return _Res1;
            }

            FileInfo _File = new FileInfo(path);

            if (!_File.Exists)
            {
                // A missing file gives null, which SendFile turns into a false return.
                return null;
            }

            FileInfo _CacheFile = new FileInfo(path);

            if (_CacheFile.Exists && _CacheFile.LastWriteTime > _File.LastWriteTime)
            {
                _Res1 = File.ReadAllBytes(path);

                CachePage.Set(_CacheKey, _Res1, SitePublicEnum.TableType.其他);

                return _Res1;
            }

            _Content = new StringBuilder();

            try
            {
                _Content.Append(File.ReadAllText(path, Encoding.UTF8));
            }
            catch
            {
                return null;
            }

            // Compressed content is the file's UTF-8 text followed by a ";;;;;;" line, not the raw
            // file bytes.
            _Content.Append(";;;;;;" + "\n");

            _Res = Encoding.UTF8.GetBytes(_Content.ToString());

            _Content = null;

            _Res1 = CompressData(_Res, type);

            try
            {
                // If the copy cannot be written to disk, the compressed bytes are still returned
                // but are not stored in memory, so the next call compresses again.
                File.WriteAllBytes(_File.FullName + ".gzip", _Res1);
            }
            catch
            {
                return _Res1;
            }

            CachePage.Set(_CacheKey, _Res1, SitePublicEnum.TableType.其他);

            return _Res1;
        }

        /// <summary>
        /// 压缩数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static byte[] CompressData(byte[] data, SitePublicEnum.CompressTypeEnum type)
        {
            // Null, empty or uncompressed requests return the input array itself.
            if (data == null || data.Length == 0)
            {   
                return data;
            }

            if (type == SitePublicEnum.CompressTypeEnum.none)
            {   
                return data;
            }

            byte[] _Res;

            MemoryStream _MS = new MemoryStream();

            Stream _CompressionMethod = null;

            try
            {
                if (type == SitePublicEnum.CompressTypeEnum.gzip)
                {
                    _CompressionMethod = new GZipStream(_MS, System.IO.Compression.CompressionMode.Compress);
                }
                else if (type == SitePublicEnum.CompressTypeEnum.deflate)
                {
                    _CompressionMethod = new DeflateStream(_MS, System.IO.Compression.CompressionMode.Compress);
                }
                else
                {
                    return null;
                }

                _CompressionMethod.Write(data, 0, data.Length);

                _CompressionMethod.Flush();
            }
            catch
            {
                // On any failure while compressing, both streams are released and the original
                // uncompressed data is returned.
                if (_MS != null)
                {
                    _MS.Close();
                    _MS.Dispose();
                }

                if (_CompressionMethod != null)
                {
                    _CompressionMethod.Close();
                    _CompressionMethod.Dispose();
                }

                return data;
            }

            // The compression stream must be closed before ToArray so it writes its final block;
            // MemoryStream.ToArray still works after the stream is closed.
            _CompressionMethod.Close();
            _CompressionMethod.Dispose();

            _Res = _MS.ToArray();

            _MS.Close();
            _MS.Dispose();

            return _Res;
        }

        /// <summary>
        /// 获取当前请求的Url
        /// </summary>
        /// <returns></returns>
        public string GetRequestUrlKey()
        {
            // Only the path is used, without host or scheme, so the same page on different domains
            // shares one key.
            string _Url = _HttpContext.Request.Url.AbsolutePath;

            string[] _KeysArray = _HttpContext.Request.QueryString.AllKeys;

            string _Key = string.Empty;

            // Keys are sorted so parameter order does not matter. Example:
            // "/news.aspx?page=2&Id=5" normalizes to "/news.aspx?id=5&page=2" before hashing.
            Array.Sort(_KeysArray);

            StringBuilder _SBReqPars = new StringBuilder();

            foreach (string _KeyItem in _KeysArray)
            {
                // Names are lowercased but values are kept as sent. A value with no name, such as
                // "?abc", has a null key and adds "&=abc".
                _Key = (_KeyItem ?? string.Empty).ToLower();

                // isactivetarget is left out, so requests that differ only in it share one cache
                // entry.
                if (_Key != "isactivetarget")
                {
                    _SBReqPars.Append("&" + _Key + "=" + _HttpContext.Request.QueryString[_KeyItem]);
                }
            }

            if (_SBReqPars.Length > 0)
            {
                _Url = _Url + "?" + _SBReqPars.ToString().TrimStart('&');
            }

            _SBReqPars = null;

            // The MD5 text is used both as the in-memory cache key and as the file name under
            // ControlCaches.
            return _Security.Encrypt.MD5(_Url);
        }

        /// <summary>
        /// 获取缓存页面
        /// </summary>
        /// <param name="fileType"></param>
        public bool IsGetCache(SitePublicEnum.FileType fileType)
        {
            //第一种情况-->不启用页面缓存
            if (SitePublicValue.MinInit.SiteConfig.IsOpenAspxToHtml)
            {   
                // With IsOpenAspxToHtml on, this returns at once: no visit counting, no static
                // file sending and no page cache lookup.
                return false;
            }

            // Returns true only after a complete response has been written and the request
            // completed; false tells the caller to generate the page itself.
            AccessStatistics _AccessControl;

            if (fileType == SitePublicEnum.FileType.aspx)
            {
                //记录访问量

                if (this.CurrentIsIndexPage && !this.CurrentIsAdminPage)
                {
                    // Visits are counted only for index pages outside /Admin/, and only for device
                    // types 1 and 2; types 3 and 4 are not counted.
                    _AccessControl = AccessStatistics.Create();

                    if (this.CurrentVisitDevice == 1)
                    {
                        _AccessControl.ToDayPcCount++;

                        _AccessControl.TotalCount++;
                    }
                    else if (this.CurrentVisitDevice == 2)
                    {
                        _AccessControl.ToDayWapCoun++;

                        _AccessControl.TotalCount++;
                    }
                }
            }
            else if (fileType == SitePublicEnum.FileType.javascript || fileType == SitePublicEnum.FileType.css)
            {
                // The URL path is mapped onto the application base directory. If sending fails,
                // the request falls through to the page cache checks below.
                if (this.SendFile(AppDomain.CurrentDomain.BaseDirectory + _HttpContext.Request.Url.AbsolutePath.TrimStart('/'), fileType))
                    return true;
            }

            //第二种情况-->启用页面缓存，但该页面的缓存时间为0时

            if (!SitePublicValue.MinInit.SiteConfig.IsOpenPageCache
                || this.CurrentPageSetting.CacheTime == 0
                || _HttpContext.Request.RequestType == "POST")
            {   
                // POST requests are never answered from cache, because the cached bytes reflect a
                // GET of the same key.
                return false;
            }

            DateTime start = DateTime.Now;

            // 第三种情况 --> 有发布文件，没在缓存中
            byte[] _CacheData = CachePage.Get<byte[]>(RequestUrlKey);
            if (_CacheData == null || _CacheData.Length == 0)
            {
                // Detail pages (those with an Id parameter) are served only from memory; on a miss
                // they are always regenerated, never loaded from ControlCaches.
                if (!CurrentIsDetailPage)
                {
                    string _FilePath = AppDomain.CurrentDomain.BaseDirectory + "ControlCaches/" + RequestUrlKey;
                    FileInfo _CacheFile = new FileInfo(_FilePath);
                    // A file older than the last global refresh is ignored. A missing file also
                    // fails, because it reports a very old write time and Exists is false.
                    if (_CacheFile.LastWriteTime >= CachePage.LastRefreshTime && _CacheFile.Exists)
                    {
                        _CacheData = File.ReadAllBytes(_FilePath);
                        CachePage.Set(RequestUrlKey, _CacheData);
                        // The save time is set to now rather than the file's time, so the
                        // freshness window restarts when the file is loaded. The updating flag is
                        // also reset to false.
                        CachePage.Set(RequestUrlKey + "_SaveTime", DateTime.Now);
                        //缓存是否更新
                        HttpRuntime.Cache.Insert(RequestUrlKey + "_Updating", false);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // 第四种情况 --> 有缓存，并已过期
            else if (this.CurrentPageIsOutOfDate)
            {
                // The shared lock makes exactly one request claim regeneration of an expired page.
                // That request sets _Updating to true and returns false; concurrent requests find
                // true and are served the stale copy.
                lock (_PageIsOutOfDate)
                {
                    object _TmpObj = HttpRuntime.Cache.Get(RequestUrlKey + "_Updating");

                    if (_TmpObj == null || !(bool)_TmpObj)
                    {
                        HttpRuntime.Cache.Insert(RequestUrlKey + "_Updating", true);
                        return false;
                    }
                }
            }

            // Cached bytes are always sent with a gzip Content-Encoding, so whatever stores them
            // must store gzip-compressed HTML.
            _HttpContext.Response.AppendHeader("Content-Type", "text/html;charset=utf-8");
            _HttpContext.Response.HeaderEncoding = System.Text.Encoding.UTF8;
            _HttpContext.Response.AppendHeader("Content-Encoding", SitePublicEnum.CompressTypeEnum.gzip.ToString());
            _HttpContext.Response.AppendHeader("Content-Length", _CacheData.Length.ToString());
            _HttpContext.Response.BinaryWrite(_CacheData);
            _HttpContext.ApplicationInstance.CompleteRequest();

            if (SitePublicValue.LogUrlRecord)
            {
                Log.RuntimeLog.Write.Debug("#请求处理 -->从缓存生成输出页面" + "-->用时:" + DateTime.Now.Subtract(start).Duration().TotalMilliseconds + "毫秒");
            }

            return true;
        }

        /// <summary>
        /// 获取语言标签(为空表示中文，其他为相应语言标识)
        /// </summary>
        /// <returns></returns>
        public string LanguageTag()
        {
            string _LanguageKey = string.Empty;

            // The device type picks which language setting applies. The setting indexes the static
            // tag array, which has two entries: 0 gives the empty main-language tag and 1 gives
            // "EN".
            if (CurrentVisitDevice == 1)
            {   
                _LanguageKey = _LanguageTag[SitePublicValue.SiteConfig.PCLanguage];
            }
            else if (CurrentVisitDevice == 2)
            {   
                _LanguageKey = _LanguageTag[SitePublicValue.SiteConfig.MobileLanguage];
            }
            else if (CurrentVisitDevice == 3)
            {   
                _LanguageKey = _LanguageTag[SitePublicValue.SiteConfig.WeixinLanguage];
            }
            else if (CurrentVisitDevice == 4)
            {   
                _LanguageKey = _LanguageTag[SitePublicValue.SiteConfig.AppLanguage];
            }

            // Device types outside 1 to 4 leave the key empty and also get the main language.
            if (string.IsNullOrEmpty(_LanguageKey))
            {   
                return string.Empty;
            }
            return _LanguageKey;
        }

        /// <summary>
        /// Applies to aspx and html requests only. With update status 2 it routes between PC and
        /// mobile sites; with any other status it sends pages to the update notice. Other file
        /// types always get false.
        /// </summary>
        public bool CheckJumpPage(SitePublicEnum.FileType fileType, string currentPage)
        {
            if (fileType == SitePublicEnum.FileType.aspx || fileType == SitePublicEnum.FileType.html)
            {
                if (SitePublicValue.SiteUpdateStatus == 2)
                {
                    SitePublicFunction.GetCookieParas("ViewMobile", false);

                    // share.aspx and buildimage.aspx skip all of the routing below.
                    if (!currentPage.EndsWith("share.aspx") && !currentPage.EndsWith("buildimage.aspx"))
                    {
                        if (currentPage.EndsWith("updatingtip.aspx"))
                        {
                            // The UpdateFinished=2 parameter marks the notice page as already
                            // redirected, so it is not redirected to itself again.
                            if (_HttpContext.Request["UpdateFinished"] != null && _HttpContext.Request["UpdateFinished"].ToString() == "2")
                            {
                                return false;
                            }
                            else
                            {
                                _HttpContext.Response.Redirect("/Admin/UpdatingTip.aspx?UpdateFinished=2");
                                _HttpContext.ApplicationInstance.CompleteRequest();
                                return false;
                            }
                        }
                        else
                        {
                            // The alternation is case-sensitive and matches "/admin",
                            // "standardsite", "onlinepay" or "kindeditor/" anywhere in the page,
                            // so these paths are never redirected by device.
                            if (!Regex.IsMatch(currentPage, "/admin|standardsite|onlinepay|kindeditor/"))
                            {
                                // Only sites with DesignFrom 1 check whether the PC and mobile
                                // sites are each running before device routing.
                                if (SitePublicValue.MinInit.SiteInfo.DesignFrom == 1)
                                {
                                    //手机站
                                    if (CurrentVisitDevice == 2)
                                    {
                                        if (!SitePublicValue.MinInit.SiteInfo.MobileSiteRuning)
                                        {
                                            //手机站没运营
                                            if (SitePublicValue.MinInit.SiteInfo.PCSiteRuning)
                                            {
                                                //同时运营PC站则跳转到PC站
                                                return DoJumpTo(currentPage, SitePublicEnum.DeviceDataType.PC数据);
                                            }
                                            else
                                            {
                                                //不跳转，提醒手机站暂停
                                                _HttpContext.Response.Redirect(SitePublicValue.MinInit.SiteInfo.Domain + "/Admin/StaleDatedPageMobile.aspx");
                                                _HttpContext.ApplicationInstance.CompleteRequest();
                                                return true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!SitePublicValue.MinInit.SiteInfo.PCSiteRuning)
                                        {
                                            //PC站没运营
                                            if (SitePublicValue.MinInit.SiteInfo.MobileSiteRuning)
                                            {
                                                //同时运营手机站则跳转到手机站
                                                return DoJumpTo(currentPage, SitePublicEnum.DeviceDataType.手机数据);
                                            }
                                            else
                                            {
                                                //不跳转，提醒PC站暂停
                                                _HttpContext.Response.Redirect(SitePublicValue.MinInit.SiteInfo.Domain + "/Admin/StaleDatedPagePC.aspx");
                                                _HttpContext.ApplicationInstance.CompleteRequest();
                                                return true;
                                            }
                                        }
                                    }
                                }

                                //1、访问手机站页面（不是地址的手机目录则跳转到地址的手机目录）
                                if (this.CurrentVisitDevice == 2
                                            && (!currentPage.Contains("/m/")))
                                {
                                    // Mobile requests outside a "/m/" path go to the mobile
                                    // default page, or to the PC site when the mobile site is not
                                    // running.
                                    if (SitePublicValue.MinInit.SiteInfo.MobileSiteRuning)
                                    {
                                        return DoJumpTo(currentPage, SitePublicEnum.DeviceDataType.手机数据);
                                    }
                                    else
                                    {
                                        return DoJumpTo(currentPage, SitePublicEnum.DeviceDataType.PC数据);
                                    }
                                }
                                //2、整站跳转（手机访问PC站页面则跳转到手机站）
                                else
                                {
                                    // A phone agent on a non-mobile URL is sent to the mobile site
                                    // only when the mobile site is running; otherwise no redirect
                                    // happens.
                                    if (FromDevice == 2 && CurrentVisitDevice != 2 && SitePublicValue.MinInit.SiteInfo.MobileSiteRuning)
                                    {
                                        return DoJumpTo(currentPage, SitePublicEnum.DeviceDataType.手机数据);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // These two pages stay reachable while the status is not 2.
                    if (currentPage.Contains("/bankofhelp.aspx") || currentPage.Contains("apixiniuupdate.asmx"))
                    {
                        return true;
                    }
                    else
                    {
                        // Redirects unless the query already carries the current status, so the
                        // notice page is not redirected to itself in a loop.
                        if (_Convert.StrToInt(_HttpContext.Request.QueryString["UpdateFinished"], -1) != SitePublicValue.SiteUpdateStatus)
                        {
                            _HttpContext.Response.Redirect("/Admin/UpdatingTip.aspx?UpdateFinished=" + SitePublicValue.SiteUpdateStatus);
                            _HttpContext.ApplicationInstance.CompleteRequest();
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// Redirects to the PC domain root or to the mobile default page and completes the request;
        /// it returns false only for a target that is neither.
        /// </summary>
        private bool DoJumpTo(string currentPage, SitePublicEnum.DeviceDataType toDevice)
        {   
            if(toDevice == SitePublicEnum.DeviceDataType.手机数据)
            {
                // When the mobile and PC domains are the same, a relative "/m/" path is used;
                // otherwise the mobile domain is prefixed.
                if(SitePublicValue.MinInit.SiteInfo.MobileDomain == SitePublicValue.MinInit.SiteInfo.Domain)
                {
                    _HttpContext.Response.Redirect("/m/" + SitePublicValue.MinInit.SiteConfig.MobileSiteDefaultPage);
                }
                else
                {
                    _HttpContext.Response.Redirect(SitePublicValue.MinInit.SiteInfo.MobileDomain + "/m/" + SitePublicValue.MinInit.SiteConfig.MobileSiteDefaultPage);
                }

                _HttpContext.ApplicationInstance.CompleteRequest();
                return true;
            }
            else if(toDevice == SitePublicEnum.DeviceDataType.PC数据)
            {
                _HttpContext.Response.Redirect(SitePublicValue.MinInit.SiteInfo.Domain);
                _HttpContext.ApplicationInstance.CompleteRequest();
                return true;
            }

            return false;
        }
        #endregion
    }
}
