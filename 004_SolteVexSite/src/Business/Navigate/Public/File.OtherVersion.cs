/*
 * Entity for one file record of table 5: name, type, relative URL, download count, size and source
 * URL, on top of the shared content fields of the base. The ID and row factories go through
 * ServiceFactoryCreator with 3600 as the second argument. The protected constructors either read
 * one row by ID and hand it to Init, or take a row directly. Update writes every field back, then
 * saves per-device data. It calls CloseFactory(true) on each failure path and CloseFactory(false)
 * on success. FileSize is derived lazily from the file on disk and reset whenever FileUrl changes.
 * Current resolves the record from a query string parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using System.IO;
using System.Web;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class File : DataContent, IDisposable
    {
        public static long TableID = 5;

        #region 属性
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public int FileType { get; set; }

        /// <summary>
        /// Backing field for FileUrl. The setter invalidates the cached size whenever the value
        /// actually changes.
        /// </summary>
        string _FileUrl = string.Empty;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FileUrl
        {
            get
            {
                return _FileUrl;
            }
            set
            {
                if (_FileUrl != value)
                {
                    // -1 marks the size as unknown, so the next FileSize read measures the new
                    // file on disk. Assigning the same URL again keeps the cached size.
                    _FileSize = -1;
                }
                _FileUrl = value;
            }
        }

        /// <summary>
        /// 下载次数
        /// </summary>
        public int DownloadCount { get; set; }

        /// <summary>
        /// Cached size in bytes. -1 means not yet measured.
        /// </summary>
        long _FileSize = -1;

        /// <summary>
        /// 文件字节大小
        /// </summary>
        public long FileSize
        {
            get
            {
                // With no URL there is no file, so 0 is returned without touching the disk or the
                // cache.
                if (string.IsNullOrEmpty(FileUrl))
                {
                    return 0;
                }
                if (_FileSize < 0)
                {
                    // The path is built from the application base folder, the save folder that
                    // navigation type 3 reports for the content field FileUrl, a backslash, and
                    // the relative URL. For example, if the folder were UploadFiles and the URL
                    // a.pdf, the result is BaseDirectory\UploadFiles\a.pdf.
                    string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NavigateType.Create(3).FileSaveFloter(SitePublicEnum.Model.content, "FileUrl", "文件") + "\\" + FileUrl);
                    FileInfo info = new FileInfo(filePath);
                    if (info.Exists)
                    {
                        _FileSize = info.Length;
                    }
                    else
                    {
                        // A missing file is cached as 0. It is not checked again until FileUrl
                        // changes or FileSize is assigned.
                        _FileSize = 0;
                    }
                }
                return _FileSize;
            }
            set
            {
                _FileSize = value;
            }
        }

        /// <summary>
        /// 文件来源
        /// </summary>
        public string SourceFileUrl { get; set; }

        #endregion

        #region 定义字段名
        /// <summary>
        /// 表的字段
        /// </summary>
        public static string[] QueryFields = new string[]{
        "Id",//序号
        "DateTime",
        "IsAudited",
        "ReleVirtualType",
        "HtmlFileName",
        "UpdateHTML",
        "HtmlSaveDirectory",

        "LastDevStatus",
        "DeviceP",
        "DeviceM",
        "DeviceW",
        "DeviceApp",

        "Name",//文件名称
        "FileType",//文件类型
        "FileUrl",//文件路径
        "DownloadCount",//下载数
        "FileSize",//文件大小
        "SourceFileUrl"//来源路径
        };
        #endregion

        #region 创建对象
        public static File Create()
        {
            // Passes -1, so the constructor skips the database and leaves an empty object with ID
            // -1.
            return new File(-1);
        }
        public static File Create(long id)
        {
            return ServiceFactoryCreator.Create<File>(id, 3600);
        }
        public static File Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<File>(rowInfo, 3600);
        }
        public static new List<IDataContent> Create(long[] ids)
        {
            // Batch load by IDs using the QueryFields column list. The new modifier hides the base
            // member of the same signature.
            return ServiceFactoryCreator.Create<File, IDataContent>(TableID, ids, QueryFields);
        }
        public static new List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<File, IService>(TableID, ids, QueryFields);
        }
        #endregion

        #region 构造函数
        protected File(long id)
        {
            base.TableID = File.TableID;
            // Short-circuit: OpenFactory is never called for an ID of 0 or below, so that early
            // return has nothing to close.
            if (id <= 0 || OpenFactory(false) == false)
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a read error the factory is closed with true and the exception is recorded
                // before returning without Init.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            // An ID with no matching row returns before Init, so every field keeps its default.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected File(DataRow rowInfo)
        {
            base.TableID = File.TableID;
            Init(rowInfo);
        }
        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="rowInfo">每行元素</param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object as empty with ID -1 instead of throwing.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            base.Init(rowInfo);

            this.Name = rowInfo["Name"].ToString();
            this.FileType = _Convert.StrToInt(rowInfo["FileType"].ToString(), -1);
            // This is set through the property, so a URL that differs from the current one resets
            // the cached size to -1.
            this.FileUrl = rowInfo["FileUrl"].ToString();
            this.DownloadCount = _Convert.StrToInt(rowInfo["DownloadCount"].ToString(), -1);
            // This must come after FileUrl: in the reverse order the FileUrl setter would wipe the
            // loaded size back to -1. If the converter yields its -1 default, the getter measures
            // the file on disk instead.
            this.FileSize = _Convert.StrToLong(rowInfo["FileSize"].ToString(), -1);
            this.SourceFileUrl = rowInfo["SourceFileUrl"].ToString();
        }

        #endregion

        #region 析构

        ~File()
        {
            _Dispose();
        }
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        bool isDispose = false;
        private void _Dispose()
        {
            if (isDispose == true)
            {
                return;
            }
            // Only the URL reference is released. The flag makes repeated Dispose or finalizer
            // calls do nothing.
            _FileUrl = null;

            isDispose = true;
        }
        #endregion

        #region 修改删除

        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;

            // Column names pair with the values in the next array by position. Id is the WHERE
            // key, not a written column.
            Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Name", "FileType", "FileUrl", "DownloadCount", "FileSize", "SourceFileUrl" });

            // IsPc, IsMobile, IsWeixin and IsApp fill DeviceP, DeviceM, DeviceW and DeviceApp in
            // that order. FileSize is read through its getter, so an unknown size is measured from
            // disk before it is saved.
            Shove.DatabaseFactory.Factory.FieldValueCollect fvc = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(this.DateTime), this.IsAudited, this.ReleVirtualType, this.HtmlFileName, this.UpdateHTML, this.HtmlSaveDirectory, LastDevStatus, IsPc, IsMobile, IsWeixin, IsApp, this.Name, this.FileType, this.FileUrl, this.DownloadCount, this.FileSize, this.SourceFileUrl });

            if (OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Fewer than one affected row counts as failure, for example when the ID no longer
                // exists.
                if (Factory.Update(TableName, fc, fvc, "Id=" + this.ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    this.CloseFactory(true);
                    return false;
                }
            }
            catch (Exception er)
            {
                this.CloseFactory(true);
                // After an exception, the cached entry keyed "File." plus the ID is removed and
                // the exception message becomes erMsg.
                CacheData.Remove("File." + this.ID);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            // Device data is saved while the factory opened with true is still open. A failure
            // there also closes it with true.
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            this.CloseFactory(false);
            if (isClearCache)
            {
                // Cache clearing is optional and only happens after a successful close.
                ClearCache();
            }
            return true;
        }
        #endregion

      #region 方法
        public static File Current()
        {
            return Current("Id");
        }
        public static File Current(string urlFileParam)
        {
            // If the parameter is missing or not numeric, the converter's -1 default sends it into
            // the error branch below.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlFileParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlFileParam));
                // The error is reported through SysError, but an object is still returned, built
                // by the ID factory with -1. Callers must check its ID.
                return File.Create(-1);
            }
            File fileClass = File.Create(id);
            // A well-formed ID with no record is also reported, yet the empty object is returned
            // anyway.
            if (fileClass.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的文件栏目:" + urlFileParam));
            }
            return fileClass;
        }

        #endregion
    }
}
