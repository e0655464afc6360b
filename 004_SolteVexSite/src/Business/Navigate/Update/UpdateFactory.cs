/*
 * Rewrites SQL update scripts for the configured database and runs them chunk by chunk. It also
 * stamps script and stylesheet references in the Admin pages with a per-process value.
 * ConvertToOtherSQL picks the provider from SitePublicFunction.GetDataProvider, but
 * ExcuteUpdateSQL dispatches on SitePublicValue.DataProvider. Both executors split the batch on
 * "go;". They skip a chunk whose error reports an object that already exists, and stop with false
 * on any other error. The page refresh walks the Admin tree recursively, using the static regex
 * and the timestamp _t.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using System.IO;

namespace SolteVex.Site.Business.Navigate.Update {
    public class UpdateFactory {

        /// <summary>
        /// 转换为目标数据库语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string ConvertToOtherSQL(string sql) {
            // Brackets are only replaced in the mysql branch; any provider other than mysql or
            // mssql gets the text back unchanged.
            string l = "[";
            string r = "]";
            string error = string.Empty;
            string providerName = SitePublicFunction.GetDataProvider(out error);
            if (providerName == "mysql") {
                l = "`";
                r = "`";
                sql = sql.Replace("[", l);
                sql = sql.Replace("]", r);
                sql = Regex.Replace(sql, "AUTOINCREMENT", "AUTO_INCREMENT", RegexOptions.IgnoreCase);
                // The word boundaries leave identifiers that merely contain LONG alone, whereas
                // the mssql branch below replaces every case-insensitive occurrence of LONG.
                sql = Regex.Replace(sql, "\\bLONG\\b", "bigint", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "BOOLEAN", "bit", RegexOptions.IgnoreCase);
            }
            else if (providerName == "mssql") {
                // For example, "id INTEGER PRIMARY KEY AUTOINCREMENT" becomes "id INTEGER PRIMARY
                // KEY IDENTITY(1,1)".
                sql = Regex.Replace(sql, "AUTOINCREMENT", "IDENTITY(1,1)", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "COLLATE NOCASE", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "TIMESTAMP", "datetime", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "BOOLEAN", "bit", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "LONG", "bigint", RegexOptions.IgnoreCase);
                // Runs after the type rewrites so that inserts into these identity tables, which
                // carry explicit id values, are wrapped with IDENTITY_INSERT.
                sql = SetIdentity(sql, "T_BPList");
                sql = SetIdentity(sql, "T_NavigateTypes");
            }
            return sql;
        }

        /// <summary>
        /// Splits on ';' and drops empty pieces, then re-appends ';' to each piece. ON is written
        /// before the first insert into the table in a consecutive run, and OFF before the next
        /// piece that is not one. For example, "INSERT INTO T_BPList ...;INSERT INTO T_BPList
        /// ...;CREATE ..." gives "SET IDENTITY_INSERT T_BPList ON;INSERT...;INSERT...;SET
        /// IDENTITY_INSERT T_BPList OFF;CREATE...;". If the batch ends inside a run, no OFF is
        /// written.
        /// </summary>
        private static string SetIdentity(string sql, string tableName) {
            string[] s = sql.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            bool begin = false;
            foreach (string item in s) {
                if (Regex.IsMatch(item, "INSERT\\s+INTO\\s+" + tableName, RegexOptions.IgnoreCase)) {
                    if (!begin) {
                        sb.Append("SET IDENTITY_INSERT " + tableName + " ON;");
                    }
                    begin = true;
                }
                else if (begin) {
                    sb.Append("SET IDENTITY_INSERT " + tableName + " OFF;");
                    begin = false;
                }
                sb.Append(item + ";");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="batchSQL"></param>
        /// <returns></returns>
        public static bool ExcuteUpdateSQL(string batchSQL) {
            if (SitePublicValue.DataProvider == "mysql") {
                return ExcuteUpdateMySQL(batchSQL);
            }
            return ExcuteUpdateOther(batchSQL);
        }

        /// <summary>
        /// 执行MYSQL语句,必须使用独立的事务处理
        /// </summary>
        /// <param name="batchSQL"></param>
        /// <returns></returns>
        private static bool ExcuteUpdateMySQL(string batchSQL) {
            if (string.IsNullOrEmpty(batchSQL)) return true;
            // Each "go;"-separated chunk may still hold several statements and is sent as one
            // command.
            string[] sqlArray = Regex.Split(batchSQL, "go;", RegexOptions.IgnoreCase);
            string strCon = SitePublicFunction.GetConfigKeyValue("ConnectionString", false);
            MySql.Data.MySqlClient.MySqlConnection conn = null;
            MySql.Data.MySqlClient.MySqlTransaction trans = null;
            System.Threading.Thread.Sleep(100);
            foreach (string str in sqlArray) {
                // Line breaks are removed rather than replaced with spaces, so words on adjacent
                // lines are joined directly.
                string sql = str.Replace("\r", "").Replace("\n", "").Trim();
                if (!string.IsNullOrEmpty(sql)) {
                    //开启独立事务
                    try {
                        // A new connection and transaction per chunk means a failure rolls back
                        // only that chunk; chunks already committed stay applied.
                        conn = new MySql.Data.MySqlClient.MySqlConnection(strCon);
                        conn.Open();
                        trans = conn.BeginTransaction();
                    }
                    catch (Exception ex) {
                        RuntimeLog.Write.Error("打开数据库链接失败", ex);
                        return false;
                    }
                    try {
                        MySql.Data.MySqlClient.MySqlCommand cmd = conn.CreateCommand();
                        cmd.CommandText = sql;
                        // CommandTimeout is in seconds.
                        cmd.CommandTimeout = 3000000;
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex) {
                        // Treats these messages as already applied: it closes the connection
                        // without committing and moves to the next chunk. Any other error rolls
                        // back, logs the chunk and returns false.
                        if (ex.Message.ToLower().Contains("already exists") ||//标记已存在的对象,继续后面的SQL
                            ex.Message.ToLower().Contains("duplicate column name"))//标记对象已存在
                        {
                            conn.Close();
                            continue;
                        }
                        trans.Rollback();
                        conn.Close();
                        RuntimeLog.Write.Error("#UpdateFactory 执行语句回滚事务失败", ex);
                        RuntimeLog.Write.Info("#UpdateFactory 执行语句执行失败语句\r\n" + sql);
                        return false;
                    }
                    try {
                        trans.Commit();
                        conn.Close();
                    }
                    catch (Exception ex) {
                        RuntimeLog.Write.Error("#UpdateFactory 执行语句提交事务失败", ex);
                        // A failed commit logs the whole batch, not just the current chunk.
                        RuntimeLog.Write.Info("#UpdateFactory 执行语句执行失败语句\r\n" + batchSQL);
                        return false;
                    }
                    System.Threading.Thread.Sleep(10);//等待IO操作完成
                }
            }
            batchSQL = null;
            sqlArray = null;
            return true;
        }

        /// <summary>
        /// 执行非MYSQL语句
        /// </summary>
        /// <param name="batchSQL"></param>
        /// <returns></returns>
        private static bool ExcuteUpdateOther(string batchSQL) {
            if (string.IsNullOrEmpty(batchSQL)) return true;
            // Unlike the MySQL path, chunks are neither trimmed nor stripped of line breaks, so a
            // whitespace-only chunk is not empty and is still executed.
            string[] sqlArray = Regex.Split(batchSQL, "go;", RegexOptions.IgnoreCase);
            System.Threading.Thread.Sleep(100);
            // One factory serves every chunk; it is closed with true when it stops on an error and
            // with false after the last chunk.
            DBFactory factory = DBFactory.Create(true);
            foreach (string str in sqlArray) {
                string sql = str;
                if (!string.IsNullOrEmpty(sql)) {
                    try {
                        factory.Factory.ExecuteNonQuery(sql);
                    }
                    catch (Exception ex) {
                        if (ex.Message.ToLower().Contains("already exists") ||//标记已存在的对象,继续后面的SQL
                           (ex.Message.ToLower().Contains("duplicate column name")))//标记对象已存在
                        {
                            // Skipped chunks leave the factory open and the loop continues.
                            continue;
                        }
                        factory.CloseFactory(true);
                        RuntimeLog.Write.Error("#UpdateFactory 执行语句回滚事务失败", ex);
                        RuntimeLog.Write.Info("#UpdateFactory 执行语句执行失败语句\r\n" + sql);
                        return false;
                    }
                }
            }
            factory.CloseFactory(false);
            batchSQL = null;
            sqlArray = null;
            return true;
        }

        /// <summary>
        /// Captured once per process, so every reference rewritten in a run gets the same value.
        /// </summary>
        static string _t = DateTime.Now.Ticks.ToString();

        /// <summary>
        /// Matches from "&lt;script" or "&lt;link" up to the first quote after ".js" or ".css", for
        /// example `&lt;script src="x.js?d=5"`.
        /// </summary>
        static Regex regex = new Regex(@"<(script|link)\s+[^>\n]*?(\.js.*?['""]|\.css.*?['""])", RegexOptions.IgnoreCase);

        /// <summary>
        /// 更新PAGE中的JS注册
        /// </summary>
        public static void RefreshPageRegisteJS() {
            DirectoryInfo parent = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "Admin");
            // Returns without rewriting when the top level of Admin holds more than one .cs file.
            if (parent.GetFiles("*.cs").Length > 1) {
                return;
            }
            try {
                _RefreshPageRegisteJS(parent);
            }
            catch (Exception ex) {
                RuntimeLog.Write.Error("更新脚本和样式时间戳失败", ex);
            }
        }

        /// <summary>
        /// Rewrites every .aspx file as UTF-8 even when nothing matched, then recurses into each
        /// subdirectory.
        /// </summary>
        private static void _RefreshPageRegisteJS(DirectoryInfo parent) {
            foreach (FileInfo file in parent.GetFiles("*.aspx")) {
                string str = File.ReadAllText(file.FullName, Encoding.UTF8);
                string newStr = regex.Replace(str, new MatchEvaluator(OutPutMatch));
                File.WriteAllText(file.FullName, newStr, Encoding.UTF8);
            }
            foreach (DirectoryInfo dir in parent.GetDirectories()) {
                _RefreshPageRegisteJS(dir);
            }
        }

        private static string OutPutMatch(Match match) {
            string word = match.Value.TrimEnd(new char[]{'\"', '\''});
            // Tracing `<script src="x.js?d=5"`: the trailing quote is trimmed, the text before the
            // first '?' is kept, and "?d=" plus _t is added. The original closing quote is then
            // put back, giving `<script src="x.js?d=<ticks>"`.
            return word.Split(new char[]{'?'})[0] + "?d=" + _t + match.Value.Substring(match.Value.Length - 1);
        }

    }
}
