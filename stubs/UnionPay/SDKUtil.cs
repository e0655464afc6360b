// Stand-in for the UnionPay (UPOP/ACP) payment SDK's SDKUtil (outside billing library, not
// served). Sign puts a SHA-1 digest of the sorted "k=v&..." text into "signature"; no UnionPay
// verification certificate is held, so Validate refuses every reply (the pages treat it as not
// paid). CreateAutoSubmitForm builds the auto-posting form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

public class SDKUtil
{
    private static string SortedText(Dictionary<string, string> data)
    {
        return string.Join("&", data.Where(p => p.Key != "signature").OrderBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => p.Key + "=" + p.Value).ToArray());
    }

    public static bool Sign(Dictionary<string, string> data, Encoding encoding)
    {
        using (SHA1 sha1 = SHA1.Create())
        {
            byte[] digest = sha1.ComputeHash(encoding.GetBytes(SortedText(data)));
            data["signature"] = Convert.ToBase64String(digest);
        }
        return true;
    }

    public static bool Validate(Dictionary<string, string> data, Encoding encoding)
    {
        return false;
    }

    public static string CreateAutoSubmitForm(string url, Dictionary<string, string> data, Encoding encoder)
    {
        StringBuilder html = new StringBuilder();
        html.AppendLine("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + encoder.WebName + "\" /></head>");
        html.AppendLine("<body onload=\"OnLoadSubmit();\"><form id=\"pay_form\" action=\"" + url + "\" method=\"post\">");
        foreach (KeyValuePair<string, string> p in data)
        {
            html.AppendLine("<input type=\"hidden\" name=\"" + p.Key + "\" id=\"" + p.Key + "\" value=\"" + HttpUtility.HtmlAttributeEncode(p.Value) + "\" />");
        }
        html.AppendLine("</form><script type=\"text/javascript\">function OnLoadSubmit(){document.getElementById(\"pay_form\").submit();}</script></body></html>");
        return html.ToString();
    }
}
