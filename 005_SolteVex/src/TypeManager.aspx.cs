/*
 * Prepares the admin category page for one navigation column on first load. BindData needs option
 * and nId in the query and a positive nid. It redirects when the requested device channel is off
 * or the WeChat app settings are incomplete. It then sets up the field-display editor link, puts a
 * prompt naming the column's data type into typeName, and fills titleTypeList. The dropdown is
 * filled from the folder tree under a channel-specific image root, built by GetFolderFile, and
 * stays visible only for PC and mobile.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Ajax.Admin;

public partial class TypeManager : AdminBasePage
{
    /// <summary>
    /// 当前 HTTP 请求的关联配置文件数据。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)(base.Context.Profile);

    /// <summary>
    /// ASP.NET 应用程序实例。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance => base.Context.ApplicationInstance;

    /// <summary>
    /// NaviMenu1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected MenuNav NaviMenu1;

    /// <summary>
    /// titleTypeList 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected DropDownList titleTypeList;

    /// <summary>
    /// typeName 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlInputText typeName;

    /// <summary>
    /// editChangeColDisplay 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlAnchor editChangeColDisplay;

    /// <summary>
    /// editFields 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlGenericControl editFields;

    /// <summary>
    /// content 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlGenericControl content;

    /// <summary>
    /// form1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        //导航数据类型
        if (HttpContext.Current.Request["option"] == null)
            return;

        //导航类型栏目Id
        if (HttpContext.Current.Request["nId"] == null)
            return;

        // The query string lookup ignores key case, so nid reads the same value whose presence was
        // checked as nId.
        SitePublicEnum.Model option = (SitePublicEnum.Model)Shove._Convert.StrToInt(HttpContext.Current.Request["option"], -1);
        long nid = Shove._Convert.StrToLong(HttpContext.Current.Request["nid"], -1);

        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], -1);
        // A non-numeric nid parses to -1 and, like 0, empties content and stops before any
        // redirect.
        if (nid < 1)
        {
            content.InnerHtml = "";
            return;
        }
        // A missing dataType parses to -1 and passes all three channel checks below.
        if (dataType == SitePublicEnum.DeviceDataType.PC数据 && !SitePublicFunction.IsEnabled((int)dataType))
        {
            Page.Response.Redirect("/Admin/Managers/OpenPCPage.aspx");
            return;
        }
        if (dataType == SitePublicEnum.DeviceDataType.手机 && !SitePublicFunction.IsEnabled((int)dataType))
        {
            Page.Response.Redirect("/Admin/Managers/OpenMobilePage.aspx");
            return;
        }
        if (dataType == SitePublicEnum.DeviceDataType.微信 && !SitePublicFunction.IsEnabled((int)dataType))
        {
            Page.Response.Redirect("/Admin/Managers/OpenWeixinPage.aspx");
            return;
        }
        // Incomplete WeChat app settings send the user to the setup page, resolved relative to
        // this page.
        if (dataType == SitePublicEnum.DeviceDataType.微信)
        {
            if (!WeiXinData.CheckCompleteAppSet())
            {
                Page.Response.Redirect("WeiXinSetupAPI.aspx");
            }
        }

        // The editor link carries the type model value, nid and the numeric dataType. Only owners
        // get the onclick that opens it in an 800 by 450 dialog, and others lose the editFields
        // container.
        string url = "../Edit/ChangeColDisplay.aspx?option=" + (int)SitePublicEnum.Model.type + "&nId=" + nid + "&dataType=" + (int)dataType;
        if (AdminUser.Current().IsOwer)
        {
            editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + url + "', 800, 450)");
        }
        else
        {
            editFields.Visible = false;
        }

        Navigate navigate = Navigate.Create(nid);
        // The prompt reads 请输入, then the navigate's DataType text, then 类别.
        typeName.Value = "请输入" + navigate.DataType + "类别";

        GetPageElementList(dataType);

        // The dropdown is filled for every channel first and then hidden unless dataType is PC or
        // mobile, so a missing dataType also hides it.
        if (dataType != SitePublicEnum.DeviceDataType.PC数据 && dataType != SitePublicEnum.DeviceDataType.手机)
        {
            titleTypeList.Visible = false;
        }
    }

    /// <summary>
    /// Mobile maps to /m/Images/, app data maps to /Images/APP, and any other value, including -1,
    /// maps to /Images/.
    /// </summary>
    private List<Common> GetPageElementList(SitePublicEnum.DeviceDataType dataType)
    {
        string rPath = "/Images/";
        if (dataType == SitePublicEnum.DeviceDataType.手机)
            rPath = "/m/Images/";
        else if (dataType == SitePublicEnum.DeviceDataType.APP数据)
        {
            rPath = "/Images/APP";
        }

        string rootPath = HttpContext.Current.Server.MapPath(rPath);
        List<Common> fileTable = new List<Common>();
        GetFolderFile(fileTable, rootPath, string.Empty, -1);
        EIMS3_BPublicFunction.DropDownAddSubType(titleTypeList, fileTable, -1, 0, "ValueName", "Name");

        return fileTable;
    }

    /// <summary>
    /// Each subfolder gets the next ID after the last one used. For a root holding banner, which
    /// holds top and side, banner gets 0 under parent -1, and top gets 1 and side 2 under parent 0.
    /// The call returns 2 so the caller continues from there.
    /// </summary>
    public static int GetFolderFile(List<Common> fileTable, string rootPath, string parentPath, int parentId)
    {
        if (!Directory.Exists(rootPath)) return parentId;
        //当前输出的Id
        
        DirectoryInfo dir = new DirectoryInfo(rootPath + "/" + parentPath);
        DirectoryInfo[] dirs = dir.GetDirectories();
        int curId = parentId;
        foreach (DirectoryInfo dirItem in dirs)
        {
            Common fileItem = new Common();
            string filePath = parentPath + "/" + dirItem.Name;
            fileItem.SetProperty("ParentId", parentId);
            // Only rootPath itself is checked for existence. Below the top level, the nested path
            // is rootPath plus a slash plus a parentPath that itself starts with a slash.
            fileItem.ID = ++curId;
            fileItem.SetProperty("Name", dirItem.Name);
            fileItem.SetProperty("ValueName", dirItem.Name);
            fileTable.Add(fileItem);
            curId = GetFolderFile(fileTable, rootPath, filePath, curId);
        }
        return curId;
    }
}
