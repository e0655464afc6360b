/*
 * Handles the postback of a registration form. It reads settings from the form's settings control,
 * collects the bound fields from the registration div and the captcha div, and checks the captcha,
 * SMS and email codes. It then fills a User, registers it, and logs it in with the typed password.
 * DistinguishControl fills the shared LoginControls list and the pws field, and VerificationCode
 * and InsertField then read them, so DistinguishControl must run first. After login, the result is
 * shown as a script alert, a redirect, or both, depending on whether a redirect URL and a success
 * message are set.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using Shove._Web;
using DataHelper;


namespace SolteVex.Site.Control
{
    public class EIMS_C_13_Submit : IControlRun
    {
        private Page _Page;

        #region 构造器
        /// <summary>
        /// Factory used to build the runner; version is passed to the constructor but is not kept.
        /// </summary>
        public static IControlRun Create(Page page, int version, String nameTag)
        {
            return new EIMS_C_13_Submit(page, version, nameTag);
        }

        private string _NameTag = string.Empty;
        /// <summary>
        /// Holds one ClientControl per bound text box, password box, mobile or email code box, or
        /// captcha. DistinguishControl adds them in page order, and VerificationCode and
        /// InsertField read them later.
        /// </summary>
        private ArrayList LoginControls; //绑定在登陆界面的所有字段
        /// <summary>
        /// Where to go after a successful registration. It comes from the settings and is replaced
        /// by the ReturnURL query value when IsLocalUrl accepts that value.
        /// </summary>
        private string RidrectUrl = "";
        private string SuccessMsg = "";
        private string FailMsg = "";
        /// <summary>
        /// Session keys looked up in VerificationCode. The text typed into the mobile or email code
        /// box is compared with the session value stored under these keys.
        /// </summary>
        private string EmailSessionKey = "SolteVex_EmailCheck";
        private string SMSSessionKey = "SolteVex_SMSCheck";
        /// <summary>
        /// Kept as a string; only the exact lower-case "true" turns captcha checking on, because
        /// Run copies the setting without changing its case.
        /// </summary>
        private string BoolCheckCode = "false";//验证码是否显示
        /// <summary>
        /// Run lowers the setting, so any casing of "true" turns on the member type step in
        /// InsertField.
        /// </summary>
        private string IsOpenUserGroup = "false";
        /// <summary>
        /// Run parses the setting with 1 as the fallback; the values 2 and 3 make InsertField copy
        /// a Name value.
        /// </summary>
        private int RegisterType = 1;
        /// <summary>
        /// Text of the first password box only, kept for the automatic login after registration.
        /// </summary>
        private string pws = string.Empty;//录入密码框的密码

        protected EIMS_C_13_Submit(Page page, int version,string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        #endregion

        #region  处理事件

        public void Run()
        {
            // Runs only when the fixed-named postback marker is on the form; otherwise this
            // control did not post and nothing happens.
            if (_Page.Form.FindControl("EIMS_C_13_IsPostBack") == null)
                return;

            // Settings are read by position: 0 redirect URL, 1 success message, 2 fail message, 3
            // captcha flag, 4 member type flag, 6 register type. Index 5 is not read, but the list
            // still needs at least seven entries.
            CyteNex_IsPostBack isPostBack = (CyteNex_IsPostBack)_Page.Form.FindControl(this._NameTag + "_IsPostBack");
            ArrayList arr = isPostBack.AttributeList;

            AttributeItem rir = (AttributeItem)arr[0];
            AttributeItem suc = (AttributeItem)arr[1];
            AttributeItem fai = (AttributeItem)arr[2];
            AttributeItem bol = (AttributeItem)arr[3];
            AttributeItem gro = (AttributeItem)arr[4];
            AttributeItem rty = (AttributeItem)arr[6];

            RidrectUrl = rir.Value == null ? "" : rir.Value.ToString();
            // ReturnURL wins only when IsLocalUrl accepts it. For example, "/cart" replaces the
            // configured URL, while "//other.host/x" keeps the configured one.
            RidrectUrl = (_Page.Request["ReturnURL"] == null || !IsLocalUrl(_Page.Request["ReturnURL"].ToString())) ? RidrectUrl : _Page.Request["ReturnURL"].ToString();
            SuccessMsg = suc.Value == null ? "" : suc.Value.ToString();
            FailMsg = fai.Value == null ? "" : fai.Value.ToString();
            // A missing captcha flag means captcha checking is on.
            BoolCheckCode = bol.Value == null ? "true" : bol.Value.ToString();
            if(!string.IsNullOrEmpty(gro.Value))
                IsOpenUserGroup = gro.Value.ToLower();
            if(!string.IsNullOrEmpty(rty.Value))
                RegisterType =  PublicFunction.ParseToInt(rty.Value.ToString(), 1);
                
             LoginControls = new ArrayList();
             // Returns false when either div is missing or a cast fails. Some failures have
             // already shown an alert by then.
             if (!DistinguishControl(_Page)) return;//读取登陆界面控件,未找到绑定字段则有错误

             // 1 means every check passed. The other codes (5, 6, 7, 8, 9, 13) all lead to the
             // same alert here.
             int CheckResult = VerificationCode(_Page);//检查验证码（包括短信验证码，邮件验证码）

            if (CheckResult != 1)//验证码检查
            {
                //验证码验证失败
                JavaScript.Alert(_Page,"验证码错误！");
                return;
            }

            string Message = string.Empty;
            User user = User.Create();
            // InsertField sets user to null after alerting when no member type can be read; the
            // null check below stops before Register.
            InsertField(_Page, ref user);//组装字段
            if (user == null)
                return;

            // Register returns the saved user. A null user or a non-positive ID counts as failure,
            // and Message carries the reason, which is alerted and recorded.
            user = user.Register(string.Empty, out Message); //保存会员信息

            if (user == null || user.ID <= 0)
            {
                JavaScript.Alert(_Page, Message);
                SitePublicFunction.RecordMsg(Message);
                return;
            }


            //注册成功后自动登录
            if (!user.Login(pws, out Message))
            {
                JavaScript.Alert(_Page, Message);
                SitePublicFunction.RecordMsg(Message);
                return;
            }

            
            // No redirect with a message alerts and then calls window.back. No redirect and no
            // message writes nothing. A redirect without a message sets window.location. A
            // redirect with a message goes through SitePublicFunction.Alert. Values are
            // JavaScript-string-encoded before they go into the inline script.
            if (string.IsNullOrEmpty(this.RidrectUrl))
            {//无跳转页
                if (!string.IsNullOrEmpty(SuccessMsg))
                {//不跳转需显示信息
                    HttpContext.Current.Response.Write("<script type=\"text/javascript\">alert(\"" + HttpUtility.JavaScriptStringEncode(SuccessMsg) + "\");window.back();</script>");
                }
            }
            else
            {//有跳转页
                if (string.IsNullOrEmpty(SuccessMsg))
                {//跳转不显示信息
                    HttpContext.Current.Response.Write("<script type=\"text/javascript\">window.location=\"" + HttpUtility.JavaScriptStringEncode(RidrectUrl) + "\";</script>");
                }
                else
                {//跳转显示信息
                    SitePublicFunction.Alert(_Page, SuccessMsg, RidrectUrl);
                }
            }
        }

        private bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
                return false;
            Uri absolute;
            // Values starting with a single slash skip the absolute parse and are treated as
            // local.
            if (!url.StartsWith("/") && Uri.TryCreate(url, UriKind.Absolute, out absolute))
                return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                    && string.Equals(absolute.Host, _Page.Request.Url.Host, StringComparison.OrdinalIgnoreCase);
            return true;
        }

        /// <summary>
        /// 获取模版界面的绑定控件集合
        /// </summary>
        /// <param name="Page">模版界面</param>
        /// <returns>读取是否成功</returns>
        private bool DistinguishControl(Page Page)
        {
            // The registration div must exist; without it nothing is collected.
            if (Page.FindControl("EIMS_C_13_DIV") == null)
                return false; 
            
            System.Web.UI.Control divControl = Page.FindControl("EIMS_C_13_DIV");
            Int32 eCount = Page.FindControl("EIMS_C_13_DIV").Controls.Count;
            // Set once the first password box is taken, so any later password boxes are skipped.
            bool isPassword = false;
            //---------这个是获取绑定绑定登陆界面对应字段的DIV元素。
            try
            {
                // Only the div's direct children are examined, not controls nested deeper.
                for (Int32 i = 0; i < eCount; i++)
                {
                    ClientControl clientControl = new ClientControl();
                    clientControl.TypeName = divControl.Controls[i].GetType().Name;//控件类型
                    if (divControl.Controls[i].ID != "EIMS_C_13_BRegister")
                    {//控件不为注册按钮时处理
                        clientControl.ID = divControl.Controls[i].ID;
                        clientControl.WebControl = divControl.Controls[i];
                        // Mobile and email boxes are matched by ID before the type checks, so they
                        // become code checks against the session, not user fields. IsCheckCode
                        // also keeps InsertField from copying them.
                        if (clientControl.ID == "EIMS_C_13_CKMobile")
                        {//手机号
                            CyteNex_TextBox CKMobileWebControl = (CyteNex_TextBox)divControl.Controls[i];
                            clientControl.CheckType = "手机";
                            clientControl.BindTarget = SMSSessionKey;
                            clientControl.Value = CKMobileWebControl.Text;
                            clientControl.IsCheckCode = true;
                        }
                        else if (clientControl.ID == "EIMS_C_13_CKEmail")
                        {//邮箱
                            CyteNex_TextBox CKEmailWebControl = (CyteNex_TextBox)divControl.Controls[i];
                            clientControl.CheckType = "邮件";
                            clientControl.BindTarget = EmailSessionKey;
                            clientControl.Value = CKEmailWebControl.Text;
                            clientControl.IsCheckCode = true;
                        }
                        else if (clientControl.TypeName == "CyteNex_CheckCode")
                        {//验证码
                            CyteNex_CheckCode ckCodeWebControl = (CyteNex_CheckCode)divControl.Controls[i];
                            // For a captcha, BindTarget is the ID of the text box holding the
                            // typed code; VerificationCode looks that box up.
                            clientControl.BindTarget = ckCodeWebControl.BindCheckBox;
                            clientControl.IsCheckCode = true;
                            clientControl.CheckType = "验证码";
                        }
                        else if (clientControl.TypeName == "CyteNex_TextBox")
                        {//文本框
                            CyteNex_TextBox swc = (CyteNex_TextBox)divControl.Controls[i];

                            // DefaultField names the User property this box fills, for example
                            // "Password" or another field name.
                            clientControl.BindTarget = swc.DefaultField;
                            clientControl.Value = swc.Text;//读取数据

                            if (swc.TextMode == TextBoxMode.Password)
                            {//密码输入框
                                if (isPassword)
                                    continue;

                                clientControl.Value = swc.Text;
                                pws = swc.Text;
                                clientControl.IsInPassword = true;
                                isPassword = true;

                                // An empty first password box stops the collection with an alert
                                // and a false result.
                                if (string.IsNullOrEmpty(clientControl.Value))
                                {
                                    JavaScript.Alert(Page, "请检查设置，‘密码输入框’未设置绑定的字段！");
                                    return false;
                                }
                            }
                            else
                                clientControl.IsInTextBox = true;
                        }
                        else
                            continue;

                        LoginControls.Add(clientControl);

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure here, such as a cast on an ID-matched control of another type, is
                // recorded and reported as false.
                SitePublicFunction.RecordMsg(ex.ToString());
                return false;
            }

           
            //-------------------这一段是获取验证码DIV里的所有的元素
            if (Page.FindControl("EIMS_C_13_DIV_CheckCode") == null)return false; 
            
                
            System.Web.UI.Control CheckCodeDIV = Page.FindControl("EIMS_C_13_DIV_CheckCode");
             eCount = Page.FindControl("EIMS_C_13_DIV_CheckCode").Controls.Count;

            try
            {
                for (Int32 i = 0; i < eCount; i++)
                {
                    ClientControl clientControl = new ClientControl();
                    clientControl.TypeName = CheckCodeDIV.Controls[i].GetType().Name;//控件类型
                    clientControl.ID = CheckCodeDIV.Controls[i].ID;
                    clientControl.WebControl = CheckCodeDIV.Controls[i];

                    // The div is always scanned, but captcha controls are added only when the flag
                    // is exactly "true".
                    if (clientControl.TypeName == "CyteNex_CheckCode" && this.BoolCheckCode=="true")//验证码
                    {
                        CyteNex_CheckCode ckCodeWebControl = (CyteNex_CheckCode)CheckCodeDIV.Controls[i];
                        clientControl.BindTarget = ckCodeWebControl.BindCheckBox;
                        clientControl.IsCheckCode = true;
                        clientControl.CheckType = "验证码";
                        LoginControls.Add(clientControl);
                    }
                }
            }
            catch
            {
                // Failures in this loop return false without being recorded.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 插入业务逻辑的字段
        /// </summary>
        /// <param name="User">会员类</param>
        private void InsertField(Page page, ref User user)
        {
            // The registration time is set before any bound fields are copied.
            user.SetProperty("DateTime", DateTime.Now);
            for (Int32 i = 0; i < LoginControls.Count; i++)
            {
                ClientControl clientControl = (ClientControl)LoginControls[i];
                if (!clientControl.IsCheckCode && !string.IsNullOrEmpty(clientControl.BindTarget))
                {
                    if (clientControl.BindTarget != "Password")
                        user.SetProperty(clientControl.BindTarget, clientControl.Value);
                    else
                        user.Password = clientControl.Value;
                }
            }

            #region 会员类型
            // The hidden field's value is used first. If it is missing or does not parse (-1), the
            // dropdown's selected value is used. A dropdown value that does not parse alerts and
            // nulls user so that Run stops. If neither control exists, TypeId is stored as -1.
            if (this.IsOpenUserGroup == "true")
            {
               
                CyteNex_DropDownList types = (CyteNex_DropDownList)page.Form.FindControl("EIMS_C_13_groupddl");
                HtmlInputHidden htriType = (HtmlInputHidden)page.Form.FindControl("EIMS_C_13hdgroupId");
                int TypeId = -1;
                if (htriType != null)
                    TypeId = Shove._Convert.StrToInt(htriType.Value.ToString(), -1);
                if (TypeId == -1 && types != null)
                {
                    TypeId = Shove._Convert.StrToInt(types.SelectedValue.ToString(), -1);
                    if (TypeId == -1)
                    {
                        JavaScript.Alert(page, "请选择要注册的会员类型");
                        user = null;
                        return;
                    }
                }
                user.SetProperty("TypeId", TypeId);

            }
            #endregion

            #region 添加手机，邮箱验证
            // These flags are set whenever the box is on the form. Run reaches this point only
            // after VerificationCode has compared the codes.
            CyteNex_TextBox txbMobile = (CyteNex_TextBox)page.Form.FindControl("EIMS_C_13_CKMobile");
            CyteNex_TextBox txbEmail = (CyteNex_TextBox)page.Form.FindControl("EIMS_C_13_CKEmail");
            if (txbMobile != null)
                user.SetProperty("IsMobileValided", true);
            if (txbEmail != null)
                user.SetProperty("IsEmailValided", true);
            #endregion

            #region 个人信息
            // Type 2 takes Name from the box with ID EIMS_C_13_IMobile, and type 3 from
            // EIMS_C_13_IEmail. A missing box ends the method with Name unset.
            if (RegisterType ==2)//个人信息录入
            {
                CyteNex_TextBox txbName = (CyteNex_TextBox)page.Form.FindControl("EIMS_C_13_IMobile");
                if (txbName == null)
                    return;
                user.SetProperty("Name", txbName.Text.Trim());
            }
            if (RegisterType==3)//添加手机号或添加邮箱
            {
                CyteNex_TextBox txbInfo = (CyteNex_TextBox)page.Form.FindControl("EIMS_C_13_IEmail");
                if (txbInfo == null)
                    return;
                user.SetProperty("Name", txbInfo.Text.Trim());
            }
            #endregion

            
        }

        /// <summary>
        /// 检查短信验证码和邮件验证码
        /// </summary>
        /// <param name="Page">模板界面Page</param>
        private int VerificationCode(Page Page)
        {
            int LoginWindow;

            // Stays 1 unless a check fails. The first failing entry returns its own code at once,
            // in list order.
            LoginWindow = 1;
            for (int i = 0; i < LoginControls.Count; i++)
            {
                ClientControl clientControl = (ClientControl)LoginControls[i];
                if (clientControl.IsCheckCode)
                {
                    // Captcha entries are checked only when the flag is exactly "true". A Valid
                    // result other than -1 or 0 counts as passing.
                    if (clientControl.CheckType == "验证码" && this.BoolCheckCode =="true")
                    {
                        CyteNex_CheckCode ckCodeWebControl = (CyteNex_CheckCode)clientControl.WebControl;
                        // BindTarget is a control ID, searched from the page root.
                        CyteNex_TextBox ICheckCodeTextBox = (CyteNex_TextBox)Page.FindControl(clientControl.BindTarget);
                        int valid = ckCodeWebControl.Valid(ICheckCodeTextBox.Text);
                        if (valid == 1)
                            LoginWindow = 1;
                        if (valid == -1)
                            return 5; //验证码已过期
                        if (valid == 0)
                            return 13; //验证码错误
                        LoginWindow = 1;
                    }
                    if (clientControl.CheckType == "手机")
                    {
                        if (Page.Session[clientControl.BindTarget] == null)
                        {
                            return 8; //手机验证码未发送
                        }
                        // The comparison ignores case, so a session value "AbC1" matches typed
                        // "abc1".
                        if (Page.Session[clientControl.BindTarget].ToString().ToLower() != clientControl.Value.ToLower())
                        {
                            return 7; //手机验证码不正确
                        }
                        LoginWindow = 1;
                    }
                    if (clientControl.CheckType == "邮件")
                    {
                        if (Page.Session[clientControl.BindTarget] == null)
                        {
                            return 9; //邮件验证码未发送
                        }
                        if (Page.Session[clientControl.BindTarget].ToString().ToLower() != clientControl.Value.ToLower())
                        {
                            return 6; //邮件验证码不正确
                        }
                        LoginWindow = 1;
                    }
                }
            }

            return LoginWindow;
        }

        /// <summary>
        /// One collected form control. Because it is a struct, each entry added to the ArrayList is
        /// a boxed copy.
        /// </summary>
        struct ClientControl
        {
            public string TypeName;
            public string ID;
            /// <summary>
            /// The meaning depends on the entry: a User property name for text and password boxes,
            /// a session key for mobile and email boxes, and a text box ID for captchas.
            /// </summary>
            public string BindTarget;
            public string Value;
            public Boolean IsInTextBox;
            public Boolean IsInPassword;
            public Boolean IsCheckCode;
            public string CheckType;
            public object WebControl;
        }
        #endregion
    }
}
