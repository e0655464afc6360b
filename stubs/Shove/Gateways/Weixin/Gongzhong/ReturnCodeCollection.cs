// Stand-in for Shove.Gateways.Weixin.Gongzhong.ReturnCodeCollection (outside library Shove, not
// served): the platform's return codes as "errcode,errmsg" text, the form in which the API client
// hands errors back in erMsg.
namespace Shove.Gateways.Weixin.Gongzhong
{
    public class ReturnCodeCollection
    {
        /// <summary>The platform's system error (errcode -1).</summary>
        public static string InError
        {
            get { return "-1,system busy"; }
        }
    }
}
