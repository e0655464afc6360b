/*
 * Tracks where one keyword's results appear across the first six Baidu result pages and submits
 * the hits to a web service. getHttpSearchBaidu runs first: it fetches a single keyword record,
 * loads the release-site, cooperation-platform, title and article tables, resets the per-run flags
 * and builds the XPath selectors. It then starts a background thread running getBaiduDate. That
 * thread downloads pages pn=0 to pn=50 through GetHtml, matches each result block's displayed URL
 * and link text against the tables, outlines matched links, saves and uploads the page, and
 * records one t_title_search_count per page that has a hit. getTitleSearchWeek then submits the
 * records only if no page set an error or empty-page flag. The ManualResetEvent passed in is set
 * on the early exits, on a caught failure and when getTitleSearchWeek finishes, so the caller can
 * wait on it.
 */
using System;
using Shove;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Globalization;
using BrareLin.seldatroSwy;
using System.Collections.Generic;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.Cache;

namespace BrareLin
{
    /// <summary>
    /// 流程-关键词查找（百度）
    /// </summary>
    public class FlowKeywordCountBaidu
    {

        //User-Agent 值
        private readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// 发布媒体表
        /// </summary>
        private DataTable dt_release = new DataTable();

        /// <summary>
        /// 合作平台表
        /// </summary>
        private DataTable dt_cooperation_platform = new DataTable();

        /// <summary>
        /// 合作平台URL
        /// </summary>
        private string str_cooperation_platform = "chanpin";

        /// <summary>
        /// 百度网页Cookies URL
        /// </summary>
        private string str_baidu_cookie = "http://news.baidu.com/";

        /// <summary>
        /// 百度URL
        /// </summary>
        private string str_baidu_url = "http://www.baidu.com/s?wd=";

        /// <summary>
        /// 360URL
        /// </summary>
        private string str_360_url = "http://www.so.com/s?q=";

        /// <summary>
        /// 搜狗URL
        /// </summary>
        private string str_sogou_url = "http://www.sogou.com/web?query=";

        /// <summary>
        /// 存储网站
        /// </summary>
        private Dictionary<string, string> di_title = new Dictionary<string, string>();

        /// <summary>
        /// 关键词集合
        /// </summary>
        private List<KeyWordMD> l_KeyWord = new List<KeyWordMD>();

        /// <summary>
        /// 百度获取数据翻页参数
        /// </summary>
        private string str_baidu_pagination = "0";

        /// <summary>
        /// 360获取数据翻页参数
        /// </summary>
        private string str_360_pagination = "1";

        /// <summary>
        /// 搜狗获取数据翻页参数
        /// </summary>
        private string str_sogou_pagination = "1";

        /// <summary>
        /// 周
        /// </summary>
        private int iWeek = 0;

        /// <summary>
        /// 年
        /// </summary>
        private int iYear = 0;

        /// <summary>
        /// 保存网页的目录
        /// </summary>
        private string str_html_path = "search";

        //xpath
        //百度
        private string str_xpath_baidu_div = "div";

        /// <summary>
        /// Comma-separated list of attribute names paired by position with the comma-separated
        /// values in the next field; setElementLabel refuses to build selectors when the two lists
        /// have different counts.
        /// </summary>
        private string str_xpath_baidu_div_attribute_type = "class";

        private string str_xpath_baidu_div_attribute = "result c-container ";

        private string str_xpath_baidu_a = "a";

        /// <summary>
        /// Empty name and value each split into one empty entry, so the count check passes and no
        /// predicate is added, leaving the link selector as plain //a.
        /// </summary>
        private string str_xpath_baidu_a_attribute_type = "";

        private string str_xpath_baidu_a_attribute = "";

        private string str_xpath_baidu_span = "span";

        private string str_xpath_baidu_span_attribute_type = "class";

        private string str_xpath_baidu_span_attribute = "g";

        /// <summary>
        /// Built by setElementLabel; stays empty until then, and getBaiduDate skips every page
        /// while any of these three selectors is empty.
        /// </summary>
        private string xpath_baidu_div = "";

        private string xpath_baidu_a = "";

        private string xpath_baidu_span = "";

        /// <summary>
        /// 代表类型(1是长尾关键词，0是精准词)
        /// </summary>
        private int _iType=0;

        /// <summary>
        /// 百度页面是否成功
        /// </summary>
        private bool bis_success_baidu = false;

        /// <summary>
        /// 判断采集是否为空
        /// </summary>
        private bool bis_null_baidu = false;

        /// <summary>
        /// 判断采集第二次内容为空
        /// </summary>
        private bool bis_null_baidu1 = false;

        /// <summary>
        /// 判断采集第三次内容为空
        /// </summary>
        private bool bis_null_baidu2 = false;

        /// <summary>
        /// 判断采集第四次内容为空
        /// </summary>
        private bool bis_null_baidu3 = false;

        /// <summary>
        /// 判断采集第五次内容为空
        /// </summary>
        private bool bis_null_baidu4 = false;

        /// <summary>
        /// 唯一编号
        /// </summary>
        private string _strId = "";

        /// <summary>
        /// 发布网站编号
        /// </summary>
        private string _strRelease_Id = "";

        /// <summary>
        /// 企业自身网站编号
        /// </summary>
        private string _strSite_Id = "";

        /// <summary>
        /// 标题表
        /// </summary>
        private DataTable dt_tilte = new DataTable();

        /// <summary>
        /// 文章表
        /// </summary>
        private DataTable dt_artical = new DataTable();

        /// <summary>
        /// 标题集合
        /// </summary>
        private List<t_title_search_count> l_search_count = new List<t_title_search_count>();

        /// <summary>
        /// 用于存储后缀名
        /// </summary>
        private static string[] url_suffix = new string[] { ".com", ".cn", ".net", ".cn", ".org", ".cn" };

        /// <summary>
        /// 百度抓取线程
        /// </summary>
        private Thread initMenu_baidu = null;

        /// <summary>         
        /// 等待线程处理的通知事件         
        /// </summary>         
        ManualResetEvent e = new ManualResetEvent(false);

        /// <summary>
        /// 创建GET方式的HTTP请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeout"></param>
        /// <param name="userAgent"></param>
        /// <param name="cookies"></param>
        /// <returns></returns>
        private HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            // An empty URL is rejected up front; a null timeout keeps the framework default and a
            // null cookie collection sends no cookie container.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            // The fixed desktop user agent is applied first and replaced only when the caller
            // supplies a non-empty one.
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
            // The connection limit belongs to the service point shared by all requests to the same
            // host, so raising it here affects other requests to that host as well.
            request.ServicePoint.ConnectionLimit = int.MaxValue;

