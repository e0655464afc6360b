/*
 * Builds the script snippets that put QQ, Sina Weibo and Alipay sign-in buttons on a page, and
 * handles the callback request those services send back. QQLogin and SinaLogin read a configured
 * app id and turn the relative callback path into an absolute one on the site domain. They also
 * embed an access key from GetAccessKey and a 'type' code (1 QQ, 3 Sina) that CallBack later reads
 * from the request. CallBack maps that type to the external id parameter and the matching user
 * column. It then logs in an existing account, creates one, or sends the visitor to a registration
 * page with an encrypted identity token. Everything works against HttpContext.Current, so these
 * methods only work inside a web request, through the single instance in the static Login field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using System.Text;
using System.Security.Cryptography;
using Shove._Security;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 三方登录
    /// </summary>
    public class ThirdPartyLogin : Service.Base.Service
    {
        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        private ThirdPartyLogin()
        {
        }

        #endregion 构造

        /// <summary>
        /// 生成随机数
        /// </summary>
        /// <returns></returns>

        string SixRdmLetterAndNum()
        {
            // Builds a 6-character string by drawing one character at a time from charList, using
            // cryptographic random bytes rather than System.Random.
            string result = string.Empty;

            // 62 candidates: 26 lowercase letters, 10 digits and 26 uppercase letters, so every
            // index from 0 to 61 maps to a character.
            string charList = "asdfghjklqwertyuiopzxcvbnm0123456789ASDFGHJKLQWERTYUIOPZXCVBNM";

            int size = 6;
            // The provider is disposed when the loop ends; each call creates a new one.
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                // Four bytes per draw, enough to build one UInt32 for the modulo below.
                byte[] buffer = new byte[4];

                for (int i = 0; i < size; i++)
                {
                    random.GetBytes(buffer);

                    // Reduces the 32-bit value into 0..61, e.g. a value of 125 gives 125 % 62 = 1,
                    // the character 's'.
                    int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)charList.Length);

                    // String concatenation is acceptable here because the loop only runs six
                    // times.
                    result += charList[index];

                }
            }
            return result;
        }

        /// <summary>
        /// 获取令牌
        /// </summary>
        /// <returns></returns>
        public string GetAccessKey()
        {
            // Token layout before encryption: six random characters, '_', a run of zeros, '_', the
            // local time as yyyy-MM-dd HH:mm:ss.
            StringBuilder emptyYzm = new StringBuilder();

            // Random.Next(10, 20) excludes 20, so PadRight yields between 10 and 19 zeros, e.g. 12
            // gives "000000000000" and a plain text like "aB3xZ9_000000000000_yyyy-MM-dd
            // HH:mm:ss".
            emptyYzm.Append(SixRdmLetterAndNum()).Append("_").Append("0".PadRight(new Random().Next(10, 20), '0')).Append("_").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            // The encrypted string is what travels in the accessKey query parameter of the QQ
            // redirect and the Sina callback URL.
            return Encrypt.EncryptSES(emptyYzm.ToString(), SitePublicFunction.PublicKey, "utf-8");
        }

        /// <summary>
        /// QQ登陆
        /// </summary>
        /// <param name="tag">标签（唯一ID）</param>
        /// <param name="qqSize">样式图标</param>
        /// <param name="callBackUrl">回调页面</param>
        /// <returns></returns>
        public string QQLogin(string tag, string qqSize, string callBackUrl)
        {
            // An empty configured value means QQ login is not set up, and the method then renders
            // nothing at all.
            String appId = Option.GetString(11191); //申请的AppID
            if (string.IsNullOrEmpty(appId))
            {
                return string.Empty;
            }
            // 回调页面必须是绝对路径
            callBackUrl = SolteVex.Site.Business.SitePublicValue.SiteInfo.Domain + "/" + callBackUrl.TrimStart('/');
            // callBackUrl is now absolute, e.g. "/user/cb.aspx" becomes Domain + "/user/cb.aspx";
            // the leading slash is trimmed so exactly one separator sits between domain and path.
            StringBuilder scripts = new StringBuilder();
            User user = User.Current();
            // Script that hides the button container tag + "_QQ"; used when the site user is
            // already logged in.
            string innerScript = "$('#" + tag + "_QQ').css({'display':'none'});";
            // The app id and redirect URI are passed as data attributes on the loader script tag,
            // so the redirect URI must be complete before the attribute's closing quote is
            // written.
            scripts.Append("<script type=\"text/javascript\" src=\"http://qzonestyle.gtimg.cn/qzone/openapi/qc_loader.js\" data-appid=\"").Append(appId).Append("\" data-redirecturi=\"");
            scripts.Append(callBackUrl);
            // Chooses '?' or '&' so type=1 and accessKey join any query string the callback path
            // already has; CallBack relies on type=1 to pick the QQ branch.
            if (callBackUrl.Contains("?"))
            {
                scripts.Append("&type=1&accessKey=" + GetAccessKey());
            }
            else
            {
                scripts.Append("?type=1&accessKey=" + GetAccessKey());
            }
            // From here on the URI always contains '?', so extra parameters are joined with '&';
            // from and returnUrl are URL-encoded because they are copied from the current request.
            if (HttpContext.Current.Request.QueryString["from"] != null)
            {
                scripts.Append("&from=").Append(HttpUtility.UrlEncode(HttpContext.Current.Request.QueryString["from"]));
            }
            if (HttpContext.Current.Request.QueryString["returnUrl"] != null)
            {
                scripts.Append("&returnUrl=").Append(HttpUtility.UrlEncode(HttpContext.Current.Request.QueryString["returnUrl"]));
            }

            // The inline script either hides the button (site user logged in) or signs out of QQ
            // first. It binds the QQ button to tag + "_QQ", reloads the page after a QQ login when
            // the site user is not yet logged in, and navigates with LoginOut=1 on QQ sign-out.
            scripts.Append("\" charset=\"utf-8\" ></script> ")

                    .Append("<script type=\"text/javascript\" language=\"javascript\" >")
                        .Append("$(function(){")
                            .Append(user.IsLogin ? innerScript : "QC.Login.signOut();")
                            .Append("QC.Login({\r\n" +
                                    "                                        btnId:'").Append(tag).Append("_QQ', size:'").Append(qqSize).Append("' },\r\n" +
                                    "                                function(reqData, opts){")
                             .Append(user.IsLogin ? string.Empty : "document.location.reload();")
                             .Append("var dom = document.getElementById(opts['btnId']),\r\n" +
                                    "                                        _logoutTemplate=[\r\n" +
                                    "                                            '<span class=\"QQHand\"><img src=\"{figureurl}\" class=\"{size_key}\" /></span>', //头像\r\n" +
                                    "                                            '<span class=\"QQsName\">{nickname}</span>',//昵称\r\n" +
                                    "                                            '<span class=\"QQLoginOut\"><a href=\"javascript:QC.Login.signOut();\">退出</a></span>'//退出\r\n" +
                                    "                                        ].join('');\r\n" +
                                    "                                        dom && (dom.innerHTML = QC.String.format(_logoutTemplate, {\r\n" +
                                    "                                            nickname : QC.String.escHTML(reqData.nickname),\r\n" +
                                    "                                            figureurl : reqData.figureurl\r\n" +
                                    "                                        }));\r\n" +
                                    "                                    },\r\n" +
                                    "                                    function(opts){//退出执行方法\r\n" +
                                    "                                        document.location.href = MergeUrlParas(null, true, ['LoginOut'], [1]);\r\n" +
                                    "                                    });\r\n" +
                                    "                                     if (QC.Login.check()) {\r\n" +
                                    "                                        $('#").Append(tag).Append("_QQ').css({'display':'block'});" +
                                    "}");
            // The button container is shown again whenever QC.Login.check() reports an active QQ
            // session.
            scripts.Append(" }) \r\n" +
                                "                                </script>");

            // The caller is expected to write the returned markup into the page; it depends on
            // jQuery and a MergeUrlParas function being present there.
            return scripts.ToString();
        }

        /// <summary>
        /// 支付宝登录
        /// </summary>
        /// <param name="tag">标签</param>
        /// <param name="callbackUrl">回调地址</param>
        /// <returns></returns>
        public string AlipayLogin(string tag, string callbackUrl)
        {
            // 回调页面必须是绝对路径
            callbackUrl = SolteVex.Site.Business.SitePublicValue.SiteInfo.Domain + "/" + callbackUrl.TrimStart('/');
            // Only emits a ready handler that hides the element tag + "_Alipay"; the computed
            // callbackUrl is not used in the output.
            string innerhtml = "$('#" + tag + "_Alipay').hide();";
            StringBuilder scripts = new StringBuilder();
            scripts.Append("<script type=\"text/javascript\">");
            scripts.Append("$(function(){").Append(innerhtml);
            scripts.Append("});</script>");
            return scripts.ToString();
        }

        /// <summary>
        /// 新浪微博 登陆
        /// </summary>
        /// <param name="tag">标签（唯一ID）</param>
        /// <param name="sinaSize">样式图标</param>
        /// <param name="callBackUrl">回调页面</param>
        /// <returns></returns>
        public string SinaLogin(string tag, string sinaSize, string callBackUrl)
        {
            // As with QQ, an empty configured value yields an empty string and no button.
            String appId = Option.GetString(11196); //申请的AppID
            if (string.IsNullOrEmpty(appId))
            {
                return string.Empty;
            }
            // 回调页面必须是绝对路径
            callBackUrl = SolteVex.Site.Business.SitePublicValue.SiteInfo.Domain + "/" + callBackUrl.TrimStart('/');
            User user = User.Current();
            StringBuilder scripts = new StringBuilder();
            // Same hiding script as for QQ, aimed at tag + "_Sina".
            string innerScript = "$('#" + tag + "_Sina').css({'display':'none'});";
            // When the site user is not logged in, the script first logs out of Weibo and, once
            // that finishes, navigates with LoginOut=1. The login callback builds the callback URL
            // with sinaNo (Weibo id), type=3, nickname, from and a fresh access key. It navigates
            // there only if the site user is not already logged in.
            scripts.Append("<script src=\"http://tjs.sjs.sinajs.cn/open/api/js/wb.js?appkey=").Append(appId).Append("\" type=\"text/javascript\" charset=\"utf-8\"></script>")
                .Append("<script type=\"text/javascript\">")
                    .Append("$(function(){")
                    .Append(user.IsLogin ? innerScript : "WB2.logout(function(){window.location.href = MergeUrlParas(null, false, ['LoginOut'], [1]);});")
                    .Append("WB2.anyWhere(function(W){ \r\n" +
                            "                            W.widget.connectButton({ \r\n" +
                            "                            id:'").Append(tag).Append("_Sina', type:'").Append(sinaSize).Append("', \r\n" +
                            "                        callback:{\r\n" +
                            "                            login:function(o){ //登陆后的回调函数\r\n" +
                            "                                $('#").Append(tag).Append("_Sina').css({'display':'block'}); var url=MergeUrlParas('").Append(callBackUrl).Append("',false,['sinaNo','type','nickname','from','accessKey'],[o.id,'3',o.screen_name,'").Append(HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.QueryString["from"])).Append("','").Append(GetAccessKey()).Append("']);")
                            .Append(user.IsLogin ? innerScript : "window.location.href=url;")
                            .Append("},\r\n" +
                            "                                    logout:function(){ //退出后的回调函数\r\n" +
                            "                                        //document.location.reload();\r\n" +
                            "                                        //document.location.href = MergeUrlParas(null, false, ['LoginOut'], [1]);\r\n" +
                            "                                    }\r\n" +
                            "                                }\r\n" +
                            "                            });\r\n" +
                            "                        });\r\n" +
                            "                    });" +
                            "</script>");

            // The from value is escaped with JavaScriptStringEncode because it is placed inside a
            // single-quoted JavaScript string; a missing from becomes an empty string.
            return scripts.ToString();
        }

        /// <summary>
        /// 处理回调 //type=1 QQ登陆 type=2 支付宝登陆 type=3 新浪微博
        /// </summary>
        /// <param name="registUrl">QQ登陆,type=2 支付宝登陆  null新浪微博</param>
        /// <param name="redirectUrl">跳转页面</param>
        /// <returns></returns>
        public string CallBack(string registUrl, string redirectUrl)
        {
            List<User> users = null;
            string erMsg = string.Empty;
            // type selects the provider: 1 QQ, 2 Alipay, 3 Sina; a missing or non-numeric value
            // becomes -1 and is rejected below.
            int type = _Convert.StrToInt(Utility.GetRequest("type"), -1);
            string nickname = Utility.GetRequest("nickname");
            string accessKey = Utility.GetRequest("accessKey");
            string qqAppId = Option.GetString(11191); //申请的AppID

            // Logs the callback path without its query string.
            SitePublicFunction.RecordMsg(HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Path));

            String openId = Utility.GetRequest("openId");

            // from=1 marks a login opened from an embedded frame or popup, which changes the
            // script returned after login or registration.
            int from = _Convert.StrToInt(HttpContext.Current.Request.QueryString["from"], -1);
            // QQ needs a two-step callback: the first request carries no openId, so client script
            // fetches it and reloads this page with it.
            if (type == 1)
            {
                if (string.IsNullOrEmpty(qqAppId))
                {
                    SitePublicFunction.SysError(new Exception("无效的配置,请到后台完善配置"));
                    return string.Empty;
                }
                // The returned script asks the QQ SDK for openId, access token and nickname and
                // navigates back to this URL with them plus type=1 and from. That second request
                // then passes this check and continues below.
                if (string.IsNullOrEmpty(openId))
                {
                    StringBuilder scripts = new StringBuilder();
                    scripts.Append("<script type=\"text/javascript\" src=\"http://qzonestyle.gtimg.cn/qzone/openapi/qc_loader.js\" data-appid=\"").Append(qqAppId).Append("\" charset=\"utf-8\"></script> ");
                    scripts.Append("<script type=\"text/javascript\">\r\n" +
                                   "                                if (QC.Login.check()) {\r\n" +
                                   "                                    var href = window.location.href.split('?')[0];\r\n" +
                                   "                                    QC.Login.getMe(function (openId, accessToken) {\r\n" +
                                   "                                        QC.api(\"get_user_info\")\r\n" +
                                   "\t                                        .success(function (s) {\r\n" +
                                   "                                               var url=MergeUrlParas(href, false, ['openId', 'accessToken', 'nickName','type','from'], [openId, accessToken, s.data.nickname,'1','")
                                                                                    .Append(from).Append("']);\r\n" +
                                   "                                                typeof Consoel !='undefined' && Consoel.log(url);\r\n" +
                                   "                                                //window.opener.location.href =url;\r\n" +
                                   "                                                window.document.location.href = url;\r\n" +
                                   "                                                //window.close();//关闭本页面\r\n" +
                                   "\t                                        })\r\n" +
                                   "\t                                        .error(function (f) {\r\n" +
                                   "\t                                            alert('获取用户信息失败!');\r\n" +
                                   "\t                                        })\r\n" +
                                   "\t                                        .complete(function (c) {\r\n" +
                                   "\t                                            // alert('获取用户信息完成！');\r\n" +
                                   "\t                                        });\r\n" +
                                   "                                    }); \r\n" +
                                   "                                }else{\r\n" +
                                   "                                    window.location.href=MergeUrlParas(window.location.href, false, ['openId'], ['1']);\r\n" +
                                   "                                }\r\n" +
                                   "                            </script>");
                    // The first QQ request ends here, and the database is not touched until the
                    // openId arrives.
                    return scripts.ToString();
                }                
            }
            // Anything other than 1, 2 or 3 stops here; this also guards the type - 1 array
            // indexes below.
            if (type < 1 || type > 3)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return string.Empty;
            }
            // Alipay's id arrives as user_id and Sina's as sinaNo; only the one matching type is
            // used.
            string alipayId = Utility.GetRequest("user_id");
            string sinaNo = Utility.GetRequest("sinaNo");
            // keyName and keyValue are parallel arrays indexed by type - 1, e.g. type 3 pairs the
            // SinaKey column with sinaNo.
            string[] keyName = new string[] { "QQKey", "AlipayKey", "SinaKey" };
            string[] keyValue = new string[] { openId, alipayId, sinaNo };

            SitePublicFunction.RecordMsg("OpenIDVal： " + keyValue[type - 1]);
            // An empty external id means the provider sent no identity, so nothing is looked up or
            // created.
            if (string.IsNullOrEmpty(keyValue[type - 1]))
            {
                SitePublicFunction.SysError(new Exception("异常操作，获取第三方登录信息失败"));
                return string.Empty;
            }
            // Single quotes in the id are doubled before it is embedded in the SQL filter, e.g.
            // ab'c becomes SinaKey='ab''c'.
            string condition = keyName[type - 1] + "='" + keyValue[type - 1].Replace("'", "''") + "'";

            users = UserCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
            // This test holds for any registUrl, so an existing account is always logged in
            // through this branch, whether or not a registration page was given.
            if (!string.IsNullOrEmpty(registUrl) || string.IsNullOrEmpty(registUrl))
            {
                if (users.Count > 0)
                {
                    // Only the first matching user is used if several share the same external id.
                    if (!users[0].LoginFromOther(out erMsg))
                    {
                        SitePublicFunction.SysError(new Exception("登录失败！"));
                        return string.Empty;
                    }
                    // QQ login runs in a popup, so the result is script that updates the opener
                    // and closes the popup rather than a server redirect.
                    if (type == 1)
                    {
                        if (from == 1)
                            return "<script type='text/javascript'>window.opener.parent.close(); window.parent.opener.parent.location.reload();</script>";
                        return "<script type='text/javascript'>window.opener.location.href = '" + redirectUrl + "'; window.close();</script>";
                    }
                    else
                    {
                        // For Alipay and Sina the page is in the main window or a frame: from=1
                        // reloads the outer page, otherwise the response is redirected.
                        if (from == 1)
                            return "<script type='text/javascript'>window.parent.parent.location.reload();</script>";
                        // Response.Redirect(string) ends the response, so the registration
                        // branches below are not reached after it.
                        HttpContext.Current.Response.Redirect(redirectUrl);
                    }
                }
            }
            // With no registration page and no matching user, an account is created on the spot
            // from the external id.
            if (string.IsNullOrEmpty(registUrl) && users.Count <= 0)
            {
                User user = User.Create();
                if (type == 1)
                {
                    user.QQKey = openId;
                    // The prefixed nickname becomes RealityName, e.g. QQ nickname Tom is stored as
                    // qq_Tom.
                    nickname = "qq_" + nickname;
                    // Login name and password are random, so the account is only reachable through
                    // the external key; the password ends with the external id.
                    user.Name = "qq_" + this.SixRdmLetterAndNum();
                    user.Password = this.SixRdmLetterAndNum() + openId;
                }
                else if (type == 2)
                {
                    user.AlipayKey = alipayId;
                    nickname = "alipay_" + nickname;
                    user.Name = "alipay_" + this.SixRdmLetterAndNum();
                    user.Password = this.SixRdmLetterAndNum() + alipayId;
                }
                else if (type == 3)
                {
                    user.SinaKey = sinaNo;
                    nickname = "sina_" + nickname;
                    user.Name = "sina_" + this.SixRdmLetterAndNum();
                    user.Password = this.SixRdmLetterAndNum() + sinaNo;
                }
                user.RealityName = nickname;
                user.DateTime = System.DateTime.Now;
                // The error message from Register is not checked, and the login script or redirect
                // below is issued either way.
                user.Register(string.Empty, out erMsg);
                if (type == 1)
                {
                    if (from == 1)
                        return "<script type='text/javascript'>window.opener.parent.close(); window.parent.opener.parent.location.reload();</script>";
                    return "<script type='text/javascript'>window.opener.location.href = '" + redirectUrl + "'; window.close();</script>";
                }
                else
                {
                    if (from == 1)
                        return "<script type='text/javascript'>window.parent.parent.location.reload();</script>";
                    HttpContext.Current.Response.Redirect(redirectUrl);
                    return string.Empty;
                }
            }
            // With a registration page and no match, the visitor is sent there carrying the
            // external id and nickname instead of getting an automatic account.
            if (!string.IsNullOrEmpty(registUrl) && users.Count <= 0)
            {
                //重定向到注册页 传递身份信息
                byte[] btArray = System.Text.UTF8Encoding.UTF8.GetBytes(nickname);
                nickname = System.Text.UTF8Encoding.UTF8.GetString(btArray);

                // Plain token is "externalId,nickname,yyyy-MM-dd HH:mm:ss", encrypted with the
                // same key as the access key.
                string postData = keyValue[type - 1] + "," + nickname + "," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                string str = Encrypt.EncryptSES(postData, SitePublicFunction.PublicKey, "utf-8");

                // Adds Type and the URL-encoded encrypted token as RegisteKey, so the registration
                // page can tell the provider and recover the identity.
                registUrl = SitePublicFunction.MergeUrlParas(registUrl, false, new string[] { "Type", "RegisteKey" }, new string[] { type.ToString(), SitePublicFunction.UrlEncode(str) });

                if (type == 1)
                {
                    // For QQ the registration page opens in the opener window and the popup
                    // closes, matching the login path above.
                    return "<script type='text/javascript'>window.opener.location.href = '" + registUrl + "';window.close();</script>";
                }
                else
                {
                    HttpContext.Current.Response.Redirect(registUrl);
                }
            }

            // Reached when nothing was rendered, e.g. after a redirect that did not end the
            // request or when no branch returned.
            return string.Empty;
        }

        /// <summary>
        /// No validation is applied for this service.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        #region 变量

        /// <summary>
        /// The constructor is private, so this static instance is the only one callers can use.
        /// </summary>
        public static ThirdPartyLogin Login = new ThirdPartyLogin(); 

        #endregion
    }
}
