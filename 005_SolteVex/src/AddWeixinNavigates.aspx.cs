/*
 * Edits the WeChat settings of an existing navigation column inside a dialog. On first load,
 * BindNav fills the column drop-down from PC navigation data, and BindData copies the chosen
 * column's stored properties into the form. The `op` query value picks the mode: op=1 lists only
 * the column named by Id and locks the drop-down, while any other value lists the columns still
 * eligible. On confirm, Sava checks the name and the visible-column limit, writes the form back
 * onto the same column, and queues a WeChat menu update. It then writes script that closes the
 * parent dialog. Every failed save re-runs BindNav before alerting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Shove;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;

public class AddWeixinNavigates : AdminBasePage
{
    protected TextBox naviName;
    protected TextBox nDescription;
    protected DropDownList ddlPCNavigates;
    protected TextBox displayOrder;
    protected CheckBox isShow;
    protected CheckBox isManage;
    protected CheckBox isInvokeLink;
    protected TextBox linkUrl;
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
        // A missing or non-numeric Id becomes -1. When Create returns null, the form keeps only
        // what BindNav filled in.
        long id = Shove._Convert.StrToInt(HttpContext.Current.Request["Id"], -1);
        BindNav();
        var nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(id);
        if (nav == null) { return; }
        naviName.Text = nav.Name;
        isShow.Checked = nav.GetPropertyToBool("IsShow");
        displayOrder.Text = nav.GetPropertyToString("Order");
        nDescription.Text = nav.GetPropertyToString("Description");
        isManage.Checked = nav.GetPropertyToBool("IsManage");
        isInvokeLink.Checked = nav.GetPropertyToBool("IsInvokeLink");
        linkUrl.Text = nav.GetPropertyToString("LinkUrl");
        // SelectedValue must match a value that BindNav just added, so BindNav has to run first.
        ddlPCNavigates.SelectedValue = nav.DataTypeId.ToString();
    }
    /// <summary>
    /// 绑定父栏目
    /// </summary>
    private void BindNav()
    {
        // Id is read again here, so BindNav works the same when it is called from Sava on
        // postback.
        var op = Shove._Convert.StrToInt(HttpContext.Current.Request["op"], -1);
        var id = Shove._Convert.StrToInt(HttpContext.Current.Request["Id"], -1);
        string where = string.Empty;
        // In edit mode (op=1) the filter is the single column Id. Otherwise it is the listed type
        // ids whose DeviceW flag is unset or null.
        if (op == 1)
        {
            where = "Id=" + id;
        }
        else
        {
            where = "TypeID IN (1,2,4) and (not DeviceW or DeviceW is null)";
        }
        // The filter string goes into the query text as is. Id is already an int here, so only a
        // number can be appended.
        var list = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, where, string.Empty, 0, 0);
        if (list != null && list.Count > 0)
        {
            // Items are cleared only when the query returns rows. An empty result leaves whatever
            // the drop-down held before.
            ddlPCNavigates.Items.Clear();
            foreach (var item in list)
            {
                ddlPCNavigates.Items.Add(new ListItem(item.GetPropertyToString(SitePublicEnum.DeviceDataType.PC数据, "Name"), item.ID.ToString()));
            }
            //如果是用户栏目
            var userNavigate = list.FindAll(item => { return item.Name == "用户"; });
            if (userNavigate != null && userNavigate.Count > 0)
            {
                list.Remove(userNavigate[0]);
                
            }
            if (op != 1)
            {
                // In add mode the Show box starts checked only when another visible WeChat line
                // may still be added for this id.
                isShow.Checked = SolteVex.Ajax.Admin.WeiXinData.IsCanAddShowLine(SitePublicEnum.TableType.DataNavigate, SitePublicEnum.DeviceDataType.微信数据, -1, id);
            }
            else 
            { 
                // Locking the drop-down keeps the edited column from being swapped for another
                // one.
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
        // The name must be non-empty and at most 16 characters, so a 17-character name is
        // rejected.
        if (string.IsNullOrEmpty(naviName.Text))
        {
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, "栏目名称为空");
            return;
        }
        if (naviName.Text.Length>16)
        {
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, "栏目名称字符超出限制");
            return;
        }
        long id = 0;
        // With no Id in the query string, the target column is the one chosen in the posted
        // drop-down. A missing or bad value gives -1.
        if (HttpContext.Current.Request["Id"] == null)
        {
            id = Shove._Convert.StrToLong(Request["ddlPCNavigates"], -1);
        }
        else
        {
            id = Shove._Convert.StrToLong(HttpContext.Current.Request["Id"], -1);
        }
        
        //检测显示的栏目是否超过三个
        if (isShow.Checked && !SolteVex.Ajax.Admin.WeiXinData.IsCanAddShowLine(SitePublicEnum.TableType.DataNavigate, SitePublicEnum.DeviceDataType.微信数据, -1, id) && Shove._Convert.StrToInt(HttpContext.Current.Request["op"], -1) != 1)
        {
            // Reached only when Show is requested, no further visible line is allowed, and the
            // page is not in edit mode (op=1).
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, "设置显示的栏目不允许超过三个！");
            return;
        }

        // Add and edit both load an existing column and update it, so no new row is created here.
        var nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(id);
        if (nav == null) { return; }
        var parentId = nav.ParentId;
        // The label is "添加" only when op is absent or empty. Any other op value, not just 1, gives
        // "修改".
        string op = string.IsNullOrEmpty(Request["op"]) ? "添加" : "修改";
        string ErrorInfo = string.Empty;
        nav.Name = naviName.Text;

        //客户端状态
        nav.SetProperty("IsShow", isShow.Checked);
        nav.SetProperty("IsInvokeLink", isInvokeLink.Checked);
        nav.IsWeixin = true;
        nav.SetProperty("Order", Shove._Convert.StrToInt(displayOrder.Text, -1));
        nav.SetProperty("Description", nDescription.Text);
        nav.SetProperty("IsManage", isManage.Checked);
        //调链接
        if (isInvokeLink.Checked)
        {
            nav.SetProperty("LinkUrl", linkUrl.Text);
        }

        // On failure, the message from Update is appended to the alert text.
        if (!nav.Update(out ErrorInfo))
        {
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, op + "失败！" + ErrorInfo); return;
        }
        //添加线程，更新微信菜单
        SolteVex.Site.Business.SitePublicThread.AddThread(SolteVex.Site.Business.SitePublicThread.CommandType.UpdateNav, 1, "", "更新微信菜单");
        // Columns published as static HTML also ask the parent window to regenerate the NavPath
        // output for this id before the dialog closes.
        if (nav.IsAspxToHtml)
        {
            Response.Write("<script type='text/javascript'>window.parent.RefreshAspToHtml('" + (int)SitePublicEnum.ColumnType.NavPath + "',null,null," + id + ");window.parent.JqueryDialog.SubmitCompleted ('" + op + "成功', 'true', 'true');</script>");
        }
        else
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('" + op + "成功', 'true', 'true');</script>");
        }
    }
    /// <summary>
    /// 显示同步栏目按钮
    /// </summary>
    public void ShowEditSyncBtn(string op)
    {
        
    }
}
