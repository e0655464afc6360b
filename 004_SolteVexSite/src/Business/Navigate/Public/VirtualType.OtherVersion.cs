/*
 * Persists virtual navigation types for TableID 72, through a collection class that inserts them
 * and an entity class that loads them, updates them and resolves one from the request URL. Add and
 * Update both write the device flags IsPc, IsMobile, IsWeixin and IsApp together with
 * LastDevStatus, a four-character string that Add rebuilds from those flags. After the row write
 * they call SaveDeviceData and SyncParent while the factory is still open, calling
 * CloseFactory(true) on any failure. VirtualType.Update also runs UpdateDeviceContent. When the
 * audit settings, the parent or the content count have changed, it copies the audit settings and
 * the content count down to each child and saves that child. When asked, it then clears the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// Takes TableID from VirtualType so the base collection's table operations target the same
    /// table.
    /// </summary>
    public class VirtualTypeCollection : TypeCollection, ITypeCollection
    {
        #region 构造函数
        protected VirtualTypeCollection()
        {
            this.TableID = VirtualType.TableID;
        }
        #endregion

        #region 创建类别
        public static VirtualTypeCollection Create()
        {
            return new VirtualTypeCollection();
        }
        #endregion

        #region 添加一个栏目

        /// <summary>
        /// Hides the base Add; inserts the given VirtualType and returns it with its new ID, or
        /// returns null with erMsg set.
        /// </summary>
        public new IDataType Add(IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;
            VirtualType instance = obj as VirtualType;

            if (!instance.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One character per flag in the order IsPc, IsMobile, IsWeixin, IsApp; for example
            // true, false, true, false gives "1010".
            instance.LastDevStatus = (instance.IsPc ? "1" : "0") + (instance.IsMobile ? "1" : "0") + (instance.IsWeixin ? "1" : "0")+(instance.IsApp ? "1" : "0");
            // Columns and values pair by position; DateTime is not among the inserted columns.
            Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(
                    new string[] {
                        "NavigateId",
                        "DeviceP",
                        "DeviceM",
                        "DeviceW",
                        "DeviceApp",
                        "LastDevStatus",
                        "ParentId",
                        "HasChild",
                        "Hierarchy",
                        "ParentIDList",
                        "isOpenChecked",
                        "AuditBrowsePage",
                        "IsMust",
                        "IsHide",
                        "HtmlSaveDirectory",
                        "HtmlFileName",
                        "ContentCount"
                    }
                );
            Shove.DatabaseFactory.Factory.FieldValueCollect fv = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    new object[] {
                        instance.NavigateId,
                        instance.IsPc,
                        instance.IsMobile,
                        instance.IsWeixin,
                        instance.IsApp,
                        instance.LastDevStatus,
                        instance.ParentId,
                        instance.HasChild,
                        instance.Hierarchy,
                        instance.ParentIDList,
                        instance.IsOpenChecked,
                        instance.AuditBrowsePage,
                        instance.IsMust,
                        instance.IsHide,
                        instance.HtmlSaveDirectory,
                        instance.HtmlFileName,
                        instance.ContentCount
                    }
                );
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                return null;
            }
            try
            {
                // The value Insert returns is taken as the new row's Id, and a value below 1 is
                // treated as a failed insert.
                instance.ID = Factory.Insert(TableName, fc, fv);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            if (instance.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                return null;
            }
            // When saving device data fails, ID is reset to 0 so the passed object no longer
            // carries the inserted Id.
            if (!instance.SaveDeviceData(out erMsg))
            {
                instance.ID = 0;

                CloseFactory(true);
                return null;
            }
            if (!instance.SyncParent(out erMsg))
            {
                CloseFactory(true);
                return null;
            }
            CloseFactory(false);
            // The query cache entry is refreshed only once every step has succeeded and the
            // factory is closed.
            Query.QueryCacheProxy.Update(instance);
            return instance;
        }
        #endregion
    }

    public class VirtualType : DataType, IDisposable
    {
        #region 属性定义

        /// <summary>
        /// Set by the ContentCount setter whenever the value changes. Init assigns through that
        /// setter, so loading a row whose ContentCount is 5 sets the flag because the field starts
        /// at 0. Nothing in this class clears the flag again.
        /// </summary>
        private bool isChangedContentCount = false;

        private bool isDispose;

        public static long TableID = 72;
        public static String[] QueryFields = new string[] { "Id", "DateTime", "NavigateId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus", "ParentId", "HasChild", "Hierarchy", "ParentIDList", "isOpenChecked", "AuditBrowsePage", "IsMust", "IsHide", "HtmlSaveDirectory", "HtmlFileName", "ContentCount" };

        public DateTime DateTime
        {
            get;
            set;
        }

        private int _ContentCount = 0;
        /// <summary>
        /// 内容数量
        /// </summary>
        public int ContentCount
        {
            get
            {
                return _ContentCount;
            }
            set {
                if (this._ContentCount != value)
                {
                    this.isChangedContentCount = true;
                }
                _ContentCount = value; 
            }
        }
        #endregion

        #region 构造函数析构函数

        /// <summary>
        /// Chains to the id constructor with -1, which sets ID to -1 without touching the database.
        /// </summary>
        protected VirtualType()
            : this(-1)
        {
        }

        protected VirtualType(long id)
        {
            base.TableID = TableID;
            // An id of 0 or below, or a factory that will not open, gives ID -1; a missing row
            // leaves ID unassigned here.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected VirtualType(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        public new static VirtualType Create()
        {
            return new VirtualType();
        }
        public static VirtualType Create(long id)
        {
            // Goes through ServiceFactoryCreator rather than calling the id constructor directly.
            return Service.Base.ServiceFactoryCreator.Create<VirtualType>(id, 104400);
        }
        public static List<IDataType> Create(long[] ids)
        {
            // Loads by the table name T_VirtualTypes, while CreateGeneral loads by TableID and
            // returns the items as IService.
            return Service.Base.ServiceFactoryCreator.Create<VirtualType, IDataType>("T_VirtualTypes", ids, QueryFields);
        }
        public static List<Base.IService> CreateGeneral(long[] ids)
        {
            return Service.Base.ServiceFactoryCreator.Create<VirtualType, Base.IService>(TableID, ids, QueryFields);
        }

        public new static VirtualType Create(DataRow rowInfo)
        {
            return Service.Base.ServiceFactoryCreator.Create<VirtualType>(rowInfo, 104400);
        }

        ~VirtualType()
        {
            _Dispose();
        }

        public new void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private new void _Dispose()
        {
            if (isDispose) return;
            isDispose = true;
        }
        #endregion
        #region 继承方法

        /// <summary>
        /// base.Init fills the shared type fields first; the fallback time is pre-formatted so
        /// StrToDateTime can parse it.
        /// </summary>
        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            base.Init(rowInfo);
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ContentCount =Shove._Convert.StrToInt(rowInfo["ContentCount"].ToString(),0);
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="isClearCache">是否重置缓存</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(
                    new string[] {
                        "DateTime",
                        "NavigateId",
                        "DeviceP",
                        "DeviceM",
                        "DeviceW",
                        "DeviceApp",
                        "LastDevStatus",
                        "ParentId",
                        "HasChild",
                        "Hierarchy",
                        "ParentIDList",
                        "isOpenChecked",
                        "AuditBrowsePage",
                        "IsMust",
                        "IsHide",
                        "HtmlSaveDirectory",
                        "HtmlFileName",
                        "ContentCount"
                    }
            );
            // DateTime is written as a formatted string, unlike the other values, which are passed
            // as they are.
            Shove.DatabaseFactory.Factory.FieldValueCollect fv = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    new object[] {
                        SitePublicFunction.FormatDateTimeToString(DateTime),
                        NavigateId,                        
                        IsPc,
                        IsMobile,
                        IsWeixin,
                        IsApp,
                        LastDevStatus,
                        ParentId,
                        HasChild,
                        Hierarchy,
                        ParentIDList,
                        IsOpenChecked,
                        AuditBrowsePage,
                        IsMust,
                        IsHide,
                        HtmlSaveDirectory,
                        HtmlFileName,
                        ContentCount
                    }
            );
            // The factory stays open across the row update, the device and parent steps and the
            // child updates, so a failure in any of them ends with CloseFactory(true).
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                return false;
            }
            try
            {
                if (Factory.Update(TableName, fc, fv, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.OPEN_FACTORY_ERROR);
                    CloseFactory(true);
                    return false;
                }

            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // On an exception the cache entry keyed "QuestionnaireType." plus this Id is
                // removed before returning.
                Cache.CacheData.Remove("QuestionnaireType." + ID.ToString());
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }
            // Runs after the row update has succeeded, then SaveDeviceData, then SyncParent; the
            // first one that fails stops the rest.
            if (!UpdateDeviceContent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            if (!SyncParent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            //修改了审核、父类或内容数量后，更新子类
            if (isChangedAudit || isChangedParentId || isChangedContentCount)     
            {
                // Each child gets a reset parent link, this type's IsOpenChecked, AuditBrowsePage
                // and ContentCount, and is then saved; the first child that fails stops the loop
                // with the factory closed as failed.
                if (Childrens.Count > 0)
                {
                    foreach (Base.IDataType item in Childrens)
                    {
                        DataType tmpItem = item as DataType;
                        tmpItem.ResetParent();
                        tmpItem.IsOpenChecked = this.IsOpenChecked;
                        tmpItem.AuditBrowsePage = this.AuditBrowsePage;
                        tmpItem.SetProperty("ContentCount", this.ContentCount);
                        if (!tmpItem.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }
                }
            }
            CloseFactory(false);
            // The cache is cleared only after the factory closes, and only when the caller asks
            // for it.
            if (isClearCache)
            {
                ClearCache();
            }
            return true;
        }
        #endregion

        #region 功能函数

        /// <summary>
        /// 根据url参数获取已构造虚拟类对象
        /// </summary>
        /// <returns>类</returns>
        public static VirtualType Current()
        {
            // Uses the query-string parameter named "Id".
            return Current("Id");
        }

        /// <summary>
        /// 根据url参数获取已构造虚拟类对象
        /// </summary>
        /// <param name="urlVirtualParam">虚拟类Id的URL参数</param>
        /// <returns>类</returns>
        public static VirtualType Current(string urlVirtualParam)
        {
            // A missing or non-numeric parameter becomes -1.
            long typeId = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlVirtualParam], -1);
            if (typeId <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容URL参数:" + urlVirtualParam));
                // The error is reported through SysError, and an instance built from id -1 is
                // still returned.
                return Create(-1);
            }
            VirtualType result = VirtualType.Create(typeId);
            // A type id that loads no row is also reported, yet the instance is returned, so
            // callers see an ID below 1.
            if (result.ID < 1)
            {
                //如果没有接收到有效的类别参数或类别不存在则跳转到错误页面
                SitePublicFunction.SysError(new Exception("无效的虚拟内容栏目:" + urlVirtualParam));
            }
            return result;
        }
        #endregion
    }
}
