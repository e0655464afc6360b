/*
 * Builds, caches and returns a list of image files used by the site's pages for one device type.
 * GetPageElements picks a root folder from dataType and asks GetHtmlImage for a list of pages,
 * each with its images. GetHtmlImage reads that list from Config/PageElement_{dataType}.xml when
 * the file holds entries. Otherwise it builds the list, by regex over skin .aspx pages and their
 * linked CSS or by walking the APP image folders, and writes the XML. GetPageElements then
 * measures each image and builds a DataTable with preview HTML, one row per file and size. It
 * filters and sorts that table and caches the result. Every path relies on HttpContext.Current for
 * request and server-path data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;
using Shove;
using _Security = Shove._Security;
using SolteVex.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using System.Data;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// One class plays two roles. Its instances are page records, where PageName and Comments are
    /// what gets serialized to the XML file. The same type also carries the scanning and formatting
    /// methods.
    /// </summary>
    public class PageElementCollection
    {
        /// <summary>
        /// 页面名称
        /// </summary>
        public string PageName { get; set; }
        /// <summary>
        /// 图片列表
        /// </summary>
        public List<PageElement> Comments { get; set; }

        /// <summary>
        /// Holds the stylesheet paths already read during one outermost GetHtmlImageUrlList call.
        /// The comparison ignores case. The field is null between calls and is shared by the nested
        /// recursive calls on the same instance.
        /// </summary>
        private HashSet<string> _visitedStyles;

        /// <summary>
        /// 获取页面元素
        /// </summary>
        public List<IService> GetPageElements(int dataType, string condition)
        {
            // The key covers both dataType and the raw condition, so every distinct condition is
            // cached separately. For example, type 2 with an empty condition hashes
            // "PageImages.2".
            string cahceKey = _Security.Encrypt.MD5("PageImages." + dataType + condition);

            List<IService> page_image_list = CacheData.Get<List<IService>>(cahceKey);
            if (page_image_list != null)
                return page_image_list;

            #region 设置变量
            List<PageElementCollection> listPageElements = new List<PageElementCollection>();
            string pathStyle = string.Empty;
            int serialNumber = 0;

            // Only 1, 2 and 4 select a folder. Any other value leaves pathStyle empty,
            // Directory.Exists("") is false, and GetHtmlImage returns an empty list.
            if (dataType == 1)
                pathStyle = AppDomain.CurrentDomain.BaseDirectory;
            else if (dataType == 2)
                pathStyle = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "m");
            else if (dataType == 4)
                pathStyle = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images/APP");         

            listPageElements = GetHtmlImage(pathStyle, dataType, condition);
            // When the condition mentions PageName, only pages whose name contains the name parsed
            // out by GetPageName are kept. The condition must then contain ".aspx".
            if (!string.IsNullOrEmpty(condition) && condition.Contains("PageName"))
            {
                listPageElements = listPageElements.FindAll(page =>
                {
                    string pageName = GetPageName(condition, ".aspx");
                    return page.PageName.Contains(pageName);
                }
                    );
            }           
            DataTable dt = new DataTable("dtImgList");
            dt.Columns.Add("Id", System.Type.GetType("System.Int32"));
            dt.Columns.Add("view", System.Type.GetType("System.String"));
            dt.Columns.Add("fileName", System.Type.GetType("System.String"));
            dt.Columns.Add("filesize", System.Type.GetType("System.String"));
            dt.Columns.Add("fileLength", System.Type.GetType("System.String"));
            dt.Columns.Add("filePath", System.Type.GetType("System.String"));
            dt.Columns.Add("PageName", System.Type.GetType("System.String"));
            string http = string.Empty;
            #endregion
            #region 创建页面文件
            foreach (PageElementCollection peCollect in listPageElements)
            {
                foreach (PageElement pe in peCollect.Comments)
                {
                    int widthsize = 0;
                    int heightsize = 0;
                    bool noVerify = false;
                    // The file is loaded only to read its pixel size. A file that cannot be loaded
                    // as an image sets noVerify and keeps the size at 0*0.
                    try
                    {
                        using (System.Drawing.Image img = System.Drawing.Image.FromFile(pe.FullName))
                        {
                            widthsize = img.Width;
                            heightsize = img.Height;
                            img.Dispose();
                        }
                    }
                    catch
                    {
                        noVerify = true;
                    }
                    // A row counts as a duplicate when it has the same file name and the same
                    // measured size. For type 4 the path must also match, because APP folders can
                    // hold files with equal names and sizes.
                    string select = string.Format("fileName='" + pe.FileName + "' and filesize='" + string.Format("{0}*{1}", widthsize, heightsize) + "'");
                    if (dataType == 4)
                    {
                        select = string.Format("fileName='" + pe.FileName + "' and filesize='" + string.Format("{0}*{1}", widthsize, heightsize) + "' and filePath='" + pe.Path + "'");
                    }
                    if (dt.Select(select).Length <= 0)
                    {
                        string filesize = "0*0";
                        DataRow row = dt.NewRow();
                        string image = string.Empty;
                        // Makes a site-relative path by cutting the physical site root from the
                        // full name and prefixing ApplicationPath. With root "D:\site\" and file
                        // "D:\site\Images\a.png", this gives "/Images\a.png".
                        string filepath = HttpContext.Current.Request.ApplicationPath + pe.FullName.Substring(pe.FullName.IndexOf(HttpContext.Current.Server.MapPath("~")) + HttpContext.Current.Server.MapPath("~").Length,
                                                                pe.FullName.Length - HttpContext.Current.Server.MapPath("~").Length);

                        // Files that LegalUploadFile rejects get a fixed placeholder image instead
                        // of a preview. Their filesize stays "0*0".
                        if (SitePublicFunction.LegalUploadFile(pe.FullName, string.Empty))
                        {
                            if (noVerify)
                            {
                                image = "<span style='color:red;font-weight:600;'>无法预览,该图片有问题</span>";
                            }
                            else
                            {
                                // filesize keeps the original dimensions. The width and height
                                // below only shrink the preview to fit a 250-pixel box while
                                // keeping the aspect ratio. For example, 1000x400 has a ratio of
                                // 0.25, so the preview becomes 250x100.
                                filesize = string.Format("{0}*{1}", widthsize, heightsize);
                                if (widthsize > 250 || heightsize > 250)
                                {
                                    if (widthsize > heightsize)
                                    {
                                        double _w = 250d / widthsize;
                                        heightsize = (int)(_w * heightsize);
                                        widthsize = 250;
                                    }
                                    else
                                    {
                                        double _h = 250d / heightsize;
                                        widthsize = (int)(_h * widthsize);
                                        heightsize = 250;
                                    }
                                }
                                // The current tick count in the query string changes on every
                                // build, so browsers do not reuse a cached preview. http is empty
                                // here, so src is just filepath.
                                image = string.Format("<img src='{0}?v={4}' width='{1}px' height='{2}px' alt='{3}'/>", http + filepath, widthsize, heightsize, pe.FileName, DateTime.Now.Ticks);
                            }
                        }
                        else
                        {
                            image = "<img src='/Admin/Images/VideoImage.png'/>";
                        }
                        // Ids are numbered from 1 in insertion order, before any sorting or
                        // filtering. The size in KB is rounded to two decimals, so 1536 bytes
                        // gives "1.5KB".
                        row["Id"] = ++serialNumber;
                        row["view"] = image;
                        row["fileName"] = pe.FileName;
                        row["filesize"] = filesize;
                        row["fileLength"] = Math.Round((decimal)(pe.Size / 1024.00), 2) + "KB";
                        row["filePath"] = filepath.Replace("/", "\\");
                        row["PageName"] = peCollect.PageName;
                        dt.Rows.Add(row);
                    }
                }
            } 
            #endregion            

            dt.AcceptChanges();
            // The sort lives on DefaultView. The result is taken from DefaultView.ToTable below,
            // so the returned list is ordered by fileName.
            dt.DefaultView.Sort = "fileName";                       

            // The condition is reused as a DataTable filter. Column names such as [Name],
            // [M_Name], [App_Name] and [Path] are mapped to this table's fileName and filePath
            // columns. For example, "[Name] like '%logo%'" becomes "fileName like '%logo%'".
            if (!string.IsNullOrEmpty(condition))
            {
                DataTable tempTable = dt.Copy();
                if (!condition.Contains("fileName like"))
                {
                    condition = condition.Replace("[Name] like", "fileName like").Replace("[M_Name] like", "fileName like").Replace("[App_Name] like", "fileName like").Replace("[Path] like", "filePath like");
                }
                DataRow[] rows = tempTable.Select(condition);
                // The table is emptied and refilled with only the matching rows. The DefaultView
                // sort still applies to the rows that are brought back in.
                dt.Rows.Clear();
                foreach (DataRow r in rows)
                {
                    dt.ImportRow(r);
                }
            }
            GC.Collect();
            page_image_list = SitePublicFunction.TableToBaseIServiceList(dt.DefaultView.ToTable());
            if (dt != null)
            {
                dt.Rows.Clear();
                dt.Dispose();
            }
            // Only a freshly built list is stored. It is kept for 120 in whatever unit
            // CacheData.Set uses.
            CacheData.Set(cahceKey, page_image_list, 120);
            return page_image_list;
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="page"></param>
        /// <param name="saveXmlPath"></param>
        public void PageElementSerialize(List<PageElementCollection> page, string saveXmlPath)
        {
            // The list is first serialized to a string and then saved through XmlDocument. A
            // failure to save is logged and swallowed, but serializer exceptions still reach the
            // caller.
            XmlDocument document = new XmlDocument();
            using (StringWriter writer = new StringWriter())
            {
                XmlSerializer xs = new XmlSerializer(page.GetType());
                xs.Serialize(writer, page);
                document.LoadXml(writer.ToString());
                try
                {
                    document.Save(saveXmlPath);
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Error("页面元素序列化异常：" + ex.Message);
                }
            }
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="pathXml"></param>
        public List<PageElementCollection> PageElementDeserialize(string pathXml)
        {
            // Exceptions from reading or parsing the file are not caught here, and GetHtmlImage
            // does not catch them either.
            List<PageElementCollection> page = new List<PageElementCollection>();
            using (XmlReader reader = XmlReader.Create(pathXml)) 
            {
                XmlSerializer xsdes = new XmlSerializer(page.GetType());
                page = (List<PageElementCollection>)xsdes.Deserialize(reader);            
            }
            return page;
        }
        /// <summary>
        /// 获取所有图片
        /// </summary>
        /// <param name="root"></param>
        /// <param name="dataType"></param>
        public List<PageElementCollection> GetHtmlImage(string root, int dataType, string condition)
        {
            
            // The XML file acts as a lasting cache per dataType. Once it holds any page, that list
            // is returned as is and the folders are not scanned again.
            List<PageElementCollection> pageList = new List<PageElementCollection>();
            SolteVex.Business.CloudBusinessLogic cl = new SolteVex.Business.CloudBusinessLogic();
            string erMsg = string.Empty;
            string extendfileName = ".aspx";
            string pathXmlPath = HttpContext.Current.Server.MapPath("/Config/");
            string pathXmlElement = Path.Combine(pathXmlPath, string.Format("PageElement_{0}.xml", dataType));
            // A missing root returns an empty list before the Config folder or the XML file is
            // touched.
            if (!Directory.Exists(root))
            {
                return pageList;
            }

            if (!Directory.Exists(pathXmlPath))
                Directory.CreateDirectory(pathXmlPath);
            if (File.Exists(pathXmlElement))
            {
                pageList = this.PageElementDeserialize(pathXmlElement);
            }
            if (pageList.Count == 0)
            {
                //获取app图片
                if (dataType == 4)
                {
                    GetImageList(ref pageList, root, string.Empty);
                    return pageList;
                }
                DirectoryInfo homeDirectory = new DirectoryInfo(root);
                DataTable htmlfileName = cl.GetSkinDefaultResources(SitePublicValue.SiteId, out erMsg);
                // Only .aspx files directly in root are scanned. Each one must appear in the name
                // column of the skin's default resources, so a null resource table yields no
                // pages.
                foreach (FileInfo htmlFileInfo in homeDirectory.GetFiles())
                {
                    if (htmlFileInfo.Name.EndsWith(extendfileName) && htmlfileName != null && htmlfileName.Select("name='" + htmlFileInfo.Name + "'").Length > 0)
                    {
                        PageElementCollection pageCollection = new PageElementCollection();
                        List<PageElement> fileInfo = new List<PageElement>();                       
                        pageCollection.PageName = htmlFileInfo.Name;
                        GetHtmlImageUrlList(ref fileInfo, Path.Combine(root, htmlFileInfo.Name));
                        pageCollection.Comments = fileInfo;
                        pageList.Add(pageCollection);
                    }
                }
                if (dataType == 1)
                {                    
                    GetCommImageList(ref pageList, root);
                }
               
                // The list is saved even when it is empty. An empty file leads to a rebuild on the
                // next call.
                this.PageElementSerialize(pageList, pathXmlElement);
            }            
            return pageList;
        }

        /// <summary>
        /// 获取公共页面图片
        /// </summary>
        /// <param name="Filelist"></param>
        /// <param name="path"></param>
        public void GetCommImageList(ref List<PageElementCollection> Filelist, string path)
        {
            // Adds one pseudo page, "CommElement.aspx", that holds the QR code images for the
            // services that are switched on.
            PageElementCollection pageCollection = new PageElementCollection();
            List<PageElement> fileInfo = new List<PageElement>();
            List<string> codeList = new List<string>();
            if (SitePublicValue.Service.IsOpenMobile == 1)
            {
                string mqrCode = HttpContext.Current.Request.Url.Host.Replace(".", "").Replace("www", "");
                codeList.Add(Path.Combine(path, string.Format("Images/qrCode_{0}.jpg", mqrCode)));                
            }
            if (SitePublicValue.Service.IsOpenWeChat == 1)
            {                
                codeList.Add(Path.Combine(path, SitePublicValue.SiteConfig.DefaultQRCodeWeixin));
            }
            if (SitePublicValue.Service.IsOpenApp == 1)
            {
                codeList.Add(Path.Combine(path, "Images/qrCode_Android.jpg"));
                codeList.Add(Path.Combine(path, "Images/qrCode_IOS.jpg"));
            }
            // Any exception while reading the files is swallowed. The page is still added with
            // whatever images were collected before the error.
            try
            {
                GetCommImageDetail(ref fileInfo, codeList);
            }
            catch
            {
            }

            pageCollection.PageName = "CommElement.aspx";
            pageCollection.Comments = fileInfo;
            Filelist.Add(pageCollection);
        }

        /// <summary>
        /// 获取公共页面图片详细
        /// </summary>
        /// <param name="page"></param>
        /// <param name="code"></param>
        public void GetCommImageDetail(ref List<PageElement> page, List<string> code)
        {
            // Paths that do not exist are skipped silently. Path is stored relative to the
            // physical site root, in the same way filepath is built in GetPageElements.
            if (code.Count == 0)
                return;
            for (int i = 0; i < code.Count; i++)
            {
                PageElement pageElement = new PageElement();
                FileInfo info = new FileInfo(code[i]);
                if (info.Exists)
                {
                    pageElement.FileName = info.Name;
                    pageElement.Measure = string.Empty;
                    pageElement.Size = info.Length;
                    string temp = info.FullName.Substring(info.FullName.IndexOf(HttpContext.Current.Server.MapPath("~")) + HttpContext.Current.Server.MapPath("~").Length,
                                                                    info.FullName.Length - HttpContext.Current.Server.MapPath("~").Length);
                    pageElement.Path = temp;
                    pageElement.FullName = info.FullName;
                    page.Add(pageElement);
                }
            }
        }

        /// <summary>
        /// 获取页面名称
        /// </summary>
        /// <param name="text">条件</param>
        /// <param name="Extension">文件类型</param>
        public string GetPageName(string text,string Extension)
        {
            string name = string.Empty;
            int beginIndex = 0;
            int lenth = 0;
            // Takes the text up to the first Extension and keeps what follows the last single
            // quote, then adds the extension back. For example, "PageName='Index.aspx'" gives
            // "Index.aspx". If text does not contain Extension, IndexOf returns -1 and Substring
            // throws.
            text = text.Substring(0, text.IndexOf(Extension));
            beginIndex = text.LastIndexOf("'") + 1;
            lenth = text.Length - beginIndex;
            name = text.Substring(beginIndex, lenth) + Extension;
            return name;
        }

        /// <summary>
        /// 获取app图片列表
        /// </summary>
        /// <param name="pageElement"></param>
        /// <param name="path"></param>
        /// <param name="dirName"></param>
        public void GetImageList(ref List<PageElementCollection> pageElement, string path, string dirName)
        {
            // Walks the folder tree depth first. The call for each subfolder adds one page named
            // after that folder with its image files. The top call has an empty dirName, so it
            // adds nothing itself.
            PageElementCollection pageCollection = new PageElementCollection();
            List<string> appImgList = new List<string>() { 
                "icon_set_push.png",
                "open_child.png",
                "open_child_up.png",
                "app_open.png" };
            List<PageElement> fileInfo = new List<PageElement>();
            // The extension is wrapped in commas before the lookup, so only whole extensions
            // match. For example, ".png" matches but ".pn" does not.
            string imgFileType = ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.ico,";
            DirectoryInfo homeDirectory = new DirectoryInfo(path);
            if (!Directory.Exists(path))
            {
                return;
            }
            foreach (FileInfo htmlFileInfo in homeDirectory.GetFiles())
            {
                // The four named icons are left out when the full path contains "ios" in any
                // letter case.
                if ((htmlFileInfo.FullName.ToLower().Contains("ios") && appImgList.Contains(htmlFileInfo.Name)))
                    continue;
                if (imgFileType.Contains("," + htmlFileInfo.Extension.ToLower() + ","))
                {
                    PageElement pageElem = new PageElement();
                    pageElem.FileName = htmlFileInfo.Name;
                    pageElem.Measure = string.Empty;
                    pageElem.Size = htmlFileInfo.Length;
                    string temp = htmlFileInfo.FullName.Substring(htmlFileInfo.FullName.IndexOf(HttpContext.Current.Server.MapPath("~")) + HttpContext.Current.Server.MapPath("~").Length,
                                                                    htmlFileInfo.FullName.Length - HttpContext.Current.Server.MapPath("~").Length);
                    pageElem.Path = temp;
                    pageElem.FullName = htmlFileInfo.FullName;
                    fileInfo.Add(pageElem);
                }
            }
            if (!string.IsNullOrEmpty(dirName))
            {
                pageCollection.PageName = dirName;
                pageCollection.Comments = fileInfo;
                pageElement.Add(pageCollection);
            }

            DirectoryInfo[] subDirectory = homeDirectory.GetDirectories();

            foreach (DirectoryInfo dir in subDirectory)
            {
                GetImageList(ref pageElement, dir.FullName, dir.Name);
            }

        }

        /// <summary>
        /// 获取页面关联文件-图片文件、CSS文件
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="path"></param>
        public void GetHtmlImageUrlList(ref List<PageElement> fileInfo, string path)
        {
            // Matches text from "Images" or "m/Images" lazily up to the first image extension,
            // ignoring case. For example, src="Images/logo.png" yields "Images/logo.png", which is
            // resolved against the application base folder.
            string _r = "((m/Images|Images).*?(\\.jpg|\\.gif|\\.png|\\.bmp|\\.ico|\\.jpeg|\\.tif))";

            if (!File.Exists(path))
            {
                return;
            }
            string contentString = File.ReadAllText(path);
            Regex r = new Regex(_r, RegexOptions.IgnoreCase);
            MatchCollection m = r.Matches(contentString);
            System.Collections.IEnumerator enu = m.GetEnumerator();
            while (enu.MoveNext() && enu.Current != null)
            {
                PageElement pageElem = new PageElement();
                Match rs = (Match)enu.Current;
                // A match that is not a valid path makes FileInfo throw. That is logged and the
                // loop moves on to the next match.
                try
                {
                    FileInfo info = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rs.Value));
                    if (info.Exists)
                    {
                        pageElem.FileName = info.Name;
                        pageElem.Measure = string.Empty;
                        pageElem.Size = info.Length;
                        pageElem.Path = rs.Value;
                        pageElem.FullName = info.FullName;
                        // Duplicates are detected by file name alone, so a second file with the
                        // same name in another folder is not added.
                        if (!this.existsList(fileInfo, info.Name))
                        {
                            fileInfo.Add(pageElem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Error("页面元素路径:" + ex.Message);
                    continue;
                }
            }
            List<string> cssList = GetStyleFile(contentString);
            // Only the outermost call creates the visited set, seeding it with its own path, and
            // only that call clears it in finally. Nested calls therefore share one set.
            bool isRoot = this._visitedStyles == null;
            if (isRoot)
                this._visitedStyles = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { path };
            try
            {
                foreach (string _s in cssList)
                {
                    // Recurses into each linked CSS file to collect its images as well. Each
                    // stylesheet is read only once per page, so linked cycles end.
                    if (!this._visitedStyles.Add(_s))
                        continue;
                    this.GetHtmlImageUrlList(ref fileInfo, _s);
                }
            }
            finally
            {
                if (isRoot)
                    this._visitedStyles = null;
            }
        }
        /// <summary>
        /// 判断列表中是否已有该文件
        /// </summary>
        /// <param name="fileInfo">文件列表</param>
        /// <param name="fileName">文件名称</param>
        public bool existsList(List<PageElement> fileInfo, string fileName)
        {
            // The comparison is exact and case-sensitive on FileName.
            return fileInfo.Exists(page =>
            {
                if (page.FileName.Equals(fileName))
                {
                    return true;
                }
                return false;
            });
        }
        /// <summary>
        /// 获取页面中含有CSS文件
        /// </summary>
        /// <param name="content"></param>
        public List<string> GetStyleFile(string content)
        {
            List<string> cssList = new List<string>();
            // Matches text from "Css/" up to the first ".css", ignoring case, and joins it to the
            // application base folder. Whether the file exists is not checked here;
            // GetHtmlImageUrlList returns early for a missing path.
            string _css = "(Css/.*?(\\.css))";
            Regex css = new Regex(_css, RegexOptions.IgnoreCase);
            MatchCollection mCss = css.Matches(content);
            System.Collections.IEnumerator enuCss = mCss.GetEnumerator();
            while (enuCss.MoveNext() && enuCss.Current != null)
            {
                Match mCssValue = (Match)enuCss.Current;
                try
                {
                    cssList.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mCssValue.Value));
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Error("页面元素路径:" + ex.Message);
                    continue;
                }
            }
            return cssList;
        }
    }
}
