/*
 * Saves one posted file named Filedata into a folder under the site root, given by the folder
 * query value. The page answers '1' when the file is saved and '0' otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using SolteVex.Site.Business;

public partial class Admin_Others_UserUploadImage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        HttpPostedFile Filedata = Request.Files["Filedata"]; //上传可能是1个或多个
        string root = System.Web.HttpContext.Current.Server.MapPath("~/");
        string dir = System.Web.HttpContext.Current.Server.MapPath("~/" + Request["folder"]) + "\\";
        // GetFileName keeps only the last segment of the client's file name, dropping any
        // directories it sends.
        string fileName = Filedata == null ? string.Empty : Path.GetFileName(Filedata.FileName);
        // The file is saved only if a name remains, the target resolves under the site root, and
        // LegalUploadFile accepts the name.
        if (Filedata != null && !string.IsNullOrEmpty(fileName) && IsUnderRoot(root, dir + fileName) && SitePublicFunction.LegalUploadFile(fileName, string.Empty))
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            Filedata.SaveAs(dir + fileName);
            Response.Write("1");
        }

        else
            Response.Write("0");
    }

    private static bool IsUnderRoot(string root, string path)
    {
        string fullRoot = Path.GetFullPath(root).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase);
    }
}
