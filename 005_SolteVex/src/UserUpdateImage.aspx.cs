/*
 * Renames, deletes or records an image uploaded for a user, chosen by the Op query value, and
 * writes 'true', 'true,<new name>' or 'false' to the response. Every operation needs a User value
 * that is neither empty nor '0'; the insert stores it as the product's UserId. Request folders are
 * checked with IsUnderRoot against the site root, and the insert goes straight to the T_Products
 * table through a Shove database factory.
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

public partial class Admin_Others_UserUpdateImage : System.Web.UI.Page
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

        // User must be present and not '0'; its text is passed to the insert unchanged.
        if (string.IsNullOrEmpty(Request["User"]))
            return "false";

        if (Request["User"] == "0")
            return "false";

    
        string str_UserId = Request["User"];



        //为了视频别名一样 提取refName
        string str_Op = Request["Op"];
        string strFileName = Request["ImageName"];

        // The part before the first dot becomes the product code, so 'P7.png' gives 'P7'.
        string str_RefName = strFileName.Substring(0, strFileName.IndexOf("."));

        switch (str_Op)
        {
                #region 重命名
            case "rename":
                if (Request["Path"] == null)
                    return "false";

                string str_Folder = Request.MapPath("~/") + Request["path"] + "\\";
                if (!IsUnderRoot(Request.MapPath("~/"), str_Folder + strFileName))
                    return "false";

                try
                {
                    // The folder is created only when both it and the file are missing; the
                    // GetFiles lookup below then decides whether there is anything to rename.
                    if (!File.Exists(str_Folder + strFileName) && !Directory.Exists(str_Folder))
                    {
                        try
                        {
                            //判断文件夹是否存在 不存在则创建
                            System.IO.Directory.CreateDirectory(str_Folder);
                        }
                        catch (Exception ex1)
                        {
                            SitePublicFunction.RecordMsg("error" + ex1.ToString());
                            return "false";
                        }
                    }
                }
                catch
                {
                    return "false";
                }


                DirectoryInfo di = new DirectoryInfo(str_Folder);

                FileInfo[] fi = di.GetFiles(strFileName);

                if (fi.Length <= 0)
                    return "false";

                try
                {
                    string strExtent = Path.GetExtension(strFileName).ToLower();

                    // The new name is the tick count, a random number and the lower-cased
                    // extension, such as '<ticks><random>.png'. It is returned after 'true,' so
                    // the caller can refer to the moved file.
                    string newFilepath = DateTime.Now.Ticks + new Random().Next().ToString() + strExtent;
                    string str_OldFileName = str_Folder + strFileName;
                    string str_NewFileName = str_Folder + newFilepath;
                    File.Move(str_OldFileName, str_NewFileName);
                    return "true," + newFilepath;
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordMsg("1111-" + ex.ToString());
                    return "false";
                }

                #endregion

                #region 删除
            case "delete":
                string strFolder2 = Request.MapPath("~/") + Request["path"] + "\\";
                if (!IsUnderRoot(Request.MapPath("~/"), strFolder2 + strFileName))
                    return "false";
                // A file that no longer exists counts as deleted.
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
                return "true";
                #endregion

                #region 插入数据库
            case "insertable":

                if (Request["TypeId"] == null)
                    return "false";


                string str_TypeId = Request["TypeId"];
                long long_Id = -1;
                Shove.DatabaseFactory.Factory db = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {
                    // The time is formatted with the sortable 's' pattern, yyyy-MM-ddTHH:mm:ss,
                    // for the DateTime column.
                    string nowTime = System.DateTime.Now.GetDateTimeFormats('s')[0].ToString();

                    SitePublicFunction.RecordMsg("bbb-" + nowTime);

                    // Values pair with field names by position, so isShow gets 1 and UserId gets
                    // the raw User value. Insert's result is taken as the new row id, and a result
                    // of 0 or less is answered false.
                    long_Id = db.Insert("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect("DateTime", "isShow", "TypeId", "ProductCode", "SmallImageUrl", "UserId"), new Shove.DatabaseFactory.Factory.FieldValueCollect(nowTime, 1, str_TypeId, str_RefName, strFileName, str_UserId));
                    // The connection is closed on both the success and the failure path.
                    db.Close();
                }
                catch (Exception ex)
                {
                    db.Close();
                    SitePublicFunction.RecordMsg("error" + ex.ToString());
                    return "false";
                }


                if (long_Id <= 0)
                    return "false";
                break;

                #endregion
        }
        // An Op outside the three cases also reports true.
        return "true";
    }

    /// <summary>
    /// Full-path normalization resolves '..' segments, and the trailing separator keeps a sibling
    /// folder such as root2 from matching root.
    /// </summary>
    private static bool IsUnderRoot(string root, string path)
    {
        string fullRoot = Path.GetFullPath(root).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase);
    }
}
