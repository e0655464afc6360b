/*
 * Collects a resume from form controls whose IDs all start with this control's name tag, checks an
 * optional verification code and a per-IP wait between submissions, saves the resume, and can
 * queue a notice email. Run first reads its settings from a postback control's attribute list,
 * found through the submit button. It then reads each optional field, and any field whose control
 * is missing keeps its default. After the checks it fills a Resume, adds it through
 * ResumeCollection and, if notice is on, calls SendEmail, which works out the recipients and hands
 * a "###"-joined text to SitePublicThread. Every exit ends in an alert that shows a message and
 * may move the browser to a link.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 简历提交控件
    /// </summary>
    public class EIMS_C_27_Submit : IControlRun
    {
        /// <summary>
        /// 当前页面对象
        /// </summary>
        private Page _Page;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page">当前页面的实例对象</param>
        /// <param name="version">存储过程版本号</param>
        /// <param name="nameTag">控件名称</param>
        /// <returns></returns>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            // Callers get instances only through this factory because the constructor is
            // protected; version is passed on but never stored.
            return new EIMS_C_27_Submit(page, version, nameTag);
        } 
        /// <summary>
        /// 控件名称
        /// </summary>
        private string _NameTag = string.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page">当前页面的实例对象</param>
        /// <param name="nameTag">控件名</param>
        protected EIMS_C_27_Submit(Page page, int version, string nameTag)
        {
            // Run reads Form, Request, Session and Server from this page, so it must be the page
            // that is handling the postback.
            _Page = page;
            _NameTag = nameTag;
        }

        /// <summary>
        /// 预留的外部接口。
        /// </summary>
        public void Run()
        {
            #region 变量定义区
            string _JobName = "";//职位名称
            string _UserName = "";
            string _Sex = "";
            string _Age = "";
            string _School = "";
            string _Professtional = "";
            string _Education = "";
            string _Work = "";
            string _MySelf = "";
            string _Area = "";
            string _Address = "";
            string _Tel = "";
            string _Email = "";
            bool _isMessage = false;
            bool _isMarry = false;  
            bool _isSelectType = false;
            string _Url = "";
            string _FileUrl = "";
            string _heightId = "";
            string _GraduationTime = "";
            string _NativePlace = "";
            string _EiEducationExperience = "";
            string _WorkIntention = "";
            string _Mobile = "";
            string _PostCode = "";
            string _PresentSalary = "";
            string _ExpectedSalary = "";
            string _hfUrl = "";//图片地址
            // This stays -1 unless attribute index 2 supplies a number, and it is passed to
            // SendEmail as the receiver id.
            int _successInfoId = -1;
            int _SendType = -1;
            // Every error alert sends the browser here; "#" stays unless attribute index 4 gives
            // another link.
            string _linkUrl = "#";

            // A missing or non-numeric jobId query value becomes -1, and only a value above zero
            // later triggers a Job lookup.
            int job_id = _Convert.StrToInt(_Page.Request["jobId"], -1);
            #endregion
            #region 点击事件参数获取
            if (_Page.Form.FindControl(_NameTag + "_Submit") != null)
            {
                // The button itself holds no settings; its AttributeControlID names the separate
                // postback control that holds them.
                CyteNex_Button _btn = _Page.Form.FindControl(_NameTag + "_Submit") as CyteNex_Button;
                string ctrId = _btn.AttributeControlID;
                if (!string.IsNullOrEmpty(ctrId))
                {
                    CyteNex_IsPostBack _IsPostBct = _Page.Form.FindControl(ctrId) as CyteNex_IsPostBack;
                    System.Collections.ArrayList _al = _IsPostBct.AttributeList;
                    // Settings are read by fixed position, so the list must have at least six
                    // items: 0 notice on/off, 1 success link, 2 receiver id, 3 send type, 4 error
                    // link, 5 whether the type comes from the visitor's choice.
                    AttributeItem _item = (AttributeItem)_al[0];
                    // Only the text "true", in any case, turns notice on; any other value leaves
                    // it off.
                    _isMessage = _item.Value.ToString().ToLower() == "true" ? true : false;
                    _item = (AttributeItem)_al[1];
                    _Url = _item.Value.ToString();
                    _item = (AttributeItem)_al[2];
                    _successInfoId = PublicFunction.ParseToInt(_item.Value.ToString(), -1);
                    _item = (AttributeItem)_al[3];
                    _SendType = PublicFunction.ParseToInt(_item.Value.ToString(), -1);
                    _item = (AttributeItem)_al[4];
                    _linkUrl = _item.Value.ToString();
                    _item = (AttributeItem)_al[5];
                    _isSelectType = PublicFunction.ParseToBool(_item.Value.ToString(), false); 
                }
            }
            if (_Page.Form.FindControl(_NameTag + "_Job") != null)
            {
                CyteNex_TextBox ctrJob = _Page.Form.FindControl(_NameTag + "_Job") as CyteNex_TextBox;
                _JobName = ctrJob.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Name") != null)
            {
                CyteNex_TextBox ctrName = _Page.Form.FindControl(_NameTag + "_Name") as CyteNex_TextBox;
                _UserName = ctrName.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Sex") != null)
            {
                RadioButtonList ctrSex = _Page.Form.FindControl(_NameTag + "_Sex") as RadioButtonList;
                // If no radio item is selected, sex stays empty and is later left out of the
                // email.
                _Sex = ctrSex.SelectedItem != null ? ctrSex.SelectedItem.Text.Trim() : "";
            }
            if (_Page.Form.FindControl(_NameTag + "_Age") != null)
            {
                CyteNex_TextBox ctrAge= _Page.Form.FindControl(_NameTag + "_Age") as CyteNex_TextBox;
                _Age = ctrAge.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_School") != null)
            {
                CyteNex_TextBox ctrSchool = _Page.Form.FindControl(_NameTag + "_School") as CyteNex_TextBox;
                _School = ctrSchool.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Professtional") != null)
            {
                CyteNex_TextBox ctrProfesstional = _Page.Form.FindControl(_NameTag + "_Professtional") as CyteNex_TextBox;
                _Professtional = ctrProfesstional.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Education") != null)
            {
                CyteNex_TextBox ctrEducation = _Page.Form.FindControl(_NameTag + "_Education") as CyteNex_TextBox;
                _Education = ctrEducation.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Work") != null)
            {
                CyteNex_TextBox ctrWork = _Page.Form.FindControl(_NameTag + "_Work") as CyteNex_TextBox;
                _Work = ctrWork.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_MySelf") != null)
            {
                CyteNex_TextBox ctrMySelf = _Page.Form.FindControl(_NameTag + "_MySelf") as CyteNex_TextBox;
                _MySelf = ctrMySelf.Text.Trim();
            }
            // Area comes from a hidden field that the page fills, not from a text box, and its
            // value is kept without trimming.
            HiddenField hd_ctrHd = _Page.Form.FindControl(_NameTag + "_hdAreaAddress") as HiddenField;
            if (hd_ctrHd != null)
                _Area = hd_ctrHd.Value;
            if (_Page.Form.FindControl(_NameTag + "_Address") != null)
            {
                CyteNex_TextBox ctrAddress = _Page.Form.FindControl(_NameTag + "_Address") as CyteNex_TextBox;
                // The address is kept exactly as typed; unlike the other text boxes, it is not
                // trimmed.
                _Address = ctrAddress.Text ;
            }
            if (_Page.Form.FindControl(_NameTag + "_Tel") != null)
            {
                CyteNex_TextBox ctrTel = _Page.Form.FindControl(_NameTag + "_Tel") as CyteNex_TextBox;
                _Tel = ctrTel.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Email") != null)
            {
                CyteNex_TextBox ctrEmail = _Page.Form.FindControl(_NameTag + "_Email") as CyteNex_TextBox;
                _Email = ctrEmail.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_File") != null)
            {
                HtmlInputFile ctrFile = _Page.Form.FindControl(_NameTag + "_File") as HtmlInputFile;
                ctrFile.Value.Trim();
            }
            if ( (_Page.Form.FindControl(_NameTag + "_hfFileUrl") != null))
            {
                HtmlInputHidden ctrFileUrl = _Page.Form.FindControl(_NameTag + "_hfFileUrl") as HtmlInputHidden;
                _FileUrl = ctrFileUrl.Value;
            }
            if (_Page.Form.FindControl(_NameTag + "_isMarry") != null)
            {
                DropDownList chk_ctrHd = (DropDownList)_Page.Form.FindControl(_NameTag + "_isMarry");
                // Index 0 means unmarried, and any later selected index counts as married.
                _isMarry = chk_ctrHd.SelectedIndex == 0 ? false : true;
            }
            if (_Page.Form.FindControl(_NameTag + "_Height") != null)
            {
                CyteNex_TextBox ctrHd = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_Height");
                _heightId = ctrHd.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Gradution") != null)
            {
                CyteNex_TextBox ctrGradution = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_Gradution");
                _GraduationTime = ctrGradution.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_NativePlace") != null)
            {
                CyteNex_TextBox ctrNativePlace = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_NativePlace");
                _NativePlace = ctrNativePlace.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_EduEx") != null)
            {
                CyteNex_TextBox ctrEduEx = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_EduEx");
                _EiEducationExperience = ctrEduEx.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_WorkIntention") != null)
            {
                CyteNex_TextBox ctrWorkIntention = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_WorkIntention");
                _WorkIntention = ctrWorkIntention.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_Mobile") != null)
            {
                CyteNex_TextBox ctrMobile = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_Mobile");
                _Mobile= ctrMobile.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_PostCode") != null)
            {
                CyteNex_TextBox ctrPostCode = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_PostCode");
                _PostCode = ctrPostCode.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_PresentSalary") != null)
            {
                CyteNex_TextBox ctrPresentSalary = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_PresentSalary");
                _PresentSalary = ctrPresentSalary.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_ExpectedSalary") != null)
            {
                CyteNex_TextBox ctrExpectedSalary = (CyteNex_TextBox)_Page.Form.FindControl(_NameTag + "_ExpectedSalary");
                _ExpectedSalary = ctrExpectedSalary.Text.Trim();
            }
            if (_Page.Form.FindControl(_NameTag + "_hImgUrl") != null)//图片上传
            {
                HtmlInputHidden ctrImgUrl = (HtmlInputHidden)_Page.Form.FindControl(_NameTag + "_hImgUrl");
                _hfUrl = ctrImgUrl.Value;
            }

            // The same IP is used for the wait check below and is stored in the resume's ClientIp,
            // which is what the next check will match against.
            string ipAddress = PublicFunction.GetRealIP();
            #region 验证验证码
            // Both the code check and the wait check run only when the _CHK row exists; without
            // that row, any submission goes straight to saving.
            if (_Page.Form.FindControl(_NameTag + "_CHK") != null)
            {
                HtmlTableRow _HtmlParent = _Page.Form.FindControl(_NameTag + "_CHK") as HtmlTableRow;
                // 是否需要验证码验证-等同显示CHK
                int isYzm = PublicFunction.ParseToInt((string.IsNullOrEmpty(_HtmlParent.Attributes["check"]) ? "0" : _HtmlParent.Attributes["check"].ToString()), 0);
                // The code text box must exist whenever the _CHK row exists, because its Text is
                // read without a null check when the check is on.
                TextBox _Code = _Page.Form.FindControl(_NameTag + "_CheckCodeTxt") as TextBox;

                // Spaces are removed from the session code but only trimmed from the input, so a
                // stored "AB 12" matches a typed "AB12".
                string _CheckCode = Convert.ToString(_Page.Session["MyValidateCode"]);

                // The code is enforced only when the row's check attribute parses to 1; a missing
                // or other value skips it.
                if (isYzm == 1 && _Code.Text.Trim() != _CheckCode.Replace(" ", ""))
                {
                    PublicFunction.Alert(_Page, "验证码不正确！", _linkUrl);
                    return;
                }
                // 提交时间
                int sendTime = PublicFunction.ParseToInt((string.IsNullOrEmpty(_HtmlParent.Attributes["iptime"]) ? "0" : _HtmlParent.Attributes["iptime"].ToString()), 0);
                int userTime = PublicFunction.ParseToInt((string.IsNullOrEmpty(_HtmlParent.Attributes["usertime"]) ? "0" : _HtmlParent.Attributes["usertime"].ToString()), 0);

                // 取出相关终端的简历咨询数据
                List<IDataContent> myCltList = DataCollectionFactory.CreateByTable("T_Resumes").CreateContentCollection().ChildrensByObject("ClientIp='" + (ipAddress ?? string.Empty).Replace("'", "''") + "'", "Id DESC", 0, 1);
                if (myCltList != null && myCltList.Count > 0)
                {
                    DateTime now = DateTime.Now;
                    DateTime lastDate = myCltList[0].DateTime;
                    // The stored time is turned into text and parsed back, and the current time is
                    // used if it cannot be parsed.
                    lastDate = PublicFunction.ParseToDateTime(lastDate.ToString(), DateTime.Now);

                    // The submission is refused while now is earlier than the last time plus
                    // iptime minutes. With iptime 5 and a last submission at 10:00, 10:03 is
                    // refused and 10:05 is accepted; a missing iptime gives 0, so only a last time
                    // in the future blocks.
                    if (now.CompareTo(lastDate.AddMinutes(sendTime)) < 0)
                    {
                        PublicFunction.Alert(_Page, "提交过于频繁，请稍后再提交！", _linkUrl);
                        return;
                    }
                }

            }
            #endregion
            #endregion

            #region  简历发送类型ID
            // When the type is chosen by the visitor, the hidden field holds comma-separated ids
            // and the last non-empty one wins: "3,17," gives 17, and text that cannot be parsed
            // gives -1. A missing or empty field keeps the value from attribute index 3.
            if (_isSelectType)
            {
                HtmlInputHidden ctrType = _Page.Form.FindControl(_NameTag + "_hdType") as HtmlInputHidden;
                if (ctrType!=null)
                {
                    string[] _temp = ctrType.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (_temp.Length > 0)
                        _SendType = PublicFunction.ParseToInt(_temp[_temp.Length - 1], -1);                    
                }
            }
            #endregion

            #region 提交操作
            try
            {
                // With a valid jobId, the job's stored name replaces whatever was typed into the
                // job box, and an unknown id clears the name.
                if (job_id > 0)
                {
                    Job _job = Job.Create(job_id);
                    if (_job == null)
                    {
                        _JobName = string.Empty;
                    }
                    else
                    {
                        _JobName = _job.Name.ToString();
                    }
                }
                Resume _resume = Resume.Create();
                #region 初始化添加的属性
                _resume.SetProperty("DateTime", DateTime.Now);
                // The JobId property gets the job name text, not the numeric id.
                _resume.SetProperty("JobId", _JobName);
                _resume.SetProperty("Name", _UserName);
                _resume.SetProperty("Sex", _Sex);
                _resume.SetProperty("isMarry", _isMarry);
                // An age or height that is not numeric is stored as 0.
                _resume.SetProperty("Age", _Convert.StrToInt(_Age, 0));
                _resume.SetProperty("Height", _Convert.StrToInt(_heightId, 0));

                _resume.SetProperty("School", _School);//毕业院校
                _resume.SetProperty("Education", _Education);
                _resume.SetProperty("Professional", _Professtional);//专业
                _resume.SetProperty("Gradution", _GraduationTime);
                _resume.SetProperty("NativePlace", _NativePlace);
                _resume.SetProperty("EduEx", _EiEducationExperience);
                _resume.SetProperty("WorkEx", _Work);
                _resume.SetProperty("SelfEvaluation", _MySelf);
                _resume.SetProperty("WorkIntention", _WorkIntention);
                _resume.SetProperty("Telephone", _Tel);
                _resume.SetProperty("Mobile", _Mobile);
                _resume.SetProperty("Email", _Email);
                _resume.SetProperty("Address", _Address);
                _resume.SetProperty("Area", _Area);
                _resume.SetProperty("PostCode", _PostCode);
                _resume.SetProperty("PictureUrl", _hfUrl);
                _resume.SetProperty("PresentSalary", _PresentSalary);
                _resume.SetProperty("ExpectedSalary", _ExpectedSalary);
                _resume.SetProperty("FileUrl", _FileUrl);
                _resume.SetProperty("TypeId", _SendType);
                _resume.SetProperty("ClientIp", ipAddress);

                // CurrentVisitDevice indexes this array, so values 1 to 4 set IsPc, IsMobile,
                // IsWeixin or IsApp to true respectively.
                _resume.SetProperty(new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[CachePage.CurrentVisitDevice], true);

                #endregion
                string _Message = string.Empty;
                // Add returns null when it refuses the resume and puts the reason in _Message,
                // which is shown to the visitor.
                IDataContent _content = ResumeCollection.Create().Add(_resume, out _Message);
                if (_content == null)
                {
                    PublicFunction.Alert(_Page, _Message, _linkUrl);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the job lookup, the property setting or the save is logged
                // and shown only as a general failure; no email is sent and no success alert
                // appears.
                SitePublicFunction.RecordError(ex);
                PublicFunction.Alert(_Page, "提交失败，请稍后再试！", _linkUrl);
                return;
            }
            #endregion

            //如果开启提醒功能则给对应的邮箱发送邮件
            if (_isMessage)
            {
                //提醒功能
                string strEmailTitle = "您好，用户简历信息已发送，请查收！";
                // The body is HTML joined with br tags, so every value from the visitor is
                // HTML-encoded and stays plain text in the mail.
                string strEmailBody = "应聘职位：" + _Page.Server.HtmlEncode(_JobName) + "<br/>"
                    + "姓名：" + _Page.Server.HtmlEncode(_UserName) + "<br/>";
                // Sex, work history and self-introduction appear only when non-empty, while the
                // other lines always appear, even when blank.
                if (_Sex != "")
                {
                    strEmailBody += "性别：" + _Page.Server.HtmlEncode(_Sex) + "<br/>";
                }
                strEmailBody += "毕业院校：" + _Page.Server.HtmlEncode(_School) + "<br/>"
                    + "所学专业：" + _Page.Server.HtmlEncode(_Professtional) + "<br/>"
                    + "最高学历：" + _Page.Server.HtmlEncode(_Education) + "<br/>";
                if (_Work != "")
                {
                    strEmailBody += "工作经历：" + _Page.Server.HtmlEncode(_Work) + "<br/>";
                }
                if (_MySelf != "")
                {
                    strEmailBody += "自我介绍：" + _Page.Server.HtmlEncode(_MySelf) + "<br/>";
                }
                strEmailBody += "联系地址：" + _Page.Server.HtmlEncode(_Address) + "<br/>"
                    + "联系电话：" + _Page.Server.HtmlEncode(_Tel) + "<br/>"
                    + "邮件地址：" + _Page.Server.HtmlEncode(_Email) + "<br/>";
                   
                string reMsg = string.Empty;
                #region 发送邮件
                // The resume is already saved at this point, so a failed queue shows only reMsg,
                // with no link, and skips the success alert.
                if (!SendEmail(_successInfoId, _SendType, strEmailTitle, strEmailBody, out reMsg))
                {
                    SitePublicFunction.Alert(_Page, reMsg);
                    return;
                }
                #endregion
            }

            // On success, the browser moves to attribute index 1's link when one is set; otherwise
            // only the message is shown.
            if (_Url != "")
            {
                PublicFunction.Alert(_Page, "提交成功!", _Url);
                return;
            }
            else
            {
                PublicFunction.Alert(_Page, "提交成功!");
                return;
            }
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="reSumeNId">简历接收的企业ID</param>
        /// <param name="reSumeTypeId">简历接收的分类ID</param>
        /// <param name="title">标题</param>
        /// <param name="content">内容</param>
        /// <param name="erMsg">消息</param>
        /// <returns></returns>
        private bool SendEmail(int reSumeNId, int reSumeTypeId, string title, string content,out string erMsg)
        {
            string mail = string.Empty;
            erMsg = string.Empty;
            // Receivers are looked up by the receiver id from attribute index 2 and the send type
            // resolved in Run.
            List<AdvisoryReceiveList> _dt = AdvisoryReceiveList.Create(reSumeNId, reSumeTypeId);
            if (_dt != null && _dt.Count > 0)
            {
                // The first row's IsUnifyEmail decides the mode: when true, only that row's Email
                // is used; when false, every row's non-blank email is used.
                bool IsUnifyEmail = _Convert.StrToBool(_dt[0].IsUnifyEmail.ToString(), false);
                if (IsUnifyEmail)
                {
                    mail = _dt[0].Email.ToString();
                }
                else
                {
                    foreach (AdvisoryReceiveList _adr in _dt)
                    {
                        if (string.IsNullOrEmpty(_adr.Email.ToString().Trim()))
                        {
                            continue;
                        }
                        // Addresses are joined with commas and blank ones are skipped, so rows A,
                        // blank, B give "A,B".
                        mail += string.IsNullOrEmpty(mail) ? _adr.Email.ToString().Trim() : "," + _adr.Email.ToString().Trim();
                    }
                }
            }

            if (string.IsNullOrEmpty(mail))
            {
                mail = "";
            }
            System.Text.StringBuilder strDetail = new System.Text.StringBuilder();
            // The task text is three parts in order, recipients, title and body, with "###"
            // between them; when no receiver is found, the recipient part is empty.
            strDetail.Append(mail).Append("###").Append(title).Append("###").Append(content);
            // True means only that AddThread accepted the email task; false becomes the "发送邮件失败"
            // message that Run shows.
            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, strDetail.ToString(), "发送邮件"))
            {
                erMsg="发送邮件失败";
                return false;
            }
            return true;
        }
    }
}
