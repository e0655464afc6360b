/*
 * Adds or renames a WeChat user group from inside a dialog. The Id query value decides the mode on
 * every request. On first load it picks which group's name to show. On submit, an Id below 1
 * creates a new group and a positive Id renames the existing one. A successful save writes a
 * script telling the parent JqueryDialog that the submit completed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.WeiXin;

public partial class WeiXinAddGroup : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        WXUserGroup wxUG = WXUserGroup.Create(Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["Id"], -1));
        this.txtGroupName.Text = wxUG.Name;
    }
    protected void submit_Click(object sender, EventArgs e)
    {
        string strInfo = string.Empty;
        string gn = txtGroupName.Text;
        // A missing or non-numeric Id parses to 0, which means create.
        long id = Shove._Convert.StrToLong(System.Web.HttpContext.Current.Request["Id"], 0);
        if (id < 1)
        {
            WXUserGroup newGroup = WXUserGroup.Create();
            newGroup.Name = gn;
            newGroup = WXUserGroupCollection.Create().Add(newGroup, out strInfo);
            // The add counts as failed when it returns null or a group without a positive ID; the
            // reason is in strInfo.
            if (newGroup == null || newGroup.ID < 1)
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "添加会员组失败,原因:" + strInfo);
                return;
            }
            Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('创建成功', 'true', 'true');</script>");
        }
        else
        {
            WXUserGroup ugUpdate = WXUserGroup.Create(id);
            // A loaded ID below 1 is treated as no such group and is rejected before any update.
            if (ugUpdate.ID < 1)
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "无效的会员组！");
                return;
            }
            ugUpdate.Name = gn;
            if (!ugUpdate.Update(out strInfo))
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, strInfo);
                return;
            }
            Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('修改成功', 'true', 'true');</script>");
        }
    }
}
