/*
 * Edits the site's SEO title, keywords and description, kept as option 11080 for the title, 11081
 * for the keywords and 11082 for the description. Option 11166 holds the scope: 1 for the home
 * page only, 2 for all pages. On load the page reads T_Options only to make sure it has rows, then
 * reads each value through Option.GetString/GetInt. On submit it first rewrites the title and meta
 * tags inside .aspx files on disk, then stores the four options in order and refreshes CachePage.
 * A file error stops before any option is written. An option error leaves the files already
 * rewritten.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using Shove.Database;
using Shove.DatabaseFactory;


using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.IO;
using SolteVex.Site.Cache;

using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Field;

public partial class SEOManager : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, including the postback that runs the submit handler, so a walk
        // over many .aspx files has up to 600 seconds.
        Server.ScriptTimeout = 600;
        if (!IsPostBack)
        {
            this.bindData();
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }


    /// <summary>
    /// 数据初始化
    /// </summary>
    protected void bindData()
    {
        // Any isdialog value, even an empty one, hides the navigation menu.
        bool is_dialog = Request["isdialog"] != null ? true : false;
        if (is_dialog)
        {
            this.NaviMenu1.Visible = false;
        }

        Factory factory = new FactoryManager().factory;

        DataTable dt = null;
        try
        {
            // The table is opened with no field list and no condition. It only decides whether the
            // stored values are loaded.
            dt = factory.Open("T_Options", (Factory.FieldCollect)null, "", "", 0, 0);
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return;
        }
        finally
        {
            // The factory is closed in finally, so it is released on both the success path and the
            // error path.
            factory.Close();
        }
        if (dt != null && dt.Rows.Count > 0)
        {
            tbTitle.Text = SolteVex.Site.Service.Option.GetString(11080);
            tbKeywords.Text = SolteVex.Site.Service.Option.GetString(11081);
            tbDescription.Text = SolteVex.Site.Service.Option.GetString(11082);
            int type = 0;
            type = SolteVex.Site.Service.Option.GetInt(11166);
            // A scope other than 1 or 2 leaves both radios as the markup declares them.
            switch (type)
            {
                case 1:
                    RadSetupFirstPage.Checked = true;
                    break;
                case 2:
                    RadSetupAllPage.Checked = true;
                    break;

            }
        }
    }

    /// <summary>
    /// The scope is decided by the all-pages radio alone; if it is unchecked, only the home page is
    /// rewritten.
    /// </summary>
    protected void lbSubmit_Click(object sender, EventArgs e)
    {

        string title = tbTitle.Text.Trim();
        string keywords = tbKeywords.Text.Trim();
        string desc = tbDescription.Text.Trim();
        int type = 0;
        if (RadSetupAllPage.Checked)
        {
            type = 2;
            // On a file error ResetAllAspx alerts and stops walking, and the options below are
            // not written.
            if (!ResetAllAspx(new DirectoryInfo(Server.MapPath("/")), title, keywords, desc)) return;
        }
        else
        {
            type = 1;
            // index.aspx under the site root is tried first and default.aspx second; if neither
            // exists, nothing is written.
            string pagePath = Path.Combine(Server.MapPath("/"), "index.aspx");
            if (!File.Exists(pagePath))
            {
                pagePath = Path.Combine(Server.MapPath("/"), "default.aspx");
            }
            if (!File.Exists(pagePath))
            {
                SitePublicFunction.Alert(this.Page, "操作失败,原因: PC首页不存在");
                return;
            }
            if (!ResetIndex(pagePath, title, desc, keywords)) return;
        }
        // Options are written as scope, title, keywords, description; the first failure stops, and
        // the writes before it stay.
        if (!SolteVex.Site.Service.Option.Create(11166).ChangeValue(type.ToString()))
        {
            EIMS3_BPublicFunction.Alert(Page, "更新失败!");
            return;
        }
        if (!SolteVex.Site.Service.Option.Create(11080).ChangeValue(title))
        {
            EIMS3_BPublicFunction.Alert(Page, "更新失败!");
            return;
        }
        if (!SolteVex.Site.Service.Option.Create(11081).ChangeValue(keywords))
        {
            EIMS3_BPublicFunction.Alert(Page, "更新失败!");
            return;
        }
        if (!SolteVex.Site.Service.Option.Create(11082).ChangeValue(desc))
        {
            EIMS3_BPublicFunction.Alert(Page, "更新失败!");
            return;
        }

        // The page cache is refreshed only after all four options have been stored.
        SolteVex.Site.Cache.CachePage.Refresh();
        EIMS3_BPublicFunction.Alert(this.Page, "修改成功!");
    }

    /// <summary>
    /// Returns false after alerting on a missing file or any read/write exception, and the caller
    /// then stores no options.
    /// </summary>
    private bool ResetIndex(string pagePath, string title, string desc, string keywords)
    {
        if (!File.Exists(pagePath))
        {
            SitePublicFunction.Alert(this.Page, "操作失败,原因: 首页不存在");
            return false;
        }
        try
        {
            // The title is replaced before the meta tags, because AddMeta inserts a missing tag
            // right after </title>. Line breaks are removed from the description and keywords
            // before insertion.
            string content = File.ReadAllText(pagePath);

            // 替换 title
            content = AddTitle(content, title);

            //替换 description
            content = AddMeta(content, "description", desc.Replace("\r\n", ""));

            //替换 keywords 
            content = AddMeta(content, "keywords", keywords.Replace("\r\n", ""));

            // WriteAllText with Encoding.UTF8 writes the file with a UTF-8 byte-order mark.
            File.WriteAllText(pagePath, content, System.Text.Encoding.UTF8);
        }
        catch (Exception ex)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "操作失败,原因:" + ex.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Walks depth-first, handling the files of a directory before its subdirectories. The first
    /// failure anywhere returns false up the whole chain.
    /// </summary>
    private bool ResetAllAspx(DirectoryInfo parent, string title, string keywords, string desc)
    {
        // Only the top level of this directory is listed here; subdirectories are reached by the
        // recursion below.
        string[] filePaths = Directory.GetFiles(parent.FullName);
        FileInfo fInfo;
        foreach (string path in filePaths)
        {

            fInfo = new FileInfo(path);
            // The extension is lowercased, so ".ASPX" files are included too.
            if (fInfo.Extension.ToLower() != ".aspx") continue;
            try
            {
                string content = File.ReadAllText(path);

                // 替换 title
                content = AddTitle(content, title);

                //替换 description
                content = AddMeta(content, "description", desc.Replace("\r\n", ""));

                //替换 keywords 
                content = AddMeta(content, "keywords", keywords.Replace("\r\n", ""));

                File.WriteAllText(path, content, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                EIMS3_BPublicFunction.Alert(Page, "页面:" + fInfo.Name + "操作失败,原因:" + ex.Message);
                return false;
            }
        }
        DirectoryInfo[] dirs = parent.GetDirectories();
        foreach (DirectoryInfo info in dirs)
        {
            // Leading and trailing commas make the match whole-name only: "js" finds ",js," and is
            // skipped, while "jsx" gives ",jsx," and is walked.
            if (",admin,bin,config,js,css,standardsite,private,app_data,app_log,app_code,images,kindeditor,onlinepay,jbox,controlcaches,".Contains("," + info.Name.ToLower() + ","))
                continue;

            // The name check is done on the lowercased name, so "Admin" is skipped the same as
            // "admin".
            if (!ResetAllAspx(info, title, keywords, desc)) return false;
        }
        return true;
    }
    #region 组合页面

    /// <summary>
    /// Replaces an existing title, or inserts one right after the server head tag; if neither is
    /// found, the content comes back unchanged.
    /// </summary>
    private string AddTitle(string content, string value)
    {
        Regex reg = new Regex("<title>.*?<\\/title>", RegexOptions.IgnoreCase);
        if (reg.IsMatch(content))
        {
            // "$" is doubled because Regex.Replace treats it as a group reference: "A$1" becomes
            // "A$$1" and is written back as "A$1".
            content = Regex.Replace(content, "<title>.*<\\/title>",
                "<title>" + HttpUtility.HtmlEncode(value.Replace("\r\n", "")).Replace("$", "$$") + "</title>", RegexOptions.IgnoreCase);

        }
        else
        {
            // The tag "<head runat=\"server\">" is 21 characters long. When it is missing, IndexOf
            // gives -1 and the index is 20, below 21, so nothing is inserted.
            int index = content.ToLower().IndexOf("<head runat=\"server\">") + "<head runat=\"server\">".Length;
            if (index < "<head runat=\"server\">".Length) return content;

            // Plain concatenation is used here, so the value needs no "$" escaping.
            content = content.Substring(0, index) + "<title>" +
                HttpUtility.HtmlEncode(value.Replace("\r\n", "")) + "</title>" + content.Substring(index);

        }
        return content;
    }

    private string AddMeta(string content, string key, string value)
    {
        // Finds a self-closing meta tag whose name attribute comes first, such as <meta
        // name="keywords" content="a" />. The key is inserted into the pattern as it stands.
        Regex reg = new Regex("<meta\\sname\\s*=\\s*\"" + key + "\".*?\\/>", RegexOptions.IgnoreCase);
        if (reg.IsMatch(content))
        {
            // The whole matched tag is rebuilt with an HTML-encoded content attribute, with "$"
            // doubled for the same reason as in AddTitle.
            content = Regex.Replace(content, "<meta\\s+name\\s*=\\s*\"" + key + "\".*?\\/>",
                "<meta name=\"" + key + "\" content=\"" + HttpUtility.HtmlEncode(value.Replace("\r\n", "")).Replace("$", "$$") + "\" />", RegexOptions.IgnoreCase);
        }
        else if (Regex.IsMatch(content, "<head runat=\"server\">"))
        {
            // Reached only when the case-sensitive server head tag is present. The new meta tag
            // goes right after the first </title>, which AddTitle has placed in that case.
            int index = content.IndexOf("</title>") + "</title>".Length;
            content = content.Substring(0, index) + "<meta name=\"" + key + "\" content=\"" +
                HttpUtility.HtmlEncode(value) + "\" />" + content.Substring(index);
        }
        return content;
    }
    #endregion
}
