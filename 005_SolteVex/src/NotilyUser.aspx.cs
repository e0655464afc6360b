/*
 * On the first request, fills the user notification form from two stored options: the SMS text
 * from key 11086 and the email from key 11087, whose value joins title and body with ###. Empty
 * options leave the fields as the markup declares them. Postbacks skip this loading, so posted
 * values are not overwritten.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.IO;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove._Web;
using static Shove._Convert;
using Shove._Security;
using SolteVex.Site.Service;

public class NotilyUser : AdminBasePage
{
    #region 页面控件
    protected MenuNav NaviMenu1;
    protected HtmlGenericControl divTab_Msg;
    protected HtmlGenericControl divTab_Email;
    protected TextBox msgRemark;
    protected HtmlInputText txtEmailTitle;
    protected EIMS_Kindeditor KindEditor1;
    protected HtmlInputButton foundbutton;
    protected HtmlGenericControl content;
    protected HtmlForm form1;
    #endregion

    #region 浏览器对象
    /// <summary>
    /// 声明一个Profile对象。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// 声明一个Application对象。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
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
            string Tab = string.Empty;
            string sMessageContent = Option.Create(11086).Value;
            string sMessageContent_Email_5 = Option.Create(11087).Value;
            if (!string.IsNullOrEmpty(sMessageContent))
            {
                msgRemark.Text = sMessageContent;
                msgRemark.Style.Add("color", "black");
                // Black text and the removal of isempty mark the box as holding real content; both
                // happen only when a message is stored.
                msgRemark.Attributes.Remove("isempty");
            }

            if (!string.IsNullOrEmpty(sMessageContent_Email_5))
            {
                string[] sMessageContentLS = Regex.Split(sMessageContent_Email_5, "###");
                // Exactly two parts are required: a value with no ### or with more than one leaves
                // the title and editor unfilled instead of showing a partial split. Example:
                // "Welcome###<p>Hi</p>" gives title "Welcome" and body "<p>Hi</p>".
                if (sMessageContentLS.Length == 2)
                {
                    txtEmailTitle.Value = sMessageContentLS[0].ToString() == null ? "" : sMessageContentLS[0].ToString();
                    KindEditor1.Value = sMessageContentLS[1].ToString() == null ? "" : sMessageContentLS[1].ToString();
                }
            }
        }
    }
    #endregion
};
