/*
 * Shows one order line read-only in an admin page, with field captions and visibility taken from
 * the column configuration of a navigation node. Page_Load checks the query string, then runs
 * get_element_display, CreatePage and AddVirtualColumn, and calls BindData only on the first
 * request. get_element_display hides static rows of dataTable whose field has no configured
 * column. CreatePage writes captions into the static v* elements and builds extra rows in
 * E_PlaceHolder. AddVirtualColumn appends product-derived rows to dataTable, and BindData fills
 * the static tb* labels from the stored order detail.
 */
namespace SiteDataManager.Content
{
    using DataHelper;
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.Field;
    using SolteVex.Site.Business.Navigate.Public;
    using SolteVex.Site.Service;
    using SolteVex.Web.UI.WebControls;
    using OrderDetail = SolteVex.Site.Business.Navigate.Public.OrderDetail;
    using Product = SolteVex.Site.Service.Product;
    using System;
    using System.Collections.Generic;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Implementing IRequiresSessionState gives the page read/write session access for each request
    /// it handles.
    /// </summary>
    public class ContentOrderView : AdminBasePage, IRequiresSessionState
    {
        /// <summary>
        /// The v* controls are captions and the tb* labels are values of the static rows;
        /// CreatePage sets the captions from column settings and BindData sets the values from the
        /// order detail.
        /// </summary>
        protected HtmlGenericControl vOrderNumber;
        protected Label tbOrderNumber;
        protected HtmlGenericControl vProductId;
        protected Label tbProductId;
        protected HtmlGenericControl vAmount;
        protected Label tbAmount;
        protected HtmlGenericControl vNavigateId;
        protected Label tbNavigateId;
        protected HtmlGenericControl vProductName;
        protected Label tbProductName;
        protected HtmlGenericControl vNumbers;
        protected Label tbNumbers;
        protected HtmlGenericControl vPrice;
        protected Label tbPrice;
        protected HtmlGenericControl vF1;
        protected Label tbF1;
        protected HtmlGenericControl vF2;
        protected Label tbF2;
        protected HtmlGenericControl vF3;
        protected Label tbF3;
        protected HtmlGenericControl vF4;
        protected Label tbF4;
        protected HtmlGenericControl vF5;
        protected Label tbF5;
        protected HtmlGenericControl vF6;
        protected Label tbF6;
        protected HtmlGenericControl vF7;
        protected Label tbF7;
        protected HtmlGenericControl vF8;
        protected Label tbF8;
        protected HtmlGenericControl vF9;
        protected Label tbF9;
        protected HtmlGenericControl vF10;
        protected Label tbF10;
        /// <summary>
        /// Static table of field rows: get_element_display hides rows whose field is not
        /// configured, and AddVirtualColumn appends its product rows here.
        /// </summary>
        protected HtmlTable dataTable;
        /// <summary>
        /// Host for the table that CreatePage builds from the non-system columns.
        /// </summary>
        protected PlaceHolder E_PlaceHolder;
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each missing parameter is reported through SysError and stops the load, so none of
            // the builders below run without all three.
            if (Request["option"] == null)
            {
                SitePublicFunction.SysError(new Exception("没有操作参数"));
                return;
            }
            if (Request["nId"] == null)
            {
                SitePublicFunction.SysError(new Exception("没有栏目操作参数"));
                return;
            }
            if (Request["Id"] == null)
            {
                SitePublicFunction.SysError(new Exception("没有行号操作参数"));
                return;
            }
            // A non-numeric value becomes -1, and casting that to the enum gives a value that
            // matches no named member.
            SitePublicEnum.Model option = (SitePublicEnum.Model)Shove._Convert.StrToInt(Request["option"], -1);
            int nId = Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
            // Type is fixed at -1, so every column lookup in this page is made with that type id.
            int typeId = -1;
            long lineId = Shove._Convert.StrToLong(Request["id"].ToString(), -1L);
            // The order matters: the static rows are filtered first, then the dynamic rows are
            // built. These steps run on every request, including postbacks, because dynamically
            // added controls must be re-added each time to keep their state.
            get_element_display(option, nId, typeId);
            this.CreatePage(option, nId, typeId);
            this.AddVirtualColumn(option, nId, typeId, lineId);
            // Labels are filled only on the first request; on postback they keep their text
            // through view state.
            if (!base.IsPostBack)
            {
                this.BindData(lineId);
            }
        }

