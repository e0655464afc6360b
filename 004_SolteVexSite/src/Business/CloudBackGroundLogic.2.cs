namespace SolteVex.Site.Business
{
    using SolteVex.Site.Business.Query;
    using SolteVex.Site.Business.Navigate;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using SolteVex.Site.Business.Navigate.VisitLimit;
    using SolteVex.Site.Log.RuntimeLog;
    using SolteVex.Service.MobilePhone;
    using Shove;
    using Shove.Net;
    using System.Web;
    using System.Web.Security;

    public class CloudBackGroundLogic
    {
        public CloudBackGroundLogic()
        {
        }
    }
}
