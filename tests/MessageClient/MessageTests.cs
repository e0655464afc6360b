using SolteVex.MessageClient;
using Xunit;

namespace SolteVex.Tests.MessageClient
{
    public class MessageTests
    {
        public MessageTests()
        {
            mcLabelConfig.LoadConfig();
        }

        [Fact]
        public void RequestCarriesInstructionAndArgumentsUnderShortTags()
        {
            mcMessageChannel channel = mcMessageChannel.CreateInstance();
            channel.ReloadRequest("201", "0", "1");
            channel.AddReqArg(mcLabelConfig.GetLabelPath("user_id"), "1001");
            channel.AddReqArg(mcLabelConfig.GetLabelPath("password"), "a<b");

            mcMessage sent = new mcMessage(channel.msgRequest.GetXmlString());
            Assert.Equal("201", sent.GetReplyLabel("msg/ic"));
            Assert.Equal("0", sent.GetReplyLabel("msg/sn"));
            Assert.Equal(36, sent.GetReplyLabel("msg/id").Length);
            Assert.Equal("1001", sent.GetReplyLabel("msg/dt/ui"));
            Assert.Contains("<pw>a&lt;b</pw>", channel.msgRequest.GetXmlString());
        }

        [Fact]
        public void NewRequestDropsTheArgumentsOfTheLastOne()
        {
            mcMessageChannel channel = mcMessageChannel.CreateInstance();
            channel.ReloadRequest("503");
            channel.AddReqArg(mcLabelConfig.GetLabelPath("user_id"), "7");
            string firstId = new mcMessage(channel.msgRequest.GetXmlString()).GetReplyLabel("msg/id");

            channel.ReloadRequest("504");
            mcMessage sent = new mcMessage(channel.msgRequest.GetXmlString());

            Assert.Equal("504", sent.GetReplyLabel("msg/ic"));
            Assert.Equal(0, sent.GetChildNodeCount("msg/dt"));
            Assert.NotEqual(firstId, sent.GetReplyLabel("msg/id"));
        }

        [Fact]
        public void ReplyListIsCountedAndReadByPosition()
        {
            mcMessage reply = new mcMessage("<msg><el>0</el><dt><ums><um0><id>5</id><cnt>Tom &amp; Ann</cnt></um0><um1><id>6</id><cnt>hi</cnt></um1></ums></dt></msg>");
            string list = mcLabelConfig.GetLabelPath("message", "data", "user_msg") + "s";

            Assert.Equal(2, reply.GetChildNodeCount(list));
            Assert.Equal("6", reply.GetNodeValue(list + "/um1/" + mcLabelConfig.GetLabelPath("id")));
            // Values come back escaped for reuse inside XML.
            Assert.Equal("Tom &amp; Ann", reply.GetNodeValue(list + "/um0/cnt"));
        }

        [Fact]
        public void MissingOrUnreadableReplyValuesAreEmpty()
        {
            Assert.Equal("", new mcMessage("<msg><el>0</el></msg>").GetReplyLabel("msg/dt/ed"));
            Assert.Equal("", new mcMessage("<msg><el>0</msg>").GetReplyLabel("msg/el"));
            Assert.Equal("", mcLabelConfig.GetLabelPath("message", "no_such_label"));
        }
    }
}
