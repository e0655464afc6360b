/*
 * Serves an admin dialog that adds or edits a carriage company, with the mode taken from the "op"
 * query value: 2 adds, 1 edits the row named by "Id". On first load BindData fills the
 * carriage-way list from all carriage ways and, when editing, copies the stored company into the
 * form fields. btnOk_Click reads the same fields back and either adds a new company or updates the
 * loaded one. Both methods need "op" in the query string and stop with an alert without it. A
 * successful save closes the dialog with a message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public partial class Admin_BusinessManger_CarriageCompanyAdd : AdminBasePage
{
    #region 页面载入
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    #region BindData 绑定数据
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // Returning here comes before the carriage-way list is bound, so without "op" that list
        // stays empty.
        if (Request["op"] == null)
        {
            SitePublicFunction.Alert(this.Page, "请提示操作类型参数");
            return;
        }
        // A non-numeric "op" gives the fallback -1, which matches neither branch below, so the
        // list is bound but no mode-specific step runs.
        int op = Shove._Convert.StrToInt(Request["op"], -1);
        string error = string.Empty;
        CarriageCollection ways = CarriageCollection.Create();
        // Empty filters and zeros are passed, and the whole returned list is bound with Name shown
        // and Id as the item value.
        List<SolteVex.Site.Service.Carriage> carriageways = ways.ChildrensByObject(string.Empty, string.Empty, 0, 0, out error);
        carriageWay.DataTextField = "Name";
        carriageWay.DataValueField = "Id";
        carriageWay.DataSource = carriageways;
        carriageWay.DataBind();
      
        if (op == 2)
        {
            // In add mode an optional "carriageway" query value preselects a way; it must match
            // one of the bound Ids.
            if (Request["carriageway"]!=null)
            {
                carriageWay.SelectedValue = Request["carriageway"].ToString();
            }
            
        }
        else if (op == 1)
        {
            if (Request["Id"] == null)
            {
                SitePublicFunction.Alert(this.Page, "请提供行号参数");
                return;
            }
            long Id = Shove._Convert.StrToLong(Request["Id"].ToString(), -1);
            CarriageCompany amodel = CarriageCompany.Create(Id);
            // Casting to Object compares the reference itself with null, so no == overload on
            // CarriageCompany is involved.
            if ((Object)amodel == null)
            {
                SitePublicFunction.Alert(this.Page, "未找运输公司信息");
                return;
            }
            // The "telephone" box holds Mobile and the "foundtele" box holds Telephone;
            // btnOk_Click writes them back the same crossed way, so both sides must change
            // together.
            name.Text = amodel.Name;
            address.Text = amodel.Address;
            url.Text = amodel.CompanyUrl;
            carriageMen.Text = amodel.Contacter;
            telephone.Text = amodel.Mobile;
            email.Text = amodel.Email;
            foundtele.Text = amodel.Telephone;
            foundUrl.Text = amodel.FoundUrl;
            carriageWay.SelectedValue = amodel.CarriageWayId.ToString();
            description.Text = amodel.Description;
            // The button caption switches to the save wording only in edit mode.
            btnOk.Text = "保存";
        }
    }
    #endregion
    #endregion
    //保存
    protected void btnOk_Click(object sender, EventArgs e)
    {
        if (Request["op"] == null)
        {
            SitePublicFunction.Alert(this.Page, "请提示操作类型参数");
            return;
        }
        // An unselected carriage way is rejected before any field is read.
        if (carriageWay.SelectedIndex == -1)
        {
            SitePublicFunction.Alert(this.Page, "请选择运输方式");
            return;
        }
        int op = Shove._Convert.StrToInt(Request["op"], -1);
        string error = string.Empty;
        string actionname = name.Text;
        string actionaddress = address.Text;
        string actionurl = url.Text;
        string actioncarriageMen = carriageMen.Text;
        string actiontelephone = telephone.Text;
        string actionemail = email.Text;
        string actionfoundtele = foundtele.Text;
        string actionfoundUrl= foundUrl.Text;
        int actioncarriageWay = Shove._Convert.StrToInt(carriageWay.SelectedValue, -1);
        string actiondescription = description.Text;

        // Only the company name is required; every other field may be empty.
        if (string.IsNullOrEmpty(actionname))
        {
            SitePublicFunction.Alert(this.Page, "请输入物流公司名称");
            return;
        }
        if (op == 2)
        {
            CarriageCompany bmodel = CarriageCompany.Create();
            bmodel.Name = actionname;
            bmodel.Address = actionaddress;
            bmodel.CompanyUrl = actionurl;
            bmodel.Contacter = actioncarriageMen;
            bmodel.Telephone = actionfoundtele;
            bmodel.Email = actionemail;
            bmodel.Mobile = actiontelephone;
            bmodel.FoundUrl = actionfoundUrl;
            bmodel.CarriageWayId = actioncarriageWay;
            bmodel.Description = actiondescription;
            // Add returning null counts as failure and keeps the dialog open with an alert.
            if (CarriageCompanyCollection.Create().Add(bmodel, out error)!=null)
            {
                EIMS3_BPublicFunction.CloseDialog("添加成功", true);
            }
            else
            {
                SitePublicFunction.Alert(this.Page, "添加失败");
            }
        }
        else if (op == 1)
        {
            if (Request["Id"] == null)
            {
                SitePublicFunction.Alert(this.Page, "请提供行号参数");
                return;
            }
            // The edit reloads the company by Id, overwrites every form-backed field and saves it
            // through Update.
            long Id = Shove._Convert.StrToLong(Request["Id"].ToString(), -1);
            CarriageCompany modify = CarriageCompany.Create(Id);
            modify.Name = actionname;
            modify.Address = actionaddress;
            modify.CompanyUrl = actionurl;
            modify.Contacter = actioncarriageMen;
            modify.Telephone = actionfoundtele;
            modify.Email = actionemail;
            modify.Mobile = actiontelephone;
            modify.FoundUrl = actionfoundUrl;
            modify.CarriageWayId = actioncarriageWay;
            modify.Description = actiondescription;
            // When Update returns false no message is shown and the dialog stays open.
            if (modify.Update(out error))
            {
                EIMS3_BPublicFunction.CloseDialog("修改成功", true);
            }
        }

    }
}
