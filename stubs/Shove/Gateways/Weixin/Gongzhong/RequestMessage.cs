// Stand-in for the request side of Shove.Gateways.Weixin.Gongzhong (outside library Shove, not
// served): the fields that every message posted by WeChat carries, read from its XML, and the
// choice of the message class by MsgType (and Event for events).
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public abstract class RequestMessage : Message
    {
        /// <summary>The follower's OpenID (FromUserName).</summary>
        public string OpenID { get; internal set; }

        /// <summary>The public account's id (ToUserName).</summary>
        public string DeveloperId { get; internal set; }

        public string MsgType { get; internal set; }

        public string MsgId { get; internal set; }

        public string CreateTime { get; internal set; }

        internal static string Field(XmlElement root, string name)
        {
            XmlNode node = root.SelectSingleNode(name);
            return node == null ? "" : node.InnerText;
        }

        internal virtual void Read(XmlElement root)
        {
            OpenID = Field(root, "FromUserName");
            DeveloperId = Field(root, "ToUserName");
            MsgType = Field(root, "MsgType");
            MsgId = Field(root, "MsgId");
            CreateTime = Field(root, "CreateTime");
        }

        internal static RequestMessage Parse(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            RequestMessage message;
            switch (Field(root, "MsgType").ToLower())
            {
                case "text": message = new RequestTextMessage(); break;
                case "image": message = new RequestImageMessage(); break;
                case "voice": message = new RequestVoiceMessage(); break;
                case "video":
                case "shortvideo": message = new RequestVideoMessage(); break;
                case "location": message = new RequestLocationMessage(); break;
                case "link": message = new RequestLinkMessage(); break;
                case "event":
                    string ev = Field(root, "Event").ToUpper();
                    if (ev == "LOCATION") message = new RepuestGeographicalPositionmMessage();
                    else if (ev == "MASSSENDJOBFINISH") message = new RequestSendFinishMessage();
                    else message = new RequestEventMessage();
                    break;
                default: return null;
            }
            message.Read(root);
            return message;
        }
    }
}
