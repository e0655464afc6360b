/*
 * Posts forms to ActionHandler as the Favorite Add action and compares the exact reply text. The
 * constructor builds a fresh AjaxDatabase before each test.
 */
using System;
using System.Web;
using SolteVex.Ajax.ASHX;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The front end's favourite action as the page's AjaxMethod('Favorite','Add',...) reaches it
    /// through the dispatcher: a form post answered with {result:..,msg:".."}.
    /// </summary>
    public class FavoriteActionTests
    {
        public FavoriteActionTests()
        {
            AjaxDatabase.Create();
        }

        /// <summary>
        /// Run requires status 200, so a refusal has to come back as a result:0 message in the
        /// body, not as an HTTP error.
        /// </summary>
        private static string Run(string form)
        {
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=Favorite&method=Add", form);
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            Assert.Equal(200, context.Response.StatusCode);
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void AddingAFavouriteWithoutLogInIsRefused()
        {
            Assert.Equal("{result:0,msg:\"请先登录\"}", Run("Id=5&desc=a"));
        }

        [Fact]
        public void AnInvalidProductIsRefusedBeforeTheLogInCheck()
        {
            // There is no log-in cookie here either, so getting the product message instead of the
            // log-in message shows that the non-numeric Id=x is checked first.
            Assert.Equal("{result:0,msg:\"无效的商品\"}", Run("Id=x&desc=a"));
        }
    }
}
