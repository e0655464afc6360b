/*
 * Runs a two-step setup form for the API settings. On first load it reads the name, token, AppId
 * and AppSecret options, decrypting the last three, and shows either the step-one form (if any
 * value is missing) or a read-only summary with an edit button. lbSubmit_Click sends step one
 * (name, token, mode) and then step two (AppId, AppSecret) through
 * SolteVex.Site.Business.API.Option, each signed with an MD5 hash. After step two succeeds it
 * refreshes remote data and the page cache, and lbEdit_Click reopens the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using SolteVex.Site.Business.API;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;
using Shove._Security;
using System.Text;
using SolteVex.Site.Business.Navigate.AdminRule;


public partial class Admin_WeiXin_WeiXinSetupAPI : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string strErr = string.Empty;
            string name = SolteVex.Site.Service.Option.GetString(11105);
            string token = SolteVex.Site.Service.Option.GetString(11106);
            string appId = SolteVex.Site.Service.Option.GetString(11107);
            string appSecret = SolteVex.Site.Service.Option.GetString(11108);
            // Mode 1 checks radServer and mode 2 checks radSubscribe; any other value leaves both
            // radios as the markup set them.
            int setAPIMode = SolteVex.Site.Service.Option.GetInt(11163);
            if (!string.IsNullOrEmpty(name))
            {
                tbWeiXinName.Value = name;
            }
            if (!string.IsNullOrEmpty(token))
            {
                // Token, AppId and AppSecret are stored encrypted and are decrypted with
                // Encrypt.DecryptSES for display, while the name is read as plain text.
                tbWeiXinToKen.Text = Encrypt.DecryptSES(token, SitePublicFunction.PublicKey, "utf-8");
            }
            if (!string.IsNullOrEmpty(appId))
            {
                tbWeiXinAppId.Text = Encrypt.DecryptSES(appId, SitePublicFunction.PublicKey, "utf-8");
            }
            if (!string.IsNullOrEmpty(appSecret))
            {
                tbWeiXinAppSecret.Text = Encrypt.DecryptSES(appSecret, SitePublicFunction.PublicKey, "utf-8");
            }
            // Any missing value means setup is unfinished, so the step-one form is shown with the
            // submit button; otherwise the saved values are shown read-only.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(token) || string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appSecret))
            {
                step2.Visible = false;
                tableStep2.Visible = false;
                step2Tip.Visible = false;
                btnSubmit.Visible = true;
                btnEdit.Visible = false;
            }
            else
            {
                step1.InnerText = "微信API设置";
                step2.Visible = false;
                step2Tip.Visible = false;
                tbWeiXinName.Attributes.Add("readonly", "readonly");
                tbWeiXinToKen.Attributes.Add("readonly", "readonly");
                tbWeiXinAppId.Attributes.Add("readonly", "readonly");
                tbWeiXinAppSecret.Attributes.Add("readonly", "readonly");
            }
            if (setAPIMode == 1)
            {
                radServer.Checked = true;
            }
            else if (setAPIMode == 2)
            {
                radSubscribe.Checked = true;
            }

        }

    }

    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        string strErr = string.Empty;
        string name = tbWeiXinName.Value;
        string token = tbWeiXinToKen.Text;
        string appId = tbWeiXinAppId.Text;
        string appSecret = tbWeiXinAppSecret.Text;
        string mode = string.Empty;
        SolteVex.Site.Business.API.Option opt = new SolteVex.Site.Business.API.Option();
        DataTable dtResult = null;
        int iResultCode = -1;
        DateTime dateNow = DateTime.Now;
        string strDateNow = dateNow.ToString("yyyy-MM-dd HH:mm:ss");

        // step1.Visible decides which step this postback submits: a successful step one hides
        // step1, so the next click runs step two.
        if (step1.Visible)
        {
            // If neither radio is checked, mode stays empty and the empty string is both sent and
            // hashed.
            if (radServer.Checked)
            {
                mode = "1";
            }
            else if (radSubscribe.Checked)
            {
                mode = "2";
            }
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(token))
            {
                SitePublicFunction.Alert(Page, "打*为填项");
                return;
            }
            // The hash input joins site id, name, token, mode, timestamp and PublicKey in that
            // order. For example, site 5, name a, token b and mode 1 hash "5ab1" followed by the
            // timestamp string and the key; the same timestamp is also passed on its own.
            dtResult = opt.SetWeixinAPIInfoStep1(SitePublicValue.SiteId, name, token, mode, strDateNow, Encrypt.MD5((SitePublicValue.SiteId.ToString() + name + token + mode + strDateNow + SitePublicFunction.PublicKey), System.Text.Encoding.UTF8));
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                SitePublicFunction.Alert(Page, "保存失败！");
                return;
            }
            // The first row's number column holds the result. A non-numeric value becomes -1, and
            // any negative value shows that row's description as the error.
            iResultCode = Shove._Convert.StrToInt(dtResult.Rows[0]["number"].ToString(), -1);
            // 保存错误
            if (iResultCode < 0)
            {
                SitePublicFunction.Alert(Page, dtResult.Rows[0]["description"].ToString());
            }
            else
            {
                // 完成
                step1.Visible = false;
                // On success the step-two table and tip appear and the button is relabelled, so
                // the next click posts step two.
                step2.Visible = true;
                tableStep1.Visible = false;
                tableStep2.Visible = true;
                step2Tip.Visible = true;
                btnSubmit.Text = "确 定";
            }

        }
        else
        {
            // Step two checks only AppId and AppSecret, since the name and token were already sent
            // in step one.
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appSecret))
            {
                SitePublicFunction.Alert(Page, "打*为填项");
                return;
            }
            // Signed like step one, hashing site id, AppId, AppSecret, timestamp and PublicKey in
            // that order.
            dtResult = opt.SetWeixinAPIInfoStep2(SitePublicValue.SiteId, appId, appSecret, strDateNow, Encrypt.MD5((SitePublicValue.SiteId.ToString() + appId + appSecret + strDateNow + SitePublicFunction.PublicKey), System.Text.Encoding.UTF8));
            if (dtResult == null || dtResult.Rows.Count < 1)
            {
                SitePublicFunction.Alert(Page, "保存失败！");
                return;
            }
            iResultCode = Shove._Convert.StrToInt(dtResult.Rows[0]["number"].ToString(), -1);
            // 保存错误
            if (iResultCode < 0)
            {
                SitePublicFunction.Alert(Page, dtResult.Rows[0]["description"].ToString());
            }
            else
            {
                // 完成
                step1.Visible = true;
                // Success returns the page to the read-only summary: fields are locked, the edit
                // button is shown, and the submit button is hidden with its label reset for a
                // later edit.
                step2.Visible = false;
                tableStep1.Visible = true;
                tableStep2.Visible = true;
                step1.InnerText = "微信API设置";
                tbWeiXinName.Attributes.Add("readonly", "readonly");
                tbWeiXinToKen.Attributes.Add("readonly", "readonly");
                tbWeiXinAppId.Attributes.Add("readonly", "readonly");
                tbWeiXinAppSecret.Attributes.Add("readonly", "readonly");
                btnSubmit.Visible = false;
                btnEdit.Visible = true;
                btnSubmit.Text = "下一步";
                step2Tip.Visible = false;
                // Remote data and the page cache are both refreshed before the success alert is
                // shown.
                RefreshRemoteData();
                CachePage.Refresh();//手动刷新页面缓存
                PublicFunction.Alert(this.Page, "保存成功!");
            }
        }
    }

    /// <summary>
    /// Calls SynCloudData.Cloud_Get_User_ImpowerList for the current site id; it runs only after
    /// step two has been saved.
    /// </summary>
    private void RefreshRemoteData()
    {
        string err = string.Empty;
        long siteID = SitePublicValue.SiteId;
        SynCloudData sd = SynCloudData.Create(siteID);
        if (!sd.Cloud_Get_User_ImpowerList(out err))
        {
        }
    }

    protected void lbEdit_Click(object sender, EventArgs e)
    {
        // Reopens step one for editing. The heading gets its first-step text back, step two stays
        // hidden, and the readonly attributes are removed, so the next submit starts again from
        // step one.
        step1.InnerText = "微信API设置：第一步";
        step1.Visible = true;
        step2.Visible = false;
        tableStep1.Visible = true;
        tableStep2.Visible = false;
        btnSubmit.Visible = true;
        btnEdit.Visible = false;
        tbWeiXinName.Attributes.Remove("readonly");
        tbWeiXinToKen.Attributes.Remove("readonly");
        tbWeiXinAppId.Attributes.Remove("readonly");
        tbWeiXinAppSecret.Attributes.Remove("readonly");
    }
}
