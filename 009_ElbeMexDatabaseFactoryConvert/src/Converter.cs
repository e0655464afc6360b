/*
 * Copies the table, index and view structure of a SQLite database, and optionally its rows, into
 * SQL Server or MySQL. Each public conversion opens the source with GetConnection and builds a
 * Database model from sqlite_master through GetDatabase, GetFields and GetField. It then opens the
 * target and works table by table: any existing target table is moved into a "__EIMS__BAK__" copy,
 * the table is recreated with mapped types and defaults, the index statements are run, and rows
 * are loaded either from SQLite or back from the copy. Views come last, in up to three passes. No
 * connection is stored in fields, and the failure branches close the connections opened so far
 * before returning false with a message in Description.
 */
using MySql.Data.MySqlClient;
using ElbeMex.DatabaseFactory.Convert.Model;
using Shove;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace ElbeMex.DatabaseFactory.Convert
{
    /// <summary>
    /// 数据库类型转化类
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// 通过连接字符串打开数据库，返回数据库操作对象，如果失败返回null
        /// </summary>
        /// <typeparam name="T">数据库操作类（DbConnection的子类）</typeparam>
        /// <param name="connectionString">数据库连接串</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private T GetConnection<T>(string connectionString) where T : DbConnection, new()
        {
            // Only Open sits inside the try. Any exception it throws becomes default(T), which is
            // null for these connection classes, so callers test for null and for the Open state
            // rather than catching.
            T t = new T();
            t.ConnectionString = connectionString;
            try
            {
                t.Open();
                return t;
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// 从SQLite数据库中读入一个数据库的结构
        /// </summary>
        /// <param name="connection">连接到SQLite数据库的连接</param>
        /// <returns>包含数据库结构的DataBase类的实例，失败时返回null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElbeMex.DatabaseFactory.Convert.Model.Database GetDatabase(SQLiteConnection connection)
        {
            // A null result here is what both conversions report as a failure to read the source
            // structure.
            if (connection == null || connection.State != ConnectionState.Open)
            {
                return null;
            }
            ElbeMex.DatabaseFactory.Convert.Model.Database db = new ElbeMex.DatabaseFactory.Convert.Model.Database();
            // The sql column holds each table's CREATE TABLE text, and GetFields parses that text
            // to get the columns. Ordering by name fixes the order in which tables are created on
            // the target.
            SQLiteDataAdapter da = new SQLiteDataAdapter("select name, sql from sqlite_master where type = 'table' order by name;", connection);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // All index rows are loaded once, ordered by rootpage, and filtered per table further
            // down.
            SQLiteDataAdapter indexda = new SQLiteDataAdapter("select tbl_name, name, sql from sqlite_master where type = 'index' order by rootpage;", connection);
            DataTable indexdt = new DataTable();
            indexda.Fill(indexdt);
            if (dt != null)
            {
                string tbl;
                foreach (DataRow dr in dt.Rows)
                {
                    tbl = dr["name"].ToString();
                    // SQLite's own bookkeeping tables are skipped, with the names compared
                    // case-insensitively.
                    if (!tbl.ToLower().Equals("sqlite_master") && !tbl.ToLower().Equals("sqlite_temp_master") && !tbl.ToLower().Equals("sqlite_sequence"))
                    {
                        IList<ElbeMex.DatabaseFactory.Convert.Model.Field> fs = GetFields(connection, tbl, dr["sql"].ToString());
                        // A table whose definition yields no fields is left out of the model
                        // completely, and so are its indexes.
                        if (fs != null && fs.Count >= 1)
                        {
                            ElbeMex.DatabaseFactory.Convert.Model.Table t = new ElbeMex.DatabaseFactory.Convert.Model.Table(tbl);
                            for (int j = 0; j < fs.Count; j++)
                            {
                                t.AddField(fs[j]);
                            }
                            // The filter keeps only the index rows that belong to the current
                            // table.
                            DataRow[] indexrows = indexdt.Select("tbl_name='" + tbl + "'");
                            foreach (DataRow indexdr in indexrows)
                            {
                                // Indexes that SQLite creates by itself have a NULL sql value,
                                // which arrives as DBNull and turns into an empty string, so they
                                // are skipped. Only indexes created with an explicit CREATE INDEX
                                // statement are carried over, as text.
                                if (indexdr["sql"] != null && indexdr["sql"].ToString().Trim() != "")
                                {
                                    ElbeMex.DatabaseFactory.Convert.Model.Index i = new ElbeMex.DatabaseFactory.Convert.Model.Index(indexdr["name"].ToString(), indexdr["sql"].ToString());
                                    t.AddIndex(i);
                                }
                            }
                            db.AddTable(t);
                        }
                    }
                }
            }
            // Each view's text is rewritten by ReplaceMSSQLViewSnytaxError here, so both target
            // converters start from the same rewritten statement.
            SQLiteCommand cmdViews = new SQLiteCommand("select name, sql from sqlite_master where type = 'view' order by name;", connection);
            SQLiteDataReader drViews = cmdViews.ExecuteReader();
            if (drViews != null)
            {
                string viewName;
                while (drViews.Read())
                {
                    viewName = drViews["name"].ToString();
                    db.AddView(new ElbeMex.DatabaseFactory.Convert.Model.View(viewName, ReplaceMSSQLViewSnytaxError(drViews["sql"].ToString())));
                }
            }
            // Only the reader is closed. The connection stays open because the caller later reads
            // row data through it.
            drViews.Close();
            return db;
        }

        /// <summary>
        /// 读取SQLite数据表字段名和属性
        /// </summary>
        /// <param name="connection">数据库连接</param>
        /// <param name="tableName">数据表名</param>
        /// <param name="syntax">列定义语句</param>
        /// <returns>字段集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<ElbeMex.DatabaseFactory.Convert.Model.Field> GetFields(SQLiteConnection connection, string tableName, string syntax)
        {
            // The column list is the text between the first '(' and the last ')'. For example,
            // CREATE TABLE t (id INTEGER, name VARCHAR(20)) gives "id INTEGER, name VARCHAR(20)".
            syntax = syntax.Substring(syntax.IndexOf("(") + 1);
            syntax = syntax.Substring(0, syntax.LastIndexOf(")"));
            // Each comma-separated piece is handed to GetField as one column definition or table
            // constraint.
            string[] items = syntax.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (items == null || items.Length < 1)
            {
                return null;
            }
            IList<ElbeMex.DatabaseFactory.Convert.Model.Field> fs = new List<ElbeMex.DatabaseFactory.Convert.Model.Field>();
            // GetField fills pri only when the item is a table-level PRIMARY KEY (...) clause.
            string pri = "";
            for (int i = 0; i < items.Length; i++)
            {
                ElbeMex.DatabaseFactory.Convert.Model.Field f = GetField(connection, tableName, items[i], ref pri);
                // A null field together with a non-empty pri marks the PRIMARY KEY clause. The
                // column with that name, compared case-insensitively, gets its key flag, and the
                // loop stops, so items after the clause are not read. A null field with an empty
                // pri is an item that could not be parsed, and it is skipped.
                if (f == null)
                {
                    if (string.IsNullOrEmpty(pri))
                    {
                        continue;
                    }
                    for (int j = 0; j < fs.Count; j++)
                    {
                        if (fs[j].Name.ToLower() == pri.ToLower())
                        {
                            fs[j].IsPRIMARY_KEY = true;
                            break;
                        }
                    }
                    break;
                }
                else if (!string.IsNullOrEmpty(f.Name))
                {
                    // Only fields with a non-empty name are kept.
                    fs.Add(f);
                }
            }
            return fs;
        }

        /// <summary>
        /// 读取SQLite数据库字段名和属性
        /// </summary>
        /// <param name="connection">数据库连接</param>
        /// <param name="tableName">数据表名</param>
        /// <param name="syntax">列定义语句</param>
        /// <param name="pri">主键</param>
        /// <returns>字段</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElbeMex.DatabaseFactory.Convert.Model.Field GetField(SQLiteConnection connection, string tableName, string syntax, ref string pri)
        {
            // The listed whitespace characters are trimmed, then a single space is appended. The
            // later patterns all need whitespace after the last token, so "name TEXT" becomes
            // "name TEXT " and the type can match at the end.
            syntax = syntax.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }) + " ";
            // pri is reset on every call so that GetFields sees a value only for the key clause
            // item.
            pri = "";
            string name = "";
            string type = "";
            int length = 0;
            bool isAutoIncrement = false;
            bool isPrimaryKey = false;
            bool isNotNull = false;
            string defaultValue = "";
            //-----第一步：使用正则表达式找出主键-----
            Regex r = new Regex("^PRIMARY[\\s\\t\\r\\n\\v\\f]+?KEY[\\s\\t\\r\\n\\v\\f]+?[(](?<L0>[^)]+?)[)]",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // The pattern is anchored at the start, so it matches only a constraint item such as
            // PRIMARY KEY ("id"), never a column that is declared as a primary key inline.
            Match m = r.Match(syntax);
            if (m.Success)
            {
                string keyPart = m.Groups["L0"].Value;
                // The name must be followed by a quote or whitespace to match; a space is appended
                // so that an unquoted name at the end of the list matches too.
                r = new Regex("[\"]*?(?<L0>[^\"\\s\\t\\r\\n\\v\\f]+?)[\"\\s\\t\\r\\n\\v\\f]",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled);
                // Traced example: keyPart "\"id\"" becomes "\"id\" ". The optional quote is
                // consumed, L0 grows lazily to "id", and the closing quote ends the match, so pri
                // = "id".
                m = r.Match(keyPart + " ");
                if (m.Success)
                {
                    pri = m.Groups["L0"].Value;
                }
                // Returning null tells GetFields that this item is the key constraint and not a
                // column.
                return null;
            }
            //-----第二步：分析部分列属性-----
            r = new Regex("[\\s\\t\\r\\n\\v\\f]+?AUTOINCREMENT[\\s\\t\\r\\n\\v\\f]+?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Each keyword pattern needs whitespace on both sides. The first token (the column
            // name) therefore never matches, and the appended trailing space lets a keyword at the
            // end still count. For example, "id INTEGER PRIMARY KEY AUTOINCREMENT " sets both
            // isPrimaryKey and isAutoIncrement.
            isAutoIncrement = r.IsMatch(syntax);
            r = new Regex("[\\s\\t\\r\\n\\v\\f]+?PRIMARY[\\s\\t\\r\\n\\v\\f]+?KEY[\\s\\t\\r\\n\\v\\f]+?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            isPrimaryKey = r.IsMatch(syntax);
            r = new Regex("[\\s\\t\\r\\n\\v\\f]+?NOT[\\s\\t\\r\\n\\v\\f]+?NULL[\\s\\t\\r\\n\\v\\f]+?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            isNotNull = r.IsMatch(syntax);
            r = new Regex("[\\s\\t\\r\\n\\v\\f]+?DEFAULT[\\s\\t\\r\\n\\v\\f]+?(?<L0>[^\\s\\t\\r\\n\\v\\f]+?)[\\s\\t\\r\\n\\v\\f]+?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Only the first whitespace-free token after DEFAULT is captured, with any quotes
            // kept. "DEFAULT 'abc' " gives "'abc'", and "DEFAULT 0 " gives "0".
            m = r.Match(syntax);
            if (m.Success)
            {
                defaultValue = m.Groups["L0"].Value;
            }
            //-----第三步：分析列名、类型名、长度-----
            r = new Regex("^(?<L0>[^\\s\\t\\r\\n\\v\\f]+?)[\\s\\t\\r\\n\\v\\f]+?(?<L1>[^\\s\\t\\r\\n\\v\\f]+?)[\\s\\t\\r\\n\\v\\f]+?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // The definition needs at least a name token and a type token. An item such as "id "
            // with no type fails here and returns null with pri empty, so GetFields skips it.
            m = r.Match(syntax);
            if (!m.Success)
            {
                return null;
            }
            name = m.Groups["L0"].Value;
            // One pair of surrounding brackets, double quotes or single quotes is removed. "[user
            // name]" cannot reach this point intact, because the earlier split on whitespace stops
            // at the space.
            if ((name.StartsWith("[") && name.EndsWith("]"))
                || (name.StartsWith("\"") && name.EndsWith("\""))
                || (name.StartsWith("'") && name.EndsWith("'")))
            {
                name = name.Substring(1, name.Length - 2);
            }
            type = m.Groups["L1"].Value;
            // Any size is split off the type. "VARCHAR(50)" gives type "VARCHAR" and length 50. A
            // type without a parenthesised number keeps length 0, which the mapping methods treat
            // as "no explicit length".
            r = new Regex("(?<L0>[^(]+?)[(](?<L1>[\\d]+?)[)]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            m = r.Match(type);
            if (m.Success)
            {
                type = m.Groups["L0"].Value;
                length = _Convert.StrToInt(m.Groups["L1"].Value, 0);
            }
            // The trimmed, uppercased copy t is used only for comparisons. The stored type keeps
            // its original text, and the mapping methods normalise it again.
            string t = type.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            if (t == "VARCHAR" || t == "NVARCHAR")
            {   //怀疑SQLite中字符串长度按字符统计而不是按字节统计，所以下面尝试获取字符串实际长度并适当增大目标长度
                // This reads the longest value actually stored in the column. ifnull turns an
                // empty table's NULL maximum into 0. The column name is bracketed, but the table
                // name is inserted bare.
                SQLiteCommand cmdRowMax = new SQLiteCommand("select ifnull(max(length([" + name + "])), 0) as max_length from " + tableName, connection);
                SQLiteDataReader drMax = cmdRowMax.ExecuteReader();
                drMax.Read();
                // The longest stored length is doubled and replaces the declared length only when
                // it is larger. For example, VARCHAR(50) with a longest value of 40 gives 80, so
                // the field length becomes 80. With a longest value of 20 it gives 40 and the
                // length stays 50.
                int l = _Convert.StrToInt(drMax[0].ToString(), 0) * 2;
                drMax.Close();
                if (l > length)
                {
                    length = l;
                }
            }
            //---------------
            if (!string.IsNullOrEmpty(defaultValue))
            {
                // Numeric defaults are rewritten as number text. INTEGER goes through
                // _Convert.StrToInt with 0 passed as the fallback argument, and FLOAT, REAL and
                // NUMERIC go through StrToDouble with 0.0. Other types keep the raw token.
                if (t == "INTEGER")
                {
                    defaultValue = _Convert.StrToInt(defaultValue, 0).ToString();
                }
                else if (t == "FLOAT" || t == "REAL" || t == "NUMERIC")
                {
                    defaultValue = _Convert.StrToDouble(defaultValue, 0.0d).ToString();
                }
            }
            // The type passed here is the SQLite type name. The MSSQL and MySQL mappings are
            // chosen later from it.
            return new ElbeMex.DatabaseFactory.Convert.Model.Field(name, type, length, isAutoIncrement, isPrimaryKey, isNotNull, defaultValue);
        }

        /// <summary>
        /// 视图语句出现错误可以在这个方法中修正之
        /// </summary>
        /// <param name="oldViewSql">旧语句</param>
        /// <returns>新语句</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReplaceMSSQLViewSnytaxError(string oldViewSql)
        {
            // The text is trimmed first so that the StartsWith test below is not thrown off by
            // leading whitespace.
            oldViewSql = oldViewSql.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 });
            // This applies only when the view name right after "CREATE VIEW " (single spaces, any
            // case) is in double quotes.
            if (oldViewSql.StartsWith("CREATE VIEW \"", StringComparison.OrdinalIgnoreCase))
            {
                // Both calls are given the index of the first double quote still left in the text:
                // first with '[' and then, once that quote is gone, with ']'. With ReplaceAt
                // putting the character at that index, CREATE VIEW "v" AS ... becomes CREATE VIEW
                // [v] AS ....
                oldViewSql = _String.ReplaceAt(oldViewSql, '[', oldViewSql.IndexOf('"'));
                oldViewSql = _String.ReplaceAt(oldViewSql, ']', oldViewSql.IndexOf('"'));
            }
            return oldViewSql;
        }

        /// <summary>
        /// 是否包含某个列
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="colName">列名</param>
        /// <returns>bool</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ContainsCol(DataRow row, string colName)
        {
            // The answer comes from indexing the row by column name. Success returns true at once,
            // and an exception moves on to the next pass. A row with no items returns false
            // without trying.
            for (int i = 0; i < row.ItemArray.Length; i++)
            {
                try
                {
                    object o = row[colName];
                    return true;
                }
                catch
                {
                    continue;
                }
            }
            return false;
        }

        /// <summary>
        /// 将SQLite数据库转成MSSQL数据库
        /// </summary>
        /// <param name="SQLite_ConnectionString">SQLite数据库连接字符串</param>
        /// <param name="MSSQL_ConnectionString">MSSQL数据库连接字符串</param>
        /// <param name="IsWithData">是否传输数据</param>
        /// <param name="Description">执行时的描述</param>
        /// <returns>是否执行成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SQLiteToMSSQL(string SQLite_ConnectionString, string MSSQL_ConnectionString, bool IsWithData, ref string Description)
        {
            // Description is cleared first, so a successful run leaves it empty.
            Description = "";
            // A rooted path, such as a full path to the database file, is wrapped into a SQLite
            // connection string with Version=3. Any other value is used as a connection string as
            // it is.
            if (Path.IsPathRooted(SQLite_ConnectionString))
            {
                SQLite_ConnectionString = "data source=" + SQLite_ConnectionString + ";Version=3";
            }
            SQLiteConnection sqliteConnection = GetConnection<SQLiteConnection>(SQLite_ConnectionString);
            if (sqliteConnection == null || sqliteConnection.State != ConnectionState.Open)
            {
                Description = "连接源数据库发生错误，请检查网站源数据库文件(基本数据库文件)";
                return false;
            }
            // The whole source structure is read before the target is opened, so an unreadable
            // source stops the run without touching the target.
            ElbeMex.DatabaseFactory.Convert.Model.Database db = GetDatabase(sqliteConnection);
            if (db == null)
            {
                sqliteConnection.Close();
                Description = "从原数据中读取表、视图结构发生错误";
                return false;
            }
            SqlConnection mssqlConnection = GetConnection<SqlConnection>(MSSQL_ConnectionString);
            if (mssqlConnection == null || mssqlConnection.State != ConnectionState.Open)
            {
                sqliteConnection.Close();
                Description = "连接目标数据库发生错误，请检查连接字符串";
                return false;
            }
            //---------------------------------------------------
            //创建数据表、索引、拷贝数据表中的行数据
            //---------------------------------------------------
            for (int i = 0; i < db.Tables.Count; i++)
            {
                ElbeMex.DatabaseFactory.Convert.Model.Table t = db.Tables[i];
                // The backup name is the table name with a fixed prefix. A backup left by an
                // earlier run is dropped at the start of the batch below.
                string tbl_bak = "__EIMS__BAK__" + t.Name;
                //备份数据表
                string cmdText = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'" + tbl_bak + "') AND type in (N'U')) DROP TABLE " + tbl_bak + ";\r\n";
                // The batch drops the stale backup. If the table exists, it copies the table into
                // the backup with SELECT INTO, drops the table and selects 1; otherwise it selects
                // 0. That single value decides later whether backed-up rows can be restored when
                // no data is copied from SQLite.
                cmdText += "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'" + t.Name + "') AND type in (N'U')) BEGIN SELECT * INTO " + tbl_bak + " FROM " + t.Name + "; DROP TABLE " + t.Name + "; SELECT 1; END ELSE SELECT 0;";
                SqlCommand cmdCheck = new SqlCommand(cmdText, mssqlConnection);
                SqlDataReader drCheck = null;
                try
                {
                    // A failure here stops the whole conversion. Tables handled before this one
                    // stay in their converted state.
                    drCheck = cmdCheck.ExecuteReader();
                }
                catch
                {
                    sqliteConnection.Close();
                    mssqlConnection.Close();
                    Description = "检查并备份数据表“" + t.Name + "”发生错误";
                    return false;
                }
                drCheck.Read();
                bool isExistsForBak = (drCheck[0].ToString() == "1");
                drCheck.Close();
                //创建数据表
                cmdText = "CREATE TABLE " + t.Name + " (";
                // This second definition is the same table under the name "_temp" but without
                // IDENTITY. It exists so that rows with explicit key values can be loaded by the
                // data adapter and moved across afterwards.
                string cmdText_primaryKey = "CREATE TABLE " + t.Name + "_temp (";
                // Every column is listed in declaration order, for example "[id], [name]". The
                // list becomes the explicit column list needed by the IDENTITY_INSERT copy.
                string autoIncrementKeys = "";
                bool isAutoIncrement_bak = false;
                for (int j = 0; j < t.FieldCount; j++)
                {
                    if (j > 0)
                    {
                        cmdText += ", ";
                        cmdText_primaryKey += ", ";
                        autoIncrementKeys += ", ";
                    }
                    // Example: field id, type INTEGER, auto increment, primary key, not null, no
                    // default, gives "[id] INT IDENTITY(1,1) PRIMARY KEY NOT NULL " (the trailing
                    // space comes from the empty default).
                    cmdText += "[" + t.Fields[j].Name + "] " + MSSQLDBType(t.Fields[j].DbType, t.Fields[j].Length) + (t.Fields[j].IsAUTO_INCREMENT ? " IDENTITY(1,1)" : "") + (t.Fields[j].IsPRIMARY_KEY ? " PRIMARY KEY" : "") + (t.Fields[j].IsNOT_NULL ? " NOT NULL" : " NULL") + " " + GetMSSQLDefaultValue(t.Fields[j].DbType, t.Fields[j].DefaultValue);
                    //==============
                    if (t.Fields[j].IsAUTO_INCREMENT)
                    {
                        isAutoIncrement_bak = true;
                    }
                    //==============
                    cmdText_primaryKey += "[" + t.Fields[j].Name + "] " + MSSQLDBType(t.Fields[j].DbType, t.Fields[j].Length) + (t.Fields[j].IsPRIMARY_KEY ? " PRIMARY KEY" : "") + (t.Fields[j].IsNOT_NULL ? " NOT NULL" : " NULL") + " " + GetMSSQLDefaultValue(t.Fields[j].DbType, t.Fields[j].DefaultValue);
                    autoIncrementKeys += "[" + t.Fields[j].Name + "]";
                }
                cmdText += ");";
                cmdText_primaryKey += ");";
                // The "_temp" table is created only when some column is IDENTITY, and it is
                // created in the same batch as the real table.
                if (isAutoIncrement_bak)
                {
                    cmdText += cmdText_primaryKey;
                }
                cmdCheck.CommandText = cmdText;
                try
                {
                    cmdCheck.ExecuteNonQuery();
                }
                catch
                {
                    sqliteConnection.Close();
                    mssqlConnection.Close();
                    Description = "创建数据表“" + t.Name + "”发生错误";
                    return false;
                }
                //创建索引
                foreach (ElbeMex.DatabaseFactory.Convert.Model.Index index in t.Indexs)
                {
                    // Index statements run exactly as SQLite stored them. A failure stops the
                    // conversion and puts the statement text into Description.
                    cmdCheck.CommandText = index.Sql;
                    try
                    {
                        cmdCheck.ExecuteNonQuery();
                    }
                    catch
                    {
                        sqliteConnection.Close();
                        mssqlConnection.Close();
                        Description = "创建索引“" + index.Name + "”发生错误：" + index.Sql;
                        return false;
                    }
                }
                //拷贝数据
                if (IsWithData)
                {
                    DataSet mssqlDs = new DataSet();
                    // The select returns no rows but gives a DataTable with the target's column
                    // layout. It targets "_temp" when there is an IDENTITY column, so that key
                    // values can be inserted.
                    SqlDataAdapter mssqlDa = new SqlDataAdapter("select * from " + t.Name + (isAutoIncrement_bak ? "_temp" : ""), mssqlConnection);
                    mssqlDa.Fill(mssqlDs);
                    DataTable sqliteDt = new DataTable();
                    SQLiteDataAdapter sqliteDa = new SQLiteDataAdapter("select * from " + t.Name, sqliteConnection);
                    sqliteDa.Fill(sqliteDt);
                    foreach (DataRow dr in sqliteDt.Rows)
                    {
                        DataRow ndr = mssqlDs.Tables[0].NewRow();
                        // Values are copied by position. This relies on select * from SQLite
                        // returning columns in the same order as the parsed field list used to
                        // create the target table.
                        ndr.ItemArray = dr.ItemArray;
                        mssqlDs.Tables[0].Rows.Add(ndr);
                    }
                    // The command builder registers with the adapter and generates the INSERT that
                    // Update uses, even though the variable itself is never read.
                    SqlCommandBuilder mssqlCd = new SqlCommandBuilder(mssqlDa);
                    if (mssqlDs.HasChanges())
                    {
                        try
                        {
                            // GetChanges holds the added rows, and Update inserts each one. There
                            // is no transaction here, so rows inserted before a failure stay in
                            // the table.
                            DataSet chdDs = mssqlDs.GetChanges();
                            mssqlDa.Update(chdDs, chdDs.Tables[0].TableName);
                            chdDs.AcceptChanges();
                        }
                        catch
                        {
                            sqliteConnection.Close();
                            mssqlConnection.Close();
                            Description = "传输数据表“" + t.Name + "”的行数据发生错误";
                            return false;
                        }
                    }
                    //==============================
                    //复原因自动标识列拷贝而产生的新建的表
                    if (isAutoIncrement_bak)
                    {
                        // The rows move from "_temp" into the real table with explicit identity
                        // values, and "_temp" is then dropped. The column list and select * line
                        // up because both CREATE statements listed the same fields in the same
                        // order.
                        cmdCheck.CommandText = "SET IDENTITY_INSERT " + t.Name + " ON; insert into " + t.Name + "(" + autoIncrementKeys + ") select * from " + t.Name + "_temp; SET IDENTITY_INSERT " + t.Name + " OFF; drop table " + t.Name + "_temp;";
                        try
                        {
                            cmdCheck.ExecuteNonQuery();
                        }
                        catch
                        {
                            sqliteConnection.Close();
                            mssqlConnection.Close();
                            Description = "传输数据表“" + t.Name + "”的行数据发生错误";
                            return false;
                        }
                    }
                    //==============================
                }
                else
                {
                    // When no source data is copied, a table that existed before gets its old rows
                    // back from the backup, mapped into the new layout.
                    if (isExistsForBak)
                    {
                        DataTable mssqlDt = new DataTable();
                        SqlDataAdapter mssqlDa = new SqlDataAdapter("select * from " + tbl_bak, mssqlConnection);
                        mssqlDa.Fill(mssqlDt);
                        //==============================
                        if (mssqlDt.Rows.Count > 0)
                        {
                            DataSet mssqlDs = new DataSet();
                            SqlDataAdapter mssqlDa2 = new SqlDataAdapter("select * from " + t.Name + (isAutoIncrement_bak ? "_temp" : ""), mssqlConnection);
                            mssqlDa2.Fill(mssqlDs);
                            foreach (DataRow mssqr in mssqlDt.Rows)
                            {
                                DataRow ndr = mssqlDs.Tables[0].NewRow();
                                //===========================
                                for (int n = 0; n < db.Tables[i].Fields.Count; n++)
                                {
                                    if (ContainsCol(mssqr, db.Tables[i].Fields[n].Name))
                                    {
                                        // The index n of the model field is used as the column
                                        // index in the target DataTable, which assumes the target
                                        // columns are in model field order.
                                        ndr[n] = mssqr[db.Tables[i].Fields[n].Name];
                                    }
                                }
                                //===========================
                                mssqlDs.Tables[0].Rows.Add(ndr);
                            }
                            SqlCommandBuilder mssqlCd = new SqlCommandBuilder(mssqlDa2);
                            if (mssqlDs.HasChanges())
                            {
                                try
                                {
                                    DataSet chdDs = mssqlDs.GetChanges();
                                    mssqlDa2.Update(chdDs, chdDs.Tables[0].TableName);
                                    chdDs.AcceptChanges();
                                }
                                catch
                                {
                                    sqliteConnection.Close();
                                    mssqlConnection.Close();
                                    Description = "传输数据表“" + t.Name + "”的行数据发生错误";
                                    return false;
                                }
                            }
                            //=============================
                            //复原因自动标识列拷贝而产生的新建的表
                            if (isAutoIncrement_bak)
                            {
                                // This is the same move from "_temp" into the real table as in the
                                // data-copy branch.
                                cmdCheck.CommandText = "SET IDENTITY_INSERT " + t.Name + " ON; insert into " + t.Name + "(" + autoIncrementKeys + ") select * from " + t.Name + "_temp; SET IDENTITY_INSERT " + t.Name + " OFF; drop table " + t.Name + "_temp;";
                                try
                                {
                                    cmdCheck.ExecuteNonQuery();
                                }
                                catch
                                {
                                    sqliteConnection.Close();
                                    mssqlConnection.Close();
                                    Description = "传输数据表“" + t.Name + "”的行数据发生错误";
                                    return false;
                                }
                            }
                            //=============================
                        }
                    }
                }
                // "_temp" is dropped in every case, and errors are ignored. Often the table does
                // not exist, either because there is no IDENTITY column or because the restore
                // step already dropped it. This also removes "_temp" when no rows were restored,
                // for example when the backup was empty.
                cmdCheck.CommandText = "drop table " + t.Name + "_temp;";
                try
                {
                    cmdCheck.ExecuteNonQuery();
                }
                catch { }
            }
            //---------------------------------------------------
            //创建视图（因为视图执行时会找数据表，所以视图要放在最后执行）
            //---------------------------------------------------
            IList<ElbeMex.DatabaseFactory.Convert.Model.View> err_Views = new List<ElbeMex.DatabaseFactory.Convert.Model.View>();
            IList<ElbeMex.DatabaseFactory.Convert.Model.View> err_Views2 = new List<ElbeMex.DatabaseFactory.Convert.Model.View>();
            for (int i = 0; i < db.Views.Count; i++)
            {
                string view_name = db.Views[i].Name;
                // Any existing view of the same name is dropped first. A failure of either the
                // drop or the create sends the view to the next pass.
                string cmdText = "IF EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[" + view_name + "]')) BEGIN DROP VIEW [" + view_name + "] END"; //=========20130723追加：修复SQLServer的问题（创建新版时会先删除已存在的视图）===
                SqlCommand cmd = new SqlCommand(cmdText, mssqlConnection);
                try
                {
                    cmd.ExecuteNonQuery();
                    // SQLite's "||" string concatenation becomes "+", which SQL Server uses for
                    // concatenation. Every "||" in the text is replaced, including any inside
                    // string literals.
                    cmd.CommandText = db.Views[i].Sql.Replace("||", "+");
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    err_Views.Add(db.Views[i]);
                }
            }
            // Example: if view a selects from view b, a sorts first, fails in pass one, and
            // succeeds here because b now exists.
            for (int i = 0; i < err_Views.Count; i++)
            {
                string view_name = err_Views[i].Name;
                string cmdText = "IF EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[" + view_name + "]')) BEGIN DROP VIEW [" + view_name + "] END"; //=========20130723追加：修复SQLServer的问题（创建新版时会先删除已存在的视图）===
                SqlCommand cmd = new SqlCommand(cmdText, mssqlConnection);
                try
                {
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = err_Views[i].Sql.Replace("||", "+");
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    err_Views2.Add(err_Views[i]);
                }
            }
            // The third pass is the last. A view that still fails stops the conversion, although
            // all tables and the views created so far stay in place.
            for (int i = 0; i < err_Views2.Count; i++)
            {
                string view_name = err_Views2[i].Name;
                string cmdText = "IF EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[" + view_name + "]')) BEGIN DROP VIEW [" + view_name + "] END"; //=========20130723追加：修复SQLServer的问题（创建新版时会先删除已存在的视图）===
                SqlCommand cmd = new SqlCommand(cmdText, mssqlConnection);
                try
                {
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = err_Views2[i].Sql.Replace("||", "+");
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    sqliteConnection.Close();
                    mssqlConnection.Close();
                    Description = "更新视图“" + view_name + "”发生错误";
                    return false;
                }
            }
            //---------------------------------------------------
            sqliteConnection.Close();
            mssqlConnection.Close();
            return true;
        }

        /// <summary>
        /// 获取MSSQL类型
        /// </summary>
        /// <param name="mysqldbtypename">SQLite类型名</param>
        /// <param name="length">长度，0时为默认长度，小于0则表示无限大</param>
        /// <returns>对应的MSSQL类型名</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string MSSQLDBType(string mysqldbtypename, int length)
        {
            // The SQLite type name is normalised and then mapped. Unknown names, including types
            // with spaces that GetField could not separate, fall to NVARCHAR(MAX).
            mysqldbtypename = mysqldbtypename.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            switch (mysqldbtypename)
            {
                case "INTEGER":
                    return "INT";
                case "FLOAT":
                    return "FLOAT";
                case "REAL":
                    return "REAL";
                case "NUMERIC":
                    return "FLOAT";
                case "BOOLEAN":
                    return "BIT";
                case "DATE":
                    return "DATE";
                case "DATETIME":
                    return "DATETIME";
                case "TIMESTAMP":
                    return "DATETIME";
                case "VARCHAR":
                    // For VARCHAR, a length from 1 to 1999 is kept and anything from 2000 up
                    // becomes MAX. Zero or a negative length also becomes MAX. For example, 50
                    // gives VARCHAR(50), 2400 gives VARCHAR(MAX), and 0 gives VARCHAR(MAX).
                    return "VARCHAR" + (length > 0 ? ("(" + (length >= 2000 ? "MAX" : length.ToString()) + ")") : "(MAX)");
                case "NVARCHAR":
                    return "NVARCHAR" + (length > 0 ? ("(" + (length >= 2000 ? "MAX" : length.ToString()) + ")") : "(MAX)");
                case "TEXT":
                    return "NVARCHAR(MAX)";
                case "BLOB":
                    return "VARBINARY(MAX)";
                default:
                    return "NVARCHAR(MAX)";
            }
        }

        /// <summary>
        /// 获取MSSQL字段的默认值
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="defaultValue">原默认值</param>
        /// <returns>新默认值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetMSSQLDefaultValue(string dataType, string defaultValue)
        {
            // dataType is the SQLite type name, not the SQL Server one, so all the comparisons
            // below use SQLite names. An empty or all-whitespace default gives an empty string,
            // which adds nothing to the column definition.
            string dv = defaultValue.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            if (string.IsNullOrEmpty(defaultValue) || string.IsNullOrEmpty(dv))
            {
                return "";
            }
            dataType = dataType.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            // A NULL default, bare or quoted, becomes "DEFAULT NULL". The exception is TEXT or
            // LONGTEXT, where nothing is added.
            if (dv == "NULL" || dv == "\"NULL\"" || dv == "'NULL'")
            {
                if (dataType == "TEXT" || dataType == "LONGTEXT")
                {
                    return "";
                }
                return "DEFAULT NULL";
            }
            string dv2 = "DEFAULT ";
            // Numeric and boolean defaults lose one pair of surrounding quotes. "'5'" becomes
            // "DEFAULT 5", and "0" stays "DEFAULT 0".
            if (dataType == "INTEGER" || dataType == "FLOAT" || dataType == "REAL" || dataType == "NUMERIC" || dataType == "BOOLEAN")
            {
                if ((defaultValue.StartsWith("\"") && defaultValue.EndsWith("\"")) || (defaultValue.StartsWith("'") && defaultValue.EndsWith("'")))
                {
                    dv2 += defaultValue.Substring(1, defaultValue.Length - 2);
                }
                else
                {
                    dv2 += defaultValue;
                }
            }
            else
            {
                // Other defaults that are already quoted are kept as they are. Unquoted ones are
                // wrapped in single quotes, so abc becomes "DEFAULT 'abc'". Single quotes inside
                // the value are not escaped.
                if ((defaultValue.StartsWith("\"") && defaultValue.EndsWith("\"")) || (defaultValue.StartsWith("'") && defaultValue.EndsWith("'")))
                {
                    dv2 += defaultValue;
                }
                else
                {
                    dv2 += "'" + defaultValue + "'";
                }
            }
            return dv2;
        }

        /// <summary>
        /// 将SQLite数据库转成MySQL数据库
        /// </summary>
        /// <param name="SQLite_ConnectionString">SQLite数据库连接字符串</param>
        /// <param name="MySQL_ConnectionString">MySQL数据库连接字符串</param>
        /// <param name="IsWithData">是否传输数据</param>
        /// <param name="Description">执行时的描述</param>
        /// <returns>是否执行成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SQLiteToMySQL(string SQLite_ConnectionString, string MySQL_ConnectionString, bool IsWithData, ref string Description)
        {
            // This is the same start as the SQL Server conversion: Description is cleared, a
            // rooted path is wrapped, and the source is read before the target opens.
            Description = "";
            if (Path.IsPathRooted(SQLite_ConnectionString))
            {
                SQLite_ConnectionString = "data source=" + SQLite_ConnectionString + ";Version=3";
            }
            SQLiteConnection sqliteConnection = GetConnection<SQLiteConnection>(SQLite_ConnectionString);
            if (sqliteConnection == null || sqliteConnection.State != ConnectionState.Open)
            {
                Description = "连接源数据库发生错误，请检查网站源数据库文件(基本数据库文件)";
                return false;
            }
            ElbeMex.DatabaseFactory.Convert.Model.Database db = GetDatabase(sqliteConnection);
            if (db == null)
            {
                sqliteConnection.Close();
                Description = "从原数据中读取表、视图结构发生错误";
                return false;
            }
            MySqlConnection mysqlConnection = GetConnection<MySqlConnection>(MySQL_ConnectionString);
            if (mysqlConnection == null || mysqlConnection.State != ConnectionState.Open)
            {
                sqliteConnection.Close();
                Description = "连接目标数据库发生错误，请检查连接字符串";
                return false;
            }
            //---------------------------------------------------
            //创建数据表、索引、拷贝数据表中的行数据
            //---------------------------------------------------
            for (int i = 0; i < db.Tables.Count; i++)
            {
                ElbeMex.DatabaseFactory.Convert.Model.Table t = db.Tables[i];
                //检查数据表是否存在
                string tbl_bak = "__EIMS__BAK__" + t.Name;
                // The existence check is parameterised. The schema is the database named on the
                // open connection.
                string cmdText = "select count(*) from information_schema.tables where table_schema=@schema and table_name=@name;";
                MySqlCommand cmdCheck = new MySqlCommand(cmdText, mysqlConnection);
                cmdCheck.Parameters.AddWithValue("@schema", mysqlConnection.Database);
                cmdCheck.Parameters.AddWithValue("@name", t.Name);
                MySqlDataReader drCheck = cmdCheck.ExecuteReader();
                drCheck.Read();
                // A count of 1 means the table exists in the current schema. That decides whether
                // it is backed up and whether its rows can be restored later.
                bool isExistsForBak = (drCheck[0].ToString() == "1");
                drCheck.Close();
                // The parameters are cleared because the same command object is reused below for
                // statements that have no parameters.
                cmdCheck.Parameters.Clear();
                //备份数据表
                cmdText = "DROP TABLE IF EXISTS `" + tbl_bak + "`;\r\n";
                // When the table exists, CREATE TABLE ... SELECT copies its rows into the backup
                // and the original is dropped. Otherwise only the stale backup is removed.
                if (isExistsForBak)
                {
                    cmdText += "CREATE TABLE IF NOT EXISTS `" + tbl_bak + "` (SELECT * FROM `" + t.Name + "`); DROP TABLE IF EXISTS `" + t.Name + "`";
                }
                cmdCheck.CommandText = cmdText;
                try
                {
                    cmdCheck.ExecuteNonQuery();
                }
                catch
                {
                    sqliteConnection.Close();
                    mysqlConnection.Close();
                    Description = "检查并备份数据表“" + t.Name + "”发生错误";
                    return false;
                }
                //创建数据表
                cmdText = "CREATE TABLE `" + t.Name + "` (";
                string autoIncrementKeys = "";
                for (int j = 0; j < t.FieldCount; j++)
                {
                    if (j > 0)
                    {
                        cmdText += ", ";
                    }
                    // Columns are created without AUTO_INCREMENT so that rows can be loaded with
                    // their original key values first. For example, id INTEGER primary key not
                    // null gives "`id` INT PRIMARY KEY NOT NULL ".
                    cmdText += "`" + t.Fields[j].Name + "` " + MySQLDBType(t.Fields[j].DbType, t.Fields[j].Length) + (t.Fields[j].IsPRIMARY_KEY ? " PRIMARY KEY" : "") + (t.Fields[j].IsNOT_NULL ? " NOT NULL" : " NULL") + " " + GetMySQLDefaultValue(t.Fields[j].DbType, t.Fields[j].DefaultValue);
                    if (t.Fields[j].IsAUTO_INCREMENT)
                    {
                        // This is an assignment, not an append, so only the last auto-increment
                        // field is kept. Field id of type INTEGER gives "id id INT", which is the
                        // old name, new name and type that ALTER TABLE ... CHANGE expects.
                        autoIncrementKeys = t.Fields[j].Name + " " + t.Fields[j].Name + " " + MySQLDBType(t.Fields[j].DbType, t.Fields[j].Length);
                    }
                }
                // The table is created with the utf8 character set regardless of the source
                // encoding.
                cmdText += ") DEFAULT CHARSET=utf8;";
                cmdCheck.CommandText = cmdText;
                try
                {
                    cmdCheck.ExecuteNonQuery();
                }
                catch
                {
                    sqliteConnection.Close();
                    mysqlConnection.Close();
                    Description = "创建数据表“" + t.Name + "”发生错误";
                    return false;
                }
                //创建索引
                foreach (ElbeMex.DatabaseFactory.Convert.Model.Index index in t.Indexs)
                {
                    // Bracket and double-quote quoting in the stored index SQL becomes backticks.
                    // CREATE INDEX "ix" ON "t" ("c") becomes CREATE INDEX `ix` ON `t` (`c`).
                    cmdCheck.CommandText = index.Sql.Replace("[", "`").Replace("]", "`").Replace("\"", "`");
                    try
                    {
                        cmdCheck.ExecuteNonQuery();
                    }
                    catch
                    {
                        sqliteConnection.Close();
                        mysqlConnection.Close();
                        Description = "创建索引“" + index.Name + "”发生错误：" + index.Sql;
                        return false;
                    }
                }
                //拷贝数据
                if (IsWithData)
                {
                    DataSet mysqlDs = new DataSet();
                    // There is no "_temp" table in the MySQL path, because auto-increment is added
                    // only after the rows are loaded.
                    MySqlDataAdapter mysqlDa = new MySqlDataAdapter("select * from " + t.Name, mysqlConnection);
                    mysqlDa.Fill(mysqlDs);
                    DataTable sqliteDt = new DataTable();
                    SQLiteDataAdapter sqliteDa = new SQLiteDataAdapter("select * from " + t.Name, sqliteConnection);
                    sqliteDa.Fill(sqliteDt);
                    foreach (DataRow dr in sqliteDt.Rows)
                    {
                        DataRow ndr = mysqlDs.Tables[0].NewRow();
                        // As in the SQL Server path, values are copied by position, following the
                        // parsed field order.
                        ndr.ItemArray = dr.ItemArray;
                        mysqlDs.Tables[0].Rows.Add(ndr);
                    }
                    MySqlCommandBuilder mysqlCd = new MySqlCommandBuilder(mysqlDa);
                    if (mysqlDs.HasChanges())
                    {
                        // The insert runs inside a transaction. A failure rolls back this table's
                        // rows and stops the conversion, and success commits them.
                        MySqlTransaction ut = mysqlConnection.BeginTransaction();
                        try
                        {
                            DataSet chdDs = mysqlDs.GetChanges();
                            mysqlDa.Update(chdDs, chdDs.Tables[0].TableName);
                            chdDs.AcceptChanges();
                        }
                        catch
                        {
                            ut.Rollback();
                            sqliteConnection.Close();
                            mysqlConnection.Close();
                            Description = "传输数据表“" + t.Name + "”的行数据发生错误";
                            return false;
                        }
                        ut.Commit();
                    }
                }
                else
                {
                    if (isExistsForBak)
                    {
                        // This mirrors the SQL Server restore. The backup's rows are mapped by
                        // column name into the new layout when no source data is copied.
                        DataTable mysqlDt = new DataTable();
                        MySqlDataAdapter mysqlDa = new MySqlDataAdapter("select * from " + tbl_bak, mysqlConnection);
                        mysqlDa.Fill(mysqlDt);
                        if (mysqlDt.Rows.Count > 0)
                        {
                            DataSet mysqlDs = new DataSet();
                            MySqlDataAdapter mysqlDa2 = new MySqlDataAdapter("select * from " + t.Name, mysqlConnection);
                            mysqlDa2.Fill(mysqlDs);
                            foreach (DataRow mysqr in mysqlDt.Rows)
                            {
                                DataRow ndr = mysqlDs.Tables[0].NewRow();
                                //===========================
                                for (int n = 0; n < db.Tables[i].Fields.Count; n++)
                                {
                                    if (ContainsCol(mysqr, db.Tables[i].Fields[n].Name))
                                    {
                                        ndr[n] = mysqr[db.Tables[i].Fields[n].Name];
                                    }
                                }
                                //===========================
                                mysqlDs.Tables[0].Rows.Add(ndr);
                            }
                            MySqlCommandBuilder mysqlCd = new MySqlCommandBuilder(mysqlDa2);
                            if (mysqlDs.HasChanges())
                            {
                                // The restore insert gets the same transaction, rollback and
                                // commit handling as the data copy.
                                MySqlTransaction ut = mysqlConnection.BeginTransaction();
                                try
                                {
                                    DataSet chdDs = mysqlDs.GetChanges();
                                    mysqlDa2.Update(chdDs, chdDs.Tables[0].TableName);
                                    chdDs.AcceptChanges();
                                }
                                catch
                                {
                                    ut.Rollback();
                                    sqliteConnection.Close();
                                    mysqlConnection.Close();
                                    Description = "传输数据表“" + t.Name + "”的行数据发生错误";
                                    return false;
                                }
                                ut.Commit();
                            }
                        }
                    }
                }
                // After any rows are in place, the saved column definition gets auto_increment.
                // For example: "alter table t change id id INT auto_increment;". This runs whether
                // or not data was copied.
                if (autoIncrementKeys != "")
                {
                    cmdCheck.CommandText = "alter table " + t.Name + " change " + autoIncrementKeys + " auto_increment;";
                    try
                    {
                        cmdCheck.ExecuteNonQuery();
                    }
                    catch
                    {
                        sqliteConnection.Close();
                        mysqlConnection.Close();
                        Description = "创建数据表“" + t.Name + "”发生错误";
                        return false;
                    }
                }
            }
            //---------------------------------------------------
            //创建视图（因为视图执行时会找数据表，所以视图要放在最后执行）
            //---------------------------------------------------
            IList<ElbeMex.DatabaseFactory.Convert.Model.View> err_Views = new List<ElbeMex.DatabaseFactory.Convert.Model.View>();
            IList<ElbeMex.DatabaseFactory.Convert.Model.View> err_Views2 = new List<ElbeMex.DatabaseFactory.Convert.Model.View>();
            for (int i = 0; i < db.Views.Count; i++)
            {
                string view_name = db.Views[i].Name;
                // Adds PIPES_AS_CONCAT to the current session mode so that "||" in view text is
                // read as concatenation.
                string cmdText = "DROP VIEW IF EXISTS `" + view_name + "`;\r\n"; //=========20130722追加：修复MySQL的问题（MySQL创建视图时不会自动覆盖已存在的视图）===
                // Bracketed names become backticks. "||" is kept and read as concatenation under
                // PIPES_AS_CONCAT. The drop and the create go in one command text here.
                cmdText += "SET SESSION sql_mode = CONCAT_WS(',', NULLIF(@@sql_mode, ''), 'PIPES_AS_CONCAT');\r\n" + db.Views[i].Sql.Replace("[", "`").Replace("]", "`");
                MySqlCommand cmd = new MySqlCommand(cmdText, mysqlConnection);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    err_Views.Add(db.Views[i]);
                }
            }
            // The retry passes do not set sql_mode again. They rely on PIPES_AS_CONCAT staying on
            // this session once a first-pass command has set it.
            for (int i = 0; i < err_Views.Count; i++)
            {
                string view_name = err_Views[i].Name;
                string cmdText = "DROP VIEW IF EXISTS `" + view_name + "`;\r\n"; //=========20130722追加：修复MySQL的问题（MySQL创建视图时不会自动覆盖已存在的视图）===
                cmdText += err_Views[i].Sql.Replace("[", "`").Replace("]", "`");
                MySqlCommand cmd = new MySqlCommand(cmdText, mysqlConnection);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    err_Views2.Add(err_Views[i]);
                }
            }
            // A view that fails a third time stops the conversion. Tables and the views already
            // created stay in place.
            for (int i = 0; i < err_Views2.Count; i++)
            {
                string view_name = err_Views2[i].Name;
                string cmdText = "DROP VIEW IF EXISTS `" + view_name + "`;\r\n"; //=========20130722追加：修复MySQL的问题（MySQL创建视图时不会自动覆盖已存在的视图）===
                cmdText += err_Views2[i].Sql.Replace("[", "`").Replace("]", "`");
                MySqlCommand cmd = new MySqlCommand(cmdText, mysqlConnection);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    sqliteConnection.Close();
                    mysqlConnection.Close();
                    Description = "更新视图“" + view_name + "”发生错误";
                    return false;
                }
            }
            //---------------------------------------------------
            sqliteConnection.Close();
            mysqlConnection.Close();
            return true;
        }

        /// <summary>
        /// 获取MySQL类型
        /// </summary>
        /// <param name="mysqldbtypename">SQLite类型名</param>
        /// <param name="length">长度，0时为默认长度，小于0则表示无限大</param>
        /// <returns>对应的MySQL类型信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string MySQLDBType(string mysqldbtypename, int length)
        {
            // VARCHAR and NVARCHAR both map to VARCHAR(n) for lengths from 1 to 4000, and to
            // LONGTEXT otherwise. For example, 255 gives VARCHAR(255), and both 0 and 5000 give
            // LONGTEXT. Unknown types become VARCHAR(1000).
            mysqldbtypename = mysqldbtypename.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            switch (mysqldbtypename)
            {
                case "INTEGER":
                    return "INT";
                case "FLOAT":
                    return "FLOAT";
                case "REAL":
                    return "REAL";
                case "NUMERIC":
                    return "FLOAT";
                case "BOOLEAN":
                    return "BIT";
                case "DATE":
                    return "DATE";
                case "DATETIME":
                    return "DATETIME";
                case "TIMESTAMP":
                    return "DATETIME";
                case "VARCHAR":
                    if (length <= 0 || length > 4000)
                    {
                        return "LONGTEXT";
                    }
                    else
                    {
                        return "VARCHAR(" + length.ToString() + ")";
                    }
                case "NVARCHAR":
                    if (length <= 0 || length > 4000)
                    {
                        return "LONGTEXT";
                    }
                    else
                    {
                        return "VARCHAR(" + length.ToString() + ")";
                    }
                case "TEXT":
                    return "LONGTEXT";
                case "BLOB":
                    return "LONGBLOB";
                default:
                    return "VARCHAR(1000)";
            }
        }

        /// <summary>
        /// 获取MySQL字段的默认值
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="defaultValue">原默认值</param>
        /// <returns>新默认值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetMySQLDefaultValue(string dataType, string defaultValue)
        {
            // This follows the same rules as the SQL Server version: nothing for an empty default,
            // DEFAULT NULL except for TEXT or LONGTEXT, quotes removed for numeric and boolean
            // types, and quotes added for other unquoted values. dataType is again the SQLite type
            // name.
            string dv = defaultValue.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            if (string.IsNullOrEmpty(defaultValue) || string.IsNullOrEmpty(dv))
            {
                return "";
            }
            dataType = dataType.Trim(new char[] { ' ', (char)12288, (char)9, (char)13, (char)10, (char)11, (char)12 }).ToUpper();
            // Example: a TEXT column declared DEFAULT NULL gets no default clause, while an
            // INTEGER column gets "DEFAULT NULL".
            if (dv == "NULL" || dv == "\"NULL\"" || dv == "'NULL'")
            {
                if (dataType == "TEXT" || dataType == "LONGTEXT")
                {
                    return "";
                }
                return "DEFAULT NULL";
            }
            string dv2 = "DEFAULT ";
            if (dataType == "INTEGER" || dataType == "FLOAT" || dataType == "REAL" || dataType == "NUMERIC" || dataType == "BOOLEAN")
            {
                // Example: INTEGER with '7' gives "DEFAULT 7", and DATETIME with now gives
                // "DEFAULT 'now'".
                if ((defaultValue.StartsWith("\"") && defaultValue.EndsWith("\"")) || (defaultValue.StartsWith("'") && defaultValue.EndsWith("'")))
                {
                    dv2 += defaultValue.Substring(1, defaultValue.Length - 2);
                }
                else
                {
                    dv2 += defaultValue;
                }
            }
            else
            {
                if ((defaultValue.StartsWith("\"") && defaultValue.EndsWith("\"")) || (defaultValue.StartsWith("'") && defaultValue.EndsWith("'")))
                {
                    dv2 += defaultValue;
                }
                else
                {
                    dv2 += "'" + defaultValue + "'";
                }
            }
            return dv2;
        }
    }
}
