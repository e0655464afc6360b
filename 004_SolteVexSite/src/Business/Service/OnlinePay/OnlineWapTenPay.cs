/*
 * Declares an empty public class with no members.
 */
using System.Web;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class OnlineWapTenPay
    {
    }
}
