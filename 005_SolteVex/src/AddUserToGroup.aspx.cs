/*
 * Lets an administrator add an account, entered by its number, to the admin user group named by
 * the GroupId query value. The first load shows the group's name. The add button checks the input
 * and passes the site, current admin, group and account ids to
 * CloudBusinessLogic.Cloud_Save_AddUserToGroup. On success it reloads the cached admin user and
 * rules and reports completion to the parent dialog. Each failed step shows an alert and switches
 * the page to its framed look, with no body class and no navigation menu.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Business;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using static SolteVex.Site.Business.SitePublicEnum;

public class AddUserToGroup : AdminBasePage
{
    protected HtmlHead Head1;
    protected MenuNav NaviMenu1;
    protected Label groupName;
    protected TextBox inputId;
    protected Label labelid;
    protected Label labelname;
    protected Label labeltime;
    protected Button btnAdd;
    protected HtmlGenericControl body;

    /// <summary>  页面加载事件 </summary>
    /// <param name="sender"> </param>
    /// <param name="e"> </param>  
    public void Page_Load(object sender, EventArgs e)
    {

        // Binds only on the first request; postbacks keep what the labels already hold in view
        // state.
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary> 初始化页面数据 </summary>
    private void BindData()
    {
        // isFram=true means the page sits in a frame, so the body class is dropped and the menu is
        // hidden.
        if (Request["isFram"] != null && Request["isFram"].ToString() == "true")
        {
            body.Attributes.Remove("class");
            NaviMenu1.Visible = false;
        }

        labelid.Text = string.Empty;
        labelname.Text = string.Empty;
        labeltime.Text = string.Empty;

        // A missing or non-numeric GroupId becomes -1 and leaves the group name blank.
        int UserGroupId = Shove._Convert.StrToInt(Request["GroupId"], -1);
        if (UserGroupId < 0)
        {
            return;
        }
        AdminUserGroup group = AdminUserGroup.Create(UserGroupId);
        if (group == null)
        {
            return;
        }
        groupName.Text = group.Name;

    }

    /// <summary> 按钮事件 </summary>
    /// <param name="sender"> </param>
    /// <param name="e"> </param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (Request["GroupId"] == null)
        {
            return;
        }
        long siteId = SitePublicValue.SiteId;
        long userId = AdminUser.Current().ID;
        string inputYdyId = inputId.Text.Trim();
        // Each rejection below re-applies the framed look without checking isFram.
        if (inputYdyId == "")
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请输入蓝桥账号！");
            body.Attributes.Remove("class");
            NaviMenu1.Visible = false;
            return;
        }

        // A non-numeric account parses to 0 and is rejected below, and so is a GroupId that does
        // not parse.
        long YdyId = Shove._Convert.StrToLong(inputYdyId, 0);
        long UserGroupId = Shove._Convert.StrToLong(Request["GroupId"].ToString(), 0);

        if (YdyId == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请输入有效的蓝桥账号！");
            body.Attributes.Remove("class");
            NaviMenu1.Visible = false;
            return;
        }
        if (UserGroupId == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "用户组参数错误！");
            body.Attributes.Remove("class");
            NaviMenu1.Visible = false;
            return;
        }

        string erro = string.Empty;
        using (CloudBusinessLogic bl = new CloudBusinessLogic())
        {
            if (!bl.Cloud_Save_AddUserToGroup(siteId, userId, UserGroupId, YdyId, out erro))
            {
                // The error text is JavaScript-encoded so quotes in it cannot end the alert
                // string, and a fresh GUID key keeps this block apart from any earlier
                // registration.
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), Guid.NewGuid().ToString(), "alert('" + HttpUtility.JavaScriptStringEncode(erro) + "');", true);
                body.Attributes.Remove("class");
                NaviMenu1.Visible = false;
                return;
            }
        }
        // The current admin user and the rules are reloaded after the save, before the parent
        // dialog is told it succeeded.
        AdminUser.Refresh();
        Rule.ResetUserRule();
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('添加成功', 'true', 'true');</script>");
    }
}
