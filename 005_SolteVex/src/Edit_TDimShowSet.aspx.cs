/*
 * Loads and saves the QR code display settings for four channels: mobile site, WeChat, Android app
 * and iOS app. Each channel is stored as one option string of five '|'-separated parts: enabled
 * flag, side, horizontal distance, vertical distance and welcome text. Page_Load fills a channel's
 * controls only on the first request and only when that channel's service is on; otherwise it
 * disables the channel's checkbox. submit_Click validates each checked channel, rebuilds the four
 * strings and writes them, then resets the cached site config. Both handlers pick the WeChat
 * option key the same way: option 11163 equal to 2 means 11170, otherwise 11135. submitTdim_Click
 * replaces the WeChat subscription QR image and copies the result to a second folder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove;
using System.IO;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Cache;
using SolteVex.Web.UI.WebControls;
using DataHelper;
using Service = SolteVex.Site.Service;
public partial class Admin_Edit_TDimShowSet : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            //判断是否开通手机云 
            if (SitePublicFunction.IsEnabled(2))
            {
                // Expected form is flag|side|horizontal|vertical|welcome, the same layout
                // submit_Click writes.
                string mobileOption = Service.Option.GetString(11134);
                if (!string.IsNullOrEmpty(mobileOption))
                {
                    string[] moOption = mobileOption.Split('|');
                    // A string with fewer than five parts is ignored, and the controls keep their
                    // markup defaults.
                    if (moOption.Length >= 5)
                    {
                        chkMobile.Checked = Shove._Convert.StrToBool(moOption[0], false);
                        dropMobileLevel.SelectedValue = moOption[1];
                        txtMobileLevel.Text = moOption[2];
                        txtMobileVertical.Text = moOption[3];
                        txtMobileWelcome.Text = moOption[4];
                    }
                }
            }
            else
            {
                chkMobile.Enabled = false;
            }

            // The decrypted value is only tested for emptiness; WeChat needs both service 3
            // enabled and a non-empty value here.
            string qrImgGotPath = Shove._Security.Encrypt.DecryptSES(Service.Option.GetString(11107), SitePublicFunction.PublicKey, "utf-8");
            // A missing or unparsable value gives 0, which selects the regular WeChat key below.
            int isLinshi = Shove._Convert.StrToInt(Service.Option.GetString(11163), 0);
            //判断是否开通微信
            if (SitePublicFunction.IsEnabled(3) && !string.IsNullOrEmpty(qrImgGotPath))
            {
                int key = 0;
                if (isLinshi == 2)
                {
                    // The form gets a mark attribute of "2" only in this case, alongside the
                    // switch to the other option key.
                    this.Form1.Attributes.Add("mark", "2");
                    key = 11170;
                }
                else
                {
                    key = 11135;
                }

                string wxOption = Service.Option.GetString(key);

                if (!string.IsNullOrEmpty(wxOption))
                {
                    string[] wxArr = wxOption.Split('|');
                    if (wxArr.Length >= 5)
                    {
                        chkWeiXin.Checked = Shove._Convert.StrToBool(wxArr[0], false);
                        dropWeiXinLevel.SelectedValue = wxArr[1];
                        txtWeiXinLevel.Text = wxArr[2];
                        txtWeiXinVertical.Text = wxArr[3];
                        txtWeiXinWelcome.Text = wxArr[4];
                    }
                }
            }
            else
            {
                chkWeiXin.Enabled = false;
            }

            // Both app channels depend on this single flag, so they are enabled or disabled
            // together.
            if (SitePublicValue.Service.IsOpenApp == 1)
            {
                string apAndOption = Service.Option.GetString(11136);
                if (!string.IsNullOrEmpty(apAndOption))
                {
                    string[] andArr = apAndOption.Split('|');
                    if (andArr.Length >= 5)
                    {
                        chkAPPAndroid.Checked = Shove._Convert.StrToBool(andArr[0], false);
                        dropAPPAndLevel.SelectedValue = andArr[1];
                        txtAPPAndLevel.Text = andArr[2];
                        txtAPPAndVertical.Text = andArr[3];
                        txtAPPAndWelcome.Text = andArr[4];
                    }
                }
                string apIOSOption = Service.Option.GetString(11137);
                if (!string.IsNullOrEmpty(apIOSOption))
                {
                    string[] iosArr = apIOSOption.Split('|');
                    if (iosArr.Length >= 5)
                    {
                        chkAPPIOS.Checked = Shove._Convert.StrToBool(iosArr[0], false);
                        dropAPPIOSLevel.SelectedValue = iosArr[1];
                        txtAPPIOSLevel.Text = iosArr[2];
                        txtAPPIOSVertical.Text = iosArr[3];
                        txtAPPIOSWelcome.Text = iosArr[4];
                    }
                }
            }
            else
            {
                chkAPPAndroid.Enabled = false;
                chkAPPIOS.Enabled = false;
            }
        }
    }

    protected void submit_Click(object sender, EventArgs e)
    {
        // Stays 0 unless an option write below reports failure.
        int count = 0;
        string mobileCode = string.Empty;
        string wxCode = string.Empty;
        string APPIosCode = string.Empty;
        string APPAndCode = string.Empty;
        string desDirect = string.Empty;
        // Default WeChat key, replaced below under the same rule Page_Load uses, so loading and
        // saving touch the same option.
        int key = 11135;
        // An unchecked channel leaves its string empty, so saving clears that channel's stored
        // option.
        if (chkMobile.Checked)
        {
            // Only the horizontal and vertical distances are required; the welcome text may be
            // empty. The first missing value alerts and returns before anything is saved.
            if (string.IsNullOrEmpty(txtMobileLevel.Text))
            {
                // A side value of "1" picks the left wording for the alert; any other value picks
                // the right wording.
                if (dropMobileLevel.Text == "1")
                {
                    desDirect = "距左";
                }
                else
                {
                    desDirect = "距右";
                }
                SitePublicFunction.Alert(this.Page, "请设置手机云网站二维码" + desDirect + "距离！");
                return;
            }
            if (string.IsNullOrEmpty(txtMobileVertical.Text))
            {
                SitePublicFunction.Alert(this.Page, "请设置手机云网站二维码距顶距离！");
                return;
            }
            // The first part is the bool text "True", since this line runs only when the box is
            // checked, e.g. "True|1|10|20|Welcome"; Page_Load reads it back with StrToBool.
            mobileCode = chkMobile.Checked + "|" + dropMobileLevel.SelectedValue.ToString() + "|" + txtMobileLevel.Text + "|" + txtMobileVertical.Text + "|" + txtMobileWelcome.Text;
        }
        // Read here rather than kept from Page_Load, because this handler runs on a postback where
        // Page_Load skips its option reads.
        int isLinshi = Service.Option.GetInt(11163);
        if (isLinshi == 2)
        {
            key = 11170;//临时
        }
        if (chkWeiXin.Checked)
        {
            if (string.IsNullOrEmpty(txtWeiXinLevel.Text))
            {
                if (dropWeiXinLevel.Text == "1")
                {
                    desDirect = "距左";
                }
                else
                {
                    desDirect = "距右";
                }
                SitePublicFunction.Alert(this.Page, "请设置微信云网站二维码" + desDirect + "距离！");
                return;
            }
            if (string.IsNullOrEmpty(txtWeiXinVertical.Text))
            {
                SitePublicFunction.Alert(this.Page, "请设置微信云网站二维码距顶距离！");
                return;
            }
            wxCode = chkWeiXin.Checked + "|" + dropWeiXinLevel.SelectedValue.ToString() + "|" + txtWeiXinLevel.Text + "|" + txtWeiXinVertical.Text + "|" + txtWeiXinWelcome.Text;
        }
        // The Android block follows the same validation and five-part layout as the mobile and
        // WeChat blocks.
        if (chkAPPAndroid.Checked)
        {
            if (string.IsNullOrEmpty(txtAPPAndLevel.Text))
            {
                if (dropAPPAndLevel.Text == "1")
                {
                    desDirect = "距左";
                }
                else
                {
                    desDirect = "距右";
                }
                SitePublicFunction.Alert(this.Page, "请设置微信云网站二维码" + desDirect + "距离！");
                return;
            }
            if (string.IsNullOrEmpty(txtAPPAndVertical.Text))
            {
                SitePublicFunction.Alert(this.Page, "请设置微信云网站二维码距顶距离！");
                return;
            }
            APPAndCode = chkAPPAndroid.Checked + "|" + dropAPPAndLevel.SelectedValue.ToString() + "|" + txtAPPAndLevel.Text + "|" + txtAPPAndVertical.Text + "|" + txtAPPAndWelcome.Text;
        }

        // The iOS block repeats the Android pattern for its own controls and option.
        if (chkAPPIOS.Checked)
        {
            if (string.IsNullOrEmpty(txtAPPIOSLevel.Text))
            {
                if (dropAPPIOSLevel.Text == "1")
                {
                    desDirect = "距左";
                }
                else
                {
                    desDirect = "距右";
                }
                SitePublicFunction.Alert(this.Page, "请设置微信云网站二维码" + desDirect + "距离！");
                return;
            }
            if (string.IsNullOrEmpty(txtAPPIOSVertical.Text))
            {
                SitePublicFunction.Alert(this.Page, "请设置微信云网站二维码距顶距离！");
                return;
            }
            APPIosCode = chkAPPIOS.Checked + "|" + dropAPPIOSLevel.SelectedValue.ToString() + "|" + txtAPPIOSLevel.Text + "|" + txtAPPIOSVertical.Text + "|" + txtAPPIOSWelcome.Text;
        }        
  
        // The || chain stops at the first failed write, so options after it are not written, while
        // earlier ones stay saved.
        if (!Service.Option.Create(11134).ChangeValue(mobileCode) || !Service.Option.Create(key).ChangeValue(wxCode) ||
            !Service.Option.Create(11136).ChangeValue(APPAndCode) || !Service.Option.Create(11137).ChangeValue(APPIosCode))
        {
            count = 1;
        }
        if (count == 0)
        {
            //清空系统配置文件，让其重新加载 
            SitePublicValue.SiteConfig = new SitePublicStruct.SiteConfig();
            // The site config is replaced first so the new option values are read again, then the
            // page cache is refreshed.
            CachePage.Refresh();
            // The alert gets the current URL, so a reloaded page runs Page_Load's first-request
            // path and shows the saved values.
            SitePublicFunction.Alert(this.Page, "保存成功", this.Page.Request.Url.ToString());
        }
        else
        {
            SitePublicFunction.Alert(this.Page, "保存失败");
        }
    }

    protected void submitTdim_Click(object sender, EventArgs e)
    {
        Service.Option.GetString(11155);
        // A ContentLength of 0 means no file content was posted, so nothing is deleted or
        // replaced.
        if (eHead_Upload.PostedFile.ContentLength == 0)
        {
            SitePublicFunction.Alert(this.Page, "请选择图片！");
            return;
        }
        try
        {
            // The old image is removed first; a failure is only logged and the upload still goes
            // ahead.
            File.Delete(Server.MapPath("/Images/qrCode_WeiXinSubscibe.jpg"));
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
        }

        SitePublicFunction.FormatDateTimeToString(DateTime.Now);
        string path = "/Images/";
        new FileInfo(eHead_Upload.FileName);
        // The fixed name means every upload overwrites the same file, whatever the uploaded file
        // was called.
        string fileName = "qrCode_WeiXinSubscibe.jpg";
        try
        {
            // A save failure is logged, shown to the user and ends the handler before any
            // processing.
            eHead_Upload.SaveAs(System.IO.Path.Combine(HttpContext.Current.Request.MapPath(path), fileName));
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            SitePublicFunction.Alert(this.Page, ex.Message);
            return;
        }

        SiteQrCodeHelper codeHelper = new SiteQrCodeHelper();
        string desPath = HttpContext.Current.Server.MapPath(path + fileName);
        // Works on the just-saved file at desPath, which is then the source for the copy below.
        codeHelper.CompoundQrCodeAndLogoNormal(desPath, 3);
        try
        {
            // The copy overwrites any existing file; a failure is only recorded, and success is
            // still reported.
            File.Copy(desPath, HttpContext.Current.Server.MapPath("/Private/WeiXin/TDimen/qrCode_WeiXin.jpg"), true);
        }
        catch(Exception ex)
        {
            SitePublicFunction.RecordMsg("复制微信订阅号二维码失败！原因：" + ex.ToString());
        }

        SitePublicFunction.Alert(this.Page, "上传成功");
    }
}
