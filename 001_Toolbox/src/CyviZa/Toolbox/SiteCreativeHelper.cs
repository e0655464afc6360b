using CyviZa.Toolbox;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Shove;
using System.Text.RegularExpressions;
using System.Data;
using System.Threading;
using System.Xml;
using SolteVex.Site.Business;
namespace CyviZa.Toolbox
{
    public class SiteCreativeHelper
    {
        /// <summary>
        /// Zip location of the chosen resource, read only by the besId overloads of
        /// ChanggeElementContents and only when the published-site cookie equals "1". Callers set
        /// it before those calls. Left empty, nothing is downloaded and bln stays false. The
        /// three-argument overload then looks for Size.xml files under its fixed local resource
        /// root instead of AppConfig.ReleasedImgSizeXmlPath.
        /// </summary>
        public string besDownLoadUrl = string.Empty;
        #region 更改风格创意
        /// <summary>
        /// 更改风格创意
        /// </summary> 
        /// <param name="besId">资源Id</param>
        /// <param name="areaCode">应用板块</param>
        /// <param name="isAllPage">是否全部应用</param>
        /// <returns>bool</returns>
        public bool ChanggeElementContents(int besId, string areaCode, bool isAllPage)
        {
            // The area that ph reports for areaCode picks the work. BannerLead becomes either a
            // banner edit of /default.aspx or a guide-page rollback. Creative rebuilds the site
            // through ChanggeSiteCreative. Background goes to ChanggeBackgroundContents after the
            // optional download. The remaining areas splice the resource into one page or the
            // whole site, merge its Size.xml and refresh the asset folders. False comes back only
            // from an empty whole-site page list or from a delegated call that returns false.
            FilePathHelperBase ph = new FilePathHelperBase();
            ph.CurrentEditId = besId;
            ph.CurrentEditAreaCode = areaCode;
            ph.IsAllPage = isAllPage;
            // Root under which the area folders (Heads, Banners and so on) hold one sub-folder per
            // resource id, each with its own Size.xml. It is chosen below from the publish state.
            string ResourceSizeXmlPath = string.Empty;
            // Timing trace in the TimeSpace log. The later TimeSpace entries bracket the Size.xml
            // merge and the asset copy, so their timestamps show how long each step took.
            Log.WriteLog("TimeSpace", "【102】ph.currentEditArea：" + ph.currentEditArea, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // A BannerLead edit only ever touches the guide page. Scope is forced to the single
            // page /default.aspx, and ph's area, ph's area code and the local areaCode all become
            // "ba". As a result the later marker patterns use ea_ba and the Size.xml lookup uses
            // the Banners folder.
            if (ph.currentEditArea == SiteEnum.CurrentEditArea.BannerLead)
            {
                ph.IsAllPage = false;
                ph.CurrentPageName = "/default.aspx";
                ph.currentEditArea = SiteEnum.CurrentEditArea.Banner;
                ph.CurrentEditAreaCode = "ba"; areaCode = "ba";
                string defaultPageName = Path.Combine(AppConfig.SiteRoot, "default.aspx");
                // An id of -1 means no resource was picked. Any other id writes /default.aspx and
                // guide state "1" to cookies, makes sure default.aspx exists, and then falls
                // through to the normal banner path below. With -1 the method backs up
                // default.aspx, switches the cookies back to /index.aspx with state "2" and
                // returns true without applying any resource.
                if (ph.CurrentEditId > -1)
                {
                    // These cookie writes happen whether or not default.aspx already exists.
                    EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称), "/default.aspx");
                    EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态), "1");
                    // A new guide page is seeded from the shared page template with an empty ea_ba
                    // marker pair, so the banner splice further down has a block to replace. An
                    // existing default.aspx is left as it is.
                    if (!File.Exists(defaultPageName))
                    {
                        // The create stream is closed at once, so no handle stays open on the file
                        // when FileHelper.WriteAllText writes it below.
                        FileStream fs = File.Create(defaultPageName);
                        if (fs != null)
                            fs.Close();
                        string seoTitle = ph.CompanyName;
                        string seoKeyword = ph.CompanyName;
                        string seoDescription = ph.CompanyName;
                        // SEO selection. Status 0 keeps the company name for title, keywords and
                        // description. Status 2 takes the configured values for any page. Status 1
                        // takes them only when the page name without extension is "index". For any
                        // non-zero status, an empty configured value falls back to the company
                        // name.
                        int seoStatus = Shove._Convert.StrToInt(AppConfig.DBSysSEOStatus, 0);
                        if (seoStatus != 0)
                        {
                            if (seoStatus == 2)
                            {
                                seoTitle = AppConfig.DBSysSEOTitle;
                                seoKeyword = AppConfig.DBSysSEOKeywords;
                                seoDescription = AppConfig.DBSysSEODescription;
                            }
                            else if (seoStatus == 1 && ph.WithoutExtension.ToLower().Trim() == "index")
                            {
                                seoTitle = AppConfig.DBSysSEOTitle;
                                seoKeyword = AppConfig.DBSysSEOKeywords;
                                seoDescription = AppConfig.DBSysSEODescription;
                            }
                            seoTitle = string.IsNullOrEmpty(seoTitle) ? ph.CompanyName : seoTitle;
                            seoKeyword = string.IsNullOrEmpty(seoKeyword) ? ph.CompanyName : seoKeyword;
                            seoDescription = string.IsNullOrEmpty(seoDescription) ? ph.CompanyName : seoDescription;
                        }
                        // The template is filled by position with 13 arguments, and only one of
                        // them carries markup: the ea_ba pair around an empty ea_ba div. The "?d="
                        // argument uses day-to-millisecond time, so its value differs on each
                        // write. The argument order has to stay in step with the placeholders in
                        // Utility.TemplatePageContents.
                        FileHelper.WriteAllText(defaultPageName,
                            string.Format(Utility.TemplatePageContents, seoTitle, ph.WithoutExtension, string.Format("{0}_body", ph.WithoutExtension), "", "", "<!--ea_ba-->\r\n<div id=\"ea_ba\"></div>\r\n<!--ea_ba-->", "", "", "59", ph.WithoutExtension, "?d=" + DateTime.Now.ToString("ddHHmmssfff"), seoKeyword, seoDescription));
                        ph.PageStyleFileContents = string.Format(Utility.TemplateStyleContents, "", "/*ea_ba*/\r\n/*ea_ba*/", "", "", "", "", "");
                        ph.PageJScriptFileContents = string.Format(Utility.TemplateJScriptContents, "", "/*ea_ba*/\r\n/*ea_ba*/", "", "", "", "", "");
                    }
                }
                else
                {
                    if (File.Exists(defaultPageName))
                    {
                        try
                        {
                            // The previous backup is deleted first because File.Move throws when
                            // the target exists, and the Backup folder is created if it is
                            // missing. Any failure in this block is only logged, and the cookies
                            // below are still switched back.
                            string backupDefaultPageName = Path.Combine(AppConfig.SiteRoot, "Backup/default.aspx");
                            if (File.Exists(backupDefaultPageName))
                            {
                                File.Delete(backupDefaultPageName);
                            }
                            if (!Directory.Exists(Path.Combine(AppConfig.SiteRoot, "Backup")))
                            {
                                Directory.CreateDirectory(Path.Combine(AppConfig.SiteRoot, "Backup"));
                            }
                            // After the move, default.aspx no longer exists, so a later BannerLead
                            // call with a resource id creates it again from the template.
                            File.Move(defaultPageName, backupDefaultPageName);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog(AppConfig.LogToolBox, "引导页备份文件夹错误", ex.ToString());
                        }
                    }
                    // Rollback state: the editor's current page goes back to /index.aspx and the
                    // guide state to "2". The method ends here with true, so no Size.xml merge or
                    // asset copy runs.
                    EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称), "/index.aspx");
                    EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态), "2");
                    return true;
                }
            }
            // Creative ignores besId and isAllPage and rebuilds the pages from the site's default
            // skin resources.
            if (ph.currentEditArea == SiteEnum.CurrentEditArea.Creative)
            {
                return ChanggeSiteCreative();
            }
            bool bln = false;
            // The zip is fetched only when the publish cookie is "1" and a download URL was set.
            // Unlike the four-argument overload, a failed download or unzip is only logged here:
            // bln still becomes true and BesRootDirectory is still set to the site root.
            bool isDownLoad = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点是否已发布)) == "1";
            if (isDownLoad && !string.IsNullOrEmpty(besDownLoadUrl))
            {
                ResourceSizeXmlPath = AppConfig.ReleasedImgSizeXmlPath;
                string siteRootDirectory = AppConfig.SiteRoot;
                string zipFilePath = string.Empty;
                string errorDescription = string.Empty;
                // HttpDownLoad reports the saved zip path and any error text through its ref
                // arguments. The unzip step runs whenever a path came back, even if the call
                // itself reported failure.
                if (!Utility.HttpDownLoad(besDownLoadUrl, ref zipFilePath, ref errorDescription))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "HttpDownLoad 错误", "下载地址：" + besDownLoadUrl + "，错误描述：" + errorDescription);
                }
                if (!string.IsNullOrEmpty(zipFilePath))
                {
                    if (!Utility.UnZip(zipFilePath, siteRootDirectory, true))
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "UnZip 错误", "文件路径：" + zipFilePath + "，解压目录：" + siteRootDirectory);
                    }
                }
                bln = true;
                // BesRootDirectory is set to the site root, the folder the zip was just unpacked
                // into.
                ph.BesRootDirectory = siteRootDirectory;
            }
            else
            {
                // Unpublished sites read resource Size.xml files from a fixed local resource root
                // instead of the released one.
                ResourceSizeXmlPath = "D:\\wwwroot\\bes.seldatro\\bes";
            }
            // Background is handled on its own, after the download, so that bln tells it whether
            // to use the site root. It returns before the Size.xml merge and the asset copy
            // further down.
            if (ph.currentEditArea == SiteEnum.CurrentEditArea.Background)
            {
                return ChanggeBackgroundContents(besId, isAllPage, bln);
            }
            // For whole-site scope, the page list comes from FileHelper.GetSiteDirectoryEmptyFiles
            // under the site root, and an empty list ends the call with false. The helper
            // overwrites ph.CurrentPageName for every page, so the name is saved and restored. The
            // restored name is what the Size.xml class name below is built from.
            if (ph.IsAllPage)
            {
                List<string> currentPageFilePaths = new List<string>();
                FileHelper.GetSiteDirectoryEmptyFiles(AppConfig.SiteRoot, ref currentPageFilePaths);
                if (currentPageFilePaths.Count < 1)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
                    return false;
                }
                string tempPageName = ph.CurrentPageName;
                // This is the sequential private overload. ChanggeElementContentsThread is not
                // used on this path.
                ChanggeElementContents(areaCode, ph, currentPageFilePaths);
                ph.CurrentPageName = tempPageName;
            }
            else
            {
                ph.PageFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentTextContents, GetRegularExpressions(ph.CurrentIdentity, 0), ph.PageFileContents);
                ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 3), ph.PageStyleFileContents);
                ph.PageJScriptFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentJScriptContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 2), ph.PageJScriptFileContents);
            }
            Log.WriteLog("TimeSpace", "【102】整合创意资源图片尺寸xml" + areaCode.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            try
            {
                // Same as besId != -1. With no resource chosen, the size list is left as it is.
                if (besId.ToString() != "-1")
                {
                    string besDirName = string.Empty;
                    string srcSizeFile = string.Empty;
                    // Maps the area code to the folder that holds the resources' Size.xml files.
                    // For example, areaCode "n" with besId 12 gives <root>/Navigates, and then
                    // <root>/Navigates/12/Size.xml. A code not listed leaves besDirName empty.
                    // ThreadChanggeSizeXml uses the same mapping.
                    switch (areaCode.ToString())
                    {
                        case "h":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Heads"); break; }
                        case "n":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Navigates"); break; }
                        case "ba":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Banners"); break; }
                        case "c":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Contents"); break; }
                        case "b":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Bottoms"); break; }
                        case "bg":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Backgrounds"); break; }
                        case "m":
                            { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Marketings"); break; }
                    }
                    srcSizeFile = FileHelper.PathCombine(besDirName, besId.ToString() + "/Size.xml");
                    // The class name ties size entries to one area of one page: areaCode "ba" on
                    // page "/default.aspx" gives "ba_defaultaspx". ItemXmlMain first removes all
                    // entries with that class name, so applying a new resource replaces the old
                    // entries instead of adding to them.
                    ItemXmlMain(ph.SiteSizeXmlFilePath, srcSizeFile, areaCode + "_" + ph.CurrentPageName.Replace(".", "").Replace("/", ""));
                }
            }
            catch (Exception esx)
            {
                Log.WriteLog(AppConfig.LogToolBox, "合并图片尺寸异常", esx.ToString());
            }
            Log.WriteLog("TimeSpace", "【102】整合创意资源图片尺寸结束" + areaCode.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // The area's site-side image, script and flash folders are deleted before the resource
            // folders are copied in. Deleting first means files of the previous resource that the
            // new one lacks do not remain.
            string ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
            string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
            string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
            FileHelper.DelDirectory(ImageDirectory);
            FileHelper.DelDirectory(JScriptDirectory);
            FileHelper.DelDirectory(FlashDirectory);
            FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
            FileHelper.CopyDirectory(ph.CurrentJScriptDirectory, JScriptDirectory);
            FileHelper.CopyDirectory(ph.CurrentFlashDirectory, FlashDirectory);
            Log.WriteLog("TimeSpace", "【102】Copy资源花费时间" + areaCode.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // For a banner resource, a Logo.png shipped in the image folder is moved to the site
            // logo path. The existing logo is deleted first because File.Move fails when its
            // target exists. No try block surrounds this step, so an IO error leaves the method as
            // an exception.
            if (ph.currentEditArea == SiteEnum.CurrentEditArea.Banner)
            {
                string logoDirectory = FileHelper.PathCombine(ImageDirectory, "Logo.png");
                string rootLogoPath = AppConfig.SiteLogoRootPath;
                if (File.Exists(logoDirectory))
                {
                    if (File.Exists(rootLogoPath))
                    {
                        File.Delete(rootLogoPath);
                    }
                    File.Move(logoDirectory, rootLogoPath);
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Applies the area to the pages in three groups. The current page and main pages run on
        /// the calling thread. Up to 18 other pages, and then the rest, run on two background
        /// threads one after the other, as all groups share the same ph. The method returns only
        /// after both threads have ended.
        /// </summary>
        public void ChanggeElementContentsThread(string areaCode, ref FilePathHelperBase ph, List<string> list)
        {
            // Pages are sorted by lower-cased file name, so the match ignores case. The current
            // page joins list1 only when its lower-cased CurrentPageName equals the bare file
            // name. Example: 30 pages, 5 of them main pages, give 5, 18 and 7 entries.
            List<string> list1 = new List<string>();//当前页面及主要页面
            List<string> list2 = new List<string>();//前 18 个页面
            List<string> list3 = new List<string>();//剩下的页面
            string currentPageName = ph.CurrentPageName.ToLower();
            foreach (string path in list)
            {
                string fileName = Path.GetFileName(path).ToLower();
                // Fixed set of main page file names. A match here, or the current page, is
                // processed first on the calling thread.
                if (currentPageName == fileName || fileName == "index.aspx" || fileName == "news_complex.aspx" || fileName == "pro.aspx" || fileName == "case_complex.aspx" || fileName == "solution_complex.aspx" || fileName == "sv_complex.aspx" || fileName == "down_complex.aspx" || fileName == "recruitment.aspx" || fileName == "about_complex.aspx" || fileName == "contact.aspx")
                {
                    list1.Add(path);
                }
                else
                {
                    // The first 18 other pages in list order go to list2 and the rest to list3.
                    if (list2.Count < 18)
                        list2.Add(path);
                    else
                        list3.Add(path);
                }
            }

            // Each group gets its arguments as an untyped list in fixed positions: area code, the
            // shared ph, the page list, and the caller's HttpContext. The private overload reads
            // them back by index, so the order must not change. HttpContext.Current does not carry
            // over to a new Thread by itself, which is why it travels in the list.
            IList<object> objParameter = new List<object>();
            objParameter.Add(areaCode);
            objParameter.Add(ph);
            objParameter.Add(list1);
            objParameter.Add(System.Web.HttpContext.Current);
            // The first group runs on the calling thread before any worker thread starts.
            ChanggeElementContentsThread(objParameter);
            IList<object> objParameter1 = new List<object>();
            objParameter1.Add(areaCode);
            objParameter1.Add(ph);
            objParameter1.Add(list2);
            objParameter1.Add(System.Web.HttpContext.Current);
            // The anonymous method ignores its parameter and uses the captured objParameter1.
            // Start is called without an argument, so param0 is null.
            Thread ath1 = new Thread(delegate(object param0) { ChanggeElementContentsThread(objParameter1); });
            ath1.IsBackground = true;
            ath1.Start();
            // Join makes the second group finish before the third starts, so the two workers never
            // change the shared ph at the same time.
            ath1.Join();
            IList<object> objParameter3 = new List<object>();
            objParameter3.Add(areaCode);
            objParameter3.Add(ph);
            objParameter3.Add(list3);
            objParameter3.Add(System.Web.HttpContext.Current);
            Thread ath3 = new Thread(delegate(object param0) { ChanggeElementContentsThread(objParameter3); });
            ath3.IsBackground = true;
            ath3.Start();

            //待ath3 线程和 ath1 线程结束之后执行
            while (ath3.IsAlive || ath1.IsAlive)
            {
            }
        }
        private void ChanggeElementContentsThread(object objParameter)
        {
            try
            {
                // The argument is unpacked by position: 0 area code, 1 ph, 2 page paths, 3
                // HttpContext, matching the lists built by the public overload. Any exception,
                // from this unpacking or from a page, is caught below without logging and ends
                // work on the rest of this group.
                IList<object> list = objParameter as List<object>;
                string areaCode = (string)list[0];
                FilePathHelperBase ph = list[1] as FilePathHelperBase;
                List<string> currentPageFilePaths = list[2] as List<string>;
                // Set on this thread so that code running here sees the caller's request context.
                System.Web.HttpContext.Current = list[3] as System.Web.HttpContext;

                string params0 = string.Empty;
                // Pages run in list order and share one ph, so this loop must not run for two
                // groups at once.
                for (int i = 0; i < currentPageFilePaths.Count; i++)
                {
                    params0 = currentPageFilePaths[i];
                    // The page name is the full path with the site root text removed. For example,
                    // root C:\site and path C:\site\about.aspx give \about.aspx. CurrentPageName
                    // and PageFilePath are both set before any contents are read or assigned for
                    // this page.
                    ph.CurrentPageName = currentPageFilePaths[i].Replace(AppConfig.SiteRoot, "");
                    ph.PageFilePath = currentPageFilePaths[i];
                    // The same three splices as the single-page branch of ChanggeElementContents:
                    // markup by identity comments, CSS by the type 3 pattern, and script by the
                    // type 2 pattern.
                    ph.PageFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentTextContents, GetRegularExpressions(ph.CurrentIdentity, 0), ph.PageFileContents);
                    ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 3), ph.PageStyleFileContents);
                    ph.PageJScriptFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentJScriptContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 2), ph.PageJScriptFileContents);

                    // IsAllPage is false while this page's image, script and flash folder paths
                    // are built and deleted. It is set back to true before the next page.
                    ph.IsAllPage = false;
                    string ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                    string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
                    string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
                    FileHelper.DelDirectory(ImageDirectory);
                    FileHelper.DelDirectory(JScriptDirectory);
                    FileHelper.DelDirectory(FlashDirectory);
                    ph.IsAllPage = true;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 应用创意资源
        /// </summary>
        /// <param name="areaCode">应用板块</param>
        /// <param name="ph">路径帮助对象</param>
        /// <param name="list">页面目录集合</param>
        private void ChanggeElementContents(string areaCode, FilePathHelperBase ph, List<string> list)
        {
            // Sequential form of the per-page loop in the private ChanggeElementContentsThread,
            // with the same name derivation, splices and folder deletes. It has no exception
            // handling, so the first failing page stops the loop and the error reaches
            // ChanggeElementContents.
            foreach (string currentPageFilePath in list)
            {
                ph.CurrentPageName = currentPageFilePath.Replace(AppConfig.SiteRoot, "");
                ph.PageFilePath = currentPageFilePath;
                ph.PageFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentTextContents, GetRegularExpressions(ph.CurrentIdentity, 0), ph.PageFileContents);
                ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 3), ph.PageStyleFileContents);
                ph.PageJScriptFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentJScriptContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 2), ph.PageJScriptFileContents);
                // IsAllPage is false while this page's folder paths are built and deleted, then
                // set back to true. After this loop, ChanggeElementContents deletes and copies the
                // folders once more with IsAllPage true.
                ph.IsAllPage = false;

                string ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
                string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
                FileHelper.DelDirectory(ImageDirectory);
                FileHelper.DelDirectory(JScriptDirectory);
                FileHelper.DelDirectory(FlashDirectory);
                ph.IsAllPage = true;
            }
        }
        /// <summary>
        /// 修改背景风格
        /// </summary>
        /// <param name="backgroundId">背景风格Id</param>
        /// <param name="isAllPage">是否整站应用</param>
        /// <param name="isDownload">是否下载</param>
        /// <returns>bool</returns>
        private bool ChanggeBackgroundContents(int backgroundId, bool isAllPage, bool isDownload)
        {
            // Uses its own helper with area code "bg" instead of the caller's. Only the image
            // folder is replaced, once, before any page is touched. Script and flash folders and
            // the Size.xml merge are not handled for this area.
            FilePathHelperBase ph = new FilePathHelperBase();
            ph.CurrentEditId = backgroundId;
            ph.CurrentEditAreaCode = "bg";
            ph.IsAllPage = isAllPage;
            // After a download, the helper's resource root is set to the site root, where the zip
            // was unpacked.
            if (isDownload)
            {
                ph.BesRootDirectory = AppConfig.SiteRoot;
            }
            string ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
            FileHelper.DelDirectory(ImageDirectory);
            FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
            if (isAllPage)
            {
                List<string> currentPageFilePaths = new List<string>();
                FileHelper.GetSiteDirectoryEmptyFiles(AppConfig.SiteRoot, ref currentPageFilePaths);
                if (currentPageFilePaths.Count < 1)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
                    return false;
                }
                foreach (string currentPageFilePath in currentPageFilePaths)
                {
                    ph.CurrentPageName = currentPageFilePath.Replace(AppConfig.SiteRoot, "");
                    ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions("ea_bg", 3), ph.PageStyleFileContents);
                    ph.PageFilePath = currentPageFilePath;
                    ph.PageFileContents = ph.PageFileContents;
                }
                return true;
            }
            // Single page: the same CSS splice for the current page, then the page markup is
            // assigned back unchanged.
            ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions("ea_bg", 3), ph.PageStyleFileContents);
            ph.PageFileContents = ph.PageFileContents;
            return true;
        }
        private string ClearContentsImgCache(string contents)
        {
            // Captures the src value of each img tag, quoted with either quote kind. Only .jpg,
            // .gif, .png and .jpge paths get a yyyyMMddHHmmss time query. A src that already
            // carries a query string gets an extension such as ".png?d=..." from
            // Path.GetExtension, so it is left as it is.
            string pattern = @"<img[^>]+src\s*=\s*['""]([^'""]+)['""][^>]*>";
            Regex re = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            MatchCollection matches = re.Matches(contents);
            if (matches.Count > 0)
            {
                foreach (Match m in matches)
                {
                    if (m.Groups.Count > 1)
                    {
                        string imgPath = m.Groups[1].ToString();
                        string imgExtension = Path.GetExtension(imgPath).ToLower();
                        if (imgExtension == ".jpg" || imgExtension == ".gif" || imgExtension == ".png" || imgExtension == ".jpge")
                        {
                            // string.Replace changes every occurrence of that path in the whole
                            // text, not only the matched tag.
                            contents = contents.Replace(m.Groups[1].ToString(), (m.Groups[1].ToString() + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss")));
                        }
                    }
                }
            }
            return contents;
        }

        /// <summary>
        /// 设置网站创意资源
        /// </summary> 
        /// <returns>bool</returns>
        public bool ChanggeSiteCreative()
        {
            // The site id comes from the current-site cookie and is -1 when the cookie is missing
            // or not a number. GetSkinDefaultResources must return at least two tables for
            // BuildSitePages to run. Anything less is logged and gives false.
            long siteId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号)), -1);
            Log.WriteLog("TimeSpace", "【102】更换风格创意通讯获取所有页面的参数", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            DataSet ds = Utility.GetSkinDefaultResources(siteId);
            Log.WriteLog("TimeSpace", "【102】更换风格创意通讯获取所有页面的参数结束", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if (ds == null || ds.Tables.Count < 2)
            {
                Log.WriteLog(AppConfig.LogToolBox, "changge site creative error", "更换风格创意失败，MessageClient获取云端数据为null");
                return false;
            }
            return BuildSitePages(ds);
        }
        /// <summary>
        /// 创建未构建的页面
        /// </summary>
        /// <param name="resource_id"></param>
        /// <returns></returns>
        public bool CreateUnbuiltPages(long resource_id)
        {
            // Returns true when there is nothing to build (no data set or no tables). Returns
            // false when the page or creatives table is missing or has no rows. Only a complete
            // set reaches BuildSitePages.
            long siteId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号)), -1);
            DataSet ds = Utility.GetSiteUnbuiltPages(siteId, resource_id);
            if (ds == null || ds.Tables.Count < 1)
            {
                return true;
            }
            DataTable dtPage = ds.Tables["page"];
            DataTable dtCreatives = ds.Tables["creatives"];
            if (dtPage == null || dtCreatives == null)
            {
                Log.WriteLog(AppConfig.LogDebug, "GetSiteUnbuiltPages", "获取未构建的页面配置为空");
                return false;
            }
            if (dtPage.Rows.Count < 1 || dtCreatives.Rows.Count < 1)
            {
                return false;
            }

            return BuildSitePages(ds);

        }

        /// <summary>
        /// 构建页面
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public bool BuildSitePages(DataSet ds)
        {
            // Expects a "page" table with one row per page (name, page_id, seven area ids and
            // seven area zip URLs) and a "creatives" table whose first row holds the shared style
            // and javascript. Fewer than two tables gives true with nothing built. Callers must
            // supply both named tables and at least one creatives row.
            if (ds == null || ds.Tables.Count < 2)
            {
                return true;
            }
            DataTable dt = ds.Tables["page"];
            DataTable dtCreatives = ds.Tables["creatives"];
            // The publish cookie decides between downloading resource zips and reading resources
            // where they already are.
            bool isRelease = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点是否已发布)) == "1";
            string zipFilePath = string.Empty;
            string siteRootDirectory = string.Empty;
            string errorDescription = string.Empty;
            string pageId = string.Empty;
            // Shared style and script come from the first creatives row only.
            string publicStyleCode = dtCreatives.Rows[0]["style"].ToString();
            string publicJScriptCode = dtCreatives.Rows[0]["javascript"].ToString();
            bool running = true;
            string ResourceSizeXmlPath = string.Empty;
            // Published site: each distinct non-empty zip URL of the pages is downloaded at most
            // once, skipping URLs that end in "-1.zip". The zips are then unpacked into the site
            // root. A download that still fails after four tries, or any failed unzip, ends the
            // rebuild with false before any page is written.
            if (isRelease)
            {
                ResourceSizeXmlPath = AppConfig.ReleasedImgSizeXmlPath;
                ArrayList arrayhttpDownLoadedUrl = new ArrayList();
                ArrayList arrayDownLoadedZip = new ArrayList();
                foreach (DataRow dr in dt.Rows)
                {
                    string headUrl = dr["head_url"].ToString();
                    string navigateUrl = dr["navigate_url"].ToString();
                    string bannerUrl = dr["banner_url"].ToString();
                    string contentUrl = dr["content_url"].ToString();
                    string bottomUrl = dr["bottom_url"].ToString();
                    string backgroundUrl = dr["background_url"].ToString();
                    string marketingUrl = dr["marketing_url"].ToString();
                    string[] httpDownLoadUrls = new string[] { headUrl, navigateUrl, bannerUrl, contentUrl, bottomUrl, backgroundUrl, marketingUrl };
                    foreach (string url in httpDownLoadUrls)
                    {
                        // The URL list works as a set, so a zip shared by several pages or areas
                        // is fetched once. A URL that failed is also in the list, so it is not
                        // tried again for later rows.
                        if (!url.ToLower().EndsWith("-1.zip") && !string.IsNullOrEmpty(url) && !arrayhttpDownLoadedUrl.Contains(url))
                        {
                            arrayhttpDownLoadedUrl.Add(url);
                            // One first try plus three retries, 200 ms apart. After the fourth
                            // failure, break leaves only this row's URL loop; later rows are still
                            // downloaded before the running flag is checked.
                            if (!Utility.HttpDownLoad(url, ref zipFilePath, ref errorDescription))
                            {
                                //休息 200 毫秒之后再试一次
                                //为了确保下载成功，如果下载失败，再尝试再次下载，最多尝试 3 次。
                                Thread.Sleep(200);
                                if (!Utility.HttpDownLoad(url, ref zipFilePath, ref errorDescription))
                                {
                                    Thread.Sleep(200);
                                    if (!Utility.HttpDownLoad(url, ref zipFilePath, ref errorDescription))
                                    {
                                        Thread.Sleep(200);
                                        if (!Utility.HttpDownLoad(url, ref zipFilePath, ref errorDescription))
                                        {
                                            Log.WriteLog(AppConfig.LogToolBox, "HttpDownLoad 错误", "下载地址：" + url + "，错误描述：" + errorDescription);
                                            running = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            // zipFilePath is reused across calls and holds the path HttpDownLoad
                            // returned for this URL.
                            arrayDownLoadedZip.Add(zipFilePath);
                        }
                    }
                }
                if (!running)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "资源下载错误", "下载或解压失败，更换失败。");
                    return false;
                }
                siteRootDirectory = AppConfig.SiteRoot;
                // Zips are unpacked in download order, and the first failure stops the loop.
                for (int i = 0; i < arrayDownLoadedZip.Count; i++)
                {
                    if (!Utility.UnZip(arrayDownLoadedZip[i].ToString(), siteRootDirectory, true))
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "UnZipError", "Zip：" + arrayDownLoadedZip[i] + "，解压错误，请查看其他日志");
                        running = false;
                        break;
                    }
                }
                if (!running)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "UnZipError", "下载文件后解压错误，请查看其他日志");
                    return false;
                }
            }
            else
            {
                ResourceSizeXmlPath = "D:\\wwwroot\\bes.seldatro\\bes";
            }
            {
                // The site's Config/Size.xml is removed before pages are rebuilt. The background
                // thread at the end deletes ph.SiteSizeXmlFilePath as well and fills it again from
                // the resources of each page.
                string siteSizeXmlFile = FileHelper.PathCombine(AppConfig.SiteRoot, "Config/Size.xml");
                if (File.Exists(siteSizeXmlFile))
                {
                    File.Delete(siteSizeXmlFile);
                }
                Log.WriteLog("TimeSpace", "【102】旧逻辑执行页面更新开始", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // Each page row gets a fresh helper. Area ids that are empty or not numbers become
                // -1. For each area, the helper is switched to it, and the area's markup, CSS and
                // script are kept by index for the template builders.
                foreach (DataRow dr in dt.Rows)
                {
                    string pageName = dr["name"].ToString();
                    pageId = dr["page_id"].ToString();

                    FilePathHelperBase ph = new FilePathHelperBase();
                    ph.CurrentPageName = pageName;
                    if (isRelease)
                    {
                        ph.BesRootDirectory = AppConfig.SiteRoot;
                    }
                    int intHead = Shove._Convert.StrToInt(dr["head"].ToString(), -1);
                    int intNavigate = Shove._Convert.StrToInt(dr["navigate"].ToString(), -1);
                    int intBanner = Shove._Convert.StrToInt(dr["banner"].ToString(), -1);
                    int intContent = Shove._Convert.StrToInt(dr["content"].ToString(), -1);
                    int intBottom = Shove._Convert.StrToInt(dr["bottom"].ToString(), -1);
                    int intBackground = Shove._Convert.StrToInt(dr["background"].ToString(), -1);
                    int intMarketing = Shove._Convert.StrToInt(dr["marketing"].ToString(), -1);
                    // besIds and areaCodes line up by index, and the template builders use the
                    // same order: index 0 is the head, 1 the navigation, 2 the banner and 5 the
                    // background.
                    int[] besIds = new int[] { intHead, intNavigate, intBanner, intContent, intBottom, intBackground, intMarketing };
                    string[] areaCodes = new string[] { "h", "n", "ba", "c", "b", "bg", "m" };
                    string[] tempStyles = new string[7];
                    string[] tempScripts = new string[7];
                    string[] tempContents = new string[7];
                    for (int i = 0; i < besIds.Length; i++)
                    {
                        ph.CurrentEditId = besIds[i];
                        ph.CurrentEditAreaCode = areaCodes[i];
                        tempContents[i] = ph.CurrentTextContents;
                        tempStyles[i] = ph.CurrentStyleContents;
                        tempScripts[i] = ph.CurrentJScriptContents;
                        string ImageDirectory = string.Empty;
                        // Index 5 is the background, so only its image folder is replaced. Other
                        // areas replace the image, script and flash folders. A banner also moves
                        // its Logo.png to the site logo path, logging file errors instead of
                        // throwing them.
                        if (i == 5)
                        {
                            ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                            FileHelper.DelDirectory(ImageDirectory);
                            FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
                        }
                        else
                        {
                            ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                            string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
                            string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
                            FileHelper.DelDirectory(ImageDirectory);
                            FileHelper.DelDirectory(JScriptDirectory);
                            FileHelper.DelDirectory(FlashDirectory);
                            FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
                            FileHelper.CopyDirectory(ph.CurrentJScriptDirectory, JScriptDirectory);
                            FileHelper.CopyDirectory(ph.CurrentFlashDirectory, FlashDirectory);
                            if (ph.currentEditArea == SiteEnum.CurrentEditArea.Banner)
                            {
                                string logoDirectory = FileHelper.PathCombine(ImageDirectory, "Logo.png");
                                string rootLogoPath = AppConfig.SiteLogoRootPath;
                                if (File.Exists(logoDirectory))
                                {
                                    try
                                    {
                                        if (File.Exists(rootLogoPath))
                                        {
                                            File.Delete(rootLogoPath);
                                        }
                                        File.Move(logoDirectory, rootLogoPath);
                                    }
                                    catch (Exception exFile)
                                    {
                                        Log.WriteLog(AppConfig.LogToolBox, "文件操作错误。", exFile.ToString());
                                    }
                                }
                            }
                        }
                    }
                    // The builders change the entries of the arrays they receive, so these arrays
                    // are not used again after these calls.
                    ph.PageFileContents = BuildTemplatePage(pageName, tempContents, pageId);
                    ph.PageStyleFileContents = BuildTemplateStyle(pageName, publicStyleCode, tempStyles);
                    ph.PageJScriptFileContents = BuildTemplateJScript(pageName, publicJScriptCode, tempScripts);
                }
                Log.WriteLog("TimeSpace", "【102】旧逻辑执行页面更新结束", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // The Size.xml merge runs on a background thread with the page table and resource
                // root captured, and the method returns true right away. The size file can
                // therefore still be changing after this method returns, and errors in that thread
                // do not reach the caller.
                Thread at = new Thread(delegate(object param0)
                {
                    ThreadChanggeSizeXml(dt, ResourceSizeXmlPath);
                });
                at.IsBackground = true;
                at.Start();
                return true;
            }
        }
        /// <summary>
        /// Rebuilds the site's size list from scratch. The file is deleted first. Then, for each
        /// page row and each area whose id is not -1, the resource's Size.xml is merged under the
        /// class name "&lt;code&gt;_&lt;page name without dots and slashes&gt;". Example: page
        /// "news.aspx" with head id 7 reads Heads/7/Size.xml under the resource root into class
        /// "h_newsaspx". Each merge has its own try, so one bad resource only logs and the rest go
        /// on.
        /// </summary>
        private void ThreadChanggeSizeXml(DataTable dt, string ResourceSizeXmlPath)
        {
            FilePathHelperBase ph = new FilePathHelperBase();
            string pageName = string.Empty;
            if (File.Exists(ph.SiteSizeXmlFilePath))
            {
                File.Delete(ph.SiteSizeXmlFilePath);
            }
            foreach (DataRow dr in dt.Rows)
            {
                pageName = dr["name"].ToString();
                int intHead = Shove._Convert.StrToInt(dr["head"].ToString(), -1);
                int intNavigate = Shove._Convert.StrToInt(dr["navigate"].ToString(), -1);
                int intBanner = Shove._Convert.StrToInt(dr["banner"].ToString(), -1);
                int intContent = Shove._Convert.StrToInt(dr["content"].ToString(), -1);
                int intBottom = Shove._Convert.StrToInt(dr["bottom"].ToString(), -1);
                int intBackground = Shove._Convert.StrToInt(dr["background"].ToString(), -1);
                int intMarketing = Shove._Convert.StrToInt(dr["marketing"].ToString(), -1);
                int[] besIds = new int[] { intHead, intNavigate, intBanner, intContent, intBottom, intBackground, intMarketing };
                string[] areaCodes = new string[] { "h", "n", "ba", "c", "b", "bg", "m" };

                for (int i = 0; i < besIds.Length; i++)
                {
                    try
                    {
                        if (besIds[i].ToString() != "-1")
                        {
                            string besDirName = string.Empty;
                            string srcSizeFile = string.Empty;
                            switch (areaCodes[i].ToString())
                            {
                                case "h": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Heads"); break; }
                                case "n": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Navigates"); break; }
                                case "ba": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Banners"); break; }
                                case "c": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Contents"); break; }
                                case "b": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Bottoms"); break; }
                                case "bg": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Backgrounds"); break; }
                                case "m": { besDirName = FileHelper.PathCombine(ResourceSizeXmlPath, "Marketings"); break; }
                            }
                            srcSizeFile = FileHelper.PathCombine(besDirName, besIds[i].ToString() + "/Size.xml");
                            ItemXmlMain(ph.SiteSizeXmlFilePath, srcSizeFile, areaCodes[i] + "_" + pageName.Replace(".", "").Replace("/", ""));
                        }
                    }
                    catch (Exception esx)
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "合并图片尺寸异常", esx.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// 线程执行页面更新
        /// </summary> 
        /// <param name="objParameter">参数集合（是否发布、页面表、公用样式、公用脚本、HttpContext）</param>
        public void ThreadUpdatePageContent(object objParameter)
        {
            // The same per-page build as the page loop of BuildSitePages, written for a worker
            // thread, with these differences: it downloads nothing, passes the head and banner
            // markup through ClearContentsImgCache, does not move the banner logo, and pauses 20
            // ms after each page. It also catches the error of a failing page, so the next page
            // still runs.
            try
            {
                if (objParameter == null)
                {
                    return;
                }
                // The argument list is read by position: 0 publish flag, 1 page table, 2 shared
                // style, 3 shared script, 4 HttpContext. A list built in another order fails the
                // casts and ends up in the outer catch.
                IList<object> list = objParameter as List<object>;
                bool isRelease = (bool)list[0];
                DataTable dt = (DataTable)list[1];
                string publicStyleCode = (string)list[2];
                string publicJScriptCode = (string)list[3];
                // Set on this thread so that code running here sees the caller's request context.
                System.Web.HttpContext.Current = list[4] as System.Web.HttpContext;
                string pageName = string.Empty;
                string pageId = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    try
                    {
                        pageName = dt.Rows[i]["name"].ToString();
                        pageId = dt.Rows[i]["page_id"].ToString();
                        FilePathHelperBase ph = new FilePathHelperBase();
                        ph.CurrentPageName = pageName;
                        if (isRelease)
                        {
                            ph.BesRootDirectory = AppConfig.SiteRoot;
                        }
                        int intHead = Shove._Convert.StrToInt(dt.Rows[i]["head"].ToString(), -1);
                        int intNavigate = Shove._Convert.StrToInt(dt.Rows[i]["navigate"].ToString(), -1);
                        int intBanner = Shove._Convert.StrToInt(dt.Rows[i]["banner"].ToString(), -1);
                        int intContent = Shove._Convert.StrToInt(dt.Rows[i]["content"].ToString(), -1);
                        int intBottom = Shove._Convert.StrToInt(dt.Rows[i]["bottom"].ToString(), -1);
                        int intBackground = Shove._Convert.StrToInt(dt.Rows[i]["background"].ToString(), -1);
                        int intMarketing = Shove._Convert.StrToInt(dt.Rows[i]["marketing"].ToString(), -1);
                        int[] besIds = new int[] { intHead, intNavigate, intBanner, intContent, intBottom, intBackground, intMarketing };
                        string[] areaCodes = new string[] { "h", "n", "ba", "c", "b", "bg", "m" };
                        string[] tempStyles = new string[7];
                        string[] tempScripts = new string[7];
                        string[] tempContents = new string[7];
                        for (int j = 0; j < besIds.Length; j++)
                        {
                            ph.CurrentEditId = besIds[j];
                            ph.CurrentEditAreaCode = areaCodes[j];
                            // Only the head (index 0) and banner (index 2) markup gets time
                            // queries on its image paths.
                            if (j == 0 || j == 2)
                            {
                                tempContents[j] = ClearContentsImgCache(ph.CurrentTextContents);
                            }
                            else
                            {
                                tempContents[j] = ph.CurrentTextContents;
                            }
                            tempStyles[j] = ph.CurrentStyleContents;
                            tempScripts[j] = ph.CurrentJScriptContents;
                            string ImageDirectory = string.Empty;
                            // Index 5, the background, replaces only its image folder, as in
                            // BuildSitePages.
                            if (j == 5)
                            {
                                ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                                FileHelper.DelDirectory(ImageDirectory);
                                FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
                            }
                            else
                            {
                                ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                                string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
                                string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
                                FileHelper.DelDirectory(ImageDirectory);
                                FileHelper.DelDirectory(JScriptDirectory);
                                FileHelper.DelDirectory(FlashDirectory);
                                FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
                                FileHelper.CopyDirectory(ph.CurrentJScriptDirectory, JScriptDirectory);
                                FileHelper.CopyDirectory(ph.CurrentFlashDirectory, FlashDirectory);
                            }
                        }
                        ph.PageFileContents = BuildTemplatePage(pageName, tempContents, pageId);
                        ph.PageStyleFileContents = BuildTemplateStyle(pageName, publicStyleCode, tempStyles);
                        ph.PageJScriptFileContents = BuildTemplateJScript(pageName, publicJScriptCode, tempScripts);
                        Thread.Sleep(20);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                new Exception(ex.ToString());
            }
        }
        #region [ 替换风格创意资源 2012-11-26 ]
        /// <summary>
        /// 替换风格创意资源
        /// </summary> 
        /// <param name="besId">资源ID</param>
        /// <param name="areaCode">应用板块</param>
        /// <param name="isAllPage">是否应用整站</param>
        /// <param name="changgeErrorResouceIdentity">异常资源标签，“,”号分割</param>
        /// <returns></returns>
        public bool ChanggeElementContents(int besId, string areaCode, bool isAllPage, string changgeErrorResouceIdentity)
        {
            // Variant that can re-apply only chosen blocks. changgeErrorResouceIdentity is a
            // comma-separated list of tags; for each tag, the block from <!--tag--> to
            // <!--end_tag--> is copied from the resource into the page. With a list, the asset
            // folders are not touched. Without one, it runs like the three-argument overload but
            // without the BannerLead handling and the Size.xml merge. Here a download or unzip
            // failure returns false.
            FilePathHelperBase ph = new FilePathHelperBase();
            ph.CurrentEditId = besId;
            ph.CurrentEditAreaCode = areaCode;
            ph.IsAllPage = isAllPage;
            Log.WriteLog(AppConfig.LogToolBox, "系统错误。", "不支持异步更换风格创意");
            bool bln = false;
            bool isDownLoad = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点是否已发布)) == "1";
            if (isDownLoad && !string.IsNullOrEmpty(besDownLoadUrl))
            {
                string siteRootDirectory = AppConfig.SiteRoot;
                string zipFilePath = string.Empty;
                string errorDescription = string.Empty;
                if (!Utility.HttpDownLoad(besDownLoadUrl, ref zipFilePath, ref errorDescription))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "HttpDownLoad 错误", "下载地址：" + besDownLoadUrl + "，错误描述：" + errorDescription);
                    return false;
                }
                if (!Utility.UnZip(zipFilePath, siteRootDirectory, true))
                {
                    Log.WriteLog(AppConfig.LogToolBox, "UnZip 错误", "文件路径：" + zipFilePath + "，解压目录：" + siteRootDirectory);
                    return false;
                }
                bln = true;
                ph.BesRootDirectory = siteRootDirectory;
            }
            // Background is checked before Creative, so a background id still works here, while a
            // Creative change is logged and refused.
            if (ph.currentEditArea == SiteEnum.CurrentEditArea.Background) { return ChanggeBackgroundContents(besId, isAllPage, bln); }
            if (ph.currentEditArea == SiteEnum.CurrentEditArea.Creative)
            {
                Log.WriteLog(AppConfig.LogToolBox, "系统错误。", "不支持异步更换风格创意");
                return false;
            }
            // Whole site goes through ChangePagePath, which applies the same tag rules page by
            // page. CurrentPageName is saved and restored around it, as in the three-argument
            // overload.
            if (ph.IsAllPage)
            {
                List<string> currentPageFilePaths = new List<string>();
                FileHelper.GetSiteDirectoryEmptyFiles(AppConfig.SiteRoot, ref currentPageFilePaths);
                if (currentPageFilePaths.Count < 1)
                {
                    Log.WriteLog(AppConfig.LogToolBox, "获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
                    return false;
                }
                string tempPageName = ph.CurrentPageName;
                ChangePagePath(areaCode, changgeErrorResouceIdentity, ph, currentPageFilePaths);
                ph.CurrentPageName = tempPageName;
            }
            else
            {
                if (string.IsNullOrEmpty(changgeErrorResouceIdentity)) { ph.PageFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentTextContents, GetRegularExpressions(ph.CurrentIdentity, 0), ph.PageFileContents); }
                else
                {
                    // Tag mode for one page: ChangeTempldenity applies the tags in list order to a
                    // copy of the page markup. The copy is written back only when both the
                    // resource markup and the result are non-empty; otherwise the method returns
                    // false.
                    string[] tempIdenity = changgeErrorResouceIdentity.Split(',');
                    Match match = null;
                    Regex regex = null;
                    string currentText = ph.CurrentTextContents;
                    string pageText = ph.PageFileContents;
                    {
                        ChangeTempldenity(changgeErrorResouceIdentity, tempIdenity, match, regex, currentText, ref pageText);
                        if (string.IsNullOrEmpty(currentText) || string.IsNullOrEmpty(pageText))
                        {
                            Log.WriteLog(AppConfig.LogToolBox, "异步更新站点标签内容失败", "未找到\"" + changgeErrorResouceIdentity + "\"，程序终止。");
                            return false;
                        }
                        ph.PageFileContents = pageText;
                    }
                }
                ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 3), ph.PageStyleFileContents);
                ph.PageJScriptFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentJScriptContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 2), ph.PageJScriptFileContents);
            }
            // In tag mode the asset folders are left as they are and the method ends here.
            if (!string.IsNullOrEmpty(changgeErrorResouceIdentity)) { return true; }
            // Full mode replaces the area's folders as in the three-argument overload, but without
            // the banner logo move.
            string ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
            string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
            string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
            FileHelper.DelDirectory(ImageDirectory);
            FileHelper.DelDirectory(JScriptDirectory);
            FileHelper.DelDirectory(FlashDirectory);
            FileHelper.CopyDirectory(ph.CurrentImagesDirectory, ImageDirectory);
            FileHelper.CopyDirectory(ph.CurrentJScriptDirectory, JScriptDirectory);
            FileHelper.CopyDirectory(ph.CurrentFlashDirectory, FlashDirectory);
            return true;
        }

        /// <summary>
        /// For each tag, the first type 1 block found in besText replaces every matching block in
        /// pageText; for example, tags "ea_c_1,ea_c_2" make two passes. A tag missing from besText
        /// is logged and skipped. A replace that throws is also logged and skipped, so pageText
        /// keeps whatever the earlier tags produced. The match and regex parameters only serve as
        /// local variables.
        /// </summary>
        private void ChangeTempldenity(string changgeErrorResouceIdentity, string[] tempIdenity, Match match, Regex regex, string besText, ref string pageText)
        {
            foreach (string strTag in tempIdenity)
            {
                string regularExpressions = GetRegularExpressions(strTag, 1);
                string sourceText = string.Empty;
                string tempText = string.Empty;
                regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                match = regex.Match(besText);
                if (match.Success) { sourceText = match.Value; }
                if (string.IsNullOrEmpty(sourceText)) { Log.WriteLog(AppConfig.LogToolBox, "异步更新站点标签内容失败", "未找到\"" + changgeErrorResouceIdentity + "\"，程序跳出。"); continue; }
                regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                // sourceText is used as a Regex replacement pattern, so substitution sequences
                // such as $1 or $& inside it are expanded instead of copied literally.
                try { pageText = regex.Replace(pageText, sourceText); }
                catch (Exception ex) { Log.WriteLog(AppConfig.LogToolBox, "异步更新站点标签内容失败", "\"" + changgeErrorResouceIdentity + "\"替换出现异常，Exception:" + ex.ToString()); continue; }
            }
        }

        /// <summary>
        /// Whole-site form of the tag mode. For each page it sets the page name and path, splices
        /// the markup (the whole area or per tag, with the same rules as ChangeTempldenity), then
        /// splices the CSS and script. A page whose resource markup or result is empty is logged
        /// and skipped, CSS and script included.
        /// </summary>
        private void ChangePagePath(string areaCode, string changgeErrorResouceIdentity, FilePathHelperBase ph, List<string> list)
        {
            foreach (string currentPageFilePath in list)
            {
                ph.CurrentPageName = currentPageFilePath.Replace(AppConfig.SiteRoot, "");
                ph.PageFilePath = currentPageFilePath;
                if (string.IsNullOrEmpty(changgeErrorResouceIdentity)) { ph.PageFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentTextContents, GetRegularExpressions(ph.CurrentIdentity, 0), ph.PageFileContents); }
                else
                {
                    string[] tempIdenity = changgeErrorResouceIdentity.Split(',');
                    Match match = null;
                    Regex regex = null;
                    string currentText = ph.CurrentTextContents;
                    string pageText = ph.PageFileContents;
                    foreach (string strTag in tempIdenity)
                    {
                        string regularExpressions = GetRegularExpressions(strTag, 1);
                        string sourceText = string.Empty;
                        string tempText = string.Empty;
                        regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                        match = regex.Match(currentText);
                        if (match.Success) { sourceText = match.Value; }
                        if (string.IsNullOrEmpty(sourceText)) { Log.WriteLog(AppConfig.LogToolBox, "异步更新站点标签内容失败", "未找到\"" + changgeErrorResouceIdentity + "\"，程序跳出。"); continue; }
                        regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                        try { pageText = regex.Replace(pageText, sourceText); }
                        catch (Exception ex) { Log.WriteLog(AppConfig.LogToolBox, "异步更新站点标签内容失败", "\"" + changgeErrorResouceIdentity + "\"替换出现异常，Exception:" + ex.ToString()); continue; }
                    }

                    if (string.IsNullOrEmpty(currentText) || string.IsNullOrEmpty(pageText))
                    {
                        Log.WriteLog(AppConfig.LogToolBox, "异步更新站点标签内容失败", "未找到\"" + changgeErrorResouceIdentity + "\"，程序跳出。");
                        continue;
                    }
                    ph.PageFileContents = pageText;
                }
                ph.PageStyleFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentStyleContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 3), ph.PageStyleFileContents);
                ph.PageJScriptFileContents = FileHelper.ReplaceStringByPattern(ph.CurrentJScriptContents, GetRegularExpressions(string.Format("ea_{0}", areaCode), 2), ph.PageJScriptFileContents);
                // In tag mode the folders are not touched. In full mode the page's folders are
                // deleted with IsAllPage false, as in the private ChanggeElementContents.
                if (!string.IsNullOrEmpty(changgeErrorResouceIdentity)) { continue; }
                ph.IsAllPage = false;
                string ImageDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteImageDirectory);
                string JScriptDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteJScriptDirectory);
                string FlashDirectory = FileHelper.PathCombine(AppConfig.SiteRoot, ph.CurrentSiteFlashDirectory);
                FileHelper.DelDirectory(ImageDirectory);
                FileHelper.DelDirectory(JScriptDirectory);
                FileHelper.DelDirectory(FlashDirectory);
                ph.IsAllPage = true;
            }
        }
        #endregion

        #region 创意资源构建
        #region 构建HTML
        /// <summary>
        /// 通过区域包括Logo、栏目、Banner、幻灯片、内容、版权等信息构建页面文本
        /// </summary>
        /// <param name="pageName">页面名称</param>
        /// <param name="contents">区域包括Logo、栏目、Banner、幻灯片、内容、版权等信息</param>
        /// <returns>页面文本</returns>
        public string BuildTemplatePage(string pageName, string[] contents, string pageId)
        {
            // Returns an empty string when the page template is empty. Otherwise the navigation
            // markup is spliced into the head in place of its ea_n block, each area is wrapped in
            // its <!--ea_x--> markers, and the template is filled by position.
            if (string.IsNullOrEmpty(Utility.TemplatePageContents))
            {
                Log.WriteLog(AppConfig.LogToolBox, "获取空模版内容失败", "空模版文件内容为空，路径：" + AppConfig.TemplatePageRootPath);
                return "";
            }
            FilePathHelperBase pathHelper = new FilePathHelperBase();
            pathHelper.CurrentPageName = pageName;
            pageName = string.Format("{0}_body", pathHelper.WithoutExtension);

            // The navigation is merged before the wrapping loop, so it goes into the head
            // unwrapped, with a leading line break.
            contents[0] = FileHelper.ReplaceStringByPattern("\r\n" + contents[1], GetRegularExpressions("ea_n", 0), contents[0]);
            string[] areaIdentity = new string[] { "<!--ea_h-->", "<!--ea_n-->", "<!--ea_ba-->", "<!--ea_c-->", "<!--ea_b-->", "<!--ea_bg-->", "<!--ea_m-->" };
            string[] areaIdentityTag = new string[] { @"<div id=""ea_h""></div>", @"<div id=""ea_n""></div>", @"<div id=""ea_ba""></div>", @"<div id=""ea_c""></div>", @"<div id=""ea_b""></div>", @"<div id=""ea_bg""></div>", @"<div id=""ea_m""></div>" };
            // contents needs seven non-null entries, indexes 0 to 6. A blank entry becomes an
            // empty marker pair around an empty div; for example, index 3 gives <!--ea_c--><div
            // id="ea_c"></div><!--ea_c-->. Other entries get the opening marker if they do not
            // start with it and the closing marker if they do not end with it. Text that is only
            // the marker also gets a second one, so "<!--ea_h-->" becomes a pair.
            for (int i = 0; i < contents.Length; i++)
            {
                if (string.IsNullOrEmpty(contents[i].Trim()))
                {
                    contents[i] = string.Format("{0}{1}{0}", areaIdentity[i], areaIdentityTag[i]);
                }
                else
                {
                    if (!contents[i].Trim().StartsWith(areaIdentity[i]))
                    {
                        contents[i] = string.Format("{0}\r\n{1}", areaIdentity[i], contents[i]);
                    }
                    if (!contents[i].Trim().EndsWith(areaIdentity[i]) || contents[i].Trim() == areaIdentity[i])
                    {
                        contents[i] = string.Format("{0}\r\n{1}", contents[i], areaIdentity[i]);
                    }
                }
            }
            // The same SEO selection as for the guide page: status 2 applies to any page, status 1
            // only to "index". Empty values and status 0 fall back to the company name.
            string seoTitle = pathHelper.CompanyName;
            string seoKeyword = pathHelper.CompanyName;
            string seoDescription = pathHelper.CompanyName;
            int seoStatus = Shove._Convert.StrToInt(AppConfig.DBSysSEOStatus, 0);
            if (seoStatus != 0)
            {
                if (seoStatus == 2)
                {
                    seoTitle = AppConfig.DBSysSEOTitle;
                    seoKeyword = AppConfig.DBSysSEOKeywords;
                    seoDescription = AppConfig.DBSysSEODescription;
                }
                else if (seoStatus == 1 && pathHelper.WithoutExtension.ToLower().Trim() == "index")
                {
                    seoTitle = AppConfig.DBSysSEOTitle;
                    seoKeyword = AppConfig.DBSysSEOKeywords;
                    seoDescription = AppConfig.DBSysSEODescription;
                }
                seoTitle = string.IsNullOrEmpty(seoTitle) ? pathHelper.CompanyName : seoTitle;
                seoKeyword = string.IsNullOrEmpty(seoKeyword) ? pathHelper.CompanyName : seoKeyword;
                seoDescription = string.IsNullOrEmpty(seoDescription) ? pathHelper.CompanyName : seoDescription;
            }
            // Template slots: 0 title, 1 and 9 page name without extension, 2 body id, 3 head with
            // navigation, 4 banner, 5 content, 6 bottom, 7 marketing, 8 page id, 10 time query, 11
            // keywords, 12 description. The navigation has no slot of its own, and the background
            // markup is not placed at all.
            return string.Format(Utility.TemplatePageContents, seoTitle, pathHelper.WithoutExtension, pageName, contents[0], contents[2], contents[3], contents[4], contents[6], pageId, pathHelper.WithoutExtension, "?d=" + DateTime.Now.ToString("ddHHmmssfff"), seoKeyword, seoDescription);
        }
        #endregion

        #region 构建Style
        /// <summary>
        /// 通过区域包括Logo、栏目、Banner、幻灯片、内容、版权等信息构建页面样式文本
        /// </summary>
        /// <param name="pageName">页面名称</param>
        /// <param name="publicStyleCode">公用CSS代码（页面整体样式等）</param>
        /// <param name="contents">区域包括Logo、栏目、Banner、幻灯片、内容、版权等信息</param>
        /// <returns>页面样式文本</returns>
        public string BuildTemplateStyle(string pageName, string publicStyleCode, string[] contents)
        {
            // Returns empty when the style template is empty or fewer than six entries arrive. The
            // loop and the format call read indexes 0 to 6, so callers pass seven entries.
            if (string.IsNullOrEmpty(Utility.TemplateStyleContents))
            {
                Log.WriteLog(AppConfig.LogToolBox, "获取空模版内容失败", "Utility.TemplateStyleContents，路径：" + AppConfig.TemplateStyleRootPath);
                return string.Empty;
            }
            if (contents == null || contents.Length < 6)
            {
                Log.WriteLog(AppConfig.LogToolBox, "构建页面Style文件失败", "样式内容错误");
                return string.Empty;
            }
            string[] areaIdentity = new string[] { "/*ea_h*/", "/*ea_n*/", "/*ea_ba*/", "/*ea_c*/", "/*ea_b*/", "/*ea_bg*/", "/*ea_m*/" };
            for (int i = 0; i < contents.Length; i++)
            {
                if (!contents[i].Trim().StartsWith(areaIdentity[i]))
                {
                    contents[i] = string.Format("{0}\r\n{1}", areaIdentity[i], contents[i]);
                }
                if (!contents[i].Trim().EndsWith(areaIdentity[i]) || contents[i].Trim() == areaIdentity[i])
                {
                    contents[i] = string.Format("{0}\r\n{1}", contents[i], areaIdentity[i]);
                }
            }
            // Unlike the markup builder, the navigation CSS is merged into the head after
            // wrapping. The ea_n block in the head is therefore replaced by the navigation CSS
            // together with its own markers.
            contents[0] = FileHelper.ReplaceStringByPattern("\r\n" + contents[1], GetRegularExpressions("ea_n", 3), contents[0]);
            // Slots: 0 shared CSS, then head with navigation, banner, content, bottom, background
            // and marketing. Unlike the page markup, the background has a slot here.
            return string.Format(Utility.TemplateStyleContents, publicStyleCode, contents[0], contents[2], contents[3], contents[4], contents[5], contents[6]);
        }
        #endregion

        #region 构建JScript
        /// <summary>
        /// 通过区域包括Logo、栏目、Banner、幻灯片、内容、版权等信息构建页面脚本文本
        /// </summary>
        /// <param name="pageName">页面名称</param>
        /// <param name="publicJScriptCode">公用JScript代码（页面整体脚本等）</param>
        /// <param name="contents">区域包括Logo、栏目、Banner、幻灯片、内容、版权等信息</param>
        /// <returns>页面脚本文本</returns>
        public string BuildTemplateJScript(string pageName, string publicJScriptCode, string[] contents)
        {
            // The same steps as BuildTemplateStyle, applied to script text and the script
            // template.
            if (string.IsNullOrEmpty(Utility.TemplateJScriptContents))
            {
                Log.WriteLog(AppConfig.LogToolBox, "获取空模版内容失败", "Utility.TemplateJScriptContents，路径：" + AppConfig.TemplateJScriptRootPath);
                return string.Empty;
            }
            if (contents == null || contents.Length < 6)
            {
                Log.WriteLog(AppConfig.LogToolBox, "构建页面Style文件失败", "样式内容错误");
                return string.Empty;
            }
            string[] areaIdentity = new string[] { "/*ea_h*/", "/*ea_n*/", "/*ea_ba*/", "/*ea_c*/", "/*ea_b*/", "/*ea_bg*/", "/*ea_m*/" };
            for (int i = 0; i < contents.Length; i++)
            {
                if (!contents[i].Trim().StartsWith(areaIdentity[i]))
                {
                    contents[i] = string.Format("{0}\r\n{1}", areaIdentity[i], contents[i]);
                }
                if (!contents[i].Trim().EndsWith(areaIdentity[i]) || contents[i].Trim() == areaIdentity[i])
                {
                    contents[i] = string.Format("{0}\r\n{1}", contents[i], areaIdentity[i]);
                }
            }
            contents[0] = FileHelper.ReplaceStringByPattern("\r\n" + contents[1], GetRegularExpressions("ea_n", 3), contents[0]);
            // Slots: 0 shared script, then head with navigation, banner, content, bottom,
            // background and marketing.
            return string.Format(Utility.TemplateJScriptContents, publicJScriptCode, contents[0], contents[2], contents[3], contents[4], contents[5], contents[6]);
        }
        #endregion
        #endregion

        #region [ DB数据库配置 2013-6-29 ]
        /// <summary>
        /// 执行网站数据配置数据
        /// </summary>
        /// <returns></returns>
        public bool ExecuteConfigToNavigateData()
        {
            // The literal 1 is an int, so this call binds to the deviceType overload and reads the
            // desktop site id from its cookie. It is not a site id.
            return ExecuteConfigToNavigateData(1);
        }

        public bool ExecuteConfigToNavigateData(long siteId)
        {
            // Here 1 is the device type and siteId the site, which selects the (int, long)
            // overload that reads no cookie.
            return ExecuteConfigToNavigateData(1, siteId);
        }

        /// <summary>
        /// 执行网站移动端数据配置数据
        /// </summary>
        /// <returns></returns>
        public bool ExecuteMConfigToNavigateData()
        {
            // Passes the mobile device type, so the site id comes from the mobile site cookie and
            // siteType becomes 100.
            return ExecuteConfigToNavigateData(SiteDeviceType.MobilePhone);
        }

        /// <summary>
        /// 执行网站数据配置数据
        /// </summary>
        /// <param name="deviceType">应用平台</param>
        /// <returns></returns>
        public bool ExecuteConfigToNavigateData(int deviceType)
        {
            // Device type 1 reads the current desktop site id from its cookie; any other device
            // type reads the mobile site cookie. A missing or non-numeric cookie gives -1, which
            // is passed to GetSiteDBConfig as is. siteType is 1 for device 1 and 100 for every
            // other value.
            string error = string.Empty;
            long siteId = -1;

            if (deviceType == 1)
            {
                siteId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号)), -1);
            }
            else
            {
                siteId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机当前操作站点Id)), -1);
            }

            short siteType = deviceType == 1 ? (short)1 : (short)100;
            DataTable dtSiteDBConfig = Utility.GetSiteDBConfig(siteId, siteType);
            if (dtSiteDBConfig == null)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.GetSiteDBConfig", "通讯获取云端数据错误或数据为空", -1, siteId);
                return false;
            }
            SiteTorneniaConfigData torneniaConfig = new SiteTorneniaConfigData();
            // Rows are merged per nid and type_ids before they go to TorneniaConfigNavigateData. The
            // show path below passes its table unmerged.
            dtSiteDBConfig = MergeColumn(dtSiteDBConfig);
            if (!torneniaConfig.TorneniaConfigNavigateData(deviceType, dtSiteDBConfig, out error))
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.ExecuteConfigToDataBases", "调用DB系统方法XiniuConfigNavigateColumn失败，描述：" + error, -1, siteId);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The same as the deviceType overload, but with the site id supplied, so no cookie is
        /// read. The start and end of the configuration call are logged to LastHandler.
        /// </summary>
        public bool ExecuteConfigToNavigateData(int deviceType, long tempsiteId)
        {
            string error = string.Empty;
            long siteId = tempsiteId;

            short siteType = deviceType == 1 ? (short)1 : (short)100;
            DataTable dtSiteDBConfig = Utility.GetSiteDBConfig(siteId, siteType);
            if (dtSiteDBConfig == null)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.GetSiteDBConfig", "通讯获取云端数据错误或数据为空", -1, siteId);
                return false;
            }
            SiteTorneniaConfigData torneniaConfig = new SiteTorneniaConfigData();
            dtSiteDBConfig = MergeColumn(dtSiteDBConfig);
            Log.WriteLog("LastHandler", "torneniaConfig.TorneniaConfigNavigateData 开始", "", -1, siteId);
            if (!torneniaConfig.TorneniaConfigNavigateData(deviceType, dtSiteDBConfig, out error))
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.ExecuteConfigToDataBases", "调用DB系统方法XiniuConfigNavigateColumn失败，描述：" + error, -1, siteId);
                return false;
            }
            Log.WriteLog("LastHandler", "torneniaConfig.TorneniaConfigNavigateData 结束", "", -1, siteId);
            return true;
        }

        /// <summary>
        /// 执行前端展示
        /// </summary>
        /// <returns></returns>
        public bool ExecuteConfigToNavigateShow()
        {
            // The literal 1 binds to the int overload, so it means the desktop device type.
            return ExecuteConfigToNavigateShow(1);
        }

        public bool ExecuteConfigToNavigateShow(long siteId)
        {
            // 1 is the device type, and siteId passes through to the (int, long) overload.
            return ExecuteConfigToNavigateShow(1, siteId);
        }

        /// <summary>
        /// 执行前端展示
        /// </summary>
        /// <returns></returns>
        public bool ExecuteMConfigToNavigateShow()
        {
            return ExecuteConfigToNavigateShow(SiteDeviceType.MobilePhone);
        }

        /// <summary>
        /// 前端展示
        /// </summary>
        /// <param name="deviceType">应用类型</param>
        /// <returns></returns>
        public bool ExecuteConfigToNavigateShow(int deviceType)
        {
            // Front-end variant. It uses the same cookie choice and siteType rule as
            // ExecuteConfigToNavigateData, but loads GetSiteDBConfigFront and calls
            // TorneniaConfigNavigateShow.
            string error = string.Empty;
            long siteId = -1;

            if (deviceType == 1)
            {
                siteId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号)), -1);
            }
            else
            {
                siteId = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机当前操作站点Id)), -1);
            }

            short siteType = deviceType == 1 ? (short)1 : (short)100;
            DataTable dtSiteDBConfig = Utility.GetSiteDBConfigFront(siteId, siteType);
            if (dtSiteDBConfig == null)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.GetSiteDBConfig", "通讯获取云端数据错误或数据为空", -1, siteId);
                return false;
            }
            SiteTorneniaConfigData torneniaConfig = new SiteTorneniaConfigData();
            if (!torneniaConfig.TorneniaConfigNavigateShow(deviceType, dtSiteDBConfig, out error))
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.ExecuteConfigToDataBases", "调用DB系统方法XiniuConfigNavigateColumn失败，描述：" + error, -1, siteId);
                return false;
            }
            return true;

        }

        public bool ExecuteConfigToNavigateShow(int deviceType, long tempSiteId)
        {
            string error = string.Empty;
            // Both branches take the supplied id, so deviceType only decides siteType and the
            // device passed to TorneniaConfigNavigateShow.
            long siteId = -1;

            if (deviceType == 1)
            {
                siteId = tempSiteId;
            }
            else
            {
                siteId = tempSiteId;
            }

            short siteType = deviceType == 1 ? (short)1 : (short)100;
            DataTable dtSiteDBConfig = Utility.GetSiteDBConfigFront(siteId, siteType);
            if (dtSiteDBConfig == null)
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.GetSiteDBConfig", "通讯获取云端数据错误或数据为空", -1, siteId);
                return false;
            }
            SiteTorneniaConfigData torneniaConfig = new SiteTorneniaConfigData();
            if (!torneniaConfig.TorneniaConfigNavigateShow(deviceType, dtSiteDBConfig, out error))
            {
                Log.WriteLog(AppConfig.LogMessageclient, "Utility.ExecuteConfigToDataBases", "调用DB系统方法XiniuConfigNavigateColumn失败，描述：" + error, -1, siteId);
                return false;
            }
            return true;
        }

        private DataTable MergeColumn(DataTable dt)
        {
            // Folds rows with the same nid and type_ids into one row of a new four-column table.
            // Other input columns are dropped, and the input table is left unchanged because a
            // copy is read. t_fields lists are joined as a comma set, compared without case.
            // c_fields lists ("id=fields" entries joined by "^") are merged per id in the second
            // pass. Example: rows (5, 2, "a,b", "x=1,2") and (5, 2, "B,c", "x=2,3^y=4") give one
            // row (5, 2, "a,b,c", "x=1,2,3^y=4").
            DataTable rows = dt.Copy();
            DataTable configTable = new DataTable();
            configTable.Columns.AddRange(new DataColumn[] 
                    {
                        new DataColumn("nid",typeof(string)),
                        new DataColumn("type_ids",typeof(string)),
                        new DataColumn("t_fields",typeof(string)),
                        new DataColumn("c_fields",typeof(string))
                    }
                );
            // otherTekey is reused in the second pass. It first holds the comma-padded compare
            // string, and finally the rebuilt c_fields text.
            string otherTekey = string.Empty;
            DataRow[] drSelect;
            for (int i = 0; i < rows.Rows.Count; i++)
            {
                if (i == 0)
                {
                    configTable.Rows.Add(new object[] { rows.Rows[i]["nid"].ToString(), rows.Rows[i]["type_ids"].ToString(), rows.Rows[i]["t_fields"].ToString(), rows.Rows[i]["c_fields"].ToString() });
                }
                else
                {
                    // The Select filter doubles single quotes, so a quote inside a value cannot
                    // end the literal. No match adds a new group row, more than one match is
                    // logged and the row skipped, and exactly one match is merged below.
                    drSelect = configTable.Select("nid = '" + rows.Rows[i]["nid"].ToString().Replace("'", "''") + "' and type_ids = '" + rows.Rows[i]["type_ids"].ToString().Replace("'", "''") + "'");
                    if (drSelect == null)
                    {
                        Log.WriteLog(AppConfig.LogMessageclient, "MergeColumn 合并表中同栏目、同类别的数据信息失败", "");
                        continue;
                    }
                    else if (drSelect.Length <= 0)
                    {
                        configTable.Rows.Add(new object[] { rows.Rows[i]["nid"].ToString(), rows.Rows[i]["type_ids"].ToString(), rows.Rows[i]["t_fields"].ToString(), rows.Rows[i]["c_fields"].ToString() });
                        continue;
                    }
                    else if (drSelect.Length > 1)
                    {

                        Log.WriteLog(AppConfig.LogMessageclient, "MergeColumn 合并表中同栏目、同类别的数据信息失败", "");
                        continue;
                    }
                    // New t_fields keys are appended only when absent from the group's list as it
                    // stood before this row. The comparison pads keys with commas on both sides,
                    // so "ab" is not found inside "abc". Empty keys from stray commas are skipped.
                    string normalTekey = drSelect[0]["t_fields"].ToString();
                    string normalTekeyCompare = System.String.Format(",{0},", normalTekey);
                    foreach (string key in rows.Rows[i]["t_fields"].ToString().Split(','))
                    {
                        if (!string.IsNullOrEmpty(key) && normalTekeyCompare.IndexOf(System.String.Format(",{0},", key), StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            normalTekey += "," + key;
                        }
                    }
                    // c_fields are only joined with "^" here. Repeated ids are merged in the
                    // second pass below.
                    string otherTeKey = drSelect[0]["c_fields"].ToString();
                    if (!string.IsNullOrEmpty(rows.Rows[i]["c_fields"].ToString()))
                    {
                        otherTeKey += "^" + rows.Rows[i]["c_fields"].ToString();
                    }
                    // Writes the merged lists back to the row with this nid and type_ids, the one
                    // Select found.
                    for (int j = 0; j < configTable.Rows.Count; j++)
                    {
                        if (configTable.Rows[j]["nid"].ToString() != rows.Rows[i]["nid"].ToString()) continue;
                        if (configTable.Rows[j]["type_ids"].ToString() != rows.Rows[i]["type_ids"].ToString()) continue;
                        configTable.Rows[j]["t_fields"] = normalTekey;
                        configTable.Rows[j]["c_fields"] = otherTeKey;
                        configTable.AcceptChanges();
                        break;
                    }
                }
            }
            // Second pass, per group row. c_fields is split on "^" and empty parts are dropped.
            // Each part is read as id=fields: parts without "=" are logged and dropped, and with
            // several "=" only the text between the first and second one is kept as fields. The
            // field lists are then merged per id as in the first pass.
            for (int k = 0; k < configTable.Rows.Count; k++)
            {
                DataTable ctTable = new DataTable();
                ctTable.Columns.AddRange(new DataColumn[] 
                    {
                        new DataColumn("id",typeof(string)),
                        new DataColumn("fields",typeof(string))
                    }
                );
                DataTable tempcTable = ctTable.Clone();
                string[] ctRows = configTable.Rows[k]["c_fields"].ToString().Split('^');
                for (int i = 0; i < ctRows.Length; i++)
                {
                    if (ctRows[i] == "") continue;
                    string[] line = ctRows[i].Split('=');
                    if (line.Length < 2)
                    {
                        Log.WriteLog(AppConfig.LogMessageclient, "MergeColumn 合并表中同栏目、同类别的数据信息失败", string.Format("错误内容：{0}", line));
                        continue;
                    }
                    ctTable.Rows.Add(new object[]{line[0],line[1]});
                }
                for (int i = 0; i < ctTable.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        tempcTable.Rows.Add(new object[] { ctTable.Rows[i]["id"].ToString(), ctTable.Rows[i]["fields"].ToString() });
                    }
                    else
                    {
                        drSelect = tempcTable.Select("id = '" + ctTable.Rows[i]["id"].ToString().Replace("'", "''") + "'");
                        if (drSelect == null)
                        {
                            Log.WriteLog(AppConfig.LogMessageclient, "MergeColumn 合并表中同栏目、同类别的数据信息失败", "");
                            continue;
                        }
                        else if (drSelect.Length <= 0)
                        {
                            tempcTable.Rows.Add(new object[] { ctTable.Rows[i]["id"].ToString(), ctTable.Rows[i]["fields"].ToString() });
                            continue;
                        }
                        else if (drSelect.Length > 1)
                        {
                            Log.WriteLog(AppConfig.LogMessageclient, "MergeColumn 合并表中同栏目、同类别的数据信息失败", "");
                            continue;
                        }
                        string fields = drSelect[0]["fields"].ToString();
                        // Compare string for this id's existing fields, built before any appends,
                        // as in the first pass.
                        otherTekey = string.Format(",{0},", fields);
                        foreach (string key in ctTable.Rows[i]["fields"].ToString().Split(','))
                        {
                            if (!string.IsNullOrEmpty(key) && otherTekey.IndexOf(System.String.Format(",{0},", key), StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                fields += "," + key;
                            }
                        }
                        for (int j = 0; j < tempcTable.Rows.Count; j++)
                        {
                            if (tempcTable.Rows[j]["id"].ToString() != ctTable.Rows[i]["id"].ToString()) continue;
                            tempcTable.Rows[j]["fields"] = fields;
                            tempcTable.AcceptChanges();
                            break;
                        }
                    }
                }
                // The result is rebuilt as "^id=fields" per entry and the leading "^" is removed;
                // for example, "^x=1,2,3^y=4" becomes "x=1,2,3^y=4". A row with no valid entries
                // ends up with an empty c_fields.
                otherTekey = "";
                for (int i = 0; i < tempcTable.Rows.Count; i++)
                {
                    otherTekey += "^" + tempcTable.Rows[i]["id"].ToString() + "=" + tempcTable.Rows[i]["fields"].ToString();
                }
                if (!string.IsNullOrEmpty(otherTekey))
                {
                    otherTekey = otherTekey.Remove(0, 1);
                }
                configTable.Rows[k]["c_fields"] = otherTekey;
                configTable.AcceptChanges();
            }
            return configTable;
        }
        #endregion

        #region 自定义方法
        /// <summary>
        /// 通过位置标识、元素类型获取匹配的正则表达式语句
        /// </summary>
        /// <param name="strTag">位置、标识信息</param>
        /// <param name="type">类型</param>
        /// <returns>正则表达式语句</returns>
        private string GetRegularExpressions(string strTag, int type)
        {
            string regularExpressions = "";
            switch (type)
            {
                // \b after the tag stops a tag from matching a longer one, because both
                // neighbouring characters would be word characters. So "ea_b" does not match
                // "<!--ea_ba", and "ea_ba_banner_1" does not match "ea_ba_banner_10".
                case 0: regularExpressions = @"\s*<!--\s*" + strTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*" + strTag + @"\b[\s\S]*?-->"; break;
                case 1: regularExpressions = @"\s*<!--\s*" + strTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*end_" + strTag + @"\b[\s\S]*?-->"; break;
                case 2: case 3: regularExpressions = @"(\s*/\*\s*" + strTag + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*" + strTag + @"\b[\s\S]*?\*/)"; break;
            }
            return regularExpressions;
        }
        #endregion

        #region 改变广告条栏目
        public void AddBannerFrame(string areaCode, int index, string imageBitPath, string imageSmallPath)
        {
            // Inserts a frame at the 1-based position index into the current page's banner area.
            // Large frames are blocks tagged ea_ba_banner_N and thumbnails are blocks tagged
            // ea_ba_banner_small_N. The new block is cloned from the first existing block and
            // given the new image. Blocks from the insertion point on move one place later, with
            // their numbers rewritten by BannerFormat. A page without a banner area is left alone.
            string regularExpressions = GetRegularExpressions("ea_ba_banner_[0-9]{1,2}", 0);
            string regularExpressions_small = GetRegularExpressions("ea_ba_banner_small_[0-9]{1,2}", 0);
            FilePathHelperBase pathHelper = new FilePathHelperBase();
            pathHelper.CurrentEditAreaCode = areaCode;
            pathHelper.IsAllPage = false;
            // Converts index to 0-based: 3 becomes 2, and 0 or negative values become 0.
            index = index < 1 ? 0 : index - 1;
            string bannerText = FileHelper.GetStringByPattern(GetRegularExpressions(pathHelper.CurrentIdentity, 0), pathHelper.PageFileContents);
            if (string.IsNullOrEmpty(bannerText))
            {
                return;
            }
            Regex regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            MatchCollection mc = null;
            MatchCollection mcs = null;
            if (regex.IsMatch(bannerText))
            {
                mcs = regex.Matches(bannerText);
                // A position past the end is clamped to the frame count, which later makes the new
                // frame the last one.
                index = index > mcs.Count ? mcs.Count : index;
                int countScript = mcs.Count;
                string[] strHtmls = new string[mcs.Count];
                string strTempHtml = string.Empty;
                // Frames before index keep their place, slot index gets a clone of frame 1 with
                // the new image, and from then on strTempHtml carries the previous old frame into
                // the next slot. Example with 3 frames and index 2: old 1, new, old 2, and then
                // old 3 is appended after the last slot, numbered 1 to 4.
                for (int i = 0; i < mcs.Count; i++)
                {
                    if (i == index)
                    {
                        strHtmls[i] = this.BannerFormat(mcs[0].Value, i + 1, imageBitPath, false);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(strTempHtml))
                        {
                            strHtmls[i] = this.BannerFormat(strTempHtml, i + 1, string.Empty, false);
                        }
                        else
                        {
                            strHtmls[i] = this.BannerFormat(mcs[i].Value, i + 1, string.Empty, false);
                        }
                    }

                    if (i >= index)
                    {
                        strTempHtml = mcs[i].Value;
                    }
                }
                // The last old frame, or for an end insert a clone of frame 1 with the image, is
                // appended to the final slot with number count + 1. Example: 3 frames with index 5
                // give old 1 to 3, then the clone as frame 4.
                if (index >= countScript)
                {
                    strTempHtml = mcs[0].Value;
                    strHtmls[countScript - 1] = string.Format("{0}{1}\r\n", strHtmls[countScript - 1], this.BannerFormat(strTempHtml, countScript + 1, imageBitPath, false));
                }
                else
                {
                    strHtmls[countScript - 1] = string.Format("{0}{1}\r\n", strHtmls[countScript - 1], this.BannerFormat(strTempHtml, countScript + 1, string.Empty, false));
                }

                // Tags are replaced in ascending order. Each step inserts blocks numbered no lower
                // than the tag being replaced, and \b keeps tag 1 from matching tag 10, so blocks
                // already placed are not matched again.
                int lengthStr = 0;
                int indexTag = 1;
                while (lengthStr < strHtmls.Length)
                {
                    regularExpressions = @"\s*<!--\s*ea_ba_banner_" + indexTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_" + indexTag + @"\b[\s\S]*?-->";
                    regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    bannerText = regex.Replace(bannerText, strHtmls[lengthStr]);
                    lengthStr++; indexTag++;
                }
            }

            // Thumbnails get the same insertion, using imageSmallPath, and frameIndex counts the
            // numbers handed out. mcs.Count is read below, so the large-frame search above must
            // have matched.
            regex = new Regex(regularExpressions_small, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (regex.IsMatch(bannerText))
            {
                mc = regex.Matches(bannerText);
                int countScript = mc.Count;
                string[] strHtmls = new string[mc.Count];
                string strTempHtml = string.Empty;
                int frameIndex = 1;
                for (int i = 0; i < mc.Count; i++)
                {
                    if (i == index)
                    {
                        strHtmls[i] = this.BannerFormat(mc[0].Value, frameIndex, imageSmallPath, true);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(strTempHtml))
                        {
                            // The "null" marker turns the slot after the insertion point into an
                            // empty string, since BannerFormat returns "" for text without a
                            // thumbnail marker.
                            strTempHtml = strTempHtml == "null" ? "" : strTempHtml;
                            strHtmls[i] = this.BannerFormat(strTempHtml, frameIndex, string.Empty, true);
                        }
                        else
                        {
                            strHtmls[i] = this.BannerFormat(mc[i].Value, frameIndex, string.Empty, true);
                        }
                    }

                    // When there are more thumbnail blocks than large frames, frameIndex is held
                    // back by one at the insertion slot and the next slot is emptied.
                    if (i == index && mc.Count > mcs.Count)
                    {
                        strTempHtml = "null";
                        frameIndex--;
                    }
                    else if (i >= index)
                    {
                        strTempHtml = mc[i].Value;
                    }
                    frameIndex++;
                }
                if (index >= mc.Count)
                {
                    strTempHtml = mc[0].Value;
                    if (mc.Count > mcs.Count) { strHtmls[countScript - 1] = string.Empty; }
                    strHtmls[countScript - 1] = string.Format("{0}{1}\r\n", strHtmls[countScript - 1], this.BannerFormat(strTempHtml, frameIndex, imageSmallPath, true));
                }
                else
                {
                    strHtmls[countScript - 1] = string.Format("{0}{1}\r\n", strHtmls[countScript - 1], this.BannerFormat(strTempHtml, frameIndex, string.Empty, true));
                }

                // With more thumbnails than frames, blocks are replaced one by one from the
                // highest tag down. The small_99 placeholder, left by BannerFormat in the new
                // large frame, receives the new thumbnail at the end. When index equals the
                // large-frame count, the per-tag loop does nothing.
                if (mc.Count > mcs.Count)
                {
                    frameIndex = countScript - 1;
                    int actualLength = frameIndex;
                    int lengthStr = frameIndex;
                    for (; actualLength >= 0; actualLength--, lengthStr--)
                    {
                        if (index == mcs.Count) break;
                        regularExpressions = @"\s*<!--\s*ea_ba_banner_small_" + actualLength + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_small_" + actualLength + @"\b[\s\S]*?-->";
                        regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                        // Special case for the last slot, which holds two thumbnail blocks after
                        // the append. The second block replaces tag actualLength and the first
                        // replaces the tag one lower, after which the tag number runs one behind
                        // lengthStr.
                        if (mc.Count > mcs.Count && actualLength == strHtmls.Length - 1)
                        {
                            regularExpressions = @"\s*<!--\s*ea_ba_banner_small_[0-9]{1,2}\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_small_[0-9]{1,2}\b[\s\S]*?-->";
                            Regex r = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                            if (r.Matches(strHtmls[lengthStr]).Count > 1)
                            {
                                bannerText = regex.Replace(bannerText, r.Matches(strHtmls[lengthStr])[1].Value);
                                actualLength--;
                                regularExpressions = @"\s*<!--\s*ea_ba_banner_small_" + actualLength + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_small_" + actualLength + @"\b[\s\S]*?-->";
                                regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                                bannerText = regex.Replace(bannerText, r.Matches(strHtmls[lengthStr])[0].Value);
                                continue;
                            }
                        }
                        // Empty slots and the insertion slot are skipped here; the insertion slot
                        // is placed through the small_99 placeholder afterward.
                        if (index != lengthStr && !string.IsNullOrEmpty(strHtmls[lengthStr]))
                        {
                            regularExpressions = @"\s*<!--\s*ea_ba_banner_small_" + actualLength + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_small_" + actualLength + @"\b[\s\S]*?-->";
                            regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                            bannerText = regex.Replace(bannerText, strHtmls[lengthStr]);
                        }
                    }
                    string totalFrame = "99";
                    regularExpressions = @"\s*<!--\s*ea_ba_banner_small_" + totalFrame + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_small_" + totalFrame + @"\b[\s\S]*?-->";
                    regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    bannerText = regex.Replace(bannerText, strHtmls[index]);
                }
                else
                {
                    // Otherwise all thumbnail blocks are joined and replace the span from small_1
                    // to small_N in one go. This pattern is greedy ([\s\S]* without ?), so it runs
                    // to the last small_N marker, the closing marker of the last block.
                    string html = string.Empty;
                    for (int i = 0; i < strHtmls.Length; i++)
                    {
                        html += strHtmls[i];
                    }
                    regularExpressions = @"\s*<!--\s*ea_ba_banner_small_1\b[\s\S]*?-->[\s\S]*<!--\s*ea_ba_banner_small_" + mc.Count + @"\b[\s\S]*?-->";
                    regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    bannerText = regex.Replace(bannerText, html);
                }
            }

            // The rebuilt banner area replaces the old one between the area's identity markers in
            // the page.
            if (!string.IsNullOrEmpty(bannerText))
            {
                pathHelper.PageFileContents = FileHelper.ReplaceStringByPattern(bannerText, GetRegularExpressions(pathHelper.CurrentIdentity, 0), pathHelper.PageFileContents);
            }
        }
        public void RemoveBanner(string areaCode, int index)
        {
            // Removes the frame at the 1-based position index (values below 1 mean the first) and
            // deletes the images its data-original attributes point at. The frames after it are
            // renumbered down by one. Thumbnails get the same treatment only when their count
            // equals the number of large frames. An index past the end removes nothing but still
            // rewrites each block through BannerFormat.
            string regularExpressions = GetRegularExpressions("ea_ba_banner_[0-9]{1,2}", 0);
            string regularExpressions_small = GetRegularExpressions("ea_ba_banner_small_[0-9]{1,2}", 0);
            FilePathHelperBase pathHelper = new FilePathHelperBase();
            pathHelper.CurrentEditAreaCode = areaCode;
            pathHelper.IsAllPage = false;
            index = index < 1 ? 0 : index - 1;
            string bannerText = FileHelper.GetStringByPattern(GetRegularExpressions(pathHelper.CurrentIdentity, 0), pathHelper.PageFileContents);
            if (string.IsNullOrEmpty(bannerText))
            {
                Log.WriteLog(AppConfig.LogToolBox, "删除广告条帧数错误", "广告条内容区为空");
                return;
            }
            Regex regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            MatchCollection mc = null;
            MatchCollection mcs = null;
            if (regex.IsMatch(bannerText))
            {
                mc = regex.Matches(bannerText);
                int countScript = mc.Count;
                string[] strHtmls = new string[countScript];

                int frameIndex = 1;
                // Example with 4 frames and index 2: frameIndex runs 1, (removed), 2, 3, so the
                // slots hold old 1 as 1, nothing, old 3 as 2, and old 4 as 3. Tags are then
                // replaced in ascending order.
                for (int i = 0; i < countScript; i++)
                {
                    if (i == index)
                    {
                        frameIndex--;
                        // Images are deleted only for the removed frame, before its markup
                        // disappears.
                        RevemoBannerFrameImages(mc[i].Value, frameIndex, false);
                    }
                    else
                    {
                        strHtmls[i] = this.BannerFormat(mc[i].Value, frameIndex, string.Empty, false);
                    }
                    frameIndex++;
                }

                int lengthStr = 0;
                int indexTag = 1;
                while (lengthStr < countScript)
                {
                    regularExpressions = @"\s*<!--\s*ea_ba_banner_" + indexTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_" + indexTag + @"\b[\s\S]*?-->";
                    regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    // A null slot, the removed frame, becomes an empty string, so its block
                    // disappears from the banner text.
                    bannerText = regex.Replace(bannerText, strHtmls[lengthStr] == null ? "" : strHtmls[lengthStr]);
                    lengthStr++; indexTag++;
                }
            }
            regex = new Regex(regularExpressions_small, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (regex.IsMatch(bannerText))
            {
                mcs = regex.Matches(bannerText);
                int countScript = mcs.Count;

                // Thumbnails are only changed when they pair one to one with the large frames. mc
                // is null when no large frame was found, and then the thumbnails stay as they are.
                if (mc != null && countScript == mc.Count)
                {
                    string[] strHtmls = new string[countScript];

                    int frameIndex = 1;
                    for (int i = 0; i < countScript; i++)
                    {
                        if (i == index)
                        {
                            frameIndex--;
                            RevemoBannerFrameImages(mcs[i].Value, frameIndex, true);
                        }
                        else
                        {
                            strHtmls[i] = this.BannerFormat(mcs[i].Value, frameIndex, string.Empty, true);
                        }
                        frameIndex++;
                    }

                    int lengthStr = 0;
                    int indexTag = 1;
                    while (lengthStr < countScript)
                    {
                        regularExpressions = @"\s*<!--\s*ea_ba_banner_small_" + indexTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*ea_ba_banner_small_" + indexTag + @"\b[\s\S]*?-->";
                        regex = new Regex(regularExpressions, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                        bannerText = regex.Replace(bannerText, strHtmls[lengthStr] == null ? "" : strHtmls[lengthStr]);
                        lengthStr++; indexTag++;
                    }
                }
            }

            if (!string.IsNullOrEmpty(bannerText))
            {
                pathHelper.PageFileContents = FileHelper.ReplaceStringByPattern(bannerText, GetRegularExpressions(pathHelper.CurrentIdentity, 0), pathHelper.PageFileContents);
            }
        }
        private void RevemoBannerFrameImages(string html, int frameIndex, bool isSmall)
        {
            // Deletes the files named by each data-original attribute. Backslashes become slashes,
            // the quotes and one leading slash are removed, and the rest is resolved against the
            // site root; for example, data-original="/Images/ba/1.jpg" becomes
            // <SiteRoot>/Images/ba/1.jpg. A file is deleted only when its full path stays inside
            // the site root and exists. An error on one file is ignored and the next one is tried.
            string pattern = @"data-original=""[\s\S]*?""";
            Regex reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (reg.IsMatch(html))
            {
                MatchCollection mc = reg.Matches(html);
                string strSrc = string.Empty;
                for (int i = 0; i < mc.Count; i++)
                {
                    try
                    {
                        strSrc = mc[i].Value;
                        strSrc = strSrc.Replace(@"\", "/");
                        strSrc = strSrc.Substring(strSrc.IndexOf(@"""") + 1);
                        strSrc = strSrc.Substring(0, strSrc.LastIndexOf("\""));
                        strSrc = strSrc.StartsWith("/") ? strSrc.Substring(1) : strSrc;
                        strSrc = Path.GetFullPath(Path.Combine(AppConfig.SiteRoot, strSrc));
                        if (IsInsideSiteRoot(strSrc) && File.Exists(strSrc)) { File.Delete(strSrc); }
                    }
                    catch { }
                }
            }
        }
        private static bool IsInsideSiteRoot(string fullPath)
        {
            // An empty SiteRoot falls back to the current directory. A trailing separator is added
            // before the prefix test, so C:\site2\a.jpg does not count as inside C:\site. The test
            // ignores case.
            string root = Path.GetFullPath(string.IsNullOrEmpty(AppConfig.SiteRoot) ? "." : AppConfig.SiteRoot);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        private string BannerFormat(string html, int frameIndex, string imagePath, bool isSmall)
        {
            // Rewrites one frame block for its new position. Thumbnail mode rewrites every
            // ea_ba_banner_small_ comment to number frameIndex, and frame mode rewrites
            // ea_ba_banner_<1-2 digits> comments. Text without such a marker gives an empty
            // string, which callers use to drop a slot. name="NN" and frameIndex="NN" attributes
            // get the same number.
            string pattern = isSmall ? @"<!--\s*ea_ba_banner_small_[\s\S]*?-->" : @"<!--\s*ea_ba_banner_[0-9]{1,2}[\s]*?-->";
            string resultHtml = string.Empty;
            Regex reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (reg.IsMatch(html))
            {
                resultHtml = reg.Replace(html, isSmall ? "<!-- ea_ba_banner_small_" + frameIndex + " -->" : "<!-- ea_ba_banner_" + frameIndex + " -->");
                // A large frame that gets a new image and holds thumbnail markers has them renamed
                // to small_99, the placeholder that AddBannerFrame later replaces with the new
                // thumbnail.
                if (!isSmall && !string.IsNullOrEmpty(imagePath))
                {
                    pattern = @"<!--\s*ea_ba_banner_small_[\s\S]*?-->";
                    reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    if (reg.IsMatch(html))
                    {
                        string totalFrame = "99";
                        resultHtml = reg.Replace(resultHtml, "<!-- ea_ba_banner_small_" + totalFrame + " -->");
                    }
                }
            }
            pattern = @"name=""[0-9]{1,2}""";
            reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (reg.IsMatch(resultHtml))
            {
                resultHtml = reg.Replace(resultHtml, "name=\"" + frameIndex + "\"");
            }
            pattern = @"frameIndex=""[0-9]{1,2}""";
            reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (reg.IsMatch(resultHtml))
            {
                resultHtml = reg.Replace(resultHtml, "frameIndex=\"" + frameIndex + "\"");
            }

            // The new image goes into src and data-original with a yyyyMMddHHmmss query. With one
            // such attribute, it is replaced. With two, a large frame takes the first and a
            // thumbnail the second; with more, nothing changes. string.Replace also changes any
            // other attribute that has the same old value.
            if (!string.IsNullOrEmpty(imagePath))
            {
                pattern = @"src=""[\s\S]*?""";
                imagePath = imagePath.Replace(@"\", "/");
                MatchCollection mc = null;
                reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                if (reg.IsMatch(resultHtml))
                {
                    mc = reg.Matches(resultHtml);
                    if (mc.Count == 1)
                    {
                        resultHtml = reg.Replace(resultHtml, "src=\"" + imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"");
                    }
                    else if (mc.Count == 2)
                    {
                        if (!isSmall)
                        {
                            resultHtml = resultHtml.Replace(reg.Matches(resultHtml)[0].Value, "src=\"" + imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"");
                        }
                        else
                        {
                            resultHtml = resultHtml.Replace(reg.Matches(resultHtml)[1].Value, "src=\"" + imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"");
                        }
                    }
                }
                pattern = @"data-original=""[\s\S]*?""";
                reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                if (reg.IsMatch(resultHtml))
                {
                    mc = reg.Matches(resultHtml);
                    if (mc.Count == 1)
                    {
                        resultHtml = reg.Replace(resultHtml, "data-original=\"" + imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"");
                    }
                    else if (mc.Count == 2)
                    {
                        if (!isSmall)
                        {
                            resultHtml = resultHtml.Replace(reg.Matches(resultHtml)[0].Value, "data-original=\"" + imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"");
                        }
                        else
                        {
                            resultHtml = resultHtml.Replace(reg.Matches(resultHtml)[1].Value, "data-original=\"" + imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "\"");
                        }
                    }
                }
            }
            // Each ea_span block in a frame with a new image is replaced by a placeholder span.
            // Its name is the millisecond time plus the match index, so two spans in one call
            // still get different names, such as the time followed by 0 and by 1.
            if (!string.IsNullOrEmpty(imagePath))
            {
                pattern = @"\s*<!--\s*ea_span[\s\S]*?-->[\s\S]*?<!--\s*ea_span[\s\S]*?-->";
                reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                if (reg.IsMatch(resultHtml))
                {
                    MatchCollection mc = reg.Matches(resultHtml);
                    string value = string.Empty;
                    for (int i = 0; i < mc.Count; i++)
                    {
                        value = DateTime.Now.ToString("yyyyMMddHHmmssfff") + i;
                        resultHtml = resultHtml.Replace(mc[i].Value, "<!--ea_span_" + value + "--> <span name=\"_" + value + "\">亲，请编辑新内容。</span> <!--ea_span_" + value + "-->");
                    }
                }
            }
            return resultHtml;
        }
        #endregion

        #region [ 分类合并资源图片尺寸 2013-8-30 ]
        /// <summary>
        /// 资源图片尺寸总集XmlMain
        /// </summary>
        public void ItemXmlMain(string sizeXmlTolPath, string sizeXmlPath, string nClassName)
        {
            // Merges one resource's Size.xml into the site's size list under nClassName. The list
            // file is created with an empty Config root if it is missing. Then all entries of the
            // class are removed, and each child element of the resource's Config root is added
            // through ItemXmlAdd. When the resource file is missing, this is only logged and the
            // class's old entries stay. Errors are logged, not thrown.
            try
            {
                // 检查Xml文件是否存在
                if (!File.Exists(sizeXmlTolPath))
                {
                    File.WriteAllText(sizeXmlTolPath, @"<?xml version=""1.0""?><Config></Config>");
                }
                // 资源xml存在
                if (File.Exists(sizeXmlPath))
                {
                    XmlDocument xmlTolDoc = new XmlDocument();
                    // With XmlResolver set to null, the loader does not resolve external DTDs or
                    // entities.
                    xmlTolDoc.XmlResolver = null;
                    xmlTolDoc.Load(sizeXmlTolPath);
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(sizeXmlPath);
                    // 删除重复页面数组尺寸数据
                    this.ItemXmlDelete(nClassName, xmlTolDoc, sizeXmlTolPath);

                    XmlNodeList nList = xmlDoc.SelectSingleNode("Config").ChildNodes;
                    foreach (XmlNode node in nList)
                    {
                        XmlElement xe = node as XmlElement;
                        if (xe != null)
                        {
                            string attrNid = xe.GetAttribute("Nid");
                            string attrTable = xe.GetAttribute("Table");
                            string attrField = xe.GetAttribute("Field");
                            string attrSizeValue = xe.GetAttribute("Size");
                            string attrSValue = xe.GetAttribute("S");
                            // S is parsed as a long with default 0 and written back as text, so
                            // "05" is stored as "5" and "x" as "0". ItemXmlAdd saves the list
                            // after each new item, so the file on disk grows item by item.
                            this.ItemXmlAdd(attrNid, attrTable, attrField, attrSizeValue, Shove._Convert.StrToLong(attrSValue, 0), nClassName, xmlTolDoc, sizeXmlTolPath);
                        }
                    }

                }
                else
                {
                    Log.WriteLog(AppConfig.LogToolBox, "当前资源图片尺寸xml不存在", sizeXmlPath);
                }
            }
            catch (Exception exx)
            {
                Log.WriteLog(AppConfig.LogToolBox, "合并图片尺寸异常错误:", exx.ToString());
            }
        }
        /// <summary>
        /// 尺寸总集添加对象尺寸
        /// </summary>
        /// <param name="nId">URL_ID</param>
        /// <param name="tableValue">数据表</param>
        /// <param name="nFieldName">字段名称</param>
        /// <param name="nSizeValue">字段大小值</param>
        /// <param name="nSValue">查询数量</param>
        /// <param name="nClassName">栏目名称</param>
        /// <param name="xmlDoc">Xml对象</param>
        /// <param name="xmlPath">xml路径</param>
        /// <returns>bool</returns>
        public bool ItemXmlAdd(string nId, string tableValue, string nFieldName, string nSizeValue, long nSValue, string nClassName,
            System.Xml.XmlDocument xmlDoc, string xmlPath)
        {
            // An item already present with the same Nid, Table, Field and S is kept as it is, and
            // true is returned without saving, so its Size and ClassName are not updated.
            // Otherwise a new Item with all six attributes is appended to Config and the file is
            // saved at xmlPath. Any error is logged and gives false.
            bool isBln = false;
            try
            {
                // 获取基类数据表名
                string parentTable = tableValue;
                XmlNode nodeConfig = xmlDoc.SelectSingleNode("//Config");
                XmlElement xeNode = null;
                // //Item searches the whole document, not only the children of Config.
                foreach (XmlNode node in nodeConfig.SelectNodes("//Item"))
                {
                    XmlElement xe = node as XmlElement;
                    if (xe != null && xe.GetAttribute("Nid") == nId && xe.GetAttribute("Table") == parentTable && xe.GetAttribute("Field") == nFieldName && xe.GetAttribute("S") == nSValue.ToString())
                    {
                        xeNode = xe;
                        break;
                    }
                }
                if (xeNode != null)
                {
                    return true;
                }
                xeNode = xmlDoc.CreateElement("Item");
                xeNode.SetAttribute("Nid", nId);
                xeNode.SetAttribute("Table", parentTable);
                xeNode.SetAttribute("Field", nFieldName);
                xeNode.SetAttribute("Size", nSizeValue);
                xeNode.SetAttribute("S", nSValue.ToString());
                xeNode.SetAttribute("ClassName", nClassName);
                nodeConfig.AppendChild(xeNode);
                xmlDoc.Save(xmlPath);
                isBln = true;
            }
            catch (Exception exx)
            {
                isBln = false;
                Log.WriteLog(AppConfig.LogToolBox, "添加图片尺寸节点异常错误:", exx.ToString());
            }
            return isBln;
        }
        /// <summary>
        /// 删除重复节点
        /// </summary>
        /// <param name="nClassName">页面类别</param>
        /// <param name="xmlDoc">Xml对象</param>
        /// <param name="xmlPath">xml路径</param>
        /// <returns>bool</returns>
        public bool ItemXmlDelete(string nClassName, System.Xml.XmlDocument xmlDoc, string xmlPath)
        {
            // Removes all Item elements whose ClassName equals nClassName and saves the file, even
            // when nothing matched. The nodes are collected first and removed afterward, so the
            // removals do not disturb the enumeration of the node list. Errors are logged and give
            // false.
            bool isBln = false;
            try
            {
                XmlNode nodeConfig = xmlDoc.SelectSingleNode("//Config");
                List<XmlNode> xeNodes = new List<XmlNode>();
                foreach (XmlNode node in nodeConfig.SelectNodes("//Item"))
                {
                    XmlElement xe = node as XmlElement;
                    if (xe != null && xe.GetAttribute("ClassName") == nClassName)
                    {
                        xeNodes.Add(node);
                    }
                }
                foreach (XmlNode node in xeNodes)
                {
                    nodeConfig.RemoveChild(node);
                }
                xmlDoc.Save(xmlPath);
                isBln = true;
            }
            catch (Exception exx)
            {
                isBln = false;
                Log.WriteLog(AppConfig.LogToolBox, "删除图片尺寸节点异常错误:", exx.ToString());
            }
            return isBln;
        }
        #endregion
    }
}
