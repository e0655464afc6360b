/*
 * Holds the metadata of one published design block and supplies static helpers for publishing site
 * pages. An instance is built from a '|'-separated descriptor that fills the data-file and
 * page-file fields, and CreateBlock then fills the block fields from a DataItems parse of a second
 * descriptor. The static helpers copy PC or mobile .aspx pages into a site directory, create the
 * image folder tree for list-view statistics, list the site pages that reference a block number,
 * and delete site Js, Css and image files that match files stored for a block. GetPageListByPageId
 * turns page ids into page names through a mapping fetched over HTTP by GetHtml, cached in static
 * fields until InitializePageList clears them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using System.Net;

using Shove;
using Shove.File;
using Shove.IO;
using Shove.Web;
using Shove.Database.MSSQL;

namespace SolteVex.BuildData.AppCode
{
    /// <summary>
    /// All static members, including IsCopyed and the page-id caches, are shared by every caller in
    /// the application domain, so concurrent publishes read and overwrite the same values.
    /// </summary>
    public class SourceDesign
    {

        /// <summary>
        /// PC:mCodeType=0 .aspx
        /// </summary>
        public enum mCodeType :int
        {
            /// <summary>
            /// The numeric values are written out, so each member keeps its integer value if
            /// members are reordered or added.
            /// </summary>
            Aspx = 0,
            Js = 1,
            Css = 2
        }

        #region Variable

        /// <summary>
        /// 是否在执行创建块文档时出现错误, true=出现错误
        /// </summary>
        public bool IsError = false;

        /// <summary>
        /// 是否在本次发布时修改了该网站页面　
        /// </summary>
        public static bool IsCopyed = false;

        /// <summary>
        /// 块ID
        /// </summary>
        private string _BlockId;

        /// <summary>
        /// 块名称
        /// </summary>
        private string _BlockName;

        /// <summary>
        /// 块页面内容标识组
        /// </summary>
        private string _BlockPageIdList;

        /// <summary>
        /// 块页面内容组
        /// </summary>
        private string _BlockPageValueList;

        /// <summary>
        /// 动态数据标识
        /// </summary>
        private string _BlockNumber;

        /// <summary>
        /// 模块ID
        /// </summary>
        private string _BlockBoxId;

        /// <summary>
        /// 页面区域环境
        /// </summary>
        private string _BlockAreaId;

        /// <summary>
        /// 页面类别，只针对PC，如：0=公共页;1=首页;2=频道页;3=搜索页;31=地产搜索页;4=标准页;5=广告页;6=专题页
        /// </summary>
        private string _BlockPagename;

        /// <summary>
        /// 块版本
        /// </summary>
        private long _BlockVersion;

        /// <summary>
        /// 块文件大小
        /// </summary>
        private long _BlockFileSize;

        /// <summary>
        /// 块
        /// </summary>
        private string _BloclRemoteFileName;

        /// <summary>
        /// 页面组
        /// </summary>
        private string _PageRemoteFileName;

        /// <summary>
        /// 动态数据
        /// </summary>
        private string _DataRemoteFileName;

        /// <summary>
        /// html主版
        /// </summary>
        private string _BlockRemoteFileName;

        /// <summary>
        /// 页面组文件大小
        /// </summary>
        private long _PageFileSize;

        /// <summary>
        /// 数据库文件大小
        /// </summary>
        private long _DataFileSize;

        /// <summary>
        /// 数据库文件版本
        /// </summary>
        private long _DataVersion;

        /// <summary>
        /// 页面文件版本
        /// </summary>
        private long _PageVersion;

        /// <summary>
        /// 数据文件通用标识
        /// </summary>
        private string _DataNumber;

        /// <summary>
        /// 页面文件通用标识
        /// </summary>
        private string _PageNumber;

        #endregion

        #region Porperty

        /// <summary>
        /// The block properties below are plain wrappers over their fields; CreateBlock is the only
        /// code here that assigns them.
        /// </summary>
        public string BlockId
        {
            get { return _BlockId; }
            set { _BlockId = value; }
        }
        public string BlockName
        {
            get { return _BlockName; }
            set { _BlockName = value; }
        }
        public string BlockPageIdList
        {
            get { return _BlockPageIdList; }
            set { _BlockPageIdList = value; }
        }
        public string BlockPageValueList
        {
            get { return _BlockPageValueList; }
            set { _BlockPageValueList = value; }
        }
        /// <summary>
        /// A null or empty stored number reads back as "default", while the field itself stays
        /// empty; CreateBlock can therefore leave it blank without callers getting an empty
        /// segment.
        /// </summary>
        public string BlockNumber
        {
            get
            {
                if (string.IsNullOrEmpty(_BlockNumber)) return "default";
                else return _BlockNumber;
            }
            set { _BlockNumber = value; }
        }
        public string BlockBoxId
        {
            get { return _BlockBoxId; }
            set { _BlockBoxId = value; }
        }
        public string BlockAreaId
        {
            get { return _BlockAreaId; }
            set { _BlockAreaId = value; }
        }
        public string BlockPagename
        {
            get { return _BlockPagename; }
            set { _BlockPagename = value; }
        }
        public long BlockVersion
        {
            get { return _BlockVersion; }
            set { _BlockVersion = value; }
        }
        public long BlockFileSize
        {
            get { return _BlockFileSize; }
            set { _BlockFileSize = value; }
        }
        public string BloclRemoteFileName
        {
            get { return _BloclRemoteFileName; }
            set { _BloclRemoteFileName = value; }
        }

        #endregion

        #region Block

        #region 构造函数

        /// <summary>
        /// 构造函数　
        /// </summary>
        /// <param name="_DB">数据库文件名：RemoteFileName('版本|文件')</param>
        public SourceDesign(string _DB)
        {
            // Field order is data number, data version, data remote file name, data size, page
            // number, page version, page remote file name, page size. For
            // "a|12|d.db|300|b|5|p.db|40", DataNumber is "a", DataVersion 12, DataRemoteFileName
            // "d.db", DataFileSize 300, and the page fields get b, 5, p.db and 40. Eleven fields
            // are accepted without raising IsError, but indexes 8 to 10 are not read here. A null
            // argument throws at Split.
            string[] mArr = _DB.Split(new char[] { '|' });
            if (mArr.Length != 8 && mArr.Length != 11)
            {
                // The flag is set here; parsing still continues below when all eight fields exist.
                IsError = true;
                // With fewer than eight fields the indexing below would throw
                // IndexOutOfRangeException, so construction stops with every data and page field
                // at its default.
                if (mArr.Length < 8) return;
            }

            // Only the two identifiers are URL-decoded; the remote file names at indexes 2 and 6
            // are stored exactly as received.
            DataNumber = HttpUtility.UrlDecode(mArr[0]);									//通用标识
            this.PageNumber = HttpUtility.UrlDecode(mArr[4]);									//通用标识

            // Versions and sizes are parsed with 0 passed as the fallback value, so non-numeric
            // text leaves them at 0 rather than failing construction.
            DataVersion = _Convert.StrToLong(mArr[1], 0);
            this.PageVersion = _Convert.StrToLong(mArr[5], 0);

            DataFileSize = _Convert.StrToLong(mArr[3], 0);
            this.PageFileSize = _Convert.StrToLong(mArr[7], 0);

            DataRemoteFileName = mArr[2];
            this.PageRemoteFileName = mArr[6];

        }

        #endregion

        /// <summary>
        /// 组合本地内容，以供本地UI下载(块内容)
        /// </summary>
        /// <param name="_BlockStr">BlockName('版本|块文件名')</param>
        /// <returns></returns>
        public bool CreateBlock(string _BlockStr)
        {
            // Parsing is delegated to DataItems; if it reports an error, the method returns false
            // and every block field keeps its earlier value.
            DataItems mDB = new DataItems(_BlockStr);
            if (mDB.IsError) return false;
            // An empty Number here still reads back as "default" through the BlockNumber getter.
            BlockNumber = mDB.Number;										//通用标识
            BlockId = mDB.Id;
            BlockName = mDB.Name;
            BlockVersion = _Convert.StrToLong(mDB.Version, 0);
            BlockBoxId = mDB.BoxId;
            BlockAreaId = mDB.PageArea;
            BlockPagename = mDB.PageName;
            // The page id and value lists are flattened into comma-joined strings, which is the
            // form GetPageListByPageId later splits on ','.
            BlockPageIdList = DataItems.ListToString(mDB.PageSizeIdList, ',', true);
            BlockPageValueList = DataItems.ListToString(mDB.PageSizeValueList, ',', true);
            BlockFileSize = _Convert.StrToLong(mDB.FileSize, 0);
            // This fills BlockRemoteFileName, which is a separate field from BloclRemoteFileName
            // above.
            BlockRemoteFileName = mDB.FileName;
            return true;
        }

        #endregion

        #region Public

        /// <summary>
        /// 页面组
        /// </summary>
        public string PageRemoteFileName
        {
            // Filled by the constructor from descriptor field 6.
            get { return _PageRemoteFileName; }
            set { _PageRemoteFileName = value; }
        }

        /// <summary>
        /// 动态数据
        /// </summary>
        public string DataRemoteFileName
        {
            // Filled by the constructor from descriptor field 2.
            get { return _DataRemoteFileName; }
            set { _DataRemoteFileName = value; }
        }
            
		
		/// <summary>
        /// 块
        /// </summary>
        public string BlockRemoteFileName
        {
            get { return _BlockRemoteFileName; }
            set { _BlockRemoteFileName = value; }
        }

        /// <summary>
        /// 页面组文件大小
        /// </summary>
        public long PageFileSize
        {
            // Filled by the constructor from descriptor field 7; 0 when that field does not parse.
            get { return _PageFileSize; }
            set { _PageFileSize = value; }
        }

        /// <summary>
        /// 数据库文件大小
        /// </summary>
        public long DataFileSize
        {
            // Filled by the constructor from descriptor field 3; 0 when that field does not parse.
            get { return _DataFileSize; }
            set { _DataFileSize = value; }
        }

        /// <summary>
        /// 数据库文件版本
        /// </summary>
        public long DataVersion
        {
            // Filled by the constructor from descriptor field 1.
            get { return _DataVersion; }
            set { _DataVersion = value; }
        }

        /// <summary>
        /// 页面文件版本
        /// </summary>
        public long PageVersion
        {
            // Filled by the constructor from descriptor field 5.
            get { return _PageVersion; }
            set { _PageVersion = value; }
        }

        /// <summary>
        /// 数据文件通用标识
        /// </summary>
        public string DataNumber
        {
            // URL-decoded descriptor field 0.
            get { return _DataNumber; }
            set { _DataNumber = value; }
        }

        /// <summary>
        /// 页面文件通用标识
        /// </summary>
        public string PageNumber
        {
            // URL-decoded descriptor field 4.
            get { return _PageNumber; }
            set { _PageNumber = value; }
        }

        #endregion
        #region Tools

        /// <summary>
        /// 复制PC网站页面
        /// </summary>
        /// <param name="_PageList"></param>
        /// <param name="_PageDirectory"></param>
        /// <param name="_SiteDirectory"></param>
        public static void CopyPcPageList(List<string> _PageList, string _PageDirectory, string _SiteDirectory, SourceDesignXml.OsEnum _OsView)
        {
            // The flag is reset before the loop, so afterwards it tells whether this call copied
            // at least one file. CopyMobilePageList does not reset it, so a later call to that
            // method only adds to the result.
            IsCopyed = false;
            if (_PageList != null && _PageList.Count > 0)
            {
                string m, n;
                foreach (string _Page in _PageList)
                {
                    // Empty page names are skipped, and an empty site directory skips every page,
                    // because there would be no destination path.
                    if (!string.IsNullOrEmpty(_Page) && !string.IsNullOrEmpty(_SiteDirectory))
                    {
                        m = AppConfig.PathCombine(_PageDirectory, _Page);
                        n = AppConfig.PathCombine(_SiteDirectory, _Page);
                        // For the mobile view, both source and destination get the m folder ahead
                        // of the page name, replacing the paths built just above.
                        if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                        {
                            m = AppConfig.PathCombine(_PageDirectory, @"\m\" + _Page);
                            n = AppConfig.PathCombine(_SiteDirectory, @"\m\" + _Page);
                        }
                        // Passing false means an existing destination page is overwritten only if
                        // it still contains one of the marker texts checked in SecrityCopyFile.
                        SecrityCopyFile(m, n, false);
                    }
                }
            }
        }

        /// <summary>
        /// 新建资讯列表统计目录
        /// </summary>
        /// <param name="_PageList"></param>
        /// <param name="_SiteDirectory"></param>
        /// <returns></returns>
        public static bool CreateSitePageListViewDirectory(List<string> _PageList, string _SiteDirectory, SourceDesignXml.OsEnum _OsView)
        {
            // The result is true when at least one per-page folder had to be created on this call;
            // the two extra folders after the loop do not affect it.
            bool mIsCreate = false;
            if (_PageList != null && _PageList.Count > 0)
            {
                string m, n;
                foreach (string _Page in _PageList)
                {
                    if (!string.IsNullOrEmpty(_Page))
                    {


                        // The folder is named after the file name of the trimmed entry, extension
                        // included, so "sub/news.aspx" becomes Images/SitePageListView/news.aspx
                        // under the site.
                        m = AppConfig.PathCombine(_SiteDirectory, "Images/SitePageListView/" + System.IO.Path.GetFileName(_Page.Trim()));
                        if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                        {
                            m = AppConfig.PathCombine(_SiteDirectory, "m/Images/SitePageListView/" + System.IO.Path.GetFileName(_Page.Trim()));
                        }

                        // Each area tag gets big and small subfolders; CreateDirectory also
                        // creates the intermediate tag folder. Existing folders are left as they
                        // are and do not set the flag.
                        n = m + "\\ea_bg\\big";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_bg\\small";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }
                        // Mobile pages get the ea_mu and ea_sh tags, while PC pages get ea_m
                        // instead. These match tags returned by GetAreaBySelectedId for the
                        // respective views.
                        if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                        {
                            n = m + "\\ea_mu\\big";
                            if (!Directory.Exists(n))
                            {
                                Directory.CreateDirectory(n);
                                mIsCreate = true;
                            }

                            n = m + "\\ea_mu\\small";
                            if (!Directory.Exists(n))
                            {
                                Directory.CreateDirectory(n);
                                mIsCreate = true;
                            }

                            n = m + "\\ea_sh\\big";
                            if (!Directory.Exists(n))
                            {
                                Directory.CreateDirectory(n);
                                mIsCreate = true;
                            }

                            n = m + "\\ea_sh\\small";
                            if (!Directory.Exists(n))
                            {
                                Directory.CreateDirectory(n);
                                mIsCreate = true;
                            }

                        }
                        else
                        {
                            n = m + "\\ea_m\\big";
                            if (!Directory.Exists(n))
                            {
                                Directory.CreateDirectory(n);
                                mIsCreate = true;
                            }

                            n = m + "\\ea_m\\small";
                            if (!Directory.Exists(n))
                            {
                                Directory.CreateDirectory(n);
                                mIsCreate = true;
                            }
                        }


                        // The remaining tags are created for both views.
                        n = m + "\\ea_ba\\big";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_ba\\small";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_b\\big";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_b\\small";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_c\\big";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_c\\small";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_n\\big";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_n\\small";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_h\\big";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }

                        n = m + "\\ea_h\\small";
                        if (!Directory.Exists(n))
                        {
                            Directory.CreateDirectory(n);
                            mIsCreate = true;
                        }
                    }
                }

                //新增“创意”，"提案"目录
                //创意图片目录
                string mPcCyDir = AppConfig.PathCombine(_SiteDirectory, "Images/SitePageListView/创意/big");
                // These two folders are created once per call, after the loop, and only when the
                // page list is non-empty; on a repeat call the Exists checks mean nothing changes.
                if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                {
                    mPcCyDir = AppConfig.PathCombine(_SiteDirectory, "m/Images/SitePageListView/创意/big");
                }
                if (!System.IO.Directory.Exists(mPcCyDir))
                {
                    System.IO.Directory.CreateDirectory(mPcCyDir);
                }

                //提案zip包目录
                string mPcTaDir = AppConfig.PathCombine(_SiteDirectory, "Images/SitePageListView/提案/ProjectZip");
                if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                {
                    mPcTaDir = AppConfig.PathCombine(_SiteDirectory, "m/Images/SitePageListView/提案/ProjectZip");
                }


                if (!System.IO.Directory.Exists(mPcTaDir))
                {
                    System.IO.Directory.CreateDirectory(mPcTaDir);
                }
            }
            return mIsCreate;
        }


        /// <summary>
        /// 复制Mobile网站页面
        /// </summary>
        /// <param name="_PageList"></param>
        /// <param name="_PageDirectory"></param>
        /// <param name="_SiteDirectory"></param>
        public static void CopyMobilePageList(List<string> _PageList, string _PageDirectory, string _SiteDirectory)
        {
            // Mobile pages are read from and written to the m folder of each directory; unlike
            // CopyPcPageList, IsCopyed is not reset first.
            if (_PageList != null && _PageList.Count > 0)
            {
                string m, n;
                foreach (string _Page in _PageList)
                {
                    if (!string.IsNullOrEmpty(_Page) && !string.IsNullOrEmpty(_SiteDirectory))
                    {
                        m = AppConfig.PathCombine(_PageDirectory, @"m\" + _Page);
                        n = AppConfig.PathCombine(_SiteDirectory, @"m\" + _Page);
                        SecrityCopyFile(m, n, false);
                    }
                }
            }
        }

        /// <summary>
        /// 物理复制目录文件　
        /// </summary>
        /// <param name="_Source">被复制文件地址</param>
        /// <param name="_Dest">复制文件到该地址</param>
        /// <param name="_IsDeleteExist">是否删除该目录下的源文件</param>
        /// <returns></returns>
        private static void SecrityCopyFile(string _Source, string _Dest, bool _IsDeleteExist)
        {
            // A missing source file ends the call without touching the destination or IsCopyed.
            if (string.IsNullOrEmpty(_Source) || string.IsNullOrEmpty(_Dest) || !File.Exists(_Source)) return;

            // When existing pages are to be kept, the destination is read and overwritten only if
            // it contains either marker text. A page containing neither is left as it is, and the
            // method returns.
            if (!_IsDeleteExist && File.Exists(_Dest))
            {
                string mDestHtml = DataItems.GetInnerHtml(_Dest);
                if (!mDestHtml.Contains("<div id=\"divMain\">欢迎使用") && !mDestHtml.Contains("网站开发系统"))
                    return;
            }

            string mDest_Directory = System.IO.Path.GetDirectoryName(_Dest);
            // Up to seven attempts are made. Any exception, such as a locked file, goes straight
            // to the next attempt without waiting; a successful copy sets IsCopyed and leaves the
            // loop. After seven failures the method returns silently.
            for (int i = 0; i < 7; i++)
            {
                try
                {
                    if (!System.IO.Directory.Exists(mDest_Directory))
                    {
                        System.IO.Directory.CreateDirectory(mDest_Directory);
                    }
                    System.IO.File.Copy(_Source, _Dest, true);
                    IsCopyed = true;
                }
                catch (Exception)
                { continue; }
                break;
            }
        }

        /// <summary>
        /// 获取站点下的所有 *.aspx 页面
        /// </summary>
        /// <param name="_SiteDirectory"></param>
        /// <returns></returns>
        public static string GetPcPageList(string _SiteDirectory, bool IsFullPath, string _BlockNumber)
        {
            // The result joins names with a trailing '|', for example "a.aspx|b.aspx|". It is an
            // empty string when nothing matches or when any exception, such as a missing
            // directory, is swallowed below.
            string _PageList = "";
            try
            {
                // A path to a .eims file is replaced by the directory that contains it.
                if (_SiteDirectory.EndsWith(".eims")) _SiteDirectory = System.IO.Path.GetDirectoryName(_SiteDirectory);
                string[] mFileArr = System.IO.Directory.GetFiles(_SiteDirectory, "*.aspx", System.IO.SearchOption.TopDirectoryOnly);
                if (mFileArr != null && mFileArr.Length > 0)
                {
                    string mHtml, nBlockNumber;
                    foreach (string mFile in mFileArr)
                    {
                        // A non-blank block number keeps only pages whose lower-cased text
                        // contains ds_number="<number>". For "News1", the search text is
                        // ds_number="news1". A null or whitespace-only number applies no filter.
                        if (!string.IsNullOrEmpty(_BlockNumber) && !string.IsNullOrEmpty(_BlockNumber.Trim()))
                        {
                            mHtml = DataItems.GetInnerHtml(mFile).ToLower();
                            nBlockNumber = "ds_number=\"" + _BlockNumber.ToLower() + "\"";
                            if (!mHtml.Contains(nBlockNumber))
                            {
                                continue;
                            }
                        }
                        // Full paths keep the directory; otherwise only the file name is listed.
                        if (IsFullPath)
                        {
                            _PageList += mFile + "|";
                        }
                        else
                        {
                            _PageList += System.IO.Path.GetFileName(mFile) + "|";
                        }
                    }
                }
            }
            catch { }
            return _PageList;
        }

        /// <summary>
        /// 获取站点下的所有Mobility-*.aspx(略去前缀) 页面
        /// </summary>
        /// <param name="_SiteDirectory"></param>
        /// <returns></returns>
        public static string GetMobilePageList(string _SiteDirectory, bool IsFullPath, string _BlockNumber)
        {
            // Works like GetPcPageList but searches the m subfolder. Without IsFullPath the
            // returned names carry no m folder, which matches how CopyMobilePageList adds it back.
            string _PageList = "";
            try
            {
                if (_SiteDirectory.EndsWith(".eims")) _SiteDirectory = System.IO.Path.GetDirectoryName(_SiteDirectory);
                string[] mFileArr = System.IO.Directory.GetFiles(AppConfig.PathCombine(_SiteDirectory, "m"), "*.aspx", System.IO.SearchOption.TopDirectoryOnly);
                if (mFileArr != null && mFileArr.Length > 0)
                {
                    string mHtml, nBlockNumber;
                    foreach (string mFile in mFileArr)
                    {
                        if (!string.IsNullOrEmpty(_BlockNumber) && !string.IsNullOrEmpty(_BlockNumber.Trim()))
                        {
                            mHtml = DataItems.GetInnerHtml(mFile).ToLower();
                            nBlockNumber = "ds_number=\"" + _BlockNumber.ToLower() + "\"";
                            if (!mHtml.Contains(nBlockNumber))
                            {
                                continue;
                            }
                        }

                        if (IsFullPath)
                        {
                            _PageList += mFile + "|";
                        }
                        else
                        {
                            _PageList += System.IO.Path.GetFileName(mFile) + "|";
                        }
                    }
                }
            }
            catch { }
            return _PageList;
        }

        /// <summary>
        /// 获取发布时球形资讯统计信息用PageListView文件夹所在路径 标记
        /// </summary>
        /// <param name="_SelectedId"></param>
        /// <returns></returns>
        public static string GetAreaBySelectedId(string _SelectedId)
        {
            // Unknown ids, including null, fall back to "ea_c". Several ids share a tag: "3" and
            // "31" both give "ea_ba", and "7" gives "ea_c".
            string _Area = "ea_c";
            switch (_SelectedId)
            {
                case "1": _Area = "ea_h"; break;
                case "2": _Area = "ea_n"; break;
                case "31": _Area = "ea_ba"; break;
                case "3": _Area = "ea_ba"; break;
                case "4": _Area = "ea_b"; break;
                case "6": _Area = "ea_m"; break;
                case "100001": _Area = "ea_c"; break;
                case "1001": _Area = "ea_h"; break;
                case "1002": _Area = "ea_n"; break;
                case "1003": _Area = "ea_ba"; break;
                case "1004": _Area = "ea_c"; break;
                case "1005": _Area = "ea_b"; break;
                case "1007": _Area = "ea_mu"; break;
                case "1008": _Area = "ea_sh"; break;
            }

            return _Area;
        }

        /// <summary>
        /// 删除系统发布保存为区块JS临时文件根据站点Js文件　
        /// </summary>
        /// <param name="mSiteDirectory"></param>
        /// <param name="nBlockId"></param>
        /// <param name="nBlockNumber"></param>
        public static bool DeleteBlockFileBySite(string mSiteDirectory, string nBlockId, string nBlockNumber, SourceDesignXml.OsEnum _OsView)
        {
            // Nothing is deleted unless the site directory holds at least one .eims file at its
            // top level. A missing site directory makes GetFiles throw, and this method does not
            // catch it.
            bool mIsExits = false;

            string[] mSiteFileArr = System.IO.Directory.GetFiles(mSiteDirectory, "*.eims", System.IO.SearchOption.TopDirectoryOnly);

            if (mSiteFileArr == null || mSiteFileArr.Length <= 0) return false;

            // The site targets are Js, Css and Images, or the same folders under m for the mobile
            // view.
            string mSiteJsDirectory = AppConfig.PathCombine(mSiteDirectory, "Js");
            if (_OsView == SourceDesignXml.OsEnum.MOBILE)
            {
                mSiteJsDirectory = AppConfig.PathCombine(mSiteDirectory, "m/Js");
            }
            string mSiteCssDirectory = AppConfig.PathCombine(mSiteDirectory, "Css");
            if (_OsView == SourceDesignXml.OsEnum.MOBILE)
            {
                mSiteCssDirectory = AppConfig.PathCombine(mSiteDirectory, "m/Css");
            }
            string mSiteImagesDirectory = AppConfig.PathCombine(mSiteDirectory, "Images");
            if (_OsView == SourceDesignXml.OsEnum.MOBILE)
            {
                mSiteImagesDirectory = AppConfig.PathCombine(mSiteDirectory, "m/Images");
            }

            //BlockFileDirectory
            string mBlockPageFileDirectory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/B/" + _OsView.ToString() + "/" + nBlockId);
            // Stored block files live under the application base directory in
            // SD/FILE/B/<view>/<block id>/<block number>, with Js, Css and Images subfolders. For
            // the PC view, block 12 and number "default", the Js folder is
            // SD/FILE/B/PC/12/default/Js.
            string mBlockFile_BlockJs = AppConfig.PathCombine(mBlockPageFileDirectory, nBlockNumber + @"\Js");
            string mBlockFile_BlockCss = AppConfig.PathCombine(mBlockPageFileDirectory, nBlockNumber + @"\Css");
            string mBlockFile_BlockImages = AppConfig.PathCombine(mBlockPageFileDirectory, nBlockNumber + @"\Images");

            string[] mBlockJsFileArr, mBlockCssFileArr, mBlockImagesFileArr;
            string mSiteJsFile, mSiteCssFile, mSiteImagesFile;
            // Each kind of file is processed only when its block folder exists and the matching
            // SourceDesignXml edit flag is set. Subfolders are included.
            if (Directory.Exists(mBlockFile_BlockJs) && SourceDesignXml.IsEditJs)
            {
                mBlockJsFileArr = Directory.GetFiles(mBlockFile_BlockJs, "*", System.IO.SearchOption.AllDirectories);
                if (mBlockJsFileArr != null && mBlockJsFileArr.Length > 0)
                {
                    foreach (string _mBlockJsFile in mBlockJsFileArr)
                    {
                        if (_mBlockJsFile.ToLower().IndexOf(mBlockFile_BlockJs.ToLower()) >= 0)
                        {
                            // The block folder prefix is swapped for the site folder after
                            // lower-casing the whole path. For example, .../default/Js/a/B.js maps
                            // to <site Js>/a/b.js, with the relative part lower-cased.
                            mSiteJsFile = _mBlockJsFile.ToLower().Replace(mBlockFile_BlockJs.ToLower(), mSiteJsDirectory);
                            // jscript.js is kept even when the block has a file of that name; the
                            // lower-cased comparison also catches "JScript.js".
                            if (File.Exists(mSiteJsFile) && System.IO.Path.GetFileName(mSiteJsFile) != "jscript.js")
                            {
                                // Deletion is retried up to seven times in a row, as in
                                // SecrityCopyFile, and gives up silently.
                                for (int i = 0; i < 7; i++)
                                {
                                    try
                                    {
                                        File.Delete(mSiteJsFile);
                                    }
                                    catch { continue; }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (Directory.Exists(mBlockFile_BlockCss) && SourceDesignXml.IsEditCss)
            {
                mBlockCssFileArr = Directory.GetFiles(mBlockFile_BlockCss, "*", System.IO.SearchOption.AllDirectories);
                if (mBlockCssFileArr != null && mBlockCssFileArr.Length > 0)
                {
                    foreach (string _mBlockCssFile in mBlockCssFileArr)
                    {
                        if (_mBlockCssFile.ToLower().IndexOf(mBlockFile_BlockCss.ToLower()) >= 0)
                        {
                            mSiteCssFile = _mBlockCssFile.ToLower().Replace(mBlockFile_BlockCss.ToLower(), mSiteCssDirectory);
                            // css.css is kept in the same way as jscript.js above.
                            if (File.Exists(mSiteCssFile) && System.IO.Path.GetFileName(mSiteCssFile) != "css.css")
                            {
                                for (int i = 0; i < 7; i++)
                                {
                                    try
                                    {
                                        File.Delete(mSiteCssFile);
                                    }
                                    catch { continue; }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (Directory.Exists(mBlockFile_BlockImages) && SourceDesignXml.IsEditImage)
            {
                mBlockImagesFileArr = Directory.GetFiles(mBlockFile_BlockImages, "*", System.IO.SearchOption.AllDirectories);
                if (mBlockImagesFileArr != null && mBlockImagesFileArr.Length > 0)
                {
                    foreach (string _mBlockImagesFile in mBlockImagesFileArr)
                    {
                        if (_mBlockImagesFile.ToLower().IndexOf(mBlockFile_BlockImages.ToLower()) >= 0)
                        {
                            mSiteImagesFile = _mBlockImagesFile.ToLower().Replace(mBlockFile_BlockImages.ToLower(), mSiteImagesDirectory);
                            // Images have no excluded name, so every matching site image is
                            // deleted.
                            if (File.Exists(mSiteImagesFile))
                            {
                                for (int i = 0; i < 7; i++)
                                {
                                    try
                                    {
                                        File.Delete(mSiteImagesFile);
                                    }
                                    catch { continue; }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return mIsExits;

        }

        /// <summary>
        /// The method returns the first line of the body, or the whole body when IsAll is set. It
        /// returns an empty string on any exception, which is logged, and for statuses other than
        /// 200 and 301.
        /// </summary>
        public static string GetHtml(string Url, string encodeing, int TimeoutSeconds, bool IsAll = false)
        {
            HttpWebRequest myReq = null;
            HttpWebResponse HttpWResp = null;
            StreamReader sr = null;
            try
            {
                if (!string.IsNullOrEmpty(Url) && Url.IndexOf("http://") < 0 && Url.StartsWith("http:"))
                {
                    Url = Url.Replace("http:", "http://");
                    Url = Url.Replace("http:////", "http://");
                }
                myReq = (HttpWebRequest)WebRequest.Create(Url);
                myReq.Method = "GET";
                myReq.ContentType = "text/html";
                myReq.ServicePoint.Expect100Continue = false;
                myReq.ServicePoint.UseNagleAlgorithm = false;
                // The connection limit applies to the service point, which is shared by all
                // requests to the same host.
                myReq.ServicePoint.ConnectionLimit = 512;
                myReq.AllowWriteStreamBuffering = false;
                // A timeout of 600 seconds becomes 600000 ms; zero or a negative value leaves the
                // default timeout.
                if (TimeoutSeconds > 0) myReq.Timeout = 1000 * TimeoutSeconds;
                // With redirects off, a 301 response is read as returned, while other 3xx statuses
                // fall through to the final empty return.
                myReq.AllowAutoRedirect = false;
                HttpWResp = (HttpWebResponse)myReq.GetResponse();

                if (HttpWResp.StatusCode == HttpStatusCode.OK || HttpWResp.StatusCode == HttpStatusCode.MovedPermanently)
                {
                    // An unknown encoding name throws here and ends in the catch with an empty
                    // result.
                    sr = new StreamReader(HttpWResp.GetResponseStream(), Encoding.GetEncoding(encodeing));
                    string tmp = "";
                    if (!IsAll)
                        tmp = sr.ReadLine();//只取返回页内容的首行需要注意该行，否则内容会有不完整
                    else
                        tmp = sr.ReadToEnd();//取全部内容返回
                    return tmp;
                }
            }
            catch (Exception ex)
            {
                AppConfig.WriteErrLog(string.Format("GetHtml->{0}", Url), ex);
                return "";
            }
            finally
            {
                // The cleanup runs after the return inside try as well. It closes the reader, then
                // the response, and aborts the request.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                    sr = null;
                }
                if (HttpWResp != null)
                {
                    HttpWResp.Close();
                    HttpWResp = null;
                }
                if (myReq != null)
                {
                    myReq.Abort();
                    myReq = null;
                }
            }
            return "";
        }

        /// <summary>
        /// These map page id to lower-cased page name, one map per view. GetPageListByPageId fills
        /// them once, and they are cleared only by InitializePageList.
        /// </summary>
        private static Dictionary<long, string> _PcPageIdColl = new Dictionary<long, string>();
        private static Dictionary<long, string> _MobilePageIdColl = new Dictionary<long, string>();

        /// <summary>
        /// These hold the raw mapping responses; an empty value means not fetched yet, or a failed
        /// fetch that the next lookup will retry.
        /// </summary>
        private static string _SiteGetPcHtml = "";
        private static string _SiteGetMobileHtml = "";



        /// <summary>
        /// 初始化页面列表
        /// </summary>
        public static void InitializePageList()
        {
            // After this call, the next lookup fetches the mapping again, so changed page names
            // are picked up.
            if (_PcPageIdColl != null) _PcPageIdColl.Clear();
            if (_MobilePageIdColl != null) _MobilePageIdColl.Clear();
            _SiteGetPcHtml = "";
            _SiteGetMobileHtml = "";
        }

        /// <summary>
        /// 通过页面标识获取页面名
        /// </summary>
        /// <param name="nPageIdList">系统配置页面标识</param>
        /// <param name="_OsView"></param>
        /// <returns></returns>
        public static List<string> GetPageListByPageId(string nPageIdList, SourceDesignXml.OsEnum _OsView)
        {
            // The result is an empty list when the mapping cannot be fetched or parsed, or when no
            // ids are given.
            List<string> _PageNameList = new List<string>();

            if (_OsView == SourceDesignXml.OsEnum.PC)
            {
                // The PC mapping is requested with os=0 and a 600-second timeout, and only the
                // first line of the response is used.
                if (string.IsNullOrEmpty(_SiteGetPcHtml) || string.IsNullOrEmpty(_SiteGetPcHtml.Trim()))
                    _SiteGetPcHtml = GetHtml(AppConfig.SDUrlBLHelpingAddr + "?os=0", "utf-8", 600, false);

                if (string.IsNullOrEmpty(_SiteGetPcHtml) || string.IsNullOrEmpty(_SiteGetPcHtml.Trim())) return _PageNameList;

                if (_PcPageIdColl.Count <= 0)
                {
                    // Every token is tried as an id and paired with the next token.
                    // "1^index.aspx|2^list.aspx" gives 1 to index.aspx and 2 to list.aspx, while
                    // "index.aspx" itself fails to parse and is skipped. A repeated id makes Add
                    // throw ArgumentException, which is not caught here.
                    string[] mSiteGetHtmlArr = _SiteGetPcHtml.Split(new char[] { '^', '|' });
                    for (int i = 0; i < mSiteGetHtmlArr.Length; i++)
                    {
                        long PageId = _Convert.StrToLong(mSiteGetHtmlArr[i], -9);
                        if (i + 1 < mSiteGetHtmlArr.Length)
                        {
                            string PageName = mSiteGetHtmlArr[i + 1];
                            if (PageId > 0 && !string.IsNullOrEmpty(PageName) && !string.IsNullOrEmpty(PageName.Trim()))
                            {
                                _PcPageIdColl.Add(PageId, PageName.ToLower());
                            }
                        }
                    }
                }

                if (_PcPageIdColl.Count <= 0 || string.IsNullOrEmpty(nPageIdList) || string.IsNullOrEmpty(nPageIdList.Trim())) return _PageNameList;

                // Edge commas are trimmed before splitting, so ",3,7," gives ids 3 and 7.
                nPageIdList = nPageIdList.Trim(',');
                string[] mPageIdArr = nPageIdList.Split(',');

                if (mPageIdArr == null || mPageIdArr.Length <= 0) return _PageNameList;

                foreach (string PageId in mPageIdArr)
                {
                    // Ids that do not parse become -9 and are skipped, as are ids missing from the
                    // map.
                    long mPageId = _Convert.StrToLong(PageId, -9);
                    //1.如果修改的是Master版块，那么发布时重新生成全部的页面　
                    if (mPageId == -1)
                    {
                        // An id of -1 replaces whatever was collected with the single entry "all"
                        // and stops the loop, so "3,-1,7" yields only "all".
                        _PageNameList.Clear();
                        _PageNameList.Add("all");
                        break;
                    }
                    if (mPageId >= 0 && _PcPageIdColl.ContainsKey(mPageId))
                    {
                        string PageName = _PcPageIdColl[mPageId];
                        _PageNameList.Add(PageName.Trim().ToLower());
                    }
                }
            }
            else
            {
                // The mobile branch repeats the PC steps with os=1 and its own response and map,
                // so the two views never mix.
                if (string.IsNullOrEmpty(_SiteGetMobileHtml) || string.IsNullOrEmpty(_SiteGetMobileHtml.Trim()))
                    _SiteGetMobileHtml = GetHtml(AppConfig.SDUrlBLHelpingAddr + "?os=1", "utf-8", 600, false);

                if (string.IsNullOrEmpty(_SiteGetMobileHtml) || string.IsNullOrEmpty(_SiteGetMobileHtml.Trim())) return _PageNameList;

                if (_MobilePageIdColl.Count <= 0)
                {
                    string[] mSiteGetHtmlArr = _SiteGetMobileHtml.Split(new char[] { '^', '|' });
                    for (int i = 0; i < mSiteGetHtmlArr.Length; i++)
                    {
                        long PageId = _Convert.StrToLong(mSiteGetHtmlArr[i], -9);
                        if (i + 1 < mSiteGetHtmlArr.Length)
                        {
                            string PageName = mSiteGetHtmlArr[i + 1];
                            if (PageId > 0 && !string.IsNullOrEmpty(PageName) && !string.IsNullOrEmpty(PageName.Trim()))
                            {
                                _MobilePageIdColl.Add(PageId, PageName.ToLower());
                            }
                        }
                    }
                }

                if (_MobilePageIdColl.Count <= 0 || string.IsNullOrEmpty(nPageIdList) || string.IsNullOrEmpty(nPageIdList.Trim())) return _PageNameList;

                nPageIdList = nPageIdList.Trim(',');
                string[] mPageIdArr = nPageIdList.Split(',');

                if (mPageIdArr == null || mPageIdArr.Length <= 0) return _PageNameList;

                foreach (string PageId in mPageIdArr)
                {
                    long mPageId = _Convert.StrToLong(PageId, -9);
                    //1.如果修改的是Master版块，那么发布时重新生成全部的页面　
                    if (mPageId == -1)
                    {
                        _PageNameList.Clear();
                        _PageNameList.Add("all");
                        break;
                    }
                    // As in the PC branch, unknown or unparsable ids are skipped, and names are
                    // trimmed and lower-cased.
                    if (mPageId >= 0 && _MobilePageIdColl.ContainsKey(mPageId))
                    {
                        string PageName = _MobilePageIdColl[mPageId];
                        _PageNameList.Add(PageName.Trim().ToLower());
                    }
                }
            }

            return _PageNameList;
        }


        #endregion
    }
}
