// Stand-in for Shove.Gateways.Weixin.Gongzhong.VoiceServiceMessage (outside library Shove, not
// served): a customer-service voice message (uploaded media) to one follower.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class VoiceServiceMessage : Message
    {
        public VoiceServiceMessage(string mediaId, string openId)
        {
            MediaId = mediaId;
            OpenId = openId;
        }

        public string MediaId { get; set; }

        public string OpenId { get; set; }

        internal override Dictionary<string, object> ToServiceJson()
        {
            return new Dictionary<string, object> { { "touser", OpenId }, { "msgtype", "voice" }, { "voice", new Dictionary<string, object> { { "media_id", MediaId } } } };
        }
    }
}
