/*
 * Measures where a keyword's customer appears in Sogou web search results, checking result pages 1
 * to 6. getHttpSearchSoGou loads one keyword from the publishing web service, along with
 * release-site, cooperation-platform and stored-title tables, builds the XPath selectors and then
 * starts a background thread running getSogouDate. That thread downloads each page with GetHtml
 * and splits it into result blocks. It classifies each block as the customer's own site, a release
 * site with a matching title, or a cooperation platform with a matching article title. For pages
 * with matches it saves a highlighted snapshot, uploads it and queues a count record.
 * getTitleSearchWeek then submits the queued records in one batch and sets the caller's
 * ManualResetEvent. All of this runs through instance fields, so one instance carries the state of
 * one run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Web;
using BrareLin.seldatroSwy;

namespace BrareLin
{
    /// <summary>
    /// Holds the per-run state in instance fields. The public entry getHttpSearchSoGou fills that
    /// state, and the worker thread started by InitSogouMenu reads it and adds to it.
    /// </summary>
    public class FlowKeywordCountSoGou
    {
        /// <summary>
        /// Compared with the engine URL in GetHtml so that only Baidu searches take the cookie
        /// retry path after a protocol error.
        /// </summary>
        private const string str_baidu_url = "http://www.baidu.com/s?wd=";

        /// <summary>
        /// Builds a plain GET request. DefaultUserAgent is used unless a non-empty userAgent is
        /// given, the timeout is applied only when it has a value, and cookies go into a fresh
        /// container. Throws ArgumentNullException for a null or empty url. The caller gets the
        /// live response and is responsible for closing it.
        /// </summary>
        HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");

            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            request.UserAgent = DefaultUserAgent;
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            // Lifts the per-host connection cap on this request's service point, so parallel
            // requests to the same host are not queued.
            request.ServicePoint.ConnectionLimit = Int32.MaxValue;
            return request.GetResponse() as HttpWebResponse;
        }
        /// <summary>
        /// Browser identification string sent by GetHtml, GetUrl and, unless overridden,
        /// CreateGetHttpResponse.
        /// </summary>
        private readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
        /// <summary>
        /// 验证SSL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // Accepts a server certificate only when the SSL layer reported no policy errors.
            // GetHtml installs this as the process-wide ServicePointManager callback, so it
            // applies to every HTTPS request made afterwards, not just to this class's requests.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        #region 读取网页内容
       
        /// <summary>
        /// 读取网页内容
        /// </summary>
        /// <param name="strUrl">搜索引擎接口</param>
        /// <param name="keyword">关键词</param>
        /// <param name="strPage">页码</param>
        /// <returns></returns>
        string GetHtml(string strUrl, string keyword, string strPage)
        {
            try
            {
                // Forces a full garbage collection before every fetch; this runs once per page on
                // the worker thread.
                GC.Collect();
                string url = strUrl;
                if (string.IsNullOrEmpty(strUrl) || string.IsNullOrEmpty(keyword))
                { return ""; }
                // HttpUtility.UrlEncode turns spaces into '+' and non-ASCII characters into %XX
                // byte escapes of their UTF-8 form.
                string contents = HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding("utf-8"));
                HttpWebResponse response = null;
                HttpWebRequest httpWebRequest = null;
                // Both branches build the same URL. The https branch also installs the certificate
                // callback for the whole process before creating the request.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                    // The random r parameter gives every request a distinct URL even when the
                    // keyword and page repeat.
                    httpWebRequest = WebRequest.Create(url + contents + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;

                }
                else
                {
                    httpWebRequest = WebRequest.Create(url + contents + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                }
                // NoCacheNoStore means the response is never served from, or written to, the local
                // HTTP cache.
                HttpRequestCachePolicy policy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                httpWebRequest.CachePolicy = policy;
                httpWebRequest.Method = "GET";
                httpWebRequest.UserAgent = DefaultUserAgent;
                // A 30-second timeout, in milliseconds, on obtaining the response.
                httpWebRequest.Timeout = 30000;
                httpWebRequest.ServicePoint.ConnectionLimit = 1000;
                httpWebRequest.ServicePoint.Expect100Continue = false;
                httpWebRequest.ServicePoint.UseNagleAlgorithm = false;
                httpWebRequest.AllowWriteStreamBuffering = false;
                httpWebRequest.Proxy = null;
                //加上这句就可以正常访问
                httpWebRequest.KeepAlive = false;
                // Together with KeepAlive = false, each fetch uses its own HTTP/1.0 connection
                // that is closed afterwards.
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;

                // Process-wide default used for service points created later. It is separate from
                // the 1000 set on this request's own service point.
                ServicePointManager.DefaultConnectionLimit = 512;

                try
                {
                    response = httpWebRequest.GetResponse() as HttpWebResponse;
                }
                catch (WebException ex1) //百度禁止用程序直接获取内容 返回状态 403
                {
                    // Only Baidu URLs get a second attempt with a cookie. For other hosts
                    // GetResponse is called again on the same request object, and any exception
                    // from that falls to the outer catch and returns "".
                    if (strUrl.Contains(str_baidu_url))
                    {
                        // For a Baidu error that is not a protocol error, response stays null, so
                        // reading the stream below throws into the outer catch and the method
                        // returns "".
                        if (ex1.Status == WebExceptionStatus.ProtocolError)   //返回状态 403
                        {
                            HttpWebRequest requestCookies = (HttpWebRequest)WebRequest.Create(str_baidu_cookie);
                            HttpWebResponse responseCookies = (HttpWebResponse)requestCookies.GetResponse();
                            try
                            {
                                string cookies = responseCookies.Headers["Set-Cookie"];
                                // Keeps only the first name=value pair of the Set-Cookie header.
                                // For example, "name=value; path=/" gives "name=value".
                                string strCookies = cookies.Split(';')[0];
                                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                                {
                                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                                    // The retry builds a new URL with a new GUID, so it is not the
                                    // same address as the failed request.
                                    httpWebRequest = WebRequest.Create(url + contents + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                                    httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                                }
                                else
                                {
                                    httpWebRequest = WebRequest.Create(url + contents + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                                }
                                httpWebRequest.Headers.Add(HttpRequestHeader.Cookie, strCookies);
                                response = (HttpWebResponse)httpWebRequest.GetResponse();
                            }
                            finally
                            {

                                // Disposes the cookie response whether or not the retried request
                                // succeeds.
                                if (responseCookies != null) ((IDisposable)responseCookies).Dispose();
                            }
                        }
                    }else{
                        response = httpWebRequest.GetResponse() as HttpWebResponse;
                    }
                }



                Stream stream = response.GetResponseStream();

                int size = 0;
                Byte[] buf = new byte[8192];   //使用8k、16k均无效果

                string temp = null;
                StringBuilder sb = new StringBuilder();
                // A single Decoder is kept across reads, so a multi-byte UTF-8 character split
                // over two 8192-byte chunks is completed on the next chunk instead of being
                // corrupted.
                Decoder decoder = System.Text.Encoding.GetEncoding("UTF-8").GetDecoder();
                // Sized to hold the most characters one full buffer can decode, so GetChars never
                // overflows it.
                char[] chars = new char[System.Text.Encoding.GetEncoding("UTF-8").GetMaxCharCount(buf.Length)];

                try
                {

                    Console.WriteLine("正在读取网页{0}的内容……", url);
                    while (true)
                    {
                        // A Read result of 0 means end of stream and ends the loop. Any positive
                        // count is decoded and appended in arrival order.
                        size = stream.Read(buf, 0, buf.Length);
                        if (size > 0)
                        {
                            int charCount = decoder.GetChars(buf, 0, size, chars, 0);
                            temp = new string(chars, 0, charCount);
                            sb.Append(temp);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch 
                {
                }
                finally
                {
                    // Runs even after a swallowed read error, so stream, request and response are
                    // released before the partial text is returned.
                    stream.Close();
                    httpWebRequest.Abort();
                    response.Close();
                }

                return sb.ToString();
            }
            catch 
            {
                return "";
            }
        }
        #endregion

        Thread initMenu_baidu = null;
        Thread initMenu_360 = null;
        Thread initMenu_sogou = null;
        /// <summary>
        /// Completion signal. getHttpSearchSoGou replaces it with the caller's event, and the
        /// early-exit paths and getTitleSearchWeek set it so the caller can stop waiting.
        /// </summary>
        ManualResetEvent e = new ManualResetEvent(false);

        /// <summary>
        /// 获取Url正常跳转后的地址
        /// </summary>
        /// <param name="strUrl">需要确认地址的Url</param>
        /// <returns></returns>
        string GetUrl(string strUrl)
        {
            // Finds where a link finally lands. It sends a GET and returns
            // ResponseUri.AbsoluteUri, which HttpWebRequest reports after following redirects
            // automatically. Returns "" for a null or empty input and on any failure, including
            // the 10-second timeout.
            HttpWebRequest httpWebRequest = null;
            string str_return = "";

            try
            {
                if (!string.IsNullOrEmpty(strUrl))
                {
                    if (!strUrl.Trim().Contains("http://") && !strUrl.Trim().Contains("https://"))
                    {
                        strUrl = strUrl.TrimStart('/').Trim();
                        strUrl = "http://" + strUrl;
                    }
                    httpWebRequest = WebRequest.Create(strUrl) as HttpWebRequest;
                    httpWebRequest.Method = "GET";
                    httpWebRequest.UserAgent = DefaultUserAgent;
                    httpWebRequest.Timeout = 10000;
                    str_return = httpWebRequest.GetResponse().ResponseUri.AbsoluteUri;
                }
            }
            catch
            { }
            finally
            {
                // Aborting in finally releases the connection whether the lookup succeeded or
                // threw.
                if (httpWebRequest != null) httpWebRequest.Abort();
            }
            return str_return;
        }

        /// <summary>
        /// 去除汉字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        String getChineseCharacter(String str)
        {
            // Deletes every run of characters in U+4E00–U+9FA5, the common CJK ideograph block,
            // and keeps everything else. For example, "ab中文cd" gives "abcd". A null input makes
            // the regex throw, and the catch then returns the null unchanged.
            try
            {
                Regex replaceReg = new Regex(@"[\u4e00-\u9fa5]+");
                if (replaceReg.IsMatch(str))
                {
                    return replaceReg.Replace(str, "");
                }
                else
                {
                    return str;
                }
            }
            catch
            {
                return str;
            }
        }


        /// <summary>
        /// 过滤HTML中的不需要的Html标签
        /// 过滤标签到只剩文字
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        static string ReleaseXmlTags(string html)
        {
            // Removes anchor, em, b and font tags but keeps the text between them. For example,
            // "<a href='x'><em>k</em></a>" gives "k". The patterns are case-sensitive, and <em>
            // and <b> only match when they carry no attributes.
            string[] aryReg =
                 {   @"<a.*?>",@"</a>",
                     @"<em>",@"</em>",
                     @"<b>",@"</b>",
                    @"<font.*?>",@"</font>"
            };
            // Index-aligned with aryReg: pattern i is replaced by aryRep[i], so both arrays must
            // keep the same length. All the replacements are empty strings.
            string[] aryRep = { @"", "", "", "", "","", @"",""};
            string ss = html;
            for (int i = 0; i < aryReg.Length; i++)
            {
                // The patterns are applied one after another to the running result, each removing
                // every match of its own tag.
                ss = Regex.Replace(ss, aryReg[i], aryRep[i]);
            }
            return ss;
        }

        /// <summary>
        /// 获取指定日期是一年中的第几周
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetWeekOfYear(DateTime dt)
        {
            // With CalendarWeekRule.FirstDay, week 1 runs from 1 January to the day before the
            // first Monday. If 1 January is a Wednesday, Monday 6 January starts week 2.
            System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
            return gc.GetWeekOfYear(dt, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        /// <summary>
        /// Trimmed serial number of the current keyword, set by getData. getTitleSearchWeek passes
        /// it to setSearchReleaseDelete after a successful batch insert.
        /// </summary>
        public string StrId
        {
            get { return _strId; }
            set { _strId = value; }
        }

        /// <summary>
        /// Release-site id of the current keyword. It selects the stored titles loaded in
        /// getHttpSearchSoGou.
        /// </summary>
        public string StrRelease_Id
        {
            get { return _strRelease_Id; }
            set { _strRelease_Id = value; }
        }

        /// <summary>
        /// Site id of the current keyword. It scopes both the title and platform-article queries.
        /// </summary>
        public string StrSite_Id
        {
            get { return _strSite_Id; }
            set { _strSite_Id = value; }
        }
        /// <summary>
        /// Backing field for IType, copied from the keyword's IIsShort. A value of 1 selects the
        /// 10-second delay between page requests instead of 5 seconds, and the value is saved on
        /// each record as is_short.
        /// </summary>
        int _iType = 0;

        /// <summary>
        /// 关键词类型 0 正常   1 长尾词
        /// </summary>
        public int IType
        {
            get { return _iType; }
            set { _iType = value; }
        }
        /// <summary>
        /// Loads the keyword for this run. It clears the keyword list, asks the web service for one
        /// KeyWordMD, and accepts it only when name, site URL, company name and short company name
        /// are all non-empty. On acceptance it copies the trimmed ids into the properties and
        /// leaves l_KeyWord holding exactly that one keyword. A null result or a null id field
        /// throws, and the catch turns that into false.
        /// </summary>
        private bool getData()
        {
            try
            {
                di_title.Clear();
                l_KeyWord.Clear();

                WebPublishService webService = new WebPublishService();


                KeyWordMD obj_keyword = new KeyWordMD();

                obj_keyword = webService.getKeyWordMD(3, 6);

                if (!string.IsNullOrEmpty(obj_keyword.StrName) && !string.IsNullOrEmpty(obj_keyword.StrSiteUrl) && !string.IsNullOrEmpty(obj_keyword.StrCompanyName) && !string.IsNullOrEmpty(obj_keyword.StrCompanyShortName))
                {
                    StrId = obj_keyword.StrSerialNumber.Trim();
                    StrRelease_Id = obj_keyword.StrReleaseSiteId.Trim();
                    StrSite_Id = obj_keyword.StrStrSiteId.Trim();
                    IType = obj_keyword.IIsShort;
                    l_KeyWord.Add(obj_keyword);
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
        /// Reads the whole file at fileNamePath into memory and hands the bytes to UploadFileHtml
        /// under saveName. Returns 1 when the service reports success, and 0 for empty arguments, a
        /// false result or an exception during reading or upload. An exception from opening the
        /// file is raised before the try and reaches the caller.
        /// </summary>
        private int Upload_Request(string fileNamePath, string saveName)
        {
            if (string.IsNullOrEmpty(fileNamePath) || string.IsNullOrEmpty(saveName))
            {
                return 0;
            }
            Boolean fileOK = false;
            FileStream fs = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read);
            try
            {

                byte[] fileData = new byte[fs.Length];
                fs.Read(fileData, 0, (int)fs.Length);
                WebPublishService webService = new WebPublishService();
                fileOK = webService.UploadFileHtml(fileData, saveName);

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

            if (fileOK)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Scanned in this order by UrlRealmName. The first suffix that occurs cuts the string, and
        /// later suffixes only act on what remains.
        /// </summary>
        private static string[] url_suffix = { ".com", ".cn", ".net", ".cn", ".org", ".cn" };

        /// <summary>
        /// 获取域名真实名称
        /// </summary>
        /// <param name="Url"></param>
        /// <returns></returns>
        public static string UrlRealmName(string Url)
        {
            string str_Url = "";
            try
            {
                Url = Url.ToLower();

                if (Url.StartsWith("http://"))
                {
                    Url = Url.Replace("http://", "");
                }

                if (Url.StartsWith("https://"))
                {
                    Url = Url.Replace("https://", "");
                }

                if (Url.StartsWith("www."))
                {
                    Url = Url.Replace("www.", "");
                }

                foreach (string str_url in url_suffix)
                {
                    if (Url.Contains(str_url))
                    {
                        // Every occurrence of the suffix becomes the marker "、" and only the text
                        // before the first marker is kept. For "example.com.cn", that leaves
                        // "example".
                        Url = Url.Replace(str_url, "、");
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
                        // Only reached when a subdomain survives the earlier steps. "news.site"
                        // gives "site", and "a.b.c" gives "b".
                        Url = Url.Split('.')[1];
                    }
                }
                str_Url = Url;
            }
            catch
            { }

            return str_Url;
        }



        private void getSogouDate()
        {
            // Worker-thread body. For each keyword it fetches Sogou pages 1 to 6, waiting before
            // each request. It selects result blocks with xpath_sogou_div and takes each block's
            // first link, then decides whether the block belongs to the customer. It tallies
            // matches per page, and for pages with at least one match it saves and uploads a
            // snapshot and adds a t_title_search_count record. Page failures are recorded in the
            // bis_null_sogou flags, and after the loop ends it calls getTitleSearchWeek to submit.
            try
            {
                int s_index = 0;
                for (s_index = 0; s_index < l_KeyWord.Count; s_index++)
                {
                    if (!string.IsNullOrEmpty(l_KeyWord[s_index].StrName.Trim()))
                    {
                        // pa 0 to 5 maps to the page strings "1" to "6". The page is kept in the
                        // shared field str_sogou_pagination, which later code reads for the URL,
                        // the failure flags and the record's position.
                        for (int pa = 0; pa <= 5; pa++)
                        {
                            try
                            {
                                switch (pa)
                                {
                                    case 0:
                                        str_sogou_pagination = "1";
                                        break;
                                    case 1:
                                        str_sogou_pagination = "2";
                                        break;
                                    case 2:
                                        str_sogou_pagination = "3";
                                        break;
                                    case 3:
                                        str_sogou_pagination = "4";
                                        break;
                                    case 4:
                                        str_sogou_pagination = "5";
                                        break;
                                    case 5:
                                        str_sogou_pagination = "6";
                                        break;
                                }
                                // Per-page tallies. count is the number of matched blocks, and
                                // overall_count is the number of links whose text contains the
                                // keyword. index is the 1-based position of the current block, and
                                // Ranking is the chosen position. i_position lists matched
                                // positions as "2,5,", i_url holds the first matched link, and
                                // is_release records whether a customer-site match has been seen.
                                int count = 0;

                                int overall_count = 0;
                                int index = 1;
                                int Ranking = 0;

                                string i_position = "";
                                string i_url = "";
                                bool is_release = false;

                                // Both selectors are built by setElementLabel. If either is empty
                                // the page is skipped without setting any failure flag.
                                if (!string.IsNullOrEmpty(xpath_sogou_div) && !string.IsNullOrEmpty(xpath_sogou_a))
                                {
                                    // The sleep runs before each page request, so six pages take
                                    // at least 30 seconds, or 60 seconds for keyword type 1.
                                    if (IType == 1)
                                    {
                                        Application.DoEvents();
                                        Thread.Sleep(10000);
                                    }
                                    else
                                    {
                                        Application.DoEvents();
                                        Thread.Sleep(5000);
                                    }

                                    // The page number is appended as "&page=N", and GetHtml then
                                    // adds the random r parameter.
                                    string str_html = GetHtml(str_sogou_url, l_KeyWord[s_index].StrName.Trim(), "&page=" + str_sogou_pagination);

                                    if (!string.IsNullOrEmpty(str_html))
                                    {
                                        HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                                        doc.LoadHtml(str_html);
                                        HtmlAgilityPack.HtmlNode node = doc.DocumentNode;
                                        // With the default settings the selector is
                                        // "//div[@class='rb' or @class='vrwrap']", so each node
                                        // found is one search result block.
                                        HtmlNodeCollection cd = node.SelectNodes(xpath_sogou_div);
                                        if (cd != null)
                                        {
                                            if (cd.Count > 0)
                                            {
                                                int i = 0;
                                                for (i = 0; i < cd.Count; i++)
                                                {
                                                    try
                                                    {
                                                        HtmlAgilityPack.HtmlDocument doc_sogou = new HtmlAgilityPack.HtmlDocument();
                                                        // The block's inner HTML is reparsed into its own
                                                        // document so that "//a" searches only inside this
                                                        // block. The first anchor found is treated as the
                                                        // result's link.
                                                        doc_sogou.LoadHtml(cd[i].InnerHtml);
                                                        HtmlAgilityPack.HtmlNode node_sogou = doc_sogou.DocumentNode;
                                                        string str_href = "";
                                                        HtmlNodeCollection collection = node_sogou.SelectNodes(xpath_sogou_a);
                                                        if (collection != null)
                                                        {
                                                            str_href = collection[0].GetAttributeValue("href", "").ToString();
                                                            string str_href_realm = str_href;
                                                            if (str_href.Contains("http://"))
                                                            {
                                                                str_href_realm = str_href.Split(new string[] { "http://" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                            }
                                                            else if (str_href.Contains("https://"))
                                                            {
                                                                str_href_realm = str_href.Split(new string[] { "https://" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                            }
                                                            str_href_realm = str_href_realm.Split('/')[0].Trim();
                                                            // Classification only runs when the link is
                                                            // non-empty and there is at least one release site
                                                            // or one cooperation platform to compare against.
                                                            if (!string.IsNullOrEmpty(str_href)
                                                                && ((dt_release != null && dt_release.Rows.Count > 0) || (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)))
                                                            {
                                                                bool b_release = false;
                                                                DataRow dr_print = null;
                                                                if (dt_release != null)
                                                                {
                                                                    // A block counts as a release-site hit when the
                                                                    // first release row whose UrlRealmName occurs
                                                                    // anywhere in the link is found. That row is kept
                                                                    // for the title check.
                                                                    foreach (DataRow dr in dt_release.Rows)
                                                                    {
                                                                        if (!string.IsNullOrEmpty(dr["url"].ToString()))
                                                                        {
                                                                            string str_url = UrlRealmName(dr["url"].ToString());
                                                                            if (str_href.Contains(str_url))
                                                                            {
                                                                                dr_print = dr;
                                                                                b_release = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                bool b_title = false;

                                                                // Comments are stripped from the block text before
                                                                // the company-name test. b_title requires the full
                                                                // or short company name somewhere in the block.
                                                                string str_content = RemoveBeginDiginit(cd[i].InnerText.Trim());

                                                                b_title = str_content.Trim().Contains(l_KeyWord[s_index].StrCompanyName.Trim()) || str_content.Trim().Contains(l_KeyWord[s_index].StrCompanyShortName.Trim());

                                                                string str_inner_title = RemoveBeginDiginit(collection[0].InnerText.Trim()); 

                                                                if (b_release && b_title)
                                                                {
                                                                    if (dr_print != null)
                                                                    {
                                                                        // A release-site hit with the company name present
                                                                        // must also pass getTitle. The link text has to
                                                                        // match a stored title for that release row,
                                                                        // otherwise b_release becomes false.
                                                                        b_release = getTitle(l_KeyWord[s_index].StrProduct_Id.Trim(), l_KeyWord[s_index].StrName.Trim(), str_inner_title, dr_print["id"].ToString().Trim());
                                                                    }
                                                                }

                                                                string s_url = l_KeyWord[s_index].StrSiteUrl.Trim();
                                                                s_url = UrlRealmName(s_url);

                                                                bool b_match = false;

                                                                // A block matches when the company name is present
                                                                // and either the release title check passed or the
                                                                // link host contains the customer's own site name.
                                                                if ((b_release || str_href_realm.Contains(s_url)) && b_title)
                                                                {
                                                                    b_match = true;
                                                                }

                                                                // Fallback for blocks that do not match. The link
                                                                // must contain a platform's realm name and either
                                                                // "chanpin" or its first four characters "chan". The
                                                                // raw link text then has to match one of that
                                                                // platform's stored article titles.
                                                                if (!b_match)
                                                                {
                                                                    bool b_platform_url = false;

                                                                    DataRow dr_platform = null;

                                                                    if (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)
                                                                    {
                                                                        foreach (DataRow dr_str_url in dt_cooperation_platform.Rows)
                                                                        {
                                                                            if (!string.IsNullOrEmpty(dr_str_url["url"].ToString()))
                                                                            {
                                                                                string str_realm = UrlRealmName(dr_str_url["url"].ToString());
                                                                                // Substring(0, 4) requires str_cooperation_platform
                                                                                // to be at least four characters long.
                                                                                if (str_href.Contains(str_realm) && (str_href.Contains(str_cooperation_platform) || str_href.Contains(str_cooperation_platform.Substring(0, 4))))
                                                                                {
                                                                                    dr_platform = dr_str_url;
                                                                                    b_platform_url = true;
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }

                                                                        if (b_platform_url)
                                                                        {
                                                                            if (dr_platform != null)
                                                                            {
                                                                                b_match = getPlatformTitle(collection[0].InnerText, dr_platform["id"].ToString().Trim());
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                if (b_match)
                                                                {
                                                                    bool s_url_b = false;

                                                                    // Customer-site matches are marked green and set
                                                                    // is_release. The first one overwrites Ranking, even
                                                                    // if an earlier non-customer match had already set
                                                                    // it. For example, matches at positions 2 (platform)
                                                                    // and 5 (customer) give Ranking 5.
                                                                    if (str_href_realm.Contains(s_url))
                                                                    {
                                                                        if (!is_release)
                                                                        {
                                                                            Ranking = index;
                                                                        }
                                                                        s_url_b = true;
                                                                        is_release = true;
                                                                    }


                                                                    // Only the first matched link of the page is kept as
                                                                    // the record URL.
                                                                    if (string.IsNullOrEmpty(i_url))
                                                                    {
                                                                        i_url = str_href;
                                                                    }
                                                                    i_position += index.ToString().Trim() + ",";
                                                                    if (s_url_b)
                                                                    {
                                                                        // Wraps the link content in a bordered span so the
                                                                        // saved snapshot shows green for the customer's own
                                                                        // site and red for other matches.
                                                                        collection[0].InnerHtml = "<span style='border: 2px solid green;'>" + collection[0].InnerHtml + "<span>";
                                                                    }
                                                                    else
                                                                    {
                                                                        collection[0].InnerHtml = "<span style='border: 2px solid red;'>" + collection[0].InnerHtml + "<span>";
                                                                    }
                                                                    count++;

                                                                    // When no customer-site match has been seen, Ranking
                                                                    // falls back to the position of the first match of
                                                                    // any kind.
                                                                    if (Ranking == 0)
                                                                    {
                                                                        Ranking = index;
                                                                    }
                                                                }

                                                                // Counted independently of matching, but only for
                                                                // blocks that passed the check at the start of
                                                                // classification.
                                                                if (collection[0].InnerText.Contains(l_KeyWord[s_index].StrName.Trim()))
                                                                {
                                                                    overall_count++;
                                                                }
                                                            }
                                                            // Copies the edited block HTML back into the page
                                                            // document, so the highlights appear when
                                                            // node.InnerHtml is saved.
                                                            cd[i].InnerHtml = node_sogou.InnerHtml;

                                                        }
                                                        // The position advances for every block processed
                                                        // without an exception, including blocks that have
                                                        // no link.
                                                        index++;
                                                    }
                                                    catch
                                                    {

                                                    }

                                                }
                                                // Reached once the block loop completes. A record
                                                // and a snapshot are produced only for pages with at
                                                // least one match.
                                                if (i >= cd.Count)
                                                {

                                                    {
                                                        if (count > 0)
                                                        {
                                                            try
                                                            {
                                                                int i_str_position = 0;
                                                                // Mirrors the page string as an integer from 1 to 6
                                                                // for the record's position field.
                                                                switch (str_sogou_pagination)
                                                                {
                                                                    case "1":
                                                                        i_str_position = 1;
                                                                        break;
                                                                    case "2":
                                                                        i_str_position = 2;
                                                                        break;
                                                                    case "3":
                                                                        i_str_position = 3;
                                                                        break;
                                                                    case "4":
                                                                        i_str_position = 4;
                                                                        break;
                                                                    case "5":
                                                                        i_str_position = 5;
                                                                        break;
                                                                    case "6":
                                                                        i_str_position = 6;
                                                                        break;
                                                                }

                                                                // The file name is the current time formatted as
                                                                // yyyyMMddHHmmss_ffff, so it is unique to a
                                                                // ten-thousandth of a second. The saved path is
                                                                // "search/<stamp>_sogou.html" under the application
                                                                // base directory, and that directory is created if
                                                                // it is missing.
                                                                string name_path = DateTime.Now.ToString("yyyyMMddHHmmss_ffff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                                                                string s_path = str_html_path + "/" + name_path + "_sogou.html";
                                                                string files_path = System.AppDomain.CurrentDomain.BaseDirectory + s_path;
                                                                if (!Directory.Exists(System.AppDomain.CurrentDomain.BaseDirectory + str_html_path))
                                                                {
                                                                    Directory.CreateDirectory(System.AppDomain.CurrentDomain.BaseDirectory + str_html_path);
                                                                }

                                                                using (StreamWriter sw = new StreamWriter(files_path, false, Encoding.GetEncoding("utf-8")))
                                                                {

                                                                    // Empties the src of every image that has one. An
                                                                    // image without a src attribute throws, and only
                                                                    // that image is skipped. Afterwards the edited
                                                                    // document, highlights included, becomes the text to
                                                                    // write.
                                                                    HtmlAgilityPack.HtmlNodeCollection ss = node.SelectNodes("//img");
                                                                    if (ss != null)
                                                                    {
                                                                        int img_i = 0;
                                                                        for (img_i = 0; img_i < ss.Count; img_i++)
                                                                        {

                                                                            try
                                                                            {
                                                                                if (ss[img_i].Attributes["src"].Value != null && ss[img_i].Attributes["src"].Value != "")
                                                                                {
                                                                                    ss[img_i].Attributes["src"].Value = "";
                                                                                }
                                                                            }
                                                                            catch
                                                                            { }
                                                                        }
                                                                        if (img_i >= ss.Count)
                                                                        {
                                                                            str_html = node.InnerHtml;
                                                                        }
                                                                    }

                                                                    sw.Write(Shove.HTML.HTML.ClearScript(str_html));
                                                                }

                                                                try
                                                                {

                                                                    // Upload is attempted at most twice. The local file
                                                                    // is then deleted whatever the outcome, and errors
                                                                    // here do not stop the record from being added.
                                                                    int iresult = Upload_Request(files_path, name_path + "_sogou.html");
                                                                    if (iresult == 0)
                                                                    {
                                                                        Upload_Request(files_path, name_path + "_sogou.html");
                                                                    }

                                                                    File.Delete(files_path);
                                                                }
                                                                catch
                                                                {

                                                                }


                                                                // search_type 3 tags the record as a Sogou result.
                                                                // The label fields record the div selector settings,
                                                                // and year and week are the values captured when the
                                                                // run started.
                                                                t_title_search_count obj_search_count = new t_title_search_count();
                                                                obj_search_count.key_word_id = l_KeyWord[s_index].LId;
                                                                obj_search_count.key_word_name = l_KeyWord[s_index].StrName;
                                                                obj_search_count.release_site_id = Shove._Convert.StrToLong(l_KeyWord[s_index].StrReleaseSiteId.Trim(), -1);
                                                                obj_search_count.ranking = Ranking;
                                                                obj_search_count.position = i_str_position;
                                                                obj_search_count.url = i_url;
                                                                obj_search_count.search_type = 3;
                                                                obj_search_count.is_release_site_data = is_release;
                                                                obj_search_count.count = count;
                                                                obj_search_count.overall_count = overall_count;
                                                                obj_search_count.html_url = s_path;
                                                                obj_search_count.label_type = str_xpath_sogou_div;
                                                                obj_search_count.label_attribute_type = str_xpath_sogou_div_attribute_type;
                                                                obj_search_count.label_attribute_value = str_xpath_sogou_div_attribute;
                                                                obj_search_count.label_position = i_position;
                                                                obj_search_count.year = iYear;
                                                                obj_search_count.week = iWeek;
                                                                obj_search_count.is_short = IType;
                                                                l_search_count.Add(obj_search_count);
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // Any failure while saving or building the record
                                                                // marks the run as failed, and getTitleSearchWeek
                                                                // will then skip the batch submission.
                                                                bis_null_sogou = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The selector found no blocks. Pages 1 to 4 each
                                                // set their own failure flag, while pages 5 and 6
                                                // set none and so do not block submission.
                                                if (str_sogou_pagination == "1")
                                                {
                                                    bis_null_sogou1 = true;
                                                }
                                                else if (str_sogou_pagination == "2")
                                                {
                                                    bis_null_sogou2 = true;
                                                }
                                                else if (str_sogou_pagination == "3")
                                                {
                                                    bis_null_sogou3 = true;
                                                }
                                                else if (str_sogou_pagination == "4")
                                                {
                                                    bis_null_sogou4 = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // SelectNodes returned null, meaning no node matched;
                                            // this is handled the same way as an empty result.
                                            if (str_sogou_pagination == "1")
                                            {
                                                bis_null_sogou1 = true;
                                            }
                                            else if (str_sogou_pagination == "2")
                                            {
                                                bis_null_sogou2 = true;
                                            }
                                            else if (str_sogou_pagination == "3")
                                            {
                                                bis_null_sogou3 = true;
                                            }
                                            else if (str_sogou_pagination == "4")
                                            {
                                                bis_null_sogou4 = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // GetHtml returned "" because of a download failure or
                                        // empty content; flagged the same way for pages 1 to 4.
                                        if (str_sogou_pagination == "1")
                                        {
                                            bis_null_sogou1 = true;
                                        }
                                        else if (str_sogou_pagination == "2")
                                        {
                                            bis_null_sogou2 = true;
                                        }
                                        else if (str_sogou_pagination == "3")
                                        {
                                            bis_null_sogou3 = true;
                                        }
                                        else if (str_sogou_pagination == "4")
                                        {
                                            bis_null_sogou4 = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // An unexpected error on one page marks the run as failed but
                                // continues with the next page.
                                bis_null_sogou = true;
                            }
                        }
                    }
                }
                // True once the keyword loop has run to completion. That marks the scan as
                // successful and hands over to submission.
                if (s_index >= l_KeyWord.Count)
                {
                    bis_success_sogou = true;
                    getTitleSearchWeek();
                }

            }
            catch (Exception)
            {

            }
        }

        private void getTitleSearchWeek()
        {
            // Submits only when the scan finished and none of the five failure flags is set. The
            // queued records go to setTitleSearchCountInsertList as one array. A negative result
            // sets the event and returns without calling setSearchReleaseDelete. An empty list
            // skips the insert but still calls the delete. Each path inside sets the completion
            // event.
            try
            {
                if (bis_success_sogou)
                {

                    if (!bis_null_sogou && !bis_null_sogou1 && !bis_null_sogou2 && !bis_null_sogou3 && !bis_null_sogou4)
                    {
                        WebPublishService webService = new WebPublishService();

                        t_title_search_count[] a_search_count_obj = null;
                        if (l_search_count.Count > 0)
                        {
                            // The list is copied element by element into an array for the web
                            // service call.
                            a_search_count_obj = new t_title_search_count[l_search_count.Count];
                            for (int i = 0; i < l_search_count.Count; i++)
                            {
                                a_search_count_obj[i] = l_search_count[i];
                            }
                        }
                        if (a_search_count_obj != null)
                        {
                            if (webService.setTitleSearchCountInsertList(a_search_count_obj) < 0)
                            {
                                e.Set();
                                return;
                            }
                        }

                        webService.setSearchReleaseDelete(StrId);
                    }
                    e.Set();
                }
            }
            catch (Exception)
            {
                e.Set();
            }
        }

        /// <summary>
        /// Checks whether a result's link text matches a stored title for one release row. Rows are
        /// selected by t_release_id, and for each non-empty title the keyword is removed and the
        /// remainder split into two halves. Returns true if the link text contains the full title,
        /// either half, or the part before or after the first comma. Otherwise it tries a title
        /// lookup across the whole table. Any exception gives false.
        /// </summary>
        private bool getTitle(string strProductId, string strTitle, string strSTitle, string strReleaseId)
        {
            try
            {
                if (dt_tilte != null)
                {
                    if (dt_tilte.Rows.Count > 0)
                    {

                        // The id is placed into the filter expression unquoted, so it must be
                        // numeric for DataTable.Select to accept it.
                        DataRow[] drArr = dt_tilte.Select("t_release_id=" + strReleaseId.Trim() + " ");

                        if (drArr.Length > 0)
                        {
                            foreach (DataRow dr in drArr)
                            {
                                if (!string.IsNullOrEmpty(dr["title"].ToString()))
                                {
                                    string str_title = dr["title"].ToString().Trim().Replace(strTitle.Trim(), ""); 
                                    // Halves are split by length. If the title is "ABCDEF" and the
                                    // keyword is "CD", the remainder "ABEF" gives "AB" and "EF". A
                                    // five-character remainder "ABCDE" gives "AB" and "CDE".
                                    string str_title_fen = str_title.Substring(0, str_title.Length / 2);
                                    string str_title_fen2 = str_title.Substring(str_title.Length / 2, str_title.Length - str_title.Length / 2);

 
                                    string str_qian = "";
                                    string str_qian2 = ""; 
                                    try
                                    {
                                        // A title without a comma makes index 1 throw. The catch
                                        // leaves str_qian2 empty while str_qian keeps the whole
                                        // title.
                                        str_qian = dr["title"].ToString().Trim().Split(',')[0].Trim();
                                        str_qian2 = dr["title"].ToString().Trim().Split(',')[1].Trim();
                                    }
                                    catch
                                    { } 
                                    if (strSTitle.Contains(dr["title"].ToString().Trim()) || strSTitle.Contains(str_title_fen) || strSTitle.Contains(str_title_fen2)
                                        || (!string.IsNullOrEmpty(str_qian) && strSTitle.Contains(str_qian)) || (!string.IsNullOrEmpty(str_qian2) && strSTitle.Contains(str_qian2)))
                                    {
                                        return true;
                                    }

                                    // Drops "【" and keeps the text before the first "】". For
                                    // example, "【Foo】Bar" gives "Foo".
                                    string strStitle = strSTitle.Replace("【", ""); 
                                    if (strStitle.Contains("】"))
                                    {
                                        string[] str = strStitle.Split('】');
                                        if (str.Length > 0)
                                        {
                                            strStitle = str[0].Trim();
                                        }
                                    }
                                    strStitle = strStitle.Replace("】", "");

                                    string strStitle_qian = "";
                                        string strStitle_hou = "";
                                    try
                                    {
                                        // The link text is split on the first comma and dots are
                                        // removed. Without a comma, index 1 throws, the part after
                                        // stays empty, and the part before keeps its value.
                                        strStitle_qian = strStitle.Split(',')[0].Trim().Replace(".", "");
                                        strStitle_hou = strStitle.Split(',')[1].Trim().Replace(".", "");
                                    }
                                    catch
                                    { } 

                                    if (!string.IsNullOrEmpty(strStitle_qian))
                                    {
                                        // Looks for an exact title match in any row, not only rows
                                        // of this release. Single quotes are doubled because that
                                        // is how DataTable.Select escapes quotes inside string
                                        // literals.
                                        DataRow[] drArr1 = dt_tilte.Select("title='" + strStitle_qian.Trim().Replace("'", "''") + "' ");
                                        if (drArr1.Length > 0)
                                        {
                                            return true;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(strStitle_hou))
                                    {
                                        DataRow[] drArr2 = dt_tilte.Select("title='" + strStitle_hou.Trim().Replace("'", "''") + "' ");
                                        if (drArr2.Length > 0)
                                        {
                                            return true;
                                        }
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
        /// Checks link text against the stored article titles of one cooperation platform. Rows are
        /// selected by numeric platform_id, and it returns true if the text contains a title or
        /// either half of it. "ABCDEFG" gives the halves "ABC" and "DEFG". Unlike getTitle, the
        /// keyword is not removed first. No match or any exception gives false.
        /// </summary>
        private bool getPlatformTitle(string strSTitle, string strPlatformId)
        {
            try
            {
                if (dt_artical != null)
                {
                    if (dt_artical.Rows.Count > 0)
                    {
                        DataRow[] drArr = dt_artical.Select("platform_id=" + strPlatformId.Trim() + " ");
                        if (drArr.Length > 0)
                        {
                            foreach (DataRow dr in drArr)
                            {
                                if (!string.IsNullOrEmpty(dr["title"].ToString()))
                                {
                                    string str_title = dr["title"].ToString().Trim();
                                    string str_title_fen = str_title.Substring(0, str_title.Length / 2);
                                    string str_title_fen2 = str_title.Substring(str_title.Length / 2, str_title.Length - str_title.Length / 2);

                                    if (strSTitle.Contains(dr["title"].ToString().Trim()) || strSTitle.Contains(str_title_fen) || strSTitle.Contains(str_title_fen2))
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
        /// Release sites with url and id columns, replaced by the first table from
        /// getReleaseSelect. An empty table ends the run before scanning.
        /// </summary>
        private DataTable dt_release = new DataTable();
        /// <summary>
        /// Cooperation platforms with url and id columns, used only for the fallback match.
        /// </summary>
        private DataTable dt_cooperation_platform = new DataTable();
        /// <summary>
        /// Path marker a platform link must contain, either in full or as its first four
        /// characters.
        /// </summary>
        private string str_cooperation_platform = "chanpin";
        /// <summary>
        /// Page requested only to obtain a cookie for the Baidu retry in GetHtml.
        /// </summary>
        private string str_baidu_cookie = "http://news.baidu.com/";
        private string str_360_url = "http://www.so.com/s?q=";
        /// <summary>
        /// Sogou search base URL. GetHtml appends the encoded keyword, the page parameter and the
        /// random r parameter.
        /// </summary>
        private string str_sogou_url = "http://www.sogou.com/web?query=";
        private Dictionary<string, string> di_title = new Dictionary<string, string>();
        /// <summary>
        /// Holds the keyword for the current run. getData fills it with at most one entry.
        /// </summary>
        private List<KeyWordMD> l_KeyWord = new List<KeyWordMD>();
        private string str_baidu_pagination = "0";
        private string str_360_pagination = "1";
        /// <summary>
        /// Current page number as a string. The worker writes it in the page loop and later code
        /// reads it for the URL, the failure flags and the record's position.
        /// </summary>
        private string str_sogou_pagination = "1";
        /// <summary>
        /// Year and week are captured once in getHttpSearchSoGou, so every record from one run
        /// shares the same values.
        /// </summary>
        private int iWeek = 0;
        private int iYear = 0;
        /// <summary>
        /// Folder for snapshots, relative to the application base directory.
        /// </summary>
        private string str_html_path = "search";
        /// <summary>
        /// Element name for result blocks. The two lists below are comma-separated and
        /// index-aligned, each type pairing with the value at the same position: "class,class" with
        /// "rb,vrwrap".
        /// </summary>
        private string str_xpath_sogou_div = "div";
        private string str_xpath_sogou_div_attribute_type = "class,class";
        private string str_xpath_sogou_div_attribute = "rb,vrwrap";
        /// <summary>
        /// Link element name. Its attribute lists are empty, so its XPath gets no predicate.
        /// </summary>
        private string str_xpath_sogou_a = "a";
        private string str_xpath_sogou_a_attribute_type = "";
        private string str_xpath_sogou_a_attribute = "";
        private string str_xpath_sogou_span = "";
        private string str_xpath_sogou_span_attribute_type = "";
        private string str_xpath_sogou_span_attribute = "";
        /// <summary>
        /// XPath strings built by setElementLabel from the settings above; the worker uses them and
        /// skips pages while they are empty.
        /// </summary>
        private string xpath_sogou_div = "";
        private string xpath_sogou_a = "";
        /// <summary>
        /// Set when the keyword loop completes. getTitleSearchWeek submits nothing unless it is
        /// true.
        /// </summary>
        private bool bis_success_sogou = false;

        /// <summary>
        /// Failure flags. The first is the general one, and the numbered ones are for pages 1 to 4.
        /// Any one of them set prevents the batch submission. getHttpSearchSoGou clears them all
        /// before a run.
        /// </summary>
        private bool bis_null_sogou = false;
        private bool bis_null_sogou1 = false;
        private bool bis_null_sogou2 = false;
        private bool bis_null_sogou3 = false;
        private bool bis_null_sogou4 = false;

        private string _strId = "";
        private string _strRelease_Id = "";
        private string _strSite_Id = "";

        /// <summary>
        /// Stored titles for the keyword's release and site, searched by getTitle.
        /// </summary>
        private DataTable dt_tilte = new DataTable();
        /// <summary>
        /// Stored platform article titles for the site, searched by getPlatformTitle.
        /// </summary>
        private DataTable dt_artical = new DataTable();
        /// <summary>
        /// Records queued by the worker, one per page with matches, and submitted together by
        /// getTitleSearchWeek.
        /// </summary>
        private List<t_title_search_count> l_search_count = new List<t_title_search_count>();


        public string RemoveBeginDiginit(string s)
        {
            // Removes HTML comments, matching the shortest span from "<!--" to the next "-->".
            // "<!--x-->Title" gives "Title". Because '.' does not match a newline, a comment that
            // spans lines stays.
            Regex reg = new Regex("<!--.*?-->");
            s = reg.Replace(s, "");
            return s;
        }

        private void InitSogouMenu()
        {
            try
            {
                // Stops an earlier worker if one exists. When none exists the call fails on null
                // and the catch ignores it.
                initMenu_sogou.Abort();
            }
            catch
            { }
            initMenu_sogou = new Thread(new ThreadStart(getSogouDate));
            // A background thread does not keep the process alive, so the caller must wait on the
            // event for the scan to finish. Its priority is lowered right after it starts.
            initMenu_sogou.IsBackground = true;
            initMenu_sogou.Start();
            initMenu_sogou.Priority = ThreadPriority.Lowest;
        }

        public void getHttpSearchSoGou(object o)
        {
            // The argument must be a ManualResetEvent, since the cast is outside the try. From
            // here on the class signals completion on the caller's event.
            e = (ManualResetEvent)o;

            // Prepares a run in this order: load the keyword, the release sites (stopping when
            // there are none), the platforms, the stored titles and the platform articles; then
            // reset the counters and flags; then build the selectors; then start the worker. It
            // returns right after starting the worker, well before scanning ends. The early-exit
            // and error paths set the event themselves.
            try
            {
                WebPublishService webService = new WebPublishService();

                if (!getData())
                {
                    e.Set();
                    return;
                }

                // Only the first table of each returned DataSet is used. When a DataSet has no
                // tables, the field keeps its previous value.
                DataSet ds_release = DataFormatter.RetrieveDataSet(webService.getReleaseSelect());

                if (ds_release.Tables.Count > 0)
                {
                    dt_release = ds_release.Tables[0];
                }

                if (dt_release != null)
                {
                    if (dt_release.Rows.Count <= 0)
                    {
                        e.Set();
                        return;
                    }
                }

                DataSet ds_cooperation_platform = DataFormatter.RetrieveDataSet(webService.getCooperationPlatform());

                if (ds_cooperation_platform.Tables.Count > 0)
                {
                    dt_cooperation_platform = ds_cooperation_platform.Tables[0];
                }


                DataSet ds_title = DataFormatter.RetrieveDataSet(webService.getSynthTitleSelect(StrRelease_Id, StrSite_Id));

                if (ds_title.Tables.Count > 0)
                {
                    dt_tilte = ds_title.Tables[0];
                }

                if (dt_tilte != null)
                {
                    if (dt_tilte.Rows.Count < 0)
                    {
                        e.Set();
                        return;
                    }
                }

                DataSet ds_platform = DataFormatter.RetrieveDataSet(webService.getSynthTitlePlatromSelect(StrSite_Id));

                if (ds_platform.Tables.Count > 0)
                {
                    dt_artical = ds_platform.Tables[0];
                }


                // Resets the shared results and flags so that a reused instance does not carry
                // over records or failures from an earlier run.
                bis_success_sogou = false;
                l_search_count.Clear();
                iYear = DateTime.Now.Year;
                iWeek = GetWeekOfYear(DateTime.Now);

                bis_null_sogou = false;
                bis_null_sogou1 = false;
                bis_null_sogou2 = false;
                bis_null_sogou3 = false;
                bis_null_sogou4 = false;




                if (!setElementLabel())
                {
                    e.Set();
                    return;
                }

                InitSogouMenu();
            }
            catch (Exception ex)
            {
                e.Set();
            }
        }

        private bool setElementLabel()
        {
            // Builds "//element[@type1='value1' or @type2='value2' ...]" from the comma-separated
            // settings. With the defaults the block selector becomes "//div[@class='rb' or
            // @class='vrwrap']". Returns false when a type list and its value list differ in
            // length, or on any error. Values are placed between single quotes as they are, so
            // they must not contain a single quote.
            try
            {

                string[] type_div = str_xpath_sogou_div_attribute_type.Split(',');
                string[] attr_div = str_xpath_sogou_div_attribute.Split(',');
                if (type_div.Length != attr_div.Length)
                {
                    return false;
                }

                xpath_sogou_div = "//" + str_xpath_sogou_div;

                string[] type = str_xpath_sogou_div_attribute_type.Split(',');
                string att_name = "";
                if (!string.IsNullOrEmpty(str_xpath_sogou_div_attribute_type))
                {
                    int i = 0;
                    for (i = 0; i < type.Length; i++)
                    {
                        if (string.IsNullOrEmpty(att_name))
                        {
                            // The first pair starts the predicate, and each later pair is joined
                            // with " or ", so a block matching any one attribute value is
                            // selected.
                            att_name = att_name + "@" + str_xpath_sogou_div_attribute_type.Split(',')[i] + "='" + str_xpath_sogou_div_attribute.Split(',')[i] + "'";
                        }
                        else
                        {
                            att_name = att_name + " or @" + str_xpath_sogou_div_attribute_type.Split(',')[i] + "='" + str_xpath_sogou_div_attribute.Split(',')[i] + "'";
                        }
                    }

                    if (i >= type.Length)
                    {
                        if (!string.IsNullOrEmpty(att_name))
                        {
                            xpath_sogou_div = xpath_sogou_div + "[" + att_name + "]";
                        }
                    }
                }

                string[] type_a = str_xpath_sogou_a_attribute_type.Split(',');
                string[] attr_a = str_xpath_sogou_a_attribute.Split(',');
                // An empty type list and an empty value list each split into one empty element, so
                // their lengths match. The empty-string check below then leaves the link selector
                // as just "//a".
                if (type_a.Length != attr_a.Length)
                {
                    return false;
                }
                xpath_sogou_a = "//" + str_xpath_sogou_a;

                string[] type2 = str_xpath_sogou_a_attribute_type.Split(',');
                string att_name2 = "";
                if (!string.IsNullOrEmpty(str_xpath_sogou_a_attribute_type))
                {
                    int i = 0;
                    for (i = 0; i < type2.Length; i++)
                    {
                        if (string.IsNullOrEmpty(att_name2))
                        {
                            att_name2 = att_name2 + "@" + str_xpath_sogou_a_attribute_type.Split(',')[i] + "='" + str_xpath_sogou_a_attribute.Split(',')[i] + "'";
                        }
                        else
                        {
                            att_name2 = att_name2 + " or @" + str_xpath_sogou_a_attribute_type.Split(',')[i] + "='" + str_xpath_sogou_a_attribute.Split(',')[i] + "'";
                        }
                    }

                    if (i >= type2.Length)
                    {
                        if (!string.IsNullOrEmpty(att_name2))
                        {
                            xpath_sogou_a = xpath_sogou_a + "[" + att_name2 + "]";
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
