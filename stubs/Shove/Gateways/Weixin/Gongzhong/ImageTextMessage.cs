// Stand-in for Shove.Gateways.Weixin.Gongzhong.ImageTextMessage (outside library Shove, not
// served): one article of a passive news reply; the first argument is the article count of the
// reply. Consecutive ImageTextMessages of one reply are written as one news message.
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class ImageTextMessage : Message
    {
        public ImageTextMessage(string articleCount, string title, string description, string picUrl, string url)
        {
            ArticleCount = articleCount;
            Title = title;
            Description = description;
            PicUrl = picUrl;
            Url = url;
        }

        public string ArticleCount { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string PicUrl { get; set; }

        public string Url { get; set; }

        internal string ItemXml()
        {
            return "<item><Title>" + CData(Title) + "</Title><Description>" + CData(Description) + "</Description><PicUrl>" + CData(PicUrl) + "</PicUrl><Url>" + CData(Url) + "</Url></item>";
        }

        internal override string ReplyXmlBody()
        {
            return "<MsgType><![CDATA[news]]></MsgType><ArticleCount>1</ArticleCount><Articles>" + ItemXml() + "</Articles>";
        }
    }
}
