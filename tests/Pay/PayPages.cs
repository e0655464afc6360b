/*
 * Test support for the payment notify pages. PayDatabase seeds the site's SQLite file with gateway
 * options and one unpaid pay record, and reads the record's status back. PageRun executes a page's
 * Page_Load inside a hand-built HttpContext. Run attaches a log4net MemoryAppender to the root
 * logger, makes the domain look hosted through Host, sets a GatewayRequest context as
 * HttpContext.Current, binds the page to it and calls Page_Load. In finally it restores the
 * previous context and detaches the appender, then returns the response text and the rendered log
 * messages.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace SolteVex.Tests.Pay
{
    /// <summary>
    /// The payment tables in the test site's SQLite file (App_Data/SiteTests.db, named by the test
    /// App.config): F8_Options with the gateway settings the notify pages read, and one unpaid
    /// F8_UserPayDetails record (Id 5, user 7).
    /// </summary>
    public static class PayDatabase
    {
        /// <summary>
        /// These are the Id and UserId that Create writes into the pay record and that PayStatus
        /// looks up.
        /// </summary>
        public const long PayId = 5;
        public const long UserId = 7;

        public static void Create()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(dir);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // The tables are created if missing and then emptied, so each Create leaves
                    // the same rows whatever earlier runs wrote.
                    cmd.CommandText =
                        "create table if not exists F8_Options (Id integer primary key, Name nvarchar(50), [Group] nvarchar(50), Remark nvarchar(200), [Key] nvarchar(100), Value nvarchar(500), IsCanEdit boolean, IsPassword boolean);"
                        + "create table if not exists F8_UserPayDetails (Id integer primary key autoincrement, UserId integer, PayType nvarchar(50), Money numeric, FormalitiesFees numeric, RealMoney numeric, OrderType integer, OrderId integer, DateTime datetime, Status integer, DealDateTime datetime, Description nvarchar(200), CallBackUrl nvarchar(200));"
                        + "delete from F8_Options; delete from F8_UserPayDetails;";
                    cmd.ExecuteNonQuery();
                    // Each pair is (Id, Value). Name is set to the same Id, and every row is
                    // marked editable and not a password.
                    foreach (object[] o in new object[][]
                    {
                        new object[] { 10001, "seller@example.com" }, new object[] { 10004, "0" },
                        new object[] { 10007, "1900000109" }, new object[] { 10008, "tenpaykey" }, new object[] { 10009, "0" },
                        new object[] { 11067, "777290058110097" }, new object[] { 11121, "0" }
                    })
                    {
                        cmd.CommandText = "insert into F8_Options (Id, Name, Value, IsCanEdit, IsPassword) values (@id, @id, @value, 1, 0)";
                        // The command is reused, so its parameters are cleared first; otherwise
                        // AddWithValue would add a second @id and @value.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@id", o[0]);
                        cmd.Parameters.AddWithValue("@value", o[1]);
                        cmd.ExecuteNonQuery();
                    }
                    // Status 0 marks the record unpaid. Money and RealMoney are both 100 with no
                    // fee, and OrderId is -1.
                    cmd.CommandText = "insert into F8_UserPayDetails (Id, UserId, PayType, Money, FormalitiesFees, RealMoney, OrderType, OrderId, DateTime, Status, Description) values (@id, @user, 'Tenpay', 100, 0, 100, 0, -1, '2020-01-01 00:00:00', 0, '')";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@id", PayId);
                    cmd.Parameters.AddWithValue("@user", UserId);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Status of the pay record: 0 unpaid, 1 paid.</summary>
        public static long PayStatus()
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select Status from F8_UserPayDetails where Id = @id";
                    cmd.Parameters.AddWithValue("@id", PayId);
                    // ExecuteScalar gives null when no row matches, and Convert.ToInt64 turns null
                    // into 0, so a missing record reads as unpaid.
                    return Convert.ToInt64(cmd.ExecuteScalar());
                }
            }
        }
    }

    /// <summary>
    /// Runs a page's Page_Load as the gateway's call would: a request with the given query string
    /// and posted form, the page's own Request/Response, and the log4net messages of the run.
    /// </summary>
    public class PageRun
    {
        /// <summary>
        /// Output holds the flushed response text; Log holds one rendered log4net message per line.
        /// </summary>
        public string Output;
        public string Log;

        private class GatewayRequest : SimpleWorkerRequest
        {
            private readonly byte[] body;

            /// <summary>
            /// The base request has application path "/", the test folder as physical path, page
            /// notify.aspx, the given query string and the output writer.
            /// </summary>
            public GatewayRequest(string query, string form, TextWriter output)
                : base("/", AppDomain.CurrentDomain.BaseDirectory, "notify.aspx", query, output)
            {
                // A null form becomes an empty body, and an empty body makes the request a GET.
                body = Encoding.UTF8.GetBytes(form ?? "");
            }

            public override string GetHttpVerbName() { return body.Length > 0 ? "POST" : "GET"; }

            public override string GetKnownRequestHeader(int index)
            {
                // Content-Type is set only for a POST body, so it is parsed into Request.Form.
                // Content-Length is always given, as 0 for a GET.
                if (index == HeaderContentType && body.Length > 0) return "application/x-www-form-urlencoded";
                if (index == HeaderContentLength) return body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }

            public override int GetPreloadedEntityBodyLength() { return body.Length; }

            public override int GetTotalEntityBodyLength() { return body.Length; }

            /// <summary>
            /// The whole body is reported as preloaded, so no further reads of the request body are
            /// needed.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override string MapPath(string virtualPath)
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                // Virtual paths are mapped under the test folder: "/" gives the folder itself, and
                // "/App_Data/x" gives folder/App_Data/x.
                return string.IsNullOrEmpty(virtualPath) || virtualPath == "/" ? root : Path.Combine(root, virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            }
        }

        /// <summary>
        /// Makes the test domain look like the site's application root (virtual path "/", the test
        /// folder, a web.config with the test settings), under the request validation mode of
        /// ASP.NET 2.0, in which a page validates its input only when it asks to.
        /// </summary>
        public static void Host()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // The values are set only when absent, so later calls keep the first ones. The
            // physical path is given a trailing slash.
            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", root.EndsWith("/") ? root : root + "/");
            }
            // Mono reads the validation mode once per domain; the site's own request validation
            // mode 2.0 is set here as its web.config does.
            FieldInfo newMode = typeof(HttpRequest).GetField("validateRequestNewMode", BindingFlags.NonPublic | BindingFlags.Static);
            // The field is null when the runtime has no such member, and then the mode is left as
            // it is.
            if (newMode != null)
            {
                newMode.SetValue(null, false);
            }
            // The site's settings are the test configuration's, so the web configuration that
            // ASP.NET reads once the domain looks hosted is a copy of it.
            string webConfig = Path.Combine(root, "web.config");
            string testConfig = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // The copy is made only when no web.config exists yet, so an existing one is kept.
            if (!File.Exists(webConfig) && File.Exists(testConfig))
            {
                File.Copy(testConfig, webConfig);
            }
        }

        public static PageRun Run(Page page, string query, string form)
        {
            // Level.All and Configured = true let every message of the run reach the appender even
            // if log4net was never configured. The appender is removed in finally.
            MemoryAppender appender = new MemoryAppender();
            Hierarchy hierarchy = (Hierarchy)log4net.LogManager.GetRepository();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = Level.All;
            hierarchy.Configured = true;

            Host();
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new GatewayRequest(query, form, output));
            // The previous context is put back in finally, so later tests do not run under this
            // request.
            HttpContext old = HttpContext.Current;
            HttpContext.Current = context;
            try
            {
                // The method that binds a page to its context has different names on different
                // runtimes, so the first one found is used.
                MethodInfo setContext = typeof(Page).GetMethod("SetContext", BindingFlags.NonPublic | BindingFlags.Instance)
                    ?? typeof(Page).GetMethod("SetIntrinsics", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(HttpContext) }, null);
                setContext.Invoke(page, new object[] { context });
                page.GetType().GetMethod("Page_Load", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(page, new object[] { page, EventArgs.Empty });
                // Flush writes the buffered response into the output writer, so Output holds what
                // the page wrote.
                context.Response.Flush();
            }
            finally
            {
                HttpContext.Current = old;
                hierarchy.Root.RemoveAppender(appender);
            }
            StringBuilder log = new StringBuilder();
            // The events are read after the appender is detached, so they cover only this run.
            foreach (LoggingEvent e in appender.GetEvents())
            {
                log.AppendLine(e.RenderedMessage);
            }
            return new PageRun { Output = output.ToString(), Log = log.ToString() };
        }
    }
}
