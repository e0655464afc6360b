/*
 * Fills the pickers of a content selection dialog: typeList with the product type tree, fieldList
 * with the visible columns of a content table, and naviList with the navigations whose TypeId is
 * 1. The content table is taken from nId's navigation when nId is positive; otherwise from nType,
 * which defaults to 1 when absent. GetTypes is a separate public helper that reads the type-table
 * rows belonging to one navigation.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove.DatabaseFactory;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using System.Collections.Generic;

public partial class SelectContent : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    /// <summary>
    /// 绑定初始数据
    /// </summary>
    private void BindData()
    {
        // A missing or non-numeric nId gives -1, which skips the navigation branch.
        int idConfigId = this.Request["nId"] == null ? -1 : Shove._Convert.StrToInt(this.Request["nId"].ToString(), -1);
        // An absent nType defaults to 1, but a present non-numeric one gives -1, so neither branch
        // runs and fieldList stays empty.
        int nTypeId = this.Request["nType"] == null ? 1 : Shove._Convert.StrToInt(this.Request["nType"].ToString(), -1);
        DataTable dt = null;
        List<SolteVex.Site.Business.Navigate.Base.IDataType> types = ((SolteVex.Site.Business.Navigate.Base.TypeCollection)ProductTypeCollection.Create()).ChildrensByObject(string.Empty, string.Empty, 0, 0);
        EIMS3_BPublicFunction.DropDownAddSubType<SolteVex.Site.Business.Navigate.Base.IDataType>(typeList, types, -1, 0, "Id", "Name");

        DBFactory dbf = DBFactory.Create(false);

        try
        {
            if (idConfigId > 0)
            {
                Navigate navi = Navigate.Create((long)idConfigId);              
                // The table id is reached through the navigation, its related navigation type, and
                // that type's ContentTable; only columns with IsShow set are read.
                dt = dbf.Factory.Open("T_TableColumns", new Factory.FieldCollect("ColumnName", "ColumnAliasName"), "IsShow and TableId=" + SolteVex.Site.Business.Navigate.Base.Table.Create(NavigateType.Create(navi.ReleTypeId).ContentTable).ID, "", 0, 0);
            }
            else if (nTypeId > 0)
            {
                // Here the navigation type's own ID is what gets passed to Table.Create.
                dt = dbf.Factory.Open("T_TableColumns", new Factory.FieldCollect("ColumnName", "ColumnAliasName"), "IsShow and TableId=" + SolteVex.Site.Business.Navigate.Base.Table.Create((long)(NavigateType.Create(nTypeId).ID)).ID, "", 0, 0);
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    // The typeid column is skipped, compared case-insensitively through ToLower.
                    if (item["ColumnName"].ToString().ToLower() == "typeid")
                    {
                        continue;
                    }
                    // Trailing ASCII and full-width colons are trimmed from the alias, e.g.
                    // "Title：" is listed as "Title", with the column name as the item value.
                    this.fieldList.Items.Add(new ListItem(item["ColumnAliasName"].ToString().TrimEnd(':').TrimEnd('：'), item["ColumnName"].ToString()));
                }
            }
            //板块
            List<Navigate> navis = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject("TypeId=1", string.Empty, 0, 0);
            foreach (Navigate item in navis)
            {
                naviList.Items.Add(new ListItem(item.Name, item.ID.ToString()));
            }
        }
        catch (Exception ex)
        {
            // An error at any step, including the navigation list, leaves the lists partly filled
            // and skips the rest.
            dbf.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }
        dbf.CloseFactory(false);     
    }

    /// <summary>
    /// 获得类别
    /// </summary>
    /// <param name="nId">导航Id</param>
    /// <returns>类别</returns>
    public DataTable GetTypes(int nId)
    {
        Navigate navi = Navigate.Create((long)nId);
        BackLogic backLogic = new BackLogic();
        string info = string.Empty;
        // The table name comes from the navigation's TypeTable, filtered to rows of this
        // navigation; the info message is not passed back to the caller.
        return backLogic.GetTableByNameWithCondition(navi.TypeTable,"NavigateId=" + nId,out info);
    }
}
