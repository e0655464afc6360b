/*
 * Checks admin access before a page loads, then renders the page through an in-memory buffer. When
 * the query string carries all of t, t2, t3, t4 and t7, OnLoad validates them and stores the login
 * ID in a cookie. Without those parameters, OnLoad instead requires that cookie to be present
 * already. Render sends POST requests straight through. For other requests it captures the HTML,
 * stores it in CachePage when the page has a positive cache time, and writes it either plain or
 * compressed.
 */
using System;
using System.Text;
using SolteVex.Site.Business;
using System.IO;
using System.Web.UI;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Cache;
using System.Web;
using Const;

public class AdminBasePage : Page
{
    protected override void OnLoad(EventArgs e)
    {
        string strSiteID = string.Empty;
        string strLoginID = string.Empty;

        string smenu = string.Empty;
        string stoken = string.Empty;

        long loginid = -1;

        // All five parameters must be present to take the token path. If any one is missing, the
        // else branch runs, and a user who logged in this way earlier is accepted on the strength
        // of the login ID cookie alone.
        if (Request["t"] != null && Request["t2"] != null && Request["t3"] != null && Request["t4"] != null && Request["t7"] != null)
        {
            // When a project file name is set, the decrypted t7 ID is compared with the cookie ID.
            // A missing cookie yields -1 and passes, so the page stops only when two real IDs
            // differ. Example: a cookie of 5 with t7 decrypting to 7 raises the error and returns.
            if (!string.IsNullOrEmpty(EIMS3_BPublicFunction.projectFileName))
            {
                strSiteID = Request["t3"].ToString();

                loginid = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1);

                strLoginID = SolteVex.MessageClient.Security.DecryptSES(Request["t7"].ToString().Trim(), SitePublicFunction.m_Key);

                if (loginid != -1 && loginid != Shove._Convert.StrToLong(strLoginID, 0))
                {
                    SitePublicFunction.SysError(new Exception("对不起，同一个后台同一台电脑只能登陆一个用户"));
                    return;
                }
            }

            
            // These null checks repeat the outer condition, so every one of them runs. They read
            // the menu, decrypt the token and read the site ID again.
            if (Request["t"] != null)
                smenu = Request["t"].ToString();
            if (Request["t2"] != null)
            {
                stoken = Request["t2"].ToString();
                try
                {
                    // The decrypted t2 is expected to be a date-time string. Any decryption
                    // failure is reported as a URL parameter error and ends the load.
                    stoken = SolteVex.MessageClient.Security.DecryptSES(stoken, SitePublicFunction.m_Key);
                }
                catch
                {
                    EIMS3_BPublicFunction.GoError(ErrorNumber.UrlParamError, "参数错误！", this.GetType().FullName);
                    return;
                }
            }
            if (Request["t3"] != null)
                strSiteID = Request["t3"].ToString();
            if (Request["t4"] != null)
            {
                string sotherpath = System.Web.HttpUtility.UrlDecode(Request["t4"].ToString());
                // t4 is URL-decoded and appended to the site root. The load stops unless that file
                // exists.
                if (!File.Exists(HttpContext.Current.Server.MapPath("~/") + "\\" + sotherpath))
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("后台登陆效验t4参数失败,无效的网站或非法访问 --URL:" + this.Page.Request.Url.ToString());
                    EIMS3_BPublicFunction.GoError(ErrorNumber.UrlParamError, "无效的网站或非法访问！", this.GetType().FullName);
                    return;
                }
            }
            if (Request["t7"] != null)
            {
                try
                {
                    strLoginID = SolteVex.MessageClient.Security.DecryptSES(Request["t7"].ToString().Trim(), SitePublicFunction.m_Key);
                }
                catch
                {
                    EIMS3_BPublicFunction.GoError(ErrorNumber.UrlParamError, "参数错误！", this.GetType().FullName);
                    return;
                }
            }

            // An empty menu or an empty decrypted token counts as not logged in.
            if (smenu == "" || stoken == "")
            {
                EIMS3_BPublicFunction.GoError(ErrorNumber.NoLogin, "未登录！", this.GetType().FullName);
                return;
            }

            //判断是否过了24小时,过了24小时登录页面重新刷新并获取tonken等参数
            DateTime dtoken = DateTime.Now;
            try
            {
                dtoken = DateTime.Parse(stoken);
            }
            catch
            {
                EIMS3_BPublicFunction.GoError(ErrorNumber.Period, "参数错误！", this.GetType().FullName);
                return;
            }
            // The token stays valid for 24 hours from the time it holds. Example: a token holding
            // 10:00 yesterday has expired by 10:01 today, because 10:00 today is earlier than now.
            if (dtoken.AddHours(24) < DateTime.Now)
            {
                EIMS3_BPublicFunction.GoError(ErrorNumber.Period, "令牌已超时！", this.GetType().FullName);
                return;
            }

