// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestVideoMessage (outside library Shove, not served): a video message sent by a follower.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestVideoMessage : RequestMessage
    {
        public string MediaId { get; internal set; }

        public string ThumbMediaId { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            MediaId = Field(root, "MediaId");
            ThumbMediaId = Field(root, "ThumbMediaId");
        }
    }
}
