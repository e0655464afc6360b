/*
 * Checks an admin hand-off before the page's Load event fires. When t, t2, t3, t4, t6 and t7 are
 * all present, it decrypts the t2 timestamp and the t7 login id and checks that t4 names a file
 * under the site root. It also requires a token younger than 24 hours and a project unifyId equal
 * to t3, then stores the login id in a cookie. Without these parameters, a loginid cookie from an
 * earlier hand-off is required instead. A failed check reports the error and returns before
 * base.OnLoad, so Load handlers never run.
 */
using System;

using System.Web.UI;
using System.Xml;
using Shove;
using SolteVex.Ajax.Admin;
using Const;
using SolteVex.Site.Business;
using SolteVex.MessageClient;
using SolteVex.Site.Service;
namespace SolteVex.Ajax
{
    public class SolteVexAdminBasePage : System.Web.UI.Page
    {
        public SolteVexAdminBasePage()
        {
        }

        /// <summary>
        /// Both paths are resolved to full form so ".." segments are applied. The root gets exactly
        /// one trailing separator, so a sibling folder such as site2 does not pass as a prefix of
        /// site. For example, "..\other\a.xml" resolves outside the root and returns false. A path
        /// that GetFullPath rejects also yields false.
        /// </summary>
        private static bool IsSiteFile(string siteRoot, string relativePath)
        {
            try
            {
                string root = System.IO.Path.GetFullPath(siteRoot).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
                string full = System.IO.Path.GetFullPath(root + relativePath);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(full);
            }
            catch
            {
                return false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            string OldOEM = string.Empty, ProjectOEM = string.Empty;
            long cookieLoginid = -1;

            // t5 is optional, while the other six must all be present to take the hand-off path.
            if (Request["t"] != null && Request["t2"] != null && Request["t3"] != null && Request["t4"] != null && Request["t6"] != null && Request["t7"] != null)
            {
                // When a project is already set, an existing loginid cookie must match the
                // decrypted t7. A cookie of 12 with t7 decrypting to 15 is rejected.
                if (!string.IsNullOrEmpty(SitePublicFunction.ProjectFileName))
                {   //如果项目存在
                    OldOEM = Request["t3"].ToString();
                    cookieLoginid = _Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1);
                    ProjectOEM = Security.DecryptSES(Request["t7"].ToString().Trim(), SitePublicFunction.m_Key);

                    if (cookieLoginid != -1 && cookieLoginid != _Convert.StrToLong(ProjectOEM, 0))
                    {
                        SitePublicFunction.SysError(new Exception("对不起，同一个后台同一台电脑只能登陆一个用户"));
                        return;
                    }
                }

                string Usertoken = string.Empty;
                string strtdate = string.Empty;
                string ClientSite = string.Empty;
                string unifyId = string.Empty;
                string NewOEM = string.Empty;

                if (Request["t"] != null)
                {
                    Usertoken = Request["t"].ToString();
                }

                if (Request["t2"] != null)
                {
                    strtdate = Request["t2"].ToString();
                    try
                    {
                        // A t2 value that cannot be decrypted ends the request with a URL
                        // parameter error.
                        strtdate = Security.DecryptSES(strtdate, SitePublicFunction.m_Key);
                    }
                    catch
                    {
                        DataListFunction.GoError(AdminErrorNumber.UrlParamError, "参数错误！", GetType().FullName);
                        return;
                    }
                }
                if (Request["t3"] != null)
                {
                    unifyId = Request["t3"].ToString();
                }
                if (Request["t4"] != null)
                {
                    // t4 is URL-decoded and then must be an existing file under the application
                    // root. Otherwise the request URL and t4 are logged and the request is
                    // refused.
                    ClientSite = System.Web.HttpUtility.UrlDecode(Request["t4"].ToString());

                    //判断文件是否存在
                    if (!IsSiteFile(System.Web.HttpContext.Current.Server.MapPath("~/"), ClientSite))

                    {
                        SitePublicFunction.RecordMsg("效验失败:  url:" + Page.Request.Url.ToString() + " t4:" + ClientSite);

                        DataListFunction.GoError(AdminErrorNumber.UrlParamError, "无效的网站或非法访问！", GetType().FullName);
                        return;
                    }

                }

                if (Request["t5"] != null)
                {
                    string mystrsql = System.Web.HttpUtility.UrlDecode(Request["t5"].ToString());
                }
                if (Request["t6"] != null)
                {
                    string Valcode = Request["t6"].ToString().Trim();
                }
                if (Request["t7"] != null)
                {
                    try
                    {
                        NewOEM = Security.DecryptSES(Request["t7"].ToString().Trim(), SitePublicFunction.m_Key);
                    }
                    catch
                    {
                        DataListFunction.GoError(AdminErrorNumber.UrlParamError, "参数错误！", GetType().FullName);
                        return;
                    }
                }

                // Present but empty t or t2 values count as not logged in.
                if (Usertoken == "" || strtdate == "")
                {
                    DataListFunction.GoError(AdminErrorNumber.NoLogin, "未登录！", GetType().FullName);
                    return;
                }
                DateTime xxx = DateTime.Now;
                try
                {
                    // DateTime.Parse reads the decrypted text with the current culture, and
                    // unparseable text is reported as a parameter error.
                    xxx = DateTime.Parse(strtdate);
                }
                catch
                {
                    DataListFunction.GoError(AdminErrorNumber.Period, "参数错误！", GetType().FullName);
                    return;
                }


                //验证登陆令牌
                if (xxx.AddHours(24) < DateTime.Now)
                {
                    DataListFunction.GoError(AdminErrorNumber.Period, "令牌已超时！", GetType().FullName);
                    return;
                }
                // ProjectFileName takes the verified t4 value before the project information is
                // fetched.
                SitePublicFunction.ProjectFileName = ClientSite;

                string msg = string.Empty;
                XmlElement oReply = SitePublicFunction.GetProjectInformation(out msg);
                if (oReply == null)
                {
                    DataListFunction.GoError(AdminErrorNumber.Period, msg, GetType().FullName);
                    return;
                }
                try
                {
                    // XmlElement.GetAttribute returns an empty string for a missing attribute, so
                    // a missing unifyId fails the comparison against a non-empty t3.
                    ProjectOEM = oReply.GetAttribute("unifyId");
                    oReply.GetAttribute("siteBuilderVersion");
                }
                catch { }
                if (ProjectOEM != unifyId)
                {
                    DataListFunction.GoError(AdminErrorNumber.Period, "非法访问!", GetType().FullName);
                    return;
                }
                // This cookie is what later requests without hand-off parameters depend on, and
                // what the same-user check above compares against.
                SitePublicFunction.SaveCookieParas("loginid", NewOEM);
                SiteBackGroundLogic.EBOption userIdOption = new SiteBackGroundLogic.EBOption();
                //UpdateValueByLineId
                string str = DateTime.Now.ToString();
                userIdOption.UpdateValueByLineId(11078, str, out str);
            }
            else
            {
                // A missing or unreadable cookie gives -1 and stops the request.
                cookieLoginid = _Convert.StrToLong(SitePublicFunction.GetCookieParas("loginid"), -1);
                if (cookieLoginid == -1)
                {
                    SitePublicFunction.SysError(new Exception("未知的登陆用户"));
                    return;
                }
            }
            // When option 11197 is "t", a Language cookie is saved and the translation script is
            // registered with the current SiteId.
            if (SolteVex.Site.Service.Option.GetString(11197/*选项ID*/) == "t")
            {
                SitePublicFunction.SaveCookieParas("Language", "t", false, false);
                this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "LanguageTran", "<script type=\"text/javascript\" src=\"/Admin/JScript/lang_Source.js\"></script><script type=\"text/javascript\">LanguageZh.Init(" + SitePublicValue.SiteId + ")</script>");
            }
            base.OnLoad(e);
        }
    }
}
