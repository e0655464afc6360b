/*
 * Shows and sets the setEncryption value of a product in T_Products. Page_Load requires an nId
 * query value, copies the optional Id into the EditId hidden field and loads the navigation for
 * nId. On the first request, BindData reads that product row and puts its setEncryption value into
 * tbEncryption. setEncryption writes a new value to the product, and also to every row sharing its
 * MasterId when it has one. It returns the factory's update result, or -1 when the product is
 * missing or an error occurs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using System.Data.SqlClient;
using SolteVex.Site.Business.Navigate;
using Shove.DatabaseFactory;

public class Admin_Edit_setEncryption : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox tbEncryption;
    protected HtmlGenericControl content;
    /// <summary>
    /// EditId carries the product id across postbacks, because Page_Load sets it only when the Id
    /// query value is present.
    /// </summary>
    protected HiddenField EditId;
    protected HtmlForm form1;

    public string op = "";
    public string nId = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without nId the page shows an alert and stops before EditId or the navigation is
        // touched.
        if (HttpContext.Current.Request["nId"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数nId");
            return;
        }
        if (HttpContext.Current.Request["Id"] != null)
        {
            EditId.Value = HttpContext.Current.Request["Id"].ToString();
        }
        nId = HttpContext.Current.Request["nId"].ToString();

        SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
        navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create((long)int.Parse(nId));
        string NavigateTable = navigate.TypeTable;


        if (!this.IsPostBack)
        {
            this.BindData();
        }
    }

    private void BindData()
    {
        DataTable dt = null;
        FactoryManager fm = new FactoryManager();
        Factory factory = fm.factory;
        try
        {
            // A missing or invalid EditId becomes -1 in the filter, so no row is found and the
            // text box stays empty.
            dt = (DataTable)factory.Open("T_Products", new Factory.FieldCollect("*"), "Id=" + Shove._Convert.StrToLong(EditId.Value, -1), "", 0, 0);
            // The factory is closed right after the read, and the catch block also closes it if
            // the read throws.
            factory.Close();
            if (dt != null && dt.Rows.Count > 0)
            {
                tbEncryption.Text = dt.Rows[0]["setEncryption"].ToString();

            }
        }
        catch (Exception Ex)
        {
            factory.Close();
            SitePublicFunction.SysError(Ex);
        }

    }


    /// <summary>
    /// 设置加密字段
    /// </summary>
    /// <param name="encryption">字段值</param>
    /// <param name="id">商品ID</param>
    /// <returns>返回信息</returns>
    public long setEncryption(string encryption, string id)
    {
        long result = -1;
        string sqlWhere = string.Empty;
        long productId = Shove._Convert.StrToLong(id, -1);
        Factory factory = new FactoryManager().factory;
        try
        {
            //根据主键判断是否存在
            DataTable dt = (DataTable)factory.Open("T_Products", new Factory.FieldCollect("MasterId"), "Id=" + productId, "", 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                factory.Close();
                return -1;
            }
            //判断是不是副商品，修改主商品下所有副商品的setEncryption为同一值
            sqlWhere = "Id=" + productId;
            // For a product with a MasterId, the filter widens: product 7 with MasterId 3 gives
            // Id=7 or MasterId=3, updating itself and every row whose MasterId is 3.
            if (!string.IsNullOrEmpty(dt.Rows[0]["MasterId"].ToString()))
            {
                sqlWhere += " or MasterId=" + dt.Rows[0]["MasterId"].ToString();
            }
            // The new value goes in as a field value, while the filter text holds only the numeric
            // ids.
            result = factory.Update("T_Products", new Factory.FieldCollect(new string[] { "setEncryption" }), new Factory.FieldValueCollect(new object[] { encryption }), sqlWhere);
        }
        catch (Exception ex)
        {
            factory.Close();
            SitePublicFunction.SysError(ex);
            // Any exception is logged through SysError and reported as -1.
            result = -1;
        }
        // Close runs here on both the success and the exception path, so after an exception it is
        // called a second time.
        factory.Close();
        return result;
    }
}
