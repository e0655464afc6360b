/*
 * Renders a read-only print view of one order inside an admin page. Every request checks the
 * option and nId query parameters, hides rows of the static markup table whose field is not
 * configured, and then builds a generated table of the remaining configured fields into
 * E_PlaceHolder. System fields are not built into that table; their captions are copied onto the
 * fixed caption elements instead. On first load only, BindData loads the order by id, fills the
 * value labels, and sums the order's detail lines into an HTML totals string kept in hfMsg. The
 * back button writes a script that reports completion to the parent window's dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using Order = SolteVex.Site.Business.Navigate.Public.Order;

public class ContentOrderPrint : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Each v* element holds the caption of a fixed order field and the matching tb* label holds
    /// its value; CreatePage sets the captions and BindData sets the values.
    /// </summary>
    protected HtmlGenericControl vDatetime;
    protected Label tbDatetime;
    protected HtmlGenericControl vOrderNumber;
    protected Label tbOrderNumber;
    protected HtmlGenericControl vName;
    protected Label tbName;
    protected HtmlGenericControl vCompany;
    protected Label tbCompany;
    protected HtmlGenericControl vCompanyUrl;
    protected Label tbCompanyUrl;
    protected HtmlGenericControl vAddress;
    protected Label tbAddress;
    protected HtmlGenericControl vDeliverytime;
    protected Label tbDeliverytime;
    protected HtmlGenericControl vTelephone;
    protected Label tbTelephone;
    protected HtmlGenericControl vMobile;
    protected Label tbMobile;
    protected HtmlGenericControl vFax;
    protected Label tbFax;
    protected HtmlGenericControl vPostCode;
    protected Label tbPostCode;
    protected HtmlGenericControl vEmail;
    protected Label tbEmail;
    protected HtmlGenericControl vQQ;
    protected Label tbQQ;
    protected HtmlGenericControl vMSN;
    protected Label tbMSN;
    protected HtmlGenericControl vRemark;
    protected Label tbRemark;
    /// <summary>
    /// Static markup table whose rows or inner controls carry a "field" attribute;
    /// get_element_display hides those whose field is not configured. The local variable of the
    /// same name in BindData is a different object.
    /// </summary>
    protected HtmlTable dataTable;
    /// <summary>
    /// Container that receives the table generated by CreatePage.
    /// </summary>
    protected PlaceHolder E_PlaceHolder;
    protected Button btnBack;
    /// <summary>
    /// hfMsg receives the totals HTML built in BindData, and hfOrderNumber receives the order
    /// number.
    /// </summary>
    protected HiddenField hfMsg;
    protected HiddenField hfOrderNumber;
    protected HtmlForm form1;

    #region Parent Members
    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }
    protected HttpApplication ApplicationInstance { get { return Context.ApplicationInstance; } }
    #endregion


    /// <summary>
    /// get_element_display and CreatePage run on postbacks too, because controls added at runtime
    /// are not kept between requests and must be built again. BindData runs only on the first
    /// request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without option nothing is rendered; an alert is raised and processing stops here.
        if (HttpContext.Current.Request["option"] == null)
        {
            PublicFunction.Alert("没有请求参数option");
            return;
        }

        if (Request["nId"] == null)
        {
            SitePublicFunction.SysError(new Exception("没有栏目ID参数"));
            return;
        }

        // Both values are parsed with -1 as the fallback argument, which the check below rejects.
        // typeId also falls back to -1 but is not checked and is passed on as it is.
        SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);
        int nId = _Convert.StrToInt(Request["nId"].ToString(), -1);
        int typeId = Request["typeId"] == null ? -1 : _Convert.StrToInt(Request["typeId"].ToString(), -1);
        if ((int)option == -1 || nId == -1)
        {
            SitePublicFunction.SysError(new Exception("参数错误！"));
            return;
        }
        // Hides the unconfigured static rows before the generated table is built.
        get_element_display((SitePublicEnum.Model)option, nId, typeId);
        CreatePage(option, nId, typeId);

        if (!IsPostBack)
        {
            // The row id is required only on first load, since postbacks do not rebind.
            if (Request["id"] == null)
            {
                SitePublicFunction.SysError(new Exception("没有行ID参数"));
                return;
            }

            // A non-numeric id reaches BindData as -1, the fallback passed to StrToLong.
            this.BindData(_Convert.StrToLong(Request["id"].ToString(), -1));
        }
    }

    /// <summary>
    /// Fills the fixed labels from the order with the given id, then queries the order's detail
    /// lines to build the totals summary.
    /// </summary>
    private void BindData(long lineId)
    {
        Order order = Order.Create(lineId);

        tbDatetime.Text = order.DateTime.ToString();
        tbOrderNumber.Text = order.OrderNumber;
        tbName.Text = order.Name;
        tbCompany.Text = order.Company;
        tbCompanyUrl.Text = order.CompanyUrl;
        tbAddress.Text = order.Address;
        tbDeliverytime.Text = order.DeliveryTime.ToString();
        tbTelephone.Text = order.Telephone;
        // Mobile and Remark are read by property name through GetPropertyToString instead of
        // through typed properties.
        tbMobile.Text = order.GetPropertyToString("Mobile");
        tbFax.Text = order.Fax;
        tbPostCode.Text = order.PostCode;
        tbEmail.Text = order.Email;
        tbQQ.Text = order.QQ;
        tbMSN.Text = order.MSN;
        tbRemark.Text = order.GetPropertyToString("Remark");

        hfOrderNumber.Value = order.OrderNumber;
        DataTable dataTable = null;
        // Each path closes the factory once: with true after a failed query and with false after a
        // successful one.
        DBFactory db = DBFactory.Create(false);
        try
        {
            // Aggregate query over T_OrderDetails filtered by the order number just written to the
            // label. A null number becomes empty, and single quotes are doubled so that O'1 is
            // written as 'O''1' in the literal.
            dataTable = db.Factory.Open("T_OrderDetails", new Shove.DatabaseFactory.Factory.FieldCollect(new String[] { "sum(Amount) as SumPrice,count(*) as SumNum" }),
                       " OrderNumber ='" + (tbOrderNumber.Text ?? string.Empty).Replace("'", "''") + "' ", string.Empty, 0, 0);
        }
        catch (Exception exception)
        {
            // The error is recorded and hfMsg keeps whatever value it already had.
            db.CloseFactory(true); SitePublicFunction.RecordError(exception);
            return;
        }
        db.CloseFactory(false);
        // An aggregate without GROUP BY normally returns one row. With no detail lines,
        // sum(Amount) is NULL, so its ToString is empty and is passed to ParseToInt with 0 as the
        // fallback argument.
        if (dataTable != null && dataTable.Rows.Count > 0)
        {
            // Example: three detail lines with amounts 40, 50 and 30 give SumNum 3 and SumPrice
            // 120, producing the count label, 3, the spacing and the total label followed by 120.
            hfMsg.Value = "<b>合计：</b>" + PublicFunction.ParseToInt(dataTable.Rows[0]["SumNum"].ToString(), 0) + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<b>总价：</b>" + PublicFunction.ParseToInt(dataTable.Rows[0]["SumPrice"].ToString(), 0);
        }
        else
        {
            // Used when the query returns no row at all.
            hfMsg.Value = "<b>合计：</b>0  ;<b>总价：</b>0";
        }
    }

    /// <summary>
    /// Builds the editor-style table for the configured non-system fields of the navigation item
    /// and copies captions of system fields onto the fixed caption elements.
    /// </summary>
    private void CreatePage(SitePublicEnum.Model option, int nId, int typeId)
    {
        int tabIndex = 0;
        // Request lookups ignore key case, so "Id" here reads the same value as "id" in Page_Load.
        long id = _Convert.StrToLong(Request["Id"], -1);
        // Add mode applies only when Op equals OpenType.Add; a missing or unparseable Op falls
        // back to Modify.
        bool isAdd = _Convert.StrToInt(Request["Op"], (int)EIMS3Page.OpenType.Modify) == (int)EIMS3Page.OpenType.Add ? true : false;
        // The device type defaults to 1 when dataType is absent; get_element_display reads it the
        // same way.
        SitePublicEnum.DeviceDataType currentDevice = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], 1);
        string parentValue = String.Empty;
        Navigate navigate = Navigate.Create(nId);
        Field[] columns = null;
        // Empty content used in add mode; modify mode replaces it below with the stored record.
        IDataContent content = navigate.CreateContent();
        // Column source by option: Order and OrderDetails use FieldFactory with the Add open type
        // regardless of isAdd, and Payment uses FieldCustomer. Send uses FieldFactory for nId 1
        // and FieldCustomer for nId 2 and 3. Any other option or Send nId leaves columns null.
        if (option == SitePublicEnum.Model.Order)
        {
            columns = FieldFactory.Create(option, nId).GetColumns((int)EIMS3Page.OpenType.Add, typeId, currentDevice);
        }
        else if (option == SitePublicEnum.Model.OrderDetails)
        {
            columns = FieldFactory.Create(option, nId).GetColumns((int)EIMS3Page.OpenType.Add, typeId, currentDevice);
        }
        else if (option == SitePublicEnum.Model.Payment)
        {
            columns = FieldCustomer.Create(option, currentDevice, nId, parentValue).Execute();
        }
        else if (option == SitePublicEnum.Model.Send)
        {
            if (nId == 1)//送货方式
            {
                columns = FieldFactory.Create(option, nId).GetColumns((int)EIMS3Page.OpenType.Add, typeId, currentDevice);
            }
            else if (nId == 2)//支付方式
            {
                columns = FieldCustomer.Create(option, currentDevice, nId, parentValue).Execute();
            }
            else if (nId == 3)//配送方式
            {
                columns = FieldCustomer.Create(option, currentDevice, nId, parentValue).Execute();
            }
        }
        // With no columns an alert is raised and no table is added.
        if (columns == null || columns.Length == 0)
        {
            PublicFunction.Alert("当前栏目没有配置可用的编辑列表，请启用编辑的字段");
            return;
        }
        if (!isAdd)
        {
            content = navigate.CreateContent(id);
            // An ID below 1 is treated as a missing record, and the method returns before any
            // table is created.
            if (content.ID < 1) { return; }
        }
        EIMS3_UniversalPage univerasl = new EIMS3_UniversalPage(this.Page);
        HtmlTable table = new HtmlTable();
        table.CellSpacing = 10;
        table.CellPadding = 0;
        // The table is attached first, and rows show up in the order they are added below.
        E_PlaceHolder.Controls.Add(table);
       
        // Each field gets a new row with its caption cell already attached. The value cell and the
        // row itself are added only when a control is actually placed.
        foreach (Field field in columns)
        {

            HtmlTableRow tr = new HtmlTableRow();


            HtmlTableCell tdLeft = new HtmlTableCell();
            tdLeft.Attributes.Add("class", "tableLeft");
            tr.Cells.Add(tdLeft);

            HtmlTableCell tdRight = new HtmlTableCell();
            tdRight.Attributes.Add("class", "tableRight");

            
            try
            {
                // A field without an edit type stops the loop entirely. Rows already added stay in
                // the table, but later fields are not rendered.
                if (field.EditType == null || string.IsNullOrEmpty(field.EditType))
                {
                    PublicFunction.Alert("字段 " + field.FieldsName.ToString() + " 的编辑类型为空,请为其添加编辑类型");
                    break;
                }

                #region 公共字段
                // System fields never produce generated rows. Only their caption is copied onto
                // the matching fixed element, and the value comes from BindData.
                if (field.IsSystem)
                {
                    switch (field.PCFieldsName)
                    {
                        case "Datetime": vDatetime.InnerText = field.FiledsText; break;
                        case "OrderNumber": vOrderNumber.InnerText = field.FiledsText; break;
                        case "Name": vName.InnerText = field.FiledsText; break;
                        case "Company": vCompany.InnerText = field.FiledsText; break;
                        case "CompanyUrl": vCompanyUrl.InnerText = field.FiledsText; break;
                        case "Address": vAddress.InnerText = field.FiledsText; break;
                        case "Deliverytime": vDeliverytime.InnerText = field.FiledsText; break;
                        case "Telephone": vTelephone.InnerText = field.FiledsText; break;
                        case "Mobile": vMobile.InnerText = field.FiledsText; break;
                        case "Fax": vFax.InnerText = field.FiledsText; break;
                        case "PostCode": vPostCode.InnerText = field.FiledsText; break;
                        case "Email": vEmail.InnerText = field.FiledsText; break;
                        case "QQ": vQQ.InnerText = field.FiledsText; break;
                        case "MSN": vMSN.InnerText = field.FiledsText; break;
                        case "Remark": vRemark.InnerText = field.FiledsText; break;
                    }
                    continue;
                }
                #endregion


                string fieldValue = "";
                string editType = field.EditType.ToString();
                string fieldName = field.FieldsName.ToString();
                string initValue = field.ColumnInitValue.ToString();
                bool readOnly = field.IsReadonly;
                int length = field.Length;
                bool isMust = field.IsMust;
                bool isShow = field.IsShow;

                // Stored values are read only in modify mode, so in add mode every editor receives
                // an empty value.
                if (!isAdd)
                {
                    fieldValue = content.GetPropertyToString(fieldName);
                }

                // parentid, navigateid and fields marked not shown are skipped without a row.
                if (field.FieldsName.ToLower() == "parentid")
                {
                    continue;
                }
                if (field.FieldsName.ToLower() == "navigateid")
                {
                    continue;
                }
                if (field.IsShow == false)
                {
                    continue;
                }
                // The OrderDetails typeid field is rendered as a category drop-down instead of
                // through judgeControl. Required fields get a red asterisk after the caption.
                if (option == SitePublicEnum.Model.OrderDetails && field.FieldsName.ToLower() == "typeid")
                {
                    if (field.IsMust)
                    {
                        tdLeft.InnerHtml = field.FiledsText + "<span style=\"color:red;\">*</span>";
                    }
                    else
                    {
                        tdLeft.InnerHtml = field.FiledsText;
                    }
                    if (isAdd)
                    {
                        tdRight.Controls.Add(this.BindDropDownList(navigate, string.Empty));
                    }
                    else
                    {
                        tdRight.Controls.Add(this.BindDropDownList(navigate, fieldValue));
                    } 
                    tr.Cells.Add(tdRight);
                    table.Rows.Add(tr);

                }
                else
                {
                    // The rich-text editor branch builds the row in the same way but does not
                    // advance tabIndex.
                    if (field.EditType == "图文编辑器")
                    {

                        // judgeControl places the editor into tdRight; the caption and row are
                        // added only when it returns true.
                        if (univerasl.judgeControl(navigate.DataTypeId, option, tdRight, editType, isAdd, new string[] { fieldName }, new string[] { fieldValue },
                                                          initValue, length, readOnly, isMust, tabIndex, field.PromptText))
                        {
                            if (field.IsMust)
                            {
                                tdLeft.InnerHtml = field.FiledsText + "<span style=\"color:red;\">*</span>";
                            }
                            else
                            {
                                tdLeft.InnerHtml = field.FiledsText;
                            }
                            tr.Cells.Add(tdRight);
                            table.Rows.Add(tr);
                        }
                    }
                    else
                    {
                        if (univerasl.judgeControl(navigate.DataTypeId, option, tdRight, editType, isAdd, new string[] { fieldName }, new string[] { fieldValue },
                                                          initValue, length, readOnly, isMust, tabIndex, field.PromptText))
                        {
                            if (field.IsMust)
                            {
                                tdLeft.InnerHtml = field.FiledsText + "<span style=\"color:red;\">*</span>";
                            }
                            else
                            {
                                tdLeft.InnerHtml = field.FiledsText;
                            }
                            tr.Cells.Add(tdRight);
                            table.Rows.Add(tr);

                        }
                        // tabIndex advances by 10 for each non-editor field whether or not a
                        // control was placed, giving 0, 10, 20 and so on.
                        tabIndex = tabIndex + 10;
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception is reported and the remaining fields are not processed.
                SitePublicFunction.SysError(ex);
                break;
            }
        }
    }
    /// <summary>
    /// Builds a drop-down whose first item has the value -1, followed by the types whose NavigateId
    /// matches this navigation item, using Id and Name as the property names.
    /// </summary>
    private DropDownList BindDropDownList(Navigate navigate, string selected)
    {
        List<IDataType> listTypes = navigate.TypeCollection.ChildrensByObject("NavigateId=" + navigate.ID,
                                                     String.Empty, 0, 0);
        DropDownList ddl = new DropDownList();
        ddl.Items.Clear();
        ddl.Items.Add("请选择类别");
        ddl.Items[ddl.Items.Count - 1].Value = "-1";
        EIMS3_BPublicFunction.DropDownAddSubType<IDataType>(ddl, listTypes, -1, 0, "Id", "Name");
        if (!String.IsNullOrEmpty(selected))
        {
            // The selected value must equal one of the item values, otherwise the ListControl
            // setter throws and CreatePage's catch reports the error.
            ddl.SelectedValue = selected;
        }
        return ddl;
    }

    /// <summary>
    /// 根据栏目，分类及客户端类型过滤显示的列
    /// </summary>
    public void get_element_display(SitePublicEnum.Model option, int nId, int typeId)
    {
        SitePublicEnum.DeviceDataType currentDevice = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], 1);
        // Always takes columns from FieldFactory with the Add open type, unlike CreatePage, which
        // uses FieldCustomer for some options.
        Field[] columns = FieldFactory.Create(option, nId).GetColumns((int)EIMS3Page.OpenType.Add, typeId, currentDevice);


        // Rows with a field attribute are hidden when no configured column has that PCFieldsName.
        // For a row without the attribute, the indexer returns null and ToString throws, so the
        // catch checks each control in its cells instead.
        foreach (HtmlTableRow htmlRow in this.dataTable.Rows)
        {

            try
            {
                string HtmlRowFieldName = htmlRow.Attributes["field"].ToString();
                bool isExistInFieldList = false;
                foreach (Field f in columns)
                {
                    if (HtmlRowFieldName == f.PCFieldsName)
                    {
                        isExistInFieldList = true;
                        break;
                    }
                }

                if (!isExistInFieldList)
                {
                    htmlRow.Visible = false;
                }
                continue;
            }
            catch
            {
                // Controls that are not HtmlControl, or that lack a field attribute, throw inside
                // the inner try and are left visible.
                foreach (HtmlTableCell htmlCell in htmlRow.Cells)
                {
                    foreach (Control control in htmlCell.Controls)
                    {
                        try
                        {
                            HtmlControl hc = (HtmlControl)control;
                            string HtmlFieldName = hc.Attributes["field"].ToString();
                            bool isExistInFieldList = false;
                            foreach (Field f in columns)
                            {
                                if (HtmlFieldName == f.PCFieldsName)
                                {
                                    isExistInFieldList = true;
                                    break;
                                }
                            }
                            if (!isExistInFieldList)
                            {
                                control.Visible = false;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

            }
        }
    }


    protected void btnBack_Click(object sender, EventArgs e)
    {
        // Writes a script that calls SubmitCompleted on the parent window's JqueryDialog, so it
        // only has an effect when the page is hosted in a frame whose parent defines that object.
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('', 'true', 'false');</script>");
    }
}
