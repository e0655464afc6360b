/*
 * Checks where each keyword's target sites rank in Sogou web results and sends the findings to the
 * grab service. FillXPath takes the search URL and two XPaths from the service's type-3 ranking
 * path. ProessData then fetches up to three result pages per keyword through GetHtml and walks
 * each result block. It decides whether the block's link is the keyword's own released site, the
 * release site itself or a cooperation platform, and outlines each hit. It keeps one compressed
 * record per page with any hit, which MakeToWeekTable sends once every keyword has passed without
 * isNull being set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using HtmlAgilityPack;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using System.Windows.Forms;
using System.Web;
using System.Globalization;
using System.Data;
using BrareLin.seldatroSwy;
using System.Text.RegularExpressions;

namespace BrareLin
{
    public class HandleSoGou : HandlerBase
    {
        /// <summary>
        /// Path segment that, right after a cooperation platform's host, marks a link as that
        /// platform's listing; its first five characters, "chanp", are accepted as well.
        /// </summary>
        private string str_cooperation_platform = "chanpin";//采购网本身的   采购网

        /// <summary>
        /// Default search prefix that FillXPath replaces with the service's URL; GetHtml appends
        /// the encoded keyword directly, so the prefix must end where the query value begins.
        /// </summary>
        private string str_sogou_url = @"http://www.sogou.com/web?query=";
        /// <summary>
        /// XPath selecting each result block of a page; while it or xpath_a is empty, ProessData
        /// fetches nothing for any page and records nothing.
        /// </summary>
        private string xpath_div = "";
        /// <summary>
        /// XPath evaluated inside one result block; its first match supplies that block's link and
        /// title text.
        /// </summary>
        private string xpath_a = "";

        /// <summary>
        /// Set once per instance to five minutes after construction, as seconds from the converted
        /// epoch; GetHtml sends this value plus 60 on every request.
        /// </summary>
        private long CurrentTimeStamp = 0;

        public HandleSoGou()
        {
            // Type 3 is the value this handler also passes to GetRankingPath and stores as
            // search_type in each record.
            SearchType = 3;
            CurrentTimeStamp = ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
        }

        /// <summary>
        /// 时间戳转换时间
        /// </summary>
        public static DateTime ConvertIntDateTime(Int64 d)
        {
            // The 1970-01-01 start is passed through the current time zone's ToLocalTime before d
            // seconds are added, so d = 60 gives one minute after that converted start.
            DateTime time = DateTime.MinValue;
            time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(d);
            return time;
        }

        /// <summary>
        /// 转时间戳
        /// </summary>
        public static long ConvertDateTimeInt(System.DateTime time)
        {
            // Inverse of ConvertIntDateTime against the same converted start; Convert.ToInt64
            // rounds fractional seconds to the nearest whole number, and a time before the start
            // gives a negative count.
            long intResult = 0;
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            intResult = Convert.ToInt64((time - startTime).TotalSeconds);
            return intResult;
        }

        private String GenerateStringID()
        {
            // Multiplies (byte + 1) over all 16 bytes of a new GUID in a long, which wraps on
            // overflow in an unchecked context, then subtracts the current ticks and formats the
            // result as lowercase hex; with every byte equal to 1 the product would be 65536. The
            // result only fills the hdq query value.
            long i = 1;
            byte b;
            Guid gg = System.Guid.NewGuid();
            byte[] array = gg.ToByteArray();
            for (int j = 0; j < array.Length; j++)
            {
                b = array[j];
                i *= b + 1;
            }
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        public override bool FillXPath(CloudGrabService web)
        {
            // With no ranking path for type 3 the method returns false and keeps the earlier URL
            // and XPaths; otherwise it copies the URL, block path and title path.
            RankingPath = web.GetRankingPath(3);
            if (RankingPath != null)
            {
                str_sogou_url = RankingPath.Url;
                xpath_div = RankingPath.NodePath;
                xpath_a = RankingPath.TitlePath;
            }
            else
            {
                return false;
            }
            return true;
        }

        protected override void ProessData(ManualResetEvent o)
        {
            // i lives outside the loop so the finally block can tell whether every keyword was
            // reached.
            int i = 0;
            string keyName = string.Empty;
            try
            {
                //循环关键词集合
                for (i = 0; i < l_KeyWord.Count; i++)
                {
                    // A keyword whose name trims to empty ends the whole run, not just that
                    // keyword; i then stays below the count, so isSuccess is not set and nothing
                    // is sent.
                    keyName = l_KeyWord[i].StrName.Trim();

                    if (string.IsNullOrEmpty(keyName))
                    {
                        break;
                    }
                    if (i == 0)
                    {
                        // The record list is replaced only when the first keyword starts, so all
                        // keywords of one run add to the same list.
                        l_search_count = new List<t_title_search_count>();
                    }
                    // cout is the zero-based page index: GetHtml requests page cout + 1, and the
                    // stored position is cout + 1 as well.
                    for (int cout = 0; cout <= 2; cout++)
                    {
                        try
                        {
                            // These totals belong to a single page; ranking stays 0 until the
                            // first hit on that page.
                            int s = 0, overall_count = 0, label_position_num = 1, ranking = 0;
                            string returnIndex = "", url = "";
                            bool is_release_site = false, is_platform = false;

                            if (!string.IsNullOrEmpty(xpath_div) && !string.IsNullOrEmpty(xpath_a))
                            {

                                // Pending Windows messages are pumped before each fetch, whichever
                                // IType is set.
                                if (IType == 1)
                                {
                                    Application.DoEvents();
                                }
                                else
                                {
                                    Application.DoEvents();
                                }
                                string indexHtml = string.Empty;

                                try
                                {

                                    // GetHtml sleeps before each request, so every page attempt
                                    // takes at least four seconds.
                                    indexHtml = GetHtml(l_KeyWord[i].StrName.Trim(), o, cout + 1);

                                    // A page holding both captcha-prompt texts counts as a
                                    // failure; on the first page the thread waits 180000 ms, three
                                    // minutes, before the exception is raised.
                                    if (indexHtml.IndexOf("验证码") > -1 && indexHtml.IndexOf("换一张") > -1)
                                    {
                                        var message = string.Format("sogou 验证码过于频繁,时间:{0}", DateTime.Now);
                                        Common.SetLog("code", message);

                                        if (cout == 0)
                                        {
                                            Thread.Sleep(180000);
                                        }

                                        throw new Exception(string.Format("sogou 验证码过于频繁,时间:{0}", DateTime.Now));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    var message = string.Format("sogou 错误，即将重试：{0},时间:{1}", ex.Message, DateTime.Now);
                                    Common.SetLog("err", message);

                                    // Rethrowing skips parsing; the catch around this page attempt
                                    // sets isNull and leaves the page loop, so the keyword's
                                    // remaining pages are not tried.
                                    throw new Exception(message);
                                }

                                // Collects the outer HTML of every block on the page, outlined or
                                // not and even if handling it threw, to be stored compressed with
                                // the page's record.
                                string itemHtml = "";
                                if (!string.IsNullOrEmpty(indexHtml))
                                {
                                    //跟进HTML内容解析HTML
                                    HtmlDocument hdc = new HtmlDocument();
                                    hdc.LoadHtml(indexHtml);

                                    //遍历
                                    HtmlNode node = hdc.DocumentNode;
                                    // When the block XPath matches nothing, SelectNodes yields
                                    // null and the page is passed over without setting isNull; a
                                    // page that is empty fails the keyword instead.
                                    HtmlNodeCollection hnc = node.SelectNodes(xpath_div);
                                    if (hnc != null)
                                    {
                                        if (hnc.Count > 0)
                                        {
                                            int j = 0;
                                            for (j = 0; j < hnc.Count; j++)
                                            {
                                                try
                                                {
                                                    // Each block is reparsed as its own document so
                                                    // xpath_a applies only inside it; the changed inner
                                                    // HTML is copied back to the block once matching is
                                                    // done.
                                                    HtmlDocument divdoc = new HtmlDocument();
                                                    divdoc.LoadHtml(hnc[j].InnerHtml);
                                                    HtmlNode divNode = divdoc.DocumentNode;
                                                    //判断是否存在本网站的链接
                                                    string href = "";
                                                    HtmlNodeCollection hnchref = divNode.SelectNodes(xpath_a);
                                                    if (hnchref != null)
                                                    {
                                                        // Only the first link that xpath_a finds in a block
                                                        // is considered.
                                                        href = hnchref[0].GetAttributeValue("href", "").ToString();

                                                        string domains01 = href;
                                                        if (href.Contains("http://"))
                                                        {
                                                            domains01 = href.Split(new string[] { "http://" },
                                                            StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                        }
                                                        else if (href.Contains("https://"))
                                                        {
                                                            domains01 = href.Split(new string[] { "https://" },
                                                            StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                                                        }
                                                        domains01 = domains01.Split('/')[0].Trim();

                                                        // Matching is attempted only for a non-empty link
                                                        // and when there is at least one released-site or
                                                        // cooperation-platform row; otherwise the block just
                                                        // gets a position.
                                                        if (!string.IsNullOrEmpty(href) && ((dt_release != null && dt_release.Rows.Count > 0) || (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)))
                                                        {
                                                            //是否是自己的网站
                                                            bool is_self = false;
                                                            DataRow selfRow = null;
                                                            if (dt_release != null)
                                                            {
                                                                // A block counts as one of the keyword's released
                                                                // sites when its host reduces under
                                                                // Common.ReleaseUrlName to the same name as the
                                                                // row's url and still contains the sub part returned
                                                                // for that row; the first such row is kept.
                                                                foreach (DataRow val01 in dt_release.Rows)
                                                                {
                                                                    if (!string.IsNullOrEmpty(val01["url"].ToString()))
                                                                    {
                                                                        string subUrl = "";
                                                                        string c_url01 = Common.ReleaseUrlName(val01["url"].ToString(), ref subUrl);
                                                                        string subDomains01 = "";
                                                                        string domainscfg001 = Common.ReleaseUrlName(domains01, ref subDomains01);

                                                                        if ((domainscfg001 == c_url01) && domains01.Contains(subUrl))
                                                                        {
                                                                            selfRow = val01;
                                                                            is_self = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            //中企公司名称
                                                            bool bName = CheckCompanyName(l_KeyWord[i].StrCompanyName.Trim(), hnc, j);
                                                            // The company name is checked against the whole
                                                            // block's text, not only the link; the title is the
                                                            // link text passed through
                                                            // Common.RemoveBeginDiginit.
                                                            string title = Common.RemoveBeginDiginit(hnchref[0].InnerText.Trim());
                                                            if (is_self == true && bName == true)
                                                            {
                                                                if (selfRow != null)
                                                                {
                                                                    // A released-site hit that also names the company
                                                                    // must still pass the title rules in getTitle, or
                                                                    // is_self is cleared.
                                                                    is_self = getTitle(l_KeyWord[i].StrProduct_Id.Trim(), l_KeyWord[i].StrName.Trim(), title, selfRow["id"].ToString().Trim());
                                                                }
                                                            }

                                                            //是否是发布网
                                                            string releseUrl = l_KeyWord[i].StrSiteUrl.Trim();//采购网
                                                            string subrelese = "";
                                                            // The keyword's own site url and the block's host
                                                            // are both reduced with Common.UrlRealmName, and the
                                                            // two results are compared for equality.
                                                            releseUrl = Common.UrlRealmName(releseUrl, ref subrelese);
                                                            bool bReleaseUrl = false;
                                                            if (Common.UrlRealmName(domains01, ref subrelese) == releseUrl) bReleaseUrl = true;
                                                            // A host displayed shortened with "..." still counts
                                                            // as the release site when its reduced form, minus
                                                            // the dots, occurs inside the reduced release url.
                                                            if (domains01.Contains("...") && bReleaseUrl == false && releseUrl.Contains(Common.UrlRealmName(domains01, ref subrelese).Replace("...", ""))) bReleaseUrl = true;

                                                            bool isSel = false;
                                                            // A block is a hit when it is a verified released
                                                            // site naming the company, or when it is the release
                                                            // site itself.
                                                            if ((is_self == true && bName == true) || bReleaseUrl == true)
                                                            {
                                                                isSel = true;
                                                            }

                                                            //视作本网
                                                            bool istt = false;
                                                            if (isSel == false)
                                                            {
                                                                // Only blocks that are not yet hits are tried
                                                                // against cooperation platforms; the first platform
                                                                // whose host and path segment fit ends the search
                                                                // whether or not the company name matched.
                                                                if (dt_cooperation_platform != null && dt_cooperation_platform.Rows.Count > 0)
                                                                {
                                                                    foreach (DataRow drRelease in dt_cooperation_platform.Rows)
                                                                    {
                                                                        if (!string.IsNullOrEmpty(drRelease["url"].ToString()))
                                                                        {
                                                                            string subUrl = "";
                                                                            string c_url01 = Common.UrlRealmName(drRelease["url"].ToString(), ref subUrl);

                                                                            //排除 采购网----平台
                                                                            string domainsTemp = href.Replace("http://", "").Replace("https://", "");
                                                                            string[] domainspTemp = domainsTemp.Split('/');
                                                                            string strqueryTemp = domainspTemp.Length > 1 ? domainspTemp[1] : "";

                                                                            if (
                                                                                (href.Contains(c_url01))
                                                                                &&
                                                                                (
                                                                                    strqueryTemp == str_cooperation_platform ||
                                                                                    strqueryTemp == str_cooperation_platform.Substring(0, 5)
                                                                                )
                                                                                )
                                                                            {
                                                                                // Either the full company name or the short name
                                                                                // appearing in the block is enough to accept the
                                                                                // platform listing.
                                                                                if (CheckCompanyName(l_KeyWord[i].StrCompanyName.Trim(), hnc, j) || CheckCompanyName(l_KeyWord[i].StrCompanyShortName.Trim(), hnc, j))
                                                                                {
                                                                                    istt = true;
                                                                                    isSel = true;
                                                                                }
                                                                                break;
                                                                            }

                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            if (isSel == true)
                                                            {
                                                                // Once set, is_platform stays true for the rest of
                                                                // this page.
                                                                if (is_platform == false && istt == true)
                                                                {
                                                                    is_platform = true;
                                                                }

                                                                bool sel = false;
                                                                if (bReleaseUrl == true)
                                                                {
                                                                    //第一次进来的
                                                                    if (!is_release_site)
                                                                    {
                                                                        ranking = label_position_num;
                                                                    }
                                                                    sel = true;
                                                                    is_release_site = true;
                                                                }

                                                                // The stored url is the link of the first hit on the
                                                                // page.
                                                                if (string.IsNullOrEmpty(url))
                                                                {
                                                                    url = href;
                                                                }

                                                                // Positions are joined with trailing commas, e.g.
                                                                // hits at 2, 5 and 7 give "2,5,7,".
                                                                returnIndex += label_position_num.ToString().Trim() + ",";

                                                                // The outline goes into the saved HTML: green marks
                                                                // a release-site hit, red any other hit.
                                                                if (sel == true)
                                                                {
                                                                    hnchref[0].InnerHtml = @"<span style='border: 2px solid green;'>" + hnchref[0].InnerHtml + "</span>";
                                                                }
                                                                else
                                                                {
                                                                    hnchref[0].InnerHtml = @"<span style='border: 2px solid red;'>" + hnchref[0].InnerHtml + "</span>";
                                                                }
                                                                // s counts hits on the page; a page with none
                                                                // produces no record.
                                                                s++;
                                                                //第一次进来的最后一次覆盖url
                                                                if (ranking == 0)
                                                                {
                                                                    ranking = label_position_num;
                                                                }
                                                            }

                                                            //判断词
                                                            if (hnchref[0].InnerText.Contains(l_KeyWord[i].StrName.Trim()))
                                                            {
                                                                overall_count++;
                                                            }
                                                        }
                                                        hnc[j].InnerHtml = divNode.InnerHtml;
                                                    }
                                                    // Every block that does not throw takes a position,
                                                    // even one without a link; a block that throws
                                                    // leaves the next block on the same number.
                                                    label_position_num++;
                                                }
                                                catch { }
                                                itemHtml += hnc[j].OuterHtml;
                                            }

                                            //遍历结束
                                            if (j >= hnc.Count)
                                            {
                                                // A record is built only for pages with at least one
                                                // hit; pages without hits add nothing.
                                                if (s > 0)
                                                {
                                                    try
                                                    {
                                                        // The stored HTML file name is built from local time
                                                        // in the pattern yyyyMMddHHmmss_ffff with
                                                        // "_sogou.htm" appended.
                                                        string strGuid = DateTime.Now.ToString("yyyyMMddHHmmss_ffff", DateTimeFormatInfo.InvariantInfo);
                                                        byte[] buffer = Encoding.GetEncoding("UTF-8").GetBytes(itemHtml);
                                                        // The collected block HTML is stored as UTF-8 bytes
                                                        // compressed by Common.Compress.
                                                        byte[] buff = Common.Compress(buffer);

                                                        t_title_search_count search_count = new t_title_search_count();

                                                        search_count.key_word_id = l_KeyWord[i].LId;
                                                        search_count.key_word_name = l_KeyWord[i].StrName;
                                                        // -1 is passed as the fallback when the keyword's
                                                        // release site id does not convert.
                                                        search_count.release_site_id = Shove._Convert.StrToLong(l_KeyWord[i].StrReleaseSiteId.Trim(), -1);//站点

                                                        search_count.ranking = ranking;
                                                        // position is the page number, 1 to 3.
                                                        search_count.position = cout + 1;

                                                        search_count.url = url;
                                                        search_count.search_type = 3;
                                                        search_count.is_release_site_data = is_release_site; //是否本网
                                                        search_count.is_platform = is_platform; //是否平台
                                                        search_count.count = s;
                                                        search_count.overall_count = overall_count;
                                                        search_count.html_url = strGuid + "_sogou.htm";
                                                        search_count.label_position = returnIndex;
                                                        search_count.year = iYear;
                                                        search_count.week = iWeek;
                                                        search_count.is_short = IType;
                                                        search_count.Results = buff;
                                                        search_count.StrSerialNumber = StrId;
                                                        l_search_count.Add(search_count);
                                                    }
                                                    catch
                                                    {
                                                        // Any failure while building the record fails the
                                                        // keyword and ends its page loop.
                                                        isNull = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A match set with no entries fails the keyword and
                                            // ends its page loop.
                                            isNull = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                    }
                                }
                                else
                                {
                                    // An empty page body fails the keyword and ends its page loop.
                                    isNull = true;
                                    break;
                                }
                            }
                        }
                        catch
                        {
                            isNull = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Records are sent only when every keyword was reached and no failure flag is set;
                // otherwise nothing collected in this run leaves the list.
                if (i >= l_KeyWord.Count && !isNull)
                {
                    isSuccess = true;
                    MakeToWeekTable();
                }
            }
        }

        private bool CheckCompanyName(string companyName, HtmlNodeCollection hnc, int i)
        {
            // First looks for the name in the block's text after Common.RemoveBeginDiginit; if
            // that fails and the name has ASCII or full-width parentheses, it tries the name with
            // them removed and then with them swapped for the other width. For "A(B)" the tries
            // are "A(B)", "AB" and "A（B）". An empty name always matches, since every string
            // contains the empty string.
            bool is_true = false;

            //方法1
            string title = Common.RemoveBeginDiginit(hnc[i].InnerText.Trim());
            is_true = title.Trim().Contains(companyName);

            //方法2
            if (!is_true)
            {
                var cnaa = companyName.Trim();
                var cna = cnaa;
                if (cnaa.Contains("(") || cnaa.Contains(")"))
                {
                    cna = cnaa.Replace("(", "").Replace(")", "");
                    is_true = hnc[i].InnerText.Trim().Contains(cna);
                    if (!is_true)
                    {
                        cna = cnaa.Replace("(", "（").Replace(")", "）");
                        is_true = hnc[i].InnerText.Trim().Contains(cna);
                    }
                }
                else if (cnaa.Contains("（") || cnaa.Contains("）"))
                {
                    cna = cnaa.Replace("（", "").Replace("）", "");
                    is_true = hnc[i].InnerText.Trim().Contains(cna);
                    if (!is_true)
                    {
                        cna = cnaa.Replace("（", "(").Replace("）", ")");
                        is_true = hnc[i].InnerText.Trim().Contains(cna);
                    }
                }
            }

            return is_true;
        }

        private string GetHtml(string keyword, ManualResetEvent o, int pageNum)
        {
            // Builds the request from the search prefix, the encoded keyword, the page number, a
            // GenerateStringID value, the instance timestamp plus 60 and a random number from 9 to
            // 9998. It waits 4 to 8 whole seconds before fetching with WebGet.Get.
            keyword = HttpUtility.UrlEncode(keyword);
            var rn = new Random();

            string url = string.Format("{0}{1}&page={2}&hdq=sogou-addr-{3}&_ast={4}&rank={5}", str_sogou_url, keyword, pageNum, GenerateStringID(), CurrentTimeStamp + 60, rn.Next(9, 9999));
            Thread.Sleep(new Random().Next(4, 9) * 1000);
            return WebGet.Get(url);
        }

        /// <summary>
        /// A non-empty list goes to SetRankingResult. An empty one makes the service remove the
        /// search record for StrId and IType instead. An error clears isSuccess.
        /// </summary>
        private void MakeToWeekTable()
        {
            try
            {
                var web = new CloudGrabService();
                t_title_search_count[] l_res = null;
                // The list is copied into an array because SetRankingResult takes one.
                if (l_search_count.Count > 0)
                {
                    l_res = new t_title_search_count[l_search_count.Count];
                    for (int i = 0; i < l_search_count.Count; i++)
                    {
                        l_res[i] = l_search_count[i];
                    }
                }
                if (l_res != null)
                {
                    Common.SetLog("EDITION", string.Format("sogou -- 处理次数：{0} —— {1}", l_search_count.Count, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    int flag = web.SetRankingResult(l_res);
                    // A negative result from the service returns without clearing isSuccess; only
                    // an exception clears it.
                    if (flag < 0)
                    {
                        return;
                    }
                }
                else
                {
                    web.RemoveSearchRelease(StrId, IType);
                }
            }
            catch
            {
                isSuccess = false;
            }
            finally
            {
            }
        }

        private bool getTitle(string strProductId, string strTitle, string strSTitle, string strReleaseId)
        {
            // A title passes when it contains at least one dt_key_word name and fits at least one
            // dt_word_title rule; any exception, including a missing table, returns false.
            // strSTitle is the only argument the checks read.
            try
            {

                if (dt_key_word == null || dt_key_word.Rows.Count <= 0) return false;

                if (dt_word_title != null || dt_word_title.Rows.Count > 0)
                {
                    bool b = false;
                    foreach (DataRow dr in dt_key_word.Rows)
                    {
                        if (!string.IsNullOrEmpty(dr["name"].ToString()))
                        {
                            b = strSTitle.Contains(dr["name"].ToString().Trim());
                            if (b == true)
                            {
                                break;
                            }
                        }
                    }
                    if (b == false) return false;
                    foreach (DataRow dr in dt_word_title.Rows)
                    {
                        var name = dr["name"].ToString().Trim();
                        var oldName = name;
                        var oldName1 = name;
                        // Extracts a rule's plain pieces: runs without "】" that end just before
                        // "&【" or "【", or that run to the end. "abc【-10】def" yields "abc" and
                        // "def".
                        Regex r = new Regex(@"[^】]+?(?=&【)|[^】]*?[^】&]{1}(?=【)|[^】]+$", RegexOptions.IgnoreCase);
                        Match m = r.Match(oldName);

                        // The markers decide which lookup tables are searched: 【-10】 searches
                        // dt_provinces, 【-20】 dt_citys, 【-30】 dt_word_prefix and 【-40】
                        // dt_word_suffix.
                        bool isCn = name.Contains("【-10】");
                        bool isCs = name.Contains("【-20】");
                        bool isWord = false;
                        bool isPre = name.Contains("【-30】");
                        bool isSuff = name.Contains("【-40】");

                        // Removes each "&【n】" with positive n from the copy, shifting later match
                        // indexes back by the length already removed: "x&【2】y&【3】" becomes "xy".
                        Regex re = new Regex(@"&【([1-9]\d*)】", RegexOptions.IgnoreCase);
                        Match ms = re.Match(oldName1);
                        int mIndex = 0;
                        while (ms.Success)
                        {
                            oldName1 = oldName1.Remove(ms.Index - mIndex, ms.Length);
                            mIndex += ms.Length;
                            ms = ms.NextMatch();
                        }

                        // A bare "【n】" with positive n left after that removal makes both the
                        // prefix and the suffix tables searched.
                        Regex rea = new Regex(@"【([1-9]\d*)】", RegexOptions.IgnoreCase);
                        Match msa = rea.Match(oldName1);
                        if (isPre || isSuff || msa.Length > 0) isWord = true;

                        bool sign1 = false;
                        if (m.Length > 0)
                        {

                            while (m.Success)
                            {
                                // Only pieces longer than two characters count, so "ab" in
                                // "ab【-10】" is ignored.
                                if (m.Value.Length > 2)
                                {
                                    if (strSTitle.Contains(m.Value))
                                    {
                                        sign1 = true;
                                        break;
                                    }
                                }

                                m = m.NextMatch();
                            }
                        }
                        // A rule with no markers and no placeholders passes as soon as one of its
                        // plain pieces appears in the title.
                        if (sign1 == true && isCn == false && isCs == false && isWord == false)
                        {
                            return true;
                        }

                        bool is11 = false;

                        if (isCn == true)
                        {
                            #region

                            foreach (DataRow dprovinces in dt_provinces.Rows)
                            {
                                if (!string.IsNullOrEmpty(dprovinces["name"].ToString()))
                                {
                                    if (strSTitle.Contains(dprovinces["name"].ToString().Trim()))
                                    {
                                        is11 = true;
                                        break;
                                    }
                                }
                            }
                            #endregion
                        }

                        bool is22 = false;

                        if (isCs == true)
                        {
                            #region

                            foreach (DataRow dprovinces in dt_citys.Rows)
                            {
                                if (!string.IsNullOrEmpty(dprovinces["name"].ToString()))
                                {
                                    if (strSTitle.Contains(dprovinces["name"].ToString().Trim()))
                                    {
                                        is22 = true;
                                        break;
                                    }
                                }
                            }

                            #endregion
                        }

                        bool is33 = false;

                        if (isWord == true)
                        {
                            if (isPre == true || msa.Length > 0)
                            {
                                #region

                                foreach (DataRow dprovinces in dt_word_prefix.Rows)
                                {
                                    if (!string.IsNullOrEmpty(dprovinces["name"].ToString()))
                                    {
                                        string st = dprovinces["name"].ToString().Trim();
                                        // Prefix and suffix entries have every "【-n】" marker
                                        // removed before they are searched for in the title.
                                        Regex rss = new Regex(@"【-([1-9]\d*)】");

                                        st = rss.Replace(st, "");

                                        if (strSTitle.Contains(st))
                                        {
                                            is33 = true;
                                            break;
                                        }
                                    }
                                }

                                #endregion
                            }
                            if (isSuff == true || msa.Length > 0)
                            {
                                #region

                                foreach (DataRow dprovinces in dt_word_suffix.Rows)
                                {
                                    if (!string.IsNullOrEmpty(dprovinces["name"].ToString()))
                                    {
                                        string st = dprovinces["name"].ToString().Trim();
                                        Regex rss = new Regex(@"【-([1-9]\d*)】");

                                        st = rss.Replace(st, "");

                                        if (strSTitle.Contains(st))
                                        {
                                            is33 = true;
                                            break;
                                        }
                                    }
                                }

                                #endregion
                            }
                        }

                        // The checks below run from the most to the fewest required hits. m has a
                        // length only when a plain piece was found, and each later single check
                        // accepts whatever an earlier combination accepts. So a rule passes as
                        // soon as any one of its active lookups or its plain pieces hits.
                        if (isCn == true && isCs != false && isWord != false && m.Length > 0)
                        {
                            if (is11 == true && is22 != false && is33 != false && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isCn == true && isCs != false && isWord != false)
                        {
                            if (is11 == true && is22 != false && is33 != false)
                            {
                                return true;
                            }
                        }

                        if (isCn == true && isWord != false && m.Length > 0)
                        {
                            if (is11 == true && is33 != false && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isCn == true && isWord != false && m.Length > 0)
                        {
                            if (is11 == true && is33 != false && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isCs == true && isWord != false && m.Length > 0)
                        {
                            if (is22 == true && is33 != false && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isCn == true && isCs != false)
                        {
                            if (is11 == true && is22 != false)
                            {
                                return true;
                            }
                        }

                        if (isCn == true && isWord != false)
                        {
                            if (is11 == true && is33 != false)
                            {
                                return true;
                            }
                        }

                        if (isCs == true && isWord != false)
                        {
                            if (is22 == true && is33 != false)
                            {
                                return true;
                            }
                        }

                        if (isCn == true && m.Length > 0)
                        {
                            if (is11 == true && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isCs == true && m.Length > 0)
                        {
                            if (is22 == true && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isWord == true && m.Length > 0)
                        {
                            if (is33 == true && sign1 == true)
                            {
                                return true;
                            }
                        }

                        if (isCn == true)
                        {
                            if (is11 == true)
                            {
                                return true;
                            }
                        }

                        if (isCs == true)
                        {
                            if (is22 == true)
                            {
                                return true;
                            }
                        }

                        if (isWord == true)
                        {
                            if (is33 == true)
                            {
                                return true;
                            }
                        }

                        if (m.Length > 0)
                        {
                            if (sign1 == true)
                            {
                                return true;
                            }
                        }
                    }
                }
                // No rule passed, or dt_word_title has no rows.
                return false;
            }
            catch
            {
                return false;
            }
        }

    }
}
