using System.Data;
using SolteVex.MessageClient;
using Xunit;

namespace SolteVex.Tests.MessageClient
{
    public class ServerListTests
    {
        public ServerListTests()
        {
            CloudFixture.Start();
        }

        [Fact]
        public void ServerListOfTheControllerIsCachedLocally()
        {
            SQLiteHelper.ExecuteNonQuery("delete from T_ServerInfo");
            mcCache cache = new mcCache();
            cache.LoadControler();

            Assert.True(cache.LoadServerInfo(), cache.errReason);

            Assert.Equal(3, cache.svrList.Count);
            Assert.Equal(3010, cache.svrList[1].sPort);
            DataTable cached = SQLiteHelper.GetDataTable("select Name, Ip, Port from T_ServerInfo where Type = 1 order by Id");
            Assert.Equal(3, cached.Rows.Count);
            Assert.Equal("server3", cached.Rows[2]["Name"].ToString());
            Assert.Equal("127.0.0.1", cached.Rows[2]["Ip"].ToString());
        }
    }
}
