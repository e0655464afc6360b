/*
 * Helpers for the online payment flow. GetBankCode maps a bank value back to the key that holds
 * it. JumpResultPage writes a script into the current response that sends the top-level browser
 * window to a result page: either the given order URL with fixed query values merged in, or a
 * fixed OK page.
 */
using Shove;
using System;
using System.Collections.Generic;
using System.Web;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Static;
using System.Security.Cryptography;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class OnlinePublicFunction
    {
        /// <summary>
        /// Upper-cases value before comparing, so only dictionary values stored in upper case can
        /// match. The first matching entry's key is returned, defaultValue comes back when none
        /// matches, and a null value throws.
        /// </summary>
        public static string GetBankCode(Dictionary<string, string> di, string value, string defaultValue)
        {
            value = value.ToUpper();
            foreach (var item in di)
            {
                if (item.Value == value)
                {
                    return item.Key;
                }
            }
            return defaultValue;
        }

        public static void JumpResultPage(string jumpUrl, string title)
        {
            string url = jumpUrl.ToLower();
            if (url.ToLower().Contains("orderid="))
            {
                if (url.StartsWith("http://") == false)
                {
                    if (jumpUrl.StartsWith("/"))
                    {
                        jumpUrl = _Web.Utility.GetUrl() + jumpUrl;
                    }
                    else
                    {
                        jumpUrl = _Web.Utility.GetUrl() + "/" + jumpUrl;
                    } 
                }
                // Sets step=3, showtype=1, onlineStatus=1 and the URL-encoded title on the
                // redirect target.
                jumpUrl = SitePublicFunction.MergeUrlParas(jumpUrl, false, new string[]{"step","showtype","title","onlineStatus"}
                    , new string[]{"3","1",HttpUtility.UrlEncode(title),"1"});
                HttpContext.Current.Response.Write("<script language='javascript'>window.top.location.href='" + HttpUtility.JavaScriptStringEncode(jumpUrl) + "'</script>");
            }
            else
            {
                HttpContext.Current.Response.Write("<script language='javascript'>window.top.location.href='" + HttpUtility.JavaScriptStringEncode(_Web.Utility.GetUrl() + "/OnlinePay1/OK.aspx") + "'</script>");
            }
        } 
    }
}
