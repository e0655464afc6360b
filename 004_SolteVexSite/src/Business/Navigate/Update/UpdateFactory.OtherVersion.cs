/*
 * Runs upgrade SQL against MySQL or other providers and refreshes cache-busting stamps on admin
 * pages. ConvertToOtherSQL rewrites generic DDL into the current provider's dialect.
 * ExcuteUpdateSQL splits a batch on "go;" and runs each piece, skipping "already exists" and
 * "duplicate column name" errors and stopping with false on any other error. RefreshPageRegisteJS
 * rewrites the script and stylesheet references in every .aspx under the Admin folder, using a
 * single per-process tick stamp.
 */
using System;
using System.Linq;
using System.Text;
using SolteVex.Site.Log.RuntimeLog;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using MySql.Data.MySqlClient;
namespace SolteVex.Site.Business.Navigate.Update
{
    public class UpdateFactory
    {
        /// <summary>
        /// 转换数据库专用的SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string ConvertToOtherSQL(string sql)
        {
            string keyWord1 = "[";
            string keyWord2 = "]";
            string _MessageERR = string.Empty;
            // The provider name decides the dialect; any value other than "mysql" or "mssql"
            // returns the SQL unchanged.
            string dataProvider = SitePublicFunction.GetDataProvider(out _MessageERR);
            if (dataProvider == "mysql")
            {
                keyWord1 = "`";
                keyWord2 = "`";
                // For MySQL, "[Id] LONG" becomes "`Id` bigint"; here LONG is matched only as a
                // whole word.
                sql = sql.Replace("[", keyWord1);
                sql = sql.Replace("]", keyWord2);
                sql = Regex.Replace(sql, "AUTOINCREMENT", "AUTO_INCREMENT", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "\\bLONG\\b", "bigint", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "BOOLEAN", "bit", RegexOptions.IgnoreCase);
            }
            else if (dataProvider == "mssql")
            {
                // For SQL Server the brackets stay, "COLLATE NOCASE" is removed and the type names
                // are swapped; for example, "[Id] LONG" becomes "[Id] bigint".
                sql = Regex.Replace(sql, "AUTOINCREMENT", "IDENTITY(1,1)", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "COLLATE NOCASE", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "TIMESTAMP", "datetime", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "BOOLEAN", "bit", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, "LONG", "bigint", RegexOptions.IgnoreCase);
                // Inserts into these two tables get IDENTITY_INSERT switched on around them, so
                // identity columns accept explicit id values.
                sql = SetIdentity(sql, "T_BPList");
                sql = SetIdentity(sql, "T_NavigateTypes");
            }

            return sql;
        }

        private static string SetIdentity(string sql, string tableName)
        {
            // Splitting on ';' drops empty pieces, and every kept piece is written back with a
            // trailing ';'.
            string[] arrys = sql.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sbs = new StringBuilder();
            bool isChange = false;
            foreach (string item in arrys)
            {
                // Consecutive inserts into the table share one ON, and the first statement after
                // the run gets the OFF. Example: "INSERT INTO T_BPList ...;INSERT INTO T_BPList
                // ...;UPDATE x" becomes "SET IDENTITY_INSERT T_BPList ON;INSERT ...;INSERT ...;SET
                // IDENTITY_INSERT T_BPList OFF;UPDATE x;".
                if (Regex.IsMatch(item, @"INSERT\s+INTO\s+" + tableName, RegexOptions.IgnoreCase))
                {
                    if (!isChange)
                    {
                        sbs.Append("SET IDENTITY_INSERT " + tableName + " ON;");
                    }
                    isChange = true;
                }
                else if (isChange)
                {
                    sbs.Append("SET IDENTITY_INSERT " + tableName + " OFF;");
                    isChange = false;
                }
                sbs.Append(item + ";");
            }
            return sbs.ToString();
        }

