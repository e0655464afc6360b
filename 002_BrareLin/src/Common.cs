/*
 * Static helpers for a page-fetching program: HTTP GET requests, text cleanup of fetched HTML, and
 * reduction of URLs to their host or main domain name. GetHtml appends a URL-encoded keyword, a
 * page argument and a random value to a base URL, then reads the response as UTF-8 text. If a
 * request to the str_baidu_url base fails, it fetches a cookie once and retries. The class holds
 * no mutable fields of its own. GetHtml does change process-wide ServicePointManager settings, so
 * every request made after it runs uses them. The upload, gzip and week-number helpers stand alone
 * and need no call order.
 */
using System;
using System.Web;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Cache;
using System.Data;
using System.Text.RegularExpressions;
using System.Net.Security;
using HtmlAgilityPack;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;

namespace BrareLin
{
    /// <summary>
    /// Common 的摘要说明
    /// </summary>
    public class Common
    {
        #region 字段

        /// <summary>
        /// Sent by CreateGetHttpResponse when no user agent is given, and always sent by GetHtml
        /// and GetUrl.
        /// </summary>
        private static string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// 常用网址后缀名
        /// </summary>        
        private static string[] url_suffix = new[] { ".com.cn", ".com.hk", ".com.tw", ".cn.com", ".com", ".top", ".gov.cn", ".org.cn", ".net.cn", ".cn", ".wang", ".net", ".org", ".hk", ".co", ".cc", ".me", ".pw", ".la", ".asia", ".biz", ".mobi", ".name", ".info", ".tm", ".tv", ".tel", ".us", ".tw", ".website", ".host", ".press", ".ren" };

        /// <summary>
        /// GetHtml checks strUrl for this text with Contains, so any URL that includes it gets the
        /// cookie-retry path.
        /// </summary>
        const string str_baidu_url = "http://www.baidu.com/s?wd=";
        /// <summary>
        /// Page requested only to read its Set-Cookie header for that retry.
        /// </summary>
        const string str_baidu_cookie = "http://news.baidu.com/";
        #endregion 字段

        #region 方法
        /// <summary>
        /// 创建Http请求响应的对象
        /// </summary>
        /// <param name="url">要请求的地址</param>
        /// <param name="timeout">设置超时时间间隔（毫秒，默认100秒）</param>
        /// <param name="userAgent">设置User-Agent</param>
        /// <param name="cookies">添加Cookies</param>
        /// <returns></returns>
        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            // Null and empty are both rejected, with ArgumentNullException in either case.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }

            // Each call builds a fresh request, and a new CookieContainer when cookies are given,
            // so no cookies carry over between calls. Errors from GetResponse reach the caller.
            // The caller owns the returned response and must close it.
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            request.UserAgent = DefaultUserAgent;

            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }

