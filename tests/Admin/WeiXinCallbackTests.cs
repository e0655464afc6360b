using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Pay;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// WeChat's callback (/Admin/WeiXin/WeiXinCallback.aspx) with the WeChat stand-in
    /// (stubs/GatewayServer) on 127.0.0.1:8091: a signed subscribe stores the follower that WeChat
    /// describes and is answered with the welcome text (option 11104).
    /// </summary>
    public class WeiXinCallbackTests
    {
        private static string Query(string token)
        {
            string timestamp = "1700000000", nonce = "n1";
            string[] parts = { token, timestamp, nonce };
            Array.Sort(parts, StringComparer.Ordinal);
            using (SHA1 sha1 = SHA1.Create())
            {
                string signature = string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(string.Concat(parts))).Select(b => b.ToString("x2")));
                return "signature=" + signature + "&timestamp=" + timestamp + "&nonce=" + nonce;
            }
        }

        /// <summary>
        /// run with the WeChat stand-in on 127.0.0.1:8091 (once it takes connections), the token of the app
        /// appId taken afresh (a token of another test's stand-in run is unknown to a new one); the stand-in
        /// is stopped afterwards.
        /// </summary>
        internal static void WithGateway(string appId, Action run)
        {
            Shove.Gateways.Weixin.Gongzhong.Utility.InitializeAccessToken(appId, "secret");
            string exe = Path.Combine(AddUserGroupTests.Repo, "stubs", "GatewayServer", "bin", "Release", "GatewayServer.exe");
            using (Process gateway = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 8091") { UseShellExecute = false }))
            {
                try
                {
                    for (int i = 0; i < 50; i++)
                    {
                        try { using (new TcpClient("127.0.0.1", 8091)) break; }
                        catch (SocketException) { Thread.Sleep(200); }
                    }
                    run();
                }
                finally
                {
                    if (!gateway.HasExited)
                    {
                        gateway.Kill();
                        gateway.WaitForExit(5000);
                    }
                }
            }
        }

        /// <summary>the welcome text (11104), the callback's switch (11163) and its token "tok" (11106), as 微信API设置 saves them, read afresh.</summary>
        private static void WeChatOptions()
        {
            NavigateDatabase.Execute("create table if not exists F8_Options (Id integer primary key, Name nvarchar(50), [Group] nvarchar(50), Remark nvarchar(200), [Key] nvarchar(100), Value nvarchar(500), IsCanEdit boolean, IsPassword boolean);"
                + "insert or replace into F8_Options (Id, Name, Value, IsCanEdit, IsPassword) values (11104, '11104', '欢迎关注', 1, 0), (11163, '11163', '1', 1, 0),"
                + " (11106, '11106', @p0, 1, 0);", Shove._Security.Encrypt.EncryptSES("tok", SitePublicFunction.PublicKey, "utf-8"));
            foreach (string id in new[] { "11104", "11106", "11163" })
            {
                SolteVex.Site.Cache.CacheData.Remove("Option." + id);
            }
        }

        [Fact]
        public void ASubscribeStoresTheFollowerAndGetsTheWelcome()
        {
            AddUserGroupTests.SchemaTables("T_WXUsers", "T_WXUserGroup");
            WeChatOptions();
            WithGateway("wxapp", () =>
            {
                PageRun run = PageRun.Run(new Admin_WeiXin_WeiXinCallback(), Query("tok"),
                    "<xml><ToUserName><![CDATA[gh_dev]]></ToUserName><FromUserName><![CDATA[oFan1]]></FromUserName><CreateTime>1700000000</CreateTime>"
                    + "<MsgType><![CDATA[event]]></MsgType><Event><![CDATA[subscribe]]></Event></xml>");

                Assert.Contains("<Content><![CDATA[欢迎关注]]></Content>", run.Output);
                Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_WXUsers where OpenId = 'oFan1'")));
            });
        }

        /// <summary>
        /// a subscribed follower read again from WeChat, as its chat window does (WeixinChatWindow's
        /// AddOrUpdateByOpenID), keeps its follow time: WeChat's subscribe time, not the time of the reading.
        /// </summary>
        [Fact]
        public void AFollowerReadAgainKeepsItsFollowTime()
        {
            AddUserGroupTests.SchemaTables("T_WXUsers", "T_WXUserGroup");
            WeChatOptions();
            WithGateway("wxtime", () =>
            {
                PageRun.Run(new Admin_WeiXin_WeiXinCallback(), Query("tok"),
                    "<xml><ToUserName><![CDATA[gh_dev]]></ToUserName><FromUserName><![CDATA[oFan4]]></FromUserName><CreateTime>1700000000</CreateTime>"
                    + "<MsgType><![CDATA[event]]></MsgType><Event><![CDATA[subscribe]]></Event></xml>");
                object followed = NavigateDatabase.Scalar("select DateTime from T_WXUsers where OpenId = 'oFan4'");
                Thread.Sleep(1100);
                string erMsg;
                Assert.True(WXUsersCollection.Create().AddOrUpdateByOpenID("oFan4", string.Empty, out erMsg), erMsg);

                Assert.Equal(followed, NavigateDatabase.Scalar("select DateTime from T_WXUsers where OpenId = 'oFan4'"));
            });
        }

        /// <summary>
        /// a stored follower whose read counts change is saved without asking WeChat to move it to
        /// another group: its group did not change (no WeChat stand-in runs here).
        /// </summary>
        [Fact]
        public void AFollowerSavedInItsOwnGroupIsStored()
        {
            AddUserGroupTests.SchemaTables("T_WXUsers", "T_WXUserGroup");
            NavigateDatabase.Execute("insert into T_WXUsers (Name, OpenId, GroupId, DateTime, Status, NoReadMessage, ReadMessage) values ('fan', 'oFan5', 0, '2024-01-02 03:04:05', 1, 2, 0)");
            WXUsers user = WXUsers.Create("oFan5");
            user.NoReadMessage = 0;
            string erMsg;

            Assert.True(user.Update(out erMsg), erMsg);

            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select NoReadMessage from T_WXUsers where OpenId = 'oFan5'")));
        }

        /// <summary>
        /// a subscribe by scanning a QR code, in WeChat's form (EventKey qrscene_ and the code's scene, which
        /// is its row Id; Ticket the code's ticket), is logged against that code and answered with the welcome.
        /// </summary>
        [Fact]
        public void AScanSubscribeIsCountedForItsCode()
        {
            AddUserGroupTests.SchemaTables("T_WXUsers", "T_WXUserGroup", "T_WXTwoDimension", "T_WXTDimAttention");
            WeChatOptions();
            NavigateDatabase.Execute("insert into T_WXTwoDimension (Id, Name, Type) values (5, '门店', 1)");
            WithGateway("wxscan", () =>
            {
                PageRun run = PageRun.Run(new Admin_WeiXin_WeiXinCallback(), Query("tok"),
                    "<xml><ToUserName><![CDATA[gh_dev]]></ToUserName><FromUserName><![CDATA[oFan3]]></FromUserName><CreateTime>1700000000</CreateTime>"
                    + "<MsgType><![CDATA[event]]></MsgType><Event><![CDATA[subscribe]]></Event><EventKey><![CDATA[qrscene_5]]></EventKey><Ticket><![CDATA[t1]]></Ticket></xml>");

                Assert.Contains("<Content><![CDATA[欢迎关注]]></Content>", run.Output);
                Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_WXTDimAttention a join T_WXUsers u on u.Id = a.WXUserId where a.TDimId = 5 and u.OpenId = 'oFan3'")));
            });
        }
    }
}
