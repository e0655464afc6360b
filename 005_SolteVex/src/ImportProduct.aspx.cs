/*
 * Imports rows from an uploaded Excel sheet into either the content table or the type table of a
 * chosen navigation node, then refreshes product alias names and the product cache. Page_Load
 * fills the node drop-down once. lbSubmit_Click saves the upload to a temporary file and reads it
 * into a DataTable. It then builds an ordered list of target column names and, for each non-blank
 * row, gets converted cell values from getColunmsStr, appends computed values in the same order as
 * the extra names, and inserts one entity. The alias-name methods walk a type tree recursively and
 * write AliaName, PropertyIds and NameTypeId on T_Products with built SQL.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using System.Collections.Generic;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;

public partial class SubManagers_ImportProduct : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Allows the request up to 1200 seconds, because a large sheet is inserted row by row
        // within this one request.
        Server.ScriptTimeout = 1200;
        // The drop-down is filled only on the first request; on postback its items and selected
        // value come back from view state, so lbSubmit_Click can read SelectedItem.
        if (!IsPostBack)
        {
            BindNavigate();
        }
    }
    private void BindNavigate()
    {
        _Convert.StrToInt(Request["option"], -1);
        int navigateId = _Convert.StrToInt(Request["nId"], -1);
        _Convert.StrToInt(Request["dataType"], 1);
        var currentNavigate = Navigate.Create(navigateId);
        var collect = NavigateCollection.Create();
        // Loads the navigation nodes that pass the filter string, which is handed through exactly
        // as written.
        List<Navigate> childs = collect.ChildrensByObject("TypeId != 12");
        #region 给ddl框添加列
        // The placeholder carries value -1, which lbSubmit_Click treats as no node chosen.
        ddlNavigate.Items.Insert(0, new ListItem("请选择栏目", "-1"));
        // Adds the nodes below the placeholder, using each node's Id as the item value and its
        // Name as the text.
        EIMS3_BPublicFunction.DropDownAddSubType<Navigate>(ddlNavigate, childs, -1, 0, "Id", "Name");
        #endregion

    }
    /// <summary>
    /// 返回列字符串
    /// </summary>
    /// <param name="arr"></param>
    /// <returns></returns>
    protected ArrayList getColunmsStr(Field[] optioncolumn, string[] arr, DataRow inputRow, ref int parentId, out string erMsg)
    {
        // Walks the requested names in arr and, for each one equal to a field's PCFieldsName
        // (ignoring case), reads the cell at the same position i of inputRow, so the sheet's
        // columns must be in the order of arr. Returns null with erMsg set on a bad number or
        // date, and null with erMsg empty when every matched cell is blank; the caller tells the
        // two apart by erMsg.
        erMsg = string.Empty;

        // A field's DataType is wrapped in commas and searched for in these lists, so "bit"
        // matches ",bit," while a type name that is only part of a longer word does not.
        string dateType = ",timestamp,datetime,date,time,smalldatetime";
        string boolDataType = ",boolean,bit,bool,";

        bool isNullValue = true;
        //列集合
        ArrayList arraylist = new ArrayList();
        for (int i = 0; i < arr.Length; i++)
        {
            string row = arr[i].ToString().Trim().ToLower();
            // These names are never read from the sheet. Because the loop continues rather than
            // removing them, i still advances and later cells stay aligned with arr.
            if (row == "parentidlist"||row=="typeid" || row=="id")//过滤id 和 parentidlist
            {
                continue;
            }

            for (int k = 0; k < optioncolumn.Length; k++)
            {
                // One value is added per matched field, and a name that matches no field adds
                // nothing. The caller's column list therefore lines up with this list by position
                // only when every listed name matches a field.
                if (row == optioncolumn[k].PCFieldsName.ToLower())
                {
                    // A parentid cell also overwrites the caller's ref variable; the last parsed
                    // value stays there for later rows and for GetParentIdList.
                    if (row == "parentid")
                    {
                        try
                        {
                             // int.Parse throws on blank or non-numeric text such as "abc", which
                             // ends the whole import with an error rather than falling back to a
                             // default.
                             parentId = int.Parse(inputRow[i].ToString());
                        }
                        catch
                        {
                            erMsg=inputRow[i].ToString()+" 无法转换为数值,请确认列顺序或输入是否正确";
                            return null;
                            
                        }
                    }
                    //源为布尔类型(解决出现匹配不到true导致字段为false的问题,增加1的匹配)
                    if (boolDataType.Contains("," + optioncolumn[k].DataType.ToLower() + ",")
                        )
                    {
                        // Example: "TRUE", "true" and "1" give true; "yes", "0" or a blank cell
                        // give false.
                        if (inputRow[i].ToString().ToLower() == "true" || inputRow[i].ToString() == "1")
                        {
                            arraylist.Add(true);
                        }
                        else
                        {
                            arraylist.Add(false);
                        }
                    }
                    //源为日期类型
                    else if (dateType.Contains("," + optioncolumn[k].DataType.ToLower() + ","))
                    {
                        try
                        {
                            // The cell is parsed with DateTime.Parse under the current culture and
                            // stored as the site's formatted string, not as a DateTime.
                            arraylist.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Parse(inputRow[i].ToString().Trim())));
                        }
                        catch
                        {
                            erMsg = inputRow[i].ToString() + " 无法转换为日期,请确认列顺序或输入是否正确";
                            return null;
                        }          
                    }
                    else
                    {
                        // Blank text cells become an empty string, so every matched column still
                        // contributes exactly one entry.
                        if (string.IsNullOrEmpty(inputRow[i].ToString().Trim()))
                        {
                            arraylist.Add("");
                        }
                        else
                        {
                            arraylist.Add(inputRow[i].ToString().Trim());
                        }
                    }
                    // Any non-blank matched cell marks the row as having data; cells in unmatched
                    // columns do not count.
                    if (!string.IsNullOrEmpty(inputRow[i].ToString().Trim()))
                    {
                        isNullValue = false;
                    }
                }
            }
        }
        if (isNullValue)
        {
            return null;
        }
        return arraylist;
    }
    /// <summary>
    /// 导入
    /// </summary>
    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        // Each upload gets a unique name under ~/Private, so concurrent imports do not share a
        // file.
        DataTable products = null; string excelPath = System.IO.Path.Combine(Server.MapPath("~//Private//"), Guid.NewGuid().ToString("N") + ".tmp");

        //删除原文件
        if (System.IO.File.Exists(excelPath))
        {
            try
            {
                System.IO.File.Delete(excelPath);
            }
            catch (Exception ex)
            {
                SitePublicFunction.Alert(this.Page, ex.Message);
                return;
            }
        }

        fuFile.SaveAs(excelPath);
        //本地Excel文件路径
        #region Excel数据转换
        byte[] buffer = System.IO.File.ReadAllBytes(excelPath);
        if (Shove._Excel.NPOIExcelHelper.HasData(new System.IO.MemoryStream(buffer)))
        {
            products = Shove._Excel.NPOIExcelHelper.RenderFromExcel(new System.IO.MemoryStream(buffer),0,0);
        }
        // products stays null when HasData reports no data, so both cases end here.
        if (products == null || products.Rows.Count == 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "导入数据为空");
            return;
        }
        #endregion
        #region 栏目信息
        List<string> colunmslist = new List<string>();
        string erMsg2 = string.Empty;
        // currRow is the row number shown in error messages. It only advances after a successful
        // insert, so skipped blank rows are not counted, and the final total is currRow - 2.
        int currRow = 2;//当前行
        // columnList is the lower-cased raw list used for the ",datetime," and ",parentid," tests;
        // arr keeps the original case and order and drives both the column names and
        // getColunmsStr.
        string columnList = ClounmsList.Value.ToLower();//需要导入的列数
        string[] arr = ClounmsList.Value.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        //从导入中移除自动生成的列
        string importIgnoreFileds = ",parentidlist,id,typeid,navigateid,";

        foreach (string item in arr)
        {
            // Example: "Name,TypeId,Price" gives colunmslist [Name],[Price]; the brackets are
            // stripped again before SetProperty.
            if (!importIgnoreFileds.Contains("," + item.ToLower() + ","))
            {
                //格式化所有的列
                colunmslist.Add("[" + item + "]");
            }
        }
        // -1 comes either from the placeholder item or from text that StrToInt cannot parse.
        int navigateId = _Convert.StrToInt(ddlNavigate.SelectedItem.Value, -1);
        if (navigateId == -1)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请选择栏目");
            return;
        }
        // Both values come from the same hidden field. typeid is the target type for content rows
        // and the type checked for children, while siteId is the default parent for type rows and
        // can be overwritten by a parentid cell.
        int siteId = _Convert.StrToInt(ddlTypesValue.Value, -1);
        int typeid = _Convert.StrToInt(ddlTypesValue.Value, -1);

        Navigate currentNavigate = Navigate.Create(navigateId);
        // Defaults to 1 when the query value is missing; the number also indexes the device
        // flag-name array used for each insert.
        SitePublicEnum.DeviceDataType datatype = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], 1);
        Field[] columns = null;
        // Each branch appends extra column names whose values the row loop later appends in
        // exactly this order; changing one side without the other moves values onto the wrong
        // columns.
        if (ddlTableType.SelectedItem.Value == "bd_import_content")
        {
            if (string.IsNullOrEmpty(((DataNavigate)currentNavigate).ContentTable))
            {
                EIMS3_BPublicFunction.Alert(this.Page, "当前栏目没有内容数据");
                return;
            }
            // The test is the same one the row loop uses when it appends the DateTime value.
            if (!string.Concat(",", columnList, ",").Contains(",datetime,"))
            {
                colunmslist.Add("DateTime");
            }
            // Content rows always get TypeId set to the chosen type, so the sheet cannot place
            // rows under another type.
            colunmslist.Add("TypeId");
            columns = FieldFactory.Create(SitePublicEnum.Model.content, navigateId).GetColumns(2, typeid, datatype);
        }
        else if (ddlTableType.SelectedItem.Value == "bd_import_type")
        {
            if (string.IsNullOrEmpty(((DataNavigate)currentNavigate).TypeTable))
            {
                EIMS3_BPublicFunction.Alert(this.Page, "当前栏目没有类别数据");
                return;
            }
            columns = FieldFactory.Create(SitePublicEnum.Model.type, navigateId).GetColumns(2, -1, datatype);
            // Without a parentid column in the sheet, ParentId is filled per row from siteId;
            // NavigateId and ParentIDList are always computed.
            if (!string.Concat(",", columnList, ",").Contains(",parentid,"))
            {
                colunmslist.Add("ParentId");
            }
            colunmslist.Add("NavigateId");
            colunmslist.Add("ParentIDList");
        }
        #region 产品替换更新aliaName
        bool IsAutoUpdateAliaName = false;
        // Applies only to nodes whose DataTypeId is 1 during a content import: when the sheet has
        // Name but no AliaName, AliaName is added and later filled with that row's Name value.
        if (((DataNavigate)currentNavigate).DataTypeId == 1)
        {
            if (ddlTableType.SelectedItem.Value == "bd_import_content")
            {
                string columnname = ',' + this.ClounmsList.Value + ',';
                if (!columnname.ToLower().Contains(",alianame,")
                    && columnname.ToLower().Contains(",name,")//是否包含列alianame and name
                    )
                {
                    colunmslist.Add("AliaName");
                    IsAutoUpdateAliaName = true;
                }
            }
        }
        #endregion
        try
        {
            // Rows may only go under a type with no child types, and the form is reset so the user
            // must choose again. An exception from CreateType is shown as the message.
            if (currentNavigate.CreateType(typeid).Childrens.Count > 0)
            {
                ddlNavigate.SelectedValue = "-1";
                ddlTableType.SelectedValue = "-1";
                ClounmsList.Value = "";
                SitePublicFunction.Alert(this.Page, "只能导入到最低的类别");
                return;
            }
        }
        catch (Exception ex)
        {
            SitePublicFunction.Alert(this.Page, ex.Message);
            return;
        }
        #region 获取名称对应的列索引
        int nameColumnIndex = -1;
        // Name's position in colunmslist is also its position in entityItem. It is only used when
        // IsAutoUpdateAliaName is true, and in that case the ",name," test above ensures "[name]"
        // is present.
        for (int i = 0; i < colunmslist.Count; i++)
        {
            if (colunmslist[i].ToLower() == "name" || colunmslist[i].ToLower() == "[name]")
            {
                nameColumnIndex = i; break;
            }
        }
        #endregion
        #endregion
        // One factory serves the whole loop; every return below closes it, error paths with true
        // and the normal end with false.
        DBFactory factory = DBFactory.Create(true);
        // Example: datatype 2 selects "IsMobile"; index 0 is an empty name.
        string dataType = new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[(int)datatype];
        foreach (DataRow dr in products.Rows)
        {

            ArrayList entityItem = new ArrayList();
            bool isnullrow = true;
            // A row whose every cell is blank is skipped before any parsing.
            foreach (Object item in dr.ItemArray)
            {
                if (item.ToString().Trim() != "")
                {
                    isnullrow = false;
                    break;
                }
            }
            //非空行数据
            if (!isnullrow)
            {
                // siteId is passed by ref, so a parentid cell in this row changes the parent used
                // for this row and for later rows.
                entityItem = getColunmsStr(columns, arr, dr, ref siteId, out erMsg2);
                if (ddlTableType.SelectedItem.Value == "bd_import_type")
                {
                    if (!string.IsNullOrEmpty(erMsg2))
                    {
                        ddlNavigate.SelectedValue = "-1";
                        ddlTableType.SelectedValue = "-1";
                        ClounmsList.Value = "";
                        factory.CloseFactory(true);
                        EIMS3_BPublicFunction.Alert(this.Page, "第" + currRow.ToString() + "行错误:" + erMsg2);
                        return;
                    }
                    // With no error, a null result means every matched cell was blank, so the row
                    // is skipped silently.
                    if (entityItem == null || entityItem.Count == 0)
                    {
                        continue;
                    }
                    // Values are appended in the same order as the ParentId, NavigateId and
                    // ParentIDList names added above.
                    if (!string.Concat(",", columnList, ",").Contains(",parentid,"))
                    {
                        entityItem.Add(siteId);
                    }
                    entityItem.Add(ddlNavigate.SelectedItem.Value);
                    // Example: siteId 5 whose type has ParentIDList ",3," gives ",5,3,".
                    entityItem.Add(GetParentIdList(currentNavigate, siteId));
                    if (!string.IsNullOrEmpty(erMsg2))
                    {
                        ddlNavigate.SelectedValue = "-1";
                        ddlTableType.SelectedValue = "-1";
                        ClounmsList.Value = "";
                        factory.CloseFactory(true);
                        EIMS3_BPublicFunction.Alert(this.Page, "第" + currRow.ToString() + "行错误:" + erMsg2);
                        return;
                    }
                }
                else if (ddlTableType.SelectedItem.Value == "bd_import_content")
                {
                    if (!string.IsNullOrEmpty(erMsg2))
                    {
                        ddlNavigate.SelectedValue = "-1";
                        ddlTableType.SelectedValue = "-1";
                        ClounmsList.Value = "";
                        factory.CloseFactory(true);
                        EIMS3_BPublicFunction.Alert(this.Page, "第" + currRow.ToString() + "行错误:" + erMsg2);
                        return;
                    }
                    if (entityItem == null || entityItem.Count == 0)
                    {
                        continue;
                    }
                    #region 可以不添加DateTime生成日期
                    // Matches the DateTime, TypeId and AliaName names: the current time only when
                    // the sheet lacks a DateTime column, then typeid, then a copy of the Name
                    // value.
                    if (!string.Concat(",", columnList, ",").Contains(",datetime,"))
                    {
                        entityItem.Add(SitePublicFunction.FormatDateTimeToString(DateTime.Now))
                            ;
                    }
                    entityItem.Add(typeid);
                    if (IsAutoUpdateAliaName)
                    {
                        // Example: with columns Name,Price the values so far are
                        // "Lamp","9.5",now,typeid, and this adds "Lamp" for AliaName.
                        entityItem.Add(entityItem[nameColumnIndex]);
                    }
                    #endregion
                }
                else
                {
                    continue;
                }
                // This trailing value has no column name; the insert loops run only to
                // colunmslist.Count and never read it.
                entityItem.Add(true);
                #region 插入记录
                try
                {
                    if (ddlTableType.SelectedItem.Value == "bd_import_content")
                    {
                        IDataContent entity = currentNavigate.CreateContent();
                        // Sets the flag of the selected device on the record before the column
                        // values are set.
                        entity.SetProperty(dataType, true);
                        for (int i = 0; i < colunmslist.Count; i++)
                        {
                            var columnName = colunmslist[i].Replace("[", "").Replace("]", "");
                            // The property name keeps any device prefix so the value lands in that
                            // device's column, while GetFileName strips the prefix to find the
                            // field whose ConvertData turns the text into the stored type.
                            entity.SetProperty(datatype, columnName, Field.Create(((DataNavigate)currentNavigate).ContentTableId, GetFileName(columnName)).ConvertData(entityItem[i].ToString()));
                        }
                        string errMsg = string.Empty;
                        // Add signals failure either by returning null or by returning an entity
                        // without a positive ID; both stop the import at this row.
                        entity = currentNavigate.ContentCollection.Add(entity, out errMsg);
                        if (entity == null || entity.ID < 1)
                        {
                            ddlNavigate.SelectedValue = "-1";
                            ddlTableType.SelectedValue = "-1";
                            ClounmsList.Value = "";
                            factory.CloseFactory(true);
                            SitePublicFunction.RecordMsg(entityItem.ToString());
                            EIMS3_BPublicFunction.Alert(this.Page, "第" + currRow.ToString() + "行导入失败");
                            return;
                        }
                    }
                    else if (ddlTableType.SelectedItem.Value == "bd_import_type")
                    {
                        IDataType entity = currentNavigate.CreateType();
                        entity.SetProperty(dataType, true);
                        for (int i = 0; i < colunmslist.Count; i++)
                        {
                            var columnName = colunmslist[i].Replace("[", "").Replace("]", "");
                            entity.SetProperty(datatype, columnName, Field.Create(((DataNavigate)currentNavigate).TypeTableId, GetFileName(columnName)).ConvertData(entityItem[i].ToString()));
                        }
                        string errMsg = string.Empty;
                        entity = currentNavigate.TypeCollection.Add(entity, out errMsg);
                        if (entity == null || entity.ID < 1)
                        {
                            ddlNavigate.SelectedValue = "-1";
                            ddlTableType.SelectedValue = "-1";
                            ClounmsList.Value = "";
                            factory.CloseFactory(true);
                            SitePublicFunction.RecordMsg(entityItem.ToString());
                            EIMS3_BPublicFunction.Alert(this.Page, "第" + currRow.ToString() + "行导入失败");
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while converting or inserting ends the import at this row and
                    // resets the form fields.
                    ddlNavigate.SelectedValue = "-1";
                    ddlTableType.SelectedValue = "-1";
                    ClounmsList.Value = "";
                    factory.CloseFactory(true);
                    SitePublicFunction.RecordMsg(entityItem.ToString());
                    EIMS3_BPublicFunction.Alert(this.Page, "第" + currRow.ToString() + "行错误:" + ex.Message);
                    return;
                }
                currRow++;
                #endregion
            }
        }
        factory.CloseFactory(false);//换成事务提交
        #region 删除原文件
        // The alias update, cache refresh and success message run only inside this branch; when
        // the temporary file is no longer there, the else branch shows the failure alert instead.
        if (System.IO.File.Exists(excelPath))
        {
            try
            {
                // A failed delete is ignored so that it does not block the steps that follow.
                System.IO.File.Delete(excelPath);
            }
            catch {
            }
#endregion


            SolteVex.Site.Business.SiteBackGroundLogic.Product product = new SolteVex.Site.Business.SiteBackGroundLogic.Product();
            // Recomputes alias names for products under the chosen type through the business-layer
            // Product class.
            product.UpdateProductAliaName(typeid, out erMsg2);
            int oldNavigateId = _Convert.StrToInt(Request["nId"], -1);
            CachePage.Refresh(SitePublicEnum.TableType.Product);//刷新产品数据
            // Subtracting the starting 2 gives the number of inserted rows; the redirect keeps
            // option, nId and dataType so the page reopens on the same node and device.
            SolteVex.Web.UI.WebControls.PublicFunction.Alert(this, "导入成功,总计" + (currRow - 2) + "行", "ImportProduct.aspx?option=" + _Convert.StrToInt(Request["option"], 0) + "&nId=" + oldNavigateId + "&dataType=" + (int)datatype);
            return;
        }
        else
        {
            SolteVex.Web.UI.WebControls.PublicFunction.Alert(this, "导入失败", "ImportProduct.aspx?option=" + 0 + "&nId=-1");
        }

    }
    #region 跟新产品附属名称
    /// <summary>
    /// 更新产品附属名称
    /// </summary>
    /// <param name="typeId"></param>
    /// <param name="erMsg"></param>
    /// <returns></returns>
    public bool UpdateProductAliaName(long typeId, out string erMsg)
    {
        // Works on typeId and all of its descendant types. Because ParentIDList lists ancestors
        // nearest first, the last id of the longest chain is the root type, whose ShowLevel and
        // NameLevel decide how much of the path goes into AliaName. Every return closes db, with
        // true on failure and false otherwise.
        erMsg = string.Empty;
        DBFactory db = DBFactory.Create(true);

        DataTable dt;
        try
        {
            // Matches the type itself plus any row whose ParentIDList contains ",typeId,", meaning
            // every descendant.
            dt = db.Factory.Open("T_ProductTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "ParentIDList", "Id", "ParentId" }), "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'", "", 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                // With no matching type row, products of typeId just get AliaName copied from
                // Name, and PropertyIds and NameTypeId are cleared.
                db.Factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("AliaName", "Name"), "", "" }), "TypeId=" + typeId.ToString());
                db.CloseFactory(false);
                return true;
            }
            string ParentIDList = string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                // Keeps the longest chain, prefixed with that row's own id. Example: row 7 with
                // ParentIDList ",5,3," gives "7,5,3", so toParentId is "3".
                if (ParentIDList.Length < dr["ParentIDList"].ToString().Length)
                {
                    ParentIDList = dr["Id"].ToString() + "," + dr["ParentIDList"].ToString().Trim(new char[] { ',' });
                }
            }

            //取到最大的父级id列表
            string toParentId = ParentIDList.Substring(ParentIDList.LastIndexOf(",") + 1);
            if (string.IsNullOrEmpty(toParentId))
            {
                db.CloseFactory(false);
                return true;
            }
            // The root row holds ShowLevel and NameLevel for the whole tree; if it is missing, the
            // method fails with a message.
            DataTable pDt = db.Factory.Open("T_ProductTypes", null, "[Id]=" + toParentId, "");
            if (pDt == null || pDt.Rows.Count == 0)
            {
                db.CloseFactory(true);
                erMsg = "类别数据不完整";
                return false;
            }
            string[] lists = ParentIDList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int showLevel = _Convert.StrToInt(pDt.Rows[0]["ShowLevel"].ToString(), 0);
            int nameLevel = _Convert.StrToInt(pDt.Rows[0]["NameLevel"].ToString(), 0);
            // Example: lists 7,5,3 with ShowLevel 1 gives lastLen 1 and anchor lists[1] = 5, one
            // level below root 3; ShowLevel 3 gives -1 and nothing is changed.
            int lastLen = lists.Length - showLevel - 1;
            if (lastLen < 0) { db.CloseFactory(false); return true; }
            if (showLevel <= 0)//ProductType最高显示层级为1
            {
                // With ShowLevel 0 or less, every product in the subtree gets AliaName copied from
                // Name and its extra fields cleared.
                db.Factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("AliaName", "Name"), "", "" }), "TypeId in (select Id from T_ProductTypes where Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%')");
                db.CloseFactory(false); return true;
            }
            if (lists.Length - showLevel - nameLevel <= 0 && nameLevel == 0)
            {
                // When NameLevel is 0 and the chain is no longer than ShowLevel, only the products
                // of typeId are reset.
                db.Factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("AliaName", "Name"), "", "" }), "TypeId=" + typeId.ToString());
                db.CloseFactory(false); return true;
            }
            // If typeId is not the anchor, the anchor and its descendants are loaded instead, so
            // the walk starts from the anchor.
            if (typeId.ToString() != lists[lists.Length - showLevel - 1])
            {
                dt = db.Factory.Open("T_ProductTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "Id", "ParentId", "ParentIDList" }), "Id=" + lists[lists.Length - 1 - showLevel] + " or ParentIDList like '%," + lists[lists.Length - showLevel - 1] + ",%'", "", 0, 0);
            }
            DataRow[] drs = dt.Select("Id=" + lists[lists.Length - showLevel - 1]);
            // Starting from the anchor's ParentId makes the anchor the only child found at level
            // 0, so its name becomes the first word of every alias; realTypeId gets the same
            // ParentId and stays fixed through the recursion.
            if (!UpdateProductAliaName(db, dt, nameLevel, drs[0]["ParentId"].ToString(), drs[0]["ParentId"].ToString(), string.Empty, string.Empty, string.Empty, 0, out erMsg))
            {
                db.CloseFactory(true);
                return false;
            }
        }
        catch (Exception ex)
        {
            // The error is logged and the work closed with true; erMsg is left empty.
            db.CloseFactory(true);
            erMsg = string.Empty;
            SitePublicFunction.RecordError(ex);
            return false;
        }
        db.CloseFactory(false);
        return true;
    }

    /// <summary>
    /// 更新产品附属名称
    /// </summary>
    /// <returns></returns>
    private bool UpdateProductAliaName(DBFactory db, DataTable dt, int nameLevel, string realTypeId, string parentId, string name, string nameTypeId, string propertyTypeIds, int level, out string erMsg)
    {
        // Visits the children of parentId within dt, building name from each level's Name joined
        // by spaces, and writes only at types that have no children in dt. nameLevel picks the
        // depth whose type id becomes NameTypeId, and the ids of deeper levels collect in
        // PropertyIds.
        erMsg = string.Empty;
        // Depth guard: going more than 10 levels below the start fails instead of recursing
        // further.
        if (level > 10)
        {
            erMsg = "层次太深";
            return false;
        }
        DataRow[] dr = dt.Select("ParentId=" + parentId);
        if (dr.Length == 0)
        {
            long count = -1;
            if (string.IsNullOrEmpty(name))
            {
                // A childless type reached with no accumulated name clears AliaName, PropertyIds,
                // NameTypeId and RealTypeId for its products.
                count = db.Factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId", "RealTypeId" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { string.Empty, string.Empty, string.Empty, string.Empty }), "TypeId=" + parentId.ToString());
            }
            else
            {
                // Missing ids are written as SQL NULL; property ids are quoted because they form a
                // comma-separated list.
                nameTypeId = string.IsNullOrEmpty(nameTypeId) ? "NULL" : nameTypeId;
                propertyTypeIds = string.IsNullOrEmpty(propertyTypeIds) ? "NULL" : ("'" + propertyTypeIds + "'");

                string provider = SitePublicFunction.GetDataProvider(out erMsg);
                // realTypeId becomes a SET fragment here, used only in this call's statement.
                realTypeId = ",realTypeId=" + (string.IsNullOrEmpty(realTypeId) ? "NULL" : realTypeId);
                // String concatenation syntax differs by database, so the statement is chosen by
                // provider; any other provider leaves count at -1, and the call fails below.
                if (provider == "sqlite")
                {
                    // Example: name "Lamps Desk" and product Name "X  " give AliaName "Lamps Desk
                    // X".
                    count = db.Factory.ExecuteNonQuery("update T_Products set AliaName='" + name.Replace("'", "''") + " ' || rtrim(Name),PropertyIds=" + propertyTypeIds + ",NameTypeId=" + nameTypeId + realTypeId + " where TypeId=" + parentId.ToString());
                }
                else if (provider == "mysql")
                {
                    count = db.Factory.ExecuteNonQuery("update T_Products set AliaName=concat('" + name.Replace("'", "''") + " ',rtrim(Name)),PropertyIds=" + propertyTypeIds + ",NameTypeId=" + nameTypeId + realTypeId + " where TypeId=" + parentId.ToString());
                }
                else if (provider == "mssql")
                {
                    count = db.Factory.ExecuteNonQuery("update T_Products set AliaName='" + name.Replace("'", "''") + " ' + rtrim(Name),PropertyIds=" + propertyTypeIds + ",NameTypeId=" + nameTypeId + realTypeId + " where TypeId=" + parentId.ToString());
                }
            }
            // On failure this method closes db with true itself before returning.
            if (count < 0)
            {
                db.CloseFactory(true);
                erMsg = "更新产品附属名称失败";
                return false;
            }
        }
        foreach (DataRow d in dr)
        {
            string currNameTypeId = nameTypeId;
            string currPropertyTypeIds = propertyTypeIds;
            // Example with nameLevel 1: anchor A at level 0 becomes NameTypeId; its childless
            // child B gets PropertyIds "B", so products of B get AliaName "A B " plus their
            // trimmed Name. With nameLevel 0, every level goes into PropertyIds.
            if (level + 1 == nameLevel)
            {
                currNameTypeId = d["Id"].ToString();
            }
            else if (level >= nameLevel)
            {
                currPropertyTypeIds += string.IsNullOrEmpty(currPropertyTypeIds) ? d["Id"].ToString() : ("," + d["Id"].ToString());
            }
            // A failure from a child stops the walk at once, and the remaining siblings are not
            // visited.
            if (!UpdateProductAliaName(db, dt, nameLevel, realTypeId, d["Id"].ToString(), name + (string.IsNullOrEmpty(name) ? d["Name"].ToString() : (" " + d["Name"].ToString())), currNameTypeId, currPropertyTypeIds, level + 1, out erMsg))
            {
                return false;
            }
        }
        return true;
    }
    #endregion
    /// <summary>
    /// 转换
    /// </summary>
    /// <param name="fieldName"></param>
    /// <returns></returns>
    private string GetFileName(string fieldName)
    {
        // Strips one device prefix so that the base field definition is found. Example: "M_Title"
        // and "App_Title" both give "Title"; other names pass through unchanged.
        if (fieldName.StartsWith("M_"))
        {
            fieldName = fieldName.Substring(2);
        }
        else if (fieldName.StartsWith("W_"))
        {
            fieldName = fieldName.Substring(2);
        }
        else if (fieldName.StartsWith("App_"))
        {
            fieldName = fieldName.Substring(4);
        }
        return fieldName;
    }
    /// <summary>
    /// 返回ParentIDList
    /// </summary>
    /// <param name="navigate"></param>
    /// <param name="parentId"></param>
    /// <returns></returns>
    private string GetParentIdList(Navigate navigate, int parentId)
    {
        // Puts parentId in front of the parent's own chain, nearest ancestor first. Example:
        // parent 5 with ",3," gives ",5,3,", and a parent with an empty chain gives ",5,".
        var type = navigate.CreateType(parentId);
        if (string.IsNullOrEmpty(type.ParentIDList))
        {
            return "," + parentId.ToString() + ",";
        }
        return "," + parentId.ToString() + type.ParentIDList;
    }
    /// <summary>
    ///检测是否存在typeId
    /// </summary>
    /// <param name="factory"></param>
    /// <param name="tableName"></param>
    /// <param name="typeId"></param>
    /// <param name="erMsg"></param>
    /// <returns></returns>
    private bool isHaveTypeId(Shove.DatabaseFactory.Factory factory, string tableName, int typeId, out string erMsg)
    {
        // Checks that tableName is set, that typeId is not -1, and that a row with that Id exists.
        // Every false return rolls back and closes factory, so a caller must not use it
        // afterwards; true leaves it open.
        if (string.IsNullOrEmpty(tableName))
        {
            factory.RollbackTranscation();
            factory.Close();
            erMsg = "当前栏目无内容数据";
            return false;
        }
        erMsg = string.Empty;
        if (typeId == -1)
        {
            factory.RollbackTranscation();
            factory.Close();
            erMsg = "无效的 TypeId";
            return false;
        }
        try
        {
            DataTable dt = factory.Open(tableName, new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), "Id=" + typeId.ToString(), "", 0, 1);
            if (dt == null || dt.Rows.Count == 0)
            {
                factory.RollbackTranscation();
                factory.Close();
                erMsg = "无效的 TypeId";
                return false;
            }
        }
        catch (Exception ex)
        {
            factory.RollbackTranscation();
            factory.Close();
            erMsg = ex.Message;
            return false;
        }
        return true;
    }

}
