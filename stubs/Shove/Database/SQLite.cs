// Stand-in for Shove.Database.SQLite (outside library, not served): one-shot statements on a SQLite
// file: each call opens the connection, runs the SQL and closes it. An SQL error is answered as the
// callers check for it: Select gives null, ExecuteNonQuery -1.
using System.Data;
using System.Data.SQLite;

namespace Shove.Database
{
    public class SQLite
    {
        /// <summary>The connection string of the SQLite file at path.</summary>
        public static string BuildConnectString(string path)
        {
            return "Data Source=" + path;
        }

        public static DataTable Select(string connectionString, string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = Command(conn, sql, parameters))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    return dt;
                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        public static int ExecuteNonQuery(string connectionString, string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                using (SQLiteCommand cmd = Command(conn, sql, parameters))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (SQLiteException)
            {
                return -1;
            }
        }

        public static object ExecuteScalar(string connectionString, string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            using (SQLiteCommand cmd = Command(conn, sql, parameters))
            {
                return cmd.ExecuteScalar();
            }
        }

        private static SQLiteCommand Command(SQLiteConnection conn, string sql, SQLiteParameter[] parameters)
        {
            conn.Open();
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }
    }
}
