// Stand-in for Shove.DatabaseFactory.Factory (outside library, not served): one open connection to
// the site's database (SQLite, MySQL or MSSQL) that builds parameterised SELECT / INSERT / UPDATE /
// DELETE statements from a table, a field list, a value list, a where text and an order text, runs
// plain SQL, pages results (0,0 = all rows) and keeps one transaction. Errors are thrown to the caller.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace Shove.DatabaseFactory
{
    public partial class Factory
    {
        private readonly string provider;
        private readonly DbConnection connection;
        private DbTransaction transaction;

        public Factory(string dataProvider, string connectionString)
        {
            provider = (dataProvider ?? "sqlite").Trim().ToLower();
            connection = CreateConnection(provider, connectionString);
            connection.Open();
            if (provider == "mysql")
            {
                // The site writes '' into integer columns (t_news.ToUserId), which
                // SQLite and MySQL's non-strict mode take; MariaDB's default strict mode refuses them.
                ExecuteNonQuery("set session sql_mode = replace(replace(@@sql_mode, 'STRICT_TRANS_TABLES', ''), 'STRICT_ALL_TABLES', '')");
            }
        }

        /// <summary>sqlite, mysql or mssql.</summary>
        public string DataProvider
        {
            get { return provider; }
        }

        public DbConnection Connection
        {
            get { return connection; }
        }

        private static DbConnection CreateConnection(string provider, string connectionString)
        {
            switch (provider)
            {
                case "sqlite":
                    return new System.Data.SQLite.SQLiteConnection(connectionString);
                case "mysql":
                    return new MySql.Data.MySqlClient.MySqlConnection(connectionString);
                case "mssql":
                    return new System.Data.SqlClient.SqlConnection(connectionString);
            }
            throw new NotSupportedException("DataProvider " + provider + " is not supported.");
        }

        #region statements

        private DbCommand CreateCommand(string sql)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = ProviderSql(sql);
            cmd.Transaction = transaction;
            return cmd;
        }

        /// <summary>
        /// The callers write names in brackets ([Order], [DateTime]) for SQLite and MSSQL: for MySQL a
        /// bracketed name outside the string literals is quoted with backticks.
        /// </summary>
        private string ProviderSql(string sql)
        {
            if (provider != "mysql" || string.IsNullOrEmpty(sql) || sql.IndexOf('[') < 0)
            {
                return sql;
            }
            StringBuilder result = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"')
                {
                    int end = i + 1;
                    while (end < sql.Length && (sql[end] != c || (end + 1 < sql.Length && sql[end + 1] == c)))
                    {
                        end += sql[end] == c ? 2 : 1;
                    }
                    end = Math.Min(end + 1, sql.Length);
                    result.Append(sql, i, end - i);
                    i = end;
                    continue;
                }
                int close = c == '[' ? sql.IndexOf(']', i + 1) : -1;
                if (close > i + 1 && sql.IndexOf('[', i + 1, close - i - 1) < 0)
                {
                    result.Append('`').Append(sql, i + 1, close - i - 1).Append('`');
                    i = close + 1;
                    continue;
                }
                result.Append(c);
                i++;
            }
            return result.ToString();
        }

        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(p);
        }

        private string Quote(string name)
        {
            name = name.Trim();
            // count() is the library's short form of count(*).
            if (name.ToLower() == "count()")
            {
                return "count(*)";
            }
            if (!Regex.IsMatch(name, @"^\w+$"))
            {
                return name;
            }
            return provider == "mysql" ? "`" + name + "`" : "[" + name + "]";
        }

        private string FieldList(FieldCollect fields)
        {
            if (fields == null || fields.Count == 0)
            {
                return "*";
            }
            List<string> list = new List<string>();
            for (int i = 0; i < fields.Count; i++)
            {
                list.Add(Quote(fields[i]));
            }
            return string.Join(", ", list.ToArray());
        }

        private static string Where(string condition)
        {
            return string.IsNullOrEmpty(condition) || condition.Trim() == "" ? "" : " where " + condition;
        }

        private DataTable Fill(DbCommand cmd)
        {
            DataTable dt = new DataTable();
            // Load takes keys and constraints from the reader and checks them at its end (a left
            // join's unmatched rows hold nulls in a key): it loads in a set that does not enforce
            // them. The library's tables are filled as a data adapter does, with plain columns
            // (callers clear them, edit them, add rows) and no name (callers put several into one set).
            DataSet loading = new DataSet { EnforceConstraints = false };
            loading.Tables.Add(dt);
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                dt.Load(reader);
            }
            dt.PrimaryKey = null;
            dt.Constraints.Clear();
            loading.Tables.Remove(dt);
            dt.TableName = string.Empty;
            foreach (DataColumn column in dt.Columns)
            {
                column.ReadOnly = false;
                column.AllowDBNull = true;
                column.AutoIncrement = false;
                column.MaxLength = -1;
            }
            return dt;
        }

        #endregion

        #region Open (select)

        public DataTable Open(string tableName, FieldCollect fields)
        {
            return Open(tableName, fields, "", "", 0, 0);
        }

        public DataTable Open(string tableName, FieldCollect fields, string condition)
        {
            return Open(tableName, fields, condition, "", 0, 0);
        }

        public DataTable Open(string tableName, FieldCollect fields, string condition, string order)
        {
            return Open(tableName, fields, condition, order, 0, 0);
        }

        /// <summary>Reads at most pageSize rows (0 = all).</summary>
        public DataTable Open(string tableName, FieldCollect fields, string condition, string order, int pageSize)
        {
            return Open(tableName, fields, condition, order, 0, pageSize);
        }

        /// <summary>Reads pageSize rows from row beginIndex on; a pageSize below 1 reads all rows.</summary>
        public DataTable Open(string tableName, FieldCollect fields, string condition, string order, int beginIndex, int pageSize)
        {
            if (beginIndex < 0)
            {
                beginIndex = 0;
            }
            string table = Quote(tableName);
            string orderBy = string.IsNullOrEmpty(order) || order.Trim() == "" ? "" : " order by " + order;
            StringBuilder sql = new StringBuilder();
            if (provider == "mssql" && pageSize > 0)
            {
                if (orderBy == "")
                {
                    orderBy = " order by (select null)";
                }
                sql.Append("select ").Append(FieldList(fields)).Append(" from ").Append(table).Append(Where(condition)).Append(orderBy)
                    .Append(" offset ").Append(beginIndex).Append(" rows fetch next ").Append(pageSize).Append(" rows only");
            }
            else
            {
                sql.Append("select ").Append(FieldList(fields)).Append(" from ").Append(table).Append(Where(condition)).Append(orderBy);
                if (pageSize > 0)
                {
                    sql.Append(" limit ").Append(pageSize).Append(" offset ").Append(beginIndex);
                }
                else if (beginIndex > 0)
                {
                    sql.Append(provider == "mysql" ? " limit 18446744073709551615" : " limit -1").Append(" offset ").Append(beginIndex);
                }
            }
            using (DbCommand cmd = CreateCommand(sql.ToString()))
            {
                return Fill(cmd);
            }
        }

        public long GetRowCount(string tableName, string condition)
        {
            object o = ExecuteScalar("select count(*) from " + Quote(tableName) + Where(condition));
            return o == null || o is DBNull ? 0 : Convert.ToInt64(o);
        }

        #endregion

        #region Insert / Update / Delete

        /// <summary>Inserts one row and returns its new id (the row count where the table has no id).</summary>
        public long Insert(string tableName, FieldCollect fields, FieldValueCollect values)
        {
            if (fields == null || values == null || fields.Count != values.Count)
            {
                throw new ArgumentException("The field and value lists of the insert into " + tableName + " differ in length.");
            }
            StringBuilder names = new StringBuilder();
            StringBuilder marks = new StringBuilder();
            using (DbCommand cmd = CreateCommand(""))
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (i > 0)
                    {
                        names.Append(", ");
                        marks.Append(", ");
                    }
                    names.Append(Quote(fields[i]));
                    FieldValueCalculate calc = values[i] as FieldValueCalculate;
                    if (calc != null)
                    {
                        marks.Append(calc.Expression);
                    }
                    else
                    {
                        marks.Append("@p").Append(i);
                        AddParameter(cmd, "@p" + i, values[i]);
                    }
                }
                cmd.CommandText = ProviderSql("insert into " + Quote(tableName) + " (" + names + ") values (" + marks + ")");
                long count = cmd.ExecuteNonQuery();
                if (count < 1)
                {
                    return count;
                }
            }
            object id = ExecuteScalar(provider == "sqlite" ? "select last_insert_rowid()" : provider == "mysql" ? "select last_insert_id()" : "select scope_identity()");
            long result = (id == null || id is DBNull) ? 0 : Convert.ToInt64(id);
            return result > 0 ? result : 1;
        }

        /// <summary>Updates the rows that match the condition (all rows if it is empty) and returns their count.</summary>
        public long Update(string tableName, FieldCollect fields, FieldValueCollect values, string condition)
        {
            if (fields == null || values == null || fields.Count != values.Count)
            {
                throw new ArgumentException("The field and value lists of the update of " + tableName + " differ in length.");
            }
            StringBuilder sets = new StringBuilder();
            using (DbCommand cmd = CreateCommand(""))
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (i > 0)
                    {
                        sets.Append(", ");
                    }
                    sets.Append(Quote(fields[i])).Append(" = ");
                    FieldValueCalculate calc = values[i] as FieldValueCalculate;
                    if (calc != null)
                    {
                        sets.Append(calc.Expression);
                    }
                    else
                    {
                        sets.Append("@p").Append(i);
                        AddParameter(cmd, "@p" + i, values[i]);
                    }
                }
                cmd.CommandText = ProviderSql("update " + Quote(tableName) + " set " + sets + Where(condition));
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Deletes the rows that match the condition (all rows if it is empty) and returns their count.</summary>
        public long Delete(string tableName, string condition)
        {
            using (DbCommand cmd = CreateCommand("delete from " + Quote(tableName) + Where(condition)))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public bool CreateIndex(string tableName, string indexName, bool isUnique, string fields)
        {
            string sql;
            if (provider == "sqlite")
            {
                sql = "create " + (isUnique ? "unique " : "") + "index if not exists " + Quote(indexName) + " on " + Quote(tableName) + " (" + fields + ")";
            }
            else
            {
                object exists = provider == "mysql"
                    ? ExecuteScalar("select count(*) from information_schema.statistics where table_schema = database() and table_name = '" + tableName.Replace("'", "''") + "' and index_name = '" + indexName.Replace("'", "''") + "'")
                    : ExecuteScalar("select count(*) from sys.indexes where name = '" + indexName.Replace("'", "''") + "' and object_id = object_id('" + tableName.Replace("'", "''") + "')");
                if (Convert.ToInt64(exists) > 0)
                {
                    return true;
                }
                sql = "create " + (isUnique ? "unique " : "") + "index " + Quote(indexName) + " on " + Quote(tableName) + " (" + fields + ")";
            }
            ExecuteNonQuery(sql);
            return true;
        }

        #endregion

        #region plain SQL

        public int ExecuteNonQuery(string sql)
        {
            using (DbCommand cmd = CreateCommand(sql))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public DataTable ExecuteQuery(string sql)
        {
            using (DbCommand cmd = CreateCommand(sql))
            {
                return Fill(cmd);
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (DbCommand cmd = CreateCommand(sql))
            {
                return cmd.ExecuteScalar();
            }
        }

        #endregion

        #region transaction and close

        public void BeginTransaction()
        {
            if (transaction == null)
            {
                transaction = connection.BeginTransaction();
            }
        }

        public void CommitTranscation()
        {
            if (transaction != null)
            {
                transaction.Commit();
                transaction.Dispose();
                transaction = null;
            }
        }

        public void RollbackTranscation()
        {
            if (transaction != null)
            {
                transaction.Rollback();
                transaction.Dispose();
                transaction = null;
            }
        }

        /// <summary>Closes the connection; an open transaction is rolled back.</summary>
        public void Close()
        {
            if (transaction != null)
            {
                try
                {
                    transaction.Rollback();
                }
                catch { }
                transaction.Dispose();
                transaction = null;
            }
            connection.Close();
        }

        #endregion
    }
}
