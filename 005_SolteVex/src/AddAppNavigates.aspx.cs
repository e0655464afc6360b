/*
 * Serves an admin dialog that marks an existing navigation entry as an app entry and edits its
 * name, description, link and display flags. On first load, BindData calls BindNav to fill the
 * navigation dropdown, then copies the saved values of the entry given by the Id query value into
 * the form. On submit, Confrim calls Sava. Sava checks the name, finds the entry from the query Id
 * or else from the posted dropdown value, writes the form back and saves it. It then returns a
 * script that tells the parent window's dialog the result.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;

public partial class AddAppNavigates : AdminBasePage
{
	/// <summary>
	/// Hides the inherited Profile with a typed view that casts Context.Profile to DefaultProfile;
	/// the cast throws if the profile is of another type.
	/// </summary>
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get
		{
			return (System.Web.Profile.DefaultProfile)this.Context.Profile;
		}
	}
	protected new System.Web.HttpApplication ApplicationInstance
	{
		get
		{
			return this.Context.ApplicationInstance;
		}
	}
    protected void Page_Load(object sender, EventArgs e)
    {
        // The form is filled only on the first request, so a postback keeps what the user typed
        // instead of reloading stored values.
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        long id = _Convert.StrToInt(HttpContext.Current.Request["Id"], -1);
        // The dropdown must be filled before SelectedValue is set below, because a DropDownList
        // rejects a selected value that is not among its items.
        BindNav();

        Navigate nav = Navigate.Create(id);
        if (nav == null)
        {
            // An unknown or missing Id (default -1) leaves the form empty, which is the add case.
            return;
        }
        this.naviName.Text = nav.Name;
        this.ddlPCNavigates.SelectedValue = nav.DataTypeId.ToString();
        this.nDescription.Text = nav.GetPropertyToString("Description");
        this.isShow.Checked = nav.GetPropertyToBool("IsShow");
        this.isManage.Checked = nav.GetPropertyToBool("IsManage");
        this.isInvokeLink.Checked = nav.GetPropertyToBool("IsInvokeLink");
        this.linkUrl.Text = nav.GetPropertyToString("LinkUrl");
    }

    private void BindNav()
    {
        int op = _Convert.StrToInt(HttpContext.Current.Request["op"], -1);
        long id = _Convert.StrToInt(HttpContext.Current.Request["Id"], -1);

        string musql = string.Empty;
        // With op=1 the query keeps only the entry being edited, and the dropdown is disabled
        // further down so it cannot be changed; otherwise it lists entries of TypeID 1, 2 or 4
        // that are not already device-app entries.
        if (op == 1)
        {
            musql = "Id=" + id;
        }
        else
        {
            musql = "TypeID IN (1,2,4) and (not DeviceApp or DeviceApp is null)";
        }
        List<Navigate> xmlNavList = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, musql, string.Empty, 0, 0);

        // The dropdown is cleared and rebuilt only when the query returns rows; an empty result
        // leaves whatever items it already had.
        if (xmlNavList != null && xmlNavList.Count > 0)
        {
            ddlPCNavigates.Items.Clear();

            foreach (Navigate item in xmlNavList)
            {
                ddlPCNavigates.Items.Add(new ListItem(item.GetPropertyToString(SitePublicEnum.DeviceDataType.PC数据, "Name"),
                    item.ID.ToString()));
            }

            List<Navigate> nbgLit = xmlNavList.FindAll(item => item.Name == "用户");
            if (nbgLit != null && nbgLit.Count > 0)
            {
                xmlNavList.Remove(nbgLit[0]);
            }
            if (op == 1)
            {
                this.ddlPCNavigates.Enabled = false;
            }
        }
    }

    protected void Confrim(object sender, EventArgs e)
    {
        Sava(false);
    }

    protected void Sava(bool isEditSync)
    {
        if (string.IsNullOrEmpty(this.naviName.Text))
        {
            // Each rejected submit rebuilds the dropdown before showing the alert, so the page
            // returned with the message still has its list.
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, "栏目名称为空");
            return;
        }
        // Names longer than 16 characters are rejected; for example, a 17-character name stops
        // here and nothing is saved.
        if (this.naviName.Text.Length > 16)
        {
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, "栏目名称字符长度超出限制");
            return;
        }
        long id;
        // Without an Id in the query (the add case), the entry to convert is the one chosen in the
        // posted ddlPCNavigates field.
        if (HttpContext.Current.Request["Id"]==null)
        {
            id = _Convert.StrToLong(Request["ddlPCNavigates"],-1);
        }else
        {
            id = _Convert.StrToLong(HttpContext.Current.Request["Id"],-1);
        }

        

        Navigate nav = Navigate.Create(id);

        long parentId = nav.ParentId;

        // The add-or-edit wording is taken from IsApp before it is forced to true below: an entry
        // that is already an app entry reports an edit, any other reports an add.
        string strCondition = nav.IsApp ? "修改" : "添加";

        string strOperation = string.Empty;
        nav.Name = this.naviName.Text;

        nav.IsApp = true;
        nav.SetProperty("Description", nDescription.Text);
        nav.SetProperty("IsInvokeLink", isInvokeLink.Checked);
        nav.SetProperty("IsShow", isShow.Checked);
        nav.SetProperty("IsManage", isManage.Checked);
            nav.SetProperty("LinkUrl", this.linkUrl.Text);

       
        if (!nav.Update(out strOperation))
        {
            BindNav();
            EIMS3_BPublicFunction.Alert(this.Page, strCondition + "失败");
            return;
        }

        // Entries with IsAspxToHtml also ask the parent window to refresh the generated page for
        // this id before closing the dialog with the success text.
        if (nav.IsAspxToHtml)
        {
            Response.Write("<script type='text/javascript'>window.parent.RefreshAspToHtml('data',null,null," + id.ToString() + ");"
               + "window.parent.JqueryDialog.SubmitCompleted ('" + strCondition + "成功', 'true', 'true');</script>");
        }
        else
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('" + strCondition + "成功', 'true', 'true');</script>");
        }
    }
}
