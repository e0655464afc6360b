// Stand-in for Shove.Gateways.Weixin.Gongzhong.ImageTextServiceMessage (outside library Shove, not
// served): a customer-service news message with one article to one follower.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class ImageTextServiceMessage : Message
    {
        public ImageTextServiceMessage(string title, string description, string url, string picUrl, string openId)
        {
            Title = title;
            Description = description;
            Url = url;
            PicUrl = picUrl;
            OpenId = openId;
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Url { get; set; }

        public string PicUrl { get; set; }

        public string OpenId { get; set; }

        internal override Dictionary<string, object> ToServiceJson()
        {
            Dictionary<string, object> article = new Dictionary<string, object> { { "title", Title }, { "description", Description }, { "url", Url }, { "picurl", PicUrl } };
            return new Dictionary<string, object> { { "touser", OpenId }, { "msgtype", "news" }, { "news", new Dictionary<string, object> { { "articles", new List<object> { article } } } } };
        }
    }
}
