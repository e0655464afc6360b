/*
 * Drives PageAjaxHandler through FakeRequest and checks how it refuses requests. A bad SendOrder
 * gets a plain-text message with status 200. An unknown type, an unknown method or a missing
 * method gets a 404. Run and Output are internal, so other tests in this assembly can call them.
 */
using System;
using System.Web;
using SolteVex.Ajax.Admin.PageAjax;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The back office's page Ajax as a request reaches it (Url?type=orderajax&amp;method=SendOrder):
    /// the class is taken from PageAjaxClass.Types and the named action runs; anything else is 404.
    /// </summary>
    public class PageAjaxHandlerTests
    {
        internal static HttpContext Run(string query, string form)
        {
            HttpContext context = FakeRequest.Create("Admin/PageAjax.ashx", query, form);
            new PageAjaxHandler().ProcessRequest(context);
            context.Response.Flush();
            return context;
        }

        internal static string Output(HttpContext context)
        {
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void SendingAnOrderWithoutACarriageCompanyIsRefused()
        {
            // The form names a carriageId and a carriageNo, yet the reply still asks for a
            // carriage company.
            HttpContext context = Run("type=orderajax&method=SendOrder", "id=1&carriageId=2&carriageNo=SF1");

            // A refused action still answers 200 with a plain-text body, unlike the 404 used for
            // requests the handler cannot route.
            Assert.Equal(200, context.Response.StatusCode);
            Assert.Equal("请选择运输公司", Output(context));
        }

        /// <summary>
        /// The three cases fail in different ways: a type missing from PageAjaxClass.Types, a
        /// method the class does not have, and no method at all.
        /// </summary>
        [Theory]
        [InlineData("type=noajax&method=SendOrder")]
        [InlineData("type=orderajax&method=Create")]
        [InlineData("type=orderajax")]
        public void WhatIsNoPageActionIsRefused(string query)
        {
            Assert.Equal(404, Run(query, "id=1").Response.StatusCode);
        }
    }
}
