/*
 * Parses a site page into per-area lists of image elements and writes each area's image sizes to
 * an XML file under the page's resource folder. The constructor loads the page HTML and refreshes
 * the static CSS size tables through ResetClass. It then renders the HTML in a WebBrowser and
 * collects img and CyteNex_Image elements under each area element. SaveXml maps an area id to its
 * list and output path. The CSS tables of class names with width and height text are static, so
 * every instance and every GetSizeValue caller shares whichever stylesheet was parsed last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using SolteVex.BuildData.AppCode;

namespace SolteVex.ExplodeData
{
    /// <summary>
    /// SolteVex.ExplodeData
    /// </summary>
    public class ExplodeDataColl
    {
        private string _EaHtml;
        /// <summary>
        /// Raw page HTML, stored by the constructor before InitializeData renders it.
        /// </summary>
        private string _mContent;
        /// <summary>
        /// One list per page area, filled by InitializeControls. Each stays null when its area
        /// element or its images are missing, and GetExplodeList then returns null so SaveXml
        /// writes nothing for that area.
        /// </summary>
        private List<ExplodeDataAspx> DataListAspx_EA_H;
        private List<ExplodeDataAspx> DataListAspx_EA_N;
        private List<ExplodeDataAspx> DataListAspx_EA_BA;
        private List<ExplodeDataAspx> DataListAspx_EA_C;
        private List<ExplodeDataAspx> DataListAspx_EA_B;
        private List<ExplodeDataAspx> DataListAspx_EA_M;
        private string EaHtml
        {
            get { return _EaHtml; }
            set { _EaHtml = value; }
        }
        private string mContent
        {
            get { return _mContent; }
            set { _mContent = value; }
        }
        public string ResourceDir
        {
            get { return _ResourceDir; }
            set { _ResourceDir = value; }
        }
        /// <summary>
        /// Set by the constructor to the page's Resources subfolder under the site directory;
        /// GetXmlFileFullPath builds every output path from it.
        /// </summary>
        private string _ResourceDir = "";
        /// <summary>
        /// Builds ResourceDir/area/bes/folder/area/Site.xml. For "ea_h" the folder is "Heads",
        /// giving ResourceDir/ea_h/bes/Heads/ea_h/Site.xml. An id unknown to GetResourceFolderName
        /// gets an empty folder segment, and a null or empty id returns an empty string.
        /// </summary>
        public string GetXmlFileFullPath(string nAreaStr)
        {
            if (string.IsNullOrEmpty(nAreaStr))
            {
                return "";
            }
            string path = AppConfig.PathCombine(ResourceDir, nAreaStr + "/bes/" + GetResourceFolderName(nAreaStr) + "/" + nAreaStr);
            path = AppConfig.PathCombine(path, "Site.xml");
            return path;
        }

        /// <summary>
        /// GetResourceFolderName
        /// </summary>
        private static string GetResourceFolderName(string para)
        {
            // Enum ToString yields the member name, so "ea_bg" maps to "Backgrounds" even though
            // InitializeData collects no list for it. Matching is case-sensitive, and unknown ids
            // give an empty string.
            switch (para)
            {
                case "ea_h":
                    return ExplodeEnum.ePageArea.Heads.ToString();
                case "ea_n":
                    return ExplodeEnum.ePageArea.Navigates.ToString();
                case "ea_ba":
                    return ExplodeEnum.ePageArea.Banners.ToString();
                case "ea_b":
                    return ExplodeEnum.ePageArea.Bottoms.ToString();
                case "ea_c":
                    return ExplodeEnum.ePageArea.Contents.ToString();
                case "ea_m":
                    return ExplodeEnum.ePageArea.Marketings.ToString();
                case "ea_bg":
                    return ExplodeEnum.ePageArea.Backgrounds.ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// ResourceDir is set before the empty-page check, so an instance built with no page name
        /// still yields XML paths but has every area list null.
        /// </summary>
        public ExplodeDataColl(string nSiteDirectory, string nPageName)
        {
            this.ResourceDir = AppConfig.PathCombine(nSiteDirectory, "Resources/" + nPageName);
            if (string.IsNullOrEmpty(nPageName))
            {
                return;
            }

            string strpath = AppConfig.PathCombine(nSiteDirectory, nPageName);
            string strContent = DataItems.GetInnerHtml(strpath);
            // Site.css is reread only when the shared CSS text is empty or whitespace, so a
            // stylesheet already parsed for an earlier instance is reused. The page-specific call
            // then either layers the page's own CSS over Site.css or falls back to the default.
            if (string.IsNullOrEmpty(mStringCss) || string.IsNullOrEmpty(mStringCss.Trim()))
            {
                ResetClass(nSiteDirectory);
            }
            ResetClass(nSiteDirectory, nPageName);

            // Must be stored before InitializeData, which renders this field.
            this.mContent = strContent;
            this.InitializeData();
        }

        /// <summary>
        /// Renders mContent in a hidden WebBrowser so the DOM can be queried by element id, then
        /// fills the area lists; the browser is disposed when the using block ends.
        /// </summary>
        private void InitializeData()
        {
            using (WebBrowser browser = new WebBrowser())
            {
                HtmlDocument htmlDoc = null;
                browser.ScriptErrorsSuppressed = true;
                // Navigating to about:blank and pumping messages with Application.DoEvents until
                // loading completes gives the control a document to write the content into.
                browser.Navigate("about:blank");
                while (browser.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }
                browser.DocumentText = this.mContent;
                browser.Document.Write(this.mContent);
                // If nothing was rendered, htmlDoc stays null and every InitializeControls call
                // below returns at once, leaving the lists null.
                if (browser.Document != null && !string.IsNullOrEmpty(browser.DocumentText))
                {
                    htmlDoc = browser.Document;
                }
                // Only these six areas are collected; "ea_bg" has a folder name but no list.
                this.InitializeControls(htmlDoc, "ea_h", ref DataListAspx_EA_H);
                this.InitializeControls(htmlDoc, "ea_n", ref DataListAspx_EA_N);
                this.InitializeControls(htmlDoc, "ea_ba", ref DataListAspx_EA_BA);
                this.InitializeControls(htmlDoc, "ea_c", ref DataListAspx_EA_C);
                this.InitializeControls(htmlDoc, "ea_b", ref DataListAspx_EA_B);
                this.InitializeControls(htmlDoc, "ea_m", ref DataListAspx_EA_M);
            }
        }

        /// <summary>
        /// LoadData
        /// </summary>
        private void InitializeControls(HtmlDocument nHd, string nAreaId, ref List<ExplodeDataAspx> nDataListAspx)
        {
            if (nHd == null)
            {
                return;
            }
            // An area is located by element id equal to the area string, e.g. id="ea_h"; a page
            // without that element contributes nothing.
            if (nHd.GetElementById(nAreaId) == null)
            {
                return;
            }
            // Plain img tags are added first, then CyteNex_Image tags, so list order follows that
            // split rather than document order. The ref list is created lazily and appended to,
            // never replaced.
            HtmlElementCollection coll2 = nHd.GetElementById(nAreaId).GetElementsByTagName("img");
            if (coll2 != null && coll2.Count > 0)
            {
                foreach (HtmlElement element in coll2)
                {
                    if (nDataListAspx == null)
                    {
                        nDataListAspx = new List<ExplodeDataAspx>();
                    }
                    nDataListAspx.Add(new ExplodeDataAspx(element, nHd));
                }
            }

            //CyteNex_Image
            HtmlElementCollection coll3 = nHd.GetElementById(nAreaId).GetElementsByTagName("CyteNex_Image");
            if (coll3 != null && coll3.Count > 0)
            {
                foreach (HtmlElement element in coll3)
                {
                    if (nDataListAspx == null)
                    {
                        nDataListAspx = new List<ExplodeDataAspx>();
                    }
                    // Custom image tags also pass their RootUrl and DataSource attributes to the
                    // constructor.
                    nDataListAspx.Add(new ExplodeDataAspx(element, nHd, element.GetAttribute("RootUrl"), element.GetAttribute("DataSource")));
                }
            }
        }

        /// <summary>
        /// Returns the list field for an area id, or null for any other id, including "ea_bg".
        /// </summary>
        private List<ExplodeDataAspx> GetExplodeList(string nAreaId)
        {
            switch (nAreaId)
            {
                case "ea_h":
                    return DataListAspx_EA_H;
                case "ea_n":
                    return DataListAspx_EA_N;
                case "ea_ba":
                    return DataListAspx_EA_BA;
                case "ea_b":
                    return DataListAspx_EA_B;
                case "ea_c":
                    return DataListAspx_EA_C;
                case "ea_m":
                    return DataListAspx_EA_M;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 保存Xml数据。通过 nAreaId 来确认该数据间保存到哪个xml文件中
        /// </summary>
        public bool SaveXml(string nAreaId)
        {
            // blChk becomes true when any ItemAdd call returns false or an exception is caught.
            // The method returns false otherwise, including when the area has no list or no item
            // qualifies.
            bool blChk = false;
            try
            {
                string xmlFilePath = GetXmlFileFullPath(nAreaId);
                List<ExplodeDataAspx> mList = GetExplodeList(nAreaId);
                if (mList != null)
                {
                    ExplodeDataXml m = new ExplodeDataXml(xmlFilePath);
                    foreach (ExplodeDataAspx mExplodeDataAspx in mList)
                    {
                        // Items flagged IsError or not IsShow are skipped.
                        if (!mExplodeDataAspx.IsError && mExplodeDataAspx.IsShow)
                        {
                            // Size text puts height first: Height 120 and Width 300 give "120*300"
                            // and area 36000. A non-positive side counts as 0 in the area, so
                            // Height -3 and Width 300 give area 0.
                            string mSize = string.Format("{0}*{1}", mExplodeDataAspx.Height, mExplodeDataAspx.Width);
                            long mArea = (mExplodeDataAspx.Height > 0 ? mExplodeDataAspx.Height : 0) * (mExplodeDataAspx.Width > 0 ? mExplodeDataAspx.Width : 0);
                            // Any "-3" in the size text becomes "0", so "-3*300" is stored as
                            // "0*300".
                            mSize = mSize.Replace("-3", "0");
                            // The last argument joins the width and height class names with "=".
                            if (!m.ItemAdd(mExplodeDataAspx.DS_NavigateId,
                                            mExplodeDataAspx.IsType,
                                            mExplodeDataAspx.FieldName,
                                            mSize,
                                            mArea,
                                            mExplodeDataAspx.ClassNameWidth + "=" + mExplodeDataAspx.ClassNameHeight))
                            {
                                blChk = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                blChk = true;
            }
            if (blChk)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region 获取CSS中的长/宽名称;

        /// <summary>
        /// Parsed CSS rules shared by all instances. ImageClassList keeps each rule's class name
        /// and width/height text in parse order, and ImageClassNameList holds the lowercased names
        /// for existence checks. Both lists are cleared before every reparse.
        /// </summary>
        private static List<ImageClass> ImageClassList = new List<ImageClass>();
        private static List<string> ImageClassNameList = new List<string>();
        /// <summary>
        /// Text of the stylesheet or stylesheets last parsed; the constructor treats an empty value
        /// as the signal to load Site.css.
        /// </summary>
        public static string mStringCss = "";
        /// <summary>
        /// True while the tables come from Site.css alone. It is cleared when a page stylesheet is
        /// merged in, so a later page without its own CSS knows to reload the default.
        /// </summary>
        private static bool IsDefaultCss = true;

        /// <summary>
        /// 读取HTML代码,提取img类属性;
        /// </summary>
        private static bool InitializeData(string mStrValue)
        {
            bool flag = false;
            // Matches rule blocks whose selector starts with a dot and ends in img and whose body
            // holds a number followed by px, e.g. ".logo img { width: 120px; }". Each match is
            // parsed by ImageClassAdd, and the method returns true when at least one rule matched.
            System.Text.RegularExpressions.Regex mRegex = new System.Text.RegularExpressions.Regex(@"\.[^\{}]*\s+img\s*\{[^{}]*[width|height]+\s*:\s*\d+px[^{}]*}", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match mRegexMatch = mRegex.Match(mStrValue);
            while (mRegexMatch.Success)
            {
                ImageClassAdd(mRegexMatch.Value);
                mRegexMatch = mRegexMatch.NextMatch();
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 添加img类名;
        /// </summary>
        private static void ImageClassAdd(string nStringLine)
        {
            if (string.IsNullOrEmpty(nStringLine) || string.IsNullOrEmpty(nStringLine.Trim()))
            {
                return;
            }
            // ExplodeDataStyle extracts the class name and the width and height text from the
            // rule. The two lists are appended in step, so duplicate class names are kept and the
            // last one wins in GetSizeValue.
            ExplodeDataStyle n1 = new ExplodeDataStyle(nStringLine);
            ImageClass n = new ImageClass();
            ImageClassNameList.Add(n1.ClassName.ToLower());
            n.Name = n1.ClassName;
            n.Width = n1.StringWidth;
            n.Height = n1.StringHeight;
            ImageClassList.Add(n);
        }

        /// <summary>
        /// 判断类名是否存储;
        /// </summary>
        private static bool ImageClassExists(string nClassName)
        {
            if (string.IsNullOrEmpty(nClassName))
            {
                return false;
            }
            // Both sides are lowercased for a case-insensitive check; the argument is not trimmed
            // here.
            return ImageClassNameList.Contains(nClassName.ToLower());
        }

        /// <summary>
        /// 通过className;获得宽/高数据;
        /// </summary>
        public static HWClass GetSizeValue(string nClassName)
        {
            // Returns null when the class was never parsed or when no stored name matches the
            // trimmed, lowercased argument. Otherwise it builds an HWClass from the stored width
            // and height text.
            if (!ImageClassExists(nClassName))
            {
                return null;
            }
            // When a class appears in more than one rule, the last one parsed wins.
            for (int i = ImageClassList.Count - 1; i >= 0; i--)
            {
                ImageClass m = ImageClassList[i];
                if (!string.IsNullOrEmpty(m.Name) && !string.IsNullOrEmpty(m.Name.Trim()) && m.Name.ToLower() == nClassName.Trim().ToLower())
                {
                    return new HWClass(m.Width, m.Height);
                }
            }
            return null;
        }

        #endregion 获取CSS中的长/宽名称;

        #region 处理Css文件;

        // 不是所有的网站都来自于默认Css;
        // 1.默认Css存出;
        // 2.若新css存在;则通过新Css识别;
        // 3.若不存在;则通过默认css识别;

        /// <summary>
        /// 重置Class
        /// </summary>
        public static void ResetClass(string nSiteDirectory)
        {
            // Reloads Site.css from the site's Css folder, clears both tables and reparses them,
            // marking the tables as default-only.
            IsDefaultCss = true;

            #region 处理站点默认CSS

            string path = AppConfig.PathCombine(nSiteDirectory, "/Css/Site.css");
            mStringCss = DataItems.GetInnerHtml(path);
            ImageClassNameList.Clear();
            ImageClassList.Clear();
            ExplodeDataColl.InitializeData(mStringCss);

            #endregion 处理站点默认CSS
        }

        /// <summary>
        /// 增加页面自由CSS 支持
        /// </summary>
        public static void ResetClass(string nSiteDirectory, string nPageName)
        {
            // Looks for a stylesheet named after the page; page index.html maps to Css/index.css.
            string mFilePath = AppConfig.PathCombine(nSiteDirectory, "/Css/" + Path.GetFileNameWithoutExtension(nPageName) + ".css");
            if (System.IO.File.Exists(mFilePath))
            {
                string mPageCss = DataItems.GetInnerHtml(mFilePath);
                if (!string.IsNullOrEmpty(mPageCss) && !string.IsNullOrEmpty(mPageCss.Trim()))
                {
                    // Site.css is reread and placed first, so page rules parse after site rules
                    // and win in GetSizeValue for any class defined in both.
                    IsDefaultCss = false;

                    //执行提取宽/高
                    //css由 默认css + 自有Css组成
                    mStringCss = DataItems.GetInnerHtml(AppConfig.PathCombine(nSiteDirectory, "/Css/Site.css")) + "\r\n" + mPageCss;
                    ImageClassNameList.Clear();
                    ImageClassList.Clear();
                    ExplodeDataColl.InitializeData(mStringCss);
                }
            }
            else
            {
                // With no page stylesheet, the tables are rebuilt from Site.css only if a previous
                // page had merged its own CSS. A page file that exists but is empty leaves the
                // tables unchanged.
                if (!IsDefaultCss)
                {
                    ExplodeDataColl.ResetClass(nSiteDirectory);
                }
            }
        }

        #endregion 处理Css文件;
    }
}
