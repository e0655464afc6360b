/*
 * Tracks where a keyword's results on the 360 search engine point to the keyword owner's own site,
 * to known release sites or to cooperation platforms, and reports ranks and counts page by page to
 * a web service. getHttpSearchSo is the entry point: it loads one approved keyword and several
 * look-up tables from seldatroSwy.WebPublishService, builds XPath expressions, then starts a
 * background thread running get360Date and returns at once. get360Date fetches six result pages
 * through GetHtml, marks matching results with coloured borders, uploads a snapshot of each page
 * that has matches and queues one t_title_search_count record per such page. getTitleSearchWeek
 * then sends the queued records and signals the caller's ManualResetEvent, which the early-exit
 * paths of getHttpSearchSo also signal.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.Net.Cache;
using System.Threading;
using System.Web;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BrareLin
{
    /// <summary>
    /// Holds the state of one search run in instance fields. The calling thread writes them and the
    /// worker thread then reads them, so getHttpSearchSo has to finish filling the tables and the
    /// XPath strings before Init360Menu starts the worker.
    /// </summary>
    public class FlowKeywordCountSo
    {
        /// <summary>
        /// All state comes from field initializers and from getHttpSearchSo, so construction does
        /// nothing.
        /// </summary>
        public FlowKeywordCountSo()
        {
            
        }
        #region 变量

        /// <summary>
        /// Sent as the User-Agent header by CreateGetHttpResponse, GetHtml and GetUrl. In
        /// CreateGetHttpResponse a non-empty userAgent argument replaces it.
        /// </summary>
        private readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// Release sites loaded by getHttpSearchSo. get360Date reduces each url column through
        /// UrlRealmName and passes the id column of the matching row to getTitle. An empty table
        /// ends the run before any search.
        /// </summary>
        private DataTable dt_release = new DataTable();

        /// <summary>
        /// Cooperation platforms with url and id columns. They are consulted only for results that
        /// did not already count as an own-site or release-site match.
        /// </summary>
        private DataTable dt_cooperation_platform = new DataTable();
        /// <summary>
        /// A result link counts as a cooperation-platform page only when it contains this text, or
        /// its first four characters, in addition to the platform's reduced domain.
        /// </summary>
        private string str_cooperation_platform = "chanpin";

        /// <summary>
        /// GetHtml checks whether its URL argument contains this prefix to decide whether an HTTP
        /// protocol error gets the cookie retry.
        /// </summary>
        private const string str_baidu_url = "http://www.baidu.com/s?wd=";
        /// <summary>
        /// Page fetched during that retry. The first name=value pair of its Set-Cookie header is
        /// attached to the repeated search request.
        /// </summary>
        private string str_baidu_cookie = "http://news.baidu.com/";

        /// <summary>
        /// Base of every 360 query. GetHtml appends the encoded keyword, the &amp;pn= page
        /// parameter and a random r parameter.
        /// </summary>
        private string str_360_url = "http://www.so.com/s?q=";

        //搜狗检索使用的变量
        private Dictionary<string, string> di_title = new Dictionary<string, string>();

        private const string str_sogou_url = "http://www.sogou.com/web?query=";

        /// <summary>
        /// Keywords to search. getData clears the list and adds at most one entry, and get360Date
        /// walks it by index, so one run covers at most one keyword.
        /// </summary>
        List<seldatroSwy.KeyWordMD> l_KeyWord = new List<seldatroSwy.KeyWordMD>();

        private string str_baidu_pagination = "0";

        /// <summary>
        /// Current 360 page number as text, from "1" to "6". get360Date writes it for each page and
        /// reads it again when choosing the record's position and when setting the empty-page
        /// flags.
        /// </summary>
        private string str_360_pagination = "1";

        private string str_sogou_pagination = "1";

        /// <summary>
        /// Week and year of the run. getHttpSearchSo fixes them once, so every record from the same
        /// run carries the same pair even if the pages are fetched across midnight.
        /// </summary>
        int iWeek = 0;
        int iYear = 0;
        #region 标签属性设置
        //页面保存在本地的文件夹
        private string str_html_path = "search";

        private string str_xpath_360_div = "li";
        private string str_xpath_360_div_attribute_type = "class";
        private string str_xpath_360_div_attribute = "res-list";
        /// <summary>
        /// Anchor selector parts for xpath_360_a. Both attribute lists are empty here, so
        /// setElementLabel produces plain //a and get360Date uses the first anchor inside each
        /// result item.
        /// </summary>
        private string str_xpath_360_a = "a";
        private string str_xpath_360_a_attribute_type = "";
        private string str_xpath_360_a_attribute = "";
        private string str_xpath_360_span = "";
        private string str_xpath_360_span_attribute_type = "";
        private string str_xpath_360_span_attribute = "";
        /// <summary>
        /// Finished XPath expressions written by setElementLabel. get360Date skips a page without
        /// flagging it while either of them is empty.
        /// </summary>
        private string xpath_360_div = "";
        private string xpath_360_a = "";

        /// <summary>
        /// Set only after get360Date has walked all keywords. getTitleSearchWeek sends nothing and
        /// signals nothing unless it is true.
        /// </summary>
        private bool bis_success_360 = false;
        /// <summary>
        /// Set when fetching, scoring, saving or building the record for a page throws. Any true
        /// value stops getTitleSearchWeek from sending the run's records.
        /// </summary>
        private bool bis_null_360 = false;

        /// <summary>
        /// One flag each for result pages 1 to 4, set when that page returned no text or no result
        /// items. Pages 5 and 6 have no flag, so an empty late page does not block the upload.
        /// </summary>
        private bool bis_null_3601 = false;
        private bool bis_null_3602 = false;
        private bool bis_null_3603 = false;
        private bool bis_null_3604 = false;
        #endregion

        /// <summary>
        /// Serial number of the keyword, set by getData. getTitleSearchWeek passes it to
        /// setSearchReleaseDelete after the insert step.
        /// </summary>
        private string _strId = "";
        public string StrId
        {
            get { return _strId; }
            set { _strId = value; }
        }
        /// <summary>
        /// Release site id of the keyword. getHttpSearchSo uses it together with StrSite_Id to load
        /// dt_tilte.
        /// </summary>
        private string _strRelease_Id = "";
        public string StrRelease_Id
        {
            get { return _strRelease_Id; }
            set { _strRelease_Id = value; }
        }
        /// <summary>
        /// Site id of the keyword, used to load both dt_tilte and dt_artical.
        /// </summary>
        private string _strSite_Id = "";
        public string StrSite_Id
        {
            get { return _strSite_Id; }
            set { _strSite_Id = value; }
        }
        /// <summary>
        /// Copied from the keyword's IIsShort. A value of 1 doubles the pause before each page
        /// fetch to ten seconds, and every record stores the value in is_short.
        /// </summary>
        private int _iType = 0;
        public int IType
        {
            get { return _iType; }
            set { _iType = value; }
        }
        /// <summary>
        /// Published titles with t_release_id and title columns. getTitle matches them against the
        /// link text of release-site results.
        /// </summary>
        private DataTable dt_tilte = new DataTable();
        /// <summary>
        /// Platform articles with platform_id and title columns, matched by getPlatformTitle.
        /// </summary>
        private DataTable dt_artical = new DataTable();

        /// <summary>
        /// Records gathered across all pages of a run. getHttpSearchSo clears the list, and
        /// getTitleSearchWeek sends it as one array.
        /// </summary>
        List<seldatroSwy.t_title_search_count> l_search_count = new List<seldatroSwy.t_title_search_count>();

        #endregion

        #region 线程

        private Thread initMenu_baidu = null;
        /// <summary>
        /// Worker thread running get360Date. Init360Menu replaces it on every start.
        /// </summary>
        private Thread initMenu_360 = null;
        private Thread initMenu_sogou = null;

        #endregion

        #region 创建GET请求
        /// <summary>  
        /// 创建GET方式的HTTP请求  
        /// </summary>  
        /// <param name="url">请求的URL</param>  
        /// <param name="timeout">请求的超时时间</param>  
        /// <param name="userAgent">请求的客户端浏览器信息，可以为空</param>  
        /// <param name="cookies">随同HTTP请求发送的Cookie信息，如果不需要身份验证可以为空</param>  
        /// <returns></returns>  
        private System.Net.HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            // A null or empty URL is rejected before any request object is created.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            // The default agent is assigned first, so an empty userAgent argument still leaves an
            // agent on the request.
            request.UserAgent = DefaultUserAgent;
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            // Without a timeout value the request keeps the framework default.
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }
            // A new container is built on every call, so cookies never carry over between requests
            // made through this method.
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }


            // Lifts the per-host connection cap of this request's service point. The caller owns
            // the returned response and has to close it.
            request.ServicePoint.ConnectionLimit = int.MaxValue;
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// 回调验证证书问题
        /// </summary>
        /// <param name="sender">流对象</param>
        /// <param name="certificate">证书</param>
        /// <param name="chain">X509Chain</param>
        /// <param name="errors">SslPolicyErrors</param>
        /// <returns>bool</returns>
        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // Accepts a server certificate only when no policy error was reported, so a chain or
            // name mismatch still fails the request.
            return errors == System.Net.Security.SslPolicyErrors.None;
        } 

        #endregion

        #region 百度搜索

        /// <summary>
        /// Downloads strUrl, followed by the encoded keyword, strPage and a random r parameter, and
        /// returns the body decoded as UTF-8. It returns an empty string when either the URL or the
        /// keyword is empty, or when any step throws.
        /// </summary>
        private string GetHtml(string strUrl,string keyword, string strPage)
        {
            try
            {
                System.GC.Collect();
                string strUrlPath = strUrl;
                if (string.IsNullOrEmpty(strUrl) || string.IsNullOrEmpty(keyword))
                {
                    return "";
                }
                // The keyword is percent-encoded as UTF-8, so a keyword containing spaces or
                // Chinese characters becomes a valid query value.
                string keyword2 = HttpUtility.UrlEncode(keyword, Encoding.GetEncoding("utf-8"));

                HttpWebResponse httpResp = null;
                Stream stream;
                HttpWebRequest myHttpWebRequest = null;
                // Both branches build the same URL. The https branch also installs
                // CheckValidationResult as the process-wide certificate callback, which then
                // applies to every later request in the AppDomain.
                if (strUrlPath.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    System.Net.ServicePointManager.ServerCertificateValidationCallback =
                        new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                    // A new GUID makes each request URL distinct, so repeated fetches of the same
                    // page never share a URL. The no-cache policy below applies on top of this.
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(strUrlPath + keyword2 + strPage + "&r=" + Guid.NewGuid().ToString());//实例化web访问类
                }
                else
                {
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(strUrlPath + keyword2 + strPage + "&r=" + Guid.NewGuid().ToString());//实例化web访问类
                }
                // 缓存策略
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                myHttpWebRequest.CachePolicy = noCachePolicy;

                myHttpWebRequest.Method = "GET";
                myHttpWebRequest.UserAgent = DefaultUserAgent;
                // Thirty seconds for the response before GetResponse throws a timeout
                // WebException.
                myHttpWebRequest.Timeout = 30000;

                myHttpWebRequest.ServicePoint.ConnectionLimit = 1000;
                myHttpWebRequest.ServicePoint.Expect100Continue = false;
                myHttpWebRequest.ServicePoint.UseNagleAlgorithm = false;

                // Each fetch goes without proxy, over HTTP/1.0 and without keep-alive, so every
                // page download opens and closes its own connection.
                myHttpWebRequest.AllowWriteStreamBuffering = false;
                myHttpWebRequest.Proxy = null;
                myHttpWebRequest.KeepAlive = false;
                myHttpWebRequest.ProtocolVersion = HttpVersion.Version10;

                // This global limit applies to service points created after this line, not only to
                // the current request.
                System.Net.ServicePointManager.DefaultConnectionLimit = 512;

                try
                {
                    httpResp = (HttpWebResponse)myHttpWebRequest.GetResponse();//发送请求并获取服务器响应数据 
                }
                catch (WebException ex)
                {
                    // Only a request whose URL contains the Baidu search prefix and that failed
                    // with an HTTP error status gets one retry carrying a cookie. Any other
                    // failure on that prefix leaves httpResp null, so the read below throws and
                    // the outer catch returns an empty string.
                    if (strUrl.Contains(str_baidu_url))
                    {
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                        {

                            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(str_baidu_cookie);
                            using (HttpWebResponse url1Response = (HttpWebResponse)request.GetResponse())
                            {
                                string value = url1Response.Headers["Set-Cookie"];
                                // Keeps only the text before the first semicolon, dropping cookie
                                // attributes. A response without Set-Cookie makes value null, and
                                // that exception also ends in the empty-string return.
                                string cookie = value.Split(';')[0];

                                if (strUrlPath.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                                {
                                    System.Net.ServicePointManager.ServerCertificateValidationCallback =
                                        new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(strUrlPath + keyword2 + strPage + "&r=" + Guid.NewGuid().ToString());//实例化web访问类
                                    myHttpWebRequest.ProtocolVersion = HttpVersion.Version10;
                                }
                                else
                                {
                                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(strUrlPath + keyword2 + strPage + "&r=" + Guid.NewGuid().ToString());//实例化web访问类
                                }
                                // The retried request carries the cookie pair and gets a fresh r
                                // parameter.
                                myHttpWebRequest.Headers.Add(HttpRequestHeader.Cookie, cookie);
                               
                                httpResp = (HttpWebResponse)myHttpWebRequest.GetResponse();
                            }
                        }
                    }
                    else
                    {
                        // Requests to other hosts call GetResponse once more on the same request
                        // object. A second failure propagates to the outer catch.
                        httpResp = (HttpWebResponse)myHttpWebRequest.GetResponse();
                    }
                }


                stream = httpResp.GetResponseStream();//定义针对stream对象的输出流
                int readLength = 0;
                // The body is read in 8192-byte blocks. Each block is decoded and appended as it
                // arrives, until Read returns 0.
                byte[] sbuffer = new byte[8192];
                string strBuff = null;//定义读取缓冲string对象
                StringBuilder strResult = new StringBuilder();//定义保存读取内容的string对象
                try
                {
                    Console.WriteLine("正在读取网页{0}的内容……", strUrlPath);

                    while (true)
                    {
                        readLength = stream.Read(sbuffer, 0, sbuffer.Length);
                        if (readLength > 0)
                        {
                            strBuff = System.Text.Encoding.GetEncoding("UTF-8").GetString(sbuffer, 0, readLength);
                            strResult.Append(strBuff);
                            continue;
                        }
                        break;

                    }
                }
                catch
                {

                }
                finally
                {
                    // The stream, request and response are released even when reading failed part
                    // way, and whatever was read before the failure is still returned.
                    stream.Close();
                    myHttpWebRequest.Abort();
                    httpResp.Close();
                }
                return strResult.ToString();
            }
            catch
            {
                // Any failure, including a null response, becomes an empty string, which
                // get360Date treats as an empty page.
                return "";
            }
        }
        #endregion  

        #region 跳转页面
        private string GetUrl(string strUrl)
        {
            HttpWebRequest myHttpWebRequest = null;
            string Url = "";
            try
            {
                if (!string.IsNullOrEmpty(strUrl))
                {

                    if (!strUrl.Trim().Contains("http://") && !strUrl.Trim().Contains("https://"))
                    {
                        strUrl = strUrl.TrimStart('/').Trim();
                        strUrl = "http://" + strUrl;
                    }
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(strUrl);//实例化web访问类
                    myHttpWebRequest.Method = "GET";
                    myHttpWebRequest.UserAgent = DefaultUserAgent;
                    myHttpWebRequest.Timeout = 10000;

                    // ResponseUri holds the address reached after automatic redirects. The request
                    // is aborted in finally in every case.
                    Url = myHttpWebRequest.GetResponse().ResponseUri.AbsoluteUri;
                }
            }
            catch
            {

            }
            finally
            {
                if (myHttpWebRequest != null)
                {
                    myHttpWebRequest.Abort();
                }
            }
            return Url;
        }
        #endregion

        #region 去除字符串中的中文
        /// <summary>
        /// Removes every run of characters in the range U+4E00 to U+9FA5 and returns the rest, so
        /// abc中文d gives abcd. Input without such characters comes back unchanged, and a null input
        /// reaches the catch and is returned as null.
        /// </summary>
        private string getChineseCharacter(string str)
        {
            try
            {
                System.Text.RegularExpressions.Regex rex =
                new System.Text.RegularExpressions.Regex("[\\u4e00-\\u9fa5]+");
                if (rex.IsMatch(str))
                    return rex.Replace(str, "");
                else
                    return str;
            }
            catch
            {
                return str;
            }
        }
        #endregion

        #region 去掉HTML标签
        /// <summary>
        /// Strips the opening and closing a, em, b and font tags while keeping their inner text, so
        /// &lt;a href='x'&gt;&lt;em&gt;key&lt;/em&gt;&lt;/a&gt; becomes key. The patterns are
        /// case-sensitive and leave every other tag in place.
        /// </summary>
        private static string ReleaseXmlTags(string html)
        {

            string[] patterns = { "<a.*?>", "</a>" , "<em>", "</em>", "<b>", "</b>", "<font.*?>", "</font>"};

            foreach (string pattern in patterns)
            {
                html = System.Text.RegularExpressions.Regex.Replace(html, pattern, "");
            }
            return html;
        }
        #endregion

        #region 获取当前时间周
        /// <summary>
        /// Numbers weeks with Monday as the first weekday and week 1 as the week that holds the
        /// first day of the year. The first Monday after that day starts week 2, so a year can
        /// reach week 54.
        /// </summary>
        private int GetWeekOfYear(DateTime dt)
        {
            System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
            return gc.GetWeekOfYear(dt, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }
        #endregion

        #region 设置标签属性
        private bool setElementLabel()
        {
            try
            {
                if (str_xpath_360_div_attribute_type.Split(',').Length != str_xpath_360_div_attribute.Split(',').Length)
                {
                    return false;
                }
                else
                {
                    xpath_360_div = "//" + str_xpath_360_div;
                    string[] type = str_xpath_360_div_attribute_type.Split(',');
                    string type_n = "";
                    int i = 0;
                    if (!string.IsNullOrEmpty(str_xpath_360_div_attribute_type))
                    {
                        for (i = 0; i < type.Length; i++)
                        {
                            if (string.IsNullOrEmpty(type_n))
                            {
                                type_n = type_n + "@" + str_xpath_360_div_attribute_type.Split(',')[i] + "='" + str_xpath_360_div_attribute.Split(',')[i] + "'";
                            }
                            else
                            {

                                type_n = type_n + " or @" + str_xpath_360_div_attribute_type.Split(',')[i] + "='" + str_xpath_360_div_attribute.Split(',')[i] + "'";

                            }
                        }
                        if (i >= type.Length)
                        {
                            if (!string.IsNullOrEmpty(type_n))
                            {
                                xpath_360_div = xpath_360_div + "[" + type_n + "]";
                            }
                        }
                    }

                    if (str_xpath_360_a_attribute_type.Split(',').Length != str_xpath_360_a_attribute.Split(',').Length)
                    {
                        return false;
                    }
                    else
                    {
                        xpath_360_a = "//" + str_xpath_360_a;
                        string[] type2 = str_xpath_360_a_attribute_type.Split(',');
                        string type_n2 = "";
                        int i2 = 0;
                        if (!string.IsNullOrEmpty(str_xpath_360_a_attribute_type))
                        {
                            for (i2 = 0; i2 < type2.Length; i2++)
                            {
                                if (string.IsNullOrEmpty(type_n2))
                                {
                                    type_n2 = type_n2 + "@" + str_xpath_360_a_attribute_type.Split(',')[i2] + "='" + str_xpath_360_a_attribute.Split(',')[i2] + "'";
                                }
                                else
                                {

                                    type_n2 = type_n2 + " or @" + str_xpath_360_a_attribute_type.Split(',')[i2] + "='" + str_xpath_360_a_attribute.Split(',')[i2] + "'";

                                }
                            }
                            if (i2 >= type2.Length)
                            {
                                if (!string.IsNullOrEmpty(type_n2))
                                {
                                    xpath_360_a = xpath_360_a + "[" + type_n2 + "]";
                                }
                            }
                        }
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region 获取审批过的关键词
        /// <summary>
        /// Clears the keyword list and asks the service for one keyword record. The record is kept
        /// only when its name, site URL, company name and short company name are all non-empty; its
        /// serial, release-site, site and short-type values then fill the public properties. An
        /// incomplete record or any exception returns false, which makes getHttpSearchSo stop and
        /// signal at once.
        /// </summary>
        private bool getData()
        {
            try
            {
                di_title.Clear();
                l_KeyWord.Clear();
                seldatroSwy.WebPublishService sevice_web = new seldatroSwy.WebPublishService();

                seldatroSwy.KeyWordMD v = new seldatroSwy.KeyWordMD();
                v = sevice_web.getKeyWordMD(2,6);
                if (!string.IsNullOrEmpty(v.StrName) && !string.IsNullOrEmpty(v.StrSiteUrl) && !string.IsNullOrEmpty(v.StrCompanyName) && !string.IsNullOrEmpty(v.StrCompanyShortName))
                {
                    StrId = v.StrSerialNumber.Trim();
                    StrRelease_Id = v.StrReleaseSiteId.Trim();
                    StrSite_Id = v.StrStrSiteId.Trim();
                    IType = v.IIsShort;
                    l_KeyWord.Add(v);
                    return true;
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
        }
        #endregion
        #region 上传网页
        /// <summary>
        /// 上传网页
        /// </summary>
        /// <returns></returns>
        private int Upload_Request(string fileNamePath, string saveName)
        {
            // Returns 1 only when the service accepted the bytes. Empty arguments, a read failure
            // or a false reply give 0.
            if (string.IsNullOrEmpty(fileNamePath) || string.IsNullOrEmpty(saveName))
            {
                return 0;
            }
            else
            {
                bool bResult = false;
                // The file is opened before the try, so a missing file throws to the caller
                // instead of returning 0. In get360Date the surrounding try absorbs that
                // exception.
                FileStream fs = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read);
                try
                {
                    // The whole file is loaded into memory and sent under saveName in one service
                    // call.
                    byte[] fileContents = new byte[fs.Length];
                    fs.Read(fileContents, 0, (int)fs.Length);
                    seldatroSwy.WebPublishService service = new seldatroSwy.WebPublishService();
                    bResult = service.UploadFileHtml(fileContents, saveName);
                }
                catch
                {
                    return 0;
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                if (bResult)
                {
                    return 1;
                }
                return 0;
            }
        }
        #endregion
        #region 两级域名
        public static string UrlRealmName(string Url)
        {
            string Res = "";
            try
            {
                Url = Url.ToLower();
                if (Url.StartsWith("http://"))
                    Url = Url.Replace("http://", "");
                else if (Url.StartsWith("https://"))
                    Url = Url.Replace("https://", "");
                if (Url.StartsWith("www."))
                    Url = Url.Replace("www.", "");
                // Each suffix is tried in list order on the already shortened text, so the first
                // one present decides the cut.
                foreach (string str in url_suffix)
                {
                    if (Url.Contains(str))
                    {
                        Url = Url.Replace(str, "、");
                        Url = Url.Split('、')[0];
                    }
                }
                if (Url.Contains("/"))
                {
                    Url = Url.Split('/')[0];
                }
                if (Url.Contains("."))
                {
                    if (Url.Split('.').Length > 1)
                    {
                        Url = Url.Split('.')[1];
                    }
                }

                Res = Url;
            }
            catch
            {

            }
            return Res;
        }
        #endregion
        #region 360搜索
        /// <summary>
        /// 360搜索
        /// </summary>
        private void get360Date()
        {
            // Runs on the worker thread. For each keyword it fetches pages 1 to 6, scores every
            // result item and queues a record for each page that has at least one match. It then
            // marks the run complete and hands off to getTitleSearchWeek.
            try
            {
                int i = 0;
                for (i = 0; i < l_KeyWord.Count; i++)
                {
                    if (!string.IsNullOrEmpty(l_KeyWord[i].StrName.Trim()))
                    {
                        // Six pages per keyword. The switch maps loop index 0 to 5 onto page text
                        // "1" to "6".
                        for (int i_pagination = 0; i_pagination <= 5; i_pagination++)
                        {
                            try
                            {
                                switch (i_pagination)
                                {
                                    case 0:
                                        str_360_pagination = "1";
                                        break;
                                    case 1:
                                        str_360_pagination = "2";
                                        break;
                                    case 2:
                                        str_360_pagination = "3";
                                        break;
                                    case 3:
                                        str_360_pagination = "4";
                                        break;
                                    case 4:
                                        str_360_pagination = "5";
                                        break;
                                    case 5:
                                        str_360_pagination = "6";
                                        break;
                                }

                                #region 初始化

                                // Per-page counters. iCount counts matched results, iOverallCount
                                // counts scored links whose text contains the keyword, iCondition
                                // is the 1-based position of the current item, and iRanking is the
                                // reported rank.
                                int iCount = 0;
                                int iOverallCount = 0;

                                int iCondition = 1;
                                int iRanking = 0;
                                string strLabelPosition = "";
                                string strHtmlUrl = "";


                                // Becomes true once a matched result on this page lies on the
                                // keyword's own site. It decides the green border and the rank
                                // override.
                                bool bIs_First_ReleaseSiteData = false;

                                #endregion

                                if (!string.IsNullOrEmpty(xpath_360_div) && !string.IsNullOrEmpty(xpath_360_a))
                                {
                                    // Pause before every page fetch: ten seconds when IType is 1
                                    // and five seconds otherwise. One keyword's six pages
                                    // therefore take at least 60 or 30 seconds.
                                    if (IType == 1)
                                    {
                                        System.Windows.Forms.Application.DoEvents();
                                        Thread.Sleep(10000);
                                    }
                                    else
                                    {
                                        System.Windows.Forms.Application.DoEvents();
                                        Thread.Sleep(5000);
                                    }
                                    #region 爬取搜索页面
                                    // The pn parameter carries the 1-based page text.
                                    string strContent = GetHtml(str_360_url, l_KeyWord[i].StrName.Trim(), "&pn=" + str_360_pagination);
                                    if (!string.IsNullOrEmpty(strContent))
                                    {
                                        HtmlAgilityPack.HtmlDocument doc_360 = new HtmlAgilityPack.HtmlDocument();
                                        doc_360.LoadHtml(strContent);
                                        HtmlNode nodeAny_360 = doc_360.DocumentNode;                                       
                                        HtmlNodeCollection nodes_360 = nodeAny_360.SelectNodes(xpath_360_div);
                                        if (nodes_360 != null)
                                        {
                                            if (nodes_360.Count > 0)
                                            {

                                                #region  循环查询每一条信息是否包含企业名称，并且是通过审批的查询词
                                                int i_360 = 0;
                                                for (i_360 = 0; i_360 < nodes_360.Count; i_360++)
                                                {                                                    
                                                    try
                                                    {

                                                        HtmlAgilityPack.HtmlDocument doc_360_n = new HtmlAgilityPack.HtmlDocument();
                                                        // The item's inner HTML is parsed into its own
                                                        // document, so xpath_360_a, which starts with //,
                                                        // searches only inside this item and not the whole
                                                        // page.
                                                        doc_360_n.LoadHtml(nodes_360[i_360].InnerHtml);
                                                        HtmlNode nodeAny_360_n = doc_360_n.DocumentNode;

                                                        #region 爬取网址链接，并确认是否为企业发布
                                                        string strUrl = "";


                                                        #region  查询企业发布信息
                                                        HtmlNodeCollection nodes_360_a = nodeAny_360_n.SelectNodes(xpath_360_a);
                                                        string strSTitle = "";
                                                        if (nodes_360_a != null)
                                                        {
                                                            // Only the first anchor of the item is used, both
                                                            // for its href and for its text.
                                                            strUrl = nodes_360_a[0].GetAttributeValue("href", "").ToString();//抓取网址

                                                            #region 处理网址
                                                            string str_realm = strUrl;
                                                            if (strUrl.Contains("http://"))
                                                            {
                                                                str_realm = strUrl.Split(new string[] { "http://" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                            }
                                                            else if (strUrl.Contains("https://"))
                                                            {
                                                                str_realm = strUrl.Split(new string[] { "https://" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                            }
                                                            str_realm = str_realm.Split('/')[0].Trim();
                                                            #endregion

                                                            #region 判断是否为发布站点的数据

                                                            // Matching runs only for a non-empty link, and only
                                                            // when at least one of the release and platform
                                                            // tables has rows.
                                                            if (!string.IsNullOrEmpty(strUrl) && (dt_release != null && dt_release.Rows.Count > 0 || dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0))
                                                            {
                                                                bool bIs = false;
                                                                DataRow row = null;
                                                                if (dt_release != null)
                                                                {
                                                                    // The first release site whose reduced domain
                                                                    // appears anywhere in the link is taken.
                                                                    foreach (DataRow drTest in dt_release.Rows)
                                                                    {
                                                                        if (!string.IsNullOrEmpty(drTest["url"].ToString()))
                                                                        {
                                                                            // A url value that reduces to an empty string would
                                                                            // match every link, because Contains of an empty
                                                                            // string is true.
                                                                            string UrlRealm = UrlRealmName(drTest["url"].ToString());
                                                                            if (strUrl.Contains(UrlRealm))
                                                                            {
                                                                                row = drTest;
                                                                                bIs = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                // Is_360 requires the item's visible text to contain
                                                                // the full or the short company name. It gates both
                                                                // the release-site case and the own-site case.
                                                                bool Is_360 = false;

                                                                //正确的企业简称
                                                                Is_360 = nodes_360[i_360].InnerText.Trim().Contains(l_KeyWord[i].StrCompanyName.Trim()) || nodes_360[i_360].InnerText.Trim().Contains(l_KeyWord[i].StrCompanyShortName.Trim()); 
                                                                #region 判断是否属于站点发布数据类型

                                                                // A release-site hit stays counted only if getTitle
                                                                // also finds one of that site's published titles in
                                                                // the link text.
                                                                if (bIs && Is_360)
                                                                {
                                                                    if (row!=null)
                                                                    {
                                                                        bIs = getTitle(l_KeyWord[i].StrProduct_Id.Trim(), l_KeyWord[i].StrName.Trim(), nodes_360_a[0].InnerText,row["id"].ToString().Trim());
                                                                    }
                                                                }

                                                                // The keyword's own site is reduced the same way and
                                                                // compared against the link's host.
                                                                string strUrl_site = l_KeyWord[i].StrSiteUrl.Trim();
                                                                strUrl_site = UrlRealmName(strUrl_site);

                                                                bool bIsCooperation_platform = false;
                                                                // A result counts when it is a confirmed
                                                                // release-site page or lies on the own site, and in
                                                                // either case mentions the company.
                                                                if ((bIs || str_realm.Contains(strUrl_site)) && Is_360)
                                                                {
                                                                    bIsCooperation_platform = true;
                                                                }

                                                                // Cooperation platforms are checked only as a
                                                                // fallback, and this path does not need the company
                                                                // name in the item text. The link must contain the
                                                                // platform's reduced domain plus the marker text,
                                                                // and the link text must match one of that
                                                                // platform's article titles.
                                                                if (!bIsCooperation_platform)
                                                                {
                                                                    bool bIs2 = false;
                                                                    DataRow row2 = null;
                                                                    if (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)
                                                                    {
                                                                        foreach (DataRow drTest2 in dt_cooperation_platform.Rows)
                                                                        {
                                                                            if (!string.IsNullOrEmpty(drTest2["url"].ToString()))
                                                                            {
                                                                                string UrlRealm = UrlRealmName(drTest2["url"].ToString());
                                                                                if (strUrl.Contains(UrlRealm) && (strUrl.Contains(str_cooperation_platform) || strUrl.Contains(str_cooperation_platform.Substring(0,4))))
                                                                                {
                                                                                    row2 = drTest2;
                                                                                    bIs2 = true;
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }

                                                                        if (bIs2)
                                                                        {
                                                                            if (row2 != null)
                                                                            {
                                                                                bIsCooperation_platform = getPlatformTitle(nodes_360_a[0].InnerText, row2["id"].ToString().Trim());
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                // Rank rule, traced: if item 3 is a release-site
                                                                // match and item 5 is on the own site, item 3 sets
                                                                // iRanking to 3 because it is still 0. Item 5 is
                                                                // then the first own-site hit and overwrites the
                                                                // rank with 5, and later matches change nothing.
                                                                // strLabelPosition ends as 3,5, and strHtmlUrl keeps
                                                                // the link of item 3.
                                                                if (bIsCooperation_platform)
                                                                {
                                                                    bool Is_First_ReleaseSiteData = false;
                                                                    if (str_realm.Contains(strUrl_site))
                                                                    {

                                                                        #region 确认排名
                                                                        if (!bIs_First_ReleaseSiteData)
                                                                        {
                                                                            iRanking = iCondition;
                                                                        }
                                                                        Is_First_ReleaseSiteData = true;
                                                                        bIs_First_ReleaseSiteData = true;
                                                                        #endregion
                                                                    }

                                                                    if (string.IsNullOrEmpty(strHtmlUrl))
                                                                    {
                                                                        strHtmlUrl = strUrl;
                                                                    }
                                                                    strLabelPosition = strLabelPosition + iCondition.ToString().Trim() + ",";
                                                                    strSTitle = nodes_360_a[0].InnerText.Trim();
                                                                    // In the saved snapshot, own-site links get a green
                                                                    // border and other matches get a red one.
                                                                    if (Is_First_ReleaseSiteData)
                                                                    {
                                                                        nodes_360_a[0].InnerHtml = "<span style='border: 2px solid green;'>" + nodes_360_a[0].InnerHtml + "<span>";
                                                                    }
                                                                    else
                                                                    {
                                                                        nodes_360_a[0].InnerHtml = "<span style='border: 2px solid red;'>" + nodes_360_a[0].InnerHtml + "<span>";
                                                                    }
                                                                    iCount++;
                                                                    if (iRanking == 0)
                                                                    {
                                                                        iRanking = iCondition;
                                                                    }
                                                                }
                                                                // Counted for every link that reached the matching
                                                                // step and whose text contains the keyword, whether
                                                                // or not it matched.
                                                                if (nodes_360_a[0].InnerText.Contains(l_KeyWord[i].StrName.Trim()))//判断但钱关键词是不是产品名称用的
                                                                {
                                                                    iOverallCount++;
                                                                }
                                                            #endregion
                                                            }
                                                            #endregion
                                                            #endregion
                                                            // Copies the edited item, including the border
                                                            // wrapper, back into the page document that is later
                                                            // saved.
                                                            nodes_360[i_360].InnerHtml = nodeAny_360_n.InnerHtml;
                                                        }
                                                        #endregion
                                                        // Positions advance only for items processed without
                                                        // an exception, because an exception skips this
                                                        // line.
                                                        iCondition++;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                #endregion

                                                if (i_360 >= nodes_360.Count)
                                                {

                                                    #region 发送数据
                                                    // Pages with no match produce neither a snapshot nor
                                                    // a record.
                                                    if (iCount > 0)
                                                    {
                                                        try
                                                        {
                                                            // The timestamp, down to ten-thousandths of a
                                                            // second, names the snapshot, so the file goes to
                                                            // search/<stamp>_360.html under the application base
                                                            // directory.
                                                            string dateSaveName = DateTime.Now.ToString("yyyyMMddHHmmss_ffff", DateTimeFormatInfo.InvariantInfo);//文件名

                                                            string timefile = (str_html_path + "/" + dateSaveName.Trim() + "_360.html");//文件路径
                                                            string path = System.AppDomain.CurrentDomain.BaseDirectory + timefile;//存储文件完整路径
                                                            if (!System.IO.Directory.Exists(System.AppDomain.CurrentDomain.BaseDirectory + str_html_path))
                                                            {
                                                                System.IO.Directory.CreateDirectory(System.AppDomain.CurrentDomain.BaseDirectory + str_html_path);
                                                            }
                                                            using (System.IO.StreamWriter text = new System.IO.StreamWriter(path, false, Encoding.GetEncoding("utf-8")))
                                                            {

                                                                #region 切除页面广告

                                                                // Every non-empty img src on the page is blanked
                                                                // before saving. An img without a src throws inside
                                                                // the loop and is skipped.
                                                                HtmlNodeCollection script_360 = nodeAny_360.SelectNodes("//img");

                                                                if (script_360 != null)
                                                                {
                                                                    int i_script = 0;
                                                                    for (i_script = 0; i_script < script_360.Count; i_script++)
                                                                    {
                                                                        try
                                                                        {
                                                                            if (script_360[i_script].Attributes["src"].Value != null)
                                                                            {
                                                                                if (script_360[i_script].Attributes["src"].Value != "")
                                                                                {
                                                                                    script_360[i_script].Attributes["src"].Value = "";
                                                                                }
                                                                            }
                                                                        }
                                                                        catch
                                                                        {

                                                                        }
                                                                    }
                                                                    // Only when the page has at least one img is
                                                                    // strContent replaced by the edited document.
                                                                    // Otherwise the downloaded text is written as it
                                                                    // came.
                                                                    if (i_script >= script_360.Count)
                                                                    {
                                                                        strContent = nodeAny_360.InnerHtml;
                                                                    }
                                                                }
                                                                #endregion                                                             
                                                                text.Write(Shove.HTML.HTML.ClearScript(strContent));
                                                            }
                                                            try
                                                            {
                                                                // The upload is tried once more if the first attempt
                                                                // returns 0, and the local copy is deleted
                                                                // afterwards. An exception in either step quietly
                                                                // skips the rest of this block.
                                                                int result = Upload_Request(path, dateSaveName + "_360.html");
                                                                if (result == 0)
                                                                {
                                                                    Upload_Request(path, dateSaveName + "_360.html");
                                                                }
                                                                System.IO.File.Delete(path);

                                                            }
                                                            catch
                                                            {

                                                            }

                                                            // One record per page with matches. It holds the
                                                            // rank, the first matched link, both counts, the
                                                            // snapshot path relative to the base directory and
                                                            // the XPath settings used.
                                                            seldatroSwy.t_title_search_count value = new seldatroSwy.t_title_search_count();
                                                            value.key_word_id = l_KeyWord[i].LId;//搜索关键词编号
                                                            value.key_word_name = l_KeyWord[i].StrName;//搜索关键词
                                                            value.release_site_id = Shove._Convert.StrToLong(l_KeyWord[i].StrReleaseSiteId.Trim(), -1);//发布站点编号
                                                            value.ranking = iRanking;//排名
                                                            int iLabelType = 0;
                                                            // position is the page number, 1 to 6, taken from
                                                            // str_360_pagination.
                                                            switch (str_360_pagination)
                                                            {
                                                                case "1":
                                                                    iLabelType = 1;
                                                                    break;
                                                                case "2":
                                                                    iLabelType = 2;
                                                                    break;
                                                                case "3":
                                                                    iLabelType = 3;
                                                                    break;
                                                                case "4":
                                                                    iLabelType = 4;
                                                                    break;
                                                                case "5":
                                                                    iLabelType = 5;
                                                                    break;
                                                                case "6":
                                                                    iLabelType = 6;
                                                                    break;
                                                            }
                                                            value.position = iLabelType;
                                                            value.url = strHtmlUrl;//地址
                                                            value.search_type = 2; //搜索的类型 1=百度 2=360 3=搜狗 
                                                            value.is_release_site_data = bIs_First_ReleaseSiteData;  //是否是发布站点数据
                                                            value.count = iCount; //TCount 记录数
                                                            value.overall_count = iOverallCount; //TOverallCount 总记录数
                                                            value.html_url = timefile; //THtmlUrl 保存地址    
                                                            value.label_type = str_xpath_360_div;//TLabelType 标签类型
                                                            value.label_attribute_type = str_xpath_360_div_attribute_type; //TLabelAttributeType 标签属性类型
                                                            value.label_attribute_value = str_xpath_360_div_attribute; //TLabelAttributeValue 标签属性值



                                                            value.label_position = strLabelPosition;
                                                            value.year = iYear;
                                                            value.week = iWeek;
                                                            value.is_short = IType;
                                                            l_search_count.Add(value);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // A failure while saving or building the record
                                                            // blocks the upload of the whole run.
                                                            bis_null_360 = true;
                                                        }
                                                    }
                                                    #endregion
                                                }
                                            }
                                            else
                                            {
                                                // An empty item list on pages 1 to 4 flags that
                                                // page. The two else blocks below do the same for a
                                                // missing node set and for empty page text.
                                                if (str_360_pagination == "1")
                                                {
                                                    bis_null_3601 = true;
                                                }
                                                else if (str_360_pagination == "2")
                                                {
                                                    bis_null_3602 = true;
                                                }
                                                else if (str_360_pagination == "3")
                                                {
                                                    bis_null_3603 = true;
                                                }
                                                else if (str_360_pagination == "4")
                                                {
                                                    bis_null_3604 = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (str_360_pagination == "1")
                                            {
                                                bis_null_3601 = true;
                                            }
                                            else if (str_360_pagination == "2")
                                            {
                                                bis_null_3602 = true;
                                            }
                                            else if (str_360_pagination == "3")
                                            {
                                                bis_null_3603 = true;
                                            }
                                            else if (str_360_pagination == "4")
                                            {
                                                bis_null_3604 = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (str_360_pagination == "1")
                                        {
                                            bis_null_3601 = true;
                                        }
                                        else if (str_360_pagination == "2")
                                        {
                                            bis_null_3602 = true;
                                        }
                                        else if (str_360_pagination == "3")
                                        {
                                            bis_null_3603 = true;
                                        }
                                        else if (str_360_pagination == "4")
                                        {
                                            bis_null_3604 = true;
                                        }
                                    }
                                    #endregion
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any other exception on this page also marks the run, so
                                // getTitleSearchWeek will not send.
                                bis_null_360 = true;
                            }
                        }
                    }
                }
                // The loop leaves i equal to the count, so this runs after the last keyword unless
                // an exception escaped the loop.
                if (i >= l_KeyWord.Count)
                {
                    bis_success_360 = true;
                    getTitleSearchWeek();
                }
            }
            catch(Exception ex)
            {
            }
        }
        /// <summary>
        /// Sends the collected records only when the run completed and no page was flagged empty or
        /// failed. After a non-negative insert result, or when no page had a match, it calls
        /// setSearchReleaseDelete with StrId; a negative result skips that call. Whenever
        /// bis_success_360 is true, every path signals e, so the thread waiting in the caller can
        /// continue.
        /// </summary>
        private void getTitleSearchWeek()
        {
            try
            {
                if (bis_success_360)
                {
                    if (!bis_null_360 && !bis_null_3601 && !bis_null_3602 && !bis_null_3603 && !bis_null_3604)
                    {
                        seldatroSwy.WebPublishService sevice_web = new seldatroSwy.WebPublishService();
                        seldatroSwy.t_title_search_count[] m_search_count = null;
                        if (l_search_count.Count > 0)
                        {
                            // The service call takes an array, so the list is copied into one of
                            // the same length.
                            m_search_count = new seldatroSwy.t_title_search_count[l_search_count.Count];
                            for (int i = 0; i < l_search_count.Count; i++)
                            {
                                m_search_count[i] = l_search_count[i];
                            }
                        }
                        if (m_search_count!=null)
                        {
                            if (sevice_web.setTitleSearchCountInsertList(m_search_count) < 0)
                            {
                                e.Set();
                                return;  
                            }
                        }
                        // Called with the keyword serial number from getData once the insert step
                        // has not reported a negative result.
                        sevice_web.setSearchReleaseDelete(StrId);
                    }
                    e.Set();
                }
            }
            catch (Exception ex)
            {
                e.Set();
            }
        }
        /// <summary>
        /// Decides whether the link text strSTitle matches a title published for release row
        /// strReleaseId. For each such title the keyword is removed and the rest is split into two
        /// halves. It is a match if the link text contains the full title, either half, the part
        /// before the first comma, or a non-empty part after it. For example, title Alpha
        /// Widget,Beta with keyword Widget leaves Alpha ,Beta of 11 characters, giving halves Alpha
        /// and " ,Beta" and comma parts Alpha Widget and Beta.
        /// </summary>
        private bool getTitle(string strProductId, string strTitle,string strSTitle, string strReleaseId)
        {
            try
            {
                if (dt_tilte != null && dt_tilte.Rows.Count > 0)
                {
                    // strReleaseId is placed unquoted in the filter, so it has to be numeric text.
                    // A non-numeric id makes Select throw, and the method returns false.
                    DataRow[] drTest = dt_tilte.Select("t_release_id=" + strReleaseId.Trim() + " ");
                    if (drTest.Length > 0)
                    {
                        foreach (DataRow drTest_n in drTest)
                        {
                            if (!string.IsNullOrEmpty(drTest_n["title"].ToString()))
                            {
                                // When the title is just the keyword, title_temp is empty and so
                                // are both halves. Contains of an empty string is true, so such a
                                // title matches any link text.
                                string title_temp = drTest_n["title"].ToString().Trim().Replace(strTitle.Trim(),"");
                                string title_temp1 = title_temp.Substring(0, title_temp.Length /  2);
                                string title_temp2 = title_temp.Substring(title_temp.Length / 2, title_temp.Length - title_temp.Length / 2);
                                string title_bj = "";
                                string title_hx = "";
                                try
                                {
                                    // Without a comma title_bj is the whole title, and reading
                                    // index 1 throws, which leaves title_hx empty so it is not
                                    // tested.
                                    title_bj = drTest_n["title"].ToString().Trim().Split(',')[0].Trim();
                                    title_hx = drTest_n["title"].ToString().Trim().Split(',')[1].Trim(); 
                                }
                                catch
                                {
                                }

                                if (strSTitle.Contains(drTest_n["title"].ToString().Trim()) || strSTitle.Contains(title_temp1) || strSTitle.Contains(title_temp2) || strSTitle.Contains(title_bj) || (!string.IsNullOrEmpty(title_hx) && strSTitle.Contains(title_hx)))
                                {
                                    return true;
                                }

                                // Fallback: drop 【, keep the text before the first 】, then look up
                                // its comma parts, with dots removed, as exact titles across the
                                // whole table, regardless of release id. Single quotes are doubled
                                // to fit the filter syntax. For example, 【Foo,Bar】 extra gives
                                // Foo,Bar, so Foo and Bar are looked up.
                                string stest = strSTitle.Replace("【", "");
                                if (stest.Contains("】"))
                                {
                                    string[] numbers = stest.Split('】');
                                    if (numbers.Length > 0)
                                    {
                                        stest = numbers[0].Trim();
                                    }
                                }


                                stest = stest.Replace("】","");
                                string title_bj_n = "";
                                string title_hx_n = "";
                                try
                                {
                                    title_bj_n = stest.Split(',')[0].Trim().Replace(".", "");
                                    title_hx_n = stest.Split(',')[1].Trim().Replace(".", ""); 
                                }
                                catch
                                {
                                }
                                if (!string.IsNullOrEmpty(title_bj_n))
                                {
                                    DataRow[] drTitle = dt_tilte.Select("title='" + title_bj_n.Trim().Replace("'", "''") + "' ");
                                    if (drTitle.Length>0)
                                    {
                                        return true;
                                    }
                                }
                                if (!string.IsNullOrEmpty(title_hx_n))
                                {
                                    DataRow[] drTitle = dt_tilte.Select("title='" + title_hx_n.Trim().Replace("'", "''") + "' ");
                                    if (drTitle.Length > 0)
                                    {
                                        return true;
                                    }
                                }
                                
                            }
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Applies the same half-title test as getTitle to the articles of one platform, without
        /// removing the keyword or splitting on commas. A 7-character title gives halves of 3 and
        /// 4. A one-character title gives an empty first half, which matches any link text.
        /// </summary>
        private bool getPlatformTitle(string strSTitle, string strPlatformId)
        {
            try
            {
                if (dt_artical != null && dt_artical.Rows.Count > 0)
                {
                    // platform_id is also inserted unquoted, so a non-numeric id makes Select
                    // throw and the result is false.
                    DataRow[] drTest = dt_artical.Select("platform_id=" + strPlatformId.Trim() + " ");
                    if (drTest.Length > 0)
                    {
                        foreach (DataRow drTest_n in drTest)
                        {
                            if (!string.IsNullOrEmpty(drTest_n["title"].ToString()))
                            {
                                string title_temp = drTest_n["title"].ToString().Trim();
                                string title_temp1 = title_temp.Substring(0, title_temp.Length / 2);
                                string title_temp2 = title_temp.Substring(title_temp.Length / 2, title_temp.Length - title_temp.Length / 2);

                                if (strSTitle.Contains(drTest_n["title"].ToString().Trim()) || strSTitle.Contains(title_temp1) || strSTitle.Contains(title_temp2))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #region 去掉注释
        /// <summary>
        /// Removes HTML comments with a non-greedy match, so text between two separate comments
        /// survives. Without the Singleline option the dot does not match line breaks, so a comment
        /// spanning several lines is left in place.
        /// </summary>
        public string RemoveBeginDiginit(string s)
        {
            Regex r = new Regex("<!--.*?-->");
            s = r.Replace(s, "");
            return s;
        }

        #endregion


        #endregion 

        //根据解析规则启动每一级菜单
        private void Init360Menu()
        {
            // Stops any earlier worker first. On the first call the field is null, and the
            // resulting exception is swallowed.
            try
            {
                initMenu_360.Abort();
            }
            catch
            {
            }
            // A background thread does not keep the process alive, so a caller that needs the
            // results has to wait on e.
            initMenu_360 = new Thread(new ThreadStart(get360Date));
            initMenu_360.IsBackground = true;
            initMenu_360.Start();
            // Priority is lowered only after Start, so the thread can briefly run at normal
            // priority.
            initMenu_360.Priority = ThreadPriority.Lowest;
        }

        #region 搜狗搜索
        /// <summary>
        /// Suffixes at which UrlRealmName cuts, applied in this order.
        /// </summary>
        static string[] url_suffix = new string[] { ".com", ".cn", ".net", ".cn", ".org", ".cn" };

        /// <summary>
        /// Completion signal. getHttpSearchSo replaces this initial instance with the caller's
        /// event before doing any work.
        /// </summary>
        ManualResetEvent e = new ManualResetEvent(false);
        /// <summary>
        /// Entry point. The argument must be a ManualResetEvent, since the cast runs before the
        /// try, and a different type throws without signalling. The method loads one keyword and
        /// the look-up tables, resets the per-run flags, builds the XPath strings and starts the
        /// worker, returning while the search is still running. Every failure before the worker
        /// starts signals e and returns.
        /// </summary>
        public void getHttpSearchSo(object o)
        {
            e = (ManualResetEvent)o; 

            try
            {
                seldatroSwy.WebPublishService service = new seldatroSwy.WebPublishService(); 
                if(!getData())
                {
                    e.Set();
                    return;
                }

               
                // The first table of the returned set, when present, replaces the field. Otherwise
                // the table from an earlier run stays in place.
                DataSet ds_release = DataFormatter.RetrieveDataSet(service.getReleaseSelect());//发布站点的域名 
                if (ds_release.Tables.Count > 0)
                {
                    dt_release = ds_release.Tables[0];
                }
                // Without release sites nothing can be matched, so the run ends here with a
                // signal.
                if (dt_release != null && dt_release.Rows.Count <= 0)
                {
                    e.Set();
                    return;
                }

                DataSet ds_release2 = DataFormatter.RetrieveDataSet(service.getCooperationPlatform());//合作平台站点的域名 
                if (ds_release2.Tables.Count > 0)
                {
                    dt_cooperation_platform = ds_release2.Tables[0];
                }

                // Titles are filtered by the release site and site ids set in getData, so getData
                // has to run first.
                DataSet ds = DataFormatter.RetrieveDataSet(service.getSynthTitleSelect(StrRelease_Id, StrSite_Id));//站点发布数据
                if (ds.Tables.Count > 0)
                {
                    dt_tilte = ds.Tables[0];
                }
                if (dt_tilte != null && dt_tilte.Rows.Count < 0)
                {
                    e.Set();
                    return;
                }

                // Platform articles are loaded by site id only. An empty result simply leaves the
                // cooperation fallback without titles to match.
                DataSet ds_artical = DataFormatter.RetrieveDataSet(service.getSynthTitlePlatromSelect(StrSite_Id));
                if (ds_artical.Tables.Count > 0)
                {
                    dt_artical = ds_artical.Tables[0];
                }
                
                // The instance keeps flags and records between calls, so they are reset here;
                // stale values would otherwise block the next upload or send old records again.
                bis_success_360 = false;
                bis_null_360 = false;
                l_search_count.Clear();
                DateTime dtNow = DateTime.Now;
                iYear = dtNow.Year;
                iWeek = GetWeekOfYear(dtNow);
                bis_null_3601 = false;
                bis_null_3602 = false;
                bis_null_3603 = false;
                bis_null_3604 = false;
                // Mismatched attribute lists stop the run before the worker starts.
                if (!setElementLabel())
                {
                    e.Set();
                    return; 
                }
                // Returns without signalling. getTitleSearchWeek signals once the worker finishes.
                Init360Menu();
                return;
                
            }
            catch(Exception ex)
            {
                // Any exception before the worker starts, including service failures, releases the
                // waiting caller.
                e.Set();			
		    }
        }
        #endregion 
    }
}
