using System;
using System.Data;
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
                if (File.Exists(file))
                {
                    if (!SQLiteHelper.ExecuteNonQuery(File.ReadAllText(file), user_id))
                    {
                        PublicFunction.Record("登录", "升级数据库到版本 " + ver + " 失败");
                        break;
                    }
                }
                done = ver;
            }
            if (done == client_version) return;

            DataTable dt = SQLiteHelper.GetDataTable("select [Value] from t_options where [Name] = 'client_database_version'", user_id);
            if (dt != null && dt.Rows.Count > 0)
            {
                string[] fields = dt.Rows[0]["Value"].ToString().Split(',');
                if (fields.Length > 1) fields[1] = done.ToString();
                SQLiteHelper.ExecuteNonQuery("update t_options set [Value] = '" + string.Join(",", fields).Replace("'", "''") + "' where [Name] = 'client_database_version'", user_id);
            }
            else
            {
                SQLiteHelper.ExecuteNonQuery("insert into t_options ([Name], [Value]) values ('client_database_version', '0," + done + "')", user_id);
            }
        }
    }
}