        /// <summary>
        /// 执行批量SQL(升级用)  MSSQL数据库不用填充GO，MYSQL数据库不用填充Go
        /// </summary>
        /// <param name="batchSQL">批量执行的SQL</param>
        public static bool ExcuteUpdateSQL(string batchSQL)
        {
            // This dispatch reads SitePublicValue.DataProvider; anything other than "mysql" goes
            // to the generic runner.
            if (SitePublicValue.DataProvider == "mysql")
            {
                return ExcuteUpdateMySQL(batchSQL);
            }
            else
            {
                return ExcuteUpdateOther(batchSQL);
            }

        }

        /// <summary>
        /// 执行批量SQL(升级用)  MSSQL数据库不用填充GO，MYSQL数据库不用填充Go
        /// </summary>
        /// <param name="batchSQL">批量执行的SQL</param>
        private static bool ExcuteUpdateMySQL(string batchSQL)
        {
            // An empty or null batch counts as success without touching the database.
            if (string.IsNullOrEmpty(batchSQL))
            {
                return true;
            }
            string[] arraySql;
            // "go;" is matched case-insensitively, so "GO;" also splits, but a plain "GO" without
            // a semicolon does not.
            arraySql = Regex.Split(batchSQL, "go;", RegexOptions.IgnoreCase);
            string connectString = SitePublicFunction.GetConfigKeyValue("ConnectionString", false);
            MySqlConnection conn = null;
            MySqlTransaction tan = null;
            MySqlCommand cmd = null;
            // The loop body runs once: the break after the statements ends it, so it serves only
            // as a block.
            while (true)
            {
                //先等待100毫秒，让数据库操作完成
                Thread.Sleep(100);
                try
                {
                    conn = new MySqlConnection(connectString);
                    conn.Open();
                    cmd = conn.CreateCommand();
                    // CommandTimeout is in seconds, so long upgrade statements are effectively
                    // never timed out.
                    cmd.CommandTimeout = 3000000;
                    // All statements share one transaction, which is committed only after every
                    // piece has run or been skipped.
                    tan = conn.BeginTransaction();
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("打开数据库链接失败", ex);
                    return false;
                }

                foreach (string sql in arraySql)
                {
                    // Line breaks are removed and the ends trimmed, so pieces that hold only
                    // whitespace are skipped.
                    string temp = sql.Replace("\r", "").Replace("\n", "").Trim();
                    if (!string.IsNullOrEmpty(temp))
                    {
                        cmd.CommandText = temp;
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex2)
                        {
                            // These two errors are skipped so a script can be re-run over tables
                            // or columns that already exist; the failed statement is not retried.
                            if (ex2.Message.ToLower().Contains("already exists") ||
                                ex2.Message.ToLower().Contains("duplicate column name"))
                            {
                                continue;
                            }
                            // Any other error rolls back the whole transaction, logs the failing
                            // statement and returns false.
                            tan.Rollback();
                            conn.Close();
                            conn.Dispose();
                            conn = null;
                            RuntimeLog.Write.Error("#UpdateFactory 执行语句回滚事务失败", ex2);
                            RuntimeLog.Write.Info("#UpdateFactory 执行语句执行失败语句\r\n" + temp);
                            return false;

                        }
                        //每次执行完成暂停10毫秒
                        Thread.Sleep(10);
                    }
                }
                break;
            }

            try
            {
                // A commit failure logs the whole batch, because no single statement failed.
                tan.Commit();
                conn.Close();
                conn.Dispose();
            }
            catch (Exception ex3)
            {
                RuntimeLog.Write.Error("#UpdateFactory 执行语句提交事务失败", ex3);
                RuntimeLog.Write.Info("#UpdateFactory 执行语句执行失败语句\r\n" + batchSQL);
                return false;
            }

            batchSQL = null;
            arraySql = null;
            return true;

        }

