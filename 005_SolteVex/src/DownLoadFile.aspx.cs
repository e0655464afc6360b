/*
 * Streams a file to the browser as an attachment, on the first request only. With option=3 and
 * nId=-13 it gathers the WXTwoDimension records named in the Id list and copies each record's
 * image under a name built from its region and name. It then zips the copies into a timestamped
 * archive, deletes the copies and purges day-old archives before sending the zip. Otherwise it
 * maps the file parameter to a physical path, refuses blocked extensions, and sends that file,
 * optionally under saveFileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using Shove;
using System.IO;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business.WeiXin;

public partial class Admin_Others_DownLoadFile : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == true)
        {
            return;
        }
        // A missing or non-numeric option falls back to -1 and nId to 0, so both route to the
        // single-file branch.
        int option = Request["option"] == null ? -1 : _Convert.StrToInt(Request["option"].ToString(), -1);
        int nId = _Convert.StrToInt(this.Page.Request["nId"], 0);
        string id = Request["Id"] == null ? string.Empty : Request["Id"].ToString();
        string saveAsFileName = null;
        FileInfo info = null;
        if (option == 3 && nId == -13)
        {
            string[] ids = id.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (ids.Length == 0)
            {
                return;
            }
            List<string> idList = new List<string>();
            foreach (var idItem in ids)
            {
                long idValue;
                // Each entry is reparsed and re-rendered, so only digit strings reach the Id
                // filter; for "12, 7,x" the list becomes 12,7.
                if (long.TryParse(idItem.Trim(), out idValue))
                {
                    idList.Add(idValue.ToString());
                }
            }
            if (idList.Count == 0)
            {
                return;
            }
            string error = string.Empty;
            List<WXTwoDimension> waxTD = WXTwoDimension.ChildrensByObject("Id in (" + string.Join(",", idList) + ")", String.Empty, 0, 0, out error);
            // Slots stay null for records whose source image is missing, because index advances
            // only after a copy.
            string[] zipPath = new string[waxTD.Count];
            int index = 0;
            foreach (var item in waxTD)
            {
                FileInfo finfo = new FileInfo(Server.MapPath("/Private/WeiXin/TDimen/" + item.FileName));
                if (finfo.Exists)
                {
                    string filename = item.Country.Name + item.Province.Name + item.City.Name + item.Area.Name + item.Name; ;
                    zipPath[index] = Server.MapPath("/Private/WeiXin/TDimen/" + filename + ".jpg");

                    FileInfo sfinfo = new FileInfo(zipPath[index]);

                    // An earlier copy with the same name is removed first, because CopyTo without
                    // overwrite throws when the target exists.
                    if (sfinfo.Exists)
                    {
                        try
                        {
                            sfinfo.Delete();
                        }
                        catch { }
                    }
                    finfo.CopyTo(zipPath[index]);
                    index++;
                }
            }
            info = new FileInfo(Server.MapPath("/Private/WeiXin/TDimen/" + DateTime.Now.ToString("yyyyMMddhhmmss_ffff") + ".zip"));
            if (!EIMS3_BPublicFunction.ZipFiles(zipPath, info.FullName, out error))
            {
                // The temporary copies are removed whether zipping succeeds or fails; on failure
                // nothing is sent.
                DeleTmpFiles(zipPath);
                return;
            }
            DeleTmpFiles(zipPath);
            DeleteOldZipFiles();
        }
        else
        {
            saveAsFileName = this.Page.Request["saveFileName"] == null ? string.Empty : this.Page.Request["saveFileName"].ToString();
            if (this.Page.Request["file"] == null)
            {
                return;
            }
            string filePath = this.Page.Request["file"].ToString();

            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            //屏蔽程序和配置文件
            info = new FileInfo(Server.MapPath(filePath));
            if (info.Exists)
            {
                // Wrapping the extension in commas makes the lookup match whole entries: "cs"
                // becomes ",cs," and is blocked, while "css" becomes ",css," and passes.
                string ext = "," + info.Extension.TrimStart(new char[] { '.' }).ToLowerInvariant() + ",";
                if (",dll,aspx,asmx,cs,eims,config,asax,ashx,".Contains(ext))
                {
                    SitePublicFunction.SysError(new Exception("非法访问"));
                    return;
                }
            }
            else
            {
                return;
            }
        }
        Response.Clear();
        Response.ClearHeaders();
        //设置无缓冲，意味着文件将分块下载
        Response.Buffer = false;
        Response.ContentType = "application/octet-stream";
        Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(string.IsNullOrEmpty(saveAsFileName) ? info.Name : saveAsFileName));
        // Content-Length comes from the FileInfo taken before streaming, so it is the size on disk
        // at that moment.
        Response.AppendHeader("Content-Length", info.Length.ToString());
        Response.WriteFile(info.FullName);
        Response.Flush();
        Response.End();
    }

    /// <summary>
    /// Deletes each path and swallows any error per item, so null slots or already-missing files do
    /// not stop the rest.
    /// </summary>
    private void DeleTmpFiles(string[] files)
    {

        foreach (var item in files)
        {
            try
            {
                FileInfo finfo = new FileInfo(item);
                finfo.Delete();
            }
            catch { }
        }
    }
    //删除网站的垃圾文件

    private void DeleteOldZipFiles()
    {
        string[] filepaths = System.IO.Directory.GetFiles(Server.MapPath("/Private/WeiXin/TDimen/"), "*.zip");
        if (filepaths != null && filepaths.Length > 0)
        {

            foreach (var filepath in filepaths)
            {
                FileInfo finfo = new FileInfo(filepath);
                // Only archives created more than a day ago are deleted; the archive just built is
                // never that old, so it survives until after it is sent.
                if (finfo.CreationTime < DateTime.Now.AddDays(-1))
                {
                    try
                    {
                        finfo.Delete();
                    }
                    catch { }
                }
            }
        }
    }
}
