/*
 * Admin page that creates a new permission group for the current site or renames an existing one.
 * On first load, BindData reads the op, GroupId and isFram query values and shows the company
 * name; when editing, it also fills the name and description boxes from the T_TempSiteUserGroup
 * row. On submit, btnCommit_Click validates the two inputs and hands them to AddPowerGroup or
 * EditPowerGroup, which call CloudBusinessLogic and alert its error message on failure. When
 * isFram is "true" the page runs inside a parent dialog. In that case every response hides the
 * navigation menu and body class, and success is reported to the parent window by script instead
 * of an alert.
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
using Shove.DatabaseFactory;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Business;

public partial class AddBackPowerGroup : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // BindData runs only on the first request, so the boxes it fills are not overwritten
            // with stored values on postback.
            BindData();
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(Page);
        }
    }
    private void BindData()
    {
        // Called first so the dialog layout applies even when BindData returns early on an error.
        HideNavStyle();
        string error = string.Empty;
        var xmlElem = EIMS3_BPublicFunction.GetProjectInformation(out error);
        var isFram = Request["isFram"];
        // Any non-empty isFram shows the cancel button, while HideNavStyle reacts only to the
        // exact value "true".
        if (string.IsNullOrEmpty(isFram))
        {
            this.btnCancel.Visible = false;
        }
        if (xmlElem != null && xmlElem.HasAttribute("company"))
        {
            companyName.InnerText = xmlElem.Attributes["company"].Value.ToString();
        }

        // Maps op to a mode: a missing or non-numeric op gives -1 and so Add, 1 gives Edit, and
        // any other value such as 0 or 2 leaves op empty so no group is loaded.
        int opType = _Convert.StrToInt(Request["op"], -1);
        string op = string.Empty;
        if (opType < 0)
        {
            op = "Add";
        }
        else if (opType == 1)
        {
            op = "Edit";
        }
        //组Id
        long GroupId = -1;
        if (Request["GroupId"] != null)
        {
              // A GroupId that is present but not numeric becomes -1, which the edit branch treats
              // as not found.
              GroupId = _Convert.StrToLong(Request["GroupId"], -1);
        }
        if (op == "Edit")
        {
            titleOption.InnerText = "修改";
            // An edit without a positive GroupId alerts and stops, leaving both boxes blank.
            if (GroupId <= 0)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "未能找到当前组信息");
                return;
            }
            DataTable dt = null;
            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                // Reads the group row whose Id equals GroupId; only its name and description
                // columns are used below.
                dt = dbFactory.Factory.Open(CloudTempTableName.T_TempSiteUserGroup.ToString(), null, "Id=" + GroupId, "", 0, 1);
            }
            catch (Exception ex)
            {
                SitePublicFunction.SysError(ex);
                dbFactory.CloseFactory(true);
                return;
            }
            dbFactory.CloseFactory(false);
            // A missing row returns silently, so the form stays empty without any message.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            this.groupName.Value = dt.Rows[0]["name"].ToString();
            this.textMarket.Value = dt.Rows[0]["description"].ToString();
        }
    }

    /// <summary>
    /// Returns true only when Cloud_Save_CreatePowerGroup returns a positive id; the group is
    /// created for the current site with SitePower.使用权, on behalf of the logged-in admin.
    /// </summary>
    private bool AddPowerGroup(string name, string description)
    {
        long SiteId = SitePublicValue.SiteId;
        long OperatorUserId = AdminUser.Current().ID;
        string errorMsg = string.Empty;
        using (SolteVex.Business.CloudBusinessLogic logic = new SolteVex.Business.CloudBusinessLogic())
        {
            long PowerId = logic.Cloud_Save_CreatePowerGroup(SiteId, OperatorUserId, name, description,
            SolteVex.Business.BusinessEnum.SitePower.使用权, out errorMsg);
            if (PowerId <= 0)
            {
                // Re-applies the dialog layout because this postback response is about to show an
                // alert.
                HideNavStyle();
                EIMS3_BPublicFunction.Alert(this.Page, errorMsg);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Checks that no other group already uses the name, then updates through
    /// Cloud_Edit_UpdatePowerGroup. It returns false on a missing GroupId, a database error, a
    /// duplicate name or a failed update.
    /// </summary>
    private bool EditPowerGroup(string name, string description)
    {
        if (Request["GroupId"] == null)
        {
            return false;
        }
        long SiteId = SitePublicValue.SiteId;
        // A non-numeric GroupId becomes 0 here, unlike the -1 used by BindData.
        long GroupId = _Convert.StrToLong(Request["GroupId"], 0);
        long OperatorUserId = AdminUser.Current().ID;
        string errorMsg = string.Empty;
        DataTable dt = null;
        DBFactory dbFactory = DBFactory.Create(false);
        try
        {
            // Quotes are doubled for the SQL literal, so a name written O'Neil is matched as
            // 'O''Neil'. The Id!= filter excludes the group itself, so saving with its current
            // name passes.
            dt = dbFactory.Factory.Open(CloudTempTableName.T_TempSiteUserGroup.ToString(), new Factory.FieldCollect(new string[] { "Id" }), "Id!=" + GroupId + " and name='" + name.Replace("'", "''") + "'", string.Empty, 0, 0);
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return false;
        }
        dbFactory.CloseFactory(false);
        if (dt != null && dt.Rows.Count > 0)
        {
            HideNavStyle();
            EIMS3_BPublicFunction.Alert(this.Page, "该权限组已存在");
            return false;
        }
        using (SolteVex.Business.CloudBusinessLogic logic = new SolteVex.Business.CloudBusinessLogic())
        {
            bool rec = logic.Cloud_Edit_UpdatePowerGroup(OperatorUserId, GroupId, name, description, out errorMsg);
            if (!rec)
            {
                HideNavStyle();
                EIMS3_BPublicFunction.Alert(this.Page, errorMsg);
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// 是否隐藏导航条样式
    /// </summary>
    public void HideNavStyle()
    {
        //通过传递的业务值，判别是否来自账号管理
        bool isFrom = false;
        // Only the exact string "true" counts; other values keep the normal page chrome.
        if (Request["isFram"] != null && Request["isFram"].ToString() == "true")
        {
            isFrom = true;
        }
        if (isFrom)
        {
            //页面打开时，先关闭导航条，再绑定数据
            NaviMenu1.Visible = false;
            // Removing the body class drops the full-page styling so the content fits the dialog
            // frame.
            body.Attributes.Remove("class");
        }
    }
    /// <summary>
    /// Validates the inputs, then dispatches on op: a missing op is treated as add (2), 1 is edit,
    /// and any other value does nothing after validation.
    /// </summary>
    protected void btnCommit_Click(object sender, EventArgs e)
    {
        //操作类型
        int opType = _Convert.StrToInt(Request["op"], -1);
        string name = this.groupName.Value;
        string description = this.textMarket.Value;
        bool isFram = false;
        if (opType < 0)
        {
            opType = 2;
        }
        if (Request["isFram"] != null && Request["isFram"] == "true")
        {
            isFram = true;
        }
        // Each validation failure repeats the dialog-layout step because the postback re-renders
        // the whole page.
        if (string.IsNullOrEmpty(name))
        {
            //关闭导航条
            if (isFram)
            {
                NaviMenu1.Visible = false;
                body.Attributes.Remove("class");
            }
            EIMS3_BPublicFunction.Alert(this.Page, "请输入权限组名称");
            return;
        }
        // Names of 26 or more characters are rejected; names of exactly 25 pass.
        if (name.Length > 25)
        {
            //关闭导航条
            if (isFram)
            {
                NaviMenu1.Visible = false;
                body.Attributes.Remove("class");
            }
            EIMS3_BPublicFunction.Alert(this.Page, "权限组名称 字符长度不能超过100");
            return;
        }
        // Descriptions of up to 100 characters are accepted.
        if (description.Length > 100)
        {
            //关闭导航条
            if (isFram)
            {
                NaviMenu1.Visible = false;
                body.Attributes.Remove("class");
            }
            EIMS3_BPublicFunction.Alert(this.Page, "权限组描述 字符长度不能超过100");
            return;
        }
        if (opType == 2)//添加权限组
        {
            //添加成功后，清空上次的记录内容（权限组名称，权限组介绍）
            if (AddPowerGroup(name, description))
            {
                if (!isFram)
                {

                    // Outside a dialog the form stays open, so the boxes are cleared to be ready
                    // for the next entry.
                    this.groupName.Value = string.Empty;
                    this.textMarket.Value = string.Empty;
                    EIMS3_BPublicFunction.Alert(this.Page, "添加成功");
                }
                else
                {
                    NaviMenu1.Visible = false;
                    body.Attributes.Remove("class");
                    // Inside a dialog, the parent window's JqueryDialog.SubmitCompleted is told
                    // the result, and no alert is shown.
                    Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('添加成功', 'true', 'true');</script>");
                }
            }
        }
        else if (opType == 1)//修改权限组
        {
            if (EditPowerGroup(name, description))
            {
                if (!isFram)
                {
                    // The boxes are cleared after an edit as well; the page URL still carries the
                    // same op and GroupId.
                    this.groupName.Value = string.Empty;
                    this.textMarket.Value = string.Empty;
                    EIMS3_BPublicFunction.Alert(this.Page, "修改成功");
                }
                else
                {
                    NaviMenu1.Visible = false;
                    body.Attributes.Remove("class");
                    Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('修改成功', 'true', 'true');</script>");
                }
            }
        }
    }
}
