/*
 * Runs the numbered update scripts for one user's database in order and records how far it got.
 * Scripts from client_version+1 up to server_version are executed through SQLiteHelper, and a
 * failing script stops the run. Only when at least one version was passed is the
 * client_database_version row updated or inserted, over a direct SQLite connection.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SolteVex.MessageClient;

namespace SolteVex
{
    /// <summary>
    /// 用户本机数据库（eims3.s3db）的增量升级：从本机版本的下一版到服务器版本，
    /// 依次执行程序目录 Data/Templates/DbUpdate/&lt;版本&gt;.sql 中的语句，并把 t_options 中
    /// client_database_version 的版本号改为已升到的版本。
    /// </summary>
    public class EimsUpdate
    {
        public static void VersionSynchronous(int client_version, int server_version, long user_id)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "DbUpdate");
            int done = client_version;
            for (int ver = client_version + 1; ver <= server_version; ver++)
            {
                string file = Path.Combine(dir, ver.ToString() + ".sql");
                // A version with no script file still counts as done, so gaps in the numbering are
                // passed over. With client 3, server 6 and only 5.sql present, done reaches 6.
                if (File.Exists(file))
                {
                    if (!SQLiteHelper.ExecuteNonQuery(File.ReadAllText(file), user_id))
                    {
                        PublicFunction.Record("登录", "升级数据库到版本 " + ver + " 失败");
                        // On failure, done keeps the last version that succeeded, so the recorded
                        // version stops just before the failed script.
                        break;
                    }
                }
                done = ver;
            }
            if (done == client_version) return;

            DataTable dt = SQLiteHelper.GetDataTable("select [Value] from t_options where [Name] = 'client_database_version'", user_id);
            string value;
            string sql;
            if (dt != null && dt.Rows.Count > 0)
            {
                string[] fields = dt.Rows[0]["Value"].ToString().Split(',');
                // The stored value is comma-separated, with the version in the second field: "3,5"
                // with done 7 becomes "3,7". A value with only one field is written back
                // unchanged.
                if (fields.Length > 1) fields[1] = done.ToString();
                value = string.Join(",", fields);
                sql = "update t_options set [Value] = @value where [Name] = 'client_database_version'";
            }
            else
            {
                value = "0," + done;
                sql = "insert into t_options ([Name], [Value]) values ('client_database_version', @value)";
            }
            // The user's own database, as SQLiteHelper opens it for user_id.
            string db = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/ElbeMex Data/" + user_id.ToString() + "/eims3.s3db";
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db))
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@value", value);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                PublicFunction.Record("登录", "记录数据库版本 " + done + " 失败：" + ex.Message);
            }
        }
    }
}
