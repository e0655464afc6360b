using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Tests.Ajax;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_RadioList with fixed choices (GroupText) on a form page, posted back with a choice as
    /// a browser posts it.
    /// </summary>
    public class RadioListPostTests
    {
        /// <summary>A page holding one form with the list "甲,乙,丙" (the second checked by default).</summary>
        private class RadioPage : Page
        {
            public readonly CyteNex_RadioList List = new CyteNex_RadioList();

            protected override void FrameworkInitialize()
            {
                base.FrameworkInitialize();
                EnableEventValidation = false;
                HtmlForm form = new HtmlForm();
                form.ID = "form1";
                List.ID = "R1";
                List.GroupText = "甲,乙,丙";
                form.Controls.Add(List);
                Controls.Add(form);
            }
        }

        [Fact]
        public void ThePostedChoiceStaysChecked()
        {
            FakeRequest request = new FakeRequest("radio.aspx", "", "__EVENTTARGET=&__EVENTARGUMENT=&R1=" + System.Web.HttpUtility.UrlEncode("甲"), null, new System.IO.StringWriter());
            System.Web.HttpContext context = FakeRequest.Create(request);
            RadioPage page = new RadioPage();
            ((System.Web.IHttpHandler)page).ProcessRequest(context);
            context.Response.Flush();

            Assert.Equal("甲", page.List.SelectedText);
            Assert.Contains("value=\"甲\" checked=\"checked\"", request.Output.ToString());
        }
    }
}
