/*
 * Dialog page for setting a member group's level thresholds and its assigned back-office admin.
 * BindData loads the UserGroup by Id. It shows the admin field only to the site owner or to the
 * admin already assigned, then, when the group-level service is on, fills the shopping money and
 * integral values; a non-negative value means it is set. submit turns unchecked or unparseable
 * boxes into -1 and requires the chosen admin to pass HasSystemRule(7). It writes the levels only
 * when the service is on and the admin only when the operator is owner, then saves with Update.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public partial class Admin_Edit_GroupLevelSet : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        long id = Shove._Convert.StrToInt(Request["Id"].ToString(), -1);
        if (id <= 0)
        {
            return;
        }
        UserGroup group = UserGroup.Create(id);
        if (group.ID < 1)
        {
            return;
        }

        AdminUser user = AdminUser.Current();
        if (user.ID <= 0)
        {
            return;
        }
        // Anyone who is neither owner nor the group's current admin cannot see the field; submit
        // also ignores it for them.
        if (!user.IsOwer && group.BackUGroupId != user.ID)
        {
            this.liUGroupId.Visible = false;
        }
        else
        {
            // A BackUGroupId of 0 or less means no admin is assigned, so the box stays unchecked.
            if (group.BackUGroupId > 0)
            {
                this.checkBackUGroupId.Checked = true;
                this.textBackUGroupId.Text = group.BackUGroupId.ToString();
            }
        }
        // With the level service off, both level fields are hidden and left unfilled.
        if (!SitePublicValue.Service.IsOpenUserGroupLevel)
        {
            this.liShopingMoney.Visible = false;
            liIntegral.Visible = false;
            return;
        }

        // 0 counts as a set value; only negatives such as -1 mean unset.
        if (group.ShoppingMoney >= 0)
        {
            this.checkShopingMoney.Checked = true;
            this.textShopingMoney.Text = group.ShoppingMoney.ToString();
        }
        if (group.Integral >= 0)
        {
            this.checkIntegral.Checked = true;
            this.textIntegral.Text = group.Integral.ToString();
        }
    }

    protected void submit(object sender, EventArgs e)
    {
        int id = Shove._Convert.StrToInt(Request["Id"].ToString(), -1);
        if (id <= 0)
        {
            return;
        }
        int shoppingMoneySet = -1;
        int integralSet = -1;
        int userIdSet = -1;
        if (checkShopingMoney.Checked)
        {
            // Unparseable input becomes -1, the same as unchecking, so "abc" clears the threshold.
            shoppingMoneySet = Shove._Convert.StrToInt(textShopingMoney.Text, -1);
        }
        if (checkIntegral.Checked)
        {
            integralSet = Shove._Convert.StrToInt(textIntegral.Text, -1);
        }
        string errorMsg = string.Empty;
        if (checkBackUGroupId.Checked)
        {
            // The admin must exist before the rule check; an id below 1 means no such admin.
            AdminUser user = AdminUser.Create(Shove._Convert.StrToLong(textBackUGroupId.Text, -1));
            if (user.ID < 1)
            {
                SitePublicFunction.Alert(this.Page, "请到系统设置添加该用户的网站访问权!");
                return;
            }
            else
            {
                if (!user.HasSystemRule(7))
                {
                    SitePublicFunction.Alert(this.Page, "请先授权会员管理跟购物车管理权限!");
                    return;
                }
            }
            userIdSet = Shove._Convert.StrToInt(textBackUGroupId.Text, -1);
        }

        AdminUser operatorUser = AdminUser.Current();
        if (operatorUser.ID <= 0)
        {
            return;
        }

        UserGroup userGroup = UserGroup.Create(id);
        if (SitePublicValue.Service.IsOpenUserGroupLevel)
        {
            userGroup.ShoppingMoney = shoppingMoneySet;
            userGroup.Integral = integralSet;
        }
        // Only the owner can change the assigned admin; for other operators the stored value is
        // kept.
        if (operatorUser.IsOwer)
        {
            if (userIdSet > 0)
            {
                userGroup.BackUGroupId = userIdSet;
            }
            else
            {
                // An owner who unchecks the box clears the assignment by storing -1.
                userGroup.BackUGroupId = -1;
            }
        }
        if (userGroup.Update(out errorMsg))
        {
            EIMS3_BPublicFunction.CloseDialog("保存成功", true);
        }
        else
        {
            SitePublicFunction.Alert(this.Page, "保存失败");
        }
    }
}
