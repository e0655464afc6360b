/*
 * Edits the four Weibo connection options: account, password, app key and app secret. On first
 * load, BindData reads each option by its id into a text box. On submit every field must be
 * non-empty; they are checked in order, with an alert for the first empty one. The options are
 * then written by key in one UpdateValueByKey call, followed by a success or failure alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business;
using System.Text.RegularExpressions;


public partial class Admin_ServerManagers_WeiboServer : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        EBOption ebOption = new EBOption();
        string info = string.Empty;
        // The same info variable is reused for each read, so only the last call's message is kept.
        string account = ebOption.GetEBOptionValueById((long)SitePublicValue.OptionType.Weibo_Account, out info);
        string password = ebOption.GetEBOptionValueById((long)SitePublicValue.OptionType.Weibo_Password, out info);
        string appKey = ebOption.GetEBOptionValueById((long)SitePublicValue.OptionType.Weibo_AppKey, out info);
        string appSecret = ebOption.GetEBOptionValueById((long)SitePublicValue.OptionType.Weibo_AppSecret, out info);
        this.weiboAccount.Text = account;
        this.weiboPws.Text = password;
        this.weiboAppkey.Text = appKey;
        this.weiboSecret.Text = appSecret;
    }

    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        string account = this.weiboAccount.Text;
        string password = this.weiboPws.Text;
        string appKey = this.weiboAppkey.Text;
        string appSecret = this.weiboSecret.Text;
        if (string.IsNullOrEmpty(account))
        {
            SitePublicFunction.Alert(this.Page, "账户不能为空");
            return;
        }

        if (string.IsNullOrEmpty(password))
        {
            SitePublicFunction.Alert(this.Page, "密码不能为空");
            return;
        }
        if (string.IsNullOrEmpty(appKey))
        {
            SitePublicFunction.Alert(this.Page, "AppKey不能为空");
            return;
        }

        if (string.IsNullOrEmpty(appSecret))
        {
            SitePublicFunction.Alert(this.Page, "AppSecret不能为空");
            return;
        }
        // The array always has four slots; the second is filled only when a new password was
        // typed.
        EBOption.Option[] options = new EBOption.Option[4];
        options[0].key = "Weibo_Account";
        options[0].value = account;
        // Input made wholly of asterisks is treated as unchanged, e.g. "*****" builds \*{5} and
        // matches, so the password slot is left unset.
        if (!Regex.IsMatch(password, "\\*{" + password.Length.ToString() + "}"))
        {
            options[1].key = "Weibo_Password";
            options[1].value = password;
        }
        options[2].key = "Weibo_AppKey";
        options[2].value = appKey;
        options[3].key = "Weibo_AppSecret";
        options[3].value = appSecret;
        EBOption ebOption = new EBOption();
        string info = string.Empty;
        if (ebOption.UpdateValueByKey(options, out info))
        {
            SitePublicFunction.Alert(this.Page, "保存成功");
            return;
        }
        SitePublicFunction.Alert(this.Page, "保存失败");
    }
}
