/*
 * Edits the stored settings for one payment way chosen by the id query value. On first load,
 * SetRowTitle picks label captions, and BindData checks the row exists via GetPayWayByLineId,
 * fills fields from Option values and hides what that way does not use; load errors go to the
 * hdLoadError hidden field. On submit, PayWay.Icbc validates its boxes and three uploads, saves
 * the files under OnlinePay\ICBC\Cert and writes six values with Option.Update. Other ways go
 * through SiteBackGroundLogic.PayWay.SetPayWayByLineId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System.IO;

public partial class Admin_BusinessManger_PayWaySet : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SetRowTitle();
            BindData();
        }
    }

    public void SetRowTitle()
    {
        int id = Shove._Convert.StrToInt(Request["id"], -1);
        // Captions are chosen by the literal ids 1, 2, 4 and 6. Any other id, including -1 for a
        // missing or non-numeric value, gets generic captions, and case 4 leaves lbAccount as the
        // markup sets it.
        switch (id)
        {
            case 1:
                lbAccount.InnerText = "支付宝账号：";
                lbPID.InnerText = "合作者身份(PID)：";
                lbKey.InnerText = "安全校验码(KEY)：";
                break;
            case 2:
                lbAccount.InnerText = "商户名称：";
                lbPID.InnerText = "商户号(PID)：";
                lbKey.InnerText = "密钥(KEY)：";
                break;
            case 4:
                lbPID.InnerText = "贝宝账号(PID)：";
                lbKey.InnerText = "公共密钥(KEY)：";
                break;
            case 6:
                lbAccount.InnerText = "商户名称：";
                lbPID.InnerText = "商户号(PID)：";
                lbKey.InnerText = "密钥(KEY)：";
                break;
            default:
                lbAccount.InnerText = "账号：";
                lbPID.InnerText = "PID：";
                lbKey.InnerText = "KEY：";
                break;
        }
    }

    private void BindData()
    {
        // The hidden field is reset on each bind and set to a message on failure, instead of
        // raising an alert.
        hdLoadError.Value = "";

        Int64 lineId = Shove._Convert.StrToLong(Request["Id"], -1);
        if (lineId == -1)
        {
            hdLoadError.Value = "无效的参数";
            return;
        }

        string erroMsg = string.Empty;

        // The row is only checked for existence; the values shown below all come from Option.
        DataRow dr = GetPayWayByLineId(lineId, out erroMsg);
        if (dr == null)
        {
            hdLoadError.Value = "未找到当前支付方式信息";
            return;
        }

        // Each way hides what it does not use: template2 for the single-account ways, template1
        // for Icbc, the currency row except for PayPal, and the account row for PayPal. An id
        // matching no case leaves visibility as the markup sets it.
        switch (lineId)
        {
            case (Int64)SitePublicEnum.PayWay.Alipay:
                account.Text = Option.GetString((Int64)OptionEnum.AlipayName);
                pidNo.Text = Option.GetString((Int64)OptionEnum.AlipayPartner);
                keyNo.Text = Option.GetString((Int64)OptionEnum.AlipaySecrityKey);
                tdCurrencyCode.Visible = false;
                warningtip.InnerText = "提醒：输入的支付宝账号需与支付宝公司签约，方可正常收款。";
                template2.Visible = false;
                break;
            case (Int64)SitePublicEnum.PayWay.TenPay:
                account.Text = Option.GetString((Int64)OptionEnum.TenPayName);
                pidNo.Text = Option.GetString((Int64)OptionEnum.TenPayPartner);
                keyNo.Text = Option.GetString((Int64)OptionEnum.TenPaySecrityKey);
                tdCurrencyCode.Visible = false;
                warningtip.InnerText = "提醒：输入的财付通账号需与财付通公司签约，方可正常收款。";
                template2.Visible = false;
                break;
            case (Int64)SitePublicEnum.PayWay.PayPal:
                account.Text = string.Empty;
                tbAccount.Visible = false;
                pidNo.Text = Option.GetString((Int64)OptionEnum.PaypalId);
                keyNo.Text = Option.GetString((Int64)OptionEnum.PaypalKey);
                // A stored currency that is not among currencyCode's items makes this assignment
                // throw.
                currencyCode.SelectedValue = Option.GetString((Int64)OptionEnum.PaypalCurrency);
                warningtip.InnerText = "提醒：输入的贝宝账号需与贝宝公司签约，方可正常收款。";
                template2.Visible = false;
                break;
            case (Int64)SitePublicEnum.PayWay.Icbc:
                template1.Visible = false;
                icbcAccount.Text = Option.GetString((int)OptionEnum.IcbcAccount);
                icbcCode.Text = Option.GetString((int)OptionEnum.IcbcCode);
                icbcCharKey.Text = Option.GetString((int)OptionEnum.IcbcEncryptCharKey);
                break;
            case (Int64)SitePublicEnum.PayWay.Unioni:
                account.Text = Option.GetString((int)OptionEnum.UnionAccount);
                pidNo.Text = Option.GetString((int)OptionEnum.UnionPID);
                keyNo.Text = Option.GetString((int)OptionEnum.UnionKEY);
                tdCurrencyCode.Visible = false;
                warningtip.InnerText = "提醒：输入的银联在线账号需与银联公司签约，方可正常收款。";
                template2.Visible = false;
                break;
            default:
                break;
        }

    }

    //根据行ID获取支付方式信息
    private DataRow GetPayWayByLineId(Int64 lineId, out string erMsg)
    {
        // The query filters F8_Banks with [Id]=lineId. Because lineId is an Int64, only digits and
        // a sign reach the filter text.
        erMsg = string.Empty;

        DBFactory factory = DBFactory.Create(true);
        DataTable dt = null;
        try
        {
            dt = factory.Factory.Open("F8_Banks", null, "[Id]=" + lineId, "", 0, 0);
        }
        catch (Exception ex)
        {
            // On exception the factory is closed with true, the full exception text goes to erMsg,
            // and null is returned, which BindData reports as not found.
            factory.CloseFactory(true);
            erMsg = ex.ToString();
            SitePublicFunction.RecordError(ex);
            return null;
        }

        // The factory is closed before the rows are inspected, and a missing or empty table yields
        // null.
        factory.CloseFactory(false);

        if (dt == null || dt.Rows.Count == 0)
        {
            return null;
        }

        return dt.Rows[0];
    }


    protected void submit(object sender, EventArgs e)
    {
        // Icbc is handled first and returns in every path; every other id falls through to the
        // shared account, PID and KEY branch.
        int id = Shove._Convert.StrToInt(Request["Id"], -1);
        if (id == -1)
        {
            SitePublicFunction.Alert(this.Page, "无效的参数");
            return;
        }

        string erMsg = string.Empty;
        
        if (id == (int)(SitePublicEnum.PayWay.Icbc))
        {
            string icbcAccountValue = icbcAccount.Text;
            string icbcCodeValue = icbcCode.Text;
            string icbcCharKeyValue = icbcCharKey.Text;

            // Checks run in field order and stop at the first gap, so only one alert shows per
            // submit.
            if (string.IsNullOrEmpty(icbcAccountValue))
            {
                SitePublicFunction.Alert(this.Page, "请输入商户账号");
                return;
            }
            if (string.IsNullOrEmpty(icbcCodeValue))
            {
                SitePublicFunction.Alert(this.Page, "请输入商户代码");
                return;
            }
            if (!icbcPublicCert.HasFile)
            {
                SitePublicFunction.Alert(this.Page, "请选择上传的公共证书");
                return;
            }
            if (!icbcPrivateCert.HasFile)
            {
                SitePublicFunction.Alert(this.Page, "请选择上传的商户证书");
                return;
            }
            if (!icbcFileKey.HasFile)
            {
                SitePublicFunction.Alert(this.Page, "请选择上传的证书密钥");
                return;
            }
            if (string.IsNullOrEmpty(icbcCharKeyValue))
            {
                SitePublicFunction.Alert(this.Page, "请输入商户密钥");
                return;
            }

            // File names are screened by extension before anything is written, and a match on any
            // one of the three rejects the whole submit.
            if (IsServerScriptFile(icbcPublicCert.FileName) || IsServerScriptFile(icbcPrivateCert.FileName) || IsServerScriptFile(icbcFileKey.FileName))
            {
                SitePublicFunction.Alert(this.Page, "证书文件类型无效");
                return;
            }

            // Each saved path is a fixed base name plus the upload's extension: bank.cer is stored
            // as PublicCert.cer in the mapped Cert folder. Creating the PublicCert folder also
            // creates its Cert parent, which is where the file lands.
            FileInfo fileInfo = new FileInfo(icbcPublicCert.FileName);
            //最后保存的路径
            string filePath = Server.MapPath("\\OnlinePay\\ICBC\\Cert\\PublicCert");
            //验证目录是否存在，不存在则创建
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            filePath = filePath + fileInfo.Extension;

            fileInfo = new FileInfo(icbcPrivateCert.FileName);
            string voucherUploadPath = Server.MapPath("\\OnlinePay\\ICBC\\Cert\\PrivateCert");
            //验证目录是否存在，不存在则创建
            if (!Directory.Exists(voucherUploadPath))
            {
                Directory.CreateDirectory(voucherUploadPath);
            }
            voucherUploadPath = voucherUploadPath + fileInfo.Extension;

            fileInfo = new FileInfo(icbcFileKey.FileName);
            string businessVoucherPath = Server.MapPath("\\OnlinePay\\ICBC\\Cert\\ICBCKey");
            //验证目录是否存在，不存在则创建
            if (!Directory.Exists(businessVoucherPath))
            {
                Directory.CreateDirectory(businessVoucherPath);
            }
            businessVoucherPath = businessVoucherPath + fileInfo.Extension;

            // Files are saved one after another; if a later save fails, the earlier ones stay
            // written and no options are updated.
            if (!SaveFile(icbcPublicCert, filePath))
            {
                EIMS3_BPublicFunction.CloseDialog("操作失败", true);
                return;
            }
            if (!SaveFile(icbcPrivateCert, voucherUploadPath))
            {
                EIMS3_BPublicFunction.CloseDialog("操作失败", true);
                return;
            }
            if (!SaveFile(icbcFileKey, businessVoucherPath))
            {
                EIMS3_BPublicFunction.CloseDialog("操作失败", true);
                return;
            }

            // The certificate options store the full physical paths built above, not the uploaded
            // file names.
            Dictionary<int, string> dic = new Dictionary<int, string>();
            dic.Add((int)OptionEnum.IcbcAccount, icbcAccountValue);
            dic.Add((int)OptionEnum.IcbcCode, icbcCodeValue);
            dic.Add((int)OptionEnum.IcbcPublicCert, filePath);
            dic.Add((int)OptionEnum.IcbcPrivateCert, voucherUploadPath);
            dic.Add((int)OptionEnum.IcbcKey, businessVoucherPath);
            dic.Add((int)OptionEnum.IcbcEncryptCharKey, icbcCharKeyValue);

            // Option.Update's error text in erMsg is not shown; the dialog only reports failure.
            bool icbcResult = Option.Update(dic, out erMsg);
            if (!icbcResult)
            {
                EIMS3_BPublicFunction.CloseDialog("操作失败", true);
                return;
            }
            EIMS3_BPublicFunction.CloseDialog("操作成功", true);
            return;
        }

        #region 处理 支付宝、财付通、贝宝

        string accountVale = account.Text;
        string pidVale = pidNo.Text;
        string keyValue = keyNo.Text;
        string currencyCodeValue = currencyCode.SelectedValue;

        SolteVex.Site.Business.SiteBackGroundLogic.PayWay payBll = new SolteVex.Site.Business.SiteBackGroundLogic.PayWay();
        // PayPal passes the literal "Account", an empty string and the selected currency through
        // the longer overload, while the other ways pass the three text boxes.
        if (id == (int)(SitePublicEnum.PayWay.PayPal))
        {
            if (payBll.SetPayWayByLineId(id, "Account", pidVale, keyValue, string.Empty, currencyCodeValue, out erMsg))
            {
                EIMS3_BPublicFunction.CloseDialog("操作成功", true);
                return;
            }
        }
        else
        {
            if (payBll.SetPayWayByLineId(id, accountVale, pidVale, keyValue, out erMsg))
            {
                EIMS3_BPublicFunction.CloseDialog("操作成功", true);
                return;
            }
        }
        // This is reached only when SetPayWayByLineId returns false; its erMsg is alerted, and
        // CloseDialog is not called.
        SitePublicFunction.Alert(this.Page, erMsg);
        #endregion

    }

    /// <summary>
    /// An existing file at the path is deleted first, then the upload is saved; a failure in either
    /// step returns false instead of throwing.
    /// </summary>
    private bool SaveFile(FileUpload uploader, string filePath)
    {
        if (File.Exists(filePath))
        {
            try
            {
                File.Delete(filePath);
            }
            catch { return false; }
        }
        try
        {
            uploader.SaveAs(filePath);
        }
        catch { return false; }
        return true;
    }

    /// <summary>
    /// Lower-case extensions with their leading dot, matched exactly by IsServerScriptFile.
    /// </summary>
    private static readonly string[] ServerScriptExtensions = { ".aspx", ".asp", ".asa", ".cdx", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".svc", ".soap", ".rem", ".cshtml", ".vbhtml", ".master", ".config", ".cs", ".vb", ".php", ".jsp", ".shtml", ".shtm", ".stm", ".cgi", ".pl", ".exe", ".dll", ".bat", ".cmd" };

    private static bool IsServerScriptFile(string fileName)
    {
        // The extension is cut at any colon, trimmed of trailing dots and spaces and lower-cased
        // before lookup. So cert.ASPX becomes .aspx and is rejected, cert.cer passes, and a name
        // without an extension gives an empty string and passes.
        string ext = new FileInfo(fileName).Extension;
        int colon = ext.IndexOf(':');
        if (colon >= 0)
        {
            ext = ext.Substring(0, colon);
        }
        ext = ext.TrimEnd('.', ' ').ToLowerInvariant();
        return Array.IndexOf(ServerScriptExtensions, ext) >= 0;
    }
}
