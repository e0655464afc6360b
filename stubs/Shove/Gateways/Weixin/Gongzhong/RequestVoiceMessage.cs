// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestVoiceMessage (outside library Shove, not served): a voice message sent by a follower (with WeChat's speech recognition text).
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestVoiceMessage : RequestMessage
    {
        public string MediaId { get; internal set; }

        public string Format { get; internal set; }

        public string Recognition { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            MediaId = Field(root, "MediaId");
            Format = Field(root, "Format");
            Recognition = Field(root, "Recognition");
        }
    }
}
