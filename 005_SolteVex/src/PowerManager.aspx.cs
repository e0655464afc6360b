/*
 * Fills the fieldsList control with the fields that FieldCustomer returns for a menu option, a
 * node id and a device data type read from the query string. Each item's text is the field label
 * without its trailing colon, and its value is the field name. If option or nId is missing, the
 * list stays empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using Shove.DatabaseFactory;


using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Field;

public partial class PowerManager : System.Web.UI.Page
{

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
        if (HttpContext.Current.Request["option"] == null) return;
        if (HttpContext.Current.Request["nId"] == null) return;


        // An unparsable option or nId becomes -1 and is still passed on. The option value is cast
        // straight to Model.
        Model menuOption = ( Model )_Convert.StrToInt(HttpContext.Current.Request[ "option" ], -1);
        int nId = _Convert.StrToInt(HttpContext.Current.Request["nId"], -1);

        // dataType falls back to 1 when it is absent or unparsable.
        DeviceDataType dataType = (DeviceDataType)_Convert.StrToInt(Request["dataType"],1);

        Field[] fs = FieldCustomer.Create(menuOption, dataType, nId, string.Empty).Execute();
        if (fs != null)
        {
            for (int i = 0; i < fs.Length; i++)
            {
                // Trailing ASCII colons are trimmed first and full-width ones second, so "名称："
                // becomes "名称".
                this.fieldsList.Items.Add(new ListItem(fs[i].FiledsText.TrimEnd(':').TrimEnd('：'), fs[i].FieldsName));
            }
        }

    }
}
