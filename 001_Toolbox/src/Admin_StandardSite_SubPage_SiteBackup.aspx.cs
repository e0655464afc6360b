/*
 * Lists, creates and restores backups of the current site for its owner. Every request first
 * checks that the owner id and site id from SitePublicValue match the two cookie values, and sends
 * any mismatch or exception to the error page. On the first GET, BindBackupList turns FileHelper's
 * backup table into the JSON string DataJson for the page. btnBackup_Click creates a named backup
 * on postback. btnReset_Click restores a chosen backup, then rebuilds generated data and reloads
 * the parent frame.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Update;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using CyviZa.Toolbox;
using Shove._Web;

public partial class Admin_StandardSite_SubPage_SiteBackup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string siteid = EIMS3_BPublicFunction.GetCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.当前站点编号));
        string eimsid = EIMS3_BPublicFunction.GetCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.登录者EIMSID));

        try
        {
            long siteId = SitePublicValue.SiteId;
            int ownerId = SitePublicValue.SiteInfo.OwnerId;
            string strOwnerId = ownerId.ToString();

            // Both must match: the owner id as text must equal the EIMS id cookie exactly, and the
            // site id must equal the site cookie parsed as a long with -1 as fallback.
            if (!(strOwnerId == eimsid && siteId == _Convert.StrToLong(siteid, -1)))
            {
                Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=action.101, competence error。");
                return;
            }
        }
        catch (Exception ex)
        {
            Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=action.101, competence error。");
            Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
            return;
        }
        if (!IsPostBack)
        {
            this.BindBackupList();
        }
    }
    /// <summary>
    /// Holds a JSON array of {text, value} objects, or "[]" when there are no backups; it is filled
    /// only on the first GET.
    /// </summary>
    public string DataJson = string.Empty;
    private void BindBackupList()
    {
        DataTable dt = FileHelper.GetSitePageBackupDataTable();
        Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "GetSitePageBackupDataTable");

        if (dt == null || dt.Rows.Count < 1)
        {
            this.DataJson = "[]";
            return;
        }

        // n counts emitted entries. The system initial backup, if present, is counted up front
        // because it is always appended last, so the list never exceeds 30. Example: with it
        // present, n starts at 1, the loop stops after 29 dated rows, and it becomes the 30th
        // entry.
        int n = 0;
        DataRow[] locked = dt.Select("name = '(系统) 发布后初始备份文件'");
        Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "发布后初始备份文件");
        if (locked != null && locked.Length > 0)
            n++;


        this.DataJson = "[";
        // The other backups come newest first; text is "[date] name" and value is the backup
        // number that the restore button sends back.
        foreach (DataRow drTmp in dt.Select("name <> '(系统) 发布后初始备份文件'", "date desc"))
        {
            this.DataJson += "{\"text\":\"" + string.Format("[{0}] {1}", (drTmp["date"].ToString()), drTmp["name"].ToString()) + "\", \"value\":" + drTmp["number"].ToString() + "},";

            n++;
            if (n >= 30)
                break;
        }

        if (locked != null && locked.Length > 0)
            this.DataJson += "{\"text\":\"" + string.Format("[{0}] {1}", (locked[0]["date"].ToString()), locked[0]["name"].ToString()) + "\", \"value\":" + locked[0]["number"].ToString() + "},";

        // Every entry ends with a comma, so the last one is trimmed before the array is closed.
        this.DataJson = this.DataJson.TrimEnd(',');
        this.DataJson += "]";
    }

    protected void btnBackup_Click(object sender, EventArgs e)
    {
        // Characters not allowed in Windows file names, plus '-', are stripped. An empty result
        // falls back to a default name, and longer names are cut to 10 characters.
        string name = this.tbBackupName.Text.Trim();
        name = name.Replace("\\", "");
        name = name.Replace("/", "");
        name = name.Replace(":", "");
        name = name.Replace("*", "");
        name = name.Replace("?", "");
        name = name.Replace("\"", "");
        name = name.Replace("<", "");
        name = name.Replace(">", "");
        name = name.Replace("|", "");
        name = name.Replace("-", "");
        if (String.IsNullOrEmpty(name))
            name = "默认";
        else if (name.Length > 10)
            name = name.Substring(0, 10);

        if (name == "(系统) 发布后初始备份文件")
        {
            JavaScript.Alert(this, "备份站点失败，请重试！", "/Admin/StandardSite/SubPage/SiteBackup.aspx");
            return;
        }

        long siteId = -1;
        try
        {
            siteId = SitePublicValue.SiteId;
        }
        catch (Exception ex)
        {
            Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=用户信息丢失或权限不足。");
            Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
        }

        if (!FileHelper.BackupSiteFiles(siteId, name))
        {
            JavaScript.Alert(this, "备份站点失败，请重试！", "/Admin/StandardSite/SubPage/SiteBackup.aspx");
            return;
        }

        Response.Redirect("/Admin/StandardSite/SubPage/SiteBackup.aspx");
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The selected backup number comes from the hidden selValue field; anything that converts
        // below 1 is refused before any restore is tried.
        long number = _Convert.StrToLong(this.selValue.Value, -1);
        if (number < 1)
        {
            JavaScript.Alert(this, "请选择有效的还原选项！");
            return;
        }

        long siteId = -1;
        try
        {
            siteId = SitePublicValue.SiteId;
        }
        catch (Exception ex)
        {
            Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=用户信息丢失或权限不足。");
            Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
        }

        if (!FileHelper.ResetSiteBackByNumber(siteId, number))
        {
            JavaScript.Alert(this, "还原站点失败，请重试！", "/Admin/StandardSite/SubPage/SiteBackup.aspx");
            return;
        }

        // Reached only after a successful restore: Update_SplitTable works over the application
        // base directory, then SiteCreativeHelper's two navigation steps run.
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
        SolteVex.Site.Business.Navigate.Update.Update_SplitTable ust = new Update_SplitTable();
        ust.UpdatePage(di, true);
        ust.ReplaceCode(di);
        ust.ReplaceJavascriptCode(di);

        CyviZa.Toolbox.SiteCreativeHelper sch = new CyviZa.Toolbox.SiteCreativeHelper();
        sch.ExecuteConfigToNavigateData();
        sch.ExecuteConfigToNavigateShow();

        // The current-page cookie is reset to /index.aspx before the parent frame is told to
        // reload.
        EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称), "/index.aspx");

        ClientScript.RegisterStartupScript(GetType(), "", "<script type=\"text/javascript\">parent.location.reload();</script>");
    }
}
