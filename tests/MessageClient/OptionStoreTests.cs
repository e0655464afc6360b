using System;
using System.Data;
using System.IO;
using System.Xml;
using SolteVex.MessageClient;
using Xunit;

namespace SolteVex.Tests.MessageClient
{
    public class OptionStoreTests
    {
        private const string Key = "0123456789ABCDEF01234567";
        private readonly string configFile;

        public OptionStoreTests()
        {
            string dir = AppFolder.Prepare();
            // A start from the option table asks the cloud server for the latest version.
            CloudFixture.Start();
            // Each test starts from the shipped state: an empty option table and the first-run file.
            SQLiteHelper.ExecuteNonQuery("delete from T_Options");
            configFile = Path.Combine(dir, "System.test.config");
            File.Copy(Path.Combine(dir, "System.config"), configFile, true);
        }

        private static string Stored(string key)
        {
            DataTable table = SQLiteHelper.GetDataTable("select value from T_Options where key='system_" + key + "'");
            return table.Rows.Count == 0 ? null : table.Rows[0]["value"].ToString();
        }

        [Fact]
        public void FirstStartMovesTheConfigFileIntoTheOptionTable()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(configFile);
            doc.GetElementsByTagName("last_login_user")[0].InnerText = "alice";
            doc.Save(configFile);

            SystemConfig config = new SystemConfig(configFile, Key);

            Assert.True(config.isUpdate);
            Assert.Equal("alice", Stored("last_login_user"));
            Assert.Equal("4.2.15,4215", Stored("version_num"));
        }

        [Fact]
        public void ChangedOptionIsReadBackOnTheNextStart()
        {
            SystemConfig first = new SystemConfig(configFile, Key);
            first.last_login_user = "bob";
            first.Max_Ftp_Thread = 4;

            SystemConfig next = new SystemConfig(configFile, Key);

            Assert.Equal("bob", next.last_login_user);
            Assert.Equal(4, next.Max_Ftp_Thread);
            Assert.Equal("0", Stored("login_status"));
        }

        [Fact]
        public void WithoutOptionsOrConfigFileTheStartIsRefused()
        {
            File.Delete(configFile);

            Exception error = Assert.Throws<Exception>(() => new SystemConfig(configFile, Key));
            Assert.Contains("系统配置文件丢失", error.Message);
        }
    }
}
