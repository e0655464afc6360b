/*
 * Runs SQL text against one of three SQLite database files, chosen by overload: a template
 * database under the application base directory, a per-user database under the user's Personal
 * folder, or a database under a given site path. Every public call opens a fresh connection, runs
 * one statement and closes it again, so no connection outlives a call. Query failures become
 * return values rather than exceptions: reads give null, writes give false and scalars give -1,
 * and only read errors are logged.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;
using Shove;
using Shove._IO;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// SQLiteHelper 的摘要说明
    /// </summary>
    public class SQLiteHelper
    {
        #region SQLite相关操作方法
        /// <summary>
        /// Shared by GetDataTable and ExecuteNonQuery, so at most one of those statements runs at a
        /// time across all three databases; ExecuteScalar does not take it.
        /// </summary>
        static object asyncLock = new object();
        /// <summary>
        /// 建立数据库连接
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <returns></returns>
        private static SQLiteConnection CreateConnection(string ConnectionString)
        {
            // A failed Open is reported as null, and each caller below checks for null before it
            // builds a command.
            SQLiteConnection conn = new SQLiteConnection(ConnectionString);
            try
            {
                conn.Open();
            }
            catch
            {
                return null;
            }
            return conn;
        }
        /// <summary>
        /// 建立客户端与数据库连接
        /// </summary>
        /// <returns>返回对应的数据库连接</returns>
        private static SQLiteConnection CreateConnection()
        {
            return CreateConnection("Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "Data/Templates/Models.s3db");
        }
        private static SQLiteConnection CreateConnection(long user_id)
        {
            // For user_id 42 the file is <Personal folder>/ElbeMex Data/42/eims3.s3db.
            return CreateConnection("Data Source=" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + user_id.ToString() + "/eims3.s3db");
        }
        private static SQLiteConnection CreateConnection(long user_id, string site_path)
        {
            // The public overloads pass their site_name argument here as site_path, so a site name
            // of "s1" opens s1/App_Data/#sd.asmx.
            return CreateConnection("Data Source=" + site_path + "/App_Data/#sd.asmx");
        }
        /// <summary>
        /// 获取数据表
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        private static DataTable GetDataTable(string sql, SQLiteConnection conn)
        {
            lock (asyncLock)
            {
                // A missing connection returns the same null as a failed query, so callers cannot
                // tell the two apart.
                if (conn == null) { return null; }
                DataTable dt = new DataTable();
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, conn);
                try
                {
                    // A query that matches no rows still yields an empty DataTable, not null.
                    adapter.Fill(dt);
                }
                catch (Exception es)
                {
                    // The exception text is written through Log("Error") before null is returned.
                    new Log("Error").Write(es.Message);
                    return null;
                }
                finally
                {
                    // The connection was opened for this one call, so it is closed here whether or
                    // not Fill succeeded.
                    if (conn != null && conn.State == ConnectionState.Open) { conn.Close(); }
                }
                return dt;
            }
        }
        public static DataTable GetDataTable(string sql, long user_id)
        {
            return GetDataTable(sql, CreateConnection(user_id));
        }
        public static DataTable GetDataTable(string sql, long user_id, string site_name)
        {
            return GetDataTable(sql, CreateConnection(user_id, site_name));
        }
        /// <summary>
        /// 获取数据表信息
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataTable GetDataTable(string sql)
        {
            return GetDataTable(sql, CreateConnection());
        }
        /// <summary>
        /// 执行不返回查询结果的SQL
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        private static bool ExecuteNonQuery(string sql, SQLiteConnection conn)
        {
            lock (asyncLock)
            {
                if (conn == null) { return false; }
                // Line breaks are removed, not replaced with spaces, so "UPDATE t\nSET a=1"
                // becomes "UPDATE tSET a=1". SQL passed here needs a space or other separator next
                // to each line break.
                SQLiteCommand com = new SQLiteCommand(sql.Replace("\n", "").Replace("\r", ""), conn);
                bool succeeded = true;
                try
                {
                    com.ExecuteNonQuery();
                }
                catch
                {
                    // The exception is dropped without logging, unlike in GetDataTable.
                    succeeded = false;
                }
                finally
                {
                    if (conn != null && conn.State == ConnectionState.Open) { conn.Close(); }
                }
                return succeeded;
            }

        }
        public static bool ExecuteNonQuery(string sql, long user_id)
        {
            return ExecuteNonQuery(sql, CreateConnection(user_id));
        }
        public static bool ExecuteNonQuery(string sql, long user_id, string site_name)
        {
            return ExecuteNonQuery(sql, CreateConnection(user_id, site_name));
        }
        /// <summary>
        /// 执行不返回查询结果的SQL
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static bool ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, CreateConnection());
        }
        /// <summary>
        /// 执行SQL查询，返回第一行、第一列的值
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        private static int ExecuteScalar(string sql, SQLiteConnection conn)
        {
            // Returns -1 if the connection failed, the query failed, the result was null, or the
            // value does not fit a 32-bit integer. A genuine result of -1 looks the same as a
            // failure.
            if (conn == null) { return -1; }
            SQLiteCommand com = new SQLiteCommand(sql, conn);

            int iret = 0;
            try
            {
                // The first column of the first row is converted through its string form to Int32.
                // "42" gives 42, while "3000000000" overflows and therefore returns -1.
                iret = Convert.ToInt32(com.ExecuteScalar().ToString());
            }
            catch
            {
                return -1;
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                {
                    try
                    {
                        // Errors while closing are swallowed so that they cannot replace the value
                        // already computed.
                        conn.Close();
                    }
                    catch
                    {

                    }
                }
            }
            return iret;
        }
        /// <summary>
        /// 执行SQL查询，返回第一行、第一列的值
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        /// 
        public static int ExecuteScalar(string sql, long user_id)
        {
            return ExecuteScalar(sql, CreateConnection(user_id));
        }
        public static int ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, CreateConnection());
        }
        #endregion

    }
}
