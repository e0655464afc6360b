/*
 * Builds the per-page, per-area resource tree that unpacked page code is written into, and reports
 * progress to a ListView. Static helpers post log rows or a clear request to the UI thread through
 * a button's BeginInvoke. Other static helpers wrap code blocks in start and end markers and pull
 * referenced local asset paths out of markup with regular expressions. An instance holds the site
 * directory and the PC or mobile view from its constructor, plus a page name and area set by
 * CreateFile(page, area), ChangePage or ChangeArea. These values are read on every path lookup
 * made by WriteFile, CopyFile and ZipBlockDirectory, so set them first; the private path getters
 * also create the files and folders they name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using SolteVex.BuildData.AppCode;
using System.Web;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace SolteVex.ExplodeData
{
    public class ShowExplode
    {
        /// <summary>
        /// 拆包信息提示
        /// </summary>
        public static void DPrintInfo(string PageName, string Info, Color ForeColor, Button btn, ListView listView)
        {
            // BeginInvoke queues PrintInfo on the thread that owns the button's handle and returns
            // without waiting. Rows therefore appear in the order posted, but only after this
            // method has returned. The button must already have a handle, or WinForms throws
            // InvalidOperationException.
            btn.BeginInvoke(new DelegatePrintInfoWithColor(PrintInfo), new object[] { PageName, Info, ForeColor, listView });

        }

        /// <summary>
        /// i is static, so it counts rows added across every ListView passed to PrintInfo. log
        /// receives only red or fuchsia rows and caught exceptions.
        /// </summary>
        static int i = 0; static Shove._IO.Log log = new Shove._IO.Log("ShowExplodeInfo");
        private delegate void DelegatePrintInfoWithColor(string PageName, string Info, Color ForeColor, ListView listView);
        /// <summary>
        /// 打印主界面的日志文本信息
        /// </summary>
        /// <param name="PageName">使用页面</param>
        /// <param name="Info">打印的信息</param>
        /// <param name="ForeColor">颜色</param>
        private static void PrintInfo(string PageName, string Info, Color ForeColor, ListView listView)
        {
            lock (listView)  //锁定,防止多线程时，一个cs()方法没有执行完毕，另一个cs()方法开始执行！
            {
                try
                {
                    // Each row has three columns: the page name, the local time stamp and the
                    // message text.
                    ListViewItem lvItem = new ListViewItem(PageName);
                    lvItem.SubItems.Add(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                    lvItem.SubItems.Add(Info);
                    listView.Items.Add(lvItem);
                    lvItem.ForeColor = ForeColor;
                    // Rows in red or fuchsia are also written to the log; rows in other colours
                    // appear only in the list.
                    if (ForeColor == Color.Red || ForeColor == Color.Fuchsia)
                    {
                        log.Write(Info);
                    }
                    i++;
                    // When the shared counter reaches 10000, the whole list is cleared, including
                    // the row just added, and the counter restarts at 1. The next clear therefore
                    // comes after 9999 more rows.
                    if (i >= 10000) { listView.Items.Clear(); i = 1; }
                    // Only this exact completion message is copied to the parent control's
                    // caption. A ListView with no parent throws NullReferenceException here, which
                    // the SystemException handler logs.
                    if (Info == "拆包已完成,请关闭。") listView.Parent.Text = Info;
                }
                catch (SystemException ex)
                {
                    log.Write("PrintInfo(string PageName, string Info, Color ForeColor)" + ex.ToString());
                }
            }
        }
        //清空控件
        static void ClearListItems(ListView listView)
        {

            // Null-guarded, so a clear request for a missing list does nothing.
            if (listView != null && listView.Items != null)
                listView.Items.Clear();
        }


        //清空，委托定义
        private delegate void DelegateClearItems(ListView listView);

        /// <summary>
        /// 清空listviw
        /// </summary>
        public static void ClearItems(Button btn, ListView listView)
        {
            // Like DPrintInfo, the clear runs later on the button's UI thread. Rows posted before
            // this call are cleared, and rows posted after it remain.
            btn.BeginInvoke(new DelegateClearItems(ClearListItems), new object[] { listView });
        }

        #region 构造方法参数
        private string _SiteDirectory;
        private string _Area;
        private string _PageName;
        /// <summary>
        /// Defaults to PC, but the constructor always replaces it. MOBILE moves every resource path
        /// under an extra m folder.
        /// </summary>
        private SourceDesignXml.OsEnum OsView = SourceDesignXml.OsEnum.PC;

        #endregion

        /// <summary>
        /// 拆分分析
        /// </summary>
        /// <param name="SiteDirectory">站点目录</param>
        public ShowExplode(string SiteDirectory, SourceDesignXml.OsEnum _OsView)
        {
            this.SiteDirectory = SiteDirectory;
            this.OsView = _OsView;
        }
        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="nContent">文件内容</param>
        /// <param name="nFileType">写文件类型</param>
        public bool WriteFile(string nContent, SourceDesign.mCodeType nFileType, string nAreaDivId)
        {
            // Null or empty content writes nothing and reports false.
            if (string.IsNullOrEmpty(nContent)) return false;
            string headDivWrap = GetAreaFlagString(nFileType, nAreaDivId);
            if (!(nContent.Trim()).StartsWith(headDivWrap)) nContent = headDivWrap + nContent;
            if (!(nContent.Trim()).EndsWith(headDivWrap)) nContent = nContent + headDivWrap;
            // Reading PathCodeFile, PathJsFile or PathCssFile creates the target file and its
            // folders if missing. The result is whatever DataItems.SetInnerHtml returns; any other
            // code type returns false without writing.
            switch (nFileType)
            {
                case SourceDesign.mCodeType.Aspx:
                    return DataItems.SetInnerHtml(PathCodeFile, nContent);
                case SourceDesign.mCodeType.Js:
                    return DataItems.SetInnerHtml(PathJsFile, nContent);
                case SourceDesign.mCodeType.Css:
                    return DataItems.SetInnerHtml(PathCssFile, nContent);
            }
            return false;
        }
        /// <summary>
        /// 复制文件
        /// </summary>
        public bool CopyFile(string relativelyFileName, string siteDirectory)
        {
            try
            {
                // A null or empty name is a failure, but a name with no extension counts as
                // success with nothing copied.
                if (string.IsNullOrEmpty(relativelyFileName)) return false;

                string fileExtension = System.IO.Path.GetExtension(relativelyFileName);
                if (string.IsNullOrEmpty(fileExtension) || string.IsNullOrEmpty(fileExtension.Trim())) return true;
                fileExtension = fileExtension.ToLower().Trim();
                // Only the file name is kept, so subfolders are flattened: images/a/logo.png and
                // images/b/logo.png both target the same Images/logo.png under the area root.
                string fileName = System.IO.Path.GetFileName(relativelyFileName);

                string nSourceFilePath = AppConfig.PathCombine(siteDirectory, relativelyFileName);
                string nTargetFilePath;
                // The lower-cased extension picks the folder: .js goes to Js, .css to Css, .swf to
                // Flash, and anything else, including .xml and images, to Images.
                if (fileExtension == ".js")
                {
                    nTargetFilePath = AppConfig.PathCombine(PathJsDir, fileName);
                    return DataItems.CopyFile(nSourceFilePath, nTargetFilePath);
                }
                else if (fileExtension == ".css")
                {
                    nTargetFilePath = AppConfig.PathCombine(PathCssDir, fileName);
                    return DataItems.CopyFile(nSourceFilePath, nTargetFilePath);
                }
                else if (fileExtension == ".swf")
                {
                    nTargetFilePath = AppConfig.PathCombine(PathFlashDir, fileName);
                    return DataItems.CopyFile(nSourceFilePath, nTargetFilePath);
                }
                else
                {
                    nTargetFilePath = AppConfig.PathCombine(PathImageDir, fileName);

                    // Only this branch checks that the source exists first; the other branches
                    // leave a missing source to DataItems.CopyFile.
                    if (!System.IO.File.Exists(nSourceFilePath)) return false;
                    return DataItems.CopyFile(nSourceFilePath, nTargetFilePath);
                }

            }
            catch (Exception)
            {
                // Any exception, whether from building paths or from copying, is reported as false
                // rather than thrown.
                return false;
            }
        }
        /// <summary>
        /// 批量复制文件到资源文件夹，每个拆包目录下的文件
        /// </summary>
        /// <param name="relativelyFileList">相对路径为集合</param>
        /// <param name="siteDirectory">源文件目录</param>
        public bool CopyFile(List<string> relativelyFileList, string siteDirectory, ShowExplode nInfo)
        {
            bool nState = true;
            string nPath;

            // Every entry is attempted even after a failure. The result is false if at least one
            // copy failed, and true for a null or empty list.
            if (relativelyFileList != null && relativelyFileList.Count > 0)
            {
                foreach (string item in relativelyFileList)
                {
                    // Leading dots are trimmed, so ../images/x.png and ./images/x.png both become
                    // /images/x.png. Links starting with http and ~/ paths are skipped and not
                    // counted as failures.
                    nPath = item.TrimStart('.');
                    if (nPath.StartsWith("http") || nPath.StartsWith("~/")) continue;
                    if (!CopyFile(nPath, siteDirectory))
                    {
                        nState = false;
                        // Each failure is reported through FrmDesigner.CreateSEI. nInfo only
                        // supplies the page and area for the message; the copy targets come from
                        // this instance.
                        if (nInfo != null)
                            FrmDesigner.CreateSEI(nInfo.PageName, string.Format("区域:{0}中文件复制失败：{1}", nInfo.Area, nPath), true);
                        else
                            FrmDesigner.CreateSEI("", "复制失败：" + nPath, true);
                    }
                }
            }
            return nState;
        }



        /// <summary>
        /// 设置构造方法参数
        /// </summary>
        /// <param name="PageName">目标页面名称</param>
        /// <param name="Area">目标页面区域</param>
        public void CreateFile(string PageName, string Area)
        {
            // Both values feed RootDirectory and AreaZipDir, so this call, or ChangePage and
            // ChangeArea, must come before any write, copy or zip.
            this.PageName = PageName; this.Area = Area;
        }
        /// <summary>
        /// 切换目标页面
        /// </summary>
        /// <param name="PageName">目标页面名称</param>
        public void ChangePage(string PageName)
        {
            // Later path lookups resolve under the new page; files already written stay where they
            // are.
            this.PageName = PageName;
        }
        /// <summary>
        /// 切换区域
        /// </summary>
        /// <param name="Area">目标页面区域</param>
        public void ChangeArea(string Area)
        {
            this.Area = Area;
        }

        #region 创建物理文件

        /// <summary>
        /// 创建文件
        /// </summary>
        private void CreateFile(string _F)
        {
            // Existing files are left untouched. For a new file the parent folder is created
            // first, because File.Create fails when the directory is missing.
            if (string.IsNullOrEmpty(_F) || System.IO.File.Exists(_F)) return;
            string nDir = System.IO.Path.GetDirectoryName(_F);
            if (!System.IO.Directory.Exists(nDir)) System.IO.Directory.CreateDirectory(nDir);
            if (!System.IO.File.Exists(_F))
            {
                // Close releases the stream that File.Create returns, so later writers can open
                // the empty file.
                System.IO.File.Create(_F).Close();
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        private void CreateDirectory(string _D)
        {
            if (string.IsNullOrEmpty(_D) || System.IO.Directory.Exists(_D)) return;
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!System.IO.Directory.Exists(_D)) System.IO.Directory.CreateDirectory(_D);
        }

        #endregion
        #region 创建目录:文件

        /// <summary>
        /// aspx代码文件
        /// </summary>
        private string PathCodeFile
        {
            get
            {
                // Every read of these path properties checks the disk and creates the file or
                // folder if absent, so merely asking for a path has that side effect.
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Code.txt");
                CreateFile(RootDic);
                return RootDic;
            }
        }
        /// <summary>
        /// js文件
        /// </summary>
        private string PathJsFile
        {
            get
            {
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Js/JScript.js");
                CreateFile(RootDic);
                return RootDic;
            }
        }
        /// <summary>
        /// js文件夹
        /// </summary>
        private string PathJsDir
        {
            get
            {
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Js");
                CreateDirectory(RootDic);
                return RootDic;
            }
        }

        /// <summary>
        /// css文件
        /// </summary>
        private string PathCssFile
        {
            get
            {
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Css/Css.css");
                CreateFile(RootDic);
                return RootDic;
            }
        }
        /// <summary>
        /// css文件夹
        /// </summary>
        private string PathCssDir
        {
            get
            {
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Css");
                CreateDirectory(RootDic);
                return RootDic;
            }
        }
        /// <summary>
        /// image文件夹
        /// </summary>
        private string PathImageDir
        {
            get
            {
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Images");
                CreateDirectory(RootDic);
                return RootDic;
            }
        }
        /// <summary>
        /// flash 文件夹
        /// </summary>
        private string PathFlashDir
        {
            get
            {
                string RootDic = AppConfig.PathCombine(RootDirectory(), "Flash");
                CreateDirectory(RootDic);
                return RootDic;
            }
        }
        #endregion
        #region 参数
        /// <summary>
        /// 网站物理路径
        /// </summary>
        public string SiteDirectory
        {
            get { return _SiteDirectory; }
            private set { _SiteDirectory = value; }
        }
        /// <summary>
        /// 区域
        /// </summary>
        public string Area
        {
            get { return _Area; }
            private set { _Area = value; }
        }

        private string Flag
        {
            // Lower-cases Area into an HTML comment such as <!--ea_h-->; a null Area throws
            // NullReferenceException.
            get { string flag = string.Format("<!--{0}-->", Area.ToLower()); return flag; }
        }
        /// <summary>
        /// 页面名称
        /// </summary>
        public string PageName
        {
            get { return _PageName; }
            private set { _PageName = value; }
        }
        #endregion
        #region 根目录
        /// <summary>
        /// 区域根目录
        /// </summary>
        private string RootDirectory()
        {
            // Example: page index with area ea_h on PC starts from SiteDirectory plus
            // Resources/index and then appends ea_h/bes/Heads/ea_h. On MOBILE the base is
            // SiteDirectory plus m/Resources/index instead.
            string DicRoot = AppConfig.PathCombine(SiteDirectory, "Resources/" + PageName);
            if (OsView == SourceDesignXml.OsEnum.MOBILE)//如果是移动端OS
                DicRoot = AppConfig.PathCombine(SiteDirectory, "m/Resources/" + PageName);
            // An area code with no mapping yields an empty folder name, so the appended part
            // becomes Area/bes//Area.
            DicRoot = AppConfig.PathCombine(DicRoot, Area + "/bes/" + GetResourceFolderName(Area) + "/" + Area);
            return DicRoot;
        }

        private static string GetResourceFolderName(string para)
        {
            // Matching is exact and case-sensitive; each known code returns the enum member's name
            // through ToString.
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
                default: return "";
            }
        }
        #endregion
        #region 编辑块
        /// <summary>
        /// 编辑块
        /// </summary>
        public static bool RefEditText(SourceDesign.mCodeType cy, string nBlockNumber, ref string nText, bool IsFlag = true)
        {

            // nText is trimmed before anything else, and the trimmed text is handed back through
            // ref even when no marker is added. A null nText throws here.
            bool nIsContinue = false; nText = nText.Trim(); string star; string end;
            #region 有编辑数据
            switch (cy)
            {
                case SourceDesign.mCodeType.Aspx:
                    {
                        star = string.Format("<!--{0}-->", nBlockNumber);
                        end = string.Format("<!--end_{0}-->", nBlockNumber);
                        // With IsFlag false, the text is replaced by whatever
                        // SourceDesignXml.GetIsBlockOnString returns, and the method reports
                        // false.
                        if (!IsFlag)
                        {//如果 false 则只 获取关标对象 索引
                            nText = SourceDesignXml.GetIsBlockOnString(nText, nBlockNumber, false);
                        }
                        else
                        {
                            // The text counts as already marked when it both starts with the start
                            // marker and ends with the end marker, or when
                            // SourceDesignXml.IsBlockOnString says so. Marked text is left alone
                            // and true is returned.
                            if (nText.StartsWith(star) && nText.EndsWith(end)) nIsContinue = true;
                            if (SourceDesignXml.IsBlockOnString(nText, nBlockNumber, false)) nIsContinue = true;
                            if (!nIsContinue)
                            {
                                // Example: block 3 with <p>x</p> becomes
                                // <!--3--><p>x</p><!--end_3--> and false is returned.
                                nText = string.Format("{0}{1}", star, nText);
                                nText = string.Format("{0}{1}", nText, end);
                            }
                        }
                        break;
                    }
                case SourceDesign.mCodeType.Js:
                case SourceDesign.mCodeType.Css:
                    {
                        // Js and Css share comment-style markers and, unlike Aspx, pass true to
                        // the SourceDesignXml helpers.
                        star = string.Format("/*{0}*/", nBlockNumber);
                        end = string.Format("/*end_{0}*/", nBlockNumber);
                        if (IsFlag)
                        {
                            if (nText.StartsWith(star) && nText.EndsWith(end)) nIsContinue = true;
                            //为boolean类型时将大区块框起来
                            if (SourceDesignXml.IsBlockOnString(nText, nBlockNumber, true)) nIsContinue = true;
                            if (!nIsContinue)
                            {
                                nText = string.Format("{0}\r\n{1}", star, nText);
                                nText = string.Format("\r\n{0}\r\n{1}", nText, end);
                            }
                        }
                        else
                        {
                            nText = SourceDesignXml.GetIsBlockOnString(nText, nBlockNumber, true);
                        }
                        break;
                    }
            }
            // True means the text was already marked in flag mode. False covers newly wrapped
            // text, extract mode and any other code type.
            return nIsContinue;
            #endregion
        }
        #endregion

        #region 外观
        /// <summary>
        /// 区域的开始和结束标签
        /// </summary>
        public static string GetAreaFlagString(SourceDesign.mCodeType cy, string nAreaDivId)
        {
            // Uses the same opening form as RefEditText but with the area id. Any other code type
            // gives an empty string, which makes WriteFile add no marker.
            string nStr = "";
            switch (cy)
            {
                case SourceDesign.mCodeType.Aspx:
                    nStr = string.Format("<!--{0}-->", nAreaDivId);
                    break;
                case SourceDesign.mCodeType.Js:
                    nStr = string.Format("/*{0}*/", nAreaDivId);
                    break;
                case SourceDesign.mCodeType.Css:
                    nStr = string.Format("/*{0}*/", nAreaDivId);
                    break;
            }
            return nStr;
        }
        #endregion

        #region 算法
        /// <summary>
        /// 比较器
        /// </summary>
        class ExplodeFileSort : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                // Any null or blank value compares as smaller, whatever the other value is.
                if (
                    string.IsNullOrEmpty(x) || string.IsNullOrEmpty(x.Trim()) ||
                    string.IsNullOrEmpty(y) || string.IsNullOrEmpty(y.Trim())
                    ) return -1;
                // Longer strings sort first. For example, x = a/b.png (7) and y = b.png (5) give 5
                // - 7 = -2, so x precedes y. Strings of equal length have no defined order.
                return y.Length - x.Length;
            }
        }
        /// <summary>
        /// 获取所有本地文件列表
        /// </summary>
        public static List<string> GetFileList(string nContent)
        {
            List<string> nList = new List<string>();
            // There are four pattern and group-name pairs, all capturing the group filePath. They
            // match quoted values after a colon that contain an images folder, url(...)
            // references, values of src-like attributes such as src, data-original, bigimg and
            // data, and the value of a movie param ending in .swf. Each pattern accepts plain,
            // backslash-escaped and &quot; quotes.
            ArrayList arrayList = ShowExplode.GetGroupRegex(nContent, ":\\s*(\"|\\')+(?<filePath>\\s*\\.*\\\\*/*images[/|\\\\]+[^\"|']*?\\.(jpg|png|jpeg|js|swf){1}?)", "filePath"
                                                                , "\\burl\\s*\\(\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?(?<filePath>.*?(\\.jpg|\\.gif|\\.png|\\.bmp|\\.jpeg|\\.js|\\.xml)).*?('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?\\)", "filePath"
                                                                , "\\s+(loadsrc|data-original|src|bigimg|smallimg|state1|state2|data)\\s*=\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?(?<filePath>.*?(\\.jpg|\\.gif|\\.png|\\.bmp|\\.jpeg|\\.js|\\.swf|\\.xml)).*?('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)", "filePath"
                                                                , "\\s+name\\s*=\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?movie('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;).*?value\\s*=\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?(?<filePath>.*?(\\.swf)).*?('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)", "filePath");
            if (arrayList != null && arrayList.Count > 0)
            {
                foreach (string FilePath in arrayList)
                {
                    // Duplicates are skipped with an exact, case-sensitive comparison before the
                    // list is sorted longest first.
                    if (!nList.Contains(FilePath))
                    {
                        nList.Add(FilePath);
                    }
                }
                nList.Sort(new ExplodeFileSort());
            }
            return nList;
        }

        /// <summary>
        /// 获得正则组
        /// </summary>
        /// <param name="Params">2元素组 0索引为 正则表达式 (None Except/Ignor Case)1索引为 组名</param>
        public static ArrayList GetGroupRegex(string Str, params object[] Params)
        {
            Regex objRegexs = null;
            Match objMatch = null;
            ArrayList List = new ArrayList();
            string Value = "";

            // Params alternates pattern and group name, so i steps by two. Each pattern is
            // compiled case-insensitively on every call.
            for (int i = 0; i < Params.Length; i += 2)
            {
                objRegexs = new Regex(Params[i].ToString(), RegexOptions.Compiled | RegexOptions.IgnoreCase);
                objMatch = objRegexs.Match(Str);
                while (objMatch.Success && i < objMatch.Length)
                {
                    Value = objMatch.Groups[Params[i + 1].ToString()].Value;
                    // Empty captures, and values already found by any earlier pattern, are
                    // skipped. The result keeps first-seen order across all patterns.
                    if (!Value.Equals("") && !List.Contains(Value))
                    {
                        List.Add(Value);
                    }
                    objMatch = objMatch.NextMatch();
                }
            }
            return List;
        }
        #endregion
        #region 打包
        /// <summary>
        /// 拆包文件夹
        /// </summary>
        public string AreaZipDir
        {
            get
            {
                // Uses Path.Combine directly and stops at the Resources/page/area folder, the same
                // prefix from which RootDirectory builds its bes path.
                string DicRoot = Path.Combine(SiteDirectory, "Resources/" + PageName + "/" + Area);
                if (OsView == SourceDesignXml.OsEnum.MOBILE)//如果是移动端OS
                    DicRoot = Path.Combine(SiteDirectory, "m/Resources/" + PageName + "/" + Area);
                return DicRoot;
            }
        }
        /// <summary>
        /// 打包
        /// </summary>
        public void ZipBlockDirectory()
        {
            try
            {
                System.Threading.Thread.Sleep(10);
                if (System.IO.Directory.Exists(AreaZipDir))
                {
                    try
                    {
                        // The archive is written beside the folder as AreaZipDir plus .zip, for
                        // example .../index/ea_h.zip.
                        Shove._IO.File.CompressDirectory.Compress(AreaZipDir, AreaZipDir + ".zip", 6, false);
                        FrmDesigner.CreateSEI(this.PageName, string.Format("{0}区打包完成", Area), false);
                    }
                    catch (Exception e) { FrmDesigner.CreateSEI(this.PageName, string.Format("{0}区压缩发生异常，Exception 信息：{1}", Area, e.ToString()), false); }
                }
                else
                {
                    // A missing area folder still reports the same completion message, with
                    // nothing compressed.
                    FrmDesigner.CreateSEI(this.PageName, string.Format("{0}区打包完成", Area), false);

                }
            }
            catch (Exception)
            { }
        }
        #endregion
    }


}
