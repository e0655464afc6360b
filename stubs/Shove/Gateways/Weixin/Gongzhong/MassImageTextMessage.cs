// Stand-in for Shove.Gateways.Weixin.Gongzhong.MassImageTextMessage (outside library Shove, not
// served): one article of a news material or mass message, written as the API's JSON article.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class MassImageTextMessage : Message
    {
        public MassImageTextMessage(string thumbMediaId, string author, string title, string contentSourceUrl, string content, string digest)
        {
            ThumbMediaId = thumbMediaId;
            Author = author;
            Title = title;
            ContentSourceUrl = contentSourceUrl;
            Content = content;
            Digest = digest;
        }

        public string ThumbMediaId { get; set; }

        public string Author { get; set; }

        public string Title { get; set; }

        public string ContentSourceUrl { get; set; }

        public string Content { get; set; }

        public string Digest { get; set; }

        internal Dictionary<string, object> ToArticle()
        {
            return new Dictionary<string, object>
            {
                { "thumb_media_id", ThumbMediaId }, { "author", Author }, { "title", Title },
                { "content_source_url", ContentSourceUrl }, { "content", Content }, { "digest", Digest }, { "show_cover_pic", "1" }
            };
        }
    }
}
