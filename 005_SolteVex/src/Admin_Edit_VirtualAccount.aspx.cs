/*
 * Lists the products tied to one virtual type. It reads the type's Name from T_VirtualTypes by Id,
 * then joins T_Virtuals to T_Products for every row of that type, with the type name as a literal
 * column. Each row gets a running line number and a memo, and the table is bound to the repeater.
 * Both queries share one connection, which is closed on every exit path.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public class Admin_Edit_VirtualAccount : AdminBasePage
{
    protected Repeater dataRepter;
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
   
    #region 绑定数据
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        //获得传入的虚拟信息的ID
        int VtCommodityId = (Request["Id"] == null) ? -1 : Shove._Convert.StrToInt(Request["Id"].ToString(), -1);

        //实例化数据库链链接
        Shove.DatabaseFactory.Factory sourceDB = new Shove.DatabaseFactory.FactoryManager().factory;

        //定义DataTable虚拟表
        DataTable vTable = null;
        string vTtype = "";
        // The quotes in the type name are doubled before it is embedded as a SQL literal. The LEFT
        // JOIN keeps virtual rows that have no matching product, and their product columns come
        // back null.
        try
        {
            //通过传入的ID去打开虚拟表中的数据
            vTable = sourceDB.Open("T_VirtualTypes", new Shove.DatabaseFactory.Factory.FieldCollect("Name"), "Id=" + VtCommodityId.ToString(), "", 0, 0);

            //如果虚拟表为空 或者 虚拟表虚拟数据等于0
            if (vTable == null || vTable.Rows.Count == 0)
            {
                // No matching type ends the page with an empty repeater.
                sourceDB.Close();
                return;
            }

            //将虚拟表中的值赋给一个变量
            vTtype = vTable.Rows[0]["Name"].ToString();
            

            /* 
             * 通过SQL语句从三个表中取出数据：
             * 1：商品数据库表
             * 2：虚拟表
             * 3：虚拟类型数据表
             * 将前面的数据取出来去虚拟表中做比对，找到对应的数据取出来
             */
            vTable = sourceDB.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
	                            select 
		                            b.*,
                                    a.[Id] as VirtualId,
		                            a.[Price] as ActualPrice,
                                    '" + vTtype.Replace("'", "''") + @"' as TypeName
	                            from T_Virtuals as a
	                            LEFT JOIN T_Products as b on a.ReleId = b.Id
	                            where a.TypeId=" + VtCommodityId.ToString()));

        }
        catch (Exception ex)
        {
            // An error in either query is logged, and the page renders with no rows.
            sourceDB.Close();
            SitePublicFunction.RecordError(ex);
            return;
        }

        sourceDB.Close();

        // LineNo and Memo are not query columns, so they are added to the result table before the
        // rows are filled.
        vTable.Columns.Add(new DataColumn("LineNo", Type.GetType("System.String")));

        vTable.Columns.Add(new DataColumn("Memo", Type.GetType("System.String")));

        // Numbering starts at 1 in result order, so three rows get "1", "2" and "3".
        int i = 1;
        foreach (DataRow m_cRow in vTable.Rows)
        {
            m_cRow["LineNo"] = i.ToString();

            // Name comes from the product columns. A row without a product has DBNull there, which
            // ToString turns into an empty string.
            m_cRow["Memo"] = "这是虚拟数据类型，用来管理‘" + m_cRow["Name"].ToString() + "’的";

            i++;
        }
        vTable.AcceptChanges();

        dataRepter.DataSource = vTable;
        dataRepter.DataBind();
    }
    #endregion
}
