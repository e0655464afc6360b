/*
 * Declares CloudBackGroundLogic with only an empty public constructor, so it carries no state and
 * no behavior.
 */
namespace SolteVex.Site.Business
{
    using SolteVex.Site.Business.Query;
    using SolteVex.Site.Business.Navigate;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using static SolteVex.Site.Log.RuntimeLog;
    using Shove;
    using System.Web;
    using System.Web.Security;

    public class CloudBackGroundLogic
    {
        public CloudBackGroundLogic()
        {
        }
    }
}
