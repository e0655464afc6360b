using System;
using System.Web;
using SolteVex.Tests.Ajax;
using SolteVex.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls.Attribute.PageRule;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_PagePower on a page as the page loads it: the access check runs in the control's
    /// load step and sends the visitor to the error page when the page is not for them.
    /// </summary>
    public class PagePowerTests
    {
        /// <summary>Lets the test run the control's load step as the page would.</summary>
        private class LoadedPagePower : CyteNex_PagePower
        {
            public void Load()
            {
                OnLoad(EventArgs.Empty);
            }
        }

        [Fact]
        public void AnUnrestrictedDetailPageIsShown()
        {
            HttpContext context = FakeRequest.Create("News/Detail.aspx", "", null);
            LoadedPagePower power = new LoadedPagePower();
            power.PowerControlLevel = PowerLevel.无限制;
            power.PageType = pageType.详情页面;

            power.Load();

            Assert.Null(context.Response.RedirectLocation);
        }
    }
}
