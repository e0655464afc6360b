/*
 * Turns rows of the T_Tables table (Id, Name, AliasName) into Table objects and keeps them in a
 * static cache keyed by Id. Each Create overload checks the cache first and only then builds
 * objects through the constructors, which query the database and call Init. The batch overload
 * instead fetches all uncached ids in one IN query and builds objects straight from the returned
 * rows. Objects whose ID is below 1 after loading are returned by the single-id and by-name
 * overloads but never cached, so those lookups reach the database again next time. GetViewName
 * derives a per-device view name from the table's id, name and navigation type.
 */
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SolteVex.Site.Business.Navigate.Base {
    public class Table : SolteVex.Site.Service.Base.Service {
        #region 字段

        /// <summary>
        /// Shared by every caller in the process; each read or write of it in the Create methods
        /// happens under a lock on the dictionary itself.
        /// </summary>
        private static Dictionary<long, Table> _Tables = new Dictionary<long, Table>();

        #region 默认查询

        /// <summary>
        /// Column list used by every query in this class; Init reads Id, Name and AliasName by
        /// name, so removing one of these makes Init throw.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id",
                                                                "Name",
                                                                "AliasName" };

        #endregion

        #endregion

        #region 构造函数

        /// <summary>
        /// Loads one row by numeric id. A non-positive id, a factory that fails to open, a query
        /// exception (logged) or an empty result all return before Init, leaving the object
        /// unfilled.
        /// </summary>
        protected Table(long id) {
            TableName = "T_Tables";

            if ( id <= 0 )
                return;

            if ( !OpenFactory(false) )
                return;

            DataTable tableInfo = null;

            try {
                tableInfo = Factory.Open ( TableName,
                                           new FieldCollect ( QueryFields ),
                                          "Id=" + id,
                                           string.Empty,
                                           0,
                                           0 );
            }
            catch ( Exception e ) {
                CloseFactory ( true );

                SitePublicFunction.RecordError ( e );
                return;
            }

            CloseFactory ( false );

            // An empty result is disposed and dropped, so Name and AliasName stay unset.
            if ( tableInfo == null || tableInfo.Rows.Count == 0 ) {
                if ( tableInfo != null )
                    tableInfo.Dispose ( );

                return;
            }

            Init ( tableInfo.Rows[0] );

            tableInfo.Dispose ( );
            Init ( tableInfo.Rows[0] );
        }

        /// <summary>
        /// Loads one row by exact table name and follows the same early-return rules as the id
        /// constructor.
        /// </summary>
        protected Table(string tableName) {
            TableName = "T_Tables";

            if (string.IsNullOrEmpty(tableName))
                return;

            if (!OpenFactory(false))
                return;

            DataTable tableInfo = null;
            // Single quotes are doubled so the name can sit inside a SQL string literal, e.g. a'b
            // becomes a''b.
            string safeTableName = tableName.Replace("'", "''");

            try {
                // Under SQLite, COLLATE NOCASE makes the match case-insensitive, in line with the
                // OrdinalIgnoreCase cache scan in Create(string); other providers use the column's
                // own collation.
                if (SitePublicValue.DataProvider == "sqlite") {
                    tableInfo = Factory.Open(TableName,
                                             new FieldCollect(QueryFields),
                                             "[Name]='" + safeTableName + "' COLLATE NOCASE",
                                             string.Empty,
                                             0,
                                             0);
                } else {
                    tableInfo = Factory.Open(TableName,
                                             new FieldCollect(QueryFields),
                                             "[Name]='" + safeTableName + "'",
                                             string.Empty,
                                             0,
                                             0);
                }
            }
            catch ( Exception e ) {
                CloseFactory ( true );

                SitePublicFunction.RecordError ( e );
                return;
            }

            CloseFactory(false);

            if (tableInfo == null || tableInfo.Rows.Count == 0) {
                if (tableInfo != null)
                    tableInfo.Dispose();

                return;
            }

            Init ( tableInfo.Rows[0] );

            tableInfo.Dispose ( );
        }

        /// <summary>
        /// Builds from an already fetched row with no database access; the batch Create uses this.
        /// </summary>
        protected Table(DataRow rowInfo) {
            Init(rowInfo);
        }

        #endregion

        #region 对象创建

        /// <summary>
        /// 对象创建
        /// </summary>    
        public static Table Create(long id) {
            // The lock covers lookup, construction and Add, so two threads asking for the same id
            // cannot both reach Add, which throws on a duplicate key.
            lock (_Tables) {
                Table objTable = null;

                if (_Tables.TryGetValue(id, out objTable))
                    return objTable;

                objTable = new Table(id);

                // Not-found results stay out of the cache, so a row added later can still be
                // loaded.
                if (objTable.ID < 1)
                    return objTable;

                _Tables.Add(id, objTable);

                return objTable;
            }
        }

        /// <summary>
        /// 对象创建
        /// </summary>    
        public static List<Table> Create(long[] ids) {
            // Returns cached tables first, in input order, then the fetched ones in the order the
            // database returns them, so the result does not follow the order of ids.
            List<Table> tables = new List<Table> ( );

            if ( ids == null || ids.Length == 0 )
                return tables;

            // Seeding with -1 keeps the IN list valid even when every id is cached; e.g. ids {3,5}
            // with 3 cached gives "Id in (-1,5)".
            StringBuilder sIDs = new StringBuilder ( "-1" );

            foreach ( long id in ids ) {
                // An id repeated in the input and already cached is added once per occurrence; an
                // uncached repeat is listed twice but comes back as one row.
                lock (_Tables) if ( _Tables.ContainsKey(id) ) {
                    tables.Add ( _Tables[id] );
                    continue;
                }

                sIDs.Append(",").Append(id);
            }

            DBFactory objFactory = DBFactory.Create(false);
            DataTable tabletables = null;

            try {
                tabletables = objFactory.Factory.Open ( "T_Tables",
                                                       new FieldCollect ( QueryFields ),
                                                      "Id in (" + sIDs.ToString ( ) + ")",
                                                       string.Empty,
                                                       0,
                                                       0 );
            }
            catch ( Exception e ) {
                objFactory.CloseFactory ( true );

                SitePublicFunction.RecordError ( e );
                return tables;
            }

            objFactory.CloseFactory(false);

            // A null result returns only the tables found in the cache.
            if (tabletables == null)
                return tables;

            long tableId;
            Table objTable;

            foreach (DataRow dr in tabletables.Rows) {
                // An Id that does not parse is stored under key -1.
                tableId = Shove._Convert.StrToLong(dr["Id"].ToString(), -1);
                objTable = new Table(dr);

                tables.Add ( objTable );
                // The indexer overwrites instead of calling Add, so an entry another thread cached
                // meanwhile does not throw; the new object replaces it.
                lock (_Tables) _Tables[tableId] = objTable;
            }

            tabletables.Dispose();

            return tables;
        }

        /// <summary>
        /// 对象创建
        /// </summary>    
        public static Table Create(string tableName) {
            Table objTable = null;

            // Linear scan of the cache comparing names case-insensitively, so its cost grows with
            // the number of cached tables.
            lock (_Tables) foreach (long key in _Tables.Keys) {
                if (_Tables[key].Name.Equals(tableName, StringComparison.OrdinalIgnoreCase)) {
                    return _Tables[key];
                }
            }

            // Built outside the lock, so concurrent callers may each query; the later indexer
            // store wins.
            objTable = new Table(tableName);

            if (objTable.ID < 1)
                return objTable;

            lock (_Tables) _Tables[objTable.ID] = objTable;

            return objTable;
        }

        #endregion

        #region 基本属性

        /// <summary>
        /// 表名
        /// </summary>     
        public string Name { get; set; }

        /// <summary>
        /// 别名
        /// </summary>     
        public string AliasName { get; set; }

        #endregion

        #region 其它属性

        /// <summary>
        /// 视图名称
        /// </summary>
        public string GetViewName() {
            // Uses the device type of the current visit from the page cache.
            return GetViewName((SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice);
        }

        /// <summary>
        /// 视图名称
        /// </summary>
        public string GetViewName(SitePublicEnum.DeviceDataType deviceType) {
            // Table 17 maps to "VT_MProducts_" plus the device number; any other table whose
            // navigation type is not 其他 maps to "V" + Name + "_" + device, e.g. Name T_News with
            // device 1 gives "VT_News_1"; otherwise the plain Name is returned.
            string name = Name;

            if ( ID == 17 ) {
                name = "VT_MProducts_" + ( int )deviceType;
            }
            else if ( TableToNavigateType.Create ( ID ).TableType != SitePublicEnum.TableType.其他 ) {
                name = "V" + Name + "_" + ( int )deviceType;
            }

            return name;
        }

        /// <summary>
        /// 字段工厂
        /// </summary>
        public Navigate.Field.TableFactory TableFactory
        {
            get
            {
                // A factory is requested on every read of the property, using ID narrowed to int.
                return Field.TableFactory.Create ( ( int )ID );
            }
        }

        #endregion

        #region 构建

        /// <summary>
        /// A null row sets ID to -1 and leaves the other properties as they were. A DBNull column
        /// becomes an empty string through ToString.
        /// </summary>
        public void Init(DataRow rowInfo) {
            if ( rowInfo == null ) {
                ID = -1;
                return;
            }

            ID = _Convert.StrToLong ( rowInfo["Id"].ToString ( ),

                                           -1 );

            Name = rowInfo["Name"].ToString ( );
            AliasName = rowInfo["AliasName"].ToString ( );
        }
        #endregion

        #region 校验

        /// <summary>
        /// 更新校验
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        public override bool VerifyUpdate(out string erMsg) {
            // An ID below 1 fails the check, but erMsg stays empty.
            erMsg = string.Empty;

            // 编号不合法
            if ( ID < 1 ) return false;

            return true;
        }

        /// <summary>
        /// 添加校验
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        public override bool VerifyAdd(out string erMsg) {
            // Adding is always accepted, with an empty message.
            erMsg = string.Empty;
            return true;
        }
        #endregion
    }
}
