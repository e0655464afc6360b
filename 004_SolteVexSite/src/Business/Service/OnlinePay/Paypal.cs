/*
 * Confirms a PayPal payment notification by posting the received body back to PayPal with
 * cmd=_notify-validate appended; while the site runs in beta it posts to the sandbox. It returns
 * true only when PayPal answers exactly "VERIFIED".
 */
namespace SolteVex.Site.Business.Service.OnlinePay
{
    using SolteVex.Site.Log;
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Web;

    public class Paypal
    {
        public bool VerifyIPN(SolteVex.Site.Log.OnlinePayLog log)
        {
            try
            {
                string gateway = SitePublicValue.IsRunInBeta ? "https://www.sandbox.paypal.com/cgi-bin/webscr" : "https://www.paypal.com/cgi-bin/webscr";
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(gateway);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // The body is read unparsed, so PayPal gets back the same fields it sent, decoded
                // here as gb2312 text.
                byte[] buffer = HttpContext.Current.Request.BinaryRead(HttpContext.Current.Request.ContentLength);
                string notification = Encoding.GetEncoding("gb2312").GetString(buffer);
                string validateRequest = notification + "&cmd=_notify-validate";
                // ContentLength is the character count, which matches the byte count because the
                // text is written as ASCII.
                request.ContentLength = validateRequest.Length;
                StreamWriter writer = new StreamWriter(request.GetRequestStream(), Encoding.ASCII);
                writer.Write(validateRequest);
                writer.Close();
                StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream());
                string verifyResult = reader.ReadToEnd();
                reader.Close();
                bool verified = verifyResult == "VERIFIED";
                // Any answer other than "VERIFIED", including "INVALID" or an empty body, is
                // logged and returns false.
                if (!verified)
                {
                    log.Info("NotifyResult：验证返回-" + verifyResult);
                }
                return verified;
            }
            catch (Exception exception)
            {
                log.Error("Paypal.VerifyIPN失败", exception);
                return false;
            }
        }
    }
}