            // t3 must parse to this site's ID. Text that cannot be parsed becomes -1 and is
            // rejected unless SiteId is itself -1.
            if (SitePublicValue.SiteId != Shove._Convert.StrToLong(strSiteID, -1))
            {
                SolteVex.Site.Log.RuntimeLog.Write.Warning("后台登陆效验t3参数失败,非法访问 --URL:" + this.Page.Request.Url.ToString());
                EIMS3_BPublicFunction.GoError(ErrorNumber.Period, "非法访问!", this.GetType().FullName);
                return;
            }

            // Only after every check has passed are services refreshed, the login ID saved to the
            // cookie, and option 11078 set to the current time in yyyy-MM-dd HH:mm:ss form.
            SitePublicValue.RefreshService();

            //保存登录ID
            EIMS3_BPublicFunction.SaveCookieParas("loginid", strLoginID);
            SolteVex.Site.Service.Option.Create(11078).ChangeValue(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        else
        {
            // Without the token parameters the cookie is the only proof of login. A missing or
            // non-numeric cookie gives -1 and stops the load before base.OnLoad runs.
            loginid = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1);
            if (loginid == -1)
            {


                SitePublicFunction.SysError(new Exception("未知的登陆用户"));
                return;
            
            
            }


        }


        //系统配置--中文字体效验--比为字体效验
        if (SolteVex.Site.Service.Option.GetString(11197) == "t")
        {
            // When option 11197 is "t", the Language cookie is saved and a startup script is
            // registered. That script loads lang_Source.js and calls LanguageZh.Init with this
            // site's ID once the DOM is ready. This happens on both login paths.
            SitePublicFunction.SaveCookieParas("Language", "t", false,false);
            Page.ClientScript.RegisterStartupScript(Page.GetType(), "LanguageTran", "<script type=\"text/javascript\" src=\"/Admin/JScript/lang_Source.js\"></script>" +
                "<script type=\"text/javascript\">$(function(){LanguageZh.Init(" + SitePublicValue.SiteId + ");});</script>");
        }
        // base.OnLoad is reached only when no check returned early, so Load handlers in derived
        // pages never run for a rejected request.
        base.OnLoad(e);
    }
    protected override void Render(HtmlTextWriter writer)
    {
        // POST requests render directly to the response, with no caching or compression.
        if (this.Page.Request.RequestType == "POST")
        {
            base.Render(writer);
            return;
        }

        // Other requests are rendered into a StringBuilder first, so the same HTML can be cached
        // and compressed before it is sent.
        StringBuilder htmlCode = new StringBuilder();
        TextWriter tw = new StringWriter(htmlCode);
        HtmlTextWriter hw = new HtmlTextWriter(tw);
        base.Render(hw);

        //将静态页输出到客户端浏览器
        if (CachePage.CurrentPageCacheTime > 0)
        {
            // The HTML, with "\n\r" appended, is stored under the request URL key. The page name
            // is then linked to that key, and the save time is stored under the key plus
            // "_SaveTime".
            htmlCode.Append("\n\r");

            string requestUrlKey = CachePage.RequestUrlKey;
            CachePage.Set(requestUrlKey, htmlCode.ToString());
            CachePage.SetCachePageName(CachePage.CurrentPageName, requestUrlKey);
            CachePage.Set(requestUrlKey + "_SaveTime", DateTime.Now);
            HttpRuntime.Cache.Insert(requestUrlKey, false, null);//产生一个过期页面效果
        }
        //>>>>>>>>>>>>>>通过在页面上写入语句输出HTML静态缓存页结束
        if (CachePage.GetCompressType() == CachePage.CompressTypeEnum.none)
            writer.Write(htmlCode.ToString());
        else
        {
            // Compressed output uses the enum's name as Content-Encoding and the compressed byte
            // count as Content-Length. The bytes go straight to Response and are flushed,
            // bypassing writer.
            CachePage.CompressTypeEnum bCompressType = CachePage.GetCompressType();
            byte[] bytes = CachePage.CompressData(Encoding.UTF8.GetBytes(htmlCode.ToString()), bCompressType);
            HttpContext.Current.Response.AppendHeader("Content-Encoding", bCompressType.ToString());
            HttpContext.Current.Response.AppendHeader("Content-Length", bytes.Length.ToString());
            HttpContext.Current.Response.BinaryWrite(bytes);
            HttpContext.Current.Response.Flush();
        }
        htmlCode = null;
       
    }
}
