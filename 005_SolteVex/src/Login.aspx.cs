/*
 * Admin login page. Page_Load allows logging in only when an app setting turns it on. The login
 * click checks a per-browser loginid cookie and then the one-time session captcha. It then tests
 * whether the user is the site owner, a group member or a user of this site, as reported by the
 * message service, and only then calls the service's login. On success it stores the login time,
 * saves the user id in a cookie and redirects to Default.aspx. GetKeyString supplies the site's
 * unifyId from a project file in the application root; every service call takes it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;

public partial class AdminLogin : System.Web.UI.Page
{
    //===================== Page_load ====================

    # region

    /// ***********************************************************************************
    /// 名    称：Page_Load
    /// 功    能：页面载入
    /// 入口参数：sender：对象
    ///           e：事件变量
    /// 出口参数：无
    /// 创建日期：2012/2/16
    /// 调用提示：
    /// ***********************************************************************************
    protected void Page_Load (object sender, EventArgs e)
    {
    
        tbUserName.Focus();
        // SysError is raised on every load where remote login is not enabled, including postbacks.
        if (!IsUrlLogin())
        {
            SitePublicFunction.SysError(new System.Exception("请从犀牛云登陆"));
        }

    }

    /// ***********************************************************************************
    /// 名    称：IsUrlLogin
    /// 功    能：判断是否允许远程登录
    /// 入口参数：
    /// 出口参数：无
    /// 创建日期：2012/2/16
    /// 调用提示：
    /// ***********************************************************************************
    bool IsUrlLogin ()
    {
        // The setting is compared after trimming and lower-casing, so " True " enables login; a
        // missing key or any other text such as "yes" does not.
        if (ConfigurationManager.AppSettings["Pelnelia3_IsAllowLogin"] != null && ConfigurationManager.AppSettings["Pelnelia3_IsAllowLogin"].ToString().Trim().ToLower() == "true")
        {
            return (true);
        }

        return (false);
    }
    #endregion
    //===================== Login 登陆界面的方法 ====================

    # region

    /// ***********************************************************************************
    /// 名称：GetKeyString
    /// 功能：读取应用程序唯一标识
    /// 参数：
    /// 出口参数：无
    /// 创建日期：2008-12-21
    /// 调用提示：无
    /// ***********************************************************************************
    private string GetKeyString ()
    {
        // A non-empty error at the end sends the request to the error page instead of returning
        // unifyId.
        string unifyId = "";
        string error = "";
        try
        {
            // Files ending .eims or .ienproj take precedence over .pelnelia files. Only the first
            // match of the chosen group is read, in the order Directory.GetFiles returns them.
            string[] arr = Directory.GetFiles(Server.MapPath("~/"), "*.eims").Concat(Directory.GetFiles(Server.MapPath("~/"), "*.ienproj")).ToArray();
            string[] arr2 = Directory.GetFiles(Server.MapPath("~/"), "*.pelnelia");
            if (arr != null && arr.Length > 0)
            {
                System.Xml.XmlDocument docXml = new System.Xml.XmlDocument();
                // With XmlResolver set to null, the parser does not fetch external DTDs or
                // entities the file refers to.
                docXml.XmlResolver = null;
                docXml.Load(arr[0]);
                // Only the first Project element is used. GetAttribute returns an empty string
                // when unifyId is absent.
                System.Xml.XmlElement elem = (System.Xml.XmlElement)docXml.GetElementsByTagName("Project").Item(0);
                if (elem != null)
                {
                    unifyId = elem.GetAttribute("unifyId");
                }
                else
                {
                    error = "工程文件损坏！";
                }
            }
            else if (arr2 != null && arr2.Length > 0)
            {
                System.Xml.XmlDocument docXml = new System.Xml.XmlDocument();
                docXml.XmlResolver = null;
                docXml.Load(arr2[0]);
                // Unlike the first branch, a .pelnelia file without a Project element sets no
                // error, so an empty unifyId is returned instead of redirecting.
                System.Xml.XmlElement elem = (System.Xml.XmlElement)docXml.GetElementsByTagName("Project").Item(0);
                if (elem != null)
                {
                    unifyId = elem.GetAttribute("unifyId");
                }
            }
            else
            {
                error = "工程文件不存在！";
            }
        }
        catch (Exception ex)
        {
            // Any IO or XML exception's message becomes the tip shown on the error page.
            error = ex.Message;
        }
        if (error != "")
        {
            // Passing true to Redirect ends the response by aborting the thread, so the return
            // below is not reached in normal ASP.NET processing. The tip and class name are
            // URL-encoded as query values.
            Response.Redirect("~/Others/Error.aspx?Tip=" + HttpUtility.UrlEncode(error) + "&ClassName=" + HttpUtility.UrlEncode(this.GetType().FullName), true);
            return "";
        }
        return unifyId;
    }
    #endregion
    #region Login


    /// ***********************************************************************************
    /// 名    称：btnLogin_Click1
    /// 功    能：登录按钮点击函数
    /// 入口参数：sender 触发者对象
    ///           e 事件变量
    /// 出口参数：无
    /// 创建日期：2011/12/27
    /// 调用提示：无
    /// ***********************************************************************************
    protected void btnLogin_Click1 (object sender, ImageClickEventArgs e)
    {
        string userId = PublicFunction.ReplaceEmpty(this.tbUserName.Text);
        string psw = this.tbPassword.Text;
        string secCode = PublicFunction.ReplaceEmpty(this.tbCheckCode.Text);
        // GetKeyString runs first, so a missing or broken project file redirects before any
        // credential check.
        string unifyId = GetKeyString();

        string sysCode = "";

        //cookie
        long cookieloginid = Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1);

        //判断是否是loginid
        if (cookieloginid != -1 && cookieloginid != Shove._Convert.StrToLong(userId, -1))
        {
            // Reached when a loginid cookie from an earlier successful login on this browser holds
            // a different id. A missing or non-numeric cookie reads as -1 and passes, and the same
            // id may log in again.
            SitePublicFunction.SysError(new System.Exception("对不起，同一个后台同一台电脑只能登陆一个用户"));
            return;
        }


        try
        {
            // The captcha is single-use: it is removed as soon as it is read. A missing session
            // value throws here and is reported as a wrong code.
            sysCode = Session["MyValidateCode"].ToString();
            Session.Remove("MyValidateCode");
        }
        catch
        {
            PublicFunction.Alert(this.Page, "验证码输入错误！", "Login.aspx");
            return;
        }



        // Spaces are stripped only from the stored code, and case is ignored. For example, stored
        // "A b3" matches input "ab3" but not "a b3".
        if (this.tbCheckCode.Text.ToUpper() != sysCode.Replace(" ", "").ToUpper())
        {
            PublicFunction.Alert(this.Page, "验证码输入错误！", "Login.aspx");
            return;
        }

        //------判断是否有权限访问本站点 start---
        string xmlGroupMenber = "";
        string xmlUsersUsing = "";

        // result_t holds each service call's status; values above -1 count as success.
        int result_t = -1;

        bool isC = false;

        System.Data.DataTable tb = null;


        //验证管理员单元admin power
        if (Shove._Convert.StrToInt(userId, 0)==SitePublicValue.SiteInfo.OwnerId)
        {
            // The site owner skips both membership lookups. A non-numeric userId parses to 0 for
            // this comparison.
            isC = true;
        }

        // The same Logics client, built with the site public key, serves both lookups and the
        // login.
        SolteVex.MessageClient.Logics c = new SolteVex.MessageClient.Logics(SitePublicFunction.PublicKey);

        //验证组管理员
        if (!isC)
        {
            try
            {
                // The returned member XML becomes a table, and a row whose id equals userId grants
                // access. Quotes in the id are doubled so it stays a literal inside the Select
                // filter.
                result_t = c.get_group_menber_by_site_or_group(0, PublicFunction.ParseToLong(unifyId, 0), ref xmlGroupMenber, ref xmlUsersUsing);
                if (result_t > -1)
                {
                    tb = Shove._Convert.XMLToDataTable(xmlGroupMenber);
                    if (tb != null && tb.Select("id='" + (userId ?? string.Empty).Replace("'", "''") + "'").Length > 0)
                    {
                        isC = true;
                    }
                }
            }
            catch
            { }
        }

        //验证别人
        if (!isC)
        {
            try
            {
                // This lookup reuses the same ref strings, so xmlGroupMenber is overwritten. An
                // exception in either lookup is swallowed and leaves isC false.
                result_t = c.get_all_users_by_site_using(SitePublicValue.SiteInfo.OwnerId, PublicFunction.ParseToLong(unifyId, 0), ref xmlGroupMenber, ref xmlUsersUsing);
                if (result_t > -1)
                {
                    tb = Shove._Convert.XMLToDataTable(xmlGroupMenber);
                    if (tb != null && tb.Select("id='" + (userId ?? string.Empty).Replace("'", "''") + "'").Length > 0)
                    {
                        isC = true;
                    }
                }
            }
            catch
            { }
        }

        if (!isC)
        {
            // Reached only when the owner check and both lookups all failed.
            PublicFunction.Alert(this.Page, "对不起,您无权访问本网站！", "Login.aspx");
            return;
        }

        //----判断是否有权限访问本站点 end ---

        //登陆
        string Guid = string.Empty;
        string strUserid = "";
        bool IsAdmin = false;
        string strUserpassword = "";
        string strUsername = "";
        short GradeId = -1;
        short BelongType = 0;
        string Data = "";
        long SiteId = -1;
        long OwnerId = -1;
        long ParentId = -1;
        string NickName = "";
        string Realname = "";
        bool IsLocked = false;
        string RegisterIp = "";
        string SourceUserId = "";
        bool IsOnline = false;
        string Mobile = "";
        string URL = "";
        bool IsClientWeb = false;
        string Headimg1 = "";
        string Headimg2 = "";
        string UserGuid = "";
        string sessionId = "";


        if (!isC)
        {
            PublicFunction.Alert(this.Page, "用户名或密码错误！", "Login.aspx");
            return;
        }
        // The call sends the numeric user id, the password, the unifyId and the site URL; the user
        // details come back through the ref arguments.
        result_t = c.login(PublicFunction.ParseToLong(userId, 0),psw, PublicFunction.ParseToLong(unifyId, 0), EIMS3_BPublicFunction.GetUrl(), IsClientWeb, ref Guid, ref strUserid,
                ref IsAdmin, ref strUserpassword, ref strUsername, ref Data, ref GradeId, ref BelongType, ref SiteId, ref OwnerId, ref ParentId, ref NickName, ref Realname, ref IsLocked, ref RegisterIp, ref SourceUserId, ref IsOnline, ref Mobile, ref URL, ref Headimg1, ref Headimg2, ref UserGuid, ref sessionId, ref xmlUsersUsing);
        if (result_t <0)
        {
            // Each rejected attempt waits 200 ms before showing the same message used for a wrong
            // user name or password.
            System.Threading.Thread.Sleep(200);
            PublicFunction.Alert(this.Page, "用户名或密码错误！", "Login.aspx");
            return;
        }

        //记录最新登陆时间
        SolteVex.Site.Service.Option op = SolteVex.Site.Service.Option.Create(11078L);
        // The current server time is stored as text in 24-hour "yyyy-MM-dd HH:mm:ss" form in the
        // option created from 11078L.
        op.ChangeValue(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));


       


        //记录本次登陆的id
        EIMS3_BPublicFunction.SaveCookieParas("loginid", userId);


        // IsEBusiness values 1 and 0 both redirect to Default.aspx; any other value leaves this
        // page to render without a redirect.
        if (SitePublicValue.SiteInfo.IsEBusiness ==1)
        {
            Response.Redirect("Default.aspx");
        }
        else if (SitePublicValue.SiteInfo.IsEBusiness ==0)
        {
            Response.Redirect("Default.aspx");
        }
    }
    #endregion
}
