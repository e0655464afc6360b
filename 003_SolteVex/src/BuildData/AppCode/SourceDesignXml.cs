/*
 * Keeps a local copy of design packages in step with a server: a shared data package, a shared
 * page package and one package per block. Each package is described by a small key/value XML file
 * under SD/XML and stored as an archive under SD/FILE beneath the application folder. The
 * constructor copies the server's version, size and remote name for each package from a
 * SourceDesign. The PathDataDirectory, PathPageDirectory and PathBlockDirectory getters then
 * download an archive through a modal DownLoad dialog when it is outdated or missing, and extract
 * it when it is not marked extracted or its folder has no files. Data and page state is static and
 * shared by every instance, while block state is per instance and its files also depend on the
 * static OsView. The file also caches server page text under SD/Mark, finds marked block regions
 * in page, CSS and JS text, and stores numbered selection slots in a temp XML file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using Shove;
using static Shove._IO.File;

using SolteVex.BuildData.Windows;

namespace SolteVex.BuildData.AppCode
{
    public class SourceDesignXml
    {
        /// <summary>
        /// Server-side version and archive size for the data and page packages, set by the
        /// constructor. A downloaded archive is accepted only when its length equals the matching
        /// size, and only then is the persisted version replaced by the current one.
        /// </summary>
        private static long _CurrentDataVersion = 0L;
        private static long _CurrentPageVersion = 0L;
        private static long _CurrentDataSize = 0L;
        private static long _CurrentPageSize = 0L;
        /// <summary>
        /// Per-instance block equivalents of the server version and size above, used the same way
        /// by PathBlockDirectory.
        /// </summary>
        private long _CurrentBlockSize = 0L;
        private long _CurrentBlockVersion = 0L;
        
        /// <summary>
        /// Block id and number choose the block's files: its XML is
        /// SD/XML/B/&lt;OsView&gt;/&lt;BlockId&gt;/&lt;BlockNumber&gt;.xml, and its archive lies
        /// under the matching SD/FILE/B folder.
        /// </summary>
        private string _BlockId = "";
        private string _BlockNumber = "";
        /// <summary>
        /// Update flags live only in memory, unlike versions and extraction markers, which are
        /// persisted in XML. They start false and are set by the constructor or when an archive
        /// file is missing.
        /// </summary>
        private bool _IsUpdateBlock = false;
        private static bool _IsUpdateData = false;
        private static bool _IsUpdatePage = false;
        public static bool IsEditAspx = true;
        public static bool IsEditJs = true;
        public static bool IsEditCss = true;
        public static bool IsEditImage = true;

        /// <summary>
        /// With a null argument nothing is set, so static data and page values left by an earlier
        /// instance stay in effect. BlockId and BlockNumber are assigned before any block property
        /// is written, because every block property finds its XML file through them and through
        /// OsView.
        /// </summary>
        public SourceDesignXml(SourceDesign _SD)
        {
            if (_SD != null)
            {
                this.BlockId = _SD.BlockId;
                // Writing DataNumber and PageNumber stores them in Data.xml and Page.xml, which
                // also changes the archive names that PathDataZip and PathPageZip build.
                SourceDesignXml.DataNumber = _SD.DataNumber;
                SourceDesignXml.PageNumber = _SD.PageNumber;
                this.BlockNumber = _SD.BlockNumber;

                SourceDesignXml.CurrentDataSize = _SD.DataFileSize;
                SourceDesignXml.CurrentPageSize = _SD.PageFileSize;
                this.CurrentBlockSize = _SD.BlockFileSize;
                SourceDesignXml.CurrentDataVersion = _SD.DataVersion;
                SourceDesignXml.CurrentPageVersion = _SD.PageVersion;
                this.CurrentBlockVersion = _SD.BlockVersion;

                SourceDesignXml.DataRemoteFileName = _SD.DataRemoteFileName;
                SourceDesignXml.PageRemoteFileName = _SD.PageRemoteFileName;
                this.BlockRemoteFileName = _SD.BlockRemoteFileName;

                // Each update flag is true only when the persisted version is lower than the
                // server's. For example, stored 3 and current 5 set it, while stored 5 and current
                // 5 clear it. A missing key reads as 0, so any positive current version asks for a
                // download.
                SourceDesignXml.IsUpdateData = (SourceDesignXml.DataVersion < SourceDesignXml.CurrentDataVersion ? true : false);
                SourceDesignXml.IsUpdatePage = (SourceDesignXml.PageVersion < SourceDesignXml.CurrentPageVersion ? true : false);
                this.IsUpdateBlock = (this.BlockVersion < this.CurrentBlockVersion ? true : false);
            }
        }

        public static long CurrentDataVersion { get { return _CurrentDataVersion; } set { _CurrentDataVersion = value; } }
        public static long CurrentPageVersion { get { return _CurrentPageVersion; } set { _CurrentPageVersion = value; } }
        public static long CurrentDataSize { get { return _CurrentDataSize; } set { _CurrentDataSize = value; } }
        public static long CurrentPageSize { get { return _CurrentPageSize; } set { _CurrentPageSize = value; } }

        public long CurrentBlockSize { get { return _CurrentBlockSize; } set { _CurrentBlockSize = value; } }
        public long CurrentBlockVersion { get { return _CurrentBlockVersion; } set { _CurrentBlockVersion = value; } }


        /// <summary>
        /// Makes sure the directory and file exist, then returns the file path unchanged. A new
        /// file gets an empty configuration/appSettings skeleton, which SetConfigKeyValue needs
        /// because it fails when no appSettings element is present. An existing file is left as it
        /// is.
        /// </summary>
        private static string CreateXmlFile(string nDirectory, string nFileFullPath)
        {
            string vDirectory = nDirectory;
            string vFile = nFileFullPath;

            if (!Directory.Exists(vDirectory))
            {
                Directory.CreateDirectory(vDirectory);
            }

            if (!File.Exists(vFile))
            {
                File.Create(vFile).Close();

                StringBuilder vContent = new StringBuilder();
                // Only the declaration ends with a line break; the elements that follow are
                // written on one line.
                vContent.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                vContent.Append("<configuration>");
                vContent.Append("  <appSettings>");
                vContent.Append("  </appSettings>");
                vContent.Append("</configuration>");

                using (StreamWriter sw = File.AppendText(vFile))
                {
                    sw.Write(vContent);
                    sw.Flush();
                    sw.Close();
                }
            }

            return vFile;
        }

        /// <summary>
        /// Each read rebuilds the path and checks the disk, so every persisted data property below
        /// costs a directory check, a file check and a full XML load or save.
        /// </summary>
        public static string PathDataXml
        {
            get
            {
                string _Directory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/XML/D");
                string _File = AppConfig.PathCombine(_Directory, "Data.xml");

                return CreateXmlFile(_Directory, _File);
            }
        }

        public static string PathPageXml
        {
            get
            {
                string _Directory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/XML/P");
                string _File = AppConfig.PathCombine(_Directory, "Page.xml");

                return CreateXmlFile(_Directory, _File);
            }
        }

        /// <summary>
        /// Private because it needs this instance's BlockId and BlockNumber. The OsView part keeps
        /// PC and MOBILE blocks in separate folders.
        /// </summary>
        private string PathBlockXml
        {
            get
            {
                string _Directory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/XML/B/" + SourceDesignXml.OsView.ToString() + "/" + this.BlockId);
                string _File = AppConfig.PathCombine(_Directory, this.BlockNumber + ".xml");

                return CreateXmlFile(_Directory, _File);
            }
        }

        /// <summary>
        /// Project.xml holds the free-form keys read and written by GetProjectPagesAttr and
        /// SetProjectPagesAttr.
        /// </summary>
        public static string PathSiteXml
        {
            get
            {
                string _Directory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/XML/S");
                string _File = AppConfig.PathCombine(_Directory, "Project.xml");

                return CreateXmlFile(_Directory, _File);
            }
        }

        /// <summary>
        /// The archive name is the persisted DataNumber plus AppConfig.SDExtension. Only the folder
        /// is created here, never the file. With no DataNumber stored, the name starts with "0",
        /// the fallback that G returns.
        /// </summary>
        public static string PathDataZip
        {
            get
            {
                string vPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/D");
                string vFile = AppConfig.PathCombine(vPath, SourceDesignXml.DataNumber + AppConfig.SDExtension);

                if (!Directory.Exists(vPath))
                {
                    Directory.CreateDirectory(vPath);
                }

                return vFile;
            }
        }

        public static string PathPageZip
        {
            get
            {
                string vPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/P");
                string vFile = AppConfig.PathCombine(vPath, SourceDesignXml.PageNumber + AppConfig.SDExtension);

                if (!Directory.Exists(vPath))
                {
                    Directory.CreateDirectory(vPath);
                }

                return vFile;
            }
        }

        /// <summary>
        /// Per-instance archive path under SD/FILE/B/&lt;OsView&gt;/&lt;BlockId&gt;, named after
        /// BlockNumber. Its folder is created on each read.
        /// </summary>
        public string PathBlockZip
        {
            get
            {
                string vPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/B/" + SourceDesignXml.OsView.ToString() + "/" + this.BlockId);
                string vFile = AppConfig.PathCombine(vPath, this.BlockNumber + AppConfig.SDExtension);

                if (!Directory.Exists(vPath))
                {
                    Directory.CreateDirectory(vPath);
                }

                return vFile;
            }
        }

        /// <summary>
        /// This getter has side effects: it may show download dialogs, rewrite Data.xml and replace
        /// the extracted folder before it returns SD/FILE/D/&lt;DataNumber&gt;. The returned folder
        /// is created even when download and extraction both fail, so callers can receive a path to
        /// an empty folder.
        /// </summary>
        public static string PathDataDirectory
        {
            get
            {
                // vBaseDirectory and vDir name the same folder, reached once through the archive
                // path and once from the base directory.
                string vBaseDirectory = Path.GetDirectoryName(SourceDesignXml.PathDataZip);
                vBaseDirectory = AppConfig.PathCombine(vBaseDirectory, SourceDesignXml.DataNumber);

                // A missing archive forces a download even when the versions match.
                if (!File.Exists(SourceDesignXml.PathDataZip))
                {
                    SourceDesignXml.IsUpdateData = true;
                }

                string vPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/D");
                string vDir = AppConfig.PathCombine(vPath, SourceDesignXml.DataNumber);

                if (!Directory.Exists(vDir))
                {
                    Directory.CreateDirectory(vDir);
                }

                // Makes up to three download attempts. A success writes the new version, clears
                // the extracted marker so the fresh archive is unpacked below, and clears the
                // flag, which ends the loop on the next pass. After three failures the flag stays
                // true, so the next read of this property tries again.
                for (int v = 0; v < 3; v++)
                {
                    if (SourceDesignXml.IsUpdateData)
                    {
                        DownLoad vDownLoadData = new DownLoad(SourceDesignXml.DataRemoteFileName, SourceDesignXml.PathDataZip);
                        vDownLoadData.ShowDialog();

                        long vZipFileSize = SourceDesignXml.LocalFileSize(SourceDesignXml.PathDataZip);

                        // The length check compares against the size given to the constructor. For
                        // example, an expected size of 1048576 bytes rejects a 1048000-byte
                        // partial file even when the dialog reports no error.
                        if (!vDownLoadData.IsError && vZipFileSize == SourceDesignXml.CurrentDataSize)
                        {
                            SourceDesignXml.DataVersion = SourceDesignXml.CurrentDataVersion;
                            SourceDesignXml.IsUnZipDataed = false;
                            SourceDesignXml.IsUpdateData = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Extraction runs when the marker says the archive is not extracted, or when the
                // folder has no files at any depth. The marker is set only when extraction
                // succeeded and the folder now holds files, so a failed or empty extraction is
                // retried on the next read.
                if (!SourceDesignXml.IsUnZipDataed || !SourceDesignXml.IsFullDirectory(vBaseDirectory))
                {
                    if (SourceDesignXml.UnZipData() && SourceDesignXml.IsFullDirectory(vBaseDirectory))
                    {
                        SourceDesignXml.IsUnZipDataed = true;
                    }
                }

                return vDir;
            }
        }

        /// <summary>
        /// Same flow as PathDataDirectory, using Page.xml, PageNumber and SD/FILE/P.
        /// </summary>
        public static string PathPageDirectory
        {
            get
            {
                string vBaseDirectory = Path.GetDirectoryName(SourceDesignXml.PathPageZip);
                vBaseDirectory = AppConfig.PathCombine(vBaseDirectory, SourceDesignXml.PageNumber);

                if (!File.Exists(SourceDesignXml.PathPageZip))
                {
                    SourceDesignXml.IsUpdatePage = true;
                }

                string vPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/P");
                string vDir = AppConfig.PathCombine(vPath, SourceDesignXml.PageNumber);

                if (!Directory.Exists(vDir))
                {
                    Directory.CreateDirectory(vDir);
                }

                for (int v = 0; v < 3; v++)
                {
                    if (SourceDesignXml.IsUpdatePage)
                    {
                        DownLoad vDownLoadPage = new DownLoad(SourceDesignXml.PageRemoteFileName, SourceDesignXml.PathPageZip);
                        vDownLoadPage.ShowDialog();

                        long vZipFileSize = SourceDesignXml.LocalFileSize(SourceDesignXml.PathPageZip);

                        if (!vDownLoadPage.IsError && vZipFileSize == SourceDesignXml.CurrentPageSize)
                        {
                            SourceDesignXml.PageVersion = SourceDesignXml.CurrentPageVersion;
                            SourceDesignXml.IsUnzipPaged = false;
                            SourceDesignXml.IsUpdatePage = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                if (!SourceDesignXml.IsUnzipPaged || !SourceDesignXml.IsFullDirectory(vBaseDirectory))
                {
                    if (SourceDesignXml.UnZipPage() && SourceDesignXml.IsFullDirectory(vBaseDirectory))
                    {
                        SourceDesignXml.IsUnzipPaged = true;
                    }
                }

                return vDir;
            }
        }

        /// <summary>
        /// Block counterpart of the data getter, with up to four download attempts. Unlike the data
        /// and page getters, it does not create the numbered folder itself. It returns
        /// SD/FILE/B/&lt;OsView&gt;/&lt;BlockId&gt;/&lt;BlockNumber&gt;.
        /// </summary>
        public string PathBlockDirectory
        {
            get
            {
                string vPathDirectory = Path.GetDirectoryName(this.PathBlockZip);
                vPathDirectory = AppConfig.PathCombine(vPathDirectory, this.BlockNumber);

                if (!File.Exists(this.PathBlockZip))
                {
                    this.IsUpdateBlock = true;
                }

                for (int v = 0; v < 4; v++)
                {
                    if (this.IsUpdateBlock)
                    {
                        DownLoad _DownLoad = new DownLoad(this.BlockRemoteFileName, this.PathBlockZip);
                        _DownLoad.ShowDialog();

                        long vZipFileSize = SourceDesignXml.LocalFileSize(this.PathBlockZip);

                        if (!_DownLoad.IsError && vZipFileSize == this.CurrentBlockSize)
                        {
                            this.BlockVersion = this.CurrentBlockVersion;
                            this.IsUnZipBlocked = false;
                            this.IsUpdateBlock = false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                if (!this.IsUnZipBlocked || !SourceDesignXml.IsFullDirectory(vPathDirectory))
                {
                    if (this.UnZipBlock() && SourceDesignXml.IsFullDirectory(vPathDirectory))
                    {
                        this.IsUnZipBlocked = true;
                    }
                }

                return vPathDirectory;
            }
        }

        /// <summary>
        /// Returns the path of Code.txt directly inside the folder _P.
        /// </summary>
        public static string PathBlockCodeFullPath(string _P, string _N)
        {
            string _p = AppConfig.PathCombine(_P, _N);

            return AppConfig.PathCombine(_P, "Code.txt");
        }

        /// <summary>
        /// The returned path is Js/JScript.js joined onto _P as given.
        /// </summary>
        public static string PathBlockJsFullPath(string _P, string _N)
        {
            string _p = _P;

            if (!_P.ToLower().EndsWith(_N.ToLower()))
            {
                AppConfig.PathCombine(_P, _N);
            }

            return AppConfig.PathCombine(_p, "Js/JScript.js");
        }

        /// <summary>
        /// Returns the Js folder inside _P.
        /// </summary>
        public static string PathBlockJsDirectory(string _P, string _N)
        {
            string _p = AppConfig.PathCombine(_P, _N);

            return AppConfig.PathCombine(_P, "Js");
        }

        /// <summary>
        /// Returns the Images folder inside _P.
        /// </summary>
        public static string PathBlockImagesDirectory(string _P, string _N)
        {
            string _p = AppConfig.PathCombine(_P, _N);

            return AppConfig.PathCombine(_P, "Images");
        }

        /// <summary>
        /// Returns Css/Css.css inside _P.
        /// </summary>
        public static string PathBlockCssFullPath(string _P, string _N)
        {
            string _p = AppConfig.PathCombine(_P, _N);

            return AppConfig.PathCombine(_P, "Css/Css.css");
        }

        /// <summary>
        /// Returns the Css folder inside _P.
        /// </summary>
        public static string PathBlockCssDirectory(string _P, string _N)
        {
            string _p = AppConfig.PathCombine(_P, _N);

            return AppConfig.PathCombine(_P, "Css");
        }

        /// <summary>
        /// Removes SD/FILE/D/&lt;DataNumber&gt; and extracts the data archive again. Returns false
        /// when the archive is absent, the folder cannot be removed or any guard step throws;
        /// otherwise it returns the result of SecurityUnZip.
        /// </summary>
        public static bool UnZipData()
        {
            try
            {
                if (string.IsNullOrEmpty(SourceDesignXml.PathDataZip) || !File.Exists(SourceDesignXml.PathDataZip) || string.IsNullOrEmpty(SourceDesignXml.DataNumber))
                {
                    return false;
                }

                string vFullPath = Path.GetDirectoryName(SourceDesignXml.PathDataZip);

                if (string.IsNullOrEmpty(vFullPath))
                {
                    return false;
                }

                vFullPath = AppConfig.PathCombine(vFullPath, SourceDesignXml.DataNumber);

                string vInitPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/D");

                // The recursive delete runs only when the target's path text starts with the
                // SD/FILE/D base path.
                if (!vFullPath.StartsWith(vInitPath))
                {
                    return false;
                }

                if (!SourceDesignXml.SecurityDelete(vFullPath))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            // The archive is extracted into SD/FILE/D, the zip's own folder, not into the numbered
            // folder. PathDataDirectory's later file check on SD/FILE/D/<DataNumber> therefore
            // passes only when the archive's entries lie under a folder of that name.
            return SourceDesignXml.SecurityUnZip(SourceDesignXml.PathDataZip, Path.GetDirectoryName(SourceDesignXml.PathDataZip));
        }

        /// <summary>
        /// Same steps as UnZipData, for the page archive and the SD/FILE/P tree.
        /// </summary>
        public static bool UnZipPage()
        {
            try
            {
                if (string.IsNullOrEmpty(SourceDesignXml.PathPageZip) || !File.Exists(SourceDesignXml.PathPageZip) || string.IsNullOrEmpty(SourceDesignXml.PageNumber))
                {
                    return false;
                }

                string vFullPath = Path.GetDirectoryName(SourceDesignXml.PathPageZip);

                if (string.IsNullOrEmpty(vFullPath))
                {
                    return false;
                }

                vFullPath = AppConfig.PathCombine(vFullPath, SourceDesignXml.PageNumber);

                string vInitPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/P");

                if (!vFullPath.StartsWith(vInitPath))
                {
                    return false;
                }

                if (!SourceDesignXml.SecurityDelete(vFullPath))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return SourceDesignXml.SecurityUnZip(SourceDesignXml.PathPageZip, Path.GetDirectoryName(SourceDesignXml.PathPageZip));
        }

        /// <summary>
        /// Same steps for the block archive. The prefix check is against SD/FILE/B, so it accepts
        /// both OsView folders.
        /// </summary>
        public bool UnZipBlock()
        {
            try
            {
                if (string.IsNullOrEmpty(this.PathBlockZip) || !File.Exists(this.PathBlockZip) || string.IsNullOrEmpty(this.BlockNumber))
                {
                    return false;
                }

                string vFullPath = Path.GetDirectoryName(this.PathBlockZip);

                if (string.IsNullOrEmpty(vFullPath))
                {
                    return false;
                }

                vFullPath = AppConfig.PathCombine(vFullPath, this.BlockNumber);

                string vInitPath = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/FILE/B");

                if (!vFullPath.StartsWith(vInitPath))
                {
                    return false;
                }

                if (!SourceDesignXml.SecurityDelete(vFullPath))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return SourceDesignXml.SecurityUnZip(this.PathBlockZip, Path.GetDirectoryName(this.PathBlockZip));
        }

        /// <summary>
        /// Values persisted in Data.xml. Reads go through G, so a missing key gives "0", and stored
        /// text comes back lowercased by GetConfigKeyValue; for example, a remote name stored as
        /// "Pack.ZIP" reads as "pack.zip". Writes go through S, which retries up to five times and
        /// gives no sign of failure.
        /// </summary>
        public static long DataVersion { get { return _Convert.StrToLong(SourceDesignXml.G(SourceDesignXml.PathDataXml, "DataVersion"), 0L); } set { SourceDesignXml.S(SourceDesignXml.PathDataXml, "appSettings", "DataVersion", value + ""); } }
        public static string DataNumber { get { return SourceDesignXml.G(SourceDesignXml.PathDataXml, "DataNumber"); } set { SourceDesignXml.S(SourceDesignXml.PathDataXml, "appSettings", "DataNumber", value); } }
        public static bool IsUpdateData { get { return _IsUpdateData; } set { _IsUpdateData = value; } }
        public static string DataRemoteFileName { get { return SourceDesignXml.G(SourceDesignXml.PathDataXml, "RemoteFileName"); } set { SourceDesignXml.S(SourceDesignXml.PathDataXml, "appSettings", "RemoteFileName", value); } }
        public static string DataRemoteFileSize { get { return SourceDesignXml.G(SourceDesignXml.PathDataXml, "RemoteFileSize"); } set { SourceDesignXml.S(SourceDesignXml.PathDataXml, "appSettings", "RemoteFileSize", value); } }

        /// <summary>
        /// Accepts "1" or "true" in any case; anything else is false, including the "0" that a
        /// missing key yields. The setter stores bool text such as "True", which reads back as true
        /// after lowercasing.
        /// </summary>
        public static bool IsUnZipDataed
        {
            get
            {
                string vIsUnZip = SourceDesignXml.G(SourceDesignXml.PathDataXml, "IsUnZiped");

                if (string.IsNullOrEmpty(vIsUnZip))
                {
                    return false;
                }

                vIsUnZip = vIsUnZip.ToLower().Trim();

                if (vIsUnZip == "1" || vIsUnZip == "true")
                {
                    return true;
                }

                return false;
            }
            set { SourceDesignXml.S(SourceDesignXml.PathDataXml, "appSettings", "IsUnZiped", value + ""); }
        }

        /// <summary>
        /// Page.xml counterparts. Data.xml and Page.xml use the same key names, such as
        /// RemoteFileName and IsUnZiped, but in separate files.
        /// </summary>
        public static long PageVersion { get { return _Convert.StrToLong(SourceDesignXml.G(SourceDesignXml.PathPageXml, "PageVersion"), 0L); } set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "PageVersion", value + ""); } }
        public static string PageNumber { get { return SourceDesignXml.G(SourceDesignXml.PathPageXml, "PageNumber"); } set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "PageNumber", value); } }
        public static string PageRemoteFileName { get { return SourceDesignXml.G(SourceDesignXml.PathPageXml, "RemoteFileName"); } set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "RemoteFileName", value); } }
        public static bool IsUpdatePage { get { return _IsUpdatePage; } set { _IsUpdatePage = value; } }

        /// <summary>
        /// Same parse rule as IsUnZipDataed, applied to Page.xml.
        /// </summary>
        public static bool IsUnzipPaged
        {
            get
            {
                string vIsUnZip = SourceDesignXml.G(SourceDesignXml.PathPageXml, "IsUnZiped");

                if (string.IsNullOrEmpty(vIsUnZip))
                {
                    return false;
                }

                vIsUnZip = vIsUnZip.ToLower().Trim();

                if (vIsUnZip == "1" || vIsUnZip == "true")
                {
                    return true;
                }

                return false;
            }
            set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "IsUnZiped", value + ""); }
        }

        public static string PageRemoteFileSize { get { return SourceDesignXml.G(SourceDesignXml.PathPageXml, "RemoteFileSize"); } set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "RemoteFileSize", value); } }
        /// <summary>
        /// Stored in Page.xml beside the package keys; an unset value reads as "0".
        /// </summary>
        public static string PageUrlParameter { get { return SourceDesignXml.G(SourceDesignXml.PathPageXml, "UrlParameter"); } set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "UrlParameter", value); } }

        public static string tPageNameSelected
        {
            get
            {
                return SourceDesignXml.G(SourceDesignXml.PathPageXml, "tPageNameSelected");
            }
            set
            {
                SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "tPageNameSelected", value);
            }
        }

        public static string tPageIdSelected
        {
            get
            {
                return SourceDesignXml.G(SourceDesignXml.PathPageXml, "tPageIdSelected");
            }
            set
            {
                SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "tPageIdSelected", value);
            }
        }

        /// <summary>
        /// Same "1"/"true" rule as the extraction markers, stored in Page.xml.
        /// </summary>
        public static bool IsReSetProjected
        {
            get
            {
                string vIsReSetProjected = SourceDesignXml.G(SourceDesignXml.PathPageXml, "IsReSetProjected");

                if (string.IsNullOrEmpty(vIsReSetProjected))
                {
                    return false;
                }

                vIsReSetProjected = vIsReSetProjected.ToLower().Trim();

                if (vIsReSetProjected == "1" || vIsReSetProjected == "true")
                {
                    return true;
                }

                return false;
            }
            set { SourceDesignXml.S(SourceDesignXml.PathPageXml, "appSettings", "IsReSetProjected", value + ""); }
        }

        /// <summary>
        /// Plain in-memory fields. Changing either one points every block property and path at a
        /// different XML file and archive.
        /// </summary>
        public string BlockId
        {
            get
            {
                return this._BlockId;
            }
            set
            {
                this._BlockId = value;
            }
        }

        public string BlockNumber
        {
            get
            {
                return this._BlockNumber;
            }
            set
            {
                this._BlockNumber = value;
            }
        }

        public bool IsBlockOnString(string nContent, bool IsCssJs)
        {
            bool vIsBlock = false;
            string vPartern = @"(/\*\s*" + this.BlockNumber + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*end_" + this.BlockNumber + @"\b[\s\S]*?\*/)";

            if (!IsCssJs)
            {
                vPartern = @"<!--\s*" + this.BlockNumber + @"\b[\s\S]*?-->[\s\S]*?<!--\s*end_" + this.BlockNumber + @"\b[\s\S]*?-->";
            }

            Regex vRegex = new Regex(vPartern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match vMatch = vRegex.Match(nContent);

            if (vMatch != null && vMatch.Success)
            {
                vIsBlock = true;
            }

            return vIsBlock;
        }

        /// <summary>
        /// Same test with the block number passed in, so it needs no instance.
        /// </summary>
        public static bool IsBlockOnString(string nContent, string nBlockNumber, bool IsCssJs)
        {
            bool vIsBlock = false;
            string vPartern = @"(/\*\s*" + nBlockNumber + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*end_" + nBlockNumber + @"\b[\s\S]*?\*/)";

            if (!IsCssJs)
            {
                vPartern = @"<!--\s*" + nBlockNumber + @"\b[\s\S]*?-->[\s\S]*?<!--\s*end_" + nBlockNumber + @"\b[\s\S]*?-->";
            }

            Regex vRegex = new Regex(vPartern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match vMatch = vRegex.Match(nContent);

            if (vMatch != null && vMatch.Success)
            {
                vIsBlock = true;
            }

            return vIsBlock;
        }

        public static string GetIsBlockOnString(string nContent, string nBlockNumber, bool IsCssJs)
        {
            string vIsBlockContent = "";
            string vPartern = @"(/\*\s*" + nBlockNumber + @"\b[\s\S]*?\*/([\s\S]*?)/\*\s*end_" + nBlockNumber + @"\b[\s\S]*?\*/)";

            if (!IsCssJs)
            {
                vPartern = @"<!--\s*" + nBlockNumber + @"\b[\s\S]*?-->([\s\S]*?)<!--\s*end_" + nBlockNumber + @"\b[\s\S]*?-->";
            }

            Regex vRegex = new Regex(vPartern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match vMatch = vRegex.Match(nContent);

            if (vMatch != null && vMatch.Success && vMatch.Groups[0] != null)
            {
                if (vMatch.Groups[1] != null )
                {
                    vIsBlockContent = vMatch.Groups[1].Value;
                }
                else if (vMatch.Groups[0] != null)
                {
                    vIsBlockContent = vMatch.Groups[0].Value.ToString();
                }
            }

            return vIsBlockContent;
        }


        /// <summary>
        /// Per-block values stored in the block's own XML. Each access finds that file from OsView,
        /// BlockId and BlockNumber and creates it if needed.
        /// </summary>
        public string BlockName
        {
            get 
            {
                return SourceDesignXml.G(this.PathBlockXml, "BlockName"); 
            }
            set 
            {
                SourceDesignXml.S(this.PathBlockXml, "appSettings", "BlockName", value); 
            }
        }

        /// <summary>
        /// Compared with CurrentBlockVersion in the constructor and overwritten with it after a
        /// good download; missing text reads as 0.
        /// </summary>
        public long BlockVersion
        {
            get
            {
                return _Convert.StrToLong(SourceDesignXml.G(this.PathBlockXml, "BlockVersion"), 0L);
            }
            set
            {
                SourceDesignXml.S(this.PathBlockXml, "appSettings", "BlockVersion", value + "");
            }
        }

        public string BlockUpdateTime
        {
            get { return SourceDesignXml.G(this.PathBlockXml, "BlockUpdateTime"); }
            set { SourceDesignXml.S(this.PathBlockXml, "appSettings", "BlockUpdateTime", value); }
        }

        public string BlockRemoteFileName { get { return SourceDesignXml.G(this.PathBlockXml, "RemoteFileName"); } set { SourceDesignXml.S(this.PathBlockXml, "appSettings", "RemoteFileName", value); } }

        /// <summary>
        /// In-memory flag, set by the constructor or by a missing archive, and cleared after a good
        /// download.
        /// </summary>
        public bool IsUpdateBlock
        {
            get { return _IsUpdateBlock; } set { _IsUpdateBlock = value; }
        }

        /// <summary>
        /// Same "1"/"true" parse rule as the other extraction markers, applied to the block's XML.
        /// </summary>
        public bool IsUnZipBlocked
        {
            get
            {
                string vIsUnZip = SourceDesignXml.G(this.PathBlockXml, "IsUnZiped");

                if (string.IsNullOrEmpty(vIsUnZip))
                {
                    return false;
                }

                vIsUnZip = vIsUnZip.ToLower().Trim();

                if (vIsUnZip == "1" || vIsUnZip == "true")
                {
                    return true;
                }

                return false;
            }
            set { SourceDesignXml.S(this.PathBlockXml, "appSettings", "IsUnZiped", value + ""); }
        }

        public string BlockRemoteFileSize { get { return SourceDesignXml.G(this.PathBlockXml, "RemoteFileSize"); } set { SourceDesignXml.S(this.PathBlockXml, "appSettings", "RemoteFileSize", value); } }

        /// <summary>
        /// Free-form key/value access to Project.xml; an unset key reads as "0", and values come
        /// back lowercased.
        /// </summary>
        public static string GetProjectPagesAttr(string _Ke)
        {
            return G(SourceDesignXml.PathSiteXml, _Ke);
        }

        public static void SetProjectPagesAttr(string _Ke, string _V)
        {
            S(SourceDesignXml.PathSiteXml, "appSettings", _Ke, _V);
        }

        /// <summary>
        /// Reads a key from the XML at _P and maps both a missing key and any read failure to "0",
        /// so callers never see an empty string. This is why the flag parsers treat a missing key
        /// as false and numeric reads give 0.
        /// </summary>
        private static string G(string _P, string _K)
        {
            string vResult = SourceDesignXml.GetConfigKeyValue(_K, _P);

            if (!string.IsNullOrEmpty(vResult))
            {
                return vResult;
            }

            return "0";
        }

        /// <summary>
        /// Tries SetConfigKeyValue up to five times (v runs from 4 down to 0) with no wait between
        /// tries, and stops at the first success. A write that fails every time is dropped without
        /// an error, so the next read still returns the old value.
        /// </summary>
        private static void S(string _P, string _N, string _K, string _V)
        {
            for (int v = 5; v-->0; )
            {
                if (SourceDesignXml.SetConfigKeyValue(_P, _N, _K, _V))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Removes a directory tree with up to fifteen immediate retries, swallowing each
        /// exception. Returns true when the directory is gone, including when it never existed or
        /// the path is empty, and false if it still exists after all tries.
        /// </summary>
        private static bool SecurityDelete(string _targetDirectory)
        {
            if (string.IsNullOrEmpty(_targetDirectory))
            {
                return true;
            }

            for (int v = 0; v < 15; v++)
            {
                try
                {
                    if (Directory.Exists(_targetDirectory))
                    {
                        Directory.Delete(_targetDirectory, true);
                    }

                    if (!Directory.Exists(_targetDirectory))
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Runs CompressDirectory.Decompress up to five times, retrying at once after any
        /// exception. Returns true after the first call that returns normally, and false if all
        /// five throw.
        /// </summary>
        private static bool SecurityUnZip(string _ZipFileFullPath, string _UnZipDirectoryFullPath)
        {
            for (int v = 0; v < 5; v++)
            {
                try
                {
                    CompressDirectory.Decompress(_ZipFileFullPath, _UnZipDirectoryFullPath, false);
                    return true;
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return false;
        }
        
        /// <summary>
        /// 取得本地文件大小
        /// </summary>
        /// <returns></returns>
        public static long LocalFileSize(string _F)
        {
            // Returns 0 for an empty path or a missing file, so a failed download compares as size
            // 0 against the expected size.
            long _Len = 0L;
            if (!string.IsNullOrEmpty(_F))
            {
                if (File.Exists(_F))
                {
                    FileInfo _FileInfo = new FileInfo(_F);
                    _Len = _FileInfo.Length;
                    _FileInfo = null;
                }
            }
            return _Len;
        }

        /// <summary>
        /// Strips a trailing numeric piece from a file name. The name without directory and
        /// extension is split on _C; if the last piece converts to a number of zero or more, the
        /// earlier pieces are joined again with _C. For example, "pages/news_list_12.htm" with '_'
        /// gives "news_list". The input comes back unchanged, directory and extension included,
        /// when its last piece is not numeric, when there is only one piece, or when any step
        /// throws.
        /// </summary>
        private static string TrimLastOneItem(string _S, char _C)
        {
            try
            {
                string _SSS = "";
                if (string.IsNullOrEmpty(_S))
                {
                    return _S;
                }

                string vFile = Path.GetFileNameWithoutExtension(_S);
                string[] vItems = vFile.Split(_C);
                long _N = _Convert.StrToLong(vItems[vItems.Length - 1], -1L);
                
                if (_N < 0L)
                {
                    return _S;
                }

                for (int z = 0; z < vItems.Length - 1; z++)
                {
                    _SSS += vItems[z] + _C;
                }

                if (string.IsNullOrEmpty(_SSS))
                {
                    return _S;
                }

                return _SSS.TrimEnd(_C);
            }
            catch
            {
                return _S;
            }
        }

        /// <summary>
        /// True when the folder exists and holds at least one file at any depth; a tree of empty
        /// folders counts as not full.
        /// </summary>
        public static bool IsFullDirectory(string _DR)
        {
            if (string.IsNullOrEmpty(_DR) || !Directory.Exists(_DR))
            {
                return false;
            }

            if (Directory.GetFiles(_DR, "*", SearchOption.AllDirectories).Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True as soon as any file at any depth has a .png, .jpg, .gif or .bmp extension in any
        /// case; other types, such as .jpeg or .svg, do not count.
        /// </summary>
        public static bool IsImagesDirectory(string _DR)
        {
            if (string.IsNullOrEmpty(_DR) || !Directory.Exists(_DR))
            {
                return false;
            }

            string[] vFiles = Directory.GetFiles(_DR, "*", SearchOption.AllDirectories);

            if (vFiles == null || vFiles.Length == 0)
            {
                return false;
            }

            string vExt = "";

            foreach (string vF in vFiles)
            {
                vExt = Path.GetExtension(vF);

                if (!string.IsNullOrEmpty(vExt))
                {
                    vExt = vExt.ToLower();

                    if (vExt == ".png" || vExt == ".jpg" || vExt == ".gif" || vExt == ".bmp")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Splits without trimming or dropping pieces, so "a,,b" with ',' gives "a", "" and "b".
        /// Null or empty input gives an empty list.
        /// </summary>
        public static List<string> StringToList(string nString, char nSplit)
        {
            List<string> vList = new List<string>();

            if (!string.IsNullOrEmpty(nString))
            {
                string[] vStrings = nString.Split(nSplit);

                foreach (string vS in vStrings)
                {
                    vList.Add(vS);
                }
            }

            return vList;
        }

        public static string GetConfigKeyValue(string key, string xmlFullPath)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            string xPath = "/configuration/appSettings/add[@key='" + key + "']";

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(xmlFullPath);

                if (xmlDoc == null)
                {
                    return string.Empty;
                }

                XmlNode xNode = xmlDoc.SelectSingleNode(xPath);

                if (xNode == null)
                {
                    return string.Empty;
                }

                return xNode.Attributes["value"].Value.ToLower();
            }
            catch
            {
                return string.Empty;
            }
            finally
            {
                xmlDoc = null;
            }
        }

        /// <summary>
        /// Loads the file, finds the first element named SectionName anywhere in it, then updates
        /// or appends an add element and saves the whole document. Returns false if loading, the
        /// section lookup or saving fails, and true only after a save.
        /// </summary>
        public static bool SetConfigKeyValue(string xmlFullPath, string SectionName, string Key, string Value)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(xmlFullPath);
            }
            catch
            {
                return false;
            }

            XmlNode xNode;
            XmlElement xElem1;
            XmlElement xElem2;

            xNode = xmlDoc.SelectSingleNode("//" + SectionName);

            if (xNode == null)
            {
                return false;
            }

            try
            {
                // The leading // in this XPath searches from the document root, not only inside
                // the section, so an add element with this key anywhere in the file is the one
                // updated.
                xElem1 = (XmlElement)xNode.SelectSingleNode(string.Format("//add[@key='{0}']", Key));

                if (xElem1 != null)
                {
                    xElem1.SetAttribute("value", Value);
                }
                else
                {
                    xElem2 = xmlDoc.CreateElement("add");
                    xElem2.SetAttribute("key", Key);
                    xElem2.SetAttribute("value", Value);
                    xNode.AppendChild(xElem2);
                }

                xmlDoc.Save(xmlFullPath);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// SD/XML/TEMP/BlockList.xml holds numbered slots Selected0, Selected1 and so on for
        /// GetTempBlockList and SetTempBlockList; an unset slot reads "0".
        /// </summary>
        private static string TempBlockPath
        {
            get
            {
                string vDirectory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/XML/TEMP");
                string vFile = AppConfig.PathCombine(vDirectory, "BlockList.xml");

                return CreateXmlFile(vDirectory, vFile);
            }
        }

        public static string GetTempBlockList(int _I)
        {
            return G(SourceDesignXml.TempBlockPath, "Selected" + _I);
        }

        public static void SetTempBlockList(int _I, string _S)
        {
            S(SourceDesignXml.TempBlockPath, "appSettings", "Selected" + _I, _S);
        }

        public static bool IsSaveDefault = false;

        /// <summary>
        /// Cache location SD/Mark/&lt;OsView name&gt;/&lt;site id&gt;/&lt;page name&gt;. Only the
        /// path is built; nothing is created.
        /// </summary>
        private static string MarkPcPageFileFullPath(string nSiteId, string nPageName, OsEnum nOsView)
        {
            string vMarkDirectory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/Mark/" + nOsView.ToString() + "/" + nSiteId);
            string vMarkFile = AppConfig.PathCombine(vMarkDirectory, nPageName);

            return vMarkFile;
        }

        /// <summary>
        /// Returns the cached copy when one exists and never refetches it. Otherwise it fetches
        /// from the server and keeps only the text before the "pageblockcontentstheend" sentinel.
        /// An empty reply, or one without the sentinel, returns "" and writes no file. If the fetch
        /// throws, it also returns "" and writes no file, so a later call fetches again.
        /// </summary>
        private static string MarkPcPageContent(string nSiteId, string nPageName, OsEnum nOsView)
        {
            string vMarkFile = MarkPcPageFileFullPath(nSiteId, nPageName, nOsView);

            if (File.Exists(vMarkFile))
            {
                return DataItems.GetInnerHtml(vMarkFile);
            }
            else
            {
                // The cache folder is created before fetching, so it exists even when the fetch
                // then fails.
                if (!Directory.Exists(Path.GetDirectoryName(vMarkFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(vMarkFile));
                }
            }

            string vPageContent = "";

            try
            {
                // The request carries the site id, the page name, the current user's ID and the
                // view as its enum number, 0 for PC and 1 for MOBILE.
                string vUrl = string.Format("{0}?op=r&sid={1}&pname={2}&uid={3}&os={4}", AppConfig.SDUrlBLHelpingAddr, nSiteId, nPageName, PublicValue.currentLoginedUser.ID, (int)nOsView);
                vPageContent = SourceDesign.GetHtml(vUrl, "utf-8", 1800, true);

                if (string.IsNullOrEmpty(vPageContent) || string.IsNullOrEmpty(vPageContent.Trim()))
                {
                    return "";
                }

                if (vPageContent.IndexOf("pageblockcontentstheend") < 0)
                {
                    return "";
                }

                // Everything from the sentinel on is cut off; for example,
                // "abcpageblockcontentstheendxyz" keeps "abc".
                vPageContent = vPageContent.Substring(0, vPageContent.IndexOf("pageblockcontentstheend"));
            }
            catch
            {
                return "";
            }

            // The file is written only after a usable reply, so this method never caches a reply
            // that lacked the sentinel.
            if (!File.Exists(vMarkFile))
            {
                File.Create(vMarkFile).Close();
            }

            DataItems.SetInnerHtml(vMarkFile, vPageContent);

            return vPageContent;
        }

        /// <summary>
        /// Removes the whole cache folder for one site and view, with up to six tries. A delete is
        /// attempted only when the folder exists and its path contains "SD\Mark\" after its first
        /// character, compared without case. Returns true whenever the folder is absent afterwards,
        /// which includes a folder that never existed.
        /// </summary>
        public static bool MarkPcPageDeleteAll(long nSiteid, SourceDesignXml.OsEnum nOsView)
        {
            string vMarkPageList = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/Mark/" + nOsView.ToString() + "/" + nSiteid);

            for (int v = 0; v < 6; v++)
            {
                try
                {
                    if (Directory.Exists(vMarkPageList) && vMarkPageList.IndexOf("SD\\Mark\\", StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        Directory.Delete(vMarkPageList, true);
                        break;
                    }
                }
                catch
                {
                    continue;
                }
            }

            return (!Directory.Exists(vMarkPageList));
        }

        /// <summary>
        /// Builds the same path as MarkPcPageFileFullPath and only checks that the cache file
        /// exists.
        /// </summary>
        public static bool MarkPcPageExists(string nSiteId, string nPageName, OsEnum nOsView)
        {
            string vMarkDirectory = AppConfig.PathCombine(AppDomain.CurrentDomain.BaseDirectory, "SD/Mark/" + nOsView.ToString() + "/" + nSiteId);
            string vMarkFile = AppConfig.PathCombine(vMarkDirectory, nPageName);

            return File.Exists(vMarkFile);
        }

        /// <summary>
        /// Maps each lowercased page file name to its cached path, fetching any page not yet
        /// cached. Pages with no usable content are left out. An invalid site id or an empty list
        /// gives an empty map. Two entries with the same lowercased file name share one map entry.
        /// </summary>
        public static Dictionary<string, string> MarkPcPageFileListInfo(long nSiteId, List<string> nSitePageList, OsEnum nOsView)
        {
            Dictionary<string, string> vMarkPageFilePath = new Dictionary<string, string>();

            if (nSiteId <= 0L || nSitePageList == null || nSitePageList.Count <= 0)
            {
                return vMarkPageFilePath;
            }

            foreach (string nPageName in nSitePageList)
            {
                if (!string.IsNullOrEmpty(nPageName) && !string.IsNullOrEmpty(nPageName.Trim()))
                {
                    // Only the file-name part is used, lowercased, so "pages/Index.HTML" becomes
                    // "index.html" for both the request and the cache file.
                    string vPageFileName = Path.GetFileName(nPageName).ToLower();

                    string vMarkPageContent = MarkPcPageContent(nSiteId + "", vPageFileName, nOsView);

                    // An entry is kept only when its content was non-empty, whether it came from
                    // the cache or a fresh fetch, and the cache file is on disk.
                    if (!string.IsNullOrEmpty(vMarkPageContent) && MarkPcPageExists(nSiteId + "", vPageFileName, nOsView))
                    {
                        string vMarkPageFullPath = MarkPcPageFileFullPath(nSiteId + "", vPageFileName, nOsView);
                        vMarkPageFilePath[vPageFileName] = vMarkPageFullPath;
                    }
                }
            }

            return vMarkPageFilePath;
        }

        /// <summary>
        /// The enum names PC and MOBILE become folder names under SD/XML/B, SD/FILE/B and SD/Mark.
        /// </summary>
        public enum OsEnum { PC, MOBILE }

        /// <summary>
        /// Shared view for all block and cache paths, PC until set. Changing it makes the block
        /// properties read a different set of files.
        /// </summary>
        private static OsEnum _OsView = OsEnum.PC;

        public static OsEnum OsView { get { return _OsView; } set { _OsView = value; } }

        /// <summary>
        /// Reports MOBILE when the designer's current page sits in a folder named m, compared
        /// without case. For example, C:\site\M\index.html gives MOBILE, while
        /// C:\site\mobile\index.html gives PC. No designer instance, or no page path, gives PC. The
        /// local _OsView hides the static field, so this method does not change OsView.
        /// </summary>
        public static OsEnum GetIsPcOrMobile()
        {
            OsEnum _OsView = OsEnum.PC;

            if (FrmDesigner.mInitialize == null)
            {
                return OsEnum.PC;
            }

            string vCurrentPageFullPath = FrmDesigner.mInitialize.GetCurrentPageFullPath();

            if (!string.IsNullOrEmpty(vCurrentPageFullPath) && !string.IsNullOrEmpty(Path.GetDirectoryName(vCurrentPageFullPath)))
            {
                if (Path.GetDirectoryName(vCurrentPageFullPath).Trim().ToLower().EndsWith("\\m"))
                {
                    _OsView = OsEnum.MOBILE;
                }
            }

            return _OsView;
        }
    }
}
