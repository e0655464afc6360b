/*
 * Issues schema changes for one table against whichever provider SitePublicValue.DataProvider
 * names ("sqlite", "mysql" or "mssql"), and keeps the T_TableColumns metadata rows in step through
 * Field. Most methods open a DBFactory, run one SQL batch and close it with CloseFactory(true) on
 * failure or CloseFactory(false) on success. SQLite cannot change a column in place here, so
 * ModifyColumn and DeleteColumn rebuild the table: they read its CREATE statement from
 * sqlite_master, split the column list with SplitColumnDefines, rename the old table aside, create
 * the new one, copy the rows, reset the sequence to StartNO and drop the old copy. StartNO and
 * ResetStartNO share the per-table start numbers in _TableNOs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// An instance stores only the table id; the table name is looked up again through Table.Create
    /// in each method rather than kept in a field.
    /// </summary>
    public class TableFactory
    {
        /// <summary>
        /// 用指定表ID进行初始化
        /// </summary>
        /// <param name="tableId"></param>
        /// <returns></returns>
        public static TableFactory Create(int tableId)
        {
            // No check is made here; methods that need the table name look it up later and handle
            // an empty name themselves.
            return new TableFactory(tableId);
        }

        /// <summary>
        /// 用表名初始化一个实体类
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static TableFactory Create(string tableName)
        {
            // The name is resolved to an id once, in the constructor, so the instance follows that
            // id afterwards even if the name changes.
            return new TableFactory(tableName);
        }

        /// <summary>
        /// Set once by a constructor and used as the key for StartNO and for every Table.Create and
        /// T_TableColumns lookup.
        /// </summary>
        private int TableId { get; set; }

        /// <summary>
        /// 每个表的起始编号
        /// </summary>
        public int StartNO
        {
            get
            {
                // Industry data master sites and subsites start every table at 1, whatever
                // _TableNOs holds.
                if (SitePublicValue.SiteConfig.IsIndustryDataMasterSite || SitePublicValue.SiteConfig.IsIndustryDataSubsite)
                {
                    return 1;
                }
                else
                {
                    // TryGetValue sets iStartNO to 0 on a miss, so the initial 1 is not what a
                    // missing table gets; the else branch returns 1 explicitly.
                    int iStartNO = 1;

                    // The int id widens to the long dictionary key. For example table 8 gives
                    // 20000, table 3 gives 50000, and table 17, which has no entry, gives 1.
                    if (_TableNOs.TryGetValue(this.TableId, out iStartNO))
                    {
                        return iStartNO;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }

        //每个表的起始编号表
        private static Dictionary<long, int> _TableNOs
            = new Dictionary<long, int>()
            {
                { 8, 20000 },
                { 18, 50000 },
                { 12, 50000 },
                { 6, 50000 },
                { 3, 50000 },
                { 29, 50000 },
                { 30, 50000 },
                { 28, 50000 },
                { 27, 50000 },
                { 58, 50000 },
                { 72, 50000 }
            };


        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="tableId"></param>
        public TableFactory(long tableId)
        {
            // The long id is narrowed to int, the type every other member uses.
            this.TableId = (int)tableId;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="tableName"></param>
        public TableFactory(string tableName)
        {
            // The id comes from the Table lookup by name and is narrowed to int like the other
            // constructor's argument.
            this.TableId = (int)Table.Create(tableName).ID;
        }

        /// <summary>
        /// 检查本实例对应的表在数据库中是否存在
        /// </summary>
        public bool Exist()
        {
            DataTable dtExist = null;
            string tableName = Table.Create(this.TableId).Name;

            // An empty name counts as a missing table and returns false before any database
            // connection is opened.
            if (string.IsNullOrEmpty(tableName))
            {
                return false;
            }

            DBFactory _dbFactory = DBFactory.Create(false);

            try
            {
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    // The SQLite catalog is queried for a row of type table with exactly this
                    // name.
                    dtExist = _dbFactory.Factory.Open("sqlite_Master", null, "[name]='" + tableName + "' and [type]='table'", string.Empty, 0, 1);
                }
                else if (SitePublicValue.DataProvider == "mysql")
                {
                    // The schema name is cut out of the ConnectionString setting. For
                    // "server=h;database=site;uid=u" the substring from "database" is
                    // "database=site;uid=u", the part before ";" is "database=site", and the part
                    // after "=" is "site". The search is case-sensitive, and a string without
                    // "database" makes Substring throw, which the catch turns into false.
                    string strConn = SitePublicFunction.GetConfigKeyValue("ConnectionString");
                    strConn = strConn.Substring(strConn.IndexOf("database"));

                    if (strConn.Contains(";"))
                    {
                        strConn = strConn.Split(';')[0];
                    }

                    dtExist = _dbFactory.Factory.ExecuteQuery("select table_name from information_schema.`tables` where table_schema='" + strConn.Split('=')[1].ToString().Trim() + "' and table_name='" + tableName + "'");
                }
                else if (SitePublicValue.DataProvider == "mssql")
                {
                    // sysobjects rows of type U are user tables, so a view or procedure with this
                    // name does not count.
                    dtExist = _dbFactory.Factory.Open("sysobjects", new FieldCollect(new string[] { "name" }), "[name]='" + tableName + "' and [type]='U'", string.Empty, 0, 1);
                }
                else
                {
                    // Any provider other than the three named answers false.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Query errors are logged and reported as a missing table, so false means either
                // absent or unknown.
                _dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            // Existence is decided only by whether the query returned at least one row.
            if (dtExist == null || dtExist.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                dtExist.Dispose();
                return true;
            }
        }

        /// <summary>
        /// 删除本实例表
        /// </summary>
        /// <param name="deleteAllInfo">是否删除所有信息，如果是则会删除记录、字段、表</param>
        /// <returns></returns>
        public bool Drop(bool deleteAllInfo, out string erMsg)
        {
            erMsg = string.Empty;

            Table table = Table.Create(this.TableId);

            // A table with no metadata row is treated as already gone and counts as success.
            if (table.ID < 1)
            {
                return true;
            }

            if (string.IsNullOrEmpty(table.Name))
            {
                erMsg = "表名为空";
                return false;
            }

            DBFactory _dbFactory = DBFactory.Create(true);

            // Exist opens its own connection. When the physical table is missing, the method
            // returns true before building any SQL, so with deleteAllInfo the T_Tables and
            // T_TableColumns rows are left as they are.
            if (!this.Exist())
            {
                _dbFactory.CloseFactory(false);
                return true;
            }

            string sql;

            try
            {
                sql = string.Empty;

                if (SitePublicValue.DataProvider == "mssql")
                {
                    // SQL Server gets an OBJECT_ID guard; the other providers use DROP TABLE IF
                    // EXISTS with a bracketed name.
                    sql = "IF OBJECT_ID('" + table.Name + "', 'U') IS NOT NULL DROP TABLE " + table.Name + ";";
                }
                else
                {
                    sql = "drop table IF EXISTS [" + table.Name + "];";
                }

                if (deleteAllInfo)
                {
                    // The column rows are deleted before the table row because their subquery
                    // finds the TableId through the T_Tables row; deleting T_Tables first would
                    // leave the columns behind.
                    sql += "delete from T_TableColumns where TableId in (select Id from T_Tables where [Name]='" + table.Name + "');" +
                           "delete from T_Tables where [Name]='" + table.Name + "'";
                }

                // The drop and any metadata deletes go as one batch after ConvertSqlForDbs
                // rewrites them for the provider.
                _dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                // The caller receives the full exception text, not just its message.
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 删除指定表
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="deleteAllInfo"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool Drop(string tableName, bool deleteAllInfo, out string erMsg)
        {
            erMsg = string.Empty;

            // Unlike the instance method, no existence check is made here; the IF EXISTS or
            // OBJECT_ID guard lets a missing table pass, so metadata rows are still deleted when
            // deleteAllInfo is true.
            if (string.IsNullOrEmpty(tableName))
            {
                erMsg = "表名为空";
                return false;
            }

            DBFactory _dbFactory = DBFactory.Create(true);

            string sql = string.Empty;

            if (SitePublicValue.DataProvider == "mssql")
            {
                sql = "IF OBJECT_ID('" + tableName + "', 'U') IS NOT NULL DROP TABLE " + tableName + ";";
            }
            else
            {
                sql = "drop table IF EXISTS [" + tableName + "];";
            }

            if (deleteAllInfo)
            {
                // Same order as the instance Drop: column rows first, because they are found
                // through the T_Tables row.
                sql += "delete from T_TableColumns where TableId in (select Id from T_Tables where [Name]='" + tableName + "');" +
                       "delete from T_Tables where [Name]='" + tableName + "'";
            }

            try
            {
                _dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 表中是否存在指定字段
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ExistColumn(string name)
        {
            DBFactory _dbFactory = DBFactory.Create(false);

            try
            {
                // The probe selects the named columns from the table; the name is split on commas,
                // so "A,B" is true only when both exist.
                _dbFactory.Factory.Open(Table.Create(this.TableId).Name, new FieldCollect(name.Split(',')), string.Empty, string.Empty, 0, 1);
            }
            catch
            {
                // Any error, including a missing table, reads as a missing column.
                return false;
            }
            finally
            {
                // The connection is closed the same way whether the probe succeeded or not.
                _dbFactory.CloseFactory(false);
            }

            return true;
        }

        /// <summary>
        /// 增加一个字段
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="aliaName"></param>
        /// <param name="type"></param>
        /// <param name="editType"></param>
        /// <param name="length"></param>
        /// <param name="point"></param>
        /// <param name="config"></param>
        /// <param name="isSystem"></param>
        /// <param name="isMust"></param>
        /// <param name="defaultValue"></param>
        /// <param name="isShow"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        public bool AddColumn(string name, string aliaName, string type, string editType, int length, int point, string config, bool isSystem, bool isMust, string defaultValue, bool isShow, bool isReadOnly)
        {
            string erMsg = string.Empty;

            // Delegates with isRefreshView set to true, so the related views are refreshed after
            // the column is added.
            return this.AddColumn(name, aliaName, type, editType, length, point, config, isSystem, isMust, defaultValue, isShow, isReadOnly, true);
        }

        /// <summary>
        /// 增加一个字段
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="aliaName"></param>
        /// <param name="type"></param>
        /// <param name="editType"></param>
        /// <param name="length"></param>
        /// <param name="point"></param>
        /// <param name="config"></param>
        /// <param name="isSystem"></param>
        /// <param name="isMust"></param>
        /// <param name="defaultValue"></param>
        /// <param name="isShow"></param>
        /// <param name="isReadOnly"></param>
        /// <param name="isRefreshView"></param>
        /// <returns></returns>
        public bool AddColumn(string name, string aliaName, string type, string editType, int length, int point, string config, bool isSystem, bool isMust, string defaultValue, bool isShow, bool isReadOnly, bool isRefreshView)
        {
            string erMsg = string.Empty;
            string tableName = Table.Create(this.TableId).Name;

            DataTable dt = null;
            DBFactory _dbFactory = DBFactory.Create(true);

            try
            {
                // An existing column returns true at once; its metadata row is neither checked nor
                // added.
                if (this.ExistColumn(name))
                {
                    _dbFactory.CloseFactory(false);
                    return true;
                }

                string df = string.Empty;
                // The type is mapped by its lowercased text. "long" on MySQL or SQL Server becomes
                // bigint with default 0 unless one is given. "text" gets no size. Types outside
                // the listed names get a size and default null, e.g. varchar with length 50 gives
                // "varchar(50) default null" and decimal with 10 and 2 gives "decimal(10,2)".
                string typeCase = type.ToLower().Trim();
                string strFieldType = type;

                if (typeCase == "long" && SitePublicValue.DataProvider != "sqlite")
                {
                    strFieldType = "bigint";
                    df = string.IsNullOrEmpty(defaultValue) ? " default 0" : " default " + defaultValue;
                }
                else if (typeCase == "text")
                {
                    df = string.IsNullOrEmpty(defaultValue) ? string.Empty : " default " + defaultValue;
                }
                else if (!System.Text.RegularExpressions.Regex.IsMatch(typeCase, @"int|integer|bool|boolean|datetime|timestamp|long|text|bigint|bit"))
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(typeCase, @"float|double|decimal"))
                    {
                        strFieldType = type + (point > 0 ? "(" + length + "," + point + ")" : "(" + length + ")");
                    }
                    else
                    {
                        strFieldType = type + "(" + length + ")";
                    }

                    df = string.IsNullOrEmpty(defaultValue) ? " default null" : " default " + defaultValue;
                }

                string sql = string.Empty;
                // The column name passes through ConvertFieldsForDbs, and the whole statement
                // through ConvertToOtherSQL before it runs.
                sql = "ALTER TABLE " + tableName + " ADD " + SitePublicFunction.ConvertFieldsForDbs(name) + " " + strFieldType + df;
                
                RuntimeLog.Write.Info("--------------添加字段:" + sql);
                _dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(sql));

                // 900 is the order used when T_TableColumns gives no number for the table.
                int iOrder = 900;

                if (length > 0)
                {
                    length.ToString();
                }

                // The metadata row belongs to the master table when a relation exists, and to this
                // table otherwise.
                int iMasterTable = (int)TableRelation.GetMasterTable(this.TableId);

                if (iMasterTable < 1)
                {
                    iMasterTable = this.TableId;
                }

                // The highest existing [Order] among the master table's columns becomes the new
                // column's order.
                dt = _dbFactory.Factory.Open("T_TableColumns", new FieldCollect(new string[] { "max([Order])" }), "TableId=" + iMasterTable, string.Empty, 0, 0);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // A value that does not parse keeps 900, e.g. the empty result of max over a
                    // table with no column rows.
                    iOrder = Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), iOrder);
                    dt.Dispose();
                }

                Field field = Field.Create();
                field.TableId = iMasterTable;
                // The same name is used for the PC, mobile, W and App field names.
                field.PCFieldsName = field.MFieldsName = field.WFieldsName = field.AppFieldsName = name;
                field.Length = length;
                field.Point = point;
                field.FiledsText = aliaName;
                field.EditType = editType;
                field.DataType = type;
                field.ColumnInitValue = config;
                field.IsSystem = isSystem;
                field.IsMust = isMust;
                // The post-increment assigns the current value, so with a maximum of 12 the new
                // column gets Order 12.
                field.Order = iOrder++;
                field.IsShow = isShow;
                field.IsReadonly = isReadOnly;

                // If the metadata insert fails, the ALTER TABLE has already run and the physical
                // column stays in place.
                if (!field.Add(out erMsg))
                {
                    _dbFactory.CloseFactory(true);
                    return false;
                }

                if (isRefreshView)
                {
                    // The refresh uses the same open connection as the column change before it is
                    // closed.
                    SiteRefreshView refreshView = new SiteRefreshView(_dbFactory.Factory, true);

                    if (!refreshView.Refresh(tableName,  out erMsg))
                    {
                        _dbFactory.CloseFactory(true);
                        erMsg = "更新关联表数据失败";
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are written to RuntimeLog instead of
                // SitePublicFunction.RecordError.
                _dbFactory.CloseFactory(true);
                RuntimeLog.Write.Error("添加字段失败", ex);
                return false;
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
            }

            _dbFactory.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 修改一个字段
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <param name="newType"></param>
        /// <param name="newLength"></param>
        /// <param name="newPoint"></param>
        /// <param name="newDefaultValue"></param>
        /// <returns></returns>
        public bool ModifyColumn(string oldName, string newName, string newType, int newLength, int newPoint, string newDefaultValue)
        {
            // The type is built like AddColumn's with three differences: "long" defaults to null
            // instead of 0, a type containing a space is used as given, and a float, double or
            // decimal with length 0 gets no size. baseType keeps the caller's unsized text for the
            // metadata row.
            string typeCase = newType.ToLower().Trim();
            string baseType = newType;
            string df = string.Empty;

            if (typeCase == "long" && SitePublicValue.DataProvider != "sqlite")
            {
                newType = "bigint";
                df = string.IsNullOrEmpty(newDefaultValue) ? " default null" : " default " + newDefaultValue;
            }
            else if (typeCase == "text")
            {
                df = string.IsNullOrEmpty(newDefaultValue) ? string.Empty : " default " + newDefaultValue;
            }
            else if (!typeCase.Contains(" ") && !System.Text.RegularExpressions.Regex.IsMatch(typeCase, @"int|integer|bool|boolean|datetime|timestamp|long|text|bigint|bit"))
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(typeCase, @"float|double|decimal"))
                {
                    if (newLength > 0)
                    {
                        newType += newPoint > 0 ? "(" + newLength + "," + newPoint + ")" : "(" + newLength + ")";
                    }
                }
                else
                {
                    newType = newType + "(" + newLength + ")";
                }

                df = string.IsNullOrEmpty(newDefaultValue) ? " default null" : " default " + newDefaultValue;
            }

            // The column definition used by MySQL: the sized type plus its default clause.
            string sqlQueryColumn = newType + (string.IsNullOrEmpty(df) ? string.Empty : " " + df);

            DBFactory _dbFactory = DBFactory.Create(true);

            string tableName = Table.Create(this.TableId).Name;

            if (SitePublicValue.DataProvider == "mysql")
            {
                try
                {
                    // CHANGE renames and retypes the column in one statement, backticks around
                    // both names.
                    _dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL("alter table " + tableName + " change `" + oldName + "` `" + newName + "` " + sqlQueryColumn));
                }
                catch (Exception ex)
                {
                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            else if(SitePublicValue.DataProvider == "mssql")
            {
                string sqlMssql = string.Empty;
                string sqlAddConstaint = string.Empty;
                string sqlCreateIndex = string.Empty;
                // sp_helpindex lists the table's indexes with their key columns.
                DataTable dtConstaint = _dbFactory.Factory.ExecuteQuery("sp_helpindex '" + tableName + "'");
                if (dtConstaint != null)
                {
                    // Only indexes whose key list is exactly oldName match, so composite indexes
                    // containing the column are neither dropped nor recreated here.
                    DataRow[] drs = dtConstaint.Select("index_keys='" + oldName + "'");
                    foreach (DataRow dr in drs)
                    {
                        // The batch is ordered drop indexes, rename, alter type, recreate indexes,
                        // because an indexed column cannot be renamed or altered while the index
                        // exists.
                        sqlMssql += "drop index " + tableName + "." + dr["index_name"].ToString() + ";";
                        sqlCreateIndex += "create index " + dr["index_name"].ToString() + " on " + tableName + " (" + newName + ");";
                    }

                    dtConstaint.Dispose();
                }

                if (oldName != newName)
                {
                    sqlMssql += "execute sp_rename N'" + tableName + "." + oldName + "', N'" + newName + "', 'COLUMN';";
                }

                if (!string.IsNullOrEmpty(newType))
                {
                    // The ALTER COLUMN uses the sized type without the default clause.
                    sqlMssql += "alter table " + tableName + " alter column [" + newName + "] " + newType + ";";
                }

                if (!string.IsNullOrEmpty(sqlAddConstaint))
                {
                    sqlMssql += "alter table " + tableName + " add " + sqlAddConstaint + " for [" + newName + "] with values;";
                }

                sqlMssql += sqlCreateIndex;

                try
                {
                    _dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(sqlMssql));
                }
                catch (Exception ex)
                {
                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            else if (SitePublicValue.DataProvider == "sqlite")
            {
                // The temporary name adds ticks and a random number to the table name so it does
                // not clash with an existing table.
                string tambefore = "_" + tableName + System.DateTime.Now.Ticks + new Random().Next().ToString();
                string sqlSelect = "";

                try
                {
                    // The stored CREATE TABLE statement is the source for the new table's
                    // definition.
                    sqlSelect = _dbFactory.Factory.ExecuteScalar("select sql from sqlite_master where Name='" + tableName + "'").ToString();
                }
                catch (Exception ex)
                {
                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                // No stored statement means no table to rebuild.
                if (string.IsNullOrEmpty(sqlSelect))
                {
                    _dbFactory.CloseFactory(true);
                    return false;
                }

                StringBuilder sbAllParam = new StringBuilder();
                StringBuilder sbOldFieldsAlias = new StringBuilder();
                StringBuilder sbAllFieldsAlias = new StringBuilder();
                // The text between the first "(" and the last character is taken, so "CREATE TABLE
                // T (Id integer primary key, Name varchar(50))" yields "Id integer primary key,
                // Name varchar(50)"; line breaks are removed before splitting.
                string[] fields = SplitColumnDefines(sqlSelect.Substring(sqlSelect.IndexOf("(") + 1, sqlSelect.Length - sqlSelect.IndexOf("(") - 2).Replace("\n", "").Replace("\r", ""));
                // Lowercasing both sides makes the match case-insensitive, and the optional quote
                // or bracket characters let "[Title]", "'title'" and "\"Title\"" all match
                // "Title".
                System.Text.RegularExpressions.Regex regOldName = new System.Text.RegularExpressions.Regex(@"^[\""'\[]*" + oldName.ToLower() + @"[\""'\]]*$");

                foreach (string fieldDefine in fields)
                {
                    // The first word of a definition is the column name, or PRIMARY for a
                    // table-level key constraint.
                    string curFieldname = fieldDefine.Trim().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();

                    if (regOldName.IsMatch(curFieldname.ToLower()))
                    {
                        // The matched column is rewritten as [newName] with the sized type and
                        // without its old constraints or default. With an empty newName it is left
                        // out of the schema and the copy, so the column disappears.
                        if (!string.IsNullOrEmpty(newName))
                        {
                            if (sbAllParam.Length == 0)
                            {
                                sbAllParam.Append("[" + newName + "] ").Append(newType);
                            }
                            else
                            {
                                sbAllParam.Append(",[" + newName + "] ").Append(newType);
                            }

                            if (sbAllFieldsAlias.Length == 0)
                            {
                                sbAllFieldsAlias.Append("[").Append(newName).Append("]");
                            }
                            else
                            {
                                sbAllFieldsAlias.Append(",[").Append(newName).Append("]");
                            }

                            if (sbOldFieldsAlias.Length == 0)
                            {
                                // The select list keeps the old name at the same position, so the
                                // copy moves old values into the renamed column.
                                sbOldFieldsAlias.Append("[").Append(oldName).Append("]");
                            }
                            else
                            {
                                sbOldFieldsAlias.Append(",[").Append(oldName).Append("]");
                            }
                        }
                    }
                    else if (curFieldname.ToLower() == "primary")
                    {
                        if (sbAllParam.Length == 0)
                        {
                            sbAllParam.Append(fieldDefine.ToString());
                        }
                        else
                        {
                            sbAllParam.Append("," + fieldDefine.ToString());
                        }
                    }
                    else
                    {
                        if (sbAllParam.Length == 0)
                        {
                            sbAllParam.Append(fieldDefine.ToString());
                        }
                        else
                        {
                            sbAllParam.Append("," + fieldDefine.ToString());
                        }

                        if (sbAllFieldsAlias.Length == 0)
                        {
                            sbAllFieldsAlias.Append("[").Append(curFieldname.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
                        }
                        else
                        {
                            sbAllFieldsAlias.Append(",[").Append(curFieldname.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
                        }

                        if (sbOldFieldsAlias.Length == 0)
                        {
                            sbOldFieldsAlias.Append("[").Append(curFieldname.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
                        }
                        else
                        {
                            sbOldFieldsAlias.Append(",[").Append(curFieldname.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
                        }
                    }
                }

                StringBuilder sbSql = new StringBuilder();
                // One batch renames the table aside, creates the new definition, copies the rows,
                // sets sqlite_sequence to StartNO, switches foreign keys on and drops the old
                // copy. Indexes stay with the renamed copy and are dropped with it.
                sbSql.Append("PRAGMA foreign_keys = OF;ALTER TABLE [").Append(tableName).Append("] RENAME TO ").Append(tambefore);
                sbSql.Append(";CREATE TABLE [").Append(tableName).Append("] (" + sbAllParam.ToString() + ")");
                sbSql.Append(";INSERT INTO [").Append(tableName).Append("] (" + sbAllFieldsAlias.ToString() + ") SELECT " + sbOldFieldsAlias.ToString() + " FROM " + tambefore);
                // The sequence is set to this table's start number, e.g. 50000 for table 3.
                sbSql.Append(";UPDATE sqlite_sequence set seq=").Append(this.StartNO).Append(" where name = '").Append(tableName).Append("'");
                sbSql.Append(";PRAGMA foreign_keys = ON");
                sbSql.Append(";Drop Table [" + tambefore + "]");

                try
                {
                    _dbFactory.Factory.ExecuteNonQuery(sbSql.ToString());
                }
                catch (Exception ex)
                {
                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                finally
                {
                    sbAllParam = null;
                    sbOldFieldsAlias = null;
                    sbAllFieldsAlias = null;
                    sbSql = null;
                }
            }

            // The metadata row is looked up under this table's id and the old name, not under a
            // master table as AddColumn uses.
            Field field = Field.Create(this.TableId, oldName);

            // Without a metadata row the physical change alone counts as success.
            if (field.ID < 1)
            {
                _dbFactory.CloseFactory(false);
                return true;
            }

            // Each of the four field names is renamed only when it still equals oldName, so a name
            // set differently is left alone.
            if (field.PCFieldsName == oldName)
            {
                field.PCFieldsName = newName;
            }

            if (field.MFieldsName == oldName)
            {
                field.MFieldsName = newName;
            }

            if (field.WFieldsName == oldName)
            {
                field.WFieldsName = newName;
            }

            if (field.AppFieldsName == oldName)
            {
                field.AppFieldsName = newName;
            }

            // The metadata keeps the unsized type with length and point stored apart, e.g.
            // "decimal" with 10 and 2 rather than "decimal(10,2)".
            if (!string.IsNullOrEmpty(newType))
            {
                field.DataType = baseType;
                field.Length = newLength;
                field.Point = newPoint;
            }

            string erMsg = string.Empty;

            // The update result decides whether the connection is closed as failed or succeeded.
            if (field.Update(out erMsg))
            {
                _dbFactory.CloseFactory(false);
                return true;
            }
            else
            {
                _dbFactory.CloseFactory(true);
                return false;
            }
        }

        /// <summary>
        /// 删除表中的一个单字段
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool DeleteColumn(string name)
        {
            string tableName = Table.Create(this.TableId).Name;

            DBFactory _dbFactory = DBFactory.Create(true);

            if (SitePublicValue.DataProvider == "mysql")
            {
                try
                {
                    _dbFactory.Factory.ExecuteNonQuery("alter table `" + tableName + "` drop column `" + name + "`");
                }
                catch (MySql.Data.MySqlClient.MySqlException ex)
                {
                    //指定字段不存在
                    if (ex.Number == 1091)
                    {
                        _dbFactory.CloseFactory(false);
                        return true;
                    }

                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                try
                {
                    _dbFactory.Factory.ExecuteNonQuery("alter table [" + tableName + "] drop column [" + name + "]");
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    //指定字段不存在
                    if (ex.Number == 4924)
                    {
                        _dbFactory.CloseFactory(false);
                        return true;
                    }

                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            else if (SitePublicValue.DataProvider == "sqlite")
            {
                //指定字段不存在
                if (!this.ExistColumn(name))
                {
                    _dbFactory.CloseFactory(false);
                    return true;
                }

                // The same rebuild as ModifyColumn, except the matching definition is left out
                // entirely.
                string tambefore = "_" + tableName + System.DateTime.Now.Ticks + new Random().Next().ToString();
                string sqlSelect = "";

                try
                {
                    sqlSelect = _dbFactory.Factory.ExecuteScalar("select sql from sqlite_master where Name='" + tableName + "'").ToString();
                }
                catch (Exception ex)
                {
                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                if (string.IsNullOrEmpty(sqlSelect))
                {
                    _dbFactory.CloseFactory(true);
                    return false;
                }

                StringBuilder sbAllParam = new StringBuilder();
                StringBuilder sbAllFieldsAlias = new StringBuilder();
                string[] fields = SplitColumnDefines(sqlSelect.Substring(sqlSelect.IndexOf("(") + 1, sqlSelect.Length - sqlSelect.IndexOf("(") - 2).Replace("\n", "").Replace("\r", ""));
                // The same quote-tolerant, case-insensitive match as ModifyColumn uses.
                System.Text.RegularExpressions.Regex regOldName = new System.Text.RegularExpressions.Regex(@"^[\""'\[]*" + name.ToLower() + @"[\""'\]]*$");

                foreach (string fieldDefine in fields)
                {
                    string curFieldname = fieldDefine.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();

                    if (!regOldName.IsMatch(curFieldname.ToLower()))
                    {
                        if (sbAllParam.Length == 0)
                        {
                            sbAllParam.Append(fieldDefine.ToString());
                        }
                        else
                        {
                            sbAllParam.Append("," + fieldDefine.ToString());
                        }

                        // The primary key constraint was already added to the schema above;
                        // continue only keeps it out of the column list.
                        if (curFieldname.ToLower() == "primary")
                        {
                            continue;
                        }

                        if (sbAllFieldsAlias.Length == 0)
                        {
                            sbAllFieldsAlias.Append("[").Append(curFieldname.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
                        }
                        else
                        {
                            sbAllFieldsAlias.Append(",[").Append(curFieldname.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
                        }
                    }
                }

                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("PRAGMA foreign_keys = OF;ALTER TABLE [").Append(tableName).Append("] RENAME TO ").Append(tambefore);
                sbSql.Append(";CREATE TABLE [").Append(tableName).Append("] (" + sbAllParam.ToString() + ")");
                // Column names are unchanged, so the same list serves as both the insert and the
                // select list.
                sbSql.Append(";INSERT INTO [").Append(tableName).Append("] (" + sbAllFieldsAlias.ToString() + ") SELECT " + sbAllFieldsAlias.ToString() + " FROM " + tambefore);
                sbSql.Append(";UPDATE sqlite_sequence set seq=").Append(this.StartNO).Append(" where name='").Append(tableName).Append("'");
                sbSql.Append(";PRAGMA foreign_keys = ON");
                sbSql.Append(";Drop Table [" + tambefore + "]");

                try
                {
                    _dbFactory.Factory.ExecuteNonQuery(sbSql.ToString());
                }
                catch (Exception ex)
                {
                    _dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                finally
                {
                    sbAllParam = null;
                    sbAllFieldsAlias = null;
                    sbSql = null;
                }
            }

            string erMsg = string.Empty;
            // After the physical column is gone its metadata row is deleted too.
            Field field = Field.Create(this.TableId, name);

            if (field.ID < 1)
            {
                _dbFactory.CloseFactory(false);
                return true;
            }

            if (field.Delete(out erMsg))
            {
                _dbFactory.CloseFactory(false);
                return true;
            }
            else
            {
                _dbFactory.CloseFactory(true);
                return false;
            }
        }

        /// <summary>
        /// 重命名表
        /// </summary>
        /// <param name="newName"></param>
        /// <returns></returns>
        public bool ReName(string newName)
        {
            string sql = string.Empty;
            string tableName = Table.Create(this.TableId).Name;

            DBFactory _dbFactory = DBFactory.Create(false);

            try
            {
                // The statement is run as built, without ConvertSqlForDbs, and T_Tables is not
                // updated, so the metadata still carries the old name.
                if (SitePublicValue.DataProvider == "mysql" || SitePublicValue.DataProvider == "sqlite")
                {
                    sql = "Alter TABLE " + tableName + " RENAME TO " + newName;
                }
                else if (SitePublicValue.DataProvider == "mssql")
                {
                    sql = "execute sp_rename '" + tableName + "','" + newName + "';";
                }
                else
                {
                    return false;
                }

                _dbFactory.Factory.ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 还原表名称
        /// </summary>
        /// <param name="changedName"></param>
        /// <returns></returns>
        public bool RestoreName(string changedName)
        {
            string sql = string.Empty;

            string tableName = Table.Create(this.TableId).Name;

            DBFactory _dbFactory = DBFactory.Create(true);

            // An existing table under the original name is dropped first, since the rename below
            // needs that name free.
            if (this.Exist())
            {
                sql += "drop table [" + tableName + "];";
            }

            if (SitePublicValue.DataProvider == "mysql" || SitePublicValue.DataProvider == "sqlite")
            {
                // changedName is the name the table was moved to, for instance by ReName, and it
                // is renamed back to the name the metadata holds.
                sql += "Alter TABLE [" + changedName + "] RENAME TO [" + tableName + "]";
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                sql += "execute sp_rename '" + changedName + "','" + tableName + "';";
            }
            else
            {
                return false;
            }

            try
            {
                _dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 重置自动编号的起始编号
        /// </summary>
        /// <returns></returns>
        public bool ResetStartNO()
        {
            string sql = string.Empty;

            Table table = Table.Create(this.TableId);

            // Unlike Drop and CopyTo, a missing metadata row is a failure here.
            if (table.ID < 1)
            {
                return false;
            }

            // Each provider has its own reseed statement, e.g. table 8 on MySQL gives "ALTER TABLE
            // name AUTO_INCREMENT=20000".
            if (SitePublicValue.DataProvider == "sqlite")
            {
                sql = "UPDATE sqlite_sequence set seq=" + this.StartNO + " where name = '" + table.Name + "'";
            }
            else if (SitePublicValue.DataProvider == "mysql")
            {
                sql = "ALTER TABLE " + table.Name + " AUTO_INCREMENT=" + this.StartNO;
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                sql = "dbcc checkident('" + table.Name + "',RESEED," + this.StartNO + ")";
            }
            else
            {
                return false;
            }

            DBFactory _dbFactory = DBFactory.Create(true);

            try
            {
                _dbFactory.Factory.ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                RuntimeLog.Write.Error("重置表" + table.Name + "的起启ID失败", ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 创建索引
        /// </summary>
        /// <param name="isUnique"></param>
        /// <param name="indexField"></param>
        /// <param name="isDESC"></param>
        /// <returns></returns>
        public bool CreateIndex(bool isUnique, string indexField, bool isDESC)
        {
            string tableName = Table.Create(this.TableId).Name;
            // The index name is the table name and the field text joined with "XI_" in front, so a
            // composite field such as "MasterId,DeviceType" becomes part of the name as written.
            string indexName = "XI_" + tableName + "_" + indexField;
            string strDropSql = string.Empty;

            DBFactory _dbFactory = DBFactory.Create(true);

            try
            {
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    // SQLite drops any index of the same name unconditionally through IF EXISTS.
                    strDropSql = "DROP INDEX IF EXISTS " + indexName;
                }
                else if (SitePublicValue.DataProvider == "mysql")
                {
                    // MySQL looks for the index by name and also by COLUMN_NAME equal to the whole
                    // field text, so a composite or bracketed field never finds a match and no
                    // drop is issued.
                    object obj = _dbFactory.Factory.ExecuteScalar("select count(1) as a from information_schema.statistics where table_name='" + tableName + "' and index_name='" + indexName + "' and COLUMN_NAME='" + indexField + "'");

                    if (Shove._Convert.StrToInt(obj.ToString(), -1) > 0)
                    {
                        strDropSql = "drop index " + indexName + " on " + tableName;
                    }
                }
                else if (SitePublicValue.DataProvider == "mssql")
                {
                    // SQL Server checks the index name alone, across all tables.
                    object obj = _dbFactory.Factory.ExecuteScalar("select count(1) as a from sys.indexes where name='" + indexName + "'");

                    if (Shove._Convert.StrToInt(obj.ToString(), -1) > 0)
                    {
                        strDropSql = "drop index " + tableName + "." + indexName;
                    }
                }

                if (!string.IsNullOrEmpty(strDropSql))
                {
                    int recordAffect = _dbFactory.Factory.ExecuteNonQuery(strDropSql);

                    // A negative affected count from the drop returns true without creating the
                    // index.
                    if (recordAffect < 0)
                    {
                        _dbFactory.CloseFactory(false);
                        return true;
                    }
                }

                // Creation is left to the factory's own CreateIndex with the table, index name,
                // uniqueness flag and field text.
                _dbFactory.Factory.CreateIndex(tableName, indexName, isUnique, indexField);
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 取得表的所有自定义字段
        /// </summary>
        /// <returns></returns>
        public string[] ExtendCustomerColumns()
        {
            DBFactory _dbFactory = DBFactory.Create(false);
            DataTable dt;

            try
            {
                // Only this table's non-system columns are read, and text columns are excluded.
                dt = _dbFactory.Factory.Open("T_TableColumns",
                    new FieldCollect(new string[] { "ColumnName" }),
                    "TableId=" + this.TableId + " and not isSystem and ColumnType not in ('Text','TEXT','text')",		//注意需忽略掉大字段
                    string.Empty,
                    0,
                    0);
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // Errors, a null result and no rows all give an empty array, never null.
                return new string[]{};
            }

            _dbFactory.CloseFactory(false);

            if (dt == null)
            {
                return new string[]{};
            }

            if (dt.Rows.Count == 0)
            {
                dt.Dispose();
                return new string[]{};
            }

            string[] selectFields = new string[dt.Rows.Count];
            int i = 0;

            foreach (DataRow dr in dt.Rows)
            {
                // Names come back in the row order Open returns, since no sort is given.
                selectFields[i++] = dr[0].ToString();
            }

            dt.Dispose();

            return selectFields;
        }

        /// <summary>
        /// 取得表的所有自定义字段，并将其追加到一个数组尾部
        /// </summary>
        /// <param name="already"></param>
        /// <returns></returns>
        public string[] ExtendCustomerColumns(string[] already)
        {
            // The custom names go after the given ones, e.g. {"Id","Title"} plus {"Price"} gives
            // {"Id","Title","Price"}. A null already throws.
            string[] extendColumns = this.ExtendCustomerColumns();
            string[] newFieldsCollection = new string[already.Length + extendColumns.Length];

            System.Array.Copy(already, 0, newFieldsCollection, 0, already.Length);
            System.Array.Copy(extendColumns, 0, newFieldsCollection, already.Length, extendColumns.Length);

            return newFieldsCollection;
        }

        /// <summary>
        /// 本实例表中所有非系统字段集合
        /// </summary>
        /// <returns></returns>
        public Field[] AllCustomerColumns()
        {
            DBFactory _dbFactory = DBFactory.Create(false);
            DataTable dt;

            try
            {
                // Unlike ExtendCustomerColumns, text columns are included and every
                // Field.QueryFields column is read.
                dt = _dbFactory.Factory.Open("T_TableColumns",
                    new FieldCollect(Field.QueryFields),
                    "TableId=" + this.TableId + " and not isSystem",
                    string.Empty,
                    0,
                    0);
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // A query error returns null while an empty result returns an empty array, so
                // callers must handle both.
                return null;
            }

            _dbFactory.CloseFactory(false);

            if (dt == null)
            {
                return new Field[] { };
            }

            if (dt.Rows.Count == 0)
            {
                dt.Dispose();
                return new Field[] { };
            }

            Field[] fields = new Field[dt.Rows.Count];

            int i = 0;

            foreach (DataRow dr in dt.Rows)
            {
                fields[i++] = Field.Create(dr);
            }

            dt.Dispose();

            return fields;
        }

        /// <summary>
        /// 重置所有表的起始编号
        /// </summary>
        /// <returns></returns>
        public static bool ResetAllTableStartNO()
        {
            RuntimeLog.Write.Info("#Table -->ResetAllTableStartNO,重置表行起始ID开始");

            DBFactory _dbFactory = DBFactory.Create(true);

            try
            {
                // Every navigation type with a TypeTable, except the row with Id 5, names a table
                // to reset.
                DataTable dt = _dbFactory.Factory.Open("T_NavigateTypes", new FieldCollect(new string[] { "TypeTable" }), "Id!=5 and TypeTable is not null", "", 0, 0);

                foreach (DataRow dr in dt.Rows)
                {
                    // A TypeTable that does not parse becomes -1 and is passed on as a table id.
                    // The first failed reset stops the loop, and earlier resets are kept.
                    if (!TableFactory.Create(Shove._Convert.StrToInt(dr["TypeTable"].ToString(), -1)).ResetStartNO())
                    {
                        _dbFactory.CloseFactory(true);
                        return false;
                    }
                }

                // Table 8 is reset separately after the navigation tables.
                if (!TableFactory.Create(8).ResetStartNO())
                {
                    _dbFactory.CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                RuntimeLog.Write.Error("#Table -->ResetAllTableStartNO,重置表行起始ID失败", ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            RuntimeLog.Write.Info("#Table -->ResetAllTableStartNO,重置表行起始ID结束");

            return true;
        }

        /// <summary>
        /// 复制表到指定名称的表中
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool CopyTo(string tableName, out string erMsg)
        {
            erMsg = string.Empty;

            Table table = Table.Create(this.TableId);

            // A missing metadata row counts as success with nothing copied.
            if (table.ID < 1)
            {
                return true;
            }

            // Exist also returns false for an empty name, so the not-exist message comes before
            // the empty-name check can be reached.
            if (!this.Exist())
            {
                erMsg = "表不存在";
                return false;
            }

            if (string.IsNullOrEmpty(table.Name))
            {
                erMsg = "表名为空";
                return false;
            }

            string sql = string.Empty;
            string tableName_01 = table.Name;
            string tableName_02 = tableName;

            if (string.IsNullOrEmpty(tableName_02))
            {
                // With no target name the copy is named after the source plus "_Copy_" and a
                // 14-digit yyyyMMddHHmmss timestamp.
                tableName_02 = tableName_01 + "_Copy_" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
            }

            if (SitePublicValue.DataProvider == "mysql")
            {
                // MySQL copies the structure with CREATE TABLE LIKE, then inserts all rows.
                sql = "CREATE TABLE [" + tableName_02 + "] like [" + tableName_01 + "];";
                sql += "INSERT [" + tableName_02 + "] SELECT * FROM [" + tableName_01 + "];";
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                // SQL Server creates and fills the copy in one SELECT INTO.
                sql = "SELECT * INTO dbo.[" + tableName_02 + "] FROM dbo.[" + tableName_01 + "]";
            }
            else if (SitePublicValue.DataProvider != "sqlite")
            {
                erMsg = "只能针对mysql、sqlite、mssql数据库进行Copy";
                return false;
            }

            DBFactory _dbFactory = DBFactory.Create(true);

            try
            {
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    sql = "SELECT sql FROM sqlite_master where name='" + tableName_01 + "'";

                    DataTable dt = _dbFactory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        sql = dt.Rows[0][0].ToString();
                        // SQLite reuses the source CREATE statement with every occurrence of the
                        // source name replaced, then copies all rows.
                        sql = sql.Replace(tableName_01, tableName_02);
                        sql += "; INSERT INTO [" + tableName_02 + "] SELECT * FROM [" + tableName_01 + "];";
                    }
                }

                // No SQL, which happens when SQLite finds no stored statement, returns true with a
                // message.
                if (string.IsNullOrEmpty(sql))
                {
                    erMsg = "sql语句为空";
                    _dbFactory.CloseFactory(false);
                    return true;
                }

                _dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                _dbFactory.CloseFactory(true);
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return false;
            }

            _dbFactory.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// Splits a column list on commas at parenthesis depth 0 only, so "Id integer, Price
        /// decimal(10,2), Name text" gives three parts. Quotes are not tracked, so a comma inside a
        /// quoted default still splits.
        /// </summary>
        private static string[] SplitColumnDefines(string defines)
        {
            List<string> result = new List<string>();
            int depth = 0;
            int start = 0;

            for (int i = 0; i < defines.Length; i++)
            {
                if (defines[i] == '(')
                {
                    depth++;
                }
                else if (defines[i] == ')')
                {
                    depth--;
                }
                else if (defines[i] == ',' && depth == 0)
                {
                    result.Add(defines.Substring(start, i - start));
                    start = i + 1;
                }
            }

            // The text after the last top-level comma is added here, so an empty input gives one
            // empty string.
            result.Add(defines.Substring(start));

            return result.ToArray();
        }
    }
}