        private void BindData(long lineId)
        {
            // An ID of zero or less is taken to mean the line was not found, and the labels are
            // then left empty.
            OrderDetail dataContent = OrderDetail.Create(lineId);
            if (dataContent.ID > 0)
            {
                this.tbOrderNumber.Text = dataContent.OrderNumber;
                this.tbProductId.Text = dataContent.ProductId.ToString();
                this.tbAmount.Text = dataContent.Amount.ToString();
                this.tbProductName.Text = dataContent.ProductName;
                this.tbNumbers.Text = dataContent.Numbers.ToString();
                this.tbPrice.Text = dataContent.Price.ToString();
                // The ten generic fields are read by property name, so the text comes from
                // GetPropertyToString and not from typed properties.
                this.tbF1.Text = dataContent.GetPropertyToString("F1");
                this.tbF2.Text = dataContent.GetPropertyToString("F2");
                this.tbF3.Text = dataContent.GetPropertyToString("F3");
                this.tbF4.Text = dataContent.GetPropertyToString("F4");
                this.tbF5.Text = dataContent.GetPropertyToString("F5");
                this.tbF6.Text = dataContent.GetPropertyToString("F6");
                this.tbF7.Text = dataContent.GetPropertyToString("F7");
                this.tbF8.Text = dataContent.GetPropertyToString("F8");
                this.tbF9.Text = dataContent.GetPropertyToString("F9");
                this.tbF10.Text = dataContent.GetPropertyToString("F10");
            }
        }

