/*
 * Builds and saves the admin edit form for one record, chosen by the option, nId, op, typeId, Id
 * and dataType query values: a navigation's type or content, a customer record or a member.
 * Page_Load calls CreatePage on every request. CreatePage loads the field definitions, loads the
 * stored record when op is 1, and renders one two-cell table row per editable field into
 * E_PlaceHolder through EIMS3_UniversalPage.judgeControl. The save buttons call Save, which runs
 * after that rebuild. Save reads each row's control back and writes the values per device through
 * SetValue. It then checks static page names and show flags, inserts or updates the record, queues
 * WeChat syncs, refreshes caches and reports to the parent window. CreatePage also sets fields
 * that Save reads later in the same request: tablefields, typeOpenService, isPush and
 * isEditIsShowField.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;
using NavigateType = SolteVex.Site.Business.SitePublicEnum.NavigateDataType;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;
using Shove;

public partial class ContentEdit : AdminBasePage
{
    /// <summary>
    /// Field definitions for the current form. CreatePage fills them, and SetValue reads them again
    /// to map posted column names back to their definitions. SetElementValue loads them itself when
    /// they are still null.
    /// </summary>
    SolteVex.Site.Business.Navigate.Field.Field[] tablefields;
    string oldParentIdList = string.Empty;
    bool isEditProperty = false;          //是否是编辑属性
    /// <summary>
    /// Holds the stored IsPush value, read while the form is built and before any posted values are
    /// applied, so that Save can tell whether the flag has just been switched on.
    /// </summary>
    bool isPush = false;                  //是否已推送
    /// <summary>
    /// Open-service settings for this navigation and type. CreatePage sets them before
    /// EnabledCheckIsShow reads IsOpenContentCheck from them, and Save relies on the value set
    /// during the same request's Page_Load.
    /// </summary>
    SolteVex.Site.Business.SitePublicStruct.CloudControlService typeOpenService;
    /// <summary>
    /// Set when the isshow row is rendered. SaveIsShowField uses it to tell whether IsShow came
    /// from the form or should default to true.
    /// </summary>
    bool isEditIsShowField = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The form is rebuilt on every request, postbacks included, because its field controls are
        // created in code. Save can only read the posted values after this rebuild has recreated
        // those controls.
        InitPageControl();
    }

    //初始化页面控件
    private void InitPageControl()
    {
        string title = string.Empty;

        if (Request["title"] != null)
        {
            title = Request["title"].ToString();
        }

        this.Page.Header.Title = title;
        CreatePage();
    }

    //创建页面所有控件
    private void CreatePage()
    {
        Model option;
        int nId = -1;
        int typeId = -1;
        long id = -1;
        int naviDataTypeId = -1;
        bool isAdd = true;
        string iidCokie = string.Empty;

        // A missing or non-numeric dataType falls back to PC数据, so the form edits the PC copy
        // unless another device is requested.
        DeviceDataType dataType = (DeviceDataType)Shove._Convert.StrToInt(this.Page.Request["dataType"], (int)DeviceDataType.PC数据);
        int i = 0;

        SolteVex.Site.Service.Base.IService iData = null;
        SolteVex.Site.Business.Navigate.Base.IService typeNIdInfo = null;

        if (Request["option"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数option");
            return;
        }
        if (Request["nId"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数nId");
            return;
        }
        // op selects the mode: 1 edits the record given by id and 2 adds a new one. Any other
        // value only raises an alert and leaves isAdd true.
        int _option = Shove._Convert.StrToInt(Request["op"], -1);
        if (_option == 1)
        {
            if (Request["id"] == null)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数id");
            }
            isAdd = false;
        }
        else if (_option == 2)
        {
            isAdd = true;
        }
        else
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数op或无效的参数op");
        }

        // Each value is parsed with -1 as the fallback passed to StrToInt.
        option = (Model)Shove._Convert.StrToInt(Request["option"], -1);
        nId = Shove._Convert.StrToInt(Request["nId"], -1);
        typeId = Shove._Convert.StrToInt(Request["typeId"], -1);
        id = Shove._Convert.StrToInt(Request["Id"], -1);
        SolteVex.Site.Business.Navigate.Public.Navigate na = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
        // For members, this hides both save buttons when the current admin lacks the member
        // management rule.
        SetPowers(option);

        // The comment block is kept only for content, and further down only for Article and
        // Product navigations.
        if (option != Model.content)
        {
            comment.InnerHtml = string.Empty;
        }

        // For types, the navigation object itself serves as the type information passed to
        // GetEditFields, which casts it back to Navigate.
        if (option == Model.type)
        {
            na = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
            naviDataTypeId = na.DataTypeId;
            long naTableId = na.TypeTableId;
            tablefields = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(option, nId)
                .GetColumns(2, typeId, dataType);
            typeNIdInfo = na;
        }
        else if (option == Model.content)
        {
            na = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
            naviDataTypeId = na.DataTypeId;
            long naTableId = na.ContentTableId;
            long naType2 = na.TypeTableId;
            tablefields = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(option, nId)
                .GetColumns(2, typeId, dataType);
            // For content, the type record named by typeId supplies the per-device flags that
            // GetEditFields combines with the content's own flags.
            typeNIdInfo = na.CreateType(typeId);

            if (na.DataTypeId != (int)NavigateType.Article && na.DataTypeId != (int)NavigateType.Product)
            {
                comment.InnerHtml = string.Empty;
            }

            // Property editing is switched on only for a product whose type has sale property ids,
            // edited as PC or mobile data, and only when the field list contains an EditProperty
            // field. The loop below then drops the quantity, code, price and related image rows.
            if (na.DataTypeId == (int)NavigateType.Product && !string.IsNullOrEmpty(((SolteVex.Site.Service.ProductType)typeNIdInfo).SalePropertyIDS)
                && (dataType == DeviceDataType.PC数据 || dataType == DeviceDataType.手机数据))
            {
                foreach (SolteVex.Site.Business.Navigate.Field.Field item in tablefields)
                {
                    if (item.PCFieldsName == "EditProperty")
                    {
                        isEditProperty = true;
                        break;
                    }
                }
            }
        }
        else if (option == Model.data)
        {
            // Customer fields come from FieldCustomer with an empty iidCokie rather than from
            // FieldFactory.
            tablefields = SolteVex.Site.Business.Navigate.Field.FieldCustomer.Create(option, dataType, nId, iidCokie).Execute();
        }
        else if (option == Model.users)
        {
            // Personal members use FieldFactory, while organisations and suppliers use
            // FieldCustomer. Any other nId leaves tablefields null, which stops the page below.
            if (nId == (int)MemberType.Personal)
            {
                tablefields = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(option, nId)
                    .GetColumns(2, typeId, dataType);
            }
            else if (nId == (int)MemberType.Org || nId == (int)MemberType.Supplier)
            {
                tablefields = SolteVex.Site.Business.Navigate.Field.FieldCustomer.Create(option, dataType, nId, iidCokie).Execute();
            }
        }

        // The extra stylesheet is linked only for content of the 咨询 data type.
        if (option == Model.content && na.DataTypeId == (int)NavigateType.咨询)
        {
            HtmlLink habh = new HtmlLink();
            habh.Attributes.Add("type", "text/css");
            habh.Attributes.Add("rel", "stylesheet");
            habh.Attributes.Add("href", "../Style/AdvisoryStyle.css");
            this.Page.Header.Controls.Add(habh);
        }
        
        // With no field definitions there is nothing to render. E_PlaceHolder stays empty, which
        // also makes Save return at once.
        if (tablefields == null || tablefields.Length == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "当前栏目没有配置可用的编辑列表，请启用编辑的字段");
            return;
        }
        // New records hide the advanced equal checkbox. Existing records hide the
        // save-and-continue button and load the stored record.
        if (isAdd)
        {
            advanceEqual.Visible = false;
        }
        else
        {
            contiuneBtn.Visible = false;
            if(option == Model.content)
            {
                iData = na.CreateContent(id);
            }
            else if(option == Model.type)
            {
                iData = na.CreateType(id);
            }
            else if (option == Model.users)
            {
                iData = SolteVex.Site.Service.User.Create(id);
            }

            // When no stored record is found, the page ends here without any rows, so the form
            // stays empty.
            if (iData == null || iData.ID < 0)
            {
                return;
            }

            // AdvanceEdit may hide the advanced checkbox again when the record is on fewer than
            // two devices.
            AdvanceEdit(option, iData);
        }

        if (!isAdd)
        {
            if (option == Model.content)
            {
                // EquelData receives the four device flags in PC, mobile, WeChat, App order, plus
                // the record's TypeId on each device, so it can show the cross-device binding and
                // save it later.
                IDataContent idat = (IDataContent)iData;
                EquelData.BindValue = new string[] { idat.IsPc.ToString(), idat.IsMobile.ToString(), idat.IsWeixin.ToString(), idat.IsApp.ToString() };
                EquelData.PCTypeId = idat.GetPropertyToInteger(DeviceDataType.PC数据, "TypeId");
                EquelData.MobileTypeId = idat.GetPropertyToInteger(DeviceDataType.手机数据, "TypeId");
                EquelData.WeixinTypeId = idat.GetPropertyToInteger(DeviceDataType.微信数据, "TypeId");
                EquelData.AppTypeId = idat.GetPropertyToInteger(DeviceDataType.App, "TypeId");
            }
            else if(option == Model.type)
            {
                // Types pass only the four device flags; they have no per-device TypeId.
                IDataType idat = (IDataType)iData;
                EquelData.BindValue = new string[] { idat.IsPc.ToString(), idat.IsMobile.ToString(), idat.IsWeixin.ToString(), idat.IsApp.ToString() };
            }
        }

        // This must be set before EnabledCheckIsShow runs, because that method reads
        // IsOpenContentCheck from it for content.
        typeOpenService = SolteVex.Ajax.Admin.DataListFunction.GetTypeOpenService(nId, typeId);
        // Computed once for the whole loop; it decides whether the isshow row is rendered.
        bool canAddShowLine = EnabledCheckIsShow(option, nId, dataType, isAdd, iData);
        string fieldName = string.Empty;
        EIMS3_UniversalPage uptage = new EIMS3_UniversalPage(this.Page);  

        // The table is the first child of E_PlaceHolder. Save and SetElementValue read it back as
        // Controls[0] and take each row's input from the first control of its second cell.
        HtmlTable htmltable = new HtmlTable();
        htmltable.CellSpacing = 10;
        htmltable.CellPadding = 0;
        E_PlaceHolder.Controls.Add(htmltable);
        // i counts every field that reaches judgeControl and is passed to it as the control index.
        // It also counts fields whose control turns out not to render.
        foreach (SolteVex.Site.Business.Navigate.Field.Field field in tablefields)
        {
            fieldName = field.PCFieldsName.ToLower();
            if (FilterEditField(fieldName)) continue;

            // Names are wrapped in commas before the lookup, so that, for example, price matches
            // only ,price, and not the longer ,memberprice,.
            if (isEditProperty && ",quantity,productcode,memberprice,marketprice,price,relatedimages,".Contains("," + fieldName + ","))
            {
                continue;
            }
            else if (fieldName == "editproperty")
            {
                // The EditProperty row appears only in property mode. Like the other names handled
                // in this chain, it skips the IsShow test at the end.
                if (!isEditProperty) continue;
            }
            else if (fieldName == "productproperty")
            {
            }
            else if (fieldName == "isshow")
            {
                // The isshow row needs permission from EnabledCheckIsShow. Rendering it tells
                // SaveIsShowField to take IsShow from the posted value.
                if (!canAddShowLine) continue;
                isEditIsShowField = true;
            }
            else if (fieldName == "ispush")
            {
                // On edit, this records the stored push flag before posted values are applied;
                // Save compares it with the new value.
                if (!isAdd && iData.ID > 0)
                {
                    isPush = iData.GetPropertyToBool("ispush");
                }
            }
            else if (fieldName == "parentid")
            {
                // On add with an id, the parentid row is left out; for types, Save then uses that
                // id as ParentId. The row is also never shown for WeChat data.
                if (isAdd && id > 0) continue;
                if (dataType == DeviceDataType.微信数据) continue;
            }
            else if (!field.IsShow)
            {
                // Any field not named above is rendered only when its definition marks it visible.
                continue;
            }

            HtmlTableRow trr = new HtmlTableRow();
            HtmlTableCell cella = new HtmlTableCell();
            cella.Attributes.Add("class", "tableLeft");
            trr.Cells.Add(cella);
            
            HtmlTableCell cellb = new HtmlTableCell();
            cellb.Attributes.Add("class", "tableRight");

            try
            {
                // A field without an edit type stops the whole loop, so neither it nor any later
                // field gets a row.
                if (string.IsNullOrEmpty(field.EditType))
                {
                    EIMS3_BPublicFunction.Alert(this.Page, "字段 " + field.FieldsName + " 的编辑类型为空,请为其添加编辑类型");
                    break;
                }

                string editType = field.EditType;
                string[] fieldNames = null;
                string[] dataValue = null;
                string defaultValue = field.ColumnInitValue;
                bool isReadonly = field.IsReadonly;
                int columnLenth = field.Length;
                bool isMust = field.IsMust;

                // GetEditFields supplies the control names and current values, one entry per
                // device column. It fails only when editing without a loaded record.
                if (!GetEditFields(option, dataType, !isAdd, na.DataTypeId, field, iData, typeNIdInfo, out dataValue, out fieldNames))
                {
                    EIMS3_BPublicFunction.Alert(this.Page, "初始化数据失败");
                    break;
                }

                //判断控件
                bool hasControl = uptage.judgeControl(naviDataTypeId, option, cellb,
                                                     editType, isAdd, dataValue, fieldNames,
                                                     defaultValue, columnLenth, isReadonly, isMust, i, field.PromptText);

                // A row is added only when judgeControl created a control. The label cell then
                // gets a red asterisk for required fields.
                if (hasControl)
                {
                    if (field.IsMust)
                    {
                        cella.InnerHtml = "<span class='must' style=\"color:red;\">*</span>" + field.FiledsText;
                    }
                    else
                    {
                        cella.InnerHtml = field.FiledsText;
                    }

                    trr.Cells.Add(cellb);
                    htmltable.Rows.Add(trr);
                }
                i++;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported, and the loop stops, leaving only the rows
                // built so far.
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                SolteVex.Site.Business.SitePublicFunction.SysError(ex);
                break;
            }
        }
    }

    //保存
    private void Save(bool isContiune,bool isEditSync)
    {
        // Save re-reads the same query values that CreatePage used. isAdd becomes false only when
        // op is exactly the string 1.
        bool isAdd = true;

        if (Request["option"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数option");
            return;
        }
        if (Request["nId"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数nId");
            return;
        }
        if (Request["op"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "没有请求参数op");
        }
        else
        {
            if (Request["op"] == "1")
            {
                isAdd = false;
            }
            else if (Request["op"] == "2")
            {
                isAdd = true;
            }
        }

        long tableId = -1;
        SolteVex.Site.Service.Base.IService iData = null;

        Model option = (Model)Shove._Convert.StrToInt(Request["option"], -1);       //模型ID
        int naId = Shove._Convert.StrToInt(Request["nId"].ToString(), -1);                              //栏目ID
        int typeId = Shove._Convert.StrToInt(Request["typeId"], -1);                                    //TypeID
        long lineId = Request["Id"] == null ? -1 : Shove._Convert.StrToInt(Request["Id"].ToString(), -1);              //ContentID or TypeID
        DeviceDataType dataType = (DeviceDataType)Shove._Convert.StrToInt(this.Page.Request["dataType"], (int)DeviceDataType.PC数据);
        SolteVex.Site.Business.Navigate.Public.Navigate naObj = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
        long userGroupId = -1;
        int naTypeId = -1;
        int op = Shove._Convert.StrToInt(HttpContext.Current.Request["FieldDiffTag"], 5);
        SolteVex.Site.Business.SitePublicEnum.TableType tableType = SolteVex.Site.Business.SitePublicEnum.TableType.Content;
        string eroMsg = string.Empty;
        SolteVex.Site.Service.User memberInfo;

        //构造存储类
        if (option == Model.type)
        {
            // For types and content, a fresh record object is created on add and the stored one is
            // loaded on edit. The form values are written onto it afterwards.
            naObj = SolteVex.Site.Business.Navigate.Public.Navigate.Create(naId);
            naTypeId = naObj.DataTypeId;
            tableId = naObj.TypeTableId;
            tableType = SolteVex.Site.Business.SitePublicEnum.TableType.Type;
            if (isAdd)
            {
                iData = naObj.CreateType();
            }
            else
            {
                iData = naObj.CreateType(lineId);
            }
        }
        else if (option == Model.content)
        {
            naObj = SolteVex.Site.Business.Navigate.Public.Navigate.Create(naId);
            naTypeId = naObj.DataTypeId;
            tableId = naObj.ContentTableId;
            if (isAdd)
            {
                iData = naObj.CreateContent();
            }
            else
            {
                iData = naObj.CreateContent(lineId);
            }
        }
        else if (option == Model.data)
        {
            // Customer data is keyed to the Customer table and uses TableType 未指定 when
            // AfterSaveData runs.
            tableId = (long)DbTables.Customer;
            tableType = SolteVex.Site.Business.SitePublicEnum.TableType.未指定;
            iData = SolteVex.Site.Business.Navigate.Public.Navigate.Create(lineId);
        }
        else if (option == Model.users)
        {
            if (naId == (int)MemberType.Personal)
            {
                tableId = (long)DbTables.User;
                memberInfo = SolteVex.Site.Service.User.Create(lineId);
                // userGroupId keeps the member's group as loaded, before any form values are
                // applied, so the update below can tell whether the admin changed it.
                userGroupId = memberInfo.GroupId;
                iData = memberInfo;
            }
            else if (naId == (int)MemberType.Org || naId == (int)MemberType.Supplier)   //企业单位类型
            {
                // Organisation and supplier members get only a table id here and no record object.
                tableId = (long)DbTables.UserOrg;
            }
        }

        // An empty placeholder means CreatePage stopped before building the table, so there is
        // nothing to read.
        if (!E_PlaceHolder.HasControls())
        {
            return;
        }

        // The device flags come from EquelData in PC, mobile, WeChat, App order. They decide which
        // device copies SetValue writes.
        bool isPc = Shove._Convert.StrToBool(EquelData.BindValue[0], false);
        bool isMobile = Shove._Convert.StrToBool(EquelData.BindValue[1], false);
        bool isWeixin = Shove._Convert.StrToBool(EquelData.BindValue[2], false);
        bool isApp = Shove._Convert.StrToBool(EquelData.BindValue[3], false);

        HtmlTable htmltable = (HtmlTable)E_PlaceHolder.Controls[0];     //取出控件
        EIMS3_UniversalPage uptage = new EIMS3_UniversalPage(this.Page); 
        // Rows are read in table order; CreatePage put exactly one input control in the second
        // cell of each row.
        for (int k = 0; k < htmltable.Rows.Count; k++)
        {

            int result = 0;
            Control ctrl = htmltable.Rows[k].Cells[1].Controls[0];      //直接取出控件取值方式，减少耦合性,在Jquery控件中做的处理.
            string[] fields = new string[] { string.Empty };
            object[] values = new object[] { string.Empty };

            // GetControlBindData returns -1 on an error and -2 when a required input is empty.
            // Otherwise fields and values hold one entry per device column of that control.
            result = uptage.GetControlBindData(ctrl, out fields, out values);

            if (result == -1)   //出现异常
            {
                return;
            }
            else if (result == -2)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "请检查您的输入，打 '*'号的为必填项");
                return;
            }
            // Rows with no name, and AliaName rows, are skipped. For products, AliaName is filled
            // from Name inside SetValue instead.
            if (FilterSaveField(fields)) continue;

            // A member password shorter than six characters stops the save: 12345 is rejected and
            // 123456 passes.
            if (option == Model.users && fields[0].ToLower() == "password")
            {
                if (values[0].ToString().Length < 6)
                {
                    EIMS3_BPublicFunction.Alert(this.Page, "密码长度不能少于六位数");
                    return;
                }
            }

            SetValue(option, dataType, naTypeId, isPc, isMobile, isWeixin, isApp, iData, fields, values);
        }

        // EquelData saves its own state only while visible. If that fails, the save stops before
        // the record is stored.
        if (EquelData.Visible && !EquelData.Save())
        {
            return;
        }

        // CanSave applies only to WeChat types; it rejects names that are too long.
        if (!CanSave(option, dataType, iData))
        {
            return;
        }

        //判断显示规则、更新静态页、添加属性字段(类别和主表)
        if (option == Model.content || option == Model.type)
        {
            string htmlFileName = string.Empty;

            // SaveHTMLField runs before the insert or update, so a duplicate static name can stop
            // the save. On success it has already written the final HtmlFileName onto the record.
            if (!SaveHTMLField(option, naId, naObj.DataTypeId, lineId, isAdd, tableId, iData, out htmlFileName, out eroMsg))
            {
                EIMS3_BPublicFunction.Alert(this.Page, eroMsg);
                return;
            }

            int length = EquelData.BindValue.Length;

            // Each EquelData bind field is set to true or false from its matching bind value,
            // overwriting whatever the form rows wrote for those flags. This has to come before
            // SaveIsShowField, whose doc requires the device flags to be set first.
            for (int i = 0; i < EquelData.BindValue.Length; i++)
            {
                if (Shove._Convert.StrToBool(EquelData.BindValue[i], false))
                {
                    ((DataHelper.IData)iData).SetProperty(EquelData.BindField[i], true);
                }
                else
                {
                    ((DataHelper.IData)iData).SetProperty(EquelData.BindField[i], false);
                }
            }

            //判断'添加显示'的权限及相应字段赋值
            if (!SaveIsShowField(option, naId, dataType, isPc, isMobile, isWeixin, isApp, isAdd, iData))
            {
                EIMS3_BPublicFunction.Alert(this.Page, "添加显示字段失败");
                return;
            }

            // For content, each other device that EquelData.IsOverDevice marks gets its TypeId
            // from EquelData, so the record sits in the chosen type on that device. Indexes 1 to 4
            // pair with PC, mobile, WeChat and App.
            if (option == Model.content)
            {
                if (dataType != DeviceDataType.PC数据 && EquelData.IsOverDevice(1))
                {
                    ((IDataContent)iData).SetProperty(DeviceDataType.PC数据, "TypeId", EquelData.PCTypeId);
                }
                if (dataType != DeviceDataType.手机数据 && EquelData.IsOverDevice(2))
                {
                    ((IDataContent)iData).SetProperty(DeviceDataType.手机数据, "TypeId", EquelData.MobileTypeId);
                }
                if (dataType != DeviceDataType.微信数据 && EquelData.IsOverDevice(3))
                {
                    ((IDataContent)iData).SetProperty(DeviceDataType.微信数据, "TypeId", EquelData.WeixinTypeId);
                }
                if (dataType != DeviceDataType.App && EquelData.IsOverDevice(4))
                {
                    ((IDataContent)iData).SetProperty(DeviceDataType.App, "TypeId", EquelData.AppTypeId);
                }
            }
        }

        if (isAdd)  //插入
        {
            if (option == Model.type)
            {
                // NavigateId never has a form row (and SetValue skips it where it is read-only), so a new type gets it here.
                ((SolteVex.Site.Business.Navigate.Base.DataType)iData).NavigateId = naId;
                // A new type whose ParentId is below 1 takes lineId as its parent. On add, lineId
                // is the Id from the query, or -1 when Id is absent.
                if (((IDataType)iData).GetPropertyToInteger(dataType, "ParentId") < 1)
                {
                    SetValue(option, dataType, naTypeId, isPc, isMobile, isWeixin, isApp, iData, new string[] { "ParentId" }, new object[] { lineId });
                }

                // Add returns the stored record, which replaces iData. A null result or an ID of
                // zero or less is treated below as failure, with eroMsg as the reason.
                iData = naObj.TypeCollection.Add((IDataType)iData, out eroMsg);
            }
            else if (option == Model.content)
            {
                IDataContent p = (IDataContent)iData;

                // After the insert, the cross-device TypeIds are written again on p. They are
                // saved by a second Update only when at least one device applied.
                iData = naObj.ContentCollection.Add(p, out eroMsg);
                if (p != null && p.ID > 0)
                {
                    bool finded = false;
                    if (dataType != SolteVex.Site.Business.SitePublicEnum.DeviceDataType.PC数据 && EquelData.IsOverDevice(1))
                    {
                        p.SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.PC数据, "TypeId", (object)EquelData.PCTypeId);
                        finded = true;
                    }
                    if (dataType != SolteVex.Site.Business.SitePublicEnum.DeviceDataType.手机数据 && EquelData.IsOverDevice(2))
                    {
                        p.SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.手机数据, "TypeId", (object)EquelData.MobileTypeId);
                        finded = true;
                    }
                    if (dataType != SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据 && EquelData.IsOverDevice(3))
                    {
                        p.SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据, "TypeId", (object)EquelData.WeixinTypeId);
                        finded = true;
                    }
                    if (dataType != SolteVex.Site.Business.SitePublicEnum.DeviceDataType.App && EquelData.IsOverDevice(4))
                    {
                        p.SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.App, "TypeId", (object)EquelData.AppTypeId);
                        finded = true;
                    }
                    if (finded && !p.Update(out eroMsg))
                    {
                        SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因：更新设备数据类别失败");
                        return;
                    }
                }
            }
            else if (option == Model.users)
            {
                iData = SolteVex.Site.Service.UserCollection.Create().Add((SolteVex.Site.Service.User)iData, out eroMsg);
            }

            // On failure the admin sees eroMsg and the page stays on the form.
            if (iData == null || iData.ID <= 0)
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因：" + eroMsg);
                return;
            }
            else
            {
                // lineId now holds the new ID, so AfterSaveData and EquelData.AfterSave attach
                // their extra data to the inserted row.
                lineId = iData.ID;

                if (!uptage.AfterSaveData(E_PlaceHolder, naId, (int)dataType, tableType, lineId, out eroMsg) || (EquelData.Visible && !EquelData.AfterSave(naId, (int)dataType, tableType, lineId, out eroMsg)))
                {
                    SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因:" + eroMsg);
                    return;
                }
            }
        }
        else        //修改
        {
            switch (option)
            {
                case Model.users:
                    SolteVex.Site.Service.User idata = (SolteVex.Site.Service.User)iData;
                    // AutoLevelGroup is turned off when the posted group differs from the loaded
                    // one, for example a loaded group 3 and a posted group 5.
                    if (userGroupId != idata.GroupId)
                    {
                        idata.AutoLevelGroup = false;
                    }
                    if (!idata.Update(out eroMsg))
                    {
                        SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因:" + eroMsg);
                        return;
                    }
                    break;
                case Model.type:
                    {
                        // LastDevStatus records the four device flags as a four-character string
                        // in PC, mobile, WeChat, App order. For example, PC and WeChat on with
                        // mobile and App off gives 1010.
                        string errMsg = string.Empty;

                        ((SolteVex.Site.Business.Navigate.Base.DataType)iData).LastDevStatus =
                            (iData.GetPropertyToBool("IsPc") ? "1" : "0") + (iData.GetPropertyToBool("IsMobile") ? "1" : "0") +
                            (iData.GetPropertyToBool("IsWeixin") ? "1" : "0") + (iData.GetPropertyToBool("IsApp") ? "1" : "0");

                        if (!((SolteVex.Site.Business.Navigate.Base.DataType)iData).Update(out errMsg))
                        {

                            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因:" + errMsg);
                            return;
                        }
                    }
                    break;
                case Model.content:
                    {
                        bool update = false;
                        string updateErrMsg = string.Empty;

                        IDataContent idata2 = (IDataContent)iData;

                        // Content builds the same four-character device string from its own flags.
                        idata2.LastDevStatus =
                            (idata2.IsPc ? "1" : "0") + (idata2.IsMobile ? "1" : "0") +
                            (idata2.IsWeixin ? "1" : "0") + (idata2.IsApp ? "1" : "0");

                        if (!idata2.Update(out updateErrMsg))
                        {

                            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因:" + updateErrMsg);
                            return;
                        }

                        // For products, the product master's name follows the product name and is
                        // saved separately; a failure there stops the save.
                        if (naObj.DataTypeId == (int)NavigateType.Product)
                        {
                            SolteVex.Site.Service.Product product = (SolteVex.Site.Service.Product)idata2;
                            SolteVex.Site.Service.ProductMaster productMaster = product.Master;
                            productMaster.MasterName = product.Name;
                            if (!productMaster.Update(out updateErrMsg))
                            {
                                SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因:" + updateErrMsg);
                                return;
                            }
                        }

                        // The cross-device TypeIds are applied after the first Update and saved
                        // with a second one only when at least one device changed.
                        if (dataType != DeviceDataType.PC数据 && EquelData.IsOverDevice(1))
                        {
                            idata2.SetProperty(DeviceDataType.PC数据, "TypeId", (object)EquelData.PCTypeId);
                            update = true;
                        }
                        if (dataType != DeviceDataType.手机数据 && EquelData.IsOverDevice(2))
                        {
                            idata2.SetProperty(DeviceDataType.手机数据, "TypeId", (object)EquelData.MobileTypeId);
                            update = true;
                        }
                        if (dataType != DeviceDataType.微信数据 && EquelData.IsOverDevice(3))
                        {
                            idata2.SetProperty(DeviceDataType.微信数据, "TypeId", (object)EquelData.WeixinTypeId);
                            update = true;
                        }
                        if (dataType != DeviceDataType.App && EquelData.IsOverDevice(4))
                        {
                            idata2.SetProperty(DeviceDataType.App, "TypeId", (object)EquelData.AppTypeId);
                            update = true;
                        }
                        if (update && !idata2.Update(out updateErrMsg))
                        {
                            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因：更新设备数据类别失败");
                            return;
                        }
                    }
                    break;
            }

            // Members have no AfterSaveData step. Types and content run it, and
            // EquelData.AfterSave when visible, against the existing lineId.
            if (option != Model.users)
            {
                if (!uptage.AfterSaveData(E_PlaceHolder, naId, (int)dataType, tableType, lineId, out eroMsg) || (EquelData.Visible && !EquelData.AfterSave(naId, (int)dataType, tableType, lineId, out eroMsg)))
                {
                    SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "保存失败,原因:" + eroMsg);
                    return;
                }

                // A non-empty UpdateHTML value on content triggers DoHtmlUpDate for this
                // navigation, type and line.
                if (option == Model.content && !string.IsNullOrEmpty(iData.GetPropertyToString("UpdateHTML")))
                    EIMS3_BPublicFunction.DoHtmlUpDate(naId, typeId, lineId);
            }
        }

        if (naObj != null)
        {
            // Both helpers act only on WeChat data in Article and Product navigations: types queue
            // a menu sync and content queues a media upload.
            SyncWeixinMenu(option, (int)dataType, naObj.DataTypeId);
            SyncWeixinMediaThread(option, (int)dataType, naObj.DataTypeId, lineId);
        }

        if (option == Model.type)
        {
            // Changing a type refreshes both the type and content caches; content changes refresh
            // only the content cache.
            CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Type);
            CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Content);
        }
        else if (option == Model.content)
        {
            CachePage.Refresh(SolteVex.Site.Business.SitePublicEnum.TableType.Content);
            if (dataType == DeviceDataType.App)
            {
                //修改的话要判断原来的状态，如果已经推送了，则不再推送
                bool ispush = ((IDataContent)iData).GetPropertyToBool("IsPush");
                // A push is queued only when IsPush is true now and was not true when the form was
                // built. Re-saving a record that was already pushed therefore queues nothing new.
                if (ispush && ispush != isPush)
                {
                    if (naObj.DataTypeId == (int)NavigateType.Article || naObj.DataTypeId == (int)NavigateType.Product)
                    {
                        if (!PushMessage(naObj, (IDataContent)iData))
                        {
                            EIMS3_BPublicFunction.Alert(this.Page, "添加推送任务失败");
                            return;
                        }
                    }
                }
            }
        }

        //判断是否引用为动态页(只有内容和类别才可能为动态页)
        if (option == Model.type || option == Model.content)
        {
            //更新静态文件
            if (naObj.IsAspxToHtml)
            {
                // Navigations that turn aspx pages into static HTML have their static output reset
                // after a type or content save.
                EIMS3_BPublicFunction.ResetNaviAspxTohtml(naId.ToString());
            }
        }

        // Save-and-continue reloads the same URL for adds, which gives an empty form with the same
        // query values. Edits simply stay on the page.
        if (isContiune)
        {
            if (isAdd)
            {
                this.Page.Response.Redirect(this.Page.Request.Url.ToString());
            }
            return;
        }
        // The form is hidden and a script reports success to the parent window. Content calls
        // GoToHistory with the TypeId and lineId. Types call RefreshList with ParentIDList and
        // close the dialog. Every other option calls SubmitCompleted.
        this.Form.Style.Add("display", "none");
        if (option == Model.content)
        {
            this.Response.Write("<script type='text/javascript'>window.parent.GoToHistory('操作成功！'," + "true," + iData.GetPropertyToInteger("TypeId") + "," + lineId.ToString() + ")</script>");
        }
        else if (option == Model.type)
        {
            SitePublicFunction.RunScript(this.Page, "try{window.parent.RefreshList('"
                + iData.GetPropertyToString("ParentIDList") + "')}catch(err){};"
                + (isContiune ? string.Empty : "alert('保存成功');window.parent.JqueryDialog.Close();"));
        }
        else
        {
            this.Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('保存成功', 'true', 'true');</script>");
        }
    }

    //保存
    protected void okButton_Click(object sender, EventArgs e)
    {
        Save(false,false);
    }

    //保存继续
    protected void contiuneButton_Click(object sender, EventArgs e)
    {
        Save(true,false);
    }

    /// <summary>
    /// Writes one posted row onto the record. bindField and bindValue are parallel arrays with one
    /// entry per device column. The value for each enabled device is converted by the field
    /// definition and stored under the PC column name together with that device type.
    /// </summary>
    private void SetValue(Model option, DeviceDataType dataType, int naviDataTypeId, bool isPc, bool isMobile, bool isWeixin, bool isApp, SolteVex.Site.Service.Base.IService idata, string[] bindField, object[] bindValue)
    {
        // Posted names may carry a device prefix (M_, W_, App_). The prefix is cut off to get the
        // PC column name, which is used to find the field definition.
        string oldPCFieldName = bindField[0];

        // For example, M_Title and W_Title both give Title, and App_Title gives Title after four
        // characters are cut.
        if (oldPCFieldName.StartsWith("M_"))
        {
            oldPCFieldName = oldPCFieldName.Substring(2);
        }
        else if (oldPCFieldName.StartsWith("W_"))
        {
            oldPCFieldName = oldPCFieldName.Substring(2);
        }
        else if (oldPCFieldName.StartsWith("App_"))
        {
            oldPCFieldName = oldPCFieldName.Substring(4);
        }

        // Property fields are handled elsewhere and are never written here.
        if (",ProductProperty,EditProperty,".Contains("," + oldPCFieldName + ","))
        {
            return;
        }

        SolteVex.Site.Business.Navigate.Field.Field findField = null;
        // The definition is found by exact, case-sensitive PC name in tablefields. When that
        // fails, it is looked up by the record's table and the name.
        foreach (SolteVex.Site.Business.Navigate.Field.Field fff in tablefields)
        {
            if (fff.PCFieldsName == oldPCFieldName)
            {
                findField = fff;
                break;
            }
        }

        if (findField == null)
        {
            findField = SolteVex.Site.Business.Navigate.Field.Field.Create(idata.TableID, oldPCFieldName);
        }

        if (findField == null)
        {
            //这句话是冗余的
            findField = SolteVex.Site.Business.Navigate.Field.Field.Create(idata.TableID, oldPCFieldName);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("保存数据,无字段描述-->表:" + idata.TableID + ",字段名称：" + oldPCFieldName);
            return;
        }

        // Read-only fields keep their stored value whatever was posted.
        if (findField.IsReadonly)
        {
            return;
        }

        // Members have a single column, so only the first value is converted and stored.
        if (option == Model.users)
        {
            ((DataHelper.IData)idata).SetProperty(oldPCFieldName, findField.ConvertData(bindValue[0].ToString()));
            return;
        }

        bool finded1 = false;
        bool finded2 = false;
        bool finded3 = false;
        bool finded4 = false;
        string pcValue = string.Empty;
        string mValue = string.Empty;
        string wValue = string.Empty;
        string appValue = string.Empty;
        // For each device, the first posted name that equals that device's column name, ignoring
        // case, supplies the value. This happens only when the site has that device open and the
        // record is flagged for it.
        for (int i = 0; i < bindField.Length; i++)
        {
            if (!finded1 && SolteVex.Site.Business.SitePublicValue.Service.IsOpenPCSite > 0)
            {
                if (isPc && findField.PCFieldsName.Equals(bindField[i], StringComparison.OrdinalIgnoreCase))
                {
                    pcValue = bindValue[i].ToString();
                    finded1 = true;
                }
            }

            if (!finded2 && SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0)
            {
                if (isMobile && findField.MFieldsName.Equals(bindField[i], StringComparison.OrdinalIgnoreCase))
                {
                    mValue = bindValue[i].ToString();
                    finded2 = true;
                }
            }

            if (!finded3 && SolteVex.Site.Business.SitePublicValue.Service.IsOpenWeChat > 0)
            {
                if (isWeixin && findField.WFieldsName.Equals(bindField[i], StringComparison.OrdinalIgnoreCase))
                {
                    wValue = bindValue[i].ToString();
                    finded3 = true;
                }
            }

            if (!finded4 && SolteVex.Site.Business.SitePublicValue.Service.IsOpenApp > 0)
            {
                if (isApp && findField.AppFieldsName.Equals(bindField[i], StringComparison.OrdinalIgnoreCase))
                {
                    appValue = bindValue[i].ToString();
                    finded4 = true;
                }
            }
        }
        // Values are stored only for types and content; other options reaching this point write
        // nothing.
        if (finded1)
        {
            if (option == Model.type)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataType)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.PC数据, findField.PCFieldsName, findField.ConvertData(pcValue));
            }
            else if (option == Model.content)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataContent)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.PC数据, findField.PCFieldsName, findField.ConvertData(pcValue));
            }
        }

        if (finded2)
        {
            if (option == Model.type)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataType)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.手机数据, findField.PCFieldsName, findField.ConvertData(mValue));
            }
            else if (option == Model.content)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataContent)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.手机数据, findField.PCFieldsName, findField.ConvertData(mValue));
            }
        }

        if (finded3)
        {
            if (option == Model.type)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataType)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据, findField.PCFieldsName, findField.ConvertData(wValue));
            }
            else if (option == Model.content)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataContent)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据, findField.PCFieldsName, findField.ConvertData(wValue));
            }
        }

        if (finded4)
        {
            if (option == Model.type)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataType)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.App, findField.PCFieldsName, findField.ConvertData(appValue));
            }
            else if (option == Model.content)
            {
                ((SolteVex.Site.Business.Navigate.Base.DataContent)idata).SetProperty(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.App, findField.PCFieldsName, findField.ConvertData(appValue));
            }
        }

        //商品名称同时保存到别名
        if (naviDataTypeId == (int)NavigateType.Product && option == Model.content && oldPCFieldName == "Name")
        {
            // Product names are copied to AliaName by a recursive call. That call sees only the
            // name AliaName, so only a device column whose name equals it receives the value, and
            // the recursion stops because AliaName is not Name.
            SetValue(option, dataType, naviDataTypeId, isPc, isMobile, isWeixin, isApp, idata, new string[] { "AliaName" }, new object[] { bindValue[0] });
        }
    }

    /// <summary>
    /// Hides the advanced equal checkbox when the record is on fewer than two devices; for example,
    /// IsPc alone gives a count of 1. For other options the checkbox stays as CreatePage set it.
    /// </summary>
    private void AdvanceEdit(Model option, SolteVex.Site.Service.Base.IService data)
    {
        if (option != Model.type && option != Model.content)
        {
            return;
        }

        int num = 0;
        if (data.GetPropertyToBool("IsPc"))
        {
            num++;
        }
        if (data.GetPropertyToBool("IsMobile"))
        {
            num++;
        }
        if (data.GetPropertyToBool("IsWeixin"))
        {
            num++;
        }
        if (data.GetPropertyToBool("IsApp"))
        {
            num++;
        }
        if (num < 2)
        {
            this.advanceEqual.Visible = false;
        }
    }

    /// <summary>
    /// Builds the control names and current values that judgeControl needs for one field. The first
    /// entry is FieldsName, holding the value for the current dataType. One entry per other device
    /// column follows when that column's name differs from FieldsName. Returns false only when
    /// editing without a loaded record.
    /// </summary>
    private bool GetEditFields(Model option, DeviceDataType dataType, bool isEdit, int naviTypeId,
        SolteVex.Site.Business.Navigate.Field.Field field,
        SolteVex.Site.Service.Base.IService iData, SolteVex.Site.Service.Base.IService typeInfo, out string[] fields, out string[] values)
    {
        fields = new string[]{};
        values = new string[]{};
        if (isEdit)
        {
            if (iData == null || iData.ID < 1)
            {
                return false;
            }
        }

        string propertyName = field.FieldsName;

        if (option == Model.content)
        {
            IDataContent iContent = iData == null ? null : (IDataContent)iData;
            IDataType iType = (IDataType)typeInfo;

            string[] _fields = new string[4];
            string[] _values = new string[4];
            int ki = 0;
            _fields[ki] = propertyName;
            // Example: editing PC content on a site open for PC and mobile, where the record and
            // its type are both on mobile. If FieldsName equals PCFieldsName and MFieldsName
            // differs, the result has two entries, FieldsName and MFieldsName, and ki ends at 2.
            _values[ki++] = isEdit ? iContent.GetPropertyToString(dataType, field.PCFieldsName) : string.Empty;

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenPCSite > 0)
            {
                // A device column is added when the form edits that device. On edit it is also
                // added when both the type and the content are on that device; on add only the
                // current device qualifies.
                if (dataType == DeviceDataType.PC数据 || (isEdit ? iType.IsPc && iContent.IsPc : false))
                {
                    if (propertyName != field.PCFieldsName)
                    {
                        _fields[ki] = field.PCFieldsName;
                        if (isEdit)
                        {
                            _values[ki] = iContent.GetPropertyToString(DeviceDataType.PC数据, field.PCFieldsName);
                        }
                        ki++;
                    }
                }
            }

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0)
            {
                if (dataType == DeviceDataType.手机数据 || (isEdit ? iType.IsMobile && iContent.IsMobile : false))
                {
                    if (propertyName != field.MFieldsName)
                    {
                        _fields[ki] = field.MFieldsName;
                        if (isEdit)
                        {
                            _values[ki] = iContent.GetPropertyToString(DeviceDataType.手机数据, field.PCFieldsName);
                        }
                        ki++;
                    }
                }
            }

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenWeChat > 0)
            {
                // WeChat columns exist only for Article and Product navigations.
                if (naviTypeId == (int)NavigateType.Article || naviTypeId == (int)NavigateType.Product)
                {
                    if (dataType == DeviceDataType.微信数据 || (isEdit ? iType.IsWeixin && iContent.IsWeixin : false))
                    {
                        if (propertyName != field.WFieldsName)
                        {
                            _fields[ki] = field.WFieldsName;
                            if (isEdit)
                            {
                                _values[ki] = iContent.GetPropertyToString(DeviceDataType.微信数据, field.PCFieldsName);
                            }
                            ki++;
                        }
                    }
                }
            }

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenApp > 0)
            {
                if (dataType == DeviceDataType.App || (isEdit ? iType.IsApp && iContent.IsApp : false))
                {
                    if (propertyName != field.AppFieldsName)
                    {
                        _fields[ki] = field.AppFieldsName;
                        if (isEdit)
                        {
                            _values[ki] = iContent.GetPropertyToString(DeviceDataType.App, field.PCFieldsName);
                        }
                        ki++;
                    }
                }
            }

            // Only the first ki slots are copied out. On add the values stay empty apart from the
            // prefilling below.
            fields = new string[ki];
            values = new string[ki];
            Array.Copy(_fields, 0, fields, 0, ki);
            if (isEdit)
            {
                Array.Copy(_values, 0, values, 0, ki);
            }
            else
            {
                //检查TypeId
                if(field.PCFieldsName.ToLower() == "typeid" && this.Page.Request["TypeId"] != null)
                {
                    string typeId = this.Page.Request["TypeId"].ToString();
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = typeId;
                    }
                }
            }
        }
        else if (option == Model.type)
        {
            IDataType iType = iData == null ? null : (IDataType)iData;
            // Here typeInfo is the Navigate object that CreatePage passed for types, so the
            // navigation's device flags take the place of the type flags.
            Navigate naviInfo = (Navigate)typeInfo;

            string[] _fields = new string[4];
            string[] _values = new string[4];
            int ki = 0;
            _fields[ki] = propertyName;
            _values[ki++] = isEdit ? iType.GetPropertyToString(dataType, field.PCFieldsName) : string.Empty;

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenPCSite > 0)
            {
                if (dataType == DeviceDataType.PC数据 || (isEdit ? naviInfo.IsPc && iType.IsPc : false))
                {
                    if (propertyName != field.PCFieldsName)
                    {
                        _fields[ki] = field.PCFieldsName;
                        if (isEdit)
                        {
                            _values[ki] = iType.GetPropertyToString(DeviceDataType.PC数据, field.PCFieldsName);
                        }
                        ki++;
                    }
                }
            }

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0)
            {
                if (dataType == DeviceDataType.手机数据 || (isEdit ? naviInfo.IsMobile && iType.IsMobile : false))
                {
                    if (propertyName != field.MFieldsName)
                    {
                        _fields[ki] = field.MFieldsName;
                        if (isEdit)
                        {
                            _values[ki] = iType.GetPropertyToString(DeviceDataType.手机数据, field.PCFieldsName);
                        }
                        ki++;
                    }
                }
            }

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenWeChat > 0)
            {
                if (naviTypeId == (int)NavigateType.Article || naviTypeId == (int)NavigateType.Product)
                {
                    if (dataType == DeviceDataType.微信数据 || (isEdit ? naviInfo.IsWeixin && iType.IsWeixin : false))
                    {
                        if (propertyName != field.WFieldsName)
                        {
                            _fields[ki] = field.WFieldsName;
                            if (isEdit)
                            {
                                _values[ki] = iType.GetPropertyToString(DeviceDataType.微信数据, field.PCFieldsName);
                            }
                            ki++;
                        }
                    }
                }
            }

            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenApp > 0)
            {
                if (dataType == DeviceDataType.App || (isEdit ? naviInfo.IsApp && iType.IsApp : false))
                {
                    if (propertyName != field.AppFieldsName)
                    {
                        _fields[ki] = field.AppFieldsName;
                        if (isEdit)
                        {
                            _values[ki] = iType.GetPropertyToString(DeviceDataType.App, field.PCFieldsName);
                        }
                        ki++;
                    }
                }
            }

            fields = new string[ki];
            values = new string[ki];
            Array.Copy(_fields, 0, fields, 0, ki);
            if (isEdit)
            {
                Array.Copy(_values, 0, values, 0, ki);
            }
            else
            {
                //检查上级类别
                if(field.PCFieldsName.ToLower() == "parentid")
                {
                    // On add, a parentid field is prefilled in every column with the Id query
                    // value.
                    string parentId = this.Page.Request["Id"].ToString();
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = parentId;
                    }
                }
            }
        }
        else
        {
            // This branch covers every option other than type and content.
            fields = new string[] { field.PCFieldsName };
            // Models other than type and content have one column and no per-device copies.
            values = new string[1];
            if (isEdit)
            {
                values[0] = iData.GetPropertyToString(field.PCFieldsName);
            }
        }

        // On add, null values are replaced with empty strings, so every value handed back is a
        // string.
        if (!isEdit)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (string.IsNullOrEmpty(values[i]))
                {
                    values[i] = string.Empty;
                }
            }
        }
        return true;
    }

    //'添加显示'是否管理
    private bool EnabledCheckIsShow(Model option, int nId, DeviceDataType dataType, bool isAdd, SolteVex.Site.Service.Base.IService iContent)
    {
        // Decides whether this form may set IsShow. WeChat types ask WeiXinData.IsCanAddShowLine,
        // passing -1 as the ID on add. Other options apart from content are allowed. Content is
        // allowed unless the audit service is open; in that case new content is refused and
        // existing content is allowed only when IsAudited is true.
        if (dataType == DeviceDataType.微信数据 && option == Model.type)
        {
            if (isAdd)
            {
                return SolteVex.Ajax.Admin.WeiXinData.IsCanAddShowLine(SolteVex.Site.Business.SitePublicEnum.TableType.Type
                    , SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据, nId, -1);
            }
            else
            {
                return SolteVex.Ajax.Admin.WeiXinData.IsCanAddShowLine(SolteVex.Site.Business.SitePublicEnum.TableType.Type
                    , SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据, nId, iContent.ID);
            }
        }
        if (option != Model.content)
        {
            return true;
        }
        // Example: with content audit open, an unaudited record returns false, so SaveIsShowField
        // writes IsShow false on every device it touches.
        if (typeOpenService.IsOpenContentCheck)    //开放'审核信息'
        {
            if (isAdd)
            {
                return false;
            }
            else
            {
                if (Shove._Convert.StrToBool(iContent.GetPropertyToString("IsAudited"), false))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns true for rows that Save must skip: an empty name array, an empty first name, or
    /// exactly AliaName, compared case-sensitively.
    /// </summary>
    private bool FilterSaveField(string[] fieldName)
    {
        //'新闻、产品操作扩展表字段'别名'批量及解析问题
        //过滤'别名'字段
        if (fieldName.Length == 0 || string.IsNullOrEmpty(fieldName[0]))
        {
            return true;
        }

        if (fieldName[0] == "AliaName")
        {
            return true;
        }

        return false;
    }

    //过滤编辑字段
    private bool FilterEditField(string lowerFieldName)
    {
        // The lowered name is wrapped in commas, so only id, navigateid and parentidlist match in
        // full, and names that merely contain them, such as typeid, do not.
        if (",id,navigateid,parentidlist,".Contains("," + lowerFieldName + ","))
            return true;
        else
            return false;
    }

    /// <summary>
    /// 保存'添加显示'字段，必须在'PC','Moblie','Weixin''App'及'XML'标记值赋值之后执行
    /// </summary>
    /// <param name="option"></param>
    /// <param name="nId">栏目ID</param>
    /// <param name="dataType">数据类别(PC,手机等)</param>
    /// <param name="isPc">PC版标记</param>
    /// <param name="isMobile">手机版标记</param>
    /// <param name="isWeixin">微信版标记</param>
    /// <param name="isApp">App版标记</param>
    /// <param name="isAdd">插入还是更新标记位</param>
    /// <param name="iContent">实体</param>
    /// <returns>是否成功</returns>
    private bool SaveIsShowField(Model option, int nId, DeviceDataType dataType, bool isPc, bool isMobile, bool isWeixin, bool isApp, bool isAdd, SolteVex.Site.Service.Base.IService iContent)
    {
        // Only types and content carry IsShow. The value written is the posted IsShow when the
        // isshow row was rendered and true when it was not. It is false whenever
        // EnabledCheckIsShow refuses.
        if (option != Model.content && option != Model.type)
            return true;
        bool enabledCheckIsShow = EnabledCheckIsShow(option, nId, dataType, isAdd, iContent);
        SolteVex.Site.Business.Navigate.Base.IService idata = (SolteVex.Site.Business.Navigate.Base.IService)iContent;
        bool isShowFieldBool = isEditIsShowField ? idata.GetPropertyToBool("IsShow") : true;

        if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenPCSite > 0)
        {
            // Each device copy is written only when the site has that device open, the record is
            // on it, and EquelData marks it through IsOverDevice with 1 to 4 for PC, mobile,
            // WeChat and App.
            if (isPc && EquelData.IsOverDevice(1))
            {
                idata.SetProperty(DeviceDataType.PC数据, "IsShow", enabledCheckIsShow ? isShowFieldBool : false);
            }
        }

        if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0)
        {
            if (isMobile && EquelData.IsOverDevice(2))
            {
                idata.SetProperty(DeviceDataType.手机数据, "IsShow", enabledCheckIsShow ? isShowFieldBool : false);
            }
        }

        if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenWeChat > 0)
        {
            if (isWeixin && EquelData.IsOverDevice(3))
            {
                // For types edited as non-WeChat data, the WeChat copy is rechecked with the
                // WeChat rule, because the first check used the current dataType.
                if (option == Model.type && dataType != DeviceDataType.微信数据)
                {
                    enabledCheckIsShow = EnabledCheckIsShow(option, nId, DeviceDataType.微信数据, isAdd, iContent);
                }
                idata.SetProperty(DeviceDataType.微信数据, "IsShow", enabledCheckIsShow ? isShowFieldBool : false);
            }
        }

        if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenApp > 0)
        {
            if (isApp && EquelData.IsOverDevice(4))
            {
                idata.SetProperty(DeviceDataType.App, "IsShow", enabledCheckIsShow ? isShowFieldBool : false);
            }
        }
        return true;
    }

    /// <summary>
    /// 保存静态页面名称
    /// </summary>
    /// <param name="option"></param>
    /// <param name="nId">栏目Id</param>
    /// <param name="nType">栏目类型大编号</param>
    /// <param name="lineId">数据行Id</param>
    /// <param name="isAdd">是插入还是更新操作</param>
    /// <param name="tableId">数据行所在数据表</param>
    /// <param name="iData">数据行实体</param>
    /// <param name="htmlFileName"></param>
    /// <param name="erMsg"></param>
    /// <returns></returns>
    private bool SaveHTMLField(Model option, int nId, int nType, long lineId, bool isAdd, long tableId, SolteVex.Site.Service.Base.IService iData, out string htmlFileName, out string erMsg)
    {
        // Makes HtmlFileName unique within the record's table before saving. The name is read from
        // the record and a .html suffix is removed case-insensitively. Matching rows are then
        // counted, leaving out the record itself on edit.
        erMsg = string.Empty;
        htmlFileName = string.Empty;
        
        if (option != Model.content && option != Model.type)
            return true;

        htmlFileName = iData.GetPropertyToString("HtmlFileName");
        bool havaHtmlName = false;
        if (!string.IsNullOrEmpty(htmlFileName))
        {
            havaHtmlName = true;
        }

        // For example, about.HTML becomes about.
        htmlFileName = Regex.Replace(htmlFileName, ".html", "", RegexOptions.IgnoreCase);
        object isExist = 0;
        string tableName = SolteVex.Site.Business.Navigate.Base.Table.Create(tableId).Name;
        SolteVex.Site.Service.Base.DBFactory fact = SolteVex.Site.Service.Base.DBFactory.Create(false);
        if (!string.IsNullOrEmpty(htmlFileName))
        {
            // Single quotes are doubled, so that a name such as it's stays one string literal in
            // the query.
            string safeHtmlFileName = htmlFileName.Replace("'", "''");
            try
            {
                if (isAdd)
                {
                    isExist = fact.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select count(*) from " + tableName + " where HtmlFileName='" + safeHtmlFileName + "'"));
                }
                else
                {
                    isExist = fact.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select count(*) from " + tableName + " where HtmlFileName='" + safeHtmlFileName + "' and Id !=" + lineId));
                }
            }
            catch (Exception ex)
            {
                fact.CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return false;
            }
        }

        // When there is no duplicate, or no name at all so that isExist keeps 0, the stripped name
        // is stored and the method succeeds.
        if (isExist == null || Shove._Convert.StrToInt(isExist.ToString(), 0) <= 0)
        {
            iData.SetProperty("HtmlFileName", htmlFileName);
            fact.CloseFactory(false);
            return true;
        }

        SolteVex.Site.Business.Navigate.Public.Navigate info = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
        // When the navigation does not generate static pages, a duplicate gets a number appended.
        // On add this is the table's highest Id plus one, so a maximum of 41 gives about42. On
        // edit it is the record's own Id, so record 7 gives about7.
        if (!info.IsAspxToHtml)
        {
            if (isAdd)
            {
                try
                {
                    lineId = Shove._Convert.StrToLong(fact.Factory.ExecuteScalar("select max(Id) from " + tableName).ToString(), 0);
                    iData.SetProperty("HtmlFileName", htmlFileName + (lineId + 1));
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                    fact.CloseFactory(true);
                    return false;
                }
            }
            else
            {
                iData.SetProperty("HtmlFileName", htmlFileName + lineId);
            }

            fact.CloseFactory(false);
            return true;
        }

        // When static pages are generated, a duplicate is an error. The message asks for a new
        // static name when one was entered, and otherwise for a new name or title.
        fact.CloseFactory(false);
        if (option == Model.type)
        {
            erMsg = havaHtmlName ? "已存在相同的静态目录,请更改静态目录名" : "已存在相同的静态目录,请更改类别名称";
        }
        else
        {
            erMsg = havaHtmlName ? "已存在相同的静态页面名称,请更改静态页面名称" : "已存在相同的静态页面名称,请更改名称或标题";
        }
        return false;

    }

    /// <summary>
    /// 设置页面中Elementid的值(只设置数据权限之内的值)
    /// </summary>
    /// <param name="option"></param>
    /// <param name="nId">栏目Id</param>
    /// <param name="typeId">类别Id</param>
    /// <param name="dataType">数据类别</param>
    /// <param name="fieldName">字段名</param>
    /// <param name="value">值</param>
    private void SetElementValue(Model option, int nId, int typeId, DeviceDataType dataType, string fieldName, string value)
    {
        // Sets the text of a field's text box in the built table, only for types and content.
        // Fields that FilterEditField keeps are counted in order, and that count serves as the row
        // index. Only CyteNex_TextBox controls are changed.
        HtmlTable htmltable = (HtmlTable)E_PlaceHolder.Controls[0];
        fieldName = fieldName.ToLower();

        if (option == Model.type || option == Model.content)
        {
            if (tablefields == null)
            {
                tablefields = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(option, nId)
                        .GetColumns(2, typeId, dataType);
            }
        }
        else
        {
            return;
        }

        int used = -1;
        foreach (SolteVex.Site.Business.Navigate.Field.Field fff in tablefields)
        {
            if (FilterEditField(fff.PCFieldsName.ToLower()))
                continue;
            used++;
            if (fff.FieldsName.ToLower() != fieldName)
            {
                continue;
            }
            CyteNex_TextBox tb = htmltable.Rows[used].Cells[1].Controls[0] as CyteNex_TextBox;
            if (tb != null)
            {
                tb.Text = value;
            }
        }
    }

    private void SetPowers(Model option)
    {
        // Only members are restricted; every other option keeps both buttons.
        if (option == Model.users && !AdminUser.Current().HasSystemRule((int)SystemRuleType.MemberInfoManger))
        {
            okButton.Visible = false;
            contiuneBtn.Visible = false;
        }
    }

    //同步微信菜单
    private void SyncWeixinMenu(Model option, int dataType, int naviTypeId)
    {
        // Queues a menu sync only for types saved as WeChat data in Article or Product
        // navigations.
        if (option != Model.type || dataType != (int)DeviceDataType.微信数据)
            return;
        if (naviTypeId == (int)NavigateType.Article || naviTypeId == (int)NavigateType.Product)
        {
            SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, (int)WeiXinCommandType.SyncMenu, "", "更新微信菜单");
        }
    }

    //批量上传媒体文件
    private void SyncWeixinMediaThread(Model option, int dataType, int naviTypeId, long lineId)
    {
        if (option != Model.content || dataType != (int)DeviceDataType.微信数据)
        {
            return;
        }
        if (naviTypeId == (int)NavigateType.Article || naviTypeId == (int)NavigateType.Product)
        {
            // The task argument joins the navigation data type number and the record id with a
            // dot, so lineId 42 gives that number, a dot and 42.
            SitePublicThread.AddThread(SitePublicThread.CommandType.微信数据同步, (int)WeiXinCommandType.SyncMediaV3, naviTypeId + "." + lineId, "上传媒体文件");
        }
    }

    private bool CanSave(Model option, DeviceDataType dataType, SolteVex.Site.Service.Base.IService iData)
    {
        // WeChat type names are limited to 27 bytes in gb2312, where a Chinese character takes two
        // bytes. Thirteen Chinese characters make 26 bytes and pass; fourteen make 28 and fail.
        if (dataType == DeviceDataType.微信数据 && option == Model.type)
        {
            SolteVex.Site.Business.Navigate.Base.IDataType wdata = (SolteVex.Site.Business.Navigate.Base.IDataType)iData;
            byte[] byteLen = System.Text.Encoding.GetEncoding("gb2312").GetBytes(((IDataType)iData).GetPropertyToString(DeviceDataType.微信数据, "Name"));
            if (byteLen != null && byteLen.Length > 27)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "类别字数不得超过27个字符，1个汉字等于2个字符");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Queues an App push record in WaitSending state for Article and Product content and returns
    /// whether it was added. Other navigation types return true without queuing anything. The
    /// pushed name is the Title for articles and the Name otherwise.
    /// </summary>
    public bool PushMessage(SolteVex.Site.Business.Navigate.Public.Navigate naivgate, IDataContent iContent)
    {
        if (naivgate.DataTypeId != (int)NavigateType.Article && naivgate.DataTypeId != (int)NavigateType.Product)
        {
            return true;
        }
        string errMsg = string.Empty;
        SolteVex.Site.Business.Navigate.Others.AppSend data = SolteVex.Site.Business.Navigate.Others.AppSend.Create();
        data.DateTime = DateTime.Now;
        data.Name = iContent.GetPropertyToString((naivgate.DataTypeId == (int)NavigateType.Article) ? "Title" : "Name");
        data.NavigateId = naivgate.ID;
        data.ContentId = iContent.ID;
        data.Status = (int)AppSendStatus.WaitSending;
        data.TypeId = iContent.TypeId;
        return data.Add(out errMsg);
    }
}
