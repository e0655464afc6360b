/*
 * Builds an admin data export. Query-string values pick an export option and a navigate id. Each
 * option branch sets the source table, the output fields and a SQL filter, and the rows are
 * written as .xls workbooks under the /Private folder. Most paths count the rows first and write
 * one workbook per page of up to 50000 rows; some branches write a single workbook themselves and
 * skip that paging. The workbook paths collect in one comma-joined string, are zipped and deleted,
 * and the zip is streamed back as an attachment and then deleted. Helpers merge repeated cells,
 * turn a column into hyperlink formulas and convert object lists into string tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataHelper;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Ajax.Admin;
using IService = SolteVex.Site.Service.Base.IService;
using ProductCollection = SolteVex.Site.Service.ProductCollection;
using OrderCollection = SolteVex.Site.Service.OrderCollection;

/// <summary>
/// 列表导出Excel页面
/// </summary>
public class Edit_OutToExcel : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.Button OutputData;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Returns the current context's profile cast to DefaultProfile; the cast throws
    /// InvalidCastException if the configured profile is of another type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Shortcut to the HttpApplication instance handling the current request.
    /// </summary>
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The export starts on the first load of the page. On postback it runs only through
        // OutputData_Click, so a button click does not start it twice.
        if (!this.IsPostBack)
        {
            this.Output();
        }
    }

    /// <summary>
    /// 列表输出
    /// </summary>
    private void Output()
    {
        // option, nId and fileName are required. When any of them is absent the method returns
        // before touching the response. fileName is used only in the .xls attachment header set
        // below.
        if (Request["option"] == null)
        {
            return;
        }

        if (Request["nId"] == null)
        {
            return;
        }

        if (Request["fileName"] == null)
        {
            return;
        }

        // Each numeric value goes through StrToInt with a fallback argument: -1 for option, nId
        // and typeId, and 1 for dataType. A typeId of -1 later means no type filter in the content
        // and coupon branches.
        Model option = (Model)Shove._Convert.StrToInt(Request["option"], -1);
        DeviceDataType dataType = (DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], 1);
        int nId = Shove._Convert.StrToInt(Request["nId"], -1);
        int typeId = Request["typeId"] == null ? -1 : Shove._Convert.StrToInt(Request["typeId"], -1);
        string fileName = Request["fileName"];

        // These attachment headers and the charset are set early, but the download step at the end
        // clears the response and its headers and sends a zip instead. They only reach the client
        // when a branch ends the response before that step, as the Response.End calls in some
        // branches do.
        Response.Clear();
        Response.AddHeader("content-disposition", "attachment;filename=" + fileName + ".xls");
        Response.Charset = "UTF-8";
        Response.ContentType = "application/vnd.xls";

        System.IO.StringWriter tw = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter hw = new System.Web.UI.HtmlTextWriter(tw);

        // columns collects a SQL select list built from the fields. condition is the WHERE text
        // passed to the collections and may carry a trailing ORDER BY. maxTableId picks the typed
        // collection in the switches below, and 0 means it is looked up from fromTable.
        string columns = string.Empty;
        DataTable dt = null;
        string fromTable = string.Empty;
        int maxTableId = 0;
        string condition = string.Empty;

        Navigate nav = Navigate.Create(nId);
        Field[] enabledCol = null;
        Field[] shopCol = null;

        string mainColumns = string.Empty;
        string tmpCount = string.Empty;
        // Rows per workbook when paging large results; each page becomes its own .xls file inside
        // the zip.
        int spo_count = 50000;
        // Set by branches that render their workbook themselves, so the shared count-and-page
        // section is skipped for them.
        bool onlyOutput = false;

        #region 组织压缩文件变量

        // Temporary workbooks and the zip are written under the site's /Private folder. The zip
        // name joins the current tick count with a random integer.
        string _zipPath = System.Web.HttpContext.Current.Server.MapPath("/Private");
        string zipFilePath = System.IO.Path.Combine(_zipPath, DateTime.Now.Ticks.ToString() + new Random().Next() + ".zip");
        // Holds the path of each workbook written, joined with commas. The leading comma from the
        // first append is dropped later by the split with RemoveEmptyEntries.
        string generatedExcelPath = string.Empty;

        // A leftover file with the same name is removed first. If it cannot be deleted, the export
        // stops without writing a response.
        if (System.IO.File.Exists(zipFilePath))
        {
            try { System.IO.File.Delete(zipFilePath); }
            catch { return; }
        }
        #endregion

        #region 获取列表输出数据
        // The type option exports the navigate's type table rows whose NavigateId is this nId.
        if (option == Model.type)
        {
            fromTable = nav.TypeTable;
            condition = "NavigateId=" + nId;
        }
        else if (option == Model.content)
        {
            enabledCol = FieldFactory.Create(option, nId).GetColumns(2);
            fromTable = nav.ContentTable;
            // Content rows come from the navigate's content table. Without a type table, rows are
            // filtered by NavigateId. Otherwise they are filtered by TypeId being one of this
            // navigate's type ids, narrowed to children of typeId when one is given. Example: nId
            // 5, typeId 9 and type table T give TypeId in (select Id from T where TypeId=9 and
            // NavigateId=5).
            if (System.String.IsNullOrEmpty(nav.TypeTable))
            {
                condition = "NavigateId=" + nId;
            }
            else
            {
                if (typeId == -1)
                {
                    condition = "TypeId in (select Id from " + nav.TypeTable + " where NavigateId=" + nId + ")";
                }
                else
                {
                    condition = "TypeId in (select Id from " + nav.TypeTable + " where TypeId=" + typeId + " and NavigateId=" + nId + ")";
                }
            }
        }
        else if (option == Model.users)
        {
            // Within the users option, nId 1 exports the user table and nId 2 or 3 the user group
            // table. Any other nId leaves enabledCol null.
            if (nId == 1)
            {
                // Requires system power 24 for the current user; without it the method returns
                // with nothing written.
                if (!EIMS3_BPublicFunction.IsUserHasSysPower(24))
                {
                    return;
                }

                enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
                fromTable = "T_Users";
                maxTableId = 20;

                // A non-empty cnd is turned into the filter through GetUrlConditonPara. Without it
                // the condition stays empty and the whole user table is counted and exported.
                if (!string.IsNullOrEmpty(Request["cnd"]))
                {
                    condition = SitePublicFunction.GetUrlConditonPara();
                }
            }
            else if (nId == 2 || nId == 3)
            {
                // condition is still empty when it is handed to FieldCustomer here, so the column
                // list is built without a filter.
                enabledCol = FieldCustomer.Create(option, dataType, nId, condition).Execute();
                fromTable = "T_UserGroup";
                maxTableId = 67;
            }
        }
        else if (option == Model.Commoditytypesales)
        {
            // Only the column set is fixed here. The daily or monthly report data is fetched
            // later, chosen by nId 26 or 27.
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
        }
        else if (option == Model.Orderplay)
        {
            // Order play rows come from T_Navigates, using the columns FieldCustomer supplies for
            // this option and data type.
            enabledCol = FieldCustomer.Create(option, dataType, nId, condition).Execute();
            fromTable = "T_Navigates";
            maxTableId = 8;
        }
        else if (option == Model.OrderQuery)
        {
            // The order query options all read F8_Orders with table id 33 and differ only in the
            // status filter. The ORDER BY is appended to condition itself, so every consumer of
            // condition receives it as the tail of the WHERE text. This option ignores cnd.
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
            fromTable = "F8_Orders";
            maxTableId = 33;
            condition = "Status IN (1) order by [DateTime] desc ";
        }
        else if (option == Model.Processedquery)
        {
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
            fromTable = "F8_Orders";
            maxTableId = 33;

            // With cnd, the URL condition comes first and the status test is joined to it with
            // and, giving X and Status IN (2,3) order by [DateTime] desc. Without cnd only the
            // status test and the ordering remain.
            if (!string.IsNullOrEmpty(Request["cnd"]))
            {
                condition = SitePublicFunction.GetUrlConditonPara() + " and Status IN (2,3) order by [DateTime] desc";
            }
            else
            {
                condition = "Status IN (2,3) order by [DateTime] desc ";
            }
        }
        else if (option == Model.Completedquery)
        {
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
            fromTable = "F8_Orders";
            maxTableId = 33;

            // Same pattern as the processed query, with status 4.
            if (!string.IsNullOrEmpty(Request["cnd"]))
            {
                condition = SitePublicFunction.GetUrlConditonPara() + " and Status=4 order by [DateTime] desc";
            }
            else
            {
                condition = "Status =4 order by [DateTime] desc ";
            }
        }
        else if (option == Model.Canceledquery)
        {
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
            fromTable = "F8_Orders";
            maxTableId = 33;

            // Same pattern as the processed query, with status 5.
            if (!string.IsNullOrEmpty(Request["cnd"]))
            {
                condition = SitePublicFunction.GetUrlConditonPara() + " and Status=5 order by [DateTime] desc";
            }
            else
            {
                condition = "Status=5 order by [DateTime] desc ";
            }
        }
        else if (option == Model.Invalidquery)
        {
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1);
            fromTable = "F8_Orders";
            maxTableId = 33;

            // Same pattern as the processed query, with status -1.
            if (!string.IsNullOrEmpty(Request["cnd"]))
            {
                condition = SitePublicFunction.GetUrlConditonPara() + " and Status=-1 order by [DateTime] desc";
            }
            else
            {
                condition = "Status =-1 order by [DateTime] desc ";
            }
        }
        else if (option == Model.couponcontent)
        {
            // A missing Batch becomes -1. Otherwise the value passes through FilteSqlInfusion
            // before being placed inside the quoted [Batch] comparison.
            string batch = Request["Batch"] == null ? "-1" : Shove._Web.Utility.FilteSqlInfusion(Request["Batch"].ToString());
            // outType 2 adds the barcode image link column. Any other value, with 1 as the
            // default, exports plain columns.
            int outType = Request["outType"] == null ? 1 : Shove._Convert.StrToInt(Request["outType"].ToString(), 1);

            condition = "[Batch]='" + batch + "'";

            // nId 36 and 41 select coupon type 1 or 2. When typeId is -1 they take all types of
            // that kind, otherwise that one typeId. They are then remapped to 32 and 37, the ids
            // whose template columns are loaded. Any other nId ends the response.
            if (nId == 36)
            {
                condition += typeId == -1 ? " and TypeId in (select Id from F8_CouponTypes where CouponType=1)" : " and TypeId=" + typeId;
                nId = 32;
            }
            else if (nId == 41)
            {
                condition += typeId == -1 ? " and TypeId in (select Id from F8_CouponTypes where CouponType=2)" : " and TypeId=" + typeId;
                nId = 37;
            }
            else
            {
                Response.End(); return;
            }

            // option is switched to CTempl only for the FieldFactory call, so the template column
            // set is returned. It is then restored, so the shared section later treats the export
            // as coupon content.
            option = Model.CTempl;
            fromTable = "F8_Coupons";
            maxTableId = 70;
            enabledCol = FieldFactory.Create(option, nId).GetColumns(1, -1, dataType);
            option = Model.couponcontent;

            if (outType == 2)
            {
                // For outType 2 the column list must hold a field captioned exactly BarCodeImage,
                // because the hyperlink step later reads a column by that name. An existing
                // BarCodeImage field gets its caption reset to the name. Otherwise a new NVARCHAR
                // field is appended to a copied array one element longer.
                bool childFieldIsContains = false;

                for (int i = 0; i < enabledCol.Length; i++)
                {
                    if (enabledCol[i].FieldsName == "BarCodeImage")
                    {
                        enabledCol[i].FiledsText = enabledCol[i].FieldsName;
                        childFieldIsContains = true;
                        break;
                    }
                }

                if (!childFieldIsContains)
                {
                    //增加二维码图片列
                    Field[] newEnabledCol = new Field[enabledCol.Length + 1];

                    for (int j = 0; j < enabledCol.Length; j++)
                    {
                        newEnabledCol[j] = enabledCol[j];
                    }
                    Field[] fields = new Field[] { Field.Create() };
                    fields[0].PCFieldsName = "BarCodeImage";
                    fields[0].FiledsText = "BarCodeImage";
                    fields[0].DataType = "NVARCHAR";
                    fields[0].IsShow = true;

                    newEnabledCol[enabledCol.Length] = fields[0];
                    enabledCol = newEnabledCol;
                }
            }
        }
        else if (option == Model.orderdetail)
        {
            //订单详情
            if (nId == 25 && !System.String.IsNullOrEmpty(Request["cnd"]))
            {
                condition = SitePublicFunction.GetUrlConditonPara();
            }

            // FieldCustomer is called with the OrderDetail data type whatever the dataType query
            // value is. The rows are read later by Financeredetail using this condition, which
            // comes from cnd only for nId 25.
            enabledCol = FieldCustomer.Create(option, DeviceDataType.OrderDetail, nId, condition).Execute();
            fromTable = "F8_OrderDetails";
            maxTableId = 34;
        }
        else if (option == Model.Integraldynamic)
        {
            //个人积分动态
            if (nId == 31 && !System.String.IsNullOrEmpty(Request["cnd"]))
            {
                condition = SitePublicFunction.GetUrlConditonPara();
            }

            // Integral history takes its filter from cnd only for nId 31. Its rows are fetched
            // later from the integral detail collection, newest first.
            enabledCol = FieldCustomer.Create(option, dataType, nId, condition).Execute();
            fromTable = "F8_UserIntegral";
            maxTableId = 51;
        }
        else if (option == Model.Completelist)
        {
            // This branch reads its filter from cond, not cnd, and uses the raw text as the
            // condition. The columns are fetched before that assignment, so FieldCustomer sees an
            // empty condition.
            enabledCol = FieldCustomer.Create(option, dataType, nId, condition).Execute();
            if (!System.String.IsNullOrEmpty(Request["cond"]))
            {
                condition = Request["cond"].ToString();
            }
            if (nId == 24) //人气调查表
            {
                fromTable = "VT_Questionnaires";
                maxTableId = 57;
                // nId 24 reads the questionnaire view and drops its internal id columns, so only
                // the remaining columns reach the workbook.
                dt = QuestionnaireCollection.Create().GetQuestionnaireByCondition(condition, 0, 0, out tmpCount);
                dt.Columns.Remove("RelatedId");
                dt.Columns.Remove("TypeId");
                dt.Columns.Remove("AnswerId");
                dt.Columns.Remove("Id");
                dt.Columns.Remove("ParentId");
            }
            else if (nId == 25) //扩展调查表
            {
                // nId 25 uses the second questionnaire query and drops a smaller set of id
                // columns.
                dt = QuestionnaireCollection.Create().GetQuestionnaireByCondition2(condition, out tmpCount);
                dt.Columns.Remove("TypeId");
                dt.Columns.Remove("Id");
                dt.Columns.Remove("ParentId");
            }
            else
            {
                // Any other nId returns without writing a response.
                return;
            }

            // Each enabled field's column is renamed from its field name to its display caption.
            // Every enabled FieldsName must therefore exist among the returned columns, or the
            // column lookup yields null.
            foreach (Field field in enabledCol)
            {
                dt.Columns[field.FieldsName].ColumnName = field.FiledsText;
            }

            // This branch writes a single workbook named from the tick count, a random integer and
            // _0, bypassing the paged section.
            generatedExcelPath = _zipPath + "\\" + DateTime.Now.Ticks.ToString() + new Random().Next() + "_0.xls";
            Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, generatedExcelPath);

            // For nId 25, runs of consecutive rows sharing the value in column 1 get columns 0 to
            // 1 merged vertically, and then column 3.
            if (nId == 25)
            {
                this.MerageCell(generatedExcelPath, 1, 0, 1);
                this.MerageCell(generatedExcelPath, 1, 3, 3);
            }

            onlyOutput = true;
        }
        else if (option == Model.weixin)
        {
            // The weixin option takes cnd verbatim. nId -7 hands it to DataListCondition to build
            // the source filter, while nId -8 URL-decodes it and parses it with
            // GetUrlConditonPara.
            if (!System.String.IsNullOrEmpty(Request["cnd"]))
            {
                condition = Request["cnd"];
            }

            enabledCol = FieldCustomer.Create(option, dataType, nId, condition).Execute();

            bool hasData = true;

            if (nId == -7)
            {
                string sourceCondition = DataListCondition.Create(option, condition, nId).Execute();
                // 调用统计方法
                dt = WeiXinData.GetStatisticsUsersYears(sourceCondition, 0, 0, out tmpCount);
                // A null statistics table clears hasData, so this branch adds no workbook path and
                // the zip receives no file from it.
                if (dt == null)
                {
                    hasData = false;
                }
                else
                {
                    dt.Columns.Remove("DateTime");//无需输出的参数列
                    dt.Columns.Remove("Id");//无需输出的参数列
                    dt.Columns.Remove("Year");
                }
            }
            else if (nId == -8)
            {
                condition = SitePublicFunction.GetUrlConditonPara(System.Web.HttpUtility.UrlDecode(condition));
                // 调用统计方法
                dt = WeiXinData.GetStatisticsUsers(condition, 0, 0, out tmpCount);
                if (dt == null)
                {
                    hasData = false;
                }
                else
                {
                    dt.Columns.Remove("Id");//无需输出的参数列
                }
            }

            // Columns are renamed to their captions as in the questionnaire branch, then one
            // workbook is written.
            if (hasData)
            {
                foreach (Field field in enabledCol)
                {
                    dt.Columns[field.FieldsName].ColumnName = field.FiledsText;
                }

                generatedExcelPath = _zipPath + "\\" + DateTime.Now.Ticks.ToString() + new Random().Next() + "_0.xls";
                Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, generatedExcelPath);
            }

            onlyOutput = true;
        }
        #endregion

        if (!onlyOutput)
        {
            // Every remaining option needs an output column set, except the finance report, whose
            // columns Financereport builds itself. Without one, the response is ended empty.
            if (option != Model.financereport && enabledCol == null)
            {
                Response.End(); return;
            }

            // The database factory opened here is closed with false once the branch chain
            // finishes. The paging branches also close it before returning, with false on an empty
            // count and with true on an exception.
            DBFactory fact = DBFactory.Create(false);

            #region 订购文章输出

            // Navigates whose data type equals the ordering marker export their content table
            // through the generic data collection, whatever the option. This test comes first, so
            // it takes precedence over the option branches below.
            if (nav.ID != 0 && nav.DataType == "订购")
            {
                try
                {
                    enabledCol = FieldFactory.Create(option, nId).GetColumns(2, typeId, dataType);

                    foreach (Field field in enabledCol)
                    {
                        // Each field becomes b.[name] as 'caption', with trailing ASCII and
                        // full-width colons trimmed from the caption. For example, field Title
                        // captioned Title: gives b.[Title] as 'Title'. An empty field list falls
                        // back to *.
                        columns = !String.IsNullOrEmpty(columns) ? (columns + ",b.[" + field.FieldsName + "] as '" + field.FiledsText.TrimEnd(':').TrimEnd('：') + "'") : ("b.[" + field.FieldsName + "] as '" + field.FiledsText.TrimEnd(':').TrimEnd('：') + "'");
                    }

                    if (String.IsNullOrEmpty(columns))
                    {
                        columns = "*";
                    }

                    // Rows are counted first. A count of zero or less shows the empty-data alert
                    // and returns before any workbook is written.
                    long orderRecords = DataCollectionFactory.CreateByTable(nav.ContentTableId).CreateGeneral().Count(condition);
                    if (orderRecords <= 0)
                    {
                        fact.CloseFactory(false);
                        EIMS3_BPublicFunction.Alert(this.Page, "数据为空");
                        return;
                    }

                    int cycle_total = 0;
                    int spo_index = 0;
                    // SplitPage turns the record count and the page size into the number of pages
                    // to write. The loop recomputes the row offset itself as i times 50000, so the
                    // third page (i = 2) starts at offset 100000.
                    SitePublicFunction.SplitPage(orderRecords, spo_count, ref spo_index, out cycle_total);

                    //存储文件夹路径
                    string _savePath = System.Web.HttpContext.Current.Server.MapPath("/Private");
                    string folder = "\\";
                    string generateFileName = DateTime.Now.Ticks.ToString() + new Random().Next();
                    string excelTmp = _savePath + folder + generateFileName;

                    for (int i = 0; i < cycle_total; i++)
                    {
                        spo_index = i * spo_count;
                        // Pages share one base name and differ by the _i suffix, as in base_0.xls
                        // and base_1.xls. Each path is appended to generatedExcelPath for zipping.
                        string file = excelTmp + "_" + i + ".xls";

                        generatedExcelPath = generatedExcelPath + "," + file;

                        // Each page is fetched ordered by [Order] and then newest [DateTime]. It
                        // is converted to a string table through the fields' PCFieldsName values
                        // and written before the next page is read.
                        List<IService> lis_services = SitePublicFunction.ToBaseIService<SolteVex.Site.Business.Navigate.Base.IService>(DataCollectionFactory.CreateByTable(nav.ContentTableId).CreateGeneral().ChildrensByObject(condition, "[Order] asc,[DateTime] desc", spo_index, spo_count));
                        dt = ListDataToDataTable(lis_services, enabledCol);
                        Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, file);

                        dt = null;
                    }
                }
                catch (Exception x)
                {
                    // Any failure closes the factory with true, logs through SysError and returns
                    // without sending a download.
                    fact.CloseFactory(true);
                    dt = null;
                    SitePublicFunction.SysError(x);
                    return;
                }
            }
            #endregion
            #region 各种列表输出
            else if (option == Model.Commoditytypesales)
            {
                try
                {
                    // Commodity type sales use the level-1 columns for this type and data type.
                    // They fetch all rows of the daily report for nId 26 or the monthly report for
                    // nId 27.
                    enabledCol = FieldFactory.Create(option, nId).GetColumns(1, typeId, dataType);

                    if (string.IsNullOrEmpty(columns))
                    {
                        columns = "*";
                    }
                    if (!string.IsNullOrEmpty(Request["cnd"]))
                    {
                        condition = SitePublicFunction.GetUrlConditonPara();
                    }
                    string sql = string.Empty;
                    if (nId == 26)
                    {
                        dt = OrderCollection.Create().GetDayReportByCondition(condition, 0, 0, out sql);
                    }
                    else if (nId == 27)
                    {
                        dt = OrderCollection.Create().GetMonthReportByCondition(condition, 0, 0, out sql);
                    }

                    // The report is copied into a new table with one string column per field
                    // caption, each value taken from the report column named by FieldsName. Only
                    // the enabled fields, in their configured order, reach the workbook.
                    int recordCount = dt.Rows.Count;
                    SitePublicFunction.RecordMsg(recordCount.ToString());
                    DataTable newDataTable = new DataTable();
                    foreach (Field dr in enabledCol)
                    {
                        newDataTable.Columns.Add(dr.FiledsText, System.Type.GetType("System.String"));
                    }
                    newDataTable.AcceptChanges();

                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow newDataRow = newDataTable.NewRow();
                        foreach (Field fd in enabledCol)
                        {
                            newDataRow[fd.FiledsText] = dr[fd.FieldsName];
                        }
                        newDataTable.Rows.Add(newDataRow);
                    }
                    newDataTable.AcceptChanges();

                    foreach (Field fd in enabledCol)
                    {
                        if (dt.Columns.Contains(fd.FieldsName))
                        {
                            dt.Columns[fd.FieldsName].ColumnName = fd.FiledsText;
                        }
                    }

                    //存储数据
                    string _savePath1 = System.Web.HttpContext.Current.Server.MapPath("/Private");
                    string folder1 = "\\";
                    string generateFileName1 = DateTime.Now.Ticks.ToString() + new Random().Next();
                    string excelTmp1 = _savePath1 + folder1 + generateFileName1;

                    //存储excel文件
                    string fileName22 = excelTmp1 + ".xls";
                    generatedExcelPath = generatedExcelPath + "," + fileName22;
                    Shove._Excel.NPOIExcelHelper.RenderToExcel(newDataTable, fileName22);
                }
                catch (Exception x)
                {
                    SitePublicFunction.SysError(x);
                    return;
                }
            }
            else if (option == Model.Integraldynamic)
            {
                // Integral history is read in full, passing 0, 0 as the paging arguments, newest
                // first. Fields with an empty FieldsName are left out of both the header and the
                // row copy, so the two stay aligned.
                dt = UserIntegralDetailCollection.Create().ChildrensByTable(condition, "[DateTime] desc", 0, 0, out tmpCount);

                DataTable newDataTable = new DataTable();//新建的DataTable
                foreach (Field dr in enabledCol)
                {
                    if (!string.IsNullOrEmpty(dr.FieldsName))
                    {
                        newDataTable.Columns.Add(dr.FiledsText, System.Type.GetType("System.String"));
                    }
                }

                newDataTable.AcceptChanges();

                foreach (DataRow dr in dt.Rows)
                {
                    DataRow newDataRow = newDataTable.NewRow();
                    foreach (Field field in enabledCol)
                    {
                        if (!string.IsNullOrEmpty(field.FieldsName))
                        {
                            newDataRow[field.FiledsText] = dr[field.FieldsName];
                        }
                    }
                    newDataTable.Rows.Add(newDataRow);
                }
                newDataTable.AcceptChanges();
                //存储数据
                string _savePath1 = System.Web.HttpContext.Current.Server.MapPath("/Private");
                string folder1 = "\\";
                string generateFileName1 = DateTime.Now.Ticks.ToString() + new Random().Next();
                string excelTmp1 = _savePath1 + folder1 + generateFileName1;

                //存储excel文件
                string fileName22 = excelTmp1 + ".xls";
                Shove._Excel.NPOIExcelHelper.RenderToExcel(newDataTable, fileName22);
                // The path is assigned rather than appended, since no workbook has been written
                // earlier on this path.
                generatedExcelPath = fileName22;
            }
            else if (option == Model.orderdetail)
            {
                // Order details and finance reports write their own workbook and return its path.
                // An empty return adds nothing to the zip.
                generatedExcelPath = Financeredetail(option, nId, typeId, dataType, condition, enabledCol);
            }
            else if (option == Model.financereport)
            {
                generatedExcelPath = Financereport(option, nId, typeId, dataType, condition, enabledCol);
            }
            else
            {
                // The processed, completed, canceled and invalid order queries join order columns
                // with shop columns. The plain OrderQuery option and all other options use a flat
                // column list.
                bool isOrderQuery = option == Model.Processedquery || option == Model.Completedquery ||
                                    option == Model.Canceledquery || option == Model.Invalidquery;

                if (isOrderQuery)
                {
                    //订单查询时附加店铺信息列
                    shopCol = FieldFactory.Create(Model.OrderShop, nId).GetColumns(2, -1, dataType);
                    // Shop fields are aliased from b with their colons trimmed. When the factory
                    // returns no shop fields, the list starts empty.
                    if (shopCol != null)
                    {
                        foreach (Field _field in shopCol)
                        {
                            columns = !System.String.IsNullOrEmpty(columns) ? (columns + ",b.[" + _field.FieldsName + "] as '" + _field.FiledsText.TrimEnd(':').TrimEnd('：') + "'") : ("b.[" + _field.FieldsName + "] as '" + _field.FiledsText.TrimEnd(':').TrimEnd('：') + "'");
                        }
                    }

                    // Main order fields from a are added only when their name does not already
                    // occur in the shop list. The test is a substring search over the whole list
                    // text, so a name found anywhere in it, even inside another name or caption,
                    // is skipped.
                    foreach (Field field in enabledCol)
                    {
                        if (!columns.Contains(field.FieldsName))
                        {
                            mainColumns = !String.IsNullOrEmpty(mainColumns) ? (mainColumns + ",a.[" + field.FieldsName + "] as '" + field.FiledsText.TrimEnd(':').TrimEnd('：') + "'") : ("a.[" + field.FieldsName + "] as '" + field.FiledsText.TrimEnd(':').TrimEnd('：') + "'");
                        }
                    }

                    // The final select list puts the main columns first and the shop columns after
                    // them.
                    columns = String.IsNullOrEmpty(columns) ? mainColumns : (mainColumns + "," + columns);
                }
                else
                {
                    foreach (Field field in enabledCol)
                    {
                        // Other lists select [name] as 'caption' for each field, with colons
                        // trimmed from the caption as above.
                        columns = !String.IsNullOrEmpty(columns) ? (columns + ",[" + field.FieldsName + "] as '" + field.FiledsText.TrimEnd(':').TrimEnd('：') + "'") : ("[" + field.FieldsName + "] as '" + field.FiledsText.TrimEnd(':').TrimEnd('：') + "'");
                    }
                }

                try
                {
                    // When no branch set a table id, the id is looked up from fromTable so the
                    // switches below can pick a typed collection.
                    if (maxTableId == 0)//如果表ID未定义，则查找指定表
                    {
                        maxTableId = (int)Table.Create(fromTable).ID;
                    }

                    //数据总数
                    int recordCount = 0;

                    // Table ids 2, 5, 7, 10, 17, 20 and 33 count through their typed collections;
                    // any other id counts through the generic collection for fromTable. The count
                    // decides whether anything is exported and how many pages are written.
                    switch (maxTableId)
                    {
                        case 2:
                            recordCount = AdvisoryCollection.Create().Count(condition);
                            break;
                        case 5:
                            recordCount = FileCollection.Create().Count(condition);
                            break;
                        case 7:
                            recordCount = LinkCollection.Create().Count(condition);
                            break;
                        case 10:
                            recordCount = NewsCollection.Create().Count(condition);
                            break;
                        case 17:
                            recordCount = ProductCollection.Create().Count(condition);
                            break;
                        case 20:
                            recordCount = UserCollection.Create().Count(condition);
                            break;
                        case 33:
                            recordCount = OrderCollection.Create().Count(condition);
                            break;
                        default:
                            recordCount = DataCollectionFactory.CreateByTable(fromTable).CreateGeneral().Count(condition);
                            break;
                    }

                    if (recordCount <= 0)
                    {
                        fact.CloseFactory(false);
                        EIMS3_BPublicFunction.Alert(this.Page, "数据为空");
                        return;
                    }

                    // 计算循环次数，以获得分页数据，导出可能导出大量数据
                    int cycle_total = 0;
                    int spo_index = 0;
                    // For example, if SplitPage yields 3 pages for 120000 rows at 50000 per page,
                    // files _0 to _2 are written at offsets 0, 50000 and 100000.
                    SitePublicFunction.SplitPage(recordCount, spo_count, ref spo_index, out cycle_total);

                    string _savePath = System.Web.HttpContext.Current.Server.MapPath("/Private");
                    string folder = "\\";
                    string generateFileName = DateTime.Now.Ticks.ToString() + new Random().Next();
                    string excelTmp = _savePath + folder + generateFileName;

                    for (int i = 0; i < cycle_total; i++)
                    {
                        spo_index = i * spo_count;
                        string file = excelTmp + "_" + i + ".xls";

                        generatedExcelPath = generatedExcelPath + "," + file;

                        if (isOrderQuery)
                        {
                            // Order queries read each page straight from the order collection with
                            // a page size of 20000. Each page is converted with the enabled fields
                            // only.
                            dt = ListDataToDataTable(OrderCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, 20000, out tmpCount), enabledCol);
                            Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, file);

                            // With shop columns, rows sharing the value in column 0 get columns 7
                            // through shopCol.Length - 1 merged vertically.
                            if (shopCol != null)
                            {
                                this.MerageCell(file, 0, 7, shopCol.Length - 1);
                            }
                            else
                            {
                                this.MerageCell(file, 0, 0, shopCol.Length - 2);
                            }

                            dt = null;
                        }
                        else
                        {
                            // Other lists use the typed collection for their table id, and ids 25
                            // and 26 have typed reads here but no typed count above. Any other id
                            // is read raw through the factory, with the built select list split at
                            // commas so that each entry is one [name] as 'caption' expression.
                            switch (maxTableId)
                            {
                                case 2:
                                    dt = ListDataToDataTable(SitePublicFunction.ToBaseIService<IDataContent>(AdvisoryCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count)), enabledCol);
                                    break;
                                case 5:
                                    dt = ListDataToDataTable(SitePublicFunction.ToBaseIService<IDataContent>(FileCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count)), enabledCol);
                                    break;
                                case 7:
                                    dt = ListDataToDataTable(SitePublicFunction.ToBaseIService<IDataContent>(LinkCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count)), enabledCol);
                                    break;
                                case 10:
                                    dt = ListDataToDataTable(SitePublicFunction.ToBaseIService<IDataContent>(NewsCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count)), enabledCol);
                                    break;
                                case 17:
                                    dt = ListDataToDataTable(ProductCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count, out tmpCount), enabledCol);
                                    break;
                                case 20:
                                    dt = ListDataToDataTable(UserCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count, out tmpCount), enabledCol);
                                    break;
                                case 25:
                                    dt = ListDataToDataTable(SitePublicFunction.ToBaseIService<IDataContent>(JobCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count)), enabledCol);
                                    break;
                                case 26:
                                    dt = ListDataToDataTable(SitePublicFunction.ToBaseIService<IDataContent>(ResumeCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count)), enabledCol);
                                    break;
                                case 33:
                                    dt = ListDataToDataTable(OrderCollection.Create().ChildrensByObject(condition, string.Empty, spo_index, spo_count, out tmpCount), enabledCol);
                                    break;
                                default:
                                    Shove.DatabaseFactory.Factory factory = fact.Factory;
                                    dt = factory.Open(fromTable, new Shove.DatabaseFactory.Factory.FieldCollect(columns.Split(',')), condition, "", spo_index, spo_count);
                                    break;
                            }

                            // For coupon exports with outType 2, the image path in BarCodeImage
                            // becomes an absolute URL in a new column and the original column is
                            // dropped. After the workbook is written, that last column is
                            // rewritten as hyperlink formulas.
                            int outType = Request["outType"] == null ? 1 : Shove._Convert.StrToInt(Request["outType"].ToString(), 1);

                            if (option == Model.couponcontent && outType == 2)
                            {
                                //二维码图片地址转换为超链接
                                dt.Columns.Add(new DataColumn("二维码", System.Type.GetType("System.String")));
                                dt.AcceptChanges();

                                string host = this.Page.Request.Url.ToString();
                                host = host.Contains("?") ? host.Substring(0, host.IndexOf("/", host.IndexOf("://") + 3)) : host;
                                host = host.Replace("http://", "").Replace("https://", "").TrimEnd('/');

                                foreach (DataRow row in dt.Rows)
                                {
                                    row["二维码"] = "http://" + host + row["BarCodeImage"].ToString();
                                }

                                dt.Columns.Remove("BarCodeImage");
                                dt.AcceptChanges();

                                Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, file);
                                // The hyperlink column is the last one, because BarCodeImage was
                                // removed after the new column was added.
                                this.SetCellUrl(file, dt.Columns.Count - 1);
                                dt = null;
                            }
                            else
                            {
                                Shove._Excel.NPOIExcelHelper.RenderToExcel(dt, file);
                                dt = null;
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    fact.CloseFactory(true);
                    dt = null;
                    SitePublicFunction.SysError(x);
                    return;
                }
            }
            #endregion

            // Normal completion of the shared section closes the factory with false.
            fact.CloseFactory(false);
        }

        #region 输出
        // The comma-joined paths are split with empty entries dropped. This removes the leading
        // empty item left by the first append, and yields no files when no workbook was written.
        string[] files = generatedExcelPath.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        EIMS3_BPublicFunction.ZipFiles(files, zipFilePath, out tmpCount);

        // Each workbook is deleted once zipped. A failed delete is ignored, so the download still
        // goes ahead.
        for (int i = 0; i < files.Length; i++)
        {
            try { System.IO.File.Delete(files[i]); }
            catch { }
        }

        System.IO.FileInfo fi = new System.IO.FileInfo(zipFilePath);
        #region 下载文件
        // The response is reset, including the .xls headers set earlier, and switched to
        // unbuffered binary output. The file name is URL-encoded, and Content-Length comes from
        // the zip's size on disk.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ClearHeaders();
        System.Web.HttpContext.Current.Response.Buffer = false;
        System.Web.HttpContext.Current.Response.ContentType = "application/octet-stream";
        System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(fi.Name));
        System.Web.HttpContext.Current.Response.AppendHeader("Content-Length", fi.Length.ToString());
        System.Web.HttpContext.Current.Response.WriteFile(fi.FullName);
        System.Web.HttpContext.Current.Response.Flush();

        // The zip is deleted after flushing. A failure is ignored, and the file then stays in
        // /Private.
        try { fi.Delete(); }
        catch { }
        #endregion
        Response.End();
        #endregion
    }

    /// <summary>
    /// 更改单元格为超链接
    /// </summary>
    /// <param name="filePath">文件完整路径</param>
    /// <param name="columnIndex">操作列索引，从0开始</param>
    private void SetCellUrl(string filePath, int columnIndex)
    {
        this.Page.Request.MapPath("/");
        // Opens the first sheet and creates one underlined blue font style. For each data row from
        // row 1 (row 0 holds the captions), it replaces the cell's text with a HYPERLINK formula
        // whose target is that text, then writes the workbook back to the same path. Every data
        // row must have a cell at columnIndex.
        using (System.IO.FileStream fs = System.IO.File.OpenRead(filePath))
        {
            NPOI.HSSF.UserModel.HSSFWorkbook wook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
            NPOI.SS.UserModel.ISheet sheet = wook.GetSheetAt(0);

            NPOI.SS.UserModel.ICellStyle urlCellStyle = wook.CreateCellStyle();
            NPOI.SS.UserModel.IFont urlFont = wook.CreateFont();
            urlFont.Underline = NPOI.SS.UserModel.FontUnderlineType.Single;
            urlFont.Color = NPOI.HSSF.Util.HSSFColor.Blue.Index;
            urlCellStyle.SetFont(urlFont);

            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                NPOI.SS.UserModel.ICell cell = row.GetCell(columnIndex);
                cell.SetCellFormula("HYPERLINK(\"" + (row.GetCell(columnIndex)).ToString() + "\")");
                cell.CellStyle = urlCellStyle;
            }

            using (System.IO.FileStream fileStream = System.IO.File.OpenWrite(filePath))
            {
                wook.Write(fileStream);
                fileStream.Flush();
            }
        }
    }

    /// <summary>
    /// 合并单元格
    /// </summary>
    /// <param name="filePath">文件完整路径</param>
    /// <param name="diffColumnIndex">根据那一列的单元格相等判断是否合并，从0开始</param>
    /// <param name="fromColumnIndex">需要被合并单元格的开始列索引，从0开始</param>
    /// <param name="toColumnIndex">需要被合并单元格的结束列索引，从0开始</param>
    private void MerageCell(string filePath, int diffColumnIndex, int fromColumnIndex, int toColumnIndex)
    {
        this.Page.Request.MapPath("/");

        // Reads the first sheet and walks the data rows from row 1, comparing each trimmed value
        // in diffColumnIndex with the value that opened the current run. When the value changes,
        // the run that just ended gets one vertical merged region per column from fromColumnIndex
        // to toColumnIndex. A run reaching the last row is merged there.
        using (System.IO.FileStream fs = System.IO.File.OpenRead(filePath))
        {
            NPOI.HSSF.UserModel.HSSFWorkbook wook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
            NPOI.SS.UserModel.ISheet sheet = wook.GetSheetAt(0);
            // Row 1, the first data row, seeds the comparison value, so the sheet must have at
            // least one data row with a cell at diffColumnIndex.
            NPOI.SS.UserModel.IRow row = sheet.GetRow(1);

            String lastValue = row.GetCell(diffColumnIndex).ToString().Trim();

            String currentValue = String.Empty;
            Int32 count = 0;
            Int32 fromRowIndex = 1;
            Int32 toRowIndex = 0;

            bool startCount = false;
            // Example with values A, A, B, B, B in rows 1 to 5. Rows 1 and 2 raise count to 2. At
            // row 3 the change merges rows 1 to 2 and starts the next run at row 3 with count 1.
            // Rows 4 and 5 match, and row 5, the last, merges rows 3 to 5. A one-row run between
            // changes yields a one-row region.
            for (Int32 i = 1; i <= sheet.LastRowNum; i++)
            {
                row = sheet.GetRow(i);
                currentValue = row.GetCell(diffColumnIndex).ToString().Trim();

                if (lastValue == currentValue)
                {
                    startCount = true;
                    if (i == sheet.LastRowNum)
                    {
                        toRowIndex = sheet.LastRowNum < fromRowIndex ? fromRowIndex : sheet.LastRowNum;
                        for (Int32 j = fromColumnIndex; j <= toColumnIndex; j++)
                        {
                            NPOI.SS.UserModel.ICell cell = row.GetCell(j);
                            cell.CellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                            cell.CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(fromRowIndex, toRowIndex, j, j));
                        }
                    }
                    count++;
                }
                else
                {
                    lastValue = currentValue;
                    if (startCount)
                    {
                        toRowIndex = fromRowIndex + count < fromRowIndex ? fromRowIndex : fromRowIndex + count - 1;
                        for (Int32 j = fromColumnIndex; j <= toColumnIndex; j++)
                        {
                            NPOI.SS.UserModel.ICell cell = row.GetCell(j);
                            cell.CellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                            cell.CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(fromRowIndex, toRowIndex, j, j));
                        }
                        fromRowIndex = fromRowIndex + count;
                        count = 1;
                    }
                }
            }

            // The workbook is written back over the file it was read from.
            using (System.IO.FileStream fileStream = System.IO.File.OpenWrite(filePath))
            {
                wook.Write(fileStream);
                fileStream.Flush();
            }
        }
    }

    private void WriteImage()
    {
        // Reads a workbook from a fixed path. For each row from 1 up to but not including the
        // last, it loads the image file named in column 1 relative to the site root, adds it as a
        // PNG picture and places it with the same fixed anchor at its natural size.
        string currentPath = this.Page.Request.MapPath("/");
        using (System.IO.FileStream fs = System.IO.File.OpenRead("c:/myxls.xls"))
        {
            NPOI.HSSF.UserModel.HSSFWorkbook wook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
            NPOI.SS.UserModel.ISheet sheet = wook.GetSheetAt(0);
            for (int i = 1; i < sheet.LastRowNum; i++)
            {
                NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                string imgFilePath = System.IO.Path.Combine(currentPath, row.GetCell(1).ToString());
                byte[] bytes = System.IO.File.ReadAllBytes(imgFilePath);
                int pictureIdx = wook.AddPicture(bytes, NPOI.SS.UserModel.PictureType.PNG);

                NPOI.SS.UserModel.IDrawing patriarch = sheet.CreateDrawingPatriarch();
                //create the anchor
                NPOI.HSSF.UserModel.HSSFClientAnchor anchor = new NPOI.HSSF.UserModel.HSSFClientAnchor(0, 0, 1023, 0, 0, 0, 1, 3);
                NPOI.SS.UserModel.IPicture pict = patriarch.CreatePicture(anchor, pictureIdx);
                pict.Resize();
            }
            fs.Flush();
            fs.Close();
        }
    }

    /// <summary>
    /// Writes one workbook for the finance report chosen by nId and returns its path with a leading
    /// comma, ready to be appended. It returns an empty string when no table is produced, or when
    /// an exception is logged before the file is written.
    /// </summary>
    private string Financereport(SolteVex.Site.Business.SitePublicEnum.Model option, int nId, int typeId, DeviceDataType dataType, string condition, SolteVex.Site.Business.Navigate.Field.Field[] enabledCol)
    {
        DataTable dt = null;
        string generatedExcelPath = string.Empty;
        try
        {
            // nId 31 and 33 take their columns from FieldCustomer; the other ids take the level-1
            // FieldFactory columns for this type and data type.
            if (nId == 31 || nId == 33)
            {
                enabledCol = FieldCustomer.Create(option, dataType, nId, condition).Execute();
            }
            else
            {
                enabledCol = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(option, nId).GetColumns(1, typeId, dataType);
            }

            if (!string.IsNullOrEmpty(Request["cnd"]))
            {
                // 30 takes two dates (start|end), read as dates below; the others a condition of the URL's form.
                condition = nId == 30 ? Request["cnd"].ToString() : SitePublicFunction.GetUrlConditonPara();
            }
            string tmpCount = string.Empty;
            SolteVex.Site.Business.SiteBackGroundLogic.FinanceReport report_1 = new SolteVex.Site.Business.SiteBackGroundLogic.FinanceReport();
            int recordCount_1 = 0;
            // Each report id reads all rows, with paging 0, 0, from a different source: 28
            // order-detail sales, 29 product type sales, 30 transactions between two dates, 31
            // consumption, and 33 rebates. Any other id leaves dt null.
            switch (nId)
            {
                case 28: //营业报表
                    List<IService> lis_services = OrderDetailCollection.Create().ReportSaleByCondition(condition, 0, 0, out recordCount_1, out tmpCount);
                    // Case 28 returns service objects, so it uses the overload that builds columns
                    // from each object's extra properties.
                    dt = this.ListDataToDataTable(lis_services);
                    break;
                case 29: //商品分类销量
                    dt = ProductCollection.Create().ReportTypeSale(condition, 0, 0, out recordCount_1, out tmpCount);
                    break;
                case 30:
                    // With fewer than two parts, both dates default to now. Each part is parsed
                    // with today's short date as the fallback, so start|end gives the two bounds
                    // in that order.
                    string[] rq = condition.Split('|');
                    if (rq.Length <= 1)
                    {
                        rq = new string[] { DateTime.Now.ToString(), System.DateTime.Now.ToString() };
                    }
                    dt = UserCollection.Create().ReportTransaction(Shove._Convert.StrToDateTime(rq[0], System.DateTime.Now.ToShortDateString()), Shove._Convert.StrToDateTime(rq[1], System.DateTime.Now.ToShortDateString())
    , 0, 0, out recordCount_1, out tmpCount);
                    break;
                case 31: //消费报表

                    // The type query value picks the consumption view: 1, the default, is the
                    // summary report, 2 is per-order detail and 3 is per-integral detail. Types 2
                    // and 3 replace the column list with a fixed set that maps result column names
                    // to captions.
                    int type = Shove._Convert.StrToInt(Request["type"], 1);
                    if (type == 1)
                    {
                        dt = UserCollection.Create().ReportConsumption(condition, 0, 0, out recordCount_1, out tmpCount);
                    }
                    else if (type == 2)
                    {
                        dt = report_1.GetUserConsumptionOutOrder(0, 0, out tmpCount);

                        enabledCol = new Field[14];
                        for (int k = 0; k < enabledCol.Length; k++) enabledCol[k] = Field.Create();

                        enabledCol[0].PCFieldsName = "UserId";
                        enabledCol[0].FiledsText = "会员编号";
                        enabledCol[1].PCFieldsName = "UserName";
                        enabledCol[1].FiledsText = "会员名称";
                        enabledCol[2].PCFieldsName = "OrderTotallMoney";
                        enabledCol[2].FiledsText = "订单总金额";
                        enabledCol[3].PCFieldsName = "OrderActualTotalMoney";
                        enabledCol[3].FiledsText = "实际消费总金额";
                        enabledCol[4].PCFieldsName = "OrderUsedIntegral";
                        enabledCol[4].FiledsText = "支出总积分";
                        enabledCol[5].PCFieldsName = "OrderProduceIntegral";
                        enabledCol[5].FiledsText = "收入总积分";
                        enabledCol[6].PCFieldsName = "OrderNo";
                        enabledCol[6].FiledsText = "订单编号";
                        enabledCol[7].PCFieldsName = "DateTime";
                        enabledCol[7].FiledsText = "时间";
                        enabledCol[8].PCFieldsName = "OrderType";
                        // Industry 6 changes only the caption of the order type column.
                        if (SitePublicValue.SiteInfo.Industry == 6)
                        {
                            enabledCol[8].FiledsText = "订单类型";
                        }
                        else
                        {
                            enabledCol[8].FiledsText = "交易类型";
                        }
                        enabledCol[9].PCFieldsName = "ProductNames";
                        enabledCol[9].FiledsText = "产品名称";
                        enabledCol[10].PCFieldsName = "TotalMoney";
                        enabledCol[10].FiledsText = "订单金额";
                        enabledCol[11].PCFieldsName = "UsedIntegral";
                        enabledCol[11].FiledsText = "支出积分";
                        enabledCol[12].PCFieldsName = "ProduceIntegral";
                        enabledCol[12].FiledsText = "收入积分";
                        enabledCol[13].PCFieldsName = "ActualTotalMoney";
                        enabledCol[13].FiledsText = "实际消费金额";
                    }
                    else if (type == 3)
                    {
                        dt = report_1.GetUserConsumptionOutIntegral(0, 0, out tmpCount);

                        enabledCol = new Field[10];
                        for (int k = 0; k < enabledCol.Length; k++) enabledCol[k] = Field.Create();

                        enabledCol[0].PCFieldsName = "UserId";
                        enabledCol[0].FiledsText = "会员编号";
                        enabledCol[1].PCFieldsName = "UserName";
                        enabledCol[1].FiledsText = "会员名称";
                        enabledCol[2].PCFieldsName = "OrderTotallMoney";
                        enabledCol[2].FiledsText = "订单总金额";
                        enabledCol[3].PCFieldsName = "OrderActualTotalMoney";
                        enabledCol[3].FiledsText = "实际消费总金额";
                        enabledCol[4].PCFieldsName = "OrderOutIntegral";
                        enabledCol[4].FiledsText = "支出总积分";
                        enabledCol[5].PCFieldsName = "OrderInComeIntegral";
                        enabledCol[5].FiledsText = "收入总积分";
                        enabledCol[6].PCFieldsName = "DateTime";
                        enabledCol[6].FiledsText = "时间";
                        enabledCol[7].PCFieldsName = "OutIntegral";
                        enabledCol[7].FiledsText = "支出积分";
                        enabledCol[8].PCFieldsName = "InComeIntegral";
                        enabledCol[8].FiledsText = "收入积分";
                        enabledCol[9].PCFieldsName = "Description";
                        enabledCol[9].FiledsText = "备注";
                    }
                    break;

                case 33: //返利报表
                    SolteVex.Site.Business.SiteBackGroundLogic.EBOption ebOption = new SolteVex.Site.Business.SiteBackGroundLogic.EBOption();
                    // The option value read by id 11103 chooses the report. When it equals "2" the
                    // monthly rebate report is used; otherwise the standard one is used.
                    string RebateSusType = ebOption.GetEBOptionValueById(11103, out tmpCount).ToString();
                    if (!string.IsNullOrEmpty(RebateSusType) && RebateSusType == "2")
                        dt = report_1.GetRebateReportByConditionMonth(condition, 0, 0, out tmpCount);
                    else
                        dt = report_1.GetRebateReportByCondition(condition, 0, 0, out tmpCount);
                    break;
            }

            // No report table means no workbook, and the empty path adds nothing to the zip.
            if (dt == null)
            {
                return generatedExcelPath;
            }

            DataTable newDataTable = new DataTable();

            // As in the other report copies, fields with an empty FieldsName are skipped in both
            // the header and the rows. Each caption column gets the report value found under
            // FieldsName.
            foreach (Field dr in enabledCol)
            {
                if (!string.IsNullOrEmpty(dr.FieldsName))
                {
                    newDataTable.Columns.Add(dr.FiledsText, System.Type.GetType("System.String"));
                }
            }

            newDataTable.AcceptChanges();

            foreach (DataRow dr in dt.Rows)
            {
                DataRow newDataRow = newDataTable.NewRow();
                foreach (Field dr1 in enabledCol)
                {
                    if (!string.IsNullOrEmpty(dr1.FieldsName))
                    {
                        newDataRow[dr1.FiledsText] = dr[dr1.FieldsName];
                    }
                }
                newDataTable.Rows.Add(newDataRow);
            }
            newDataTable.AcceptChanges();

            string _savePath = System.Web.HttpContext.Current.Server.MapPath("/Private");
            string folder = "\\";
            string generateFileName = DateTime.Now.Ticks.ToString() + new Random().Next();
            string excelTmp = _savePath + folder + generateFileName;

            string file22 = excelTmp + ".xls";
            generatedExcelPath = generatedExcelPath + "," + file22;
            Shove._Excel.NPOIExcelHelper.RenderToExcel(newDataTable, file22);

            // For consumption types 2 and 3, the first six columns are merged vertically over each
            // run of rows with the same first-column value.
            if (nId == 31)
            {
                int type = Shove._Convert.StrToInt(Request["type"], 1);
                if (type == 2 || type == 3)
                {
                    this.MerageCell(file22, 0, 0, 5);
                }
            }
        }
        catch (Exception x)
        {
            // Failures are logged, and whatever path was built so far is returned.
            SitePublicFunction.SysError(x);
        }
        return generatedExcelPath;
    }

    /// <summary>
    /// Reads all orders with a positive status that match the condition, copies the enabled fields
    /// into a string table captioned by FiledsText, and writes one workbook whose bare path is
    /// returned.
    /// </summary>
    private string Financeredetail(SolteVex.Site.Business.SitePublicEnum.Model option, int nId, int typeId, SolteVex.Site.Business.SitePublicEnum.DeviceDataType dataType, string condition, SolteVex.Site.Business.Navigate.Field.Field[] enabledCol)
    {
        string tmpCount = string.Empty;
        SolteVex.Site.Business.SiteBackGroundLogic.Order ord = new SolteVex.Site.Business.SiteBackGroundLogic.Order();

        // Example: UserId=5 becomes UserId=5 and [Status]>0, and an empty condition becomes just
        // [Status]>0.
        condition += String.IsNullOrEmpty(condition) ? "[Status]>0" : " and [Status]>0";

        DataTable dt = ord.GetOrderyByCondition(condition, 0, 0, out tmpCount);
        DataTable newDataTable = new DataTable();
        foreach (Field dr in enabledCol)
        {
            if (!string.IsNullOrEmpty(dr.FieldsName))
            {
                newDataTable.Columns.Add(dr.FiledsText, System.Type.GetType("System.String"));
            }
        }

        newDataTable.AcceptChanges();

        foreach (DataRow dr in dt.Rows)
        {
            DataRow newDataRow = newDataTable.NewRow();
            foreach (Field dr1 in enabledCol)
            {
                if (!string.IsNullOrEmpty(dr1.FieldsName))
                {
                    newDataRow[dr1.FiledsText] = dr[dr1.FieldsName];
                }
            }
            newDataTable.Rows.Add(newDataRow);
        }

        newDataTable.AcceptChanges();
        //存储数据
        string _savePath1 = System.Web.HttpContext.Current.Server.MapPath("/Private");
        string folder1 = "\\";
        string generateFileName1 = DateTime.Now.Ticks.ToString() + new Random().Next();
        string excelTmp1 = _savePath1 + folder1 + generateFileName1;

        //存储excel文件
        string fileName22 = excelTmp1 + ".xls";
        Shove._Excel.NPOIExcelHelper.RenderToExcel(newDataTable, fileName22);
        return fileName22;
    }

    /// <summary>
    /// The button handler runs the same export on postback.
    /// </summary>
    protected void OutputData_Click(object sender, EventArgs e)
    {
        this.Output();
    }

    /// <summary>
    /// The empty override turns off ASP.NET's check that a control must be rendered inside a server
    /// form.
    /// </summary>
    public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
    {
    }

    #region   帮助方法区

    /// <summary>
    /// 列表数据转换成DataTable
    /// </summary>
    /// <param name="list">列表数据</param>
    /// <param name="enabledCol">输出列</param>
    /// <returns>DataTable</returns>
    public System.Data.DataTable ListDataToDataTable<T>(List<T> list, Field[] enabledCol)
    {
        // One string column per field caption. Duplicate captions make Columns.Add throw, and that
        // call sits outside the try.
        DataTable dataTable = new DataTable();
        foreach (SolteVex.Site.Business.Navigate.Field.Field dr in enabledCol)
        {
            dataTable.Columns.Add(dr.FiledsText, Type.GetType("System.String"));
        }

        try
        {
            // Each item is cast to IService and then to IData, and its value for PCFieldsName,
            // read as a string, fills the caption column. An item that is not both throws
            // InvalidCastException, which is logged; rows added before the failure are kept and
            // the partial table is returned.
            list.ForEach(item =>
            {
                System.Data.DataRow newRow = dataTable.NewRow();
                foreach (SolteVex.Site.Business.Navigate.Field.Field dr in enabledCol)
                {
                    SolteVex.Site.Service.Base.IService service = (SolteVex.Site.Service.Base.IService)item;
                    newRow[dr.FiledsText] = ((DataHelper.IData)service).GetProperty1ToString(dr.PCFieldsName);
                }

                dataTable.Rows.Add(newRow);
            }
          );
        }
        catch (Exception x)
        {
            SitePublicFunction.SysError(x);
        }

        return dataTable;
    }

    /// <summary>
    /// 列表对象的扩展属性转换成DataTable
    /// </summary>
    public DataTable ListDataToDataTable(List<IService> list)
    {
        // Columns come from the keys of the first item's OtherPropertys, so a later item may only
        // carry keys the first item has; an unknown key makes the row assignment throw. Every item
        // must be a Common. An empty list returns a table with no columns.
        DataTable dt = new DataTable();

        if (list.Count <= 0)
        {
            return dt;
        }

        //初始化DataTable列
        Dictionary<string, object> dic = ((Common)list[0]).OtherPropertys;
        foreach (var o in dic)
        {
            dt.Columns.Add(o.Key, System.Type.GetType("System.String"));
        }

        foreach (IService item in list)
        {
            DataRow dr = dt.NewRow();

            Dictionary<string, object> dicTmp = ((Common)item).OtherPropertys;

            foreach (var o in dicTmp)
            {
                dr[o.Key] = o.Value;
            }
            dt.Rows.Add(dr);
        }

        return dt;
    }
    #endregion
}
