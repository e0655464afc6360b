// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestLocationMessage (outside library Shove, not served): a location sent by a follower.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestLocationMessage : RequestMessage
    {
        public string Location_X { get; internal set; }

        public string Location_Y { get; internal set; }

        public string Scale { get; internal set; }

        public string Label { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            Location_X = Field(root, "Location_X");
            Location_Y = Field(root, "Location_Y");
            Scale = Field(root, "Scale");
            Label = Field(root, "Label");
        }
    }
}
