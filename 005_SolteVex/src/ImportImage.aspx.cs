/*
 * Fills the category drop-down of an image import page with navigation entries, limited by the
 * option, nId and dataType query values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Shove;
using System.Collections.Generic;
using SolteVex.Site.Business;

public partial class ImportImage : AdminBasePage
{


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FillType(this.imageInPNavi);
        }
    }

    private void FillType(System.Web.UI.WebControls.DropDownList target)
    {
        SitePublicEnum.Model option = (SitePublicEnum.Model)Shove._Convert.StrToInt(Request["option"], -1);
        int NavigateId = Shove._Convert.StrToInt(Request["nId"], -1);
        int dataType = Shove._Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据);

        string fieldName = string.Empty;
        // GetDataTypeColumn returns an extra SQL condition for the chosen device data type; an
        // empty result adds no filter.
        string sqlWhere = EIMS3_BPublicFunction.GetDataTypeColumn(option, NavigateId, dataType, out fieldName);




        SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NavigateId);

       // Only entries whose TypeId is 1 qualify, and ' and ' joins the extra condition only when
       // there is one.
       List<SolteVex.Site.Business.Navigate.Public.Navigate> list = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject("TypeId in (select Id from T_NavigateTypes where Id=1) " +(string.IsNullOrEmpty(sqlWhere)?"":" and "+sqlWhere), "", 0, 0);

        EIMS3_BPublicFunction.DropDownAddSubType<SolteVex.Site.Business.Navigate.Public.Navigate>(target, list, -1, 0, "Id", "Name");
        // The placeholder is inserted after the tree is built so it stays first; its value -1
        // means no category.
        target.Items.Insert(0, new ListItem("请选择类别", "-1"));
    }
}
