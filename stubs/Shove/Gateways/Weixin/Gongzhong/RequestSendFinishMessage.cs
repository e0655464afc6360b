// Stand-in for Shove.Gateways.Weixin.Gongzhong.RequestSendFinishMessage (outside library Shove, not served): the MASSSENDJOBFINISH event of a mass message.
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RequestSendFinishMessage : RequestEventMessage
    {
        public string Status { get; internal set; }

        public string TotalCount { get; internal set; }

        public string SentCount { get; internal set; }

        public string ErrorCount { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            Status = Field(root, "Status");
            TotalCount = Field(root, "TotalCount");
            SentCount = Field(root, "SentCount");
            ErrorCount = Field(root, "ErrorCount");
        }
    }
}
