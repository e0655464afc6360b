// Stand-in for Shove.Gateways.Weixin.Gongzhong.VideoServiceMessage (outside library Shove, not
// served): a customer-service video message (uploaded media and thumbnail) to one follower.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class VideoServiceMessage : Message
    {
        public VideoServiceMessage(string mediaId, string thumbMediaId, string openId)
        {
            MediaId = mediaId;
            ThumbMediaId = thumbMediaId;
            OpenId = openId;
        }

        public string MediaId { get; set; }

        public string ThumbMediaId { get; set; }

        public string OpenId { get; set; }

        internal override Dictionary<string, object> ToServiceJson()
        {
            return new Dictionary<string, object> { { "touser", OpenId }, { "msgtype", "video" }, { "video", new Dictionary<string, object> { { "media_id", MediaId }, { "thumb_media_id", ThumbMediaId } } } };
        }
    }
}
