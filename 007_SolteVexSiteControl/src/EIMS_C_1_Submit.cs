/*
 * Handles a posted message form and stores it as an Advisory record. EIMS_C_1_Submit checks for
 * the form's IsPostBack settings control and picks a handler: when a panel named from the name tag
 * exists it runs EIMS_C_1_Submit1, otherwise EIMS_C_1_Submit2. EIMS_C_1_Submit1 reads the settings
 * attributes, resolves the business type, applies the verification-code and resubmission-interval
 * checks, and enforces login if required. It then walks the panel's controls to collect bound
 * field values and an HTML mail body. After saving it can queue a notification mail through
 * SendEmail, then shows a success or failure alert, redirecting when a target URL is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Text;

using Shove;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Cache;
namespace SolteVex.Site.Control
{
    /// <summary>
    /// Entry point for the form submit; it only chooses which handler runs, passing page, version
    /// and name tag through unchanged.
    /// </summary>
    public class EIMS_C_1_Submit : IControlRun
    {
        private Page _Page;
        private int _Version;

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_1_Submit(page, version, nameTag);
        }
        private string _NameTag = string.Empty;
        protected EIMS_C_1_Submit(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
            this._Version = version;
        }
        public void Run()
        {
            //最先判断是否有留言功能
            CyteNex_IsPostBack isPostBack = this._Page.Form.FindControl(this._NameTag + "_IsPostBack") as CyteNex_IsPostBack;
            if (isPostBack == null)
            {
                return;
            }

            //专门用来留言数据处理的
            HtmlGenericControl htmlDiv = this._Page.Form.FindControl(this._NameTag + "Panel") as HtmlGenericControl;

            //防止ie8 9 恶意循环脚本 添加验证码
            if (htmlDiv != null)
            {
                //ie8 9留言
                EIMS_C_1_Submit1.Create(this._Page, this._Version, this._NameTag).Run();
            }
            else
            {
                //其他版本ie留言
                EIMS_C_1_Submit2.Create(this._Page, this._Version, this._NameTag).Run();
            }
        }

    }
    /// <summary>
    /// Performs the save for forms laid out inside the name-tagged panel.
    /// </summary>
    public class EIMS_C_1_Submit1 : IControlRun
    {
        private Page _Page;

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_1_Submit1(page, version, nameTag);
        }
        private string _NameTag = string.Empty;
        protected EIMS_C_1_Submit1(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        public void Run()
        {
            //最先判断是否有留言功能
            CyteNex_IsPostBack isPostBack = this._Page.Form.FindControl(this._NameTag + "_IsPostBack") as CyteNex_IsPostBack;
            if (isPostBack == null)
            {
                return;
            }

            string isSendMail = "";//是否发送邮件
            string hideMessage = "";//是否不显示留言
            int typeId = -1;//业务类型
            string goToUrl = "";//成功跳转url
            string strAlert = "";
            string failAlert = "";
            string loginAlert = "";
            int reSumeNId = -1;
            string errUrl = "#";
            string clientIp = PublicFunction.GetRealIP();
            // A missing or non-numeric cookie gives -1. That counts as not signed in (userId < 1)
            // and switches the resubmission check to the client IP.
            int userId = PublicFunction.ParseToInt(PublicFunction.GetSiteUserIDFromCookie(), -1);
            bool isShow = true;
            string openLogin = "false";
            string loginTable = string.Empty;
            // The settings are read by fixed position, indices 0 to 10. This order must match how
            // the attribute list is built, and a list shorter than 11 items throws.
            var allAttributeList = isPostBack.AttributeList;
            AttributeItem adminattribute = (AttributeItem)allAttributeList[0];
            AttributeItem sendMailAttribute = (AttributeItem)allAttributeList[1];
            AttributeItem hideMessageAttribute = (AttributeItem)allAttributeList[2];
            AttributeItem typeIdAttribute = (AttributeItem)allAttributeList[3];
            AttributeItem goToUrlAttribute = (AttributeItem)allAttributeList[4];
            AttributeItem alertAttribute = (AttributeItem)allAttributeList[5];
            AttributeItem failAlertAttribute = (AttributeItem)allAttributeList[6];
            AttributeItem loginAlertAttribute = (AttributeItem)allAttributeList[7];
            AttributeItem resumeNavigateIdAttribute = (AttributeItem)allAttributeList[8];
            AttributeItem errorUrlAttribute = (AttributeItem)allAttributeList[9];
            AttributeItem loginTableAttribute = (AttributeItem)allAttributeList[10];

            if (goToUrlAttribute.Value != null)
            {
                goToUrl = goToUrlAttribute.Value.ToString().Trim();
            }

            // Type priority: a TypeId query value wins. Only when it is absent or unparsable (-1)
            // does the configured attribute apply, and a positive industry drop-down choice then
            // overrides that. For example, no query value, attribute 5 and choice 7 give 7, while
            // a choice of 0 keeps 5. Panel controls bound to typeid can still replace it further
            // down.
            typeId = _Convert.StrToInt(_Page.Request["TypeId"], -1);//从URl上获取TypeID
            if (typeId == -1)
            {
                if (typeIdAttribute.Value != null && typeIdAttribute.Value != "")
                {
                    typeId = PublicFunction.ParseToInt(typeIdAttribute.Value, -1);//从绑定字段中获取typeid
                }
                if (this._Page.Form.FindControl(this._NameTag + "_IndustryType") != null)
                {
                    CyteNex_DropDownList drp_IndustryType = (CyteNex_DropDownList)this._Page.Form.FindControl(this._NameTag + "_IndustryType");
                    int selected_IndusTypeId = _Convert.StrToInt(drp_IndustryType.SelectedValue, -1);
                    if (selected_IndusTypeId > 0)
                    {
                        typeId = selected_IndusTypeId;
                    }
                }

            }
            if (sendMailAttribute.Value != null)
            {
                isSendMail = sendMailAttribute.Value.ToString().Trim();
            }
            if (hideMessageAttribute.Value != null)
            {
                hideMessage = hideMessageAttribute.Value.ToString().Trim();
            }
            if (hideMessage == "true")
            {
                isShow = false;
            }
            // openLogin changes only for the exact trimmed text true or false. Anything else keeps
            // the default false, so login is not required.
            if (adminattribute.Value != null && (adminattribute.Value.ToString().Trim() == "true" || adminattribute.Value.ToString().Trim() == "false"))
            {
                openLogin = adminattribute.Value.ToString().Trim();
            }
            if (alertAttribute.Value != null)
            {
                strAlert = alertAttribute.Value.ToString().Trim();
            }
            if (failAlertAttribute.Value != null)
            {
                failAlert = failAlertAttribute.Value.ToString().Trim();
            }
            if (loginAlertAttribute.Value != null)
            {
                loginAlert = loginAlertAttribute.Value.ToString().Trim();
            }
            if (resumeNavigateIdAttribute.Value != null)
            {
                reSumeNId = PublicFunction.ParseToInt(resumeNavigateIdAttribute.Value.ToString(), -1);
            }
            if (errorUrlAttribute.Value != null)
            {
                errUrl = errorUrlAttribute.Value.ToString().Trim();
            }

            if (loginTableAttribute.Value != null)
            {
                loginTable = loginTableAttribute.Value.ToString();
            }

            //提交留言vali
            HtmlGenericControl hgcValistr = this._Page.Form.FindControl(this._NameTag + "_CHK") as HtmlGenericControl;
            if (hgcValistr != null)
            {
                hgcValistr.Visible = false;
                bool IsValiCode = false;
                // Missing interval attributes default to 0 minutes, which lets a new submission
                // through unless the previous one is stamped later than now.
                if (hgcValistr.Attributes["iptime"] == null) hgcValistr.Attributes.Add("iptime", "0");
                if (hgcValistr.Attributes["usertime"] == null) hgcValistr.Attributes.Add("usertime", "0");
                try
                {
                    // The code is enforced only when the first receiver entry for this record and
                    // type has IsChk set. An empty list or a failed lookup is logged and leaves
                    // enforcement off.
                    List<AdvisoryReceiveList> alist = AdvisoryReceiveList.Create(reSumeNId, typeId);
                    if (alist.Count > 0)
                    {
                        IsValiCode = PublicFunction.ParseToBool(alist[0].IsChk.ToString(), false);
                    }
                }
                catch (Exception exp)
                {
                    SitePublicFunction.SysError(exp);
                }
                TextBox valiStr = this._Page.Form.FindControl(this._NameTag + "_CheckCodeTxt") as TextBox;
                CyteNex_CheckCode valiCodeStr = this._Page.Form.FindControl(this._NameTag + "_CheckCode") as CyteNex_CheckCode;
                if (valiStr != null && valiCodeStr != null)
                {
                    // Valid returns 1 for a match. Any other result blocks the submission only
                    // when enforcement is on, and only if both the text box and the code control
                    // exist.
                    if (valiCodeStr.Valid(valiStr.Text) != 1)
                    {
                        if (IsValiCode)
                        {
                            JavaScript.Alert(this._Page, "您的验证码不正确！");
                            return;
                        }
                    }
                }
                int ipTime = PublicFunction.ParseToInt(hgcValistr.Attributes["iptime"].ToString(), 0);
                int userTime = PublicFunction.ParseToInt(hgcValistr.Attributes["usertime"].ToString(), 0);
                List<IDataContent> dc = null;
                try
                {
                    if (userId > 0)
                    {
                        // Signed-in users are checked against their own newest record (ordered by
                        // Id descending, one row); guests are checked against the newest record
                        // from the same IP.
                        dc = AdvisoryCollection.Create().ChildrensByObject(("UserId=" + userId), "Id DESC", 0, 1);
                        if (dc != null && dc.Count > 0)
                        {
                            DateTime startTime = DateTime.Now;
                            DateTime endTime = dc[0].DateTime;
                            endTime = PublicFunction.ParseToDateTime(endTime.ToString(), DateTime.Now);
                            // Rejects while now is earlier than the last submission plus the
                            // interval. For example, last at 10:00 with usertime 5 and now 10:03
                            // gives 10:03 < 10:05, so it alerts and stops.
                            if (startTime.CompareTo(endTime.AddMinutes(userTime)) < 0)
                            {
                                PublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", errUrl); return;
                            }
                        }

                    }
                    else
                    {
                        // Single quotes in the IP are doubled so the value stays inside the quoted
                        // literal of this filter text.
                        dc = AdvisoryCollection.Create().ChildrensByObject(("ClientIp='" + clientIp.Replace("'", "''") + "'"), "Id DESC", 0, 1);
                        if (dc != null && dc.Count > 0)
                        {
                            DateTime startTime = DateTime.Now;
                            DateTime endTime = dc[0].DateTime;
                            endTime = PublicFunction.ParseToDateTime(endTime.ToString(), DateTime.Now);
                            if (startTime.CompareTo(endTime.AddMinutes(ipTime)) < 0)
                            {
                                PublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", errUrl); return;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // A failing lookup is logged and the submission continues without the interval
                    // check.
                    SitePublicFunction.SysError(exp);
                }

            }
            string sendMailStr = string.Empty;
            Dictionary<string, string> labelTab = new Dictionary<string, string>();

            // The login requirement is checked only after the code and interval checks. A guest is
            // sent back to the current path with the configured login message.
            if (openLogin == "true")
            {
                if (userId < 1)//用户未登录
                {
                    PublicFunction.Alert(this._Page, loginAlert, this._Page.Request.ServerVariables["PATH_INFO"].ToString());
                    return;
                }
            }

            // Default mail label for the address. It is replaced by the DisplayName of the
            // name-tagged address text box when that box has a BindField.
            string testAddressStr = "地址";
            //单独处理地址框和checkbox
            HtmlGenericControl submit = _Page.Form.FindControl(_NameTag + "Panel") as HtmlGenericControl;
            // Submit only dispatches here when this panel exists, so it is not null on this path.
            // Only direct children are inspected, matched by exact full type name, so subclasses
            // and nested controls are skipped.
            foreach (System.Web.UI.Control ctrl in submit.Controls)
            {
                //控件类型有可能是CheckBoxList，需要进一步处理
                if (ctrl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_CheckBoxList")
                {

                    CyteNex_CheckBoxList SNode = ((CyteNex_CheckBoxList)ctrl);
                    string cbValue = string.Empty;
                    if (!string.IsNullOrEmpty(SNode.BindField))
                    {
                        foreach (ListItem li in SNode.Items)
                        {
                            if (li.Selected)
                            {
                                // Selected values are joined with commas: items 2 and 5 checked
                                // give "2,5", and none checked stores an empty string.
                                cbValue += (string.IsNullOrEmpty(cbValue) ? li.Value : ("," + li.Value));
                            }
                        }
                        // Every BindField in the panel must be distinct, and none may be Address
                        // when the hidden address field exists, because Dictionary.Add throws on a
                        // repeated key.
                        labelTab.Add(SNode.BindField, cbValue);
                        sendMailStr += SNode.DisplayName + "：" + HttpUtility.HtmlEncode(cbValue) + "<br/>";
                    }
                    continue;
                }


                //控件类型有可能是TextBox，需要进一步处理
                if (ctrl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_TextBox")
                {
                    CyteNex_TextBox STextBox = ((CyteNex_TextBox)ctrl);
                    if (!string.IsNullOrEmpty(STextBox.BindField))
                    {
                        // The address text box contributes only its label; the address value comes
                        // from the hidden field handled after the loop.
                        if (ctrl.ID == _NameTag + "_Address")
                        {
                            testAddressStr = STextBox.DisplayName;
                        }
                        else
                        {
                            labelTab.Add(STextBox.BindField, STextBox.Text);
                            sendMailStr += STextBox.DisplayName + "：" + HttpUtility.HtmlEncode(STextBox.Text) + "<br/>";
                        }
                    }
                    continue;
                }

                //控件类型有可能是DropDownList，需要进一步处理
                if (ctrl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_DropDownList")
                {
                    CyteNex_DropDownList SDropDownList = ((CyteNex_DropDownList)ctrl);
                    if (!string.IsNullOrEmpty(SDropDownList.BindField))
                    {
                        // A selected value of -1 stores the already resolved typeId under this
                        // control's field, and writes the type's name into the mail instead of the
                        // item text.
                        if (SDropDownList.SelectedItem.Value == "-1")
                        {
                            labelTab.Add(SDropDownList.BindField, typeId.ToString());
                            try
                            {
                                AdvisoryType c = AdvisoryType.Create(typeId);
                                if (c != null)
                                {
                                    sendMailStr += SDropDownList.DisplayName + "：" + c.GetPropertyToString("Name") + "<br/>";
                                }
                                // continue skips the typeid parsing below. If AdvisoryType.Create
                                // throws, the error is recorded and the whole submission ends
                                // without an alert.
                                continue;//当通过typeid传值和后台设置了业务类型此处就不代入业务类型的绑定字段取值了
                            }
                            catch (Exception exp) { SitePublicFunction.RecordError(exp); return; }

                        }
                        //以下判断统一解析typeid赋于全局变量
                        if (SDropDownList.BindField.ToLower() == "typeid")
                        {
                            int selTypeid = _Convert.StrToInt(SDropDownList.SelectedValue, -1);
                            if (selTypeid > 0)
                            {
                                typeId = selTypeid;
                            }
                        }
                        else
                        {
                            labelTab.Add(SDropDownList.BindField, SDropDownList.SelectedValue);
                        }

                        // The mail shows the item text, while the record stores the value.
                        sendMailStr += SDropDownList.DisplayName + "：" + HttpUtility.HtmlEncode(SDropDownList.SelectedItem.Text) + "<br/>";
                    }
                    continue;
                }
                //控件类型有可能是CyteNex_RadioList需要进一步处理
                if (ctrl.GetType().ToString() == "SolteVex.Web.UI.WebControls.CyteNex_RadioList")
                {
                    CyteNex_RadioList SRadioList = ((CyteNex_RadioList)ctrl);
                    if (!string.IsNullOrEmpty(SRadioList.BindField))
                    {
                        // Radio lists follow the same typeid rule as drop-downs, but the mail
                        // shows the selected value rather than text.
                        if (SRadioList.BindField.ToLower() == "typeid")
                        {
                            int selTypeid = _Convert.StrToInt(SRadioList.SelectedValue, -1);
                            if (selTypeid > 0)
                            {
                                typeId = selTypeid;
                            }
                        }
                        else
                        {
                            labelTab.Add(SRadioList.BindField, SRadioList.SelectedValue);
                        }

                        sendMailStr += SRadioList.DisplayName + "：" + HttpUtility.HtmlEncode(SRadioList.SelectedValue) + "<br/>";
                    }
                    continue;
                }

            }


            //单独处理地址
            HiddenField hdaddress = _Page.Form.FindControl(_NameTag + "_hdaddress") as HiddenField;
            if (hdaddress != null)
            {
                // Stored under the fixed field name Address and labelled in the mail with the
                // address text box's DisplayName when one was found.
                labelTab.Add("Address", hdaddress.Value);
                sendMailStr += testAddressStr + ":" + HttpUtility.HtmlEncode(hdaddress.Value) + "<br/>";
            }


            Advisory con = Advisory.Create();
            foreach (string fieldName in labelTab.Keys)
            {
                // Each collected string goes through Field.Create(2, fieldName).ConvertData before
                // it is set on the record.
                con.SetProperty(fieldName, Field.Create(2, fieldName).ConvertData(labelTab[fieldName]));
            }

            // These system values are set after the form values, and TypeId receives the final
            // typeId after any panel override.
            con.SetProperty("DateTime", System.DateTime.Now);
            con.SetProperty("UserId", userId);
            con.SetProperty("isShow", isShow);
            con.SetProperty("TypeId", typeId);
            con.SetProperty("ClientIp", clientIp);
            // CurrentVisitDevice indexes this array to pick which flag to set; for example 3 sets
            // IsWeixin to true.
            con.SetProperty(new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[CachePage.CurrentVisitDevice], true);
            if ((openLogin == "true") && (!string.IsNullOrEmpty(loginTable)))
            {
                // When login is required and a column name is configured, the user id is also
                // written to that column.
                con.SetProperty(loginTable, userId);
            }
            IDataContent d = con;

            string errMsg = string.Empty;
            IDataContent r = null;
            try
            {
                // Add signals failure by returning null with errMsg filled in. An exception is
                // logged and shown as the failure alert.
                r = AdvisoryCollection.Create().Add(d, out errMsg);
            }
            catch (Exception exp)
            {
                SitePublicFunction.RecordError(exp);
                SitePublicFunction.Alert(_Page, failAlert);
                return;
            }

            if (r != null)//留言成功
            {
                // Mail is only attempted after a successful save, and a failure to queue it is
                // logged without changing the success alert.
                if (isSendMail == "true")
                {
                    string title = "您好，客户留言信息已发送，请查收！";

                    if (!SendEmail(reSumeNId, typeId, title, sendMailStr, out errMsg))
                    {
                        SitePublicFunction.RecordMsg(errMsg);
                    }
                }

                // Without a target URL the success message is alerted on the page and also
                // recorded; with one, the alert redirects there.
                if (string.IsNullOrEmpty(goToUrl))
                {
                    SitePublicFunction.Alert(_Page, strAlert);
                    SitePublicFunction.RecordMsg(strAlert);
                }
                else
                {
                    SitePublicFunction.Alert(_Page, strAlert, goToUrl);
                }
            }
            else
            {
                SitePublicFunction.RecordMsg(errMsg);
                SitePublicFunction.Alert(_Page, failAlert);
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="reSumeNId">记录Id</param>
        /// <param name="reSumeTypeId">业务类型Id</param>
        /// <param name="title">邮件标题</param>
        /// <param name="content">邮件内容</param>
        /// <param name="erMsg">出错提示</param>
        /// <returns>成功为true失败为false</returns>
        private bool SendEmail(int reSumeNId, int reSumeTypeId, string title, string content, out string erMsg)
        {
            string email = string.Empty;
            erMsg = string.Empty;
            //获取当前业务类型的邮件
            List<AdvisoryReceiveList> rList = AdvisoryReceiveList.Create(reSumeNId, reSumeTypeId);

            if (rList != null && rList.Count > 0)
            {
                // With IsUnifyEmail set on the first entry, only that entry's Email is used.
                // Otherwise all non-empty trimmed Email values are joined by commas: entries A,
                // empty and B give "A,B". A null or empty list leaves the address empty, and the
                // job is still queued.
                bool isUnifyEmail = _Convert.StrToBool(rList[0].IsUnifyEmail.ToString(), false);
                if (isUnifyEmail)
                {
                    email = rList[0].Email.ToString();
                }
                else
                {
                    foreach (AdvisoryReceiveList adrs in rList)
                    {
                        if (!string.IsNullOrEmpty(adrs.Email.ToString().Trim()))
                        {
                            email += string.IsNullOrEmpty(email) ? adrs.Email.ToString().Trim() : ("," + adrs.Email.ToString().Trim());
                        }
                    }
                }
            }

            StringBuilder param = new StringBuilder();
            // The three parts are joined with ### into one job parameter, e.g.
            // "A,B###title###body".
            param.Append(email).Append("###").Append(title).Append("###").Append(content);

            // The result reflects only whether AddThread accepted the job.
            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, param.ToString(), "发送邮件"))
            {
                erMsg = "发送邮件失败";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取上传的图片columnValue
        /// </summary>
        /// <param name="Page">Page控件</param>
        /// <returns>返回uploadcontent表中的columnValue</returns>
        private bool GetFileUploadColumnValue(System.Web.UI.Page Page, ref string fileColumn, ref string fileName)
        {
            HtmlInputFile fileSoure = Page.FindControl(this._NameTag + "_UpFile") as HtmlInputFile;
            // With no upload control this counts as success, and fileColumn and fileName are left
            // unchanged.
            if (fileSoure == null) return true;
            string fileExt = Path.GetExtension(fileSoure.PostedFile.FileName);
            // The file name must end in one of the listed image or archive extensions; matching
            // ignores case.
            string pattern = ".+(.JPEG|.jpeg|.JPG|.jpg|.GIF|.gif|.BMP|.bmp|.PNG|.png|.zip|.ZIP|.rar|.RAR|.7z|.7Z)$";
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
            if (!regex.IsMatch(fileSoure.PostedFile.FileName))
            {
                JavaScript.Alert(Page, "很抱歉！只能上传图片格式的文件或压缩文件！");
                return false;
            }
            // The stored name is a timestamp string, plus a random number from 100000 to 999998,
            // plus the original extension.
            fileName = System.DateTime.Now.ToString("yyyyMMddhhssmm") + new System.Random().Next(100000, 999999).ToString() + fileExt;
            // The target column comes from the control's bindfield attribute.
            fileColumn = fileSoure.Attributes["bindfield"];//获取绑定的字段
            // Server.MapPath resolves this relative path against the current request's directory.
            string TmpFilePath = Page.Server.MapPath("Private/FileImgs/" + fileName);
            try
            {
                fileSoure.PostedFile.SaveAs(TmpFilePath);
            }
            catch (Exception exp)
            {
                // On a save failure both outputs are cleared, so the caller gets no column or name
                // for a file that was not written.
                SitePublicFunction.RecordError(exp); fileName = string.Empty; fileColumn = string.Empty; return false;
            }

            return true;
        }
    }
}
