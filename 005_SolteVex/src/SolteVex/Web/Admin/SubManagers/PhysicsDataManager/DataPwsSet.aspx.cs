/*
 * Lets the site owner reset the data-manager password after confirming a code sent to their email
 * or mobile. BindData refuses anyone but the owner and fills checkType with the owner's non-empty
 * email and mobile from the cloud user record. checkBtn_Click repeats the owner check and verifies
 * the code through the channel stored in the DataCheckType cookie. It then requires the two
 * new-password boxes to match and stores an MD5 of the new password plus
 * SitePublicFunction.PublicKey in T_Options.DataManagerPws. That stored value is what the other
 * data-manager pages compare against Session["DbsLogined"].
 */
namespace SolteVex.Web.Admin.SubManagers.PhysicsDataManager
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using SolteVex.Site.Service.Base;
    using SolteVex.Site.Business;
    using Shove;
    using Shove._Web;
    using Shove.DatabaseFactory;
    using System.Data.SqlClient;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using SolteVex.Business;
    using SolteVex.MessageClient;

    public class Admin_DataPwsSet : AdminBasePage
    {
        protected global::MenuNav menu1;

        protected global::System.Web.UI.WebControls.DropDownList checkType;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl checktip;

        protected global::System.Web.UI.WebControls.TextBox reciveCode;

        protected global::System.Web.UI.WebControls.TextBox newpws;

        protected global::System.Web.UI.WebControls.TextBox renewpws;

        protected global::System.Web.UI.WebControls.Button checkBtn;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected new global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected new global::System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return ((global::System.Web.HttpApplication)(this.Context.ApplicationInstance));
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                this.BindData();
            }
        }

        private void BindData()
        {
            AdminUser loginUser = AdminUser.Current();
            long userid = loginUser.ID;
            long currentdevid = SitePublicValue.SiteInfo.OwnerId;
            // Only the site owner may use this page; anyone else gets SysError and an empty type
            // list.
            if (userid != currentdevid)
            {
                SitePublicFunction.SysError(new Exception("对不起,您没有权限操作此功能"));
                return;
            }
            using (CloudBusinessLogic cloudob = new CloudBusinessLogic())
            {
                string abc = string.Empty;

                DataRow dr = cloudob.Cloud_Get_User_UserInformation(currentdevid, out abc);
                // With no user record, checkType stays empty.
                if(dr==null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(dr["email"].ToString()))
                {
                    // Each option's value is the address itself, while the channel used on submit
                    // is taken from the cookie instead.
                    checkType.Items.Add(new ListItem("邮箱验证(" + dr["email"].ToString() + ")",dr["email"].ToString()));
                }
                if (!string.IsNullOrEmpty(dr["mobile"].ToString()))
                {
                    checkType.Items.Add(new ListItem("手机验证(" + dr["mobile"].ToString() + ")", dr["mobile"].ToString()));
                }
            }
        }

        protected void checkBtn_Click(object sender, EventArgs e)
        {
            #region 验证
            // Checked again on postback, since BindData runs only on first load.
            if (AdminUser.Current().ID != SitePublicValue.SiteInfo.OwnerId)
            {
                SitePublicFunction.SysError(new Exception("对不起,您没有权限操作此功能"));
                return;
            }
            if (string.IsNullOrEmpty(this.reciveCode.Text.Trim()))
            {
                SitePublicFunction.Alert(this.Page, "请输入验证码");
                return;
            }
            // "1" selects mobile and "2" email verification; any other value, a missing cookie
            // included, stops with a prompt to choose a type.
            string checktype = SitePublicFunction.GetCookieParas("DataCheckType");
            long userid = AdminUser.Current().ID;
            string returnmsg = string.Empty;
            using (CloudBusinessLogic cloudob = new CloudBusinessLogic())
            {
                if (checktype == "1")//手机号
                {
                    // The hint text is set before verification, so it matches the chosen channel
                    // even when the code is rejected.
                    checktip.InnerText = "点击获取手机安全校验码";
                    if (!cloudob.Cloud_Msg_VerifyMobileCode(userid, this.reciveCode.Text.Trim(), out returnmsg))
                    {
                        ClientScript.RegisterClientScriptBlock(this.GetType(), new Guid().ToString(), "alert('你输入的验证码不正确');", true);
                        return;
                    }
                }
                else if (checktype == "2")//邮箱
                {
                    checktip.InnerText = "点击获取邮箱安全校验码";
                    if (!cloudob.Cloud_Msg_VerifyEmailCode(userid, this.reciveCode.Text.Trim(), out returnmsg))
                    {
                        ClientScript.RegisterClientScriptBlock(this.GetType(), new Guid().ToString(), "alert('你输入的验证码不正确');", true);
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), new Guid().ToString(), "alert('请选择验证类型');", true);
                    return;
                }

                // Passwords are compared only after the code has been verified.
                if (this.newpws.Text != this.renewpws.Text)
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), new Guid().ToString(), "alert('两次密码不一至');", true);
                    return;
                }
            }

            DBFactory dbFactory = DBFactory.Create(false);
            long result = 0;

            try
            {
                // The value stored is the MD5 of the new password concatenated with PublicKey, not
                // the password itself.
                result = dbFactory.Factory.Update("T_Options", new Factory.FieldCollect(new string[] { "DataManagerPws" }), new Factory.FieldValueCollect(new object[] { Shove._Security.Encrypt.MD5(this.newpws.Text + SitePublicFunction.PublicKey) }), "");
                dbFactory.CloseFactory(false);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
            }

            // result stays 0 when the update throws, and any zero or negative result is reported
            // as a failure.
            if (result <= 0)
            {
                SitePublicFunction.Alert(this.Page, "验证失败");
            }
            else
            {
                // On success the cookie is removed, so a later reset must pick its channel again,
                // and the client is sent back to the data manager.
                SitePublicFunction.DelCookie("DataCheckType");
                ClientScript.RegisterClientScriptBlock(this.GetType(), new Guid().ToString(), "alert('操作成功！');LeftHyLink('/Admin/Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",1,'/Admin/left.aspx')", true);
            }

            #endregion
        }
    }
}
