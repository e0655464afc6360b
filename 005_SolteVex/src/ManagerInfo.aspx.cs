/*
 * Shows and edits the site owner's contact profile through CloudBusinessLogic, keyed by
 * SitePublicValue.SiteInfo.OwnerId. On first load it fetches the user row and sets the shared
 * EIMS3_BPublicFunction.IsCompleteOwnerInfo flag from five required columns. It then fills the
 * inputs and sets the verification labels and client handlers for email and mobile. On submit it
 * checks the fields in a fixed order and stops with an alert at the first failure. It saves
 * through the same logic class and, on success, marks the profile complete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using SolteVex.Business;
using Shove.DatabaseFactory;


using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Web.UI.WebControls;

using static SolteVex.Site.Business.SitePublicEnum;
using System.Text.RegularExpressions;

public partial class SubManagers_ManagerInfo : AdminBasePage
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
        // The owner id comes from site-wide state, not from the request, so the page always edits
        // the site owner's own record.
        long ownerId = SitePublicValue.SiteInfo.OwnerId;//用户编号
        string msg = string.Empty;
        DataRow dr = null;// 详细信息对象
        using (CloudBusinessLogic logic = new CloudBusinessLogic())
        {
            dr = logic.Cloud_Get_User_UserInformation(ownerId, out msg);
        }
        // A null row is reported through SysError, using the service message if one came back and
        // a generic text otherwise.
        if (dr == null)
        {
            if (!string.IsNullOrEmpty(msg)) 
            {
                SitePublicFunction.SysError(new Exception(msg));
                return;
            }
            SitePublicFunction.SysError(new Exception("获取用户信息失败"));
            return;
        }
        // The profile counts as complete only when id, mobile, name, email and office_telephone
        // are all non-empty. The flag is set before the message check below, so a row that arrives
        // with a message still updates it.
        if (string.IsNullOrEmpty(dr["id"].ToString()) || string.IsNullOrEmpty(dr["mobile"].ToString()) || string.IsNullOrEmpty(dr["name"].ToString()) ||string.IsNullOrEmpty(dr["email"].ToString())||string.IsNullOrEmpty(dr["office_telephone"].ToString()))
        {
            EIMS3_BPublicFunction.IsCompleteOwnerInfo = false;
        }
        else
        {
            EIMS3_BPublicFunction.IsCompleteOwnerInfo = true;
        }

        // A row that comes back together with a message is not displayed; the message is alerted
        // and every input stays blank.
        if (!string.IsNullOrEmpty(msg))
        {
            SitePublicFunction.Alert(this.Page, msg);
            return;
        }

        tbEmail.Value = dr["email"].ToString();
        tbEIMSID.Value = dr["id"].ToString();
        tbFax.Value = dr["fax_number"].ToString();
        tbMobile.Value = dr["mobile"].ToString();
        tbPhone.Value = dr["office_telephone"].ToString();
        tbHomeAddress.Value = dr["home_address"].ToString();
        tbPostcode.Value = dr["postcode"].ToString();
        tbManagerName.Value = dr["name"].ToString();

        // "无" is the stored placeholder for an empty phone or fax and is shown as an empty box.
        if (tbPhone.Value == "无") tbPhone.Value = string.Empty;
        if (tbFax.Value == "无") tbFax.Value = string.Empty;

        //来设置性别
        if (_Convert.StrToBool(dr["sex"].ToString(),false))
        {
            // A sex value of true checks the boy radio; false or an unparsable value checks the
            // girl radio.
            rbBoy.Checked = true;
        }
        else
        {
            rbGril.Checked = true;
        }
        //状态为否，验证状态就为：未验证,点击验证  
        if (_Convert.StrToBool(dr["email_verified"].ToString(),false))  //状态为是 ，验证状态就为：已验证 ，更换邮箱；
        {
            // A verified email offers "change" and calls CheckEmail(0); an unverified one offers
            // "verify" and calls CheckEmail(1).
            lEcheckeState.InnerText = "已验证";
            clickemail.InnerText = "更换邮箱";
            clickemail.Attributes.Add("onclick", "CheckEmail(0)");
        }
        else
        {
            lEcheckeState.InnerText = "未验证";
            clickemail.InnerText = "点击验证";
            clickemail.Attributes.Add("onclick", "CheckEmail(1)");
        }
        //手机绑定状态
        if (_Convert.StrToBool(dr["mobile_verified"].ToString(),false)) //手机绑定实体为真  验证状态 为“已验证”；点击操作为”更换手机“
        {
            // Mobile follows the same scheme as email: CheckMobile(0) when verified,
            // CheckMobile(1) when not.
            lMcheckStatus.InnerText = "已验证";
            clickmobile.InnerText = "更换手机";
            clickmobile.Attributes.Add("onclick", "CheckMobile(0)");
        }
        else
        {
            lMcheckStatus.InnerText = "未验证";
            clickmobile.InnerText = "点击验证";
            clickmobile.Attributes.Add("onclick", "CheckMobile(1)");
        }
    }



    //保存按钮触发
    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        // Name, mobile, phone, fax, address and postcode are taken untrimmed; only the email is
        // trimmed.
        string managerName = tbManagerName.Value;//获取管理员名称
        bool boy = rbBoy.Checked;//获取性别

        string managerEmail = tbEmail.Value.Trim();
        string eimsid = tbEIMSID.Value;
        string mobile = tbMobile.Value;
        string phone = tbPhone.Value;
        string fax = tbFax.Value;
        string homeAddress = tbHomeAddress.Value;
        string postcode = tbPostcode.Value;

        // The "无" placeholder is turned back into empty, so the optional phone check below is
        // skipped for it.
        if (fax == "无") fax = string.Empty;
        if (phone == "无") phone = string.Empty;
        //空值判断
        if (string.IsNullOrEmpty(eimsid))
        {
            SitePublicFunction.Alert(this.Page, "请输入 犀牛账号");
            return;
        }
        // The account must be all digits with a non-zero first digit: "10023" passes, while "0123"
        // and "12a" fail.
        if (!Regex.IsMatch(eimsid, "^[1-9]+\\d*$"))//只是数字  非0开头
        {
            SitePublicFunction.Alert(this.Page, "请输入正确格式的犀牛账号");
            return;
        }

        if (string.IsNullOrEmpty(managerName))
        {
            SitePublicFunction.Alert(this.Page, "请输入管理权联系人");
            return;
        }

        if (string.IsNullOrEmpty(mobile))
        {
            SitePublicFunction.Alert(this.Page, "请输入手机号码");
            return;
        }
        // Accepts a 13x, 14x, 15x, 17x or 18x prefix, five digits, then three digits or three
        // asterisks. For example, "138" + "12345" + "***" is 11 characters and passes, so a masked
        // number passes as it stands.
        if (!Regex.IsMatch(mobile, @"^(?:13\d|14\d|15\d|17\d|18\d)\d{5}(\d{3}|\*{3})$"))
        {
            SitePublicFunction.Alert(this.Page, "请输入正确的手机号码");
            return;
        }

        if (string.IsNullOrEmpty(managerEmail))
        {
            SitePublicFunction.Alert(this.Page, "请输入邮箱地址");
            return;
        }
        if (!_String.Valid.isEmail(managerEmail))
        {
            SitePublicFunction.Alert(this.Page, "请输入正确邮箱");
            return;
        }

        if (!string.IsNullOrEmpty(phone))
        {
            // The eleven-digit alternative sits outside the ^…$ anchors, so it matches wherever
            // eleven digits appear in a row. The anchored forms cover a 7–8 digit number, a 3–4
            // digit area code with a hyphen, and an optional 1–4 digit extension, e.g.
            // "010-12345678-123".
            if (!Regex.IsMatch(phone, @"((\d{11})|^((\d{7,8})|(\d{4}|\d{3})-(\d{7,8})|(\d{4}|\d{3})-(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1})|(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1}))$)"))
            {
                SitePublicFunction.Alert(this.Page, "请输入正确的联系电话1");
                return;
            }
        }
        if (!string.IsNullOrEmpty(postcode))
        {
            // The postcode uses the same digits-only, non-zero-first rule as the account, with no
            // length limit.
            if (!Regex.IsMatch(postcode, @"^[1-9]+\d*$"))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请输入正确格式的邮政编码");
            return;
        }
        }
        string msg = string.Empty;
        long ownerId = SitePublicValue.SiteInfo.OwnerId;// SiteInfo对象里面的OwnerId属性，用来作为用户账号的参数  




        bool flag = false;
        using (CloudBusinessLogic logic = new CloudBusinessLogic())
        {
            flag = logic.Cloud_Save_UserInformation(ownerId, managerName, boy, managerEmail, mobile, phone, homeAddress, fax, postcode,string.Empty, out msg);
        }
        // A save counts as failed when the call returns false or when any message comes back, even
        // alongside true.
        if (!flag || !string.IsNullOrEmpty(msg))
        {
            PublicFunction.Alert(this.Page, msg);
            return;
        }
        // After a successful save the profile is marked complete, and the alert is given the
        // current URL.
        EIMS3_BPublicFunction.IsCompleteOwnerInfo = true;
        PublicFunction.Alert(this.Page, "修改成功!",this.Page.Request.Url.ToString());
    }
}
