// Stand-in for Shove.Gateways.Weixin.Gongzhong.TextServiceMessage (outside library Shove, not
// served): a customer-service text message to one follower.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class TextServiceMessage : Message
    {
        public TextServiceMessage(string content, string openId)
        {
            Content = content;
            OpenId = openId;
        }

        public string Content { get; set; }

        public string OpenId { get; set; }

        internal override Dictionary<string, object> ToServiceJson()
        {
            return new Dictionary<string, object> { { "touser", OpenId }, { "msgtype", "text" }, { "text", new Dictionary<string, object> { { "content", Content } } } };
        }
    }
}
