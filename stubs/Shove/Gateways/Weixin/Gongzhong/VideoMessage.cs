// Stand-in for Shove.Gateways.Weixin.Gongzhong.VideoMessage (outside library Shove, not served): a
// passive video reply of an uploaded media.
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class VideoMessage : Message
    {
        public VideoMessage(string mediaId, string title, string description)
        {
            MediaId = mediaId;
            Title = title;
            Description = description;
        }

        public string MediaId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        internal override string ReplyXmlBody()
        {
            return "<MsgType><![CDATA[video]]></MsgType><Video><MediaId>" + CData(MediaId) + "</MediaId><Title>" + CData(Title) + "</Title><Description>" + CData(Description) + "</Description></Video>";
        }
    }
}
