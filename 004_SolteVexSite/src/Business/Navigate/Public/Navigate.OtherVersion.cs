/*
 * Loads navigation columns from T_Navigates into Navigate objects and keeps them in a static
 * SortedDictionary keyed by id, with every access in this class locked on the QueryFields array.
 * The Create overloads serve one id, an id array or a ready row, look in the cache first, and fill
 * it from rows read through the constructors and Init. A row with neither RelatedType nor
 * RelatedContent is never initialised, and objects whose ID is below 1 are not cached by
 * Create(long). Lazy properties build the field config, type and content collections from
 * DataTypeId. Update writes the row and device data, then clears device flags on child types,
 * calling CloseFactory(true) on each failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Linq;

using Shove;
using DataHelper;

using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 实体类：栏目信息
    /// </summary>
    [Serializable]
    public class Navigate : DataNavigate
    {
        #region 字段变量
        /// <summary>
        /// 自定义字段配置
        /// </summary>
        private FieldConfigCollection _FieldConfig = null;
        /// <summary>
        /// 类型集合接口
        /// </summary>
        private ITypeCollection _TypeCollection = null;
        /// <summary>
        /// 内容集合接口
        /// </summary>
        private IContentCollection _ContentCollection = null;

        /// <summary>
        /// 栏目表ID
        /// </summary>
        public static new long TableID = 8;
        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "TypeID", "RelatedType", "RelatedContent", "ReleTypeId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "DetailPageUrl", "RelUserGroup", "TypeUrls", "LastDevStatus", "BackgroundShow", "IsAspxToHtml", "HtmlSaveDirectory", "HtmlFileName" };
        /// <summary>
        /// 栏目缓存
        /// </summary>
        protected static SortedDictionary<long, Navigate> _Navigate = new SortedDictionary<long, Navigate>();

        #endregion

        #region 属性
        /// <summary>
        /// 栏目名称
        /// </summary>
        public string Name
        {
            // Name reads and writes the generic extended property, while PCDataName reads the same
            // key from the PC device data.
            get { return GetExtendPropertyToString("Name"); }
            set { SetExtendProperty("Name", value); }
        }

        /// <summary>
        /// 导航名称
        /// </summary>
        public string PCDataName
        {
            get
            {
                object obj = GetExtendProperty(SitePublicEnum.DeviceDataType.PC数据, "Name");
                if (obj == null) return String.Empty;
                return obj.ToString();
            }
        }
        #region 字段部分
        /// <summary>
        /// 所属类型id
        /// </summary>
        public int ReleTypeId { get; set; }
        /// <summary>
        /// 返回调用类别Url
        /// </summary>
        public string TypeUrls { get; set; }
        /// <summary>
        /// 关联权限组
        /// </summary>
        public string RelUserGroup { get; set; }
        /// <summary>
        /// 是否开启静态页
        /// </summary>
        public bool IsAspxToHtml { get; set; }
        /// <summary>
        /// Html页面保存目录
        /// </summary>
        public string HtmlSaveDirectory { get; set; }
        /// <summary>
        /// HTML文件名
        /// </summary>
        public string HtmlFileName { get; set; }

        /// <summary>
        /// Loaded from and saved back to the LastDevStatus column as a raw string, with no
        /// conversion.
        /// </summary>
        public string LastDevStatus { get; set; }


        /// <summary>
        /// 详细页链接类型
        /// </summary>
        public string DetailPageUrl { get; set; }
        /// <summary>
        /// 是否后台显示
        /// </summary>
        public bool BackgroundShow { set; get; }
        #endregion
        /// <summary>
        /// 当前栏目类型的包
        /// </summary>
        public NavigateType NaviType
        {
            // Built anew from DataTypeId on each read, not kept in a field.
            get { return NavigateType.Create(DataTypeId); }
        }
        /// <summary>
        /// 上级栏目
        /// </summary>
        public Navigate Parent
        {
            get
            {
                long parentId = ParentId;
                // A ParentId below 1, or one equal to this column's own ID, yields null, so a row
                // pointing at itself does not return itself as parent.
                if (parentId < 1 || parentId == ID) return null;
                return Navigate.Create(parentId);
            }
        }
        /// <summary>
        /// 栏目下级
        /// </summary>
        public List<Navigate> Childrens
        {
            get
            {
                // Children are the columns whose ParentId is this ID, sorted by Order ascending
                // and then Id descending.
                string param = "ParentId=" + ID;
                return NavigateCollection.Create().ChildrensByObject(param, "[Order] asc,Id desc", 0, 0);
            }
        }
        /// <summary>
        /// 类型下的自定义栏目基础配置信息
        /// </summary>
        public FieldConfigCollection FieldConfig
        {
            get
            {
                // Created on first read and reused afterwards; nothing in this class resets it,
                // even if ID changes.
                if (_FieldConfig == null) _FieldConfig = FieldConfigCollection.Create(ID);
                return _FieldConfig;
            }
        }
        /// <summary>
        /// 栏目类型集合
        /// </summary>
        public ITypeCollection TypeCollection
        {
            get
            {
                // Both collections come from DataCollectionFactory keyed by DataTypeId, so
                // DataTypeId must already be set, as Init does, before the first read.
                if (_TypeCollection == null) _TypeCollection = DataCollectionFactory.Create(DataTypeId).CreateTypeCollection();
                return _TypeCollection;
            }
        }
        /// <summary>
        /// 栏目内容集合
        /// </summary>
        public IContentCollection ContentCollection
        {
            get
            {
                if (_ContentCollection == null) _ContentCollection = DataCollectionFactory.Create(DataTypeId).CreateContentCollection();
                return _ContentCollection;
            }
        }
        /// <summary>
        /// 栏目类型关联的类型
        /// </summary>
        public string AllTypeIDS
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Each type whose NavigateId is this column appends a comma and its id; the
                // leading comma is then trimmed, so types 3 and 7 give "3,7".
                this.TypeCollection.ChildrensByObject("NavigateId=" + ID, String.Empty, 0, 0).ForEach(item =>
                {
                    sb.Append(",").Append(item.ID);
                });
                string typeIds = sb.ToString().TrimStart(new char[] { ',' });
                // With no types the result is "-1" instead of an empty string, so it is never
                // empty.
                if (String.IsNullOrEmpty(typeIds)) return "-1";
                return typeIds;
            }
        }
        /// <summary>
        /// 栏目缓存
        /// </summary>
        public static SortedDictionary<long, Navigate> NavigateCache
        {
            // Returns the live dictionary, not a copy; other code touching it should lock
            // QueryFields as Create does.
            get { return _Navigate; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 栏目
        /// </summary>
        protected Navigate() : this(-1)
        {
        }
        /// <summary>
        /// 栏目
        /// </summary>
        /// <param name="id"></param>
        protected Navigate(long id)
        {
            // Copies the static TableID, declared new to hide the base member, into the base class
            // field.
            base.TableID = TableID;
            // Ids of 0 or below, including the parameterless constructor's -1, and a factory that
            // fails to open, give ID -1 without any query.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // Reads only the QueryFields columns of the single row with this Id.
                dt = Factory.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, String.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // A query error closes the factory with true, records the error and returns before
                // Init, so ID is not set on this path.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            // The factory is closed before the row is inspected, since the rest only works on the
            // DataTable.
            CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null) dt.Dispose();
                return;
            }
            // A row with both RelatedType and RelatedContent empty returns before Init, the same
            // test Init applies itself.
            if (String.IsNullOrEmpty(dt.Rows[0]["RelatedType"].ToString()) && String.IsNullOrEmpty(dt.Rows[0]["RelatedContent"].ToString())) return;
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// 栏目
        /// </summary>
        /// <param name="rowInfo"></param>
        protected Navigate(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }
        /// <summary>
        /// 初始化栏目数据
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // A null row, or one without either related table, sets ID to -1 and leaves every
            // other field unchanged.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            if (String.IsNullOrEmpty(rowInfo["RelatedType"].ToString()) && String.IsNullOrEmpty(rowInfo["RelatedContent"].ToString()))
            {
                ID = -1;
                return;
            }
            // Every value goes through _Convert with a fallback: -1 for ids and false for flags.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            DataTypeId = _Convert.StrToInt(rowInfo["TypeID"].ToString(), -1);
            ReleTypeId = _Convert.StrToInt(rowInfo["ReleTypeId"].ToString(), -1);
            // The device flags are written to the underscore fields directly, not through the
            // IsPc-style properties.
            _IsPc = _Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);
            _IsMobile = _Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
            _IsWeixin = _Convert.StrToBool(rowInfo["DeviceW"].ToString(), false);
            _IsApp = _Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
            IsAspxToHtml = _Convert.StrToBool(rowInfo["IsAspxToHtml"].ToString(), false);
            HtmlSaveDirectory = rowInfo["HtmlSaveDirectory"].ToString();
            HtmlFileName = rowInfo["HtmlFileName"].ToString();
            // RelatedContent and RelatedType hold table ids; when only one is set, the empty one
            // falls back to -1.
            ContentTableId = _Convert.StrToInt(rowInfo["RelatedContent"].ToString(), -1);
            TypeTableId = _Convert.StrToInt(rowInfo["RelatedType"].ToString(), -1);
            TypeUrls = rowInfo["TypeUrls"].ToString();
            DetailPageUrl = rowInfo["DetailPageUrl"].ToString();
            RelUserGroup = rowInfo["RelUserGroup"].ToString();
            LastDevStatus = rowInfo["LastDevStatus"].ToString();
            BackgroundShow = _Convert.StrToBool(rowInfo["BackgroundShow"].ToString(), false);
            // Only ids of 1 or more are resolved to a table name; 0 and the -1 fallback leave
            // TypeTable and ContentTable unset.
            if (TypeTableId > 0) TypeTable = Table.Create((long)TypeTableId).Name;
            if (ContentTableId > 0) ContentTable = Table.Create((long)ContentTableId).Name;
        }
        #endregion

        #region 创建栏目
        /// <summary>
        /// 创建空栏目
        /// </summary>
        /// <returns></returns>
        public static Navigate Create()
        {
            // Gives an empty column with ID -1 through Navigate() : this(-1); it is not cached.
            return new Navigate();
        }
        /// <summary>
        /// 根据ID创建栏目
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Navigate Create(long id)
        {
            // Ids below 1 skip both cache and database and return an empty column with ID -1.
            if (id < 1) return new Navigate() { ID = -1 };
            Navigate navigate;
            // The cache is checked first, so a hit costs no database call. The static QueryFields
            // array is the lock object that all cache reads and writes share.
            lock (QueryFields) if (_Navigate.TryGetValue(id, out navigate)) return navigate;
            // On a miss the lock is taken again and the column is loaded inside it, so other cache
            // users wait during the database read. Another thread may add the same id between the
            // two locks; Add then throws, the catch swallows it, and this call returns its own
            // object while the cached one stays.
            lock (QueryFields)
            {
                navigate = new Navigate(id);
                // Columns that did not load are returned but not cached, so a later call queries
                // again.
                if (navigate.ID < 1) return navigate;
                try
                {
                    _Navigate.Add(id, navigate);
                }
                catch
                {
                }
                return navigate;
            }
        }
        /// <summary>
        /// 根据多个ID创建栏目
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<Navigate> Create(long[] ids)
        {
            // Results follow the order of ids, and ids with no cached entry and no matching row
            // are dropped rather than given placeholders. Example: ids {4, 9, 2} with only 9
            // cached queries "Id in (4,2)" and returns 4, 9, 2 when both rows exist.
            if (ids.Length == 0) return new List<Navigate>();
            int index = 0;
            int missCount = 0;
            // Both arrays are sized to ids.Length; missCount counts the filled slots of missIds,
            // so String.Join reads only those.
            Navigate[] cached = new Navigate[ids.Length];
            string[] missIds = new string[ids.Length];
            DataTable dt = null;
            List<Navigate> result = new List<Navigate>();
            bool allCached = true;
            Navigate navigate;
            foreach (long id in ids)
            {
                // Each id takes its own short lock, so the cache may change between ids.
                lock (QueryFields) if (_Navigate.TryGetValue(id, out navigate)) cached[index] = navigate;
                if (cached[index] == null)
                {
                    missIds[missCount++] = id.ToString();
                    allCached = false;
                }
                index++;
            }
            if (!allCached)
            {
                // The method is static and has no instance factory, so a separate DBFactory opens
                // the query.
                DBFactory db = DBFactory.Create(false);
                string idList = String.Join(",", missIds, 0, missCount);
                try
                {
                    dt = db.Factory.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id in (" + idList + ")", "Id", 0, 0);
                }
                catch (Exception ex)
                {
                    db.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    // A query error returns an empty list, dropping any cache hits already found.
                    return new List<Navigate>();
                }
                db.CloseFactory(false);
                if (dt != null && dt.Rows.Count != 0)
                {
                    index = 0;
                    foreach (long id in ids)
                    {
                        navigate = cached[index++];
                        if (navigate != null)
                        {
                            result.Add(navigate);
                            continue;
                        }
                        // Only an exact single match is added; it goes through Create(DataRow),
                        // which also replaces any cached entry for that id.
                        DataRow[] rows = dt.Select("Id=" + id, "Id");
                        if (rows.Length == 1) result.Add(Create(rows[0]));
                    }
                    dt.Dispose();
                    return result;
                }
            }
            // Reached when every id was cached or the query found no rows; then only the cache
            // hits are returned, in id order.
            if (dt != null) dt.Dispose();
            foreach (Navigate item in cached)
            {
                if (item != null) result.Add(item);
            }
            return result;
        }
        /// <summary>
        /// 根据数据行创建栏目
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static Navigate Create(DataRow rowInfo)
        {
            // The id is read before the object is built; a row whose Id is below 1 gives null,
            // unlike Create(long), which returns an ID -1 object.
            long id = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            if (id < 1) return null;
            Navigate navigate = new Navigate(rowInfo);
            lock (QueryFields)
            {
                // An existing entry is overwritten, so a freshly read row replaces older cached
                // data for the same id.
                if (_Navigate.ContainsKey(id))
                {
                    _Navigate[id] = navigate;
                }
                else
                {
                    try
                    {
                        _Navigate.Add(id, navigate);
                    }
                    catch
                    {
                    }
                }
                return navigate;
            }
        }
        /// <summary>
        /// 当前访问的栏目
        /// </summary>
        /// <returns></returns>
        public static Navigate Current()
        {
            // Uses the "Id" query string parameter of the current request.
            return Current("Id");
        }
        /// <summary>
        /// 当前访问的栏目
        /// </summary>
        /// <param name="urlNavigateParam">URL参数名</param>
        /// <returns></returns>
        public static Navigate Current(string urlNavigateParam)
        {
            // Needs HttpContext.Current; a missing or non-numeric parameter converts to -1.
            long navigateId = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlNavigateParam], -1);
            if (navigateId <= 0)
            {
                // The bad parameter is passed to SysError, and the call then returns the empty
                // column from Create(-1).
                SitePublicFunction.SysError(new Exception("无效的栏目URL参数:" + urlNavigateParam));
                return Create(-1);
            }
            Navigate navigate = Create(navigateId);
            // An id that loads no column is reported too, but the object is still returned, so
            // callers must still check ID.
            if (navigate.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的栏目:" + urlNavigateParam));
            }
            return navigate;
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 创建子类的数据接口
        /// </summary>
        /// <returns></returns>
        public IDataType CreateType()
        {
            // Returns null unless ID, TypeTableId and DataTypeId are all at least 1; the id and
            // array overloads skip this check.
            if (ID < 1 || TypeTableId < 1 || DataTypeId < 1) return null;
            return DataFactory.Create(DataTypeId).CreateType();
        }
        /// <summary>
        /// 创建子类的数据接口
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IDataType CreateType(long id)
        {
            return DataFactory.Create(DataTypeId).CreateType(id);
        }
        /// <summary>
        /// 创建子类的数据接口
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public List<IDataType> CreateType(long[] ids)
        {
            return DataFactory.Create(DataTypeId).CreateType(ids);
        }
        /// <summary>
        /// 创建栏目下的内容数据接口
        /// </summary>
        /// <returns></returns>
        public IDataContent CreateContent()
        {
            // Same guard as CreateType(), with ContentTableId in place of TypeTableId; the
            // overloads below skip it.
            if (ID < 1 || ContentTableId < 1 || DataTypeId < 1) return null;
            return DataFactory.Create(DataTypeId).CreateContent();
        }
        /// <summary>
        /// 创建栏目下的内容数据接口
        /// </summary>
        /// <param name="id">参数</param>
        /// <returns></returns>
        public IDataContent CreateContent(long id)
        {
            return DataFactory.Create(DataTypeId).CreateContent(id);
        }
        /// <summary>
        /// 创建栏目下的内容数据接口
        /// </summary>
        /// <returns></returns>
        public List<IDataContent> CreateContent(long[] ids)
        {
            return DataFactory.Create(DataTypeId).CreateContent(ids);
        }

        /// <summary>
        /// 更新栏目信息
        /// </summary>
        /// <param name="isClearCache">是否清除缓存</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            // Steps run in a fixed order: VerifyUpdate, open the factory, update the row,
            // SaveDeviceData, the device-state passes, then CloseFactory(false) and the optional
            // cache clear.
            erMsg = String.Empty;
            if (!VerifyUpdate(out erMsg)) return false;
            // Fields and values match by position: TypeID takes DataTypeId, RelatedType takes
            // TypeTableId, RelatedContent takes ContentTableId and DeviceP to DeviceApp take IsPc
            // to IsApp, so a new column needs its value at the same index.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "TypeID", "ReleTypeId", "RelatedType", "RelatedContent", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "DetailPageUrl", "RelUserGroup", "TypeUrls", "LastDevStatus", "BackgroundShow", "IsAspxToHtml", "HtmlSaveDirectory", "HtmlFileName" });
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { DataTypeId, ReleTypeId, TypeTableId, ContentTableId, IsPc, IsMobile, IsWeixin, IsApp, DetailPageUrl, RelUserGroup, TypeUrls, LastDevStatus, BackgroundShow, IsAspxToHtml, HtmlSaveDirectory, HtmlFileName });
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return false;
            }
            try
            {
                // No affected row counts as failure; erMsg keeps what VerifyUpdate gave it.
                if (Factory.Update(TableName, fields, values, "Id=" + ID) < 1)
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            // Device data is saved while the same factory is open, so its failure also ends with
            // CloseFactory(true).
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            // When a device state is 2, each type under this column for that device has its flag
            // cleared and is saved in turn; the first failed save stops and returns false with
            // that save's erMsg.
            if (PCState == 2)
            {
                List<IDataType> pcTypes = TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, "NavigateId=" + ID, String.Empty, 0, 0);
                foreach (IDataType type in pcTypes)
                {
                    type.IsPc = false;
                    if (!((IService)type).Update(out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }
            }
            if (MobileState == 2)
            {
                List<IDataType> mobileTypes = TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.手机数据, "NavigateId=" + ID, String.Empty, 0, 0);
                foreach (IDataType type in mobileTypes)
                {
                    type.IsMobile = false;
                    if (!((IService)type).Update(out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }
            }
            if (WeixinState == 2)
            {
                List<IDataType> weixinTypes = TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "NavigateId=" + ID, String.Empty, 0, 0);
                foreach (IDataType type in weixinTypes)
                {
                    type.IsWeixin = false;
                    if (!((IService)type).Update(out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }
            }
            if (AppState == 2)
            {
                List<IDataType> appTypes = TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.APP数据, "NavigateId=" + ID, String.Empty, 0, 0);
                foreach (IDataType type in appTypes)
                {
                    type.IsApp = false;
                    if (!((IService)type).Update(out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }
            }
            // The cache is cleared only after full success and only when isClearCache is true.
            CloseFactory(false);
            if (isClearCache) ClearCache();
            return true;
        }

        #endregion

        #region IRuleFactory<Navigate>
        /// <summary>
        /// 当前类型是否属于当前终端
        /// </summary>
        public bool IsCurrentDeviceData
        {
            get
            {
                // Returns the flag that matches CachePage.CurrentVisitDevice; any other device
                // value falls back to IsPc.
                int device = CachePage.CurrentVisitDevice;
                switch (device)
                {
                    case (int)SitePublicEnum.DeviceDataType.PC数据: return IsPc;
                    case (int)SitePublicEnum.DeviceDataType.手机数据: return IsMobile;
                    case (int)SitePublicEnum.DeviceDataType.微信数据: return IsWeixin;
                    case (int)SitePublicEnum.DeviceDataType.APP数据: return IsApp;
                    default: return this.IsPc;
                }
            }
        }
        #endregion
    }
}
