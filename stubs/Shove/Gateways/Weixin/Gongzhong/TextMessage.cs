// Stand-in for Shove.Gateways.Weixin.Gongzhong.TextMessage (outside library Shove, not served): a
// passive text reply.
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class TextMessage : Message
    {
        public TextMessage(string content)
        {
            Content = content;
        }

        public string Content { get; set; }

        internal override string ReplyXmlBody()
        {
            return "<MsgType><![CDATA[text]]></MsgType><Content>" + CData(Content) + "</Content>";
        }
    }
}
