/*
 * Turns an existing navigation column into a mobile column and edits its mobile settings. On first
 * load, BindNav lists PC columns not yet enabled for mobile, or only the Id column when op=1.
 * BindData then copies the column's properties, link target and user-group relation into the form.
 * Sava checks the name, loads the column by Id or by the posted drop-down choice, writes the form
 * back with IsMobile set, and clears the manage and show flags under a non-managed parent. It
 * refreshes three navigation caches after a successful update and writes script that closes the
 * parent dialog.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate;

public class _AddMobileNavigates : AdminBasePage
{
    protected TextBox naviName;
    protected TextBox nDescription;
    protected DropDownList ddlPCNavigates;
    protected TextBox displayOrder;
    protected CheckBox isShow;
    protected CheckBox isManage;
    protected CheckBox isShow1;
    protected Admin_Controls_EIMS_ReleColumn ReleColumn1;
    protected HtmlTableRow ReleUserGroup;
    protected TextBox linkUrl;
    protected DropDownList linkUrlWay;
    protected Button confirm;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return this.Context.ApplicationInstance; } }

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
        int id = -1;

        // Without an Id the page is in add mode, so only the drop-down gets filled.
        if (HttpContext.Current.Request["Id"] != null)
        {
            id = Shove._Convert.StrToInt(HttpContext.Current.Request["Id"], -1);
        }
        BindNav();//绑定父栏目
        if (HttpContext.Current.Request["Id"] != null)
        {
            SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create((long)id);

            if (nav == null) { return; }
            naviName.Text = nav.Name;
            isShow.Checked = nav.GetPropertyToBool("isShow");
            isShow1.Checked = nav.GetPropertyToBool("isShow1");
            displayOrder.Text = nav.GetPropertyToString("Order");
            nDescription.Text = nav.GetPropertyToString("Description");
            isManage.Checked = nav.GetPropertyToBool("IsManage");

            linkUrl.Text = nav.GetPropertyToString("LinkUrl");
            string t = nav.GetPropertyToString("Target");
            // An empty Target falls back to "_self", so the link-way list always has a selection.
            linkUrlWay.SelectedValue = string.IsNullOrEmpty(t) ? "_self" : t;

            ddlPCNavigates.SelectedValue = nav.DataTypeId.ToString();

            // The related-column control gets a field name and a value array, and Sava reads
            // BindValue[0] back from it.
            ReleColumn1.BindField = new string[] { "RelUserGroup" };
            ReleColumn1.BindValue = new string[] { nav.RelUserGroup };
        }
    }

    /// <summary>
    /// 绑定父栏目
    /// </summary>
    private void BindNav()
    {
        int op = Shove._Convert.StrToInt(HttpContext.Current.Request["op"], -1);
        int id = Shove._Convert.StrToInt(HttpContext.Current.Request["Id"], -1);
        string where = string.Empty;
        // Edit mode lists only the column itself. Otherwise the list holds columns whose DeviceM
        // flag is unset or null.
        if (op == 1)
        {
            where = "Id=" + id;
        }
        else
        {
            where = "not DeviceM or DeviceM is null";
        }
        List<SolteVex.Site.Business.Navigate.Public.Navigate> list = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, where, string.Empty, 0, 0);
        // Items are cleared before the result is checked, so an empty query leaves the drop-down
        // empty.
        ddlPCNavigates.Items.Clear();
        if (list != null && list.Count > 0)
        {
            foreach (SolteVex.Site.Business.Navigate.Public.Navigate item in list)
            {
                ddlPCNavigates.Items.Add(new ListItem(item.GetPropertyToString(SitePublicEnum.DeviceDataType.PC数据, "Name"), item.ID.ToString()));
            }
            //如果是用户栏目
            List<SolteVex.Site.Business.Navigate.Public.Navigate> userNavigate = list.FindAll(item => { return item.Name == "用户"; });
            if (userNavigate != null && userNavigate.Count > 0)
            {
                list.Remove(userNavigate[0]);

            }
            if (op == 1)
            {
                // In edit mode the drop-down is locked, so the edited column cannot be exchanged.
                ddlPCNavigates.Enabled = false;
            }
        }
    }

    protected void Confrim(object sender, EventArgs e)
    {
        Sava(false);
    }

    /// <summary>
    /// 保存
    /// </summary>
    protected void Sava(bool isEditSync)
    {
        // Only emptiness is checked here, with no length limit.
        if (string.IsNullOrEmpty(naviName.Text))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "栏目名称为空");
            BindNav();
            return;
        }
        long id = 0;
        // In add mode the target column is the posted drop-down value. A missing or bad value
        // gives -1.
        if (HttpContext.Current.Request["Id"] == null)
        {
            id = Shove._Convert.StrToLong(Request["ddlPCNavigates"], -1);
        }
        else
        {
            id = Shove._Convert.StrToLong(HttpContext.Current.Request["Id"], -1);
        }

        SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(id);
        if (nav == null) { return; }
        var parentId = nav.ParentId;
        // The label depends on the column's state: "修改" when it is already mobile, "添加" when it is
        // not.
        string op = nav.IsMobile ? "修改" : "添加";
        string ErrorInfo = string.Empty;
        // A second instance is loaded for the same id and receives the form values. The first
        // instance only supplies the label.
        SolteVex.Site.Business.Navigate.Public.Navigate newNav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(id);
        newNav.Name = naviName.Text;
        newNav.IsMobile = true;
        newNav.SetProperty("isShow", isShow.Checked);
        newNav.SetProperty("isShow1", isShow1.Checked);
        newNav.SetProperty("Order", Shove._Convert.StrToInt(displayOrder.Text, -1));
        newNav.SetProperty("Description", nDescription.Text);
        newNav.SetProperty("IsManage", isManage.Checked);
        newNav.SetProperty("LinkUrl", linkUrl.Text);
        newNav.SetProperty("Target", linkUrlWay.SelectedValue);
        // The user-group relation comes from the first value of the related-column control.
        newNav.RelUserGroup = ReleColumn1.BindValue[0];
        //父栏目非管理员类中子集栏目管理员隐藏设置为0
        if (newNav.ParentId > 0)
        {
            if (!newNav.Parent.GetPropertyToBool("IsManage"))
            {
                newNav.SetProperty("IsManage", false);
                newNav.SetProperty("IsShow", false);
                newNav.SetProperty("IsShow1", false);
            }
        }
        // The failure alert shows only the mode label, not ErrorInfo.
        if (!newNav.Update(out ErrorInfo))
        {
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, op + "失败");
            return;
        }

        //刷新缓存
        CachePage.Refresh(SitePublicEnum.TableType.DataNavigate);
        CachePage.Refresh(SitePublicEnum.TableType.ProductNavigate);
        CachePage.Refresh(SitePublicEnum.TableType.InfoNavigate);

        // The column is loaded again to read IsAspxToHtml. If it is set, the parent regenerates
        // the "data" HTML for this id before the dialog closes.
        if (SolteVex.Site.Business.Navigate.Public.Navigate.Create(id).IsAspxToHtml)
        {
            {
                Response.Write("<script type='text/javascript'>window.parent.RefreshAspToHtml('data',null,null," + id + ");window.parent.JqueryDialog.SubmitCompleted ('" + op + "成功', 'true', 'true');</script>");
            }
        }
        else
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('" + op + "成功', 'true', 'true');</script>");
        }
    }
}
