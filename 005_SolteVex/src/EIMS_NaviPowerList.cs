/*
 * Builds the permission block for one navigation column or one system power in an admin rights
 * editor. Callers set Option and then UserId, which loads the group or user whose rights are
 * shown, along with Enabled and DefaultValue, and then call BindNaviData or BindSysPower. Each
 * bind fills the title check box and its click handlers, then walks a parent/child list
 * recursively, appending indented items to the type check box list with each parent before its
 * children. When Enabled, items are checked from the loaded user's rules; otherwise every item
 * takes DefaultValue and its click handler gets an extra true argument.
 */
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class EIMS_NaviPowerList : System.Web.UI.UserControl, INaviPowerList
{
    protected CheckBox title;
    protected HtmlImage imageBtn;
    protected CheckBox counter_1;
    protected CheckBox counter_2;
    protected HtmlGenericControl navipowertype_p;
    protected CheckBoxList type;

    #region Web/Application 对象访问
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
    #endregion 

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    private SitePublicEnum.Model _option;
    public SitePublicEnum.Model Option
    {
        get { return _option; }
        set { _option = value; }
    }
    private int _navigateId;
    public int NavigateId
    {
        get { return _navigateId; }
        set { _navigateId = value; }
    }
    private bool _enable;
    public bool Enabled
    {
        get { return _enable; }
        set { _enable = value; }
    }
    private bool _defaultValue;
    public bool DefaultValue
    {
        get { return _defaultValue; }
        set { _defaultValue = value; }
    }
    private long _userId;
    public long UserId
    {
        get { return _userId; }
        set
        {
            _userId = value;
            // loginUser is assigned only here and is read by both Init methods when Enabled is
            // true, so Option must be set before UserId. With Current the passed value is ignored
            // and the signed-in admin is loaded; any other Option leaves loginUser as it was.
            if (Option == SitePublicEnum.Model.Group)
            {
                loginUser = AdminUserGroup.Create(value);
            }
            else if (Option == SitePublicEnum.Model.User)
            {
                loginUser = AdminUser.Create(value);
            }
            else if (Option == SitePublicEnum.Model.Current)
            {
                loginUser = AdminUser.Create(AdminUser.Current().ID);
            }
        }
    }
    private int _powserType;
    public int PowserType
    {
        get { return _powserType; }
        set { _powserType = value; }
    }
    IAdminUser loginUser = null;
    
    public void BindSysPower(List<RuleSystem> powerList, int topPowerId)
    {
        // PowserType records which bind ran: 2 for system powers, 1 for navigation types.
        this.PowserType = 2;
        RuleSystem topPower = powerList.Find(item => item.ID == topPowerId);
        if (topPower == null)
        {
            return;
        }
        title.Text = topPower.Name;
        title.Checked = DefaultValue;
        // nId carries NavigateId here as well, not the system power id.
        title.Attributes.Add("nId", NavigateId.ToString());
        string clickEvent = "ChangePower(this)";
        // The two click handlers differ only by the extra true argument passed when the block is
        // not Enabled.
        if (Enabled)
        {
            clickEvent = "ChangePower(this)";
        }
        else
        {
            clickEvent = "ChangePower(this,true)";
        }
        title.Attributes.Add("onclick", clickEvent);
        counter_1.Attributes.Add("onclick", clickEvent);
        counter_2.Attributes.Add("onclick", clickEvent);
        //控件是否显示：如果没有下拉选项则不显示此控件;
        bool isAnyChildren = this.InitSysPowers(powerList, topPowerId, 0);
        if (!isAnyChildren)
        {
            this.imageBtn.Visible = false;
        }
    }
    public void BindNaviData()
    {
        PowserType = 1;
        Navigate navigate = Navigate.Create(NavigateId);
        title.Text = navigate.Name;
        title.Checked = DefaultValue;
        title.Attributes.Add("nId", NavigateId.ToString());
        string clickEvent = "ChangePower(this)";
        if (Enabled)
        {
            clickEvent = "ChangePower(this)";
        }
        else
        {
            clickEvent = "ChangePower(this,true)";
        }
        title.Attributes.Add("onclick", clickEvent);
        counter_1.Attributes.Add("onclick", clickEvent);
        counter_2.Attributes.Add("onclick", clickEvent);
        // The type-selection paragraph stays visible only when the request has viewoption=save.
        if (Request["viewoption"] != "save")
        {
            this.navipowertype_p.Visible = false;
        }
        // Only this column's types enabled for at least one of PC, mobile, WeChat or App are
        // listed; an empty result leaves the check box list empty.
        List<IDataType> powerList = navigate.TypeCollection.ChildrensAll().FindAll(item => item.NavigateId == (this.NavigateId)
                    && (item.IsPc || item.IsMobile || item.IsWeixin || item.IsApp)
                    );

        if (powerList == null || powerList.Count == 0)
        {
            return;
        }
        this.InitNaviPowers(powerList, -1, 0);
    }
    /// <summary>
    /// 绑定权限信息
    /// </summary>
    /// <param name="powerList">栏目类型列表</param>
    /// <param name="parentId">父级ID</param>
    /// <param name="level">层级</param>
    private void InitNaviPowers(List<IDataType> powerList, long parentId, int level)
    {
        // The root call (level 0, parentId -1) takes types whose ParentId is below 1; each deeper
        // call takes the direct children of parentId.
        List<IDataType> childrens = level == 0 && parentId == -1 ? powerList.FindAll(dt => dt.ParentId < 1) : powerList.FindAll(dt => dt.ParentId == parentId);
        if (childrens == null || childrens.Count == 0)
        {
            return;
        }
        foreach (IDataType power in childrens)
        {
            // The simple name is preferred, then the mobile, WeChat and App names in turn, each
            // tried only when the type is enabled for that device.
            string powerName = power.GetPropertyToString(SitePublicEnum.DeviceDataType.Simple, "Name");
            if (string.IsNullOrEmpty(powerName) && power.IsMobile)
            {
                powerName = power.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, "Name");
            }
            if (string.IsNullOrEmpty(powerName) && power.IsWeixin)
            {
                powerName = power.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
            }
            if (string.IsNullOrEmpty(powerName) && power.IsApp)
            {
                powerName = power.GetPropertyToString(SitePublicEnum.DeviceDataType.App, "Name");
            }

            // A type with no name on any enabled device is skipped along with its whole subtree,
            // because the recursion runs only inside this branch.
            if (!string.IsNullOrEmpty(powerName))
            {
                this.type.Items.Add(new ListItem(powerName, power.ID.ToString()));
                ListItem item = this.type.Items[this.type.Items.Count - 1];
                // Indent grows by 20 px per level, e.g. a grandchild at level 2 gets
                // margin-left:40px.
                item.Attributes.Add("style", "margin-left:" + (level * 20) + "px");
                item.Attributes.Add("TypeId", power.GetPropertyToString("Id"));
                if (Enabled)
                {
                    // Checked state comes from the loaded user's rule for this column and type id.
                    item.Selected = loginUser.HasNavigateRule(NavigateId, power.ID);
                    item.Attributes.Add("onclick", "ChangePower(this)");
                }
                else
                {
                    item.Selected = DefaultValue;
                    this.type.Items[this.type.Items.Count - 1].Attributes.Add("onclick", "ChangePower(this,true)");
                }
                
                    InitNaviPowers(powerList,power.ID, level + 1);
               
            }
        }
    }
    private bool InitSysPowers(List<RuleSystem> powerList, long parentId, int level)
    {
        List<RuleSystem> childrens = level == 0 && parentId == -1 ? powerList.FindAll(item => item.ParentId < 1) : powerList.FindAll(item => item.ParentId == parentId);
        // False is returned only for an empty level 0; an empty deeper level returns true, and the
        // recursive calls ignore the result anyway.
        if (childrens == null || childrens.Count == 0)
        {
            if (level == 0)
            {
                return false;
            }
            return true;
        }
        foreach (RuleSystem power in childrens)
        {
            this.type.Items.Add(new ListItem(power.Name, power.ID.ToString()));
            ListItem item = this.type.Items[this.type.Items.Count - 1];
            item.Attributes.Add("style", "margin-left:" + (level * 20) + "px");
            item.Attributes.Add("TypeId", power.ID.ToString());
            // Unlike the navigation list, items here also carry a ParentId attribute.
            item.Attributes.Add("ParentId", parentId.ToString());
            if (Enabled)
            {
                // Checked state comes from the loaded user's system rule for this power id.
                item.Selected = loginUser.HasSystemRule(power.ID);
                item.Attributes.Add("onclick", "ChangePower(this)");
            }
            else
            {
                item.Selected = DefaultValue;
                this.type.Items[this.type.Items.Count - 1].Attributes.Add("onclick", "ChangePower(this,true)");
            }
            InitSysPowers(powerList, power.ID, level + 1);
        }
        return true;

    }
}
