/*
 * Renders the check-code control on a faked page request and compares the code carried by its
 * image URL with the code stored in the cookie the render sets.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Shove._Security;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// The check-code image as a page renders it: the cookie it sets and the code the image draws.
    /// </summary>
    public class CheckCodeRenderTests
    {
        [Fact]
        public void TheCookieHoldsTheCodeTheImageShows()
        {
            NavigateDatabase.Create();
            HttpContext context = FakeRequest.Create("EIMS_C_40001.aspx", "", null);
            CyteNex_CheckCode check = new CyteNex_CheckCode() { ID = "EIMS_C_40001_1_CheckCode" };
            StringWriter html = new StringWriter();
            check.RenderControl(new HtmlTextWriter(html));

            // Captures the hex value of the Code query parameter in the BuildImage.aspx URL.
            string image = Regex.Match(html.ToString(), "BuildImage.aspx\\?Code=([0-9A-Fa-f]+)").Groups[1].Value;
            // The first cookie in the response is the one the render set; its value is
            // URL-encoded, so it is decoded before decryption.
            string cookie = HttpUtility.UrlDecode(context.Response.Cookies[0].Value);
            Encrypt encrypt = new Encrypt();
            // Both values decrypt to "code,time"; only the field before the first comma, the code
            // itself, is compared.
            Assert.Equal(encrypt.UnEncryptString(cookie).Split(',')[0], encrypt.UnEncryptString(image).Split(',')[0]);
        }
    }
}
