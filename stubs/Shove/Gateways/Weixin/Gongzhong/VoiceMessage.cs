// Stand-in for Shove.Gateways.Weixin.Gongzhong.VoiceMessage (outside library Shove, not served): a
// passive voice reply of an uploaded media.
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class VoiceMessage : Message
    {
        public VoiceMessage(string mediaId)
        {
            MediaId = mediaId;
        }

        public string MediaId { get; set; }

        internal override string ReplyXmlBody()
        {
            return "<MsgType><![CDATA[voice]]></MsgType><Voice><MediaId>" + CData(MediaId) + "</MediaId></Voice>";
        }
    }
}
