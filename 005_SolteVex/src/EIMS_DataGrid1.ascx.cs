/*
 * Renders a configurable admin data list as a GridView user control. BindData resolves the page,
 * fetches rows by calling DataListData methods named after Option, builds checkbox, serial-number,
 * field and operation columns from BindFields and BindOptions, appends an optional totals row and
 * binds. During that bind, gridList_RowDataBound sets each row's colors, client attributes,
 * thumbnails and tree data, then ResetOptions hides, relabels or links the row's operation
 * controls per Option and item flags. initPageNumber fills the pager controls and InitToolCommand
 * writes the footer toolbar. Option, NavigateId, DataType, BindFields and the paging properties
 * must be set before BindData runs, since every step reads them.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Reflection;
using System.IO;
using System.Text;

using SolteVex.Ajax.Admin;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

using static Shove._Convert;

using IService = SolteVex.Site.Service.Base.IService;
using BindCommand = SolteVex.Ajax.Admin.DataListField.BindCommand;

#endregion

public partial class EIMS_DataGrid1 : System.Web.UI.UserControl,
                                         IDataList
{
    /// <summary>
    /// Navigation record created from NavigateId at the start of each BindData call.
    /// </summary>
    private Navigate RelatedTable;
    /// <summary>
    /// Turned on in BindData when a bound field is named ReleVirtualType; ResetOptions reads it
    /// while rows bind to decide whether the 设置 command stays visible.
    /// </summary>
    private bool EnabledSet = false;

    /// <summary>
    /// Helper whose HtmlWaitCreateContent count decides whether the Information list's 生成静态页
    /// command is labelled for generating or updating.
    /// </summary>
    private SolteVex.Ajax.EimsToHtmlHelper eh = new SolteVex.Ajax.EimsToHtmlHelper();
    /// <summary>
    /// Cached URL-encoded encryption of ProtoCondition, wrapped in asterisks; BindData or BuildUrl
    /// computes it once and it is reused while non-empty.
    /// </summary>
    private string ajaxCallCondition = string.Empty;
    /// <summary>
    /// Backing store for BindToolCommand; while it stays null the getter builds default commands.
    /// </summary>
    private BindCommand[] _bindToolCommand;

    /// <summary>
    /// Typed access to the request's profile; the explicit cast throws if Context.Profile is not a
    /// DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Shortcut to the HttpApplication serving the current request.
    /// </summary>
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
    
    /// <summary>
    /// Binds on every load with page 0, so BindData takes PageIndex from the request; any exception
    /// raised while binding is caught and ignored here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            BindData(0, "");  
        }
        catch { }
    }


    /// <summary>
    /// Empty handler, so grid row commands cause no server-side work in this control.
    /// </summary>
    protected void gridList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
         
    }

    /// <summary>
    /// The delete itself is not carried out here; the handler only rebuilds and rebinds the whole
    /// grid.
    /// </summary>
    protected void gridList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        BindData(0, "");
    }

    /// <summary>
    /// Runs once per row during gridList.DataBind. It looks up the row's item by RowIndex in the
    /// list BindData set as DataSource (totals row included), decorates the row, and finishes with
    /// ResetOptions for the operation cell.
    /// </summary>
    protected void gridList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header and footer rows carry no item of their own, so they get no decoration and no
        // operation handling.
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.Footer) return;
        List<IService> iList = (sender as GridView).DataSource as List<IService>;
        IService item = iList[e.Row.RowIndex];

        // Even-indexed rows get a light grey background and odd rows white; onMouseOut restores
        // that same color after onMouseMove has replaced it with the highlight blue.
        if (e.Row.RowIndex % 2 == 0)
        {
            e.Row.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#f7f7f7");
            e.Row.Attributes.Add("onMouseOut", "this.style.background=\"#f7f7f7\"");
        }
        else
        {
            e.Row.Style.Add(HtmlTextWriterStyle.BackgroundColor, "white");
            e.Row.Attributes.Add("onMouseOut", "this.style.background=\"white\"");
        }
        e.Row.Attributes.Add("onMouseMove", "this.style.background=\"#cae4ff\"");
        // For Information lists the row whose ID equals GPSLineId starts highlighted, and
        // image-upload columns become thumbnails when the item has a stored file name.
        if (Option == SitePublicEnum.Model.Information)
        {
            if (GPSLineId > 0)
            {
                if (item.ID.ToString() == GPSLineId.ToString())
                {
                    e.Row.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#cae4ff");
                }
            }
            // Column FooterText is reused as a marker that AddField sets only on image-upload
            // fields, in the form "name | caption|folder"; columns with empty FooterText are left
            // as they are.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                string attName = gridList.Columns[i].FooterText;
                if (!string.IsNullOrEmpty(attName))
                {
                    // Part 0 holds the property name (TrimEnd drops the space before the first
                    // bar) and part 2 the save folder returned by FileSaveFloter.
                    string[] attValue = attName.Split('|');
                    string jon = ((SolteVex.Site.Business.Navigate.Base.IService)item).GetPropertyToString(DataType, attValue[0].TrimEnd());
                    if (!string.IsNullOrEmpty(jon))
                    {
                        // The URL joins ApplicationPath, the folder and the stored file name, then
                        // collapses doubled slashes; with ApplicationPath "/" the text
                        // "//folder\x.jpg" becomes "/folder\x.jpg".
                        e.Row.Cells[i].Text = "<img height='100px' width='120px' class='productImg' src='" + HttpUtility.HtmlEncode((HttpContext.Current.Request.ApplicationPath + "/" + attValue[2] + "\\" + jon).Replace("//", "/")) + "'  />";
                        e.Row.Cells[i].Attributes.Add("isImage", "true");
                    }
                }
            }
        }
        // NavigateId -100 is a file list: cell 7 is overwritten with 更换 and 下载 links that pass the
        // item's ID and URL-encoded filePath to the upload dialog and the download page.
        if (NavigateId == -100)
        {
            e.Row.Cells[7].Text = "<a style='margin-left:10px;cursor: pointer;' onclick=\"JqueryDialog.Open('更换','../Edit/UploadImage.aspx?option=" + (int)(SitePublicEnum.Model.system) + "&nId=-100&Id=2&op=Edit&BindId=" + item.GetPropertyToString("ID") + "&DataType=" + DataType + "&VirPath=" + HttpContext.Current.Server.UrlEncode(item.GetPropertyToString("filePath")) + "', 300, 100);\">更换<a/>"
                                + "<a style='margin-left:10px; cursor: pointer;' onclick=\"DownFiles.Download('/Admin/Others/DownLoadFile.aspx?id=2&nid=-100&option=" + (int)(SitePublicEnum.Model.system) + "&file=" + HttpContext.Current.Server.UrlEncode(item.GetPropertyToString("filePath")) + "');\">下载<a/>";
        }
        else
        {
            // Tree display needs no Condition (or the bdtype option), an Option found in
            // HaveLevelOptions, and a LevelInField; the row then carries ParentId, isend, opened
            // and BindId attributes for client-side expanding.
            if ((string.IsNullOrEmpty(Condition) || Option == SitePublicEnum.Model.bdtype) && HaveLevelOptions.Contains(Option.ToString()) && !string.IsNullOrEmpty(LevelInField))
            {
                e.Row.Attributes.Add("ParentId", item.GetPropertyToString("ParentId"));
                e.Row.Attributes.Add("isend", item.GetPropertyToString("__IsEnd"));
                e.Row.Attributes.Add("opened", item.GetPropertyToString("__IsOpened"));
                e.Row.Attributes.Add("BindId", item.ID.ToString());
                // Rows below the top level start hidden unless their __IsOpened flag is set; a row
                // with __Level 2 and __IsOpened 0 renders with display:none.
                if (item.GetPropertyToInteger("__Level") > 0 && item.GetPropertyToInteger("__IsOpened") == 0)
                {
                    e.Row.Style.Add("display", "none");
                }
            }
            else if (Option == SitePublicEnum.Model.OrderReport || Option == SitePublicEnum.Model.waitorder || Option == SitePublicEnum.Model.sendorder || Option == SitePublicEnum.Model.finishorder)
            {
                // Order rows whose ExchageOrderId is positive are drawn in red text.
                if (item.GetPropertyToInteger("ExchageOrderId") > 0)
                {
                    e.Row.Style.Add(HtmlTextWriterStyle.Color, "red");
                }
            }
            else if (Option == SitePublicEnum.Model.weixin)
            {
                // Same GPSLineId pre-highlight as in the Information branch.
                if (GPSLineId > 0)
                {
                    if (item.ID.ToString() == GPSLineId.ToString())
                    {
                        e.Row.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#cae4ff");
                    }
                }
                if (NavigateId == -5)//图片列表
                {
                    // For NavigateId -5 the third cell becomes a 50 by 50 thumbnail of the item's
                    // HTML-encoded Image property; any exception here, such as a missing cell, is
                    // dropped.
                    try
                    {
                        e.Row.Cells[2].Text = "<img height='50px' width='50px' src='" + HttpUtility.HtmlEncode(item.GetPropertyToString("Image")) + "' />";
                        e.Row.Cells[2].Attributes.Add("isImage", "true");
                    }
                    catch { }
                }
                else if (NavigateId == -15)
                {
                    // NavigateId -15 puts the same thumbnail in the second cell instead.
                    try
                    {
                        e.Row.Cells[1].Text = "<img height='50px' width='50px' src='" + HttpUtility.HtmlEncode(item.GetPropertyToString("Image")) + "' />";
                        e.Row.Cells[1].Attributes.Add("isImage", "true");
                    }
                    catch { }
                }
                else if (NavigateId == -6)
                {
                    // NavigateId -6 exposes the item's WeiXinGroupId as a GroupId row attribute
                    // for client script.
                    e.Row.Attributes.Add("GroupId", item.GetPropertyToString("WeiXinGroupId"));
                }
            }
        }
        // Operation controls are adjusted last, after the row's cells have been filled.
        ResetOptions(e.Row);
    }

    /// <summary>
    /// Adds nothing beyond the base class disposal.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// 控制编辑，删除相应的操作按钮
    /// </summary>
    /// <param name="row"></param>
    private void ResetOptions(GridViewRow row)
    {
        // When an operation column exists it is the last one BindData adds, so the last cell holds
        // the command controls GridViewItemTemplate placed there.
        TableCell container = row.Cells[row.Cells.Count - 1];

        // Operate and DropDowmCtl keep the most recent LinkButton and DropDownList seen in this
        // cell, so checks on Operate.CommandName read the last LinkButton met so far.
        LinkButton Operate = null;
        DropDownList DropDowmCtl = null;
        string OptionName = string.Empty;
        // row.DataItem is populated during data binding, which is when RowDataBound calls this
        // method.
        IService item = (IService)row.DataItem;
        foreach (Control Ctl in container.Controls)
        {
            // The outer try makes a failure in the checks for one control skip only that control
            // and continue with the next.
            try
            {
                try
                {
                    // The totals row built by TotallLines has __SerialNumber 合计; each control in
                    // its cell is hidden here before the per-option checks run.
                    if (item.GetPropertyToString("__SerialNumber") == "合计")
                    {
                        Ctl.Visible = false;
                    }
                }
                catch
                {

                }
                // Only LinkButton and DropDownList controls go on to the option checks; literals
                // and other controls take the continue.
                if (Ctl.GetType().Name == "LinkButton")
                {
                    Operate = (LinkButton)Ctl;
                }
                else if (Ctl.GetType().Name == "DropDownList")
                {
                    DropDowmCtl = (DropDownList)Ctl;
                }
                else
                {
                    continue;
                }
                if (Option == SitePublicEnum.Model.Information)
                {
                    // The 审核 dropdown shows only when auditing is enabled for the item, and then
                    // preselects 1 for audited and 0 for not yet audited.
                    if (Ctl == DropDowmCtl && DropDowmCtl.ToolTip == "审核")
                    {
                        if (!item.GetPropertyToBool("__EnabledAllowAudit"))
                        {
                            DropDowmCtl.Visible = false;
                        }
                        else
                        {
                            DropDowmCtl.SelectedValue = item.GetPropertyToBool("isAudited") ? "1" : "0";
                        }
                    }
                    else if (Operate.CommandName == "浏览")
                    {
                        // The 浏览 link shows only for items that allow auditing and are not yet
                        // audited, points at the item's audit browse page, and is set to open in a
                        // new window either way.
                        if (!item.GetPropertyToBool("__EnabledAllowAudit") || item.GetPropertyToBool("isAudited"))
                        {
                            Operate.Visible = false;
                        }
                        else
                        {
                            // An existing href is overwritten and a missing one is added; both
                            // paths give the same URL, for example base/page.aspx?Id=15.
                            if (Operate.Attributes["href"] == null)
                            {
                                Operate.Attributes.Add("href", EIMS3_BPublicFunction.GetUrl() + "/" + item.GetPropertyToString("__AuditBrowsePage") + "?Id=" + item.ID);
                            }
                            else
                            {
                                Operate.Attributes["href"] = EIMS3_BPublicFunction.GetUrl() + "/" + item.GetPropertyToString("__AuditBrowsePage") + "?Id=" + item.ID;
                            }
                        }
                        if (Operate.Attributes["target"] == null)
                        {
                            Operate.Attributes.Add("target", "_blank");
                        }
                        else
                        {
                            Operate.Attributes["target"] = "_blank";
                        }
                    }
                    else if (Operate.CommandName == "评论")
                    {
                        // When comments are allowed, 评论 becomes a label whose comment count links
                        // to the comment list dialog, followed by the total count, such as
                        // 评论(3/10).
                        if (!item.GetPropertyToBool("__EnabledAllowComments"))
                        {
                            Operate.Visible = false;
                        }
                        else
                        {
                            //点击评论后转到对应的评论页面
                            Operate.Text = "评论(<span><a style='cursor:pointer; color:red;' onclick=\"JqueryDialog.Open('评论','../Edit/CommentList.aspx?option=" + (int)SitePublicEnum.Model.comment + "&nId=" + NavigateId + "&Id=" + item.ID + "&state=1'" + ", 800, 450);\">" + item.GetPropertyToInteger("__commentCount") + "</a></span>/" + item.GetPropertyToInteger("__sumCount") + ")";
                        }
                    }
                    else if (Operate.CommandName == "访问密码" && !item.GetPropertyToBool("__EnabledEncryption"))
                    {
                        // 访问密码 is hidden unless the item has encryption enabled.
                        Operate.Visible = false;
                    }
                    else if (Operate.CommandName == "生成静态页")////=====生成静态页==
                    {
                        // Opens a database factory only to ask the helper about pending static
                        // content for this item; a positive count relabels the command 更新静态页, and
                        // the factory is closed right after.
                        DBFactory factory = DBFactory.Create(false);
                        long statuts = 0;
                        statuts =eh.HtmlWaitCreateContent(NavigateId, item.ID, factory.Factory);
                        Operate.Text = statuts > 0 ? "更新静态页" : "生成静态页";
                        factory.CloseFactory(false);
                    }
                    else if (Operate.CommandName == "设置" && !EnabledSet && !item.GetPropertyToBool("__EnabledDiscount"))
                    {
                        // 设置 stays visible when a ReleVirtualType field is bound (EnabledSet) or
                        // the item allows discounts.
                        Operate.Visible = false;
                    }
                    else if (Operate.CommandName == "咨询" && !item.GetPropertyToBool("__EnabledAllowAdvisory"))
                    {
                        // 咨询 needs the item's advisory flag.
                        Operate.Visible = false;
                    }
                }
                else if (Option == SitePublicEnum.Model.system)
                {
                    // In system lists the delete command is hidden for items flagged IsMust unless
                    // this site is configured as the industry data master site.
                    if (Operate.CommandName == "删除" && !SitePublicValue.SiteConfig.IsIndustryDataMasterSite && item.GetPropertyToBool("IsMust"))
                    {
                        Operate.Visible=false;
                    }
                }
                else if (Option == SitePublicEnum.Model.navigate)
                {
                    if (Operate.CommandName == "静态化")
                    {
                        // The 静态化 toggle shows the action opposite to the item's current
                        // IsAspxToHtml state.
                        if (item.GetPropertyToBool("IsAspxToHtml"))
                        {
                            Operate.Text = "关闭静态化";
                        }
                        else
                        {
                            Operate.Text = "启用静态化";
                        }
                    }
                    else if (Operate.CommandName == "生成静态页")     
                    {
                        DBFactory factory = DBFactory.Create(false);
                        // Static-page generation is offered only when the navigation item has
                        // IsAspxToHtml turned on.
                        bool statuts = item.GetPropertyToBool("IsAspxToHtml");
                        Operate.Visible = statuts;
                    }
                }
                else if (Option == SitePublicEnum.Model.ViewNaviUser)
                {
                    if (Operate.CommandName == "锁定")
                    {
                        // A ViewNaviUser row whose isCanLogin flag is true relabels 锁定 as 解锁.
                        if (item.GetPropertyToBool("isCanLogin"))
                        {
                            Operate.Text = "解锁";
                        }
                    }
                }
                else if (Option == SitePublicEnum.Model.OrderActivity)
                {
                   
                    if (Operate.CommandName == "锁定")
                    {
                        // For OrderActivity rows the label is 解锁 when isUsed is false.
                        if (!item.GetPropertyToBool("isUsed"))
                        {
                            Operate.Text = "解锁";
                        }
                    }

                }
                else if (Option == SitePublicEnum.Model.OrderCreateTemp)
                {
                    
                    if (Operate.CommandName == "暂停")
                    {
                        // Status is compared as text here: 暂停 offers 启用, any other value offers
                        // 暂停.
                        string status = item.GetPropertyToString("Status");
                        if (status == "暂停")
                        {
                            Operate.Text = "启用";
                        }
                        else
                        {
                            Operate.Text = "暂停";
                        }
                    }

                }
                else if (Option == SitePublicEnum.Model.WareHouseArea)
                {
                    if (Operate.CommandName == "暂停")
                    {
                        // Here Status is read as a boolean: true offers 暂停, false offers 启用.
                        bool status = item.GetPropertyToBool("Status");
                        if (status)
                        {
                            Operate.Text = "暂停";
                        }
                        else
                        {
                            Operate.Text = "启用";
                        }
                    }

                }
                else if (Option == SitePublicEnum.Model.PayLog)
                {

                    // Only the 掉单处理 command is affected, and only for PayType PayByHand.
                    if (Operate.CommandName == "掉单处理")
                    {
                        string pay = item.GetPropertyToString("PayType");
                        if (pay == "PayByHand")//手工转账不掉单处理
                        {
                            Operate.Visible = false;
                        }
                    }
                }
                else if (Option == SitePublicEnum.Model.Bonus)
                {

                    // 发放 stays visible only for Status "1".
                    if (Operate.CommandName == "发放")
                    {
                        if (item.GetPropertyToString("Status") != "1")
                        {
                            Operate.Visible = false;
                        }
                    }
                    else if (Operate.CommandName == "作废")
                    {
                        // Status "5" shows a greyed 已作废 label; any other status above 2 hides the
                        // command, so 0 to 2 keep the plain 作废 link. Status 4 hides it, Status 2
                        // keeps it.
                        if (item.GetPropertyToString("Status") == "5")
                        {
                            Operate.Text = "已作废";
                            Operate.Style.Add("color", "#888");
                        }
                        else if (item.GetPropertyToInteger("Status") > 2)//不能作废的选项
                        {
                            Operate.Visible = false;
                        }
                    }
                }
                else if (Option == SitePublicEnum.Model.Bonus_Cash)
                {
                    // Same voiding rule as for Bonus rows.
                    if (Operate.CommandName == "作废")
                    {
                        if (item.GetPropertyToString("Status") == "5")
                        {
                            Operate.Text = "已作废";
                            Operate.Style.Add("color", "#888");
                        }
                        else if (item.GetPropertyToInteger("Status") > 2)//不能作废的选项
                        {
                            Operate.Visible = false;
                        }
                    }
                }
                else if (Option == SitePublicEnum.Model.IntegralCash)
                {
                    // Same voiding rule as for Bonus and Bonus_Cash rows.
                    if (Operate.CommandName == "作废")
                    {
                        if (item.GetPropertyToString("Status") == "5")
                        {
                            Operate.Text = "已作废";
                            Operate.Style.Add("color", "#888");
                        }
                        else if (item.GetPropertyToInteger("Status") > 2)//不能作废的选项
                        {
                            Operate.Visible = false;
                        }
                    }
                }
                else if (Option == SitePublicEnum.Model.ExchangeReport)
                {
                    if (Operate.CommandName == "确认收货")
                    {
                        // An exchange with a positive DiffMoney2 and IsPayMoney2 false replaces
                        // the 确认收货 label with 等待买家付款.
                        if (item.GetPropertyToDouble("DiffMoney2") > 0 && !item.GetPropertyToBool("IsPayMoney2"))
                        {
                            Operate.Text = "等待买家付款";
                        }
                    }

                }
                else if (Option == SitePublicEnum.Model.weixin)
                {
                    
                    // In the weixin list -13, rows flagged IsSystemData keep 下载 but mark it
                    // isdisabled, and lose 删除.
                    if (NavigateId == -13)
                    {
                        if (item.GetPropertyToBool("IsSystemData"))
                        {
                            if (Operate.CommandName == "下载")
                            {
                                Operate.Attributes.Add("isdisabled", "true");
                            }
                            else if (Operate.CommandName == "删除")
                            {
                                Operate.Visible = false;
                            }
                        }
                    }
                    
                }
                else if (Option == SitePublicEnum.Model.Order || Option == SitePublicEnum.Model.OrderReport || Option == SitePublicEnum.Model.waitorder || Option == SitePublicEnum.Model.sendorder || Option == SitePublicEnum.Model.finishorder)
                {
                    // Order rows that already carry a BackRemark get a dark red 标注 link.
                    if (Operate.CommandName == "标注" && !string.IsNullOrEmpty(item.GetPropertyToString("BackRemark")))
                    {
                        Operate.Style.Add("color", "#B40000");
                    }

                }
            }
            catch
            {
            }
        }
    }
    
    /// <summary>
    /// 添加操作列
    /// </summary>
    /// <param name="tGridView"></param>
    /// <param name="newField"></param>
    private void TemplateFields(GridView tGridView, TemplateField newField)
    {
        // With no BindOptions no operation column is added.
        if (BindOptions == null)
        {
            return;
        }
        else
        {
            bool result = false;
            // Placeholders in each command href are expanded and written back into BindOptions, so
            // $nId becomes nId=12 when NavigateId is 12; a later call finds no placeholders left
            // and leaves the text unchanged.
            for (int k = 0; k < BindOptions.Length; k++)
            {
                if (!string.IsNullOrEmpty(BindOptions[k].CommandHref))
                {
                    result = true;
                    string commandHref = BindOptions[k].CommandHref.Replace("$option", "option=" + (int)Option).Replace("$nId", "nId=" + NavigateId).Replace("$dataType", "dataType=" + (int)DataType).Replace("$typeId", "TypeId=" + TypeId);
                    BindOptions[k].CommandHref = commandHref;
                }
            }
            // The column is added only when at least one command has an href.
            if (!result)
                return;
        }

        // The item template receives the expanded commands and IsAjaxCall; as for every column
        // BindData builds, the template is run once against a detached control before the column
        // is added.
        newField.ItemTemplate = new GridViewItemTemplate(BindOptions, IsAjaxCall, true);
        newField.HeaderTemplate = new GridViewItemTemplate(DataControlRowType.Header, "操作");
        newField.ItemTemplate.InstantiateIn(new Control());
        tGridView.Columns.Add(newField);
    }

    #region "数据列表属性"

    /// <summary>
    /// 绑定数据显示的字段
    /// </summary>
    public Field[] BindFields { get; set; }

    /// <summary>
    /// 绑定可操作数据列表的命令
    /// </summary>
    public BindCommand[] BindOptions { get; set; }

    /// <summary>
    /// 数据列表是否能够分页
    /// </summary>
    public bool EnabledPageing { get; set; }

    /// <summary>
    ///  页大小,每一页数据条数
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// 当前页序号
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// 数据列表操作类型
    /// </summary>
    public SitePublicEnum.Model Option { get; set; }

    /// <summary>
    /// Ajax回调绑定
    /// </summary>
    public string AjaxCall { get; set; }

    /// <summary>
    /// Device data type handed to DataListData, used for image property lookups, and substituted
    /// for $dataType in command hrefs.
    /// </summary>
    public SitePublicEnum.DeviceDataType DataType { get; set; }

    /// <summary>
    /// 树形结构中，层级的属性标识
    /// </summary>
    public string LevelInField { get; set; }

    /// <summary>
    /// 关联类型Id
    /// </summary>
    public long NavigateId { get; set; }

    /// <summary>
    /// Only used to expand $typeId in operation command hrefs.
    /// </summary>
    public int TypeId { get; set; }

    /// <summary>
    /// 数据列表的回调标识
    /// </summary>
    /// <remarks>
    /// 在Refresh数据列表的时候，需要判定是ajax回调显示还是普通的URL请求显示
    /// </remarks>
    public bool IsAjaxCall { get; set; }

    /// <summary>
    /// Filter handed to DataListData; when empty (or for bdtype) the tree row attributes and the
    /// level column are used.
    /// </summary>
    public string Condition { get; set; }

    /// <summary>
    /// Comma-joined option names with level support; callers test it with string Contains, so
    /// Option.ToString() counts as listed when it occurs anywhere in this text, and the test is
    /// case-sensitive.
    /// </summary>
    private string HaveLevelOptions
    {
        get
        {
            //视窗管理用户，审核功能
            return "type,data,bdtype,viewnaviuser,carriageway,departmenttype,selecttype,usergroups,auxiliary";
        }
    }

    /// <summary>
    /// Returns the assigned commands when set; otherwise NavigateId -100 gets none and every other
    /// list gets a new 增加 and 删除 pair built on each read.
    /// </summary>
    public BindCommand[] BindToolCommand {
        get
        {
            if (_bindToolCommand != null)
            {
                return _bindToolCommand;
            }
            if (NavigateId == -100)
            {
                return new BindCommand[0];
            }
            BindCommand[] commands = new BindCommand[2];
            commands[0].CommandText = "增加";
            commands[0].CommandName = "增加";
            // The add command navigates to the comment edit page with the option number and
            // navigation id in the query.
            commands[0].CommandHref = "window.location.href=\"../Edit/CommentEdit.aspx?optiond=" + (int)Option + "&nId=" + NavigateId.ToString() + "\";";
            commands[1].CommandText = "删除";
            commands[1].CommandName = "删除";
            // $grid is replaced with the grid's client ID when the toolbar or empty-list button is
            // built.
            commands[1].CommandHref = "DataList.DelMultiLines('" + (int)Option + "','$grid');";
            return commands;
        }
        set
        {
            _bindToolCommand = value;
        }
    }

    /// <summary>
    /// Enables the 合计 row that TotallLines appends.
    /// </summary>
    public bool ShowTotallLine { get; set; }
    /// <summary>
    /// Adds the row checkbox column; when false the select-all strip is hidden instead.
    /// </summary>
    public bool ShowLineCheckBox { get; set; }
    /// <summary>
    /// ID of the row to pre-highlight; BindData also sets it from a PageSize above 100.
    /// </summary>
    public int GPSLineId { get; set; }
    public bool IsGPSed { get; set; } 
    /// <summary>
    /// Makes the checkbox, order and plain field templates editable; read-only boolean fields
    /// ignore it.
    /// </summary>
    public bool EnabledEditField { get; set; }
    /// <summary>
    /// Plain condition that BindData and BuildUrl encrypt into ajaxCallCondition.
    /// </summary>
    public string ProtoCondition { get; set; }
    #endregion

    /// <summary>
    /// Builds and binds the grid, returning an empty string when rows were bound or the HTML of an
    /// empty-list placeholder when there are no fields or no rows. A page above 0 selects that
    /// page; 0 or less takes PageIndex from the request.
    /// </summary>
    public string BindData(int page, string openedId)
    {
        RelatedTable = Navigate.Create(NavigateId);

        if (page <= 0)
        {
            try
            {
                // A missing or non-numeric PageIndex parameter throws, and the catch leaves
                // PageIndex as it was.
                PageIndex = int.Parse(HttpContext.Current.Request["PageIndex"].ToString());
            }
            catch { }
        }
        else
        {
            PageIndex = page;
        }
        // A PageSize above 100 carries a row ID to highlight: the excess becomes GPSLineId and the
        // page size is reset to 20, so 145 gives GPSLineId 45.
        if (PageSize > 100)
        {
            GPSLineId = PageSize - 100;
            PageSize = 20;
        }
        // The condition is encrypted with the site public key once per control instance, then
        // URL-encoded and wrapped in asterisks.
        if (string.IsNullOrEmpty(ajaxCallCondition) && !string.IsNullOrEmpty(ProtoCondition))
        {
            ajaxCallCondition = "*" + HttpContext.Current.Server.UrlEncode(Shove._Security.Encrypt.EncryptSES(ProtoCondition, SitePublicFunction.PublicKey, "utf-8")) + "*";
        }
        #region "禁用页面"

        // Without field definitions nothing is bound and a prompt asking for edit and display
        // columns is returned.
        if (BindFields == null)
        {
            return EIMS3_BPublicFunction.BuildEmptyDataList("请添加编辑和显示列", true);
        }

        #endregion

        // initPageNumber also fills the pager; its result is null when there are no rows or no
        // matching data method.
        List<IService> iList = initPageNumber(openedId);

        #region "获取空数据检查"
        //取数据为空时的返回处理
        if (iList == null || iList.Count == 0)
        {
            // When empty, the first command named 添加 or 增加 ends the search: if it has an href it
            // becomes a button beside the empty message with $grid, $option, $dataType and $nId
            // expanded, otherwise only the message is shown.
            for (int k = 0; k < BindToolCommand.Length; k++)
            {
                if (BindToolCommand[k].CommandName == "添加" || BindToolCommand[k].CommandName == "增加")
                {
                    string btnHtml = "";
                    if (BindToolCommand[k].CommandHref != null && !string.IsNullOrEmpty(BindToolCommand[k].CommandHref))
                    {
                        // An empty CommandText falls back to 新增.
                        string btnText = string.IsNullOrEmpty(BindToolCommand[k].CommandText) ? "新增" : BindToolCommand[k].CommandText;

                        btnHtml = "<input type=\"button\" style=\"cursor:pointer;\" value=\"" + btnText + "\" onclick=\"" + BindToolCommand[k].CommandHref.Replace("$grid", gridList.ClientID).Replace("$option", "option=" + (int)Option).Replace("$dataType", "dataType=" + (int)DataType).Replace("$nId", "nId=" + NavigateId) + "\" class=\"footerButton\">";
                    }
                    btnHtml = string.IsNullOrEmpty(btnHtml) ? "当前数据为空" : "<span>当前数据为空</span>" + btnHtml;
                    return EIMS3_BPublicFunction.BuildEmptyDataList(btnHtml, false);
                }
            }
            return EIMS3_BPublicFunction.BuildEmptyDataList("当前数据为空", false);
        }

        #endregion

        // DataKeyNames makes the GridView keep each row's Id value as its key.
        string[] keyNames = new string[] { "Id" };
        bool isFirstField = true;

        gridList.AutoGenerateColumns = false;
        // A second bind in the same request (a row's delete after Page_Load) builds them anew.
        gridList.Columns.Clear();
        gridList.BorderWidth = 0;
        gridList.Attributes.Add("AjaxCall", AjaxCall);
        gridList.HorizontalAlign = HorizontalAlign.Center;
        gridList.DataKeyNames = keyNames;

        // Column order is the optional checkbox, the serial number, the field columns, then the
        // operation column.
        if (ShowLineCheckBox)
        {
            TemplateField checkBox = new TemplateField();
            checkBox.ItemTemplate = new GridViewItemTemplate("CheckBox", "", true);
            checkBox.HeaderTemplate = new GridViewItemTemplate(DataControlRowType.Header, "复选框");
            checkBox.ItemTemplate.InstantiateIn(new Control());
            gridList.Columns.Add(checkBox);
            gridList.Columns[0].ItemStyle.Width = 60;
        }
        else
        {
            dataList_select.Style.Add("display", "none");
        }

        #region "添加数据序号新列"

        // The serial-number column shows each item's __SerialNumber, the same property TotallLines
        // sets to 合计 on the totals row.
        TemplateField orderIndexField = new TemplateField();
        orderIndexField.ItemTemplate = new GridViewItemTemplate("htmlnormall", "__SerialNumber", false);
        orderIndexField.HeaderTemplate = new GridViewItemTemplate(DataControlRowType.Header, "序号");
        orderIndexField.ItemTemplate.InstantiateIn(new Control());
        gridList.Columns.Add(orderIndexField);

        #endregion 

        //验证序号的标记关闭
        if (Option == SitePublicEnum.Model.Information)
        {
            // EnabledSet starts false for Information lists and is switched on below when a
            // ReleVirtualType field is bound.
            EnabledSet = false;
        }


        #region "添加录入新列"
        for (int i = 0; i < BindFields.Length; i++)
        {
            if (BindFields[i].FieldsName == "ReleVirtualType")
            {
                EnabledSet = true;
            }
            #region "属性分类层级处理"
            // The field whose PCFieldsName equals LevelInField becomes the indented tree column
            // when no Condition narrows the list (or Option is bdtype); it is added even if IsShow
            // is false and skips AddField.
            if (BindFields[i].PCFieldsName == LevelInField)
            { 
                if (string.IsNullOrEmpty(Condition) || Option == SitePublicEnum.Model.bdtype)
                {
                    TemplateField newField = new TemplateField(); //  知识库类型如果是层级显示，不能通Ajax读取数据，会失去层级结构
                    newField.ItemTemplate = new GridViewItemTemplate("showlevel", BindFields[i].PCFieldsName, true);
                    newField.HeaderTemplate = new GridViewItemTemplate(DataControlRowType.Header, BindFields[i].FiledsText.Trim('：'));
                    newField.ItemTemplate.InstantiateIn(new Control());
                    newField.ItemStyle.HorizontalAlign = HorizontalAlign.Left;
                    newField.ItemStyle.VerticalAlign = VerticalAlign.Middle;
                    gridList.Columns.Add(newField);
                    isFirstField = false;
                    continue;
                }
            }
                 
            #endregion
            // Fields with IsShow false produce no column.
            if (BindFields[i].IsShow)
            {
                AddField(BindFields[i]);
                // Each shown field added before the level column in a level-capable option gets
                // width 60; once the level column is placed, isFirstField stays false, and without
                // one every such field gets 60.
                if (isFirstField && HaveLevelOptions.Contains(Option.ToString()))
                {
                    gridList.Columns[gridList.Columns.Count - 1].ItemStyle.Width = 60;
                }
            }
        }
        #endregion

        #region "添加操作列"

        // TemplateFields adds this column only when some BindOptions command has an href.
        TemplateField operatorsField = new TemplateField();
        operatorsField.HeaderText = "操作";

        TemplateFields(gridList, operatorsField);

        #endregion

        // The totals row is appended to the list before binding so it renders as the grid's last
        // row.
        TotallLines(iList);

        gridList.DataSource = iList;
        // DataBind raises RowDataBound for each row, which in turn runs ResetOptions.
        gridList.DataBind();
        gridList.Attributes.Add("PageIndex", PageIndex.ToString());

        SelectAll.Attributes.Add("onclick", "DataList.SelectAll()");
        NoSelect.Attributes.Add("onclick", "DataList.SelectNo()");
        
        // Footer tool buttons are built after binding, with the same placeholder expansion used
        // for the empty-list button.
        InitToolCommand();

        return string.Empty;
    }

    #region "数据加载/数据绑定"

    /// <summary>
    /// 分页信息初始化
    /// </summary>
    public List<IService> initPageNumber(string openedId)
    {
        // Returns the rows for the current page, or all rows the data method yields when paging is
        // off.
        List<IService> iList=null;
        #region "非分页数据加载"
        //这里做非分页处理，为了不影响界面显示，仅仅把分页控件删除
        if (!EnabledPageing)
        {
            // Without paging the pager is hidden and data is loaded with the PageIndex already
            // set; GetPageData reads the property, not its pageIndex argument.
            iList = GetPageData(0, openedId);
            PageController.Visible = false;
            PageController.Attributes.Add("style", "display:none;");
            return iList;
        }

        #endregion

        // The row count comes from the Option-named RowCount method, and is 0 when that method is
        // absent.
        long total = GetDataRowCount();

        // MaxPageCount is the page count rounded up, so 45 rows at PageSize 20 give 3; with 0 rows
        // it is 0.
        gridList.Attributes.Add("MaxPageCount", (total % PageSize == 0 ? (total / PageSize) : (Convert.ToInt32(total / PageSize) + 1)).ToString());

        // With no rows the pager is hidden and null is returned, which BindData treats as an empty
        // list.
        if (total == 0)
        {
            PageController.Visible = false;
            return iList;
        }

        if (EnabledPageing)
        {
            int pageCount = (int)(total % PageSize == 0 ? total / PageSize : (total / PageSize + 1));

            // PageIndex is clamped into 1 to pageCount, so a request for page 9 of 3 shows page 3
            // and page 0 shows page 1.
            if (PageIndex > pageCount)
            {
                PageIndex = pageCount;
            }
            if (PageIndex < 1)
            {
                PageIndex = 1;
            }

            firstPage.InnerHtml = "<a style=\"cursor:pointer\" onclick=\"DataList.FirstPage()\">首页</a>";
            totallPage.InnerText = pageCount.ToString();
            totallRows.InnerText = total.ToString();

            #region "设置分页 上一页"
            // Previous and next links get a click handler only when such a page exists; otherwise
            // they render greyed with no handler.
            if (PageIndex > 1)
            {
                PreviewPage.InnerHtml = "<a style=\"cursor:pointer\" onclick=\"DataList.PrePage()\">上一页</a>";
            }
            else
            {
                PreviewPage.InnerHtml = "<a style=\"Color:#999;cursor:auto\">上一页</a>";
            }

            #endregion
            #region "设置分页 加载分页"
            // The page dropdown lists every page number and preselects the current one.
            PageList.Items.Clear();
            for (int i = 1; i <= pageCount; i++)
            {
                PageList.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            PageList.SelectedValue = PageIndex.ToString();
            #endregion
            #region "设置分页 下一页"
            if (PageIndex < pageCount)
            {
                NextPage.InnerHtml = "<a style=\"cursor:pointer\" onclick=\"DataList.NextPage()\">下一页</a>";
            }
            else
            {
                NextPage.InnerHtml = "<a style=\"Color:#999;cursor:auto\">下一页</a>";
            }

            #endregion

            lastPage.InnerHtml = "<a style=\"cursor:pointer\" onclick=\"DataList.EndPage()\">末页</a>";
            goPage.Attributes.Add("onclick", "DataList.GotoPage()");

        }

        // Data is loaded for the clamped PageIndex.
        return GetPageData(PageIndex, openedId);
    }

    /// <summary>
    /// Produces a URL with keyName set to keyValue for normal requests, or a client refresh script
    /// for Ajax lists.
    /// </summary>
    private string BuildUrl(string keyName, string keyValue, string clientEvent)
    {
        string result = "";

        // keyName is lowercased and matched against the lowercased URL, so the parameter name is
        // compared without case.
        keyName = keyName.ToLower();

        if (!IsAjaxCall)
        {
            string tempStr = HttpContext.Current.Request.Url.ToString();
            // A URL without a query gets ?key=value appended and is returned bare, without the
            // href prefix the other path adds.
            if (!tempStr.Contains("?"))
            {
                tempStr += "?" + keyName + "=" + keyValue;
                return tempStr;
            }
            else
            {
                #region "处理页面同名参数"

                // An existing parameter is cut out with its value and re-appended at the end: for
                // /a.aspx?pageindex=2&x=1 with value 3, headString is /a.aspx?, endString becomes
                // x=1, and the result is href=" followed by /a.aspx?x=1&pageindex=3.
                if (tempStr.ToLower().Contains(keyName))
                {
                    string headString = tempStr.Substring(0, tempStr.ToLower().IndexOf(keyName));
                    string endString = tempStr.Substring(headString.Length + keyName.Length + 1);

                    if (endString.Contains("&"))
                    {
                        endString = endString.Substring(endString.IndexOf("&") + 1);
                    }
                    else
                    {
                        // When the parameter was the last one, everything after it is dropped.
                        endString = "";
                    }
                    result = "href=\"" + headString + endString + "&" + keyName + "=" + keyValue;
                }
                else
                {
                    result = "href=\"" + tempStr + "&" + keyName + "=" + keyValue;
                }

                #endregion
            }
        }
        else
        {
            string clientScript =string.Empty;
            // Ensures the encrypted condition is cached before the script is built.
            if (string.IsNullOrEmpty(ajaxCallCondition) && !string.IsNullOrEmpty(ProtoCondition))
            {
                ajaxCallCondition = "*" + HttpContext.Current.Server.UrlEncode(Shove._Security.Encrypt.EncryptSES(ProtoCondition, SitePublicFunction.PublicKey, "utf-8")) + "*";
            }
            // Each branch picks DataList.Refresh(), which is appended after clientEvent.
            if (Option == SitePublicEnum.Model.ReturnAndBack)
            {
                clientScript = "DataList.Refresh()";
            }
            else if (!string.IsNullOrEmpty(ajaxCallCondition))
            {
                clientScript = "DataList.Refresh()";  
            }
            else
            {
                clientScript = "DataList.Refresh()";   
            }
            result = clientEvent + clientScript;
        }

        return result;
    }

    /// <summary>
    /// 获取行记录数
    /// </summary>
    /// <returns></returns>
    private long GetDataRowCount()
    {
        // The paging window and filters are copied into a DataListData request; BeginIndex is
        // zero-based, so PageIndex 3 with PageSize 20 starts at 40.
        DataListData dataListData = new DataListData();
        dataListData.Condition = Condition;
        dataListData.BeginIndex = (PageIndex - 1) * PageSize;
        dataListData.PageSize = PageSize;
        dataListData.DataType = DataType;
        dataListData.NavigateId = NavigateId;
        dataListData.EnabledPageing = EnabledPageing;
        dataListData.Option = Option;

        // The count method is found by name, Option followed by RowCount (Option waitorder looks
        // up waitorderRowCount), as a public instance method of DataListData; its result must be a
        // boxed long or the unboxing cast throws.
        MethodInfo listRowCount = dataListData.GetType().GetMethod(Option + "RowCount", BindingFlags.Instance | BindingFlags.Public);
        if (listRowCount == null)
        {
            return 0;
        }
        return (long)listRowCount.Invoke(dataListData, null);
    }

    /// <summary>
    /// 数据加载
    /// </summary>
    /// <param name="pageIndex"></param>
    /// <returns></returns>
    private List<IService> GetPageData(int pageIndex, string openedId)
    {
        DataListData dataListData = new DataListData();
        dataListData.Condition = Condition;
        dataListData.BeginIndex = (PageIndex - 1) * PageSize;
        dataListData.PageSize = PageSize;
        dataListData.DataType = DataType;
        dataListData.NavigateId = NavigateId;
        dataListData.EnabledPageing = EnabledPageing;
        dataListData.Option = Option;

        // The data method is found as Option followed by Data; a missing method yields null and so
        // the empty-list output.
        MethodInfo listData = dataListData.GetType().GetMethod(Option + "Data", BindingFlags.Instance | BindingFlags.Public);
        if (listData == null)
        {
            return null;
        }
        return (List<IService>)listData.Invoke(dataListData, null);
    }

    #endregion

    #region "列表属性绑定"

    /// <summary>
    /// Adds one display column for a bound field, choosing a checkbox, order text box or plain HTML
    /// template from the field's data type and name.
    /// </summary>
    private void AddField(Field bindField)
    {
        string footerText = "";
        // For Information image-upload fields the footer text carries name, caption and save
        // folder separated by bars, which RowDataBound reads back to draw thumbnails.
        if (Option == SitePublicEnum.Model.Information && bindField.EditType == "图片上传")
        {
            footerText = bindField.FieldsName + " | " + bindField.FiledsText
                + "|" + Navigate.Create(NavigateId).NaviType
                    .FileSaveFloter(Option, bindField.FieldsName, bindField.EditType);
        }
        //字段名不能为空
        if (bindField.FieldsName == null || string.IsNullOrEmpty(bindField.FieldsName))
        {
            return;
        }
        string fieldName = bindField.FieldsName.ToLower();
        TemplateField newField = new TemplateField();
        newField.FooterText = footerText;
        // Boolean fields become checkboxes; read-only ones are not editable and the rest follow
        // EnabledEditField.
        if (bindField.DataType != null && bindField.DataType.ToLower() == "boolean")
        {
            if (bindField.IsReadonly)
            {
                newField.ItemTemplate = new GridViewItemTemplate("HtmlCheckBox", bindField.PCFieldsName,false);
            }
            else
            {
                newField.ItemTemplate = new GridViewItemTemplate("HtmlCheckBox", bindField.PCFieldsName,EnabledEditField);
            }
           
        }
        else if (fieldName == "order" || fieldName.EndsWith("_order") || (Option == SitePublicEnum.Model.Information && bindField.FieldsName.ToLower() == SitePublicEnum.Model.IDArea.ToString()))
        {
            // Fields named order, or ending in _order, get an order text box.
            newField.ItemTemplate = new GridViewItemTemplate("OrderTextBox", bindField.PCFieldsName, EnabledEditField);
        }
        else
        {
            newField.ItemTemplate = new GridViewItemTemplate("htmlnormall", bindField.PCFieldsName, EnabledEditField);
        }

        // The header drops trailing full-width and ASCII colons, so 名称： becomes 名称.
        newField.HeaderTemplate = new GridViewItemTemplate(DataControlRowType.Header,bindField.FiledsText.TrimEnd('：').TrimEnd(':'));
        newField.ItemTemplate.InstantiateIn(new Control());
        gridList.Columns.Add(newField);
    }

    #endregion

    #region "列表Footer前工具栏按钮"

    /// <summary>
    /// Builds the footer toolbar HTML from BindToolCommand, skipping commands whose href is null.
    /// </summary>
    private void InitToolCommand()
    {
        PageOpton.Controls.Clear();
        StringBuilder newHtml = new StringBuilder();
        for (int k = 0; k < BindToolCommand.Length; k++)
        {
            BindCommand bindCommand = BindToolCommand[k];
            if (bindCommand.CommandHref != null)
            {
                // $grid is replaced with the grid's client ID, then $option, $nId and $dataType
                // with name=value pairs.
                string commandHref = bindCommand.CommandHref.Replace("$grid", gridList.ClientID).Replace("$option", "option=" + (int)Option).Replace("$nId", "nId=" + NavigateId).Replace("$dataType", "dataType=" + (int)DataType);

                // Commands with a DataSource render as a select whose onchange uses CommandHref as
                // given and whose option values and texts are HTML-encoded item properties; the
                // others become buttons using the expanded href.
                if (bindCommand.DataSource != null)
                {
                    newHtml.Append("<select onchange='" + bindCommand.CommandHref + "' class='dropDownList' >");
                    foreach (IService item in bindCommand.DataSource)
                    {
                        newHtml.Append("<option value='" + HttpUtility.HtmlEncode(item.GetPropertyToString(bindCommand.DataValueField)) + "'>" + HttpUtility.HtmlEncode(item.GetPropertyToString(bindCommand.DataTextField)) + "</option>");
                    }
                    newHtml.Append("</select>");
                }
                else
                {
                    newHtml.Append("<input type=\"button\" style=\"cursor:pointer;\" value=\"" + bindCommand.CommandText + "\" onclick=\"" + commandHref + "\" class=\"footerButton\">");
                }
            }
        }
        // An empty toolbar removes the footer border, and when paging is also off hides the footer
        // content, leaving a height of 20px with checkboxes or 10px without.
        if (newHtml.Length == 0)
        {
            dataList_footer.Style.Add("border", "0px");
            if (!EnabledPageing)
            {
                dataList_footer_content.Style.Add("display", "none");
                if (ShowLineCheckBox)
                {
                    dataList_footer.Style.Add("height", "20px");
                }
                else
                {
                    dataList_footer.Style.Add("height", "10px");
                }
            }
        }
        // The built markup replaces the container's content, which was cleared at the start.
        PageOpton.InnerHtml = newHtml.ToString();
    }

    #endregion

    /// <summary>
    /// 合计列
    /// </summary>
    /// <param name="iList"></param>
    private void TotallLines(List<IService> iList)
    {
        // Appends a 合计 row to iList in place; it needs a non-null list (BindData has already
        // returned on an empty one), ShowTotallLine, rows that carry __SerialNumber, and an Option
        // listed in optionNames.
        if (iList == null)
        {
            return;
        }
        if (!ShowTotallLine)
        {
            return;
        }
        if (iList[0].GetProperty("__SerialNumber") == null)
        {
            return;
        }
        IService item = new Common();
        item.SetProperty("__SerialNumber", "合计");
        // totallNames lists summable properties, optionNames the list options that get a totals
        // row, and excNames the ratio columns.
        string[] totallNames = new string[] { "ShippingFee", "TotalMoney", "ActualTotalMoney", "Quantity", "Cash", "Delivery", "Online", "Account", "rowCount", "GMCount", "MesCount", "TDimIdCount", "ManCount", "GirlCount", "MsCount", "QuantitySum", "TotalMoneySum", "ActualTotalMoneySum", "sumQuantity", "sumActualPrice", "SumProductsNum", "SumOrderNum", "SumActualPrice", "ActualPrice", "NewUsersNum", "TransactionUsersNum", "NewUsersConsumer", "TotalMoneySum", "SumScore", "CountNumbers", "MaxNumbers", "AndroidTotall", "AndroidUsers", "IOSTotall", "IOSUsers", "SumTotall", "SumActiveUsers", "Money", "FormalitiesFees" };
        string[] optionNames = new string[] { "waitorder", "sendorder", "finishorder", "invalidorder", "carriageway", "financial", "financereport", "questionnaire", "weixin", "app", "financeredetail" };
        string[] excNames = new string[] { "transactionrate", "oldusersrate", "eachconsumer", "eachusermoney", "eachusernum" };
        if (!optionNames.Contains(Option.ToString()))
        {
            return;
        }
        string optName = "";

        // A name is selected when any row has it, looked up in lowercase, and the inner break
        // stops at the first such row; TotalMoneySum is listed twice, so it is summed twice and
        // set to the same total.
        foreach (string att in totallNames)
        {
            foreach (IService ii in iList)
            {
                if (ii.ExistProperty(att.ToLower()))
                {
                    if (optName != "")
                    {
                        optName += "," + att;
                        break;
                    }
                    else
                    {
                        optName = att;
                        break;
                    }
                }
            }
        }
        if (optName != "")
        {
            foreach (string ot in optName.Split(','))
            {
                try
                {
                    double att = 0;
                    // Only positive values are added, and rows whose value can't be read as a
                    // number are skipped; values 10, -3 and 5 total 15.
                    foreach (IService ii in iList)
                    {
                        double addValue = 0;
                        try
                        {
                            addValue = ii.GetPropertyToDouble(ot);
                        }
                        catch
                        {
                            continue;
                        }
                        if (addValue > 0)
                        {
                            att += addValue;
                        }
                    }
                    item.SetProperty(ot, att);
                }
                catch
                {
                }
            }
        }
        optName = "";
        // Ratio names are looked for on the totals item itself, not on the data rows.
        foreach (string att in excNames)
        {
            if (item.ExistProperty(att))
            {
                if (optName != "")
                {
                    optName += "," + att;
                    return;
                }
                else
                {
                    optName = att;
                }
            }
        }
        if (optName != "")
        {
            foreach (string ot in optName.Split(','))
            {
                string value = "";
                // The transaction rate is summed TransactionUsersNum over summed UsersNum as a
                // percent with two decimals, so 30 and 120 give 25.00%; a zero denominator throws
                // and that column is skipped.
                if (ot == "TransactionRate")
                {

                    int transactionUsersNum = 0;
                    int usersNum = 0;
                    iList.ForEach((IService line) =>
                    {
                        int transactionUsers = 0;
                        int users = 0;
                        try
                        {
                            transactionUsers = line.GetPropertyToInteger("TransactionUsersNum");
                            users = line.GetPropertyToInteger("UsersNum");
                        }
                        catch
                        {
                            return;
                        }
                        if (transactionUsers > 0)
                        {
                            transactionUsersNum = transactionUsersNum + transactionUsers;
                        }
                        if (users > 0)
                        {
                            usersNum = usersNum + users;
                        }
                    });
                    try
                    {
                        decimal ss = (decimal)transactionUsersNum / usersNum;
                        ss = ss * 100;
                        value = ss.ToString("F2") + "%";
                    }
                    catch { continue; }

                }
                else if (ot == "NewUsersRate" || ot == "OldUsersRate")
                {
                    // The new-user rate is summed NewUsersConsumer over summed TransactionNum as a
                    // percent and the old-user rate is 100 minus it, so 20 of 80 gives 25.00% and
                    // 75.00%.
                    int newUsersConsumer = 0;
                    int transactionNum = 0;
                    iList.ForEach((IService line) =>
                    {
                        int newUsersConsumers = 0;
                        int transactionNums = 0;
                        try
                        {
                            newUsersConsumers = line.GetPropertyToInteger("NewUsersConsumer");
                            transactionNums = line.GetPropertyToInteger("TransactionNum");
                        }
                        catch
                        {
                            return;
                        }
                        if (newUsersConsumers > 0)
                        {
                            newUsersConsumer = newUsersConsumer + newUsersConsumers;
                        }
                        if (transactionNums > 0)
                        {
                            transactionNum = transactionNum + transactionNums;
                        }
                    });
                    try
                    {
                        if (ot == "NewUsersRate")
                        {
                            decimal ss = (decimal)newUsersConsumer / transactionNum;
                            ss = ss * 100;
                            value = ss.ToString("F2") + "%";
                        }
                        else if (ot == "OldUsersRate")
                        {
                            decimal ss = 1 - (decimal)newUsersConsumer / transactionNum;
                            ss = ss * 100;
                            value = ss.ToString("F2") + "%";
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
                else if (ot == "EachConsumer")
                {
                    // Spend per transaction uses integer division of summed TotalMoneySum by
                    // summed TransactionNum, so 1000 over 3 gives 333.
                    int totalMoneySum = 0;
                    int transactionNum = 0;
                    iList.ForEach((IService line) =>
                    {
                        int totalMoneySums = 0;
                        int transactionNums = 0;
                        try
                        {
                            totalMoneySums = line.GetPropertyToInteger("TotalMoneySum");
                            transactionNums = line.GetPropertyToInteger("TransactionNum");
                        }
                        catch
                        {
                            return;
                        }
                        if (totalMoneySums > 0)
                        {
                            totalMoneySum = totalMoneySum + totalMoneySums;
                        }
                        if (transactionNums > 0)
                        {
                            transactionNum = transactionNum + transactionNums;
                        }
                    });
                    try
                    {
                        int ss = totalMoneySum / transactionNum;
                        value = ss.ToString();
                    }
                    catch
                    {
                        continue;
                    }

                }
                else if (ot == "EachUserMoney")
                {
                    // Spend per user divides summed TotalMoneySum by summed TransactionUsersNum
                    // with integer division, so 900 over 4 gives 225.
                    int totalMoneySum = 0;
                    int transactionUsersNum = 0;
                    iList.ForEach((IService line) =>
                    {
                        int totalMoneySums = line.GetPropertyToInteger("TotalMoneySum");
                        int transactionUsers = line.GetPropertyToInteger("TransactionUsersNum");
                        if (totalMoneySums > 0)
                        {
                            totalMoneySum = totalMoneySum + totalMoneySums;
                        }
                        if (transactionUsers > 0)
                        {
                            transactionUsersNum = transactionUsersNum + transactionUsers;
                        }
                    });
                    try
                    {
                        int ss = totalMoneySum / transactionUsersNum;
                        value = ss.ToString();
                    }
                    catch { continue; }
                }
                else if (ot == "EachUserNum")
                {
                    // Transactions per user divides summed TransactionNum by summed
                    // TransactionUsersNum with integer division, so 50 over 20 gives 2.
                    int transactionNum = 0;
                    int transactionUsersNum = 0;
                    iList.ForEach((IService line) =>
                    {
                        int transactionNums = line.GetPropertyToInteger("TransactionNum");
                        int transactionUsers = line.GetPropertyToInteger("TransactionUsersNum");
                        if (transactionNums > 0)
                        {
                            transactionNum = transactionNum + transactionNums;
                        }
                        if (transactionUsers > 0)
                        {
                            transactionUsersNum = transactionUsersNum + transactionUsers;
                        }
                    });
                    try
                    {
                        int ss = transactionNum / transactionUsersNum;
                        value = ss.ToString();
                    }
                    catch { continue; }
                }
                // The computed text is stored on the totals item; if no branch matched, an empty
                // string is stored.
                try
                {
                    item.SetProperty(ot, value);
                }
                catch
                {

                }
            }
        }
        // For OrderCreateTemp and OrderActivity the totals row's Name shows the number of data
        // rows, counted before the totals row is added.
        if (Option == SitePublicEnum.Model.OrderCreateTemp || Option == SitePublicEnum.Model.OrderActivity)
        {
            item.SetProperty("Name", iList.Count);
        }

        // The totals row goes into the same list that becomes the grid's DataSource, so
        // RowDataBound finds it at the last index.
        iList.Add(item);
    }
}
