/*
 * Loads a site page's HTML into an off-screen WebBrowser and collects the img and CyteNex_Image
 * elements inside six fixed page-area elements (ea_h, ea_n, ea_ba, ea_c, ea_b, ea_m) into one list
 * per area. SaveXml then writes one area's list to that area's Site.xml. Separately, static
 * members parse image width and height rules from the site's Site.css, plus an optional page css,
 * into a name-to-size cache that GetSizeValue reads. The constructor refreshes that cache before
 * it builds the browser document. The cache is static, so every instance shares it and it outlives
 * any one instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using SolteVex.BuildData.AppCode;

namespace SolteVex.ExplodeData
{
    public class ExplodeDataColl
    {
        private string _EaHtml;
        private string _mContent;
        /// <summary>
        /// 页面区域与资源的关系集合
        /// </summary>
        private string EaHtml
        {
            get { return _EaHtml; }
            set { _EaHtml = value; }
        }
        /// <summary>
        /// 页面内容
        /// </summary>
        private string mContent
        {
            get { return _mContent; }
            set { _mContent = value; }
        }
        /*获取引用资源目录*/
        private string _ResourceDir = "";
        /// <summary>
        /// Root of the page's resource folders, set by the constructor to
        /// &lt;site&gt;/Resources/&lt;page name&gt;; GetXmlFileFullPath builds every XML path under
        /// it.
        /// </summary>
        public string ResourceDir
        {
            get { return _ResourceDir; }
            set { _ResourceDir = value; }
        }
        /*获得 html 文件的全部路径*/
        public string GetXmlFileFullPath(string nAreaStr)
        {
            if (string.IsNullOrEmpty(nAreaStr))
                return "";
            // For "ea_h" the path is ResourceDir + "ea_h/bes/Heads/ea_h", then "Site.xml". An id
            // that GetResourceFolderName does not know yields an empty folder segment, as in
            // "x/bes//x".
            string xmlfile = AppConfig.PathCombine(ResourceDir, nAreaStr + "/bes/" + GetResourceFolderName(nAreaStr) + "/" + nAreaStr);
            xmlfile = AppConfig.PathCombine(xmlfile, "Site.xml");
            return xmlfile;
        }
        /// <summary>
        /// Maps an area id to the name of an ePageArea member, used as a folder name. "ea_bg" is
        /// mapped here but no list is kept for it, so SaveXml("ea_bg") finds nothing to write.
        /// </summary>
        private static string GetResourceFolderName(string para)
        {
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

        /*根据站点目录获取当前引用解析页面*/
        private System.Collections.Generic.List<ExplodeDataAspx> DataListAspx_EA_H = null;
        /// <summary>
        /// One list per scanned area, filled by InitializeControls. A list stays null until its
        /// area yields a first element, so null means the area is absent from the page or holds no
        /// matching elements.
        /// </summary>
        private System.Collections.Generic.List<ExplodeDataAspx> DataListAspx_EA_N = null;
        private System.Collections.Generic.List<ExplodeDataAspx> DataListAspx_EA_BA = null;
        private System.Collections.Generic.List<ExplodeDataAspx> DataListAspx_EA_C = null;
        private System.Collections.Generic.List<ExplodeDataAspx> DataListAspx_EA_B = null;
        private System.Collections.Generic.List<ExplodeDataAspx> DataListAspx_EA_M = null;

        /// <summary>
        /// 分解数据
        /// </summary>
        /// <param name="nSiteDirectory"></param>
        /// <param name="nPageName"></param>
        public ExplodeDataColl(string nSiteDirectory, string nPageName)
        {
            // The resource directory is set even for an empty page name; the early return then
            // leaves every area list null and the css cache untouched.
            ResourceDir = AppConfig.PathCombine(nSiteDirectory, "Resources/" + nPageName);
            if (string.IsNullOrEmpty(nPageName))
                return;
            string mFile = AppConfig.PathCombine(nSiteDirectory, nPageName);
            // This local shadows the mContent property; it is copied into the property just before
            // InitializeData, which reads it from there.
            string mContent = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(mFile);

            // Site.css is loaded only while the static css text is empty or came from another site
            // directory; the page's own css is then applied by the next call. The cache outlives
            // this instance, so later instances for the same site start from the css already parsed.
            if (string.IsNullOrEmpty(mStringCss) || string.IsNullOrEmpty(mStringCss.Trim()) || mCssSiteDirectory != nSiteDirectory)
            {
                ResetClass(nSiteDirectory);
            }
            // Runs after the optional Site.css load. For "index.aspx" it looks for Css/index.css;
            // when that file is present and non-blank, it reparses Site.css plus that file.
            // Otherwise it falls back to Site.css alone, but only if a page css was in effect.
            ResetClass(nSiteDirectory, nPageName);
            this.mContent = mContent;
            this.InitializeData();
        }

        //获取引用数据
        private void InitializeData()
        {
            // The browser lives only inside this block, and every HtmlElement is handed to
            // ExplodeDataAspx while it is still alive.
            using (WebBrowser browser = new WebBrowser())
            {
                HtmlDocument currentDocument = null;
                browser.ScriptErrorsSuppressed = true;
                browser.Navigate("about:blank");
                // Pumps the message loop until about:blank has loaded, so a Document exists before
                // the page text is written into it.
                while (browser.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }
                browser.DocumentText = mContent;
                // Setting DocumentText starts an asynchronous load, while Document.Write puts the
                // markup into the document that is already loaded, so the elements can be reached
                // through browser.Document at once.
                browser.Document.Write(mContent);
                // If no document or no text results, currentDocument stays null and every
                // InitializeControls call below returns at once, leaving all lists null.
                if (browser.Document != null && !string.IsNullOrEmpty(browser.DocumentText))
                {
                    currentDocument = browser.Document;
                }
                // Each result is assigned back to its field through ref; ea_bg is not scanned.
                InitializeControls(currentDocument, "ea_h", ref DataListAspx_EA_H);
                InitializeControls(currentDocument, "ea_n", ref DataListAspx_EA_N);
                InitializeControls(currentDocument, "ea_ba", ref DataListAspx_EA_BA);
                InitializeControls(currentDocument, "ea_c", ref DataListAspx_EA_C);
                InitializeControls(currentDocument, "ea_b", ref DataListAspx_EA_B);
                InitializeControls(currentDocument, "ea_m", ref DataListAspx_EA_M);
            }
        }

        /*获取数据集信息*/
        private void InitializeControls(HtmlDocument nHd, string nAreaId, ref System.Collections.Generic.List<ExplodeDataAspx> nDataListAspx)
        {
            // Returns without touching the list when there is no document or no element with the
            // area id. Images are added before CyteNex_Image elements.
            if (nHd == null)
                return;
            if (nHd.GetElementById(nAreaId) == null)
                return;
            /*图片Img 数据集*/
            
            HtmlElementCollection nImgList = nHd.GetElementById(nAreaId).GetElementsByTagName("img");

            if (nImgList != null && nImgList.Count > 0)
            {
                foreach (HtmlElement eItem in nImgList)
                {
                    // The list is created on the first match and then appended to, so a list
                    // passed in non-null keeps its earlier entries.
                    if (nDataListAspx == null)
                        nDataListAspx = new System.Collections.Generic.List<ExplodeDataAspx>();
                    nDataListAspx.Add(new ExplodeDataAspx(eItem, nHd));
                }
            }
            /*asp控件 数据集*/
            HtmlElementCollection nAspWebCtrlList = nHd.GetElementById(nAreaId).GetElementsByTagName("CyteNex_Image");
            if (nAspWebCtrlList != null && nAspWebCtrlList.Count > 0)
            {
                foreach (HtmlElement eItem in nAspWebCtrlList)
                {
                    if (nDataListAspx == null)
                        nDataListAspx = new System.Collections.Generic.List<ExplodeDataAspx>();
                    // Custom image elements also carry their RootUrl and DataSource attribute
                    // values.
                    nDataListAspx.Add(new ExplodeDataAspx(eItem, nHd, eItem.GetAttribute("RootUrl"), eItem.GetAttribute("DataSource")));
                }
            }
        }

        /// <summary>
        /// Returns null for any id other than the six scanned areas.
        /// </summary>
        private System.Collections.Generic.List<ExplodeDataAspx> GetExplodeList(string nAreaId)
        {
            switch (nAreaId)
            {
                case "ea_h": return DataListAspx_EA_H;
                case "ea_n": return DataListAspx_EA_N;
                case "ea_ba": return DataListAspx_EA_BA;
                case "ea_b": return DataListAspx_EA_B;
                case "ea_c": return DataListAspx_EA_C;
                case "ea_m": return DataListAspx_EA_M;
                default: return null;

            }
        }

        /// <summary>
        /// Returns true when an error occurred and false otherwise. An area with a null list writes
        /// nothing and returns false. Any exception makes it return true. An ItemAdd that returns
        /// false marks an error, but the loop goes on.
        /// </summary>
        public bool SaveXml(string nAreaId)
        {
            bool isError = false;
            try
            {
                string xmlfile = GetXmlFileFullPath(nAreaId);
                System.Collections.Generic.List<ExplodeDataAspx> DataListAspx = GetExplodeList(nAreaId);
                if (DataListAspx != null)
                {
                    ExplodeDataXml eXml = new ExplodeDataXml(xmlfile);
                    string eImgSize;
                    long nSize;
                    foreach (ExplodeDataAspx item in DataListAspx)
                    {
                        if (item.IsError || !item.IsShow)
                            continue;
                        // Size text is "height*width". Height 120 and Width 80 give "120*80" and
                        // nSize 9600. Height 120 and Width -3 give "120*-3", which the Replace
                        // below turns into "120*0"; nSize is 120 * 0 = 0, because non-positive
                        // sides count as 0.
                        eImgSize = string.Format("{0}*{1}", item.Height, item.Width);
                        nSize = (item.Height > 0 ? item.Height : 0) * (item.Width > 0 ? item.Width : 0);
                        eImgSize = eImgSize.Replace("-3", "0");
                        // The last argument pairs the two class names as "width=height".
                        if (!eXml.ItemAdd(item.DS_NavigateId, item.IsType, item.FieldName, eImgSize, nSize, item.ClassNameWidth + "=" + item.ClassNameHeight))
                            isError = true;
                    }
                }
            }
            catch{ isError = true; }//添加字段，更新文件
            if (isError) return true; else return false;
        }


        #region 解析css
        /// <summary>
        /// 图片集合  
        /// </summary>
        private static System.Collections.Generic.List<ImageClass> ImageClassList = new System.Collections.Generic.List<ImageClass>();
        /// <summary>
        /// Index-aligned with ImageClassList: entry i is the lowercase name of ImageClassList[i],
        /// used by ImageClassExists. Both lists are cleared together before each reparse.
        /// </summary>
        private static System.Collections.Generic.List<string> ImageClassNameList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The css text last parsed: either Site.css alone or Site.css followed by a page css. The
        /// constructor treats empty or blank text as not loaded.
        /// </summary>
        public static string mStringCss = "";
        
        /// <summary>
        /// 是否默认站点的css文件 *
        /// </summary>
        private static bool IsDefaultCss = true;

        /// <summary>
        /// Site directory whose css is held in the caches.
        /// </summary>
        private static string mCssSiteDirectory = null;


        /// <summary>
        /// 解析css文件，并加载宽，高
        /// </summary>
        /// <param name="mStrValue"></param>
        /// <returns></returns>
        private static bool InitializeData(string mStrValue)
        {
            bool isDefine = false;
            // A match is a rule whose selector starts with a dot and ends in "img" after
            // whitespace, and whose body holds a px value, such as ".logo img { width: 120px }".
            // The whole rule text goes to ImageClassAdd, and the method returns true once at least
            // one rule matched.
            Regex re = new Regex(@"\.[^\{}]*\s+img\s*\{[^{}]*[width|height]+\s*:\s*\d+px[^{}]*}", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match ma = re.Match(mStrValue);
            while (ma.Success) //重复匹配
            {
                ImageClassAdd(ma.Value);
                ma = ma.NextMatch();
                isDefine = true;
            }
            return isDefine;
        }

        /// <summary>
        /// Blank input is ignored. ExplodeDataStyle supplies the class name and the width and
        /// height strings; each call adds one entry to both lists, which keeps them aligned.
        /// </summary>
        private static void ImageClassAdd(string nStringLine)
        {
            if (string.IsNullOrEmpty(nStringLine) || string.IsNullOrEmpty(nStringLine.Trim()))
                return;
            ExplodeDataStyle imlcss = new ExplodeDataStyle(nStringLine);
            ImageClass iclass = new ImageClass();
            // Names are not de-duplicated. Site.css comes before the page css, so a class defined
            // in both is added twice and GetSizeValue returns the page css sizes.
            ImageClassNameList.Add(imlcss.ClassName.ToLower());
            iclass.Name = imlcss.ClassName;
            iclass.Width = imlcss.StringWidth;
            iclass.Height = imlcss.StringHeight;
            ImageClassList.Add(iclass);
        }

        private static bool ImageClassExists(string nClassName)
        {
            if (string.IsNullOrEmpty(nClassName)) return false; else
                return ImageClassNameList.Contains(nClassName.ToLower());
        }
        /// <summary>
        /// 根据css名获取图片真实大小
        /// </summary>
        /// <returns></returns>
        public static HWClass GetSizeValue(string nClassName)
        {
            // The lowercase list only decides whether the name exists at all. The backward scan
            // then returns the entry added last, comparing trimmed names without regard to case,
            // and null when none matches.
            if (!ImageClassExists(nClassName)) return null;
            for (int i = ImageClassList.Count - 1; i >= 0; i--)
            {
                ImageClass item = ImageClassList[i];
                if (string.IsNullOrEmpty(item.Name) || string.IsNullOrEmpty(item.Name.Trim()))
                    continue;
                if (item.Name.ToLower() == nClassName.Trim().ToLower())
                    return new HWClass(item.Width, item.Height);
            }
            return null;
        }

        /// <summary>
        /// 重置css样式，如果当前页面有变化，就重置css
        /// </summary>
        /// <param name="nSiteDirectory"></param>
        public static void ResetClass(string nSiteDirectory)
        {
            // Resets to Site.css alone: records the site directory, rereads the file and rebuilds
            // both lists from it.
            IsDefaultCss = true;
            mCssSiteDirectory = nSiteDirectory;
            string cssfile = AppConfig.PathCombine(nSiteDirectory, "/Css/Site.css");
            mStringCss = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(cssfile);
            //重新解析css之前要清空缓存
            ImageClassNameList.Clear();
            ImageClassList.Clear();
            InitializeData(mStringCss);
        }

        public static void ResetClass(string nSiteDirectory, string nPageName)
        {
            // The page css sits at Css/<page name without extension>.css, so "about.aspx" gives
            // Css/about.css.
            string cssfile = AppConfig.PathCombine(nSiteDirectory, "/Css/" + Path.GetFileNameWithoutExtension(nPageName) + ".css");
            if (File.Exists(cssfile))
            {
                string cssContent = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(cssfile);
                // A page css that exists but is blank changes nothing, so whatever is cached stays
                // in use.
                if (!string.IsNullOrEmpty(cssContent) && !string.IsNullOrEmpty(cssContent.Trim()))
                {
                    IsDefaultCss = false;
                    mCssSiteDirectory = nSiteDirectory;
                    // Site.css is reread and placed ahead of the page css with a line break, so
                    // page rules are parsed last and win in GetSizeValue.
                    mStringCss = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(AppConfig.PathCombine(nSiteDirectory, "/Css/Site.css")) + "\r\n" + cssContent;
                    //重新解析css之前要清空缓存
                    ImageClassNameList.Clear();
                    ImageClassList.Clear();
                    InitializeData(mStringCss);
                }
            }
            else
            {
                // With no page css, the cache is rebuilt only when the previous page had one; a
                // cache that already holds Site.css alone is kept.
                if (!IsDefaultCss)
                {
                    ResetClass(nSiteDirectory);
                }
            }
        }
        #endregion
    }
}
