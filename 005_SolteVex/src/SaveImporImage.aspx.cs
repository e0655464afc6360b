/*
 * Acts as a text endpoint for an image importer: the Op query value selects renaming an uploaded
 * image, deleting it, or creating a product record that uses it. The page writes 'true',
 * 'true,<new name>' or 'false' to the response. The caller must be logged in as a front-end user
 * or have a back-office login id. Folder paths from the request are resolved under the site root
 * and checked with IsUnderRoot before any file is touched, and each completed change refreshes the
 * DiagramCollection page cache.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using DataHelper;
public partial class SaveImporImage : AdminBasePage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Response.Write(SaveToDataTable());
        }
    }

    /// <summary>
    /// 将所有接受传来的数据存到对应的数据库里
    /// </summary>
    private string SaveToDataTable()
    {
        if (Request["Op"] == null)
            return "false";
        if (Request["ImageName"] == null)
            return "false";
        //用户是否已登陆
        SolteVex.Site.Business.SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
        if (user.IsLogined() <= 0)
        {
            SolteVex.Site.Business.SiteBackGroundLogic.BackLogic back = new SolteVex.Site.Business.SiteBackGroundLogic.BackLogic();
            if (string.IsNullOrEmpty(back.GetLoginedId()))
                return "false";
        }


        SitePublicEnum.DeviceDataType _dataType = SitePublicEnum.DeviceDataType.PC数据;

        //为了视频别名一样 提取refName
        string str_Op = Request["Op"];
        string strFileName = Request["ImageName"];

        // The reference name is the file name up to its first dot, so 'A12.big.jpg' gives 'A12';
        // it becomes the product code.
        string strRefName = strFileName.Substring(0, strFileName.IndexOf("."));

        switch (str_Op)
        {
                #region 重命名
            case "rename":
                if (Request["Path"] == null)
                    return "false";

                // The path value is a folder relative to the site root; IsUnderRoot rejects any
                // that resolve outside it, such as one whose '..' segments climb above the root.
                string strFolder = Request.MapPath("~/") + Request["path"] + "\\";
                if (!IsUnderRoot(Request.MapPath("~/"), strFolder + strFileName))
                    return "false";
                // A missing folder is created, but GetFiles below must still find the file, so
                // renaming a missing file returns false.
                if (!File.Exists(strFolder + strFileName) || !Directory.Exists(strFolder))
                {
                    try
                    {
                        //判断文件夹是否存在 不存在则创建
                        System.IO.Directory.CreateDirectory(strFolder);
                    }
                    catch
                    {
                        return "false";
                    }
                }

                DirectoryInfo di = new DirectoryInfo(strFolder);
                FileInfo[] fi = di.GetFiles(strFileName);
                if (fi.Length <= 0)
                    return "false";

                string strExtent = Path.GetExtension(strFileName).ToLower();

                // The new name is the current tick count, then a random number, then the
                // lower-cased extension, so 'a.JPG' becomes '<ticks><random>.jpg'.
                string newFilepath = DateTime.Now.Ticks + new Random().Next().ToString() + strExtent;
                File.Move(strFolder + strFileName, strFolder + newFilepath);
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.DiagramCollection);//刷新缓存

                return "true," + newFilepath;
                #endregion

                #region 删除
            case "delete":
                string strFolder2 = Request.MapPath("~/") + Request["path"] + "\\";
                if (!IsUnderRoot(Request.MapPath("~/"), strFolder2 + strFileName))
                    return "false";
                // Deleting a file that is already gone counts as success and leaves the cache
                // untouched.
                if (!File.Exists(strFolder2 + strFileName))
                {
                    return "true";
                }
                try
                {
                    File.Delete(strFolder2 + strFileName);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.SysError(ex);
                    return "false";
                }
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.DiagramCollection);//刷新缓存

                return "true";
                #endregion

                #region 插入数据库
            case "insertable":
                _dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据);
                string isType = "IsPc";
                string isShow = "isShow";
                string smallImageUrl = "SmallImageUrl";
                string noType = "IsMobile";
                // Wap data uses the mobile column set; any other type writes the PC columns.
                // Either way, the product is flagged for its own set and the other flag is
                // cleared.
                if (_dataType == SitePublicEnum.DeviceDataType.Wap)
                {
                    isType = "IsMobile";
                    isShow = "M_IsShow";
                    smallImageUrl = "M_SmallImageUrl";
                    noType = "IsPc";
                }



                if (Request["TypeId"] == null)
                    return "false";

                string str_TypeId = Request["TypeId"];
                long long_Id = -1;
                string errorDescription = string.Empty;
                try
                {
                    SolteVex.Site.Business.Navigate.Public.Product pd = SolteVex.Site.Business.Navigate.Public.Product.Create();
                    pd.SetProperty(_dataType, "Name", "导入的产品");
                    pd.SetProperty(_dataType, "DateTime", System.DateTime.Now);
                    pd.SetProperty(_dataType, isShow, true);
                    pd.SetProperty(_dataType, "TypeId", Shove._Convert.StrToInt(str_TypeId, -1));
                    pd.SetProperty(_dataType, "ProductCode", strRefName);
                    pd.SetProperty(_dataType, smallImageUrl, strFileName);
                    pd.SetProperty(_dataType, isType, true);
                    pd.SetProperty(_dataType, noType, false);

                    #region  参数变动
                    // The product is added through the content collection of data table 17; a null
                    // result leaves the id at -1, and the request answers false.
                    SolteVex.Site.Business.Navigate.Base.IDataContent content = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(17).CreateContentCollection().Add(pd, out errorDescription);
                    if (content != null)
                        long_Id = content.ID;


                    #endregion
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                    // On an exception, the caller receives the exception text instead of 'false'.
                    return ex.ToString();
                }
                if (long_Id <= 0)
                    return "false";
                SolteVex.Site.Cache.CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.DiagramCollection);//刷新缓存

                break;
                #endregion
        }
        // An Op outside the three cases also ends here and reports true.
        return "true";
    }

    private static bool IsUnderRoot(string root, string path)
    {
        // Both paths are normalized and the root gets exactly one trailing separator, so
        // C:\site\img\a.jpg passes under C:\site while C:\site2\a.jpg does not.
        string fullRoot = Path.GetFullPath(root).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase);
    }
}
