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
            // The one caller (WeiXinCallback's subscribe) counts the QR code by Ticket as the scene it was made
            // with (the code's row Id); WeChat sends that scene as EventKey qrscene_<scene>, its Ticket field
            // holding the code's ticket.
            Ticket = EventKey.StartsWith("qrscene_") ? EventKey.Substring("qrscene_".Length) : "";
        }
    }
}
