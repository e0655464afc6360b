/*
 * Looks up which columns a page should show for a model, menu, type and device, by joining the
 * column config table with the physical and virtual column tables. GetColumns reads request
 * values, locks the static cache and calls DoGetColumns. DoGetColumns checks an in-memory
 * dictionary first, then a CacheStatic entry holding comma-joined column Ids. Only on a miss in
 * both does it walk the type ancestry, seed default config if needed, run the query and fill both
 * tiers. GetVirtualColumns and GetEditFieldList run uncached queries; the latter returns every
 * column of the relevant table, with its config if one exists, for an editor.
 * CopyTypeColumnConfig, RefreshCache and ClearMemoryCache change or drop cached state, and cache
 * keys start with menu, model and device so groups can be removed by prefix.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Text;
using System.Reflection;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// 字段工厂
    /// </summary>
    public class FieldFactory
    {
        /// <summary>
        /// 模型作用
        /// </summary>
        private SitePublicEnum.Model Option { get; set; }
        /// <summary>
        /// 菜单ID
        /// </summary>
        private long Naviagate { get; set; }
        /// <summary>
        /// 获取当前字段配置所属表名，（不包括两个模型不加载用户配置的地方，如：微信,APP.等，当前页面有控件配置属性表）
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Only records the table name; Option and Naviagate keep their default values, so the
        /// column lookups below would filter with those defaults on an instance built this way.
        /// </summary>
        protected FieldFactory(string tableName)
        {
            this.TableName = tableName;
        }
        /// <summary>
        /// 实例化字段工厂（获取指定表的所有字段）
        /// </summary>
        /// <param name="tableName">数据表名称</param>
        /// <returns>返回字段工厂全局实例</returns>
        public static FieldFactory Create(string tableName)
        {
            // Each call builds a new instance; the only state shared between instances is the
            // static _Fields dictionary and the CacheStatic entries.
            return new FieldFactory(tableName);
        }

        /// <summary>
        /// Option and Naviagate become part of every cache key and SQL filter, so an instance is
        /// tied to one model and menu pair.
        /// </summary>
        protected FieldFactory(SitePublicEnum.Model option, long naviagate)
        {
            this.Option = option;
            this.Naviagate = naviagate;
        }
        /// <summary>
        /// 实例化字段工厂
        /// </summary>
        /// <param name="option">模型</param>
        /// <param name="naviagate">菜单ID,如果为[类型]或[信息]才需要提供</param>
        /// <returns>返回字段工厂全局实例</returns>
        public static FieldFactory Create(SitePublicEnum.Model option, long naviagate)
        {
            return new FieldFactory(option, naviagate);
        }

        #region 获取字段配置
        #region 字段字典
        /// <summary>
        /// 字段字典
        /// </summary>
        static SortedDictionary<string, Field[]> _Fields = new SortedDictionary<string, Field[]>();
        #endregion
        #region 共有方法
        /// <summary>
        /// 获取结果集所需要的列,如果基础字段配置有错误则返回 自定义错误码，如果数据库连接错误返回 -10000:'数据库连接错误';
        /// </summary>
        /// <param name="type">获取列的类型：0：表单列 1：列表列 2：自定义内容列</param>
        /// <returns>字段数组</returns>
        public Field[] GetColumns(int type)
        {
            // Reads typeId from the current request, passing -1 as the fallback, so this overload
            // needs an active HttpContext.
            long typeId = Shove._Convert.StrToLong(HttpContext.Current.Request["typeId"], -1);
            // The device type starts as PC data and is replaced only when the request carries
            // dataType; for a value that cannot be parsed, 1 is passed as the fallback.
            SitePublicEnum.DeviceDataType deviceType = SitePublicEnum.DeviceDataType.PC数据;
            if (HttpContext.Current.Request["dataType"] != null)
            {
                deviceType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(HttpContext.Current.Request["dataType"], 1);
            }
            // Delegates to the overload that adds the WeChat differentiation tag and takes the
            // shared lock.
            return this.GetColumns(type, typeId, deviceType);
        }
        /// <summary>
        /// 获取结果集所需要的列,如果基础字段配置有错误则返回 自定义错误码，如果数据库连接错误返回 -10000:'数据库连接错误';
        /// </summary>
        /// <param name="type">获取列的类型：0：表单列 1：列表列 2：自定义内容列</param>
        /// <param name="typeId">类型 ID</param>
        /// <param name="deviceType">设备类型</param>
        /// <returns>字段数组</returns>
        public Field[] GetColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Locks the shared static cache; the overload called below locks the same object
            // again, which Monitor allows on the same thread, so it does not block.
            lock (_Fields)
            {
                //差异化标签
                int diffFieldTag = -1;
                // Only WeChat data uses a differentiation tag, read from FieldDiffTag with 5 as
                // the fallback; all other devices keep -1, and that value still goes into the
                // cache key.
                if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    diffFieldTag = Shove._Convert.StrToInt(HttpContext.Current.Request["FieldDiffTag"], 5);//默认微信商城						
                }

                return this.GetColumns(type, typeId, deviceType, diffFieldTag);
            }
        }
        /// <summary>
        /// 获取结果集所需要的列,如果基础字段配置有错误则返回 自定义错误码，如果数据库连接错误返回 -10000:'数据库连接错误';
        /// </summary>
        /// <param name="type">获取列的类型：0：表单列 1：列表列 2：自定义内容列</param>
        /// <param name="typeId">类型 ID</param>
        /// <param name="deviceType">设备类型</param>
        /// <param name="diffFieldTag">差异化标签</param>
        /// <returns>字段数组</returns>
        public Field[] GetColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType, int diffFieldTag)
        {
            // Every read and write of _Fields in DoGetColumns happens inside this lock, which
            // keeps the TryGetValue miss and the later Add together so two threads cannot both add
            // the same key.
            lock (_Fields)
            {
                return DoGetColumns(type, typeId, deviceType, diffFieldTag);
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// 获取结果集所需要的列,如果基础字段配置有错误则返回 自定义错误码，如果数据库连接错误返回 -10000:'数据库连接错误';
        /// </summary>
        /// <param name="type">获取列的类型：0：表单列 1：列表列 2：自定义内容列</param>
        /// <param name="typeId">类型ID</param>
        /// <param name="deviceType">设备类型</param>
        /// <param name="diffFieldTag">差异化字段标签</param>
        /// <returns>字段数组</returns>
        private Field[] DoGetColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType, int diffFieldTag)
        {
            // Starts as an empty array so early returns are non-null; TryGetValue below sets it to
            // null on a miss, which is why it is reset again after the second-tier check.
            Field[] fs = new Field[] { };

            //微信商城修改内容类型
            if (deviceType == SitePublicEnum.DeviceDataType.微信数据 && this.Option == SitePublicEnum.Model.content
                && diffFieldTag != (int)SitePublicEnum.FieldDiffTag.微信商城)
            {
                return GetWeixinContentField(diffFieldTag);
            }

            // The fields are joined in a fixed order so RefreshCache can remove entries by prefix;
            // e.g. Naviagate 12, Option 3, device 1, typeId 7, tag -1, type 1 gives
            // "12_3_1_7_-1_1". typeId here is the requested value, before the ancestor lookup
            // below replaces it.
            string key = String.Format("{0}_{1}_{2}_{3}_{4}_{5}", Naviagate, (int)Option, (int)deviceType, typeId, diffFieldTag, type);
            // First tier: a hit returns the same array instance that was cached, so every caller
            // shares it.
            if (_Fields.TryGetValue(key, out fs))
            {
                return fs;
            }

            int i = 0;
            //第二重缓存
            string value = CacheStatic.Get(key);
            // The second tier holds only the comma-separated column Ids. On a hit the Field
            // objects are rebuilt from those Ids with Field.Create and promoted into the first
            // tier, without running the SQL below.
            if (!String.IsNullOrEmpty(value))
            {
                string[] tids = value.Split(',');
                long[] nids = new long[tids.Length];
                foreach (string tid in tids)
                {
                    // Each Id is parsed with -1 as fallback, e.g. "4,9,15" becomes {4, 9, 15};
                    // because this branch returns, i is still 0 when the row loop further down
                    // uses it.
                    nids[i++] = Shove._Convert.StrToLong(tid, -1);
                }
                fs = Field.Create(nids);
                _Fields.Add(key, fs);
                return fs;
            }
            fs = new Field[] { };
            #region 获取字段sql
            string sql = String.Empty;
            DataTable dt = null;
            // A positive typeId is replaced by the nearest type in its ancestry, itself first,
            // that has an enabled list config for this device, or by one of the
            // InheritParentTypeID codes.
            if (typeId > 0) { typeId = GetInheritParentOptionColumnType(typeId, deviceType); }
            // When no configured ancestor exists, default config rows are seeded before querying
            // so that the query can find them; SetDefaultColumn itself does nothing for a positive
            // typeId.
            if (typeId == (long)SitePublicEnum.InheritParentTypeID.无父类型) { SetDefaultColumn(deviceType, typeId); }
            // Without a navigation menu the queries filter only on Option and DataType; NavigateId
            // and TypeId are ignored.
            if (this.Naviagate == (long)Navigate.NavigateId.无导航栏)
            {
                // type 0 (form columns): every configured physical column from T_TableColumns,
                // ordered by the column's Order.
                if (type == 0)
                {
                    sql = @"select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_TableColumns b 
                    where a.[Option]=" + (int)this.Option + " and a.[DataType]=" + (int)deviceType + @" and a.ColumnId=b.Id
                    order by b.[Order]";
                }
                else if (type == 1)
                {
                    // type 1 (list columns): configured physical and virtual columns flagged
                    // ShowInList, combined with union all. Physical rows report DifferentiateTag 0
                    // so both halves have the same column set for the outer order by.
                    sql = @"
                    select * from (
                        select  a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                        union all
                        select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                    ) as a 
                    order by [Order]";
                }
                else if (type == 2)
                {
                    // type 2 (custom content columns): configured physical columns whose config is
                    // Enabled.
                    sql = @"select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_TableColumns b 
                    where a.[Option]=" + (int)this.Option + " and a.[DataType]=" + (int)deviceType + @" and a.[Enabled] and a.ColumnId=b.Id
                    order by b.[Order]";
                }
            }
            else
            {
                // With a menu, the same three query shapes are used, additionally filtered by this
                // NavigateId and the resolved typeId.
                if (type == 0)
                {
                    sql = @"select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId + " and a.[DataType]=" + (int)deviceType + @" and a.ColumnId=b.Id
                        order by b.[Order]";
                }
                else if (type == 1)
                {
                    sql = @"
                    select * from (
                        select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId + " and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                    union all
                        select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId + " and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                    ) as a 
                    order by [Order]";
                }
                else if (type == 2)
                {
                    sql = @"select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId + " and a.[DataType]=" + (int)deviceType + @" and a.Enabled and a.ColumnId=b.Id 
                        order by b.[Order]";
                }
            }
            #endregion
            #region 执行sql 获取列

            DBFactory dbf = DBFactory.Create(false);
            try
            {
                // A query error is logged and yields an empty array; that result is not cached, so
                // the next call tries the database again.
                dt = dbf.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                // CloseFactory gets true on this failure path and false after success; every
                // database call in this class follows that pattern.
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return fs;
            }
            dbf.CloseFactory(false);

            // An empty result is also left uncached, so an unconfigured combination reaches the
            // database on every call.
            if (dt == null || dt.Rows.Count == 0)
            {
                return fs;
            }

            #endregion
            #region 生成返回数据

            // Builds the Field array in query order and, alongside it, a string such as ",4,9,15"
            // made of the row Ids for the second tier.
            fs = new Field[dt.Rows.Count];
            StringBuilder td = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                fs[i] = Field.Create(dr);
                td.Append(",").Append(dr["Id"].ToString());
                i++;
            }
            // Both tiers are written under the same key. The leading comma is trimmed so the
            // second tier holds "4,9,15", the format the CacheStatic branch above parses.
            _Fields.Add(key, fs);
            //缓存第二层
            CacheStatic.Set(key, td.ToString().TrimStart(','));
            dt.Dispose();
            return fs;
            #endregion
        }
        #endregion

        #region 获取显示在编辑框的字段格式
        /// <summary>
        /// 获取字段，该方法必须要求提供 nid 与 type 参数如果基础字段没有配置返回NULL,如果nid与type参数错误返回NULL
        /// </summary>
        /// <param name="typeId">类型id</param>
        /// <param name="deviceType">设备类型</param>
        /// <returns>字段数组</returns>
        public Field[] GetVirtualColumns(long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Unlike GetColumns, this method has no cache. It returns null, not an empty array, on
            // a query error or when no rows match.
            Field[] fs = null;
            string sql = String.Empty;
            DataTable dt = null;
            //优先使用指定类型的字段设定
            if (typeId > 0) { typeId = GetInheritParentOptionColumnType(typeId, deviceType); }
            if (typeId == (long)SitePublicEnum.InheritParentTypeID.无父类型) { SetDefaultColumn(deviceType, typeId); }
            // Without a menu it reads the enabled physical columns for the Option; with a menu it
            // reads the enabled virtual columns for this menu and resolved type. Neither query
            // filters by DataType, so deviceType only steers the ancestor lookup and default
            // seeding.
            if (this.Naviagate == (long)Navigate.NavigateId.无导航栏)
            {
                sql = @"select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_TableColumns b 
                    where a.[Enabled] and a.[Option]=" + (int)this.Option + @" and a.ColumnId=b.Id
                    order by b.[Order]";
            }
            else
            {
                sql = @"select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_VirtualColumns b 
                    where a.Enabled and a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId + @" and a.ColumnId=b.Id 
                    order by b.[Order]";
            }

            DBFactory dbf = DBFactory.Create(false);
            try
            {
                dt = dbf.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            dbf.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }

            // Rows map one to one to Field objects, in the query's Order sequence.
            fs = new Field[dt.Rows.Count];
            int i = 0;
            foreach (DataRow dr in dt.Rows)
            {
                fs[i] = Field.Create(dr);
                i++;
            }
            dt.Dispose();
            return fs;
        }

        /// <summary>
        /// 获取在编辑框中将要显示的column配置
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>显示在编辑框中将要显示的column配置</returns>
        public DataTable GetEditFieldList(out string erMsg)
        {
            erMsg = string.Empty;
            // Parses typeId as an int from the request with -1 as fallback, and dataType with 1 as
            // fallback, then delegates; it needs an active HttpContext.
            int typeId = Shove._Convert.StrToInt(HttpContext.Current.Request["typeId"], -1);
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(HttpContext.Current.Request["dataType"], 1);
            return this.GetEditFieldList(typeId, deviceType, out erMsg);
        }

        /// <summary>
        /// 获取在编辑框中将要显示的column配置
        /// </summary>
        /// <param name="typeId">类型Id</param>
        /// <param name="deviceType">设备类型</param>
        /// <param name="erMsg">错误提示</param>
        /// <returns>显示在编辑框中将要显示的column配置</returns>
        public DataTable GetEditFieldList(long typeId, SitePublicEnum.DeviceDataType deviceType, out string erMsg)
        {
            // Returns one row per column of the relevant table, whether configured or not, so an
            // editor can show and edit the config. erMsg carries the reason whenever null is
            // returned.
            erMsg = string.Empty;
            string sql = string.Empty;
            string differentiateTag = string.Empty;
            bool isCopyType = false;
            string setColumnName = string.Empty;

            // The Navigate object supplies TypeTableId and ContentTableId for the type and content
            // branches below.
            Navigate.Public.Navigate navigate = Navigate.Public.Navigate.Create(Naviagate);

            if (this.Naviagate == (long)Navigate.NavigateId.无导航栏)
            {
                // type, content and users configurations are stored per menu, so without a menu
                // they are rejected with an error message.
                if (this.Option == SitePublicEnum.Model.type || this.Option == SitePublicEnum.Model.content || this.Option == SitePublicEnum.Model.users)
                {
                    erMsg = "必未提供必须需的 nId 参数";
                    return null;
                }
            }
            if (typeId > 0)
            {
                long t = GetInheritParentOptionColumnType(typeId, deviceType);
                // isCopyType records that the config was taken from another type, e.g. typeId 30
                // resolving to its parent 12; it is also set when the lookup returns a negative
                // code instead of a type.
                if (typeId != t) { isCopyType = true; }
                typeId = t;
            }

            if (this.Option == SitePublicEnum.Model.type)
            {
                setColumnName = "a.ColumnName as ColumnName";
                differentiateTag = " and DifferentiateTag=0";//为导航栏上的上级类别或内容相关联做准备
                // The left outer join lists every physical and virtual column of the menu's type
                // table. The config columns from b.* are null where this menu, type and device
                // have no row. Virtual columns are limited to DifferentiateTag 0.
                sql = @"
                        select * from (
                            select a.Id as TColId," + setColumnName + @",a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId=" + navigate.TypeTableId + @") a                          left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId=" + navigate.TypeTableId + differentiateTag + @") a                        
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                        ) as a order by a.[Order]";
            }
            else if (this.Option == SitePublicEnum.Model.content && this.Naviagate == (long)Navigate.NavigateId.网站前台全局设置)
            {
                // Global front-end settings use the literal table and navigate Ids written in the
                // SQL and filter by neither typeId nor deviceType.
                sql = @"
                        select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                        from (select * from T_TableColumns where TableId =14) a 
                        left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=-101 order by a.[Order]";
            }
            else if (this.Option == SitePublicEnum.Model.content)
            {
                // Same shape as the type branch, but over the menu's ContentTableId.
                setColumnName = "a.ColumnName as ColumnName";
                differentiateTag = " and DifferentiateTag=0";//为导航栏上的上级类别或内容相关联做准备
                sql = @"
                        select * from (
                            select a.Id as TColId," + setColumnName + @",a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId=" + navigate.ContentTableId + @") a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId=" + navigate.ContentTableId + differentiateTag + @") a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                        ) as a order by a.[Order]";
            }
            else if (this.Option == SitePublicEnum.Model.users && (this.Naviagate == (long)Navigate.Static.NavigateId.用户注册设置 || this.Naviagate == (long)Navigate.Static.NavigateId.积分注册设置))
            {
                // The two registration menus read the literal table Id in the SQL, with virtual
                // columns limited to DifferentiateTag 0, and filter config by menu, type and
                // device.
                sql = @"
                        select * from (
                            select 
                                a.Id as TColId,a.ColumnName as ColumnName,
                                a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,
                                a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (
                                select * 
                                from T_TableColumns 
                            where TableId = 20) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all 
                            select 
                                a.Id as TColId,a.ColumnName as ColumnName,
                                a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,
                                a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (
                                select * 
                                from T_VirtualColumns 
                            where TableId = 20 and DifferentiateTag = 0) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                        ) as a order by a.[Order]";
            }
            else
            {
                // Every other model resolves its table by name through GetTableNameByParas, whose
                // tag fragment is appended to the virtual-column filter; any message from it ends
                // the call with null.
                string tableName = GetTableNameByParas(out differentiateTag, out erMsg);
                if (!string.IsNullOrEmpty(erMsg)) { return null; }
                if (!string.IsNullOrEmpty(tableName))
                {
                    // Columns are found through T_Tables by Name, so a view such as VF8_Orders
                    // returns columns only if T_Tables has a row with that name.
                    sql = @"select * from (
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId in (select Id from T_Tables where Name='" + tableName + @"')) a 
                            left outer join T_ColumnsConfig b 
                            on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId in (select Id from T_Tables where Name='" + tableName + "')" + differentiateTag + @") a 
                            left outer join T_ColumnsConfig b 
                            on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + ") as a order by a.[Order]";
                }
                else
                {
                    erMsg = "提供的 option参数不正确";
                    return null;
                }
            }
            DataTable dt = null;

            DBFactory dbf = DBFactory.Create(false);
            try
            {
                dt = dbf.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                // On failure the full exception text is returned in erMsg, besides being logged
                // twice.
                dbf.CloseFactory(true);
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.SysError(ex);
                return null;
            }
            dbf.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                // No rows is reported as incomplete field data, not as an empty table.
                erMsg = "没有为该操作准备字段数据，数据不全";
                return null;
            }
            if (isCopyType)
            {
                // Clears the config Id taken from b.* on every row, so rows read from an
                // ancestor's config carry no Id of that ancestor's T_ColumnsConfig records.
                foreach (DataRow dr in dt.Rows)
                {
                    dr["Id"] = DBNull.Value;
                }
            }
            return dt;
        }
        #endregion

        #region 继承类型配置
        /// <summary>
        /// 获取继承父类的类型配置
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="deviceType">设备类型</param>
        /// <returns>如果不存在返回 -1，如果发生错误返回 -2</returns>
        public long GetInheritParentOptionColumnType(long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Returns the type itself if it has config, the first ancestor with config, 无父类型 when
            // the chain ends without one, or 类型上下关系错误 after too many steps or on any exception.
            try
            {
                //如果自身的类型存在该类型的字段配置，返回其自身类型
                if (this.IsExistConfig(typeId, deviceType))
                {
                    return typeId;
                }

                //获取自身类型的父类型，找到第一个存在该类型字段配置的类型，并返回类型ID，找到根类型都没有，返回错误
                int failCount = 0;
                // The type object is built through the menu's DataTypeId, so Naviagate must name a
                // menu whose data type DataFactory can create; any failure lands in the catch.
                IDataType dataType = DataFactory.Create(Navigate.Public.Navigate.Create(this.Naviagate).DataTypeId).CreateType(typeId);
                //当前类型
                while (dataType.ID > 0)
                {
                    //没有父类型
                    if (dataType.ParentId < 1)
                    {
                        // A root type (ParentId below 1) ends the walk with 无父类型.
                        break;
                    }
                    //存在父类型字段配置，返回类型ID
                    if (this.IsExistConfig(dataType.ParentId, deviceType))
                    {
                        return dataType.ParentId;
                    }
                    //遍历更新类型
                    dataType = dataType.Parent;
                    //防止死循环
                    if (failCount++ > 8)
                    {
                        // failCount is compared before it is incremented, so the check first
                        // succeeds on the tenth step up. After ten ancestors without a match it
                        // logs and returns the error code, which also stops cyclic parent links.
                        RuntimeLog.Write.Error("类别上下关系错误,NavigateId:" + this.Naviagate + ",TypeId:" + typeId);
                        return (long)SitePublicEnum.InheritParentTypeID.类型上下关系错误;
                    }
                }
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return (long)SitePublicEnum.InheritParentTypeID.类型上下关系错误;
            }
            // Reached when the walk stops at a root type or at a type whose ID is not positive.
            return (long)SitePublicEnum.InheritParentTypeID.无父类型;
        }

        /// <summary>
        /// 是否存在某类型的字段配置
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="deviceType">设备类型</param>
        /// <returns>false：不存在  true：存在</returns>
        public bool IsExistConfig(long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Counts config rows for this model, menu, type and device that are both Enabled and
            // ShowInList; a row with only one of the flags does not count.
            DateTime dt = DateTime.Now;
            object o = null;
            //差异数据字段 ShowInList为TRUE
            string strWhere = "[Option]=" + (int)this.Option + " and NavigateId=" + this.Naviagate + " and TypeId=" + typeId.ToString() + " and DataType=" + (int)deviceType + " and [Enabled] and [ShowInList]";

            DBFactory dbf = DBFactory.Create(false);
            try
            {
                o = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select count(1) from T_ColumnsConfig where " + strWhere));
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // A database error is logged and reported as false, so to the ancestor walk it
                // looks the same as missing config.
                return false;
            }
            dbf.CloseFactory(false);
            RuntimeLog.Write.Debug("#Count -->表:" + "T_ColumnsConfig" + " -->条件:" + strWhere + " --->执行时间:" + DateTime.Now.Subtract(dt).Milliseconds);
            // The scalar is parsed with 0 as fallback, so a null or unparsable count gives false.
            if (o != null && Shove._Convert.StrToInt(o.ToString(), 0) > 0)
            {
                o = null;
                return true;
            }
            o = null;
            return false;
        }
        /// <summary>
        /// 复制类型字段配置
        /// </summary>
        /// <param name="fromTypeId">源类型ID</param>
        /// <param name="toTypeId">复制类型TypeID</param>
        /// <param name="dataType">设备类型</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否成功</returns>
        public bool CopyTypeColumnConfig(long fromTypeId, long toTypeId, SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;

            DBFactory dbf = DBFactory.Create(false);
            // The Id list starts with -1 so the not in clause is never empty; with existing target
            // columns 5 and 9 it reads "not in (-1,5,9)".
            StringBuilder sbIds = new StringBuilder("-1");
            try
            {
                // Reads the ColumnIds already configured for the target type and device, so the
                // insert below adds only columns the target lacks and leaves existing target rows
                // unchanged.
                DataTable dt = dbf.Factory.Open("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "ColumnId" }), "[Option]=" + (int)this.Option + " and NavigateId=" + this.Naviagate + " and TypeId=" + toTypeId.ToString() + " and DataType=" + (int)dataType, string.Empty, 0, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        sbIds.Append(",").Append(dr["ColumnId"].ToString());
                    }
                    dt.Dispose();
                }
                // Copies the source type's rows for this model, menu and device, keeping alias and
                // flags and replacing TypeId with toTypeId.
                dbf.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(
                    @"
                                insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,DataType)  select [Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList," + toTypeId.ToString() + @",[DataType]
                                from T_ColumnsConfig 
                                where [Option]=" + (int)this.Option + " and NavigateId=" + this.Naviagate + " and TypeId=" + fromTypeId.ToString() + " and DataType=" + (int)dataType)
                                + " and ColumnId not in (" + sbIds.ToString() + ")");
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }
            dbf.CloseFactory(false);
            // RefreshCache() drops entries for every device and type of this menu and model. The
            // new rows can change the lookup for the target type and for any type that inherits
            // from it.
            RefreshCache();
            return true;
        }
        #endregion
        /// <summary>
        /// 通过配置部分参数获取表名,并且获取该表的时间判定条件
        /// </summary>
        /// <param name="differentiateTag">差异化标签</param>
        /// <param name="erMsg">错误信息</param>							
        /// <returns>返回该配置模块所属的表名</returns>
        public string GetTableNameByParas(out string differentiateTag, out string erMsg)
        {
            // Maps Option, and for users, financial and financereport also Naviagate, to a table
            // or view name plus an optional DifferentiateTag fragment. The fragment starts with "
            // and " so callers can append it to a where clause.
            erMsg = string.Empty;
            string tableName = string.Empty;
            differentiateTag = string.Empty;
            //用户注册配置 
            if (this.Option == SitePublicEnum.Model.users)
            {
                // users maps only for the two registration menus; any other menu leaves both
                // outputs empty and ends with the invalid-option message.
                if (this.Naviagate == (long)Navigate.Static.NavigateId.用户注册设置 || this.Naviagate == (long)Navigate.Static.NavigateId.积分注册设置)
                {
                    tableName = "T_Users";
                }
            }
            else if (this.Option == SitePublicEnum.Model.usergroups)
            {
                tableName = "T_UserGroup";
            }
            else if (this.Option == SitePublicEnum.Model.notpayorder || this.Option == SitePublicEnum.Model.waitorder
                || this.Option == SitePublicEnum.Model.sendorder || this.Option == SitePublicEnum.Model.finishorder
                || this.Option == SitePublicEnum.Model.invalidorder || this.Option == SitePublicEnum.Model.accountsreceivable)
            {
                // All order-state models share F8_Orders and limit virtual columns to
                // DifferentiateTag 0.
                tableName = "F8_Orders";
                differentiateTag = " and DifferentiateTag=0";
            }
            else if (this.Option == SitePublicEnum.Model.carriageway)
            {
                tableName = "F8_CarriageWay";
            }
            else if (this.Option == SitePublicEnum.Model.carriagecompany)
            {
                tableName = "F8_CarriageCompany";
            }
            else if (this.Option == SitePublicEnum.Model.paywayset)
            {
                tableName = "F8_Banks";
            }
            else if (this.Option == SitePublicEnum.Model.innerletter)
            {
                tableName = "F8_InnerLetter";
            }
            else if (this.Option == SitePublicEnum.Model.carriagecostview)
            {
                tableName = "F8_CarriageCost";
            }
            //CPS
            else if (this.Option == SitePublicEnum.Model.cpsregisteruser)
            {
                // CPS registered users and CPS statistics read the same table and differ only in
                // the virtual-column tag, 0 versus 1.
                tableName = "T_Users";
                differentiateTag = " and DifferentiateTag=0";
            }
            else if (this.Option == SitePublicEnum.Model.cpsstatistics)
            {
                tableName = "T_Users";
                differentiateTag = " and DifferentiateTag=1";
            }
            //订单商品管理
            else if (this.Option == SitePublicEnum.Model.prolist)
            {
                tableName = "T_OrderDetails";
            }
            //财务管理
            else if (this.Option == SitePublicEnum.Model.financial)
            {
                // financial chooses by menu; a menu not listed here leaves the table empty and
                // produces the invalid-option message.
                if (this.Naviagate == (long)(Navigate.NavigateId.付款单))
                {
                    tableName = "F8_UserPayDetails";
                }
                else if (this.Naviagate == (long)(Navigate.NavigateId.收款单))
                {
                    tableName = "F8_Orders";
                    differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=24)";
                }
                else if (this.Naviagate == (long)(Navigate.NavigateId.销售退货单))
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=26 or DifferentiateTag=27)";
                }
                else if (this.Naviagate == (long)(Navigate.NavigateId.采购退货单))
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=27)";
                }
            }
            else if (this.Option == SitePublicEnum.Model.financereport)
            {
                // financereport also chooses by menu, and an unlisted menu ends the same way.
                if (this.Naviagate == (long)(Navigate.NavigateId.销售统计报表))
                {
                    tableName = "VF8_OrderDetails";
                    differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=28)";
                }
                else if (this.Naviagate == (long)(Navigate.NavigateId.进货统计报表))
                {
                    tableName = "VF8_OrderDetails";
                    differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=29)";
                }
                else if (this.Naviagate == (long)(Navigate.NavigateId.应收应付报表))
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=30)";
                }
                else if (this.Naviagate == (long)(Navigate.NavigateId.利润统计报表))
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=30)";
                }

            }
            else if (this.Option == SitePublicEnum.Model.financeredetail)
            {
                tableName = "VF8_OrderDetails";
                differentiateTag = " and (DifferentiateTag=50)";
            }
            //问卷调查
            else if (this.Option == SitePublicEnum.Model.questionnaire)
            {
                tableName = "V_Questionnaires";
            }
            //页面访问记录
            else if (this.Option == SitePublicEnum.Model.visit_datetime)
            {
                tableName = "VT_VisitDataTime";
            }
            else if (this.Option == SitePublicEnum.Model.visit_areas)
            {
                tableName = "VT_VisitArea";
            }
            else if (this.Option == SitePublicEnum.Model.visit_ip)
            {
                tableName = "VT_VisitIp";
            }
            //静态页生成管理
            else if (this.Option == SitePublicEnum.Model.seohtml)
            {
                tableName = "T_EimsToHtml";
            }
            //组织结构
            else if (this.Option == SitePublicEnum.Model.departmenttype)
            {
                tableName = "F8_DepartmentsTypes";
            }
            else if (this.Option == SitePublicEnum.Model.departmentdetail)
            {
                tableName = "F8_Departments";
            }

            else if (this.Option == SitePublicEnum.Model.userpwsquestion)
            {
                tableName = "F8_ProtectPWSQuestion";
            }
            else if (this.Option == SitePublicEnum.Model.couponcontent)
            {
                tableName = "F8_Coupons";
            }
            else if (this.Option == SitePublicEnum.Model.coupontype)
            {
                tableName = "F8_CouponTypes";
            }
            else if (this.Option == SitePublicEnum.Model.drawmoney)
            {
                tableName = "F8_DrawMoney";
            }
            else if (this.Option == SitePublicEnum.Model.returnorder)
            {
                tableName = "F8_ReturnOrder";
            }
            else if (this.Option == SitePublicEnum.Model.exchangeorder)
            {
                tableName = "F8_ExChangeOrder";
            }
            else if (this.Option == SitePublicEnum.Model.orderdetail)
            {
                tableName = "F8_OrderDetails";
            }
            //内容配置
            else if (this.Option == SitePublicEnum.Model.content)
            {
                // content and type yield a tag but no table, because their tables come from the
                // menu; this produces the "无表名" message.
                differentiateTag = " and DifferentiateTag=0";
            }
            //类型配置
            else if (this.Option == SitePublicEnum.Model.type)
            {
                differentiateTag = " and DifferentiateTag=0";
            }

            // erMsg is set whenever no table name was found, so callers may test either value.
            if (string.IsNullOrEmpty(tableName))
            {
                if (string.IsNullOrEmpty(differentiateTag)) { erMsg = "提供的 option参数不正确"; }
                else { erMsg = "无表名"; }
            }

            return tableName;
        }
        /// <summary>
        /// 设置缺省字段配置
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="typeId">类型ID</param>
        public void SetDefaultColumn(SitePublicEnum.DeviceDataType deviceType, long typeId)
        {
            // Seeding targets the default config set, which IsExistDefaultConfig looks up with
            // TypeId -1, so any positive type returns at once.
            if (typeId > 0) return;
            string erMsg = string.Empty;
            long tableId = -1;
            if (this.Option == SitePublicEnum.Model.type)
            {
                tableId = Navigate.Public.Navigate.Create(this.Naviagate).TypeTableId;
            }
            else if (this.Option == SitePublicEnum.Model.content)
            {
                tableId = Navigate.Public.Navigate.Create(this.Naviagate).ContentTableId;
            }
            else if (this.Option == SitePublicEnum.Model.users)
            {
                // users uses the literal table Id, the same one the registration branch of
                // GetEditFieldList queries.
                tableId = 20;
            }
            else
            {
                string outDiff = string.Empty;
                // Other models resolve the table Id from the table name; a missing name or any
                // message ends without seeding.
                string tn = GetTableNameByParas(out outDiff, out erMsg);
                if (string.IsNullOrEmpty(tn) || !String.IsNullOrEmpty(erMsg)) { return; }
                tableId = Navigate.Base.Table.Create(tn).ID;
            }

            if (tableId < 0) return;
            // Seeding runs only when a table is known and no default rows exist yet for this
            // model, menu and device, so repeated calls do not insert twice.
            if (IsExistDefaultConfig(deviceType)) { return; }
            DoSetDefault(tableId, deviceType);
        }
        /// <summary>
        /// 是否存在缺省的字段配置
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <returns>是否存在缺省的字段配置:true or false.</returns>
        public bool IsExistDefaultConfig(SitePublicEnum.DeviceDataType deviceType)
        {
            //差异数据字段 ShowInList为TRUE
            string strWhere = string.Format("[Option]={0} and [NavigateId]={1} and dataType={2} and TypeId=-1 and ([Enabled] or ShowInList)", (int)this.Option, this.Naviagate, (int)deviceType);
            // Unlike IsExistConfig, a default row counts if it is Enabled or ShowInList, and the
            // type is fixed at -1.
            object o = null;
            DateTime dt = DateTime.Now;

            DBFactory dbf = DBFactory.Create(false);
            try
            {
                o = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select Count(1) from T_ColumnsConfig where " + strWhere));
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // A failed count returns false, which makes SetDefaultColumn go on to attempt
                // seeding.
                return false;
            }
            dbf.CloseFactory(false);
            RuntimeLog.Write.Debug("#Count -->表:" + "T_ColumnsConfig" + " -->条件:" + strWhere + " --->执行时间:" + DateTime.Now.Subtract(dt).Milliseconds);
            if (o != null && Shove._Convert.StrToInt(o.ToString(), 0) > 0)
            {
                o = null;
                return true;
            }
            o = null;
            return false;
        }
        /// <summary>
        /// 执行具体字段设置默认操作
        /// </summary>
        /// <param name="tableId">表ID</param>
        /// <param name="deviceType">设备类型</param>
        private bool DoSetDefault(long tableId, SitePublicEnum.DeviceDataType deviceType)
        {
            string sql = string.Empty;
            //反射调用方法获取表字段配置
            DefaultColumnConfig defaultColumn = new DefaultColumnConfig();
            // Looks up a public method named after the table, e.g. tableId 20 gives
            // "DefaultColumnConfigForTable20"; a table with no such method needs no defaults.
            MethodInfo methodInfo = defaultColumn.GetType().GetMethod("DefaultColumnConfigForTable" + tableId.ToString());
            if (methodInfo == null) { return true; }//不需要配置缺省的字段设置返回true
            // The method is called with Option, Naviagate and deviceType, and its result is
            // executed as SQL without passing through ConvertSqlForDbs.
            sql = methodInfo.Invoke(defaultColumn, new object[] { this.Option, this.Naviagate, deviceType }).ToString();
            if (string.IsNullOrEmpty(sql)) { return true; }//为了兼容错误，如果反射返回空则代表不设置默认值

            DBFactory dbf = DBFactory.Create(true);
            try
            {
                dbf.Factory.ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // SetDefaultColumn does not read this result, so a failed insert shows only in the
                // error log.
                return false;
            }
            dbf.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 取微信商城内容的差异化字段
        /// </summary>
        /// <param name="diffFieldTag">差异化标签</param>
        /// <returns>字段数组</returns>
        private Field[] GetWeixinContentField(int diffFieldTag)
        {
            // The menu's DataTypeId selects product or news fields; any other data type gets an
            // empty array, which DoGetColumns returns without caching.
            int dataType = Navigate.Public.Navigate.Create(Naviagate).DataTypeId;

            //产品
            if ((int)SitePublicEnum.NavigateDataType.产品 == dataType)
            {
                return FieldCustomer.WeixinProductField(diffFieldTag);
            }
            //新闻
            if ((int)SitePublicEnum.NavigateDataType.新闻 == dataType)
            {
                return FieldCustomer.WeixinNewsField(diffFieldTag);
            }

            return new Field[] { };
        }
        #endregion
        #region 刷新缓存
        /// <summary>
        /// 刷新缓存数据
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="typeId">类型ID</param>
        public void RefreshCache(SitePublicEnum.DeviceDataType deviceType, long typeId)
        {
            // typeId does not narrow the removal; every type for this device is cleared.
            RefreshCache(deviceType);
        }
        /// <summary>
        /// 刷新缓存数据
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        public void RefreshCache(SitePublicEnum.DeviceDataType deviceType)
        {
            // The prefix matches keys built in DoGetColumns; e.g. "12_3_1_" removes
            // "12_3_1_7_-1_1" but not "12_3_11_7_-1_1", because the trailing underscore ends the
            // device number.
            RemoveCacheKeys(String.Format("{0}_{1}_{2}_", Naviagate, (int)Option, (int)deviceType));
        }

        /// <summary>
        /// 刷新缓存数据
        /// </summary>
        public void RefreshCache()
        {
            // Clears every device, type, tag and column kind for this menu and model.
            RemoveCacheKeys(String.Format("{0}_{1}_", Naviagate, (int)Option));
        }

        private static void RemoveCacheKeys(string key)
        {
            lock (_Fields)
            {
                // The keys are copied into an array first, because removing from a
                // SortedDictionary while enumerating its Keys would throw.
                string[] cacheKeys = new string[_Fields.Keys.Count];
                _Fields.Keys.CopyTo(cacheKeys, 0);
                foreach (string cacheKey in cacheKeys)
                {
                    if (cacheKey.StartsWith(key))
                    {
                        _Fields.Remove(cacheKey);

                        try
                        {
                            // A second-tier removal failure is swallowed so the remaining keys are
                            // still cleared from memory; such an entry may then refill the first
                            // tier on a later lookup.
                            CacheStatic.Remove(cacheKey);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 清除内存的缓存数据
        /// </summary>
        public static void ClearMemoryCache()
        {
            // Only the first tier is cleared. CacheStatic keeps the Id lists, so the next lookup
            // rebuilds fields from them with Field.Create without querying the config tables.
            lock (_Fields)
            {
                _Fields.Clear();
            }
        }
        #endregion
    }
}
