/*
 * Schema maintenance and a few settings and permission lookups for the back-office logic: renaming
 * or retyping a column, dropping a column or table, creating an index, adapting generic SQL to
 * MySQL or SQL Server, updating an option and checking a permission row. Each method opens a
 * Factory from the shared _factory through FactoryTranscation.OpenConnection, runs SQL chosen by
 * the configured provider ("mysql", "mssql" or "sqlite"), and closes it through
 * FactoryTranscation.CloseConnection with a rollback flag that is true on failure and false on
 * success. Schema changes alter the physical table first and then bring the T_Tables and
 * T_TableColumns metadata in line. For SQLite a column change is done by rebuilding the table:
 * rename it, recreate it from its parsed CREATE text, copy the rows, drop the old copy. Errors
 * come back through erMsg and are logged with SitePublicFunction.RecordError.
 */
using System;
using System.Data;
using System.Net.Sockets;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Text.RegularExpressions;
using System.Text;

using Shove; using Shove._IO;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using Shove.DatabaseFactory;

using SolteVex.MessageClient;
using Enyim.Caching;

/// <summary>
/// SiteBackGroundLogic 的摘要说明
/// </summary>
namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        public partial class BackLogic
        {
            /// <summary>
            /// 更改数据库的列名
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="oldFieldName"></param>
            /// <param name="newFieldName"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool ModifyColumn(string tableName, string oldFieldName, string newFieldName, string newFeildConfig, out string erMsg)
            {
                // erMsg starts empty so callers can test it with IsNullOrEmpty; the provider
                // lookup below writes to it, and only a non-empty value means failure.
                erMsg = string.Empty;


                // The provider name picks the dialect branch; if the lookup reports an error, the
                // method returns before any connection is opened.
                string database = SitePublicFunction.GetDataProvider(out erMsg);
                if (!string.IsNullOrEmpty(erMsg)) return false;

                // One factory carries both the physical change and the metadata update below, and
                // every exit path from here on ends in CloseConnection, with true as the rollback
                // flag on failure.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                if (database == "mysql")
                {
                    try
                    {
                        // MySQL's CHANGE clause renames and redefines in one statement, so
                        // newFeildConfig must hold the full column type. Example: table T, old a,
                        // new b, config "int" gives "alter table T change `a` `b` int", which is
                        // then run through ConvertToOtherSQL.
                        factory.ExecuteNonQuery(ConvertToOtherSQL("alter table " + tableName + " change `" + oldFieldName + "` `" + newFieldName + "` " + newFeildConfig));
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        SitePublicFunction.RecordError(ex);
                        erMsg = ex.ToString();
                        return false;
                    }
                }
                else if (database == "mssql")
                {
                    // sql collects the statements in the order they must run: drop matching
                    // indexes, rename, alter the type, add the default, and last recreate the
                    // indexes. It is all sent as one batch.
                    string sql = string.Empty, defaultStr = string.Empty, createIndex = string.Empty;

                    // sp_helpindex lists the table's indexes; the null check skips index handling
                    // when no table comes back.
                    DataTable dt = factory.ExecuteQuery("sp_helpindex '" + tableName.Replace("'", "''") + "'");
                    if (dt != null)
                    {
                        // Only indexes whose index_keys equal exactly the old column name are
                        // matched, so indexes over several columns, or with any other key text,
                        // are not dropped or recreated.
                        DataRow[] dr = dt.Select("index_keys='" + oldFieldName + "'");
                        foreach (DataRow r in dr)
                        {
                            // Each matched index is dropped before the rename and recreated under
                            // the same name on the new column at the end, so the rename is not
                            // blocked by the index and the index survives it.
                            sql += "drop index " + tableName + "." + r["index_name"].ToString() + ";";
                            createIndex += "create index " + r["index_name"].ToString() + " on " + tableName + " (" + newFieldName + ");";
                        }
                    }

                    // sp_rename runs only when the name actually changes; single quotes are
                    // doubled inside the N'' literals.
                    if (oldFieldName != newFieldName) sql += "execute sp_rename N'" + tableName.Replace("'", "''") + "." + oldFieldName.Replace("'", "''") + "', N'" + newFieldName.Replace("'", "''") + "', 'COLUMN';";


                    // The default part is cut out of the config so ALTER COLUMN receives only the
                    // type and nullability, and the default is added later as its own clause.
                    if (newFeildConfig.ToLower().Contains("default"))
                    {
                        // First form: a parenthesised default. Example: "int not null default (0)"
                        // gives group "default (0)", which becomes defaultStr unchanged.
                        Regex r = new Regex(".*(default\\s*\\(.*?\\))", RegexOptions.IgnoreCase);
                        string value = string.Empty;
                        if (r.IsMatch(newFeildConfig))
                        {
                            value = r.Match(newFeildConfig).Groups[1].Value;
                            defaultStr = value;
                        }
                        else
                        {
                            // Second form: an unparenthesised default. Example: "int default 0"
                            // gives group "default 0"; split on a space this yields "default" and
                            // "0", so defaultStr becomes "default(0)".
                            r = new Regex(".*(default\\s*[^\\s]+\\s*)", RegexOptions.IgnoreCase);
                            value = r.Match(newFeildConfig).Groups[1].Value;
                            string[] values = value.Split(' ');
                            defaultStr = values[0] + "(" + values[1] + ")";
                        }
                        // The matched text is removed from the config. "int default 0" leaves "int
                        // ", and "default 0" alone leaves an empty string.
                        newFeildConfig = newFeildConfig.Replace(value, "");
                    }

                    // When only a default was given, the config is now empty and no ALTER COLUMN
                    // is emitted.
                    if (!string.IsNullOrEmpty(newFeildConfig))
                        sql += "alter table " + tableName + " alter column [" + newFieldName + "] " + newFeildConfig + ";";

                    // Example: "alter table T add default(0) for [b] with values". This targets
                    // the new name because the rename comes earlier in the batch.
                    if (!string.IsNullOrEmpty(defaultStr))
                        sql += "alter table " + tableName + " add " + defaultStr + " for [" + newFieldName + "] with values;";

                    // Index recreation comes last so that it refers to the column under its new
                    // name.
                    sql += createIndex;

                    try
                    {
                        factory.ExecuteNonQuery(ConvertToOtherSQL(sql));
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        SitePublicFunction.RecordError(ex);
                        erMsg = ex.ToString();
                        return false;
                    }
                }
                else if (database == "sqlite")
                {
                    // Temporary name for the old table: an underscore, the table name, the current
                    // ticks and a random number, so it does not clash with an existing table.
                    string oldTableName = "_" + tableName + DateTime.Now.Ticks + new Random().Next().ToString();

                    string sql = "", columns = "", insert = "", value = "";
                    try
                    {
                        // sqlite_master stores the original CREATE TABLE text, which is parsed
                        // below to build the new definition.
                        sql = factory.ExecuteScalar("select sql from sqlite_master where Name='" + tableName.Replace("'", "''") + "'").ToString();
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        return false;
                    }
                    // Empty text means no such table; the method closes with rollback and returns
                    // false with a message.
                    if (string.IsNullOrEmpty(sql))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "不存数据表";
                        return false;
                    }

                    // Takes the text between the first "(" and the last character, drops line
                    // breaks and splits on commas. Example: "CREATE TABLE [T] ([Id] integer, [a]
                    // text)" gives "[Id] integer" and " [a] text".
                    foreach (string str in sql.Substring(sql.IndexOf("(") + 1, sql.Length - sql.IndexOf("(") - 2).Replace("\n", "").Replace("\r", "").Split(','))
                    {
                        // The first word of each piece is either a column name or a table-level
                        // keyword such as PRIMARY.
                        string columnStr = str.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                        // Matches the old name wrapped in any quotes or brackets; both sides are
                        // lowercased, so the comparison ignores case.
                        Regex r = new Regex("^[\"'\\[]*" + oldFieldName.ToLower() + "[\"'\\]]*$");
                        if (r.IsMatch(columnStr.ToLower()))
                        {
                            // With an empty newFieldName the matched column is left out of every
                            // list, so it is dropped from the rebuilt table.
                            if (!string.IsNullOrEmpty(newFieldName))
                            {
                                // Example: piece " [a] text", old a, new b, empty config:
                                // columnStr "[a]", remainder "text", so the definition becomes
                                // "[b] text". A non-empty config replaces the remainder instead.
                                columns += string.IsNullOrEmpty(columns) ? "[" + newFieldName + "] " + (string.IsNullOrEmpty(newFeildConfig) ? str.Replace(columnStr, "").Trim() : newFeildConfig)
                                    : ",[" + newFieldName + "] " + (string.IsNullOrEmpty(newFeildConfig) ? str.Replace(columnStr, "").Trim() : newFeildConfig);
                                // The insert list names the new column and the select list reads
                                // the old column, which moves the data across the rename.
                                insert += string.IsNullOrEmpty(insert) ? "[" + newFieldName + "]" : ",[" + newFieldName + "]";
                                value += string.IsNullOrEmpty(value) ? "[" + oldFieldName + "]" : ",[" + oldFieldName + "]";
                            }
                        }
                        else if (columnStr.ToLower() == "primary")
                        {
                            // A table-level PRIMARY KEY clause is copied into the definition but
                            // not into the insert or select lists.
                            columns += string.IsNullOrEmpty(columns) ? str : "," + str;
                        }
                        else
                        {
                            // Other columns keep their definition as is. Their names are stripped
                            // of quotes and brackets and then bracketed again, so the insert and
                            // select lists use the same name.
                            columns += string.IsNullOrEmpty(columns) ? str : "," + str;
                            insert += string.IsNullOrEmpty(insert) ? "[" + columnStr.Trim('\'').Trim('"').TrimStart('[').TrimEnd(']') + "]" : ",[" + columnStr.Trim('\'').Trim('"').TrimStart('[').TrimEnd(']') + "]";
                            value += string.IsNullOrEmpty(value) ? "[" + columnStr.Trim('\'').Trim('"').TrimStart('[').TrimEnd(']') + "]" : ",[" + columnStr.Trim('\'').Trim('"').TrimStart('[').TrimEnd(']') + "]";
                        }
                    }

                    // The batch order: switch foreign keys, rename the old table, create the new
                    // one, copy the rows, reset the sequence, switch foreign keys back, and drop
                    // the old table. The drop comes last so the data exists until it has been
                    // copied.
                    sql = "CREATE TABLE [" + tableName + "] (" + columns + ")";
                    sql = "PRAGMA foreign_keys = OF;ALTER TABLE [" + tableName + "] RENAME TO " + oldTableName + ";" + sql;
                    sql += ";INSERT INTO [" + tableName + "] (" + insert + ") SELECT " + value + " FROM " + oldTableName;
                    // The sqlite_sequence row for this table is set to 1.
                    sql += ";UPDATE sqlite_sequence SET seq = 1 WHERE name = '" + tableName.Replace("'", "''") + "'";
                    sql += ";PRAGMA foreign_keys = ON";
                    sql += ";Drop Table [" + oldTableName + "]";
                    try
                    {
                        // This batch is sent as is, without ConvertToOtherSQL, since it is already
                        // SQLite syntax.
                        factory.ExecuteNonQuery(sql);
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }

                #region 更改列信息

                try
                {
                    // A second BackLogic on the same factory makes the metadata lookup use the
                    // connection already open.
                    BackLogic logic = new BackLogic(factory, true);

                    // The table's T_Tables row supplies the TableId; if the table is not
                    // registered, the metadata update is skipped and the method still succeeds.
                    DataRow dr = logic.GetTableInfoByCondition("Name='" + tableName.Replace("'", "''") + "'", out erMsg);
                    if (dr != null)
                    {
                        if (string.IsNullOrEmpty(newFeildConfig))
                        {
                            // Without a config only the column name changes in T_TableColumns.
                            factory.Update("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("ColumnName"), new Shove.DatabaseFactory.Factory.FieldValueCollect(newFieldName), "TableId=" + dr["Id"].ToString() + " and ColumnName='" + oldFieldName.Replace("'", "''") + "'");
                        }
                        else
                        {
                            // The first word of the config is the type. Example: "decimal(10,2)
                            // not null" gives "decimal(10,2)", and the next step cuts it at "(" to
                            // "decimal".
                            string fieldConfig = newFeildConfig.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();

                            int columnLength = 0, columnRadixPoint = 0;
                            // Matches "(digits)" or "(digits,digits)" anywhere in the config.
                            string regexStr = string.Format("\\((\\d+|\\d+,\\d+)\\).*"), column = string.Empty;
                            if (fieldConfig.Contains("("))
                                fieldConfig = fieldConfig.Substring(0, fieldConfig.IndexOf("("));

                            Regex regex = new Regex(regexStr);
                            if (regex.IsMatch(newFeildConfig))
                            {
                                // Reads the first parenthesised part. "decimal(10,2)" gives length
                                // 10 and radix point 2, and "varchar(50)" gives 50 and 0. StrToInt
                                // falls back to 0 on text that does not parse.
                                int start = newFeildConfig.IndexOf("(") + 1;
                                column = newFeildConfig.Substring(start, newFeildConfig.IndexOf(")") - start);
                                if (column.Contains(","))
                                {
                                    columnLength = Shove._Convert.StrToInt(column.Split(',')[0].Trim(), 0);
                                    columnRadixPoint = Shove._Convert.StrToInt(column.Split(',')[1].Trim(), 0);
                                }
                                else
                                    columnLength = Shove._Convert.StrToInt(column, 0);
                            }

                            // Stores the new name, bare type, length and radix point on the row
                            // matched by TableId and the old name.
                            factory.Update("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("ColumnName", "ColumnType", "ColumnLength", "ColumnRadixPoint"), new Shove.DatabaseFactory.Factory.FieldValueCollect(newFieldName, fieldConfig, columnLength, columnRadixPoint), "TableId=" + dr["Id"].ToString() + " and ColumnName='" + oldFieldName.Replace("'", "''") + "'");
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                #endregion

                // Normal close with the rollback flag false after both the physical change and the
                // metadata update succeeded.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 删除数据库的列
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public bool DeleteColumn(string tableName, string fieldName, out string erMsg)
            {
                // erMsg starts empty; a provider lookup error ends the call before any connection
                // is opened.
                erMsg = string.Empty;

                string database = SitePublicFunction.GetDataProvider(out erMsg);
                if (!string.IsNullOrEmpty(erMsg)) return false;

                // The same factory serves the drop and the metadata delete, and each exit closes
                // it.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                if (database == "mysql")
                {
                    try
                    {
                        // Uses backtick quoting directly, without ConvertToOtherSQL.
                        factory.ExecuteNonQuery("alter table `" + tableName + "` drop column `" + fieldName + "`");
                    }
                    catch (MySqlException ex)
                    {
                        // MySQL error number 1091 is treated as success and closed without
                        // rollback; any other MySqlException rolls back and returns false. Other
                        // exception types are not caught here.
                        if (ex.Number == 1091)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                            return true;
                        }
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
                else if (database == "mssql")
                {
                    try
                    {
                        factory.ExecuteNonQuery("alter table [" + tableName + "] drop column [" + fieldName + "]");
                    }
                    catch (SqlException ex)
                    {
                        // SQL Server error number 4924 is likewise treated as success; any other
                        // SqlException rolls back.
                        if (ex.Number == 4924)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                            return true;
                        }
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
                else if (database == "sqlite")
                {
                    // SQLite first checks that the column exists. A missing column with no error
                    // counts as success; if the check reports an error, the method goes on to the
                    // rebuild.
                    BackLogic logic = new BackLogic(factory, true);

                    bool isHas = logic.ExistsTableColumn(tableName, fieldName, out erMsg);
                    if (!isHas && string.IsNullOrEmpty(erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                        return true;
                    }

                    // Temporary name built from the table name, ticks and a random number, as in
                    // ModifyColumn.
                    string oldTableName = "_" + tableName + DateTime.Now.Ticks + new Random().Next().ToString();

                    string sql = "", columns = "", insert = "";
                    try
                    {
                        sql = factory.ExecuteScalar("select sql from sqlite_master where Name='" + tableName.Replace("'", "''") + "'").ToString();
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                    // Empty CREATE text means no such table; the method closes with rollback and
                    // returns false.
                    if (string.IsNullOrEmpty(sql))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "不存数据表";
                        return false;
                    }

                    // Same split of the CREATE text as in ModifyColumn; each piece whose first
                    // word is not fieldName is kept.
                    foreach (string str in sql.Substring(sql.IndexOf("(") + 1, sql.Length - sql.IndexOf("(") - 2).Replace("\n", "").Replace("\r", "").Split(','))
                    {
                        string columnStr = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                        Regex r = new Regex("^[\"'\\[]*" + fieldName.ToLower() + "[\"'\\]]*$");
                        if (!r.IsMatch(columnStr.ToLower()))
                        {
                            // Kept pieces go into the new definition unchanged, and their bare,
                            // re-bracketed names go into insert.
                            columns += string.IsNullOrEmpty(columns) ? str : "," + str;
                            insert += string.IsNullOrEmpty(insert) ? "[" + columnStr.Trim('\'').Trim('"').TrimStart('[').TrimEnd(']') + "]" : ",[" + columnStr.Trim('\'').Trim('"').TrimStart('[').TrimEnd(']') + "]";
                        }
                    }

                    sql = "CREATE TABLE [" + tableName + "] (" + columns + ")";

                    sql = "PRAGMA foreign_keys = OF;ALTER TABLE [" + tableName + "] RENAME TO " + oldTableName + ";" + sql;
                    // The same name list serves as both target and source because no column is
                    // renamed, so the copy simply omits the dropped column.
                    sql += ";INSERT INTO [" + tableName + "] (" + insert + ") SELECT " + insert + " FROM " + oldTableName;
                    sql += ";UPDATE sqlite_sequence SET seq = 1 WHERE name = '" + tableName.Replace("'", "''") + "'";
                    sql += ";PRAGMA foreign_keys = ON";
                    sql += ";Drop Table [" + oldTableName + "]";

                    try
                    {
                        factory.ExecuteNonQuery(sql);
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = ex.ToString();
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }

                #region 更改列信息

                try
                {
                    BackLogic logic = new BackLogic(factory, true);
                    // The T_Tables lookup finds the TableId whose T_TableColumns row is deleted;
                    // an unregistered table skips this step.
                    DataRow dr = GetTableInfoByCondition("Name='" + tableName.Replace("'", "''") + "'", out erMsg);
                    if (dr != null)
                    {
                        factory.Delete("T_TableColumns", "TableId=" + dr["Id"].ToString() + " and ColumnName='" + fieldName.Replace("'", "''") + "'");
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                #endregion

                // Normal close without rollback after both steps succeeded.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 删除数据库对象
            /// </summary>
            /// <param name="tableName"></param>
            /// <returns></returns>
            public bool DropTable(string tableName, out string erMsg)
            {
                erMsg = string.Empty;

                // The connection is opened before the name check, so an empty name still closes it
                // with the rollback flag before returning false.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                if (string.IsNullOrEmpty(tableName))
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "表名为空";
                    return false;
                }

                BackLogic logic = new BackLogic(factory, true);
                // A table that does not exist counts as success; the method returns true without
                // touching metadata, and erMsg keeps whatever ExistsTable wrote.
                bool isExists = logic.ExistsTable(tableName, out erMsg);
                if (!isExists)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                    return true;
                }

                try
                {
                    // One batch drops the table, then deletes its column rows through a subquery
                    // on T_Tables, then deletes its T_Tables row. The column rows go first because
                    // the subquery needs the T_Tables row. ConvertSqlForDbs adapts the bracket
                    // syntax to the provider.
                    factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("drop table [" + tableName
                         + "];delete from T_TableColumns where TableId in (select Id from T_Tables where [Name]='" + tableName.Replace("'", "''") + "');delete from T_Tables where [Name]='" + tableName.Replace("'", "''") + "'"));
                }
                catch (Exception ex)
                {

                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 创建索引
            /// </summary>
            /// <param name="tableName">表名</param>
            /// <param name="indexName">索引名</param>
            /// <param name="isUnique">是否唯一</param>
            /// <param name="indexField">IndexField</param>
            /// <returns></returns>
            public bool CreateIndex(string tableName, string indexName, bool isUnique, string indexField)
            {
                // Unlike the schema methods above, this opens and closes with _isOpenTransaction,
                // and it reads the provider from SitePublicValue.DataProvider.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                string sql = string.Empty;
                try
                {
                    if (SitePublicValue.DataProvider == "sqlite")
                    {
                        // The count is parsed with a fallback of -1, so a value that does not
                        // parse counts as no index.
                        if (Shove._Convert.StrToInt(factory.ExecuteScalar("select count(1) as a from sqlite_master where [name]='" + indexName.Replace("'", "''") + "' and tbl_name='" + tableName.Replace("'", "''") + "'").ToString(), -1) > 0)
                            sql = "drop index " + indexName;
                    }
                    else if (SitePublicValue.DataProvider == "mysql")
                    {
                        // For MySQL the match requires table, index name and column all to agree.
                        if (Shove._Convert.StrToInt(factory.ExecuteScalar("select count(1) as a from information_schema.statistics where table_name='" + tableName.Replace("'", "''") + "' and index_name='" + indexName.Replace("'", "''") + "' and COLUMN_NAME='" + indexField.Replace("'", "''") + "'").ToString(), -1) > 0)
                            sql = "drop index " + indexName + " on " + tableName;
                    }
                    else if (SitePublicValue.DataProvider == "mssql" && Shove._Convert.StrToInt(factory.ExecuteScalar("select count(1) as a from sys.indexes where name='" + indexName.Replace("'", "''") + "'").ToString(), -1) > 0)
                        sql = "drop index " + tableName + "." + indexName;

                    // A non-empty sql marks an index already present; the method then returns true
                    // without calling CreateIndex.
                    if (!string.IsNullOrEmpty(sql))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }

                    // Otherwise Factory.CreateIndex builds the index; failures return false and
                    // are only logged, since this method has no erMsg.
                    factory.CreateIndex(tableName, indexName, isUnique, indexField);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);

                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 转换成其他数据库的SQL
            /// </summary>
            /// <param name="sql"></param>
            /// <returns></returns>
            public string ConvertToOtherSQL(string sql)
            {
                // The bracket signs are only replaced in the MySQL branch; SQL Server keeps
                // brackets.
                string sign1 = "[", sign2 = "]";

                string erMsg = string.Empty;
                // Errors from the provider lookup are ignored here; for sqlite or any other value
                // the SQL is returned unchanged.
                string database = SitePublicFunction.GetDataProvider(out erMsg);

                if (database == "mysql")
                {
                    sign1 = "`";
                    sign2 = "`";

                    // Example: "[Id] integer AUTOINCREMENT" becomes "`Id` integer AUTO_INCREMENT".
                    // LONG is replaced only as a whole word; all matches ignore case.
                    sql = sql.Replace("[", sign1);
                    sql = sql.Replace("]", sign2);
                    sql = Regex.Replace(sql, "AUTOINCREMENT", "AUTO_INCREMENT", RegexOptions.IgnoreCase);
                    sql = Regex.Replace(sql, "\\bLONG\\b", "bigint", RegexOptions.IgnoreCase);
                    sql = Regex.Replace(sql, "BOOLEAN", "bit", RegexOptions.IgnoreCase);

                }
                else if (database == "mssql")
                {
                    // Example: "[Id] integer AUTOINCREMENT" becomes "[Id] integer IDENTITY(1,1)".
                    // COLLATE NOCASE is removed, and TIMESTAMP becomes datetime.
                    sql = Regex.Replace(sql, "AUTOINCREMENT", "IDENTITY(1,1)", RegexOptions.IgnoreCase);
                    sql = Regex.Replace(sql, "COLLATE NOCASE", "", RegexOptions.IgnoreCase);
                    sql = Regex.Replace(sql, "TIMESTAMP", "datetime", RegexOptions.IgnoreCase);
                    sql = Regex.Replace(sql, "BOOLEAN", "bit", RegexOptions.IgnoreCase);
                    // Here LONG is replaced wherever those letters occur, not only as a whole
                    // word.
                    sql = Regex.Replace(sql, "LONG", "bigint", RegexOptions.IgnoreCase);
                    // Inserts into these two tables are wrapped in IDENTITY_INSERT switches by
                    // SetIdentity.
                    sql = this.SetIdentity(sql, "T_BPList");
                    sql = this.SetIdentity(sql, "T_NavigateTypes");
                }

                return sql;
            }

            /// <summary>
            /// 设置标识
            /// </summary>
            /// <param name="sql"></param>
            /// <param name="tableName"></param>
            /// <returns></returns>
            private string SetIdentity(string sql, string tableName)
            {
                // Splits on semicolons and drops empty pieces; each statement is written back
                // followed by a semicolon.
                string[] sqls = sql.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                StringBuilder builder = new StringBuilder();
                // first is true while the loop is inside a run of consecutive inserts into
                // tableName.
                bool first = false;
                foreach (string s in sqls)
                {
                    // Example: "INSERT INTO T_BPList ...;INSERT INTO T_BPList ...;select 1"
                    // becomes "SET IDENTITY_INSERT T_BPList ON;" then both inserts, then "SET
                    // IDENTITY_INSERT T_BPList OFF;select 1;". If the batch ends inside a run, no
                    // OFF is written.
                    if (Regex.IsMatch(s, "INSERT\\s+INTO\\s+" + tableName, RegexOptions.IgnoreCase))
                    {
                        if (!first)
                            builder.Append("SET IDENTITY_INSERT " + tableName + " ON;");
                        first = true;
                    }
                    else if (first)
                    {
                        builder.Append("SET IDENTITY_INSERT " + tableName + " OFF;");
                        first = false;
                    }
                    builder.Append(s + ";");
                }
                return builder.ToString();
            }

            public bool UpdateOptionByName(string optionName, string value, bool isSecurity, out string erMsg)
            {
                erMsg = string.Empty;

                // Opened and closed with false as the last argument, unlike the schema methods.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                long rows = -1;
                try
                {
                    // With isSecurity the value is encrypted with EncryptSES, using
                    // SitePublicFunction.PublicKey and utf-8, before it is stored.
                    if (isSecurity)
                        value = Shove._Security.Encrypt.EncryptSES(value, SitePublicFunction.PublicKey, "utf-8");

                    // optionName is used as the column name, and the empty condition updates every
                    // row of T_Options.
                    rows = factory.Update("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect(optionName), new Shove.DatabaseFactory.Factory.FieldValueCollect(value), "");
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                // Only a negative row count counts as failure; zero updated rows still returns
                // true.
                if (rows < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "更改系统设置失败";
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return true;
            }

            /// <summary>
            /// 检查用户是否有系统或栏目的权限
            /// </summary>
            /// <param name="userId">UserID</param>
            /// <param name="pIdOrnId">系统菜单ID或栏目Id</param>
            /// <param name="type">类型：1=系统，2=栏目</param>
            /// <param name="erMsg">out,错误</param>
            /// <returns></returns>
            public bool GetPowerByPowerId(long userId, int pIdOrnId, int type, out string erMsg)
            {
                erMsg = string.Empty;

                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;
                try
                {
                    // Type 1 looks for a 'system' row with PowerId; type 2 looks for a top-level
                    // 'navigate' row, one whose ParentId is -1 or null.
                    if (type == 1)
                    {
                        dt = factory.Open("T_BPower", null, "UserId=" + userId.ToString() + " and [Type]='system' and PowerId=" + pIdOrnId.ToString(), "", 0, 1);
                    }
                    else if (type == 2)
                    {
                        dt = factory.Open("T_BPower", null, "UserId=" + userId.ToString() + " and [Type]='navigate' and PowerId=" + pIdOrnId.ToString() + " and (ParentId=-1 or ParentId is null)", "", 0, 1);
                    }
                    else
                    {
                        // Any other type returns false with a message.
                        erMsg = "此方法限获取系统和栏目权限";
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                // Returns true when no matching row exists and false when one does. A query
                // failure also returns false, so callers must check erMsg to tell the two apart.
                if (dt == null || dt.Rows.Count == 0)
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// 检查用户是否有系统或栏目的权限
            /// </summary>
            /// <param name="userId">UserID</param>
            /// <param name="nId">栏目Id</param>
            /// <param name="typeId">类型ID</param>
            /// <param name="erMsg">out,错误</param>
            /// <returns></returns>
            public bool GetPowerByTypeId(long userId, int nId, int typeId, out string erMsg)
            {
                erMsg = string.Empty;

                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;
                try
                {
                    // Matches a 'navigate' row whose PowerId is typeId and whose ParentId is nId,
                    // which makes the column id the parent here.
                    dt = factory.Open("T_BPower", null, "UserId=" + userId.ToString() + " and [Type]='navigate' and PowerId=" + typeId.ToString() + " and ParentId=" + nId.ToString(), "", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                // Same result rule as GetPowerByPowerId: true when no row matches, false when one
                // does or when the query fails.
                if (dt == null || dt.Rows.Count == 0)
                    return true;
                else
                    return false;
            }
        }
    }
}
