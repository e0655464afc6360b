// Stand-in for Shove.Gateways.Weixin.Gongzhong.UserInformation (outside library Shove, not
// served): a follower's profile as the user/info API answers it (all values as text).
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class UserInformation
    {
        public string Subscribe { get; internal set; }

        public string Openid { get; internal set; }

        public string Nickname { get; internal set; }

        public string Sex { get; internal set; }

        public string Language { get; internal set; }

        public string City { get; internal set; }

        public string Province { get; internal set; }

        public string Country { get; internal set; }

        public string Headimgurl { get; internal set; }

        public string Subscribe_time { get; internal set; }

        public string GroupId { get; internal set; }
    }
}
