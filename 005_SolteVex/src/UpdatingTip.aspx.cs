/*
 * Shows the upgrade status from the UpdateFinished query value. A missing value or 0 leaves the
 * label unchanged, -1 reports a database failure, and 2 tells the user to reopen the site and tags
 * the label Finished="true".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using Shove;
public partial class Admin_UpdatingTip : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["UpdateFinished"] == null)
        { return; }
        // A non-numeric value parses to -2 and, like 1 or any other number, changes nothing.
        int UpdateFinished = _Convert.StrToInt(Request["UpdateFinished"].ToString(), -2);
        if (UpdateFinished == 0)
        { return; }
        if (UpdateFinished == -1)
        {
            label_tip.Text = "数据库时出现异常,升级失败!";
        }
        else if (UpdateFinished == 2)
        {
            label_tip.Text = "请关闭本页面,重新访问本站点";
            label_tip.Attributes.Add("Finished", "true");
        }
    }
}
