using System.Web;
using SolteVex.Ajax.ASHX;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The request dispatcher of the ASHX action classes: only a public action of an action class
    /// (built with new X(HttpContext)) runs; anything else is answered 404 with nothing run.
    /// </summary>
    public class ActionHandlerTests
    {
        private static HttpContext Post(string query)
        {
            return FakeRequest.Create("Ajax/AjaxMethod.ashx", query, "id=1");
        }

        [Theory]
        [InlineData("class=Integral&method=ToString")]
        [InlineData("class=AjaxMethod&method=BuildReturnMsg")]
        [InlineData("class=ActionHandler&method=ProcessRequest")]
        [InlineData("class=NoSuchClass&method=Get")]
        [InlineData("class=Integral")]
        public void WhatIsNoActionIsRefused(string query)
        {
            HttpContext context = Post(query);
            new ActionHandler().ProcessRequest(context);
            Assert.Equal(404, context.Response.StatusCode);
        }
    }
}
