/*
 * Static helpers for an ASP.NET site that read and write per-site cookies, emit client-side alert
 * scripts, fetch remote pages, parse a compact query-condition syntax into SQL WHERE fragments,
 * bracket field names (turning brackets into backticks for MySQL), page through results, convert
 * tables to JSON, XML or object lists, and redirect to an error page. Most methods read
 * HttpContext.Current, so they only work while a request is being handled. Cookie names are always
 * suffixed with the site id from SitePublicValue, and a writer and its reader must pass the same
 * isSecurity flag, because the stored value is encrypted with m_Key only when that flag is set.
 * Shared static state is m_Key, ProjectFileName and the upload extension table that
 * LegalUploadFile fills on its first call.
 */
using System;
using IService = SolteVex.Site.Service.Base.IService;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Data;
using SolteVex.Site.Log;
using System.Xml;
using System.IO;
using Shove;
using System.Text.RegularExpressions;
using System.Net;
using Shove.DatabaseFactory;
using System.Drawing;
using System.Drawing.Imaging;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using System.Security.Cryptography;


namespace SolteVex.Site.Business
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public partial class SitePublicFunction
    {
        /// <summary>
        /// 用户加密密钥
        /// </summary>
        public static string m_Key = "<TRIPLE_DES_KEY>";

        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        /// <param name="expiresMinutes">有效期(0=长效)</param>
        public static void SaveCookieParas(string domain, string name, string value, bool isSecurity, bool httpOnly, int expiresMinutes)
        {
            // Every cookie helper appends the site id to the name, so a name of "loginid" on site
            // 12 is stored as "loginid12"; writers, readers, deleters and SetCookieExpires all
            // apply the same suffix, so callers always pass the bare name.
            string siteId = SitePublicFunction.GetSiteId().ToString();
            name += siteId;

            //设置全局Cookie名称
            HttpCookie cookie = new HttpCookie(name);
            // The overloads that take no domain pass string.Empty here.
            cookie.Domain = domain;
            cookie.HttpOnly = httpOnly;
            // A value of 0 sets no Expires at all, so the browser keeps the cookie only for the
            // current browser session.
            if (expiresMinutes != 0)
            {
                // One extra second is added to the expiry: 30 minutes becomes the current time
                // plus 30 minutes and 1 second.
                cookie.Expires = DateTime.Now.AddMinutes(expiresMinutes).AddSeconds(1);
            }
            if (isSecurity)
            {
                // The value is encrypted with m_Key first and URL-encoded afterwards;
                // GetCookieParas undoes these steps in reverse order, URL-decoding first and
                // decrypting second.
                cookie.Value = HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(value, m_Key, "utf-8"));
            }
            else
            {
                cookie.Value = HttpUtility.UrlEncode(value);
            }

            // The cookie is added to the response only, so Request.Cookies in the same request
            // still holds the old value; SetCookieExpires looks at the response first for this
            // reason.
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        /// <param name="isSecurity">是否加密</param>
        /// <param name="httpOnly">是否仅http协议</param>
        public static void SaveCookieParas(string domain, string name, string value, bool isSecurity, bool httpOnly)
        {
            // Leaves expiresMinutes at 0, so no expiry is set.
            SaveCookieParas(domain, name, value, isSecurity, httpOnly, 0);
        }
        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        /// <param name="isSecurity">是否加密</param>
        /// <param name="httpOnly">是否仅http协议</param>
        public static void SaveCookieParas(string name, string value, bool isSecurity, bool httpOnly, int expiresMinutes)
        {
            string domain = string.Empty;
            // Passes an empty domain through to the full overload.
            SaveCookieParas(domain, name, value, isSecurity, httpOnly, expiresMinutes);
        }

        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        /// <param name="isSecurity">是否加密</param>
        public static void SaveCookieParas(string name, string value, bool isSecurity, bool httpOnly)
        {
            string domain = string.Empty;
            // Passes an empty domain and no expiry.
            SaveCookieParas(domain, name, value, isSecurity, httpOnly);
        }

        public static void SaveCookieParas(string domain, string name, string value, bool isSecurity)
        {
            // Turns HttpOnly off.
            SaveCookieParas(domain, name, value, isSecurity, false);
        }


        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        /// <param name="isSecurity">是否加密</param>
        public static void SaveCookieParas(string name, string value, bool isSecurity)
        {
            string domain = string.Empty;
            SaveCookieParas(domain, name, value, isSecurity);
        }

        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        public static void SaveCookieParas(string domain, string name, string value)
        {
            // Encryption defaults to on here, so every two- or three-argument write is encrypted
            // and must be read with GetCookieParas(name) or with isSecurity set to true.
            SaveCookieParas(domain, name, value, true);
        }

        /// <summary>
        /// 写COOKIE
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        public static void SaveCookieParas(string name, string value)
        {
            string domain = string.Empty;
            // Passes an empty domain, then an encrypted, non-HttpOnly cookie with no expiry.
            SaveCookieParas(domain, name, value);
        }

        /// <summary>
        /// 读取COOKIE,并自动还原成实际的值
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>值</returns>
        public static string GetCookieParas(string name, bool isSecurity)
        {
            // Applies the same site-id suffix that SaveCookieParas used when writing.
            string siteId = SitePublicFunction.GetSiteId().ToString();
            name += siteId;

            // A cookie the browser did not send gives an empty string, never null.
            if (HttpContext.Current.Request.Cookies[name] == null)
            {
                return "";
            }
            else
            {
                string value;
                try
                {
                    // Reads the raw request value before any decoding.
                    value = HttpContext.Current.Request.Cookies[name].Value.ToString();
                    value = HttpUtility.UrlDecode(value);
                    // isSecurity must match the flag used on the write; a plain cookie read with
                    // true goes through decryption, and any exception while decoding or decrypting
                    // is caught below and turned into an empty string.
                    if (isSecurity)
                    {
                        value = Shove._Security.Encrypt.DecryptSES(value, m_Key, "utf-8");
                    }
                }
                catch
                {
                    // Every failure inside the try ends up as an empty string, so callers cannot
                    // tell a missing cookie from an unreadable one.
                    value = string.Empty;
                }
                return value;
            }
        }

        /// <summary>
        /// 读取COOKIE,并自动还原成实际的值
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>值</returns>
        public static string GetCookieParas(string name)
        {
            // Defaults to decrypting, which matches the default of the shorter SaveCookieParas
            // overloads.
            return GetCookieParas(name, true);
        }

        /// <summary>
        /// 删除COOKIE 统一响应用cookie删除
        /// </summary>
        /// <param name="name">名称</param>
        public static void DelCookie(string domain, string name)
        {
            // Applies the same site-id suffix used on the write.
            string siteId = SitePublicFunction.GetSiteId().ToString();
            name += siteId;

            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            // Nothing is sent back when the browser did not send the cookie.
            if (cookie == null)
            {
                return;
            }
            else
            {
                // The browser removes a cookie when it gets one with the same name and a past
                // expiry, here 365 days back; the domain passed in must match the one used on the
                // write, or the browser keeps the original.
                HttpCookie cook = new HttpCookie(name);
                cook.Value = string.Empty;
                cook.Domain = domain;
                cook.HttpOnly = cookie.HttpOnly;
                cook.Expires = DateTime.Now.AddDays(-365);
                HttpContext.Current.Response.Cookies.Add(cook);
            }
        }

        /// <summary>
        /// 删除COOKIE 统一响应用cookie删除
        /// </summary>
        /// <param name="name">名称</param>
        public static void DelCookie(string name)
        {
            // Passes an empty domain to match the overloads that write without a domain.
            string domain = string.Empty;
            DelCookie(domain, name);
        }

        /// <summary>
        /// 设置cookie失效
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="name"></param>
        /// <param name="expiresMinutes"></param>
        public static void SetCookieExpires(string domain, string name, int expiresMinutes)
        {
            // Applies the same site-id suffix used on the write.
            string siteId = GetSiteId().ToString();
            name += siteId;
            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            // A cookie already added to the response in this request takes precedence over the one
            // the browser sent, so a value just written by SaveCookieParas is the one that gets
            // re-issued.
            if (Array.IndexOf(HttpContext.Current.Response.Cookies.AllKeys, name) >= 0)
            {
                cookie = HttpContext.Current.Response.Cookies[name];
            }

            // With no cookie or an empty value there is nothing to re-issue, so the method returns
            // without touching the response.
            if (cookie == null || cookie.Value == null || string.IsNullOrEmpty(cookie.Value.ToString()))
            {
                return;
            }

            // The stored value is copied as it is, already URL-encoded and possibly encrypted, so
            // it is not encoded a second time.
            HttpCookie cook = new HttpCookie(name);
            cook.Value = cookie.Value;
            cook.HttpOnly = cookie.HttpOnly;
            {
                cook.Domain = domain;
                // Same one-second margin as SaveCookieParas; a negative expiresMinutes gives an
                // expiry in the past, so the browser drops the cookie.
                cook.Expires = DateTime.Now.AddMinutes(expiresMinutes).AddSeconds(1);
            }
            HttpContext.Current.Response.Cookies.Add(cook);
        }

        /// <summary>
        /// 设置cookie失效
        /// </summary>
        /// <param name="name"></param>
        /// <param name="expiresMinutes"></param>
        public static void SetCookieExpires(string name, int expiresMinutes)
        {
            string domain = string.Empty;
            // Passes an empty domain to the full overload.
            SetCookieExpires(domain, name, expiresMinutes);
        }
        
        #region obsolete

        /// <summary>
        /// 获取工程文件信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static XmlElement GetProjectInformation(out string erMsg)
        {
            // erMsg stays empty on success and holds a message whenever the method returns null or
            // the Project element is missing.
            erMsg = string.Empty;
            XmlDocument xmlSiteExtraInfo;
            xmlSiteExtraInfo = new XmlDocument();

            // The path stays empty when no project file is named or found, which produces the
            // first error branch below.
            string xEimsPath=string.Empty;
            try
            {
                // ProjectFileName不为空，则使用ProjectFileName作为文件名
                if (string.IsNullOrEmpty(ProjectFileName))
                {
                    // 获取当前目录下所有文件名
                    string[] filePaths = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory);
                    // Without ProjectFileName, the method takes the first file in the application
                    // base directory whose extension is .eims or .ienproj, compared
                    // case-insensitively; Directory.GetFiles does not guarantee any order, so with
                    // several such files the choice is not fixed.
                    foreach (string txtNextFile in filePaths)
                    {
                        FileInfo fInfo = new FileInfo(txtNextFile);
                        if (fInfo.Extension.ToLower() == ".eims" || fInfo.Extension.ToLower() == ".ienproj")
                        {
                            xEimsPath = txtNextFile;
                            break;
                        }
                    }
                }
                else
                {
                    // ProjectFileName is taken relative to the application base directory and
                    // appended without a separator.
                    xEimsPath = AppDomain.CurrentDomain.BaseDirectory + ProjectFileName;
                }

                // No candidate file was found in the directory scan.
                if (string.IsNullOrEmpty(xEimsPath))
                {
                    erMsg = "无网站文件";
                    return null;
                }
                else if (!File.Exists(xEimsPath))
                {
                    erMsg = "工程文件不存在或无网站文件";
                    return null;
                }

                #region read xml file

                // Load throws on malformed XML or read errors, and the catch below reports either
                // as a damaged project file.
                xmlSiteExtraInfo.Load(xEimsPath);
                XmlNodeList xmlNodeList = xmlSiteExtraInfo.GetElementsByTagName("Project");
                // When no Project element exists, erMsg is set but execution continues;
                // XmlNodeList returns null for an index past its end, so the method returns null
                // alongside the message.
                if (xmlNodeList == null || xmlNodeList.Count == 0)
                {
                    erMsg = "工程文件信息丢失";
                }
                // Returns the first Project element found anywhere in the document, at any depth.
                return (XmlElement)xmlNodeList[0];
                #endregion
            }
            catch
            {
                // Any exception is reduced to this single message and the exception itself is
                // discarded.
                erMsg = "工程文件损坏";
                return null;
            }
            finally
            {
                // Clearing the local variable does not affect the returned element, which still
                // belongs to the loaded document.
                xmlSiteExtraInfo = null;
            }

        }

        #endregion

        /// <summary>
        /// This static value is shared by every request in the application domain; set it before
        /// calling GetProjectInformation to skip the directory scan.
        /// </summary>
        public static string ProjectFileName { get; set; }

        /// <summary>
        /// 获取站点ID
        /// </summary>
        public static long GetSiteId()
        {
            // The site id used as the cookie-name suffix comes from SitePublicValue.
            return SitePublicValue.SiteId;
        }


        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="msg">消息</param>
        public static void Alert(Page page, string msg)
        {
            // The message is placed between double quotes inside alert() with only CRLF pairs
            // removed. All three Alert overloads register under the key "alter" for the page type,
            // and ClientScriptManager ignores a second registration with the same type and key, so
            // only the first Alert in a request reaches the page.
            page.ClientScript.RegisterStartupScript(page.GetType(), "alter", "alert(\"" + msg.Replace("\r\n", "") + "\")", true); 
        }


        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="isCloseWindow">是否关闭当前窗口</param>
        public static void Alert(Page page, string msg, bool isCloseWindow)
        {
            // With isCloseWindow, the script clears self.opener and then closes the window after
            // the alert is dismissed.
            if (isCloseWindow)
            {
                page.ClientScript.RegisterStartupScript(page.GetType(), "alter", "alert(\"" + msg.Replace("\r\n", "") + "\");self.opener=null;self.close();", true); 
            }
            else
            {
                page.ClientScript.RegisterStartupScript(page.GetType(), "alter", "alert(\"" + msg.Replace("\r\n", "") + "\")", true); 
            }
        }

        /// <summary>
        /// 执行Javascript命令
        /// </summary>
        /// <param name="msg">Javascript命令</param>
        public static void RunScript(Page page, string script)
        {
            // The script runs inside a $(function(){...}) ready callback wrapped in try/catch, so
            // its errors, including an undefined $, are silently swallowed; the fixed key
            // "RunScript" means only the first call per page type and request is registered.
            page.ClientScript.RegisterStartupScript(page.GetType(), "RunScript", "try{$(function(){" + script + "})}catch(err){}", true); 
        }


        /// <summary>
        /// 弹出对话框并跳转到指定地址
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="url">指定地址</param>
        public static void Alert(Page page, string msg, string url)
        {
            // This overload removes no line breaks from the message, unlike the other two, and
            // puts the URL inside single quotes for window.location.href; it shares the "alter"
            // key, so it is dropped if another Alert already registered in the same request.
            page.ClientScript.RegisterStartupScript(page.GetType(), "alter", "alert(\"" + msg + "\");window.location.href='" + url + "'", true);
        }


        /// <summary>
        /// 记录异常
        /// </summary>
        /// <param name="ex">异常</param>
        public static void RecordError(Exception ex)
        {
            // Logs the exception at error level with an empty message text.
            RuntimeLog.Write.Error(string.Empty, ex);
        }


        /// <summary>
        /// 记录一个消息
        /// </summary>
        /// <param name="msg">消息</param>
        public static void RecordMsg(string msg)
        {
            // Logs at info level; SysError also uses this to record the full text of database
            // exceptions.
            RuntimeLog.Write.Info(msg);
        }

        /// <summary>
        /// POST方式提交页面内容
        /// </summary>
        /// <param name="url">提交的目标URL</param>
        /// <param name="RequestString">请求字符串</param>
        /// <returns>服务器返回结果</returns>
        public static string Post(string url, string RequestString, int TimeoutSeconds)
        {
            // A URL that WebRequest.Create rejects, or one whose scheme does not yield an
            // HttpWebRequest, is logged and gives an empty string.
            HttpWebRequest httpWebRequest;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("获取URL内容时出现异常,URL" + url, ex);
                return string.Empty;
            }
            // A zero or negative value leaves the HttpWebRequest default timeout unchanged;
            // positive values are in seconds, for example 5 gives 5000 ms.
            if (TimeoutSeconds > 0)
            {
                httpWebRequest.Timeout = 1000 * TimeoutSeconds;
            }
            httpWebRequest.Method = "POST";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/43.0.2357.81 Safari/537.36";
            httpWebRequest.AllowAutoRedirect = true;
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            // The caller must pass a string that is already form-encoded; it is sent as GB2312
            // bytes, and the response below is also decoded as GB2312 whatever charset the server
            // declares.
            byte[] requestBytes = Encoding.GetEncoding("gb2312").GetBytes(RequestString);
            try
            {
                // The request body must be fully written before GetResponse is called.
                using (Stream reqStream = httpWebRequest.GetRequestStream())
                {
                    reqStream.Write(requestBytes, 0, requestBytes.Length);
                    reqStream.Close();
                }
                // Redirects are followed here, unlike GetHtml.
                using (HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.GetEncoding("gb2312")))
                {
                    return streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                //记录异常
                RuntimeLog.Write.Error("获取URL内容时出现异常,URL" + url, ex);
                // Network errors and non-success statuses, which make GetResponse throw a
                // WebException, are logged and give an empty string, the same result as an empty
                // response body.
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取网页源代码
        /// </summary>
        /// <param name="url"></param>
        /// <param name="encodeing"></param>
        /// <param name="TimeoutSeconds"></param>
        /// <returns></returns>
        public static string GetHtml(string url, string encodeing, int TimeoutSeconds)
        {
            // These are declared outside the try so the finally block can close whichever of them
            // was opened.
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            StreamReader streamReader = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("获取URL内容时出现异常,URL" + url, ex);
                // Creation failures are logged and give an empty string before any request is
                // sent.
                return string.Empty;
            }
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/43.0.2357.81 Safari/537.36";
            // Redirects are not followed, so a 3xx reply comes back without an exception, fails
            // the OK check below and ends in an empty string.
            httpWebRequest.AllowAutoRedirect = false;
            // A non-positive value keeps the default timeout; positive values are seconds
            // converted to milliseconds.
            if (TimeoutSeconds > 0)
            {
                httpWebRequest.Timeout = 1000 * TimeoutSeconds;
            }
            try
            {
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // Only status 200 has its body read; every other status falls through to the empty
                // return at the end.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    // encodeing is an encoding name such as "utf-8"; an unknown name makes
                    // Encoding.GetEncoding throw inside the try, which is logged and gives an
                    // empty string.
                    streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding(encodeing));
                    return streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                //记录异常
                RuntimeLog.Write.Error("获取URL内容时出现异常,URL" + url, ex);
                return string.Empty;
            }
            finally
            {
                // The finally block also runs after the return inside the try, so the reader and
                // the response are always closed.
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
            // Reached for any non-200 reply that did not throw.
            return string.Empty;
        }
        

        /// <summary>
        /// 将时间变量转换成字符串
        /// </summary>
        /// <param name="InDateTime">日期时间</param>
        /// <returns>默认日期格式字符串</returns>
        public static string FormatDateTimeToString(DateTime InDateTime)
        {
            // The 's' format is the invariant sortable pattern yyyy-MM-ddTHH:mm:ss, so the result
            // does not depend on the server culture; GetUrlConditonPara relies on it for date
            // ranges.
            return InDateTime.GetDateTimeFormats('s')[0].ToString();
        }


        /// <summary>
        /// 用户加密密钥
        /// </summary>
        public static string PublicKey
        {
            get
            {
                // Returns the same m_Key used for encrypted cookies; SysError encrypts the error
                // tip with it.
                return m_Key;
            }
        }


        /// <summary>
        /// 根据Key获取Value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetConfigKeyValue(string key)
        {
            // Lowercases the value by default; pass false to keep its case.
            return GetConfigKeyValue(key, true);
        }

        /// <summary>
        /// 根据Key获取Value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetConfigKeyValue(string key, bool tolower)
        {
            // A null or empty key gives an empty string without reading the file.
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            // The key is placed inside a single-quoted XPath literal, so a key containing a single
            // quote yields an invalid expression.
            string xpath = "/configuration/appSettings/add[@key='" + key + "']";

            XmlDocument xmldoc = new XmlDocument();
            try
            {
                // web.config is read from disk on every call instead of through the configuration
                // cache; any load failure gives an empty string.
                xmldoc.Load(AppDomain.CurrentDomain.BaseDirectory + "web.config");
            }
            catch
            {
                return string.Empty;
            }
            if (xmldoc == null)
            {
                return string.Empty;
            }

            // Only the first add element under appSettings with a matching key is used.
            XmlNode node = xmldoc.SelectSingleNode(xpath);
            xmldoc = null;
            if (node == null)
            {
                return string.Empty;
            }
            else
            {
                if (tolower)
                {
                    // The value attribute is read directly once the node is found.
                    return node.Attributes["value"].Value.ToLower();
                }
                else
                {
                    return node.Attributes["value"].Value;
                }
            }
        }

        /// <summary>
        /// 获取当前数据库连接类型
        /// </summary>
        /// <returns></returns>
        public static string GetDataProvider(out string erMsg)
        {
            // erMsg is always empty, so callers that check it always go on with the provider
            // string from SitePublicValue.
            erMsg = string.Empty;
            return SitePublicValue.DataProvider;
        }

        /// <summary>
        /// 返回标准查询类型,如果有异常则返回0=1,加入条件是正确和不重复的
        /// </summary>
        /// <returns>2012-05-09 修改</returns>
        public static string GetUrlConditonPara()
        {
            // The Request indexer looks up "cnd" across query string, form, cookies and server
            // variables, in that order; a missing value means no condition.
            string condition = HttpContext.Current.Request["cnd"] == null ? string.Empty : HttpContext.Current.Request["cnd"].ToString();
            return GetUrlConditonPara(condition);
        }

        /// <summary>
        /// 返回标准查询类型,如果有异常则返回0=1,加入条件是正确和不重复的
        /// </summary>
        /// <returns>2012-05-09 修改</returns>
        public static string GetUrlConditonPara(string condition)
        {
            // Syntax: '&' separates groups joined with AND, '|' separates options inside a group
            // joined with OR, and each option is field:value (=), field@a,b (between), field%text
            // (like) or field?a,b,... (in). Example: "type:1|type:2&price@10,20" gives
            // "([type]='1' or [type]='2') and ([price] between '10' and '20')". An empty input
            // gives an empty string, meaning no filter.
            if (string.IsNullOrEmpty(condition))
            {
                return string.Empty;
            }

            //去掉非法参数
            condition = condition.Replace("'", "").Replace("\"", "").Replace(";", "").Replace("0x", "").Replace("0X", "");
            condition = condition.Replace("[", "").Replace("]", "").Replace("`", "").Replace("\\", "");

            // condition is reused to collect the output, starting empty.
            string[] cArr = condition.Split(new char[] { '&' });
            condition = string.Empty;
            string temp;
            foreach (string cnd in cArr)
            {
                string[] option = cnd.Split(new char[] { '|' });
                string item = string.Empty;
                foreach (string opt in option)
                {
                    #region =
                    // Equality applies only when the option has a colon and no comma; "a:1,2"
                    // skips this branch and, having none of @, % or ?, goes to ERROR. The branch
                    // order also means "a:b%c" is treated as equality, not like.
                    if (opt.Contains(":") && !opt.Contains(","))
                    {
                        string[] arr = opt.Split(new char[] { ':' });
                        // An empty field name aborts the whole parse; an empty value, as in
                        // "type:", silently adds nothing, and a second colon, as in "a:b:c", drops
                        // everything after it.
                        if (arr.Length <= 1 || string.IsNullOrEmpty(arr[0]))
                            goto ERROR;
                        if ((!string.IsNullOrEmpty(arr[0])) && (!string.IsNullOrEmpty(arr[1])))
                        {
                            item += string.IsNullOrEmpty(item) ? "[" + arr[0] + "]='" + arr[1] + "'" : " or [" + arr[0] + "]='" + arr[1] + "'";
                        }
                    }
                    #endregion
                    #region @
                    else if (opt.Contains("@"))
                    {
                        // Between needs a field name before '@' and two comma-separated bounds
                        // after it.
                        string[] arr = opt.Split(new char[] { '@' });
                        if (arr.Length <= 1 || string.IsNullOrEmpty(arr[0]))
                            goto ERROR;
                        string[] sarr = arr[1].Split(new char[] { ',' });
                        // Fewer than two bounds aborts the parse; bounds past the second are
                        // ignored.
                        if (sarr.Length <= 1)
                            goto ERROR;
                        if ((!string.IsNullOrEmpty(arr[0])) && (!string.IsNullOrEmpty(sarr[0])) && (!string.IsNullOrEmpty(sarr[1])))
                        {
                            // The regex accepts digits with at most one dot, such as "10", "1.5"
                            // or ".5"; only when both bounds match are they used as plain numbers.
                            if (Regex.IsMatch(sarr[0], @"^\d*(\d|[.])\d*$") && Regex.IsMatch(sarr[1], @"^\d*(\d|[.])\d*$"))
                            {
                                item += string.IsNullOrEmpty(item) ? "[" + arr[0] + "] between '" + sarr[0] + "' and '" + sarr[1] + "'" : " or [" + arr[0] + "] between '" + sarr[0] + "' and '" + sarr[1] + "'";
                            }
                            else
                            {
                                // Otherwise both bounds are parsed as dates by
                                // Shove._Convert.StrToDateTime, with the current time as its
                                // second argument, and rewritten in the 's' format by
                                // FormatDateTimeToString.
                                item += string.IsNullOrEmpty(item) ? "[" + arr[0] + "] between '" + SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(sarr[0], DateTime.Now.ToString())) + "' and '" + SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(sarr[1], DateTime.Now.ToString())) + "'" : " or [" + arr[0] + "] between '" + SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(sarr[0], DateTime.Now.ToString())) + "' and '" + SitePublicFunction.FormatDateTimeToString(Shove._Convert.StrToDateTime(sarr[1], DateTime.Now.ToString())) + "'";
                            }
                        }
                    }
                    #endregion
                    #region %
                    else if (opt.Contains("%"))
                    {
                        // "name%abc" becomes [name] like '%abc%'; an empty search text adds
                        // nothing, while an empty field name aborts.
                        string[] arr = opt.Split(new char[] { '%' });
                        if (arr.Length <= 1 || string.IsNullOrEmpty(arr[0]))
                            goto ERROR;
                        if ((!string.IsNullOrEmpty(arr[0])) && (!string.IsNullOrEmpty(arr[1])))
                        {
                            item += string.IsNullOrEmpty(item) ? "[" + arr[0] + "] like '%" + arr[1] + "%'" : " or [" + arr[0] + "] like '%" + arr[1] + "%'";
                        }
                    }
                    #endregion
                    #region ？IN
                    else if (opt.Contains("?"))
                    {
                        // In needs at least two values: "id?1,2,3" gives [id] in ('1','2','3'),
                        // while "id?5" goes to ERROR.
                        string[] arr = opt.Split(new char[] { '?' });
                        if (arr.Length <= 1 || string.IsNullOrEmpty(arr[0]))
                            goto ERROR;
                        string[] sarr = arr[1].Split(new char[] { ',' });
                        if (sarr.Length <= 1)
                            goto ERROR;
                        temp = string.Empty;
                        foreach (string svarr in sarr)
                        {
                            // Each value is wrapped in single quotes and joined with commas.
                            temp += string.IsNullOrEmpty(temp) ? "'" + svarr + "'" : ",'" + svarr + "'";
                        }
                        if ((!string.IsNullOrEmpty(arr[0])) && (!string.IsNullOrEmpty(temp)))
                        {
                            item += string.IsNullOrEmpty(item) ? "[" + arr[0] + "] in (" + temp + ")" : " or [" + arr[0] + "] in (" + temp + ")";
                        }
                    }
                    #endregion
                    else
                        goto ERROR;
                }
                // A group whose options all had empty values contributes nothing, and the next
                // group then starts the output without a leading "and".
                if (!string.IsNullOrEmpty(item))
                {
                    condition += string.IsNullOrEmpty(condition) ? "(" + item + ")" : " and (" + item + ")";
                }
            }
            // Reached only when every option parsed; it may still be empty if all values were
            // empty.
            return condition;

        // One malformed option discards the whole condition: SysError redirects the request to the
        // error page, and "0 = 1" is returned so that any query still built from it matches no
        // rows.
        ERROR:
            SitePublicFunction.SysError(new Exception("无效的参数"));
            return "0 = 1";
        }


        /// <summary>
        /// 获取当前域名
        /// </summary>
        /// <returns></returns>
        public static string GetDomain()
        {
            string u = HttpContext.Current.Request.Url.ToString();
            int i = u.IndexOf("/", 8);
            if (i > 0)
            {
                return u.Substring(0, u.IndexOf("/", 8));//获取当前请求的域名
            }
            else
            {
                return u;
            }
        }

        /// <summary>
        /// 将字段字段增加前缀
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string ConvertFieldsForDbs(string fields)
        {
            // "*" and empty input come back unchanged.
            if (string.IsNullOrEmpty(fields) || fields == "*")
            {
                return fields;
            }

            // Empty entries between commas are dropped.
            string[] fls = fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            string erMsg = string.Empty;
            // The provider decides below whether brackets become backticks.
            string Provider = GetDataProvider(out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {
                return string.Empty;
            }

            #region addhead
            fields = string.Empty;
            foreach (string fst in fls)
            {
                string ctmp = string.Empty;
                // Each field is brought to bracket form: "[x]" is kept, "t.name" becomes
                // "t.[name", and "name" becomes "[name"; the missing closing bracket is added
                // further down.
                if (fst.Trim().StartsWith("["))
                {
                    ctmp = fst.Trim();
                }
                else
                {
                    // Only the first two dot parts survive: "a.b.c" becomes "a.[b]".
                    if (fst.Contains("."))
                    {
                        string[] temp = fst.Trim().Split(new char[] { '.' });
                        // A second part that already starts with a bracket is left as it is.
                        ctmp = temp[1].StartsWith("[") ? temp[0] + "." + temp[1] : temp[0] + ".[" + temp[1];
                    }
                    else
                    {
                        ctmp = "[" + fst.Trim();
                    }
                }
                //如果是别名Table.FieldName as FieldName
                if (ctmp.ToLower().Contains(" as "))
                {
                    string[] temp = ctmp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (temp[2].StartsWith("["))
                    {
                        ctmp = (temp[0].EndsWith("]") ? temp[0] : temp[0] + "]") + " as " + temp[2];
                    }
                    else
                    {
                        ctmp = (temp[0].EndsWith("]") ? temp[0] : temp[0] + "]") + " as [" + temp[2];
                    }
                }
                // Adds the closing bracket opened above, so "[name" becomes "[name]".
                if (!ctmp.Trim().EndsWith("]"))
                {
                    ctmp = ctmp + "]";
                }
                fields += string.IsNullOrEmpty(fields) ? ctmp : "," + ctmp;
            }
            #endregion
            // For MySQL every bracket turns into a backtick: "t.[name]" becomes "t.`name`".
            if (Provider == "mysql")
            {
                return fields.Replace("[", "`").Replace("]", "`");
            }
            else
            {
                return fields;
            }
        }

        /// <summary>
        /// 将sql语句增加前缀
        /// </summary>
        /// <param name="sqlcommand"></param>
        /// <returns></returns>
        public static string ConvertSqlForDbs(string sqlcommand)
        {
            // Every [ and ] in the text is swapped for a backtick when the provider is "mysql";
            // other providers get the text unchanged.
            string erMsg = string.Empty;
            string Provider = GetDataProvider(out erMsg);
            if (string.IsNullOrEmpty(erMsg) && Provider == "mysql")
            {
                return sqlcommand.Replace("[", "`").Replace("]", "`");
            }
            else
            {
                return sqlcommand;
            }
        }

        /// <summary>
        /// 过滤HTML标记
        /// </summary>
        /// <param name="inContent"></param>
        /// <returns></returns>
        public static string FilterHtmlTag(string inContent)
        {
            // The order matters: script and style blocks are removed with their content before
            // generic tag stripping, which would otherwise leave their text behind.
            string outContent = inContent;
            #region 正则替换
            outContent = Regex.Replace(outContent, @"<script[^>]*?>.*?</script>", "", RegexOptions.IgnoreCase);//javascript
            outContent = Regex.Replace(outContent, @"<style[\s\S]*?</style>", "", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"<(.[^>]*)>", "", RegexOptions.IgnoreCase);
            // A newline followed by whitespace is removed entirely, joining the lines.
            outContent = Regex.Replace(outContent, @"([\r\n])[\s]+", "", RegexOptions.IgnoreCase);
            // Comment closers are removed first, then an opener and everything after it on the
            // same line.
            outContent = Regex.Replace(outContent, @"-->", "", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"<!--.*", "", RegexOptions.IgnoreCase);
            // Named and numeric forms of a few entities are turned back into characters; any other
            // numeric entity is dropped two steps further on.
            outContent = Regex.Replace(outContent, @"&(quot|#34);", "\"", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(amp|#38);", "&", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(lt|#60);", "<", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(gt|#62);", ">", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(nbsp|#160);", " ", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(iexcl|#161);", "\xa1", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(cent|#162);", "\xa2", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(pound|#163);", "\xa3", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&(copy|#169);", "\xa9", RegexOptions.IgnoreCase);
            outContent = Regex.Replace(outContent, @"&#(\d+);", "", RegexOptions.IgnoreCase);
            // Stray angle brackets and remaining CRLF pairs are removed before encoding.
            outContent = outContent.Replace("<", "");
            outContent = outContent.Replace(">", "");
            outContent = outContent.Replace("\r\n", "");
            // The final HtmlEncode escapes again what the entity step decoded, so "a &amp; b" ends
            // as "a &amp; b" and a decoded quote ends as &quot;; the result is also trimmed.
            outContent = HttpContext.Current.Server.HtmlEncode(outContent).Trim();
            #endregion
            return outContent;
        }

        /// <summary>
        /// 判断是否包含字段,name格式为abc或[abc]
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool FieldsContains(Factory.FieldCollect fields, string name)
        {
            // The match ignores case and accepts a field stored as "abc" or "[abc]" for the name
            // "abc"; a name passed with brackets matches only a field stored with exactly those
            // brackets.
            name = name.ToLower();
            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i].ToString().ToLower() == name || fields[i].ToString().ToLower() == "[" + name + "]")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 系统中不可预知的错误异常处理
        /// </summary>
        /// <param name="ex">失败时返回的错误信息</param>
        public static void SysError(Exception ex)
        {
            // currentFile keeps only the file name after the last backslash of the physical path.
            string currentFile = HttpContext.Current.Request.PhysicalPath;
            currentFile = currentFile.Substring(currentFile.LastIndexOf("\\") + 1);

            // Line breaks are removed so the tip stays on one line.
            string inTip = ex.Message.Replace("\n", "").Replace("\r", "");
            //将错误信息存入运行日志
            if (!SitePublicValue.IsRunInBeta)
            {
                // Outside beta, exceptions from the SQL Server, MySQL and SQLite clients, matched
                // by full type name, are logged in full and shown only as a generic message; in
                // beta the raw message passes through.
                if (ex.GetType().FullName == "System.Data.SqlClient.SqlException"
                 || ex.GetType().FullName == "MySql.Data.MySqlClient.MySqlException"
                 || ex.GetType().FullName == "System.Data.SQLite.SQLiteException")
                {
                    inTip = "已记录的失败操作";
                    RecordMsg(ex.ToString());
                }
            }
            // This check runs after the one above and overrides it, turning MySQL's and SQL
            // Server's integer conversion errors into a tip asking for numeric input.
            if (ex.Message.Contains("Incorrect integer value") || ex.Message.Contains("转换成数据类型 int 时失败"))
            {
                inTip = "将 文本 转成 数值 时 失败,请检查您的输入,某些项目只能输入数字";
            }
            // The tip is encrypted with PublicKey, so the error page must decrypt it with the same
            // key.
            inTip = Shove._Security.Encrypt.EncryptSES(inTip, SitePublicFunction.PublicKey, "utf-8");
            // The site-root /Error.aspx is preferred; /Admin/Error.aspx is used when the root page
            // does not exist on disk.
            if (File.Exists(HttpContext.Current.Server.MapPath("/Error.aspx")))
            {
                // Redirect with false does not end the response by itself, so End is called
                // afterwards and any exception it raises is caught.
                HttpContext.Current.Response.Redirect("/Error.aspx?Tip=" + inTip, false);
            }
            else
            {
                HttpContext.Current.Response.Redirect("/Admin/Error.aspx?Tip=" + inTip, false);
            }
            try
            {
                HttpContext.Current.Response.End();
            }
            catch { }
        }

        /// <summary>
        /// 获取引用页面的URL
        /// </summary>
        /// <returns></returns>
        public static string GetReferrerUrl()
        {
            // GetCookieParas already URL-decodes the unencrypted "ReferrerUrl" cookie once; the
            // value is decoded a second time here.
            return HttpUtility.UrlDecode(GetCookieParas("ReferrerUrl", false));
        }


        /// <summary>
        /// 合并URL参数
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isClearOldParas">是否清除原来的参数</param>
        /// <param name="newParasName"></param>
        /// <param name="newParasValue"></param>
        /// <returns></returns>
        public static string MergeUrlParas(string url, bool isClearOldParas, string[] newParasName, params string[] newParasValue)
        {
            // An empty URL means the current request URL, query string included.
            if (string.IsNullOrEmpty(url))
            {
                url = HttpContext.Current.Request.Url.ToString();
            }
            #region split and clear old parameters
            int start = url.IndexOf("?");
            int valStart = 0;
            string urlPara = string.Empty;
            string paraName = string.Empty;
            string paraValue = string.Empty;
            StringBuilder sbPara = new StringBuilder();
            // A '?' at index 0 is not treated as a query separator, so such a URL is left as it is
            // and only the new parameters are appended.
            if (start > 0)
            {
                urlPara = url.Substring(start + 1);
                url = url.Substring(0, start);
                if (!isClearOldParas)
                {
                    #region
                    // Old parameters are kept only when isClearOldParas is false. The loop gathers
                    // name characters until '='; text without '=' runs into the next name, so
                    // "flag&a=1" yields one parameter named "flag&a".
                    for (int i = 0; i < urlPara.Length; i++)
                    {
                        if (urlPara[i] != '=')
                        {
                            paraName += urlPara[i];
                            continue;
                        }
                        //取出参数值
                        start = urlPara.IndexOf("=", i + 1);
                        // For the last parameter there is no further '=', so its value runs to the
                        // end of the string.
                        if (start == -1)
                        {
                            paraValue = urlPara.Substring(i + 1);
                            i = urlPara.Length;
                        }
                        else
                        {
                            valStart = i;
                            // Otherwise the value ends at the last '&' before the next '='; for
                            // "a=1&b=2" the value of a is "1", and i jumps to that '&' so the
                            // outer loop resumes at "b".
                            for (; start > i; start--)
                            {
                                if (urlPara[start] == '&')
                                {
                                    i = start;
                                    break;
                                }
                            }
                            paraValue = urlPara.Substring(valStart + 1, i - valStart - 1);
                        }
                        //检查参数名是否存在,如果存在则使用新的参数值
                        for (int k = 0; k < newParasName.Length; k++)
                        {
                            // Names match case-insensitively; a match takes the new value and
                            // blanks the entry in the caller's newParasName array so it is not
                            // appended again, and an empty new value removes the parameter.
                            if (newParasName[k].ToLower() == paraName.ToLower())
                            {
                                newParasName[k] = string.Empty;
                                if (string.IsNullOrEmpty(newParasValue[k]))
                                {
                                    paraValue = string.Empty;
                                    break;
                                }
                                paraValue = newParasValue[k];
                            }
                        }
                        // Parameters with empty values are dropped, so "a=&b=2" loses a.
                        if (!string.IsNullOrEmpty(paraValue))
                        {
                            // Only values containing & or ? are URL-encoded; old values are copied
                            // as they appeared in the URL.
                            if (paraValue.Contains("&") || paraValue.Contains("?"))
                            {
                                paraValue = HttpUtility.UrlEncode(paraValue);
                            }
                            if (sbPara.Length == 0)
                            {
                                sbPara.Append(paraName + "=" + paraValue);
                            }
                            else
                            {
                                sbPara.Append("&" + paraName + "=" + paraValue);
                            }
                        }
                        paraName = string.Empty;
                    }
                    #endregion
                }
            }
            // Names not matched above are appended in order; newParasValue is read by the same
            // index and must be at least as long as newParasName. Example:
            // "/list.aspx?page=2&key=x" with names page and sort and values "3" and "asc" gives
            // "/list.aspx?page=3&key=x&sort=asc".
            for (int i = 0; i < newParasName.Length; i++)
            {
                if (!string.IsNullOrEmpty(newParasName[i]) && !string.IsNullOrEmpty(newParasValue[i]))
                {
                    paraValue = newParasValue[i];
                    if (paraValue.Contains("&") || paraValue.Contains("?"))
                    {
                        paraValue = HttpUtility.UrlEncode(paraValue);
                    }
                    if (sbPara.Length == 0)
                    {
                        sbPara.Append(newParasName[i] + "=" + paraValue);
                    }
                    else
                    {
                        sbPara.Append("&" + newParasName[i] + "=" + paraValue);
                    }
                }
            }
            #endregion
            // The '?' is added only when at least one parameter remains.
            return url + (sbPara.Length == 0 ? "" : "?" + sbPara.ToString());
        }

        /// <summary>
        /// 从实体类中除去需要移除的字段
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="values"></param>
        /// <param name="moveFieldNames"></param>
        public static void RemoveFields(ref Factory.FieldCollect fields, ref Factory.FieldValueCollect values, string moveFieldNames)
        {
            // When the two collections differ in length, a message is logged and both are left
            // unchanged.
            if (fields.Count != values.Count)
            {
                RecordMsg("RemoveFields 错误:工厂字段和工厂字段值 数量不等");
                return;
            }
            Factory.FieldCollect cfl = new Factory.FieldCollect(new string[0]);
            Factory.FieldValueCollect cfv = new Factory.FieldValueCollect(new object[0]);
            // Wrapping the list in commas gives exact name matches: "id,name" becomes ",id,name,",
            // and the field "[Name]" is tested as ",name,". Spaces in the list are not trimmed, so
            // "id, name" does not remove name.
            moveFieldNames = "," + moveFieldNames.ToLower() + ",";
            for (int i = 0; i < fields.Count; i++)
            {
                // Only leading and trailing brackets are stripped from the field name before it is
                // compared.
                if (!moveFieldNames.Contains("," + fields[i].ToLower().TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + ","))
                {
                    cfl.Add(fields[i]);
                    cfv.Add(values[i]);
                }
            }
            // Both ref arguments are replaced by new collections, keeping fields and values
            // aligned by index.
            fields = cfl;
            values = cfv;
        }

        /// <summary>
        /// 格式化金额小数点前两位
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string FixedPoint(double money)
        {
            // Exactly zero gives "0" rather than "0.00".
            if (money == 0d)
            {
                return "0";
            }
            // Rounds half away from zero to two places: 0.125 gives "0.13" and 3 gives "3.00".
            return Math.Round(money, 2, MidpointRounding.AwayFromZero).ToString("0.00");
        }
        public static string FixedPoint(string money)
        {
            // The string is parsed with Shove._Convert.StrToDouble with 0d as its second argument;
            // a result of 0 prints as "0".
            return FixedPoint(Shove._Convert.StrToDouble(money, 0d));
        }

        public static string BuildReturnMsg(string tip, params string[] dynamicContent)
        {
            // A null argument array gives an empty string, not the tip, while an empty array
            // returns the tip unchanged.
            if (dynamicContent == null)
            {
                return string.Empty;
            }
            if (dynamicContent.Length == 0)
            {
                return tip;
            }

            // Each value replaces only the first remaining "[XXXX]" or "`XXXX`" placeholder,
            // ignoring case, from left to right: "User [XXXX] has [XXXX] points" with "Tom" and
            // "5" gives "User Tom has 5 points". Placeholders left over stay in the text, and
            // extra values are ignored.
            foreach (string dc in dynamicContent)
            {
                Regex reg = new Regex(@"\[XXXX\]|`XXXX`", RegexOptions.IgnoreCase);
                tip = reg.Replace(tip, dc, 1);
            }
            return tip;
        }
        public static string BuildReturnMsg(int number, params string[] dynamicContent)
        {
            // The tip text comes from SitePublicValue.GetLanguageTip for the given number.
            return BuildReturnMsg(SitePublicValue.GetLanguageTip(number), dynamicContent);
        }
        /// <summary>
        /// table列出json
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string TableToJson(DataTable dt, params string[] fields)
        {
            // A null or empty table gives an empty string, not "[]".
            if (dt == null || dt.Rows.Count == 0)
            {
                return string.Empty;
            }
            // Calling with no field arguments passes an empty array rather than null, so every row
            // becomes {}; all columns are used only when null is passed explicitly.
            if (fields == null)
            {
                fields = new string[dt.Columns.Count];
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    fields[i] = dt.Columns[i].ColumnName;
                }
            }

            StringBuilder datas = new StringBuilder();
            datas.Append("[");
            StringBuilder sbField;
            foreach (DataRow dr in dt.Rows)
            {
                datas.Append("{");
                sbField = new StringBuilder();
                foreach (string field in fields)
                {
                    if (sbField.Length == 0)
                    {
                        sbField.Append("\"");
                        sbField.Append(field);
                        sbField.Append("\":\"");
                        // Every value is written as a JSON string, numbers included, escaped by
                        // JavaScriptStringEncode; field names are written as given, and a name
                        // that is not a column makes the DataRow indexer throw.
                        sbField.Append(HttpUtility.JavaScriptStringEncode(dr[field].ToString()));
                        sbField.Append("\"");
                    }
                    else
                    {
                        sbField.Append(",\"");
                        sbField.Append(field);
                        sbField.Append("\":\"");
                        sbField.Append(HttpUtility.JavaScriptStringEncode(dr[field].ToString()));
                        sbField.Append("\"");
                    }
                }
                datas.Append(sbField.ToString());
                datas.Append("},");
            }

            // The trailing comma after the last row is trimmed: two rows with ids 1 and 2 and the
            // field "id" give [{"id":"1"},{"id":"2"}].
            return datas.ToString().TrimEnd(new char[] { ',' }) + "]";
        }

        /// <summary>
        /// 分页算法
        /// </summary>
        /// <param name="rowCount">总条数</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="pageIndex">页数,如果页数大于最大页数,则设置为最大页数;如果页数小于等于0则设置为1</param>
        /// <param name="pageCount">总页数,输出</param>
        /// <returns>起始记录数,如果总行数不大于每页行数则返回0</returns>
        public static int SplitPage(long rowCount, int pageSize, ref int pageIndex, out int pageCount)
        {
            //计算"最大页数"
            pageCount = 0;
            // pageSize must be positive, since it is the divisor. pageCount is the rounded-up
            // quotient: 45 rows at 10 per page give 5 pages, and 0 rows give 0 pages.
            if (rowCount > 0)
            {
                pageCount = (rowCount % pageSize == 0) ? (int)(rowCount / pageSize) : (int)(rowCount / pageSize + 1);
            }
            //纠正当前页数
            if (rowCount > pageSize)
            {
                // With more rows than one page, pageIndex is clamped to the range 1 to pageCount:
                // for 45 rows, 10 per page and a requested page 7, pageIndex becomes 5 and 40 is
                // returned.
                if (pageIndex > pageCount)
                {
                    pageIndex = pageCount;
                }
                if (pageIndex <= 0)
                {
                    pageIndex = 1;
                }
                return (pageIndex - 1) * pageSize;//计算起始条数
            }
            // With no more rows than one page, pageIndex is left as the caller passed it and the
            // offset is 0.
            return 0;
        }

        public static string GetRequestPageName()
        {
            //获取当前请求的上下文
            HttpContext contxt = System.Web.HttpContext.Current;
            // The path loses its outer slashes: "/news/list.aspx" gives "news/list.aspx".
            return contxt.Request.Url.AbsolutePath.Trim(new char[] { '/' });
        }


        /// <summary>
        /// 检查签名
        /// </summary>
        /// <param name="sign">请求的签名字符串</param>
        /// <param name="pubKey">公钥</param>
        /// <param name="paras">参数</param>
        /// <returns></returns>
        public static bool CheckSign(string sign, string pubKey, params string[] paras)
        {
            // The parameters are concatenated in the given order with nothing between them, and
            // null entries add nothing.
            string tmp = string.Empty;
            if (paras != null)
            {
                foreach (string str in paras)
                {
                    tmp += str;
                }
            }
            // The key is appended last before hashing, so "a", "b" and key "k" are checked against
            // the MD5 of "abk" in UTF-8; the two hex strings are compared without regard to case.
            if (Shove._Security.Encrypt.MD5(tmp + pubKey, Encoding.UTF8).ToLower() == sign.ToLower())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 将table转换成xml
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string TableToXML(DataTable dt)
        {
            // A null table gives an empty string; otherwise DataTable.WriteXml writes the rows
            // without a schema and requires the table to have a TableName.
            if (dt == null)
            {
                return string.Empty;
            }
            System.IO.StringWriter sw = new System.IO.StringWriter();
            dt.WriteXml(sw);
            return sw.ToString();
        }
        /// <summary>
        /// 转换二进制
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string FileToBase64(string path)
        {
            // The argument is a virtual path mapped to disk; the whole file is read into memory
            // before it is encoded.
            path = HttpContext.Current.Server.MapPath(path);
            string result = string.Empty;
            FileInfo fileinf = new FileInfo(path);
            using (FileStream file = fileinf.OpenRead())
            {
                byte[] bt = new byte[file.Length];
                //读入指定路径文件的字节
                file.Read(bt, 0, bt.Length);
                result = System.Convert.ToBase64String(bt);
            }
            return result;
        }

        /// <summary>
        ///文字 保存为图片
        /// </summary>
        /// <param name="word">图片显示的文字</param>
        /// <param name="font">图片文字的字体</param>
        /// <param name="rgbColor">图片字体的颜色</param>
        /// <param name="savePath">图片保存的路径</param>
        /// <returns></returns>
        public static bool WordToImage(string word, Font font, string rgbColor, string savePath, out int width, out int height)
        {
            // The width and height of the image are reported through the out parameters; both stay
            // 0 when drawing fails early.
            width = 0;
            height = 0;
            savePath = HttpContext.Current.Server.MapPath(savePath);
            // An existing file is deleted first; a failed delete is ignored, and the later save
            // then decides the result.
            if (File.Exists(savePath))
            {
                try
                {
                    File.Delete(savePath);
                }
                catch { }
            }
            try
            {
                // The 1x1 bitmap exists only to provide a Graphics for measuring the text.
                Bitmap bitmap = new Bitmap(1, 1);//定义位图

                Graphics graphics = Graphics.FromImage(bitmap);//创建画布
                SizeF sizef = graphics.MeasureString(word, font);//获取需要的画布大小
                width = (int)sizef.Width;
                // Four pixels are trimmed from the measured height, so a measured height of 4 or
                // less, or an empty word with zero width, makes the Bitmap constructor throw and
                // the method return false.
                height = (int)sizef.Height - 4;
                bitmap = new Bitmap(width, height);//根据大小创建图片大小

                graphics = Graphics.FromImage(bitmap);//创建画布
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;//高质量

                // rgbColor takes HTML notation such as "#FF0000" or a color name; an invalid value
                // throws and gives false.
                Color fontColor = ColorTranslator.FromHtml(rgbColor);
                SolidBrush brush = new SolidBrush(fontColor);//定义画刷颜色

                graphics.DrawString(word, font, brush, new PointF(0, 0));
                graphics.Save();
                graphics.Dispose();
                // Bitmap.Save without a format writes PNG for an in-memory bitmap, whatever
                // extension savePath has.
                bitmap.Save(savePath);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 将数据库字段增加[],增加别名
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string[] ConvertToSQLFields(string[] fields)
        {
            // The array passed in is changed in place and returned: "name" or "[name]" becomes
            // "[name] as [name]", while "*", empty entries and anything containing a space, such
            // as an aliased field, stay unchanged.
            string outfield = string.Empty;
            for (int k = 0; k < fields.Length; k++)
            {
                if (fields[k] != "*" && !fields[k].Contains(" ") && !string.IsNullOrEmpty(fields[k]))
                {
                    outfield = "[" + fields[k].TrimEnd(new char[] { ']' }).TrimStart(new char[] { '[' }) + "]";
                    fields[k] = outfield + " as " + outfield;
                }
            }
            return fields;
        }

        /// <summary>
        /// 判断手机端是否启用此设备
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public static bool IsEnabled(int deviceType)
        {
            // Values outside 0 to 5 are rejected, while 0 and 5 pass this check, match no case and
            // end as enabled.
            if (deviceType > 5 || deviceType < 0)
            {
                return false;
            }
            switch (deviceType)
            {
                // For PC, a site that is not EPlus is always enabled, and an EPlus site is checked
                // only when SiteInfo.DesignFrom is 1.
                case 1:if (!SitePublicValue.IsEPlus)
                    {
                        return true;
                    }
                    else 
                    { 
                        if (SitePublicValue.SiteInfo.DesignFrom == 1) 
                        { 
                            // Each service flag works the same way: 0 or below is closed, 1 is
                            // open until its open expiry time, 2 is test release until its test
                            // expiry time, and any value above 2 is treated as enabled.
                            if (SitePublicValue.Service.IsOpenPCSite <= 0 
                                || (SitePublicValue.Service.IsOpenPCSite == 1 && SitePublicValue.Service.PcOpenExpireTime < DateTime.Now) 
                                || (SitePublicValue.Service.IsOpenPCSite == 2 && SitePublicValue.Service.PcReleaseTestExpireTime < DateTime.Now)) 
                            { 
                                return false; 
                            }
                        } 
                    } 
                    break;
                // Mobile uses IsOpenMobile and its two expiry times under the same rule.
                case 2: if (SitePublicValue.Service.IsOpenMobile <= 0
                         || (SitePublicValue.Service.IsOpenMobile == 1 && SitePublicValue.Service.MobileOpenExpireTime < DateTime.Now)
                         || (SitePublicValue.Service.IsOpenMobile == 2 && SitePublicValue.Service.MobileReleaseTestExpireTime < DateTime.Now))
                    {
                        return false;
                    }
                    break;
                // IsOpenWeChat uses the Weixin expiry times under the same rule.
                case 3: if (SitePublicValue.Service.IsOpenWeChat <= 0
                         || (SitePublicValue.Service.IsOpenWeChat == 1 && SitePublicValue.Service.WeixinOpenExpireTime < DateTime.Now)
                         || (SitePublicValue.Service.IsOpenWeChat == 2 && SitePublicValue.Service.WeixinReleaseTestExpireTime < DateTime.Now))
                    {
                        return false;
                    }
                    break;
                // IsOpenApp uses the App expiry times under the same rule.
                case 4: if (SitePublicValue.Service.IsOpenApp <= 0
                         || (SitePublicValue.Service.IsOpenApp == 1 && SitePublicValue.Service.AppOpenExpireTime < DateTime.Now)
                         || (SitePublicValue.Service.IsOpenApp == 2 && SitePublicValue.Service.AppReleaseTestExpireTime < DateTime.Now))
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// 判断上传文件类型是否合法
        /// </summary>
        /// <param name="uploadFileName"></param>
        /// <param name="acceptType"></param>
        /// <returns></returns>
        public static bool LegalUploadFile(string uploadFileName, string acceptType)
        {
            // The shared extension table is filled on the first call and reused afterwards; each
            // category is a comma-wrapped list of extensions.
            if (uploadFileExtensions.Count == 0)
            {
                uploadFileExtensions.Add("image", ",gif,jpg,jpeg,png,bmp,ico,tif,");
                uploadFileExtensions.Add("weixin", ",jpg,png,");
                uploadFileExtensions.Add("flash", ",swf,flv,");
                uploadFileExtensions.Add("media", ",swf,flv,mp3,mp4,wav,wma,wmv,mid,avi,mpg,asf,rm,rmvb,");
                uploadFileExtensions.Add("file", ",doc,docx,xls,xlsx,ppt,htm,html,txt,zip,rar,gz,bz2,pdf,apk,ipa,");
            }
            FileInfo fileInfo = new FileInfo(uploadFileName);
            // The extension is lowercased and wrapped in commas for an exact match, so "photo.JPG"
            // is tested as ",jpg," and a name without an extension becomes ",," and never matches.
            string ext = "," + fileInfo.Extension.TrimStart(new char[] { '.' }).ToLower() + ",";
            // An empty acceptType accepts any extension from any category.
            if (string.IsNullOrEmpty(acceptType))
            {
                foreach (string key in uploadFileExtensions.Keys)
                {
                    if (uploadFileExtensions[key].Contains(ext))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // A named category is looked up directly, so a name that is not in the table makes
                // the dictionary indexer throw KeyNotFoundException.
                if (uploadFileExtensions[acceptType].Contains(ext))
                {
                    return true;
                }
            }
            return false;
        }

        public static string UrlEncode(string str)
        {
            // HttpUtility.UrlEncode writes spaces as '+', which becomes %20 here; a literal '+' is
            // already encoded as %2B and is left alone, so "a b" gives "a%20b".
            return HttpUtility.UrlEncode(str).Replace("+", "%20");
        }

        /// <summary>
        /// 将list集合中的值强转到IService
        /// </summary>
        /// <typeparam name="T">list集合的类型</typeparam>
        /// <param name="list">list集合</param>
        /// <returns></returns>
        public static List<IService> ToBaseIService<T>(List<T> list)
        {
            // A null or empty list gives a new empty list, never null.
            List<IService> iServiceList = new List<IService>();
            if (list == null || list.Count <= 0)
            {
                return iServiceList;
            }
            // Casting through object lets any T compile; an item that does not implement IService
            // throws InvalidCastException at run time, and null items are added as null.
            list.ForEach(
                (item) => { iServiceList.Add((IService)(object)item); }
            );
            return iServiceList;
        }

        /// <summary>
        /// 将list集合中的值强转到IDataType
        /// </summary>
        /// <typeparam name="T">list集合的类型</typeparam>
        /// <param name="list">list集合</param>
        /// <returns></returns>
        public static List<IDataType> ToBaseIDataType<T>(List<T> list)
        {
            // Same rules as ToBaseIService, but the cast target is IDataType.
            List<IDataType> iServiceList = new List<IDataType>();
            if (list == null || list.Count <= 0)
            {
                return iServiceList;
            }
            list.ForEach(
                (item) => { iServiceList.Add((IDataType)(object)item); }
            );
            return iServiceList;
        }

        /// <summary>
        /// 将数据表格转换为指定类型的List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<IService> TableToBaseIServiceList(DataTable dt)
        {
            // A null or empty table gives an empty list.
            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<IService>();
            }
            List<IService> list = new List<IService>();
            foreach (DataRow dr in dt.Rows)
            {
                // Each row becomes a new Common instance, filled column by column.
                IService o = new Common();
                foreach (DataColumn column in dt.Columns)
                {
                    // The column named "id" in any letter case is parsed as a long, with -1 as the
                    // second argument of StrToLong, and stored both in ID and in the property
                    // "Id".
                    if (column.ColumnName.ToLower() == "id")
                    {
                        long iD = Shove._Convert.StrToLong(dr[column.ColumnName].ToString(), -1);
                        o.ID = iD;
                        o.SetProperty("Id", iD);//设置ID对应的属性
                    }
                    else
                    {
                        // Every other column is passed to SetProperty with its raw cell value,
                        // which can be DBNull.
                        o.SetProperty(column.ColumnName, dr[column.ColumnName]);
                    }
                }
                list.Add(o);
            }

            return list;
        }

        /// <summary>
        /// md5加密
        /// </summary>
        /// <param name="ConvertString"></param>
        /// <returns></returns>
        public static string GetMd516(string ConvertString)
        {
            // The input bytes come from Encoding.Default, the server's code page, so non-ASCII
            // input can hash differently on servers with different code pages.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // BitConverter.ToString with offset 4 and length 8 takes the middle 8 of the 16 hash
            // bytes as dash-separated hex; removing the dashes and lowercasing leaves 16
            // characters.
            string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(ConvertString)), 4, 8);
            t2 = t2.Replace("-", "");
            t2 = t2.ToLower();
            return t2;
        }

        /// <summary>
        /// 获取客户端向服务器端请求的外网访问链接包含请求参数（Post或Get）
        /// </summary>
        /// <param name="Request">Request</param>
        /// <param name="isForm">true为FROM请求 false为Query请求</param>
        /// <returns></returns>
        public static string GetRequestToLog(HttpRequest Request,bool isForm)
        {
            // The first line is an HTML comment holding the referrer and the current URL.
            StringBuilder Builder = new StringBuilder();
            Builder.AppendLine("\r\n<!--来源地址：" + (Request.UrlReferrer != null? Request.UrlReferrer.ToString():"来源为空") + ",当前地址：" + Request.Url + "-->");
            if (isForm)
            {
                Builder.Append("返回的参数-Post-Start:\r\n");
                // Each pair is written as key=value& with no encoding, and the last character is
                // then removed to drop the trailing '&'.
                foreach (string aKey in Request.Form.AllKeys)
                {
                    Builder.Append(string.Format("{0}={1}&", aKey, Request.Form[aKey]));
                }
                // With no form keys, this removal takes the final '\n' of the "Post-Start" line
                // instead.
                Builder.Remove(Builder.ToString().Length - 1, 1);
                Builder.Append("\r\n");
                Builder.Append("返回的参数-Post-End:");
            }
            else
            {
                Builder.Append("返回的参数-Get-Start:\r\n");
                foreach (string aKey in Request.QueryString.AllKeys)
                {
                    Builder.Append(string.Format("{0}={1}&", aKey, Request.QueryString[aKey]));
                }
                // The same trailing-character removal applies to query strings, with the same
                // effect when there are no keys.
                Builder.Remove(Builder.ToString().Length - 1, 1);
                Builder.Append("\r\n");
                Builder.Append("返回的参数-Get-End:");
            }
            return Builder.ToString();
        }

        /// <summary>
        /// 得到客户端的真实ip地址。
        /// </summary>
        /// <returns></returns>
        public static string GetRealIP()
        {
            string ip;
            HttpRequest request = HttpContext.Current.Request;
            // X-Forwarded-For is read only when a Via header is present, and then only its first
            // comma-separated entry is used; otherwise the direct peer address is returned.
            if (request.ServerVariables["HTTP_VIA"] != null)
            {
                if (request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null && request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',').Length > 0)
                {
                    ip = request.ServerVariables["HTTP_X_FORWARDED_FOR"].Split(',')[0].Trim();
                }
                else
                {
                    ip = request.UserHostAddress;
                }
            }
            else
            {
                ip = request.UserHostAddress;
            }
            return ip;
        }

        /// <summary>
        /// 将操作记录写入Log
        /// </summary>
        public static void WriteOperationLog(string msg)
        {
            // The account id comes from the encrypted "loginid" cookie, parsed with -1 as the
            // second argument of StrToLong.
            long Account = Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1);
            string Ip = GetRealIP();
            // Operation entries are logged at warning level with the account and the IP in front
            // of the message.
            RuntimeLog.Write.Warning(string.Concat(new object[] { "登录账号:", Account, "--IP地址:", Ip, "-------", msg }));
        }

        /// <summary>
        /// 获取当前页面网址
        /// </summary>
        /// <returns></returns>
        public static string GetUrl()
        {
            // Delegates to the overload below using the current request.
            return GetUrl(HttpContext.Current);
        }

        #region ConvertXMLToDataSet 将XML字符串转为DataSet数据集对象

        /// <summary>
        /// 将XML字符串转为DataSet数据集对象
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public static System.Data.DataSet ConvertXMLToDataSet(string xmlData)
        {
            // The reader is declared outside the try so the finally block can close it.
            StringReader stream = null;
            System.Xml.XmlTextReader reader = null;
            try
            {
                System.Data.DataSet xmlDS = new System.Data.DataSet();
                stream = new StringReader(xmlData);
                //从stream装载到XmlTextReader
                reader = new System.Xml.XmlTextReader(stream);
                // With XmlResolver set to null, DTDs and external entities referenced by the XML
                // are not fetched.
                reader.XmlResolver = null;
                // ReadXml infers tables and columns from the XML when it holds no schema.
                xmlDS.ReadXml(reader);
                return xmlDS;
            }
            catch (Exception ex)
            {
                // Any parse error is rethrown to the caller.
                throw ex;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        #endregion

        /// <summary>
        /// 获取当前域名
        /// </summary>
        /// <param name="context">HttpContext实例</param>
        /// <returns></returns>
        public static string GetUrl(HttpContext context)
        {
            String url = context.Request.Url.AbsoluteUri.Replace(context.Request.Url.PathAndQuery, "") + context.Request.ApplicationPath;
            // A root application whose path is "/" would leave a trailing slash, which is removed
            // here.
            if (url.EndsWith("/"))
            {
                url = url.Substring(0, url.Length - 1);
            }
            return url;
        }

        /// <summary>
        /// 允许上传文件的类型
        /// </summary>
        private static Dictionary<string, string> uploadFileExtensions = new Dictionary<string, string>();
    }
}
