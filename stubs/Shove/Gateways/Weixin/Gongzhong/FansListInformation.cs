// Stand-in for Shove.Gateways.Weixin.Gongzhong.FansListInformation (outside library Shove, not
// served): one page of the followers' OpenIDs.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class FansListInformation
    {
        public int Total { get; internal set; }

        public int Count { get; internal set; }

        public List<string> Data { get; internal set; }

        public string NextOpenId { get; internal set; }
    }
}
