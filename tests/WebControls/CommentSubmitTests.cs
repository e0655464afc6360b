/*
 * Posts a product comment through the 产品评论 button on a page built by hand, on the site database
 * that SiteDatabaseTests provides. The request carries a check-code cookie for 1234, and the
 * page's private context fields are pointed at that request. The form holds nickname, content and
 * check-code text boxes plus the check-code control, and the button's FormActionItemList names
 * each one with its type. Clicking the button should write exactly one T_ProductComments row for
 * product 11.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// A visitor's product comment sent by CyteNex_ImageButton (产品评论) from a form that also holds
    /// the check-code image and its input, on the site database that build/web.sh makes.
    /// </summary>
    public class CommentSubmitTests : SiteDatabaseTests
    {
        /// <summary>Lets the test click the button as the page's postback does.</summary>
        private class ClickedImageButton : CyteNex_ImageButton
        {
            /// <summary>
            /// The click handler is reachable from a subclass, so the test can call it without a
            /// postback; the coordinates are unused here.
            /// </summary>
            public void Click()
            {
                CyteNex_ImageButton_Click(this, new ImageClickEventArgs(0, 0));
            }
        }

        public override void Dispose()
        {
            // Clears the fake request so the base cleanup and later tests don't see it.
            HttpContext.Current = null;
            base.Dispose();
        }

        [Fact]
        public void ACommentWithTheRightCheckCodeIsWritten()
        {
            // The page as the browser posts it back after the check-code image was shown (code 1234).
            FakeRequest.Create("product.aspx", "id=11", "a=1");
            // The first request exists only so the cookie name can be built from its key and site
            // id; the second carries the cookie.
            string name = "Code" + CachePage.RequestUrlKey + SitePublicFunction.GetSiteId();
            string code = new Shove._Security.Encrypt().EncryptString("1234," + DateTime.Now.ToString());
            HttpContext context = FakeRequest.Create("product.aspx", "id=11", "a=1", name + "=" + HttpUtility.UrlEncode(code));
            Page page = new Page();
            // Every non-public HttpContext, HttpRequest and HttpResponse field of Page is set, so
            // the page works with this request although no request run created it.
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
                else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, context.Response);
            }
            HtmlForm form = new HtmlForm();
            page.Controls.Add(form);
            // Reuses SignUpTests' way of making this the page's Form.
            SolteVex.Tests.SiteControl.SignUpTests.RegisterForm(page, form);
            form.Controls.Add(new TextBox() { ID = "EIMS_NickName", Text = "Ann" });
            form.Controls.Add(new TextBox() { ID = "EIMS_Content", Text = "好用" });
            form.Controls.Add(new TextBox() { ID = "EIMS_CheckCode", Text = "1234" });
            form.Controls.Add(new CyteNex_CheckCode() { ID = "EIMS_CheckCodeImage" });
            // The assertion expects ProductID 11, the id in the request's query string.
            ClickedImageButton button = new ClickedImageButton() { ID = "EIMS_CommentSubmit", Cse = CyteNex_ImageButton.ClickServerEvent.产品评论, SuccessTip = "评论成功", SuccessPage = "/index.aspx" };
            foreach (string input in new string[] { "EIMS_NickName", "EIMS_Content", "EIMS_CheckCode" })
            {
                button.FormActionItemList.Add(new FormActionItem() { CtrlId = input, CType = Enums.ControlType.文本框 });
            }
            // The check-code control is listed with type 验证码, and the typed 1234 from
            // EIMS_CheckCode is checked against the cookie.
            button.FormActionItemList.Add(new FormActionItem() { CtrlId = "EIMS_CheckCodeImage", CType = Enums.ControlType.验证码 });
            form.Controls.Add(button);

            button.Click();

            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_ProductComments where ProductID=11 and Content='好用'"));
        }
    }
}
