/*
 * Builds the HTML for admin data-list grids returned to Ajax requests. A caller gets an instance
 * from Create, sets Option, NavigateId, Condition, paging and DataType, then calls Execute, which
 * uses reflection to run the public method whose name matches Option. Each such method picks a
 * table name, a column list and the row and toolbar commands from DataField, then writes the
 * result of the static BuildGetGridView to the response. Columns come from FieldFactory,
 * FieldCustomer or hand-built Field objects merged in with AddFields. BuildGetGridView loads the
 * EIMS_DataList1 user control into a new page, sets it up through IDataList, binds it and renders
 * it to a string. Several builder methods overwrite the shared Option, NavigateId, Condition or
 * EnabledPageing properties before building, so anything that reads them later on the same
 * instance sees the changed values.
 */
namespace SolteVex.Ajax.Admin
{
    using Shove;
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.Field;
    using SolteVex.Site.Service;
    using SolteVex.Site.Service.Base;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using Field = SolteVex.Site.Business.Navigate.Field.Field;
    using Navigate = SolteVex.Site.Business.Navigate.Public.Navigate;
    using Model = SolteVex.Site.Business.SitePublicEnum.Model;
    using DeviceDataType = SolteVex.Site.Business.SitePublicEnum.DeviceDataType;
    using NavigateDataType = SolteVex.Site.Business.SitePublicEnum.NavigateDataType;
    using IService = SolteVex.Site.Service.Base.IService;

    /// <summary>
    /// Its public properties are the inputs every builder method reads, and some builders overwrite
    /// them while running.
    /// </summary>
    public class DataListBuild
    {
        /// <summary>
        /// Instances are made through Create. The context supplies the request values and receives
        /// the response output.
        /// </summary>
        protected DataListBuild(HttpContext context)
        {
            this.Context = context;
        }

