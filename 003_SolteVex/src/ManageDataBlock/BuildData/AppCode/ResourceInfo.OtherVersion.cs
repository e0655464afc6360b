/*
 * Packs the per-page image folders of a site into zip archives and returns the archive paths. A
 * constructor records the site directory, but only when the given path ends in .eims. The page
 * list comes either from the pipe-separated string that SourceDesign.GetPcPageList returns or from
 * the caller. Zip goes through that list and, for each page file that exists, asks
 * SkinDirectoryImage for seven area folders under Images/SitePageListView. It compresses each
 * folder to a sibling .zip and collects the archives it finds. Without a site directory,
 * SkinDirectoryImage yields "" and no folder is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Shove._IO;
using Shove._IO.File;
using System.Data.SqlClient;
using System.Data.SQLite;
using Shove._Web;
using ICSharpCode.TextEditor;
using Shove;
using System.Windows.Forms;
using Shove.Database;
using SolteVex.SiteDesigning.SynthDesign;
using Shove._Collection;
using SolteVex.BuildData.Page;
using SolteVex.Web.WebControl.Image;
using SolteVex.BuildData.Model;
using SolteVex.BuildData.AppCode;

namespace SolteVex.ManageDataBlock.BuildData.AppCode
{
    /// <summary>
    /// 判断系统当前资源信息
    /// </summary>
    public class ResourceInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nSitePath">频道路径地址</param>
        public ResourceInfo(string nSitePath)
        {
            // The extension check ignores case, so "Site.EIMS" also counts; for any other
            // extension MSiteDirectory stays "", which makes every SkinDirectoryImage call return
            // "".
            if (Path.GetExtension(nSitePath).ToLower() == ".eims")
            {
                this.MSiteDirectory = Path.GetDirectoryName(nSitePath);
            }
            // The page names arrive as one '|'-separated string, e.g. "|a.html|b.html|" becomes
            // "a.html|b.html" after the trim and then two list entries; a null or empty result
            // leaves MSitePageList null, so Zip returns an empty list.
            string nValue = SourceDesign.GetPcPageList(nSitePath, false, null);
            if (!string.IsNullOrEmpty(nValue))
            {
                this.MSitePageList = DataItems.StringToList(nValue.Trim(new char[] { '|' }), '|');
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nSitePath">频道路径地址</param>
        /// <param name="nSitePageList">页面名称（绝对路径）列表</param>
        public ResourceInfo(string nSitePath, List<string> nSitePageList)
        {
            if (Path.GetExtension(nSitePath).ToLower() == ".eims")
            {
                this.MSiteDirectory = Path.GetDirectoryName(nSitePath);
            }
            // The caller's list is kept by reference, so changes made to it later are seen by Zip.
            this.MSitePageList = nSitePageList;
        }

        /// <summary>
        /// Starts as "" rather than null, so a non-.eims path still passes the checks in
        /// SkinDirectoryImage without an exception.
        /// </summary>
        private string _MSiteDirectory = "";

        /// <summary>
        /// 站点绝对路径
        /// </summary>
        public string MSiteDirectory
        {
            get { return _MSiteDirectory; }
            set { _MSiteDirectory = value; }
        }

        private List<string> _MSitePageList;

        /// <summary>
        /// 站点页面绝对路径列表
        /// </summary>
        public List<string> MSitePageList
        {
            get { return _MSitePageList; }
            set { _MSitePageList = value; }
        }

        /// <summary>
        /// 获取指定的目录
        /// </summary>
        /// <param name="nPageName">页面名称</param>
        /// <param name="nArea">区域编码</param>
        /// <returns>目录路径</returns>
        public string SkinDirectoryImage(string nPageName, string nArea)
        {
            // The second test catches a directory made only of whitespace.
            if (string.IsNullOrEmpty(this.MSiteDirectory) || string.IsNullOrEmpty(this.MSiteDirectory.Trim()))
            {
                return "";
            }

            string nValue = "";
            if (string.IsNullOrEmpty(nPageName))
            {
                return nValue;
            }
            // Only the file name of the page is used, so a page "C:\web\news\list.html" maps to
            // the folder list.html under Images/SitePageListView in the site directory, and nArea
            // names a subfolder inside it.
            string p1 = AppConfig.PathCombine(this.MSiteDirectory, "Images/SitePageListView/" + Path.GetFileName(nPageName.Trim()));
            string p2 = AppConfig.PathCombine(p1, nArea);
            // Calling this creates the folder as a side effect, so Zip leaves all seven area
            // folders on disk for every existing page.
            if (!Directory.Exists(p2))
            {
                Directory.CreateDirectory(p2);
            }
            return p2;
        }

        /// <summary>
        /// 获取打包的资源
        /// </summary>
        /// <returns>压缩包路径列表</returns>
        public List<string> Zip()
        {
            // Archives are added per page in a fixed order: ea_h, ea_n, ea_ba, ea_c, ea_b, ea_bg,
            // ea_m.
            List<string> nValue = new List<string>();
            if (this.MSitePageList != null && this.MSitePageList.Count > 0)
            {
                foreach (string pageName in this.MSitePageList)
                {
                    // Only entries whose path is an existing file are packed; the others are
                    // skipped silently.
                    if (File.Exists(pageName))
                    {
                        // One try covers all seven areas, so an exception stops the remaining
                        // areas of this page only; archives already added stay in the list and the
                        // loop goes on to the next page.
                        try
                        {
                            #region 打包资源图片
                            //代表缩略图
                            string nPath = SkinDirectoryImage(pageName, "ea_h");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            // The archive is listed whenever the .zip exists after this step,
                            // including one left by an earlier call.
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            //代表列表样式-new
                            nPath = SkinDirectoryImage(pageName, "ea_n");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            //代表文档大图
                            nPath = SkinDirectoryImage(pageName, "ea_ba");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            //代表列表样式-center
                            nPath = SkinDirectoryImage(pageName, "ea_c");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            //代表列表样式-bottom
                            nPath = SkinDirectoryImage(pageName, "ea_b");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            //代表列表样式-background
                            nPath = SkinDirectoryImage(pageName, "ea_bg");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            //代表列表样式-mobile
                            nPath = SkinDirectoryImage(pageName, "ea_m");
                            if (Directory.Exists(nPath))
                            {
                                CompressDirectory.Compress(nPath, nPath + ".zip", 6, false);
                            }
                            if (File.Exists(nPath + ".zip"))
                            {
                                nValue.Add(nPath + ".zip");
                            }
                            #endregion
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // Empty when the page list is null or empty, or when no page file exists.
            return nValue;
        }
    }
}
