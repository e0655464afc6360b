/*
 * Renders and saves the back-office permission settings of one admin account or permission group,
 * and only the site owner may use it. On the first request, Page_Load calls BindData, which reads
 * the query string (ifFram, UserId, viewoption, option). It turns non-owners away, resolves the
 * target account and stores it in the adminUser field. It then builds navigation-power user
 * controls and system-rule checkboxes from the RuleSystem list through the Init* helpers, which
 * all read that field and so must run after it is set. On save, confirm_Click reads the hidden
 * idList, checks the target, replaces its T_BPower rows and then calls Rule.ResetUserRule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Shove;
using DatabaseFactory = Shove.DatabaseFactory;

using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;

using SolteVex.Ajax;
using System.Data;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Service.Base;
using Rule = SolteVex.Site.Business.Navigate.AdminRule.Rule;


/// <summary>
/// Implements the IRequiresSessionState marker so ASP.NET loads session state for every request to
/// this page.
/// </summary>
public class BackGPower : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    //record the operate user
    private SolteVex.Site.Business.Navigate.AdminRule.IAdminUser adminUser;

    /// <summary>
    /// Markup-declared controls; the page never creates them, it only switches their Visible flag,
    /// inner text or HTML, and class attributes depending on the query string.
    /// </summary>
    protected MenuNav NaviMenu1;
    protected HtmlGenericControl top;
    protected DropDownList userList;
    protected HtmlGenericControl selectUser;
    protected HtmlGenericControl owenerType;
    protected HtmlGenericControl userType;
    protected HtmlGenericControl selectType;
    protected HtmlGenericControl defaultaspx;
    protected HtmlGenericControl powerList;
    protected HtmlGenericControl shortCut;
    protected CheckBox datamanager;
    protected HtmlGenericControl nData;
    protected HtmlGenericControl titleUser;
    protected HtmlGenericControl eBuy;
    protected HtmlGenericControl nUser;
    protected CheckBox sysmanager;
    protected HtmlGenericControl nSet;
    protected HtmlGenericControl sysSet;
    protected HtmlGenericControl titleMobile;
    protected HtmlGenericControl mobile;
    protected HtmlGenericControl nMobel;
    protected Button confirm;
    protected HtmlGenericControl cmdDiv;
    protected HtmlGenericControl warning;
    protected HiddenField idList;
    protected Literal litJs;
    protected HtmlGenericControl body_Main;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Binding happens only on the first request; on postback the dynamically added controls
        // are not rebuilt, so confirm_Click relies only on the hidden idList field and the query
        // string.
        if (!IsPostBack)
        {

            #region 绑定数据

            BindData();

            #endregion

            //不是强制查看
            if (Request["isGroupUser"] != null)
            {
                // When isGroupUser is present, with any value, the injected script makes every
                // checkbox swallow its clicks and the save button is disabled, giving a read-only
                // view; userList_SelectedIndexChanged sets this flag for items whose text starts
                // with a full-width space.
                litJs.Text = "<script type='text/javascript'>$('input:checkbox').bind('click',function(){return false;});</script>";  //非查看模式，按钮置为不可用'
                confirm.Enabled = false;
            }
            else
            {
                confirm.Enabled = true;                 //查看模式，按钮置为可用'
            }

            // Runs on every first load, whatever mode BindData chose and even when BindData
            // returned early.
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(Page);
        }
    }

    /// <summary>
    /// 绑定数据前预处理
    /// </summary>
    protected void BindData()
    {
        // -1 marks "no user given"; later -1 and 0 are both treated as the site owner.
        long cUserId = -1;              //初始用户id为-1
        string option = "";
        bool isFram = false;            //是否是iframe

        #region 初始化 隐藏部分非必要控件

        //权限组Id参数
        int BelongGroup = Shove._Convert.StrToInt(Request["BelongGroup"], -1);

        // Only the presence of ifFram is tested, so the ifFram=0 that the user list's redirect
        // adds still counts as iframe mode; this flag also makes the owner-only error go to the
        // parent dialog instead of the error page.
        if (Request["ifFram"] != null)
        {
            isFram = true;
            top.Visible = false;
            body_Main.Attributes.Remove("class");
        }
        else
        {
            top.Visible = true;
        }

        #endregion

        #region 获取用户Id

        if (Request["UserId"] != null)
        {
            // Accepts a value such as "id=42": Split('=')[1] gives "42" and cUserId becomes 42.
            // Anything that doesn't parse, such as "id=abc", gives -1.
            if (Request["UserId"].Contains("="))
            {
                cUserId = Shove._Convert.StrToLong(Request["UserId"].Split('=')[1], -1);

            }
            else
            {
                cUserId = Shove._Convert.StrToLong(Request["UserId"], -1);
            }
        }

        #endregion

        #region 初始化 设置工具

        if (Request["viewoption"] != null)
        {
            // The lowercased value picks a mode: "view" hides the user selector and command area,
            // "save" hides the selector and sets an account title, and any other value hides the
            // warning, command area and title. The same string later decides, in each Init*
            // helper, whether controls are editable and which onclick handler they get.
            option = Request["viewoption"].ToLower();
            if (option == "view")
            {
                this.selectUser.Style.Add("display", "none");
                this.cmdDiv.Visible = false;
            }
            else if (option == "save")
            {
                this.selectUser.Style.Add("display", "none");
                // The title uses cUserId as parsed so far, before -1 or 0 is replaced by the
                // owner's ID, and a matching permission group overwrites it further down.
                this.selectType.InnerHtml = "犀牛云账号" + " " + cUserId + "  " + "网站使用权" + " " + "明细设置";
                this.selectType.Attributes.Add("class", "saveTitle");
            }
            else//列表
            {
                this.warning.Visible = false;
                this.cmdDiv.Visible = false;
                this.selectType.Visible = false;
            }
        }
        else
        {
            // Without viewoption, both account-type buttons are hidden as well as the warning and
            // title.
            this.warning.Visible = false;
            this.selectType.Visible = false;
            this.owenerType.Visible = false;
            this.userType.Visible = false;
        }
        #endregion

        #region 获取用户权限数据

        AdminUser currentUser = AdminUser.Current();
        AdminUser ower = AdminUser.Ower();

        // Only the site owner may continue; returning here leaves every rights section empty, and
        // in iframe mode the message is sent to the parent's JqueryDialog.SubmitCompleted instead
        // of SysError.
        if (!currentUser.IsOwer)
        {
            if (isFram)
            {
                Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('对不起，此功能只能网站所有者才能操作', 'false', 'false');</script>");
            }
            else
            {
                SitePublicFunction.SysError(new Exception("对不起，此功能只能网站所有者才能操作"));
            }
            return;
        }

        #region 组织用户选择项

        //所有用户
        string strWhere = String.Empty;
        List<AdminUser> listAllSites = AdminUser.QueryByObject(string.Empty, string.Empty, 0, 0, out strWhere);

        //所有用户组
        List<AdminUserGroup> listAllUserGroups = AdminUserGroup.QueryByObject(string.Empty, string.Empty, 0, 0, out strWhere);

        /**如果是查看指定用户，需要将标题定位清晰*/
        AdminUserGroup currentUserGroup = listAllUserGroups.Find(delegate(AdminUserGroup item) { return item.ID == cUserId; });
        //组别查看
        if (currentUserGroup != null)
        {
            // cUserId is looked up among the group IDs; when a group has that ID, the title shows
            // the group name instead of the account number.
            this.selectType.InnerHtml = "权限组" + " " + currentUserGroup.Name + "  " + "网站使用权" + " " + "明细设置";
        }

        #endregion

        // The e-commerce section is shown when either the EBuy service or the member service is
        // on; otherwise only its title gets the not-opened suffix and nUser keeps its markup
        // visibility.
        if (SolteVex.Ajax.Admin.DataListFunction.IsOpenEBuyOneService || SolteVex.Site.Business.SitePublicValue.Service.IsOpenMember)
        {
            this.nUser.Visible = true;
            this.titleUser.InnerText = "电商运营";
        }
        else
        {
            this.titleUser.InnerText = "电商运营【未开通】";
        }

        if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0)
        {
            this.titleMobile.InnerText = "手机网站";
        }
        else
        {
            this.titleMobile.InnerText = "手机网站【未开通】";
        }

        //用户Id为无效值，或者为所有者的Id
        if (cUserId == -1 || (ower.ID == cUserId) || cUserId == 0)
        {
            // An unknown or owner ID resolves to the owner; the command area is hidden, so the
            // owner's own rights are shown but cannot be submitted from here.
            cUserId = ower.ID;
            this.cmdDiv.Visible = false;
            this.userType.Attributes.Add("class", "activeBtn");
            this.owenerType.Attributes.Add("class", "normalBtn");
        }
        else
        {
            //网站管理员不可用
            this.nSet.Visible = false;
            // For any other target, the site-settings, data, system and mobile navigation blocks
            // and the warning are hidden.
            this.nData.Visible = false;
            this.sysSet.Visible = false;
            this.nMobel.Visible = false;


            this.warning.Visible = false;

            this.userType.Attributes.Add("class", "normalBtn");
            this.owenerType.Attributes.Add("class", "activeBtn");
        }
        #endregion

        // Only root navigation entries (ParentId -1) flagged for background display become power
        // lists; if there are none, the method returns before adminUser is set and no rights
        // section is filled.
        List<Navigate> navigateRootList = NavigateCollection.Create().ChildrensByObject("ParentId=-1 and BackgroundShow=1", string.Empty, 0, 0);
        if (navigateRootList == null || navigateRootList.Count <= 0)
        {
            return;
        }

        // The numeric option chooses how the target is loaded: as a group, as a user by cUserId,
        // or as the logged-in user, which ignores cUserId. A missing or unmatched value, such as
        // -1, leaves adminUser null and stops binding.
        Model option2 = (Model)Shove._Convert.StrToInt(Request["option"], -1);
        if (option2 == Model.PowerMangeToGroup)//编辑组
        {
            this.adminUser = AdminUserGroup.Create(cUserId);
        }
        else if (option2 == Model.PowerMange)
        {
            this.adminUser = AdminUser.Create(cUserId);
        }
        else if (option2 == Model.PowerMangeToCurrentUesr)
        {
            this.adminUser = AdminUser.Create(AdminUser.Current().ID);
        }

        if (this.adminUser == null)
        {
            return;
        }

        // Navigation powers are bound first, then the system-rule sections, which all filter the
        // same sysRuleList.
        InitNaviPower(navigateRootList, option, cUserId);

        List<RuleSystem> sysRuleList = RuleSystem.QueryByObject(string.Empty, string.Empty, 0, 0, out strWhere);
        if (sysRuleList == null || sysRuleList.Count == 0)
        {
            return;
        }

        //默认页面
        InitDefaultPage(sysRuleList, option);

        //快捷工具
        InitShortCutManager(sysRuleList, option);

        //电子交易权限
        InitEBuy(sysRuleList, option, currentUser.ID);

        //手机触屏版权限
        InitMobileSite(sysRuleList, option);
    }

    /// <summary>
    /// 栏目管理权限初始化
    /// </summary>
    /// <param name="list"></param>
    private void InitNaviPower(List<Navigate> list, string option, long userId)
    {
        // The counter gives each dynamic control a distinct ID (naviPower0, naviPower1, …), which
        // ASP.NET needs to tell sibling controls apart.
        int index = 0;

        foreach (Navigate navigate in list)
        {
            // One EIMS_NaviPowerList control per root navigation entry; every property is assigned
            // before BindNaviData so the control binds with them.
            UserControl u = (UserControl)LoadControl("/Admin/Controls/EIMS_NaviPowerList.ascx");

            INaviPowerList iList = (INaviPowerList)u;
            iList.NavigateId = (int)navigate.ID;
            // The mode is parsed again from the query string rather than passed in, so it matches
            // the value BindData used to choose adminUser.
            iList.Option = (Model)Shove._Convert.StrToInt(Request["option"], -1);
            iList.UserId = userId;
            iList.DefaultValue = adminUser.HasNavigateRule(navigate.ID);
            // The lists can be edited only in save mode; in view, list or no-option mode they are
            // read-only.
            iList.Enabled = option == "save" ? true : false;
            iList.BindNaviData();

            //绑定时使用
            u.ID = "naviPower" + index;
            // The BaseClass attribute tags the control for binding, as the existing comment notes.
            u.Attributes.Add("BaseClass", "EIMS_NaviPowerList");
            this.powerList.Controls.Add(u);

            index++;
        }
    }

    /// <summary>
    /// 快捷工具初始化
    /// </summary>
    /// <param name="ruleSysList"></param>
    private void InitShortCutManager(List<RuleSystem> ruleSysList, string option)
    {
        // The default and "save" handlers are the same; "view" passes true as the second argument.
        // Owner targets always get the true variant further down, whatever the mode.
        string OnClickEvent = "ChangePower(this)";
        if (option == "save")
        {
            OnClickEvent = "ChangePower(this)";
        }
        else if (option == "view")
        {
            OnClickEvent = "ChangePower(this,true)";
        }

        // Only the rule with ID 2 is shown as a shortcut tool.
        List<RuleSystem> list = ruleSysList.FindAll((RuleSystem item) => { return item.ID == 2; });
        if (list == null || list.Count == 0)
        {
            return;
        }

        foreach (var item in list)
        {
            CheckBox chkInput = new CheckBox();       //选择标记

            chkInput.Text = item.Name;
            chkInput.InputAttributes.Add("nId", item.ID.ToString());

            // The local flag named enabled means "lock": when true, the box is disabled and never
            // checked. It starts false, so boxes are enabled by default.
            bool enabled = false;
            if (item.ID == 4)
            {
                enabled = !SolteVex.Site.Business.SitePublicValue.Service.IsOpenContentCheck;
            }

            chkInput.Enabled = !enabled;

            //不是所有者
            if (!adminUser.IsOwer)
            {
                // For a non-owner target, the box is checked only if the target holds the rule; an
                // owner target always gets it checked, because the owner has every right.
                if (adminUser.HasSystemRule(item.ID))
                {
                    chkInput.Checked = enabled ? false : true;
                }
                chkInput.Attributes.Add("onclick", OnClickEvent);
            }
            else
            {
                //该组拥有所有权限
                chkInput.Checked = enabled ? false : true;
                chkInput.Attributes.Add("onclick", "ChangePower(this,true)");
            }

            this.shortCut.Controls.Add(chkInput);
            this.shortCut.Controls.Add(chkInput);
        }



    }

    /// <summary>
    /// 默认页面初始化
    /// </summary>
    /// <param name="ruleSystemList"></param>
    private void InitDefaultPage(List<RuleSystem> ruleSystemList, string option)
    {
        string OnClickEvent = "ChangePower(this)";
        if (option == "save")
        {
            OnClickEvent = "ChangePower(this)";
        }
        else if (option == "view")
        {
            OnClickEvent = "ChangePower(this,true)";
        }

        // Rules of Type 1 are default-page candidates, but only ID 3 is rendered; the other Type 1
        // rules are skipped without output.
        List<RuleSystem> list = ruleSystemList.FindAll(delegate(RuleSystem item) { return item.Type == 1; });
        foreach (RuleSystem item in list)
        {
            CheckBox chkInput = new CheckBox();       //选择标记

            chkInput.Text = item.Name;
            chkInput.InputAttributes.Add("nId", item.ID.ToString());

            if (item.ID == 3)//此处的前台首页默认取消，注意取消页面的时候需要全部取消
            {
                //不是所有者
                if (!adminUser.IsOwer)
                {
                    if (adminUser.HasSystemRule(item.ID))
                    {
                        chkInput.Checked = true;
                    }
                    chkInput.Attributes.Add("onclick", OnClickEvent);
                }
                else
                {
                    //该组拥有所有权限
                    chkInput.Checked = true;
                    chkInput.Attributes.Add("onclick", "ChangePower(this,true)");
                }
                this.defaultaspx.Controls.Add(chkInput);
            }
        }

    }

    /// <summary>
    /// 初始化电子交易
    /// </summary>
    /// <param name="sysRuleList"></param>
    private void InitEBuy(List<RuleSystem> sysRuleList, string option, long userId)//注意：控件里面的权限时层级关系
    {

        int index = 0;

        // The e-commerce section uses the root rule with ID 3 and ParentId -1; the control
        // receives the whole rule list and the root ID so BindSysPower can build the nested rule
        // levels under it.
        List<RuleSystem> eSysRuleList = sysRuleList.FindAll(delegate(RuleSystem item) { return (item.ID == 3 && item.ParentId == -1); });
        foreach (RuleSystem item in eSysRuleList)
        {
            // The counter is incremented before use, so these IDs start at ebuypower1, unlike the
            // navigation lists that start at naviPower0.
            index++;

            UserControl u = (UserControl)LoadControl("/Admin/Controls/EIMS_NaviPowerList.ascx");

            INaviPowerList iList = (INaviPowerList)u;

            iList.NavigateId = (int)item.ID;
            iList.Option = (Model)Shove._Convert.StrToInt(Request["option"], -1);
            iList.UserId = userId;
            iList.DefaultValue = adminUser.HasSystemRule(item.ID);
            iList.Enabled = option == "save" ? true : false;
            iList.BindSysPower(sysRuleList, (int)item.ID);

            //绑定时使用
            u.ID = "ebuypower" + index;
            u.Attributes.Add("BaseClass", "EIMS_NaviPowerList");
            this.eBuy.Controls.Add(u);
        }
    }

    /// <summary>
    /// 手机触屏版权限
    /// </summary>
    /// <param name="ruleSysList"></param>
    private void InitMobileSite(List<RuleSystem> ruleSysList, string option)
    {
        string OnClickEvent = "ChangePower(this)";
        if (option == "save")
        {
            OnClickEvent = "ChangePower(this)";
        }
        else if (option == "view")
        {
            OnClickEvent = "ChangePower(this,true)";
        }

        // Mobile rules are those of Type 4. Here the lock flag starts true, so every box is
        // disabled and unchecked except ID 14 when IsOpenMobile > 0. Example: with IsOpenMobile =
        // 1, box 14 is enabled and checked if held, while any other Type 4 box stays disabled and
        // unchecked.
        List<RuleSystem> list = ruleSysList.FindAll((RuleSystem item) => { return item.Type == 4; });
        foreach (var item in list)
        {
            CheckBox chkInput = new CheckBox();       //选择标记

            chkInput.Text = item.Name;
            chkInput.InputAttributes.Add("nId", item.ID.ToString());

            bool enabled = true;
            if (item.ID == 14)
            {
                enabled = SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0 ? false : true;
            }

            chkInput.Enabled = !enabled;
            //不是所有者
            if (!adminUser.IsOwer)
            {
                if (adminUser.HasSystemRule(item.ID))
                {
                    chkInput.Checked = enabled ? false : true;
                }
                chkInput.Attributes.Add("onclick", OnClickEvent);
            }
            else
            {
                //该组拥有所有权限
                chkInput.Checked = enabled ? false : true;
                chkInput.Attributes.Add("onclick", "ChangePower(this,true)");
            }

            this.mobile.Controls.Add(chkInput);
        }



    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void userList_SelectedIndexChanged(object sender, EventArgs e)
    {
        string url = Request.Url.ToString();

        // Items whose text starts with a full-width space (U+3000) redirect with isGroupUser=true,
        // which gives the read-only view; other items redirect without it. In both cases the
        // existing query string is dropped and replaced by ifFram and UserId only.
        if (userList.SelectedItem.Text.StartsWith("　"))
        {
            if (url.Contains("?"))
            {
                Response.Redirect(url.Substring(0, url.IndexOf("?")) + "?isGroupUser=true&ifFram=0&UserId=" + userList.SelectedValue);
            }
            else
            {
                Response.Redirect(url + "?isGroupUser=true&ifFram=0&UserId=" + userList.SelectedValue);
            }

            return;
        }

        if (url.Contains("?"))
        {
            Response.Redirect(url.Substring(0, url.IndexOf("?")) + "?ifFram=0&UserId=" + userList.SelectedValue);
        }
        else
        {
            Response.Redirect(url + "?ifFram=0&UserId=" + userList.SelectedValue);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void confirm_Click(object sender, EventArgs e)
    {
        // The owner check is repeated on postback because the button click is handled separately
        // from BindData.
        if (!AdminUser.Current().IsOwer)
        {
            EIMS3_BPublicFunction.Alert(Page, "对不起，此功能只能网站所有者才能操作");
            return;
        }

        string possessIdStr = idList.Value;

        // idList must hold three '|'-separated parts: comma-separated navigation IDs,
        // comma-separated system IDs, and '&'-separated shortcut groups written as "parent:id,id".
        // Example: "5,7|2|9:11,12&10:" gives navigation 5 and 7, system 2, shortcut children 11
        // and 12 under 9, while "10:" has no children and is skipped.
        string[] idType = possessIdStr.Split('|');  //系统权限 快捷工具栏权限 栏目权限

        string[] navIdList = idType[0].Split(',');   //栏目权限Id
        string[] idSysType = idType[1].Split(',');//系统权限Id

        string[] idShortCutType = idType[2].Split('&'); //快捷工具栏权限Id

        string uid = Request["UserId"]; //获取用户Id

        long uidValue;
        // Here UserId must be a plain long, unlike BindData, which also accepted "name=value"; it
        // is rewritten from the parsed number before it is put into filters.
        if (!long.TryParse(uid, out uidValue))
        {
            EIMS3_BPublicFunction.Alert(Page, "未知的用户");
            return;
        }
        uid = uidValue.ToString();

        //普通用户Id
        bool isNormalUser = false;
        // isUser decides which record is checked. For a user, the save is refused when the user
        // belongs to a group, whose rights must be edited instead; for a group, it is refused when
        // site_name is empty or "无".
        if (Request["isUser"] != null && Shove._Convert.StrToBool(Request["isUser"], false))
        {
            isNormalUser = true;
        }

        if (isNormalUser)
        {
            DataTable dt = null;

            // Read-only lookup; the factory is closed with true on exception and with false after
            // a normal read.
            DBFactory factory = DBFactory.Create(false);
            try
            {
                dt = factory.Factory.Open(CloudTempTableName.T_TempImpowerUser.ToString(), null, "id=" + uid, "", 0, 1);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                factory.CloseFactory(true);
                return;
            }

            factory.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                EIMS3_BPublicFunction.Alert(Page, "未找到用户数据");
                return;
            }

            if (!string.IsNullOrEmpty(dt.Rows[0]["group_id"].ToString()))
            {
                EIMS3_BPublicFunction.Alert(Page, "用户 " + dt.Rows[0]["name"] + " 属于权限组 " + dt.Rows[0]["group_name"] + ",请更改权限组的权限");
                return;
            }
        }
        else
        {
            DataTable dt = null;

            DBFactory factory = DBFactory.Create(false);
            try
            {
                dt = factory.Factory.Open(CloudTempTableName.T_TempSiteUserGroup.ToString(), null, "id=" + uid, "", 0, 1);
            }
            catch (Exception ex)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            factory.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                EIMS3_BPublicFunction.Alert(Page, "未找到权限组数据");
                return;
            }

            if (string.IsNullOrEmpty(dt.Rows[0]["site_name"].ToString()) || dt.Rows[0]["site_name"].ToString() == "无")
            {
                EIMS3_BPublicFunction.Alert(Page, "权限组 " + dt.Rows[0]["name"] + " 未授权,请先对该组授权");
                return;
            }
        }

        // The row in GetUsersId for this ID supplies the IdType stored with every inserted power
        // row; if there is no row or no type, the save stops before anything is written.
        DataTable dtUsersId = Rule.GetUsersId();        //所有有效用户的独一id
        string type = "";

        if (dtUsersId == null || dtUsersId.Rows.Count <= 0)
        {
            EIMS3_BPublicFunction.Alert(Page, "未知的用户");
            return;
        }
        else
        {
            DataRow[] drs = dtUsersId.Select("Id=" + uid);
            if (drs.Length > 0)
            {
                type = drs[0]["IdType"].ToString();
            }
        }

        if (string.IsNullOrEmpty(type))
        {
            EIMS3_BPublicFunction.Alert(Page, "未知的用户");
            return;
        }

        // Every delete and insert shares this one factory. The target's existing rows with
        // BelongGroup -1 are deleted first, so a save replaces the previous set instead of adding
        // to it, and any insert that reports 0 or fewer rows closes the factory with true and
        // stops the save.
        DBFactory factor = DBFactory.Create(true);
        try
        {
            //栏目权限设置
            //先删除前次记录
            factor.Factory.Delete("T_BPower", "UserId='" + uid + "' and BelongGroup=-1");  //筛选普通用户的

            //编辑
            foreach (string id in navIdList)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    // Navigation powers are stored with Type "navigate" and no ParentId.
                    if (factor.Factory.Insert("T_BPower", new DatabaseFactory.Factory.FieldCollect(new string[] { "UserId", "PowerId", "Type", "IdType" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { uid, id, "navigate", type })) <= 0)
                    {
                        factor.CloseFactory(true);
                        EIMS3_BPublicFunction.Alert(Page, "保存失败!");
                        return;
                    }
                }
            }

            //系统权限设置
            foreach (string id in idSysType)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    // System powers are stored with Type "system".
                    if (factor.Factory.Insert("T_BPower", new DatabaseFactory.Factory.FieldCollect(new string[] { "UserId", "PowerId", "Type", "IdType" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { uid, id, "system", type })) <= 0)
                    {
                        factor.CloseFactory(true);
                        EIMS3_BPublicFunction.Alert(Page, "保存失败!");
                        return;
                    }
                }
            }

            //快捷设置
            foreach (string id in idShortCutType)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    // Empty pieces are dropped, so "9:" or ":" gives fewer than two parts and adds
                    // no rows.
                    string[] nt = id.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (nt.Length > 1)
                    {
                        string[] ids = nt[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string tid in ids)
                        {
                            // Shortcut children are also stored as "navigate" rows, told apart
                            // from the plain navigation rows by ParentId, which holds the group's
                            // parent ID nt[0].
                            if (factor.Factory.Insert("T_BPower", new DatabaseFactory.Factory.FieldCollect(new string[] { "UserId", "PowerId", "Type", "IdType", "ParentId" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { uid, tid, "navigate", type, nt[0] })) <= 0)
                            {
                                factor.CloseFactory(true);
                                EIMS3_BPublicFunction.Alert(Page, "保存失败!");
                                return;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            factor.CloseFactory(true);
            SitePublicFunction.SysError(ex);
            return;
        }

        // Closed with false only after every insert has succeeded.
        factor.CloseFactory(false);

        //清除权限
        if (!Rule.ResetUserRule())
        {
            // Runs only after the rows are saved; a false result shows the failure message, even
            // though the T_BPower rows have already been replaced.
            EIMS3_BPublicFunction.Alert(Page, "操作失败");
            return;
        }
        // Success closes the dialog with a message and no error flag.
        EIMS3_BPublicFunction.CloseDialog("保存成功", false);
    }
    /// <summary>
    /// Hides the inherited Profile and returns the context profile cast to DefaultProfile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    /// <summary>
    /// Exposes the current HttpApplication from the request context.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
}
