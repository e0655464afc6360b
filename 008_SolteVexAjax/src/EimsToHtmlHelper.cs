/*
 * Turns the HTML produced for a dynamic page into its static file and keeps the T_EimsToHtml queue
 * rows that drive this in step. InitializeHtmlPage reads a temporary file and runs six
 * Regex.Replace passes whose evaluators read per-page fields it sets. It then moves the result
 * over the final file and records the outcome on the row. The Ref* methods flag rows for
 * regeneration and call doSEOWork, which starts one polling thread guarded by AfxAppConfig; that
 * thread marks batches of rows and fetches each page over HTTP on its own thread. Other members
 * switch, pause, delete and check file names per navigation.
 */
using System;
using System.IO;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using Shove;
using Shove.DatabaseFactory;


namespace SolteVex.Ajax
{
    /// <summary>
    /// InitializeHtmlPage writes the per-page state (m_RelativelyAspx, m_JsDirectory,
    /// HtmlHrefDirectory, HtmlFullPath, navigateId, factoryReplace) and the regex evaluators read
    /// it, so two pages rendered on one instance at the same time would overwrite each other's
    /// values. The queue and switch methods share only m_IsAutoCreateHtml, which is read once when
    /// the instance is built.
    /// </summary>
    public class EimsToHtmlHelper : IDisposable
    {
        #region 构造函数
        /// <summary>
        /// Nothing happens here; m_IsAutoCreateHtml and the shared EimsToHtml helper come from
        /// field initializers that run before this body.
        /// </summary>
        public EimsToHtmlHelper()
        {

        }
        #endregion

        #region private member
        /// <summary>
        /// 导航的ID
        /// </summary>
        private long navigateId = -2;
        /// <summary>
        /// 是不是默认的
        /// </summary>
        private string isDefaultPage = "";

        /// <summary>
        /// Used by regHref: GetPageProperty fills navigateId and isDefaultPage by ref for a mapped
        /// physical path, and IsReWriteUrl decides whether the rewritten address replaces the
        /// static one.
        /// </summary>
        EimsToHtml eims = new EimsToHtml();

        /// <summary>
        /// 目标静态真实地址
        /// </summary>
        private string HtmlFullPath = "";
        /// <summary>
        /// 目标静态相对地址
        /// </summary>
        private string HtmlHrefDirectory = "";

