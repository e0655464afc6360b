/*
 * Loads column rows from T_Navigates into Navigate objects, keeps them in a process-wide
 * SortedDictionary keyed by Id, and writes them back. Create(id) and Create(ids) look in that
 * dictionary first and query the database only for misses. Create(DataRow) builds from a row and
 * replaces any cached entry. Init maps the row's columns onto properties and resolves the type and
 * content table names. Update writes the row and the device data, then clears device flags on
 * child types and refreshes the query cache. Because cached instances are handed to every caller,
 * their lazily built collections are shared by everyone holding the same object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;

using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using DataHelper;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 功能：栏目内容管理处理类
    /// </summary>
    public class Navigate : DataNavigate
    {
        #region 公共成员

        /// <summary>
        /// 获取栏目名称
        /// </summary>
        public string Name
        {
            get
            {
                return GetExtendPropertyToString("Name");
            }
            set
            {
                this.SetExtendProperty("Name", value);
            }
        }

        /// <summary>
        /// 获取电脑数据类别名称
        /// </summary>
        public string PCDataName
        {
            get
            {
                // Reads Name from the PC device data extension instead of the current device's. A
                // missing value gives an empty string, not null.
                object pcName = this.GetExtendProperty(SitePublicEnum.DeviceDataType.PC数据, "Name");

                if (pcName == null)
                {
                    return String.Empty;
                }

                return pcName.ToString();
            }
        }

        /// <summary>
        /// 获取或设置关联的数据类型Id
        /// </summary>
        public int ReleTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// URL绑定模式字符串
        /// </summary>
        public string TypeUrls
        {
            get;
            set;
        }

        /// <summary>
        /// 浏览权限
        /// </summary>
        public string RelUserGroup
        {
            get;
            set;
        }

        /// <summary>
        /// 是否Aspx转Html
        /// </summary>
        public bool IsAspxToHtml
        {
            get;
            set;
        }
        /// <summary>
        /// Html文件保存目录
        /// </summary>
        public string HtmlSaveDirectory
        {
            get;
            set;
        }
        /// <summary>
        /// Html文件名，多个Tag用;分隔
        /// </summary>
        public string HtmlFileName
        {
            get;
            set;
        }

        /// <summary>
        /// 最近曾发布过的设备类型
        /// 格式如：1|2|4,其中1表示电脑，2表示手机
        /// </summary>
        public string LastDevStatus
        {
            get;
            set;
        }

        public string DetailPageUrl
        {
            get;
            set;
        }

        public bool BackgroundShow
        {
            get;
            set;
        }
        /// <summary>
        /// 所属栏目类型
        /// </summary>
        public NavigateType NaviType
        {
            get
            {
                // Built anew from DataTypeId on every read, so it follows later changes to
                // DataTypeId.
                return NavigateType.Create(this.DataTypeId);
            }
        }

        /// <summary>
        /// 获取父节点
        /// </summary>
        public Navigate Parent
        {
            get
            {
                #region 验证
                // Returns null for a root (ParentId below 1) and for a row naming itself as
                // parent, so walking up Parent cannot loop on a self-reference. Otherwise it
                // resolves through the cached Create.
                if (this.ParentId < 1L || this.ParentId == this.ID)
                {
                    return null;
                }
                #endregion

                return Navigate.Create(this.ParentId);
            }
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<Navigate> Childrens
        {
            get
            {
                // Queried on every read and not kept. The result is ordered by Order ascending,
                // then by Id descending for ties.
                string whereString = "ParentId=" + this.ID;

                return NavigateCollection.Create().ChildrensByObject(whereString, "[Order] asc,Id desc", 0, 0);
            }
        }

        /// <summary>
        /// 字段形象
        /// </summary>
        public FieldConfigCollection FieldConfig
        {
            get
            {
                // Built on first read and then kept for the life of this instance.
                if (this._FieldConfig == null)
                {
                    this._FieldConfig = FieldConfigCollection.Create(this.ID);
                }

                return this._FieldConfig;
            }
        }

        /// <summary>
        /// 栏目类型集合
        /// </summary>
        public ITypeCollection TypeCollection
        {
            get
            {
                if (this._TypeCollection == null)
                {
                    // Uses DataTypeId as it stands on first read. A later change to DataTypeId
                    // does not rebuild the kept collection.
                    this._TypeCollection = DataCollectionFactory.Create(this.DataTypeId).CreateTypeCollection();
                }
                return this._TypeCollection;
            }
        }

        /// <summary>
        /// 栏目内容集合
        /// </summary>
        public IContentCollection ContentCollection
        {
            get
            {
                if (this._ContentCollection == null)
                {
                    // Built on first read from DataTypeId and kept afterwards, like
                    // TypeCollection.
                    this._ContentCollection = DataCollectionFactory.Create(this.DataTypeId).CreateContentCollection();
                }
                return this._ContentCollection;
            }
        }


        /// <summary>
        /// 获取栏目分类ID，如果分类下有子分类则一并返回。
        /// </summary>
        public string AllTypeIDS
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Collects the ID of every type whose NavigateId is this column's ID. Types 5 and
                // 9 build ",5,9", which is trimmed to "5,9".
                this.TypeCollection.ChildrensByObject("NavigateId=" + this.ID, string.Empty, 0, 0).ForEach(item =>
                {
                    sb.Append(",").Append(item.ID);
                });

                string websiteids = sb.ToString().TrimStart(',');

                if (string.IsNullOrEmpty(websiteids))
                {
                    // With no types the result is "-1". That still forms a valid list for an SQL
                    // IN clause and matches no positive Id.
                    return "-1";
                }

                return websiteids;
            }
        }
        #endregion


        #region 功能函数

        /// <summary>
        /// 创建类型
        /// </summary>
        public IDataType CreateType()
        {
            // Returns null unless the column loaded with a positive ID, a linked type table and a
            // data type. The CreateType overloads that take ids skip this check.
            if (this.ID < 1 || this.TypeTableId < 1 || this.DataTypeId < 1)
            {
                return null;
            }

            return DataFactory.Create(this.DataTypeId).CreateType();
        }

        /// <summary>
        /// 生成站点类型信息实体
        /// </summary>
        /// <param name="id">类型ID</param>
        public IDataType CreateType(Int64 id)
        {
            // Goes straight to the factory for DataTypeId, with no check that this column loaded.
            return DataFactory.Create(this.DataTypeId).CreateType(id);
        }

        /// <summary>
        /// 生成站点类型集（应先使用SetTableName方法）
        /// </summary>
        public List<IDataType> CreateType(Int64[] ids)
        {
            return DataFactory.Create(this.DataTypeId).CreateType(ids);
        }

        /// <summary>
        /// 生成站点内容辅助类
        /// </summary>
        public IDataContent CreateContent()
        {
            // Same guard as CreateType(), but on ContentTableId. The overloads that take ids skip
            // it.
            if (this.ID < 1 || this.ContentTableId < 1 || this.DataTypeId < 1)
            {
                return null;
            }

            return DataFactory.Create(this.DataTypeId).CreateContent();
        }

        /// <summary>
        /// 生成站点内容辅助类
        /// </summary>
        /// <param name="id">内容ID</param>
        public IDataContent CreateContent(Int64 id)
        {
            return DataFactory.Create(this.DataTypeId).CreateContent(id);
        }

        /// <summary>
        /// 生成站点内容辅助类工厂
        /// </summary>
        public List<IDataContent> CreateContent(Int64[] ids)
        {
            return DataFactory.Create(this.DataTypeId).CreateContent(ids);
        }

        #endregion

        #region 静态成员

        #region 创建
        /// <summary>
        /// 创建实例
        /// </summary>
        public static Navigate Create()
        {
            return new Navigate();
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        public static Navigate Create(Int64 id)
        {
            // An id below 1 gives a fresh, uncached instance with ID -1 rather than null, so
            // callers test ID < 1 instead of null.
            if (id < 1)
            {
                return new Navigate()
                {
                    ID = -1
                };
            }

            Navigate navigate;

            // Checked once for the common cached case, then again while building, each time under
            // the lock that the writes take, so two threads missing together do not both build the
            // instance and make Add throw on a duplicate key.
            lock (_Navigate)
            {
                if (_Navigate.TryGetValue(id, out navigate))
                {
                    return navigate;
                }
            }

            lock (_Navigate)
            {
                if (_Navigate.TryGetValue(id, out navigate))
                {
                    return navigate;
                }

                // The database query in the constructor runs while the lock is held, so concurrent
                // Create calls for any id wait for it. The instance is cached even when loading
                // left ID at -1. Later calls for that id return it until Create(DataRow) replaces
                // the entry.
                navigate = new Navigate(id);

                _Navigate.Add(id, navigate);

                return navigate;
            }
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        public static List<Navigate> Create(Int64[] ids)
        {
            if (ids.Length == 0)
            {
                return new List<Navigate>();
            }

            // navigates runs parallel to ids. newIds fills only its first count slots, one for
            // each id not found in the cache.
            int index = 0, count = 0;
            Navigate[] navigates = new Navigate[ids.Length];
            String[] newIds = new String[ids.Length];
            DataTable dataSource = null;
            List<Navigate> res = new List<Navigate>();
            bool isAllCreate = true;
            Navigate navigate;

            #region 获取列表

            foreach (Int64 id in ids)
            {
                lock (_Navigate)
                {
                    if (Navigate._Navigate.TryGetValue(id, out navigate))
                    {
                        navigates[index] = navigate;
                    }
                }

                // A miss. Duplicate ids in the input are each listed again in newIds.
                if (navigates[index] == null)
                {
                    newIds[count++] = id.ToString();
                    isAllCreate = false;
                }

                index++;
            }

            #endregion

            if (!isAllCreate)
            {
                DateTime start = DateTime.Now;

                #region 打开数据

                // All misses are fetched in one query with an Id in (...) list. For ids {3,7,9}
                // with 7 cached, where becomes "3,9".
                DBFactory db = DBFactory.Create(false);

                if (db.OpenFactory(false) == false)
                {
                    // If the database cannot be opened, the result is empty, even for ids that
                    // were found in the cache.
                    return new List<Navigate>();
                }

                string where = String.Join(",", newIds, 0, count);

                try
                {
                    dataSource = db.Factory.Open(
                            "T_Navigates",
                            new Shove.DatabaseFactory.Factory.FieldCollect(Navigate.QueryFields),
                            "Id in (" + where + ")",
                            String.Empty,
                            0,
                            0
                        );
                }
                catch (Exception ex)
                {
                    db.CloseFactory(true);

                    SitePublicFunction.RecordError(ex);

                    return new List<Navigate>();
                }

                db.CloseFactory(false);

                SolteVex.Site.Log.RuntimeLog.Write.Debug("#ID查询 -->表:T_Navigates -->ID:" + where + " --->执行时间:" + DateTime.Now.Subtract(start).Milliseconds);
                #endregion

                #region 加载到容器中
                if (dataSource != null && dataSource.Rows.Count > 0)
                {
                    // The output keeps the order of ids. Cache hits are reused, and misses are
                    // built from their rows through Create(DataRow), which also caches them. For
                    // {3,7,9} with all three rows found, the result is [3 from its row, 7 from the
                    // cache, 9 from its row].
                    index = 0;

                    foreach (Int64 id in ids)
                    {
                        navigate = navigates[index++];

                        if (navigate != null)
                        {
                            res.Add(navigate);

                            continue;
                        }

                        // Filters the in-memory table. A miss is added only when exactly one row
                        // matches, so ids with no row are silently dropped.
                        DataRow[] drs = dataSource.Select("Id=" + id);

                        if (drs.Length == 1)
                        {
                            res.Add(Navigate.Create(drs[0]));
                        }
                    }

                    dataSource.Dispose();

                    return res;
                }
                #endregion
            }

            // Reached when every id was cached or the query returned no rows. In either case the
            // result holds only the cache hits, in input order.
            if (dataSource != null)
            {
                dataSource.Dispose();
            }

            foreach (Navigate info in navigates)
            {
                if (info != null)
                {
                    res.Add(info);
                }
            }

            return res;
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        public static Navigate Create(DataRow rowInfo)
        {
            // An Id that is missing or cannot be parsed becomes -1, and null is returned without
            // touching the cache.
            Int64 id = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);

            if (id < 1)
            {
                return null;
            }

            // The instance is cached under the row's Id even if Init marks it invalid (ID -1).
            Navigate navigate = new Navigate(rowInfo);

            #region 加入静态缓存
            lock (_Navigate)
            {
                if (Navigate._Navigate.ContainsKey(id))
                {
                    // Replaces the cached entry, so later lookups get the new object. Callers that
                    // already hold the old instance keep their copy.
                    Navigate._Navigate[id] = navigate;
                }
                else
                {
                    Navigate._Navigate.Add(id, navigate);
                }
            }

            #endregion

            return navigate;
        }
        #endregion

        #region 构造相关
        /// <summary>
        /// 构造函数
        /// </summary>
        protected Navigate()
            : this(-1)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected Navigate(Int64 id)
        {
            // TableID is set on the base before any loading, so it is in place even when the early
            // return below skips the query.
            base.TableID = Navigate.TableID;

            #region 初始化

            // Used by the parameterless constructor through this(-1). No query runs and ID ends as
            // -1.
            if (id <= 0 || this.OpenFactory(false) == false)
            {
                this.ID = -1;

                return;
            }

            DataTable dataSource = null;

            try
            {
                dataSource = this.Factory.Open(
                        "T_Navigates",
                        new Shove.DatabaseFactory.Factory.FieldCollect(Navigate.QueryFields),
                        "Id=" + id,
                        String.Empty,
                        0,
                        0
                    );
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);

                return;
            }

            // The factory is closed before the result is inspected, so the row is read from the
            // detached table.
            this.CloseFactory(false);

            #endregion

            // No row for this id: Init is not called and the properties keep their defaults.
            if (dataSource == null || dataSource.Rows.Count < 1)
            {
                if (dataSource != null)
                {
                    dataSource.Dispose();
                }

                return;
            }

            #region 节点无效
            //当关联的类型和内容都未设置时节点无效
            if (string.IsNullOrEmpty(dataSource.Rows[0]["RelatedType"].ToString())
                    && string.IsNullOrEmpty(dataSource.Rows[0]["RelatedContent"].ToString()))
            {
                return;
            }
            #endregion

            // Only the first row is used. The query filters on a single Id.
            this.Init(dataSource.Rows[0]);

            dataSource.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected Navigate(DataRow rowInfo)
        {
            base.TableID = Navigate.TableID;

            this.Init(rowInfo);
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化表格信息
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            #region 初始化
            // A null row marks the instance as not loaded.
            if (rowInfo == null)
            {
                //初始化时为空
                this.ID = -1;

                return;
            }
            #endregion


            #region 节点无效
            //当关联的类型和内容都未设置时节点无效
            if (string.IsNullOrEmpty(rowInfo["RelatedType"].ToString())
                    && string.IsNullOrEmpty(rowInfo["RelatedContent"].ToString()))
            {
                //节点无效
                this.ID = -1;
                
                return;
            }
            #endregion

            #region 初始化数据

            // The parsing helpers fall back to -1 or false on empty or non-numeric values. For
            // example, a row whose ParentId is empty becomes a root.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            
            //父节点
            this.ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);

            //关联数据类型
            this.DataTypeId = Shove._Convert.StrToInt(rowInfo["TypeID"].ToString(), -1);

            //关联数据类型
            this.ReleTypeId = Shove._Convert.StrToInt(rowInfo["ReleTypeId"].ToString(), -1);

            //电脑设备
            this.IsPc = Shove._Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);

            //手机设备
            this.IsMobile = Shove._Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);

            //微信端
            this.IsWeixin = Shove._Convert.StrToBool(rowInfo["DeviceW"].ToString(), false);

            //应用端设备
            this.IsApp = Shove._Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);

            //是否Aspx转Html
            this.IsAspxToHtml = Shove._Convert.StrToBool(rowInfo["IsAspxToHtml"].ToString(), false);

            //Html文件保存目录
            this.HtmlSaveDirectory = rowInfo["HtmlSaveDirectory"].ToString();

            //Html文件名
            this.HtmlFileName = rowInfo["HtmlFileName"].ToString();

            //关联内容表
            this.ContentTableId = Shove._Convert.StrToInt(rowInfo["RelatedContent"].ToString(), -1);

            //关联类型表
            this.TypeTableId = Shove._Convert.StrToInt(rowInfo["RelatedType"].ToString(), -1);

            this.TypeUrls = rowInfo["TypeUrls"].ToString();

            this.DetailPageUrl = rowInfo["DetailPageUrl"].ToString();

            this.RelUserGroup = rowInfo["RelUserGroup"].ToString();

            this.LastDevStatus = rowInfo["LastDevStatus"].ToString();

            this.BackgroundShow = Shove._Convert.StrToBool(rowInfo["BackgroundShow"].ToString(), false);

            // Names are resolved only for positive table ids. Otherwise TypeTable and ContentTable
            // are left as they were.
            if (this.TypeTableId > 0)
            {
                this.TypeTable = Base.Table.Create(this.TypeTableId).Name;
            }

            if (this.ContentTableId > 0)
            {
                this.ContentTable = Base.Table.Create(this.ContentTableId).Name;
            }


            #endregion
        }

        #endregion

        #region 保存
        /// <summary>
        /// 保存数据
        /// </summary>
        public override bool Update(out string erMsg)
        {
            // The order is validate, write the row, save device data, clear device flags on child
            // types, close, then refresh the query cache. Any failure stops the sequence and
            // returns false.
            erMsg = String.Empty;

            #region 验证填写
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            #endregion

            #region 构造存储模型
            // The field names and the values below are matched by position, so a new column needs
            // its value at the same index. ParentId and Id are absent, so Update never moves the
            // column in the tree.
            Shove.DatabaseFactory.Factory.FieldCollect fieldCol = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
                "TypeID"
                , "ReleTypeId"
                , "RelatedType"
                , "RelatedContent"
                , "DeviceP"
                , "DeviceM"
                , "DeviceW"
                , "DeviceApp"
                , "DetailPageUrl"
                , "RelUserGroup"
                , "TypeUrls"
                , "LastDevStatus"
                , "BackgroundShow"
                , "IsAspxToHtml"
                , "HtmlSaveDirectory"
                , "HtmlFileName"
            });

            Shove.DatabaseFactory.Factory.FieldValueCollect fieldVCol = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
                this.DataTypeId
                , this.ReleTypeId
                , this.TypeTableId
                , this.ContentTableId
                , this.IsPc
                , this.IsMobile
                , this.IsWeixin
                , this.IsApp
                , this.DetailPageUrl
                ,this.RelUserGroup
                , this.TypeUrls
                , this.LastDevStatus
                , this.BackgroundShow
                , this.IsAspxToHtml
                , this.HtmlSaveDirectory
                , this.HtmlFileName
            });
            #endregion

            // Every failure path after this point closes with true, and only the success path
            // closes with false.
            if (this.OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {

                #region 更新数据信息
                // Fewer than one affected row is treated as failure, for example when ID is -1 and
                // no row matches.
                if (this.Factory.Update(this.TableName, fieldCol, fieldVCol, "Id=" + this.ID) < 1)
                {
                    this.CloseFactory(true);

                    return false;
                }
                #endregion

                #region 更新扩展属性信息
                // Device extension data is saved only after the main row succeeds.
                if (!this.SaveDeviceData(out erMsg))
                {
                    this.CloseFactory(true);

                    return false;
                }

                #endregion

                #region 关闭电脑
                // When PCState is 2, every type under this column in the PC data has IsPc cleared
                // and saved. The first type that fails to save stops the loop and returns its
                // message. The three blocks after this one repeat the pattern for mobile, WeChat
                // and app data.
                if (this.PCState == 2)
                {
                    List<IDataType> types = this.TypeCollection.ChildrensByObject(
                            SitePublicEnum.DeviceDataType.PC数据,
                            "NavigateId=" + this.ID, string.Empty, 0, 0
                        );

                    foreach (IDataType type in types)
                    {
                        type.IsPc = false;

                        if (!type.Update(out erMsg))
                        {
                            this.CloseFactory(true);

                            return false;
                        }
                    }
                }

                if (this.MobileState == 2)
                {
                    List<IDataType> types = this.TypeCollection.ChildrensByObject(
                            SitePublicEnum.DeviceDataType.手机数据,
                            "NavigateId=" + this.ID, string.Empty, 0, 0
                        );

                    foreach (IDataType type in types)
                    {
                        type.IsMobile = false;

                        if (!type.Update(out erMsg))
                        {
                            this.CloseFactory(true);

                            return false;
                        }
                    }
                }

                if (this.WeixinState == 2)
                {
                    List<IDataType> types = this.TypeCollection.ChildrensByObject(
                            SitePublicEnum.DeviceDataType.微信数据,
                            "NavigateId=" + this.ID, string.Empty, 0, 0
                        );

                    foreach (IDataType type in types)
                    {
                        type.IsWeixin = false;

                        if (!type.Update(out erMsg))
                        {
                            this.CloseFactory(true);

                            return false;
                        }
                    }
                }

                if (this.AppState == 2)
                {
                    List<IDataType> types = this.TypeCollection.ChildrensByObject(
                            SitePublicEnum.DeviceDataType.APP数据,
                            "NavigateId=" + this.ID, string.Empty, 0, 0
                        );

                    foreach (IDataType type in types)
                    {
                        type.IsApp = false;

                        if (!type.Update(out erMsg))
                        {
                            this.CloseFactory(true);

                            return false;
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception thrown from any step above is logged here and reported as false.
                // erMsg keeps whatever was last set.
                this.CloseFactory(true);

                SitePublicFunction.RecordError(ex);

                return false;
            }

            this.CloseFactory(false);

            #region 更新缓存
            // Runs only after a successful close, so a failed save leaves the query cache
            // untouched.
            QueryCacheProxy.Update(this);
            #endregion

            return true;
        }
        #endregion

        #region 静态属性
        /// <summary>
        /// Copied into base.TableID by every constructor. Changing this public static field affects
        /// instances created afterwards.
        /// </summary>
        public static Int64 TableID = 8;

        /// <summary>
        /// 静态缓存
        /// </summary>
        public static SortedDictionary<Int64, Navigate> NavigateCache
        {
            get
            {
                // Returns the live dictionary, not a copy. Create locks on this same object, so
                // code that enumerates or changes it should take that lock too.
                return Navigate._Navigate;
            }
        }

        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[]{
            "Id",
            "TypeID",
            "ParentId",
            "RelatedType",
            "RelatedContent",
            "ReleTypeId",
            "DeviceP",
            "DeviceM",
            "DeviceW",
            "DeviceApp",
            "DetailPageUrl",
            "RelUserGroup",
            "TypeUrls",
            "LastDevStatus",
            "BackgroundShow",
            "IsAspxToHtml",
            "HtmlSaveDirectory",
            "HtmlFileName"
        };

        /// <summary>
        /// Entries are only added or replaced, and nothing in this class removes them. Any id ever
        /// loaded stays resident.
        /// </summary>
        protected static SortedDictionary<Int64, Navigate> _Navigate = new SortedDictionary<Int64, Navigate>();
        #endregion

        #region 内部成员

        private FieldConfigCollection _FieldConfig;

        private ITypeCollection _TypeCollection;

        private IContentCollection _ContentCollection;

        #endregion
        #region 基础方法
        public static Navigate Current()
        {
            return Navigate.Current("Id");
        }

        public static Navigate Current(string urlNavigateParam)
        {
            // Reads the id from the current request's query string, so this only works during an
            // HTTP request. A missing or non-numeric value parses to -1.
            long navigateId = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlNavigateParam], -1);
            if (navigateId <= 0)
            {
                // Reports the failure through SysError and also returns null, so callers still
                // need their own null check.
                SitePublicFunction.SysError(new Exception("无效的栏目URL参数:" + urlNavigateParam));
                return null;
            }
            Navigate navigate = Navigate.Create(navigateId);
            // Create does not return null for a positive id. ID < 1 is what catches rows that
            // failed to load or were marked invalid.
            if (navigate == null || navigate.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的栏目:" + urlNavigateParam));
                return null;
            }
            else return navigate;
        }
        #endregion
        #endregion
        /// <summary>
        /// 当前类型是否属于当前终端
        /// </summary>
        public bool IsCurrentDeviceData
        {
            get
            {
                // Maps the device of the current visit to the matching flag. Any unrecognised
                // device value falls back to IsPc.
                int device = SolteVex.Site.Cache.CachePage.CurrentVisitDevice;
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
    }
}
