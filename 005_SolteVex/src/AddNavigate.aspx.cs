/*
 * Runs an admin dialog that does one of two things: with op=2 it adds a child navigation column
 * under the navigate given by the Id query value, and with any other op it edits that navigate
 * itself. On first load, BindData fills the form from the navigate with that Id, and BindNav fills
 * the two data-type lists. Confrim posts through Sava, which validates the input, checks that the
 * static directory name is unique and writes through the business objects. Sava then refreshes
 * three caches and writes a script that tells the parent page's dialog to finish. Both op and Id
 * must be in the request, or loading and saving return without doing anything.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Others;
using Shove.Database;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;

/// <summary>
/// 添加导航
/// </summary>
public partial class AddNavigate : AdminBasePage
{
    /// <summary>
    /// 显示同步按钮，当前未使用
    /// </summary>
    public void ShowEditSyncBtn(string op)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request fills the form; on postback the posted values stay in the
        // controls and Sava reads them.
        if (!IsPostBack)
            BindData();
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        //显示管理者功能
        if (!SolteVex.Site.Business.SitePublicValue.Service.IsOpenMember)
        {
            // The user-group picker is hidden when membership is not open.
            ReleUserGroup.Visible = false;
        }
        // Both query values are required; if either is missing the form and the type lists stay
        // unbound.
        if (HttpContext.Current.Request["op"] == null)
            return;
        if (HttpContext.Current.Request["Id"] == null)
            return;
        // A missing or non-numeric Id becomes -1, for which Navigate.Create is expected to yield
        // no navigate.
        int Nid = Shove._Convert.StrToInt(HttpContext.Current.Request["Id"], -1);
        // The lists must be bound before SelectedValue is set below, since a value can only be
        // selected once its item exists.
        BindNav();
        SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Nid);
        // An unknown navigate leaves the text fields empty but the type lists already bound.
        if (nav == null)
            return;

        naviName.Text = nav.Name;
        ddlDataType.SelectedValue = nav.DataTypeId.ToString();
        isShow.Checked = nav.GetPropertyToBool("IsShow");
        isManage.Checked = nav.GetPropertyToBool("IsManage");
        isShow1.Checked = nav.GetPropertyToBool("isShow1");
        displayOrder.Text = nav.GetPropertyToString("Order");
        linkUrl.Text = nav.GetPropertyToString("LinkUrl");
        detailUrl.Text = nav.DetailPageUrl;
        nDescription.Text = nav.GetPropertyToString("Description");
        fileName.Text = nav.HtmlFileName;
        txtTypeUrls.Text = nav.TypeUrls;
        // An empty Target is shown as "_self" so the dropdown always has a valid selection.
        linkUrlWay.SelectedValue = string.IsNullOrEmpty(nav.GetPropertyToString("Target")) ? "_self" : nav.GetPropertyToString("Target");
        // Field name and value are parallel one-element arrays; Sava reads the chosen group back
        // from BindValue[0].
        ReleColumn1.BindField = new string[] { "RelUserGroup" };
        ReleColumn1.BindValue = new string[] { nav.RelUserGroup };
    }

    /// <summary>
    /// 绑定类型
    /// </summary>
    private void BindNav()
    {
        DBFactory df = DBFactory.Create(false);
        DataTable dt = null;
        // The op decides at the end whether the type dropdown stays editable; non-numeric op
        // becomes -1.
        int op = Shove._Convert.StrToInt(HttpContext.Current.Request["op"], -1);
        try
        {
            // Reads Id and Name of every navigate type except Id 10, unpaged.
            dt = df.Factory.Open("T_NavigateTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id", "[Name]" }), "Id<>10", "", 0, 0);//发布前台私有
        }
        catch (Exception err)
        {
            // On failure the factory is closed with true and the method returns before
            // Items.Clear, so the lists keep whatever items they had.
            df.CloseFactory(true);
            SitePublicFunction.SysError(err);
            return;
        }
        df.CloseFactory(false);

        ddlDataType.Items.Clear();

        if (dt != null && dt.Rows.Count > 0)
        {
            //删除用户类型
            DataRow[] drs = dt.Select("Name='用户'");
            // The row is removed only when exactly one type is named 用户; zero or several matches
            // leave the table as it is. AcceptChanges drops the deleted row so it is not bound.
            if (drs.Length == 1)//只选择一行数据
            {
                drs[0].Delete();
                dt.AcceptChanges();
            }

            ddlDataType.DataValueField = "Id";//用于绑定的字段
            ddlDataType.DataTextField = "Name";
            ddlDataType.DataSource = dt;//要绑定的数据源
            ddlDataType.DataBind();//绑定控件


            //绑定关连数据类型
            dt.DefaultView.RowFilter = "Id<>12"; //部分类型不能被关连
            relDataType.DataValueField = "Id";
            relDataType.DataTextField = "Name";
            relDataType.DataSource = dt.DefaultView;
            relDataType.DataBind();

            if (op == 2)//编辑前
            {
                return;
            }
            // In any mode other than add, the data type of an existing navigate is locked.
            ddlDataType.Enabled = false;
        }
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    protected void Confrim(object sender, EventArgs e)
    {
        Sava(false);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="isEditSync"></param>
    protected void Sava(bool isEditSync)
    {
        if (HttpContext.Current.Request["op"] == null)
            return;
        int op = Shove._Convert.StrToInt(HttpContext.Current.Request["op"], -1);
        if (HttpContext.Current.Request["Id"] == null)
            return;
        int Nid = Shove._Convert.StrToInt(HttpContext.Current.Request["Id"], -1);

        // Each failed check rebinds the type lists with BindNav, which clears them and resets
        // their selection, before alerting and returning.
        if (string.IsNullOrEmpty(naviName.Text))
        {
            EIMS3_BPublicFunction.Alert(this.Page, "栏目名称为空");
            BindNav();
            return;
        }
        string fName = string.Empty;
        string IoStr = string.Empty;
        string msg = string.Empty;
        // The type is read from the raw posted value; missing or non-numeric gives -1, which the
        // add branch rejects below.
        int dataType = Shove._Convert.StrToInt(Request["ddlDataType"], -1);
        if (op == 2)             //添加信息
        {
            // The type is rejected when it is zero or negative.
            if (dataType <= 0)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "数据类型为空");
                BindNav();
                return;
            }
            SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
            nav.SetProperty("Name", naviName.Text); //导航名
            nav.DataTypeId = dataType; //数据类型
            nav.SetProperty("LinkUrl", linkUrl.Text);//外链
            nav.DetailPageUrl = detailUrl.Text; //详细页地址
            nav.SetProperty("isShow", isShow.Checked); //显示
            nav.SetProperty("isShow1", isShow1.Checked);  //显示
            nav.SetProperty("IsManage", isManage.Checked);//管理导航
            nav.SetProperty("Order", Shove._Convert.StrToInt(displayOrder.Text.Trim(), 0));//排序
            nav.ParentId = Nid; //父节点
            // NavigateType.Create fetches the chosen type; if none comes back the type is reported
            // as unknown.
            NavigateType NvaType = NavigateType.Create(dataType);
            if (NvaType == null)
            {
                BindNav();
                EIMS3_BPublicFunction.Alert(this.Page, "未知的数据类型");
                return;
            }

            // A type is rejected only when both its key table and content table are empty; one of
            // them is enough.
            if (string.IsNullOrEmpty(NvaType.KeyTable) && string.IsNullOrEmpty(NvaType.ContentTable))
            {
                BindNav();
                EIMS3_BPublicFunction.Alert(this.Page, "所选的数据类型没有关联的数据表");
                return;
            }

            if (string.IsNullOrEmpty(fileName.Text))
            {
                // Without an explicit file name, the pinyin first letters of the column name are
                // used as the static directory.
                fName = Shove._Convert.Chinese.ToPinYinFirstCharacter(naviName.Text);
            }
            else
            {
                fName = fileName.Text;
            }
            // Dots are stripped, so "news.list" becomes "newslist" before the uniqueness check and
            // storage.
            fName = fName.Replace(".", "");
            // Single quotes are doubled inside the filter; any existing navigate with the same
            // HtmlFileName blocks the add and puts the normalized name back in the text box.
            List<Navigate> list = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject("HtmlFileName='" + fName.Replace("'", "''") + "'", string.Empty, 0, 0);
            if (list != null && list.Count > 0)
            {
                fileName.Text = fName;
                BindNav();
                EIMS3_BPublicFunction.Alert(this.Page, "静态目录重复 请修改！");
                return;
            }
            nav.HtmlFileName = fName;//静态目录
            nav.TypeTable = NvaType.TypeTable;
            // Table IDs are looked up by table name and narrowed to int.
            nav.TypeTableId = (int)SolteVex.Site.Business.Navigate.Base.Table.Create(NvaType.TypeTable).ID;

            nav.ContentTable = NvaType.ContentTable;
            nav.ContentTableId = (int)SolteVex.Site.Business.Navigate.Base.Table.Create(NvaType.ContentTable).ID;

            nav.IsPc = true;
            nav.SetProperty("Description", nDescription.Text); //说明
            nav.TypeUrls = txtTypeUrls.Text; //自定义关键词
            nav.SetProperty("Target", linkUrlWay.SelectedValue);   //打开方式
            nav.RelUserGroup = ReleColumn1.BindValue[0];//上传组
            nav.TypeTableId = (int)SolteVex.Site.Business.Navigate.Base.Table.Create(NvaType.TypeTable).ID; //创建时
            nav.BackgroundShow = true; //所有栏目都允许在后台显示

            //关连类型关键词
            if (dataType == 12)
                nav.ReleTypeId = Shove._Convert.StrToInt(relDataType.SelectedValue, 0);

            // addId stays -1 when Add returns null, which the next check treats as failure.
            long addId = -1;
            SolteVex.Site.Business.Navigate.Public.Navigate myNav = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().Add(nav, out msg);
            if (myNav != null)
            {
                addId = myNav.ID;
            }

            if (addId < 0)
            {
                BindNav();
                EIMS3_BPublicFunction.Alert(this.Page, "添加失败");
                return;
            }
            IoStr = "添加成功";
        }
        else
        {
            SolteVex.Site.Business.Navigate.Public.Navigate navo = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Nid);
            navo.SetProperty("Name", naviName.Text); //导航名
            navo.SetProperty("LinkUrl", linkUrl.Text);//外链
            navo.DetailPageUrl = detailUrl.Text;//详细页地址
            navo.SetProperty("isShow", isShow.Checked); //显示
            navo.SetProperty("isShow1", isShow1.Checked);  //前台显示
            navo.SetProperty("isManage", isManage.Checked);//管理导航
            // On edit a non-numeric order becomes -1, while on add it becomes 0.
            navo.SetProperty("Order", Shove._Convert.StrToInt(displayOrder.Text, -1));//排序
            navo.SetProperty("Description", nDescription.Text); //说明

            if (string.IsNullOrEmpty(fileName.Text))
            {
                fName = Shove._Convert.Chinese.ToPinYinFirstCharacter(naviName.Text);
            }
            else
            {
                fName = fileName.Text;
            }
            fName = fName.Replace(".", "");
            navo.HtmlFileName = fName;//静态目录
            navo.TypeUrls = txtTypeUrls.Text; //自定义关键词
            navo.SetProperty("Target", linkUrlWay.SelectedValue);   //打开方式

            navo.RelUserGroup = ReleColumn1.BindValue[0];//上传组

            // The navigate's own Id is excluded, so saving with its current file name does not
            // count as a duplicate.
            List<Navigate> list = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject("HtmlFileName='" + fName.Replace("'", "''") + "' and Id != " + Nid + "", string.Empty, 0, 0);
            if (list != null && list.Count > 0)
            {
                fileName.Text = fName;
                BindNav();
                EIMS3_BPublicFunction.Alert(this.Page, "静态目录重复 请修改！");
                return;
            }
            // Update reports success as a bool; on false the lists are rebound and the edit fails
            // with an alert.
            bool flag = navo.Update(out msg);

            if (!flag)
            {
                BindNav();
                EIMS3_BPublicFunction.Alert(this.Page, "修改失败");
                return;
            }

            IoStr = "修改成功";
        }
        // Navigation, navigation-system and service caches are refreshed only after a successful
        // add or edit.
        SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Navigate);
        SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.NavigateSystem);
        SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Service);
        // The navigate with Id is reloaded; in add mode this is the parent, not the new column.
        if (SolteVex.Site.Business.Navigate.Public.Navigate.Create(Nid).IsAspxToHtml)
        {
            // For navigates marked IsAspxToHtml, the parent page is also asked to regenerate
            // static pages for Nid before the dialog completes.
            Response.Write("<script type='text/javascript'>window.parent.RefreshAspToHtml('data',null,null," + Nid + ");window.parent.JqueryDialog.SubmitCompleted ('修改成功', 'true', 'true');</script>");
        }
        else
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('" + IoStr + "', 'true', 'true');</script>");
        }
        return;
    }
}
