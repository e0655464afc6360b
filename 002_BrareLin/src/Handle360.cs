/*
 * Measures where a customer's pages appear in the first three result pages of the 360 search
 * engine for each keyword, and sends what it finds to CloudGrabService. FillXPath loads the query
 * prefix and the XPath expressions for result blocks and their title links. ProessData then
 * fetches each page through GetHtml and classifies every result in one of three ways: the
 * customer's own site; a known release site whose block names the company (CheckCompanyName) and
 * whose title passes getTitle; or a cooperation-platform page that names the company. Matched
 * titles are framed in the page HTML, and each page with at least one match becomes a
 * t_title_search_count record holding its rank data and the compressed HTML. When every keyword
 * finishes without a page failure, MakeToWeekTable uploads the records, or asks the service to
 * remove the job's release data when there are none.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Threading;
using System.Text.RegularExpressions;
using Shove;
using System.Data;
using HtmlAgilityPack;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using System.Text;
using System.Globalization;

namespace BrareLin
{
    /// <summary>
    /// Handler for search type 2. The same number is requested from GetRankingPath and stored in
    /// every record's search_type.
    /// </summary>
    public class Handle360 : HandlerBase
    {
        /// <summary>
        /// Path segment that a cooperation-platform result URL must have right after its host. Its
        /// first five characters are accepted as well.
        /// </summary>
        private string cooperation_platform = "chanpin";
        /// <summary>
        /// Query prefix, replaced by RankingPath.Url in FillXPath. The default ends with the query
        /// parameter, so GetHtml can append the encoded keyword directly.
        /// </summary>
        private string str_360_url = "http://www.so.com/s?q=";

        /// <summary>
        /// XPath selecting each result block on a page. While this or xpath_a is empty, ProessData
        /// fetches nothing.
        /// </summary>
        private string xpath_div = "";
        /// <summary>
        /// XPath for the title link. It is evaluated inside a re-parsed copy of one result block,
        /// not against the whole page.
        /// </summary>
        private string xpath_a = "";

        public Handle360()
        {
            // GetDataFromDatabase passes this to GetKeyWordMD, so the service hands out a keyword
            // job for this engine.
            this.SearchType = 2;
        }

        /// <summary>
        /// Returns false when the service has no ranking path for type 2, which makes Initialize
        /// stop before any keyword is loaded. On success the prefix and both XPaths are replaced;
        /// on failure they keep their previous values.
        /// </summary>
        public override bool FillXPath(BrareLin.seldatroSwy.CloudGrabService web)
        {
            RankingPath = web.GetRankingPath(2);

            if (RankingPath != null)
            {
                str_360_url = RankingPath.Url;
                xpath_div = RankingPath.NodePath;
                xpath_a = RankingPath.TitlePath;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each keyword, fetches result pages 1 to 3 and turns each page with matches into a
        /// record. Failures are handled at three levels. An exception inside one result block is
        /// ignored. One in a page abandons that keyword's remaining pages. An empty page or a
        /// failed record build stops everything. The last two set isNull, which blocks the upload.
        /// </summary>
        protected override void ProessData(ManualResetEvent o)
        {
            // Declared outside the loop so the finally block can tell whether every keyword was
            // reached.
            int i = 0;
            string strKeyWordName = string.Empty;
            try
            {
                for (i = 0; i < l_KeyWord.Count; i++)
                {
                    strKeyWordName = l_KeyWord[i].StrName.Trim();

                    // An empty keyword ends the whole run. Because i then stays below the count,
                    // the finally block neither marks success nor uploads.
                    if (string.IsNullOrEmpty(strKeyWordName))
                    {
                        break;
                    }

                    // Records are gathered across all keywords. The list is started on the
                    // first keyword.
                    if (i == 0) l_search_count = new List<BrareLin.seldatroSwy.t_title_search_count>();

                    // ii is the zero-based page index. Pages 1 to 3 are requested as pn = ii + 1
                    // and stored in the record's position.
                    for (int ii = 0; ii <= 2; ii++)
                    {
                        try
                        {
                            // Per-page state: count is matched results, all is titles containing
                            // the keyword, ranking is the 1-based position of the current result
                            // on this page, strPosition is the rank reported, and co is the comma
                            // list of matched ranks.
                            int count = 0;
                            int all = 0;
                            int ranking = 1;
                            int strPosition = 0;
                            string co = "";
                            string strResult = "";
                            bool isReleaseSite = false;
                            bool isReleaseCooperationPlatform = false;

                            // Without both XPaths the page is skipped entirely and produces no
                            // record.
                            if (!string.IsNullOrEmpty(xpath_div) && !string.IsNullOrEmpty(xpath_a))
                            {
                                if (this.IType == 1)
                                {
                                    // Processes pending Windows Forms messages before the slow
                                    // fetch.
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                else
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                }

                                string source = string.Empty;
                                try
                                {
                                    // GetHtml itself waits 10 to 19 seconds before requesting.
                                    source = GetHtml(l_KeyWord[i].StrName.Trim(), ii + 1);

                                    // A page carrying both marker strings is a verification
                                    // challenge. The code logs it, waits 100 seconds (2000 × 50
                                    // ms) and throws, so the catch below retries once.
                                    if (source.IndexOf("验证码") > -1 && source.IndexOf("换一张") > -1)
                                    {
                                        string strR = string.Format("360 验证码过于频繁,时间:{0}", DateTime.Now);
                                        Common.SetLog("code", strR);
                                        Thread.Sleep(2000 * 50);
                                        throw new Exception(string.Format("360 验证码过于频繁,时间:{0}", DateTime.Now));
                                    }
                                }
                                catch (Exception er)
                                {
                                    // Any fetch failure, including the challenge page, is logged
                                    // and retried a single time after about 6.7 seconds. An
                                    // exception from that retry propagates to the per-page catch,
                                    // which marks the run as failed.
                                    string strR = string.Format("360 错误，即将重试：{0},时间:{1}", er.Message, DateTime.Now);
                                    Common.SetLog("code", strR);

                                    Thread.Sleep(6666);
                                    source = GetHtml(l_KeyWord[i].StrName.Trim(), ii + 1); //再试一次
                                }
                                string html = "";
                                // A null or empty page ends ProessData at once with isNull set
                                // (see the else branch), so nothing is uploaded for the run.
                                if (!String.IsNullOrEmpty(source))
                                {
                                    HtmlAgilityPack.HtmlDocument doc = new HtmlDocument();
                                    doc.LoadHtml(source);

                                    // The retry may return the challenge again. Throwing here
                                    // reaches the per-page catch, which sets isNull and abandons
                                    // this keyword's remaining pages.
                                    if (source.IndexOf("验证码") > -1 && source.IndexOf("换一张") > -1)
                                    {
                                        string strR = string.Format("360 验证码过于频繁,时间:{0}", DateTime.Now);
                                        Common.SetLog("code", strR);
                                        throw new Exception(strR);
                                    }

                                    HtmlNode root = doc.DocumentNode;
                                    HtmlNodeCollection hnRankList;
                                    // A null node set simply yields no record for this page. A
                                    // non-null set with no nodes ends the run as a failure.
                                    hnRankList = root.SelectNodes(xpath_div);
                                    if (hnRankList != null)
                                    {
                                        if (hnRankList.Count > 0)
                                        {
                                            int iMinI = 0;
                                            for (iMinI = 0; iMinI < hnRankList.Count; iMinI++)
                                            {
                                                try
                                                {
                                                    // Each block is re-parsed on its own so xpath_a only
                                                    // sees that block's markup. The edited copy is
                                                    // written back after classification.
                                                    HtmlAgilityPack.HtmlDocument docA = new HtmlDocument();
                                                    docA.LoadHtml(hnRankList[iMinI].InnerHtml);

                                                    HtmlNode rootA = docA.DocumentNode;
                                                    HtmlNode hnA = rootA.SelectSingleNode(xpath_a);
                                                    string strTitle = "";
                                                    if (hnA != null)
                                                    {
                                                        string strUrl = hnA.GetAttributeValue("href", "").ToString();
                                                        string strUrl2 = strUrl;
                                                        if (strUrl.Contains("http://") || strUrl.Contains("https://"))
                                                        {
                                                            strUrl2 = strUrl.Split(new string[] { "http://", "https://" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                        }

                                                        strUrl2 = strUrl2.Split(new char[] { '/' })[0].Trim();

                                                        // Classification only runs when the link has an href
                                                        // and the release or cooperation-platform table has
                                                        // rows. Otherwise the result still takes a rank but
                                                        // is never matched or counted in all.
                                                        if (!String.IsNullOrEmpty(strUrl) && ((dt_release != null && dt_release.Rows.Count > 0) || (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)))
                                                        {
                                                            //遍历发布网站
                                                            bool isRelease = false;
                                                            DataRow rowMatch = null;
                                                            if (dt_release != null)
                                                            {
                                                                // The first release row whose ReleaseUrlName equals
                                                                // that of the result host is taken, provided its
                                                                // second output (_str1) also appears in the host.
                                                                foreach (DataRow r in dt_release.Rows)
                                                                {
                                                                    if (!string.IsNullOrEmpty(r["url"].ToString()))
                                                                    {
                                                                        string _str1 = "";
                                                                        string _urlA = Common.ReleaseUrlName(r["url"].ToString(), ref _str1);
                                                                        string _str2 = "";
                                                                        bool iResult = Common.ReleaseUrlName(strUrl2, ref _str2) == _urlA;
                                                                        if (iResult && strUrl2.Contains(_str1))
                                                                        {
                                                                            rowMatch = r;
                                                                            isRelease = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // The full company name must appear anywhere in the
                                                            // result block's text, not only in the title.
                                                            bool isShor = CheckCompanyName(l_KeyWord[i].StrCompanyName.Trim(), hnRankList, iMinI);
                                                            if (isRelease && isShor)
                                                            {
                                                                // For a release-site hit that names the company,
                                                                // getTitle has the final say. If the title fails its
                                                                // keyword and pattern tables, isRelease turns false.
                                                                if (rowMatch != null)
                                                                {
                                                                    isRelease = getTitle(l_KeyWord[i].StrProduct_Id.Trim(), l_KeyWord[i].StrName.Trim(), hnA.InnerText, rowMatch["id"].ToString().Trim());
                                                                }
                                                            }

                                                            // The keyword's own site URL and the result host are
                                                            // both passed through UrlRealmName, so they are
                                                            // compared in the same form.
                                                            string urlOriginal = l_KeyWord[i].StrSiteUrl.Trim();
                                                            string urlTest2 = "";
                                                            urlOriginal = Common.UrlRealmName(urlOriginal, ref urlTest2);

                                                            //添加发布数据
                                                            bool isURL = false;
                                                            if (Common.UrlRealmName(strUrl2, ref urlTest2) == urlOriginal) isURL = true;
                                                            // Hosts shown truncated with "..." are matched by
                                                            // fragment: the normalized host with the dots
                                                            // removed only has to occur in the keyword's site
                                                            // URL.
                                                            if (strUrl2.Contains("...") && !isURL)
                                                            {
                                                                if (urlOriginal.Contains(Common.UrlRealmName(strUrl2, ref urlTest2).Replace("...", "")))
                                                                    isURL = true;
                                                            }

                                                            bool isMatch = false;
                                                            // A result counts if it is the keyword's own site,
                                                            // or if it is a release site that both names the
                                                            // company and passes getTitle.
                                                            if ((isRelease && isShor) || isURL)
                                                            {
                                                                isMatch = true;
                                                            }

                                                            bool isPlatform = false;
                                                            // Cooperation platforms are only tried for results
                                                            // that are not already matched.
                                                            if (!isMatch)
                                                            {
                                                                if (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)
                                                                {
                                                                    //添加到合作平台数据
                                                                    foreach (DataRow r in dt_cooperation_platform.Rows)
                                                                    {
                                                                        if (!string.IsNullOrEmpty(r["url"].ToString()))
                                                                        {
                                                                            string _url1 = "";
                                                                            string _url3 = Common.UrlRealmName(r["url"].ToString(), ref _url1);

                                                                            //是否同样的域名
                                                                            string[] _arrUrlA = strUrl.Replace("http://", "").Replace("https://", "").Split(new char[] { '/' });
                                                                            string _urlA = _arrUrlA.Length > 1 ? _arrUrlA[1] : "";
                                                                            // Requires the platform's normalized domain
                                                                            // somewhere in the full href, and a first path
                                                                            // segment equal to cooperation_platform or its
                                                                            // five-character prefix.
                                                                            if (strUrl.Contains(_url3) && (_urlA == cooperation_platform || _urlA == cooperation_platform.Substring(0, 5)))
                                                                            {
                                                                                //检查此网站是否能添加到线上数据上
                                                                                if (CheckCompanyName(l_KeyWord[i].StrCompanyName.Trim(), hnRankList, iMinI)
                                                                                || CheckCompanyName(l_KeyWord[i].StrCompanyShortName.Trim(), hnRankList, iMinI))
                                                                                {
                                                                                    isPlatform = true;
                                                                                    isMatch = true;
                                                                                }

                                                                                // The first platform row whose domain and path fit
                                                                                // ends the search, whether or not the company check
                                                                                // passed.
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            if (isMatch)
                                                            {
                                                                // Page-level flag. Once any platform result on this
                                                                // page has matched, it stays true.
                                                                if (!isReleaseCooperationPlatform && isPlatform)
                                                                {
                                                                    isReleaseCooperationPlatform = true;
                                                                }

                                                                bool isS = false;
                                                                if (isURL)
                                                                {
                                                                    // The first own-site result sets strPosition even if
                                                                    // an earlier match already set it. Example: a
                                                                    // release hit at rank 2 sets 2; an own-site hit at
                                                                    // rank 5 overwrites it with 5; a later own-site hit
                                                                    // at rank 7 leaves 5.
                                                                    if (!isReleaseSite)
                                                                    {
                                                                        strPosition = ranking;
                                                                    }
                                                                    isS = true;
                                                                    isReleaseSite = true;
                                                                }
                                                                // The record's url is the first matched href on the
                                                                // page, whatever kind of match it was.
                                                                if (string.IsNullOrEmpty(strResult))
                                                                {
                                                                    strResult = strUrl;
                                                                }

                                                                // Example: matches at ranks 2 and 5 give "2,5,",
                                                                // with a trailing comma.
                                                                co += ranking.ToString().Trim() + ",";

                                                                strTitle = hnA.InnerText.Trim();
                                                                // In the HTML saved with the record, own-site titles
                                                                // get a green frame and release or platform titles a
                                                                // red one.
                                                                if (isS)
                                                                    hnA.InnerHtml = "<span style='border: 2px solid green;'>" + hnA.InnerHtml + "</span>";
                                                                else
                                                                    hnA.InnerHtml = "<span style='border: 2px solid red;'>" + hnA.InnerHtml + "</span>";

                                                                count++;

                                                                // Release and platform matches only set the position
                                                                // when nothing has set it yet.
                                                                if (strPosition == 0)
                                                                {
                                                                    strPosition = ranking;
                                                                }
                                                            }

                                                            // all counts every classified result whose title
                                                            // contains the keyword, matched or not. The span
                                                            // added above does not change InnerText.
                                                            if (hnA.InnerText.Contains(l_KeyWord[i].StrName.Trim()))
                                                            {
                                                                all++;
                                                            }
                                                        }

                                                        // Copies the edited block back into the page node,
                                                        // so the html built below includes the highlight
                                                        // frames.
                                                        hnRankList[iMinI].InnerHtml = rootA.InnerHtml;
                                                    }

                                                    // Only reached when the block was processed without
                                                    // an exception. A block that throws keeps its markup
                                                    // but does not advance ranking, so the next result
                                                    // takes its rank.
                                                    ranking++;
                                                }
                                                catch
                                                {
                                                }

                                                // Every result block, matched or not, is appended to
                                                // the page HTML that is stored with the record.
                                                html += hnRankList[iMinI].OuterHtml;
                                            }

                                            if (iMinI >= hnRankList.Count)
                                            {
                                                // Pages with no match add no record. If no page of
                                                // any keyword matched, MakeToWeekTable removes the
                                                // release data instead.
                                                if (count > 0)
                                                {
                                                    try
                                                    {
                                                        string _strT = "";

                                                        // The timestamp names the stored page: html_url is
                                                        // this value plus "_360.htm".
                                                        _strT = System.DateTime.Now.ToString("yyyyMMddHHmmss_ffff", DateTimeFormatInfo.InvariantInfo);

                                                        System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding(); //转换成utf-8然后再压缩;
                                                        // The page HTML is encoded as UTF-8 and compressed
                                                        // with Common.Compress before it is stored in
                                                        // Results.
                                                        byte[] re = utf8.GetBytes(html);
                                                        byte[] re2 = Common.Compress(re);

                                                        BrareLin.seldatroSwy.t_title_search_count titleSearchCount = new BrareLin.seldatroSwy.t_title_search_count();
                                                        titleSearchCount.key_word_id = l_KeyWord[i].LId;
                                                        titleSearchCount.key_word_name = l_KeyWord[i].StrName;
                                                        // A release site id that StrToLong cannot convert is
                                                        // stored as -1.
                                                        titleSearchCount.release_site_id = Shove._Convert.StrToLong(l_KeyWord[i].StrReleaseSiteId.Trim(), -1);
                                                        titleSearchCount.ranking = strPosition;
                                                        // position is the 1-based result page, from 1 to 3.
                                                        titleSearchCount.position = ii + 1;
                                                        titleSearchCount.url = strResult;
                                                        titleSearchCount.search_type = 2;
                                                        titleSearchCount.is_release_site_data = isReleaseSite;
                                                        titleSearchCount.is_platform = isReleaseCooperationPlatform;
                                                        titleSearchCount.count = count;
                                                        titleSearchCount.overall_count = all;
                                                        titleSearchCount.html_url = _strT + "_360.htm";
                                                        titleSearchCount.label_position = co;
                                                        titleSearchCount.year = iYear;
                                                        titleSearchCount.week = iWeek;
                                                        // is_short carries IType, which is the job's
                                                        // IIsShort value from GetDataFromDatabase.
                                                        titleSearchCount.is_short = IType;
                                                        titleSearchCount.Results = re2;
                                                        titleSearchCount.StrSerialNumber = StrId;

                                                        l_search_count.Add(titleSearchCount);
                                                    }
                                                    catch
                                                    {
                                                        // A failure while building the record marks the run
                                                        // as failed and stops all remaining pages and
                                                        // keywords.
                                                        isNull = true;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A result list that exists but has no nodes is
                                            // treated like an empty page: the run fails and stops.
                                            isNull = true;
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    isNull = true;
                                    return;
                                }
                            }
                        }
                        catch
                        {
                            // Any other exception in a page abandons this keyword's remaining
                            // pages but lets the next keyword run. isNull still blocks the final
                            // upload.
                            isNull = true;
                            break;
                        }
                    }

                    Random rnd = new Random();
                }
            }
            catch
            {

            }
            finally
            {
                // Runs on every exit, including the early returns. The run is marked successful
                // and uploaded only when the loop passed all keywords and no page failed.
                if (i >= l_KeyWord.Count && isNull==false)
                {
                    isSuccess = true;
                    MakeToWeekTable();
                }
            }
        }

        /// <summary>
        /// Returns whether companyName appears in the text of result block i. It also tries the
        /// name with its parentheses dropped, or swapped between ASCII and full-width forms.
        /// Example: "Acme(Sh)" is tried as is, then as "AcmeSh", then as "Acme（Sh）". An empty name
        /// always matches, because every string contains the empty string.
        /// </summary>
        private bool CheckCompanyName(string companyName, HtmlNodeCollection hnc, int i)
        {
            bool isShort = false;

            isShort = hnc[i].InnerText.Trim().Contains(companyName);

            if (!isShort)
            {
                string strJU = companyName.Trim();
                string strShort = strJU;
                // Only one branch runs. A name that contains ASCII parentheses never has its
                // full-width ones rewritten.
                if (strJU.Contains("(") || strJU.Contains(")"))
                {
                    strShort = strJU.Replace("(", "").Replace(")", "");
                    isShort = hnc[i].InnerText.Trim().Contains(strShort);
                    if (!isShort)
                    {
                        strShort = strJU.Replace("(", "（").Replace(")", "）");
                        isShort = hnc[i].InnerText.Trim().Contains(strShort);
                    }
                }
                else if (strJU.Contains("（") || strJU.Contains("）"))
                {
                    strShort = strJU.Replace("（", "").Replace("）", "");
                    isShort = hnc[i].InnerText.Trim().Contains(strShort);
                    if (!isShort)
                    {
                        strShort = strJU.Replace("（", "(").Replace("）", ")");
                        isShort = hnc[i].InnerText.Trim().Contains(strShort);
                    }
                }
            }

            return isShort;
        }
        /// <summary>
        /// 根据关键词搜索网站
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <param name="pageNum">搜索页数</param>
        /// <returns></returns>
        private string GetHtml(string keyword, int pageNum)
        {
            // The keyword is URL-encoded before it is appended. The page number goes in pn, and
            // each request gets a fresh GUID in psid.
            keyword = System.Web.HttpUtility.UrlEncode(keyword);

            string url = string.Format("{0}{1}&pn={2}&psid={3}", str_360_url, keyword, pageNum, Guid.NewGuid().ToString());

            Random rnd = new Random();
            // Random.Next(10, 20) excludes 20, so each request waits 10 to 19 whole seconds. With
            // three pages per keyword, that is at least 30 seconds per keyword.
            Thread.Sleep(rnd.Next(10, 20) * 1000);
            return WebGet.Get(url);
        }

        /// <summary>
        /// Sends all page records in one call. When no page had a match, RemoveSearchRelease is
        /// called for StrId and IType instead. An error from the service marks the run as not successful.
        /// </summary>
        private void MakeToWeekTable()
        {
            try
            {
                BrareLin.seldatroSwy.CloudGrabService web = new BrareLin.seldatroSwy.CloudGrabService();
                BrareLin.seldatroSwy.t_title_search_count[] tsca = null;
                // The list is copied into an array for SetRankingResult. An empty list leaves tsca
                // null, which selects the removal branch.
                if (l_search_count.Count > 0) 
                {
                    tsca = new BrareLin.seldatroSwy.t_title_search_count[l_search_count.Count];
                    for (int i = 0; i < l_search_count.Count; i++)
                    {
                        tsca[i] = l_search_count[i];
                    }
                }
                if (tsca != null)
                {
                    Common.SetLog("EDITION", string.Format("360 -- 处理次数：{0} —— {1}",l_search_count.Count, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    int i = web.SetRankingResult(tsca);
                    // A negative result from SetRankingResult returns without touching isSuccess,
                    // so the run still counts as successful.
                    if (i < 0) {
                        return;
                    }
                }
                else
                {
                    // StrId and IType identify the job that GetDataFromDatabase claimed.
                    web.RemoveSearchRelease(StrId, IType);
                }
            }
            catch
            {
                // Only an exception clears the success flag, which ProessData sets just before
                // calling this method.
                isSuccess = false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Decides whether the title text strSTitle of a release-site result is acceptable. It
        /// first requires some name from dt_key_word in the text, then tries each pattern row of
        /// dt_word_title and returns true on the first row the text satisfies. Any exception, such
        /// as a missing name column, yields false.
        /// </summary>
        private bool getTitle(string strProductId, string strTitle, string strSTitle, string strReleaseId)
        {
            try
            {
                // Without a keyword table, no title can qualify.
                if (dt_key_word == null || dt_key_word.Rows.Count <= 0) return false;

                if (dt_word_title != null || dt_word_title.Rows.Count > 0)
                {
                    bool isT = false;
                    foreach (DataRow r in dt_key_word.Rows)
                    {
                        if (!string.IsNullOrEmpty(r["name"].ToString()))
                        {
                            isT = strSTitle.Contains(r["name"].ToString().Trim());
                            if (isT)
                            {
                                break;
                            }
                        }
                    }

                    // If the title contains no keyword-table name, the patterns are not consulted.
                    if (!isT) return false;

                    foreach (DataRow r in dt_word_title.Rows)
                    {
                        string strTitle2 = r["name"].ToString().Trim();
                        string strTitle3 = strTitle2;
                        string strTitle4 = strTitle2;

                        // a11 pulls the plain-text segments out of the pattern. A segment is text
                        // running up to an &【 tag, text up to a 【 tag whose last character is not
                        // &, or a tail with no 】. Example: "abc&【1】" yields "abc".
                        Regex a11 = new Regex(@"[^】]+?(?=&【)|[^】]*?[^】&]{1}(?=【)|[^】]+$", RegexOptions.IgnoreCase);
                        Match a22 = a11.Match(strTitle3);

                        // Tag flags read from the raw pattern: bA brings in the province table, bB
                        // the city table, bD the prefix table and bE the suffix table. bC is
                        // derived below.
                        bool bA = r["name"].ToString().Trim().Contains("【-10】");
                        bool bB = r["name"].ToString().Trim().Contains("【-20】");
                        bool bC = false;
                        bool bD = r["name"].ToString().Trim().Contains("【-30】");
                        bool bE = r["name"].ToString().Trim().Contains("【-40】");


                        //过滤【-3】                        
                        Regex aaa = new Regex(@"&【([1-9]\d*)】", RegexOptions.IgnoreCase);
                        Match bbb = aaa.Match(strTitle4);
                        int aa = 0;
                        for (; bbb.Success; bbb = bbb.NextMatch())
                        {
                            strTitle4 = strTitle4.Remove(bbb.Index - aa, bbb.Length);
                            aa += bbb.Length;
                        }

                        // A 【n】 tag still present after that removal (one not preceded by &) also
                        // sets bC and brings in both the prefix and suffix tables.
                        Regex aaa2 = new Regex(@"【([1-9]\d*)】", RegexOptions.IgnoreCase);
                        Match bbb2 = aaa2.Match(strTitle4);

                        if (bD || bE || (bbb2.Length > 0)) bC = true;
                        bool n0 = false;
                        // n0 turns true when some segment longer than two characters occurs in the
                        // title. After the loop, a22 has nonzero length only if it stopped on such
                        // a segment.
                        if (a22.Length > 0)
                        {
                            for (; a22.Success; a22 = a22.NextMatch())
                            {
                                if (a22.Value.Length > 2)
                                {
                                    if (strSTitle.Contains(a22.Value))//是否包含&【1】，&【2】
                                    {
                                        n0 = true;
                                        break;
                                    }
                                }
                            }
                        }

                        //没限制
                        if (n0 && !bA && !bB && !bC) return true;

                        // n1 turns true when any province name occurs in the title, and it is
                        // checked only when the pattern has the bA tag.
                        bool n1 = false;
                        if (bA)
                        {
                            //是否省份前缀
                            foreach (DataRow prefix in dt_provinces.Rows)
                            {
                                if (!string.IsNullOrEmpty(prefix["name"].ToString()))
                                {
                                    if (strSTitle.Contains(prefix["name"].ToString().Trim()))//是否包含省份
                                    {
                                        n1 = true;
                                        break;
                                    }
                                }
                            }
                        }

                        bool n2 = false;
                        if (bB)
                        {
                            //是否城市前缀
                            foreach (DataRow prefix in dt_citys.Rows)
                            {
                                if (!string.IsNullOrEmpty(prefix["name"].ToString()))
                                {
                                    if (strSTitle.Contains(prefix["name"].ToString().Trim()))//是否包含城市
                                    {
                                        n2 = true;
                                        break;
                                    }
                                }
                            }
                        }

                        bool n3 = false;
                        if (bC)
                        {
                            if (bD || bbb2.Length > 0)
                            {
                                //是否包涵产品词前缀
                                foreach (DataRow prefix in dt_word_prefix.Rows)
                                {
                                    if (!string.IsNullOrEmpty(prefix["name"].ToString()))
                                    {
                                        string qqq = prefix["name"].ToString().Trim();
                                        // Table entries may carry a 【-n】 tag, which is stripped
                                        // before the containment test.
                                        Regex aa2 = new Regex(@"【-([1-9]\d*)】");
                                        qqq = aa2.Replace(qqq, "");
                                        if (strSTitle.Contains(qqq))//是否包含产品词
                                        {
                                            n3 = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (bE || bbb2.Length > 0)
                            {
                                //是否包涵产品词后缀
                                foreach (DataRow prefix in dt_word_suffix.Rows)
                                {
                                    if (!string.IsNullOrEmpty(prefix["name"].ToString()))
                                    {
                                        string qqq = prefix["name"].ToString().Trim();
                                        Regex aa2 = new Regex(@"【-([1-9]\d*)】");
                                        qqq = aa2.Replace(qqq, "");
                                        if (strSTitle.Contains(qqq))//是否包含产品词
                                        {
                                            n3 = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        //省份+产品词，产品词+标题，省份+标题
                        if (bA && bB != false && bC != false && a22.Length > 0) { if (n1 != false && n2 != false && n3 != false && n0) { return true; } }
                        //省份+产品词
                        if (bA && bB != false && bC) { if (n1 != false && n2 != false && n3) { return true; } }
                        //省份+标题
                        if (bA && bC != false && a22.Length > 0) { if (n1 != false && n3 != false && n0) { return true; } }
                        //产品词+标题
                        if (bA && bC != false && a22.Length > 0) { if (n1 != false && n3 != false && n0) { return true; } }
                        //城市+产品词
                        if (bB && bC != false && a22.Length > 0) { if (n2 != false && n3 != false && n0) { return true; } }

                        // Together with the combined checks above, these single checks return true
                        // for this row whenever any one of n0, n1, n2 or n3 is true. This holds
                        // because each flag is only set when its tag or segment is present.
                        // Otherwise the next pattern row is tried.
                        if (bA && bB) if (n1 && n2) return true;
                        if (bA && bC) if (n1 && n3) return true;
                        if (bA && a22.Length > 0) if (n1 && n0) return true;
                        if (bB && bC) if (n2 && n3) return true;
                        if (bB && a22.Length > 0) if (n2 && n0) return true;
                        if (bC && a22.Length > 0) if (n3 && n0) return true;
                        if (bA) if (n1) return true;
                        if (bB) if (n2) return true;
                        if (bC) if (n3) return true;
                        if (a22.Length > 0) if (n0) return true;
                    }

                }

                // No pattern row accepted the title.
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
