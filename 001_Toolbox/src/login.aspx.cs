/*
 * Mobile login page that sends the site owner on to the cloud list page. A first visit with the
 * mobile-login cookie already set redirects at once. Otherwise btnOK_Click checks the typed
 * account or mobile number, loads the site's owner and logs in through the message client. Only
 * when the returned EIMS user id equals the owner does it store the cookie and redirect. Both
 * redirects pass the encrypted "user,site" pair and the request host to the address built by
 * GetCloudDomain.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Json;
using Shove;
using System.Data;
using SolteVex.Business;
using SolteVex.MessageClient;
using CyviZa.Toolbox;

using SolteVex.Site.Business;
using siteadmin = SolteVex.Site.Business;


public partial class m_standardSite_Login : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            GetCookie();
        }
    }

    protected void btnOK_Click(object sender, System.EventArgs e)
    {
        // Non-numeric input parses to -1 and is rejected just below.
        long userID = Shove._Convert.StrToLong(this.tbUserId.Text, -1);
        string pass = Shove._Web.Utility.FilteSqlInfusion(this.tbPassWord.Text);
        string errMessage = string.Empty;
        long siteID = -1;
        long ownerID = -1;
        if (userID < 0)
        {
            // Each rejection registers a call to the client-side change function with a message
            // and ends the handler, so at most one such script is registered per click.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('输入的飞鹿帐号格式不正确！')", true);
            return;
        }

        if (string.IsNullOrEmpty(pass))
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('请输入密码！')", true);
            return;
        }

        CloudBusinessLogic business = new CloudBusinessLogic();
        siteID = SitePublicValue.SiteId;

        string error = String.Empty;
        DataRow dr = business.Cloud_Get_Site_SiteInfo(siteID, out error);
        // Both an error text and a missing row stop the login before the owner is known.
        if (!string.IsNullOrEmpty(error) || dr == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('获取站点信息出错！')", true);
            return;
        }

        ownerID = Shove._Convert.StrToLong(dr["owner_id"].ToString(), -1);
        if (ownerID < 1)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('获取站点管理者失败！')", true);
            return;
        }
        // A number of 5 to 7 digits is taken as an account id, and anything else as a mobile
        // number. For example, an 11-digit number starting with 13 matches the mobile pattern and
        // is then resolved to an account id.
        Regex ss = new Regex(@"^[0-9]{5,7}$");
        Regex rs;
        if (userID.ToString().Length >= 5 && userID.ToString().Length <= 7)
        {
            if (!ss.IsMatch(userID.ToString()))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('请输入正确的帐户ID或手机号码！')", true);
                return;
            }
        }
        else
        {
            rs = new Regex(@"^1[34578]\d{9}$");//手机
            if (!rs.IsMatch(userID.ToString()))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('请输入正确手机号码！')", true);
                return;
            }
            UsersBusiness property = new UsersBusiness();
            // A negative result means no account is bound to that number.
            userID = property.Get_UsersId(userID.ToString());

            if (userID < 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('手机号不存在，请检查或使用飞鹿帐号登录！')", true);
                return;
            }
        }

        // These are passed by ref, so each needs a starting value, and login fills them.
        string token = string.Empty;
        string loginExpire = "";
        bool isTrial = false;
        string iconUrl = "";
        string companyName = "";
        short packetKind = -1;
        short packetState = 0;
        string jurisdictionUserName = "";
        long companyId = -1;
        long parentUserId = -1;
        long eimsUserId = -1;
        string realName = "";
        string mobile = "";
        bool isMobileBound = false;
        string email = "";
        string qq = "";
        bool isEmailBound = false;
        string address = "";
        string telephone = "";
        string website = "";
        string remark = "";
        bool isRemember = false;
        string siteToken = string.Empty;
        string serverToken = string.Empty;
        string extendInfo = "";

        Logics messageClient = new Logics(SitePublicFunction.PublicKey);
        // Remember-me is always off here. A negative result means the id or password was rejected.
        long result = messageClient.login(userID, pass, siteID, EIMS3_BPublicFunction.GetUrl(), isRemember, ref token, ref loginExpire, ref isTrial,
            ref iconUrl, ref companyName, ref jurisdictionUserName, ref packetKind, ref packetState, ref companyId, ref parentUserId,
            ref eimsUserId, ref realName, ref mobile, ref isMobileBound, ref email, ref qq, ref isEmailBound, ref address, ref telephone, ref website, ref remark, ref siteToken, ref serverToken, ref extendInfo);
        if (result < 0)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "change('输入的帐号或密码错误！')", true);
            return;
        }

        // From here on the code uses the id returned by login, not the typed or phone-resolved
        // one.
        userID = eimsUserId;

        //判断用户站点权限
        if (userID != ownerID)
        {
            Shove._Web.JavaScript.Alert(this.Page, "用户站点权限不足");
        }
        else
        {
            EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机登录的EIMSID), userID.ToString());//保存Cookie

            // Example: user 123456 on site 88 encrypts "123456,88", and v carries the host of the
            // current request.
            string userBase64 = Utility.EncryptString(userID + "," + siteID);
            string url = GetCloudDomain() + "/Remoting/m/List.aspx";
            url = String.Format("{0}?p={1}&v={2}", url, userBase64, System.Web.HttpContext.Current.Request.Url.Host.ToString());
            Response.Redirect(url);
        }
    }

    /// <summary>
    /// Repeats the successful-login redirect using the stored cookie value as the user id, so a
    /// returning visitor skips the form. With no cookie it does nothing and the form is shown.
    /// </summary>
    public void GetCookie()
    {
        CloudBusinessLogic business = new CloudBusinessLogic();
        long _siteId = siteadmin.SitePublicValue.SiteId;
        string cook = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.手机登录的EIMSID));
        if (!string.IsNullOrEmpty(cook))
        {
            string userBase64 = Utility.EncryptString(cook + "," + _siteId);
            string url = GetCloudDomain() + "/Remoting/m/List.aspx";
            url = String.Format("{0}?p={1}&v={2}", url, userBase64, System.Web.HttpContext.Current.Request.Url.Host.ToString());
            Response.Redirect(url);
        }
    }

    public string GetCloudDomain()
    {
        string eplusDomain = AppConfig.EPlusDomainName;
        if (!eplusDomain.ToLower().StartsWith("http://"))
        {
            eplusDomain = string.Format("http://{0}", eplusDomain);
        }
        return eplusDomain;
    }

    /// <summary>
    /// Treats the request as mobile when the lowercased user agent contains any keyword, but never
    /// when it contains windows nt or macintosh. Matching is by substring, so short keys such as lg
    /// or uc also hit inside longer words.
    /// </summary>
    public bool IsMobileProt()
    {
        bool ismobi = false;
        string userAgent = System.Web.HttpContext.Current.Request.UserAgent.ToLower();
        string[] keyWords = { "android", "nokia", "samsung", "iphone", "uc", "mobile", "mobi", "sonyericsson", "mot", "blackberry", "lg", "htc", "j2me", "opera mini", "windows ce" };
        if (!userAgent.Contains("windows nt") && !userAgent.Contains("macintosh"))
        {   //如果包含关键字，则表示是移动设备
            foreach (string keyWord in keyWords)
            {
                if (userAgent.Contains(keyWord))
                {
                    ismobi = true;
                    break;
                }
            }
        }
        return ismobi;
    }
}
