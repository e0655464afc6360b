/*
 * Online-payment helpers with no shared state: a reverse lookup from a bank value to its
 * dictionary key, and a redirect that writes a script moving the browser's top window to a result
 * page. URLs containing orderid= (any case) are made absolute against the site root and get fixed
 * step, showtype, title and onlineStatus parameters. Every other URL is replaced by the site's
 * OnlinePay1/OK.aspx page.
 */
using System;
using System.Collections.Generic;
using System.Web;
  
using SolteVex.Site.Business;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class OnlinePublicFunction
    {
        public OnlinePublicFunction()
        {
        }

        /// <summary>
        /// Upper-cases value and returns the key of the first entry whose value equals it exactly;
        /// for example, "abc" finds an entry "7"→"ABC" and returns "7", and no match gives
        /// defaultValue.
        /// </summary>
        public static string GetBankCode(Dictionary<string, string> di, string value, string defaultValue)
        {
            value = value.ToUpper();

            foreach (KeyValuePair<string, string> kvp in di)
            {
                if (kvp.Value == value)
                {
                    return kvp.Key;
                }
            }

            return defaultValue;
        }

        public static void JumpResultPage(string jumpUrl, string title)
        {
            string jumpUrlCheck = jumpUrl.ToLower();

            if (jumpUrlCheck.ToLower().Contains("orderid="))
            {
                if (!jumpUrlCheck.StartsWith("http://"))
                {
                    if (jumpUrl.StartsWith("/"))
                    {
                        jumpUrl = Shove._Web.Utility.GetUrl() + jumpUrl;
                    }
                    else
                    {
                        jumpUrl = Shove._Web.Utility.GetUrl() + @"/" + jumpUrl;
                    }
                }

                jumpUrl = SitePublicFunction.MergeUrlParas(jumpUrl, false, new string[] { "step", "showtype", "title", "onlineStatus" },
                    new string[] { 
                                    "3", 
                                    "1", 
                                    HttpUtility.UrlEncode(title), 
                                    "1" 
                    });

                // The URL is JavaScript-encoded because it is placed inside a single-quoted script
                // string.
                HttpContext.Current.Response.Write("<script language='javascript'>window.top.location.href='" + HttpUtility.JavaScriptStringEncode(jumpUrl) + "'</script>");
            }
            else
            {

                HttpContext.Current.Response.Write("<script language='javascript'>window.top.location.href='" + HttpUtility.JavaScriptStringEncode(Shove._Web.Utility.GetUrl() + @"/OnlinePay1/OK.aspx") + "'</script>");
            }
        }
        
    }
}
