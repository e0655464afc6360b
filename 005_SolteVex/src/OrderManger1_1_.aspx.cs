/*
 * Prepares an order query page on first load. It fills the field list from the OrderCard model's
 * columns and wires the column-display editor dialog. Columns come from FieldFactory, using the
 * nId from the query string and the requested device data type. DeviceTypeName and Quantity are
 * always left out, and so is any name containing a dot. Fields whose data type passes IsEquelField
 * get an IsEquel="1" attribute on their list item.
 */
using SolteVex.Site.Business.Navigate.Field;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class OrderManger1 : AdminBasePage
{
    public void BindData()
    {
        SolteVex.Site.Business.SitePublicEnum.DeviceDataType dataType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], 1);
        //功能类型
        SolteVex.Site.Business.SitePublicEnum.Model option = (SolteVex.Site.Business.SitePublicEnum.Model)Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["option"], -1);
        int nid = Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["nId"], -1);
        // The model is always OrderCard; the option read from the query string only feeds the
        // editor URL.
        var field = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(SolteVex.Site.Business.SitePublicEnum.Model.OrderCard, nid);
        SolteVex.Site.Business.Navigate.Field.Field[] tables = field.GetColumns(1, -1, dataType);
        if (tables != null)
        {
            for (int i = 0; i < tables.Length; i++)
            {
                if (tables[i].FieldsName .ToLower() == "devicetypename")
                {
                    continue;
                }
                else if (tables[i].FieldsName.ToLower() == "quantity")
                {
                    continue;
                }
                if (!tables[i].FieldsName.Contains("."))
                {
                    // The label loses trailing ASCII and full-width colons, e.g. "Name:" becomes
                    // "Name".
                    this.fieldList.Items.Add(new ListItem(tables[i].FiledsText.TrimEnd(':').TrimEnd('：'), tables[i].FieldsName));
                }

                if (!tables[i].FieldsName.Contains(".") && EIMS3_BPublicFunction.IsEquelField(tables[i].DataType))//在该语句中，程序会自己为该集合添加等值模糊等属性
                {
                    // The attribute goes on the last item added, which is this field's own item,
                    // because both checks require a name without a dot.
                    this.fieldList.Items[this.fieldList.Items.Count - 1].Attributes.Add("IsEquel", "1");
                }
            }

        }
        // The enums are cast back to int so the URL carries numbers rather than enum names.
        string strurl = "../Edit/ChangeColDisplay.aspx?option=" + (int)option + "&nId=" + nid + "&dataType=" + (int)dataType;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + strurl + "', 800, 450)");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }
}
