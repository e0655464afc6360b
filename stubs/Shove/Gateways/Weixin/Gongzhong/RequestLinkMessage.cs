// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestLinkMessage (outside library Shove, not served): a link sent by a follower.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestLinkMessage : RequestMessage
    {
        public string Title { get; internal set; }

        public string Description { get; internal set; }

        public string Url { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            Title = Field(root, "Title");
            Description = Field(root, "Description");
            Url = Field(root, "Url");
        }
    }
}
