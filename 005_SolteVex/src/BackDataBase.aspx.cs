/*
 * Lists the files in the site's /BackUp folder, creating the folder when it is missing, as an HTML
 * table on the admin page. Each row has a download button that points to DownLoadFile.aspx with
 * option=16 and the URL-encoded file name. Each row also has restore and delete buttons that call
 * the page's restoreDBS and deleteDBS scripts. The restore panel stays hidden unless at least one
 * file exists.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SQLite;
using SolteVex.Site.Business;
using Shove;
using Shove.Database;

public partial class Admin_BackDataBase : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the list always reflects the folder's
        // current contents.
        BindData();        
    }

    private void BindData()
    {
        String filepath = this.Page.MapPath("/BackUp"); //生成的服务器的存放目录
        try
        {
            if (!System.IO.Directory.Exists(filepath))
            {
                System.IO.Directory.CreateDirectory(filepath);
            }
        }
        catch (Exception ex)
        {
            // A failure to create the folder is only logged, and the GetFiles call below runs
            // regardless.
            SitePublicFunction.RecordError(ex);
        }
        string[] fileNames = System.IO.Directory.GetFiles(filepath);
        if (fileNames != null && fileNames.Length > 0)
        {
            restorePanel.Style.Remove("display");
        }
        else
        {
            // With no files the method returns before ContentList is touched, so its markup stays
            // as declared.
            return;
        }

        string html = string.Empty;

        html += "<table>";
        foreach (var fileName in fileNames)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
            if (fi.Extension != "bak")
            {
                html += @"<tr>
                                <td style='width:120px'>" + fi.Name + @"</td>
                                <td style='width:120px'>" + fi.CreationTime.ToString("yyyy/MM/dd") + @"</td>";
                html += "<td><input type='button' value='下载' onclick=\"DownFiles.Download('/Admin/Others/DownLoadFile.aspx?id=-1&nid=-1&option=16&file=\\/BackUp\\/" + Server.UrlEncode(fi.Name) + "');\" style='width:60px;margin-left:50px;margin-top:10px' /></td>";
                html += @"<td><input type='button' value='恢复备份' onclick='restoreDBS(this)' style='margin-left:15px;margin-top:10px' /></td>
                                <td><input type='button' value='删除' onclick='deleteDBS(this)' style='width:60px;margin-left:15px;margin-top:10px' /></td>
                                ";

                html += @"<tr>";
            }
        }
        html += "</table>";

        if (html != null && html != "<table></table>")
        {
            ContentList.InnerHtml = html;
        }
    }
}
