/*
 * Resolves which columns a list or edit screen shows for a model (Option), navigate id, category
 * type id and device data type. It reads the column configuration in T_ColumnsConfig, joined to
 * T_TableColumns and T_VirtualColumns. Instances carry the option and navigate id, and the
 * GetColumns overloads fill in missing arguments from the current HTTP request. They then resolve
 * the type id up its category chain with GetInheritParentOptionColumnType, seed default
 * configuration with SetDefaultColumn when falling back to the global setting, and build and run
 * SQL through DBFactory. GetColumns results are kept in a static dictionary shared by all
 * instances and guarded by locking on it, and also in CacheStatic as a comma-separated list of
 * config ids. RefreshCache and ClearMemoryCache drop these entries, and CopyTypeColumnConfig calls
 * RefreshCache itself after copying rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using System.Web;
using SolteVex.Site.Cache;
using Shove;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// Each instance is built either from a table name or from an option and navigate id. The
    /// column, edit and configuration methods below all build their SQL from Option and Naviagate,
    /// not from TableName.
    /// </summary>
    public class FieldFactory
    {
        /// <summary>
        /// Model whose columns are resolved. Its integer value is part of every cache key and every
        /// T_ColumnsConfig filter in this class.
        /// </summary>
        private SitePublicEnum.Model Option { get; set; }

        /// <summary>
        /// Navigate id. A value of -1 selects the GetColumns and GetVirtualColumns queries that
        /// ignore NavigateId and TypeId. GetEditFieldList rejects -1 for the type, content and
        /// users options.
        /// </summary>
        private long Naviagate { get; set; }

        public string TableName { get; set; }
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tableName"></param>
        protected FieldFactory(string tableName)
        {
            // Only TableName is set here, so an instance built this way keeps Option at its
            // default enum value and Naviagate at 0.
            TableName = tableName;
        }
        /// <summary>
        /// 实例化字段工厂
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static FieldFactory Create(string tableName)
        {
            return new FieldFactory(tableName);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="option"></param>
        /// <param name="naviagate"></param>
        protected FieldFactory(SitePublicEnum.Model option, long naviagate)
        {
            Option = option;
            Naviagate = naviagate;
        }
        /// <summary>
        /// 实例化字段工厂
        /// </summary>
        /// <param name="option"></param>
        /// <param name="naviagate"></param>
        /// <returns></returns>
        public static FieldFactory Create(SitePublicEnum.Model option, long naviagate)
        {
            return new FieldFactory(option, naviagate);
        }
        #endregion

        #region 列表

        //静态缓存
        private static SortedDictionary<string, Field[]> _Fields = new SortedDictionary<string, Field[]>();

        /// <summary>
        /// 获得列表模型字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得列表模型字段列表
        public Field[] GetColumns(int type)
        {
            // typeId comes from the request with -1 as the fallback value, which is the value the
            // inheritance lookup and the SQL treat as the global setting. The device type stays PC
            // unless a dataType parameter is present; when it is, it is parsed with 1 as the
            // fallback.
            var typeId = Shove._Convert.StrToLong(HttpContext.Current.Request["typeId"], -1);
            var deviceType = SitePublicEnum.DeviceDataType.PC数据;
            if (HttpContext.Current.Request["dataType"] != null)
            {
                deviceType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(HttpContext.Current.Request["dataType"], 1);
            }
            // Delegates to the explicit overload, which takes the cache lock.
            return GetColumns(type, typeId, deviceType);
        }
        #endregion

        /// <summary>
        /// 获得列表模型字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得列表模型字段列表
        public Field[] GetColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Locking on the shared dictionary serialises lookup and fill across requests. The
            // overload called below takes the same lock again, which the Monitor behind lock
            // allows on the same thread.
            lock (_Fields)
            {
                //差异版本
                int diffFieldTag = -1;

                //微信版
                if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    // Only Weixin requests read FieldDiffTag, with 5 as the fallback; every other
                    // device keeps -1. DoGetColumns treats 5 like the ordinary path, so the tag
                    // changes behaviour only for Weixin content lists, but it is always part of
                    // the cache key.
                    diffFieldTag = Shove._Convert.StrToInt(HttpContext.Current.Request["FieldDiffTag"], 5);
                }

                return GetColumns(type, typeId, deviceType, diffFieldTag);
            }
        }
        #endregion

        /// <summary>
        /// 获得列表模型字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得列表模型字段列表
        public Field[] GetColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType, int diffFieldTag)
        {
            // DoGetColumns reads and writes _Fields without locking of its own, so it must only
            // run inside this lock.
            lock (_Fields)
            {
                return DoGetColumns(type, typeId, deviceType, diffFieldTag);
            }
        }
        #endregion

        /// <summary>
        /// 获得列表模型字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得列表模型字段列表
        private Field[] DoGetColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType, int diffFieldTag)
        {
            //缓存的Key
            string fieldCachKey;
            Field[] columns = new Field[] { };

            //微信版 内容列表特殊处理
            if ((deviceType == SitePublicEnum.DeviceDataType.微信数据) && Option == SitePublicEnum.Model.content && diffFieldTag != 5)
            {
                // Weixin content lists whose tag is not 5 come from FieldCustomer and bypass both
                // cache tiers and the database.
                return GetWeixinContentField(diffFieldTag);
            }

            // Example: Naviagate 5, Option value 3, device value 1, typeId 12, tag -1 and type 1
            // give "5_3_1_12_-1_1". The typeId here is the requested one, before inheritance
            // resolves it to a parent. RefreshCache matches keys on the leading
            // "Naviagate_Option_" or "Naviagate_Option_DataType_" prefix.
            fieldCachKey = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", Naviagate, (int)Option, (int)deviceType, typeId, diffFieldTag, type);

            // First tier is the in-memory dictionary. On a miss, TryGetValue sets columns to null
            // through its out parameter.
            if (_Fields.TryGetValue(fieldCachKey, out columns))
            {
                return columns;
            }

            // The same counter fills the id array in the CacheStatic branch or, when that branch
            // is skipped, the column array after the query.
            int i = 0;

            //从缓存中查询
            var strCache = CacheStatic.Get(fieldCachKey);

            // Second tier is CacheStatic, which holds only the comma-separated config ids. The
            // Field objects are rebuilt from those ids by Field.CreateByConfigID and then put back
            // into the dictionary.
            if (!string.IsNullOrEmpty(strCache))
            {
                var strIds = strCache.Split(',');

                var configIds = new long[strIds.Length];

                foreach (string strId in strIds)
                {
                    // Each piece is parsed with -1 as the fallback value.
                    configIds[i++] = Shove._Convert.StrToLong(strId, -1);
                }

                columns = Field.CreateByConfigID(configIds);

                // Dictionary Add throws on a duplicate key. The TryGetValue check above, together
                // with the enclosing lock, guarantees the key is absent here.
                _Fields.Add(fieldCachKey, columns);

                return columns;
            }

            // Reset because TryGetValue left columns null, so the early returns below yield an
            // empty array rather than null.
            columns = new Field[] { };

            String sqlSource = string.Empty;

            DataTable dt = null;

            //如果是内容类别则，获得根类别上设定的字段
            if (typeId > 0)
            {
                // The result is this type if it has its own configuration, otherwise the nearest
                // configured ancestor, otherwise -1 for the global setting. It is -2 when the
                // ancestor walk exceeds its depth limit, and -2 is then used as-is in the TypeId
                // filter.
                typeId = GetInheritParentOptionColumnType(type, typeId, deviceType);
            }
            //没有找到设定则还是获得全局设定
            if (typeId == -1)
            {
                // Falling back to the global setting first seeds default configuration rows for
                // the model if none exist yet, so the query below has rows to find.
                SetDefaultColumn(deviceType, typeId);
            }

            #region sql
            // With Naviagate -1 the queries filter only on option and device type; otherwise they
            // also filter on NavigateId and the resolved TypeId. Type 0 takes every configured
            // column, type 1 only ShowInList columns plus virtual columns, and type 2 only Enabled
            // columns. Only these three type values build a query.
            if (Naviagate == -1)
            {
                if (type == 0)
                {
                    sqlSource = @"select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_TableColumns b 
                    where a.[Option]=" + (int)this.Option + @" and a.[DataType]=" + (int)deviceType + @" and a.ColumnId=b.Id
                    order by b.[Order]";
                }
                else if (type == 1)
                {
                    // Real columns get a literal DifferentiateTag of 0 so both halves of the union
                    // have the same column list. The outer select then sorts the merged set by
                    // [Order].
                    sqlSource = @"
                    select * from (
                        select  a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + @" and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                        union all
                        select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.[Option]=" + (int)this.Option + @" and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                    ) as a 
                    order by [Order]";
                }
                else if (type == 2)
                {
                    sqlSource = @"select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_TableColumns b 
                    where a.[Option]=" + (int)this.Option + @" and a.[DataType]=" + (int)deviceType + @" and a.[Enabled] and a.ColumnId=b.Id
                    order by b.[Order]";
                }
            }
            else
            {
                if (type == 0)
                {
                    sqlSource = @"select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId.ToString() + " and a.[DataType]=" + (int)deviceType + @" and a.ColumnId=b.Id
                        order by b.[Order]";
                }
                else if (type == 1)
                {
                    sqlSource = @"
                    select * from (
                        select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId.ToString() + " and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                    union all
                        select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId.ToString() + " and a.[DataType]=" + (int)deviceType + @" and a.ShowInList and a.ColumnId=b.Id
                    ) as a 
                    order by [Order]";
                }
                else if (type == 2)
                {
                    sqlSource = @"select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId.ToString() + " and a.[DataType]=" + (int)deviceType + @" and a.Enabled and a.ColumnId=b.Id 
                        order by b.[Order]";
                }
            }
            #endregion

            // Each database call in this class opens its own factory and closes it on both the
            // success and the failure path.
            DBFactory dbf = DBFactory.Create(false);

            try
            {
                // The SQL passes through SitePublicFunction.ConvertSqlForDbs before it is
                // executed.
                dt = dbf.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sqlSource));
            }
            catch (Exception spe)
            {
                // On failure the factory is closed with true, on success with false, as in every
                // other query here. The error is recorded and an empty array returned without
                // caching, so the next call queries again.
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(spe);
                return columns;
            }
            dbf.CloseFactory(false);

            // An empty result is not cached either, so a model with no configured columns is
            // queried on every call.
            if (dt == null || dt.Rows.Count == 0)
            {
                return columns;
            }

            SolteVex.Site.Business.Navigate.Public.Navigate curNavigate = null;

            if (Option == SitePublicEnum.Model.content || Option == SitePublicEnum.Model.type)
            {
                curNavigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate);

                int curTjTableTypeId = curNavigate.DataTypeId;

                bool isAspxToHtml = curNavigate.IsAspxToHtml;

                bool isMobile = curNavigate.IsMobile;

                bool isWeixin = curNavigate.IsWeixin;

                bool isApp = curNavigate.IsApp;
            }


            // One Field per row, filled in the order the query sorted by.
            columns = new Field[dt.Rows.Count];

            StringBuilder strIds2Cache = new StringBuilder();

            foreach (DataRow dr in dt.Rows)
            {
                columns[i] = Field.Create(dr);

                // Each ConfigID is prefixed with a comma, and the leading one is trimmed when
                // stored. For example, ids 7 and 9 are saved as "7,9", the form the CacheStatic
                // branch above splits.
                strIds2Cache.Append(",").Append(dr["ConfigID"].ToString());

                ++i;
            }
            //加入缓存
            _Fields.Add(fieldCachKey, columns);

            //加入到文件缓存
            CacheStatic.Set(fieldCachKey, strIds2Cache.ToString().TrimStart(','));

            dt.Dispose();

            return columns;
        }
        #endregion
        #endregion

        #region 虚拟列表
        /// <summary>
        /// 获得虚拟列模型字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得虚拟列模型字段列表
        public Field[] GetVirtualColumns(long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Type 2 means the ancestor lookup only counts Enabled configuration rows.
            return GetVirtualColumns(2, typeId, deviceType);
        }
        #endregion

        /// <summary>
        /// 获得虚拟列模型字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得虚拟列模型字段列表
        public Field[] GetVirtualColumns(int type, long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Unlike GetColumns, this method caches nothing. It returns null, not an empty array,
            // when the query fails or no rows match.
            Field[] columns = null;

            String sqlSource = string.Empty;

            DataTable dt = null;

            //如果是内容类别则，获得根类别上设定的字段
            if (typeId > 0)
            {
                // Same type resolution and default seeding as in DoGetColumns.
                typeId = GetInheritParentOptionColumnType(type, typeId, deviceType);
            }
            //没有找到设定则还是获得全局设定
            if (typeId == -1)
            {
                SetDefaultColumn(deviceType, typeId);
            }

            #region sql
            // Neither query filters on device type, and both take only Enabled rows. With
            // Naviagate -1 the join is to T_TableColumns and ignores NavigateId and TypeId;
            // otherwise it is to T_VirtualColumns for this navigate and the resolved type.
            if (Naviagate == -1)
            {
                sqlSource = @"select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_TableColumns b 
                    where a.[Enabled] and a.[Option]=" + (int)this.Option + @" and a.ColumnId=b.Id
                    order by b.[Order]";
            }
            else
            {
                sqlSource = @"select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText 
                    from T_ColumnsConfig a,T_VirtualColumns b 
                    where a.Enabled and a.[Option]=" + (int)this.Option + " and a.NavigateId=" + this.Naviagate + " and a.TypeId=" + typeId.ToString() + @" and a.ColumnId=b.Id 
                    order by b.[Order]";
            }
            #endregion

            DBFactory dbf = DBFactory.Create(false);

            try
            {
                dt = dbf.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sqlSource));
            }
            catch (Exception spe)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(spe);
                return null;
            }
            dbf.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }

            SolteVex.Site.Business.Navigate.Public.Navigate curNavigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate);
            int curTjTableTypeId = curNavigate.DataTypeId;

            // One Field per row, in [Order] order.
            columns = new Field[dt.Rows.Count];
            int i = 0;
            foreach (DataRow dr in dt.Rows)
            {
                columns[i] = Field.Create(dr);

                ++i;
            }

            dt.Dispose();

            return columns;
        }
        #endregion
        #endregion

        #region 编辑
        /// <summary>
        /// 获得模型编辑字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得模型编辑字段列表
        public DataTable GetEditFieldList(out string erMsg)
        {
            erMsg = string.Empty;
            // typeId is parsed as an int with -1 as the fallback. The device type is always parsed
            // from dataType with 1 as the fallback, whereas GetColumns parses dataType only when
            // the parameter is present.
            var typeId = Shove._Convert.StrToInt(HttpContext.Current.Request["typeId"], -1);
            var deviceType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(HttpContext.Current.Request["dataType"], 1);
            return GetEditFieldList(typeId, deviceType, out erMsg);
        }
        #endregion

        /// <summary>
        /// 获得模型编辑字段列表
        /// </summary>
        /// <returns></returns>
        #region 获得模型编辑字段列表
        public DataTable GetEditFieldList(long typeId, SitePublicEnum.DeviceDataType deviceType, out string erMsg)
        {
            // Returns every column of the model's table left-joined with its configuration rows,
            // so columns without configuration still appear with null configuration fields. On any
            // problem it returns null and sets erMsg.
            erMsg = string.Empty;

            string sqlSource = string.Empty;
            string differentiateTag = string.Empty;
            bool isInheritParentOption = false;
            string sqlParas = string.Empty;
            SolteVex.Site.Business.Navigate.Public.Navigate naigateCur = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate);

            if (Naviagate == -1)
            {
                // These three options take their table from the navigate, so -1 is rejected here
                // with an error message.
                if (Option == SitePublicEnum.Model.type || Option == SitePublicEnum.Model.content || Option == SitePublicEnum.Model.users)
                {
                    erMsg = "必未提供必须需的 nId 参数";
                    return null;
                }
            }

            //如果是查看或编辑类别字段，则向上查找父类的typeID
            if (typeId > 0)
            {
                // Type 2 counts only Enabled rows when deciding whether this type or one of its
                // ancestors is configured.
                var curTypeId = GetInheritParentOptionColumnType(2, typeId, deviceType);

                if (typeId != curTypeId) //继承父类的配置
                {
                    // Remembered so the configuration ids on the inherited rows can be cleared
                    // before returning.
                    isInheritParentOption = true;
                }

                typeId = curTypeId;
            }

            if (Option == SitePublicEnum.Model.type)
            {
                sqlParas = "a.ColumnName as ColumnName";
                differentiateTag = " and DifferentiateTag=0";
                // Takes the real columns of the navigate's type table plus its virtual columns
                // with DifferentiateTag 0. Each is left-joined to the configuration for this
                // option, navigate, type and device, and the result is ordered by column [Order].
                sqlSource = @"
                        select * from (
                            select a.Id as TColId," + sqlParas + @",a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId=" + naigateCur.TypeTableId + @") a                          left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId=" + naigateCur.TypeTableId + differentiateTag + @") a                        
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                        ) as a order by a.[Order]";
            }
            else if ((Option == SitePublicEnum.Model.content) && Naviagate == -101)
            {
                // Content under navigate -101 reads the table with id 14. It joins configuration
                // on option and navigate only, with no TypeId or DataType filter and no virtual
                // columns.
                sqlSource = @"
                        select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                        from (select * from T_TableColumns where TableId =14) a 
                        left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + " and b.NavigateId=-101 order by a.[Order]";
            }
            else if (Option == SitePublicEnum.Model.content)
            {
                sqlParas = "a.ColumnName as ColumnName";
                differentiateTag = " and DifferentiateTag=0";
                // Same shape as the type branch, but built on the navigate's content table.
                sqlSource = @"
                        select * from (
                            select a.Id as TColId," + sqlParas + @",a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId=" + naigateCur.ContentTableId + @") a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId=" + naigateCur.ContentTableId + differentiateTag + @") a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                        ) as a order by a.[Order]";
            }
            else if (Option == SitePublicEnum.Model.users && (Naviagate == 1 || Naviagate == 3))
            {
                // Users under navigate 1 or 3 read the table with id 20 plus its virtual columns
                // with DifferentiateTag 0, joined on option, navigate, type and device.
                sqlSource = @"
                        select * from (
                            select 
                                a.Id as TColId,a.ColumnName as ColumnName,
                                a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,
                                a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (
                                select * 
                                from T_TableColumns 
                            where TableId = 20) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all 
                            select 
                                a.Id as TColId,a.ColumnName as ColumnName,
                                a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,
                                a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (
                                select * 
                                from T_VirtualColumns 
                            where TableId = 20 and DifferentiateTag = 0) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                        ) as a order by a.[Order]";
            }
            else
            {
                // Every other option is mapped to a table name and a DifferentiateTag fragment. An
                // erMsg from that mapping ends the call before any SQL is built.
                string tableName = GetTableNameByParas(out differentiateTag, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                {
                    return null;
                }
                if (!string.IsNullOrEmpty(tableName))
                {
                    // The table is found by name in T_Tables. The differentiateTag fragment starts
                    // with " and " and narrows only the virtual-column half.
                    sqlSource = @"select * from (
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId in (select Id from T_Tables where Name='" + tableName + @"')) a 
                            left outer join T_ColumnsConfig b 
                            on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId in (select Id from T_Tables where Name='" + tableName + "')" + differentiateTag + @") a 
                            left outer join T_ColumnsConfig b 
                            on a.Id=b.ColumnId and b.[Option]=" + (int)this.Option + @" and b.NavigateId=" + this.Naviagate + " and b.TypeId=" + typeId + " and b.[DataType]=" + (int)deviceType + @") as a order by a.[Order]";
                }
                else //参数不对
                {
                    erMsg = "提供的 option参数不正确";
                    return null;
                }
            }

            DataTable dt = null;

            DBFactory dbf = DBFactory.Create(false);

            try
            {
                dt = dbf.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sqlSource));
            }
            catch (Exception spe)
            {
                dbf.CloseFactory(true);
                // Here the full exception text also goes back through erMsg, and the error is
                // passed to both RecordError and SysError.
                erMsg = spe.ToString();
                SitePublicFunction.RecordError(spe);
                SitePublicFunction.SysError(spe);
                return null;
            }
            dbf.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                // An empty result is reported through erMsg with a null return rather than as an
                // empty table.
                erMsg = "没有为该操作准备字段数据，数据不全";
                return null;
            }

            if (isInheritParentOption)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Id is the T_ColumnsConfig id from b.*, since the column's own id is aliased
                    // TColId. Clearing it stops rows inherited from an ancestor from carrying that
                    // ancestor's configuration ids.
                    dr["Id"] = DBNull.Value;
                }
            }
            return dt;
        }
        #endregion
        #endregion

        #region 继承
        /// <summary>
        /// 查找最近的已经设置模型对应 类别Id的类别Id
        /// </summary>
        /// <returns></returns>
        #region 查找最近的已经设置模型对应 类别Id的类别Id
        /// <summary>
        /// 查找最近的已经设置模型对应 类别Id的类别Id
        /// </summary>
        /// <returns></returns>
        public long GetInheritParentOptionColumnType(long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            // Defaults to type 2, so only Enabled configuration counts.
            return GetInheritParentOptionColumnType(2, typeId, deviceType);
        }
        /// <summary>
        /// 查找最近的已经设置模型对应 类别Id的类别Id
        /// </summary>
        /// <returns></returns>
        public long GetInheritParentOptionColumnType(int type, long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            //如果自己已经设置则返回
            if (IsExistConfig(type, typeId, deviceType))
            {
                return typeId;
            }

            //如果是全局设定则返回-1
            if (typeId == -1)
            {
                return -1;
            }

            //以下查找父类
            int parescount = 0;

            // Category objects come from the data factory for the navigate's DataTypeId.
            IDataType curType = DataFactory.Create(SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate).DataTypeId).CreateType(typeId);

            // Example: for the chain 12 -> 7 -> 3 -> root where only 3 is configured, the first
            // pass checks 7 and moves to 7, and the next pass checks 3 and returns 3. If no
            // ancestor is configured, the walk stops once ParentId drops below 1 and the method
            // returns -1.
            while (curType.ID > 0)
            {
                if (curType.ParentId < 1)
                {
                    break;
                }

                if (IsExistConfig(type, curType.ParentId, deviceType))
                {
                    return curType.ParentId;
                }

                curType = curType.Parent;

                // The counter is tested after moving up, so ten ancestors are checked. After the
                // tenth move the method logs the navigate and type and returns -2, which bounds
                // the walk even if the parent links form a cycle.
                if (parescount++ > 8)
                {
                    RuntimeLog.Write.Error("类别上下关系错误,NavigateId:" + Naviagate + ",TypeId:" + typeId);
                    return -2;
                }


            }

            return -1;
        }
        #endregion

        #region 参数是否已经设定
        /// <summary>
        /// 参数是否已经设定
        /// </summary>
        /// <returns></returns>
        #region 参数是否已经设定
        /// <summary>
        /// 参数是否已经设定
        /// </summary>
        /// <returns></returns>
        public bool IsExistConfig(int type, long typeId, SitePublicEnum.DeviceDataType deviceType)
        {
            object iRet = null;

            string whereStr = string.Empty;

            // Type 2 needs only Enabled. Any other type also needs ShowInList, matching the filter
            // of the type 1 list queries.
            if (type == 2) //字段编辑
            {

                whereStr = "[Option]=" + (int)this.Option + " and NavigateId=" + this.Naviagate + " and TypeId=" + typeId.ToString() + " and DataType=" + (int)deviceType + " and [Enabled]";
            }
            else
            {

                whereStr = "[Option]=" + (int)this.Option + " and NavigateId=" + this.Naviagate + " and TypeId=" + typeId.ToString() + " and DataType=" + (int)deviceType + " and [Enabled] and [ShowInList]";
            }

            DBFactory dbf = DBFactory.Create(false);

            try
            {
                iRet = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select count(1) from T_ColumnsConfig where " + whereStr));
            }
            catch (Exception spe)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(spe);
                // A failed query counts as not configured, so callers move on to the parent or to
                // the global setting.
                return false;
            }
            dbf.CloseFactory(false);

            // The scalar is converted through its string form with 0 as the fallback, so a null or
            // non-numeric result reads as not configured.
            if (iRet != null && Shove._Convert.StrToInt(iRet.ToString(), 0) > 0)
            {
                iRet = null;
                return true;
            }
            else
            {
                iRet = null;
                return false;
            }
        }
        #endregion
        #endregion
        #endregion

        #region 复制类别配置
        /// <summary>
        /// 复制类别配置
        /// </summary>
        /// <returns></returns>
        #region 复制类别配置
        /// <summary>
        /// 复制类别配置
        /// </summary>
        /// <returns></returns>
        public bool CopyTypeColumnConfig(long fromTypeId, long toTypeId, SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            // Copies one type's configuration rows to another type for this option, navigate and
            // device type, skipping columns the target already has, then drops the cached columns
            // of this navigate and option.
            erMsg = string.Empty;

            DataTable dt = null;
            //已存在的
            StringBuilder ids = new StringBuilder("-1");

            DBFactory dbf = DBFactory.Create(false);

            //获得原字段
            try
            {
                // The exclusion list starts at -1 so the NOT IN clause is never empty. A target
                // with columns 4 and 8 already configured gives "-1,4,8".
                dt = dbf.Factory.Open("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("ColumnId"),
                    "[Option]=" + (int)this.Option + " and NavigateId=" + this.Naviagate + " and TypeId=" + toTypeId.ToString()
                        + " and DataType=" + (int)dataType, string.Empty, 0, 0);

                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ids.Append(",").Append(dr["ColumnId"].ToString());
                    }

                    dt.Dispose();
                }

                // The insert-select copies each source row with TypeId replaced by toTypeId.
                // Option, NavigateId, DataType, alias and the Enabled and ShowInList flags keep
                // the source values.
                dbf.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"
                                insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,DataType)  select [Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList," + toTypeId.ToString() + ",[DataType]" + @"
                                from T_ColumnsConfig 
                                where [Option]=" + (int)this.Option + 
" and NavigateId="+ this.Naviagate+ 
" and TypeId=" + fromTypeId.ToString()+ 
" and DataType=" + (int)dataType) +
" and ColumnId not in (" + ids.ToString() + ")"
                );
            }
            catch (Exception spe)
            {
                // On failure, false is returned with the exception text in erMsg, and the cache is
                // not refreshed.
                dbf.CloseFactory(true);
                erMsg = spe.ToString();
                SitePublicFunction.RecordError(spe);
                return false;
            }
            dbf.CloseFactory(false);

            // Clears every cached entry of this navigate and option across all device types and
            // type ids, since the copied rows can change what any of them resolve to.
            RefreshCache();

            return true;
        }

        #endregion

        #endregion

        #region 辅助功能
        /// <summary>
        /// 通过选项和导航ID获得当前可用表
        /// </summary>
        /// <returns></returns>
        #region 通过选项和导航ID获得当前可用表
        /// <summary>
        /// 通过选项和导航ID获得当前可用表
        /// </summary>
        /// <returns></returns>
        public string GetTableNameByParas(out string differentiateTag, out string erMsg)
        {
            // Maps Option, and for some options Naviagate, to the table whose columns are
            // configured, plus a SQL fragment beginning with " and " that limits virtual columns
            // by DifferentiateTag. For example, cpsstatistics gives T_Users with " and
            // DifferentiateTag=1".
            erMsg = string.Empty;
            string tableName = string.Empty;
            differentiateTag = string.Empty;

            // This check stands apart from the else-if chain below. Users under any navigate other
            // than 1 or 3 match nothing and end with an empty name.
            if (Option == SitePublicEnum.Model.users)
            {
                if (Naviagate == 1 || Naviagate == 3)
                {
                    tableName = "T_Users";
                }
            }

            if (Option == SitePublicEnum.Model.usergroups)
            {
                tableName = "T_UserGroup";
            }

            else if (Option == SitePublicEnum.Model.notpayorder || Option == SitePublicEnum.Model.waitorder || Option == SitePublicEnum.Model.sendorder || Option == SitePublicEnum.Model.finishorder || Option == SitePublicEnum.Model.invalidorder || Option == SitePublicEnum.Model.accountsreceivable)
            {
                tableName = "F8_Orders";
                differentiateTag = " and DifferentiateTag=0";
            }
            else if (Option == SitePublicEnum.Model.carriageway)
            {
                tableName = "F8_CarriageWay";
            }

            else if (Option == SitePublicEnum.Model.carriagecompany)
            {
                tableName = "F8_CarriageCompany";
            }

            else if (Option == SitePublicEnum.Model.paywayset)
            {
                tableName = "F8_Banks";
            }

            else if (Option == SitePublicEnum.Model.innerletter)
            {
                tableName = "F8_InnerLetter";
            }

            else if (Option == SitePublicEnum.Model.carriagecostview)
            {
                tableName = "F8_CarriageCost";
            }

            else if (Option == SitePublicEnum.Model.cpsregisteruser)
            {
                tableName = "T_Users";
                differentiateTag = " and DifferentiateTag=0";
            }

            else if (Option == SitePublicEnum.Model.cpsstatistics)
            {
                tableName = "T_Users";
                differentiateTag = " and DifferentiateTag=1";
            }

            else if (Option == SitePublicEnum.Model.prolist)
            {
                tableName = "T_OrderDetails";
            }

            else if (Option == SitePublicEnum.Model.financial)
            {
                //订单来往账目
                if (Naviagate == 23)
                {
                    tableName = "F8_UserPayDetails";
                }
                //订单登记
                else if (Naviagate == 24)
                {
                    tableName = "F8_Orders";
                    differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=24)";
                }
                //会员申请提现款
                else if (Naviagate == 26)
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=26 or DifferentiateTag=27)";
                }
                //接受提现款
                else if (Naviagate == 27)
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=27)";
                }
            }

            else if (Option == SitePublicEnum.Model.financereport)
            {
                //支出分析
                if (Naviagate == 28)
                {
                    tableName = "VF8_OrderDetails";
                    differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=28)";
                }
                //收入分析
                else if (Naviagate == 29)
                {
                    tableName = "VF8_OrderDetails";
                    differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=29)";
                }
                //会员订单充值
                else if (Naviagate == 30)
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=30)";
                }
                //会员订单扣除
                else if (Naviagate == 31)
                {
                    tableName = "VF8_Orders";
                    differentiateTag = " and (DifferentiateTag=30)";
                }
            }

            else if (Option == SitePublicEnum.Model.financeredetail)
            {
                tableName = "VF8_OrderDetails";

                differentiateTag = " and (DifferentiateTag=50)";
            }

            else if (Option == SitePublicEnum.Model.questionnaire)
            {
                tableName = "V_Questionnaires";
            }

            else if (Option == SitePublicEnum.Model.visit_datetime)
            {
                tableName = "VT_VisitDataTime";
            }

            else if (Option == SitePublicEnum.Model.visit_areas)
            {
                tableName = "VT_VisitArea";
            }

            else if (Option == SitePublicEnum.Model.visit_ip)
            {
                tableName = "VT_VisitIp";
            }

            else if (Option == SitePublicEnum.Model.seohtml)
            {
                tableName = "T_EimsToHtml";
            }

            else if (Option == SitePublicEnum.Model.departmenttype)
            {
                tableName = "F8_DepartmentsTypes";
            }

            else if (Option == SitePublicEnum.Model.departmentdetail)
            {
                tableName = "F8_Departments";
            }

            else if (Option == SitePublicEnum.Model.userpwsquestion)
            {
                tableName = "F8_ProtectPWSQuestion";
            }

            //优惠券内容
            else if (Option == SitePublicEnum.Model.couponcontent)
            {
                tableName = "F8_Coupons";
            }

            //优惠类型
            else if (Option == SitePublicEnum.Model.coupontype)
            {
                tableName = "F8_CouponTypes";
            }

            else if (Option == SitePublicEnum.Model.drawmoney)
            {
                tableName = "F8_DrawMoney";
            }

            else if (Option == SitePublicEnum.Model.returnorder)
            {
                tableName = "F8_ReturnOrder";
            }

            else if (Option == SitePublicEnum.Model.exchangeorder)
            {
                tableName = "F8_ExChangeOrder";
            }

            else if (Option == SitePublicEnum.Model.orderdetail)
            {
                tableName = "F8_OrderDetails";
            }

            else if (Option == SitePublicEnum.Model.content)
            {
                // Content and type get a tag but no table name, because their table ids come from
                // the navigate. The empty name still produces an erMsg below.
                differentiateTag = " and DifferentiateTag=0";
            }

            else if (Option == SitePublicEnum.Model.type)
            {
                differentiateTag = " and DifferentiateTag=0";
            }

            // An empty name always sets erMsg. With no tag the option is reported as incorrect;
            // with a tag a different message reports the missing table name. Callers check erMsg
            // before using the result.
            if (string.IsNullOrEmpty(tableName))
            {
                if (string.IsNullOrEmpty(differentiateTag))
                {
                    erMsg = "提供的 option参数不正确";
                }
                else
                {
                    erMsg = "无表名";
                }
            }
            return tableName;
        }
        #endregion

        /// <summary>
        /// 当模型没有系统数据时，设置默认模板
        /// </summary>
        /// <returns></returns>
        #region 当模型没有系统数据时，设置默认模板
        public void SetDefaultColumn(SitePublicEnum.DeviceDataType deviceType, long typeId)
        {
            // Defaults are seeded only for the global setting; any positive type id returns at
            // once.
            if (typeId > 0)
            {
                return;
            }

            string erMsg = string.Empty;
            long tableId = -1;

            // Type and content take their table id from the navigate, and users use the table with
            // id 20. Every other option looks up its table by the name GetTableNameByParas
            // returns.
            if (Option == SitePublicEnum.Model.type)
            {
                tableId = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate).TypeTableId;
            }
            else if (Option == SitePublicEnum.Model.content)
            {
                tableId = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate).ContentTableId;
            }
            else if (Option == SitePublicEnum.Model.users)
            {
                tableId = 20;
            }
            else
            {
                string differentiateTag = string.Empty;
                string tableName = GetTableNameByParas(out differentiateTag, out erMsg);
                if (string.IsNullOrEmpty(tableName) || !string.IsNullOrEmpty(erMsg))
                {
                    return;
                }
                // The id comes from the table looked up by name; a negative id stops the seeding
                // below.
                tableId = SolteVex.Site.Business.Navigate.Base.Table.Create(tableName).ID;
            }
            if (tableId < 0)
            {
                return;
            }
            // Existing default rows are never overwritten. Seeding happens only when this option,
            // navigate and device have none.
            if (IsExistDefaultConfig(deviceType))
            {
                return;
            }
            DoSetDefault(tableId, deviceType);
        }


        /// <summary>
        /// 是否存在默认
        /// </summary>
        /// <returns></returns>
        public bool IsExistDefaultConfig(SitePublicEnum.DeviceDataType deviceType)
        {
            // Counts global rows (TypeId -1) for this option, navigate and device that are Enabled
            // or ShowInList. Rows with both flags off do not count as a default.
            string strWhere = "[Option]=" + (int)this.Option + " and [NavigateId]=" + this.Naviagate + " and DataType=" + (int)deviceType + " and TypeId=-1 and ([Enabled] or ShowInList)";
            object tempObj = null;
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                tempObj = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select Count(1) from T_ColumnsConfig where " + strWhere));
            }
            catch (Exception spe)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(spe);
                // A failed query reads as no default, so SetDefaultColumn goes on to seed.
                return false;
            }
            dbf.CloseFactory(false);
            if (tempObj != null && Shove._Convert.StrToInt(tempObj.ToString(), 0) > 0)
            {
                tempObj = null;
                return true;
            }
            else
            {
                tempObj = null;
                return false;
            }
        }


        /// <summary>
        /// 执行默认设置
        /// </summary>
        /// <param name="tableId"></param>
        /// <returns></returns>
        private bool DoSetDefault(long tableId, SitePublicEnum.DeviceDataType deviceType)
        {
            string sqlSource = string.Empty;
            DefaultColumnConfig defaultConfig = new DefaultColumnConfig();

            // The method is found by a name built from the table id; for table 20 it is
            // DefaultColumnConfigForTable20 on DefaultColumnConfig. If no such method exists, the
            // table has no defaults and the call counts as success.
            System.Reflection.MethodInfo ms = defaultConfig.GetType().GetMethod("DefaultColumnConfigForTable" + tableId.ToString());

            if (ms == null)
            {
                return true;
            }

            // The method is called with the option, navigate id and device type, and its string
            // result is the SQL to run. An empty string also counts as success.
            sqlSource = ms.Invoke(defaultConfig, new object[] { Option, Naviagate, deviceType }).ToString();
            if (string.IsNullOrEmpty(sqlSource))
            {
                return true;
            }
            // This factory is created with true, unlike the others here, and the SQL runs as
            // returned, without ConvertSqlForDbs.
            DBFactory dbf = DBFactory.Create(true);
            try
            {
                dbf.Factory.ExecuteNonQuery(sqlSource);
            }
            catch (Exception spe)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(spe);
                return false;
            }
            dbf.CloseFactory(false);
            return true;
        }
        #endregion

        /// <summary>
        /// 获得微信内容列表
        /// </summary>
        /// <param name="diffFieldTag"></param>
        /// <returns></returns>
        private Field[] GetWeixinContentField(int diffFieldTag)
        {
            // The navigate's DataTypeId picks the Weixin field set: 1 uses
            // FieldCustomer.WeixinProductField, 2 uses WeixinNewsField, and any other value gives
            // an empty array.
            var tableType = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Naviagate).DataTypeId;
            if (tableType == 1)
            {
                return FieldCustomer.WeixinProductField(diffFieldTag);

            }
            if (tableType == 2)
            {
                return FieldCustomer.WeixinNewsField(diffFieldTag);
            }

            return new Field[] { };
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="typeId"></param>
        #region 编辑
        public void RefreshCache(SitePublicEnum.DeviceDataType deviceType, long typeId)
        {
            // typeId is not part of the prefix, so every cached entry of this navigate, option and
            // device type is removed.
            RefreshCache(deviceType);
        }

        public void RefreshCache(SitePublicEnum.DeviceDataType deviceType)
        {
            // For Naviagate 5, option 3 and device 1 the prefix is "5_3_1_". The trailing
            // underscore keeps it from matching option 31 or device 12.
            RemoveCacheKeys(string.Format("{0}_{1}_{2}_", Naviagate, (int)Option, (int)deviceType));
        }

        public void RefreshCache()
        {
            // This prefix has no device type, so entries for all devices and type ids of this
            // navigate and option are removed.
            RemoveCacheKeys(string.Format("{0}_{1}_", Naviagate, (int)Option));
        }

        private static void RemoveCacheKeys(string preKey)
        {
            lock (_Fields)
            {
                // Keys are copied to an array first, because removing from a SortedDictionary
                // while enumerating its Keys throws InvalidOperationException.
                var keys = new string[_Fields.Keys.Count];

                _Fields.Keys.CopyTo(keys, 0);

                foreach (var key in keys)
                {
                    if (key.StartsWith(preKey))
                    {
                        _Fields.Remove(key);

                        // A failure in the file cache is swallowed, so the remaining matching keys
                        // are still removed from both tiers.
                        try
                        {
                            //cache主要用于列表，因为数据比较稳定
                            CacheStatic.Remove(key);
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// 清除内存
        /// </summary>
        public static void ClearMemoryCache()
        {
            // Only the in-memory tier is cleared. CacheStatic entries stay, so the next GetColumns
            // call rebuilds its fields from the stored config ids.
            lock (_Fields)
            {
                _Fields.Clear();
            }
        }
        #endregion
        #endregion
    }
}
