/*
 * Shows one back-office user's profile as read-only text, filled on first load only. BindData
 * blanks every label, reads the Id query value and asks CloudBusinessLogic for the matching user
 * row. It then copies that row's columns into the labels, mapping the sex, identity and
 * email-verified codes to display text. Postbacks skip all of this.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Business;
using Shove._Web;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;

public partial class Admin_Edit_BackUserDetail : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }
    private void BindData()
    {
        //清除
        this.eimsId.Text = string.Empty;
        // Every label is blanked before the Id check, so a missing Id or a failed lookup leaves an
        // empty form rather than old values.
        this.userEmail.Text = string.Empty;
        this.userFax.Text = string.Empty;
        this.userIdentity.Text = string.Empty;
        this.userMobile.Text = string.Empty;
        this.userParentId.Text = string.Empty;
        this.userPostcode.Text = string.Empty;
        this.userTelephone.Text = string.Empty;
        this.userName.Text = string.Empty;
        this.userAddress.Text = string.Empty;
        this.userSex.Text = string.Empty;
        if (Request["Id"] == null)
        {
            return;
        }
        DataRow user = null;
        string failReason = string.Empty;
        // A non-numeric Id falls back to 0, and that 0 is still passed to the lookup.
        long Id = _Convert.StrToLong(Request["Id"].ToString(), 0);
        using (CloudBusinessLogic cbl = new CloudBusinessLogic())
        {
            user = cbl.Cloud_Get_User_UserInformation(Id, out failReason);
        }
        // A null row means the lookup failed; its failReason text is shown in an alert and the
        // labels stay blank.
        if (user == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, failReason);
            return;
        }

        //构建基本控件
        this.eimsId.Text = user["id"].ToString();
        this.userEmail.Text = user["email"].ToString();
        this.userFax.Text = user["fax_number"].ToString();
        // An unparsable default_identity becomes -1 before it is mapped to identity text.
        this.userIdentity.Text = EIMS3_BPublicFunction.GetUserIdentity(_Convert.StrToShort(user["default_identity"].ToString(), -1));
        this.userMobile.Text = user["mobile"].ToString();
        this.userParentId.Text = user["soft_owner_id"].ToString();
        this.userPostcode.Text = user["postcode"].ToString();
        this.userTelephone.Text = user["office_telephone"].ToString();
        this.userName.Text = user["name"].ToString();
        this.userAddress.Text = user["home_address"].ToString();
        // Only the exact string "1" counts as male; any other value, including an empty column,
        // shows the female label.
        this.userSex.Text = (user["sex"].ToString() == "1" ? "男" : "女");
        if (user["email_verified"].ToString() == "1") this.userActived.Text = "已激活";
        else this.userActived.Text = "未激活";
    }
}