            // GetResponse throws WebException for error status codes; on success the caller owns
            // the response and must close it.
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// 证书验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a certificate only when the chain and name checks reported no error. GetHtml
            // installs this as the process-wide ServicePointManager callback, so it governs every
            // HTTPS request in the application domain after the first HTTPS fetch.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 获取网页源码
        /// </summary>
        /// <param name="strUrl">网址</param>
        /// <param name="keyword">关键词</param>
        /// <param name="strPage">网页分页（0,10,20,30）</param>
        /// <returns></returns>
        private string GetHtml(string strUrl, string keyword, string strPage)
        {
            
            try
            {       //url 需采集网址的URL......strpage 需采集网页的分页
                // A full collection is forced before every page fetch, which adds a pause on each
                // of the six requests per keyword.
                GC.Collect();
                string urlNew = strUrl;

                // Empty base URL or keyword returns an empty string, which getBaiduDate treats the
                // same as a failed download.
                if (string.IsNullOrEmpty(strUrl) || string.IsNullOrEmpty(keyword))
                {
                    return "";
                }
                string t3 = HttpUtility.UrlEncode(keyword, Encoding.GetEncoding("utf-8"));

                HttpWebResponse mmsWebResponse = null;
                HttpWebRequest mmsWebRequest = null;
                // Both branches build the same URL; the HTTPS branch also installs the certificate
                // callback before creating the request.
                if (urlNew.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    mmsWebRequest = WebRequest.Create(urlNew + t3 + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                }
                else
                {
                    mmsWebRequest = WebRequest.Create(urlNew + t3 + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                }

                // NoCacheNoStore makes every fetch go to the server instead of reusing a cached
                // copy of an earlier result page.
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                mmsWebRequest.CachePolicy = noCachePolicy;

                mmsWebRequest.Method = "GET";
                mmsWebRequest.UserAgent = DefaultUserAgent;
                // Each page request times out after 30 seconds and surfaces as a WebException
                // handled below.
                mmsWebRequest.Timeout = 30000;
                mmsWebRequest.ServicePoint.ConnectionLimit = 1000;
                mmsWebRequest.ServicePoint.Expect100Continue = false;
                mmsWebRequest.ServicePoint.UseNagleAlgorithm = false;
                mmsWebRequest.AllowWriteStreamBuffering = false;
                // A null proxy sends the request directly, bypassing any system-configured proxy.
                mmsWebRequest.Proxy = null;
                mmsWebRequest.KeepAlive = false;
                // HTTP/1.0 together with KeepAlive=false closes the connection after each
                // response, so no connection is reused between pages.
                mmsWebRequest.ProtocolVersion = HttpVersion.Version10;
                // This sets the global default for service points created afterwards, not just for
                // this request.
                ServicePointManager.DefaultConnectionLimit = 512;

                try
                {
                    mmsWebResponse = mmsWebRequest.GetResponse() as HttpWebResponse;
                }
                catch (WebException webEx)
                {
                    // Only a Baidu search URL whose failure is a ProtocolError (the server
                    // answered with an error status) gets the cookie retry. A timeout or a DNS
                    // error leaves mmsWebResponse null, so the dereference after this block throws
                    // and the outer catch returns an empty string.
                    if (strUrl.Contains(str_baidu_url))
                    {
                        if (webEx.Status == WebExceptionStatus.ProtocolError)
                        {
                            //当无法获取 cookies 时，会重新获取cookies 若还是无法获取cookies则取消获取网页数据
                            //取cookie
                            HttpWebRequest MyCookieRequests = (HttpWebRequest)WebRequest.Create(str_baidu_cookie);
                            // If the cookie page itself fails, the exception reaches the outer
                            // catch and the whole fetch returns an empty string.
                            HttpWebResponse MyCookieResponss = (HttpWebResponse)MyCookieRequests.GetResponse();
                            try
                            {
                                // Only the first name=value pair before the first ';' is kept. A
                                // missing Set-Cookie header gives null here, so Split throws and
                                // the fetch returns empty.
                                string sCookies = MyCookieResponss.Headers["Set-Cookie"];
                                string sCookiesGouped = sCookies.Split(';')[0];

                                if (urlNew.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                                {
                                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                                    mmsWebRequest = WebRequest.Create(urlNew + t3 + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                                    mmsWebRequest.ProtocolVersion = HttpVersion.Version10;
                                }
                                else
                                {
                                    mmsWebRequest = WebRequest.Create(urlNew + t3 + strPage + "&r=" + Guid.NewGuid().ToString()) as HttpWebRequest;
                                }
                                // The retried request is rebuilt with a new GUID and carries only
                                // that single cookie; a second failure propagates to the outer
                                // catch.
                                mmsWebRequest.Headers.Add(HttpRequestHeader.Cookie, sCookiesGouped);
                                mmsWebResponse = (HttpWebResponse)mmsWebRequest.GetResponse();
                            }
                            finally
                            {
                                if (MyCookieResponss != null)
                                    MyCookieResponss.Dispose();
                            }
                        }
                    }
                    else
                    {
                        // For non-Baidu URLs the same request object's GetResponse is called a
                        // second time; if that throws, the outer catch returns an empty string.
                        mmsWebResponse = mmsWebRequest.GetResponse() as HttpWebResponse;
                    }
                }

                // The body is read in 8 KB chunks and decoded as UTF-8 whatever charset the
                // response header declares.
                Stream Stream = mmsWebResponse.GetResponseStream();
                // Response流.
                Int32 countBytes = 0;
                Int32 intSize = 8192;

                Byte[] inBuf = new byte[intSize];
                // One decoder for the whole response keeps a multi-byte character that spans two reads intact.
                System.Text.Decoder utf8Decoder = Encoding.GetEncoding("UTF-8").GetDecoder();
                // GetMaxCharCount(8192) bounds how many chars one decoded chunk can produce, so a
                // single GetChars call never overruns this buffer.
                char[] inChars = new char[Encoding.GetEncoding("UTF-8").GetMaxCharCount(intSize)];
                // Buff数组.
                String tmpString = null;
                StringBuilder sb = new StringBuilder();

                try
                {
                    Console.WriteLine("正在读取网页{0}的内容……", urlNew);
                    do
                    {
                        //请求Buff数组 
                        countBytes = Stream.Read(inBuf, 0, inBuf.Length);

                        // Read returns 0 only at end of stream, which ends the loop. A read error
                        // is swallowed by the empty catch below, so the text gathered so far is
                        // still returned.
                        if (countBytes > 0) // 有效请求.
                        {
                            // 字节数组转换成字符串
                            int countChars = utf8Decoder.GetChars(inBuf, 0, countBytes, inChars, 0);
                            tmpString = new string(inChars, 0, countChars);

                            // 将获取的字符串添加到输出对象.
                            sb.Append(tmpString);
                        }
                    } while (countBytes > 0);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // The stream, the request and the response are all released here, whether
                    // reading finished or failed.
                    Stream.Close();
                    mmsWebRequest.Abort();
                    mmsWebResponse.Close();
                }
                // Returns the decoded page text; callers cannot tell a truncated read from a
                // complete one.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure in building, sending or retrying the request yields an empty string
                // rather than an exception.
                return "";
            }

        }

        /// <summary>
        /// 获取URL
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        private string GetUrl(string strUrl)
        {
            // Resolves a result link to the address the server finally lands on after redirects;
            // getBaiduDate uses this to turn a search-engine link into the article URL.
            HttpWebRequest mmsWebRequest = null;
            string str = "";
            try
            {
                if (!string.IsNullOrEmpty(strUrl))
                {
                    if (!strUrl.Trim().Contains("http://") && !strUrl.Trim().Contains("https://"))
                    {
                        strUrl = strUrl.TrimStart('/').Trim();
                        strUrl = "http://" + strUrl;
                    }
                    mmsWebRequest = WebRequest.Create(strUrl) as HttpWebRequest;
                    mmsWebRequest.Method = "GET";
                    mmsWebRequest.UserAgent = DefaultUserAgent;
                    // A 10-second timeout; on timeout or any other error the catch leaves the
                    // result empty, and the caller falls back to the raw href.
                    mmsWebRequest.Timeout = 10 * 1000;
                    // ResponseUri is the address after any automatic redirects, so the final
                    // article location is returned rather than the link that was requested.
                    str = mmsWebRequest.GetResponse().ResponseUri.AbsoluteUri;
                }
            }
            catch
            {
            }
            finally
            {
                if (mmsWebRequest != null)
                    mmsWebRequest.Abort();
            }
            return str;
        }

        /// <summary>
        /// 获取中文字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string getChineseCharacter(string str)
        {
            try
            {
                // The class covers CJK unified ideographs U+4E00 to U+9FA5; every run of them is
                // removed rather than extracted. For example, "abc.com 快照" becomes "abc.com ",
                // leaving only the non-Chinese part of the displayed URL.
                Regex rex = new Regex(@"[\u4e00-\u9fa5]+");
                if (rex.IsMatch(str))
                {
                    return rex.Replace(str, "");
                }
                else
                {
                    return str;
                }
            }
            catch
            {
                // On a regex exception, such as a null input, the input is returned unchanged
                // (null stays null).
                return str;
            }
        }

        /// <summary>
        /// 去掉某些特定Html标签
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        private static string ReleaseXmlTags(string html)
        {
            // Each pattern removes only the tag markup and keeps the enclosed text. The patterns
            // are case-sensitive, and '.' does not cross line breaks, so an opening tag split over
            // lines stays in place.
            string[] reParts = new string[]{
                @"<a.*?>",
                @"</a>",
                @"<em>",
			    @"</em>",
			    @"<b>",
			    @"</b>",
			    @"<font.*?>",
			    @"</font>",
            };

            // Patterns are applied in order, each over the output of the previous one; "<a.*?>" is
            // non-greedy, so it ends at the first '>'.
            foreach (string rePart in reParts)
            {
                html = Regex.Replace(html, rePart, "");
            }


            return html;

        }

        /// <summary>
        /// 获取当前日期是一年中的第几周
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private int GetWeekOfYear(DateTime dt)
        {
            GregorianCalendar gc = new GregorianCalendar();
            // FirstDay with Monday means week 1 starts on January 1 and each later week starts on
            // a Monday. For example, if January 1 is a Wednesday, January 1 to 5 are week 1 and
            // Monday January 6 starts week 2.
            return gc.GetWeekOfYear(dt, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        /// <summary>
        /// 设置标签
        /// </summary>
        /// <returns></returns>
        private bool setElementLabel()
        {
            try
            {
                //判断class类型与class属性的数量是否相等，若不相同则不执行
                if (str_xpath_baidu_div_attribute_type.Split(',').Length != str_xpath_baidu_div_attribute.Split(',').Length)
                {
                    return false;
                }
                //对网页中指定根节点进行元素值与属性、属性值获取
                xpath_baidu_div = "//" + str_xpath_baidu_div;
                string[] strLists;
                string str_xpath_div = "";
                int i = 0;
                if (!string.IsNullOrEmpty(str_xpath_baidu_div_attribute_type))
                {
                    strLists = str_xpath_baidu_div_attribute_type.Split(',');
                    for (i = 0; i < strLists.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(str_xpath_div))
                        {
                            // Pairs are joined with " or ", so names "class,id" with values "a,b"
                            // produce //div[@class='a' or @id='b']. The values go into the XPath
                            // literally inside single quotes.
                            str_xpath_div = str_xpath_div + "@" + str_xpath_baidu_div_attribute_type.Split(',')[i] + "='" + str_xpath_baidu_div_attribute.Split(',')[i] + "'";

                        }
                        else
                        {
                            str_xpath_div = str_xpath_div + " or @" + str_xpath_baidu_div_attribute_type.Split(',')[i] + "='" + str_xpath_baidu_div_attribute.Split(',')[i] + "'";
                        }

                    }
                    // After the loop i equals the list length, so the predicate is appended
                    // whenever at least one pair was built.
                    if (i >= strLists.Length)
                    {
                        if (!string.IsNullOrEmpty(str_xpath_div))
                        {
                            xpath_baidu_div = xpath_baidu_div + "[" + str_xpath_div + "]";
                        }
                    }
                }
                //判断class类型与class属性的数量是否相等，若不相同则不执行
                if (str_xpath_baidu_a_attribute_type.Split(',').Length != str_xpath_baidu_a_attribute.Split(',').Length)
                {
                    return false;
                }
                //对网页中指定根节点进行元素值与属性、属性值获取
                xpath_baidu_a = "//" + str_xpath_baidu_a;
                string str_xpath_a = "";

                if (!string.IsNullOrEmpty(str_xpath_baidu_a_attribute_type))
                {
                    strLists = str_xpath_baidu_a_attribute_type.Split(',');
                    for (i = 0; i < strLists.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(str_xpath_a))
                        {
                            str_xpath_a = str_xpath_a + "@" + str_xpath_baidu_a_attribute_type.Split(',')[i] + "='" + str_xpath_baidu_a_attribute.Split(',')[i] + "'";

                        }
                        else
                        {
                            str_xpath_a = str_xpath_a + " or @" + str_xpath_baidu_a_attribute_type.Split(',')[i] + "='" + str_xpath_baidu_a_attribute.Split(',')[i] + "'";
                        }

                    }
                    if (i >= strLists.Length)
                    {
                        if (!string.IsNullOrEmpty(str_xpath_a))
                        {
                            xpath_baidu_a = xpath_baidu_a + "[" + str_xpath_a + "]";
                        }
                    }
                }
                //判断class类型与class属性的数量是否相等，若不相同则不执行
                if (str_xpath_baidu_span_attribute_type.Split(',').Length != str_xpath_baidu_span_attribute.Split(',').Length)
                {
                    return false;
                }
                //对网页中指定根节点进行元素值与属性、属性值获取
                xpath_baidu_span = "//" + str_xpath_baidu_span;
                string str_xpath_span = "";

                if (!string.IsNullOrEmpty(str_xpath_baidu_span_attribute_type))
                {
                    strLists = str_xpath_baidu_span_attribute_type.Split(',');
                    for (i = 0; i < strLists.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(str_xpath_span))
                        {
                            str_xpath_span = str_xpath_span + "@" + str_xpath_baidu_span_attribute_type.Split(',')[i] + "='" + str_xpath_baidu_span_attribute.Split(',')[i] + "'";

                        }
                        else
                        {
                            str_xpath_span = str_xpath_span + " or @" + str_xpath_baidu_span_attribute_type.Split(',')[i] + "='" + str_xpath_baidu_span_attribute.Split(',')[i] + "'";
                        }

                    }
                    if (i >= strLists.Length)
                    {
                        if (!string.IsNullOrEmpty(str_xpath_span))
                        {
                            xpath_baidu_span = xpath_baidu_span + "[" + str_xpath_span + "]";
                        }
                    }
                }
                // True means all three selector fields hold usable XPath strings for getBaiduDate.
                return true;
            }
            catch
            {
                return false;
            }
        }
     


        /// <summary>
        /// 唯一编号
        /// </summary>
        public string StrId
        {
            // Filled by getData from the keyword record's serial number; after a successful save
            // getTitleSearchWeek passes it to setSearchReleaseDelete.
            get { return _strId; }
            set { _strId = value; }
        }

        /// <summary>
        /// 发布网站编号
        /// </summary>
        public string StrRelease_Id
        {
            // Filled by getData and passed with StrSite_Id to getSynthTitleSelect to load the
            // title table.
            get { return _strRelease_Id; }
            set { _strRelease_Id = value; }
        }

        /// <summary>
        /// 企业自身网站编号
        /// </summary>
        public string StrSite_Id
        {
            // Also used alone to load the cooperation-platform article table through
            // getSynthTitlePlatromSelect.
            get { return _strSite_Id; }
            set { _strSite_Id = value; }
        }

        /// <summary>
        /// 代表类型(1是长尾关键词，0是精准词)
        /// </summary>
        public int IType 
        {
            // Besides being stored as is_short on each record, this value selects the delay before
            // each page request: 10 seconds when it is 1, 5 seconds otherwise.
            get { return _iType; }
            set { _iType = value; }
        }

        /// <summary>
        /// 从数据内容中获取需要关键词
        /// </summary>
        /// <returns></returns>
        private bool getData()
        {

            try
            {
                //清空之前数据，重新获取数据
                //清空标题
                di_title.Clear();
                // Both collections are cleared first, so after this call l_KeyWord holds at most
                // the one record fetched below.
                l_KeyWord.Clear();
                //构建连接Web服务对象
                WebPublishService bsWebService = new WebPublishService();
                KeyWordMD keyWordMD = new KeyWordMD();
                // One record is fetched per run; the meaning of the two numeric arguments is
                // defined by the service.
                keyWordMD = bsWebService.getKeyWordMD(1, 6);
                // Keyword, site URL, company name and short name must all be non-empty, because
                // getBaiduDate uses each of them for matching; otherwise false stops the run
                // before any table is loaded.
                if (!string.IsNullOrEmpty(keyWordMD.StrName) && !string.IsNullOrEmpty(keyWordMD.StrSiteUrl) && !string.IsNullOrEmpty(keyWordMD.StrCompanyName) && !string.IsNullOrEmpty(keyWordMD.StrCompanyShortName))
                {
                    // A null serial number or site id throws on Trim here, which the catch turns
                    // into false.
                    StrId = keyWordMD.StrSerialNumber.Trim();//编号
                    StrRelease_Id = keyWordMD.StrReleaseSiteId.Trim();//发布网站编号
                    StrSite_Id = keyWordMD.StrStrSiteId.Trim();//企业自身网站编号
                    IType = keyWordMD.IIsShort;
                    l_KeyWord.Add(keyWordMD);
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

        /// <summary>
        /// 通过Web服务上传文件
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <param name="saveName"></param>
        /// <returns></returns>
        private int Upload_Request(string fileNamePath, string saveName)
        {
            // Returns 0 for failure and 1 for success. Empty arguments fail immediately without
            // touching the file system.
            if (string.IsNullOrEmpty(fileNamePath) || string.IsNullOrEmpty(saveName))
            {
                return 0;
            }

            bool b = false;
            // The file is opened outside the try, so a missing or locked file throws to the caller
            // instead of returning 0; getBaiduDate wraps the call in its own try.
            FileStream fileStream = new FileStream(fileNamePath, FileMode.Open, FileAccess.Read);
            try
            {
                // The whole file is read into one array and sent to UploadFileHtml in a single
                // call.
                byte[] bytes = new Byte[fileStream.Length];
                fileStream.Read(bytes, 0, (int)fileStream.Length);
                WebPublishService bsWebService = new WebPublishService();
                b = bsWebService.UploadFileHtml(bytes, saveName);
            }
            catch
            {
                return 0;

            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            // Only a true result from the service counts as success; an exception during upload
            // also returns 0.
            if (b)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取URL主域名(不包含http://,www以及.com,.cn)
        /// </summary>
        /// <param name="Url"></param>
        /// <returns></returns>
        public static string UrlRealmName(string Url)
        {
            // Reduces a URL to one bare name label so it can be substring-matched against the
            // displayed URLs of search results; returns an empty string on any exception,
            // including a null input.
            string str = "";
            try
            {
                // Lower-cases first, so the prefix checks and suffix replacements are
                // case-insensitive in effect.
                Url = Url.ToLower();
                //去除http://
                if (Url.StartsWith("http://"))
                {
                    // Replace removes every occurrence, not just the leading one, once the string
                    // is known to start with the prefix.
                    Url = Url.Replace("http://", "");
                }
                //去除https://
                if (Url.StartsWith("https://"))
                {
                    Url = Url.Replace("https://", "");
                }
                //去除www.
                if (Url.StartsWith("www."))
                {
                    Url = Url.Replace("www.", "");
                }
                //去除/、.com.cn等
                foreach (string suffix in url_suffix)
                {
                    // Everything from the first listed suffix onward is cut off. For example,
                    // "abc.com.cn/news" becomes "abc" after ".com", and the later ".cn" entries
                    // then find nothing to remove.
                    if (Url.Contains(suffix))
                    {
                        Url = (Url.Replace(suffix, "、")).Split('、')[0];
                    }
                }
                if (Url.Contains("/"))
                {
                    // Any path left when no listed suffix matched is dropped; for example
                    // "abc.de/x" becomes "abc.de".
                    Url = Url.Split('/')[0];
                }
                if (Url.Contains("."))
                {
                    if (Url.Split('.').Length > 1)
                    {
                        // When a dot remains, the second label is taken. For example,
                        // "news.abc.com" becomes "news.abc" after the suffix step and then "abc";
                        // "abc.de" becomes "de".
                        Url = Url.Split('.')[1];
                    }
                }
                str = Url;

            }
            catch
            {

            }
            return str;
        }

        /// <summary>
        /// 百度关键词排名采集
        /// </summary>
        private void getBaiduDate()
        {

            try
            {
                // Declared outside the loop so that the check after the loop can tell the loop ran
                // to completion without an exception escaping it.
                int i = 0;
                for (i = 0; i < l_KeyWord.Count; i++)
                {
                    //获取关键词不为空
                    if (!string.IsNullOrEmpty(l_KeyWord[i].StrName.Trim()))
                    {
                        //循环次数
                        for (int n = 0; n <= 5; n++)
                        {
                            try
                            {
                                switch (n)
                                {
                                    case 0:
                                        str_baidu_pagination = "0";
                                        break;
                                    case 1:
                                        str_baidu_pagination = "10";
                                        break;
                                    case 2:
                                        str_baidu_pagination = "20";
                                        break;
                                    case 3:
                                        str_baidu_pagination = "30";
                                        break;
                                    case 4:
                                        str_baidu_pagination = "40";
                                        break;
                                    case 5:
                                        str_baidu_pagination = "50";
                                        break;
                                }

                                // These counters reset for every page, so ranking is the 1-based
                                // index of the result block within this page, and the page itself
                                // is recorded separately as position.
                                int iCount = 0;
                                int iOverallCount = 0;
                                int iRanking = 1;
                                int iRankingD = 0;
                                string strPositionD = "";
                                string strURLD = "";
                                //是否命中
                                bool bisHit = false;
                                //判断标签不为空
                                if (!string.IsNullOrEmpty(xpath_baidu_div) && !string.IsNullOrEmpty(xpath_baidu_a) && !string.IsNullOrEmpty(xpath_baidu_span))
                                {
                                    //采取错开避免发生封IP的问题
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
                                    string str_html = GetHtml(str_baidu_url, l_KeyWord[i].StrName.Trim(), "&pn=" + str_baidu_pagination);//对网页获取数据
                                    if (!string.IsNullOrEmpty(str_html))
                                    {
                                        //使用HtmlAgilityPack插件分析HTML标签获取内容
                                        HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                                        doc.LoadHtml(str_html.ToString());
                                        HtmlAgilityPack.HtmlNode root = doc.DocumentNode;
                                        //获取指定class属性值的代码段集合
                                        HtmlAgilityPack.HtmlNodeCollection hdc = root.SelectNodes(xpath_baidu_div);
                                        if (hdc != null)
                                        {
                                            if (hdc.Count > 0)
                                            {
                                                //遍历集合，获取a标签与span标签
                                                int j = 0;
                                                for (j = 0; j < hdc.Count; j++)
                                                {
                                                    try
                                                    {
                                                        HtmlAgilityPack.HtmlDocument docChile = new HtmlAgilityPack.HtmlDocument();
                                                        // Each block is re-parsed as its own document so
                                                        // that the "//span" and "//a" selectors search only
                                                        // inside this block; run against hdc[j] directly,
                                                        // "//" would search the whole page.
                                                        docChile.LoadHtml(hdc[j].InnerHtml);
                                                        HtmlAgilityPack.HtmlNode rootChile = docChile.DocumentNode;
                                                        //获取span标签
                                                        HtmlAgilityPack.HtmlNodeCollection hdcSpan = rootChile.SelectNodes(xpath_baidu_span);
                                                        //获取URL
                                                        string str_URL = "";
                                                        if (hdcSpan != null)
                                                        {
                                                            str_URL = hdcSpan[0].InnerText.ToString().Trim().Split(new string[] { "&nbsp" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                            //去除不必要的中文字符
                                                            str_URL = getChineseCharacter(str_URL).TrimStart('-').Trim();
                                                            str_URL = str_URL.TrimEnd('/');
                                                        }
                                                        //判断a标签不为空且标题表有数据或产品媒体库有数据
                                                        HtmlAgilityPack.HtmlNodeCollection hdcA = rootChile.SelectNodes(xpath_baidu_a);
                                                        if (hdcA != null)
                                                        {
                                                            // Matching needs a displayed URL and at least one of
                                                            // the two site tables to have rows; blocks that fail
                                                            // this still get their markup copied back and their
                                                            // rank counted.
                                                            if (!string.IsNullOrEmpty(str_URL) && ((dt_release != null && dt_release.Rows.Count > 0) || (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)))
                                                            {
                                                                bool bIsST = false; //判断是否需要使用标题表(t_title)进行匹配
                                                                //获取行
                                                                DataRow dr_Release = null;
                                                                if (dt_release != null)
                                                                {
                                                                    // The first release row whose name label appears in
                                                                    // the displayed URL wins; bIsST then means "shown on
                                                                    // a release site".
                                                                    foreach (DataRow dr in dt_release.Rows)
                                                                    {
                                                                        if (!string.IsNullOrEmpty(dr["url"].ToString()))
                                                                        {
                                                                            string strRelease = UrlRealmName(dr["url"].ToString());
                                                                            // Contains("") is true for any string, so a row
                                                                            // whose URL reduces to an empty label matches every
                                                                            // result.
                                                                            if (str_URL.Contains(strRelease))
                                                                            {
                                                                                dr_Release = dr;
                                                                                bIsST = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                bool bIsSTD = false; //判断是否需要使用标题表(t_title)进行匹配
                                                                // The block's full text, not just its link, must
                                                                // mention the company name or short name for the
                                                                // release-site and own-site paths to count.
                                                                bIsSTD = hdc[j].InnerText.Trim().Contains(l_KeyWord[i].StrCompanyName.Trim()) || hdc[j].InnerText.Trim().Contains(l_KeyWord[i].StrCompanyShortName.Trim());
                                                                if (bIsST && bIsSTD)
                                                                {
                                                                    if (dr_Release != null)
                                                                    {
                                                                        // When both hold, bIsST is replaced by whether the
                                                                        // link text matches a stored title for that release
                                                                        // site; without a release match bIsST stays false.
                                                                        bIsST = getTitle(l_KeyWord[i].StrProduct_Id.Trim(), l_KeyWord[i].StrName.Trim(), hdcA[0].InnerText, dr_Release["id"].ToString().Trim());
                                                                    }

                                                                }
                                                                //获取身域名（去除www与.com之类的域名）
                                                                string str_URLD = l_KeyWord[i].StrSiteUrl.TrimStart('-').Trim();
                                                                str_URLD = UrlRealmName(str_URLD);

                                                                //cooperation_platform
                                                                bool bIsDP = false;//判断在发布平台获取的URL值是否通过则在合作平台查询
                                                                // A result qualifies directly when it mentions the
                                                                // company and either matched a stored release title
                                                                // or is shown on the company's own domain.
                                                                if ((bIsST || str_URL.Contains(str_URLD)) && bIsSTD)
                                                                {
                                                                    bIsDP = true;
                                                                }
                                                                // Otherwise cooperation platforms are tried. This
                                                                // path does not require the company name in the
                                                                // block; it requires a platform domain in the URL
                                                                // plus a title match.
                                                                if (!bIsDP)
                                                                {
                                                                    //判断在合作平台获取的URL值是否需要使用标题表(t_platform)进行匹配
                                                                    bool bIsDT = false;
                                                                    DataRow dr_Cooperation = null;
                                                                    if (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)
                                                                    {
                                                                        foreach (DataRow dr in dt_cooperation_platform.Rows)
                                                                        {
                                                                            if (!string.IsNullOrEmpty(dr["url"].ToString()))
                                                                            {
                                                                                string str_CooperationURLD = UrlRealmName(dr["url"].ToString());
                                                                                if (str_URL.Contains(str_CooperationURLD))
                                                                                {
                                                                                    //判断合作平台是否属于属于本身所在的父目录以下
                                                                                    if (str_URL.Contains(str_cooperation_platform) || str_URL.Contains(str_cooperation_platform.Substring(0, 4)))
                                                                                    {
                                                                                        dr_Cooperation = dr;
                                                                                        bIsDT = true;
                                                                                        break;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        if (bIsDT)
                                                                        {
                                                                            if (dr_Cooperation != null)
                                                                            {
                                                                                // The link text must match one of that platform's
                                                                                // stored article titles; see getPlatformTitle.
                                                                                bIsDP = getPlatformTitle(hdcA[0].InnerText, dr_Cooperation["id"].ToString().Trim());
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                //设置标签
                                                                if (bIsDP)
                                                                {
                                                                    // Green marks a hit on the company's own domain and
                                                                    // red a hit on a release site or platform; bisHit
                                                                    // records whether any own-domain hit occurred on
                                                                    // this page.
                                                                    bool bIsColor = false;
                                                                    if (str_URL.Contains(str_URLD))
                                                                    {
                                                                        // The first own-domain hit overrides an earlier
                                                                        // other-site rank. For example, red at rank 2 sets
                                                                        // iRankingD to 2, green at rank 5 changes it to 5,
                                                                        // and a later green at 7 leaves it at 5.
                                                                        if (!bisHit)
                                                                        {
                                                                            //排名
                                                                            iRankingD = iRanking;
                                                                        }
                                                                        //命中次数
                                                                        bisHit = true;
                                                                        bIsColor = true;
                                                                    }
                                                                    //获取文章链接
                                                                    if (string.IsNullOrEmpty(strURLD))
                                                                    {
                                                                        strURLD = GetUrl(hdcA[0].GetAttributeValue("href", "").ToString());//获取异步请求后的Response返回的URL地址
                                                                        if (string.IsNullOrEmpty(strURLD))
                                                                        {
                                                                            strURLD = hdcA[0].GetAttributeValue("href", "").ToString();
                                                                        }
                                                                    }
                                                                    //关键词排名记录
                                                                    strPositionD = strPositionD + iRanking.ToString().Trim() + ",";

                                                                    if (bIsColor)
                                                                    {
                                                                        hdcA[0].InnerHtml = "<span style='border: 2px solid green;'>" + hdcA[0].InnerHtml + "</span>";
                                                                    }
                                                                    else
                                                                    {
                                                                        hdcA[0].InnerHtml = "<span style='border: 2px solid red;'>" + hdcA[0].InnerHtml + "</span>";
                                                                    }

                                                                    iCount++;
                                                                    // Falls back to the first matched rank of any kind
                                                                    // when no own-domain hit has been seen yet.
                                                                    if (iRankingD == 0)
                                                                    {
                                                                        iRankingD = iRanking;
                                                                    }

                                                                }
                                                                // Counts results whose link text contains the
                                                                // keyword, for every block that passed the URL and
                                                                // table check, whether or not it matched.
                                                                if (hdcA[0].InnerText.Contains(l_KeyWord[i].StrName.Trim()))
                                                                {
                                                                    iOverallCount++;
                                                                }

                                                            }
                                                            // The border markup was added to the block's
                                                            // separate document; copying its markup back into
                                                            // hdc[j] puts it into the full page that is written
                                                            // to disk below.
                                                            hdc[j].InnerHtml = docChile.DocumentNode.InnerHtml;
                                                        }

                                                        // This sits inside the try, so a block that throws
                                                        // does not advance the counter, and the next block
                                                        // receives the same rank number.
                                                        iRanking++;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }

                                                //获取标题对应数据
                                                if (j >= hdc.Count)
                                                {
                                                    //将命中数量不为0并且标题采集不为空则进行保存数据
                                                    if (iCount > 0)
                                                    {
                                                        try
                                                        {
                                                            //位置转换
                                                            int iPosition = 0;
                                                            // Maps pn to a 1-based page number, in effect pn/10
                                                            // + 1; for example "20" gives position 3.
                                                            switch (str_baidu_pagination)
                                                            {
                                                                case "0":
                                                                    iPosition = 1;
                                                                    break;
                                                                case "10":
                                                                    iPosition = 2;
                                                                    break;
                                                                case "20":
                                                                    iPosition = 3;
                                                                    break;
                                                                case "30":
                                                                    iPosition = 4;
                                                                    break;
                                                                case "40":
                                                                    iPosition = 5;
                                                                    break;
                                                                case "50":
                                                                    iPosition = 6;
                                                                    break;

                                                            }
                                                            //保存内容页面
                                                            string strDate1 = DateTime.Now.ToString("yyyyMMddHHmmss_ffff", DateTimeFormatInfo.InvariantInfo);
                                                            string filePath = str_html_path + "/" + strDate1 + "_baidu.html";
                                                            string url = AppDomain.CurrentDomain.BaseDirectory + filePath;
                                                            if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + str_html_path))
                                                            {
                                                                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + str_html_path);
                                                            }
                                                            using (StreamWriter streamWriter = new StreamWriter(url, false, System.Text.Encoding.GetEncoding("utf-8")))
                                                            {
                                                                //清空页面中图片的地址
                                                                HtmlAgilityPack.HtmlNodeCollection baiduImage = root.SelectNodes("//img");
                                                                if (baiduImage != null)
                                                                {
                                                                    int iIndex = 0;
                                                                    for (iIndex = 0; iIndex < baiduImage.Count; iIndex++)
                                                                    {
                                                                        try
                                                                        {
                                                                            // An img with no src attribute throws a
                                                                            // NullReferenceException here, which the per-image
                                                                            // catch absorbs.
                                                                            if (baiduImage[iIndex].Attributes["src"].Value != null && baiduImage[iIndex].Attributes["src"].Value != "")
                                                                            {
                                                                                baiduImage[iIndex].Attributes["src"].Value = "";
                                                                            }
                                                                        }
                                                                        catch
                                                                        {

                                                                        }
                                                                    }
                                                                    if (iIndex >= baiduImage.Count)
                                                                    {
                                                                        str_html = root.InnerHtml;
                                                                    }
                                                                }
                                                                streamWriter.Write(Shove.HTML.HTML.ClearScript(str_html));
                                                            }
                                                            //上传内容（HTML）
                                                            try
                                                            {

                                                                // One retry on failure; the retry's result is not
                                                                // checked, and the local copy is deleted either way
                                                                // unless opening the file threw.
                                                                int iUploadHtml = Upload_Request(url, strDate1 + "_baidu.html");
                                                                if (iUploadHtml == 0)
                                                                {
                                                                    Upload_Request(url, strDate1 + "_baidu.html");
                                                                }
                                                                File.Delete(url);
                                                            }
                                                            catch
                                                            {

                                                            }
                                                            //保存数据
                                                            t_title_search_count t_title_search_count = new t_title_search_count();
                                                            // One record per page with hits; release_site_id
                                                            // falls back to -1 when the stored id is not a
                                                            // number.
                                                            t_title_search_count.key_word_id = l_KeyWord[i].LId;
                                                            t_title_search_count.key_word_name = l_KeyWord[i].StrName;
                                                            t_title_search_count.release_site_id = Shove._Convert.StrToLong(l_KeyWord[i].StrReleaseSiteId.Trim(), -1);
                                                            t_title_search_count.ranking = iRankingD;
                                                            t_title_search_count.position = iPosition;
                                                            t_title_search_count.url = strURLD;
                                                            t_title_search_count.search_type = 1;
                                                            t_title_search_count.is_release_site_data = bisHit;
                                                            t_title_search_count.count = iCount;
                                                            t_title_search_count.overall_count = iOverallCount;
                                                            t_title_search_count.html_url = filePath;
                                                            // The div selector settings used for this page are
                                                            // stored with the record.
                                                            t_title_search_count.label_type = str_xpath_baidu_div;
                                                            t_title_search_count.label_attribute_type = str_xpath_baidu_div_attribute_type;
                                                            t_title_search_count.label_attribute_value = str_xpath_baidu_div_attribute;
                                                            t_title_search_count.label_position = strPositionD;
                                                            t_title_search_count.year = iYear;
                                                            t_title_search_count.week = iWeek;
                                                            t_title_search_count.is_short = IType;

                                                            l_search_count.Add(t_title_search_count);
                                                        }
                                                        catch (Exception exc)
                                                        {
                                                            //标题数据获取问题，则跳出
                                                            bis_null_baidu = true;
                                                        }

                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // No result blocks on one of the first four pages
                                                // sets that page's flag, which blocks the whole
                                                // save; pn 40 and 50 have no flag, so empty fifth or
                                                // sixth pages do not.
                                                if (str_baidu_pagination == "0")
                                                {
                                                    bis_null_baidu1 = true;
                                                }
                                                else if (str_baidu_pagination == "10")
                                                {
                                                    bis_null_baidu2 = true;

                                                }
                                                else if (str_baidu_pagination == "20")
                                                {
                                                    bis_null_baidu3 = true;
                                                }
                                                else if (str_baidu_pagination == "30")
                                                {
                                                    bis_null_baidu4 = true;
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // Reached when the block selector matched nothing;
                                            // handled the same way as an empty collection.
                                            if (str_baidu_pagination == "0")
                                            {
                                                bis_null_baidu1 = true;
                                            }
                                            else if (str_baidu_pagination == "10")
                                            {
                                                bis_null_baidu2 = true;

                                            }
                                            else if (str_baidu_pagination == "20")
                                            {
                                                bis_null_baidu3 = true;
                                            }
                                            else if (str_baidu_pagination == "30")
                                            {
                                                bis_null_baidu4 = true;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Reached when the download came back empty, including
                                        // every failure inside GetHtml.
                                        if (str_baidu_pagination == "0")
                                        {
                                            bis_null_baidu1 = true;
                                        }
                                        else if (str_baidu_pagination == "10")
                                        {
                                            bis_null_baidu2 = true;

                                        }
                                        else if (str_baidu_pagination == "20")
                                        {
                                            bis_null_baidu3 = true;
                                        }
                                        else if (str_baidu_pagination == "30")
                                        {
                                            bis_null_baidu4 = true;
                                        }

                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception escaping a page's processing sets the general
                                // flag, so the run is not saved.
                                bis_null_baidu = true;
                            }
                        }
                    }
                }
                // Only reached when the keyword loop ran to the end; an exception escaping it
                // skips saving, and the event is not set from this thread.
                if (i >= l_KeyWord.Count)
                {
                    bis_success_baidu = true;
                    getTitleSearchWeek();
                }
            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        private void getTitleSearchWeek()
        {
            try
            {
                // Does nothing, not even setting the event, unless getBaiduDate marked the run as
                // complete.
                if (bis_success_baidu)
                {
                    // A single error or empty-page flag skips both the insert and the cache
                    // delete, but the event below is still set.
                    if (!bis_null_baidu && !bis_null_baidu1 && !bis_null_baidu2 && !bis_null_baidu3 && !bis_null_baidu4)
                    {
                        //执行保存程序 
                        WebPublishService bsWebService = new WebPublishService();

                        //保存标题
                        t_title_search_count[] t_search_count = null;
                        if (l_search_count.Count > 0)
                        {
                            // The list is copied into an array for the service call; when nothing
                            // matched, the array stays null and no insert is made.
                            t_search_count = new t_title_search_count[l_search_count.Count];
                            for (int i = 0; i < l_search_count.Count; i++)
                            {
                                t_search_count[i] = l_search_count[i];
                            }
                        }
                        if (t_search_count != null)
                        {
                            // A negative return is treated as failure: the event is set and the
                            // cache delete below is skipped.
                            if (bsWebService.setTitleSearchCountInsertList(t_search_count) < 0)
                            {
                                //保存数据失败，结束程序
                                e.Set();
                                return;
                            }
                        }
                        //删除缓存表数据
                        bsWebService.setSearchReleaseDelete(StrId);
                    }
                    // Signals the waiting caller that the run has finished.
                    e.Set();
                }
            }
            catch (Exception)
            {
                // Any exception from the service calls still releases the waiting caller.
                e.Set();
            }
        }

        /// <summary>
        /// 获取文章标题
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strSTitle"></param>
        /// <returns></returns>
        private bool getTitle(string strProductId, string strTitle, string strSTitle, string strReleaseId)
        {
            // Returns true when the result link text strSSTitle matches a stored title of the
            // given release site, by several partial rules; the product id argument is not used by
            // the matching.
            try
            {
                if (dt_tilte != null && dt_tilte.Rows.Count > 0)
                {
                    // The release id is inserted unquoted into the DataTable filter expression, so
                    // it must be numeric; an empty or non-numeric id makes Select throw, which
                    // returns false.
                    DataRow[] dr_tilte = dt_tilte.Select("t_release_id=" + strReleaseId.Trim() + " ");
                    if (dr_tilte.Length > 0)
                    {
                        foreach (DataRow dr in dr_tilte)
                        {
                            if (!string.IsNullOrEmpty(dr["title"].ToString()))
                            {
                                // The keyword is removed from the stored title and the rest is
                                // split into halves. For example, "abcKEYdef" with keyword "KEY"
                                // gives "abcdef", then "abc" and "def"; an odd length such as
                                // "abcde" gives "ab" and "cde".
                                string titleRest = dr["title"].ToString().Trim().Replace(strTitle.Trim(), "");
                                string firstHalf = titleRest.Substring(0, titleRest.Length / 2);
                                string secondHalf = titleRest.Substring((titleRest.Length / 2), (titleRest.Length - (titleRest.Length / 2)));
                                string storedFirstPart = "";
                                string storedSecondPart = "";
                                try
                                {
                                    // Comma-separated stored titles also match on their first two
                                    // parts. Without a comma, [1] throws after the first part is
                                    // set, so only the second part stays empty.
                                    storedFirstPart = dr["title"].ToString().Trim().Split(',')[0].Trim();
                                    storedSecondPart = dr["title"].ToString().Trim().Split(',')[1].Trim();
                                }
                                catch
                                {
                                }
                                // If the stored title is only the keyword, both halves are empty
                                // and Contains("") makes any link text match.
                                if (strSTitle.Contains(dr["title"].ToString().Trim()) || strSTitle.Contains(firstHalf) || strSTitle.Contains(secondHalf) || (!string.IsNullOrEmpty(storedFirstPart) && strSTitle.Contains(storedFirstPart)) || (!string.IsNullOrEmpty(storedSecondPart) && strSTitle.Contains(storedSecondPart)))
                                {
                                    return true;
                                }
                                //用于去掉【】值

                                string strT = strSTitle.Replace("【", "");

                                if (strT.Contains("】"))
                                {
                                    string[] strList = strT.Split('】');
                                    if (strList.Length > 0)
                                    {
                                        strT = strList[0].Trim();
                                    }
                                }

                                strT = strT.Replace("】", "");

                                string resultFirstPart = "";
                                string resultSecondPart = "";
                                try
                                {
                                    // The first two comma parts of the cleaned link text, with
                                    // dots removed, are looked up as exact titles.
                                    resultFirstPart = strT.Split(',')[0].Trim().Replace(".", "");
                                    resultSecondPart = strT.Split(',')[1].Trim().Replace(".", "");
                                }
                                catch
                                {
                                }
                                if (!string.IsNullOrEmpty(resultFirstPart))
                                {
                                    // This lookup searches the whole title table, not just rows of
                                    // the given release site. Single quotes are doubled so the
                                    // text stays a valid string literal in the filter expression.
                                    DataRow[] dr_tilte1 = dt_tilte.Select("title='" + resultFirstPart.Trim().Replace("'", "''") + "' ");
                                    if (dr_tilte1.Length > 0)
                                    {
                                        return true;
                                    }
                                }
                                if (!string.IsNullOrEmpty(resultSecondPart))
                                {
                                    DataRow[] dr_tilte1 = dt_tilte.Select("title='" + resultSecondPart.Trim().Replace("'", "''") + "' ");
                                    if (dr_tilte1.Length > 0)
                                    {
                                        return true;
                                    }
                                }

                            }
                        }

                    }
                }
                // False means no stored title for that release site matched by any of the rules.
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取合作平台数据
        /// </summary>
        /// <param name="strSTitle"></param>
        /// <param name="strPlatformId"></param>
        /// <returns></returns>
        private bool getPlatformTitle(string strSTitle, string strPlatformId)
        {
            try
            {
                // Returns true when the result link text contains a stored article title for the
                // platform, or either half of one; no keyword is removed here.
                if (dt_artical != null && dt_artical.Rows.Count > 0)
                {
                    // As in getTitle, the platform id goes unquoted into the filter, so a
                    // non-numeric id throws and returns false.
                    DataRow[] dr_tilte = dt_artical.Select("platform_id=" + strPlatformId.Trim() + " ");
                    if (dr_tilte.Length > 0)
                    {
                        foreach (DataRow dr in dr_tilte)
                        {
                            if (!string.IsNullOrEmpty(dr["title"].ToString()))
                            {
                                string storedTitle = dr["title"].ToString().Trim();
                                // For example, "abcdef" gives "abc" and "def"; a one-character
                                // title gives an empty first half, and Contains("") then matches
                                // any link text.
                                string firstHalf = storedTitle.Substring(0, storedTitle.Length / 2);
                                string secondHalf = storedTitle.Substring((storedTitle.Length / 2), (storedTitle.Length - (storedTitle.Length / 2)));
                                if (strSTitle.Contains(dr["title"].ToString().Trim()) || strSTitle.Contains(firstHalf) || strSTitle.Contains(secondHalf))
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

        /// <summary>
        /// 去掉注释
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string RemoveBeginDiginit(string s)
        {
            // The non-greedy pattern removes each comment separately, but '.' does not match line
            // breaks, so a comment spanning several lines is left in place.
            Regex myRegex = new Regex("<!--.*?-->");
            s = myRegex.Replace(s, "");
            return s;
        }

        #region 多线程抓取爬虫百度
        /// <summary>
        /// 百度抓取线程
        /// </summary>
        private void InitBaiduMenu()
        {
            try
            {
                // Aborts any earlier crawl thread of this instance; on the first call the field is
                // null, and the resulting exception is ignored.
                initMenu_baidu.Abort();
            }
            catch { }
            // A background thread does not keep the process alive, so the caller should wait on
            // the event to let the crawl finish.
            initMenu_baidu = new Thread(new ThreadStart(getBaiduDate));
            initMenu_baidu.IsBackground = true;
            initMenu_baidu.Start();
            // The priority is lowered just after the thread starts.
            initMenu_baidu.Priority = ThreadPriority.Lowest;
        }
        #endregion


        /// <summary>
        /// 流程-关键词查找（百度获取主程序）
        /// </summary>
        /// <param name="o">线程处理的通知事件</param>
        public void getHttpSearchBaidu(Object o)
        {
            // The cast runs before the try, so an argument that is not a ManualResetEvent throws
            // to the caller without any event being set.
            e = (ManualResetEvent)o;
            try
            {
                //构建连接Web服务对象
                WebPublishService bsWebService = new WebPublishService();

                //获取需要检索的内容
                if (!getData())
                {
                    e.Set();
                    return;
                }

                // When the service returns no table, dt_release keeps its previous contents,
                // initially an empty table, which then stops the run below.
                DataSet dsRelease = DataFormatter.RetrieveDataSet(bsWebService.getReleaseSelect());
                if (dsRelease.Tables.Count > 0)
                {
                    dt_release = dsRelease.Tables[0];
                }
                if (dt_release != null && dt_release.Rows.Count <= 0)
                {
                    e.Set();
                    return;
                }

                // Cooperation platforms are optional; an empty table only removes that matching
                // path in getBaiduDate.
                DataSet dsCooPlat = DataFormatter.RetrieveDataSet(bsWebService.getCooperationPlatform());
                if (dsCooPlat.Tables.Count > 0)
                {
                    dt_cooperation_platform = dsCooPlat.Tables[0];
                }

                // Titles are loaded for the keyword's release site and company site ids read by
                // getData.
                DataSet dsTitle = DataFormatter.RetrieveDataSet(bsWebService.getSynthTitleSelect(StrRelease_Id, StrSite_Id));
                if (dsTitle.Tables.Count > 0)
                {
                    dt_tilte = dsTitle.Tables[0];
                }
                if (dt_tilte != null && dt_tilte.Rows.Count < 0)
                {
                    e.Set();
                    return;
                }

                // Platform article titles are loaded by company site id and used by
                // getPlatformTitle.
                DataSet dsTitlePT = DataFormatter.RetrieveDataSet(bsWebService.getSynthTitlePlatromSelect(StrSite_Id));
                if (dsTitlePT.Tables.Count > 0)
                {
                    dt_artical = dsTitlePT.Tables[0];
                }

                // Flags, results and the year/week stamp are reset before each run, so earlier
                // runs of the same instance cannot block or leak into this one.
                bis_success_baidu = false;
                bis_null_baidu = false;
                bis_null_baidu1 = false;
                bis_null_baidu2 = false;
                bis_null_baidu3 = false;
                bis_null_baidu4 = false;
                l_search_count.Clear();
                iYear = DateTime.Now.Year;
                iWeek = GetWeekOfYear(DateTime.Now);
                //设置爬虫查找标记
                if (!setElementLabel())
                {

                    e.Set();
                    return;
                }
                //文章获取线程执行
                InitBaiduMenu();
            }
            catch (Exception)
            {
                e.Set();
            }
        }
    }
}
