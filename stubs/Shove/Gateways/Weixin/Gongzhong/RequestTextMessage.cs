// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestTextMessage (outside library Shove, not served): a text message sent by a follower.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestTextMessage : RequestMessage
    {
        public string Content { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            Content = Field(root, "Content");
        }
    }
}
