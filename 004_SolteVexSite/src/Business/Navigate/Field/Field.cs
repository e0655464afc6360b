/*
 * Maps a column-definition row, from either the real column table T_TableColumns or the virtual
 * column table T_VirtualColumns, into a Field that carries one column name per device type. It
 * also persists, validates and queries those definitions. Loading goes through Init, which derives
 * prefixed device names whenever they differ from the PC name. The static Create overloads feed
 * rows to Init and store results in CacheData under "Field.{TableId}.{lowercase PC name}", a key
 * that Create(tableId, field) reads first. Add, Update and Delete each run their Verify method
 * before opening a DBFactory. ConvertData and BuildSearchCondition both pick their behavior by
 * matching keywords in DataType.
 */
using System;
using System.Data;
using System.Text;
using Shove;
using Shove.DatabaseFactory;
using System.Text.RegularExpressions;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// 系统内部使用的字段数据对象
    /// 此对象中封装了普通字段和虚拟字段的数据结构
    /// 注意：该对象中已经对字段名称进行特殊处理，所以，不可以将该对象用于使用数据库表字段一一对应的操作
    /// </summary>
    public class Field
    {
        #region 查询字段
        /// <summary>
        /// Select list over T_ColumnsConfig aliased a and the column table aliased b; it matches
        /// the column lists of the CreateByConfigID queries apart from their DifferentiateTag
        /// column, so rows produced with it carry every column Init reads.
        /// </summary>
        public const string InfoField = "a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText";

        #endregion

        /// <summary>
        /// Row Id of the column definition: 0 on a Field from the private constructor, -1 from a
        /// Create(tableId, field) lookup that found nothing; it must be at most 0 for Add and above
        /// 0 for Update or Delete.
        /// </summary>
        public  int ID;
        public int TableId;
        /// <summary>
        /// Display name read from ColumnAliasName; Add and Update both reject an empty value.
        /// </summary>
        public string FiledsText;
        /// <summary>
        /// PC端字段名称
        /// </summary>
        public string PCFieldsName = string.Empty;
        /// <summary>
        /// Backing stores for the device names; while one is empty, its property returns
        /// PCFieldsName instead.
        /// </summary>
        private string _MFieldsName = string.Empty;
        private string _WFieldsName = string.Empty;
        private string _AppFieldsName = string.Empty;
        /// <summary>
        /// 获取设备类型可用的字段名称
        /// 注意，此处使用当前页面可访问设备类型来判断是否可以使用对应的字段
        /// </summary>
        public string FieldsName
        {
            get
            {
                // CurrentVisitDevice selects the name: 1 gives the PC name, 2 the mobile name, 3
                // the WeChat name, 4 the SDK name, and any other value falls back to the PC name.
                // Because the device getters also fall back to the PC name, an unset device name
                // yields the PC name here too.
                switch (SolteVex.Site.Cache.CachePage.CurrentVisitDevice)
                {
                    case 1:
                            return this.PCFieldsName;

                    case 2:
                            return this.MFieldsName;

                    case 3:
                            return this.WFieldsName;

                    case 4:
                        return this.AppFieldsName;

                    default:
                        return this.PCFieldsName;
                }
            }
        }
        /// <summary>
        /// 移动端字段名称
        /// </summary>
        public string MFieldsName
        {
            get
            {
                // A null or empty stored value falls back to the PC name, so this getter, like the
                // WeChat and SDK ones below, returns empty only when PCFieldsName is empty as
                // well.
                if (string.IsNullOrEmpty(_MFieldsName)) return this.PCFieldsName;
                return _MFieldsName;
            }
            set { _MFieldsName = value; }
        }
        /// <summary>
        /// 微信端字段名称
        /// </summary>
        public string WFieldsName
        {
            get
            {
                if (string.IsNullOrEmpty(_WFieldsName)) return this.PCFieldsName;
                return _WFieldsName;
            }
            set { _WFieldsName = value; }
        }
        /// <summary>
        /// SDK端字段名称
        /// </summary>
        public string AppFieldsName
        {
            get
            {
                if (string.IsNullOrEmpty(_AppFieldsName)) return this.PCFieldsName;
                return _AppFieldsName;
            }
            set { _AppFieldsName = value; }
        }
        /// <summary>
        /// Database column type text; ConvertData and BuildSearchCondition match keywords in it
        /// with Regex.IsMatch, so it must be non-null before either is called.
        /// </summary>
        public string DataType;
        public string EditType;
        public string ColumnInitValue;
        /// <summary>
        /// Length comes from ColumnLength and Point from ColumnRadixPoint, both 0 when the stored
        /// text does not parse.
        /// </summary>
        public int Length;
        public int Point;
        public bool IsSystem;
        public bool IsMust;
        public bool IsReadonly
        {
            get
            {
                // On any site that is not the industry data master site, fields whose PC name is
                // exactly IsMust or IsHide (case-sensitive comparison) report read-only whatever
                // flag was stored; otherwise the stored flag is returned.
                if (!SitePublicValue.SiteConfig.IsIndustryDataMasterSite)
                {
                    if (this.PCFieldsName == "IsMust" || this.PCFieldsName == "IsHide") return true;
                }
                return _IsReadonly;
            }
            set
            {
                _IsReadonly = value;
            }
        }
        private bool _IsReadonly = false;
        public int DisplayOrder = 0;
        public int Order = 0;
        public bool IsShow;
		public string PromptText;
        /// <summary>
        /// 在良性设备函数环境下使用加载字段信息
        /// 注意默认加载PC字段
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static Field Create(DataRow rowInfo)
        {
            // Builds through Init, then caches under the same key format Create(tableId, field)
            // looks up, with the PC name lowercased; 1200 * 87 = 104400 is passed as the cache
            // lifetime argument.
            Field _field = new Field(rowInfo);
            string key = "Field."+_field.TableId+"."+_field.PCFieldsName.ToLower();
            CacheData.Set(key, _field, 1200 * 87);
            return _field;
        }

        private Field() { }
        private Field(DataRow rowInfo)
        {
            Init(rowInfo);
        }
        /// <summary>
        /// 初始化字段的查询数据
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // Unparsable Id or TableId become -1, which later makes Update and Delete fail on ID
            // and Add and Update fail on TableId.
            this.ID = _Convert.StrToInt(rowInfo["Id"].ToString(), -1);
            this.TableId = _Convert.StrToInt(rowInfo["TableId"].ToString(), -1);
            this.PCFieldsName = rowInfo["ColumnName"].ToString().Trim();
            // The device name columns and PromptText are optional: rows from a query without them
            // leave the backing stores empty, so the getters fall back to the PC name.
            if (rowInfo.Table.Columns.Contains("MColumnName")) this.MFieldsName = rowInfo["MColumnName"].ToString().Trim();
            if (rowInfo.Table.Columns.Contains("WeixinColumnName")) this.WFieldsName = rowInfo["WeixinColumnName"].ToString().Trim();
            if (rowInfo.Table.Columns.Contains("AppColumnName")) this.AppFieldsName = rowInfo["AppColumnName"].ToString().Trim();
            //如果手机端、微信端或SDK端的字段名称和PC端不一样，那么字段要进行处理
            if (!this.PCFieldsName.Equals(this.MFieldsName, StringComparison.OrdinalIgnoreCase)
                || !this.PCFieldsName.Equals(this.WFieldsName, StringComparison.OrdinalIgnoreCase)
                || !this.PCFieldsName.Equals(this.AppFieldsName, StringComparison.OrdinalIgnoreCase))
            {
                // Example: PC name Title, MColumnName empty, WeixinColumnName W_Title,
                // AppColumnName empty; the WeChat name differs, so this block runs, the mobile
                // name (falling back to Title) becomes M_Title, W_Title is kept and the SDK name
                // becomes App_Title. When all three equal the PC name ignoring case, no prefixes
                // are added. Prefix checks are case-sensitive, and a name lacking its prefix is
                // replaced by prefix plus the PC name, not prefix plus its own value.
                if (!this.MFieldsName.StartsWith("M_")) this.MFieldsName = "M_" + PCFieldsName;
                if (!this.WFieldsName.StartsWith("W_")) this.WFieldsName = "W_" + PCFieldsName;
                if (!this.AppFieldsName.StartsWith("App_")) this.AppFieldsName = "App_" + PCFieldsName;
            }
            // ColumnAliasName, ColumnType, ColumnEditType, ColumnInitValue and the flag and order
            // columns are required; a row without any of them throws when indexed.
            this.FiledsText = rowInfo["ColumnAliasName"].ToString().Trim();
            this.DataType = rowInfo["ColumnType"].ToString();
            this.EditType = rowInfo["ColumnEditType"].ToString();
            this.ColumnInitValue = rowInfo["ColumnInitValue"].ToString();
            this.Length = _Convert.StrToInt(rowInfo["ColumnLength"].ToString(), 0);
            // Flags default to false except IsShow, which defaults to true when unparsable.
            // Setting IsReadonly stores the raw flag; the getter's override applies only on read.
            this.IsSystem = _Convert.StrToBool(rowInfo["isSystem"].ToString(), false);
            this.IsMust = _Convert.StrToBool(rowInfo["IsMust"].ToString(), false);
            this.IsReadonly = _Convert.StrToBool(rowInfo["IsReadOnly"].ToString(), false);
            this.IsShow = _Convert.StrToBool(rowInfo["isShow"].ToString(), true);
            this.DisplayOrder = _Convert.StrToInt(rowInfo["DisplayOrder"].ToString(), 0);
            this.Order = _Convert.StrToInt(rowInfo["Order"].ToString(), 0);
            this.Point = _Convert.StrToInt(rowInfo["ColumnRadixPoint"].ToString(), 0);
				if (rowInfo.Table.Columns.Contains("PromptText"))
					this.PromptText = rowInfo["PromptText"].ToString();
        }
        /// <summary>
        /// 添加一个字段设置
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before any database connection is opened, so an invalid object
            // returns false with the message from VerifyAdd.
            if (!this.VerifyAdd(out erMsg)) return false;
            DBFactory _df = DBFactory.Create(false);
            try
            {
                // The new row Id returned by Insert is stored back into ID, after which VerifyAdd
                // refuses a second Add on the same object. All four device names are written, so
                // the fallback and prefixed values from the getters are what gets persisted.
                this.ID = (int)_df.Factory.Insert("T_TableColumns", new Factory.FieldCollect("TableId", "ColumnName", "ColumnAliasName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Order", "MColumnName", "WeixinColumnName", "AppColumnName", "PromptText"), new Factory.FieldValueCollect(this.TableId, this.PCFieldsName, this.FiledsText, this.DataType, this.Length, this.Point, this.ColumnInitValue, this.EditType, this.IsSystem, this.IsShow, this.IsMust, this.IsReadonly, this.DisplayOrder, this.Order, this.MFieldsName, this.WFieldsName, this.AppFieldsName, this.PromptText));
            }
            catch (Exception e)
            {
                // Every exception closes the factory with true, records the error and returns
                // false with the exception message; the success path closes it with false.
                _df.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            _df.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 更新一个字段设置
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // The column-name columns are not part of this update, so the PC and device names stay
            // as they were inserted.
            if (!this.VerifyUpdate(out erMsg)) return false;
            DBFactory _df = DBFactory.Create(false);
            try
            {
                //注意字段不能设置显示名称
                _df.Factory.Update("T_TableColumns", new Factory.FieldCollect("TableId", "ColumnAliasName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Order", "PromptText"), new Factory.FieldValueCollect(this.TableId, this.FiledsText, this.DataType, this.Length, this.Point, this.ColumnInitValue, this.EditType, this.IsSystem, this.IsShow, this.IsMust, this.IsReadonly, this.DisplayOrder, this.Order, this.PromptText), "Id=" + this.ID);
            }
            catch (Exception e)
            {
                _df.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            _df.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 删除一个字段
        /// </summary>
        /// <returns></returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyDelete(out erMsg)) return false;
            DBFactory _df = DBFactory.Create(false);
            try
            {
                // Deletes by ID alone, guarded only by VerifyDelete's positive-ID check; cache
                // entries made by the Create overloads are not touched here.
                _df.Factory.Delete("T_TableColumns", "Id=" + this.ID);
            }
            catch (Exception e)
            {
                _df.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            _df.CloseFactory(false);
            return true;
        }
        public bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // An object already holding a positive ID is treated as stored and refused.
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
            // Because the device getters fall back to the PC name, this check fails exactly when
            // PCFieldsName is empty.
            if (string.IsNullOrEmpty(this.PCFieldsName) || string.IsNullOrEmpty(this.MFieldsName) || string.IsNullOrEmpty(this.WFieldsName) || string.IsNullOrEmpty(this.AppFieldsName))
            {
                erMsg = "字段名称存在问题";
                return false;
            }
            if (string.IsNullOrEmpty(this.FiledsText))
            {
                erMsg = "字段显示名称存在问题";
                return false;
            }
            return true;
        }
        public bool VerifyUpdate(out string erMsg)
        {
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
            if (string.IsNullOrEmpty(this.PCFieldsName) || string.IsNullOrEmpty(this.MFieldsName) || string.IsNullOrEmpty(this.WFieldsName) || string.IsNullOrEmpty(this.AppFieldsName))
            {
                erMsg = "字段名称存在问题";
                return false;
            }
            if (string.IsNullOrEmpty(this.FiledsText))
            {
                erMsg = "字段显示名称存在问题";
                return false;
            }
            return true;
        }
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
        /// 把字符串转换为当前字段要求的数据类型
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object ConvertData(string data)
        {
            // Branch order matters because the patterns match substrings: decimal(18,2) hits the
            // first branch, int or smallint the second, and bigint is kept out of the int branch
            // and reaches the long branch. Unparsable input becomes 0, false or the current time;
            // types matching no keyword, such as nvarchar, return the string unchanged.
            if (Regex.IsMatch(DataType, "float|double|decimal", RegexOptions.IgnoreCase))
            {
                return _Convert.StrToDouble(data, 0);
            }
            else if (Regex.IsMatch(DataType, "int|integer", RegexOptions.IgnoreCase) && !Regex.IsMatch(DataType, "bigint", RegexOptions.IgnoreCase))
            {
                return _Convert.StrToInt(data, 0);
            }
            else if (Regex.IsMatch(DataType, "long|bigint", RegexOptions.IgnoreCase))
            {
                return _Convert.StrToLong(data, 0);
            }
            else if (Regex.IsMatch(DataType, "bool|boolean|bit", RegexOptions.IgnoreCase))
            {
                return _Convert.StrToBool(data, false);
            }
            else if (Regex.IsMatch(DataType, "datetime|timestamp", RegexOptions.IgnoreCase))
            {
                // The fallback is the current time formatted as yyyy-MM-dd HH:mm:ss.
                return _Convert.StrToDateTime(data, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return data;
        }
        /// <summary>
        /// 通过数据类型,解析字段的搜索条件
        /// </summary>
        /// <param name="searchValue"></param>
        /// <returns></returns>
        public string BuildSearchCondition(string searchValue)
        {
            // Always compares against the PC column name in brackets, whatever device is current.
            // Numbers are rendered with the invariant culture, so DataType decimal and searchValue
            // 2.5 give [Price]=2.5 with a dot. Unlike ConvertData, the int branch here also
            // catches bigint, which produces the same long-based text.
            if (Regex.IsMatch(DataType, "float|double|decimal", RegexOptions.IgnoreCase))
            {
                return "["+this.PCFieldsName+"]=" + _Convert.StrToDouble(searchValue, 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (Regex.IsMatch(DataType, "int|integer", RegexOptions.IgnoreCase))
            {
                return "[" + this.PCFieldsName + "]=" + _Convert.StrToLong(searchValue, 0);
            }
            else if (Regex.IsMatch(DataType, "long|bigint", RegexOptions.IgnoreCase))
            {
                return "[" + this.PCFieldsName + "]=" + _Convert.StrToLong(searchValue, 0);
            }
            else if (Regex.IsMatch(DataType, "bool|boolean|bit", RegexOptions.IgnoreCase))
            {
                // Boolean-like types produce a bare predicate: [IsHide] for true, not [IsHide] for
                // false or unparsable input.
                return (_Convert.StrToBool(searchValue, false)==false)?"not ["+this.PCFieldsName+"]":"["+this.PCFieldsName+"]";
            }
            else if (Regex.IsMatch(DataType, "datetime|timestamp", RegexOptions.IgnoreCase))
            {
                // Dates are normalized through FormatDateTimeToString and quoted; unparsable input
                // compares against the current time.
                return "[" + this.PCFieldsName + "]='" + SitePublicFunction.FormatDateTimeToString(_Convert.StrToDateTime(searchValue, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))) + "'";
            }
            else
            {
                // Fallback substring match; single quotes are doubled, so O'Neil yields [Name]
                // like '%O''Neil%', and null searches as '%%', which matches every non-null value.
                return "[" + this.PCFieldsName + "] like '%" + (searchValue ?? string.Empty).Replace("'", "''") + "%'";
            }
        }

        #region 静态方法集
        /// <summary>
        /// Resolves one config entry by joining T_ColumnsConfig to both column tables; real columns
        /// are tagged DifferentiateTag 0, and virtual ones carry their own tag. Only the first row
        /// is used, the result is not cached, and null comes back both on query failure and when
        /// nothing matches.
        /// </summary>
        public static Field CreateByConfigID(long configID)
        {
			DBFactory _df = DBFactory.Create(false);
			DataTable _dataTable = null;
			try
			{
                _dataTable = _df.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select * from (
                        select  a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.Id=" + configID + @" and a.ColumnId=b.Id
                        union all
                        select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.Id=" + configID + @" and a.ColumnId=b.Id) as a"));
			}
			catch (Exception ero)
			{
				_df.CloseFactory(true);
				SitePublicFunction.RecordError(ero);
				return null;
			}
			_df.CloseFactory(false);
			if (_dataTable == null || _dataTable.Rows.Count == 0) return null;
			Field _fileld1 = new Field(_dataTable.Rows[0]);
			_dataTable.Dispose();
			return _fileld1;
        }

        /// <summary>
        /// Same join for many ids at once. The result has configIDS.Length slots filled from the
        /// front in input order; ids below 1 or with no row are skipped, so trailing slots stay
        /// null. Example: ids {7, 0, 9} with no row for 9 give [field for 7, null, null]. Unlike
        /// the single-id overload, each row goes through Create(DataRow) and is cached.
        /// </summary>
        public static Field[] CreateByConfigID(long[] configIDS)
        {
            StringBuilder _sb = new StringBuilder();
            foreach (long _id in configIDS)
            {
                _sb.Append(",").Append(_id);
            }
            string _condition = _sb.ToString().TrimStart(',');
            DataTable _dataTable = null;
            DBFactory _df = DBFactory.Create(false);
            try
            {
                _dataTable = _df.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select * from (
                        select  a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,0 as DifferentiateTag 
                        from T_ColumnsConfig a,T_TableColumns b 
                        where a.Id in (" + _condition + @") and a.ColumnId=b.Id
                        union all
                        select a.ColumnAliasName,a.Id as ConfigID,b.Id,b.TableId,b.ColumnName,b.ColumnName as PcColumnName,b.MColumnName,b.WeixinColumnName,b.AppColumnName,b.ColumnType,b.ColumnLength,b.ColumnRadixPoint,b.ColumnInitValue,b.ColumnEditType,b.isSystem,b.isShow,b.IsMust,b.IsReadOnly,b.DisplayOrder,b.Description,b.[Order],b.PromptText,b.DifferentiateTag
                        from T_ColumnsConfig a,T_VirtualColumns b 
                        where a.Id in (" + _condition + @") and a.ColumnId=b.Id) as a"));
            }
            catch (Exception ero)
            {
                _df.CloseFactory(true);
                SitePublicFunction.RecordError(ero);
                return new Field[0];
            }
            _df.CloseFactory(false);
            if (_dataTable == null || _dataTable.Rows.Count == 0) return new Field[0];
            Field[] _fields = new Field[configIDS.Length];
            int i = 0;
            DataRow[] _rows = null;
            foreach (long _id in configIDS)
            {
                if (_id < 1) continue;
                // ConfigID is the alias of T_ColumnsConfig.Id, so this picks the row for this
                // config entry; with several matches the first is kept.
                _rows = _dataTable.Select("ConfigID=" + _id.ToString());
                if (_rows.Length == 0) continue;
                _fields[i++] = Field.Create(_rows[0]);
            }
            _dataTable.Rows.Clear();
            _dataTable.Dispose();
            return _fields;
        }

        /// <summary>
        /// 根据字段ID获取指定的字段
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Field Create(long id)
        {
            DataTable _dataTable = null;
            Field _field = new Field();
            DBFactory _df = DBFactory.Create(false);
            try
            {
                // Ids below 5000 are read from T_TableColumns and the rest from T_VirtualColumns,
                // using QueryFields. On a query error or a missing row, the Field from the private
                // constructor is returned with ID 0 rather than null, so callers test ID; a loaded
                // field is cached as in Create(DataRow).
                if (id<5000)
                {
                    _dataTable = _df.Factory.Open("T_TableColumns", new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
                }
                else
                {
                    _dataTable = _df.Factory.Open("T_VirtualColumns", new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
                }
            }
            catch (Exception ero)
            {
                _df.CloseFactory(false);
                SitePublicFunction.RecordError(ero);
                return _field;
            }
            _df.CloseFactory(false);
            if (_dataTable == null || _dataTable.Rows.Count == 0)
            {
                if (_dataTable != null) _dataTable.Dispose();
                return _field;
            }
            _field.Init(_dataTable.Rows[0]);
            _dataTable.Dispose();
            string key = "Field." + _field.TableId + "." + _field.PCFieldsName.ToLower();
            CacheData.Set(key, _field, 1200 * 87);
            return _field;
        }
        /// <summary>
        /// 从表中读取指定的多个字段
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static Field[] Create(long[] ids)
        {
            DataTable _dataTable = null;
            DataTable _dataTable2 = null;
            // Ids are split at 5000 into two in-lists, each seeded with -1 so neither list is
            // empty. Example: ids {12, 5003, 0} give -1,12,0 for T_TableColumns and -1,5003 for
            // T_VirtualColumns; 0 reaches the first query but is skipped when results are built.
            StringBuilder _sb = new StringBuilder("-1");
            foreach (long _id in ids)
            {
                if (_id < 5000) _sb.Append(",").Append(_id);
            }
            string _condition = _sb.ToString();
            _sb = new StringBuilder("-1");
            foreach (long _id in ids)
            {
                if (_id >= 5000) _sb.Append(",").Append(_id);
            }
            string _condition2 = _sb.ToString();
            _sb = null;

            DBFactory _df = DBFactory.Create(false);
            try
            {
                _dataTable = _df.Factory.Open("T_TableColumns", new Factory.FieldCollect(QueryFields), "Id in (" + _condition + ")", string.Empty, 0, 0);
                _dataTable2 = _df.Factory.Open("T_VirtualColumns", new Factory.FieldCollect(QueryFields), "Id in (" + _condition2 + ")", string.Empty, 0, 0);
            }
            catch (Exception ero)
            {
                _df.CloseFactory(false);
                SitePublicFunction.RecordError(ero);
                return new Field[0];
            }
            _df.CloseFactory(false);
            // Same compact fill as CreateByConfigID(long[]): matched fields are packed from the
            // front in input order, leftover slots are null, and each found row is cached through
            // Create(DataRow).
            Field[] _fields = new Field[ids.Length];
            int i = 0;
            DataRow[] _rows = null;
            foreach (long _id in ids)
            {
                if (_id < 1) continue;
                if (_id < 5000) _rows = _dataTable == null ? null : _dataTable.Select("Id=" + _id.ToString());
                else _rows = _dataTable2 == null ? null : _dataTable2.Select("Id=" + _id.ToString());
                if (_rows == null || _rows.Length == 0) continue;
                _fields[i++] = Field.Create(_rows[0]);
            }
            if (_dataTable != null)
            {
                _dataTable.Rows.Clear();
                _dataTable.Dispose();
            }
            if (_dataTable2 != null)
            {
                _dataTable2.Rows.Clear();
                _dataTable2.Dispose();
            }
            return _fields;
        }
        /// <summary>
        /// 使用TableId和Field名称自动查找一个字段
        /// </summary>
        /// <param name="tableId"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static Field Create(long tableId, string field)
        {
            // The cache is checked first with the tableId and the lowercased name, and a hit skips
            // the database; field must be non-null, since ToLower is called on it.
            string key = "Field." + tableId + "." + field.ToLower();
            Field _filed = CacheData.Get<Field>(key);
            if (_filed != null) return _filed;
            DataTable _dataTable = null;
            DBFactory _df = DBFactory.Create(false);
            // Single quotes are doubled before the name is embedded in the SQL string literal.
            string _safeField = field.Replace("'", "''");
            try
            {
                // On sqlite, COLLATE NOCASE makes the name match case-insensitively, in line with
                // the lowercased cache key; other providers use the database's own collation.
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    _dataTable = _df.Factory.Open("T_TableColumns", null, "TableId=" + tableId + " and ColumnName='" + _safeField + "' COLLATE NOCASE", string.Empty, 0, 0);
                }
                else
                {
                    _dataTable = _df.Factory.Open("T_TableColumns", null, "TableId=" + tableId + " and ColumnName='" + _safeField + "'", string.Empty, 0, 0);
                }
            }
            catch (Exception ero)
            {
                _df.CloseFactory(true);
                SitePublicFunction.RecordError(ero);
                return null;
            }
            _df.CloseFactory(false);
            // Not found gives a Field with ID -1 that is not cached, so a later call queries
            // again; a query error gives null instead.
            if (_dataTable == null || _dataTable.Rows.Count == 0) return new Field() { ID = -1 };
            _filed = new Field(_dataTable.Rows[0]);
            _dataTable.Dispose();
            CacheData.Set(key, _filed, 1200 * 87);
            return _filed;
        }
        /// <summary>
        /// 单纯的生成一个字段对象
        /// </summary>
        /// <returns></returns>
        public static Field Create()
        {
            // Empty Field with ID 0, to be filled in and passed to Add.
            return new Field();
        }
        /// <summary>
        /// Column list for the Open calls in Create(long) and Create(long[]); it covers every
        /// column Init reads, with ColumnAliasName taken from the column table itself rather than
        /// from T_ColumnsConfig.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "ColumnAliasName", "TableId", "ColumnName","ColumnName", "MColumnName", "WeixinColumnName", "AppColumnName", "ColumnType", "ColumnLength", "ColumnRadixPoint", "ColumnInitValue", "ColumnEditType", "isSystem", "isShow", "IsMust", "IsReadOnly", "DisplayOrder", "Description", "Order", "PromptText" };
        #endregion
    }
}
