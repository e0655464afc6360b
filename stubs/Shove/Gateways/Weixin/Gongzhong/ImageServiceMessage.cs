// Stand-in for Shove.Gateways.Weixin.Gongzhong.ImageServiceMessage (outside library Shove, not
// served): a customer-service image message (uploaded media) to one follower.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class ImageServiceMessage : Message
    {
        public ImageServiceMessage(string mediaId, string openId)
        {
            MediaId = mediaId;
            OpenId = openId;
        }

        public string MediaId { get; set; }

        public string OpenId { get; set; }

        internal override Dictionary<string, object> ToServiceJson()
        {
            return new Dictionary<string, object> { { "touser", OpenId }, { "msgtype", "image" }, { "image", new Dictionary<string, object> { { "media_id", MediaId } } } };
        }
    }
}
