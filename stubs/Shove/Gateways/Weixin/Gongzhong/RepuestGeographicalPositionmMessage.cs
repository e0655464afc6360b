// Stand-in for Shove.Gateways.Weixin.Gongzhong.RepuestGeographicalPositionmMessage (outside library Shove, not served): the LOCATION event (position report) of a follower; Location is "latitude,longitude".
using System.Xml;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class RepuestGeographicalPositionmMessage : RequestEventMessage
    {
        public string Location { get; internal set; }

        public string Precision { get; internal set; }

        internal override void Read(XmlElement root)
        {
            base.Read(root);
            Location = Field(root, "Latitude") + "," + Field(root, "Longitude");
            Precision = Field(root, "Precision");
        }
    }
}
