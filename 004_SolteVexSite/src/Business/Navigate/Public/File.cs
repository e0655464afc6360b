/*
 * Defines content entities for files (table 5) and advisory messages (table 2), plus a collection
 * that inserts advisories. File and Advisory either load one row by id in their protected
 * constructors or take a supplied DataRow, and Init copies its columns into properties after
 * base.Init. The static Create methods go through ServiceFactoryCreator. Update writes positional
 * column and value lists inside an OpenFactory/CloseFactory pair, saves device data, then
 * refreshes QueryCacheProxy and clears the cache. Current reads an id from the request query
 * string and returns null, reported through SysError, when the id is invalid or no row matches.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.IO;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using Shove;
using SolteVex.Site.Business.Query;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class File : DataContent, IDisposable
    {
        #region 供附件的访问接口

        public string Name { set; get; }
        public int FileType { set; get; }
        /// <summary>
        /// _FileUrl and _FileSize work as a pair: changing the URL invalidates the cached size by
        /// setting it back to -1.
        /// </summary>
        private string _FileUrl = string.Empty;
        public string FileUrl
        {
            set
            {
                // Only a different value resets the size; assigning the same URL again keeps any
                // size already known.
                if (_FileUrl != value)
                {
                    _FileSize = -1;
                }
                _FileUrl = value;
            }
            get
            {
                return _FileUrl;
            }
        }
        public int DownloadCount { set; get; }

        /// <summary>
        /// -1 means the size is unknown. Any value of 0 or more is returned without touching the
        /// disk.
        /// </summary>
        private long _FileSize = -1; 
        public long FileSize
        {
            set
            {
                _FileSize = value;
            }
            get
            {
                // An empty URL always reports 0 and caches nothing.
                if (string.IsNullOrEmpty(FileUrl))
                {
                    return 0;
                }
                if (_FileSize >= 0)
                {
                    return _FileSize;
                }
                // The disk path joins the application base directory, the save folder that
                // NavigateType 3 returns for the content model's FileUrl field, and the relative
                // FileUrl.
                string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NavigateType.Create(3).FileSaveFloter(SitePublicEnum.Model.content, "FileUrl", "文件") + "\\" + FileUrl);
                var fileInfo = new FileInfo(filePath);
                // A missing file is cached as size 0, so later reads skip the disk until FileUrl
                // changes.
                if (fileInfo.Exists)
                {
                    _FileSize = fileInfo.Length;
                }
                else
                {
                    _FileSize = 0;
                }
                return _FileSize;
            }
        }
        public string SourceFileUrl { set; get; }

        #endregion

        #region 供文件管理后台列表附件大小读取

        /// <summary>
        /// Returns an empty instance. Id -1 makes the constructor skip the database and set ID to
        /// -1, and the FileSize getter still works once the caller sets FileUrl.
        /// </summary>
        public static File Create()
        {
            return new File(-1);
        }

        #endregion

        #region 供外部调用获取实体对象

        /// <summary>
        /// Both single-row factories go through ServiceFactoryCreator, passing 120 as the second
        /// argument; Advisory passes a DataCacheTime value in that position.
        /// </summary>
        public static File Create(long id)
        {
            return ServiceFactoryCreator.Create<File>(id, 120);
        }

        public static File Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<File>(rowInfo, 120);
        }

        /// <summary>
        /// Loads several rows with QueryFields and returns them typed as IDataContent;
        /// CreateGeneral below does the same, typed as IService.
        /// </summary>
        public static List<IDataContent> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<File, IDataContent>(TableID, ids, QueryFields);
        }

        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<File, IService>(TableID, ids, QueryFields);
        }

        #endregion

        #region 构造方法

        protected File(long id)
        {
            base.TableID = File.TableID;

            // An id of 0 or less, or a factory that cannot be opened, marks the object as not
            // found with ID -1.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return; //退出
            }
            DataTable dtbValue = null;
            try
            {
                dtbValue = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty);
            }
            catch (Exception y)
            {
                // On a query exception the error is recorded and the constructor returns without
                // calling Init and without setting ID here.
                CloseFactory(true);
                SitePublicFunction.RecordError(y);
                return;
            }
            CloseFactory(false);

            // When no row matches, Init is skipped, so the properties keep their defaults.
            if (dtbValue == null || dtbValue.Rows.Count == 0)
            {
                return; //退出
            }
            Init(dtbValue.Rows[0]);

            dtbValue.Dispose();
        }

        protected File(DataRow rowInfo)
        {
            base.TableID = File.TableID;
            Init(rowInfo);
        }

        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return; //退出
            }

            base.Init(rowInfo);

            Name = rowInfo["Name"].ToString();
            // The numeric columns fall back to -1 when empty or not parsable.
            FileType = _Convert.StrToInt(rowInfo["FileType"].ToString(), -1);
            // FileUrl must be assigned before FileSize, because the FileUrl setter resets the
            // cached size to -1 whenever the URL changes and would discard a size set earlier. An
            // empty stored size parses to -1, so the first FileSize read measures the file on
            // disk.
            FileUrl = rowInfo["FileUrl"].ToString();
            DownloadCount = _Convert.StrToInt(rowInfo["DownloadCount"].ToString(), -1);
            FileSize = _Convert.StrToLong(rowInfo["FileSize"].ToString(), -1);
            SourceFileUrl = rowInfo["SourceFileUrl"].ToString();
        }

        #endregion

        #region 析构方法 和 IDisposable 成员
        /// <summary>
        /// Set by the first _Dispose call so that later calls do nothing; no other resource is
        /// released.
        /// </summary>
        private bool isDispose = false;

        ~File()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            // Suppressing finalization after an explicit Dispose stops the finalizer from running
            // _Dispose again.
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose)
                return;

            isDispose = true;
        }

        #endregion

        #region 对象操作
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // The 17 names pair by position with the values below. They are seven shared content
            // columns, then the four device flags, then six file columns.
            FieldCollect fieldCollect = new FieldCollect(new string[]{
                    "DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus",
                "DeviceP","DeviceM","DeviceW","DeviceApp",                 
                "Name", "FileType", "FileUrl", "DownloadCount", "FileSize", "SourceFileUrl"});
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[]{
                    SitePublicFunction.FormatDateTimeToString(DateTime),IsAudited,ReleVirtualType,HtmlFileName,UpdateHTML,HtmlSaveDirectory,LastDevStatus,
                IsPc,IsMobile,IsWeixin,IsApp,
                Name,this.FileType,FileUrl,DownloadCount,FileSize,SourceFileUrl});

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Fewer than one affected row, for example an ID with no matching row, counts as
                // failure.
                if (Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }

                // Device data is saved while the factory is still open, so a failure here also
                // closes it with true.
                if (!SaveDeviceData(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // Only the exception path removes the File.{ID} cache entry; the success path
                // calls ClearCache instead.
                CacheData.Remove("File." + ID);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);

            // The caches are refreshed only after the factory has been closed with false.
            QueryCacheProxy.Update(this);

            ClearCache();
            return true;
        }
        #endregion

        #region 类属性(自定义列) 列属性


        public static long TableID = 5;

        public static string[] QueryFields = new string[]{"Id","DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus",
                "DeviceP","DeviceM","DeviceW","DeviceApp", 
                "Name", "FileType", "FileUrl", "DownloadCount", "FileSize", "SourceFileUrl"};
        #endregion

        #region 扩展方法
        /// <summary>
        /// 默认参数为：Id
        /// </summary>
        /// <returns></returns>
        public static File Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 获取当前的文件
        /// </summary>
        /// <param name="urlFileParam"></param>
        /// <returns></returns>
        public static File Current(string urlFileParam)
        {
            // A missing or non-numeric query value parses to -1 and is rejected like any id of 0
            // or less.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlFileParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlFileParam));
                return null;
            }
            File file = File.Create(id);
            // An id with no stored row gives an object whose ID is below 1; that case is reported
            // through SysError and turned into null.
            if (file.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的文件栏目:" + urlFileParam));
                return null;
            }
            return file;
        }

        #endregion
    }

    public class AdvisoryCollection : ContentCollection, IContentCollection
    {
        /// <summary>
        /// Points TableID at Advisory's table id (2), so this collection's inserts target the
        /// advisory table.
        /// </summary>
        protected AdvisoryCollection()
        {
            TableID = Advisory.TableID;
        }

        public static AdvisoryCollection Create()
        {
            return new AdvisoryCollection();
        }

        #region IContentCollection 成员

        /// <summary>
        /// Declared new, so it hides the base Add rather than overriding it: a call bound to a
        /// ContentCollection-typed reference does not reach it. obj must be a non-null Advisory,
        /// because the as-cast gives null otherwise and VerifyAdd then throws
        /// NullReferenceException.
        /// </summary>
        public new IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            Advisory objAdvisory = obj as Advisory;
            if (!objAdvisory.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Packs the four device flags into a 1/0 string in the order Pc, Mobile, Weixin, App.
            // For example, IsPc and IsWeixin true with the others false gives 1010.
            objAdvisory.LastDevStatus = (objAdvisory.IsPc ? "1" : "0") + (objAdvisory.IsMobile ? "1" : "0") + (objAdvisory.IsWeixin ? "1" : "0") + (objAdvisory.IsApp ? "1" : "0");
            // The 31 names pair by position with the 31 values below. Both dates are formatted
            // with FormatDateTimeToString before writing.
            FieldCollect fieldCollect = new FieldCollect(new string[]{"DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus",
                "DeviceP","DeviceM","DeviceW","DeviceApp", 
                 "UserId", "ProductId", "ProductName", "AuthorName", "Sex",
                "Telephone", "Mobile", "Fax", "Email", "PostCode", "MSN", "QQ", "Company", "CompanyUrl", "Address", "Title",
                 "IsReply", "ReplyTime", "IsShowIp", "ClientIp"});

            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[]{
                    SitePublicFunction.FormatDateTimeToString(objAdvisory.DateTime),objAdvisory.IsAudited,objAdvisory.ReleVirtualType,objAdvisory.HtmlFileName,objAdvisory.UpdateHTML,
                    objAdvisory.HtmlSaveDirectory,objAdvisory.LastDevStatus,
                objAdvisory.IsPc,objAdvisory.IsMobile,objAdvisory.IsWeixin,objAdvisory.IsApp,
                objAdvisory.UserId, objAdvisory.ProductId, objAdvisory.ProductName, objAdvisory.AuthorName, objAdvisory.Sex, //产品基本信息
                objAdvisory.Telephone, objAdvisory.Mobile, objAdvisory.Fax, objAdvisory.Email, objAdvisory.PostCode, objAdvisory.MSN, objAdvisory.QQ, objAdvisory.Company,
                objAdvisory.CompanyUrl, objAdvisory.Address, objAdvisory.Title, objAdvisory.IsReply, SitePublicFunction.FormatDateTimeToString(objAdvisory.ReplyTime), objAdvisory.IsShowIp, objAdvisory.ClientIp});

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // The new row id is written straight into the passed object, and on success that
                // same instance is returned.
                objAdvisory.ID = Factory.Insert(TableName, fieldCollect, fieldValueCollect);
                if (objAdvisory.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }

                if (!objAdvisory.SaveDeviceData(out erMsg))
                {
                    // If device data cannot be saved, ID is set to 0, so the caller's object no
                    // longer carries the id of the inserted row.
                    objAdvisory.ID = 0;

                    CloseFactory(true);
                    return null;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);

            // Only QueryCacheProxy is refreshed here; no ClearCache call follows.
            QueryCacheProxy.Update(objAdvisory);
            return objAdvisory;
        }
        #endregion
    }

    /// <summary>
    /// Advisory entity on table 2 with contact, product and reply fields. Create() returns a blank
    /// instance with ID -1, ready to be filled and passed to AdvisoryCollection.Add. The id and row
    /// factories pass the DataCacheTime value 栏目留言 to ServiceFactoryCreator.
    /// </summary>
    public class Advisory : DataContent, IDisposable
    {
        #region 供外部调用获取实体对象

        public static Advisory Create()
        {
            return new Advisory(-1);
        }

        public static Advisory Create(long id)
        {
            return ServiceFactoryCreator.Create<Advisory>(id, (int)SitePublicEnum.DataCacheTime.栏目留言);
        }

        public static Advisory Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Advisory>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目留言);
        }

        public static List<IDataContent> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<Advisory, IDataContent>(TableID, ids, QueryFields);
        }

        public static List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Advisory, IService>(TableID, ids, QueryFields);
        }

        #endregion

        #region 供扩展属性访问

        private User _User;

        #endregion

        #region 供留言栏目的访问接口
        public long UserId { set; get; }

        public long ProductId { set; get; }

        public string ProductName { set; get; }

        public string Title { set; get; }

        public string AuthorName { set; get; }
        public string Sex { set; get; }

        public string Telephone { set; get; }

        public string Mobile { set; get; }

        public string Fax { set; get; }

        public string Company { set; get; }

        public string CompanyUrl { set; get; }

        public string Address { set; get; }

        public string PostCode { set; get; }

        public string Email { set; get; }

        public string MSN { set; get; }

        public string QQ { set; get; }

        public bool IsReply { set; get; }

        /// <summary>
        /// Defaults to the time the object was built; Init overwrites it from the row.
        /// </summary>
        private DateTime _ReplyTime = DateTime.Now;
        public DateTime ReplyTime
        {
            set
            {
                _ReplyTime = value;
            }
            get
            {
                return _ReplyTime;
            }
        }

        public bool IsShowIp { set; get; }
        public string ClientIp { set; get; }
        public User User
        {
            get
            {
                // Loaded once from UserId and then cached, so changing UserId afterwards does not
                // reload the user.
                if (_User != null)
                {
                    return _User;
                }
                _User = User.Create(UserId);
                return _User;
            }
        }

        #endregion

        #region 构造方法

        protected Advisory(long id)
        {
            base.TableID = Advisory.TableID;

            // An id of 0 or less, or a factory that cannot be opened, gives ID -1. An exception or
            // a missing row returns before Init, as in File.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return; //退出
            }
            DataTable dtbValue = null;
            try
            {
                dtbValue = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty);
            }
            catch (Exception y)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(y);
                return;
            }
            CloseFactory(false);

            if (dtbValue == null || dtbValue.Rows.Count == 0)
            {
                return; //退出
            }
            Init(dtbValue.Rows[0]);

            dtbValue.Dispose();
        }

        protected Advisory(DataRow rowInfo)
        {
            base.TableID = Advisory.TableID;
            Init(rowInfo);
        }

        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return; //退出
            }

            base.Init(rowInfo);

            // Ids default to 0 and booleans to false when the column is empty or unparsable, and
            // ReplyTime falls back to the current time.
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            ProductName = rowInfo["ProductName"].ToString();
            AuthorName = rowInfo["AuthorName"].ToString();
            Sex = rowInfo["Sex"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            Mobile = rowInfo["Mobile"].ToString();
            Fax = rowInfo["Fax"].ToString();
            Email = rowInfo["Email"].ToString();
            Company = rowInfo["Company"].ToString();
            CompanyUrl = rowInfo["CompanyUrl"].ToString();
            Address = rowInfo["Address"].ToString();
            PostCode = rowInfo["PostCode"].ToString();
            MSN = rowInfo["MSN"].ToString();
            QQ = rowInfo["QQ"].ToString();
            Title = rowInfo["Title"].ToString();
            // The column is looked up as isReply. DataRow name lookups fall back to a
            // case-insensitive match when only one column fits, so the IsReply column is found.
            IsReply = _Convert.StrToBool(rowInfo["isReply"].ToString(), false);
            ReplyTime = _Convert.StrToDateTime(rowInfo["ReplyTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            IsShowIp = _Convert.StrToBool(rowInfo["IsShowIp"].ToString(), false);
            ClientIp = rowInfo["ClientIp"].ToString();
        }

        #endregion

        #region 析构方法 和 IDisposable 成员
        private bool isDispose = false;

        ~Advisory()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose)
                return;

            isDispose = true;
        }

        public static long TableID = 2;
        #endregion

        #region 对象操作
        /// <summary>
        /// Validates first, then writes the same 31 positional columns as AdvisoryCollection.Add.
        /// Device data is saved while the factory is still open. QueryCacheProxy and the cache are
        /// refreshed only after the factory is closed with false.
        /// </summary>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            FieldCollect fieldCollect = new FieldCollect(new string[]{"DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus",
                "DeviceP","DeviceM","DeviceW","DeviceApp", 
                 "UserId", "ProductId", "ProductName", "AuthorName", "Sex", //产品基本信息
                "Telephone", "Mobile", "Fax", "Email", "PostCode", "MSN", "QQ", "Company", "CompanyUrl", "Address", "Title",
                 "IsReply", "ReplyTime", "IsShowIp", "ClientIp"});
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[]{
                    SitePublicFunction.FormatDateTimeToString(DateTime),IsAudited,ReleVirtualType,HtmlFileName,UpdateHTML,HtmlSaveDirectory,LastDevStatus,
                IsPc,IsMobile,IsWeixin,IsApp,
                UserId, ProductId, ProductName, AuthorName, Sex, //产品基本信息
                Telephone, Mobile, Fax, Email, PostCode, MSN, QQ, Company, CompanyUrl, Address, Title, IsReply, SitePublicFunction.FormatDateTimeToString( ReplyTime), IsShowIp, ClientIp});

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Fewer than one affected row, for example an ID with no matching row, fails the
                // update.
                if (Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }

                if (!SaveDeviceData(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // The exception path drops the Advisory.{ID} cache entry and hands ex.Message back
                // through erMsg.
                CacheData.Remove("Advisory." + ID);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }
            CloseFactory(false);

            QueryCacheProxy.Update(this);

            ClearCache();
            return true;
        }
        #endregion

        /// <summary>
        /// Init and base.Init read columns by name, so the order here does not matter. Each column
        /// Init reads must be listed, or rows loaded with this list make the DataRow indexer throw
        /// ArgumentException.
        /// </summary>
        public static string[] QueryFields = new string[]{"Id","DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus",
                "UserId", "ProductId", "ProductName", "AuthorName", "Sex",
                "Telephone", "Mobile", "Fax", "Email", "PostCode", "MSN", "QQ", "Company", "CompanyUrl", "Address", "Title",
                "IsReply", "ReplyTime", "IsShowIp", "ClientIp",
                "DeviceP", "DeviceM", "DeviceW", "DeviceApp"};

        #region 扩展方法

        /// <summary>
        /// 默认参数为：Id
        /// </summary>
        /// <returns></returns>
        public static Advisory Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 获取当前的留言
        /// </summary>
        /// <param name="urlAdvisoryParam"></param>
        /// <returns></returns>
        public static Advisory Current(string urlAdvisoryParam)
        {
            // A missing or non-numeric query value parses to -1 and is rejected like any id of 0
            // or less.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlAdvisoryParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlAdvisoryParam));
                return null;
            }
            Advisory advisory = Advisory.Create(id);
            // An id with no stored row gives an object whose ID is below 1; that case is reported
            // through SysError and turned into null.
            if (advisory.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的留言栏目:" + urlAdvisoryParam));
                return null;
            }
            return advisory;
        }

        #endregion
    }
}
