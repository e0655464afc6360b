// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestImageMessage (outside library Shove, not served): an image message sent by a follower.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestImageMessage : RequestMessage
    {
        public string PicUrl { get; internal set; }

        public string MediaId { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            PicUrl = Field(root, "PicUrl");
            MediaId = Field(root, "MediaId");
        }
    }
}
