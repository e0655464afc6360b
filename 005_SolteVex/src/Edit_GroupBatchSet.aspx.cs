/*
 * Lets an admin attach one admin user to a batch of member groups, given as comma-separated IDs in
 * the cnd request value. On first load Bind shows the chosen groups' names. btnSave_Click checks
 * the admin user and then writes the same BackUGroupId into every group within one DBFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;

public partial class Admin_Edit_GroupBatchSet : AdminBasePage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }
    }
    /// <summary>
    /// 根据传回来的参数取得会员组
    /// </summary>
    public void Bind()
    {
        string groupIds = Request["cnd"];
        if (string.IsNullOrEmpty(groupIds))
        {
            EIMS3_BPublicFunction.CloseDialog("请先选择会员组", false);
            return;
        }
        // Empty pieces are dropped and non-numeric ones become -1; for example "3,,x" gives [3,
        // -1].
        string[] gourpStr = groupIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        long[] Ids = new long[gourpStr.Length];
        for (int i = 0; i < Ids.Length; i++)
        {
            Ids[i] = _Convert.StrToLong(gourpStr[i], -1);
        }
        string strErr = string.Empty;

        List<UserGroup> groupList = UserGroup.Create(Ids);
        StringBuilder strNames = new StringBuilder();
        foreach (UserGroup group in groupList)
        {
            // Every name gets a leading comma that is trimmed afterwards, so names A and B become
            // ",A,B" and then "A,B".
            strNames.Append(",").Append(group.Name);
        }
        groupNames.Text = strNames.ToString().TrimStart(new char[] { ',' }); ;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string groupIds = Request["cnd"];
        // With no group list there is nothing to save, and this returns without any message.
        if (string.IsNullOrEmpty(groupIds)) return;
        long backUGroupId = _Convert.StrToLong(textBackUGroupId.Text, -1);

        AdminUser user = AdminUser.Create(backUGroupId);//绑定的管理员用户
        // An ID below 1 means no admin user was found for the entered value.
        if (user.ID < 1)
        {
            SitePublicFunction.Alert(this.Page, "请到系统设置添加该用户的网站访问权!");
            return;
        }
        // The user must hold system rule 7 before any group is changed.
        if (!user.HasSystemRule(7))
        {
            SitePublicFunction.Alert(this.Page, "请先授权会员管理跟购物车管理权限!");
            return;
        }
        string[] gourpStr = groupIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        long[] Ids = new long[gourpStr.Length];
        for (int i = 0; i < Ids.Length; i++)
        {
            Ids[i] = _Convert.StrToLong(gourpStr[i], -1);
        }
        string strErr = string.Empty;

        List<UserGroup> groupList = UserGroup.Create(Ids);
        DBFactory df = DBFactory.Create(true);
        foreach (UserGroup group in groupList)
        {
            group.BackUGroupId = backUGroupId;
            // The first failed update stops the loop and closes the factory with true. Only when
            // all updates succeed is it closed with false and the dialog closed with a success
            // message.
            if (!group.Update(out strErr))
            {
                df.CloseFactory(true);
                SitePublicFunction.Alert(this.Page, "保存失败");
                return;
            }
        }
        df.CloseFactory(false);
        EIMS3_BPublicFunction.CloseDialog("保存成功", true);
    
    }
}