        private void CreatePage(SitePublicEnum.Model option, int nId, int typeId)
        {
            // Advances by 10 for each general control, so successive editors get indexes 0, 10, 20
            // and so on.
            int rowIndex = 0;
            // Same parameter as the line id in Page_Load; it is used below as the value for a
            // parentid column.
            long columnValue = Shove._Convert.StrToLong(Request["Id"], -1);
            // Add mode only when op is exactly 2; a missing or non-numeric op gives -1 and so edit
            // mode.
            bool isAdd = Shove._Convert.StrToLong(Request["op"], -1) == 2L;
            // A missing dataType defaults to 1, the same default used by the other column lookups
            // on this page.
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)
                Shove._Convert.StrToInt(Request["dataType"], 1);
            Field[] columns = null;
            Navigate navigate = Navigate.Create(nId);
            // Values in edit mode are read from this content object made by the node, not from the
            // OrderDetail loaded in BindData.
            IDataContent dataContent = navigate.CreateContent();
            columns = FieldFactory
                .Create(option, nId)
                .GetColumns(2, typeId, dataType);
            // With no edit columns, no table is built. The alert appears only when the virtual
            // column lookup also returns null; an empty array returns silently.
            if ((columns == null) || (columns.Length == 0))
            {
                columns = FieldFactory.Create(option, nId).GetVirtualColumns(typeId, dataType);
                if (columns == null)
                {
                    PublicFunction.Alert("当前栏目没有配置可用的编辑列表，请启用编辑的字段");
                }
                return;
            }
            EIMS3_UniversalPage ueditorHelper = new EIMS3_UniversalPage(base.Page);
            HtmlTable control = new HtmlTable();
            control.CellSpacing = 10;
            control.CellPadding = 0;
            // The table goes into the placeholder before any rows are added, so rows added later
            // in the loop render inside it.
            this.E_PlaceHolder.Controls.Add(control);
            foreach (Field colunmInfo in columns)
            {
                HtmlTableRow row = new HtmlTableRow();
                HtmlTableCell cell = new HtmlTableCell();
                cell.Attributes.Add("class", "tableLeft");
                row.Cells.Add(cell);
                HtmlTableCell cell2 = new HtmlTableCell();
                cell2.Attributes.Add("class", "tableRight");
                try
                {
                    // A column with no edit type shows an alert and ends the whole loop, so
                    // columns after it get no rows.
                    if ((colunmInfo.EditType == null) || (colunmInfo.EditType == string.Empty))
                    {
                        PublicFunction.Alert("字段 " +
                            colunmInfo.FieldsName.ToString() + " 的编辑类型为空,请为其添加编辑类型");
                        break;
                    }
                    // System columns only set the caption of their static row and add nothing to
                    // the generated table. A system column with a name not listed below is skipped
                    // with no effect.
                    if (colunmInfo.IsSystem)
                    {
                        string fieldsName = colunmInfo.FieldsName;
                        switch (fieldsName)
                        {
                            case "OrderNumber":
                                {
                                    this.vOrderNumber.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "ProductId":
                                {
                                    this.vProductId.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "Amount":
                                {
                                    this.vAmount.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "NavigateId":
                                {
                                    this.vNavigateId.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "ProductName":
                                {
                                    this.vProductName.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "Numbers":
                                {
                                    this.vNumbers.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "Price":
                                {
                                    this.vPrice.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F1":
                                {
                                    this.vF1.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F2":
                                {
                                    this.vF2.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F3":
                                {
                                    this.vF3.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F4":
                                {
                                    this.vF4.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F5":
                                {
                                    this.vF5.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F6":
                                {
                                    this.vF6.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F7":
                                {
                                    this.vF7.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F8":
                                {
                                    this.vF8.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F9":
                                {
                                    this.vF9.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                            case "F10":
                                {
                                    this.vF10.InnerText = colunmInfo.FiledsText;
                                    continue;
                                }
                        }
                        continue;
                    }
                    // Starts as one empty string so add mode passes a blank value to the control
                    // builder.
                    string[] values = new string[] { string.Empty };
                    string controlType = colunmInfo.EditType.ToString();
                    string[] columnName = new string[] { colunmInfo.FieldsName.ToString() };
                    string columcontrlInitValue = colunmInfo.ColumnInitValue.ToString();
                    bool readOnly = colunmInfo.IsReadonly;
                    int columcontrlLength = colunmInfo.Length;
                    bool validation = colunmInfo.IsMust;
                    if (!isAdd)
                    {
                        values = new string[] { dataContent.GetPropertyToString(columnName[0]) };
                    }
                    // parentid and navigateid get their values from the request and node id, then
                    // continue, so no visible row is made for them.
                    if (colunmInfo.FieldsName.ToLower() == "parentid")
                    {
                        values = new string[] { columnValue.ToString() };
                        continue;
                    }
                    if (colunmInfo.FieldsName.ToLower() == "navigateid")
                    {
                        values = new string[] { nId.ToString() };
                        continue;
                    }
                    // For the product-sort model, the typeid column is a category drop-down
                    // instead of a control from judgeControl.
                    if (((option == SitePublicEnum.Model.ProductSort) &&
                        (colunmInfo.FieldsName.ToLower() == "typeid")))
                    {
                        if (colunmInfo.IsMust)
                        {
                            // A red asterisk after the caption marks a required field; the same
                            // markup is used in every branch below.
                            cell.InnerHtml = colunmInfo.FiledsText + "<span style=\"color:red;\">*</span>";
                        }
                        else
                        {
                            cell.InnerHtml = colunmInfo.FiledsText;
                        }
                        if (isAdd)
                        {
                            // In add mode nothing is preselected, so the drop-down opens on its
                            // placeholder item.
                            cell2.Controls.Add(this.BindDropDownList(navigate, string.Empty));
                        }
                        else
                        {
                            cell2.Controls.Add(this.BindDropDownList(navigate, values[0]));
                        }
                        row.Cells.Add(cell2);
                        control.Rows.Add(row);
                    }
                    else if (controlType == "图文编辑器")
                    {
                        // judgeControl fills cell2 and returns whether it produced a control; the
                        // caption cell and the row are added only when it returns true.
                        if (ueditorHelper.judgeControl(
                            navigate.DataTypeId,
                            option,
                            cell2,
                            controlType,
                            isAdd,
                            columnName,
                            values,
                            columcontrlInitValue,
                            columcontrlLength,
                            readOnly, validation, rowIndex, colunmInfo.PromptText))
                        {
                            if (colunmInfo.IsMust)
                            {
                                cell.InnerHtml = colunmInfo.FiledsText + "<span style=\"color:red;\">*</span>";
                            }
                            else
                            {
                                cell.InnerHtml = colunmInfo.FiledsText;
                            }
                            row.Cells.Add(cell2);
                            control.Rows.Add(row);
                        }
                    }
                    else
                    {
                        if (ueditorHelper.judgeControl(
                            navigate.DataTypeId,
                            option,
                            cell2,
                            controlType,
                            isAdd,
                            columnName,
                            values,
                            columcontrlInitValue,
                            columcontrlLength,
                            readOnly,
                            validation,
                            rowIndex,
                            colunmInfo.PromptText))
                        {
                            if (colunmInfo.IsMust)
                            {
                                cell.InnerHtml = colunmInfo.FiledsText + "<span style=\"color:red;\">*</span>";
                            }
                            else
                            {
                                cell.InnerHtml = colunmInfo.FiledsText;
                            }
                            row.Cells.Add(cell2);
                            control.Rows.Add(row);
                        }
                        // The step is taken even when judgeControl returns false, so a skipped
                        // column still uses up an index.
                        rowIndex += 10;
                    }
                }
                catch (Exception exception)
                {
                    // Any error while building a column is reported and stops the loop, leaving
                    // the rows built so far in place.
                    SitePublicFunction.SysError(exception);
                    break;
                }
            }
        }

        private DropDownList BindDropDownList(Navigate navigate, string selected)
        {
            // Loads the node's category types, filtered by a NavigateId condition built from the
            // node id.
            List<IDataType> list = navigate.TypeCollection
                .ChildrensByObject("NavigateId=" + navigate.ID,
                string.Empty,
                0,
                0);
            DropDownList typeList = new DropDownList();
            typeList.Items.Clear();
            // The first item is a placeholder whose value -1 stands for no category chosen.
            typeList.Items.Add("请选择类别");
            typeList.Items[typeList.Items.Count - 1].Value = "-1";
            // Adds the types as items under root -1, with Id as the item value and Name as the
            // text.
            EIMS3_BPublicFunction.DropDownAddSubType<IDataType>
                (typeList, list, -1L, 0, "Id", "Name");
            // A null or empty selection leaves the placeholder selected.
            if (!string.IsNullOrEmpty(selected))
            {
                typeList.SelectedValue = selected;
            }
            return typeList;
        }

        private void AddVirtualColumn(SitePublicEnum.Model option, int nId, int typeId, long lineId)
        {
            // Without a positive line id there is no order to read a product from, so no virtual
            // rows are added.
            if (lineId <= 0L)
            {
                return;
            }
            // The order detail is loaded again here to get its product id; the virtual rows show
            // that product's properties and not the order's own fields.
            Product product = Product.Create(OrderDetail.Create(lineId).ProductId);
            SitePublicEnum.DeviceDataType dataType =
                (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], 1);
            Field[] virtualColumns = FieldFactory.Create(option, nId)
                .GetVirtualColumns(typeId, dataType);
            if (virtualColumns == null)
            {
                return;
            }
            EIMS3_UniversalPage page = new EIMS3_UniversalPage(base.Page);
            // Starting at 1000 and stepping by one gives the first two virtual columns 1000 and
            // 1001, apart from the multiples of ten used by CreatePage for its first hundred
            // columns.
            int rowIndex = 1000;
            Navigate navigate = Navigate.Create(nId);
            foreach (Field columnInfo in virtualColumns)
            {
                HtmlTableRow row = new HtmlTableRow();
                HtmlTableCell cell = new HtmlTableCell();
                HtmlTableCell cell2 = new HtmlTableCell();
                cell.Align = "right";
                cell.Attributes.Add("class", "tableLeft");
                cell2.Attributes.Add("class", "tableRight");
                cell.InnerHtml = "<span>" + columnInfo.FiledsText + "</span>";
                // Each value is wrapped in a styled span and passed in edit mode (false), and the
                // return value is not checked, so every virtual column gets a row even if no
                // control is made.
                page.judgeControl(
                    navigate.DataTypeId,
                    option,
                    cell2,
                    columnInfo.EditType,
                    false,
                    new string[] { columnInfo.FieldsName },
                    new string[] { "<span class=\"f66\" style=\"margin-left:0px;padding-left:0px;\">" + 
                        product.GetPropertyToString(columnInfo.FieldsName) + "</span>" },
                    columnInfo.ColumnInitValue,
                    columnInfo.Length,
                    columnInfo.IsReadonly,
                    columnInfo.IsMust,
                    rowIndex,
                    columnInfo.PromptText);
                rowIndex++;
                cell2.Style.Add("padding-left", "10px");
                row.Cells.Add(cell);
                row.Cells.Add(cell2);
                // Rows go into the static dataTable after the rows that get_element_display has
                // filtered, so they are not hidden by it.
                this.dataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Hides what is not configured: a static row stays visible only if its field attribute
        /// matches the FieldsName of a column from GetColumns with mode 2, the same lookup
        /// CreatePage uses.
        /// </summary>
        public void get_element_display(SitePublicEnum.Model option, int nId, int typeId)
        {        
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], 1);
            Field[] columns = FieldFactory.Create(option, nId).GetColumns(2, typeId, dataType);
            // With no column configuration every static row is hidden.
            if (columns == null)
            {
                foreach (HtmlTableRow row in this.dataTable.Rows)
                {
                    row.Visible = false;
                }
            }
            foreach (HtmlTableRow fiRow in dataTable.Rows)
            {
                try
                {
                    // A row without a field attribute makes ToString throw, which sends that row
                    // to the catch block and checks its child controls instead.
                    string RowFieldName = fiRow.Attributes["field"].ToString();
                    bool firstJudge = false;
                    // A match needs exact case-sensitive equality between the attribute and
                    // FieldsName.
                    foreach (Field fi in columns)
                    {
                        if (RowFieldName == fi.FieldsName)
                        {
                            firstJudge = true;
                            break;
                        }
                    }
                    if (!firstJudge)
                    {
                        fiRow.Visible = false;
                    }
                }
                catch
                {
                    // Fallback for rows without a field attribute: each HTML control inside the
                    // row's cells is checked by its own field attribute and hidden if nothing
                    // matches.
                    foreach (HtmlTableCell cell in fiRow.Cells)
                    {
                        foreach (Control control in cell.Controls)
                        {
                            try
                            {
                                // Children that are not HtmlControl, such as server labels or
                                // literal text, fail this cast and stay visible because the error
                                // is swallowed.
                                HtmlControl container = (HtmlControl)control;
                                string colControlName = container.Attributes["field"].ToString();
                                bool judge = false;
                                foreach (Field fi in columns)
                                {
                                    if (colControlName == fi.FieldsName)
                                    {
                                        judge = true;
                                        break;
                                    }
                                }
                                if (!judge)
                                {
                                    // Only the unmatched control is hidden; the row and its other
                                    // cells stay visible.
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
    }
}
