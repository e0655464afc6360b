/*
 * Handles the postback of a message submission form and stores it as a new Advisory record. Run
 * reads eleven positional settings from the postback-marker control linked to the submit button.
 * It then applies captcha and submission-rate checks, walks the form's top-level controls to build
 * a field map and an HTML summary, and saves the record. After a successful save, when the email
 * setting is "true", SendEmail loads sender settings from T_Options and recipients from
 * T_ReceiveList, then mails that summary. Alerts report the outcome, some with a redirect, and
 * _NameTag prefixes the IDs of the captcha, address and hidden-address controls.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove.DatabaseFactory;
using SolteVex;
using SolteVex.Site;
using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using Shove._Web;
using Shove._Net;
namespace SolteVex.Site.Control
{
    /// <summary>
    /// Implements IControlRun for the submit control: instances come from Create, and all the work
    /// happens in Run.
    /// </summary>
    public class EIMS_C_1_Submit2 : IControlRun
    {
        /// <summary>
        /// Page whose Form is searched for every control this class reads. It is set once in the
        /// constructor.
        /// </summary>
        private Page _Page = null;
        private Page Page
        {
            get
            {
                return _Page;
            }
        }

        /// <summary>
        /// Factory that returns a new instance bound to the given page and name tag.
        /// </summary>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_1_Submit2(page, version, nameTag);
        }

        /// <summary>
        /// Prefix for the captcha container (_CHK), captcha text box (_CheckCodeTxt), captcha image
        /// (_CheckCode), address text box (_Address) and hidden address field (_hdaddress). For
        /// example, tag "X" finds "X_CHK".
        /// </summary>
        private string _NameTag = string.Empty;
        protected EIMS_C_1_Submit2(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        /// <summary>
        /// Processes one submission and does nothing unless the form holds a control with ID
        /// EIMS_C_1_1_Submit. It returns before saving on a failed captcha, a too-frequent
        /// submission, a required but missing login, or a failed type lookup.
        /// </summary>
        public void Run()
        {
            string sendEmail = string.Empty;
            string need_chk = string.Empty;
            // typeId and nId default to -1, so a missing or unparsable setting leaves -1 instead
            // of throwing.
            int typeId = -1;
            string submitAfter = string.Empty;
            string isAlertString = string.Empty;
            string isAlertFail = string.Empty;
            string loginMsg = string.Empty;
            int nId = -1;
            // Redirect target for the rate-limit alerts. It stays "#" when no setting is given.
            string jumpUrl = "#";
            string realIp = PublicFunction.GetRealIP();
            // userId is -1 when the cookie value is missing or not an integer. Values <= 0 are
            // treated as an anonymous visitor below.
            int userId = PublicFunction.ParseToInt(PublicFunction.GetSiteUserIDFromCookie(), -1);
            // isShow turns false when the need-check setting is exactly "true", so such
            // submissions are stored with isShow false.
            bool isShow = true;
            // Kept as a string rather than a bool, because it is compared with "true" further
            // down.
            string IsSyncUser = "false";
            string AdvisoryIdField = string.Empty;
            #region 提交按钮
            if (Page.Form.FindControl("EIMS_C_1_1_Submit") != null)
            {
                CyteNex_Button button = (CyteNex_Button)Page.Form.FindControl("EIMS_C_1_1_Submit");
                //获取是否验证码
                string ISPostBackCtrlID = button.AttributeControlID;
                // The button's AttributeControlID names the postback-marker control whose
                // AttributeList carries this form's settings.
                CyteNex_IsPostBack ISPostBack = (CyteNex_IsPostBack)Page.Form.FindControl(ISPostBackCtrlID);
                ArrayList attributeList = ISPostBack.AttributeList;

                // Settings are read by position, so the list must hold at least eleven
                // AttributeItem entries in exactly this order. A shorter list throws
                // ArgumentOutOfRangeException.
                AttributeItem syncUserItem = (AttributeItem)attributeList[0];
                AttributeItem sendEmailItem = (AttributeItem)attributeList[1];
                AttributeItem needCheckItem = (AttributeItem)attributeList[2];
                AttributeItem typeIdItem = (AttributeItem)attributeList[3];
                AttributeItem submitAfterItem = (AttributeItem)attributeList[4];
                AttributeItem alertSuccessItem = (AttributeItem)attributeList[5];
                AttributeItem alertFailItem = (AttributeItem)attributeList[6];
                AttributeItem loginMsgItem = (AttributeItem)attributeList[7];
                AttributeItem navigateIdItem = (AttributeItem)attributeList[8];
                AttributeItem jumpUrlItem = (AttributeItem)attributeList[9];
                AttributeItem advisoryIdFieldItem = (AttributeItem)attributeList[10];
                // Each setting is trimmed and copied only when its Value is non-null; otherwise
                // the default declared above stays.
                if (submitAfterItem.Value != null)
                {
                    submitAfter = submitAfterItem.Value.ToString().Trim();
                }
                //获取分类ID
                if (typeIdItem.Value != null && typeIdItem.Value != "")
                {
                    // A non-empty type setting wins. If it is empty, the industry drop-down's
                    // selected value is used, and -1 remains if neither is present or parses.
                    typeId = PublicFunction.ParseToInt(typeIdItem.Value, -1);
                }
                else if (Page.Form.FindControl("EIMS_C_1_1_IndustryType") != null)
                {
                    CyteNex_DropDownList IndustryType = (CyteNex_DropDownList)Page.Form.FindControl("EIMS_C_1_1_IndustryType");
                    typeId = PublicFunction.ParseToInt(IndustryType.SelectedValue, -1);
                }
                if (sendEmailItem.Value != null)
                {
                    sendEmail = sendEmailItem.Value.ToString().Trim();
                }
                if (needCheckItem.Value != null)
                {
                    need_chk = needCheckItem.Value.ToString().Trim();
                }
                if (need_chk == "true")
                {
                    isShow = false;
                }
                // Only the exact trimmed values "true" and "false" are accepted. For example,
                // "True" leaves IsSyncUser at "false".
                if (syncUserItem.Value != null && (syncUserItem.Value.ToString().Trim() == "true" || syncUserItem.Value.ToString().Trim() == "false"))
                {
                    IsSyncUser = syncUserItem.Value.ToString().Trim();
                }

                if (alertSuccessItem.Value != null)
                {
                    isAlertString = alertSuccessItem.Value.ToString().Trim();
                }
                if (alertFailItem.Value != null)
                {
                    isAlertFail = alertFailItem.Value.ToString().Trim();
                }
                if (loginMsgItem.Value != null)
                {
                    loginMsg = loginMsgItem.Value.ToString().Trim();
                }
                if (navigateIdItem.Value != null)
                {
                    // nId is the navigation ID used both for the receive-list lookup below and for
                    // choosing mail recipients in SendEmail.
                    nId = PublicFunction.ParseToInt(navigateIdItem.Value.ToString(), -1);
                }
                if (jumpUrlItem.Value != null)
                {
                    jumpUrl = jumpUrlItem.Value.ToString().Trim();
                }
                if (advisoryIdFieldItem.Value != null)
                {
                    AdvisoryIdField = advisoryIdFieldItem.Value.ToString();
                }
                //验证码
                HtmlGenericControl _chk = _Page.Form.FindControl(this._NameTag + "_CHK") as HtmlGenericControl;
                if (_chk != null)
                {
                    // The captcha container is hidden on each submission that reaches this point.
                    _chk.Visible = false;
                    bool chk = false;
                    // Missing iptime or usertime attributes default to "0", which gives a
                    // zero-minute rate limit below.
                    if (_chk.Attributes["iptime"] == null) _chk.Attributes.Add("iptime", "0");
                    if (_chk.Attributes["usertime"] == null) _chk.Attributes.Add("usertime", "0");
                    try
                    {
                        // Whether a wrong captcha blocks the submission comes from the first
                        // receive-list entry for this navigation ID and type. With no entries, or
                        // if the lookup throws, chk stays false and a mismatch does not stop the
                        // submission.
                        List<Business.Navigate.Others.AdvisoryReceiveList> receiveList = Business.Navigate.Others.AdvisoryReceiveList.Create(nId, typeId);
                        if (receiveList.Count > 0)
                        {
                            chk = PublicFunction.ParseToBool(receiveList[0].IsChk.ToString(), false);
                        }
                    }
                    catch (Exception _erorr)
                    {
                        SitePublicFunction.SysError(_erorr);
                    }
                    TextBox _checkTxt = _Page.Form.FindControl(this._NameTag + "_CheckCodeTxt") as TextBox;
                    CyteNex_CheckCode _checkCode = _Page.Form.FindControl(this._NameTag + "_CheckCode") as CyteNex_CheckCode;
                    if (_checkTxt != null && _checkCode != null)
                    {
                        // Valid returning 1 means the text matches. Any other result counts as a
                        // mismatch, and it only stops the submission when chk is true.
                        if (!(_checkCode.Valid(_checkTxt.Text) == 1))
                        {
                            //验证不一致
                            if (chk)
                            {
                                JavaScript.Alert(_Page, "您的验证码不正确！");
                                return;
                            }
                        }
                    }
                    //创建业务前，判断是否频繁操作
                    int _ipTime = PublicFunction.ParseToInt(_chk.Attributes["iptime"].ToString(), 0);
                    int _userTime = PublicFunction.ParseToInt(_chk.Attributes["usertime"].ToString(), 0);
                    List<IDataContent> list = null;
                    try
                    {
                        if (userId > 0)
                        {
                            #region 判断当前会员留言时间
                            // Fetches only the newest advisory for this user (ordered Id DESC, one
                            // row) so its time can be compared with now.
                            list = ((ContentCollection)Business.Navigate.Public.AdvisoryCollection.Create()).ChildrensByObject("UserId=" + userId, "Id DESC", 0, 1);
                            if (list != null && list.Count > 0)
                            {
                                DateTime dt = DateTime.Now;
                                // An unparsable stored time falls back to now, so the check blocks
                                // whenever the limit is positive.
                                DateTime dtGet = PublicFunction.ParseToDateTime(list[0].DateTime.ToString(), DateTime.Now);
                                // Blocks while now is earlier than the last submission plus the
                                // limit. For example, a last post at 10:00 with usertime 5 blocks
                                // until 10:05.
                                if (dt.CompareTo(dtGet.AddMinutes(_userTime)) < 0)
                                {
                                    PublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", jumpUrl);
                                    return;
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region 判断当前ClientIp留言时间
                            // Anonymous visitors are matched by client IP. Single quotes are
                            // doubled before the IP is placed inside the quoted filter text.
                            list = ((ContentCollection)Business.Navigate.Public.AdvisoryCollection.Create()).ChildrensByObject("ClientIp='" + (realIp ?? string.Empty).Replace("'", "''") + "'", "Id DESC", 0, 1);
                            if (list != null && list.Count > 0)
                            {
                                DateTime dt = DateTime.Now;
                                DateTime dtGet = PublicFunction.ParseToDateTime(list[0].DateTime.ToString(), DateTime.Now);
                                if (dt.CompareTo(dtGet.AddMinutes(_ipTime)) < 0)
                                {
                                    PublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", jumpUrl);
                                    return;
                                }
                            }
                            #endregion
                        }
                    }
                    catch (Exception _error)
                    {
                        // An error in the rate check is logged and the submission continues as if
                        // no earlier post were found.
                        SitePublicFunction.SysError(_error);
                    }
                }
                //发送邮件
                string strlbl = string.Empty;
                Dictionary<string, string> _data = new Dictionary<string, string>();
                // When login sync is on and no user is known, the login message is shown and the
                // page is sent back to its own path. Nothing is saved.
                if (IsSyncUser == "true" && userId <= 0)
                {
                    PublicFunction.Alert(Page, loginMsg, Page.Request.ServerVariables["PATH_INFO"].ToString());
                    return;
                }
                // Default label for the address line in the summary. It is replaced by the
                // DisplayName of the address text box when one is found.
                string _address = "地址";
                // Only direct children of the form are visited, so controls nested in other
                // containers are not collected. Types are matched by exact full type name, so
                // subclasses of these controls are skipped.
                foreach (System.Web.UI.Control _ctl in Page.Form.Controls)//遍历表单控件
                {
                    if (_ctl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_CheckBoxList")
                    {
                        CyteNex_CheckBoxList myControl = (CyteNex_CheckBoxList)_ctl;
                        string str = string.Empty;
                        if (!string.IsNullOrEmpty(myControl.BindField))
                        {
                            for (int i = 0; i < myControl.Items.Count; i++)
                            {
                                if (myControl.Items[i].Selected == true)
                                {
                                    // Selected values are joined with commas: items A and C
                                    // selected give "A,C", and no selection stores an empty
                                    // string.
                                    str += string.IsNullOrEmpty(str) ? myControl.Items[i].Value : "," + myControl.Items[i].Value;
                                }
                            }

                            // BindField values must be unique across the form, including the key
                            // Address added later, because Dictionary.Add throws ArgumentException
                            // on a duplicate key.
                            _data.Add(myControl.BindField, str);
                            // strlbl becomes the HTML body of the email: one
                            // "DisplayName：value<br/>" line per field, with user-entered text
                            // HTML-encoded.
                            strlbl += myControl.DisplayName + "：" + HttpUtility.HtmlEncode(str) + "<br/>";
                        }
                    }
                    else if (_ctl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_TextBox")
                    {
                        CyteNex_TextBox myControl = (CyteNex_TextBox)_ctl;
                        if (!string.IsNullOrEmpty(myControl.BindField))
                        {
                            // The address text box only supplies the summary label; the stored
                            // address value comes from the hidden field read after this loop.
                            if (_ctl.ID == this._NameTag + "_Address")
                            {
                                _address = myControl.DisplayName;
                            }
                            else
                            {
                                _data.Add(myControl.BindField, myControl.Text);
                                strlbl += myControl.DisplayName + "：" + HttpUtility.HtmlEncode(myControl.Text) + "<br/>";
                            }
                        }
                    }
                    else if (_ctl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_DropDownList")
                    {
                        CyteNex_DropDownList myControl = (CyteNex_DropDownList)_ctl;
                        if (!string.IsNullOrEmpty(myControl.BindField))
                        {
                            // When the selected value is "-1", the field receives typeId as
                            // resolved so far, and the summary shows that type's Name. The result
                            // can therefore depend on the order of controls in the form.
                            if (myControl.SelectedItem.Value == "-1")
                            {
                                _data.Add(myControl.BindField, typeId.ToString());

                                //获取栏目
                                try
                                {
                                    Business.Navigate.Public.AdvisoryType _type = Business.Navigate.Public.AdvisoryType.Create(typeId);
                                    if (_type != null)
                                    {
                                        strlbl += myControl.DisplayName + "：" + (_type.GetPropertyToString("Name")) + "<br/>";
                                    }
                                }
                                catch (Exception error)
                                {
                                    SitePublicFunction.RecordError(error);
                                    // A failed type lookup is logged and ends the submission with
                                    // no alert and no save.
                                    return;
                                }
                            }
                            else
                            {
                                // A drop-down bound to typeid is not added to _data. A positive
                                // selection replaces typeId, which is written to TypeId after the
                                // loop; a value such as 0 or -1 keeps the earlier typeId.
                                if (myControl.BindField.ToLower() == "typeid")
                                {
                                    int types = Shove._Convert.StrToInt(myControl.SelectedValue, -1);
                                    if (types > 0)
                                    {
                                        typeId = types; //处理新旧版留言板分类问题
                                    }
                                }
                                else
                                {
                                    _data.Add(myControl.BindField, myControl.SelectedValue);
                                }
                                strlbl += myControl.DisplayName + "：" + HttpUtility.HtmlEncode(myControl.SelectedItem.Text) + "<br/>";
                            }
                        }
                    }
                    else if (_ctl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_RadioList")
                    {
                        CyteNex_RadioList myControl = (CyteNex_RadioList)_ctl;
                        if (!string.IsNullOrEmpty(myControl.BindField))
                        {
                            // Same typeid handling as the drop-down branch: a positive selection
                            // replaces typeId, and other bound fields go into _data.
                            if (myControl.BindField.ToLower() == "typeid")
                            {
                                int types = Shove._Convert.StrToInt(myControl.SelectedValue, -1);
                                if (types > 0)
                                {
                                    typeId = types; //处理新旧版留言板分类问题
                                }
                            }
                            else
                            {
                                _data.Add(myControl.BindField, myControl.SelectedValue);
                            }
                            // Radio summaries show the selected value rather than the item text.
                            strlbl += myControl.DisplayName + "：" + HttpUtility.HtmlEncode(myControl.SelectedValue) + "<br/>";
                        }
                    }
                }
                //根据地区控件验证
                HiddenField _address_hd = _Page.Form.FindControl(this._NameTag + "_hdaddress") as HiddenField;
                // When the hidden address field exists, its value is stored under Address even if
                // it is empty.
                if (_address_hd != null)
                {
                    _data.Add("Address", _address_hd.Value);
                    strlbl += _address + ":" + HttpUtility.HtmlEncode(_address_hd.Value) + "<br/>";
                }


                Business.Navigate.Public.Advisory _model = Business.Navigate.Public.Advisory.Create();
                foreach (string _obj in _data.Keys)
                {
                    // Each collected string is converted by the field definition that
                    // Field.Create(2, name) returns before it is set on the model.
                    _model.SetProperty(_obj, Business.Navigate.Field.Field.Create(2, _obj).ConvertData(_data[_obj]));
                }
                // System values set on every record: submission time, userId (-1 when anonymous),
                // visibility, resolved type and client IP.
                _model.SetProperty("DateTime", DateTime.Now);
                _model.SetProperty("UserId", userId);
                _model.SetProperty("isShow", isShow);
                _model.SetProperty("TypeId", typeId);
                _model.SetProperty("ClientIp", realIp);
                Business.Navigate.Public.Advisory item = _model;
                // CurrentVisitDevice indexes this array: values 1 to 4 set IsPc, IsMobile,
                // IsWeixin or IsApp to true. A value outside 0–4 throws IndexOutOfRangeException.
                string[] devices = new string[5] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" };
                item.SetProperty(devices[CachePage.CurrentVisitDevice], true);
                // With login sync on, the user ID is also written to the configured advisory ID
                // field.
                if (IsSyncUser == "true" && !String.IsNullOrEmpty(AdvisoryIdField))
                {
                    _model.SetProperty(AdvisoryIdField, userId);
                }
                string sError = string.Empty;

                IDataContent idc = null;
                try
                {
                    // Add returns the stored content, or null on failure. Both a thrown exception
                    // and a null result lead to the failure alert.
                    idc = Business.Navigate.Public.AdvisoryCollection.Create().Add(item, out sError);
                }
                catch (Exception addError)
                {
                    SitePublicFunction.RecordError(addError);
                    SitePublicFunction.Alert(Page, isAlertFail);
                    return;
                }
                if (idc != null)
                {
                    // Email is attempted only after a successful save. A send failure shows its
                    // own error alert, and the success alert still follows.
                    if (sendEmail == "true")
                    {
                        string title = "您好，客户留言信息已发送，请查收！";
                        if (!SendEmail(nId, typeId, title, strlbl, out sError))
                        {
                            SitePublicFunction.Alert(Page, sError);
                        }
                    }

                    // Without a submitAfter URL the success alert stays on the current page;
                    // otherwise the alert redirects to that URL.
                    if (string.IsNullOrEmpty(submitAfter))
                    {
                        SitePublicFunction.Alert(Page, isAlertString);
                        return;
                    }
                    else
                    {
                        SitePublicFunction.Alert(Page, isAlertString, submitAfter);
                        return;
                    }
                }
                else
                {
                    SitePublicFunction.Alert(Page, isAlertFail);
                    return;
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns true once the mail is accepted by Email.SendEmail; on false, erMsg holds the
        /// reason. Sender settings come from the first T_Options row, and recipients come from
        /// T_ReceiveList rows matching nId and typeId.
        /// </summary>
        private bool SendEmail(int nId, int typeId, string title, string content, out string erMsg)
        {
            string toEmail = string.Empty;
            erMsg = string.Empty;

            #region 获取发件人邮箱
            Shove.DatabaseFactory.Factory myFactoryOption = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dtOption = null;
            try
            {
                dtOption = myFactoryOption.Open("T_Options",
                    new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Email", "EmailUser", "EmailPass", "EmailHost", "EmailSTMPHost" }),
                    "", "", 0, 0);
            }
            catch (Exception error)
            {
                // The factory is closed on both the error path and the success path before the
                // loaded table is used.
                myFactoryOption.Close();
                SitePublicFunction.SysError(error);
                erMsg = error.Message;
                return false;
            }
            myFactoryOption.Close();
            if (dtOption == null || dtOption.Rows.Count == 0)
            {
                erMsg = "未找到系统配置";
                return false;
            }
            // Only the first T_Options row is read. EmailHost is loaded but not used, and
            // EmailSTMPHost serves as the SMTP host.
            string fromEmail = dtOption.Rows[0]["Email"].ToString().Trim();
            string emailStmpHost = dtOption.Rows[0]["EmailSTMPHost"].ToString().Trim();
            string appUser = dtOption.Rows[0]["EmailUser"].ToString().Trim();
            string appPass = dtOption.Rows[0]["EmailPass"].ToString().Trim();
            // All four sender values must be non-empty after trimming, and the first empty one is
            // reported in this order.
            if (string.IsNullOrEmpty(fromEmail))
            {
                erMsg = "邮箱通道的 登陆邮箱 为空";
                return false;
            }
            else if (string.IsNullOrEmpty(emailStmpHost))
            {
                erMsg = "邮箱通道的 STMP服务器 为空";
                return false;
            }
            else if (string.IsNullOrEmpty(appUser))
            {
                erMsg = "邮箱通道的 Email 为空";
                return false;
            }
            else if (string.IsNullOrEmpty(appPass))
            {
                erMsg = "邮箱通道的 密码 为空";
                return false;
            }
            #endregion
            #region 获取收件人邮箱
            Shove.DatabaseFactory.Factory myFactory = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dt = null;
            try
            {
                // Rows are sorted with isUnifyEmail and then isSystem descending, so a row with
                // isUnifyEmail set sorts ahead of the others.
                dt = myFactory.Open("T_ReceiveList",
                   new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }),
                   "NavigateId=" + nId + " and TypeId=" + typeId, "isUnifyEmail DESC,isSystem DESC ", 0, 0);
            }
            catch (Exception error)
            {
                SitePublicFunction.RecordError(error);
                myFactory.Close();
                erMsg = error.Message;
                return false;
            }

            myFactory.Close();
            if (dt != null && dt.Rows.Count > 0)
            {
                // If the first row has isUnifyEmail set, only its Email is used. Otherwise every
                // non-empty Email is trimmed and joined with commas, so two rows give
                // "first,second".
                bool isUnifyEmail = Shove._Convert.StrToBool(dt.Rows[0]["isUnifyEmail"].ToString(), false);
                if (isUnifyEmail)
                {
                    toEmail = dt.Rows[0]["Email"].ToString();
                }
                else
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(row["Email"].ToString().Trim()))
                        {
                            toEmail += string.IsNullOrEmpty(toEmail) ? row["Email"].ToString().Trim() : "," + row["Email"].ToString().Trim();
                        }
                    }
                }
            }
            #endregion
            // When no recipient is found, including a failed or empty lookup result, the mail goes
            // to the sender address.
            if (string.IsNullOrEmpty(toEmail))
            {
                toEmail = fromEmail;
            }
            // A negative return from Email.SendEmail counts as failure; zero or more counts as
            // success.
            if (Email.SendEmail(fromEmail, toEmail, title, content, emailStmpHost, appUser, appPass) < 0)
            {
                erMsg = "发送邮件失败";
                return false;
            }
            return true;

        }
    }
}
