/*
 * Fills a drop-down on the page's first request with the product property keys of one device data
 * type, chosen by the type query value, arranged as a parent-child tree.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service;
using Shove;
using System.Collections.Generic;
using SolteVex.Site.Business;

public partial class SecondaryAttribute : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        string err = string.Empty;
        List<ProductPropertyKey> li = null;
        string strWhere = string.Empty;
        int proType = Shove._Convert.StrToInt(Request["type"], (int)SitePublicEnum.DeviceDataType.PC数据);
        // Wap selects keys stored with Type 2; every other value, including a missing one, selects
        // Type 1.
        if (proType == (int)SitePublicEnum.DeviceDataType.Wap)
        {
            strWhere = "[Type]=2";
        }
        else
        {
            strWhere = "[Type]=1";
        }
        //顶级节点
        li = ProductPropertyKey.QueryByObject(strWhere, string.Empty, 0, 0, out err);
        EIMS3_BPublicFunction.DropDownAddSubType<ProductPropertyKey>(typeList, li, -1, 0, "Id", "Name");
        // The placeholder has an empty value, so no key is selected by default.
        typeList.Items.Insert(0, new ListItem("请选择", ""));

    }
}
