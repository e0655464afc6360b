// Stand-in for the outside library Shove: Shove.Database.SQLite, runs SQL on a SQLite database file
// (System.Data.SQLite) given its connection string.
using System;
using System.Data;
using System.Data.SQLite;

namespace Shove.Database
{
    public class SQLite
    {
        /// <summary>
        /// Connection string for the database file at the given path.
        /// </summary>
        public static string BuildConnectString(string dataSource)
        {
            SQLiteConnectionStringBuilder b = new SQLiteConnectionStringBuilder();
            b.DataSource = dataSource;
            return b.ConnectionString;
        }

        /// <summary>
        /// Rows of a query, or null when the query fails.
        /// </summary>
        public static DataTable Select(string connectionString, string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = Command(conn, sql, parameters))
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    return dt;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Rows changed by the statement, or -1 when it fails.
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = Command(conn, sql, parameters))
                {
                    conn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// First column of the first row, or null when there is none or the query fails.
        /// </summary>
        public static object ExecuteScalar(string connectionString, string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = Command(conn, sql, parameters))
                {
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    return obj == DBNull.Value ? null : obj;
                }
            }
            catch
            {
                return null;
            }
        }

        private static SQLiteCommand Command(SQLiteConnection conn, string sql, SQLiteParameter[] parameters)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            if (parameters != null)
            {
                foreach (SQLiteParameter p in parameters)
                {
                    if (p != null) cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}
