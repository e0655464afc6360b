/*
 * Fills titleTypeList on first load with the folder tree found under an image root picked by the
 * dataType query value. Mobile uses /m/Images/, app data uses /Images/APP, and anything else uses
 * /Images/. GetFolderFile walks the folders depth-first, giving each one a sequential ID, its
 * parent's ID and its name. DropDownAddSubType then turns that flat list into dropdown items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;

public partial class PageElementManager : AdminBasePage
{
    /// <summary>
    /// 当前 HTTP 请求的关联配置文件数据。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)(base.Context.Profile);

    /// <summary>
    /// ASP.NET 应用程序实例。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance => base.Context.ApplicationInstance;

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
        // A missing or non-numeric dataType becomes -1, which matches no branch and so uses
        // /Images/. The list that GetPageElementList returns is not used here.
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], -1);

        GetPageElementList(dataType);
    }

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
    /// Numbering is preorder and starts at parentId+1. With a top-level call of -1, a root holding
    /// a/x and b gives a ID 0, x ID 1 with parent 0, and b ID 2 with parent -1, and the call
    /// returns 2. A missing root adds nothing and returns parentId.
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
            // The recursive call starts from this folder's ID and hands back the last ID its
            // subtree used, so the next sibling continues numbering after it.
            fileItem.ID = ++curId;
            fileItem.SetProperty("Name", dirItem.Name);
            fileItem.SetProperty("ValueName", dirItem.Name);
            fileTable.Add(fileItem);
            curId = GetFolderFile(fileTable, rootPath, filePath, curId);
        }
        return curId;
    }
}
