/*
 * Loads, caches, validates and saves column definitions kept in T_TableColumns; ids of 5000 and up
 * are read from T_VirtualColumns instead. Every loader passes a database row through Init, which
 * reads the PC column name plus mobile, WeChat and APP names and rewrites them into prefixed forms
 * when they diverge. Each Create overload that loads a row caches the result in CacheData under
 * "Field.{TableId}.{lowercased PC name}", the key Create(tableId, field) checks before querying.
 * Add, Update and Delete each run their matching Verify method first and report failures through
 * erMsg.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Shove.DatabaseFactory;
using System.Data.Common;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using System.Web;
using SolteVex.Site.Business.Navigate.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Field
{
    public class Field
    {
        #region ========变量及属性========
        /// <summary>
        /// Column list passed to Open in Create(long) and Create(long[]). The same list is used for
        /// both T_TableColumns and T_VirtualColumns, so both tables must carry these columns for
        /// Init to read them.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "ColumnAliasName", "TableId", "ColumnName", "ColumnName", "MColumnName", "WeixinColumnName", "AppColumnName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Description", "Order", "PromptText" };
        /// <summary>
        /// 单查询tables用。请将查询命名如a.ColumnAliasName,b.[ColumnName] as ColumnAliasName
        /// </summary>
        public const string InfoField = "a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText";
        /// <summary>
        /// 0 means not yet saved (a fresh Create()). -1 means a name lookup found nothing or the
        /// stored id could not be parsed.
        /// </summary>
        public int ID;
        public int TableId;
        public string PCFieldsName = string.Empty;
        private string _MFieldsName = string.Empty;
        private string _WFieldsName = string.Empty;
        private string _AppFieldsName = string.Empty;
        /// <summary>
        /// 根据当前浏览设备返回对应的字段名称
        /// </summary>
        public string FieldsName
        {
            // Picks the name by the device of the current visit, and any value matching none of
            // the four device types falls back to PCFieldsName. The per-device properties also
            // fall back when unset, so a field with only a PC name returns that name everywhere.
            get
            {
                switch (SolteVex.Site.Cache.CachePage.CurrentVisitDevice)
                {
                    case (int)SitePublicEnum.DeviceDataType.PC数据:
                        return PCFieldsName;
                    case (int)SitePublicEnum.DeviceDataType.手机数据:
                        return MFieldsName;
                    case (int)SitePublicEnum.DeviceDataType.微信数据:
                        return WFieldsName;
                    case (int)SitePublicEnum.DeviceDataType.APP数据:
                        return AppFieldsName;
                    default:
                        return PCFieldsName;
                }
            }
        }
        /// <summary>
        /// 手机端的字段名称，用于存储
        /// </summary>
        public string MFieldsName
        {
            // An empty or null backing value means no separate mobile column, so the PC name is
            // returned. Assigning an empty string therefore reverts to the PC name instead of
            // clearing it. The WeChat and APP properties follow the same rule.
            get
            {
                if (string.IsNullOrEmpty(_MFieldsName))
                    return PCFieldsName;
                return _MFieldsName;
            }
            set
            {
                _MFieldsName = value;
            }
        }
        /// <summary>
        /// 微信端的字段名称，用于存储
        /// </summary>
        public string WFieldsName
        {
            get
            {
                if (string.IsNullOrEmpty(_WFieldsName))
                    return PCFieldsName;
                return _WFieldsName;
            }
            set
            {
                _WFieldsName = value;
            }
        }
        /// <summary>
        /// App端的字段名称，用于存储
        /// </summary>
        public string AppFieldsName
        {
            get
            {
                if (string.IsNullOrEmpty(_AppFieldsName))
                    return PCFieldsName;
                return _AppFieldsName;
            }
            set
            {
                _AppFieldsName = value;
            }
        }
        public string FiledsText;
        public string DataType;
        public string EditType;
        public string ColumnInitValue;
        public int Length;
        public int Point;
        public bool IsSystem;
        public bool IsMust;
        bool _IsReadonly = false;
        /// <summary>
        /// 是否是只读。如果字段是工业数据总站的且不是工业数据总站的站点则返回true
        /// </summary>
        public bool IsReadonly
        {
            // On sites that are not the industry data master site, fields whose PC name is exactly
            // "IsMust" or "IsHide" (case-sensitive) read as read-only whatever was stored. Add and
            // Update persist this getter's value, so saving such a field from a non-master site
            // writes IsReadOnly as true.
            get
            {
                if (!SitePublicValue.SiteConfig.IsIndustryDataMasterSite)
                {
                    if (this.PCFieldsName == "IsMust" || this.PCFieldsName == "IsHide")
                        return true;
                }
                return _IsReadonly;
            }
            set
            {
                _IsReadonly = value;
            }
        }
        public int DisplayOrder;
        public int Order;
        public bool IsShow;
        /// <summary>
        /// 显示在填写界面中的提示信息
        /// </summary>
        public string PromptText;
        #endregion

        /// <summary>
        /// Builds from an already fetched row and caches it for 120 under the key that Create(long,
        /// string) looks up. The PC name is lowercased, so later lookups by name ignore case.
        /// Create(long[]) calls this for each matched row.
        /// </summary>
        public static Field Create(System.Data.DataRow rowInfo)
        {
            Field field = new Field(rowInfo);
            string fieldCacheKey = string.Concat("Field.", field.TableId, ".", field.PCFieldsName.ToLower());
            CacheData.Set(fieldCacheKey, field, 120);
            return field;
        }
        /// <summary>
        /// Resolves a T_ColumnsConfig entry to its column by joining against both T_TableColumns
        /// and T_VirtualColumns in one union, so the caller need not know which table holds it.
        /// ColumnAliasName is taken from the config row. It returns null when the factory cannot
        /// open, the query throws or nothing matches; only the first row is used, and the result is
        /// not cached.
        /// </summary>
        public static Field CreateByConfigID(long configId)
        {
            DBFactory serviceFactory = DBFactory.Create(false);
            if (!serviceFactory.OpenFactory(false))
                return null;

            DataTable dataTable = null;
            try
            {
                // Real columns get a constant DifferentiateTag of 0 so both halves of the union
                // yield the same column set.
                string sql = string.Concat(
                    @"
                    select * from (
                        select  a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.Id=", configId, @" and a.ColumnId=b.Id
                        union all
                        select a.ColumnAliasName,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.Id=", configId, " and a.ColumnId=b.Id) as a"
                );
                dataTable = serviceFactory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception exception)
            {
                serviceFactory.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return null;
            }
            serviceFactory.CloseFactory(false);

            if (dataTable == null || dataTable.Rows.Count == 0)
                return null;
            return new Field(dataTable.Rows[0]);
        }
        /// <summary>
        /// 单个创建项，包含虚拟类型的创建
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Field Create(long id)
        {
            DataTable dataTableFields = null;
            Field field = new Field();
            DBFactory serviceFactory = DBFactory.Create(false);
            try
            {
                // Ids below 5000 are real columns and 5000 or more are virtual ones, the same
                // split Create(long[]) uses. Any failure or missing row returns a Field with ID 0
                // rather than null, so callers must check ID > 0. Only a found field is cached.
                if (id < 5000)
                {
                    dataTableFields = serviceFactory.Factory.Open("T_TableColumns", new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
                }
                else
                {
                    //虚拟栏目类型
                    dataTableFields = serviceFactory.Factory.Open("T_VirtualColumns", new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
                }
            }
            catch (Exception exception)
            {
                serviceFactory.CloseFactory(false);
                SitePublicFunction.RecordError(exception);
                return field;
            }
            serviceFactory.CloseFactory(false);

            if (dataTableFields == null || dataTableFields.Rows.Count == 0)
            {
                if (dataTableFields != null)
                    dataTableFields.Dispose();
                return field;
            }
            field.Init(dataTableFields.Rows[0]);
            dataTableFields.Dispose();

            string fieldCacheKey = string.Concat("Field.", field.TableId, ".", field.PCFieldsName.ToLower());
            CacheData.Set(fieldCacheKey, field, 120);
            return field;
        }
        /// <summary>
        /// 一次性创建多个类型，返回值顺序与Id参数顺序一致
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static Field[] Create(long[] ids)
        {
            DataTable dataTable1 = null;
            DataTable dataTable2 = null;
            // Each id list is seeded with -1 so the IN clause is never empty, even when every id
            // falls in the other range. For example, ids {12, 5003, 40} give ids1 "-1,12,40" and
            // ids2 "-1,5003". Each table is then queried once in total.
            var sb = new System.Text.StringBuilder("-1");
            for (var i = 0; i < ids.Length; i++)
            {
                if (ids[i] < 5000)
                    sb.Append(",").Append(ids[i]);
            }
            string ids1 = sb.ToString();
            sb = new System.Text.StringBuilder("-1");
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] >= 5000)
                    sb.Append(",").Append(ids[i]);
            }
            string ids2 = sb.ToString();
            sb = null;
            DBFactory serviceFactory = DBFactory.Create(false);
            try
            {
                dataTable1 = serviceFactory.Factory.Open("T_TableColumns", new FieldCollect(QueryFields), "Id in (" + ids1 + ")", string.Empty, 0, 0);
                dataTable2 = serviceFactory.Factory.Open("T_VirtualColumns", new FieldCollect(QueryFields), "Id in (" + ids2 + ")", string.Empty, 0, 0);
            }
            catch (Exception exception)
            {
                // If either query throws, an empty array is returned instead of one sized to ids.
                serviceFactory.CloseFactory(false);
                SitePublicFunction.RecordError(exception);
                return new Field[0];
            }
            serviceFactory.CloseFactory(false);

            var fields = new Field[ids.Length];

            // i0 advances only when a row is found, so results are packed from index 0 in input
            // order. Skipped ids (below 1 or not found) leave nulls at the end rather than at
            // their own position: {12, 0, 40} gives [field 12, field 40, null]. A repeated id
            // yields a separate Field for each occurrence.
            int i0 = 0;
            DataRow[] dataRows = null;
            foreach (long ID in ids)
            {
                if (ID < 1)
                    continue;
                if (ID < 5000)
                    dataRows = dataTable1 == null ? null : dataTable1.Select("Id=" + ID);
                else
                    dataRows = dataTable2 == null ? null : dataTable2.Select("Id=" + ID);
                if (dataRows == null || dataRows.Length == 0)
                    continue;
                fields[i0++] = Create(dataRows[0]);
            }

            // Each Field has already copied its values in Init, so the tables can be cleared and
            // disposed here.
            if (dataTable1 != null)
            {
                dataTable1.Rows.Clear();
                dataTable1.Dispose();
            }
            if (dataTable2 != null)
            {
                dataTable2.Rows.Clear();
                dataTable2.Dispose();
            }
            return fields;
        }
        public static Field Create(long tableId, string field)
        {
            // Served from cache first. The key is lowercased, so "Title" and "title" share an
            // entry. Single quotes are doubled before the name is placed inside the quoted SQL
            // literal.
            string fieldCacheKey = string.Concat("Field.", tableId, ".", field.ToLower());
            Field _field = CacheData.Get<Field>(fieldCacheKey);
            if (_field != null)
                return _field;

            string safeField = field.Replace("'", "''");
            DBFactory serviceFactory = DBFactory.Create(false);
            DataTable dataTableFields = null;
            try
            {
                // SQLite's default collation compares text case-sensitively, so COLLATE NOCASE
                // makes the match ignore case like the lowercased cache key. Other providers rely
                // on their own collation.
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    dataTableFields = serviceFactory.Factory.Open("T_TableColumns", null, "TableId=" + tableId + " and ColumnName='" + safeField + "' COLLATE NOCASE", string.Empty, 0, 0);
                }
                else
                {
                    dataTableFields = serviceFactory.Factory.Open("T_TableColumns", null, "TableId=" + tableId + " and ColumnName='" + safeField + "'", string.Empty, 0, 0);
                }
            }
            catch (Exception exception)
            {
                serviceFactory.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return null;
            }
            serviceFactory.CloseFactory(false);

            // Three outcomes: null when the query throws, a Field with ID -1 when no row matches,
            // otherwise the loaded field, now cached. A miss is not cached, so every lookup of an
            // unknown name queries again.
            if (dataTableFields == null || dataTableFields.Rows.Count == 0)
                return new Field { ID = -1 };
            _field = new Field(dataTableFields.Rows[0]);
            dataTableFields.Dispose();

            CacheData.Set(fieldCacheKey, _field, 120);

            return _field;
        }
        public static Field Create()
        {
            return new Field();
        }

        private Field()
        {
        }
        private Field(DataRow rowInfo)
        {
            Init(rowInfo);
        }
        /// <summary>
        /// Numeric columns parse with defaults (-1 for ids, 0 for lengths and orders) instead of
        /// throwing. Device column names are read only when the row carries those columns;
        /// otherwise they stay empty and fall back to the PC name.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            ID = Shove._Convert.StrToInt(rowInfo["Id"].ToString(), -1);
            TableId = Shove._Convert.StrToInt(rowInfo["TableId"].ToString(), -1);
            this.PCFieldsName = rowInfo["ColumnName"].ToString().Trim();
            if (rowInfo.Table.Columns.Contains("MColumnName"))
                MFieldsName = rowInfo["MColumnName"].ToString().Trim();
            if (rowInfo.Table.Columns.Contains("WeixinColumnName"))
                WFieldsName = rowInfo["WeixinColumnName"].ToString().Trim();
            if (rowInfo.Table.Columns.Contains("AppColumnName"))
                AppFieldsName = rowInfo["AppColumnName"].ToString().Trim();
            // If any device name differs from the PC name, ignoring case, then each device name
            // lacking its prefix becomes prefix plus PC name. Example: PC "Title", mobile "Title",
            // WeChat "WxTitle", APP empty (reads "Title"). WeChat differs, so mobile becomes
            // "M_Title", WeChat "W_Title" and APP "App_Title". A name already prefixed, such as
            // "M_Other", is kept.
            if (!PCFieldsName.Equals(MFieldsName, StringComparison.OrdinalIgnoreCase) || !PCFieldsName.Equals(WFieldsName, StringComparison.OrdinalIgnoreCase) || !PCFieldsName.Equals(AppFieldsName, StringComparison.OrdinalIgnoreCase))
            {
                //如果存储字段与属性名称不一致，修改兼容的字段
                if (!this.MFieldsName.StartsWith("M_"))
                    this.MFieldsName = "M_" + this.PCFieldsName;
                if (!this.WFieldsName.StartsWith("W_"))
                    this.WFieldsName = "W_" + this.PCFieldsName;
                if (!this.AppFieldsName.StartsWith("App_"))
                    this.AppFieldsName = "App_" + this.PCFieldsName;
            }
            // These columns are read without a presence check, so every row passed in must carry
            // them or the indexer throws.
            FiledsText = rowInfo["ColumnAliasName"].ToString().Trim();
            DataType = rowInfo["ColumnType"].ToString();
            EditType = rowInfo["ColumnEditType"].ToString();
            ColumnInitValue = rowInfo["ColumnInitValue"].ToString();
            Length = Shove._Convert.StrToInt(rowInfo["ColumnLength"].ToString(), 0);
            IsSystem = Shove._Convert.StrToBool(rowInfo["isSystem"].ToString(), false);
            IsMust = Shove._Convert.StrToBool(rowInfo["IsMust"].ToString(), false);
            IsReadonly = Shove._Convert.StrToBool(rowInfo["IsReadOnly"].ToString(), false);
            // IsShow defaults to true when the stored value cannot be parsed, unlike the other
            // flags, which default to false.
            IsShow = Shove._Convert.StrToBool(rowInfo["isShow"].ToString(), true);
            DisplayOrder = Shove._Convert.StrToInt(rowInfo["DisplayOrder"].ToString(), 0);
            Order = Shove._Convert.StrToInt(rowInfo["Order"].ToString(), 0);
            Point = Shove._Convert.StrToInt(rowInfo["ColumnRadixPoint"].ToString(), 0);
            if (rowInfo.Table.Columns.Contains("PromptText"))
                this.PromptText = rowInfo["PromptText"].ToString();
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            // On success, the new row's id returned by Insert becomes ID, so the same object then
            // passes VerifyUpdate and VerifyDelete. Device names are written through their
            // getters, so unset ones are stored as the PC name.
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
                return false;
            DBFactory serviceFactory = DBFactory.Create(false);
            try
            {
                this.ID = (int)serviceFactory.Factory.Insert("T_TableColumns",
                    new FieldCollect(new string[] { "TableId", "ColumnName", "ColumnAliasName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Order", "MColumnName", "WeixinColumnName", "AppColumnName", "PromptText" }),
                    new FieldValueCollect(new object[] { TableId, PCFieldsName, FiledsText, DataType, Length, Point, ColumnInitValue, EditType, IsSystem, IsShow, IsMust, IsReadonly, DisplayOrder, Order, MFieldsName, WFieldsName, AppFieldsName, PromptText }));
            }
            catch (Exception ex)
            {
                serviceFactory.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            serviceFactory.CloseFactory(false);

            return true;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            // Matched by ID, only metadata is rewritten. ColumnName and the three device column
            // names are not in the update list, so changing those names on this object leaves the
            // stored names as they were.
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
                return false;
            DBFactory serviceFactory = DBFactory.Create(false);
            try
            {
                serviceFactory.Factory.Update("T_TableColumns",
                    new FieldCollect(new string[] { "TableId", "ColumnAliasName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Order", "PromptText" }),
                    new FieldValueCollect(new object[] { TableId, FiledsText, DataType, Length, Point, ColumnInitValue, EditType, IsSystem, IsShow, IsMust, IsReadonly, DisplayOrder, Order, PromptText }),
                    "Id=" + ID);
            }
            catch (Exception ex)
            {
                serviceFactory.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            serviceFactory.CloseFactory(false);

            return true;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool Delete(out string erMsg)
        {
            // Deletes by ID from T_TableColumns only, after VerifyDelete confirms ID is at least
            // 1.
            erMsg = string.Empty;
            if (!VerifyDelete(out erMsg))
                return false;
            DBFactory serviceFactory = DBFactory.Create(false);
            try
            {
                serviceFactory.Factory.Delete("T_TableColumns",
                    "Id=" + ID);
            }
            catch (Exception ex)
            {
                serviceFactory.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            serviceFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 验“添加”的相关数据
        /// </summary>
        /// <returns></returns>
        public bool VerifyAdd(out string erMsg)
        {
            // Rejects objects with a positive ID, so only unsaved fields can be added: ID 0 from
            // Create() or -1 from a failed name lookup. Because device names fall back to the PC
            // name, the name check fails whenever PCFieldsName is empty.
            erMsg = string.Empty;
            if (this.ID > 0)
            {
                erMsg = "当前字段数据不能作此操作";
                return false;
            }
            if (this.TableId < 1)
            {
                erMsg = "无效的TableId";
                return false;
            }
            if (string.IsNullOrEmpty(PCFieldsName) || string.IsNullOrEmpty(MFieldsName) || string.IsNullOrEmpty(WFieldsName) || string.IsNullOrEmpty(AppFieldsName))
            {
                erMsg = "字段名称存在问题";
                return false;
            }
            if (string.IsNullOrEmpty(FiledsText))
            {
                erMsg = "字段显示名称存在问题";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验“修改”的相关数据
        /// </summary>
        /// <returns></returns>
        public bool VerifyUpdate(out string erMsg)
        {
            // Same checks as VerifyAdd, except that ID must already be 1 or more.
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                erMsg = "无效的ID";
                return false;
            }
            if (this.TableId < 1)
            {
                erMsg = "无效的TableId";
                return false;
            }
            if (string.IsNullOrEmpty(PCFieldsName) || string.IsNullOrEmpty(MFieldsName) || string.IsNullOrEmpty(WFieldsName) || string.IsNullOrEmpty(AppFieldsName))
            {
                erMsg = "字段名称存在问题";
                return false;
            }
            if (string.IsNullOrEmpty(FiledsText))
            {
                erMsg = "字段显示名称存在问题";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验“删除”的相关数据
        /// </summary>
        /// <returns></returns>
        public bool VerifyDelete(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                erMsg = "无效的ID";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 转换数据类型
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object ConvertData(string data)
        {
            // Unanchored, case-insensitive patterns are tried in order, and the order matters:
            // "bigint" also contains "int", so the long test must come first. Thus "bigint" gives
            // a long, "int" an int and "decimal(18,2)" a double. Unparsable input becomes 0 or
            // false, or takes the current time (yyyy-MM-dd HH:mm:ss) as the fallback. A type
            // matching no pattern returns the string unchanged.
            if (System.Text.RegularExpressions.Regex.IsMatch(this.DataType, "float|double|decimal", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return Shove._Convert.StrToDouble(data, 0);
            else if (System.Text.RegularExpressions.Regex.IsMatch(this.DataType, "long|bigint", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return Shove._Convert.StrToLong(data, 0);
            else if (System.Text.RegularExpressions.Regex.IsMatch(this.DataType, "int|integer", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return Shove._Convert.StrToInt(data, 0);
            else if (System.Text.RegularExpressions.Regex.IsMatch(this.DataType, "bool|boolean|bit", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return Shove._Convert.StrToBool(data, false);
            else if (System.Text.RegularExpressions.Regex.IsMatch(this.DataType, "datetime|timestamp", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return Shove._Convert.StrToDateTime(data, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            else
                return data;
        }
    }
}