        /// <summary>
        /// 生成地址
        /// </summary>
        private string m_RelativelyAspx = "";
        /// <summary>
        /// JS地址
        /// </summary>
        private string m_JsDirectory = "";
        /// <summary>
        /// 是否自动生成静态页面
        /// </summary>
        private bool m_IsAutoCreateHtml = AfxAppConfig.IsAutoCreateHtml();
        /// <summary>
        /// Sql数据库文件是否有效
        /// </summary>
        private bool IsMSSQLDataBase
        {
            // Asks SitePublicFunction for the provider on every read, so each query builder that
            // tests it repeats the lookup. Only the exact lowercase value "mssql" counts; every
            // other value selects the LIMIT, IFNULL and backtick SQL forms and the backslash
            // doubling in EscapeSqlValue.
            get
            {
                // Receives the provider's configuration path through the out parameter; only the
                // returned provider name is compared.
                string strXmlFile = "";
                string DataBase = SitePublicFunction.GetDataProvider(out strXmlFile);//mssql Mssql2005 mysql
                if (DataBase == "mssql")//mssql
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region 操作文件方法
        /// <summary>
        /// 获取目标页内容
        /// </summary>
        /// <param name="htmlFilePath">文件路径</param>
        /// <param name="encod">编码</param>
        /// <returns></returns>
        public string GetInnerHtml(string htmlFilePath, Encoding encod)
        {
            //获得静态HTML内容
            string strInner = "";
            //其他设置
            if (File.Exists(htmlFilePath))
            {
                // A missing path leaves strInner empty. InitializeHtmlPage then writes an empty
                // page, SetInnerHtml deletes the zero-length file, and the File.Exists check that
                // follows reports the page as failed.
                using (StreamReader sr = new StreamReader(htmlFilePath, encod))
                {
                    // This StreamReader constructor still honours a byte-order mark in the file,
                    // which takes precedence over encod.
                    strInner = sr.ReadToEnd();
                }
            }
            return strInner;
        }
        /// <summary>
        /// 生成新Html文件
        /// </summary>
        /// <param name="htmlFilePath">完整路径</param>
        /// <param name="htmlBox">Html文件内容</param>
        /// <param name="encod">编码</param>
        public bool SetInnerHtml(string htmlFilePath, string htmlBox, Encoding encod)
        {
            // succeed only means the write did not throw. A zero-length file is deleted below
            // while succeed stays true, so callers must also test File.Exists, as
            // InitializeHtmlPage does.
            bool succeed = false;
            try
            {
                // append is false, so an existing file at the path is truncated and replaced
                // rather than extended.
                using (StreamWriter sw = new StreamWriter(htmlFilePath, false, encod))
                {
                    sw.AutoFlush = false;
                    sw.Write(htmlBox);
                    sw.Flush();
                    sw.Close();
                }
                succeed = true;
            }
            catch (Exception e)
            {
                succeed = false;
                // Write errors such as a locked file, a missing directory or missing rights are
                // logged and turned into a false return instead of propagating.
                AppConfig.WriteErrLog("SetInnerHtml", e);//文件写入失败日志
            }

            if (succeed && File.Exists(htmlFilePath))
            {
                FileInfo fif = new FileInfo(htmlFilePath);
                // An empty htmlBox produces a zero-length file; it is removed so no blank static
                // page is left on disk.
                if (fif.Length == 0)
                {
                    AppConfig.WriteErrLog("SetInnerHtml", "需要删除无效文件000000");//文件写入失败日志
                    DeleteFileSecurity(htmlFilePath);
                }
                fif = null;
            }
            return succeed;
        }


        /// <summary>
        /// 删除一般页面
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool DeleteOnePage(string filePath)
        {
            // Makes at most two attempts. A throw on the first waits 50 ms and retries; a throw on
            // the second returns false. A file that does not exist, or disappears between
            // attempts, counts as deleted.
            bool delResult = true;
            for (int i = 0; i < 2; i++)
            {
                ///删除一次
                try
                {
                    //删除一次
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    else
                    {
                        delResult = true;
                    }
                }
                catch
                {
                    //如果第二次删除失败
                    if (i == 1)
                    {
                        return false;
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                    continue;
                }
                // Reached only after an attempt that did not throw, ending the retries.
                break;
            }

            return delResult;
        }
        #endregion

        #region 替换页面典型方法
        /// <summary>
        /// href 相对路径地址替换
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string regHref(Match m)
        {
            // Evaluator for each <a ...> tag containing .aspx. It splits the tag on spaces and
            // picks out the href= and onclick= tokens. When GetPageProperty reports a navigation,
            // the href is mapped through EimsToHtmlAddressManage to its static address.
            // checkhtmls(this) is appended to the onclick handler or inserted as a new one, and
            // the tokens are joined again. factoryReplace must be open while this runs;
            // InitializeHtmlPage opens it just for the anchor pass. Any exception logs the tag and
            // returns it unchanged.
            bool bLen = false;
            // Index of the href= token in arryImg; -2 means none was found, and the rebuild loop
            // then keeps every token as it was.
            int openNum = -2;
            string strValue = m.Value;
            // Untouched copy of the match, returned from the catch block.
            string rulsr = strValue;
            string strNewHtml = "";
            try
            {
                ///首先把实例源码中的网站地址去掉
                if (AppConfig.AppDomain != null && AppConfig.AppDomain != "" && strValue != null && strValue != "")
                {
                    // The configured site domain is removed first, so absolute links to this site
                    // become root-relative and go through the mapping like other local links.
                    strValue = strValue.Replace(AppConfig.AppDomain, "");
                }

                ///处理外部路径外部路径不管
                if (strValue.IndexOf("http://", StringComparison.OrdinalIgnoreCase) > 0
                    || strValue.IndexOf("mailto:", StringComparison.OrdinalIgnoreCase) > 0
                    || strValue.IndexOf("href=\"#\"", StringComparison.OrdinalIgnoreCase) > 0
                    || strValue.IndexOf("href=\"javascript:void(0)\"", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    return strValue;
                }
                // &amp; is decoded before splitting, so the address used for the lookup and for
                // the rebuilt href carries a literal & in its query.
                strValue = strValue.Replace("&amp;", "&");




                // <a  title="首页" href="/Index.aspx">首页</a>
                ///首页最典型的页面 <a href="/index.aspx">  成功
                ///固定页面典型代表性页面 <a href="/ad/ad.aspx">    成功
                ///栏目页面  <a href="/News/News.aspx">   成功
                ///浏览页面  <a href="/A/AShow.aspx?TypeId=99">  成功
                ///内容页面  <a href="/News/NewsShow.aspx?Id=234">    成功

                string clickString = "";

                // Index of the onclick= token; -2 means none, and the block below turns that into
                // the 1000 marker for inserting a new handler.
                int clickOpenIndex = -2;
                

                // Tokens are separated by single spaces with empty entries dropped, so an
                // attribute value containing spaces spans several tokens. Only the tokens that
                // start with href= or onclick= are rewritten; the rest are copied as they are.
                string[] arryImg = strValue.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (arryImg != null && arryImg.Length >= 2)
                {
                    bLen = true;
                }

                if (bLen)
                {
                    for (int i = 0; i < arryImg.Length; i++)
                    {
                        // The loop does not stop at the first hit, so when several tokens start
                        // with href= the last one is used.
                        if (arryImg[i].StartsWith("href=", StringComparison.OrdinalIgnoreCase))
                        {
                            strValue = arryImg[i];
                            openNum = i;
                        }

                        
                        if (arryImg[i].StartsWith("onclick=", StringComparison.OrdinalIgnoreCase))
                        {
                            clickString = arryImg[i];
                            clickOpenIndex = i;
                        }
                    }
                }

                //<span onclick="Get(this)" url="/NewsType/NewsList.aspx?TypeId=11">健康知识</span>
                //<li onclick="get(this)" url="/NewsType/NewsList.aspx?TypeId=16">隐私保密</li>
                if (clickString.StartsWith("onclick=", StringComparison.OrdinalIgnoreCase))
                {
                    // Strips the attribute name, the tag's closing > when onclick is the last
                    // token, the surrounding quotes and a trailing semicolon. The handler is then
                    // rewrapped in double quotes with checkhtmls(this) after it. E.g.
                    // onclick="Get(this)"> gives Get(this) and then
                    // onclick="Get(this);checkhtmls(this)".
                    clickString = clickString.Substring("onclick=".Length);

                    clickString = clickString.TrimEnd(new char[] { '>' });
                    clickString = clickString.TrimStart(new char[] { '\"' });
                    clickString = clickString.TrimStart(new char[] { '\'' });
                    clickString = clickString.TrimEnd(new char[] { '\"' });
                    clickString = clickString.TrimEnd(new char[] { '\'' });

                    clickString = clickString.TrimEnd(new char[] { ';' });
                    clickString = string.Format("onclick=\"{0};checkhtmls(this)\"", clickString);
                }

                // With no onclick in the tag, 1000 is used as a marker index that no token
                // reaches. It tells the rebuild loop to insert onclick="checkhtmls(this)" before
                // the second token, right after <a.
                if (clickOpenIndex == -2 && clickString.Trim() == "")
                {
                    clickOpenIndex = 1000;
                    clickString = string.Format("onclick=\"{0}\"", "checkhtmls(this)");

                }

                // The href value is stripped of quotes and a trailing >, then given a leading /
                // with doubled slashes collapsed. tempHref keeps the raw value, tempHref3 the
                // rooted value with its query, and tempHref2 the rooted path alone. E.g.
                // href="News/NewsShow.aspx?Id=234" gives tempHref News/NewsShow.aspx?Id=234,
                // tempHref3 /News/NewsShow.aspx?Id=234 and tempHref2 /News/NewsShow.aspx.
                if (strValue.StartsWith("href=", StringComparison.OrdinalIgnoreCase))
                {
                    string tempHref = strValue.Substring("href=".Length);
                    tempHref = tempHref.TrimEnd(new char[] { '>' });
                    tempHref = tempHref.TrimStart(new char[] { '\"' });
                    tempHref = tempHref.TrimStart(new char[] { '\'' });
                    tempHref = tempHref.TrimEnd(new char[] { '\"' });
                    tempHref = tempHref.TrimEnd(new char[] { '\'' });
                    string tempHref2 = string.Format("/{0}", tempHref);
                    // An href that was already rooted becomes //path after the prefix; this
                    // collapses it back to /path.
                    tempHref2 = tempHref2.Replace("//", "/");

                    string tempHref3 = tempHref2;

                    if (tempHref2.IndexOf("?") > 0)
                    {
                        // The query is cut off so MapPath and GetPageProperty see only the file
                        // path.
                        tempHref2 = tempHref2.Substring(0, tempHref2.IndexOf("?"));
                    }

                    // For a parent-relative value the added slash is taken off again:
                    // ../A/AShow.aspx becomes /../A/AShow.aspx and then ../A/AShow.aspx, which
                    // MapPath resolves against the current request.
                    if (tempHref2.StartsWith("/.."))
                    {
                        tempHref2 = tempHref2.TrimStart(new char[] { '/' });
                    }

                    // GetPageProperty writes into the navigateId field, which the next line reads
                    // back through NavigateId. A value of -2 means no navigation was reported, and
                    // the href keeps its own address.
                    eims.GetPageProperty(HttpContext.Current.Server.MapPath(tempHref2), ref navigateId, ref isDefaultPage);
                    if (NavigateId != -2)
                    {
                        EimsToHtml ets = new EimsToHtml();

                        // TrimStart with a character array strips every leading '.' and '/'
                        // character rather than the literal ../ text. So ../A/AShow.aspx and
                        // /A/AShow.aspx both become A/AShow.aspx before the slash is put back.
                        string tempaEimsHtml = tempHref2.TrimStart(("../").ToCharArray());

                        string tempTemp3 = tempHref3.TrimStart("/..".ToCharArray());

                        if (!tempaEimsHtml.StartsWith("/"))
                        {
                            tempaEimsHtml = string.Format("/{0}", tempaEimsHtml);
                        }

                        if (!tempTemp3.StartsWith("/"))
                        {
                            tempTemp3 = string.Format("/{0}", tempTemp3);
                        }
                        
                        // The address record is built from the query-free path and the path with
                        // its query, using the connection InitializeHtmlPage opened in
                        // factoryReplace.
                        EimsToHtmlAddressManage ehm = new EimsToHtmlAddressManage(tempaEimsHtml, string.Format("/{0}", tempTemp3), factoryReplace);
                        if (ehm != null && ehm.RelativelyEimsHtml.Trim() != "")
                        {
                            // UrlSort puts the query part of the .aspx address in a fixed order,
                            // and the static path is checked against it. Each branch below then
                            // sets the href to RelativelyEimsHtml and stores the record with
                            // SetValueByRelativelyAspx.
                            ehm.RelativelyAspx = EimsToHtml.UrlSort(ehm.RelativelyAspx);
                            ehm.RelativelyEimsHtml = EimsToHtml.CheckIdForRelativelyEimsHtml(ehm.RelativelyEimsHtml, ehm.RelativelyAspx, factoryReplace);
                            if (tempHref.StartsWith("\\") || tempHref.StartsWith("/"))
                            {
                                tempHref = "";
                                tempHref = ehm.RelativelyEimsHtml;
                                ets.SetValueByRelativelyAspx(ehm, factoryReplace);
                            }
                            else
                            {
                                //保存相对路径
                                tempHref = ehm.RelativelyEimsHtml;
                                if (ehm.RelativelyEimsHtml.StartsWith(HtmlHrefDirectory, StringComparison.OrdinalIgnoreCase))
                                {
                                    ets.SetValueByRelativelyAspx(ehm, factoryReplace);
                                }
                                else
                                {
                                    string strs = ehm.RelativelyEimsHtml;
                                    ets.SetValueByRelativelyAspx(ehm, factoryReplace);
                                }
                            }
                        }
                        // When IsReWriteUrl is true, RelativelyAutoHtml replaces the href, whether
                        // or not RelativelyEimsHtml was empty above.
                        if (eims.IsReWriteUrl(factoryReplace))
                        {
                            tempHref = ehm.RelativelyAutoHtml;
                        }
                    }

                    // The href is root-relative in the output; e.g. a relative A/AShow.aspx that
                    // matched nothing becomes /A/AShow.aspx.
                    if (!tempHref.StartsWith("/"))
                    {
                        tempHref = string.Format("/{0}", tempHref);
                    }

                    // The value is rewritten in double quotes whatever quote the source used, and
                    // without the > trimmed off above.
                    strValue = string.Format("href=\"{0}\"", tempHref);
                }

                if (bLen)
                {
                    // Tokens are joined with single spaces, with the rewritten href placed at
                    // openNum. The onclick is placed only when AppConfig.HtmlHandlerState is on;
                    // with the setting off the original onclick token is copied unchanged and no
                    // handler is inserted.
                    for (int i = 0; i < arryImg.Length; i++)
                    {
                        // The insert happens once, before token 1. E.g. <a href="/x.aspx"> with no
                        // mapping becomes <a onclick="checkhtmls(this)" href="/x.aspx", and the
                        // closing > is added after the loop.
                        if (i > 0 && clickOpenIndex == 1000 && AppConfig.HtmlHandlerState)
                        {
                            clickOpenIndex = -2;
                            strNewHtml = strNewHtml + clickString + " ";
                        }

                        if (i == openNum)
                        {
                            strNewHtml += strValue;
                        }
                        else if (i == clickOpenIndex && AppConfig.HtmlHandlerState)
                        {
                            strNewHtml += string.Format(" {0}", clickString);
                        }
                        else
                        {
                            strNewHtml += arryImg[i];
                        }

                        if (i != arryImg.Length - 1)
                            strNewHtml += " ";
                    }
                }

                // The href token lost its > in the trim above, so the tag is closed again when the
                // last token does not end with it.
                if (!strNewHtml.EndsWith(">"))
                {
                    strNewHtml = string.Format("{0}>", strNewHtml);
                }
            }
            catch (Exception e)
            {
                // The log entry carries the original tag, which is returned so one bad link does
                // not stop the page.
                AppConfig.WriteErrLog("href 页面出错" + rulsr, e);
                return rulsr;
            }
            return strNewHtml;
        }

        /// <summary>
        /// 删除src 路径
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string regSrc(Match m)
        {
            // Evaluator for src attributes. Local values are rooted with a single leading slash in
            // their own quote style, and every ../ or ..\ is deleted. E.g. src="../images/a.gif"
            // gives the value ../images/a.gif", then src="/../images/a.gif", and finally
            // src="/images/a.gif".
            string strValue = m.Value;
            string rulsr = strValue;
            try
            {
                // Values containing http: past the start are absolute and are returned untouched.
                if (strValue.IndexOf("http://", StringComparison.OrdinalIgnoreCase) > 0
                    || strValue.IndexOf("http:", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    return strValue;
                }
                string qianTao = "src=\"/";
                // src=" and src=' are both five characters, so the same Substring offset serves
                // either quote. qianTao restores the quote that was found, and the value keeps its
                // own closing quote.
                if (!string.IsNullOrEmpty(strValue) && strValue.Length > ("src='").Length)
                {
                    if (strValue.StartsWith("src='", StringComparison.OrdinalIgnoreCase))
                    {
                        qianTao = "src='/";
                    }

                    string tempSrorLength = strValue.Substring(("src=\"").Length);
                    if (!tempSrorLength.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        string s = tempSrorLength.TrimStart(new char[] { '/' });
                        strValue = s.TrimStart(new char[] { '\\' });
                        strValue = string.Format("{0}{1}", qianTao, strValue);
                    }
                }

                // Every ../ and ..\ anywhere in the attribute is deleted, flattening parent
                // references instead of resolving them against the page's directory.
                strValue = strValue.Replace("../", "");
                strValue = strValue.Replace("..\\", "");
            }
            catch
            {
                return rulsr;
            }
            return strValue;
        }

        /// <summary>
        /// 替换htmlaction 的方法
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string regAction(Match m)
        {
            // Evaluator for form actions. The whole attribute, with its surrounding spaces,
            // becomes the page's own .aspx address from m_RelativelyAspx plus IsActiveTarget=True,
            // so every form on the static page posts to its dynamic source.
            string strValue = m.Value;
            string rulsr = strValue;
            try
            {
                // ? starts a new query; & is used when the address already has one. E.g.
                // /News/NewsShow.aspx?Id=234 gives
                // action="/News/NewsShow.aspx?Id=234&IsActiveTarget=True", and /ad/ad.aspx gives
                // action="/ad/ad.aspx?IsActiveTarget=True".
                string tishiString = string.Format("?{0}", "IsActiveTarget=True");
                if (m_RelativelyAspx.IndexOf("?") > 0)
                {
                    tishiString = string.Format("&{0}", "IsActiveTarget=True");
                }

                strValue = string.Format(" action=\"{0}{1}\" ", m_RelativelyAspx, tishiString);
            }
            catch
            {
                return rulsr;
            }
            return strValue;
        }

        /// <summary>
        /// 替换Click
        /// onclick="GetRequest('AClassShow.aspx?Id=93');"
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string regClick(Match m)
        {
            string strValue = m.Value;
            string rulsr = strValue;
            try
            {
                if (strValue.IndexOf("http://", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    return strValue;
                }

                //onclick="GetRequest('AbstractShow.aspx?Id=146');StopEvent();"
                string endTag = "\"";

                // The cut is at whichever of the last double or single quote comes later, so
                // GetRequest('AShow.aspx splits after the single quote. With no quote the index is
                // -1 and the whole match counts as the address.
                int qianTaoLeftIndex = strValue.LastIndexOf("\"");
                int qianTaoRightIndex = strValue.LastIndexOf("'");
                qianTaoLeftIndex = qianTaoLeftIndex > qianTaoRightIndex ? qianTaoLeftIndex : qianTaoRightIndex;

                string qianTaoString = strValue.Substring(qianTaoLeftIndex + 1);
                if (!qianTaoString.StartsWith("/") && !qianTaoString.StartsWith("\\"))
                {
                    string tempString = strValue.Substring(0, qianTaoLeftIndex + 1);
                    string tempString2 = m_JsDirectory.Replace("\\", "/");
                    string qianTaoString2 = strValue.Substring(qianTaoLeftIndex + 1);
                    strValue = string.Format("{0}{1}{2}", tempString, tempString2, qianTaoString2);

                    strValue.Replace("../", "");
                    strValue.Replace("..\\", "");
                    strValue.Replace("\\", "/");
                    strValue.Replace("//", "/");
                }

            }
            catch
            {
                return rulsr;
            }
            return strValue;
        }

        /// <summary>
        /// 替换Click 脚本
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string regClickJs(Match m)
        {
            // Returns an empty string, so the whole matched onclick="GetRequest..." attribute is
            // deleted from the page.
            string strValue = m.Value;
            strValue = "";
            return strValue;
        }

        /// <summary>
        /// 替换css
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string regCss(Match m)
        {
            // Evaluator for <link ... .css ...> tags. It finds the href= token, removes its
            // opening quote and leading slashes or backslashes, and roots the value in double
            // quotes; the tag is then joined again with single spaces. E.g. <link rel="stylesheet"
            // href="css/a.css" /> becomes <link rel="stylesheet" href="/css/a.css" />.
            bool bLen = false;
            int openNum = -2;
            string strValue = m.Value;
            string strNewHtml = "";
            string rulsr = strValue;
            try
            {
                // Stylesheets loaded from another host are left as matched.
                if (strValue.IndexOf("http://", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    return strValue;
                }

                string[] arryImg = strValue.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                if (arryImg != null && arryImg.Length >= 2)
                {
                    bLen = true;
                }


                if (bLen)
                {
                    for (int i = 0; i < arryImg.Length; i++)
                    {
                        if (arryImg[i].StartsWith("href=", StringComparison.OrdinalIgnoreCase))
                        {
                            strValue = arryImg[i];
                            openNum = i;
                        }
                    }
                }

                if (strValue.StartsWith("href=", StringComparison.OrdinalIgnoreCase))
                {
                    string startstr = "";
                    if (strValue.StartsWith("href=\"", StringComparison.OrdinalIgnoreCase))
                    {
                        startstr = "\"";
                    }

                    if (strValue.StartsWith("href='", StringComparison.OrdinalIgnoreCase))
                    {
                        startstr = "'";
                    }
                    // startstr is the quote found after href=, or empty for an unquoted value, so
                    // the Substring removes exactly href= plus that quote; the closing quote stays
                    // on the value.
                    string tempHref = strValue.Substring(string.Format("{0}{1}", "href=", startstr).Length);
                    tempHref = tempHref.TrimStart(new char[] { '\"' });
                    tempHref = tempHref.TrimStart(new char[] { '\'' });
                    tempHref = tempHref.TrimStart(new char[] { '/' });
                    tempHref = tempHref.TrimStart(new char[] { '\\' });
                    strValue = string.Format("href=\"/{0}", tempHref);
                }

                if (bLen)
                {
                    for (int i = 0; i < arryImg.Length; i++)
                    {
                        if (i == openNum)
                        {
                            strNewHtml += strValue;
                        }
                        else
                        {
                            strNewHtml += arryImg[i];
                        }

                        if (i != arryImg.Length - 1)
                            strNewHtml += " ";
                    }
                }

                if (!strNewHtml.EndsWith(">"))
                {
                    strNewHtml = string.Format("{0}>", strNewHtml);
                }
            }
            catch
            {
                return rulsr;
            }
            return strNewHtml;

        }
        #endregion

        #region 封装一般原则

        private void CheckHrefValue(string hrefValue)
        {
            //目标的物理路径 减去 根目录
            if (HtmlFullPath.Length > AppConfig.SiteRoot.Length && HtmlFullPath != null && HtmlFullPath.Trim() != "")
            {
                string tempHrefPath = HtmlFullPath.Substring(AppConfig.SiteRoot.Length);
                tempHrefPath.Replace("\\", "/");
                if (!tempHrefPath.StartsWith("/"))
                {
                    tempHrefPath = string.Format("/{0}", tempHrefPath);
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string EscapeSqlValue(string value)
        {
            // Prepares a value for a '...' SQL literal by doubling single quotes; for providers
            // other than "mssql" backslashes are doubled first as well. E.g. a'b\c becomes a''b\\c
            // on those providers and a''b\c on mssql. Null and empty values are returned
            // unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (!IsMSSQLDataBase)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 过滤ID列表，只保留数字
        /// </summary>
        /// <param name="idList"></param>
        /// <returns></returns>
        private static string FilterIdList(string idList)
        {
            // Keeps only the comma-separated entries that parse as long after trimming, rejoined
            // with commas and no spaces so the result can go straight into an IN (...) list. E.g.
            // " 3, x,07" becomes "3,7". Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(idList))
            {
                return idList;
            }
            StringBuilder sb = new StringBuilder();
            foreach (string id in idList.Split(new char[] { ',' }))
            {
                long idValue;
                if (long.TryParse(id.Trim(), out idValue))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(idValue);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 过滤表名
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static string FilterTableName(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                return tableName;
            }
            // Deletes every character outside \w (letters, digits, underscore, Unicode letters
            // included), so only a bare identifier reaches the table position in the formatted
            // SQL; e.g. dbo.t_news becomes dbot_news.
            return Regex.Replace(tableName, @"[^\w]", "");
        }
        #endregion

        #region 公共属性
        private string result;

        /// <summary>
        /// Holds the page text between the regex passes of InitializeHtmlPage and keeps the last
        /// rendered page afterwards until Dispose clears it.
        /// </summary>
        public string Result
        {
            get { return result; }
            set { result = value; }
        }

        #endregion

        #region 主要方法
        /// <summary>
        /// IsCreateError = 2  / 需要重新创建
        /// IsCreateEimsHtml = 0 默认情况是为创建
        /// IsError = 1    //创建错误
        /// IsAspxToHtml = 0; //关闭了html 创建方式
        /// </summary>
        Shove.DatabaseFactory.Factory factoryReplace;


        /// <summary>
        /// 生成一个静态页面
        /// </summary>
        /// <param name="m_Ehm"></param>
        public bool InitializeHtmlPage(EimsToHtmlAddressManage m_Ehm)
        {
            // Returns true on failure and false on success. Reads the temporary file
            // AbsoluteEimsHtmlo and rewrites it in place. It then deletes the final file
            // AbsoluteEimsHtml and moves the temporary file onto that path. Whatever happens, the
            // finally block writes IsCreated or IsCreateError for m_Ehm.TableId, through
            // factoryReplace if it is still open and through a fresh connection otherwise.
            bool isInitializeError = false;

            try
            {
                // A null record, or one already flagged IsCreateHtmlError, fails at once; for a
                // non-null record the finally block still stores the error status.
                if (m_Ehm == null || m_Ehm.IsCreateHtmlError)
                {
                    isInitializeError = true;
                    return isInitializeError;
                }

                // These fields feed the evaluators: regAction reads m_RelativelyAspx and regClick
                // reads m_JsDirectory.
                m_RelativelyAspx = m_Ehm.RelativelyAspx;

                string htmlFileName = m_Ehm.AbsoluteEimsHtml;

                if (m_Ehm.RelativelyAspx.Trim() != "")
                {
                    // Path.GetDirectoryName returns the platform separator, e.g.
                    // /News/NewsShow.aspx gives \News on Windows; regClick turns it back into
                    // /News.
                    m_JsDirectory = Path.GetDirectoryName(m_Ehm.RelativelyAspx);
                }
                //目标的物理路径
                HtmlFullPath = htmlFileName;

                //目标的物理路径 减去 根目录
                if (htmlFileName.Length > AppConfig.SiteRoot.Length)
                {
                    // The target's directory relative to AppConfig.SiteRoot, wrapped in slashes;
                    // e.g. SiteRoot D:\web\ and target D:\web\news\a.html give news and then
                    // /news/. regHref compares mapped addresses against it. A target path no
                    // longer than SiteRoot leaves the previous value in place.
                    HtmlHrefDirectory = Path.GetDirectoryName(htmlFileName.Substring(AppConfig.SiteRoot.Length));
                    HtmlHrefDirectory = HtmlHrefDirectory.TrimStart(('/')).TrimStart(('\\'));
                    HtmlHrefDirectory = HtmlHrefDirectory.TrimEnd(('/')).TrimEnd(('\\'));
                    HtmlHrefDirectory = HtmlHrefDirectory.Replace("\\", "/");
                    if (!HtmlHrefDirectory.StartsWith("/"))
                    {
                        HtmlHrefDirectory = string.Format("/{0}/", HtmlHrefDirectory);
                    }
                }
                

                //获得静态HTML内容
                string strInner = GetInnerHtml(m_Ehm.AbsoluteEimsHtmlo, AppConfig.encod);

                // The anchor pass needs a connection because regHref hands factoryReplace to
                // EimsToHtmlAddressManage and SetValueByRelativelyAspx. It is closed and nulled as
                // soon as that pass ends.
                factoryReplace = new FactoryManager().factory;
                // The passes run in a fixed order: anchors while factoryReplace is open, then src,
                // action, stylesheet links and onclick addresses, and last the removal of
                // GetRequest onclick attributes. RightToLeft makes the engine search from the end
                // of the page toward the start.
                Result = Regex.Replace(strInner, "<a (.[^>]*)?href=(.[^>]*)?\\.aspx(.[^>]*)?>", new MatchEvaluator(regHref), RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.RightToLeft);
                factoryReplace.Close();
                factoryReplace = null;
                // ["|'] is a character class, so ", ' and | all act as delimiters, and the lazy
                // .*? ends the match at the first one after the opening.
                Result = Regex.Replace(Result, "src=[\"|'].*?[\"|']", new MatchEvaluator(regSrc), RegexOptions.IgnoreCase);
                // Only double-quoted action attributes with a space on each side are matched;
                // regAction writes those spaces back.
                Result = Regex.Replace(Result, " action=\".*?\" ", new MatchEvaluator(regAction), RegexOptions.IgnoreCase);
                Result = Regex.Replace(Result, "<link .*?href=.*?\\.css.*?>", new MatchEvaluator(regCss), RegexOptions.IgnoreCase);
                // Without RegexOptions.Singleline, . does not cross a newline, so the lazy match
                // runs from onclick= to the first .aspx on the same line.
                Result = Regex.Replace(Result, "onclick=.*?\\.aspx", new MatchEvaluator(regClick), RegexOptions.IgnoreCase);
                // Runs after regClick, so onclick="GetRequest..." attributes that regClick just
                // rewrote are removed here as a whole.
                Result = Regex.Replace(Result, "onclick=\"GetRequest.*?\"", new MatchEvaluator(regClickJs), RegexOptions.IgnoreCase);

                //写入新文件
                isInitializeError = !SetInnerHtml(m_Ehm.AbsoluteEimsHtmlo, Result, AppConfig.encod);


                // The rewritten text goes back to the temporary file first. If the write threw, or
                // SetInnerHtml removed an empty result, the page fails here and the final file is
                // untouched.
                if (isInitializeError || !File.Exists(m_Ehm.AbsoluteEimsHtmlo))
                {
                    isInitializeError = true;
                    return isInitializeError;
                }

                // Up to ten delete attempts on the final file, with no pause between them;
                // DeleteFileSecurity returns true at once when the file is already missing. The
                // outcome is not checked here; a file that survives makes the move below fail.
                int xx = 0;
                for (xx = 0; xx < 10; xx++)
                {
                    if (DeleteFileSecurity(m_Ehm.AbsoluteEimsHtml))
                    {
                        break;
                    }
                }

                //写入新文件
                isInitializeError = true;
                // File.Move throws when the destination exists, so the move only works once the
                // delete above has taken effect. Each failure is logged, and isInitializeError
                // stays true if all ten tries fail.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        File.Move(m_Ehm.AbsoluteEimsHtmlo, m_Ehm.AbsoluteEimsHtml);
                        isInitializeError = false;
                        break;
                    }
                    catch (Exception eefs95)
                    {
                        AppConfig.WriteErrLog("for (int i = 0; i < 10; i++)", eefs95);//endit_html
                    }
                }

            }
            catch (Exception e)
            {
                AppConfig.WriteErrLog("EimsToHtmlHelper -> InitializeHtmlPage", e);
                isInitializeError = true;
            }
            finally
            {
                // factoryReplace is non-null only when an exception escaped the anchor pass before
                // its Close. The status is then written over that connection, which is closed
                // here.
                if (factoryReplace != null)
                {
                    if (m_Ehm != null)
                    {
                        if (isInitializeError)
                        {
                            // Both outcomes set IsCreateEimsHtml = 1 and clear IsReCreateEimsHtml
                            // and IsUserCreateHtml; they differ only in IsError. The poller's
                            // query therefore skips the row until ReCreateNavError, ReSetCreateing
                            // or a Ref* call flags it again.
                            IsCreateError(m_Ehm.TableId, factoryReplace);
                        }
                        else
                        {
                            IsCreated(m_Ehm.TableId, factoryReplace);
                        }
                    }
                    factoryReplace.Close();
                    factoryReplace = null;
                }
                else if (m_Ehm != null)
                {
                    if (isInitializeError)
                    {
                        IsCreateError(m_Ehm.TableId);
                    }
                    else
                    {
                        IsCreated(m_Ehm.TableId);
                    }
                }
            }
            return isInitializeError;
        }

        /// <summary>
        /// Records success on the row with this Id over a connection of its own. Zero rows updated
        /// still returns true, because only the -1 from an exception fails the &gt;= 0 test.
        /// </summary>
        private bool IsCreated(long Id)
        {
            //执行完成的方法 2
            //创建成功 / 设置相关字段
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 0, IsError = 0, IsCreateEimsHtml = 1, IsUserCreateHtml = 0 where Id = {0}", Id);
            return ExecuteNonQuery(sql) >= 0;
        }

        /// <summary>
        /// Same update over the caller's open factory, which is left open.
        /// </summary>
        private bool IsCreated(long Id, Shove.DatabaseFactory.Factory factory)
        {
            //执行完成的方法 2
            //创建成功 / 设置相关字段
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 0, IsError = 0, IsCreateEimsHtml = 1, IsUserCreateHtml = 0 where Id = {0}", Id);
            return ExecuteNonQuery(sql, factory) >= 0;
        }

        /// <summary>
        /// Same update keyed by the RelativelyAspx text, passed through EscapeSqlValue for the
        /// quoted literal.
        /// </summary>
        private bool IsCreated(string aspxUrl)
        {
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 0, IsError = 0, IsCreateEimsHtml = 1, IsUserCreateHtml = 0 where RelativelyAspx = '{0}'", EscapeSqlValue(aspxUrl));
            return ExecuteNonQuery(sql) >= 0;
        }

        /// <summary>
        /// Records failure: IsError = 1 with both regeneration flags cleared. That matches neither
        /// branch of the poller's selection, so the row waits for an explicit requeue.
        /// </summary>
        public bool IsCreateError(long Id)
        {
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 0, IsError = 1, IsCreateEimsHtml = 1, IsUserCreateHtml = 0 where Id = {0}", Id);
            return ExecuteNonQuery(sql) >= 0;
        }

        /// <summary>
        /// Failure update on the caller's open factory; errors are logged by the two-argument
        /// ExecuteNonQuery.
        /// </summary>
        private bool IsCreateError(long Id, Shove.DatabaseFactory.Factory factory)
        {
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 0, IsError = 1, IsCreateEimsHtml = 1, IsUserCreateHtml = 0 where Id = {0}", Id);
            return ExecuteNonQuery(sql, factory) >= 0;
        }

        /// <summary>
        /// Failure update keyed by the escaped RelativelyAspx text.
        /// </summary>
        public bool IsCreateError(string asxpUrl)
        {
            //创建页面失败 2
            //创建失败 / 设置相关字段 
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 0, IsError = 1, IsCreateEimsHtml = 1, IsUserCreateHtml = 0 where RelativelyAspx = '{0}'", EscapeSqlValue(asxpUrl));
            return ExecuteNonQuery(sql) >= 0;
        }

        /// <summary>
        /// Requeues only the failed rows of one navigation: IsError is cleared and both
        /// regeneration flags are set. IsUserCreateHtml = 1 alone satisfies the poller's second
        /// branch.
        /// </summary>
        public bool ReCreateNavError(long navId)
        {
            string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1,IsError = 0, IsUserCreateHtml = 1 where IsError = 1 and NavigateId = {0}", navId);
            return ExecuteNonQuery(sql) >= 0;
        }

        /// <summary>
        /// Matches rows that are switched on, still flagged IsReCreateEimsHtml = 1 and marked
        /// IsError = 1. That is the state DbIsRuning leaves while a fetch is pending, because
        /// IsCreated and IsCreateError both clear IsReCreateEimsHtml. doSEOWork runs this before
        /// starting the poller so such rows are selected again.
        /// </summary>
        public bool ReSetCreateing()
        {
            string sql = "update t_eimstohtml set IsReCreateEimsHtml = 1, IsError = 0, IsUserCreateHtml = 1 where IsAspxToHtml = 1 and IsReCreateEimsHtml = 1 and IsError = 1";
            return ExecuteNonQuery(sql) >= 0;
        }


        /// <summary>
        /// Counts failed, switched-on rows of a navigation that are not flagged for regeneration,
        /// using the caller's factory without closing it. Returns -1 for a null factory and 0 when
        /// the query throws.
        /// </summary>
        public long GetCreateErrorCount(long navId, Shove.DatabaseFactory.Factory factory)
        {
            try
            {
                if (factory == null)
                {
                    return -1;
                }
                DataTable dtTemp = factory.ExecuteQuery(string.Format("select Id from t_eimstohtml where IsAspxToHtml = 1 and IsReCreateEimsHtml = 0 and IsError = 1 and NavigateId = {0}", navId));
                return dtTemp.Rows.Count;
            }
            catch { }
            return 0;
        }
        #region IDispose

        /// <summary>
        /// Only drops the Result text; factoryReplace is closed and nulled inside
        /// InitializeHtmlPage, so no connection outlives a call.
        /// </summary>
        public void Dispose()
        {
            if (Result != null)
            {
                Result = "";
                Result = null;
            }
        }

        #endregion
        #endregion

        #region 相关属性

        /// <summary>
        /// 导航目录Sao
        /// </summary>
        public long NavigateId
        {
            // Backed by the navigateId field that GetPageProperty fills by ref; regHref treats -2
            // as no navigation.
            get { return navigateId; }
            set { navigateId = value; }
        }

        private string IsDefaultPage
        {
            get { return isDefaultPage; }
            set { isDefaultPage = value; }
        }
        #endregion
        #region 重新生成

        /// <summary>
        /// Flags every row of one navigation for regeneration, plus the /index.html row when
        /// automatic creation is on, then requeues the home page through ReSetIndexPageForHtml.
        /// Exceptions are swallowed and leave the result false; doSEOWork runs from finally in
        /// every case.
        /// </summary>
        public bool RefALLAspxToHtml(long navId, string doMain)
        {
            bool isOk = false;
            try
            {
                string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} or RelativelyEimsHtml = '{1}'", navId, "/index.html");
                if (!m_IsAutoCreateHtml)
                {
                    sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0}", navId);
                }
                // The SQL text goes to the error log as a trace entry.
                AppConfig.WriteErrLog("RefALLAspxToHtml", sql);
                if (ExecuteNonQuery(sql) >= 0)
                { isOk = true; }

                if (m_IsAutoCreateHtml)
                {
                    ReSetIndexPageForHtml();
                }
            }
            catch
            {

            }
            finally
            {
                // doSEOWork returns at once while AfxAppConfig.ThreadMainIsRuning is set, so
                // running it here after ReSetIndexPageForHtml has already called it does not start
                // a second poller.
                doSEOWork();
            }
            return isOk;
        }

        /// <summary>
        /// List form of RefALLAspxToHtml. A null or blank list returns true without touching the
        /// database or calling doSEOWork. Otherwise the ids go through FilterIdList, so non-numeric
        /// entries are dropped.
        /// </summary>
        public bool RefALLAspxToHtmlByStr(string navIdList, string doMain)
        {
            if (string.IsNullOrEmpty(navIdList) || string.IsNullOrEmpty(navIdList.Trim()))
            {
                return true;
            }
            bool isOk = false;
            try
            {
                string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId in ({0}) or RelativelyEimsHtml = '{1}'", FilterIdList(navIdList), "/index.html");
                if (!m_IsAutoCreateHtml)
                {
                    sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId in ({0})", FilterIdList(navIdList));
                }
                if (ExecuteNonQuery(sql) >= 0)
                { isOk = true; }

                if (m_IsAutoCreateHtml)
                {
                    ReSetIndexPageForHtml();
                }
            }
            catch
            {

            }
            finally
            {
                doSEOWork();
            }
            return isOk;
        }

        /// <summary>
        /// Flags only the rows of the navigation whose ContentId is -2. /index.html is not in this
        /// update, but ReSetIndexPageForHtml flags it when automatic creation is on.
        /// </summary>
        public bool RefALLAspxToHtmlForList(long navId, string doMain)
        {
            bool isOk = false;
            try
            {
                string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and ContentId = -2", navId);
                AppConfig.WriteErrLog("RefALLAspxToHtmlForList", sql);
                if (ExecuteNonQuery(sql) >= 0)
                { isOk = true; }

                if (m_IsAutoCreateHtml)
                {
                    ReSetIndexPageForHtml();
                }
            }
            catch
            {

            }
            finally
            {
                doSEOWork();
            }
            return isOk;
        }

        public bool RefAspxToHtmlType(long navId, long typeId, string doMain)
        {
            // Flags the rows of one type in the navigation, plus /index.html when automatic
            // creation is on. The update's result is not checked, and the method returns true even
            // after an exception.
            try
            {
                string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where (NavigateId = {0} and TypeId = {1}) or RelativelyEimsHtml = '{2}'", navId, typeId, "/index.html");
                if (!m_IsAutoCreateHtml)
                {
                    sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and TypeId = {1}", navId, typeId);
                }

                ExecuteNonQuery(sql);

                if (m_IsAutoCreateHtml)
                {
                    ReSetIndexPageForHtml();
                }
            }
            catch
            {

            }
            finally
            {
                doSEOWork();
            }
            return true;
        }

        public bool RefAspxToHtmlTypeByStr(long navId, string typeIdStr, string doMain)
        {
            // Same as RefAspxToHtmlType for a comma-separated type list cleaned by FilterIdList;
            // it also returns true whatever happened.
            try
            {
                string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where (NavigateId = {0} and TypeId in ({1})) or RelativelyEimsHtml = '{2}'", navId, FilterIdList(typeIdStr), "/index.html");
                if (!m_IsAutoCreateHtml)
                {
                    sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and TypeId in ({1})", navId, FilterIdList(typeIdStr));
                }

                ExecuteNonQuery(sql);
                if (m_IsAutoCreateHtml)
                {
                    ReSetIndexPageForHtml();
                }
            }
            catch
            {

            }
            finally
            {
                doSEOWork();
            }
            return true;
        }

        public bool RefAspxToHtmlTypeForList(long navId, long typeId, string doMain)
        {
            // Flags the ContentId = -2 rows of one type and logs the SQL; the home page is
            // requeued separately when automatic creation is on.
            bool isOk = false;
            try
            {
                string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and TypeId = {1} and ContentId = -2", navId, typeId);
                AppConfig.WriteErrLog("RefAspxToHtmlTypeForList", sql);
                if (ExecuteNonQuery(sql) >= 0)
                { isOk = true; }

                if (m_IsAutoCreateHtml)
                {
                    ReSetIndexPageForHtml();
                }
            }
            catch
            {

            }
            finally
            {
                doSEOWork();
            }
            return isOk;
        }

        public bool RefAspxToHtmlContent(long navId, long typeId, long contentId, string doMain, Shove.DatabaseFactory.Factory factory, string tableName)
        {
            // The table name is reduced to word characters before it is formatted into the queries
            // below.
            tableName = FilterTableName(tableName);
            Shove.DatabaseFactory.Factory ownFactory = null;
            bool inTransaction = false;
            try
            {
                // Existing rows for this content id take the simple branch at the end. With no
                // rows, or with a null factory whose count is -1, the method flags rows of
                // neighbouring items instead. The caller's factory is used only for this count.
                if (this.HtmlWaitCreateContent(navId, contentId, factory) <= 0)
                {
                    // From here the method works on a connection of its own, which finally closes
                    // and catch rolls back while inTransaction is set.
                    factory = ownFactory = new FactoryManager().factory;

                    DataTable dtTemp = null;//存放信息
                    DataRow drTemp = null;//查询到的信息
                    int contentDataRowCount = -1;
                    string sqlTemp = "";
                    object objTemp = null;//临时用


                    //获取typeid
                    sqlTemp = string.Format("select TypeId from {0} where id = {1}", tableName, contentId);
                    object typeObj = factory.ExecuteScalar(sqlTemp);

                    // -2 when the scalar is null (no row with this id), -1 when TypeId does not
                    // parse.
                    long tyeIdTemp = (typeObj != null) ? Shove._Convert.StrToLong(typeObj.ToString(), -1) : -2L;//类别ID


                    //一共多少条数据TypeId
                    sqlTemp = string.Format("select count(1) from {0} a where TypeId = {1} and id > {2}", tableName, tyeIdTemp, contentId);
                    object xx = factory.ExecuteScalar(sqlTemp);

                    ///一共多少条数据TypeId -1
                    sqlTemp = string.Format("select count(1) from {0} a where TypeId = {1} and id < {2}", tableName, tyeIdTemp, contentId);
                    object xx2 = factory.ExecuteScalar(sqlTemp);


                    // Counts of items in the same type after (V) and before (V2) this id. Each
                    // minus one, floored at 0, is the offset of the last item on that side; e.g. 5
                    // later items give VR = 4, and no earlier items give VL = 0.
                    long contentDataRowCountV = (xx != null) ? Shove._Convert.StrToLong(xx.ToString(), (long)0) : 0;//右
                    long contentDataRowCountV2 = (xx2 != null) ? Shove._Convert.StrToLong(xx2.ToString(), (long)0) : 0;//左

                    long contentDataRowCountVR = (contentDataRowCountV > 0) ? (contentDataRowCountV - 1) : 0;//最后一个有几个
                    long contentDataRowCountVL = (contentDataRowCountV2 > 0) ? (contentDataRowCountV2 - 1) : 0;



                    //左偏移量为0之后第偏移量1条数据等于ContenId
                    //小于的话
                    sqlTemp = @"select id from {0} where id = 
                                    (select id from (select id, IFNULL(`Order`,0) ods from {0} where TypeId = {1} and id > {2} ORDER BY `ods`,id) a limit 0,1) or id =
                                    (select id from (select id, IFNULL(`Order`,0) ods from {0} where TypeId = {1} and id > {2} ORDER BY `ods`,id) a limit {3},1) or id =
                                    (select id from (select id, IFNULL(`Order`,0) ods from {0} where TypeId = {1} and id > {2} ORDER BY `ods` asc,id desc) a limit 0,1) or id =
                                    (select id from (select id, IFNULL(`Order`,0) ods from {0} where TypeId = {1} and id > {2} ORDER BY `ods` asc,id desc) a limit {3},1) or id =
                                    (select id from (select id, IFNULL(`Order`,65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY `ods`,id) a limit 0,1) or id =
                                    (select id from (select id, IFNULL(`Order`,65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY `ods`,id) a limit {4},1) or id =
                                    (select id from (select id, IFNULL(`Order`,65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY `ods` asc ,DateTime desc) a limit 0,1) or id =
                                    (select id from (select id, IFNULL(`Order`,65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY `ods` asc ,DateTime desc) a limit {4},1) ORDER BY Id desc";
                    // On each side of the id, the default query takes the first row (offset 0) and
                    // the last row (offset VR or VL) using LIMIT offset,1. It does so under two
                    // orderings: Order then id ascending, and Order then id descending after the
                    // id or DateTime descending before it. A null Order sorts as 0 after the id
                    // and as 65535 before it. The mssql text selects the same eight rows with TOP
                    // 1 and a NOT IN over the first TOP n rows.
                    if (IsMSSQLDataBase)
                    {
                        sqlTemp = @"select top 100 id from {0} where id = 
                                  (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where TypeId = {1} and id > {2} ORDER BY [ods],id) tb1) or id =
                                  (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where TypeId = {1} and id > {2} and id not in (select id from (select top {3} id, ISNULL([Order],0) ods from {0} where TypeId = {1} and id > {2} ORDER BY [ods],id) a1) ORDER BY [ods],id) tb1) or id =
                                  (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where TypeId = {1} and id > {2} ORDER BY [ods] asc,id desc) tb2) or id =
                                  (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where TypeId = {1} and id > {2} and id not in (select id from (select top {3} id, ISNULL([Order],0) ods from {0} where TypeId = {1} and id > {2} ORDER BY [ods] asc,id desc) a2) ORDER BY [ods] asc,id desc) tb3) or id =
                                  (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY [ods],id) tb4) or id =
                                  (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where TypeId = {1} and id < {2} and id not in (select id from (select top {4} id, ISNULL([Order],65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY [ods],id) a5) ORDER BY [ods],id) tb5) or id =
                                  (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY [ods] asc ,DateTime desc) tb6) or id =
                                  (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where TypeId = {1} and id < {2} and id not in (select id from (select top {4} id, ISNULL([Order],65535) ods from {0} where TypeId = {1} and id < {2} ORDER BY [ods] asc ,DateTime desc) a6) ORDER BY [ods] asc ,DateTime desc) tb6) ORDER BY Id desc";

                    }
                    // Placeholders: {0} table, {1} type id, {2} content id, {3} last offset after
                    // the id, {4} last offset before it.
                    string tempSql = string.Format(sqlTemp, tableName, tyeIdTemp, contentId, contentDataRowCountVR, contentDataRowCountVL);
                    // The select becomes a subquery inside IN, so every neighbour found is flagged
                    // in one statement, limited to this navigation and the item's type.
                    string tempUpdate = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId={0} and TypeId= {1} and ContentId in ({2})", navId, tyeIdTemp, tempSql);
                    AppConfig.WriteErrLog("单句执行更新", tempUpdate);
                    factory.ExecuteNonQuery(tempUpdate);








                    // Second pass over the whole table without the type filter. The format keeps
                    // the same argument order, so {2} is still the content id, and the offsets are
                    // recomputed from the whole-table counts.
                    sqlTemp = string.Format("select count(1) from {0} a where id > {2}", tableName, tyeIdTemp, contentId);
                    xx = factory.ExecuteScalar(sqlTemp);

                    sqlTemp = string.Format("select count(1) from {0} a where id < {2}", tableName, tyeIdTemp, contentId);
                    xx2 = factory.ExecuteScalar(sqlTemp);


                    contentDataRowCountV = (xx != null) ? Shove._Convert.StrToLong(xx.ToString(), (long)0) : 0;//右
                    contentDataRowCountV2 = (xx2 != null) ? Shove._Convert.StrToLong(xx2.ToString(), (long)0) : 0;//左

                    contentDataRowCountVR = (contentDataRowCountV > 0) ? (contentDataRowCountV - 1) : 0;//最后一个有几个
                    contentDataRowCountVL = (contentDataRowCountV2 > 0) ? (contentDataRowCountV2 - 1) : 0;

                    //左偏移量为0之后第偏移量1条数据等于ContenId
                    //小于的话
                    sqlTemp = @"select id, TypeId from {0} where id = 
                                (select id from (select id, IFNULL(`Order`,0) ods from {0} where id > {2} ORDER BY `ods`,id) a limit 0,1) or id =
                                (select id from (select id, IFNULL(`Order`,0) ods from {0} where id > {2} ORDER BY `ods`,id) a limit {3},1) or id =
                                (select id from (select id, IFNULL(`Order`,0) ods from {0} where id > {2} ORDER BY `ods` asc,id desc) a limit 0,1) or id =
                                (select id from (select id, IFNULL(`Order`,0) ods from {0} where id > {2} ORDER BY `ods` asc,id desc) a limit {3},1) or id =
                                (select id from (select id, IFNULL(`Order`,65535) ods from {0} where id < {2} ORDER BY `ods`,id) a limit 0,1) or id =
                                (select id from (select id, IFNULL(`Order`,65535) ods from {0} where id < {2} ORDER BY `ods`,id) a limit {4},1) or id =
                                (select id from (select id, IFNULL(`Order`,65535) ods from {0} where id < {2} ORDER BY `ods` asc ,DateTime desc) a limit 0,1) or id =
                                (select id from (select id, IFNULL(`Order`,65535) ods from {0} where id < {2} ORDER BY `ods` asc ,DateTime desc) a limit {4},1) ORDER BY Id desc";

                    // Same eight picks without TypeId, also returning each row's TypeId so its
                    // queue row can be flagged under its own type.
                    if (IsMSSQLDataBase)
                    {
                        sqlTemp = @"select top 100 id, TypeId from {0} where id = 
                                 (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where id > {2} ORDER BY [ods],id) tb1) or id =
                                 (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where id > {2} and id not in (select id from (select top {3} id, ISNULL([Order],0) ods from {0} where id > {2} ORDER BY [ods],id) a2) ORDER BY [ods],id) tb2) or id =
                                 (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where id > {2} ORDER BY [ods] asc,id desc) tb3) or id =
                                 (select id from (select top 1 id, ISNULL([Order],0) ods from {0} where id > {2} and id not in (select id from (select top {3} id, ISNULL([Order],0) ods from {0} where id > {2} ORDER BY [ods] asc,id desc) a4) ORDER BY [ods] asc,id desc) tb4) or id =
                                 (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where id < {2} ORDER BY [ods],id) tb5) or id =
                                 (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where id < {2} and id not in (select id from (select top {4} id, ISNULL([Order],65535) ods from {0} where id < {2} ORDER BY [ods],id) a6) ORDER BY [ods],id) tb6) or id =
                                 (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where id < {2} ORDER BY [ods] asc ,DateTime desc) tb7) or id =
                                 (select id from (select top 1 id, ISNULL([Order],65535) ods from {0} where id < {2} and id not in (select id from (select top {4} id, ISNULL([Order],65535) ods from {0} where id < {2} ORDER BY [ods] asc ,DateTime desc) a8) ORDER BY [ods] asc ,DateTime desc) tb8) ORDER BY Id desc";

                    }

                    tempSql = string.Format(sqlTemp, tableName, tyeIdTemp, contentId, contentDataRowCountVR, contentDataRowCountVL);
                    dtTemp = factory.ExecuteQuery(tempSql);
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // The per-row updates share one transaction; inTransaction lets catch roll
                        // back only while it is open.
                        factory.BeginTransaction();
                        inTransaction = true;
                        foreach (DataRow row in dtTemp.Rows)
                        {
                            long conId = Shove._Convert.StrToLong(row["Id"].ToString(), -1);
                            long conTypeId = Shove._Convert.StrToLong(row["TypeId"].ToString(), -2);
                            // Each neighbour is flagged under this navigation, with its own TypeId
                            // and with its id as ContentId.
                            tempUpdate = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and TypeId= {1} and ContentId = {2}", navId, conTypeId, conId);
                            AppConfig.WriteErrLog("循环执行更新", tempUpdate);
                            factory.ExecuteQuery(tempUpdate);
                        }
                        factory.CommitTranscation();
                        inTransaction = false;
                    }
                    if (m_IsAutoCreateHtml)
                    {
                        ReSetIndexPageForHtml();
                    }
                }
                else
                {

                    // Rows exist for this item: it is flagged together with /index.html when
                    // automatic creation is on.
                    string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where (NavigateId = {0} and ContentId = {1}) or RelativelyEimsHtml = '{2}'", navId, contentId, "/index.html");
                    if (!m_IsAutoCreateHtml)
                    {
                        sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and ContentId = {1}", navId, contentId);
                    }
                    if (ExecuteNonQuery(sql) >= 0)
                    {
                        if (m_IsAutoCreateHtml)
                        {
                            ReSetIndexPageForHtml();
                        }
                        // Returning here still runs finally; ownFactory is null in this branch, so
                        // only doSEOWork happens there.
                        return true;
                    }
                    else { return false; }

                }
            }
            catch (Exception er)
            {
                AppConfig.WriteErrLog("RefAspxToHtmlContent error", er);
                // Only the owned connection is rolled back, and only between BeginTransaction and
                // CommitTranscation.
                if (ownFactory != null && inTransaction)
                {
                    ownFactory.RollbackTranscation();
                }
            }
            finally
            {
                if (ownFactory != null)
                {
                    ownFactory.Close();
                }
                doSEOWork();
            }
            // The neighbour branch and the catch both reach this return of false.
            return false;
        }

        public bool RefAspxToHtmlContentByStr(long navId, long typeId, string contentId, string doMain, Shove.DatabaseFactory.Factory factory, string nTableName)
        {
            try
            {
                // The navigation's and the type's list-level rows are flagged first. Each of these
                // calls also runs doSEOWork, and failures here do not stop the per-item work.
                RefALLAspxToHtmlForList(navId, doMain);
                RefAspxToHtmlTypeForList(navId, typeId, doMain);
            }
            catch { }

            bool isOk = true;
            try
            {
                AppConfig.WriteErrLog("foreach   contentId)", contentId);
                // An empty list returns true, after the list-level updates above have run.
                if (string.IsNullOrEmpty(contentId))
                {
                    return true;
                }
                string[] allContenStr = contentId.Split(new char[] { ',' });

                if (allContenStr != null && allContenStr.Length > 0)
                {
                    foreach (string str in allContenStr)
                    {

                        // Each entry is handled by RefAspxToHtmlContent; an entry that does not
                        // parse arrives as -2.
                        if (!RefAspxToHtmlContent(navId, typeId, Shove._Convert.StrToLong(str, -2), doMain, factory, nTableName))
                        {

                            isOk = false;
                        }
                    }
                }
                {
                    // This bare block always runs after the loop. It flags all listed ids at once
                    // (cleaned by FilterIdList), plus /index.html when automatic creation is on,
                    // and its outcome is what the method returns.
                    string sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where (NavigateId = {0} and ContentId in ({1})) or RelativelyEimsHtml = '{2}'", navId, FilterIdList(contentId), "/index.html");
                    if (!m_IsAutoCreateHtml)
                    {
                        sql = string.Format("update T_EimsToHtml set IsReCreateEimsHtml = 1, IsUserCreateHtml = 1 where NavigateId = {0} and ContentId in ({1})", navId, FilterIdList(contentId));
                    }
                    if (ExecuteNonQuery(sql) >= 0)
                    {
                        if (m_IsAutoCreateHtml)
                        {
                            ReSetIndexPageForHtml();
                        }
                        return true;
                    }
                    else { return false; }
                }

            }
            catch (Exception ee)
            {
                isOk = false;
            }
            return isOk;
        }


        /// <summary>
        /// 获取导航数量
        /// </summary>
        /// <param name="navId"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public long HtmlWaitCreateData(long navId, Shove.DatabaseFactory.Factory factory)
        {
            // Counts all T_EimsToHtml rows of a navigation on the caller's factory, which is left
            // open. Returns -1 for a null factory or a failed query, and 0 for a null scalar.
            try
            {
                if (factory == null)
                {
                    return -1;
                }
                object dtTemp = factory.ExecuteScalar(string.Format("select count(1) from t_eimstohtml where NavigateId = {0}", navId));
                if (dtTemp != null)
                {
                    return Shove._Convert.StrToLong(dtTemp.ToString(), 0);
                }
            }
            catch { return -1; }
            return 0;
        }

        /// <summary>
        /// 获取栏目个数
        /// </summary>
        /// <param name="navId"></param>
        /// <param name="typeId"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public long HtmlWaitCreateType(long navId, long typeId, Shove.DatabaseFactory.Factory factory)
        {
            // Count for one type of a navigation; unlike HtmlWaitCreateData, a failed query gives
            // 0 rather than -1.
            try
            {
                if (factory == null)
                {
                    return -1;
                }
                object dtTemp = factory.ExecuteScalar(string.Format("select count(1) from t_eimstohtml where NavigateId = {0} and TypeId={1}", navId, typeId));
                if (dtTemp != null)
                {
                    return Shove._Convert.StrToLong(dtTemp.ToString(), 0);
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// 获取内容个数
        /// </summary>
        /// <param name="navId"></param>
        /// <param name="contentId"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public long HtmlWaitCreateContent(long navId, long contentId, Shove.DatabaseFactory.Factory factory)
        {
            // Count for one content id; RefAspxToHtmlContent takes 0 or -1 as meaning no existing
            // rows.
            try
            {
                if (factory == null)
                {
                    return -1;
                }
                object dtTemp = factory.ExecuteScalar(string.Format("select count(1) from t_eimstohtml where NavigateId = {0} and ContentId={1}", navId, contentId));
                if (dtTemp != null)
                {
                    return Shove._Convert.StrToLong(dtTemp.ToString(), 0);
                }
            }
            catch { }
            return 0;
        }

        #region 一键删除整个目录页面
        /// <summary>
        /// 关闭页面生成  删除页面 删除记录
        /// </summary> 
        /// <returns></returns>
        public bool OffAspxToHtml(long navigateId, bool deleteHtml)
        {
            // "AbsoluteEimsHtml" names the column holding each file's path. With deleteHtml, files
            // and rows go first, and generation is switched off only when every file was deleted,
            // since && skips the second call after a false.
            if (deleteHtml)//如果删除文件
                return DeleteHtml("AbsoluteEimsHtml", navigateId, deleteHtml) && OffOrOnAspxToHtml(navigateId, false);
            return OffOrOnAspxToHtml(navigateId, false); ;
        }


        public bool DeleteHtmlInfoAndFile(string absoluteEimsHtml, long navigateId, long contentId)
        {
            // The rows are deleted only when every listed file could be deleted, so a locked file
            // leaves all selected rows in place. The delete's own result is not checked.
            string sql = string.Format("select * from T_EimsToHtml where NavigateId = {0} and ContentId = {1}", navigateId, contentId);
            bool isSuccess = DeleteFileSecurity(GetDataTable(sql), absoluteEimsHtml);
            if (!isSuccess)
            {
                return false;
            }
            sql = string.Format("delete from T_EimsToHtml where NavigateId = {0} and ContentId = {1}", navigateId, contentId);
            ExecuteNonQuery(sql);
            return true;
        }
        /// <summary>
        /// 删除选择记录的文件和记录
        /// </summary>
        /// <param name="absoluteEimsHtml"></param>
        /// <param name="navigateId"></param>
        /// <param name="contentIdList"></param>
        /// <returns></returns>
        public bool DeleteHtmlInfoAndFileByStr(string absoluteEimsHtml, long navigateId, string contentIdList)
        {
            // Same as DeleteHtmlInfoAndFile for a comma-separated content id list cleaned by
            // FilterIdList.
            string sql = string.Format("select * from T_EimsToHtml where NavigateId = {0} and ContentId in ({1})", navigateId, FilterIdList(contentIdList));
            bool isSuccess = DeleteFileSecurity(GetDataTable(sql), absoluteEimsHtml);
            if (!isSuccess)
            {
                return false;
            }
            sql = string.Format("delete from T_EimsToHtml where NavigateId = {0} and ContentId in ({1})", navigateId, FilterIdList(contentIdList));
            ExecuteNonQuery(sql);
            return true;
        }

        /// <summary>
        /// 删除标签记录以及标签下的所有文件
        /// </summary>
        /// <returns></returns>
        public bool DeleteHtmlInfoAndFileByTypeIdList(string absoluteEimsHtml, long navigateId, string typeIdList)
        {
            // Same for every row of the listed types in the navigation.
            string sql = string.Format("select * from T_EimsToHtml where NavigateId = {0} and TypeId in ({1})", navigateId, FilterIdList(typeIdList));
            bool isSuccess = DeleteFileSecurity(GetDataTable(sql), absoluteEimsHtml);
            if (!isSuccess)
            {
                return false;
            }
            sql = string.Format("delete from T_EimsToHtml where NavigateId = {0} and TypeId in ({1})", navigateId, FilterIdList(typeIdList));
            ExecuteNonQuery(sql);
            return true;
        }

        public bool DeleteHtml(string absoluteEimsHtml, long navigateId, bool deleteHtml)
        {
            // absoluteEimsHtml names the column whose value in each row is the file to delete.
            // With deleteHtml false nothing happens and true is returned; otherwise rows are
            // removed only after all files are gone.
            if (deleteHtml)//如果删除文件
            {
                ///首先查询要删除的文件 然后再删除
                string sql = string.Format("select * from T_EimsToHtml where NavigateId = {0}", navigateId);
                DataTable dt = GetDataTable(sql);
                bool deleteResult = DeleteFileSecurity(GetDataTable(sql), absoluteEimsHtml);

                if (!deleteResult)
                {
                    ///失败
                    return false;
                }
                sql = string.Format("delete from T_EimsToHtml where NavigateId = {0}", navigateId);
                this.ExecuteNonQuery(sql);
            }

            return true;
        }

        /// <summary>
        /// 删除文件安全
        /// </summary>
        /// <param name="dtFileList"></param>
        /// <param name="FieldFilePullPath"></param>
        /// <returns></returns>
        private static bool DeleteFileSecurity(DataTable dtFileList, string FieldFilePullPath)
        {
            // Tries every row even after a failure and returns false when any delete failed; a
            // null table counts as success. A DBNull cell is not null, so it is passed on as an
            // empty path, which File.Exists rejects, and it counts as deleted.
            bool deleteFileSecuritySuccess = true;
            if (dtFileList != null)
            {
                foreach (DataRow row in dtFileList.Rows)
                {
                    if (row[FieldFilePullPath] != null)
                    {
                        if (!DeleteFileSecurity(row[FieldFilePullPath].ToString()))
                        {
                            deleteFileSecuritySuccess = false;
                        }
                    }
                }
            }
            return deleteFileSecuritySuccess;
        }

        /// <summary>
        /// 安全删除普通文件路径
        /// </summary>
        /// <param name="absoluteEimsHtml"></param>
        /// <returns></returns>
        private static bool DeleteFileSecurity(string absoluteEimsHtml)
        {
            // A file that does not exist counts as deleted; a delete that throws is logged and
            // reported as false.
            bool deleteFileSecuritySuccess = true;
            if (File.Exists(absoluteEimsHtml))
            {
                try
                {
                    File.Delete(absoluteEimsHtml);
                }
                catch (Exception dredf)
                {
                    deleteFileSecuritySuccess = false;
                    AppConfig.WriteErrLog("DeleteFileSecurity" + absoluteEimsHtml, dredf);
                }
            }
            return deleteFileSecuritySuccess;
        }

        public static DataTable GetDataTable(string sql)
        {
            // Uses a connection of its own from EimsToHtml.NewFactory and closes it in finally. A
            // failed query or a null factory leaves the empty DataTable created here, which looks
            // the same as no matching rows.
            DataTable dt = new DataTable();
            Shove.DatabaseFactory.Factory factoryTemp = EimsToHtml.NewFactory();
            if (factoryTemp != null)
            {
                try
                {
                    dt = factoryTemp.ExecuteQuery(sql);
                }
                catch { }
                finally
                {
                    EimsToHtml.NewFactoryClose(factoryTemp);
                }
            }
            return dt;
        }
        #endregion

        /// <summary>
        /// 打开页面生成 
        /// </summary> 
        /// <returns></returns>
        public bool OnAspxToHtml(long navigateId)
        {
            return OffOrOnAspxToHtml(navigateId, true);
        }

        /// <summary>
        /// 开关页面生成
        /// </summary>
        /// <param name="navigateId"></param>
        /// <param name="IsOn"></param>
        /// <returns></returns>
        private bool OffOrOnAspxToHtml(long navigateId, bool IsOn)
        {
            // Sets IsAspxToHtml on the navigation's T_EimsToHtml rows and on its T_Navigates row
            // in one transaction. A begin that fails returns false, and a commit that fails is
            // rolled back and returns false. The connection is closed in both cases, and a null
            // factory returns false.
            bool IsSuccess = true;
            Shove.DatabaseFactory.Factory factoryTemp = EimsToHtml.NewFactory();
            if (factoryTemp != null)
            {
                bool BsTrue = EimsToHtml.NewBeginTransfer(factoryTemp);
                if (BsTrue)
                {
                    factoryTemp.Update("T_EimsToHtml", new Factory.FieldCollect("IsAspxToHtml"), new Factory.FieldValueCollect(IsOn), "NavigateId=" + navigateId);

                    factoryTemp.Update("T_Navigates", new Factory.FieldCollect("IsAspxToHtml"), new Factory.FieldValueCollect(IsOn), "Id=" + navigateId);

                    bool isCommt = EimsToHtml.NewCommitTranscation(factoryTemp);
                    if (!isCommt)
                    {
                        EimsToHtml.NewRollBackTransfer(factoryTemp);
                        IsSuccess = false;
                    }
                }
                else
                {
                    IsSuccess = false;
                }
                EimsToHtml.NewFactoryClose(factoryTemp);
            }
            else
            {
                return false;
            }

            return IsSuccess;
        }

        public bool OffAspxToHtml(long navigateId, string htmlSaveDirectory)
        {
            return OffOrOnAspxToHtml(navigateId, false, htmlSaveDirectory);
        }

        public bool OnAspxToHtml(long navigateId, string htmlSaveDirectory)
        {
            return OffOrOnAspxToHtml(navigateId, true, htmlSaveDirectory);
        }

        public bool CheckNavigateHtmlSaveDirectoryExists(long navigateId, string htmlSaveDirectory)
        {
            // Returns true when another navigation already uses this save directory. A null result
            // and any exception also return true, so a lookup error is treated as a clash.
            Shove.DatabaseFactory.Factory factoryTemp = null;
            try
            {
                factoryTemp = new FactoryManager().factory;
                string sql = string.Format("select id from t_navigates where HtmlSaveDirectory ='{0}' and id <> {1}", EscapeSqlValue(htmlSaveDirectory), navigateId);
                DataTable dt = factoryTemp.ExecuteQuery(sql);
                if (dt != null && dt.Rows.Count == 0)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return true;
            }
            finally
            {
                if (factoryTemp != null)
                {
                    factoryTemp.Close();
                }
            }

        }

        /// <summary>
        /// 是否存在的栏目文件名相同
        /// </summary>
        /// <param name="navigateId"></param>
        /// <param name="typeId"></param>
        /// <param name="htmlFileName"></param>
        /// <returns></returns>
        public bool CheckTypeHtmlFileNamExists(long navigateId, long typeId, string htmlFileName)
        {
            // Checks seven type tables in turn and returns true at the first row of this
            // navigation with a different Id that uses the same HtmlFileName. An empty name
            // returns false, and any exception returns true.
            if (string.IsNullOrEmpty(htmlFileName))
            {
                return false;
            }

            Shove.DatabaseFactory.Factory factoryTemp = null;
            try
            {
                factoryTemp = new FactoryManager().factory;
                // The queries run inside a transaction that is committed only when no duplicate is
                // found; an early return closes the connection without committing.
                factoryTemp.BeginTransaction();
                string fileName = EscapeSqlValue(htmlFileName);

                ///查询资讯栏目
                string sql = string.Format("select id from t_advisorytypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                DataTable dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                ///查询产品栏目
                sql = string.Format("select id from t_producttypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                //文件
                sql = string.Format("select id from t_filetypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                //工作
                sql = string.Format("select id from t_jobtypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                //友情链接
                sql = string.Format("select id from t_linktypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                //新闻
                sql = string.Format("select id from t_newstypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                //订单
                sql = string.Format("select id from t_ordertypes where NavigateId = {0} and Id <> {1} and  HtmlFileName ='{2}'", navigateId, typeId, fileName);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                factoryTemp.CommitTranscation();
                return false;

            }
            catch (Exception er)
            {
                AppConfig.WriteErrLog("CheckTypeHtmlFileNamExists", er.ToString());
                return true;
            }
            finally
            {
                if (factoryTemp != null)
                {
                    factoryTemp.Close();
                }

            }

        }

        /// <summary>
        /// 是否存在的内容文件名相同
        /// </summary>
        /// <param name="navigateId"></param>
        /// <param name="contentId"></param>
        /// <param name="htmlFileName"></param>
        /// <returns></returns>
        public bool CheckContentHtmlFileNameExists(long navigateId, long contentId, string htmlFileName)
        {
            // Joins each of seven content tables to its type table and returns true when another
            // item, under a type of this navigation, has the same HtmlFileName. An empty name
            // returns false; any exception returns true.
            if (string.IsNullOrEmpty(htmlFileName))
            {
                return false;
            }
            Shove.DatabaseFactory.Factory factoryTemp = null;
            try
            {
                factoryTemp = new FactoryManager().factory;
                factoryTemp.BeginTransaction();
                string fileName = EscapeSqlValue(htmlFileName);
                string sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_advisorys", "t_advisorytypes", fileName, navigateId, contentId);
                DataTable dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_files", "t_filetypes", fileName, navigateId, contentId);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_jobs", "t_jobtypes", fileName, navigateId, contentId);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_links", "t_linktypes", fileName, navigateId, contentId);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_news", "t_newstypes", fileName, navigateId, contentId);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_orders", "t_ordertypes", fileName, navigateId, contentId);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }

                sql = string.Format("select t.id, t.TypeId, t.HtmlFileName, tp.NavigateId,tp.`Name` from {0} t,{1} tp where t.TypeId = tp.id and t.HtmlFileName='{2}' and tp.NavigateId = {3} and t.Id <> {4}", "t_products", "t_producttypes", fileName, navigateId, contentId);
                dt = factoryTemp.ExecuteQuery(sql);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                factoryTemp.CommitTranscation();
                return false;

            }
            catch (Exception er)
            {
                AppConfig.WriteErrLog("CheckContentHtmlFileNameExists", er.ToString());
                return true;
            }
            finally
            {
                if (factoryTemp != null)
                {
                    factoryTemp.Close();
                }
            }

        }

        private bool OffOrOnAspxToHtml(long navigateId, bool IsOn, string htmlSaveDirectory)
        {
            // Stores the flag and the save directory on the navigation, mirrors the flag onto its
            // T_EimsToHtml rows, and sets IsUserCreateHtml on the /index.html row, all in one
            // transaction. Whatever the outcome, the home page is requeued afterwards when
            // automatic creation is on.
            bool IsSuccess = true;
            Shove.DatabaseFactory.Factory factoryTemp = EimsToHtml.NewFactory();
            if (factoryTemp != null)
            {
                bool BsTrue = EimsToHtml.NewBeginTransfer(factoryTemp);
                if (BsTrue)
                {
                    factoryTemp.Update("T_Navigates", new Factory.FieldCollect("IsAspxToHtml", "HtmlSaveDirectory"), new Factory.FieldValueCollect(IsOn, htmlSaveDirectory), "Id=" + navigateId);
                    factoryTemp.Update("T_EimsToHtml", new Factory.FieldCollect("IsAspxToHtml"), new Factory.FieldValueCollect(IsOn), "NavigateId=" + navigateId);

                    string updateTemp = string.Format("RelativelyEimsHtml = '{0}'", "/index.html");
                    factoryTemp.Update("T_EimsToHtml", new Factory.FieldCollect("IsUserCreateHtml"), new Factory.FieldValueCollect(true), updateTemp);

                    bool isCommt = EimsToHtml.NewCommitTranscation(factoryTemp);
                    if (!isCommt)
                    {
                        EimsToHtml.NewRollBackTransfer(factoryTemp);
                        IsSuccess = false;
                    }
                }
                else
                {
                    IsSuccess = false;
                }
            }
            else
            {
                IsSuccess = false;
            }
            EimsToHtml.NewFactoryClose(factoryTemp);

            if (m_IsAutoCreateHtml)
            {
                ReSetIndexPageForHtml();
            }

            return IsSuccess;
        }

        #region ReSetIndexPageForHtml

        /// <summary>
        /// 重新设置主页
        /// </summary>
        public void ReSetIndexPageForHtml()
        {
            // RunUrl runs on a background thread, which the runtime stops when the process exits,
            // while doSEOWork runs at once on the calling thread. The two are not ordered, so the
            // poller may start before the /index.html row is flagged.
            ThreadStart Start = new ThreadStart(RunUrl);
            Thread tsBackThread = new Thread(Start);
            tsBackThread.IsBackground = true;
            tsBackThread.Start();
            doSEOWork();
        }

        private void RunUrl()
        {
            Shove.DatabaseFactory.Factory factoryTemp = null;

            try
            {
                // An empty AppConfig.AppDomain ends the thread without flagging; WhileCreate
                // builds each request URL from this same setting.
                if (string.IsNullOrEmpty(AppConfig.AppDomain))
                {
                    return;
                }

                DataTable dtThreadTable = new DataTable();

                //执行
                factoryTemp = new FactoryManager().factory;
                if (factoryTemp != null)
                {
                    factoryTemp.ExecuteNonQuery("update t_eimstohtml set IsReCreateEimsHtml = 1,IsUserCreateHtml = 1 where RelativelyEimsHtml = '/index.html'");
                }
            }
            catch (Exception e)
            {
                AppConfig.WriteErrLog("thread error", e);
                return;
            }
            finally
            {
                if (factoryTemp != null)
                {
                    factoryTemp.Close();
                }
            }

        }
        #endregion

        #region 暂停生成
        /// <summary>
        /// 暂停生成
        /// </summary> 
        /// <returns></returns>
        public bool StopAspxToHtml(long navigateId)
        {
            return StopOrRunAspxToHtml(navigateId, false);
        }
        /// <summary>
        /// 恢复暂停生成
        /// </summary> 
        /// <returns></returns>
        public bool RunAspxToHtml(long navigateId)
        {
            return StopOrRunAspxToHtml(navigateId, true);
        }

        private bool StopOrRunAspxToHtml(long navigateId, bool IsOn)
        {
            // Pausing changes IsAspxToHtml only on the T_EimsToHtml rows and leaves T_Navigates as
            // it is, so CheckAspxToHtmlIsOn can report on while CheckAspxToHtmlIsRun reports
            // paused. The poller selects only rows with IsAspxToHtml = 1, so paused rows wait. Any
            // exception rolls back and returns false; a null factory returns false.
            Shove.DatabaseFactory.Factory factoryTemp = EimsToHtml.NewFactory();
            if (factoryTemp != null)
            {
                try
                {
                    factoryTemp.BeginTransaction();

                    factoryTemp.Update("T_EimsToHtml", new Factory.FieldCollect("IsAspxToHtml"), new Factory.FieldValueCollect(IsOn), "NavigateId=" + navigateId);

                    factoryTemp.CommitTranscation();
                }
                catch
                {
                    if (factoryTemp != null)
                    {
                        factoryTemp.RollbackTranscation();
                    }
                    return false;
                }
                finally
                {
                    EimsToHtml.NewFactoryClose(factoryTemp);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 检查是否打开
        /// <summary>
        /// 检查导航是否关闭了页面
        /// </summary>
        /// <param name="navigateId"></param>
        /// <returns></returns>
        public bool CheckAspxToHtmlIsOn(long navigateId)
        {
            // Reads the navigation's switch from T_Navigates; a null scalar, such as for a missing
            // row, gives false.
            string sql = string.Format("select IsAspxToHtml from T_Navigates where Id ={0}", navigateId);
            object obj = ExecuteScalar(sql);
            if (obj != null)
            {
                return Shove._Convert.StrToBool(obj.ToString(), false);
            }

            return false;
        }

        /// <summary>
        /// 检查导航是否暂停了页面
        /// </summary>
        /// <param name="navigateId"></param>
        /// <returns></returns>
        public bool CheckAspxToHtmlIsRun(long navigateId)
        {
            // Reads IsAspxToHtml from the first row the scalar query returns for the navigation.
            // The switch methods update all rows of a navigation together, so any row stands for
            // them.
            string sql = string.Format("select IsAspxToHtml from T_EimsToHtml where NavigateId ={0}", navigateId);
            object obj = ExecuteScalar(sql);
            if (obj != null)
            {
                return Shove._Convert.StrToBool(obj.ToString(), false);
            }

            return false;
        }

        /// <summary>
        /// 检查是否为空
        /// </summary>
        /// <param name="navigateId"></param>
        /// <returns></returns>
        public static bool CheckAspxToHtmlIsEmpty(long navigateId)
        {
            // True when the navigation has no T_EimsToHtml rows, and also when the query failed,
            // since GetDataTable then returns an empty table.
            string sql = string.Format("select IsAspxToHtml from T_EimsToHtml where NavigateId ={0}", navigateId);
            object obj = GetDataTable(sql);
            if (obj == null)
            {
                return true;
            }
            else
            {
                if (((DataTable)obj).Rows.Count <= 0)
                {
                    return true;
                }
            }

            return false;

        }

        private static object ExecuteScalar(string sql)
        {
            // Runs the scalar in a short transaction on its own connection and rolls back only
            // when the commit fails.
            object clumnCount = new object();
            Shove.DatabaseFactory.Factory factoryTemp = EimsToHtml.NewFactory();
            if (factoryTemp != null)
            {
                bool BsTrue = EimsToHtml.NewBeginTransfer(factoryTemp);
                if (BsTrue)
                {
                    clumnCount = factoryTemp.ExecuteScalar(sql);

                    bool isCommt = EimsToHtml.NewCommitTranscation(factoryTemp);
                    if (!isCommt)
                    {
                        EimsToHtml.NewRollBackTransfer(factoryTemp);
                    }
                }
            }
            EimsToHtml.NewFactoryClose(factoryTemp);
            return clumnCount;
        }
        #endregion


        private int ExecuteNonQuery(string sql)
        {
            // Runs one statement in its own transaction on a fresh connection and returns the
            // affected-row count. After an exception it rolls back and returns -1, which is why
            // callers test >= 0; zero rows updated still passes.
            int clumnCount = 0;
            Shove.DatabaseFactory.Factory factoryTemp = null;
            try
            {
                factoryTemp = new FactoryManager().factory;
                if (factoryTemp != null)
                {
                    factoryTemp.BeginTransaction();
                    clumnCount = factoryTemp.ExecuteNonQuery(sql);
                    factoryTemp.CommitTranscation();
                }
            }
            catch
            {
                clumnCount = -1;
                if (factoryTemp != null)
                {
                    factoryTemp.RollbackTranscation();
                }
            }
            finally
            {
                if (factoryTemp != null)
                {
                    factoryTemp.Close();
                }
            }
            return clumnCount;
        }

        private int ExecuteNonQuery(string sql, Shove.DatabaseFactory.Factory factory)
        {
            // Uses the caller's factory and leaves it open. A null factory returns 0, which the
            // callers' >= 0 test takes as success; an exception rolls back, is logged and returns
            // -1.
            int clumnCount = 0;

            if (factory == null)
            {
                return 0;
            }
            try
            {
                factory.BeginTransaction();
                clumnCount = factory.ExecuteNonQuery(sql);
                factory.CommitTranscation();
            }
            catch (Exception e)
            {
                clumnCount = -1;
                if (factory != null)
                {
                    factory.RollbackTranscation();
                }
                AppConfig.WriteErrLog(" int ExecuteNonQuery(string sql, Factory factory)", e);
            }
            return clumnCount;
        }

        #endregion

        /// <summary>
        /// 处理
        /// </summary> 
        /// <returns></returns>
        public void doSEOWork()
        {

            try
            {
                // Nothing starts unless at least one navigation has generation switched on.
                DataTable hasopen = GetDataTable("select id from T_Navigates where IsAspxToHtml = 1");
                if (hasopen == null || hasopen.Rows.Count <= 0)
                    return;


                // AfxAppConfig.ThreadMainIsRuning is the process-wide marker that a poller was
                // started; while it is set, further calls return here.
                if (AfxAppConfig.ThreadMainIsRuning)
                {
                    return;
                }
                if (!AfxAppConfig.ThreadMainIsRuning)
                {
                    AfxAppConfig.ThreadMainIsRuning = true;

                    // Raises the process-wide cap on concurrent outgoing HTTP connections per
                    // endpoint, because each queued page is fetched by its own thread.
                    System.Net.ServicePointManager.DefaultConnectionLimit = 512;
                    // Before polling starts, rows left pending with IsError = 1 by earlier fetches
                    // are requeued.
                    ReSetCreateing();
                    AppConfig.WriteErrLog("if (!AfxAppConfig.ThreadMainIsRuning)", "记一次线程启动");

                    ThreadStart Start = new ThreadStart(this.StartViewOneAspxPageOne);
                    // The poller starts only while AfxAppConfig.ThreadRuningAddressOne is empty;
                    // StartViewOneAspxPageOne sets it to "runing" on every pass. It is a
                    // foreground thread, so it keeps the process alive while it loops.
                    if (string.IsNullOrEmpty(AfxAppConfig.ThreadRuningAddressOne))
                    {
                        Thread tsBackThread = new Thread(Start);
                        tsBackThread.IsBackground = false;
                        tsBackThread.Start();
                    }
                }
            }
            catch
            {
                // On failure the marker is cleared so a later call can start the poller.
                AfxAppConfig.ThreadMainIsRuning = false;
                AppConfig.WriteErrLog("if (!AfxAppConfig.ThreadMainIsRuning)", "总线程失败一次");
            }
        }
        /// <summary>
        /// 处理
        /// </summary> 
        /// <returns></returns>
        public void doSEOWork(string doMain)
        {
            try
            {
                // Stores doMain as AppConfig.AppDomain, the prefix WhileCreate puts before every
                // fetched address, then runs doSEOWork. With no navigation switched on, nothing is
                // stored.
                DataTable hasopen = GetDataTable("select id from T_Navigates where IsAspxToHtml = 1");
                if (hasopen == null || hasopen.Rows.Count <= 0)
                    return;
                AppConfig.AppDomain = doMain;
                doSEOWork();
            }
            catch (Exception e)
            {
            }
        }

        private static int _createHtmlThreadSleeps = 3000;

        /// <summary>
        /// 线程休眠间隔时间
        /// </summary>
        public static int CreateHtmlThreadSleeps
        {
            get { return _createHtmlThreadSleeps; }
            set { _createHtmlThreadSleeps = value; }
        }

        /// <summary>
        /// 创建线程方法
        /// </summary>
        /// <param name="str"></param>
        private void CreateNewThread(string str)
        {

        }

        /// <summary>
        /// 正在运行中的更新
        /// </summary>
        public void StartThreadRuning(string currentStr)
        {
        }

        /// <summary>
        /// 正在运行中的更新
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="factory"></param>
        private static void DbIsRuning(DataTable dt, Shove.DatabaseFactory.Factory factory)
        {
            // Marks each selected row as created with error and clears IsUserCreateHtml, in one
            // transaction, before its page is fetched. This keeps the row out of the next poll
            // while a fetch thread still works on it, and WhileCreate later overwrites these flags
            // with the real outcome. IsReCreateEimsHtml is left as it was, which is what
            // ReSetCreateing looks for. Errors are logged without a rollback.
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (factory != null)
                    {
                        factory.BeginTransaction();
                        //IsCreateEimsHtml IsError
                        foreach (DataRow dr in dt.Rows)
                        {
                            string tempSql = string.Format("update T_EimsToHtml set IsCreateEimsHtml = 1, IsError = 1, IsUserCreateHtml = 0 where id ={0}", Shove._Convert.StrToLong(dr["id"].ToString(), -2));
                            factory.ExecuteNonQuery(tempSql);
                        }
                        factory.CommitTranscation();
                    }
                }
            }
            catch (Exception e)
            {
                AppConfig.WriteErrLog("线程辅助IsRuning", e);
            }
        }


        /// <summary>
        /// 按个数线程组
        /// </summary>
        private void StartViewOneAspxPageOne()
        {
            // Poll loop: on each pass where AfxAppConfig allows another fetch thread, it reads up
            // to 100 eligible rows in Id order and marks them with DbIsRuning on a short-lived
            // connection. It then starts one foreground WhileCreate thread per row not already
            // registered. Passes repeat until an exception, which resets the shared thread state
            // and ends the loop.
            Shove.DatabaseFactory.Factory factoryTemp = null;
            bool isbreak = false;
            while (!isbreak)
            {
                int sleepTimeTemp = 500;
                try
                {
                    //按条数搜索
                    AfxAppConfig.ThreadRuningAddressOne = "runing";
                    if (AfxAppConfig.GetCanRunThreadCount())
                    {
                        factoryTemp = new FactoryManager().factory;
                        // Eligible means switched on (IsAspxToHtml = 1) and also either due for
                        // automatic regeneration without a recorded error, flagged by a user, or
                        // never created.
                        string sql = string.Format("select Id,RelativelyAspx,IsReCreateEimsHtml,SleepMillisecond from T_EimsToHtml where IsAspxToHtml = 1 and ((IsReCreateEimsHtml = 1 and IsError <> 1 and IsAutoCreateHtml = 1) or (IsUserCreateHtml = 1 or IsCreateEimsHtml = 0)) order by Id limit 0,100");
                        if (IsMSSQLDataBase)
                        {
                            sql = string.Format("select top 100 Id,RelativelyAspx,IsReCreateEimsHtml,SleepMillisecond from T_EimsToHtml where IsAspxToHtml = 1 and ((IsReCreateEimsHtml = 1 and IsError <> 1 and IsAutoCreateHtml = 1) or (IsUserCreateHtml = 1 or IsCreateEimsHtml = 0)) order by Id");
                        }


                        DataTable dtTemp = factoryTemp.ExecuteQuery(sql);

                        DbIsRuning(dtTemp, factoryTemp);
                        // The connection is closed before the slow part, so none is held while the
                        // loop waits for threads.
                        factoryTemp.Close();

                        if (dtTemp != null && dtTemp.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtTemp.Rows)
                            {
                                string url = row["RelativelyAspx"].ToString();
                                long idNumber = Shove._Convert.StrToLong(row["Id"].ToString(), -2);

                                // Rows with a negative id, an empty address, or an id that
                                // AfxAppConfig.CheckUrlIsInThreads already reports are skipped.
                                if (idNumber >= 0 && !string.IsNullOrEmpty(url) && !AfxAppConfig.CheckUrlIsInThreads(idNumber))
                                {
                                    //阻塞线程并计数
                                    while (!AfxAppConfig.GetCanRunThreadCount())
                                    {
                                        // Waits in 3-second steps until
                                        // AfxAppConfig.GetCanRunThreadCount allows another thread.
                                        Thread.Sleep(3000);
                                    }

                                    // AddUrlInThreads stores the address and id and returns the
                                    // slot number that WhileCreate reads them from; a negative
                                    // number starts no thread.
                                    int numberInThreads = AfxAppConfig.AddUrlInThreads(url, idNumber);

                                    if (numberInThreads >= 0)
                                    {
                                        if (row["SleepMillisecond"] != null)
                                        {
                                            // The row's SleepMillisecond is doubled and waited out
                                            // before its fetch thread starts; e.g. 400 gives an
                                            // 800 ms pause, and 0 or an unparsable value gives
                                            // none.
                                            sleepTimeTemp = Shove._Convert.StrToInt(row["SleepMillisecond"].ToString(), 0) * 2;
                                            if (sleepTimeTemp > 0)
                                            {
                                                Thread.Sleep(sleepTimeTemp);
                                            }
                                        }

                                        // numberInThreads is declared inside the loop body, so
                                        // each anonymous delegate captures its own slot number.
                                        ThreadStart Start = new ThreadStart(delegate() { WhileCreate(numberInThreads); });
                                        Thread tsBackThread = new Thread(Start);
                                        tsBackThread.IsBackground = false;
                                        tsBackThread.Start();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception er)
                {
                    // The finally block still runs its pause before the loop exits.
                    isbreak = true;
                    EimsToHtml.InitializeThreadParameter();
                    string tt = er.ToString();
                    AppConfig.WriteErrLog("线程辅助StartViewOneAspxPageOne整体异常", tt);
                    break;
                }
                finally
                {
                    // The pause between passes is 6 s normally. When the last row's doubled delay
                    // exceeds 3000 ms it is twice that delay; e.g. SleepMillisecond 2000 gives
                    // 4000 and a wait of 8000 ms.
                    if (sleepTimeTemp > 3000)
                    {
                        Thread.Sleep(sleepTimeTemp * 2);
                    }
                    else
                    {
                        Thread.Sleep(6000);
                    }
                }
            }
            // Resets the shared thread parameters once the loop has ended.
            EimsToHtml.InitializeThreadParameter();
        }

        private void WhileCreate(object objnumber)
        {
            // Fetch thread body: reads the address and row id stored in slot objnumber and
            // requests AppDomain plus that address with a 120-second timeout. It then records
            // IsCreated or IsCreateError from the answer and frees the slot.
            string str = "";
            string st = ""; 
            string URLStr = "";
            long idNumber = -2L;
            if (objnumber == null)
            {
                //启动多次
                return;
            }

            // A value that does not convert to short gives -1, and the thread ends without
            // touching any slot.
            short nnn = Shove._Convert.StrToShort(objnumber.ToString(), -1);

            if (nnn < 0)
            {
                return;
            }

            try
            {

                AfxAppConfig.GetThreadRuningAddress(ref URLStr, ref  idNumber, nnn);
                if (nnn >= 0 && !string.IsNullOrEmpty(URLStr))
                {

                    str = URLStr;
                    st = string.Format("{0}{1}", AppConfig.AppDomain, str);
                    // Only the exact string "ok" counts as success; GetHtml's two error strings
                    // both lead to IsCreateError.
                    if (GetHtml(st, "UTF-8", 120) == "ok")
                    {
                        IsCreated(idNumber);
                    }
                    else
                    {
                        IsCreateError(idNumber);
                    }

                    AfxAppConfig.SetThreadRuningAddress("", -2, nnn);
                }

            }
            catch
            {
                // On an exception the slot is still freed, but the row keeps the pending flags
                // from DbIsRuning until ReSetCreateing requeues it.
                AfxAppConfig.SetThreadRuningAddress("", -2, nnn);
            }
        }


        /// <summary>
        /// 后台运行进程
        /// </summary>
        private void ViewOneAspxPage(object url)
        {
            try
            {
                string st = string.Format("{0}{1}", AppConfig.AppDomain, url.ToString());
                GetHtml(st, "UTF-8", 120);
            }
            catch (Exception finalError)
            {
                AppConfig.WriteErrLog("一个后台线程出现异常", string.Format("  -> GetHtml({0}, \"UTF-8\", 30)方法执行错误\"\"", finalError));
            }
        }

        /// <summary>
        /// *访问指定的URL并返回内容.
        /// </summary>
        /// <param name="Url">要访问的URL地址</param>
        /// <param name="encodeing">内容编码</param>
        /// <returns>远程访问所得结果内容</returns>
        public string GetHtml(string Url, string encodeing, int TimeoutSeconds)
        {

            // Returns "ok" for a 200 or 301 answer. Returns "eimstohtmlgeterror" when the request
            // throws, which includes any 4xx or 5xx answer arriving as a WebException. Returns
            // "geterror" for other answers that do not throw, such as 302. The body is read to the
            // end but not returned.
            HttpWebRequest httpRequest = null;
            HttpWebResponse httpResponse = null;
            StreamReader rdMyStream = null;
            try
            {
                if (!string.IsNullOrEmpty(Url) && Url.IndexOf("http://") < 0 && Url.StartsWith("http:"))
                {
                    Url = Url.Replace("http:", "http://");
                    Url = Url.Replace("http:////", "http://");
                }
                httpRequest = (HttpWebRequest)HttpWebRequest.Create(Url);
                httpRequest.UserAgent = "www.agent.example";
                httpRequest.Method = "GET";
                httpRequest.ContentType = "text/html";
                httpRequest.ServicePoint.Expect100Continue = false;
                httpRequest.ServicePoint.UseNagleAlgorithm = false;
                // Matches the process-wide limit of 512 that doSEOWork sets.
                httpRequest.ServicePoint.ConnectionLimit = 512;
                httpRequest.AllowWriteStreamBuffering = false; ;

                // A TimeoutSeconds of 0 or less leaves the default request timeout.
                if (TimeoutSeconds > 0)
                    httpRequest.Timeout = 1000 * TimeoutSeconds;
                //禁止301
                httpRequest.AllowAutoRedirect = false;
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                // Redirects are not followed, so a 301 answer counts as success on its own without
                // loading its target.
                if (httpResponse.StatusCode == HttpStatusCode.OK || httpResponse.StatusCode == HttpStatusCode.MovedPermanently)
                {
                    rdMyStream = new StreamReader(httpResponse.GetResponseStream(), Encoding.GetEncoding(encodeing));
                    string res = rdMyStream.ReadToEnd();
                    return "ok";
                }
            }
            catch (Exception e)//TIME_WAIT
            {
                AppConfig.WriteErrLog("GetHtml->" + Url, e);
                return "eimstohtmlgeterror";
            }
            finally
            {
                // The reader, the response and the request are released in that order whether or
                // not the call succeeded.
                if (rdMyStream != null)
                {
                    rdMyStream.Close();
                    rdMyStream.Dispose();
                    rdMyStream = null;
                }
                if (httpResponse != null)
                {
                    httpResponse.Close();
                    httpResponse = null;
                }
                if (httpRequest != null)
                {
                    httpRequest.Abort();
                    httpRequest = null;
                }
            }
            return "geterror";
        }

        /// <summary>
        /// 过滤字符串
        /// </summary>
        /// <param name="filterStr"></param>
        /// <returns></returns>
        public static string FilterSpecialCharacters(string filterStr)
        {
            // Removes whitespace, every Unicode punctuation character and the listed symbols;
            // inside the character class | is literal, so pipes are removed too. E.g. "a b-c=1"
            // becomes "abc1". Null or empty input is returned unchanged.
            try
            {
                if (!string.IsNullOrEmpty(filterStr))
                {
                    string retStr = filterStr;
                    retStr = Regex.Replace("" + retStr, @"[\s\p{P}\n\r=<>$>+￥^|`|~|－|＋|＝|【|】|×|～|｜]", "");
                    return retStr;
                }
                else
                {
                    return filterStr;
                }
            }
            catch
            {
                return filterStr;
            }
        }
    }
}
