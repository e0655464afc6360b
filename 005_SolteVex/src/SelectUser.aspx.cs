/*
 * Prepares the member search page. On the first request only, BindData adds three fixed
 * search-type choices. Postbacks return early, so the items kept from the first request are not
 * added a second time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;

public class SelectUser : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected DropDownList searchtype;
    protected SolteVex.Web.UI.WebControls.CyteNex_TextBox beginAll;
    protected SolteVex.Web.UI.WebControls.CyteNex_TextBox endAll;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (this.IsPostBack)
        {
            return;
        }
        // 初始界面内容
        this.BindData();
    }
    #region 数据绑定
    /// <summary>
    /// 初始界面内容
    /// </summary>
    private void BindData()
    {
        // The values 1 to 3 are what a postback reports as the chosen search type: all, member
        // name or registration time.
        this.searchtype.Items.Add(new ListItem("全部", "1"));
        this.searchtype.Items.Add(new ListItem("会员名", "2"));
        this.searchtype.Items.Add(new ListItem("注册时间", "3"));
    }
    #endregion 数据绑定
}
