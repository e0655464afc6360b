/*
 * Loads the stored order notification templates into the settings form on the first request. Five
 * SMS texts and five email texts are read from Option by numeric key. Each non-empty value checks
 * its box and fills its field, while an empty value leaves that row unchecked as the markup sets
 * it. Email values hold the title and the body in one string joined by ###, which is split apart
 * here before filling the title input and the editor.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static Shove._Convert;
using Shove._Web;
using SolteVex.Site.Business;
using Shove._Security;
using System.IO;
using System.Text.RegularExpressions;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public class NotilyOrder1 : AdminBasePage
{
    #region 页面控件
    protected MenuNav NaviMenu1;
    protected CheckBox chkMsgPayment;
    protected CheckBox chkMsgAlready;
    protected CheckBox chkMsgDespatch;
    protected CheckBox chkMsgConfirm;
    protected CheckBox chkMsgFinish;
    protected TextBox contMsgPayment;
    protected TextBox contMsgAlready;
    protected TextBox contMsgDespatch;
    protected TextBox contMsgConfirm;
    protected TextBox contMsgFinish;
    protected CheckBox chkEmailPayment;
    protected CheckBox chkEmailAlready;
    protected CheckBox chkEmailDespatch;
    protected CheckBox chkEmailConfirm;
    protected CheckBox chkEmailFinish;
    protected HtmlInputText titleEmailPayment;
    protected EIMS_Kindeditor KindEditor1;
    protected HtmlInputText titleEmailAlready;
    protected EIMS_Kindeditor KindEditor9;
    protected HtmlInputText titleEmailDespatch;
    protected EIMS_Kindeditor KindEditor2;
    protected HtmlInputText titleEmailConfirm;
    protected EIMS_Kindeditor KindEditor3;
    protected HtmlInputText titleEmailFinish;
    protected EIMS_Kindeditor KindEditor4;
    protected HtmlGenericControl content;
    protected HiddenField HiddenTab;
    protected HtmlForm form1;
    #endregion

    #region 浏览器对象

    /// <summary>
    /// 声明一个Profile对象。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// 声明一个Application对象。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion
    

    #region 页面加载时执行函数
    /// <summary>
    /// 页面加载时执行函数。
    /// </summary>
    /// <param name="sender">引发事件的对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // This calls the private DataBind below, which hides the inherited Control.DataBind,
            // so no data-binding expressions are evaluated by it.
            DataBind();
        }
    }

    private void DataBind()
    {
        string sTabActive = string.Empty;

        EBOption oOption = new EBOption();
        string sMessageContent_SMS_2 = string.Empty;
        string sMessageContent_SMS_3 = string.Empty;
        string sMessageContent_SMS_4 = string.Empty;
        string sMessageContent_SMS_5 = string.Empty;
        string sMessageContent_SMS_7 = string.Empty;

        // Keys map to rows as follows: 11088 payment, 11089 despatch, 11090 confirm, 11091 finish,
        // and 11176 the Already row, whose variable carries the suffix 7.
        sMessageContent_SMS_2 = Option.Create(11088).Value;
        sMessageContent_SMS_3 = Option.Create(11089).Value;
        sMessageContent_SMS_4 = Option.Create(11090).Value;
        sMessageContent_SMS_5 = Option.Create(11091).Value;
        sMessageContent_SMS_7 = Option.Create(11176).Value;

        // A null or empty option counts as not configured and leaves the row untouched.
        if (!string.IsNullOrEmpty(sMessageContent_SMS_2))
        {
            chkMsgPayment.Checked = true;
            contMsgPayment.Text = sMessageContent_SMS_2;
            // Only a stored message switches the box to black text and removes its isempty
            // attribute; an empty option leaves the box with the attributes its markup gives it.
            contMsgPayment.Style.Add("color", "black");
            contMsgPayment.Attributes.Remove("isempty");
        }

        if (!string.IsNullOrEmpty(sMessageContent_SMS_3))
        {
            chkMsgDespatch.Checked = true;
            contMsgDespatch.Text = sMessageContent_SMS_3;
            contMsgDespatch.Style.Add("color", "black");
            contMsgDespatch.Attributes.Remove("isempty");
        }
        if (!string.IsNullOrEmpty(sMessageContent_SMS_4))
        {
            chkMsgConfirm.Checked = true;
            contMsgConfirm.Text = sMessageContent_SMS_4;
            contMsgConfirm.Style.Add("color", "black");
            contMsgConfirm.Attributes.Remove("isempty");
        }
        if (!string.IsNullOrEmpty(sMessageContent_SMS_5))
        {
            chkMsgFinish.Checked = true;
            contMsgFinish.Text = sMessageContent_SMS_5;
            contMsgFinish.Style.Add("color", "black");
            contMsgFinish.Attributes.Remove("isempty");
        }

        // The suffix-7 message fills the Already controls, which are declared second among the SMS
        // controls but are read last.
        if (!string.IsNullOrEmpty(sMessageContent_SMS_7))
        {
            chkMsgAlready.Checked = true;
            contMsgAlready.Text = sMessageContent_SMS_7;
            contMsgAlready.Style.Add("color", "black");
            contMsgAlready.Attributes.Remove("isempty");
        }

        string sMessageContent_EMail_2 = string.Empty;
        string sMessageContent_EMail_3 = string.Empty;
        string sMessageContent_EMail_4 = string.Empty;
        string sMessageContent_EMail_5 = string.Empty;
        string sMessageContent_EMail_7 = string.Empty;

        // Email keys follow the same order: 11092 payment, 11093 despatch, 11094 confirm, 11095
        // finish, 11175 Already.
        sMessageContent_EMail_2 = Option.Create(11092).Value;
        sMessageContent_EMail_3 = Option.Create(11093).Value;
        sMessageContent_EMail_4 = Option.Create(11094).Value;
        sMessageContent_EMail_5 = Option.Create(11095).Value;
        sMessageContent_EMail_7 = Option.Create(11175).Value;

        // Unlike the SMS rows, email rows change no style or attribute; only the checkbox, title
        // and editor are set.
        if (!string.IsNullOrEmpty(sMessageContent_EMail_2))
        {
            chkEmailPayment.Checked = true;
            // "###" has no regex metacharacters, so Regex.Split cuts at each literal ###. Example:
            // "Paid###<p>Thanks</p>" gives title "Paid" and body "<p>Thanks</p>". The stored value
            // must contain the separator, since part 1 is read without a length check. Text after
            // a second ### is not shown.
            string[] sMessageContentLs_2 = Regex.Split(sMessageContent_EMail_2, "###");
            titleEmailPayment.Value = sMessageContentLs_2[0].ToString();
            KindEditor1.Value = sMessageContentLs_2[1].ToString();
        }

        if (!string.IsNullOrEmpty(sMessageContent_EMail_3))
        {
            chkEmailDespatch.Checked = true;
            string[] sMessageContentLs_3 = Regex.Split(sMessageContent_EMail_3, "###");
            titleEmailDespatch.Value = sMessageContentLs_3[0].ToString();
            // Editors are not numbered in row order: KindEditor2 holds the despatch body, and
            // KindEditor9 below holds the body of the suffix-7 Already email.
            KindEditor2.Value = sMessageContentLs_3[1].ToString();
        }

        if (!string.IsNullOrEmpty(sMessageContent_EMail_4))
        {
            chkEmailConfirm.Checked = true;
            string[] sMessageContentLs_4 = Regex.Split(sMessageContent_EMail_4, "###");
            titleEmailConfirm.Value = sMessageContentLs_4[0].ToString();
            KindEditor3.Value = sMessageContentLs_4[1].ToString();
        }

        if (!string.IsNullOrEmpty(sMessageContent_EMail_5))
        {
            chkEmailFinish.Checked = true;
            string[] sMessageContentLs_5 = Regex.Split(sMessageContent_EMail_5, "###");
            titleEmailFinish.Value = sMessageContentLs_5[0].ToString();
            KindEditor4.Value = sMessageContentLs_5[1].ToString();
        }

        if (!string.IsNullOrEmpty(sMessageContent_EMail_7))
        {
            chkEmailAlready.Checked = true;
            string[] sMessageContentLs_7 = Regex.Split(sMessageContent_EMail_7, "###");
            titleEmailAlready.Value = sMessageContentLs_7[0].ToString();
            KindEditor9.Value = sMessageContentLs_7[1].ToString();
        }
    }

    #endregion
};
