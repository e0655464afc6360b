/*
 * Drives the back office's Ajax handler directly and checks its answers. Run builds a fake request
 * for Admin/AjaxMethod.ashx from a query and a form, passes it to EIMS3_AjaxHandler.ProcessRequest
 * and flushes the response; Output then reads the text that reached the fake worker request. The
 * conversion test first adds two tables to the SQLite test database and starts a throwaway
 * MariaDB. It then asks ChangeDbs to copy the database into MySQL and waits on the conversion
 * thread, which it reaches by reflection. Finally it checks the copied rows and reads the carriage
 * company list through the site's own logic over MySQL.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using MySql.Data.MySqlClient;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// /Admin/AjaxMethod.ashx: the back office's Ajax methods of EIMS3_AjaxMethod (and 008 DataList)
    /// reached by class and method name, and the site database's conversion to MySQL through it
    /// (Debian's MariaDB started here on 127.0.0.1:3306, its own data folder).
    /// </summary>
    public class AdminAjaxHandlerTests
    {
        /// <summary>
        /// The handler is created and called by hand, so no real request runs; Flush pushes the
        /// buffered response to the worker request so that Output can read it straight afterwards.
        /// </summary>
        private static HttpContext Run(string query, string form)
        {
            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", query, form);
            new EIMS3_AjaxHandler().ProcessRequest(context);
            context.Response.Flush();
            return context;
        }

        /// <summary>
        /// HttpContext, as an IServiceProvider, hands back its worker request for
        /// typeof(HttpWorkerRequest); the cast fails unless the context came from
        /// FakeRequest.Create.
        /// </summary>
        private static string Output(HttpContext context)
        {
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void AKnownMethodRunsWithTheRequestsFields()
        {
            // An empty FileName field makes DeleteDBS answer with its message asking the user to
            // choose a backup file, still with status 200.
            HttpContext context = Run("class=EIMS3_AjaxMethod&method=DeleteDBS", "FileName=");

            Assert.Equal(200, context.Response.StatusCode);
            Assert.Equal("请选择需要删除的备份文件", Output(context));
        }

        [Fact]
        public void ChangeDbsCopiesTheSiteDatabaseIntoMySql()
        {
            // AjaxDatabase.Create runs first, and only then are the two tables added to
            // App_Data/SiteTests.db; "drop table if exists" lets the test run again on the same
            // file.
            AjaxDatabase.Create();
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                c.Open();
                SQLiteCommand cmd = c.CreateCommand();
                // Three companies are inserted: 'later' (used, Sort 2), 'unused' (not used, Sort
                // 1) and 'first' (used, Sort 1). The list read back at the end must drop 'unused'
                // and put 'first' (Sort 1) ahead of 'later' (Sort 2).
                cmd.CommandText = "drop table if exists T_ConvNotes; create table T_ConvNotes (Id integer primary key autoincrement, Title nvarchar(50));"
                    + "insert into T_ConvNotes (Title) values ('first'); insert into T_ConvNotes (Title) values ('second');"
                    + "drop table if exists F8_CarriageCompany; create table F8_CarriageCompany (Id integer primary key autoincrement, Name nvarchar(50), IsUsed boolean, Sort integer);"
                    + "insert into F8_CarriageCompany (Name, IsUsed, Sort) values ('later', 1, 2); insert into F8_CarriageCompany (Name, IsUsed, Sort) values ('unused', 0, 1);"
                    + "insert into F8_CarriageCompany (Name, IsUsed, Sort) values ('first', 1, 1);";
                cmd.ExecuteNonQuery();
            }

            // The server is started before ChangeDbs is called, because Start only returns once
            // the soltevex_conv database exists to receive the copy.
            using (Process server = MariaDb.Start())
            {
                try
                {
                    // The form selects target type 2 with the server, the database made by
                    // MariaDb.Start, root with an empty password and cbOver=true; the answer
                    // "true" only means the conversion was started.
                    HttpContext context = Run("class=EIMS3_AjaxMethod&method=ChangeDbs", "toDbsType=2&tbIP=127.0.0.1&tbDbsName=soltevex_conv&tbUid=root&tbPwd=&cbOver=true");
                    Assert.Equal("true", Output(context));
                    ((Thread)typeof(EIMS3_AjaxMethod).GetField("threadChange", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Join(TimeSpan.FromMinutes(3));

                    using (MySqlConnection conn = new MySqlConnection("server=127.0.0.1;uid=root;pwd=;database=soltevex_conv"))
                    {
                        conn.Open();
                        // group_concat ordered by Id gives "first,second" only if both rows were
                        // copied with their Ids in order.
                        Assert.Equal("first,second", new MySqlCommand("select group_concat(Title order by Id) from T_ConvNotes", conn).ExecuteScalar());
                        // F8_Language is not created by this test; a count of 2 shows that its
                        // rows with Number 10011 and 30001 reached MySQL as well.
                        Assert.Equal(2L, Convert.ToInt64(new MySqlCommand("select count(*) from F8_Language where Number in (10011, 30001)", conn).ExecuteScalar()));
                    }

                    // The site's lists on the converted database: the company list, ordered by [Sort].
                    string error;
                    // The same Carriage logic the site uses is built over a "mysql" Factory, so
                    // the ordering by [Sort] and the IsUsed filter are checked against the
                    // converted tables; an empty error means the query did not fail.
                    DataTable companies = new SiteFrontBaseLogic.Carriage(new Factory("mysql", "server=127.0.0.1;uid=root;pwd=;database=soltevex_conv"), false).GetCarriageCompany(out error);
                    Assert.Equal("", error);
                    Assert.Equal(new[] { "first", "later" }, companies.Rows.Cast<DataRow>().Select(row => row["Name"].ToString()).ToArray());
                }
                finally
                {
                    // Killing the server in finally frees port 3306 for the next run, even when an
                    // assertion fails.
                    server.Kill();
                }
            }
        }
    }

    /// <summary>
    /// Debian's MariaDB server with a fresh data folder, root without password, on 127.0.0.1:3306;
    /// table names are case-insensitive (lower_case_table_names=1), as the site's SQL names them.
    /// </summary>
    internal static class MariaDb
    {
        /// <summary>
        /// A fresh data folder named by a Guid in "N" form (32 hex digits, no dashes) keeps every
        /// run apart from earlier ones.
        /// </summary>
        public static Process Start()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mariadb_" + Guid.NewGuid().ToString("N"));
            string user = Environment.UserName;
            // --no-defaults ignores option files on the machine, and --user is the current account
            // so that no root rights are needed. The normal root authentication method lets root
            // log in over TCP with the empty password used throughout.
            ProcessStartInfo install = new ProcessStartInfo("mariadb-install-db", "--no-defaults --auth-root-authentication-method=normal --user=" + user + " --datadir=" + dir + "/data --lower-case-table-names=1");
            install.UseShellExecute = false;
            install.RedirectStandardOutput = true;
            install.RedirectStandardError = true;
            using (Process p = Process.Start(install))
            {
                // Standard error is drained asynchronously while standard output is read to the
                // end, so neither pipe can fill up and stall the installer before WaitForExit.
                p.ErrorDataReceived += delegate { };
                p.BeginErrorReadLine();
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            // Socket, pid file and error log all go into the same temp folder, and table names
            // stay case-insensitive as at install time.
            Process server = Process.Start("/usr/sbin/mariadbd", "--no-defaults --user=" + user + " --datadir=" + dir + "/data --socket=" + dir + "/sock --pid-file=" + dir + "/pid --log-error=" + dir + "/error.log --bind-address=127.0.0.1 --port=3306 --lower-case-table-names=1");
            // The server is polled every 500 ms, up to 60 times, which gives it about 30 seconds.
            // A MySqlException while it is still starting just means "try again"; any other
            // exception ends the test.
            for (int i = 0; i < 60; i++)
            {
                Thread.Sleep(500);
                try
                {
                    using (MySqlConnection conn = new MySqlConnection("server=127.0.0.1;uid=root;pwd="))
                    {
                        conn.Open();
                        // The database is created on the first successful connection, and only
                        // then is the running process handed back.
                        new MySqlCommand("create database if not exists soltevex_conv", conn).ExecuteNonQuery();
                        return server;
                    }
                }
                catch (MySqlException)
                {
                }
            }
            // After 60 failed tries the process is killed, so no half-started server keeps the
            // port.
            server.Kill();
            throw new InvalidOperationException("MariaDB did not start");
        }
    }
}
