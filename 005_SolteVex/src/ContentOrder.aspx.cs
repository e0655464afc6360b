/*
 * Builds the admin edit form for one order and exports the order and its details to an Excel
 * download. Page_Load checks the option, nId and typeId query values. On every request it hides
 * fixed rows for fields that are not enabled, and it builds a dynamic table of extra fields into
 * E_PlaceHolder. On first load only, it records the ids in hidden fields, and BindData fills the
 * fixed text boxes from the Order and totals its OrderDetail amounts. Export_Click flattens the
 * order and its details into a DataTable, writes it to a ticks-named .xls file and streams that
 * file back through SetColumnTitle.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using Shove._Web;
using System.Collections.Generic;
using SolteVex.Web.UI.WebControls;
using static SolteVex.Site.Business.SiteFrontBaseLogic;
using Shove.Database;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using Order = SolteVex.Site.Business.Navigate.Public.Order;
using OrderDetail = SolteVex.Site.Business.Navigate.Public.OrderDetail;
using IService = SolteVex.Site.Service.Base.IService;
using File = System.IO.File;

public partial class ContentOrder : AdminBasePage
{
    /// <summary>
    /// BindData sets this from the loaded order; it stays empty on postbacks and when no order is
    /// found.
    /// </summary>
    public string ordernumber = "";
    /// <summary>
    /// Stays -1 unless the first load carries an id query value of 1 or more.
    /// </summary>
    public int id = -1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Request["option"] == null) { PublicFunction.Alert("没有请求参数option"); return; }
        if (Request["nId"] == null) { SitePublicFunction.SysError(new Exception("没有栏目ID参数")); return; }
        if (Request["typeId"] == null) { SitePublicFunction.SysError(new Exception("没有当前所在类别ID参数")); return; }
        // StrToInt falls back to -1, so a missing or non-numeric value turns into -1 and is
        // rejected below; typeId is not checked this way.
        SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);
        int nId = _Convert.StrToInt(Request["nId"].ToString(), -1);
        int typeId = _Convert.StrToInt(Request["typeId"].ToString(), -1);

        if ((int)option == -1 || nId == -1) { SitePublicFunction.SysError(new Exception("参数错误！")); return; }

        //获得元素的显示，是否显示
        this.get_element_display(option, nId, typeId);

        // Runs on postbacks as well as first load, because controls added to E_PlaceHolder have to
        // be rebuilt on each request before their posted values can be read.
        this.CreatePage(option, nId, typeId);

        if (!IsPostBack)
        {
            // The hidden field carries nId to BindData and across postbacks.
            hfnId.Value = nId.ToString();
            if (Request["id"] != null)
            {
                id = _Convert.StrToInt(Request["id"].ToString(), -1);
                // Zero, negative or non-numeric ids (parsed to -1) stop the page with an error
                // before any data is bound.
                if (id < 1) { SitePublicFunction.SysError(new Exception("参数错误！")); return; }
                hfId.Value = id.ToString();
            }

            //绑定数据
            this.BindData();
        }
    }
    private void BindData()
    {
        // This onclick is built while hfnId still holds nId; the hidden field is overwritten with
        // the order number later in this method.
        this.editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '../Edit/ChangeColDisplay.aspx?option=" + 34 + "&nId=" + this.hfnId.Value.ToString() + "', 800, 400)");

        if (!string.IsNullOrEmpty(this.hfId.Value))
        {
            // An unparsable hidden id becomes -1 and is passed straight to Order.Create.
            var order = Order.Create(_Convert.StrToInt(this.hfId.Value, -1));
            if (order != null)
            {
                ordernumber = order.OrderNumber;
                this.tbDatetime.Text = order.DateTime.ToString();
                this.tbOrderNumber.Text = order.OrderNumber;
                this.tbName.Text = order.Name;
                this.tbCompany.Text = order.Company;
                this.tbCompanyUrl.Text = order.CompanyUrl;
                this.tbAddress.Text = order.Address;
                this.tbDeliverytime.Text = order.DeliveryTime.ToString();
                this.tbTelephone.Text = order.Telephone;
                this.tbFax.Text = order.Fax;
                this.tbPostCode.Text = order.PostCode;
                this.tbEmail.Text = order.Email;
                this.tbQQ.Text = order.QQ;
                this.tbMSN.Text = order.MSN;
                this.tbRemark.Text = order.GetPropertyToString("Remark");
                this.hfnId.Value = order.OrderNumber;
                this.tbMobile.Text = order.Mobile;
                // The user's name appears only when the order carries a positive UserId and the
                // lookup returns a user with a positive ID; otherwise the box keeps its current
                // text.
                if (order.UserId > 0)
                {
                    var user = SolteVex.Site.Service.User.Create(order.UserId);
                    if (user.ID > 0)
                    {
                        this.tbUserId.Text = user.Name;
                    }
                }
            }

            // Runs even when no order was found, using whatever text the order-number box holds at
            // that point.
            var oderDetailList = OrderDetail.Create(this.tbOrderNumber.Text);
            double totalAmount = 0;
            foreach (var order1 in oderDetailList)
            {
                totalAmount += order1.Amount;
            }

            // The summary is built as HTML; for example, two detail lines with amounts 2.5 and 3
            // give a count of 2 and a total of 5.5.
            this.hfMsg.Value = "<b>合计：</b>" + oderDetailList.Count.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<b>总价：</b>" + totalAmount;
        }
    }
    private void CreatePage(SolteVex.Site.Business.SitePublicEnum.Model option, int nId, int typeId)
    {
        //本行排序
        int sort = 0;
        DataTable dt = null;
        long id = _Convert.StrToLong(Request["Id"], -1);
        // IsAdd is true when Id is missing or not a number (StrToLong gives -1); any numeric Id,
        // even 0, means editing.
        bool IsAdd = _Convert.StrToLong(Request["Id"], -1) == -1;
        // A missing dataType defaults to 1.
        SolteVex.Site.Business.SitePublicEnum.DeviceDataType dataType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], 1);
        string Name = string.Empty;
        Field[] fields = null;

        var navigate = Navigate.Create(nId);

        // Starts as an empty content object; in edit mode it is replaced by the stored record
        // further down.
        IDataContent content = navigate.CreateContent();

        // Any option other than 18 returns here, before any field or control is built.
        if (option != (SitePublicEnum.Model)18) return;

        if (option == (SitePublicEnum.Model)17)
        {
            fields = FieldFactory.Create(option, nId).GetColumns(1, typeId, dataType);
        }
        else if (option == (SitePublicEnum.Model)18)
        {
            // For option 18 the column set is requested with 2 as the first argument, the same
            // call get_element_display uses.
            fields = FieldFactory.Create(option, nId).GetColumns(2, typeId, dataType);
        }
        else if (option == (SitePublicEnum.Model)16)
        {
            fields = FieldCustomer.Create(option, dataType, nId, Name).Execute();
        }
        else if (option == (SitePublicEnum.Model)19)
        {
            if (nId == 1)
            {
                fields = FieldFactory.Create(option, nId).GetColumns(2, typeId, dataType);
            }
            else if (nId == 2)
            {
                fields = FieldCustomer.Create(option, dataType, nId, Name).Execute();
            }
            else if (nId == 3)
            {
                fields = FieldCustomer.Create(option, dataType, nId, Name).Execute();
            }
        }


        // No enabled fields means no dynamic table is built, and the admin is told to enable edit
        // fields.
        if (fields == null || fields.Length == 0) { PublicFunction.Alert(this.Page, "当前栏目没有配置可用的编辑列表，请启用编辑的字段"); return; }

        if (!IsAdd)
        {
            content = navigate.CreateContent(id);
            // An Id that does not load a record (ID below 1) stops the build before the table is
            // added.
            if (content.ID < 1) { return; }
        }

        EIMS3_UniversalPage eimsControl = new EIMS3_UniversalPage(this.Page);

        HtmlTable ContentHtmlTable = new HtmlTable();
        ContentHtmlTable.CellSpacing = 10;
        ContentHtmlTable.CellPadding = 0;
        // The table is attached to the placeholder before its rows are filled, so it is on the
        // page even if the loop stops early.
        this.E_PlaceHolder.Controls.Add(ContentHtmlTable);


        foreach (Field field in fields)
        {
            HtmlTableRow row = new HtmlTableRow();

            //左边td单元格
            HtmlTableCell c1 = new HtmlTableCell();
            c1.Attributes.Add("class", "tableLeft");
            row.Cells.Add(c1);

            //右边td单元格
            HtmlTableCell c2 = new HtmlTableCell();
            c2.Attributes.Add("class", "tableRight");

            try
            {
                // A field with no edit type stops the whole loop with break, so later fields get
                // no rows either.
                if (field.EditType == null || string.IsNullOrEmpty(field.EditType))
                {
                    PublicFunction.Alert("字段 " + field.FieldsName.ToString() + " 的编辑类型为空,请为其添加编辑类型");
                    break;
                }

                // System fields only get their captions set on the fixed markup elements; the
                // continue skips the dynamic row for them.
                if (field.IsSystem)//编辑系统字段
                {
                    switch (field.FieldsName)
                    {
                        case "Datetime": this.vDatetime.InnerText = field.FiledsText; break;
                        case "OrderNumber": this.vOrderNumber.InnerText = field.FiledsText; break;
                        case "Name": this.vName.InnerText = field.FiledsText; break;
                        case "Company": this.vCompany.InnerText = field.FiledsText; break;
                        case "CompanyUrl": this.vCompanyUrl.InnerText = field.FiledsText; break;
                        case "Address": this.vAddress.InnerText = field.FiledsText; break;
                        case "Deliverytime": this.vDeliverytime.InnerText = field.FiledsText; break;
                        case "Telephone": this.vTelephone.InnerText = field.FiledsText; break;
                        case "Mobile": this.vMobile.InnerText = field.FiledsText; break;
                        case "Fax": this.vFax.InnerText = field.FiledsText; break;
                        case "PostCode": this.vPostCode.InnerText = field.FiledsText; break;
                        case "Email": this.vEmail.InnerText = field.FiledsText; break;
                        case "QQ": this.vQQ.InnerText = field.FiledsText; break;
                        case "MSN": this.vMSN.InnerText = field.FiledsText; break;
                        case "Remark": this.vRemark.InnerText = field.FiledsText; break;
                        case "UserId": this.vUserId.InnerText = field.FiledsText; break;
                    }
                    continue;
                }
                else
                {
                    string value = "";
                    string editControlType = field.EditType.ToString();
                    string fieldsName = field.FieldsName.ToString();
                    string columnInitValue = field.ColumnInitValue.ToString();
                    bool readonlys = field.IsReadonly;
                    int length = field.Length;
                    bool mustww = field.IsMust;
                    bool display = field.IsShow;
                    // In edit mode the current stored value of the field is read so the control
                    // can be pre-filled.
                    if (!IsAdd)
                        value = content.GetPropertyToString(fieldsName);//修改


                    // ParentId and NavigateId never get an input here; the match ignores case.
                    if (field.FieldsName.ToLower() == "parentid") continue;//只有含有子类的才显示所属栏目
                    if (field.FieldsName.ToLower() == "navigateid") continue;

                    // Hidden fields are skipped after their value has already been read.
                    if (!field.IsShow) continue;

                    //栏目，只有含有子栏目的才会显示
                    if (option == (SitePublicEnum.Model)18 && field.FieldsName.ToLower() == "typeid")
                    {
                        if (field.IsMust)
                        {
                            c1.InnerHtml = field.FiledsText + "<span style=\"color:red;\">*</span>";
                        }
                        else
                        {
                            c1.InnerHtml = field.FiledsText;
                        }
                        // For option 18 the TypeId field becomes a category drop-down,
                        // pre-selected with the stored value only when editing.
                        if (IsAdd)
                        {
                            c2.Controls.Add(BindDropDownList(navigate, string.Empty));
                        }
                        else
                        {
                            c2.Controls.Add(BindDropDownList(navigate, value));
                        }
                        row.Cells.Add(c2);
                        ContentHtmlTable.Rows.Add(row);
                    }
                    else if (editControlType == "图文编辑器")
                    {
                        // judgeControl places the input into c2 and returns whether it did; the
                        // caption and row are added only when it returns true.
                        if (eimsControl.judgeControl(navigate.DataTypeId, option, c2, editControlType, IsAdd, new[] { fieldsName }, new[] { value },
                            columnInitValue, length, readonlys, mustww, sort, field.PromptText))
                        {
                            if (field.IsMust)
                            {
                                c1.InnerHtml = field.FiledsText + "<span style=\"color:red;\">*</span>";
                            }
                            else
                            {
                                c1.InnerHtml = field.FiledsText;
                            }
                            row.Cells.Add(c2);
                            ContentHtmlTable.Rows.Add(row);
                        }
                    }
                    else
                    {
                        // The same placement rule applies; a field whose control is not placed
                        // produces no row at all.
                        if (eimsControl.judgeControl(navigate.DataTypeId, option, c2, editControlType, IsAdd, new[] { fieldsName }, new[] { value },
                            columnInitValue, length, readonlys, mustww, sort, field.PromptText))
                        {
                            if (field.IsMust)
                            {
                                c1.InnerHtml = field.FiledsText + "<span style=\"color:red;\">*</span>";
                            }
                            else
                            {
                                c1.InnerHtml = field.FiledsText;
                            }
                            row.Cells.Add(c2);
                            ContentHtmlTable.Rows.Add(row);
                        }

                        // Only fields in this branch advance the order value; for example, the
                        // first three such fields get 0, 10 and 20, and rich-editor and TypeId
                        // fields do not change it.
                        sort += 10;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception while building a row is reported and ends the loop; rows already
                // added stay on the page.
                SitePublicFunction.SysError(exc);
                break;
            }
        }
    }
    /// <summary>
    /// 绑定类别下拉框
    /// </summary>
    /// <param name="navigate">The navigate.</param>
    /// <param name="selected">当前选中值</param>
    /// <returns></returns>
    private DropDownList BindDropDownList(Navigate navigate, string selected)
    {
        // Loads the category records belonging to this navigate node by filtering on its ID.
        List<IDataType> datatypeList = navigate.TypeCollection.ChildrensByObject("NavigateId=" + navigate.ID, string.Empty, 0, 0);
        /** 添加类别列表 **/
        DropDownList types = new DropDownList();
        types.Items.Clear();
        types.Items.Add("请选择类别");
        // The placeholder "please choose" item carries the value -1, so a form with no choice
        // posts -1.
        types.Items[types.Items.Count - 1].Value = "-1";
        EIMS3_BPublicFunction.DropDownAddSubType(types, datatypeList, -1, 0, "Id", "Name");
        // Setting SelectedValue to a value that is not in the list throws, and CreatePage's catch
        // then reports the error and stops building rows.
        if (!string.IsNullOrEmpty(selected))
            types.SelectedValue = selected;
        return types;
    }

    //获得该节点的子元素的显示与否
    public void get_element_display(SitePublicEnum.Model option, int nId, int typeId)
    {
        //元素的类型
        SolteVex.Site.Business.SitePublicEnum.DeviceDataType dataType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], 1);
        // Uses the same column set as the option-18 build in CreatePage, so fixed rows and dynamic
        // rows follow one field configuration.
        Field[] fields = FieldFactory.Create(option, nId).GetColumns(2, typeId, dataType);

        // 判断表字段是否被选择为编辑
        foreach (HtmlTableRow row in dataTable.Rows)
        {
            // A row with no field attribute makes ToString throw on null, which sends control to
            // the catch below, where the cells' controls are checked one by one instead.
            try
            {
                // 判断控件是否显示
                string fieldName = row.Attributes["field"].ToString();
                bool flag = false;
                foreach (Field field in fields)
                {
                    if (fieldName == field.PCFieldsName)
                    {
                        flag = true;
                        break;
                    }

                }
                // A row is hidden when its field attribute matches no field's PCFieldsName; the
                // match is case-sensitive.
                if (!flag)
                {
                    row.Visible = false;
                }
            }
            catch
            {
                foreach (HtmlTableCell cell in row.Cells)
                {
                    foreach (Control control in cell.Controls)
                    {
                        try
                        {
                            // Controls that are not HtmlControl, or that have no field attribute,
                            // throw here and are left as they are by the empty catch.
                            HtmlControl inputControl = (HtmlControl)control;
                            string fieldName = inputControl.Attributes["field"].ToString();
                            bool flag = false;
                            foreach (Field field in fields)
                            {
                                if (fieldName == field.PCFieldsName)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag)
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
        // Writes a script that tells the parent window's dialog to complete; the page itself stays
        // unchanged on the server.
        this.Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('', 'true', 'false');</script>");
    }

    protected void Export_Click(object sender, EventArgs e)
    {
        var option = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);
        long Id = _Convert.StrToLong(Request["Id"], -1);
        // nId and typeId are parsed as int and widened to long, so out-of-range values fall back
        // to -1.
        long nId = _Convert.StrToInt(Request["nId"], -1);
        long typeId = _Convert.StrToInt(Request["TypeId"], -1);
        DataTable dt = new DataTable();
        string Name = string.Empty;
        List<string> columnsInfo = new List<string>();
        Order order;
        List<OrderDetail> details;
        Field[] orderFields;
        Field[] detailFields;
        try
        {
            order = Order.Create(Id);
            // A missing order would make this line throw; the catch below reports it and stops the
            // export.
            details = OrderDetail.Create(order.OrderNumber);
            orderFields = FieldFactory.Create(option, nId).GetColumns(2, typeId, (SitePublicEnum.DeviceDataType)1);
            // Detail columns come from model 34 with 1 as the first GetColumns argument, while
            // order columns use the page option with 2.
            detailFields = FieldFactory.Create((SitePublicEnum.Model)34, nId).GetColumns(1, typeId, (SitePublicEnum.DeviceDataType)1);
            // Also fills columnsInfo with every column caption in table order.
            dt = ListDataToDataTable(order, details, orderFields, detailFields, out columnsInfo);
            var items = new List<IService>();

        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return;
        }
        // This guard only catches a null table; a table with columns but no rows still goes on to
        // be exported.
        if (dt == null)
        {
            EIMS3_BPublicFunction.Alert(Page, "数据为空");
            return;
        }

        //创建excel文件
        string currentPath = AppDomain.CurrentDomain.BaseDirectory;
        DateTime now = DateTime.Now;
        long ticks = now.Ticks;
        // The file sits in the application base directory and is named by the current tick count;
        // for example, 100 ticks would give BaseDirectory + "100.xls".
        string fileName = currentPath + ticks.ToString() + ".xls";
        Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, fileName);
        // SetColumnTitle streams the file to the browser and ends the response, so the Dispose
        // call below may not be reached.
        SetColumnTitle(fileName, columnsInfo);
        dt.Dispose();
    }

    /// <summary>
    /// The generic list is expected to hold items that cast to IService and DataHelper.IData; any
    /// other type throws inside the try.
    /// </summary>
    public DataTable ListDataToDataTable<T>(Order order, List<T> list, Field[] orderFields, Field[] detailFields, out List<string> columns)
    {
        DataTable dataTable = new DataTable();
        columns = new List<string>();
        foreach (var field in orderFields)
        {
            // 创建信息列
            dataTable.Columns.Add(field.FiledsText, System.Type.GetType("System.String"));
            columns.Add(field.FiledsText);
        }
        foreach (var field in detailFields)
        {
            // 创建信息列
            dataTable.Columns.Add(field.FiledsText, System.Type.GetType("System.String"));
            columns.Add(field.FiledsText);
        }

        // Exactly one row is built, and it holds both the order values and the detail values.
        DataRow oneDataRow = dataTable.NewRow();
        // 将通用信息赋值给信息列
        foreach (Field field in orderFields)
        {
            // Order values are read by each field's PCFieldsName and written under its caption.
            oneDataRow[field.FiledsText] = order.GetPropertyToString(field.PCFieldsName);
        }

        try
        {
            list.ForEach(item =>
            {
                foreach (Field field in detailFields)
                {
                    // The cast goes through object because T has no constraint, so a direct cast
                    // to IService would not compile.
                    IService service = (IService)(object)item;
                    oneDataRow[field.FiledsText] = ((DataHelper.IData)service).GetProperty1ToString(field.PCFieldsName);
                }
            });
            // The row is added only after every detail item has been written.
            dataTable.Rows.Add(oneDataRow);
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            // On a failure the table is returned with its columns but without the row, and the
            // error has already been reported.
            return dataTable;
        }
        return dataTable;
    }

    /// <summary>
    /// Opens the exported workbook and builds a blue, underlined font style, then sends the file to
    /// the client as an attachment and ends the request.
    /// </summary>
    void SetColumnTitle(string filePath, List<string> columnNames)
    {
        //路径
        string filePhysicalPath = Page.Request.MapPath("/");
        // The read stream stays open until this using block ends, which is after the file has been
        // sent and the delete attempted.
        using (var fileStream = File.OpenRead(filePath))
        {
            HSSFWorkbook workbook = new HSSFWorkbook(fileStream);
            // 获取工作表
            ISheet sheet = workbook.GetSheetAt(0);

            // 添加样式
            ICellStyle style = workbook.CreateCellStyle();
            IFont font = workbook.CreateFont();
            font.Underline = FontUnderlineType.Single;
            font.Color = HSSFColor.Blue.Index;
            style.SetFont(font);

            IRow topRow = sheet.GetRow(0);

            FileInfo fileInfo = new FileInfo(filePath);
            // Clearing the buffered output and headers first keeps page HTML out of the downloaded
            // file.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.Buffer = false;
            HttpContext.Current.Response.ContentType = "application/octet-stream";
            HttpContext.Current.Response.AppendHeader("Content-Disposition",
                                                        "attachment;filename=" + HttpUtility.UrlEncode(fileInfo.Name));
            // Content-Length is the on-disk size of the generated file, so the browser knows when
            // the download is complete.
            HttpContext.Current.Response.AppendHeader("Content-Length", fileInfo.Length.ToString());
            HttpContext.Current.Response.WriteFile(fileInfo.FullName);
            HttpContext.Current.Response.Flush();
            try
            {
                // A failure to delete the temporary file is ignored, so the download is not
                // interrupted.
                fileInfo.Delete();
            }
            catch { }
            // Response.End stops page processing here, so nothing after this line runs for the
            // request.
            HttpContext.Current.Response.End();
        }
    }
}
