/*
 * Writes the code, script and style of one page area into a per-page resource folder, copies the
 * files that code refers to, and zips the area folder. An instance holds the site directory and OS
 * view from its constructor, plus PageName and Area. CreateFile(PageName, Area), ChangePage or
 * ChangeArea must set those two before WriteFile, CopyFile or ZipBlockDirectory run, because
 * RootDirectory and AreaZipDir build every path from them. GetFileList extracts referenced paths
 * from text, and the list overload of CopyFile copies them into the Js, Css, Flash or Images
 * folders. The static members let worker threads post coloured log lines to a ListView on its UI
 * thread through BeginInvoke, sharing one line counter and one log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SolteVex.BuildData.AppCode;
using Shove._IO.File;
using SolteVex;

namespace SolteVex.ExplodeData
{
    public class ShowExplode
    {
        /// <summary>
        /// These delegate types match ClearListItems and PrintInfo so that those methods can be
        /// handed to Control.BeginInvoke.
        /// </summary>
        private delegate void DelegateClearItems(System.Windows.Forms.ListView listView);
        private delegate void DelegatePrintInfoWithColor(string PageName, string Info, System.Drawing.Color ForeColor, System.Windows.Forms.ListView listView);

        #region 接口用于多线程显示拆包详细日志

        /// <summary>
        /// 拆包日志
        /// </summary>
        /// <param name="PageName"></param>
        /// <param name="Info"></param>
        /// <param name="listView"></param>
        public static void DPrintInfo(string PageName, string Info, System.Drawing.Color ForeColor, System.Windows.Forms.Button btn, System.Windows.Forms.ListView listView)
        {
            // BeginInvoke queues PrintInfo on the thread that owns btn and returns without
            // waiting. listView is then touched on that thread, so both controls need to belong to
            // the same UI thread.
            btn.BeginInvoke(new DelegatePrintInfoWithColor(PrintInfo), new object[] { PageName, Info, ForeColor, listView }); 
        }

        public static void ClearItems(System.Windows.Forms.Button btn, System.Windows.Forms.ListView listView)
        {
            // The clear is queued on the button's UI thread in the same way as the log lines, so
            // it runs in order with any PrintInfo calls already posted.
            btn.BeginInvoke(new DelegateClearItems(ClearListItems), new object[] { listView });
        }
        private static  void ClearListItems(System.Windows.Forms.ListView listView)
        {
            if (listView != null && listView.Items != null)
            {
                listView.Items.Clear();
            }
        }

        /// <summary>
        /// Counts lines added through PrintInfo across every list view, because the field is
        /// static. ClearItems does not reset it.
        /// </summary>
        static int i = 0;
        /// <summary>
        /// A single log shared by all instances. PrintInfo writes to it only for highlighted lines
        /// and for its own exceptions.
        /// </summary>
        static Shove._IO.Log log = new Shove._IO.Log("ShowExplodeInfo");
        /// <summary>
        /// 拆包日志
        /// </summary>
        /// <param name="PageName"></param>
        /// <param name="Info"></param>
        /// <param name="listView"></param>
        private static void PrintInfo(string PageName, string Info, System.Drawing.Color ForeColor, System.Windows.Forms.ListView listView)
        {
            System.Windows.Forms.ListViewItem _LVI;
            // Locking on the list view makes concurrent PrintInfo calls for the same list run one
            // at a time while they add items and update the shared counter.
            lock (listView)
            {
                try
                {
                    _LVI = new System.Windows.Forms.ListViewItem(PageName);
                    _LVI.SubItems.Add(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                    _LVI.SubItems.Add(Info);
                    listView.Items.Add(_LVI);
                    _LVI.ForeColor = ForeColor;
                    // Only red or fuchsia lines are also written to the log file. Lines in other
                    // colours appear only in the list.
                    if (ForeColor == System.Drawing.Color.Red || ForeColor == System.Drawing.Color.Fuchsia)
                    {
                        log.Write(Info);
                    }
                    // Worked example: the 10,000th line is added, and then the list is cleared,
                    // that line included. The counter restarts at 1, not 0, so the next clear
                    // comes after 9,999 more lines.
                    i++;
                    // 集合多于10000个后清空
                    if (i >= 10000)
                    {
                        listView.Items.Clear();
                        i = 1;
                    }
                    // When Info equals this fixed completion message exactly, the message is
                    // copied into the Text of the list's parent control.
                    if (Info == "拆包已完成,请关闭。")
                    {
                        listView.Parent.Text = Info;
                    }

                }
                catch (SystemException Err)
                {
                    // Any SystemException here is logged together with the method signature and is
                    // not rethrown, so the queued UI call never throws.
                    log.Write("PrintInfo(string PageName, string Info, Color ForeColor)" + Err.ToString());
                }
            }
        }
        #endregion

        #region 变量

        /// <summary>
        /// Chooses between the Resources and m/Resources trees and between the bes and bes/m
        /// subfolders in the path getters.
        /// </summary>
        private SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum OsView;
        private string _SiteDirectory;
        private string _Area;
        private string _PageName;
        #endregion

        #region 构造方法

        /// <summary>
        /// Only the site directory and the OS view are set here. PageName and Area stay null until
        /// CreateFile, ChangePage or ChangeArea is called.
        /// </summary>
        public ShowExplode(string SiteDirectory, SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView)
        {
            this.SiteDirectory = SiteDirectory;
            OsView = _OsView;
        }
        #endregion

        #region 写入

        /// <summary>
        /// 写入当前页，当前区域对应的文件
        /// </summary>
        /// <param name="nContent"></param>
        /// <param name="nFileType"></param>
        /// <param name="nAreaDivId"></param>
        /// <returns></returns>
        public bool WriteFile(string nContent, SolteVex.BuildData.AppCode.SourceDesign.mCodeType nFileType, string nAreaDivId)
        {
            // Null or empty content writes nothing and reports failure.
            if (string.IsNullOrEmpty(nContent))
            {
                return false;
            }
            // Example: Aspx with area id "ea_h" gives the flag "<!--ea_h-->", so the content "x"
            // is stored as "<!--ea_h-->x<!--ea_h-->". The same flag goes at both ends. The checks
            // test the trimmed content, but the flag is added to the untrimmed text.
            string Flag = GetAreaFlagString(nFileType, nAreaDivId);
            if (!nContent.Trim().StartsWith(Flag))
            {
                nContent = Flag + nContent;
            }
            if (!nContent.Trim().EndsWith(Flag))
            {
                nContent = nContent + Flag;
            }
            // Each path getter creates its file, and any missing folders, before SetInnerHtml gets
            // the path. Types other than Aspx, Js and Css return false.
            switch (nFileType)
            {
                case SourceDesign.mCodeType.Aspx:
                    return DataItems.SetInnerHtml(PathCodeFile, nContent);
                case SourceDesign.mCodeType.Js:
                    return DataItems.SetInnerHtml(PathJsFile, nContent);
                case SourceDesign.mCodeType.Css:
                    return DataItems.SetInnerHtml(PathCssFile, nContent);
                default:
                    return false;
            }
        }
        #endregion

        #region CopyImage

        /// <summary>
        /// 复制图片，css，js
        /// </summary>
        /// <param name="relativelyFileName"></param>
        /// <param name="siteDirectory"></param>
        /// <returns></returns>
        public bool CopyFile(string relativelyFileName, string siteDirectory)
        {
            try
            {
                // The relative name is resolved against siteDirectory, but only the bare file name
                // is kept for the destination, so any subfolders in the source path are dropped.
                if (string.IsNullOrEmpty(relativelyFileName))
                {
                    return false;
                }
                string fileExtension = System.IO.Path.GetExtension(relativelyFileName);
                // A name without an extension counts as success and nothing is copied.
                if (string.IsNullOrEmpty(fileExtension) || string.IsNullOrEmpty(fileExtension.Trim()))
                {
                    return true;
                }
                fileExtension = fileExtension.ToLower().Trim();
                string fileName = System.IO.Path.GetFileName(relativelyFileName);
                string sourcePath = AppConfig.PathCombine(siteDirectory, relativelyFileName);
                // The file goes to a folder chosen by its lower-cased extension: .js to Js, .css
                // to Css, .swf to Flash, and every other extension to Images.
                if (fileExtension == ".js")
                {
                    string destPath = AppConfig.PathCombine(this.PathJsDir, fileName);
                    return DataItems.CopyFile(sourcePath, destPath);
                }
                else if (fileExtension == ".css")
                {
                    string destPath = AppConfig.PathCombine(this.PathCssDir, fileName);
                    return DataItems.CopyFile(sourcePath, destPath);
                }
                else if (fileExtension == ".swf")
                {
                    string destPath = AppConfig.PathCombine(this.PathFlashDir, fileName);
                    return DataItems.CopyFile(sourcePath, destPath);
                }
                else
                {
                    string destPath = AppConfig.PathCombine(this.PathImageDir, fileName);
                    // Only the Images branch checks whether the source exists. If it does not, the
                    // file is looked up by name under the site's m/Images folder, and false is
                    // returned when that is missing too.
                    if (!System.IO.File.Exists(sourcePath))
                    {
                        sourcePath = siteDirectory + "/m/Images/" + fileName;

                        if (!System.IO.File.Exists(sourcePath))
                        {
                            return false;
                        }
                    }
                    return DataItems.CopyFile(sourcePath, destPath);
                }
            }
            catch (Exception _E)
            {
                // Any exception turns into a false result and is not rethrown.
                string rr = _E.ToString() + _E.Message;
                return false;
            }
        }
        /// <summary>
        /// 复制图片，css，js
        /// </summary>
        /// <param name="relativelyFileName"></param>
        /// <param name="siteDirectory"></param>
        /// <returns></returns>
        public bool CopyFile(List<string> relativelyFileList, string siteDirectory, ShowExplode nInfo)
        {
            // An empty or null list reports success. One failed copy makes the result false, but
            // the loop still tries every remaining file.
            bool IsSuccessfully = true;
            if (relativelyFileList != null && relativelyFileList.Count > 0)
            {
                string relativelyFileName;
                foreach (string _F in relativelyFileList)
                {
                    relativelyFileName = _F;
                    // Leading dots are stripped, so "../Images/a.gif" becomes "/Images/a.gif"
                    // before it is resolved against siteDirectory.
                    relativelyFileName = _F.TrimStart('.');
                    // Paths that start with "http" or "~/" are left alone and are never counted as
                    // failures.
                    if (!relativelyFileName.StartsWith("http") && !relativelyFileName.StartsWith("~/"))
                    {
                        if (!this.CopyFile(relativelyFileName, siteDirectory))
                        {
                            IsSuccessfully = false;
                            // Each failure is reported through FrmDesigner.CreateSEI. The page and
                            // area are added to the message when nInfo is given.
                            if (nInfo != null)
                            {
                                FrmDesigner.CreateSEI(nInfo.PageName, "区域:" + nInfo.Area + "中文件复制失败：" + relativelyFileName, true);
                            }
                            else
                            {
                                FrmDesigner.CreateSEI("", "复制失败：" + relativelyFileName, true);
                            }
                        }
                    }
                }
            }
            return IsSuccessfully;
        }

        #endregion

        #region ChangePage or area

        /// <summary>
        /// Sets the page and the area that every later path is built from. This overload is public;
        /// the one-argument CreateFile below is the private file helper.
        /// </summary>
        public void CreateFile(string PageName, string Area)
        {
            this.PageName = PageName;
            this.Area = Area;
        }
        public void ChangePage(string PageName)
        {
            this.PageName = PageName;
        }
        public void ChangeArea(string Area)
        {
            this.Area = Area;
        }
        #endregion

        #region Private _Method

        //1.检测并创建文件
        private void CreateFile(string _F)
        {
            // Does nothing for a null or empty path or for a file that already exists.
            if (string.IsNullOrEmpty(_F) || System.IO.File.Exists(_F))
            {
                return;
            }
            // 获取指定路径 _F 是否存在 在的话否则创建好
            string dic = System.IO.Path.GetDirectoryName(_F);
            if (!System.IO.Directory.Exists(dic))
                System.IO.Directory.CreateDirectory(dic);
            if (!System.IO.File.Exists(_F))
                System.IO.File.Create(_F).Close();
        }
        //2.检测并创建文件夹
        private void CreateDirectory(string _D)
        {
            // Does nothing for a null or empty path or for a folder that already exists.
            if (string.IsNullOrEmpty(_D) || System.IO.Directory.Exists(_D))
            {
                return;
            }
            if (!System.IO.Directory.Exists(_D))
            {
                System.IO.Directory.CreateDirectory(_D);
            }
        }
        #endregion

        #region 生成路径

        /// <summary>
        /// 生成Code文件物理存储位置
        /// </summary>
        private string PathCodeFile
        {
            get
            {
                // Every read of these path properties can create the file or folder on disk, so
                // even a read-only use leaves the folder structure behind.
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Code.txt");
                this.CreateFile(Html);
                return Html;
            }
        }
        /// <summary>
        /// 生成Js文件物理存储位置
        /// </summary>
        private string PathJsFile
        {
            get
            {
                // The script file lives inside the Js folder, which is also where CopyFile puts
                // referenced .js files.
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Js/JScript.js");
                this.CreateFile(Html);
                return Html;
            }
        }

        /// <summary>
        /// 生成JS存储文件夹
        /// </summary>
        private string PathJsDir
        {
            get
            {
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Js");
                this.CreateDirectory(Html);
                return Html;
            }
            
        }
        /// <summary>
        /// 生成Css文件物理存储位置
        /// </summary>
        private string PathCssFile
        {
            get
            {
                // The stylesheet lives inside the Css folder, which is also where CopyFile puts
                // referenced .css files.
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Css/Css.css");
                this.CreateFile(Html);

                return Html;
            }
        }
        /// <summary>
        /// 生成Css存储文件夹
        /// </summary>
        private string PathCssDir
        {
            get
            {
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Css");
                this.CreateDirectory(Html);
                return Html;
            }
        }
        /// <summary>
        /// 生成Images存储文件夹
        /// </summary>
        private string PathImageDir
        {
            get
            {
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Images");
                this.CreateDirectory(Html);
                return Html;
            }
        }
        /// <summary>
        /// 生成Flash存储文件夹
        /// </summary>
        private string PathFlashDir
        {
            get
            {
                string Html = AppConfig.PathCombine(this.RootDirectory(), "Flash");
                this.CreateDirectory(Html);
                return Html;
            }
        }
        #endregion

        #region Get/Set函数

        public string SiteDirectory
        {
            get { return _SiteDirectory; }
            private set { _SiteDirectory = value; }
        }
        //用于区域生成
        public string Area
        {
            get { return _Area; }
            private set
            {
                _Area = value;
            }
        }
        //用于区域替换标识。
        private string Flag
        {
            get
            {
                // Builds the same HTML-comment form as GetAreaFlagString does for Aspx, but from
                // the current Area lower-cased.
                string Html = string.Format("<!--{0}-->", this.Area.ToLower());
                return Html;
            }
        }
        public string PageName
        {
            get { return _PageName; }
            private set { _PageName = value; }
        }
        //生成页面根路径
        private string RootDirectory()
        {
            // Worked example for WEB, page "index" and area "ea_h": SiteDirectory +
            // "Resources/index" + "ea_h/bes/Heads/ea_h". For MOBILE it is "m/Resources/index" +
            // "ea_h/bes/m/Heads/ea_h". Any view other than WEB takes the bes/m branch, but only
            // MOBILE takes the m/Resources base.
            string _MPath = AppConfig.PathCombine(this.SiteDirectory, "Resources/" + this.PageName);
            if (OsView == SourceDesignXml.OsEnum.MOBILE)
            {
                _MPath = AppConfig.PathCombine(this.SiteDirectory, "m/Resources/" + this.PageName);
            }
            if (OsView == SourceDesignXml.OsEnum.WEB)
            {
                _MPath = AppConfig.PathCombine(_MPath, this.Area + "/bes/"+GetResourceFolderName(this.Area) +"/" + this.Area);
            }
            else
            {
                _MPath = AppConfig.PathCombine(_MPath, this.Area + "/bes/m/" + GetResourceFolderName(this.Area) + "/" + this.Area);
            }
            return _MPath;
        }
        /// <summary>
        /// 获取解析目录名称
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        private static string GetResourceFolderName(string para)
        {
            // Maps an area id to the name of an ExplodeEnum member, which is what ToString
            // returns. An unknown id gives an empty string, so the folder segment between bes and
            // the area becomes empty.
            switch (para)
            { 
                case "ea_h":
                    {
                        return ExplodeEnum.ePageArea.Heads.ToString();
                    }
                case "ea_n":
                    {
                        return ExplodeEnum.ePageArea.Navigates.ToString();
                    }
                case "ea_ba":
                    {
                        return ExplodeEnum.ePageArea.Banners.ToString();
                    }
                case "ea_b":
                    {
                        return ExplodeEnum.ePageArea.Bottoms.ToString();
                    }
                case "ea_c":
                    {
                        return ExplodeEnum.ePageArea.Contents.ToString();
                    }
                case "ea_m":
                    {
                        return ExplodeEnum.ePageArea.Marketings.ToString();
                    }
                case "ea_bg":
                    {
                        return ExplodeEnum.ePageArea.Backgrounds.ToString();
                    }
                case "ea_mu":
                    {
                        return ExplodeEnum.ePageArea_M.Menu.ToString();
                    }
                case "ea_sh":
                        {
                            return ExplodeEnum.ePageArea_M.Share.ToString();
                        }
                default:
                        {
                            return "";
                        }
            }
        }
        #endregion

        #region Static  Core -Method

        /// <summary>
        /// 这是一个公用的加入删除Block方法
        /// </summary>
        /// <param name="cy">文本的类型</param>
        /// <param name="nBlockNumber">区块的编号</param>
        /// <param name="nText">文本</param>
        /// <returns></returns>
        public static bool RefEditText(SourceDesign.mCodeType cy, string nBlockNumber, ref string nText, bool IsFlag = true)
        {
            // The result is true only when the text already carried the block markers. It is false
            // when markers were added, when IsFlag is false, or when cy is neither Aspx, Js nor
            // Css.
            bool _Return = false;
            // nText is trimmed in place, so the caller gets trimmed text back even when nothing
            // else changes.
            nText = nText.Trim();
            string nStartFlag = "";
            string nEndFlag = "";
            switch (cy)
            {
                case SourceDesign.mCodeType.Aspx:
                    {
                        // For block "5" the markers are "<!--5-->" and "<!--end_5-->".
                        nStartFlag = string.Format("<!--{0}-->", nBlockNumber);
                        nEndFlag = string.Format("<!--end_{0}-->", nBlockNumber);
                        if (!IsFlag)//去掉区块编号。
                        {
                            // With IsFlag false the text is handed to
                            // SourceDesignXml.GetIsBlockOnString and replaced by its result; no
                            // markers are added.
                            nText = SourceDesignXml.GetIsBlockOnString(nText, nBlockNumber, false);
                        }
                        else
                        {
                            // An exact wrap in the two markers counts as already marked, and so
                            // does a match from IsBlockOnString below.
                            if (nText.StartsWith(nStartFlag) && nText.EndsWith(nEndFlag))
                            {
                                _Return = true;
                            }
                            //查找1-5,不判断是否隐藏。
                            if (SourceDesignXml.IsBlockOnString(nText, nBlockNumber, false))
                            {
                                _Return = true;
                            }
                            if (!_Return)
                            {
                                // Example: "<p>x</p>" becomes "<!--5--><p>x</p><!--end_5-->".
                                nText = string.Format("{0}{1}", nStartFlag, nText);
                                nText = string.Format("{0}{1}", nText, nEndFlag);
                            }
                        }
                    }
                    break;
                case SourceDesign.mCodeType.Js:
                case SourceDesign.mCodeType.Css:
                    {
                        nStartFlag = string.Format("/*{0}*/", nBlockNumber);
                        nEndFlag = string.Format("/*end_{0}*/", nBlockNumber);
                        if (IsFlag)
                        {
                            if (nText.StartsWith(nStartFlag) && nText.EndsWith(nEndFlag))
                            {
                                _Return = true;
                            }
                            if (SourceDesignXml.IsBlockOnString(nText, nBlockNumber, true))
                            {
                                _Return = true;
                            }
                            if (!_Return)
                            {
                                nText = string.Format("{0}\r\n{1}", nStartFlag, nText);
                                nText = string.Format("\r\n{0}\r\n{1}", nText, nEndFlag);
                            }
                        }
                        else//去掉区块编号。
                        {
                            nText = SourceDesignXml.GetIsBlockOnString(nText, nBlockNumber, true);
                        }
                    }
                    break;
            }
            return _Return;
        }
        /// <summary>
        /// 区域列命名
        /// </summary>
        /// <param name="cy"></param>
        /// <param name="nAreaDivId"></param>
        /// <returns></returns>
        public static string GetAreaFlagString(SourceDesign.mCodeType cy, string nAreaDivId)
        {
            string Flag = "";
            switch (cy)
            {
                case SourceDesign.mCodeType.Aspx:
                    {
                        Flag = string.Format("<!--{0}-->", nAreaDivId);
                    }
                    break;
                case SourceDesign.mCodeType.Js:
                    {
                        Flag = string.Format("/*{0}*/", nAreaDivId);
                    }
                    break;
                case SourceDesign.mCodeType.Css:
                    {
                        Flag = string.Format("/*{0}*/", nAreaDivId);
                    }
                    break;
            }
            return Flag;
        }

        /// <summary>
        /// 解析出css或js文件中的引用文件
        /// </summary>
        /// <param name="nContent"></param>
        /// <returns></returns>
        public static List<string> GetFileList(string nContent)
        {
            // Four pattern and group-name pairs go through GetGroupRegex: quoted images-folder
            // paths after a colon, url(...) references, src-like attributes, and Flash movie param
            // values. Each pair captures the path in the group named filePath.
            List<string> _FileList = new List<string>();

            ArrayList _AL = GetGroupRegex(nContent, new object[] {
                                                                 //background-image:url("../Images/about_bg.gif"); 
                                                                ":\\s*(\"|\\')+(?<filePath>\\s*\\.*\\\\*/*images[/|\\\\]+[^\"|']*?\\.(jpg|png|jpeg|js|swf){1}?)",
                                                                  "filePath",
//css background-image:url('../Images/about_bg.gif');                                                                  
                                                                  "\\burl\\s*\\(\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?(?<filePath>.*?(\\.jpg|\\.gif|\\.png|\\.bmp|\\.jpeg|\\.js|\\.xml)).*?('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?\\)",
                                                                  "filePath",
                                                                //img：现在只允许解析非替换指定href的url字符串。
                                                                   "\\s+(loadsrc|data-original|src|bigimg|smallimg|state1|state2|data)\\s*=\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?(?<filePath>[^('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?].*?(\\.jpg|\\.gif|\\.png|\\.bmp|\\.jpeg|\\.js|\\.swf|\\.xml)).*?('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?",
                                                                  "filePath",
                                                                //Object Flash，解析flash
                                                                  "\\s+name\\s*=\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?movie('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;).*?value\\s*=\\s*('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)?(?<filePath>.*?(\\.swf)).*?('|\\\"|\\\\'|\\\\\\\"|\\\\&quot;)",
                                                                  "filePath"
                                                              }
                                                );
            if (_AL != null && _AL.Count > 0)
            {
                foreach (string _Str in _AL)
                {
                    if (!_FileList.Contains(_Str))
                    {
                        _FileList.Add(_Str);
                    }
                }
                //计算字符长度一下。
                _FileList.Sort(new ExplodeFileSort());
            }
            return _FileList;
        }
        private class ExplodeFileSort : IComparer<string>
        {

            public int Compare(string x, string y)
            {
                // Null or blank strings always compare as smaller, whichever side they are on.
                // Otherwise a longer string sorts first. Equal lengths compare as equal, and
                // List.Sort does not keep their original order.
                if (string.IsNullOrEmpty(x) || string.IsNullOrEmpty(x.Trim()) || string.IsNullOrEmpty(y) || string.IsNullOrEmpty(y.Trim()))
                {
                    return -1;
                }
                return y.Length - x.Length;
            }
        }
        public static ArrayList GetGroupRegex(string Str, params object[] Params)
        {
            Regex _MyRegex = null;
            Match _Match = null;
            ArrayList _AL = new ArrayList();
            string _str = "";
            // Params is read in pairs, a pattern and then a group name, so the index steps by two;
            // an odd count fails on Params[i + 1]. Every pattern is compiled again,
            // case-insensitively, on each call.
            for (int i = 0; i < Params.Length; i += 2)
            {
                _MyRegex = new Regex(Params[i].ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                _Match = _MyRegex.Match(Str);
                int n = 0;
                while (_Match.Success && i < _Match.Length)
                {
                    _str = _Match.Groups[Params[i + 1].ToString()].Value;
                    // Empty captures are skipped, and so are values already found by this or any
                    // earlier pattern. The first-seen order is kept.
                    if (!_str.Equals("") && !_AL.Contains(_str))
                    {
                        _AL.Add(_str);
                    }
                    _Match = _Match.NextMatch();
                    n++;
                }
            }
            return _AL;
        }
        #endregion


        #region Resource目录地址
        public string AreaZipDir
        {
            get
            {
                // This is the area folder itself, Resources/PageName/Area, which contains the bes
                // subtree that RootDirectory points into. It is joined with System.IO.Path.Combine
                // rather than AppConfig.PathCombine.
                string _MPath = System.IO.Path.Combine(this.SiteDirectory, "Resources/" + this.PageName + "/" + this.Area);
                if (OsView == SourceDesignXml.OsEnum.MOBILE)
                {
                    // Only MOBILE switches to the m/Resources tree; every other view stays under
                    // Resources.
                    _MPath = System.IO.Path.Combine(this.SiteDirectory, "m/Resources/" + this.PageName + "/" + this.Area);
                }
                return _MPath;
            }
        }
        #endregion

        public void ZipBlockDirectory()
        {
            try
            {
                System.Threading.Thread.Sleep(10);
                if (System.IO.Directory.Exists(AreaZipDir))
                {
                    try
                    {
                        // The archive is written next to the folder, with ".zip" added to its
                        // path.
                        CompressDirectory.Compress(AreaZipDir, AreaZipDir + ".zip", 6, false);
                        FrmDesigner.CreateSEI(this.PageName, string.Format("{0}区打包完成", this.Area), false);
                    }
                    catch (Exception Ex)
                    {
                        // A compression failure is reported as a message and is not rethrown.
                        FrmDesigner.CreateSEI(this.PageName, string.Format("{0}区压缩发生异常，Exception 信息：{1}", this.Area, Ex.ToString()), false);
                    }
                }
                else
                {
                    // The same completion message is reported when the area folder does not exist,
                    // so no archive is made in that case.
                    FrmDesigner.CreateSEI(this.PageName, string.Format("{0}区打包完成", this.Area), false);
                }
            }
            catch (Exception)
            {
                //解析时视图可能已经关闭了。
            }
        }
    }
}
