// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestEventMessage (outside library Shove, not served): an event (subscribe, unsubscribe, SCAN, CLICK, VIEW ...) of a follower.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestEventMessage : RequestMessage
    {
        public string Event { get; internal set; }

        public string EventKey { get; internal set; }

        public string Ticket { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            Event = Field(root, "Event");
            EventKey = Field(root, "EventKey");
            Ticket = Field(root, "Ticket");
        }
    }
}
