/*
 * Finds and compresses the thumbnail image folders of a site's pages. The site folder comes from a
 * .eims project path. The page list either comes from SourceDesign.GetPcPageList as a
 * '|'-separated string or is passed in directly. SkinDirectoryImage maps a page and an area name
 * to a folder under Images/SitePageListView and creates that folder when it is missing. Zip runs
 * each existing page through seven fixed areas, compresses each folder into a sibling .zip and
 * returns the archive paths it finds.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.BuildData.AppCode;
using System.Data.SQLite;
using static Shove._IO.File;
using System.IO;

namespace SolteVex.ManageDataBlock.BuildData.AppCode
{
    public class ResourceInfo
    {
        /// <summary>
        /// An empty value means no site, and it is only replaced when the constructor path ends in
        /// .eims. While it stays empty, SkinDirectoryImage returns "" for every call.
        /// </summary>
        private string _MSiteDirectory = "";

        public string MSiteDirectory
        {
            get { return _MSiteDirectory; }
            set { _MSiteDirectory = value; }
        }
        /// <summary>
        /// This stays null when the page-list string is empty, and Zip handles null the same way as
        /// an empty list.
        /// </summary>
        private List<string> _MSitePageList;

        public List<string> MSitePageList
        {
            get { return _MSitePageList; }
            set { _MSitePageList = value; }
        }

        /// <summary>
        /// The extension test lower-cases first, so ".EIMS" also matches, and the page list is
        /// requested even for other extensions. For example, "|a.html|b.html|" has its outer '|'
        /// trimmed, and "a.html|b.html" is passed to DataItems.StringToList with '|' as the
        /// separator.
        /// </summary>
        public ResourceInfo(string nSitePath)
        {
            if (Path.GetExtension(nSitePath).ToLower() == ".eims")
                MSiteDirectory = Path.GetDirectoryName(nSitePath);

            string tPagePathString = SourceDesign.GetPcPageList(nSitePath, false, null);
            if (!string.IsNullOrEmpty(tPagePathString))
            {
                MSitePageList = DataItems.StringToList(tPagePathString.Trim(new char[] { '|' }), '|');
            }
        }

        /// <summary>
        /// The caller's list reference is stored as is, so later changes the caller makes to that
        /// list are seen by Zip.
        /// </summary>
        public ResourceInfo(string nSitePath, List<string> nSitePageList)
        {
            if (Path.GetExtension(nSitePath).ToLower() == ".eims")
                MSiteDirectory = Path.GetDirectoryName(nSitePath);

            MSitePageList = nSitePageList;
        }

        /// <summary>
        /// 设置目录展示的图片路径
        /// </summary>
        /// <returns>文件夹的绝对URL路径</returns>
        public string SkinDirectoryImage(string nPageName, string nArea)
        {
            if (string.IsNullOrEmpty(MSiteDirectory) || string.IsNullOrEmpty(MSiteDirectory.Trim()))
                return "";
            else
            {
                string tImagesDirectory = "";
                if (string.IsNullOrEmpty(nPageName))
                    return tImagesDirectory;

                string nPageImageDirectory = AppConfig.PathCombine(MSiteDirectory, "Images/SitePageListView/" + Path.GetFileName(nPageName.Trim()));
                string tImagePath = AppConfig.PathCombine(nPageImageDirectory, nArea);
                if (!Directory.Exists(tImagePath))
                    Directory.CreateDirectory(tImagePath);
                return tImagePath;
            }

        }

        /// <summary>
        /// 对叶面缩略图进行压缩
        /// </summary>
        /// <returns>文件夹压缩包的绝对URL路径集合</returns>
        public List<string> Zip()
        {
            List<string> ZipList = new List<string>();
            if (MSitePageList != null && MSitePageList.Count > 0)
            {
                string tPath;
                foreach (string nEimsSitePage in MSitePageList)
                {
                    // Pages whose path is not an existing file are skipped.
                    if (File.Exists(nEimsSitePage))
                    {
                        try
                        {
                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_h");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");

                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_n");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");

                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_ba");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");

                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_c");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");

                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_b");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");

                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_bg");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");

                            tPath = SkinDirectoryImage(nEimsSitePage, "ea_m");
                            if (Directory.Exists(tPath)) CompressDirectory.Compress(tPath, tPath + ".zip", 6, false);
                            if (File.Exists(tPath + ".zip")) ZipList.Add(tPath + ".zip");
                        }
                        catch { }
                    }
                }
            }
            return ZipList;
        }
    }
}
