using SolteVex.Site.Business.Navigate.Update;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using SolteVex.Site.Business.Navigate;

public partial class Admin_test : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DirectoryInfo baseDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        Update_SplitTable pageParser = new Update_SplitTable();
        pageParser.UpdatePage(baseDirectory, true);
        pageParser.ReplaceCode(baseDirectory);
        pageParser.ReplaceJavascriptCode(baseDirectory);

        new Update_SplitTable().ExecAll();
    }
}