        /// <summary>
        /// 执行批量SQL(升级用)  MSSQL数据库不用填充GO，MYSQL数据库不用填充Go
        /// </summary>
        /// <param name="batchSQL">批量执行的SQL</param>
        private static bool ExcuteUpdateOther(string batchSQL)
        {
            if (string.IsNullOrEmpty(batchSQL))
            {
                return true;
            }
            string[] arraySql;
            // Uses the same split as the MySQL runner, but the pieces are not trimmed. A piece
            // holding only whitespace or line breaks is still sent; only an empty string is
            // skipped.
            arraySql = Regex.Split(batchSQL, "go;", RegexOptions.IgnoreCase);

            SolteVex.Site.Service.Base.DBFactory dataBaseFactory;
            while (true)
            {
                //先等待100毫秒，让数据库操作完成
                Thread.Sleep(100);
                // The error path closes this factory with true and the success path closes it with
                // false, the same pattern the other writers follow.
                dataBaseFactory = SolteVex.Site.Service.Base.DBFactory.Create(true);
                foreach (string sqlTemp in arraySql)
                {
                    string sql = sqlTemp;
                    string temp = sql;
                    if (!string.IsNullOrEmpty(temp))
                    {
                        try
                        {
                            dataBaseFactory.Factory.ExecuteNonQuery(temp);
                        }
                        catch (Exception ex)
                        {
                            if (ex.Message.ToLower().Contains("already exists") ||
                                ex.Message.ToLower().Contains("duplicate column name"))
                            {
                                continue;
                            }
                            dataBaseFactory.CloseFactory(true);
                            RuntimeLog.Write.Error("#UpdateFactory 执行语句回滚事务失败", ex);
                            RuntimeLog.Write.Info("#UpdateFactory 执行语句执行失败语句\r\n" + temp);
                            return false;
                        }
                    }
                }
                break;
            }

            dataBaseFactory.CloseFactory(false);
            batchSQL = null;
            arraySql = null;
            return true;
        }

        /// <summary>
        /// Set once when the type is first used, so every page rewritten in the same process gets
        /// the same stamp, and a restart produces a new one.
        /// </summary>
        private static string _t = DateTime.Now.Ticks.ToString();
        /// <summary>
        /// The lazy part stops at the tag's first .js or .css reference and cannot leave the tag,
        /// so each tag on a line is stamped on its own.
        /// </summary>
        private static Regex regex = new Regex("<(script|link)\\s+[^>\n]*?(\\.js.*?['\"]|\\.css.*?['\"])", RegexOptions.IgnoreCase);
        public static void RefreshPageRegisteJS()
        {
            // Only the top-level Admin folder is checked: more than one .cs file there is treated
            // as a development tree, and nothing is rewritten.
            DirectoryInfo parent = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "Admin");
            if (parent.GetFiles("*.cs").Length > 1)
            {
                //开发环境，跳出
                return;
            }
            try
            {
                // An exception stops the walk but is only logged, so pages rewritten before it
                // keep their new stamp.
                _RefreshPageRegisteJS(parent);
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("更新脚本和样式时间戳失败", ex);
            }
        }
        static void _RefreshPageRegisteJS(DirectoryInfo parent)
        {
            foreach (FileInfo fileInfo in parent.GetFiles("*.aspx"))
            {
                // Each page is read and written back as UTF-8 even when nothing matched, and
                // Encoding.UTF8 writes a byte-order mark.
                string content = File.ReadAllText(fileInfo.FullName, Encoding.UTF8);
                string newContent = regex.Replace(content, new MatchEvaluator(OutPutMatch));
                File.WriteAllText(fileInfo.FullName, newContent, Encoding.UTF8);
            }

            // Recurses into every subfolder, so pages at any depth are stamped.
            foreach (DirectoryInfo childDir in parent.GetDirectories())
            {
                _RefreshPageRegisteJS(childDir);
            }
        }
        static string OutPutMatch(Match match)
        {
            //<script  src='resources/scripts/jquery.js?v=1.0.1'
            string matchedText = match.Value.TrimEnd(new char[] { '\'', '"' });
            // Keeps everything before the first '?', then appends "?d=", the stamp and the
            // original closing quote. A reference without '?' simply gains the stamp, and on a
            // rerun an older "?d=" stamp is dropped and replaced.
            return matchedText.Split(new char[] { '?' })[0] + "?d=" + _t + match.Value.Substring(match.Value.Length - 1);
        }
    }
}
