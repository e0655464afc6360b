// Stand-in for Shove.Gateways.Weixin.Gongzhong.GroupsInfromation (outside library Shove, not
// served): one follower group of the public account.
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class GroupsInfromation
    {
        public string Id { get; internal set; }

        public string Name { get; internal set; }

        public string Count { get; internal set; }
    }
}
