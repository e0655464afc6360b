/*
 * Returns one field of one row from a navigation's data table as page content. The request must
 * carry navId, dataType, rowId, field and sign. The MD5 sign is checked over the first four
 * values, then field is SES-decrypted into a column name, and only then are the ids parsed as
 * integers. dataType chooses the navigation's type table or content table, and a select reads that
 * column. For t_news a click counter is also incremented once the row is found. Each failure
 * writes a plain message and stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;
using System.Data;

/// <summary>
/// 校园网视频导航视频详细
/// </summary>
public class Admin_WebService_ComTransformDataDetail : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected Literal ltContent;
    protected HtmlForm form1;

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            if (Request["navId"] == null || Request["dataType"] == null || Request["rowId"] == null || Request["field"] == null || Request["sign"] == null)
            {
                Response.Write("参数错误！");
                return;
            }
            string navId = Request["navId"];
            int intNavId = 0;
            string dataType = Request["dataType"];
            string rowId = Request["rowId"];
            int intRowId = 0;
            string field = Request["field"];
            string sign = Request["sign"];

            string jiami = string.Empty;
            string errorMsg = string.Empty;

            //验证md5 签名
            if (!EIMS3_BPublicFunction.CheckSign(new List<object>() { navId, dataType, rowId, field }, sign, out errorMsg))
            {
                Response.Write("MD5 签名错误！");
                return;
            }

            // 解密 SES 字段
            if (!EIMS3_BPublicFunction.DecryptSes(field, out jiami, out errorMsg))
            {
                Response.Write("SES 签名错误！");
                return;
            }

            try
            {
                intRowId = Convert.ToInt32(rowId);
                intNavId = Convert.ToInt32(navId);
            }
            catch
            {
                Response.Write("rowId 或者 navId 非整型！参数错误！");
                return;
            }

            Navigate nav = Navigate.Create(intNavId);

            EIMS3_BPublicFunction.DecryptSes(field, out jiami, out errorMsg);
            string table = string.Empty;
            string executeSql = string.Empty;
            // Only "t", in any case, selects TypeTable; every other dataType reads ContentTable.
            // The cast requires nav to be a DataNavigate and sits outside the try.
            if (dataType.ToLower() == "t")
            {
                table = ((DataNavigate)nav).TypeTable;
            }
            else
            {
                table = ((DataNavigate)nav).ContentTable;
                if (table.ToLower() == "t_news")
                {
                    executeSql = "update " + table + " set ClickCount=ClickCount+1 where id=" + intRowId.ToString();
                }
            }
            // The decrypted field is the selected column, and the same text is the key used to
            // read the result below.
            string sql = "select " + jiami + " from " + table + " where id=" + intRowId.ToString();

            FactoryManager manager = new FactoryManager();
            Factory dataFactory = manager.factory;
            try
            {
                DataTable dataTable = dataFactory.ExecuteQuery(sql);
                if (dataTable.Rows.Count > 0)
                {
                    // The counter update runs only after the select has found the row, so an id
                    // with no row never increments anything.
                    if (!string.IsNullOrEmpty(executeSql))
                    {
                        dataFactory.ExecuteQuery(executeSql);
                    }
                    this.ltContent.Text = dataTable.Rows[0][jiami].ToString();
                }
                else
                {
                    Response.Write("暂无内容！");
                }
            }
            catch (Exception ex)
            {
                Response.Write("生成内容异常：" + ex.ToString());
            }
        }
    }
}
