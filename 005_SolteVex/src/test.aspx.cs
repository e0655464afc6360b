/*
 * Admin page that runs Update_SplitTable maintenance over the application's base directory on
 * every load, once a login cookie is present.
 */
using SolteVex.Site.Business.Navigate.Update;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business;

public partial class Admin_test : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or non-numeric loginid cookie converts to -1, which reports an error and
        // returns before any update runs.
        if (Shove._Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1) == -1)
        {
            SitePublicFunction.SysError(new Exception("未知的登陆用户"));
            return;
        }

        // The same directory is processed in order: page update, code replacement, JavaScript
        // replacement; a fresh instance then runs ExecAll.
        DirectoryInfo baseDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        Update_SplitTable pageParser = new Update_SplitTable();
        pageParser.UpdatePage(baseDirectory, true);
        pageParser.ReplaceCode(baseDirectory);
        pageParser.ReplaceJavascriptCode(baseDirectory);

        new Update_SplitTable().ExecAll();
    }
}
