/*
 * Backs an admin dialog that edits, for one navigate (nId) and one type (Id), the system-level
 * AdvisoryReceiveList record. That record holds the IP and user time limits, the review,
 * unified-email and SMS switches, and the email address and mobile number. When the cloud
 * content-check service is on, the dialog also edits the type's audit browse page. Page_Load
 * requires the option and nId query values; on first load BindData reads the system record,
 * creating it with defaults if none exists, and BindGridView lists the non-system records for the
 * same navigate and type. okBtn_Click writes the form back into that record by add or update, then
 * updates the type data and tells the parent dialog the outcome.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Service.Base;
using DataHelper;

public partial class Edit_BaseConfig : AdminBasePage
{

    /// <summary>
    /// 导航数据类型
    /// </summary>
    public string NavegateType = "";

    /// <summary>
    /// 导航ID
    /// </summary>
    public string NavigateID = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Each missing parameter only alerts and returns, so neither the form nor the grid is
        // bound.
        if (HttpContext.Current.Request["option"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数option");
            return;
        }
        if (HttpContext.Current.Request["nId"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数nId");
            return;
        }
        // nId was checked above, so NavigateID always gets the request value here.
        NavigateID = HttpContext.Current.Request["nId"] == null ? string.Empty : HttpContext.Current.Request["nId"];
        if (!IsPostBack)
        {
            InitPageControl();
            BindGridView();
        }
    }

    /// <summary>
    /// 初始化tab页面控件
    /// </summary>
    private void InitPageControl()
    {
        string title = "";

        // The title parameter is optional; without it the page title is empty.
        if (HttpContext.Current.Request["title"] != null)
        {
            title = HttpContext.Current.Request["title"];
        }

        this.Page.Header.Title = title; //页面标题
        //初始化页面数据
        BindData();
    }

    public long Id;//防止使用viewstate
    private void BindData()
    {
        long nId = Shove._Convert.StrToLong(Request["nId"], -1);//导航ID
        long typeId = Shove._Convert.StrToLong(Request["Id"], -1);//类型Id 

        Id = typeId;
        string msg = string.Empty;

        SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
        NavegateType = nav.DataType;//数据类型

        // Among the records for this navigate and type, only the one flagged IsSystem holds the
        // dialog's settings.
        var single = AdvisoryReceiveList.Create(nav.ID, typeId).Find(item => item.IsSystem);

        int IPTime = 0;
        int UserTime = 0;
        bool IsChk = false;
        bool IsUnifyEmail = true;
        bool IsSMS = false;
        string Email = string.Empty;
        string Mobile = string.Empty;

        // The first visit stores a system record with defaults: no time limits (0), no review,
        // unified email on, SMS off, empty address and mobile.
        if (single == null || single.ID <= 0)
        {
            single = AdvisoryReceiveList.Create();
            single.NavigateId = nav.ID;
            single.TypeId = typeId;
            single.Email = Email;
            single.Mobile = Mobile;
            single.IsChk = IsChk;
            single.IPTime = IPTime;
            single.UserTime = UserTime;
            single.IsUnifyEmail = IsUnifyEmail;
            single.IsSMS = IsSMS;
            single.IsSystem = true;
            // If the add fails, the error is logged and none of the controls below are set.
            if (single.Add(out msg) <= 0)
            {
                SitePublicFunction.SysError(new Exception(msg));
                return;
            }
        }
        else
        {
            IPTime = single.IPTime;
            UserTime = single.UserTime;
            IsChk = single.IsChk;
            IsUnifyEmail = single.IsUnifyEmail;
            IsSMS = single.IsSMS;
            Email = single.Email;
            Mobile = single.Mobile;
        }


        allemail.Text = Email;
        smsmobile.Text = Mobile;

        //IP
        foreach (Control c in ip.Controls)
        {
            // Each radio's SkinID holds its numeric value as text; with IPTime 30 the radio whose
            // SkinID is "30" is checked, and none is checked if no SkinID matches.
            if (c.GetType().ToString().Equals("System.Web.UI.WebControls.RadioButton"))
            {
                RadioButton rd = (RadioButton)c;
                if (rd.SkinID == IPTime.ToString())
                {
                    rd.Checked = true;
                }
            }
        }

        //user
        foreach (Control c in user.Controls)
        {
            if (c.GetType().ToString().Equals("System.Web.UI.WebControls.RadioButton"))
            {
                RadioButton rd = (RadioButton)c;
                if (rd.SkinID == UserTime.ToString())
                {
                    rd.Checked = true;
                }
            }
        }

        //开启审核
        if (IsChk)
        {
            chk.Checked = true;
        }
        else
        {
            chk.Checked = false;
        }

        //统一邮箱列表
        if (IsUnifyEmail)
        {
            // Only one of the two email sections is shown: the shared list or the per-record
            // settings.
            RadioButton9.Checked = true;
            simleset.Style.Add(HtmlTextWriterStyle.Display, "none");
        }
        else
        {
            RadioButton10.Checked = true;
            allset.Style.Add(HtmlTextWriterStyle.Display, "none");
        }

        //开启短信
        if (IsSMS)
        {
            chkSMS.Checked = true;
        }
        else
        {
            chkSMS.Checked = false;
            // With SMS off the mobile box loses its border.
            smsmobile.Style.Add(HtmlTextWriterStyle.BorderStyle, "none");
        }

        /***开启审核浏览页面的***/
        if (DataListFunction.CloudService.IsOpenContentCheck)
        {
            // Each user-created page becomes a choice, with the dictionary key as text and value
            // as value.
            Dictionary<string, string> list = EIMS3_BPublicFunction.GetUserCreatePage();
            foreach (var item in list)
            {
                choosePage.Items.Add(new ListItem(item.Key, item.Value));
            }

            // The review flag and audit page are stored on the type data of this navigate, not on
            // the advisory record.
            var idata = nav.CreateType(typeId);
            openContentCheck.Checked = idata.GetPropertyToBool("IsOpenChecked");
            choosePage.Text = idata.GetPropertyToString("AuditBrowsePage");
        }
        else
        {
            divContentCheck.Visible = false;
        }
    }


    /// <summary>
    /// 绑定邮件列表
    /// </summary>
    private void BindGridView()
    {
        long nId = Shove._Convert.StrToLong(Request["nId"], -1);//导航ID
        long typeId = Shove._Convert.StrToLong(Request["id"], -1);//类型Id
        // Lists only the non-system records of this navigate and type; the system record is edited
        // by the form above.
        string sql = "NavigateId=" + nId + " and not isSystem and TypeId=" + typeId + ""; //系统级剔除
        var alist = SolteVex.Site.Business.Navigate.Others.AdvisoryReceiveList.QueryByObject(sql, string.Empty, 0, 0);

        this.GridView1.DataSource = alist;
        this.GridView1.DataBind();
    }

    protected void okBtn_Click(object sender, EventArgs e)
    {
        // When review browsing is turned on, a page must be chosen; index 0 counts as no choice.
        if (DataListFunction.CloudService.IsOpenContentCheck && openContentCheck.Checked && choosePage.SelectedIndex <= 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请选择审核浏览页面");
            return;
        }

        long nId = Shove._Convert.StrToLong(Request["nId"], -1);//导航ID
        long typeId = Shove._Convert.StrToLong(Request["Id"].ToString(), -1);//类型Id

        // A group with no checked radio yields an empty string, which parses to 0.
        int IPTime = SolteVex.Web.UI.WebControls.PublicFunction.ParseToInt(getRadioValue(ip), 0);
        int UserTime = SolteVex.Web.UI.WebControls.PublicFunction.ParseToInt(getRadioValue(user), 0);
        bool IsChk = chk.Checked;
        bool IsUnifyEmail = RadioButton9.Checked;
        bool IsSMS = chkSMS.Checked;
        string Email = allemail.Text;
        string Mobile = smsmobile.Text = smsmobile.Text;

        SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
        string msg = string.Empty;
        try
        {
            //业务审核处理
            var single = AdvisoryReceiveList.Create(nav.ID, typeId).Find(item => item.IsSystem);
            // Writes into the existing system record, or into a new one when none exists or its ID
            // is not positive; ID below 1 then selects Add over Update.
            if (single == null || single.ID <= 0)
                single = AdvisoryReceiveList.Create();
            single.NavigateId = nav.ID;
            single.TypeId = typeId;
            single.Email = Email;
            single.Mobile = Mobile;
            single.IsChk = IsChk;
            single.IPTime = IPTime;
            single.UserTime = UserTime;
            single.IsUnifyEmail = IsUnifyEmail;
            single.IsSMS = IsSMS;
            single.IsSystem = true;
            if (single.ID < 1)
                single.Add(out msg);
            else
                single.Update(out msg);

            //是否开启审核浏览页
            var idata = nav.CreateType(typeId);
            // The audit page is stored only when both the service and the checkbox are on;
            // otherwise the flag is cleared and the page emptied.
            if (DataListFunction.CloudService.IsOpenContentCheck && openContentCheck.Checked)
            {
                idata.SetProperty("IsOpenChecked", true);
                idata.SetProperty("AuditBrowsePage", choosePage.SelectedValue);
            }
            else
            {
                idata.SetProperty("IsOpenChecked", false);
                idata.SetProperty("AuditBrowsePage", string.Empty);
            }

            // Only the result of the type-data update decides which message the parent dialog
            // shows.
            if (!idata.Update(out msg))
            {
                Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('保存失败', 'false', 'false');</script>");
            }
            else
            {
                Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('保存成功', 'true', 'true');</script>");
            }
        }
        catch (Exception error)
        {
            // An exception is logged and no script is written, so the parent dialog is not
            // completed.
            SitePublicFunction.SysError(error);
        }
    }

    //循环各控件的RadioButton
    private string getRadioValue(HtmlGenericControl Control)
    {
        string result = "";

        // Only direct children are scanned and matched by exact type name; if several radios are
        // checked, the last one's SkinID wins.
        foreach (Control c in Control.Controls)
        {
            if (c.GetType().ToString().Equals("System.Web.UI.WebControls.RadioButton"))
            {
                RadioButton rd = (RadioButton)c;
                if (rd.Checked)
                {
                    result = rd.SkinID;
                }
            }
        }
        return result;
    }
}
