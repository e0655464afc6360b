/*
 * On first load, fills the column drop-down with every navigation column returned by an unfiltered
 * query. The list is handed to DropDownAddSubType, which uses Id for values and Name for text,
 * with -1 and 0 as its start arguments.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove;
using Shove._Web;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.MessageClient;

public class ColBindData : AdminBasePage
{
    protected DropDownList naviList;
    protected HtmlSelect selectType;
    protected HtmlGenericControl content;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return this.Context.ApplicationInstance; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // The empty filter and sort strings, with 0 and 0, request the collection without
        // restriction.
        List<SolteVex.Site.Business.Navigate.Public.Navigate> list = (SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0));
        // A null or empty result leaves the drop-down exactly as the markup declares it.
        if (list == null || list.Count == 0) { return; }
        //栏目列表
        EIMS3_BPublicFunction.DropDownAddSubType<SolteVex.Site.Business.Navigate.Public.Navigate>(naviList, list, -1, 0, "Id", "Name");
    }
}