            // A null timeout keeps HttpWebRequest's own default.
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }

            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }

            // 设置最大连接数
            request.ServicePoint.ConnectionLimit = int.MaxValue;

            return request.GetResponse() as HttpWebResponse;
        }


        /// <summary>
        /// Accepts a certificate only when the platform reported no policy errors. GetHtml installs
        /// it on the static ServicePointManager, so it then applies to every HTTPS request in the
        /// process.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 获取指定页面源代码
        /// </summary>
        /// <param name="strUrl">页面Url地址</param>
        /// <param name="keyword">搜索关键字</param>
        /// <param name="strPage">分页参数</param>
        /// <returns></returns>
        public static string GetHtml(string strUrl, string keyword, string strPage)
        {
            // The outer catch turns every failure into "": empty arguments, network errors, a
            // missing cookie header, or a null response.
            try
            {
                string str = strUrl;
                if (string.IsNullOrEmpty(strUrl) || string.IsNullOrEmpty(keyword))
                {
                    return "";
                }

                // UrlEncode turns spaces into "+" and other non-ASCII characters into UTF-8
                // percent escapes; for example "a b" becomes "a+b".
                string encodedKeyword = System.Web.HttpUtility.UrlEncode(keyword, Encoding.GetEncoding("utf-8"));
                HttpWebResponse webResponse = null;
                Stream resStream;
                HttpWebRequest wbreq = null;

                // Both branches build the same URL, base + keyword + strPage + "&r=" + a new Guid.
                // The HTTPS branch also replaces the global certificate callback.
                if (str.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    wbreq = WebRequest.Create(string.Format("{0}{1}{2}{3}{4}", str, encodedKeyword, strPage, "&r=", Guid.NewGuid().ToString())) as HttpWebRequest;
                }
                else
                {
                    wbreq = WebRequest.Create(string.Format("{0}{1}{2}{3}{4}", str, encodedKeyword, strPage, "&r=", Guid.NewGuid().ToString())) as HttpWebRequest;
                }

                // The NoCacheNoStore policy and the random "r" value together make each call fetch
                // fresh content.
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                wbreq.CachePolicy = noCachePolicy;
                wbreq.Method = "GET";
                wbreq.UserAgent = DefaultUserAgent;
                wbreq.Timeout = 30000;

                // The ServicePoint and DefaultConnectionLimit values are shared by all requests to
                // that host, or in the process, not just this one.
                wbreq.ServicePoint.ConnectionLimit = 1000;
                wbreq.ServicePoint.Expect100Continue = false;
                wbreq.ServicePoint.UseNagleAlgorithm = false;
                wbreq.AllowWriteStreamBuffering = false;
                wbreq.Proxy = null;
                // With keep-alive off and HTTP/1.0, each call opens and closes its own connection.
                wbreq.KeepAlive = false;
                wbreq.ProtocolVersion = HttpVersion.Version10;
                ServicePointManager.DefaultConnectionLimit = 512;
                try
                {
                    webResponse = wbreq.GetResponse() as HttpWebResponse;
                }
                catch (WebException ex)//百度专用抓取方法
                {
                    // Only a ProtocolError (an HTTP error status) on a str_baidu_url address
                    // triggers the cookie retry. Any other status leaves webResponse null, and the
                    // stream access below then throws into the outer catch, returning "".
                    if (strUrl.Contains(str_baidu_url))
                    {
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                        {
                            // The cookie-fetch response is disposed in the finally below, even if
                            // reading the header or the retry fails.
                            HttpWebRequest wbreq1 = (HttpWebRequest)WebRequest.Create(str_baidu_cookie);
                            HttpWebResponse webResponse1 = (HttpWebResponse)wbreq1.GetResponse();
                            try { 
                                string cookiestr = webResponse1.Headers["Set-Cookie"];
                                // Keeps only the first name=value pair. For "k=v; path=/;
                                // domain=x" the request sends "k=v". A missing header makes
                                // cookiestr null, and the call ends in the outer catch.
                                string cookiestrz = cookiestr.Split(';')[0];

                                // The rebuilt request gets a new Guid, and in the HTTPS case
                                // HTTP/1.0. It does not copy the timeout, user agent, cache and
                                // connection settings set on the first request.
                                if (str.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                                {
                                    System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                                    wbreq = WebRequest.Create(string.Format("{0}{1}{2}{3}{4}", str, encodedKeyword, strPage, "&r=", Guid.NewGuid().ToString())) as HttpWebRequest;
                                    wbreq.ProtocolVersion = HttpVersion.Version10;
                                }
                                else
                                {
                                    wbreq = WebRequest.Create(string.Format("{0}{1}{2}{3}{4}", str, encodedKeyword, strPage, "&r=", Guid.NewGuid().ToString())) as HttpWebRequest;
                                }


                                wbreq.Headers.Add(HttpRequestHeader.Cookie, cookiestrz);
                                webResponse = (HttpWebResponse)wbreq.GetResponse();
                            }
                            finally {
                                if (webResponse1 != null) ((IDisposable)webResponse1).Dispose();
                            }
                            
                        }
                    }
                    else
                    {
                        // For other URLs, GetResponse is called once more on the same request
                        // object. If that throws, the exception reaches the outer catch.
                        webResponse = wbreq.GetResponse() as HttpWebResponse;
                    }
                }
                resStream = webResponse.GetResponseStream();

                int count = 0;
                // The Decoder keeps state between reads, so a UTF-8 sequence split across two
                // 8192-byte chunks still decodes correctly. The chars buffer is sized by
                // GetMaxCharCount so one chunk always fits. The charset the server declares is not
                // consulted.
                byte[] buf = new byte[8192];
                Decoder decoder = Encoding.GetEncoding("UTF-8").GetDecoder();
                char[] chars = new char[Encoding.GetEncoding("UTF-8").GetMaxCharCount(buf.Length)];
                StringBuilder sbHtml = new StringBuilder();
                try
                {
                    // A read error is swallowed, so the text decoded up to that point is returned
                    // as if complete.
                    try
                    {
                        do
                        {
                            count = resStream.Read(buf, 0, buf.Length);
                            if (count > 0)
                            {
                                int charCount = decoder.GetChars(buf, 0, count, chars, 0);
                                sbHtml.Append(chars, 0, charCount);
                            }
                        } while (count > 0);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    // Stream, request and response are all released whether reading succeeded or
                    // not.
                    resStream.Close();
                    wbreq.Abort();
                    webResponse.Close();
                    resStream.Dispose();
                }

                return sbHtml.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the absolute URI the response finally came from, after any automatic redirects,
        /// or "" for empty input or any failure. The 10-second timeout bounds the wait.
        /// </summary>
        public static string GetUrl(string strUrl)
        {

            HttpWebRequest webRequest = null;
            string preurl = "";
            try
            {
                if (!string.IsNullOrEmpty(strUrl))
                {
                    if (!strUrl.Trim().Contains("http://") && !strUrl.Trim().Contains("https://"))
                    {
                        strUrl = strUrl.TrimStart('/').Trim();
                        strUrl = "http://" + strUrl;
                    }
                    webRequest = WebRequest.Create(strUrl) as HttpWebRequest;
                    // 设置WebRequest的一些属性 
                    webRequest.Method = "GET";
                    webRequest.UserAgent = DefaultUserAgent;
                    webRequest.Timeout = 10000;
                    // 获得WebResponse对象 
                    preurl = webRequest.GetResponse().ResponseUri.AbsoluteUri;
                }
            }
            catch { }
            finally
            {
                if (webRequest != null) webRequest.Abort();
            }
            return preurl;
        }

        /// <summary>
        /// 清除所有的中文字符
        /// </summary>
        /// <param name="str">需要清除处理的字符串</param>
        /// <returns>返回清除处理后的结果</returns>
        public static string getChineseCharacter(string str)
        {
            // Removes runs of characters in the U+4E00–U+9FA5 range; for example "abc中文d" becomes
            // "abcd". Characters outside that range stay. A null input makes IsMatch throw, and
            // the catch returns null.
            try
            {
                //匹配所有的中文字符,只是为了检测有没有中文字符，没有啥用。    
                Regex reg = new Regex(@"[\u4e00-\u9fa5]+");
                if (reg.IsMatch(str))
                {
                    //清理所有的中文字符    
                    return reg.Replace(str, "");
                }
                return str;
            }
            catch { return str; }
        }


        /// <summary>
        /// Removes only these exact lowercase forms, case-sensitively. For example "&lt;a
        /// href=x&gt;&lt;em&gt;hi&lt;/em&gt;&lt;/a&gt;" becomes "hi", while "&lt;B&gt;" or "&lt;b
        /// class=y&gt;" remain. Each pattern runs as a separate Replace pass in array order.
        /// </summary>
        public static string ReleaseXmlTags(string html)
        {
            string[] m = { "<a.*?>", "</a>", "<em>", "</em>", "<b>", "</b>", "<font.*?>", "</font>" };
            foreach (string s in m)
            {
                html = Regex.Replace(html, s, "");
            }
            return html;
        }

        /// <summary>
        /// 取得Url的域名部分（去除http://、www.前缀及路径），strSuffix返回空字符串
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="strSuffix"></param>
        /// <returns></returns>
        public static string UrlRealmName(string Url, ref string strSuffix)
        {
            // strRealmName is never assigned, so strSuffix always comes back as "" here. The
            // suffix split is done in ReleaseUrlName.
            string strRealmName = "";
            string realmUrl = "";
            try
            {
                Url = Url.ToLower();
                if (Url.StartsWith("http://"))
                {
                    Url = Url.Replace("http://", "");
                }
                else if (Url.StartsWith("https://"))
                {
                    Url = Url.Replace("https://", "");
                }
                if (Url.StartsWith("www."))
                {
                    Url = Url.Replace("www.", "");
                }
                if (Url.Contains("/"))
                {
                    Url = Url.Split('/')[0];
                }
                realmUrl = Url;
            }
            catch { }
            strSuffix = strRealmName;
            return realmUrl;
        }

        /// <summary>
        /// 传入一个URL，strSuffix得到其后缀名，返回去除前缀www.及后缀名之后剩下的文字（主域名）
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="strSuffix"></param>
        /// <returns></returns>
        public static string ReleaseUrlName(string Url, ref string strSuffix)
        {
            // On a null Url, both the return value and strSuffix are "".
            string strRealmName = "";
            string realmUrl = "";
            try
            {
                Url = Url.ToLower();
                if (Url.StartsWith("http://"))
                {
                    Url = Url.Replace("http://", "");
                }
                else if (Url.StartsWith("https://"))
                {
                    Url = Url.Replace("https://", "");
                }
                if (Url.StartsWith("www."))
                {
                    Url = Url.Replace("www.", "");
                }
                // The list is checked in order, and the first suffix that ends the host wins.
                // That is why ".com.cn" must come before ".com" and ".cn". Example:
                // "shop.example.com.cn/a" gives strSuffix ".com.cn" and returns "example". The
                // text before the suffix is kept, and then only its last dot-separated label.
                string host = Url.Split('/', '?', '#')[0].Split(':')[0];
                // If no suffix matches, Url still holds the text left after the prefixes; the
                // split below then removes its path. For example "localhost:8080/x" returns
                // "localhost:8080" with strSuffix "".
                foreach (string str in url_suffix)
                {
                    if (host.EndsWith(str))
                    {
                        Url = host.Substring(0, host.Length - str.Length);
                        strRealmName = str;
                        break;
                    }
                }
                if (Url.Contains("/"))
                {
                    Url = Url.Split('/')[0];
                }
                // Keeps only the last dot-separated label, so subdomains are dropped;
                // "a.b.example" yields "example".
                if (Url.Split('.').Length > 1)
                {
                    Url = Url.Split('.')[Url.Split('.').Length - 1].Trim();
                }
                realmUrl = Url;
            }
            catch
            {
            }
            strSuffix = strRealmName;
            return realmUrl;
        }
        /// <summary>
        /// 通过Web服务上传文件
        /// </summary>
        /// <param name="fileNamePath">文件地址</param>
        /// <param name="saveName">保存文件名称</param>
        /// <returns></returns>
        public static int Upload_Request(string fileNamePath, string saveName)
        {
            // Returns 1 only when the service reports success. Empty arguments, any exception
            // while reading or uploading, or a false result give 0.
            if (string.IsNullOrEmpty(fileNamePath) || string.IsNullOrEmpty(saveName))
                return 0;

            bool squeal = false;

            // 要上传的文件的相对路径或绝对路径
            FileStream fs = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read);
            try
            {
                try
                {
                    // The whole file is read into memory in a single Read call before being sent.
                    byte[] bFile = new byte[fs.Length];
                    // 读文件
                    fs.Read(bFile, 0, (int)fs.Length);
                    // The bytes and the save name go to the UploadFileHtml web method. Its boolean
                    // result alone decides the return value.
                    seldatroSwy.CloudGrabService service = new seldatroSwy.CloudGrabService();
                    squeal = service.UploadFileHtml(bFile, saveName);
                }
                catch
                {
                    return 0;
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            if (squeal)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #region Gzip
        /// <summary>
        /// Gzip压缩
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] data)
        {
            try
            {
                // leaveOpen is true so that closing the GZipStream, which flushes the remaining
                // compressed data and the gzip trailer, leaves ms readable. Reading before
                // zip.Close would return incomplete output.
                MemoryStream ms = new MemoryStream();
                System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
                zip.Write(data, 0, data.Length);
                zip.Close();
                byte[] buffer = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(buffer, 0, buffer.Length);
                ms.Close();
                return buffer;
            }
            catch (Exception)
            {
            }
            // Reached only through the catch, for example when data is null, so callers must
            // handle a null result.
            return null;
        }

        /// <summary>
        /// 移除原有网页代码中存在的注释代码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string RemoveBeginDiginit(string s)
        {
            // The lazy match stops at the first "-->", so two comments on one line are removed
            // separately and the text between them stays. Without RegexOptions.Singleline, "."
            // does not cross newlines, so only comments that open and close on the same line are
            // matched.
            Regex reg = new Regex(@"<!--.*?-->");
            s = reg.Replace(s, "");
            return s;
        }
        #endregion


        /// <summary>
        /// 根据时间获取是一年中的第几周
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static int GetWeekOfYear(DateTime dt)
        {
            // FirstDay means week 1 runs from the first day of the year up to the first Monday. If
            // the year starts on a Wednesday, the following Monday already falls in week 2.
            GregorianCalendar gc = new GregorianCalendar();
            return gc.GetWeekOfYear(dt, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }
        public static void SetLog(string StrFileName, string strValue)
        {
            if (!string.IsNullOrEmpty(StrFileName) && !string.IsNullOrEmpty(strValue))
            {

            }
        }

        #endregion 方法
    }

}
