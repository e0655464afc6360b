/*
 * Runs the desktop sync code against the in-process cloud host from CloudFixture. Each test
 * instance copies the template database into the account's data folder and deletes the folder
 * afterwards, so every test starts from the template. Tests that edit server records hold
 * host.Store.Sync while editing, so the host never reads a table mid-change. Tests that change
 * static PublicValue settings put them back in finally.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CloudHost = CloudServer.CloudHost;
using Record = CloudServer.Record;
using SolteVex.Tests.MessageClient;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The desktop program's calls of the cloud server (the stand-in, started in the test process):
    /// the update thread's version check and the sync that copies the account's notices and
    /// messages into the user's own database (a copy of Data/Templates/eims3.s3db).
    /// </summary>
    public class CloudSyncTests : IDisposable
    {
        // 10002: its messages are its own, the other tests read those of 10001.
        private const long UserId = 10002;
        /// <summary>
        /// The per-account folder under the user's Personal folder; the template is copied into it
        /// as eims3.s3db.
        /// </summary>
        private readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", UserId.ToString());
        private readonly CloudHost host;

        public CloudSyncTests()
        {
            host = CloudFixture.Start();
            Directory.CreateDirectory(userDir);
            // Overwrite is true, so a database left behind by an earlier run is replaced.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
        }

        public void Dispose()
        {
            Directory.Delete(userDir, true);
        }

        [Fact]
        public void UpdateCheckHandsTheServersFtpListToTheDownload()
        {
            // The server's update record. Its version and the two static config values are saved
            // first and restored in finally, so other tests see the original values.
            Record update = host.Store.Single("update");
            string newest = update["newver"], server = PublicValue.systemConfig.server_version_num, sp = PublicValue.systemConfig.sp_filename;
            // A version above any real one, so the check sees a newer version on the server.
            update["newver"] = "v9.9.99,9999";
            try
            {
                ThreadUpdate thread = new ThreadUpdate { JumpSleep = true };
                thread.Run();
                // Polls every 100 ms, at most 300 times (about 30 s), until RunState reaches 3 or
                // more.
                for (int i = 0; i < 300 && thread.RunState < 3; i++) Thread.Sleep(100);

                // Downloaded or not (no FTP server needs to listen), the file name comes from the
                // server's FTP list.
                Assert.EndsWith("SolteVexSetup.exe", thread.UpdateFileName);
            }
            finally
            {
                update["newver"] = newest;
                PublicValue.systemConfig.server_version_num = server;
                PublicValue.systemConfig.sp_filename = sp;
            }
        }

        [Fact]
        public void SyncCopiesTheNoticesAndMessagesOfTheAccountOnce()
        {
            lock (host.Store.Sync)
            {
                // Message 90 from 10001 to this account, which the sync should copy into t_notifys
                // as a notice of TypeId 0.
                host.Store.Table("user_msgs").Add(new Record { { "id", "90" }, { "sender_id", "10001" }, { "receive_id", "10002" }, { "sender_time", "2024-06-01 10:00:00" }, { "content", "新闻栏目已审核。" } });
            }
            PublicValue.currentLoginedUser.default_identity = 1;

            // Run twice: the count of 2 below shows that the second run adds no duplicate of
            // notice 1 or message 90.
            PublicFunction.SyncUserSites(UserId);
            PublicFunction.SyncUserSites(UserId);

            // Ordering by TypeId desc puts the type-1 notice first and the message (TypeId 0)
            // second.
            DataTable notices = Query("select [UnifyId],[TypeId],[Title],[Content],[SenderId] from t_notifys where ([UnifyId] = 1 and [TypeId] = 1) or [UnifyId] = 90 order by [TypeId] desc, [UnifyId]");
            Assert.Equal(2, notices.Rows.Count);
            Assert.Equal(new object[] { 1L, 1L, "系统通知", "欢迎使用。", 0L }, notices.Rows[0].ItemArray);
            // A copied message uses its content as both title and content and keeps the sender's
            // ID.
            Assert.Equal(new object[] { 90L, 0L, "新闻栏目已审核。", "新闻栏目已审核。", 10001L }, notices.Rows[1].ItemArray);
            Assert.Equal("应用通知", Query("select [Title] from t_app_notifys where [UnifyId] = 1").Rows[0][0]);
        }

        [Fact]
        public void UserMessagesStayOverTheNextLoginAndCountAmongTheUnread()
        {
            lock (host.Store.Sync)
            {
                // Marks every earlier message to this account read, so message 91 is the only
                // unread one.
                foreach (Record m in host.Store.Table("user_msgs").Where(m => m.Get("receive_id") == "10002")) m["read"] = "1";
                host.Store.Table("user_msgs").Add(new Record { { "id", "91" }, { "sender_id", "10001" }, { "receive_id", "10002" }, { "sender_time", "2024-06-02 10:00:00" }, { "content", "产品栏目已审核。" } });
            }
            // Identity 2 has no notices: one unread user message and one unread application notice.
            PublicValue.currentLoginedUser.default_identity = 2;
            // The logged-in ID is swapped for the test account here and restored in finally.
            long loggedIn = PublicValue.currentLoginedUser.ID;
            PublicValue.currentLoginedUser.ID = UserId;
            try
            {
                PublicFunction.SyncUserSites(UserId);
                // The next login: its reply's notice types prune the local notices (FrmUserLogin.ClearSiteTable), then the sync runs again.
                string types = "<get_notify_types>" + string.Concat(host.Store.Table("notify_types").Select(t => "<t_notify_type><id>" + t.Get("id") + "</id></t_notify_type>")) + "</get_notify_types>";
                using (FrmUserLogin login = new FrmUserLogin())
                {
                    // ClearSiteTable is private, so it is reached by reflection on a throwaway
                    // form.
                    typeof(FrmUserLogin).GetMethod("ClearSiteTable", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(login, new object[] { types });
                }
                PublicFunction.SyncUserSites(UserId);

                // Message 91 must survive both the pruning and the second sync as exactly one row.
                Assert.Equal(1L, Query("select count(1) from t_notifys where [UnifyId] = 91 and [TypeId] = 0").Rows[0][0]);
                Assert.Equal(2, PublicFunction.GetNotifyCount());
            }
            finally
            {
                PublicValue.currentLoginedUser.ID = loggedIn;
            }
        }

        private DataTable Query(string sql)
        {
            // A fresh connection per query; the adapter opens and closes it itself during Fill.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(userDir, "eims3.s3db")))
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(sql, conn))
            {
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }
    }
}
