/*
 * Lets the owner of the current mobile site list, create and restore site backups. Each request
 * first checks that the owner id and site id from the site context match the values kept in
 * cookies, and sends the user to the error page otherwise. The backup list goes into DataJson for
 * the page script, which posts the chosen backup number back through selValue. A restore also
 * reprocesses the site's pages and navigation, then reloads the parent window.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Business;
using CyviZa.Toolbox;
using System.Data;

public partial class m_StandardSite_SubPage_SiteBackup : System.Web.UI.Page
{
    /// <summary>
    /// JSON array text of objects with text "[date] name" and value set to the backup number; it
    /// stays empty until BindBackupList runs.
    /// </summary>
    public string DataJson = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        string cookieCurentSiteId = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号));
        string cookieLoginid = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
        try
        {
            long sSiteId = SolteVex.Site.Business.SitePublicValue.SiteId;
            int iloginID = SolteVex.Site.Business.SitePublicValue.SiteInfo.OwnerId;
            string sEIMSID = iloginID.ToString();
            // Any mismatch sends the user to the error page, including a missing or non-numeric
            // site cookie, which converts to -1.
            if (sEIMSID != cookieLoginid || sSiteId != Shove._Convert.StrToLong(cookieCurentSiteId, -1))
            {
                Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=action.101, competence error。");
                return;
            }
        }
        catch (Exception ex)
        {
            Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=action.101, competence error。");
            CyviZa.Toolbox.Log.WriteLog(CyviZa.Toolbox.AppConfig.LogToolBoxMobile, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
            return;
        }
        // On postbacks DataJson keeps its empty initial value.
        if (!IsPostBack)
        {
            BindBackupList();
        }
    }

    //堆叠式显示备份列表
    private void BindBackupList()
    {
        DataTable dtBackup = FileHelper.GetMSitePageBackupDataTable();
        if (null == dtBackup || dtBackup.Rows.Count < 1)
        {
            DataJson = "[]";
            return;
        }
        // rows counts the entries already used. It starts at 1 when the system initial backup
        // exists, so that entry keeps a slot within the cap of 30.
        int rows = 0;
        DataRow[] drDefault = dtBackup.Select("name = '(系统) 发布后初始备份文件'");
        if (null != drDefault && drDefault.Length > 0)
        {
            rows += 1;
        }

        DataJson = "[";
        // Other backups are added newest first until rows reaches 30. With the initial backup and
        // 40 others, 29 others are added and the initial backup comes last, 30 in all; without it,
        // 30 others are added.
        foreach (DataRow dr in dtBackup.Select("name <> '(系统) 发布后初始备份文件'", "date desc"))
        {
            DataJson += "{\"text\":\"" + string.Format("[{0}] {1}", dr["date"].ToString(), dr["name"].ToString()) + "\", \"value\":" + dr["number"].ToString() + "},";
            rows += 1;
            if (rows >= 30)
            {
                break;
            }
        }
        if (null != drDefault && drDefault.Length > 0)
        {
            DataJson += "{\"text\":\"" + string.Format("[{0}] {1}", drDefault[0]["date"].ToString(), drDefault[0]["name"].ToString()) + "\", \"value\":" + drDefault[0]["number"].ToString() + "},";
        }
        // Removes the comma after the last object so the closing bracket follows it directly.
        DataJson = DataJson.TrimEnd(',');
        DataJson += "]";
    }

    /// <summary>
    /// 执行备份
    /// </summary>
    protected void btnBackup_Click(object sender, EventArgs e)
    {
        // Strips the characters Windows forbids in file names, plus the hyphen. An empty result
        // then gets a default name, and a long one keeps its first 10 characters:
        // 'my/site:old-copy' becomes 'mysiteoldc'.
        string bkName = tbBackupName.Text.Trim();
        bkName = bkName.Replace("\\", "");
        bkName = bkName.Replace("/", "");
        bkName = bkName.Replace(":", "");
        bkName = bkName.Replace("*", "");
        bkName = bkName.Replace("?", "");
        bkName = bkName.Replace("\"", "");
        bkName = bkName.Replace("<", "");
        bkName = bkName.Replace(">", "");
        bkName = bkName.Replace("|", "");
        bkName = bkName.Replace("-", "");
        if (string.IsNullOrEmpty(bkName))
        {
            bkName = "默认";
        }
        else if (bkName.Length > 10)
        {
            bkName = bkName.Substring(0, 10);
        }
        if (bkName == "(系统) 发布后初始备份文件")
        {
            Shove._Web.JavaScript.Alert(this, "备份站点失败，请重试！", "/m/StandardSite/SubPage/SiteBackup.aspx");
            return;
        }
        long currentsiteid = -1;
        try
        {
            currentsiteid = SolteVex.Site.Business.SitePublicValue.SiteId;
        }
        catch (Exception ex)
        {
            Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=用户信息丢失或权限不足。");
            CyviZa.Toolbox.Log.WriteLog(CyviZa.Toolbox.AppConfig.LogToolBoxMobile, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
        }
        // The alert on failure is given this page's address. On success the redirect loads the
        // page fresh, so the list is rebuilt with the new backup.
        if (!FileHelper.BackupMSiteFiles(currentsiteid, bkName))
        {
            Shove._Web.JavaScript.Alert(this, "备份站点失败，请重试！", "/m/StandardSite/SubPage/SiteBackup.aspx");
            return;
        }
        Response.Redirect("/m/StandardSite/SubPage/SiteBackup.aspx");
    }

    /// <summary>
    ///  执行还原
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        string selBackupNum = this.selValue.Value;
        // An empty or non-numeric selection converts to -1, so anything below 1 is rejected before
        // a restore is tried.
        long backupNum = Shove._Convert.StrToLong(selBackupNum, -1);
        if (backupNum < 1)
        {
            Shove._Web.JavaScript.Alert(this, "请选择有效的还原选项！");
            return;
        }
        long currentsiteid = -1;
        try
        {
            currentsiteid = SolteVex.Site.Business.SitePublicValue.SiteId;
        }
        catch (Exception ex)
        {
            Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=用户信息丢失或权限不足。");
            CyviZa.Toolbox.Log.WriteLog(CyviZa.Toolbox.AppConfig.LogToolBoxMobile, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
        }
        if (!FileHelper.ResetMSiteBackByNumber(currentsiteid, backupNum))
        {
            Shove._Web.JavaScript.Alert(this, "还原站点失败，请重试！", "/m/StandardSite/SubPage/SiteBackup.aspx");
            return;
        }
        CyviZa.Toolbox.Log.WriteLog("Reset", "Reset", AppDomain.CurrentDomain.BaseDirectory);
        DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        // Once the files are restored, pages, code and scripts under the application base
        // directory are reprocessed in this order. The mobile navigation data is then rebuilt
        // before its display.
        Update_SplitTable update = new Update_SplitTable();
        update.UpdatePage(dir, true);
        update.ReplaceCode(dir);
        update.ReplaceJavascriptCode(dir);
        CyviZa.Toolbox.Log.WriteLog(CyviZa.Toolbox.AppConfig.LogToolBoxMobile, "还原站点设置导航", "" + currentsiteid);
        SiteCreativeHelper creativeHelper = new SiteCreativeHelper();
        creativeHelper.ExecuteConfigToNavigateData(SiteDeviceType.MobilePhone, currentsiteid);
        creativeHelper.ExecuteConfigToNavigateShow(SiteDeviceType.MobilePhone, currentsiteid);

        // Reloads the parent window so the page hosting this one shows the restored site.
        ClientScript.RegisterStartupScript(GetType(), "", "<script type=\"text/javascript\">parent.location.reload();</script>");
    }
}
