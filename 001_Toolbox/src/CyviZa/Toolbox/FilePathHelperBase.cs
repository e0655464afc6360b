/*
 * Works out, for one page being edited and one edit region on it, where that region's files live
 * and what they contain, then reads and writes them. CurrentPageName is the anchor: it comes from
 * a cookie-backed value, is reduced to a root-relative path and checked against the site root.
 * From it WithoutExtension builds a flat page token. CurrentEditAreaCode sets currentEditArea, and
 * CurrentAreaCode, CurrentIdentity and the blank templates all switch on that field. A caller sets
 * CurrentEditAreaCode, CurrentEditId and IsAllPage first, because every region path, token
 * replacement and fallback template reads them on each access.
 */
using System;
using System.IO;

namespace CyviZa.Toolbox
{
    /// <summary>
    /// Holds the per-request editing state as plain fields and lazily cached strings, so one
    /// instance should serve one page and one region; the cached page, path and root values are
    /// never invalidated on their own.
    /// </summary>
    public class FilePathHelperBase
    {

        #region 属性

        /// <summary>
        /// Backing cache for CurrentPageName; null or empty means the getter rebuilds it on the
        /// next read.
        /// </summary>
        private string currentPageName;
        /// <summary>
        /// 得到当前页面的相对URL地址
        /// </summary>
        public string CurrentPageName
        {
            get
            {
                // The test is IsNullOrEmpty, so a stored empty string is treated as not cached,
                // and the cookie lookup runs again on the next read.
                if (string.IsNullOrEmpty(currentPageName))
                {
                    string pageName = string.Empty;
                    try
                    {
                        // The page name comes from EIMS3_BPublicFunction.GetCookieParas using the
                        // key that SiteEnum gives for 当前站点页面名称; an exception from that lookup
                        // falls back to the home page in the catch below.
                        pageName = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称));
                        if (string.IsNullOrEmpty(pageName))
                        {
                            pageName = "/index.aspx";
                        }
                        else
                        {
                            // A non-empty value is joined onto "/" so later steps can assume a
                            // root-relative form with a leading slash.
                            pageName = FileHelper.PathCombine("/", pageName, true);
                        }
                    }
                    catch
                    {
                        pageName = "/index.aspx";
                    }

                    // The query string is cut off before the root check so that "?" and what
                    // follows never reach path resolution, e.g. "/news/list.aspx?id=3" becomes
                    // "/news/list.aspx".
                    if (pageName.IndexOf("?") > -1)
                    {
                        pageName = pageName.Substring(0, pageName.IndexOf("?"));
                    }
                    // A rejected page name is replaced by the home page rather than raising an
                    // error, so the getter always yields a usable name.
                    if (!IsInsideSiteRoot(pageName))
                    {
                        pageName = "/index.aspx";
                    }
                    // Only the first computed result is cached; later changes to the cookie are
                    // not seen until the setter stores null or an empty string.
                    currentPageName = pageName;
                }
                return currentPageName;
            }
            // Lets a caller supply the page directly, which skips the cookie lookup and the root
            // check entirely.
            set
            {
                currentPageName = value;
            }
        }
        /// <summary>
        /// Accepts a page path only if it cannot resolve outside AppConfig.SiteRoot. Any ".."
        /// segment, split on both slash kinds, rejects it outright. So does a colon anywhere, which
        /// also rules out drive-qualified paths.
        /// </summary>
        private static bool IsInsideSiteRoot(string pageName)
        {
            foreach (string segment in pageName.Split('/', '\\'))
            {
                if (segment == "..")
                {
                    return false;
                }
            }
            if (pageName.IndexOf(':') > -1)
            {
                return false;
            }
            // With no site root configured, only the ".." and colon checks apply, and every other
            // name is accepted.
            string siteRoot = AppConfig.SiteRoot;
            if (string.IsNullOrEmpty(siteRoot))
            {
                return true;
            }
            try
            {
                // The root gets exactly one trailing separator so the prefix test respects folder
                // boundaries: with root "D:\site" the prefix is "D:\site\", so "D:\site2\a.aspx"
                // does not match, while "D:\site\news\a.aspx" does.
                string rootPath = Path.GetFullPath(siteRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(FileHelper.PathCombine(siteRoot, pageName));
                // The comparison ignores case, matching how Windows paths are usually compared.
                return fullPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Any failure while resolving the full path counts as outside the root, so the
                // caller falls back to "/index.aspx".
                return false;
            }
        }
        /// <summary>
        /// Cache for PageFilePath; once filled, it keeps its value even if CurrentPageName is
        /// changed afterwards.
        /// </summary>
        private string pageFilePath;
        /// <summary>
        /// 获取当前正在编辑页面的真实路径
        /// </summary>
        public string PageFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(pageFilePath))
                {
                    // The physical file is the site root joined with the page name; for example, a
                    // root plus "/news/list.aspx" gives that page's file under the root.
                    pageFilePath = FileHelper.PathCombine(AppConfig.SiteRoot, CurrentPageName);
                }
                return pageFilePath;
            }
            set
            {
                pageFilePath = value;
            }
        }
        /// <summary>
        /// Cache for BesRootDirectory, which is the base of every CurrentBesDirectory path.
        /// </summary>
        private string besRootDirectory;
        /// <summary>
        /// 当前站点BES资源存储根目录
        /// </summary>
        public string BesRootDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(besRootDirectory))
                {
                    // Filled from the cookie-backed value for 云端根路径; an empty result is not cached
                    // and is looked up again on each read.
                    besRootDirectory = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云端根路径));
                }
                return besRootDirectory;
            }
            set
            {
                besRootDirectory = value;
            }
        }
        /// <summary>
        /// Cache for CompanyName; there is no setter, so it can only come from the cookie-backed
        /// value.
        /// </summary>
        private string companyName;
        /// <summary>
        /// 企业名称
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (string.IsNullOrEmpty(companyName))
                {
                    // Supplies the text that replaces "standardresourcecompanyname" in region text
                    // and script resources.
                    companyName = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户填入的企业名称));
                }
                return companyName;
            }
        }
        private string companyShortName;
        /// <summary>
        /// 企业简称
        /// </summary>
        public string CompanyShortName
        {
            get
            {
                if (string.IsNullOrEmpty(companyShortName))
                {
                    // Supplies the text that replaces "standardshortcompanyname" in region text
                    // and script resources.
                    companyShortName = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户填入的企业简称));
                }
                return companyShortName;
            }
        }
        /// <summary>
        /// 当前BES图片存储目录
        /// </summary>
        public string CurrentImagesDirectory
        {
            get
            {
                // Computed on every read from CurrentBesDirectory, so it follows the current
                // region and edit id; an empty string means the folder does not exist, and callers
                // must check for that instead of for null.
                string besCurrentDirectory = FileHelper.PathCombine(CurrentBesDirectory, "\\Images");
                if (!Directory.Exists(besCurrentDirectory))
                {
                    return string.Empty;
                }
                return besCurrentDirectory;
            }
        }
        /// <summary>
        /// 当前BES脚本存储目录
        /// </summary>
        public string CurrentJScriptDirectory
        {
            get
            {
                // Same rule as the images folder: it is recomputed each time and gives an empty
                // string when the folder is absent.
                string besCurrentDirectory = FileHelper.PathCombine(CurrentBesDirectory, "\\JS");
                if (!Directory.Exists(besCurrentDirectory))
                {
                    return string.Empty;
                }
                return besCurrentDirectory;
            }
        }
        /// <summary>
        /// 当前BES动画存储目录
        /// </summary>
        public string CurrentFlashDirectory
        {
            get
            {
                // Same rule as the images folder: it is recomputed each time and gives an empty
                // string when the folder is absent.
                string besCurrentDirectory = FileHelper.PathCombine(CurrentBesDirectory, "\\Flash");
                if (!Directory.Exists(besCurrentDirectory))
                {
                    return string.Empty;
                }
                return besCurrentDirectory;
            }
        }
        /// <summary>
        /// 当前BES样式存储目录
        /// </summary>
        public string CurrentStyleDirectory
        {
            get
            {
                // CurrentStyleContents depends on this empty-string result to fall back to the
                // blank marker template.
                string besCurrentDirectory = FileHelper.PathCombine(CurrentBesDirectory, "\\Css");
                if (!Directory.Exists(besCurrentDirectory))
                {
                    return string.Empty;
                }
                return besCurrentDirectory;
            }
        }
        /// <summary>
        /// Region resource folder: root, then bes, then the area folder, then the edit id. For
        /// example, Banner with id 12 gives root + "\bes\Banners\12". Areas without a folder
        /// mapping land under "Error".
        /// </summary>
        public string CurrentBesDirectory
        {
            get
            {
                // It is not cached, so changing currentEditArea or CurrentEditId between reads
                // points later reads at a different folder.
                return FileHelper.PathCombine(BesRootDirectory, string.Format("\\bes\\{0}\\{1}", CurrentAreaCode, CurrentEditId));
            }
        }
        /// <summary>
        /// 当前编辑区域的文本资源内容
        /// 根目录/bes/CurrentAreaCode/CurrentEditId/file.txt格式
        /// </summary>
        public string CurrentTextContents
        {
            get
            {
                // When the region folder is missing, the blank HTML marker template for the region
                // is returned so the editor still has an insertion point.
                if (!Directory.Exists(CurrentBesDirectory))
                {
                    if (currentEditArea == SiteEnum.CurrentEditArea.Background)
                    {
                        return CurrentEditTextHtml;
                    }
                    else
                    {
                        // An edit id of -1 stands for a region with no stored resource, so the
                        // missing folder is logged only for real ids.
                        if (CurrentEditId != -1)
                        {
                            Log.WriteLog("[dev]", string.Format("获取{0}资源文件内容失败(CurrentTextContents)", CurrentAreaCode), CurrentBesDirectory + "，未找到目录");
                        }
                        return CurrentEditTextHtml;
                    }
                }
                // Only the first .txt file that Directory.GetFiles lists is used; the order of
                // that list is not guaranteed, so a folder should hold one text file.
                string[] xmlFiles = Directory.GetFiles(CurrentBesDirectory, "*.txt");
                if (xmlFiles == null || xmlFiles.Length < 1)
                {
                    if (currentEditArea == SiteEnum.CurrentEditArea.Background)
                    {
                        return CurrentEditTextHtml;
                    }
                    else
                    {
                        return CurrentEditTextHtml;
                    }
                }
                string fileContents = FileHelper.ReadAllText(xmlFiles[0]);
                // The placeholder tokens are swapped for the company names and the site-relative
                // folders of this region and page, so the stored resource stays generic across
                // sites.
                fileContents = fileContents.Replace("standardresourcecompanyname", CompanyName);
                fileContents = fileContents.Replace("standardshortcompanyname", CompanyShortName);
                fileContents = fileContents.Replace("standardimagedirectory", CurrentSiteImageDirectory);
                fileContents = fileContents.Replace("standardjsdirectory", CurrentSiteJScriptDirectory);
                fileContents = fileContents.Replace("standardflashdirectory", CurrentSiteFlashDirectory);
                //流动式Banner动画替换
                if (currentEditArea == SiteEnum.CurrentEditArea.Banner)
                {
                    if (fileContents.IndexOf("fbanner.swf") > 0)
                    {
                        // Appends a 17-digit yyyyMMddHHmmssfff stamp as a query value, e.g.
                        // "fbanner.swf" becomes "fbanner.swf?data=" followed by the stamp; the
                        // check needs the text to appear after the first character.
                        fileContents = fileContents.Replace("fbanner.swf", "fbanner.swf?data=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                    }
                    if (fileContents.IndexOf("effectCache") > 0)
                    {
                        // Only literal zero cache values are replaced, with a 14-digit stamp;
                        // values that are already non-zero stay as they are.
                        fileContents = fileContents.Replace("<effectCache>0</effectCache>", string.Format("<effectCache>{0}</effectCache>", DateTime.Now.ToString("yyyyMMddHHmmss")));
                        fileContents = fileContents.Replace("bigCache='0'", string.Format("bigCache='{0}'", DateTime.Now.ToString("yyyyMMddHHmmss")));
                    }
                }
                //去掉属性
                string pattern = @"<c_attribute[^>]*?>((\w|\W)*?)</c_attribute>";
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                fileContents = r.Replace(fileContents, "");
                return fileContents;
            }
        }
        /// <summary>
        /// 当前编辑区域的样式代码
        /// </summary>
        public string CurrentStyleContents
        {
            get
            {
                // The region Css folder path is empty when the folder is missing, so this check
                // fails and the blank comment markers are returned.
                if (!Directory.Exists(CurrentStyleDirectory))
                {
                    return CurrentEditStyleOrJsHtml;
                }
                // As with text resources, only the first .css file listed is read.
                string[] cssFiles = Directory.GetFiles(CurrentStyleDirectory, "*.css");
                if (cssFiles == null || cssFiles.Length < 1)
                {
                    return CurrentEditStyleOrJsHtml;
                }
                string fileContents = FileHelper.ReadAllText(cssFiles[0]);
                // Only the image folder token is replaced here; company and script tokens are left
                // as they are in style code.
                fileContents = fileContents.Replace("standardimagedirectory", CurrentSiteImageDirectory);

                //清除掉缓存
                DateTime dt = DateTime.Now;
                // A single stamp taken once is shared by all five replacements, so every image
                // reference in one result carries the same value.
                string ddHHmmssfff = dt.ToString("yyyyMMddHHmmssfff");
                // Each image extension gets "?d=" plus the stamp appended, e.g. "bg.png" becomes
                // "bg.png?d=" followed by 17 digits, so edited styles load new images past the
                // browser cache.
                fileContents = System.Text.RegularExpressions.Regex.Replace(fileContents, ".png", ".png?d=" + ddHHmmssfff, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                fileContents = System.Text.RegularExpressions.Regex.Replace(fileContents, ".gif", ".gif?d=" + ddHHmmssfff, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                fileContents = System.Text.RegularExpressions.Regex.Replace(fileContents, ".jpg", ".jpg?d=" + ddHHmmssfff, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                fileContents = System.Text.RegularExpressions.Regex.Replace(fileContents, ".bmp", ".bmp?d=" + ddHHmmssfff, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                // The ".jpg" pass cannot match inside ".jpeg", so jpeg references are stamped
                // once, by this pass.
                fileContents = System.Text.RegularExpressions.Regex.Replace(fileContents, ".jpeg", ".jpeg?d=" + ddHHmmssfff, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                return fileContents;
            }
        }
        /// <summary>
        /// 当前编辑区域的脚本代码
        /// </summary>
        public string CurrentJScriptContents
        {
            get
            {
                // Falls back to the same blank comment markers as styles, because one template
                // serves both CSS and JS.
                if (!Directory.Exists(CurrentJScriptDirectory))
                {
                    return CurrentEditStyleOrJsHtml;
                }
                // Only a file named exactly jscript.js is read; other scripts in the folder are
                // ignored.
                string[] jsFiles = Directory.GetFiles(CurrentJScriptDirectory, "jscript.js");
                if (jsFiles == null || jsFiles.Length < 1)
                {
                    return CurrentEditStyleOrJsHtml;
                }
                string fileContents = FileHelper.ReadAllText(jsFiles[0]);
                // The same five token replacements as for text resources, so scripts can refer to
                // the region's images, scripts and animations.
                fileContents = fileContents.Replace("standardresourcecompanyname", CompanyName);
                fileContents = fileContents.Replace("standardshortcompanyname", CompanyShortName);
                fileContents = fileContents.Replace("standardimagedirectory", CurrentSiteImageDirectory);
                fileContents = fileContents.Replace("standardjsdirectory", CurrentSiteJScriptDirectory);
                fileContents = fileContents.Replace("standardflashdirectory", CurrentSiteFlashDirectory);
                return fileContents;
            }
        }
        /// <summary>
        /// 当前编辑区域编码
        /// </summary>
        public string CurrentEditAreaCode
        {
            // Write-only mapping from short area codes to currentEditArea. An unknown code leaves
            // the previous area in place, so a stale value can survive a bad code.
            set
            {
                switch (value)
                {
                    //头部区域
                    case "h": currentEditArea = SiteEnum.CurrentEditArea.Head;
                        break;
                    //导航区域
                    case "n": currentEditArea = SiteEnum.CurrentEditArea.Navigate;
                        break;
                    //广告区域
                    case "ba": currentEditArea = SiteEnum.CurrentEditArea.Banner;
                        break;
                    //广告条
                    case "ba_n": currentEditArea = SiteEnum.CurrentEditArea.BannerLead;
                        break;
                    //内容区域
                    case "c": currentEditArea = SiteEnum.CurrentEditArea.Content;
                        break;
                    //底部区域
                    case "b": currentEditArea = SiteEnum.CurrentEditArea.Bottom;
                        break;
                    //图片经典
                    case "s": currentEditArea = SiteEnum.CurrentEditArea.Creative;
                        break;
                    //本页动画（图的广义）
                    case "bg": currentEditArea = SiteEnum.CurrentEditArea.Background;
                        break;
                    //促销
                    case "m": currentEditArea = SiteEnum.CurrentEditArea.Marketing;
                        break;
                }
            }
        }
        /// <summary>
        /// 当前区域空白CSS、JS内容
        /// </summary>
        public string CurrentEditStyleOrJsHtml
        {
            get
            {
                switch (currentEditArea)
                {
                    //头部区域
                    case SiteEnum.CurrentEditArea.Head: return "/*ea_h*/\r\n/*ea_h*/";
                    //导航区域
                    case SiteEnum.CurrentEditArea.Navigate: return "/*ea_n*/\r\n/*ea_n*/";
                    //广告区域
                    case SiteEnum.CurrentEditArea.Banner: return "/*ea_ba*/\r\n/*ea_ba*/";
                    //内容区域
                    case SiteEnum.CurrentEditArea.Content: return "/*ea_c*/\r\n/*ea_c*/";
                    //底部区域
                    case SiteEnum.CurrentEditArea.Bottom: return "/*ea_b*/\r\n/*ea_b*/";
                    //本页动画（图的广义）
                    case SiteEnum.CurrentEditArea.Background: return "/*ea_bg*/\r\n/*ea_bg*/";
                    //促销
                    case SiteEnum.CurrentEditArea.Marketing: return "/*ea_m*/\r\n/*ea_m*/";
                    // Areas without a marker get an empty string, which is also what the style and
                    // script getters return for them.
                    default: return "";
                }
            }
        }
        /// <summary>
        /// 当前区域空白文本描述资源内容
        /// </summary>
        public string CurrentEditTextHtml
        {
            get
            {
                // Each template wraps an empty div, whose id equals CurrentIdentity, between a
                // pair of HTML comment markers carrying that same id.
                switch (currentEditArea)
                {
                    //头部区域
                    case SiteEnum.CurrentEditArea.Head: return "<!--ea_h-->\r\n<div id=\"ea_h\"></div>\r\n<!--ea_h-->";
                    //导航区域
                    case SiteEnum.CurrentEditArea.Navigate: return "<!--ea_n-->\r\n<div id=\"ea_n\"></div>\r\n<!--ea_n-->";
                    //广告区域
                    case SiteEnum.CurrentEditArea.Banner: return "<!--ea_ba-->\r\n<div id=\"ea_ba\"></div>\r\n<!--ea_ba-->";
                    //内容区域
                    case SiteEnum.CurrentEditArea.Content: return "<!--ea_c-->\r\n<div id=\"ea_c\"></div>\r\n<!--ea_c-->";
                    //底部区域
                    case SiteEnum.CurrentEditArea.Bottom: return "<!--ea_b-->\r\n<div id=\"ea_b\"></div>\r\n<!--ea_b-->";
                    //本页动画（图的广义）
                    case SiteEnum.CurrentEditArea.Background: return "<!--ea_bg-->\r\n<div id=\"ea_bg\"></div>\r\n<!--ea_bg-->";
                    //促销
                    case SiteEnum.CurrentEditArea.Marketing: return "<!--ea_m-->\r\n<div id=\"ea_m\"></div>\r\n<!--ea_m-->";
                    default: return "";
                }
            }
        }
        /// <summary>
        /// 当前区域代码
        /// </summary>
        private string CurrentAreaCode
        {
            get
            {
                // Plural folder names used both under bes and in the site-relative Images, JS and
                // Flash paths, so the two trees stay aligned.
                switch (currentEditArea)
                {
                    //头部区域
                    case SiteEnum.CurrentEditArea.Head: return "Heads";
                    //导航区域
                    case SiteEnum.CurrentEditArea.Navigate: return "Navigates";
                    //广告区域
                    case SiteEnum.CurrentEditArea.Banner: return "Banners";
                    //内容区域
                    case SiteEnum.CurrentEditArea.Content: return "Contents";
                    //底部区域
                    case SiteEnum.CurrentEditArea.Bottom: return "Bottoms";
                    //本页动画（图的广义）
                    case SiteEnum.CurrentEditArea.Background: return "Backgrounds";
                    //促销
                    case SiteEnum.CurrentEditArea.Marketing: return "Marketings";
                    // Unmapped areas share the literal "Error" folder instead of raising an
                    // exception.
                    default: return "Error";
                }
            }
        }
        /// <summary>
        /// 当前编辑区域标识
        /// </summary>
        public string CurrentIdentity
        {
            get
            {
                // Short region id that matches the markers in the blank templates and is written
                // into log messages.
                switch (currentEditArea)
                {
                    //头部区域
                    case SiteEnum.CurrentEditArea.Head: return "ea_h";
                    //导航区域
                    case SiteEnum.CurrentEditArea.Navigate: return "ea_n";
                    //广告区域
                    case SiteEnum.CurrentEditArea.Banner: return "ea_ba";
                    //内容区域
                    case SiteEnum.CurrentEditArea.Content: return "ea_c";
                    //底部区域
                    case SiteEnum.CurrentEditArea.Bottom: return "ea_b";
                    //本页动画（图的广义）
                    case SiteEnum.CurrentEditArea.Background: return "ea_bg";
                    //促销
                    case SiteEnum.CurrentEditArea.Marketing: return "ea_m";
                    default: return "";
                }
            }
        }
        /// <summary>
        /// 当前页面中，当前编辑区域下图片资源存储目录
        /// 如果为全局页，存储目录为根目录/Images/CurrentAreaCode/AllPage
        /// 否则存储目录为根目录/Images/CurrentAreaCode/AspxFileName
        /// </summary>
        public string CurrentSiteImageDirectory
        {
            // Site-relative, not physical: for Content on "/news/list.aspx" this gives
            // "Images/Contents/news_list", or "Images/Contents/AllPage" when IsAllPage is set.
            get
            {
                return string.Format("Images/{0}/{1}", CurrentAreaCode, WithoutExtension);
            }
        }
        /// <summary>
        /// 当前页面中，当前编辑区域下JS脚本资源存储目录
        /// 如果为全局页，存储目录为根目录/JS/CurrentAreaCode/AllPage
        /// 否则存储目录为根目录/JS/CurrentAreaCode/AspxFileName
        /// </summary>
        public string CurrentSiteJScriptDirectory
        {
            get
            {
                // Same shape as the image folder, under JS; it replaces "standardjsdirectory" in
                // resources.
                return string.Format("JS/{0}/{1}", CurrentAreaCode, WithoutExtension);
            }
        }
        /// <summary>
        /// 当前页面中，当前编辑区域下动画资源存储目录
        /// 如果为全局页，存储目录为根目录/Flash/CurrentAreaCode/AllPage
        /// 否则存储目录为根目录/Flash/CurrentAreaCode/AspxFileName
        /// </summary>
        public string CurrentSiteFlashDirectory
        {
            get
            {
                // Same shape as the image folder, under Flash; it replaces
                // "standardflashdirectory" in resources.
                return string.Format("Flash/{0}/{1}", CurrentAreaCode, WithoutExtension);
            }
        }
        /// <summary>
        /// 当前编辑区域Id
        /// </summary>
        public int CurrentEditId;
        /// <summary>
        /// 当前页面是否启用全局页面
        /// 如果启用了全局页面，那么获取的文件路径都使用AllPage为标识
        /// 如没有启用，那么使用当前页面名称为标识
        /// </summary>
        public bool IsAllPage;
        /// <summary>
        /// 当前正在编辑的区域
        /// </summary>
        public SiteEnum.CurrentEditArea currentEditArea;
        /// <summary>
        /// 当前页面名称
        /// </summary>
        public string WithoutExtension
        {
            // Flattens the page path into one folder-safe token: "/news/list.aspx" loses its
            // leading slash, becomes "news_list.aspx", then "news_list".
            get
            {
                if (IsAllPage)
                {
                    return "AllPage";
                }
                string pageName = CurrentPageName;
                if (CurrentPageName.StartsWith("/"))
                {
                    pageName = CurrentPageName.TrimStart('/');
                }

                // Slashes are swapped before the extension is removed so the directory part
                // survives; otherwise only "list" would remain and pages with the same name in
                // different folders would collide.
                pageName = pageName.Replace("/", "_");
                pageName = Path.GetFileNameWithoutExtension(pageName);
                return pageName;
            }
        }
        /// <summary>
        /// 当前路线为 URL转文件路径
        /// </summary>
        public string PageFileContents
        {
            get
            {
                // Reads the physical page file; an empty path yields an empty string instead of a
                // read attempt.
                if (!string.IsNullOrEmpty(PageFilePath))
                {
                    return FileHelper.ReadAllText(PageFilePath);
                }
                return "";
            }
            set
            {
                // An empty value is logged and ignored, so a page file is never overwritten with
                // nothing.
                if (string.IsNullOrEmpty(value))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "value为空，设置页面内容失败(PageFileContents)", "路径：" + PageFilePath + "，当前区域：" + CurrentIdentity + "，Id：" + CurrentEditId);
                    return;
                }
                // Existing ".css?d=digits" references get a fresh 11-digit ddHHmmssfff stamp so
                // browsers reload the updated stylesheets.
                string pattern = @".css\?d=[0-9]{1,}";
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    if (r.IsMatch(value))
                    {
                        value = r.Replace(value, ".css?d=" + DateTime.Now.ToString("ddHHmmssfff"));
                    }
                }
                catch (Exception ex)
                {
                    // A failed replacement is only logged; the write still goes ahead with the
                    // value as it stood before this step.
                    Log.WriteLog(AppConfig.LogToolBox, "覆盖页面Html异常，正则替换失败", "路径：" + PageFilePath + "，异常：" + ex.ToString());
                }
                // The same refresh for ".js?d=digits" references, using its own fresh stamp.
                pattern = @".js\?d=[0-9]{1,}";
                r = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    if (r.IsMatch(value))
                    {
                        value = r.Replace(value, ".js?d=" + DateTime.Now.ToString("ddHHmmssfff"));
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "覆盖页面Html异常，正则替换失败", "error: -1，路径：" + PageFilePath + "，异常：" + ex.ToString());
                }
                // Up to four write attempts, stopping at the first one that
                // FileHelper.WriteAllText reports as done; after four failures the setter returns
                // without any further action.
                for (int i = 0; i < 4; i++)
                {
                    bool isTrue = FileHelper.WriteAllText(PageFilePath, value);
                    if (isTrue)
                    {
                        return;
                    }
                }

            }
        }
        /// <summary>
        /// 样式文件存储目录
        /// </summary>
        string PageStyleFilePath
        {
            get
            {
                // IsAllPage is switched off for a moment so WithoutExtension yields the page
                // token, then put back, so the page style file is always per page, e.g.
                // "Css/news_list.css", even in all-page mode.
                bool isStyleAllpage = IsAllPage;
                IsAllPage = false;
                string filePath = string.Format("Css/{0}.css", WithoutExtension);
                IsAllPage = isStyleAllpage;
                return filePath;
            }
        }
        public string PageStyleFileContents
        {
            get
            {
                // Resolved against the site root on every access, so it follows the current page
                // name.
                string path = FileHelper.PathCombine(AppConfig.SiteRoot, PageStyleFilePath);
                return FileHelper.ReadAllText(path);
            }
            set
            {
                string path = FileHelper.PathCombine(AppConfig.SiteRoot, PageStyleFilePath);
                // Unlike PageFileContents, an empty value is logged and then still written, which
                // can empty the page style file.
                if (string.IsNullOrEmpty(value))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "value为空，设置页面内容失败(PageStyleFileContents)", "路径：" + path + "，当前区域：" + CurrentIdentity + "，Id：" + CurrentEditId);
                }
                FileHelper.WriteAllText(path, value);
            }
        }
        /// <summary>
        /// 脚本文件存储目录
        /// </summary>
        string PageJScriptFilePath
        {
            get
            {
                // Same save-and-restore of IsAllPage as the style path, giving "JS/" plus the page
                // token plus ".js".
                bool isStyleAllpage = IsAllPage;
                IsAllPage = false;
                string filePath = string.Format("JS/{0}.js", WithoutExtension);
                IsAllPage = isStyleAllpage;
                return filePath;
            }
        }
        public string PageJScriptFileContents
        {
            get
            {
                string path = FileHelper.PathCombine(AppConfig.SiteRoot, PageJScriptFilePath);
                string html = FileHelper.ReadAllText(path);
                // An empty read is logged only for real edit ids; the empty string is still
                // returned to the caller.
                if (string.IsNullOrEmpty(html) && CurrentEditId != -1)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "获取当前JScript文件内容失败(PageJScriptFileContents)", "路径：" + path + "，当前区域：" + CurrentIdentity + "，Id：" + CurrentEditId);
                }
                return html;
            }
            set
            {
                string path = FileHelper.PathCombine(AppConfig.SiteRoot, PageJScriptFilePath);
                // An empty value is logged but still written to the page script file.
                if (string.IsNullOrEmpty(value))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "value为空，设置页面内容失败(PageJScriptFileContents)", "路径：" + path + "，当前区域：" + CurrentIdentity + "，Id：" + CurrentEditId);
                }
                FileHelper.WriteAllText(path, value);
            }

        }
        /// <summary>
        /// 资源文件全局路径
        /// </summary>
        public string SiteSizeXmlFilePath
        {
            get
            {
                // A single fixed file under the site root, the same for every page and region.
                return FileHelper.PathCombine(AppConfig.SiteRoot, "Config/Size.xml");
            }

        }
        #endregion
    }
}