        /// <summary>
        /// Lists F8_Orders with FieldFactory columns for Model.accountsreceivable. The columns are
        /// looked up with the NavigateId property, but the grid is given the fixed navigate id 0x31
        /// instead.
        /// </summary>
        public void accountsreceivable()
        {
            string bindTable = "F8_Orders";
            int typeId = -1;
            int navigateId = 0x31;
            string levelInField = "Name";
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldFactory.Create(Model.accountsreceivable, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.accountsreceivableCommands();
            DataListField.BindCommand[] bindToolCmd = config.accountsreceivableToolCmd();
            // The Condition is passed unchanged both as the filter and as protoCondition.
            string protoCondition = this.Condition;
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)navigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, protoCondition));
        }

        /// <summary>
        /// Lists T_PropertyKeys with FieldCustomer columns for the current Option and the
        /// NavigateId property, using a Name level field.
        /// </summary>
        public void advertise()
        {
            string bindTable = "T_PropertyKeys";
            string levelInField = "Name";
            int typeId = -101;
            bool showTotallLine = false;
            bool showLineCheckbox = false;
            bool enabledEditField = true;
            int lineId = -1;
            string protoCondition = this.Condition;
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.advertiseCommands();
            DataListField.BindCommand[] bindToolCmd = config.advertiseToolCmd();
            // By argument position, the local typeId (-101) fills the grid's navigateId and lineId
            // (-1) fills its typeId. The grid therefore sees navigate id -101, not the NavigateId
            // used for the columns.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)typeId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)lineId, this.Condition, this.DataType, protoCondition));
        }

        /// <summary>
        /// Returns bind with one extra column built from newField, or returns bind unchanged when a
        /// column with the same FieldsName already exists. A null bind returns null, so nothing is
        /// added. Example: three columns and no match give a four-element array whose index 3 holds
        /// the new column. A new array is returned, so callers must assign the result back.
        /// </summary>
        private Field[] AddFields(Field[] bind, Field newField)
        {
            if (bind == null)
            {
                return null;
            }
            bool exists = false;
            // Linear scan that stops at the first match. The comparison is exact and
            // case-sensitive string equality on FieldsName.
            for (int i = 0; i < bind.Length; i++)
            {
                if (bind[i].FieldsName == newField.FieldsName)
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                int length = bind.Length + 1;
                Field[] _bind = new Field[length];
                // The last slot gets a new Field.Create() instead of newField itself, and only the
                // properties listed below are copied onto it. Existing entries move into the
                // larger array by reference.
                _bind[length - 1] = Field.Create();
                for (int i = 0; i < bind.Length; i++)
                {
                    _bind[i] = bind[i];
                }
                // The new entry's PCFieldsName is filled from newField.FieldsName, not from
                // newField.PCFieldsName.
                _bind[length - 1].PCFieldsName = newField.FieldsName;
                _bind[length - 1].FiledsText = newField.FiledsText;
                _bind[length - 1].DataType = newField.DataType;
                _bind[length - 1].ColumnInitValue = newField.ColumnInitValue;
                _bind[length - 1].EditType = newField.EditType;
                _bind[length - 1].IsMust = newField.IsMust;
                _bind[length - 1].IsReadonly = newField.IsReadonly;
                _bind[length - 1].IsSystem = newField.IsSystem;
                _bind[length - 1].IsShow = newField.IsShow;
                _bind[length - 1].Length = newField.Length;
                return _bind;
            }
            return bind;
        }

        /// <summary>
        /// Lists T_TempAppList with FieldCustomer columns for Model.SendKindAppManage. It passes no
        /// level field, grid typeId -1 and an empty protoCondition.
        /// </summary>
        public void applist()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(Model.SendKindAppManage, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.applistCommands();
            DataListField.BindCommand[] bindToolCmd = config.applistToolCmd();
            this.Context.Response.Write(BuildGetGridView("T_TempAppList", bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, -1L, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists T_TempImpowerUser with FieldCustomer columns for Model.impower_user_list. It
        /// passes no level field, grid typeId -1 and an empty protoCondition.
        /// </summary>
        public void impower_user_list()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(Model.impower_user_list, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.impower_user_listCommands();
            DataListField.BindCommand[] bindToolCmd = config.impower_user_listToolCmd();
            this.Context.Response.Write(BuildGetGridView("T_TempImpowerUser", bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, -1L, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists T_AppVisitTotall with a total line and no checkboxes.
        /// </summary>
        public void app()
        {
            string bindTable = "T_AppVisitTotall";
            int typeId = -1;
            // The shared NavigateId is set to -30 before it is read. The columns, the grid and any
            // later reader of NavigateId on this instance all use -30, whatever the request asked
            // for.
            this.NavigateId = -30L;
            string protoCondition = this.Condition;
            string levelInField = "Name";
            bool showTotallLine = true;
            bool showLineCheckbox = false;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(Model.NavigateApp, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.appCommands();
            DataListField.BindCommand[] bindToolCmd = config.appToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, protoCondition));
        }

        /// <summary>
        /// Renders one grid and returns one of three things: its HTML, a non-empty callback string
        /// from BindData, or the text of any exception thrown inside the try block. Callers write
        /// the result straight to the response. Steps: check levelInField against the columns, load
        /// the list control into a new DataListAjaxPage, copy the arguments onto it through
        /// IDataList, bind it, and render it only when BindData returned nothing.
        /// </summary>
        public static string BuildGetGridView(string bindTable, Field[] bindFields, DataListField.BindCommand[] bindCommands, DataListField.BindCommand[] bindToolCmd, int pageSize, bool enabledPageing, int pageindex, Model option, string levelInField, long navigateId, string openedId, bool showTotalline, bool showLineCheckbox, bool enabledEditField, long typeId, string condition, DeviceDataType dataType, string protoCondition)
        {
            StringBuilder html = new StringBuilder();
            using (StringWriter sw = new StringWriter(html))
            {
                using (HtmlTextWriter mrsHt = new HtmlTextWriter(sw))
                {
                    // For navigate id -100, levelInField is left as given. For any other id it is
                    // cleared when there are no columns or when no column's PCFieldsName equals
                    // it. Example: levelInField Name with columns whose PCFieldsName are Id and
                    // Title becomes empty.
                    if (navigateId != -100L)
                    {
                        if (bindFields == null)
                        {
                            levelInField = string.Empty;
                        }
                        else
                        {
                            bool levelInFieldIsExist = false;
                            // The loop runs over every column without breaking; a match anywhere
                            // is enough to keep the level field.
                            for (int i = 0; i < bindFields.Length; i++)
                            {
                                if (bindFields[i].PCFieldsName == levelInField)
                                {
                                    levelInFieldIsExist = true;
                                }
                            }
                            if (!levelInFieldIsExist)
                            {
                                levelInField = string.Empty;
                            }
                        }
                    }
                    // Each call creates its own page to host the control, and the using block
                    // disposes it when the method returns.
                    using (System.Web.UI.Page page = new DataListAjaxPage())
                    {
                        try
                        {
                            page.EnableViewState = false;
                            // The control loaded from this virtual path must implement IDataList.
                            // If it does not, the cast below throws and the exception text becomes
                            // the return value.
                            UserControl dataList = (UserControl)page.TemplateControl.LoadControl("/Admin/Controls/EIMS_DataList1.ascx");
                            dataList.EnableViewState = false;
                            // A fixed ID gives the control the same name on every call.
                            dataList.ID = "EIMS_DataList";
                            IDataList iDataList = (IDataList)dataList;
                            iDataList.Option = option;
                            iDataList.NavigateId = navigateId;
                            iDataList.BindFields = bindFields;
                            iDataList.PageIndex = pageindex;
                            iDataList.PageSize = pageSize;
                            iDataList.EnabledPageing = enabledPageing;
                            iDataList.LevelInField = levelInField;
                            // IsAjaxCall is always true here, because every grid is built through
                            // this method.
                            iDataList.IsAjaxCall = true;
                            iDataList.BindToolCommand = bindToolCmd;
                            iDataList.ShowTotallLine = showTotalline;
                            iDataList.ShowLineCheckBox = showLineCheckbox;
                            iDataList.EnabledEditField = enabledEditField;
                            // typeId is narrowed to int with an unchecked cast, so a value outside
                            // the int range would wrap.
                            iDataList.TypeId = (int)typeId;
                            iDataList.Condition = condition;
                            iDataList.DataType = dataType;
                            iDataList.ProtoCondition = protoCondition;
                            iDataList.BindFields = bindFields;
                            iDataList.BindOptions = bindCommands;
                            // Only for the content-manage option is openedId parsed into
                            // GPSLineId, with -1 as the fallback value passed to StrToInt.
                            if (option == Model.NavigateContentManage)
                            {
                                iDataList.GPSLineId = Shove._Convert.StrToInt(openedId, -1);
                            }
                            // BindData receives the page index and openedId again. A non-empty
                            // result replaces the rendered grid as the whole return value.
                            string callBack = iDataList.BindData(pageindex, openedId);
                            if (string.IsNullOrEmpty(callBack))
                            {
                                // Rendering writes through the HtmlTextWriter and StringWriter
                                // into the html builder created at the top.
                                dataList.RenderControl(mrsHt);
                                // The StringBuilder is edited in place so that postback links no
                                // longer post back. Example:
                                // href="javascript:__doPostBack('x','')" becomes no="('x','')".
                                html = html.Replace("href=\"javascript:__doPostBack", "no=\"");
                                string restr = html.ToString();
                                // This step runs only when the output contains the marker text 复选框
                                // and a non-empty condition was given. Every occurrence of the
                                // condition text before the first marker is replaced with '') and
                                // the text from the marker onward is kept as is. Example: with
                                // condition A=1, "x A=1 y 复选框 A=1" becomes "x '') y 复选框 A=1".
                                if (restr.Contains("复选框") && condition != null && condition != "")
                                {
                                    // first runs up to, but not including, the first marker.
                                    // second is the marker and everything after it, so joining
                                    // them loses no characters.
                                    string first = restr.Substring(0, restr.IndexOf("复选框"));
                                    string second = restr.Substring(restr.IndexOf("复选框"), restr.Length - restr.IndexOf("复选框"));
                                    restr = first.Replace(condition, "'')") + second;
                                }
                                return restr;
                            }
                            return callBack;
                        }
                        catch (Exception ex)
                        {
                            // Errors come back as the full exception text instead of being thrown.
                            // They reach the client as the response body, and Execute's catch
                            // never sees them.
                            return ex.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists T_PropertyKeys unpaged with a Name level field. The grid's typeId comes from the
        /// TypeId property, and Condition is passed both as the filter and as protoCondition.
        /// </summary>
        public void auxiliary()
        {
            string bindTable = "T_PropertyKeys";
            Shove._Convert.StrToInt(this.Context.Request["Type"], -1);
            DataListFunction.IsAutoCreateHtml();
            string levelInField = "Name";
            // Paging is forced off, which overwrites the shared EnabledPageing property.
            this.EnabledPageing = false;
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            // The __SubCount column is appended only for an unfiltered list. AddFields leaves the
            // list unchanged if that column already exists, and returns null if the column lookup
            // gave null.
            if (string.IsNullOrEmpty(this.Condition))
            {
                Field field = Field.Create();
                field.PCFieldsName = "__SubCount";
                field.FiledsText = "子类别数量";
                field.DataType = "NVARCHAR";
                field.IsShow = true;
                bindFields = this.AddFields(bindFields, field);
            }
            DataField config = DataField.Create(this.Context);
            // The DataField receives Option and Condition before its command arrays are requested.
            config.Option = this.Option;
            config.Condition = this.Condition;
            DataListField.BindCommand[] bindCommands = config.auxiliaryCommands();
            DataListField.BindCommand[] bindToolCmd = config.auxiliaryToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)this.TypeId, this.Condition, this.DataType, this.Condition));
        }

        /// <summary>
        /// Lists T_TempSiteUserGroup with FieldCustomer columns for Model.backgrouplist, no level
        /// field, grid typeId -1 and an empty protoCondition.
        /// </summary>
        public void backgrouplist()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(Model.backgrouplist, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.backgrouplistCommands();
            DataListField.BindCommand[] bindToolCmd = config.backgrouplistToolCmd();
            this.Context.Response.Write(BuildGetGridView("T_TempSiteUserGroup", bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, -1L, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists T_TempGroupUserList with FieldCustomer columns for Model.backuseringrouplist, no
        /// level field, grid typeId -1 and an empty protoCondition.
        /// </summary>
        public void backuseringrouplist()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(Model.backuseringrouplist, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.backuseringrouplistCommands();
            DataListField.BindCommand[] bindToolCmd = config.backuseringrouplistToolCmd();
            this.Context.Response.Write(BuildGetGridView("T_TempGroupUserList", bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, -1L, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists T_Products read-only, with no checkboxes and no editable fields.
        /// </summary>
        public void batchstock()
        {
            string bindTable = "T_Products";
            string protoCondition = this.Condition;
            string openedId = string.Empty;
            bool showTotallLine = false;
            bool showLineCheckbox = false;
            bool enabledEditField = false;
            Field[] bindFields = FieldCustomer.Create(Model.batchstock, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.batchstockCommands();
            DataListField.BindCommand[] bindToolCmd = config.batchstockToolCmd();
            // Option is switched to NavigateContentManage after the commands are built. As a
            // result, BuildGetGridView sets GPSLineId from its empty openedId argument (fallback
            // -1), and later readers of Option see the new value.
            this.Option = Model.NavigateContentManage;
            // The empty openedId local fills the level-field argument slot, so the grid gets no
            // level field.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, -1L, this.Condition, this.DataType, protoCondition));
        }

        /// <summary>
        /// Shows the columns of the navigate's content table as three hand-built list columns, with
        /// no row commands. If the navigate has no content table, an empty-list message is written
        /// instead.
        /// </summary>
        public void bd_import_content()
        {
            string openedId = string.Empty;
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = false;
            int typeId = -1;
            string protoCondition = string.Empty;
            Navigate thisComm = Navigate.Create(this.NavigateId);
            string bindTable = thisComm.ContentTable;
            if (string.IsNullOrEmpty(bindTable))
            {
                this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目不存在内容管理", true));
            }
            else
            {
                string condition = this.Condition;
                string levelInField = "";
                // Each of the three columns (NumNo, ColumnName, ColumnAliasName) is a shown
                // single-line NVARCHAR field with its own heading text.
                Field[] bindFields = new Field[] { Field.Create(), Field.Create(), Field.Create() };
                bindFields[0].DataType = "NVARCHAR";
                bindFields[0].PCFieldsName = "NumNo";
                bindFields[0].EditType = "单行输入";
                bindFields[0].FiledsText = "序号";
                bindFields[0].IsShow = true;
                bindFields[1].DataType = "NVARCHAR";
                bindFields[1].PCFieldsName = "ColumnName";
                bindFields[1].EditType = "单行输入";
                bindFields[1].FiledsText = "编号";
                bindFields[1].IsShow = true;
                bindFields[2].DataType = "NVARCHAR";
                bindFields[2].PCFieldsName = "ColumnAliasName";
                bindFields[2].EditType = "单行输入";
                bindFields[2].FiledsText = "名称";
                bindFields[2].IsShow = true;
                // There are no row commands. The toolbar gets two entries whose name and text are
                // both null.
                DataListField.BindCommand[] bindCommands = null;
                DataListField.BindCommand[] bindToolCmd = new DataListField.BindCommand[2];
                bindToolCmd[0].CommandName = null;
                bindToolCmd[0].CommandText = null;
                bindToolCmd[1].CommandName = null;
                bindToolCmd[1].CommandText = null;
                this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, openedId, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, condition, this.DataType, protoCondition));
            }
        }

        /// <summary>
        /// Shows the columns of the navigate's type table as the same three hand-built columns as
        /// bd_import_content, with no row commands.
        /// </summary>
        public void bd_import_type()
        {
            string openedId = string.Empty;
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = false;
            int typeId = -1;
            string protoCondition = string.Empty;
            string levelInField = "";
            Navigate thisCom = Navigate.Create(this.NavigateId);
            string bindTable = thisCom.TypeTable;
            // A navigate with no type table gets only the empty-list message, then returns.
            if ((bindTable == null) || string.IsNullOrEmpty(bindTable))
            {
                this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目无类别", true));
                return;
            }
            Field[] bindFields = new Field[] { Field.Create(), Field.Create(), Field.Create() };
            bindFields[0].DataType = "NVARCHAR";
            bindFields[0].PCFieldsName = "NumNo";
            bindFields[0].EditType = "单行输入";
            bindFields[0].FiledsText = "序号";
            bindFields[0].IsShow = true;
            bindFields[1].DataType = "NVARCHAR";
            bindFields[1].PCFieldsName = "ColumnName";
            bindFields[1].EditType = "单行输入";
            bindFields[1].FiledsText = "编号";
            bindFields[1].IsShow = true;
            bindFields[2].DataType = "NVARCHAR";
            bindFields[2].PCFieldsName = "ColumnAliasName";
            bindFields[2].EditType = "单行输入";
            bindFields[2].FiledsText = "名称";
            bindFields[2].IsShow = true;
            DataListField.BindCommand[] bindCommands = null;
            DataListField.BindCommand[] bindToolCmd = new DataListField.BindCommand[2];
            bindToolCmd[0].CommandName = null;
            bindToolCmd[0].CommandText = null;
            bindToolCmd[1].CommandName = null;
            bindToolCmd[1].CommandText = null;
            string condition = this.Condition;
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, openedId, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, condition, this.DataType, protoCondition));
        }

        /// <summary>
        /// Checks that the navigate has a content table, then builds a paged list with
        /// FieldCustomer columns for the current Option. bindTable stays empty on both paths, so
        /// both the empty-list message and the grid receive an empty table name.
        /// </summary>
        public void bdcontent()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            int typeId = -1;
            // Paging is off when the early empty-list branch runs, and is turned back on before
            // the grid is built.
            this.EnabledPageing = false;
            string bindTable = string.Empty;
            Navigate thiscommon = Navigate.Create(this.NavigateId);
            if (string.IsNullOrEmpty(thiscommon.ContentTable))
            {
                this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目不存在内容管理", true));
                return;
            }
            string levelInField = "";
            this.EnabledPageing = true;
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.bdcontentCommands();
            DataListField.BindCommand[] bindToolCmd = config.bdcontentToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Requires the navigate to have a type table, then lists T_UserGroup paged with
        /// FieldCustomer columns for the current Option.
        /// </summary>
        public void bdgpower()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            int typeId = -1;
            string bindTable = string.Empty;
            Navigate thiscommon = Navigate.Create(this.NavigateId);
            if (string.IsNullOrEmpty(thiscommon.TypeTable))
            {
                this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目无类别", true));
                return;
            }
            string levelInField = "";
            this.EnabledPageing = true;
            bindTable = "T_UserGroup";
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.bdgpowerCommands();
            DataListField.BindCommand[] bindToolCmd = config.bdgpowerToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Builds the same list as bdgpower; Execute reaches it through its own Option name.
        /// </summary>
        public void bdgusers()
        {
            this.bdgpower();
        }

        /// <summary>
        /// Lists the navigate's own type table unpaged with a Name level field. A null navigate or
        /// an empty type table name gives the empty-list message instead.
        /// </summary>
        public void bdtype()
        {
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            int typeId = -1;
            this.EnabledPageing = false;
            string bindTable = string.Empty;
            Navigate thiscommon = Navigate.Create(this.NavigateId);
            if ((thiscommon == null) || string.IsNullOrEmpty(thiscommon.TypeTable))
            {
                this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目无类别", true));
                return;
            }
            string levelInField = "Name";
            bindTable = thiscommon.TypeTable;
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.bdtypeCommands();
            DataListField.BindCommand[] bindToolCmd = config.bdtypeToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists F8_CarriageCompany with FieldFactory columns for the current Option. Total line,
        /// checkboxes and editing are all off.
        /// </summary>
        public void carriagecompany()
        {
            int typeId = -1;
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            string bindTable = "F8_CarriageCompany";
            DataField config = DataField.Create(this.Context);
            config.Option = this.Option;
            DataListField.BindCommand[] bindCommands = config.carriagecompanyCommands();
            DataListField.BindCommand[] bindToolCmd = config.carriagecompanyToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, false, false, false, (long)typeId, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists F8_CarriageCost, first rewriting Condition into a filter on CarriageCompanyId.
        /// </summary>
        public void carriagecostview()
        {
            string bindTable = "F8_CarriageCost";
            if (!string.IsNullOrEmpty(this.Condition))
            {
                // The match is case-insensitive and the shared Condition is overwritten. The id is
                // the text between the first and second '='. Example: CarriageWayId=5 becomes
                // CarriageCompanyId in (select id from F8_CarriageCompany where CarriageWayId=5).
                // A condition with no '=' makes the index [1] throw; Execute records that and
                // nothing is written.
                if (this.Condition.ToLower().Contains("carriagewayid"))
                {
                    string id = this.Condition.Split(new char[] { '=' })[1];
                    this.Condition = "CarriageCompanyId in (select id from F8_CarriageCompany where CarriageWayId=" + id + ")";
                }
                else if (this.Condition.ToLower().Contains("companyid"))
                {
                    string companyId = this.Condition.Split(new char[] { '=' })[1];
                    this.Condition = "CarriageCompanyId=" + companyId;
                }
            }
            // Here the columns and the grid use the TypeId property, not the usual -1.
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, this.TypeId, this.DataType);
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.carriagecostviewCommands();
            DataListField.BindCommand[] bindToolCmd = config.carriagecostviewToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, false, false, false, this.TypeId, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists F8_CarriageWay with paging forced off and with total line, checkboxes and editing
        /// off.
        /// </summary>
        public void carriageway()
        {
            int typeId = -1;
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            string bindTable = "F8_CarriageWay";
            DataField config = DataField.Create(this.Context);
            config.Option = this.Option;
            DataListField.BindCommand[] bindCommands = config.carriagewayCommands();
            DataListField.BindCommand[] bindToolCmd = config.carriagewayToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, false, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, false, false, false, (long)typeId, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists comments, choosing the comment table by the navigate type's name. If the name
        /// matches neither literal, bindTable stays empty.
        /// </summary>
        public void comment()
        {
            string openedId = "";
            this.EnabledPageing = true;
            string bindTable = string.Empty;
            string thisName = Navigate.Create(this.NavigateId).NaviType.Name;
            Field[] bindFields = FieldCustomer.Create(Model.comment, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            int i;
            if (thisName == "新闻")
            {
                bindTable = "T_NewsComments";
                // When the condition contains NewsId in, a Title column is placed first and the
                // first four FieldCustomer columns follow. This needs at least four columns; fewer
                // throws and Execute records the error. Any columns past the fourth are dropped.
                // Example: A,B,C,D,E becomes Title,A,B,C,D.
                if (!string.IsNullOrEmpty(this.Condition) && this.Condition.Contains("NewsId in"))
                {
                    Field[] _bindFields = new Field[5];
                    _bindFields[0] = Field.Create();
                    _bindFields[0].DataType = "NVARCHAR";
                    _bindFields[0].PCFieldsName = "Title";
                    _bindFields[0].FiledsText = "新闻标题";
                    _bindFields[0].IsShow = true;
                    for (i = 1; i < 5; i++)
                    {
                        _bindFields[i] = bindFields[i - 1];
                    }
                    bindFields = _bindFields;
                }
            }
            else if (thisName == "产品")
            {
                bindTable = "T_ProductComments";
                // Same reshaping with a Name column first when the condition contains ProductID
                // in. Contains is case-sensitive here.
                if (!string.IsNullOrEmpty(this.Condition) && this.Condition.Contains("ProductID in"))
                {
                    Field[] _bindFields = new Field[5];
                    _bindFields[0] = Field.Create();
                    _bindFields[0].DataType = "NVARCHAR";
                    _bindFields[0].PCFieldsName = "Name";
                    _bindFields[0].FiledsText = "产品名称";
                    _bindFields[0].IsShow = true;
                    int j;
                    for (j = 1; j < 5; j++)
                    {
                        _bindFields[j] = bindFields[j - 1];
                    }
                    bindFields = _bindFields;
                }
            }
            DataField config = DataField.Create(this.Context);
            config.Option = this.Option;
            DataListField.BindCommand[] bindCommands = config.commentCommands();
            DataListField.BindCommand[] bindToolCmd = config.commentToolCmd();
            // The product branch appends a DataType filter after the commands are built: 1 when
            // Option is Model.comment, 2 otherwise. Example: an empty Condition gives DataType=1,
            // and Status=0 gives Status=0 and DataType=1.
            if (thisName == "产品")
            {
                if (this.Option == Model.comment)
                {
                    this.Condition = this.Condition + (string.IsNullOrEmpty(this.Condition) ? "DataType=1" : " and DataType=1");
                }
                else
                {
                    this.Condition = this.Condition + (string.IsNullOrEmpty(this.Condition) ? "DataType=2" : " and DataType=2");
                }
            }
            // The grid gets checkboxes and editing but no total line. The empty openedId fills the
            // level-field slot.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId, (long)this.NavigateId, string.Empty, false, true, true, -1L, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists the navigate's content table. The three display flags and TypeId come from request
        /// values, with fallbacks false, true, true and -1 passed to the converters.
        /// </summary>
        public void content()
        {
            bool showTotallLine = Shove._Convert.StrToBool(this.Context.Request["showTotallLine"], false);
            bool showLineCheckbox = Shove._Convert.StrToBool(this.Context.Request["showLineCheckbox"], true);
            bool enabledEditField = Shove._Convert.StrToBool(this.Context.Request["enabledEditField"], true);
            int typeId = Shove._Convert.StrToInt(this.Context.Request["TypeId"], -1);
            Field[] bindFields = null;
            DataListField.BindCommand[] bindCommands = null;
            DataListField.BindCommand[] bindToolCmd = null;
            string openedId = string.Empty;
            string protoCondition = this.Condition;
            Navigate thiscommon = Navigate.Create(this.NavigateId);
            string bindTable = thiscommon.ContentTable;
            // The navigate's DataTypeId is cast to NavigateDataType and handed to the DataField
            // below.
            NavigateDataType datatype = (NavigateDataType)thiscommon.DataTypeId;
            // A navigate whose ID is below 1 is treated as absent and gets the empty-list message.
            if (thiscommon.ID < 1L)
            {
                this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目不存在内容管理", true));
            }
            else
            {
                openedId = "";
                // The columns always use Model.content, whatever Option is, together with the
                // TypeId read from the request.
                bindFields = FieldFactory.Create(Model.content, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
                DataField config = DataField.Create(this.Context);
                // The DataField receives Option, NavigateId, DataType and NaviDataType before its
                // command arrays are requested.
                config.Option = this.Option;
                config.NavigateId = this.NavigateId;
                config.DataType = this.DataType;
                config.NaviDataType = datatype;
                bindCommands = config.contentCommands();
                bindToolCmd = config.contentToolCmd();
                string title = string.Empty;
                string targetControl = string.Empty;
                // By argument position: openedId fills the level-field slot, title fills openedId,
                // protoCondition is the filter, and the empty targetControl becomes
                // protoCondition.
                this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId, (long)this.NavigateId, title, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, protoCondition, this.DataType, targetControl));
            }
        }

        /// <summary>
        /// Lists the navigate's type table with a Name level field and display flags from the
        /// request.
        /// </summary>
        public void type()
        {
            bool showTotallLine = Shove._Convert.StrToBool(this.Context.Request["showTotallLine"], false);
            bool showLineCheckbox = Shove._Convert.StrToBool(this.Context.Request["showLineCheckbox"], true);
            bool enabledEditField = Shove._Convert.StrToBool(this.Context.Request["enabledEditField"], true);
            int typeId = -1;
            Field[] bindFields = null;
            DataListField.BindCommand[] bindCommands = null;
            DataListField.BindCommand[] bindToolCmd = null;
            string levelInField = "Name";
            string protoCondition = this.Condition;
            Navigate thiscommon = Navigate.Create(this.NavigateId);
            string bindTable = thiscommon.TypeTable;
            NavigateDataType datatype = (NavigateDataType)thiscommon.DataTypeId;
            // Navigate id -100 takes its own path: FieldCustomer columns, paging on and no
            // existence check. BuildGetGridView also skips its level-field check for this id.
            if (this.NavigateId == -100L)
            {
                bindFields = FieldCustomer.Create(Model.type, this.DataType, this.NavigateId, this.Condition).Execute();
                this.EnabledPageing = true;
            }
            else
            {
                if (thiscommon.ID < 1L)
                {
                    this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "当前栏目不存在类别表管理", true));
                    return;
                }
                bindFields = FieldFactory.Create(Model.type, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
                // The __SubCount column is added only when there is no condition.
                if (string.IsNullOrEmpty(protoCondition))
                {
                    Field field = Field.Create();
                    field.PCFieldsName = "__SubCount";
                    field.FiledsText = "子类别数量";
                    field.DataType = "NVARCHAR";
                    field.IsShow = true;
                    bindFields = this.AddFields(bindFields, field);
                }
            }
            DataField config = DataField.Create(this.Context);
            config.Option = this.Option;
            config.NavigateId = this.NavigateId;
            config.DataType = this.DataType;
            config.NaviDataType = datatype;
            bindCommands = config.typeCommands();
            bindToolCmd = config.typeToolCmd();
            string openedId = string.Empty;
            string targetControl = string.Empty;
            // protoCondition is the filter and the empty targetControl becomes protoCondition.
            // NavigateId needs no cast because it is already long.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, this.NavigateId, openedId, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, protoCondition, this.DataType, targetControl));
        }

        /// <summary>
        /// Lists F8_Coupons with FieldFactory columns for Model.couponcontent, a Name level field
        /// and checkboxes. The untouched Condition is passed as the filter and, through condition,
        /// as protoCondition.
        /// </summary>
        public void couponcontent()
        {
            string bindTable = "F8_Coupons";
            int typeId = -1;
            string condition = this.Condition;
            string levelInField = "Name";
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldFactory.Create(Model.couponcontent, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            DataField config = DataField.Create(this.Context);
            // Only NavigateId is handed to the DataField here.
            config.NavigateId = this.NavigateId;
            DataListField.BindCommand[] bindCommands = config.couponcontentCommands();
            DataListField.BindCommand[] bindToolCmd = config.couponcontentToolCmd();
            bindTable = "F8_Coupons";
            showTotallLine = false;
            // Paging is forced on, overwriting the shared EnabledPageing.
            this.EnabledPageing = true;
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, condition));
        }

        /// <summary>
        /// Lists the VF8_Coupons view with FieldCustomer columns for the current Option. The grid
        /// receives navigate id -1 and typeId -1 (the local named length), not the NavigateId used
        /// for the columns.
        /// </summary>
        public void couponselect()
        {
            string bindTable = "VF8_Coupons";
            int length = -1;
            int navigateId = -1;
            string openedId = string.Empty;
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.couponselectCommands();
            DataListField.BindCommand[] bindToolCmd = config.couponselectToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId, (long)navigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)length, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists T_Navigates with FieldCustomer columns for Model.data, a Name level field and
        /// display flags from the request. The __SubCount column is appended only for an unfiltered
        /// list.
        /// </summary>
        public void data()
        {
            bool showTotallLine = Shove._Convert.StrToBool(this.Context.Request["showTotallLine"], false);
            bool showLineCheckbox = Shove._Convert.StrToBool(this.Context.Request["showLineCheckbox"], true);
            bool enabledEditField = Shove._Convert.StrToBool(this.Context.Request["enabledEditField"], true);
            int typeId = -1;
            string levelInField = "Name";
            string protoCondition = this.Condition;
            Field[] bindFields = FieldCustomer.Create(Model.data, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            if (string.IsNullOrEmpty(protoCondition))
            {
                Field field = Field.Create();
                field.PCFieldsName = "__SubCount";
                field.FiledsText = "子类别数量";
                field.DataType = "NVARCHAR";
                field.IsShow = true;
                bindFields = this.AddFields(bindFields, field);
            }
            DataField config = DataField.Create(this.Context);
            config.Option = this.Option;
            config.NavigateId = this.NavigateId;
            config.DataType = this.DataType;
            DataListField.BindCommand[] bindCommands = config.dataCommands();
            DataListField.BindCommand[] bindToolCmd = config.dataToolCmd();
            string openedId = string.Empty;
            string targetControl = string.Empty;
            this.Context.Response.Write(BuildGetGridView("T_Navigates", bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, openedId, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, protoCondition, this.DataType, targetControl));
        }

        /// <summary>
        /// The current request: builder methods read query values from it and write their output to
        /// its response.
        /// </summary>
        private HttpContext Context { get; set; }

        /// <summary>
        /// Passed to the column lookups and to the grid. usershoppingdetail replaces it with a
        /// fixed value for the grid only.
        /// </summary>
        public DeviceDataType DataType { get; set; }

        /// <summary>
        /// Several builders overwrite this before building: order and couponcontent force it on,
        /// while auxiliary, usergroups and prolist force it off.
        /// </summary>
        public bool EnabledPageing { get; set; }

        /// <summary>
        /// The filter text passed to the grid. carriagecostview, comment and order rewrite or
        /// extend it in place, while weixin works on a local copy.
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// Selects the builder method that Execute runs, so its ToString must exactly equal a
        /// public instance method name. batchstock, weixinuser and usershoppingdetail change it
        /// while running.
        /// </summary>
        public Model Option { get; set; }

        /// <summary>
        /// Forwarded to the grid both as the PageIndex property and as the BindData argument.
        /// </summary>
        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// The navigate whose tables, columns and commands are used. Several builders branch on
        /// specific values of it, and app sets it to -30.
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// Read only by auxiliary and carriagecostview; the other builders use a local typeId
        /// instead.
        /// </summary>
        public long TypeId { get; set; }

        /// <summary>
        /// The only way to get an instance. Set the public properties before calling Execute.
        /// </summary>
        public static DataListBuild Create(HttpContext context)
        {
            return new DataListBuild(context);
        }

        /// <summary>
        /// Runs the builder named by Option through reflection. GetMethod looks for a public
        /// instance method whose name exactly equals Option.ToString(), case included, and Invoke
        /// calls it with no arguments. If no method matches, info is null and the call throws. That
        /// error, or a builder's own failure wrapped by Invoke in TargetInvocationException, goes
        /// to RecordError. Example: Model.sendorder runs sendorder, which calls order.
        /// </summary>
        public void Execute()
        {
            try
            {
                MethodInfo info = base.GetType().GetMethod(this.Option.ToString(), BindingFlags.Public | BindingFlags.Instance);
                info.Invoke(this, null);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
            }
        }

        /// <summary>
        /// Lists F8_OrderDetails with FieldFactory columns for the current Option, adding extra
        /// columns for two navigate ids. Paging and the total line are forced on and checkboxes are
        /// off.
        /// </summary>
        public void financeredetail()
        {
            int typeId = -1;
            string bindTable = string.Empty;
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            // Navigate 0x18 appends seven columns in order: ProductName, TypeName, OrderNo, Unit,
            // ActualPrice, Quantity, StockQty. AddFields skips any column whose FieldsName already
            // matches, and returns null throughout if the factory gave null.
            if ((long)this.NavigateId == 0x18L)
            {
                Field productNameField = Field.Create();
                productNameField.PCFieldsName = "ProductName";
                productNameField.FiledsText = "商品名称";
                productNameField.DataType = "NVARCHAR";
                productNameField.IsShow = true;
                Field typeNameField = Field.Create();
                typeNameField.PCFieldsName = "TypeName";
                typeNameField.FiledsText = "所属类别";
                typeNameField.DataType = "NVARCHAR";
                typeNameField.IsShow = true;
                Field orderNoField = Field.Create();
                orderNoField.PCFieldsName = "OrderNo";
                orderNoField.FiledsText = "订单编号";
                orderNoField.DataType = "NVARCHAR";
                orderNoField.IsShow = true;
                Field unitField = Field.Create();
                unitField.PCFieldsName = "Unit";
                unitField.FiledsText = "单位";
                unitField.DataType = "NVARCHAR";
                unitField.IsShow = true;
                Field actualPriceField = Field.Create();
                actualPriceField.PCFieldsName = "ActualPrice";
                actualPriceField.FiledsText = "实收金额";
                actualPriceField.DataType = "NVARCHAR";
                actualPriceField.IsShow = true;
                Field quantityField = Field.Create();
                quantityField.PCFieldsName = "Quantity";
                quantityField.FiledsText = "数量";
                quantityField.DataType = "INTEGER";
                quantityField.IsShow = true;
                Field stockQtyField = Field.Create();
                stockQtyField.PCFieldsName = "StockQty";
                stockQtyField.FiledsText = "库存数量";
                stockQtyField.DataType = "INTEGER";
                stockQtyField.IsShow = true;
                bindFields = this.AddFields(bindFields, productNameField);
                bindFields = this.AddFields(bindFields, typeNameField);
                bindFields = this.AddFields(bindFields, orderNoField);
                bindFields = this.AddFields(bindFields, unitField);
                bindFields = this.AddFields(bindFields, actualPriceField);
                bindFields = this.AddFields(bindFields, quantityField);
                bindFields = this.AddFields(bindFields, stockQtyField);
            }
            else if ((long)this.NavigateId == 0x19L)
            {
                Field dateTimeField = Field.Create();
                dateTimeField.PCFieldsName = "DateTime";
                dateTimeField.FiledsText = "时间";
                dateTimeField.DataType = "TIMESTAMP";
                dateTimeField.IsShow = true;
                Field orderNoField = Field.Create();
                orderNoField.PCFieldsName = "OrderNo";
                orderNoField.FiledsText = "订单编号";
                orderNoField.DataType = "NVARCHAR";
                orderNoField.IsShow = true;
                Field totalMoneyField = Field.Create();
                totalMoneyField.PCFieldsName = "TotalMoney";
                totalMoneyField.FiledsText = "订单金额";
                totalMoneyField.DataType = "FLOAT";
                totalMoneyField.IsShow = true;
                Field actualTotalMoneyField = Field.Create();
                actualTotalMoneyField.PCFieldsName = "ActualTotalMoney";
                actualTotalMoneyField.FiledsText = "实际消费总金额";
                actualTotalMoneyField.DataType = "FLOAT";
                actualTotalMoneyField.IsShow = true;
                bindFields = this.AddFields(bindFields, dateTimeField);
                bindFields = this.AddFields(bindFields, orderNoField);
                bindFields = this.AddFields(bindFields, totalMoneyField);
                bindFields = this.AddFields(bindFields, actualTotalMoneyField);
            }
            // The table is the same for every navigate id.
            bindTable = "F8_OrderDetails";
            DataField config = DataField.Create(this.Context);
            config.NavigateId = this.NavigateId;
            DataListField.BindCommand[] bindCommands = config.financeredetailCommands();
            DataListField.BindCommand[] bindToolCmd = config.financeredetailToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, true, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, true, false, true, (long)typeId, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists F8_OrderDetails. Navigate 0x1f takes its columns from FieldCustomer and every
        /// other id from FieldFactory. Condition is passed both as the filter and as
        /// protoCondition, and checkboxes and editing are on.
        /// </summary>
        public void financereport()
        {
            string bindTable = "F8_OrderDetails";
            int typeId = -1;
            Field[] bindFields = null;
            DataField config = DataField.Create(this.Context);
            config.NavigateId = this.NavigateId;
            DataListField.BindCommand[] bindCommands = null;
            DataListField.BindCommand[] bindToolCmd = null;
            if ((long)this.NavigateId == 0x1fL)
            {
                bindFields = FieldCustomer.Create(Model.financereport, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            }
            else
            {
                bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            }
            bindCommands = config.financereportCommands();
            bindToolCmd = config.financereportToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, "", (long)this.NavigateId, "", false, true, true, (long)typeId, this.Condition, this.DataType, this.Condition));
        }

        /// <summary>
        /// Lists payment or order data with paging and the total line forced on and checkboxes off.
        /// </summary>
        public void financial()
        {
            int typeId = -1;
            string bindTable = string.Empty;
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            DataField config = DataField.Create(this.Context);
            config.NavigateId = this.NavigateId;
            DataListField.BindCommand[] bindCommands = config.financialCommands();
            DataListField.BindCommand[] bindToolCmd = config.financialToolCmd();
            // Picks the table by navigate id: 0x17 reads F8_UserPayDetails; 0x18, 0x1a and 0x1b
            // read F8_Orders; any other id leaves the table name empty.
            if ((long)this.NavigateId == 0x17L)
            {
                bindTable = "F8_UserPayDetails";
            }
            else if ((long)this.NavigateId == 0x18L)
            {
                bindTable = "F8_Orders";
            }
            else if (((long)this.NavigateId == 0x1aL) || ((long)this.NavigateId == 0x1bL))
            {
                bindTable = "F8_Orders";
            }
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, true, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, true, false, true, (long)typeId, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// This method and the four below exist so that Execute can reach order through each of
        /// these Option names. order then reads Option to tell them apart.
        /// </summary>
        public void invalidorder()
        {
            this.order();
        }

        /// <summary>
        /// Behaves exactly like order; only sendorder, finishorder and invalidorder get the status
        /// drop-down.
        /// </summary>
        public void notpayorder()
        {
            this.order();
        }

        public void waitorder()
        {
            this.order();
        }

        public void sendorder()
        {
            this.order();
        }

        public void finishorder()
        {
            this.order();
        }

        /// <summary>
        /// Lists F8_Orders paged with a total line and checkboxes. For three order options it fills
        /// one row command with an order-status list. For any admin other than the site owner, it
        /// limits rows by user group.
        /// </summary>
        public void order()
        {
            string bindTable = "F8_Orders";
            int typeId = -1;
            string openedId = "";
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            bindTable = "F8_Orders";
            showTotallLine = true;
            showLineCheckbox = true;
            this.EnabledPageing = true;
            DataField config = DataField.Create(this.Context);
            config.Option = this.Option;
            DataListField.BindCommand[] bindToolCmd;
            DataListField.BindCommand[] bindCommands = config.orderCommands();
            // The status drop-down applies only to sendorder, finishorder and invalidorder. Other
            // options keep the command as DataField built it.
            if ((((this.Option == Model.sendorder) || (this.Option == Model.finishorder)) || (this.Option == Model.invalidorder)))
            {
                List<OrderStatus> orderStatus = OrderStatus.GetStatus();
                // A null or empty status list ends the call with an empty-list message, and no
                // grid is written.
                if ((orderStatus == null) || (orderStatus.Count == 0))
                {
                    this.Context.Response.Write(DataListFunction.BuildEmptyDataList(bindTable, "获取订单状态列表失败", true));
                    return;
                }
                // A placeholder status with ID -1 is inserted at index 0 before filtering. It
                // stays only if its own IsShow and Identify pass the same test as the other
                // statuses.
                OrderStatus defaultOrderStatus = OrderStatus.Create();
                defaultOrderStatus.OrderState = "状态设置";
                defaultOrderStatus.ID = -1L;
                orderStatus.Insert(0, defaultOrderStatus);
                List<IService> data = new List<IService>();
                // Only shown statuses with Identify above 2 become items. Each item is a Common
                // service with Id and OrderStatus properties, matching the value and text field
                // names set below. Example: shown statuses with Identify 1, 3 and 4 give two
                // items.
                orderStatus.ForEach(delegate(OrderStatus item)
                {
                    if (item.IsShow && item.Identify > 2)
                    {
                        IService tempService = new Common();
                        tempService.SetProperty("Id", item.ID);
                        tempService.SetProperty("OrderStatus", item.OrderState);
                        data.Add(tempService);
                    }
                });
                // orderCommands must return at least five commands; fewer throws, and Execute
                // records the error. The drop-down's handler is ChangeOrderStatus(this).
                bindCommands[4].DataSource = data;
                bindCommands[4].DataTextField = "OrderStatus";
                bindCommands[4].DataValueField = "Id";
                bindCommands[4].CommandHref = "ChangeOrderStatus(this)";
            }
            bindToolCmd = config.orderToolCmd();
            // IDs are compared as strings. For any other admin, the shared Condition gains a
            // user-group filter, joined with and when a condition already exists. Example: admin
            // ID 12 and an empty Condition give UserGroupId IN (SELECT Id FROM T_UserGroup WHERE
            // BackUGroupId is null or BackUGroupId=12).
            if (AdminUser.Ower().ID.ToString() != SitePublicValue.SiteInfo.OwnerId.ToString())
            {
                this.Condition = this.Condition + (string.IsNullOrEmpty(this.Condition) ? ("UserGroupId IN (SELECT Id FROM T_UserGroup WHERE BackUGroupId is null or BackUGroupId=" + AdminUser.Ower().ID.ToString() + ")") : (" and UserGroupId IN (SELECT Id FROM T_UserGroup WHERE BackUGroupId is null or BackUGroupId=" + AdminUser.Ower().ID.ToString() + ")"));
            }
            string title = string.Empty;
            string targetControl = string.Empty;
            // The empty openedId fills the level-field slot and title fills openedId.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId, (long)this.NavigateId, title, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, targetControl));
        }

        /// <summary>
        /// Lists F8_Banks with paging and the total line forced on, and with no checkboxes and no
        /// editing.
        /// </summary>
        public void paywayset()
        {
            int typeId = -1;
            Field[] bindFields = FieldFactory.Create(this.Option, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.paywaysetCommands();
            DataListField.BindCommand[] bindToolCmd = config.paywaysetToolCmd();
            this.Context.Response.Write(BuildGetGridView("F8_Banks", bindFields, bindCommands, bindToolCmd, this.PageSize, true, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, true, false, false, (long)typeId, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists T_OrderDetails unpaged with columns for Model.SalesAnalysisPror. It passes a Name
        /// level field, which BuildGetGridView keeps only if some column has that PCFieldsName.
        /// </summary>
        public void prolist()
        {
            this.EnabledPageing = false;
            string bindTable = "T_OrderDetails";
            Field[] bindFields = FieldFactory.Create(Model.SalesAnalysisPror, this.NavigateId).GetColumns(1, -1L, this.DataType);
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.prolistCommands();
            DataListField.BindCommand[] bindToolCmd = config.prolistToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, "Name", (long)this.NavigateId, string.Empty, false, true, true, -1L, this.Condition, this.DataType, string.Empty));
        }

        /// <summary>
        /// Lists T_Users, forcing paging on and reading the display flags from the request.
        /// </summary>
        public void users()
        {
            bool showTotallLine = Shove._Convert.StrToBool(this.Context.Request["showTotallLine"], false);
            bool showLineCheckbox = Shove._Convert.StrToBool(this.Context.Request["showLineCheckbox"], true);
            bool enabledEditField = Shove._Convert.StrToBool(this.Context.Request["enabledEditField"], true);
            int typeId = -1;
            string bindTable;
            Field[] bindFields = null;
            DataField config;
            DataListField.BindCommand[] bindCommands;
            DataListField.BindCommand[] bindToolCmd;
            string condition = this.Condition;
            string openedId2 = string.Empty;
            this.EnabledPageing = true;
            // Columns are loaded only for navigate ids 1 and 3. For any other id, bindFields stays
            // null and reaches the grid as null, which also clears the level field in
            // BuildGetGridView.
            if ((this.NavigateId == 1L) || (this.NavigateId == 3L))
            {
                bindFields = FieldFactory.Create(Model.users, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            }
            config = DataField.Create(this.Context);
            config.Option = this.Option;
            config.NavigateId = this.NavigateId;
            config.DataType = this.DataType;
            bindCommands = config.usersCommands();
            bindToolCmd = config.usersToolCmd();
            string title = string.Empty;
            string targetControl = string.Empty;
            bindTable = "T_Users";
            // The empty openedId2 fills the level-field slot and title fills openedId.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId2, (long)this.NavigateId, title, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, condition, this.DataType, targetControl));
        }

        /// <summary>
        /// Lists T_UserGroup unpaged with a Name level field. It always appends the __SubCount
        /// column, whereas type and data add it only when there is no condition.
        /// </summary>
        public void usergroups()
        {
            bool showTotallLine = Shove._Convert.StrToBool(this.Context.Request["showTotallLine"], false);
            bool showLineCheckbox = Shove._Convert.StrToBool(this.Context.Request["showLineCheckbox"], true);
            bool enabledEditField = Shove._Convert.StrToBool(this.Context.Request["enabledEditField"], true);
            int typeId = -1;
            string bindTable;
            Field[] bindFields;
            DataField config;
            DataListField.BindCommand[] bindCommands;
            DataListField.BindCommand[] bindToolCmd;
            string condition;
            string levelInField = "Name";
            bindTable = "T_UserGroup";
            condition = this.Condition;
            this.EnabledPageing = false;
            bindFields = FieldFactory.Create(Model.usergroups, this.NavigateId).GetColumns(1, (long)typeId, this.DataType);
            Field field = Field.Create();
            field.PCFieldsName = "__SubCount";
            field.FiledsText = "子类别数量";
            field.DataType = "NVARCHAR";
            field.IsShow = true;
            bindFields = this.AddFields(bindFields, field);
            config = DataField.Create(this.Context);
            config.Option = this.Option;
            config.NavigateId = this.NavigateId;
            config.DataType = this.DataType;
            bindCommands = config.usergroupsCommands();
            bindToolCmd = config.usergroupsToolCmd();
            string openedId = string.Empty;
            string targetControl = string.Empty;
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)this.NavigateId, openedId, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, condition, this.DataType, targetControl));
        }

        /// <summary>
        /// Lists T_WXUser, building the filter per navigate id on a local copy. The shared
        /// Condition is left as it was, and that unchanged value is what FieldCustomer receives.
        /// </summary>
        public void weixin()
        {
            bool showTotallLine = Shove._Convert.StrToBool(this.Context.Request["showTotallLine"], false);
            bool showLineCheckbox = Shove._Convert.StrToBool(this.Context.Request["showLineCheckbox"], true);
            bool enabledEditField = Shove._Convert.StrToBool(this.Context.Request["enabledEditField"], true);
            int typeId = -1;
            string bindTable;
            Field[] bindFields;
            DataField config;
            DataListField.BindCommand[] bindCommands;
            DataListField.BindCommand[] bindToolCmd;
            string condition;
            string openedId = string.Empty;
            bindTable = "T_WXUser";
            condition = this.Condition;
            (condition ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            openedId = "";
            // For ids -1 and -2, a non-empty condition is wrapped as a subquery, then a date range
            // from the request is added. Example: Sex=1 becomes WXUserId IN (SELECT Id FROM
            // t_wxusers WHERE Sex=1).
            if ((this.NavigateId == -1L) || (this.NavigateId == -2L))
            {
                condition = string.IsNullOrEmpty(condition) ? condition : ("WXUserId IN (SELECT Id FROM t_wxusers WHERE " + condition + ")");
                // DateTime: the messages' first and last day as "first,last" (either may be empty), the last one whole
                string[] days = (this.Context.Request["DateTime"] ?? string.Empty).Split(',');
                DateTime day;
                // Split always returns at least one element, so days[0] exists. An empty or
                // unparsable first part adds no lower bound; otherwise the bound starts at the
                // beginning of that day, written as yyyy-MM-dd.
                string startTimeCla = DateTime.TryParse(days[0], out day) ? "[DateTime]>='" + day.ToString("yyyy-MM-dd") + "'" : string.Empty;
                // The upper bound is the last second of the second day, so that whole day matches.
                // With only an upper bound, the clause has no leading and.
                if ((days.Length > 1) && DateTime.TryParse(days[1], out day))
                {
                    startTimeCla = startTimeCla + (string.IsNullOrEmpty(startTimeCla) ? string.Empty : " and ") + "[DateTime]<='" + day.ToString("yyyy-MM-dd") + "T23:59:59'";
                }
                // The date clause is joined to the wrapped condition with and, or becomes the
                // whole condition when there was none.
                if (!string.IsNullOrEmpty(startTimeCla))
                {
                    condition = condition + (string.IsNullOrEmpty(condition) ? startTimeCla : (" and " + startTimeCla));
                }
            }
            else if (this.NavigateId == -4L)
            {
                // For -4, the Rranking request value is appended after a | separator. The grid
                // receives both parts in one string, and an absent value leaves a trailing |.
                string rranking = this.Context.Request["Rranking"];
                condition = condition + "|" + rranking;
            }
            else if (this.NavigateId == -15L)
            {
                // For -15, Id from the request (fallback -1 passed to StrToInt) keeps Status=1
                // rows whose Id is listed in T_WXTDimAttention for that TDimId. Example: Id 8
                // gives Status=1 AND Id IN (SELECT WXUserId FROM T_WXTDimAttention WHERE
                // TDimId=8).
                int tdimId = Shove._Convert.StrToInt(this.Context.Request["Id"], -1);
                string attentionCondition = "Status=1 AND Id IN (SELECT WXUserId FROM T_WXTDimAttention WHERE TDimId=" + tdimId + ")";
                condition = condition + (string.IsNullOrEmpty(condition) ? attentionCondition : (" AND " + attentionCondition));
            }
            // The columns are looked up with the original Condition, not the rewritten local
            // condition.
            bindFields = FieldCustomer.Create(Model.weixin, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            config = DataField.Create(this.Context);
            config.Option = this.Option;
            config.NavigateId = this.NavigateId;
            config.DataType = this.DataType;
            bindCommands = config.weixinCommands();
            bindToolCmd = config.weixinToolCmd();
            string title = string.Empty;
            string targetControl = string.Empty;
            // The empty openedId fills the level-field slot, and the rewritten local condition is
            // the filter.
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, openedId, (long)this.NavigateId, title, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, condition, this.DataType, targetControl));
        }

        /// <summary>
        /// Lists the VT_WXUsers view. It sets Option to Model.weixin and uses the fixed navigate id
        /// -15 for both columns and grid, whatever NavigateId is.
        /// </summary>
        public void weixinuser()
        {
            string bindTable = "VT_WXUsers";
            this.Option = Model.weixin;
            int typeId = -1;
            int navigateId = -15;
            string protoCondition = this.Condition;
            string levelInField = "Name";
            bool showTotallLine = false;
            bool showLineCheckbox = false;
            bool enabledEditField = true;
            Field[] bindFields = FieldCustomer.Create(this.Option, this.DataType, (long)navigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.weixinuserCommands();
            DataListField.BindCommand[] bindToolCmd = config.weixinuserToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)navigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)typeId, this.Condition, this.DataType, protoCondition));
        }

        /// <summary>
        /// Lists T_EimsToHtml paged, with checkboxes but no editing and no total line.
        /// </summary>
        public void seohtml()
        {
            this.EnabledPageing = true;
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.seohtmlCommands();
            DataListField.BindCommand[] bindToolCmd = config.seohtmlToolCmd();
            Field[] bindFields = FieldFactory.Create(Model.seohtml, this.NavigateId).GetColumns(1, -1L, this.DataType);
            this.Context.Response.Write(BuildGetGridView("T_EimsToHtml", bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, string.Empty, (long)this.NavigateId, string.Empty, false, true, false, -1L, this.Condition, this.DataType, ""));
        }

        /// <summary>
        /// Lists the VF8_Orders view for Model.UserOrderDetail, which it also stores in Option. The
        /// columns use the NavigateId and DataType properties, while the grid gets the fixed
        /// navigate id 0x13 and DeviceDataType.data_Nemu.
        /// </summary>
        public void usershoppingdetail()
        {
            string bindTable = "VF8_Orders";
            int length = -1;
            int navigateId = 0x13;
            DeviceDataType dataType = DeviceDataType.data_Nemu;
            this.Option = Model.UserOrderDetail;
            string condition = this.Condition;
            string levelInField = "Name";
            bool showTotallLine = false;
            bool showLineCheckbox = true;
            bool enabledEditField = true;
            Field[] bindFields = FieldFactory.Create(Model.UserOrderDetail, this.NavigateId).GetColumns(1, (long)length, this.DataType);
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.usershoppingdetailCommands();
            DataListField.BindCommand[] bindToolCmd = config.usershoppingdetailToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)navigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)length, this.Condition, dataType, condition));
        }

        /// <summary>
        /// Lists F8_UserIntegral read-only, with no checkboxes and no editing. The grid gets
        /// navigate id -1, while the columns use the NavigateId property.
        /// </summary>
        public void userintegral()
        {
            string bindTable = "F8_UserIntegral";
            int length = -1;
            int navigateId = -1;
            string condition = this.Condition;
            string levelInField = "Name";
            bool showTotallLine = false;
            bool showLineCheckbox = false;
            bool enabledEditField = false;
            Field[] bindFields = FieldCustomer.Create(Model.userintegral, this.DataType, (long)this.NavigateId, this.Condition).Execute();
            DataField config = DataField.Create(this.Context);
            DataListField.BindCommand[] bindCommands = config.userintegralCommands();
            DataListField.BindCommand[] bindToolCmd = config.userintegralToolCmd();
            this.Context.Response.Write(BuildGetGridView(bindTable, bindFields, bindCommands, bindToolCmd, this.PageSize, this.EnabledPageing, this.PageIndex, this.Option, levelInField, (long)navigateId, string.Empty, showTotallLine, showLineCheckbox, enabledEditField, (long)length, this.Condition, this.DataType, condition));
        }

        public void advisory()
        {
        }
    }
}
