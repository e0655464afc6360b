/*
 * Edits the credentials of one third-party login provider inside a dialog. The type query
 * parameter picks Alipay, QQ or Weibo, and with it four option keys: the enable flag, user, PID
 * and key. DataBind loads the three text values on the first request. lbSubmit_Click saves them
 * together with the enable flag, then writes a script that reports the result to the parent
 * window's JqueryDialog. A type that matches none of the three shows an alert and does nothing
 * else.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static Shove._Convert;
using SolteVex.Site.Service;

public class SharableLoginSet : System.Web.UI.Page
{
    /// <summary>
    /// Evaluated when the page object is built for each request; a missing type reads as an empty
    /// string and, like any non-numeric text, becomes 0.
    /// </summary>
    private int type = Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["type"] ?? string.Empty, 0);

    /// <summary>
    /// Set by the type branch on every request, because each request builds a new page and these
    /// fields start at 0 again; that is why lbSubmit_Click repeats the selection.
    /// </summary>
    private long optIsInvoke = 0;
    private long optUser = 0;
    private long optPID = 0;
    private long optKey = 0;

    protected TextBox user;
    protected TextBox PID;
    protected TextBox Key;
    protected HtmlGenericControl spUser;
    protected HtmlGenericControl spCompany;
    protected LinkButton lbSubmit;
    protected HtmlForm form1;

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

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Calls the private DataBind below, which hides the inherited Control.DataBind.
            DataBind();
        }
    }

    private void DataBind()
    {
        if (type == (int)SharableLoginType.alipay)
        {
            optIsInvoke = 11185;
            optUser = 11186;
            optPID = 11187;
            optKey = 11188;
        }
        else if (type == (int)SharableLoginType.qq)
        {
            optIsInvoke = 11189;
            optUser = 11190;
            optPID = 11191;
            optKey = 11192;
            // Only QQ and Weibo relabel spUser and spCompany; for Alipay the labels keep their
            // markup text.
            spUser.InnerText = "QQ";
            spCompany.InnerText = "腾讯";
        }
        else if (type == (int)SharableLoginType.weibo)
        {
            optIsInvoke = 11193;
            optUser = 11194;
            optPID = 11195;
            optKey = 11196;
            spUser.InnerText = "微博";
            spCompany.InnerText = "新浪公司";
        }
        else
        {
            // An unknown type alerts and returns before the text boxes are filled, so they stay
            // empty.
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "无效的参数！");
            return;
        }

        user.Text = Option.GetString(optUser);
        PID.Text = Option.GetString(optPID);
        Key.Text = Option.GetString(optKey);
    }

    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        #region 判断为哪个工具
        if (type == (int)SharableLoginType.alipay)
        {
            optIsInvoke = 11185;
            optUser = 11186;
            optPID = 11187;
            optKey = 11188;
        }
        else if (type == (int)SharableLoginType.qq)
        {
            optIsInvoke = 11189;
            optUser = 11190;
            optPID = 11191;
            optKey = 11192;

        }
        else if (type == (int)SharableLoginType.weibo)
        {
            optIsInvoke = 11193;
            optUser = 11194;
            optPID = 11195;
            optKey = 11196;

        }
        else
        {
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "无效的参数！");
            return;
        }
        #endregion

        #region 保存
        Dictionary<int, string> oMedifyOptionID = new Dictionary<int, string>();
        // The enable flag is always saved as "True", so saving credentials also switches the
        // provider on. The long keys pass through text back to int, e.g. 11185 → "11185" → 11185.
        oMedifyOptionID.Add(Shove._Convert.StrToInt(optIsInvoke.ToString(), 0), "True");
        oMedifyOptionID.Add(Shove._Convert.StrToInt(optUser.ToString(), 0), this.user.Text);
        oMedifyOptionID.Add(Shove._Convert.StrToInt(optPID.ToString(), 0), this.PID.Text);
        oMedifyOptionID.Add(Shove._Convert.StrToInt(optKey.ToString(), 0), this.Key.Text);

        string sErrorMessage = string.Empty;
        if (!Option.Update(oMedifyOptionID, out sErrorMessage))
        {
            // The failure text is generic; sErrorMessage from Option.Update is not shown.
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('保存失败', 'true', 'true');</script>");
            return;
        }
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('保存成功', 'true', 'true');</script>");
        #endregion
    }
}
