/*
 * Handles the back-office Ajax requests. Each public method reads its parameters from the request
 * in the HttpContext given to the constructor, works through business objects, the database
 * factory or the cloud service wrappers, and writes a short reply to the response. Replies are
 * plain text such as "true", "false,message" or "1"/"-1", or hand-built arrays of objects with
 * single-quoted names. The column-configuration and type-listing handlers first store Option,
 * NavigateId and TypeId in instance fields, which the private ColEnabled overload then reads, so
 * the public entry has to run first. Visit statistics, database conversion and industry
 * synchronization run on background threads and report through a cache entry, static fields or a
 * task table that later polling requests read.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.Threading;

using Shove;
using Shove._Web;
using Shove._Security;
using Shove.DatabaseFactory;
using Convert = Shove._Convert;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using FieldValueCalculate = Shove.DatabaseFactory.Factory.FieldValueCalculate;

using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Service;
using SolteVex.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;
using Product = SolteVex.Site.Service.Product;
using ProductCollection = SolteVex.Site.Service.ProductCollection;
using Order = SolteVex.Site.Service.Order;
using IService = SolteVex.Site.Business.Navigate.Base.IService;
using Converter = ElbeMex.DatabaseFactory.Convert.Converter;

/// <summary>
/// 扩展方法类
/// </summary>
public class EIMS3_AjaxMethod
{
    /// <summary>
    /// Request context held for the lifetime of the instance. Every handler reads its inputs from
    /// its Request collection and writes its whole answer to its Response; nothing else is returned
    /// to the caller.
    /// </summary>
    HttpContext _context;
    /// <summary>
    /// Model selector shared between a public handler and the private helpers it calls. It is
    /// assigned from the "Option" request value, with -1 when the value is missing or not a number.
    /// </summary>
    SitePublicEnum.Model Option;
    /// <summary>
    /// Navigation id assigned by several handlers from the request, defaulting to -1, and read by
    /// the private ColEnabled overload. Because it is instance state, a handler must assign it
    /// before calling that overload, otherwise the overload sees zero or a value left over from
    /// earlier.
    /// </summary>
    long NavigateId;
    /// <summary>
    /// Menu-type id, assigned and consumed the same way as NavigateId. SaveVirtual declares a local
    /// with the same name, which hides this field inside that method.
    /// </summary>
    long TypeId;

    /// <summary>
    /// Only stores the context. No request values are read until a handler method runs, so one
    /// instance can serve any single handler call.
    /// </summary>
    public EIMS3_AjaxMethod(HttpContext context)
    {
        this._context = context;
    }

    #region 后台商品列表 标签模板

    /// <summary>
    /// 获取需要删除的数据中是否包含设为手机端商品
    /// </summary>
    public void GetTerminalCondition()
    {
        // The table name arrives encrypted and is decrypted below with the site key. DeleteIds is
        // a comma-separated id list.
        string tableName = _context.Request["TableName"];
        string condition = _context.Request["DeleteIds"];
        // With no ids there is nothing to check, so an empty body is written before any decryption
        // or database work.
        if (string.IsNullOrEmpty(condition))
        {
            _context.Response.Write(string.Empty);
            return;
        }
        string result = string.Empty;
        // The reply always starts with the site's DesignFrom value. Device flags are appended
        // after a '|' only when exactly one content-table row is found.
        result = SitePublicValue.SiteInfo.DesignFrom.ToString();
        tableName = Encrypt.DecryptSES(tableName, SitePublicFunction.m_Key, "utf-8");
        // Empty entries are dropped before counting, so "5," counts as one id. With two or more
        // ids only the DesignFrom value is returned and no row is read.
        if (condition.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length > 1)
        {
            _context.Response.Write(result);
            return;
        }
        DataTable dtContent = null;
        // Only content-table rows carry the DeviceP/DeviceM/DeviceW/DeviceApp columns read below.
        // For any other table type the reply is just DesignFrom.
        EIMS3_BEnum.TableType type = EIMS3_BPublicFunction.GetNavigateDatatype(tableName);
        if (type == EIMS3_BEnum.TableType.内容表)
        {
            DBFactory db = DBFactory.Create(false);
            // Commas are trimmed from the single id before it is parsed. A non-numeric id becomes
            // -1, which matches no row and so adds no flags.
            try
            {
                //获取设备、终端列表
                dtContent = db.Factory.Open(tableName, null, ("Id=" + Convert.StrToLong(condition.Trim(new char[] { ',' }), -1)), "", 0, 0);
            }
            catch (Exception ex)
            {
                // On a read failure the factory is closed with true, the error is logged and an
                // empty reply is written, so the client receives neither DesignFrom nor flags.
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                _context.Response.Write(string.Empty);
                return;
            }
            db.CloseFactory(false);

            // Example: DesignFrom "2" and a row with DeviceP true, DeviceM false, DeviceW true and
            // DeviceApp false gives "2|1,0,1,0". Column values that don't parse as booleans count
            // as 0.
            if (dtContent != null && dtContent.Rows.Count > 0)
            {
                result += Convert.StrToBool(dtContent.Rows[0]["DeviceP"].ToString(), false) ? "|1" : "|0";
                result += Convert.StrToBool(dtContent.Rows[0]["DeviceM"].ToString(), false) ? ",1" : ",0";
                result += Convert.StrToBool(dtContent.Rows[0]["DeviceW"].ToString(), false) ? ",1" : ",0";
                result += Convert.StrToBool(dtContent.Rows[0]["DeviceApp"].ToString(), false) ? ",1" : ",0";
            }
        }
        _context.Response.Write(result);
        return;
    }

    /// <summary>
    /// 后台列表模板 保存列自定义设置
    /// </summary>
    public void ColSelectAll()
    {
        // The three shared fields are set here and then passed as arguments to FieldFactory and
        // FieldConfig below.
        Option = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], -1);
        NavigateId = Convert.StrToInt(_context.Request["NavigateId"], -1);
        TypeId = Convert.StrToInt(_context.Request["TypeId"], -1);
        // Ids, ColumnIds, Labels and IsShows are parallel comma lists in which position i
        // describes the same column. The loop runs over Ids, so the other three lists need at
        // least as many entries, or indexing throws and the catch answers "false".
        string columnIds = _context.Request["ColumnIds"];
        string ids = _context.Request["Ids"];
        string labels = _context.Request["Labels"];
        string isShows = _context.Request["IsShows"];
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Convert.StrToInt(_context.Request["DataType"], -1);

        string[] strIds = ids.Split(new char[] { ',' });
        string[] strColumnIds = columnIds.Split(new char[] { ',' });
        string[] strLabels = labels.Split(new char[] { ',' });
        string[] strIsShows = isShows.Split(new char[] { ',' });

        // Finds the type whose column configuration this type currently inherits. When that
        // differs from TypeId, the inherited rows are first copied onto TypeId so that the edits
        // below change TypeId's own rows and not the parent's.
        long oldTypeId = FieldFactory.Create(Option, NavigateId).GetInheritParentOptionColumnType(TypeId, dataType);
        string message = string.Empty;
        if (TypeId != oldTypeId)
        {
            //添加列自定义配置
            if (!FieldFactory.Create(Option, NavigateId).CopyTypeColumnConfig(oldTypeId, TypeId, dataType, out message))
            {
                // A failed copy answers "false," followed by the message from
                // CopyTypeColumnConfig, and nothing is saved.
                _context.Response.Write("false," + message);
                return;
            }
        }
        //获取列自定义配置列表
        List<FieldConfig> fieldConfigList = FieldConfig.Create(Option, NavigateId, TypeId, dataType);

        // Every exit path after this point closes the factory: with true after a failed save or an
        // exception, and with false after the whole loop succeeds.
        DBFactory db = DBFactory.Create(true);
        try
        {
            for (int i = 0; i < strIds.Length; i++)
            {
                // A non-numeric column id becomes -1. It matches no loaded config, so it leads to
                // a new record with ColumnId -1.
                int columnId = Convert.StrToInt(strColumnIds[i], -1);
                //根据columnId从列表中获取对应对象
                FieldConfig item = fieldConfigList.Find(delegate(FieldConfig fieldConfig)
                {
                    return fieldConfig.ColumnId == columnId;
                });
                // No saved config for this column under this type yet. A blank one with a negative
                // ID is created, filled in below and then added rather than updated.
                if (item == null)
                {
                    item = FieldConfig.Create(-1);
                }
                item.ColumnAliasName = strLabels[i];
                //系统自带列不能设为禁用
                item.Enabled = (Convert.StrToInt(strColumnIds[i], -1) > 10000 ? false : true);
                // Only the exact lowercase string "true" marks a column as shown. "True", "1" or a
                // missing entry all count as hidden.
                item.ShowInList = (strIsShows[i] == "true" ? true : false);

                // A negative ID marks the placeholder from FieldConfig.Create(-1). Its option,
                // navigation, type, device type and column id must be filled in before Add,
                // because the placeholder carries none of them.
                if (item.ID < 0)
                {
                    item.Option = Option;
                    item.NavigateId = NavigateId;
                    item.TypeId = TypeId;
                    item.DeviceType = dataType;
                    item.ColumnId = columnId;
                    // A failed Add or Update stops the loop at that column and answers a plain
                    // "false" without the message.
                    if (!item.Add(out message))
                    {
                        db.CloseFactory(true);
                        _context.Response.Write("false");
                        return;
                    }
                }
                else
                {
                    if (!item.Update(out message))
                    {
                        db.CloseFactory(true);
                        _context.Response.Write("false");
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            _context.Response.Write("false");
            return;
        }

        // Reached only when every column in the lists was saved without error.
        db.CloseFactory(false);
        _context.Response.Write("true");
    }

    /// <summary>
    /// 后台列表模板 设置列是否启用
    /// </summary>
    public void ColEnabled()
    {
        // Stores the shared fields that the private overload reads, then writes that overload's
        // string result directly as the reply.
        Option = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], -1);
        NavigateId = Convert.StrToInt(_context.Request["NavigateId"], -1);
        TypeId = Convert.StrToInt(_context.Request["TypeId"], -1);
        int id = Convert.StrToInt(_context.Request["Id"], -1);
        int columnId = Convert.StrToInt(_context.Request["ColumnId"], -1);
        string text = _context.Request["Label"];
        // Missing or unparsable boolean values default to false, so a request with neither flag
        // asks to disable and hide the column.
        bool enabled = Convert.StrToBool(_context.Request["Eabled"], false);
        bool showInList = Convert.StrToBool(_context.Request["ShowInList"], false);
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Convert.StrToInt(_context.Request["DataType"], -1);
        _context.Response.Write(ColEnabled(id, columnId, text, enabled, showInList, dataType));
    }

    /// <summary>
    /// Returns "0" on any rejection or failure, "1,&lt;id&gt;" when an existing config was updated
    /// or a new one added without a positive inherited type, and "2" when a new config was saved
    /// while the inherited type id is positive. An id of zero or below means the caller doesn't
    /// know the config row, so it is looked up by option, navigation, type, column and device type.
    /// </summary>
    string ColEnabled(long id, int columnId, string text, bool enabled, bool showInList, SitePublicEnum.DeviceDataType dataType)
    {
        string message = string.Empty;
        //非自定义列，不允许启用变更为否
        if ((columnId < 10000) && !enabled)
        {
            if (showInList)
            {
                //如果是系统列，但是存在列显示数据列自定义配置信息
                return "0";
            }
        }
        // An empty label is refused before any database work. ColEditLabel also reaches this
        // point, so label edits must always send the label.
        if (string.IsNullOrEmpty(text))
        {
            return "0";
        }

        // Every path below closes this factory: with true after a failed copy, save or exception,
        // and with false after a successful save.
        DBFactory dbFactory = DBFactory.Create(true);
        string tableName = string.Empty;
        try
        {
            FieldConfig config;
            if (id <= 0)
            {
                //获取对应列列自定义配置
                config = FieldConfig.Create(Option, NavigateId, TypeId, columnId, dataType);
                // An ID below 1 means no saved config matched this column under the current type
                // and device type.
                if (config.ID < 1)
                {
                    //如果不存在则判断是否需要将其上级菜单类型下的配置复制到当前菜单类型下
                    long oldTypeId = FieldFactory.Create(Option, NavigateId).GetInheritParentOptionColumnType(TypeId, dataType);
                    // A different type id means the configuration still comes from a parent type.
                    // It is copied first and the config for this column is then reloaded from the
                    // copied rows.
                    if (oldTypeId != TypeId)
                    {
                        //添加列自定义配置
                        if (!FieldFactory.Create(Option, NavigateId).CopyTypeColumnConfig(oldTypeId, TypeId, dataType, out message))
                        {
                            dbFactory.CloseFactory(true);
                            return "0";
                        }
                        //获取对应列列自定义配置
                        config = FieldConfig.Create(Option, NavigateId, TypeId, columnId, dataType);
                    }

                    // A zero navigation id is stored as -1. The other properties are taken from
                    // the shared fields and the arguments.
                    config.NavigateId = (NavigateId == 0 ? -1 : NavigateId);
                    config.Option = Option;
                    // Columns with ids of 10000 and up are always stored as disabled, whatever the
                    // request asked for.
                    config.Enabled = columnId < 10000 ? enabled : false;
                    config.ShowInList = showInList;
                    config.ColumnId = columnId;
                    config.TypeId = TypeId;
                    config.ColumnAliasName = text;
                    config.DeviceType = dataType;

                    //修改或添加列自定义配置
                    bool saved = (config.ID > 0) ? config.Update(out message) : config.Add(out message);
                    if (!saved)
                    {
                        dbFactory.CloseFactory(true);
                        return "0";
                    }

                    dbFactory.CloseFactory(false);
                    // Example: an inherited type id of 7 answers "2". An inherited type id of -1
                    // answers "1," followed by the id that Add assigned.
                    if (oldTypeId > 0)
                    {
                        return "2";
                    }
                    else
                    {
                        //列自定义配置添加成功
                        return "1," + config.ID;
                    }
                }
                // A config found for this column falls through to the shared update below, and its
                // id is used in the reply.
                id = config.ID;
            }
            else
            {
                // A known id loads the config directly. On this path the NavigateId property is
                // not reassigned; the other properties are overwritten below.
                config = FieldConfig.Create(id);
            }

            config.Option = Option;
            config.TypeId = TypeId;
            config.Enabled = columnId < 10000 ? enabled : false;
            config.ShowInList = showInList;
            config.ColumnId = columnId;
            config.ColumnAliasName = text;
            config.DeviceType = dataType;

            // A successful update answers "1,<id>". A failed one falls through to the final close
            // with true and "0".
            if (config.Update(out message))
            {
                dbFactory.CloseFactory(false);
                return "1," + id;
            }
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return "0";
        }

        dbFactory.CloseFactory(true);
        return "0";
    }

    /// <summary>
    /// 后台列表模板 设置列名称
    /// </summary>
    public void ColEditLabel()
    {
        // Label edits reuse ColEnabled with the same request keys, so the client must also send
        // Id, ColumnId, Eabled, ShowInList and DataType, or the column is saved as disabled and
        // hidden.
        this.ColEnabled();
    }

    /// <summary>
    /// 后台列表模板 设置列排序
    /// </summary>
    public void ColSubmitOrder()
    {
        Option = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], -1);
        NavigateId = Convert.StrToInt(_context.Request["NavigateId"], -1);
        int columnId = Convert.StrToInt(_context.Request["ColumnId"], -1);
        int order = Convert.StrToInt(_context.Request["Order"], -1);

        string message = string.Empty;
        // Loads the column definition by ColumnId. Option and NavigateId are stored in the fields
        // but are not used in choosing the column.
        Field column = Field.Create(columnId);
        // A missing column, or one whose ID is zero or below, answers "false" without a message.
        if (column == null || column.ID <= 0)
        {
            _context.Response.Write("false");
            return;
        }
        // A missing or non-numeric Order is stored as -1.
        column.Order = order;
        if (column.Update(out message))
        {
            _context.Response.Write("true");
            return;
        }
        // A failed update answers "false," followed by the update message.
        _context.Response.Write("false," + message);
        return;
    }

    #endregion
    #region 用户相关
    #region 导航串
    /// <summary>
    /// 获取导航菜单
    /// </summary>
    public void GetNaviData()
    {
        //条件与排序直接进入查询，只答复已登录的后台用户
        if (Convert.StrToLong(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1) == -1)
        {
            // Requests without a numeric loginid cookie get an empty reply and no query runs.
            return;
        }
        NavigateId = Convert.StrToInt(_context.Request["NavigateId"], -1);
        // Option defaults to 0 here and DataType to 1, unlike the -1 defaults used by the other
        // handlers.
        SitePublicEnum.Model type = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], 0);
        string overall_condition = _context.Request["Condition"];
        string order = _context.Request["Order"];
        int beginIndex = Convert.StrToInt(_context.Request["BeginIndex"], 0);
        int pageSize = Convert.StrToInt(_context.Request["PageSize"], 0);
        SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)Convert.StrToInt(_context.Request["DataType"], 1);

        Navigate curNavigate = Navigate.Create(NavigateId);
        string tableName = string.Empty;
        int dataTypeTableId = -1;
        AdminUser loginUser = AdminUser.Current();
        // For content modules the content table is queried. Rows belong to this navigation either
        // directly through NavigateId or, when a type table exists, through a TypeId whose type
        // row has this NavigateId.
        if (type == SitePublicEnum.Model.内容模块)
        {
            tableName = curNavigate.ContentTable;
            dataTypeTableId = curNavigate.ContentTableId;
            string typetable = curNavigate.TypeTable;
            if (string.IsNullOrEmpty(typetable))
            {
                // Example: Condition "IsShow=1", NavigateId 5 and no type table give "IsShow=1 and
                // NavigateId=5". An empty Condition gives just "NavigateId=5".
                overall_condition += (string.IsNullOrEmpty(overall_condition) ? "NavigateId=" + NavigateId : " and NavigateId=" + NavigateId);
            }
            else
            {
                overall_condition += (string.IsNullOrEmpty(overall_condition) ? "TypeId in (select Id from " + typetable + " where NavigateId=" + NavigateId + ")" : " and TypeId in (select Id from " + typetable + " where NavigateId=" + NavigateId + ")");
            }
        }
        else if (type == SitePublicEnum.Model.菜单模块)
        {
            // For menu modules the type table itself is queried by NavigateId.
            tableName = curNavigate.TypeTable;
            dataTypeTableId = curNavigate.TypeTableId;
            overall_condition += (string.IsNullOrEmpty(overall_condition) ? "NavigateId=" + NavigateId : " and NavigateId=" + NavigateId);
            // Also leaves out every type id listed in T_BPower as a 'navigate' row under this
            // navigation for the logged-in admin.
            overall_condition += " and Id not in (select PowerId from T_BPower where [Type]='navigate' and ParentId=" + NavigateId + " and UserId=" + loginUser.ID + ")";
        }
        else
        {
            // Any other model gets an empty reply.
            return;
        }
        // The table id picks the data collection. BeginIndex and PageSize are passed through for
        // paging, and both default to 0.
        List<IService> childrens = DataCollectionFactory.CreateByTable(dataTypeTableId).CreateGeneral().ChildrensByObject(deviceType, overall_condition, order, beginIndex, pageSize);
        if (childrens == null || childrens.Count <= 0)
        {
            // No rows gives an empty reply rather than "[]".
            return;
        }
        StringBuilder sb = new StringBuilder("[");
        foreach (IDataType dataUnit in childrens)
        {
            // The first object is recognized by the builder still holding only "[", so only later
            // objects get a leading comma. Example: two rows give "[{...},{...}]".
            if (sb.ToString() == "[")
            {
                // Names are JavaScript-string-encoded so that quotes inside them can't break the
                // single-quoted values.
                sb.Append("{'Id':").Append(dataUnit.ID).Append(",'Name':'").Append(HttpUtility.JavaScriptStringEncode(dataUnit.GetPropertyToString("Name"))).Append("'").Append(",'ParentId':").Append(dataUnit.ParentId).Append("}");
            }
            else
            {
                sb.Append(",{'Id':").Append(dataUnit.ID).Append(",'Name':'").Append(HttpUtility.JavaScriptStringEncode(dataUnit.GetPropertyToString("Name"))).Append("'").Append(",'ParentId':").Append(dataUnit.ParentId).Append("}");
            }
        }
        sb.Append("]");

        // The reply is declared as UTF-8 HTML text even though it carries an array literal.
        _context.Response.AddHeader("Content-Type", "text/html; charset=UTF-8");
        _context.Response.Write(sb.ToString());
    }
    #endregion
    #region 物流相关

    /// <summary>
    /// 添加地区配送
    /// </summary>
    public void GetCarriageCompany()
    {
        int carriageId = Convert.StrToInt(_context.Request["CarriageId"], -1);
        // A missing or negative CarriageId gets an empty reply.
        if (carriageId < 0)
        {
            return;
        }
        string condition = string.Empty;
        // Lists the companies of that carriage way, highest id first. The condition returned
        // through the out parameter is not used.
        List<CarriageCompany> list = CarriageCompanyCollection.Create().ChildrensByObject("CarriageWayId=" + carriageId, "Id desc", 0, 0, out condition);
        if (list != null && list.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            foreach (CarriageCompany item in list)
            {
                // Each object is appended with a trailing comma, and the name is
                // JavaScript-encoded.
                sb.Append("{'Id':" + item.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(item.Name) + "'},");
            }
            // Removing the last character drops the trailing comma. Example: two companies give
            // "[{'Id':9,'Name':'A'},{'Id':4,'Name':'B'}]".
            sb = sb.Remove(sb.Length - 1, 1);
            sb.Append("]");
            // An empty list writes nothing, so the client gets an empty body rather than "[]".
            _context.Response.Write(sb);
        }
    }

    /// <summary>
    /// 修改配送状态
    /// </summary>
    public void ChangeCarriageWayStatus()
    {
        int id = Convert.StrToInt(_context.Request["Id"], -1);
        bool status = Convert.StrToBool(_context.Request["Status"], false);
        string message = string.Empty;
        Carriage carriage = Carriage.Create(id);
        // A null carriage gets an empty reply.
        if (carriage == null)
        {
            return;
        }
        carriage.IsUsed = status;
        // Writes "1" only when the update succeeds. A failed update writes nothing.
        if (carriage.Update(out message))
        {
            _context.Response.Write(1);
        }
    }

    /// <summary>
    /// 更改状态
    /// </summary>
    public void LocalCompany()
    {
        int id = Convert.StrToInt(_context.Request["Id"], -1);
        bool status = Convert.StrToBool(_context.Request["Status"], false);
        // Same pattern as ChangeCarriageWayStatus, applied to a carriage company's isUsed flag.
        CarriageCompany cc = CarriageCompany.Create(id);
        if (cc == null)
        {
            return;
        }
        cc.isUsed = status;
        string message = string.Empty;
        // Only success writes "1". A failure leaves the body empty.
        if (cc.Update(out message))
        {
            _context.Response.Write(1);
        }
    }



    #endregion
    #endregion

    #region 商品列表批量调整价格

    /// <summary>
    /// 批量调整商品价格
    /// </summary>
    public void ChangeProductPrice()
    {
        string FieldName = _context.Request["PriceField"];
        bool isUp = Convert.StrToBool(_context.Request["IsUp"], false);
        double percent = Convert.StrToDouble(_context.Request["Percent"], 0);

        // The field name is filtered before it is put into the SQL expression below.
        FieldName = Utility.FilteSqlInfusion(FieldName);

        string message = string.Empty;
        // Percent is a fraction. Example: 0.1 with IsUp true gives the factor 1.1, and with IsUp
        // false gives 0.9. A missing Percent gives a factor of 1.
        if (isUp)
        {
            percent = 1 + percent;
        }
        else
        {
            percent = 1 - percent;
        }

        // The provider name picks the SQL dialect. "mssql" gets a cast to numeric(10,2) around
        // round(...,2), and every other provider only rounds.
        string dataProvider = SitePublicFunction.GetDataProvider(out message);
        // Example: PriceField "Price" and a factor of 1.1 on mssql give "case when Price is null
        // then 0 else cast(round(Price*1.1,2) as numeric(10,2)) end". Null prices are set to 0
        // rather than left null.
        string valueExpress = "case when " + FieldName + " is null then 0 else cast(round(" + FieldName + "*" + percent + ",2) as numeric(10,2)) end";
        if (dataProvider != "mssql")
        {
            valueExpress = "case when " + FieldName + " is null then 0 else round(" + FieldName + "*" + percent + ",2) end";
        }
        ProductCollection products = ProductCollection.Create();
        // Runs a single update with an empty condition. Only success writes "true"; a failure
        // leaves the reply empty.
        if (products.Update(new FieldCollect(FieldName), new FieldValueCollect(new FieldValueCalculate(FieldName, valueExpress)), "", out message))
        {
            _context.Response.Write("true");
        }
    }

    #endregion

    #region 系统设置 发送验证码

    /// <summary>
    /// 系统设置页面发送验证码
    /// </summary>
    public void SendCodeSysSet()
    {
        // CheckType 1 sends a verification code to a mobile number and 2 sends one to an email
        // address, both for the site owner. Any other value answers "false" without calling the
        // service.
        int checkType = Convert.StrToInt(_context.Request["CheckType"], -1);
        string MobileOrEmail = _context.Request["MobileOrEmail"];
        long ownerId = SitePublicValue.SiteInfo.OwnerId;
        bool result = false;
        string message = string.Empty;
        // The service object is disposed when the using block ends, on the early return as well.
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            if (checkType == 1)
            {
                result = CloudLogic.Cloud_Msg_SendVerifyMobile(ownerId, MobileOrEmail, out message);
            }
            else if (checkType == 2)
            {
                result = CloudLogic.Cloud_Msg_SendVerifyEmail(ownerId, MobileOrEmail, out message);
            }
            else
            {
                _context.Response.Write("false");
                return;
            }
        }
        // A failed send answers with the service's message text rather than "false".
        if (!result)
        {
            _context.Response.Write(message);
            return;
        }
        _context.Response.Write("true");
    }

    /// <summary>
    /// 提交验证
    /// </summary>
    public void CommitCheck()
    {
        int checkType = Convert.StrToInt(_context.Request["CheckType"], -1);
        string MobileOrEmail = _context.Request["MobileOrEmail"];
        string VerifyCode = _context.Request["Code"];
        // Collects the two T_Options columns to write, chosen by CheckType. The flag column is
        // added first so that it pairs with the first value in fv.
        FieldCollect fc = new FieldCollect();
        // An empty code gets a prompt message before any service call.
        if (string.IsNullOrEmpty(VerifyCode))
        {
            _context.Response.Write("请输入验证码");
            return;
        }
        long ownerId = SitePublicValue.SiteInfo.OwnerId;
        string message = string.Empty;
        string checkTypeString = string.Empty;
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            if (checkType == 1)
            {
                // A failed mobile check answers with the service message, and nothing is stored.
                if (!CloudLogic.Cloud_Msg_VerifyMobile(ownerId, VerifyCode, out message))
                {
                    _context.Response.Write(message);
                    return;
                }
                fc.Add("ManagerMobileChecked");
                fc.Add("ManagerMobile");
                checkTypeString = "手机";
            }
            else if (checkType == 2)
            {
                // Same check for email. The trailing space in the label only changes the prompt
                // text.
                if (!CloudLogic.Cloud_Msg_VerifyEmail(ownerId, VerifyCode, out message))
                {
                    _context.Response.Write(message);
                    return;
                }
                fc.Add("ManagerEmailChecked");
                fc.Add("ManagerEmail");
                checkTypeString = "邮箱 ";
            }
            else
            {
                _context.Response.Write("无效的操作");
                return;
            }
        }

        // The address is checked only after the code has been verified, so a valid code without an
        // address still gets the prompt.
        if (string.IsNullOrEmpty(MobileOrEmail))
        {

            _context.Response.Write("请输入有效的" + checkTypeString);
            return;
        }

        // The values pair in order with fc: the checked flag becomes true and the address becomes
        // MobileOrEmail.
        FieldValueCollect fv = new FieldValueCollect(true, MobileOrEmail);
        DBFactory db = DBFactory.Create(false);
        try
        {
            // The update uses an empty condition, and a negative affected count is treated as
            // failure.
            if (db.Factory.Update("T_Options", fc, fv, string.Empty) < 0)
            {
                db.CloseFactory(true);
                _context.Response.Write("false");
                return;
            }
            db.CloseFactory(false);
        }
        catch (Exception dbEx)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(dbEx);
            _context.Response.Write("false");
            return;
        }
        _context.Response.Write("true");
    }

    #endregion

    #region 系统设置 新增权限验证

    /// <summary>
    /// 获取云端账号信息
    /// </summary>
    public void GetUserInfo()
    {
        string message = string.Empty;
        long account = Convert.StrToLong(_context.Request["Account"], -100);
        // Accounts below 2000, including a missing value that defaults to -100, get an empty reply
        // and no service call.
        if (account < 2000)
        {
            return;
        }
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            DataRow userInfo = CloudLogic.Cloud_Get_User_UserInformation(account, out message);
            // An account the cloud service doesn't know gets an empty reply.
            if (userInfo == null)
            {
                return;
            }
            // Builds a single-quoted object from the row's id, name and register_time. Name and
            // RegistTime are inserted as they come from the row.
            _context.Response.Write("{'Id':" + userInfo["id"] + ",'Name':'" + userInfo["name"] + "','RegistTime':'" + userInfo["register_time"] + "'}");
        }
    }

    /// <summary>
    /// 添加本地员工
    /// </summary>
    public void AddEimsId()
    {
        long account = Convert.StrToLong(_context.Request["Account"], -1);
        int powerId = Convert.StrToInt(_context.Request["PowerId"], -1);
        bool isSaveUserLimit = Convert.StrToBool(_context.Request["IsSaveUserLimit"], false);
        string message = string.Empty;
        long siteId = SitePublicValue.SiteId;
        // The user is loaded before the account check, so the owner test below uses this local
        // record.
        AdminUser CurrentUser = AdminUser.Create(account);
        //检查账号是否合法
        if (account < 2000)
        {
            //无效的EIMSID
            return;
        }
        // An existing local user whose SoftPower is "拥有权" is refused with a message and is not
        // sent to the cloud.
        if (CurrentUser.ID > 0 && CurrentUser.SoftPower.Trim() == "拥有权")
        {
            _context.Response.Write("该账号是该网站的拥有者，无需添加！");
            return;
        }
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            // Grants the account through the cloud service with the current admin as operator. Its
            // message is written on failure.
            if (!CloudLogic.Cloud_Save_ImpowerUser(siteId, AdminUser.Current().ID, account, 0, out message))
            {
                _context.Response.Write(message);
                return;
            }

            //刷新管理员列表
            message = RefreshRemoteData();
            if (message != string.Empty)
            {
                _context.Response.Write(message);
                return;
            }
        }
        _context.Response.Write("true");
    }

    /// <summary>
    /// 添加组
    /// </summary>
    public void AddGroup()
    {
        long groupId = Convert.StrToLong(_context.Request["GroupId"], -1);
        int powerId = Convert.StrToInt(_context.Request["PowerId"], -1);
        string message = string.Empty;
        long siteId = SitePublicValue.SiteId;
        long loginId = AdminUser.Current().ID;
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            // Same flow as AddEimsId, for a whole group: grant remotely, refresh locally, then
            // answer "true" only when both give no message.
            if (!CloudLogic.Cloud_Save_ImpowerGroup(siteId, loginId, groupId, 0, out message))
            {
                _context.Response.Write(message);
                return;
            }

            //刷新管理员列表
            message = RefreshRemoteData();
            if (message != string.Empty)
            {
                _context.Response.Write(message);
                return;
            }
        }
        _context.Response.Write("true");
    }

    /// <summary>
    /// Returns the message of the authorization-list sync. Both branches return it, so callers
    /// treat any non-empty string as a failure.
    /// </summary>
    string RefreshRemoteData()
    {
        string message = string.Empty;
        long iSiteId = SitePublicValue.SiteId;
        SynCloudData synData = SynCloudData.Create(iSiteId);
        if (!synData.Cloud_Get_User_ImpowerList(out message))
        {
            return message;
        }
        return message;
    }

    #endregion
    #region 系统设置 删除权限

    /// <summary>
    /// 删除组
    /// </summary>
    public void DelGroup()
    {
        string ids = _context.Request["GroupIds"];
        if (string.IsNullOrEmpty(ids))
        {
            _context.Response.Write("请选择需要删除的权限组");
            return;
        }
        // Groups are deleted one at a time through the cloud service, and the first failure stops
        // the loop.
        string[] strIds = ids.Split(new char[] { ',' });
        string message = string.Empty;
        long iSiteId = SitePublicValue.SiteId;
        // The operator id comes from the loginid cookie, parsed as an int and widened to long. It
        // is -1 when the cookie is missing.
        long loginUid = Convert.StrToInt(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1); ;
        string errMsgIds = string.Empty;
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            foreach (string item in strIds)
            {
                if (!CloudLogic.Cloud_Delete_UserGroup(iSiteId, loginUid, Convert.StrToLong(item, 0), out message))
                {
                    // Because the loop breaks at once, errMsgIds only ever holds the single
                    // failing id.
                    errMsgIds = (string.IsNullOrEmpty(errMsgIds) ? item : "," + item);
                    break;
                }
            }
        }
        // The local list is refreshed only when every group was deleted, and the refresh result is
        // not checked.
        if (string.IsNullOrEmpty(errMsgIds))
        {
            RefreshRemoteData();
            _context.Response.Write("true");
            return;
        }
        // On failure the service message is written, not the failing id.
        _context.Response.Write(message);
        return;
    }
    /// <summary>
    /// 删除客户端组中的用户
    /// </summary>
    public void DeleteUserInGroup()
    {
        long id = Convert.StrToLong(_context.Request["Id"], -1);
        long groupId = Convert.StrToLong(_context.Request["GroupId"], -1);
        // Either id missing or negative gets an empty reply.
        if (id < 0 | groupId < 0)
        {
            return;
        }
        string message = string.Empty;
        long siteId = SitePublicValue.SiteId;
        long loginId = AdminUser.Current().ID;
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            // The user is removed from the group remotely first. The local row is deleted only
            // after the remote call succeeds.
            if (!CloudLogic.Cloud_Delete_RemoveUserFromGroup(siteId, loginId, groupId, id, out message))
            {
                _context.Response.Write(message);
                return;
            }
            DBFactory db = DBFactory.Create(false);
            try
            {
                //删除本地用户信息
                db.Factory.Delete(CloudTempTableName.T_TempGroupUserList.ToString(), "id=" + id);
            }
            catch (Exception dbEx)
            {
                // A local delete error answers with the exception text, although the remote
                // removal has already happened.
                db.CloseFactory(true);
                _context.Response.Write(dbEx.Message);
                return;
            }
            db.CloseFactory(false);
            _context.Response.Write("true");
        }
    }
    /// <summary>
    /// 批量删除用户
    /// </summary>
    public void DelSiteUser()
    {
        string eimsIds = _context.Request["EimsIds"];
        if (string.IsNullOrEmpty(eimsIds))
        {
            _context.Response.Write("请选择需要删除的用户");
            return;
        }
        // Each account is looked up in the local authorized-user table to find its group, then
        // removed remotely. Failures are collected and the loop continues.
        string[] arrayEimsId = eimsIds.Split(new char[] { ',' });
        string message = string.Empty;
        long siteId = SitePublicValue.SiteId;
        long loginId = Convert.StrToInt(EIMS3_BPublicFunction.GetCookieParas("loginid"), -1);
        long groupId = -1;
        string errMsgIds = string.Empty;
        foreach (string item in arrayEimsId)
        {
            DBFactory dbFac = DBFactory.Create(false);
            DataTable tempUser = null;
            try
            {
                tempUser = dbFac.Factory.Open(CloudTempTableName.T_TempImpowerUser.ToString(), null, ("id=" + Convert.StrToLong(item, 0)), "", 0, 1);
            }
            catch (Exception dbEx)
            {
                // A local read error stops the whole batch with the exception text. Accounts
                // handled before it keep their remote result.
                dbFac.CloseFactory(true);
                SitePublicFunction.RecordError(dbEx);
                _context.Response.Write(dbEx.Message);
                return;
            }
            dbFac.CloseFactory(false);

            // A missing row or an empty group_id passes -1 as the group to the service.
            if (tempUser == null || tempUser.Rows.Count == 0 || string.IsNullOrEmpty(tempUser.Rows[0]["group_id"].ToString()))
            {
                groupId = -1;
            }
            else
            {
                groupId = Convert.StrToLong(tempUser.Rows[0]["group_id"].ToString(), -1);
            }
            using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
            {
                if (!CloudLogic.Cloud_Delete_ImpowerUser(siteId, loginId, groupId, Convert.StrToLong(item, 0), out message))
                {
                    // Example: "3001,3002,3003" with 3002 and 3003 failing gives errMsgIds
                    // "3002,3003".
                    errMsgIds += (string.IsNullOrEmpty(errMsgIds) ? item : "," + item);
                }
            }
        }
        // The local list is refreshed only when every account was removed. A partial success
        // leaves the local list unrefreshed.
        if (string.IsNullOrEmpty(errMsgIds))
        {
            RefreshRemoteData();
            _context.Response.Write("true");
            return;
        }
        _context.Response.Write("删除 犀牛账号 " + errMsgIds + " 失败");
        return;
    }
    #endregion
    #region 内容列表标签，类型选择框
    /// <summary>
    /// 所有可管理子菜单类型
    /// </summary>
    public void GetSubType()
    {
        Option = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], -1);
        NavigateId = Convert.StrToInt(_context.Request["NavigateId"], -1);
        TypeId = Convert.StrToInt(_context.Request["TypeId"], -1);
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Convert.StrToInt(_context.Request["DataType"], -1);
        AdminUser loginUser = AdminUser.Current();

        StringBuilder sb = new StringBuilder("[");
        // The user module lists the child user groups of TypeId. Every other model lists the child
        // menu types of the navigation.
        if (Option == SitePublicEnum.Model.用户模块)
        {
            List<UserGroup> types = null;
            // Owners see every child group. Other admins see groups whose BackUGroupId is below 1
            // or equals their own user id.
            if (loginUser.IsOwer)
            {
                types = UserGroup.Create(TypeId).Childrens;
            }
            else
            {
                types = UserGroup.Create(TypeId).Childrens.FindAll(delegate(UserGroup item) { return (item.BackUGroupId < 1 || item.BackUGroupId == loginUser.ID); });
            }
            foreach (UserGroup item in types)
            {
                sb.Append("{");
                // Keys are unquoted and names are inserted raw between single quotes, so the reply
                // is a JavaScript literal rather than strict JSON.
                sb.Append("Id:").Append(item.ID).Append(",").Append("Name:'").Append(item.Name).Append("'");
                sb.Append("},");
            }
        }
        else
        {
            // Child types are kept only when the admin holds the navigate rule for that type.
            List<IDataType> types = Navigate.Create(NavigateId).CreateType(TypeId).Childrens.FindAll(delegate(IDataType item) { return loginUser.HasNavigateRule(item.NavigateId, item.ID); });
            foreach (IDataType item in types)
            {
                sb.Append("{");
                sb.Append("Id:").Append(item.ID).Append(",").Append("Name:'").Append(item.GetPropertyToString("Name")).Append("'");
                sb.Append("},");
            }
        }
        // The trailing comma is trimmed, and no children gives "[]".
        _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
    }
    /// <summary>
    /// 获取所有菜单类型
    /// </summary>
    public void GetAllType()
    {
        Option = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], -1);
        NavigateId = Convert.StrToLong(_context.Request["NavigateId"], -1);
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Convert.StrToInt(_context.Request["DataType"], -1);
        AdminUser loginUser = AdminUser.Current();
        StringBuilder sb = new StringBuilder("[");
        string message = string.Empty;
        // Only the menu model produces entries. Every other Option answers "[]".
        if (Option == SitePublicEnum.Model.菜单模块)
        {
            Navigate navi = Navigate.Create(NavigateId);
            if (navi.ID <= 0)
            {
                // An unknown navigation gets an empty reply rather than "[]".
                return;
            }
            // Reads the types of this navigation for the requested device type, then keeps those
            // the admin holds a rule for.
            List<IDataType> types = navi.TypeCollection.ChildrensByObject(dataType, "NavigateId=" + NavigateId, string.Empty, 0, 0);
            List<IDataType> ownIds = types.FindAll(delegate(IDataType item) { return loginUser.HasNavigateRule(item.NavigateId, item.ID); });
            foreach (IDataType item in ownIds)
            {
                sb.Append("{");
                // ParentId is included so the client can rebuild the tree.
                sb.Append("Id:").Append(item.ID).Append(",").Append("Name:'").Append(item.GetPropertyToString("Name")).Append("'").Append(",").Append("ParentId:").Append(item.ParentId);
                sb.Append("},");
            }
        }
        _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
    }

    #endregion
    #region 内容
    #region 内容审核
    /// <summary>
    /// 内容审核
    /// </summary>
    public void CheckContent()
    {
        NavigateId = Convert.StrToInt(_context.Request["NavigateId"], -1);
        long dataLineId = Convert.StrToInt(_context.Request["LineId"], -1);
        int isAudit = Convert.StrToInt(_context.Request["Audit"], -1);
        string message = string.Empty;
        // The content row is loaded through its navigation, so LineId must belong to NavigateId.
        IDataContent content = Navigate.Create(NavigateId).CreateContent(dataLineId);
        if (content.ID < 1)
        {
            _context.Response.Write("false");
        }
        // Audit 1 marks the content audited and 0 clears the mark. Any other value leaves the flag
        // as it was before Update runs.
        if (isAudit == 1)
        {
            content.IsAudited = true;
        }
        else if (isAudit == 0)
        {
            content.IsAudited = false;
        }
        if (!content.Update(out message))
        {
            _context.Response.Write("false," + message);
        }
        _context.Response.Write("true");
    }
    #endregion
    #region 批量设置行显示
    /// <summary>
    /// 批量设置行显示
    /// </summary>
    public void BatchChangeLineShow()
    {
        long navigateId = Convert.StrToLong(_context.Request["NavigateId"], -1);
        bool isShow = Convert.StrToBool(_context.Request["IsShow"], false);
        // LineIds is filtered, split with empty entries removed, and non-numeric ids become -1.
        string lineIds = Utility.FilteSqlInfusion(_context.Request["LineIds"]);
        if (navigateId < 1 || string.IsNullOrEmpty(lineIds))
        {
            _context.Response.Write("false");
        }
        Navigate naviObj = Navigate.Create(navigateId);
        string[] strId = lineIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        long[] ids = new long[strId.Length];
        for (int i = 0; i < strId.Length; i++)
        {
            ids[i] = Convert.StrToLong(strId[i], -1);
        }
        string message = string.Empty;
        // Loads the selected content rows, which serve as masters for the product case below.
        List<IDataContent> masterDataList = naviObj.CreateContent(ids);
        DBFactory db = DBFactory.Create(true);
        try
        {
            // For DataTypeId 1 the flag is applied to every row that shares a MasterId with a
            // selected row, so all variants of a product change together. Example: selected rows
            // with MasterId 8 and 9 give the condition "MasterId in (8,9)".
            if (naviObj.DataTypeId == 1)
            {
                //产品  设置主从
                StringBuilder mIds = new StringBuilder();
                masterDataList.ForEach(delegate(IDataContent item)
                {
                    mIds.Append(",").Append(item.GetPropertyToString("MasterId"));
                });
                IContentCollection dataList = naviObj.ContentCollection;
                List<IDataContent> list = dataList.ChildrensByObject("MasterId in (" + mIds.ToString().TrimStart(new char[] { ',' }) + ")", string.Empty, 0, 0);
                foreach (IDataContent item in list)
                {
                    item.SetProperty("IsShow", isShow);
                    // Each failure message is written as the loop goes on, and the reply ends with
                    // "true" once the loop completes.
                    if (!item.Update(out message))
                    {
                        _context.Response.Write(message);
                    }
                }
            }
            else
            {
                // For every other data type only the selected rows themselves change.
                foreach (IDataContent item in masterDataList)
                {
                    item.SetProperty("IsShow", isShow);
                    if (!item.Update(out message))
                    {
                        _context.Response.Write(message);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            _context.Response.Write(ex.Message);
            return;
        }
        db.CloseFactory(false);
        _context.Response.Write("true");
        return;
    }
    #endregion
    #endregion
    #region 用户设置
    /// <summary>
    /// 批量设置用户分组
    /// </summary>
    public void User_SetGroup()
    {
        string userIds = Utility.FilteSqlInfusion(_context.Request["UserIds"]);
        // The group id is read from the request key "GroudId", and a value of zero or below counts
        // as missing.
        long groupId = Convert.StrToLong(_context.Request["GroudId"], -1);
        if (string.IsNullOrEmpty(userIds) || groupId <= 0)
        {
            _context.Response.Write("false");
        }
        // Each user is loaded and moved to the group separately. A failed update writes
        // "false,<message>" and the loop goes on to the next user.
        string[] ids = userIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string message = string.Empty;
        foreach (string strId in ids)
        {
            User usr = User.Create(Convert.StrToLong(strId, -1));
            usr.GroupId = groupId;
            if (!usr.Update(out message))
            {
                _context.Response.Write("false," + message);
            }
        }
        _context.Response.Write("true");
    }
    /// <summary>
    /// 设置用户锁定状态
    /// </summary>
    public void User_Lock()
    {
        long id = Convert.StrToLong(_context.Request["Id"], -1);
        bool isLocked = Convert.StrToBool(_context.Request["IsLocked"], false);
        if (id < 1)
        {
            _context.Response.Write("false");
        }
        string message = string.Empty;
        User usr = User.Create(id);
        // Sets the lock flag on the loaded user and saves it. The update message, if any, is
        // written before the final "true".
        usr.IsLocked = isLocked;
        if (usr.Update(out message))
        {
            _context.Response.Write(message);
        }
        _context.Response.Write("true");
    }
    #endregion
    #region 系统设置
    /// <summary>
    /// 备份数据库
    /// </summary>
    public void Sys_BackUp()
    {
        EIMS3_BBackupData backuper = new EIMS3_BBackupData();
        // Uses the backup class with its default constructor and replies with the string that
        // BackupData returns.
        _context.Response.Write(backuper.BackupData());
    }
    #endregion

    #region 反标签模板

    /// <summary>
    /// 更改订单的状态
    /// </summary>
    public void ChangeOrderStatus()
    {
        long orderid = Convert.StrToLong(_context.Request["Id"], -1);
        int status = Convert.StrToInt(_context.Request["Status"], -1);

        string message = string.Empty;
        Order order = Order.Create(orderid);
        // The status message is sent only after the state change succeeds, because &&
        // short-circuits. Either failure answers "false," with the message of the last call that
        // ran.
        if (order.ChangeState(status, out message) && order.SendOrderStatusMsg(status, out message))
        {
            _context.Response.Write("true");
        }
        else
        {
            _context.Response.Write("false," + message);
        }
    }

    /// <summary>
    /// 获取部门类别
    /// </summary>
    public void GetDepartmentsTypes()
    {
        long parentId = Convert.StrToLong(_context.Request["parentId"], -1);
        StringBuilder sb = new StringBuilder("[");
        // Lists the child department types of parentId as {Id,Name} objects. No children gives
        // "[]".
        DepartmentType.Create(parentId).Childrens.ForEach(delegate(DepartmentType item)
        {
            sb.Append("{");
            sb.Append("Id:").Append(item.ID).Append(",").Append("Name:'").Append(item.Name).Append("'");
            sb.Append("},");
        });
        _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
    }

    /// <summary>
    /// 获取部门
    /// </summary>
    public void GetDepartments()
    {
        long typeId = Convert.StrToLong(_context.Request["TypeId"], -1);
        string condition = string.Empty;
        // Departments whose TypeId matches, listed without paging arguments.
        List<Department> departments = DepartmentCollection.Create().ChildrensByObject("TypeId=" + typeId, string.Empty, 0, 0, ref condition);
        StringBuilder sb = new StringBuilder("[");
        foreach (Department item in departments)
        {
            sb.Append("{");
            sb.Append("Id:").Append(item.ID).Append(",").Append("Name:'").Append(item.Name).Append("'");
            sb.Append("},");
        }
        _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
    }

    /// <summary>
    /// 获取导航下所有菜单
    /// </summary>
    public void GetNaivgateAllTypes()
    {
        long navigateId = Convert.StrToLong(_context.Request["NavigateId"], -1);
        // The data type is read from the lowercase key "dataType" and placed as a number into the
        // DeviceType condition.
        long dataType = Convert.StrToLong(_context.Request["dataType"], -1);

        List<IDataType> types = Navigate.Create(navigateId).TypeCollection.ChildrensByObject("NavigateId=" + navigateId + " And DeviceType=" + dataType, string.Empty, 0, 0);
        AdminUser loginUser = AdminUser.Current();
        // Keeps only the types the current admin holds a navigate rule for.
        types = types.FindAll(delegate(IDataType item) { return loginUser.HasNavigateRule(item.NavigateId, item.ID); });

        StringBuilder sb = new StringBuilder("[");
        foreach (IDataType item in types)
        {
            sb.Append("{");
            // ParentId is written as a quoted string, while Id is written as a number.
            sb.Append("Id:").Append(item.ID).Append(",").Append("ParentId:'").Append(item.GetPropertyToString("ParentId")).Append("'").Append(",");
            sb.Append("Name:'").Append(item.GetPropertyToString("Name")).Append("'");
            sb.Append("},");
        }
        _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
    }

    /// <summary>
    /// 导入数据时的业务判断
    /// </summary>
    public void ImportDataChk()
    {
        long navigateId = Convert.StrToLong(_context.Request["NavigateId"], -1);
        string tableKey = Utility.FilteSqlInfusion(_context.Request["ddlTableTypeId"]);

        Navigate navigate = Navigate.Create(navigateId);
        // Answers "1" when the navigation has the table the import targets: the type table for
        // "bd_import_type" and the content table for "bd_import_content". Anything else, including
        // an unknown key, answers "-1".
        if (tableKey == "bd_import_type")
        {
            if (navigate.TypeTableId > 0)
            {
                _context.Response.Write("1");
                return;
            }
        }
        else if (tableKey == "bd_import_content")
        {
            if (navigate.ContentTableId > 0)
            {
                _context.Response.Write("1");
                return;
            }
        }
        _context.Response.Write("-1");
    }

    /// <summary>
    /// 备份数据库
    /// </summary>
    public void BackDBS()
    {
        string fileName = Utility.FilteSqlInfusion(_context.Request["FileName"]);
        // The file name is filtered before it reaches the backup class, and BackupData's result
        // string is the reply.
        EIMS3_BBackupData backuper = new EIMS3_BBackupData(fileName);
        _context.Response.Write(backuper.BackupData());
    }

    /// <summary>
    /// 还原数据库
    /// </summary>
    public void RestoreDBS()
    {
        string fileName = _context.Request["FileName"];
        if (string.IsNullOrEmpty(fileName))
        {
            _context.Response.Write("请选择需要还原的备份文件");
            return;
        }
        EIMS3_BBackupData backuper = new EIMS3_BBackupData(fileName);
        try
        {
            // Restores first, then resets the start numbers of all tables, and only then removes
            // the temp999999 directory.
            string result = backuper.RestoreData();
            TableFactory.ResetAllTableStartNO();
            //清理系统还原时可能存在的temp999999临时文件
            string path = System.Web.HttpContext.Current.Server.MapPath("/temp999999");
            // The directory is created if missing so that the Delete call has something to remove.
            // Directory.Delete without recursion throws when the directory contains files, and the
            // catch then reports a failed restore even though RestoreData has already run.
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            System.IO.Directory.Delete(path);
            _context.Response.Write(result);
        }
        catch (Exception ex)
        {
            SitePublicFunction.RecordError(ex);
            _context.Response.Write("数据库还原失败");
        }
    }

    /// <summary>
    /// 删除备份文件
    /// </summary>
    public void DeleteDBS()
    {
        string fileName = _context.Request["FileName"];
        if (string.IsNullOrEmpty(fileName))
        {
            _context.Response.Write("请选择需要删除的备份文件");
            return;
        }
        // Path.GetFileName keeps only the last segment of the request value, so the path always
        // points directly inside /BackUp. Example: "../x.bak" becomes "x.bak".
        string path = System.Web.HttpContext.Current.Server.MapPath("/BackUp/" + System.IO.Path.GetFileName(fileName));
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }
        // Answers "1" whether or not the file existed.
        _context.Response.Write(1);
    }

    /// <summary>
    /// 微信菜单栏 导航条数
    /// </summary>
    public void WeixinNavigatesNumber()
    {
        int navigateId = Convert.StrToInt(_context.Request["Id"], -1);
        if (navigateId <= 0)
        {
            _context.Response.Write(0);
            return;
        }
        // Answers 0 for an invalid id, 1 when another shown line can still be added to the content
        // table for the 微信端 device, and -1 otherwise.
        if (WeiXinData.IsCanAddShowLine(SitePublicEnum.TableType.内容表, SitePublicEnum.DeviceDataType.微信端, -1, navigateId))
        {
            _context.Response.Write(1);
            return;
        }
        _context.Response.Write(-1);
    }

    /// <summary>
    /// 批量调整库存
    /// </summary>
    public void BatchRegulateTheinventory()
    {
        int type = Convert.StrToInt(_context.Request["OperationType"], -1);
        // A missing InputValue defaults to -1, so operation 1 then lowers stock by one and
        // operation 3 sets it to -1.
        int quantity = Convert.StrToInt(_context.Request["InputValue"], -1);
        string selectIds = _context.Request["Ids"];
        // Turns the selected ids into a product-list condition, and the matching products are
        // loaded without paging.
        string dataCondition = DataListCondition.Create(SitePublicEnum.Model.商品, selectIds, -1).Execute();
        string condition = string.Empty;
        List<Product> productList = ProductCollection.Create().ChildrensByObject(dataCondition, string.Empty, 0, 0, out condition);
        if (productList != null && productList.Count > 0)
        {
            foreach (Product item in productList)
            {
                // Operation 1 adds, 2 subtracts with a floor of 0, and 3 sets the value. Example:
                // stock 5, operation 2, input 8 gives 0. Any other operation leaves the quantity
                // unchanged but still saves it.
                if (type == 1)
                {
                    item.Quantity += quantity;
                }
                else if (type == 2)
                {
                    item.Quantity -= quantity;
                    if (item.Quantity < 0)
                    {
                        item.Quantity = 0;
                    }
                }
                else if (type == 3)
                {
                    item.Quantity = quantity;
                }
                // The first failed save stops the loop with -1. The out value reuses the condition
                // variable for the message.
                if (!item.Update(out condition))
                {
                    _context.Response.Write(-1);
                    return;
                }
            }
        }
        _context.Response.Write(1);
        return;
    }

    /// <summary>
    /// 后台语言切换
    /// </summary>
    public void LanguageSwitch()
    {
        string type = _context.Request["type"];
        if (string.IsNullOrEmpty(type))
        {
            _context.Response.Write(-1);
            return;
        }
        string message = string.Empty;
        // The cookie is saved before the option, so it holds the new language even when the option
        // update fails.
        SitePublicFunction.SaveCookieParas("Language", type, false, false);
        if (!SolteVex.Site.Service.Option.Update(new Dictionary<int, string>() { { 11197, type.ToString() } }, out message))
        {
            _context.Response.Write(-1);
            return;
        }
        // The cached admin pages are refreshed only after the option has been saved.
        CachePage.RefreshAdminPage();
        _context.Response.Write(1);
    }

    #endregion

    /// <summary>
    /// 修改权限组信息 发送验证码
    /// </summary>
    public void SendCodeData()
    {
        int checkType = Convert.StrToInt(_context.Request["CheckType"], -1);
        string MobileOrEmail = _context.Request["Account"];
        // Codes are sent for the logged-in admin rather than the site owner, unlike
        // SendCodeSysSet.
        long loginId = AdminUser.Current().ID;
        string message = string.Empty;
        bool result = false;
        using (CloudBusinessLogic CloudLogic = new CloudBusinessLogic())
        {
            if (checkType == 1)
            {
                result = CloudLogic.Cloud_Msg_SendMobileCode(loginId, MobileOrEmail, out message);
            }
            else if (checkType == 2)
            {
                result = CloudLogic.Cloud_Msg_SendEmailCode(loginId, MobileOrEmail, out message);
            }
        }
        // A CheckType other than 1 or 2 leaves result false and writes the still-empty message.
        if (!result)
        {
            _context.Response.Write(message);
            return;
        }
        // The check type is stored in the DataCheckType cookie only after a successful send.
        SitePublicFunction.SaveCookieParas("DataCheckType", checkType.ToString());
        _context.Response.Write("true");
    }

    #region 留言相关
    /// <summary>
    /// 导航修改留言提示
    /// </summary>
    public void DelEmail()
    {
        long lineId = Convert.StrToInt(_context.Request["LineId"], -1);
        string message = string.Empty;
        // Loads the notification-address row by LineId.
        AdvisoryReceiveList del = AdvisoryReceiveList.Create(lineId);
        // A missing row writes "false", a failed delete writes the message, and "true" is written
        // on every path.
        if (del.ID < 1)
        {
            _context.Response.Write("false");
        }
        else if (!del.Delete(out message))
        {
            _context.Response.Write(message);
        }
        _context.Response.Write("true");
        return;
    }

    /// <summary>
    /// 通知来源设置 添加邮箱
    /// </summary>
    public void AddEmail()
    {
        // Op 1 edits an existing row, and any other value adds a new one.
        int op = Convert.StrToInt(_context.Request["Op"], -1);//操作状态 1修改 2 添加
        string Email = _context.Request["Email"];
        int NavId = Convert.StrToInt(_context.Request["NavId"], -100);
        int typeId = Convert.StrToInt(_context.Request["TypeId"], -100);
        int id = Convert.StrToInt(_context.Request["Id"], -1);

        string message = string.Empty;
        if (op == 1)//修改
        {
            AdvisoryReceiveList advisoryReceiveList = AdvisoryReceiveList.Create(id);
            // A null row answers 0. Otherwise 1 or 0 reflects the update result.
            if (advisoryReceiveList == null)
            {
                _context.Response.Write(0);
                return;
            }
            advisoryReceiveList.Email = Email;
            advisoryReceiveList.TypeId = typeId;
            if (advisoryReceiveList.Update(out message))
            {
                _context.Response.Write(1);
                return;
            }
            else
            {
                _context.Response.Write(0);
                return;

            }
        }
        else//添加
        {
            AdvisoryReceiveList arl = AdvisoryReceiveList.Create();
            // NavId and TypeId default to -100 when missing or not numeric.
            arl.NavigateId = NavId;
            arl.Email = Email;
            arl.TypeId = typeId;
            arl.IsSystem = false;

            // Writes the boolean result of Add through Response.Write, so the reply is "True" or
            // "False".
            _context.Response.Write(arl.Add(out message));
            return;
        }
    }
    #endregion

    #region 资讯设置

    /// <summary>
    /// 保存新闻的短信和邮箱内容
    ///  取値方法:1、发订单通知 2、订单状态变化通知3、留言通知
    /// </summary>
    public void FoundbuttonSubmitUser()
    {
        string mobileContent = _context.Request["MsgContent"];
        string emailContent = _context.Request["TitleAndEimalContent"];
        int saveType = Convert.StrToInt(_context.Request["SaveType"], -1);//1为短信 2为邮件
        // Both content fields must be present even though only one of them is saved.
        if (mobileContent == null || emailContent == null || saveType == -1)
        {
            return;
        }
        Option option;
        string message = string.Empty;
        int i = 0;
        // SaveType 1 stores the SMS text in option 11086 and 2 stores the email text in option
        // 11087. Any other value gets an empty reply.
        if (saveType == 1)
        {
            option = SolteVex.Site.Service.Option.Create(11086);
            if (!option.ChangeValue(mobileContent))
            {
                i = 1;
            }
        }
        else if (saveType == 2)
        {
            option = SolteVex.Site.Service.Option.Create(11087);
            if (!option.ChangeValue(emailContent))
            {
                i = 1;
            }
        }
        else
        {
            return;
        }

        // i is 0 only when the single ChangeValue call succeeded.
        if (i == 0)
        {
            _context.Response.Write("true");
        }
        else
        {
            _context.Response.Write(message);
        }
    }

    /// <summary>
    /// 保存订单的短信和邮箱内容
    ///  取値方法:1、发订单通知 2、订单状态变化通知3、留言通知
    /// </summary>
    public void FoundbuttonSubmitOrder()
    {
        string MsgPayment = _context.Request["MsgPayment"];
        string MsgAlready = _context.Request["MsgAlready"];
        string MsgDespatch = _context.Request["MsgDespatch"];
        string MsgConfirm = _context.Request["MsgConfirm"];
        string MsgFinish = _context.Request["MsgFinish"];
        string EmailPayment = _context.Request["EmailPayment"];
        string EmailAlready = _context.Request["EmailAlready"];
        string EmailDespatch = _context.Request["EmailDespatch"];
        string EmailConfirm = _context.Request["EmailConfirm"];
        string EmailFinish = _context.Request["EmailFinish"];
        int saveType = Convert.StrToInt(_context.Request["SaveType"], -1);//1为短信 2为邮件
        // i becomes 1 when any save fails. All five saves are still attempted, so the ones that
        // worked stay changed.
        int i = 0;
        if (saveType == 1)
        {
            // Only the set being saved must be complete. A missing field in it gets an empty reply
            // before anything is saved.
            if (MsgPayment == null || MsgAlready == null || MsgDespatch == null || MsgConfirm == null || MsgFinish == null)
            {
                return;
            }
            if (!SolteVex.Site.Service.Option.Create(11088).ChangeValue(MsgPayment))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11176).ChangeValue(MsgAlready))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11089).ChangeValue(MsgDespatch))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11090).ChangeValue(MsgConfirm))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11091).ChangeValue(MsgFinish))
            {
                i = 1;
            }
        }
        else if (saveType == 2)
        {
            // Email set: option ids 11092, 11175, 11093, 11094 and 11095, in the same order as the
            // SMS set.
            if (EmailPayment == null || EmailAlready == null || EmailDespatch == null || EmailConfirm == null || EmailFinish == null)
            {
                return;
            }
            if (!SolteVex.Site.Service.Option.Create(11092).ChangeValue(EmailPayment))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11175).ChangeValue(EmailAlready))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11093).ChangeValue(EmailDespatch))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11094).ChangeValue(EmailConfirm))
            {
                i = 1;
            }
            if (!SolteVex.Site.Service.Option.Create(11095).ChangeValue(EmailFinish))
            {
                i = 1;
            }
        }
        else
        {
            return;
        }

        if (i == 0)
        {
            _context.Response.Write("true");
        }
        else
        {
            _context.Response.Write("false");
        }
    }

    /// <summary>
    /// 保存活动的短信和邮箱内容
    /// </summary>
    public void FoundbuttonSubmitActive()
    {
        string mobileContent = _context.Request["MsgContent"];
        string emailContent = _context.Request["EmailContent"];
        int saveType = Convert.StrToInt(_context.Request["SaveType"], -1);//1为短信 2为邮件
        // Same pattern as FoundbuttonSubmitUser: option 11198 holds the SMS text and 11199 the
        // email text, and both fields must be present.
        if (mobileContent == null || emailContent == null || saveType == -1)
        {
            return;
        }
        string message = string.Empty;
        int i = 0;
        if (saveType == 1)
        {
            if (!SolteVex.Site.Service.Option.Create(11198).ChangeValue(mobileContent))
            {
                i = 1;
            }
        }
        else if (saveType == 2)
        {
            if (!SolteVex.Site.Service.Option.Create(11199).ChangeValue(emailContent))
            {
                i = 1;
            }
        }
        else
        {
            return;
        }

        if (i == 0)
        {
            _context.Response.Write("true");
        }
        else
        {
            _context.Response.Write("false");
        }
    }
    /// <summary>
    /// 保存找回密码的短信和邮箱内容
    /// 取値方法:1、找回密码短信 2、找回密码邮箱通知
    /// </summary>
    public void FoundbuttonSubmitFindPwd()
    {
        string mobileContent = _context.Request["MsgContent"];
        string emailContent = _context.Request["EmailContent"];
        int saveType = Convert.StrToInt(_context.Request["SaveType"], -1);//1为短信 2为邮件
        // Option 11200 holds the SMS text and 11201 the email text, and both fields must be
        // present.
        if (mobileContent == null || emailContent == null || saveType == -1)
        {
            return;
        }
        string message = string.Empty;
        int i = 0;
        if (saveType == 1)
        {
            if (!SolteVex.Site.Service.Option.Create(11200).ChangeValue(mobileContent))
            {
                i = 1;
            }
        }
        else if (saveType == 2)
        {
            if (!SolteVex.Site.Service.Option.Create(11201).ChangeValue(emailContent))
            {
                i = 1;
            }
        }
        else
        {
            return;
        }

        if (i == 0)
        {
            _context.Response.Write("true");
        }
        else
        {
            _context.Response.Write("false");
        }
    }

    #endregion

    #region 商品模块扩展链接

    /// <summary>
    /// 更改虚拟商品的内容模型  不选择类型的前提下
    /// </summary>
    public void SaveVirtual()
    {
        long ProductId = Convert.StrToLong(_context.Request["ProductId"], -1);
        // This local TypeId hides the field of the same name.
        long TypeId = Convert.StrToInt(_context.Request["TypeId"], -1);

        if (ProductId <= 0)
        {
            _context.Response.Write("false");
            return;
        }
        // Any type id below 1 is normalized to -1.
        if (TypeId < 1)
        {
            TypeId = -1;
        }

        string message = string.Empty;
        Product currProduct = Product.Create(ProductId);
        ProductCollection prodCC = ProductCollection.Create();
        // Every product sharing this product's MasterId gets the same virtual type. The first
        // failed save stops the loop with "false,<message>".
        List<Product> provProdList = prodCC.ChildrensByObject("MasterID=" + currProduct.MasterId, string.Empty, 0, 0, out message);
        foreach (Product item in provProdList)
        {
            item.ReleVirtualType = TypeId;
            if (!item.Update(out message))
            {
                _context.Response.Write("false," + message);
                return;
            }
        }
        _context.Response.Write("true");
        return;
    }

    /// <summary>
    /// 删除优惠购设置
    /// </summary>
    public void DelDiscount()
    {
        long productId = Convert.StrToLong(_context.Request["ProductId"], -1);
        long lineId = Convert.StrToLong(_context.Request["LineId"], -1);
        string message = string.Empty;

        Product currProduct = Product.Create(productId);
        //如果商品设置了独立的优惠购设置
        if (productId > 0 && currProduct.DiscountTypeId < 1)
        {
            //设置批量复制模式优惠购到当前商品
            if (!(ProductDiscountCollection.Create()).CopyTypeSetToProduct(currProduct.TypeId, productId, lineId, out message))
            {
                _context.Response.Write("false," + message);
                return;
            }
        }
        //否则当前商品有拥有独立的优惠购设置（或没有商品：折扣设置列出的类别的一行），直接删除
        else
        {
            // Removes the discount line by its id alone.
            if (!ProductDiscountCollection.Create().Remove("Id=" + lineId, out message))
            {
                _context.Response.Write("false," + message);
                return;
            }
        }
        _context.Response.Write("true");
        return;
    }


    #endregion

    #region 关联内容 AJAX相关
    /// <summary>
    /// 提交关联内容设置
    /// </summary>
    public void GetSubmit()
    {
        string present = Utility.FilteSqlInfusion(_context.Request["Present"]);
        string relateds = Utility.FilteSqlInfusion(_context.Request["Relateds"]);
        if (string.IsNullOrEmpty(present))
        {
            _context.Response.Write("false");
            return;
        }
        // Present must hold at least three comma parts: navigation, type and content id. Each part
        // is parsed as a long, with -1 for text.
        string[] arrayPresent = present.Split(new char[] { ',' });
        string navigateId = Convert.StrToLong(arrayPresent[0], -1).ToString();
        string typeId = Convert.StrToLong(arrayPresent[1], -1).ToString();
        string contentId = Convert.StrToLong(arrayPresent[2], -1).ToString();

        // Relateds is a '|'-separated list of "navigation,type,content" triples. Example:
        // "3,4,10|3,4,11" gives two relations.
        string[] arrayRelateds = relateds.Split(new char[] { '|' });
        string ids = string.Empty;
        long id = 0;
        DataTable data = null;

        DBFactory db = DBFactory.Create(true);
        try
        {
            for (int i = 0; i < arrayRelateds.Length; i++)
            {
                if (arrayRelateds[i] != null && !string.IsNullOrEmpty(arrayRelateds[i]))
                {
                    string[] arrayRelate = arrayRelateds[i].Split(new char[] { ',' });
                    for (int j = 0; j < arrayRelate.Length; j++)
                    {
                        // Every part is parsed as a long, so the SQL below only ever receives
                        // numbers.
                        arrayRelate[j] = Convert.StrToLong(arrayRelate[j], -1).ToString();
                    }
                    // A relation with the same source content and the same target navigation and
                    // content is updated. Otherwise a new one is inserted. Either way its id is
                    // kept in ids.
                    data = db.Factory.Open("T_NavigateRelation", new FieldCollect("Id"), "NavigateId=" + navigateId + " and ContentId=" + contentId + " and RelaNavigateId=" + arrayRelate[0] + " and RelaContentId=" + arrayRelate[2], "", 0, 0);
                    if (data == null || data.Rows.Count == 0)
                    {
                        id = db.Factory.Insert("T_NavigateRelation", new FieldCollect("NavigateId", "TypeId", "ContentId", "RelaNavigateId", "RelaTypeId", "RelaContentId"), new FieldValueCollect(new object[] { 
                            navigateId, typeId, contentId,
                            arrayRelate[0], arrayRelate[1], arrayRelate[2]
                        }));
                        ids += "," + id;
                    }
                    else
                    {
                        id = db.Factory.Update("T_NavigateRelation", new FieldCollect("NavigateId", "TypeId", "ContentId", "RelaNavigateId", "RelaTypeId", "RelaContentId"), new FieldValueCollect(new object[] { 
                            navigateId, typeId, contentId,
                            arrayRelate[0], arrayRelate[1], arrayRelate[2]
                        }), "Id=" + data.Rows[0]["Id"].ToString());
                        ids += "," + data.Rows[0]["Id"].ToString();
                    }
                }
            }
            // An empty Relateds removes every relation of this content. Otherwise only relations
            // whose ids were not kept are removed. Example: ids ",21,22" gives "Id not in
            // (21,22)".
            if (string.IsNullOrEmpty(relateds))
            {
                db.Factory.Delete("T_NavigateRelation", "NavigateId=" + navigateId + " and ContentId=" + contentId);
            }
            else
            {
                db.Factory.Delete("T_NavigateRelation", "NavigateId=" + navigateId + " and ContentId=" + contentId + " and Id not in (" + string.Join(",", ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + ")");
            }
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            _context.Response.Write("false");
            return;
        }
        finally
        {
            // The finally block disposes the last table that was read.
            if (data != null)
            {
                data.Dispose();
            }
        }
        db.CloseFactory(false);
        _context.Response.Write("true");
    }
    /// <summary>
    /// 获取关联内容
    /// </summary>
    public void GetContent()
    {
        long navigateId = Convert.StrToLong(_context.Request["NavigateId"], -1);
        long typeId = Convert.StrToLong(_context.Request["TypeId"], -1);
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Convert.StrToInt(_context.Request["DataType"], -1);
        long filteId = Convert.StrToLong(_context.Request["FilteID"], -1);
        if (navigateId < 1)
        {
            return;
        }

        Navigate naviObj = Navigate.Create(navigateId);
        int contentTypeId = naviObj.DataTypeId;

        string mainField = string.Empty;
        // DataTypeId 1 shows the Name column and 2 the Title column. Every other data type answers
        // "[]".
        if (contentTypeId == 1)
        {
            mainField = "Name";
        }
        else if (contentTypeId == 2)
        {
            mainField = "Title";
        }
        else
        {
            _context.Response.Write("[]");
            return;
        }
        string condition = string.Empty;
        // Without a type id, the list covers every shown type the admin holds a rule for. When
        // there are none, "IsShow and 1>2" matches nothing.
        if (typeId < 1)
        {
            AdminUser loginUser = AdminUser.Current();
            List<IDataType> ownTypes = Navigate.Create(navigateId).TypeCollection.ChildrensByObject(dataType, "NavigateId=" + navigateId, string.Empty, 0, 0)
                .FindAll(delegate(IDataType item) { return loginUser.HasNavigateRule(item.NavigateId, item.ID) && item.GetPropertyToBool("IsShow"); });//显示

            StringBuilder ownerTypeIds = new StringBuilder();
            foreach (IDataType item in ownTypes)
            {
                ownerTypeIds.Append(",").Append(item.ID);
            }
            string nTypeIds = ownerTypeIds.ToString().TrimStart(new char[] { ',' });
            if (string.IsNullOrEmpty(nTypeIds))
            {
                condition = "IsShow and 1>2";
            }
            else
            {
                condition = "IsShow and TypeId in (" + nTypeIds.ToString() + ")";
            }
        }
        else
        {
            // With a type id, that type and all its descendants are included. Example: type 4 with
            // children 6 and 9 gives "TypeId in (4,6,9)".
            IDataType type = naviObj.CreateType(typeId);
            StringBuilder subTypeIds = new StringBuilder(typeId.ToString());
            List<IDataType> subTypes = type.ChildrensWithSub(string.Empty);
            foreach (IDataType item in subTypes)
            {
                subTypeIds.Append(",").Append(item.ID);
            }
            condition = "IsShow and TypeId in (" + subTypeIds.ToString() + ")";
        }
        List<IDataContent> contents = naviObj.ContentCollection.ChildrensByObject(dataType, condition, string.Empty, 0, 0);
        // No contents gives an empty reply rather than "[]".
        if (contents == null || contents.Count <= 0)
        {
            return;
        }

        StringBuilder sb = new StringBuilder("[");
        // LineID numbers the output rows from 1, and the excluded item uses no number, so the
        // numbering has no gaps.
        int lineId = 1;
        foreach (IDataContent item in contents)
        {
            // The content whose id equals FilteID is left out of the list.
            if (item.ID != filteId)
            {
                sb.Append("{");
                sb.Append("LineID:").Append(lineId++).Append(",");
                sb.Append("ID:").Append(item.ID).Append(",").Append("Name:'").Append(item.GetPropertyToString(mainField)).Append("'").Append(",").Append("TypeID:").Append(item.TypeId).Append(",").Append("NavigateID:").Append(navigateId);
                sb.Append("},");
            }
        }

        _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
    }
    #endregion

    #region 订单
    /// <summary>
    /// 订单打印统计
    /// </summary>
    public void Print()
    {
        long orderId = Convert.StrToLong(_context.Request["Id"], -1);
        if (orderId < 1)
        {
            // An invalid id is refused with a message, before anything is loaded.
            _context.Response.Write("false,无效的订单ID");
            return;
        }

        string message = string.Empty;
        Order order = Order.Create(orderId);
        // Each call adds one to the print count and saves it.
        order.PrintNum += 1;
        if (!order.Update(out message))
        {
            _context.Response.Write("false," + message);
            return;
        }
        _context.Response.Write("true");
    }


    #endregion

    #region 扩展表单关联数据

    /// <summary>
    /// 获取导航相关的表名
    /// </summary>
    public void GetNaviRelateTable()
    {
        int navId = Convert.StrToInt(_context.Request["NavId"], -1);
        SitePublicEnum.Model option = (SitePublicEnum.Model)Convert.StrToInt(_context.Request["Option"], -1);

        Navigate navi = Navigate.Create(navId);

        // Answers with the content table name for the content model and the type table name for
        // the menu model. Every other Option gets an empty reply.
        if (option == SitePublicEnum.Model.内容模块)
        {
            _context.Response.Write(navi.ContentTable);
            return;
        }
        else if (option == SitePublicEnum.Model.菜单模块)
        {
            _context.Response.Write(navi.TypeTable);
            return;
        }
    }

    #endregion


    /// <summary>
    /// 修改站点支付方式的状态
    /// </summary>
    public void ChangePayWayStatus()
    {
        int Id = Convert.StrToInt(_context.Request["Id"], -1);

        string message = string.Empty;
        bool nowStatus = false;
        string payName = string.Empty;

        // Every path below closes the factory: with true after a failure and with false after both
        // saves succeed.
        DBFactory db = DBFactory.Create(true);

        try
        {

            SolteVex.Site.Service.PayWay payWay = SolteVex.Site.Service.PayWay.Create(Id);

            // A negative ID means the payment record was not found.
            if (payWay.ID < 0)
            {

                db.CloseFactory(true);

                message = "数据不存在,请刷新数据";

                _context.Response.Write("false," + message);

                return;

            }
            payName = payWay.Name;
            // The status is read as a boolean through its text form and then flipped: a status
            // that reads as true becomes 0, and any other becomes 1.
            nowStatus = Convert.StrToBool((payWay.Status) + "", false);

            payWay.Status = (nowStatus ? 0 : 1);

            if (!payWay.Update(out message))
            {
                db.CloseFactory(true);

                message = "更改状态失败";
                _context.Response.Write("false," + message);
                return;
            }

            //同步支付站点设置的状态
            int OpetionId = 0;
            // The provider name picks the site option that mirrors the payment status. An
            // unrecognized name leaves the option id at 0.
            if (payName == "支付宝")
            {
                OpetionId = 10000;
            }
            else if (payName == "财付通")
            {
                OpetionId = 10005;
            }
            else if (payName == "快钱")
            {
                OpetionId = 10010;
            }
            else if (payName == "贝宝支付")
            {
                OpetionId = 10015;
            }
            else if (payName == "工商银行直联")
            {
                OpetionId = 11066;
            }

            SolteVex.Site.Service.Option option = SolteVex.Site.Service.Option.Create(OpetionId);
            // The option stores the new state as the text "True" or "False", the opposite of the
            // old state.
            option.Value = (nowStatus ? "False" : "True");

            if (!option.Update(out message))
            {
                db.CloseFactory(true);

                message = "更改状态失败";
                _context.Response.Write("false," + message);
                return;
            }


            db.CloseFactory(false);

            _context.Response.Write("true");

        }
        catch (Exception dbEx)
        {
            db.CloseFactory(true);
            // The failure reply carries the full exception text after "false,".
            message = dbEx.ToString();
            SitePublicFunction.RecordError(dbEx);
            _context.Response.Write("false," + message);
            return;
        }

    }


    #region 每日统计
    /// <summary>
    /// 开始统计
    /// </summary>
    public void StartVisitSum()
    {
        string visitData = CacheData.Get<string>("visit_data");
        // Any cached value, including "starting", "error" or "empty", means a fetch already ran
        // within the cache lifetime. The call then just reports that value.
        if (!string.IsNullOrEmpty(visitData))
        {
            GetVisitSum();
            return;
        }
        else
        {
            // The fetch runs on a background thread, and the request does not wait for it.
            Thread threadVisitSum = new Thread(VisitSum);
            threadVisitSum.IsBackground = true;
            threadVisitSum.Start();
            // Marks the cache as "starting" so that repeated calls poll instead of starting more
            // threads, and answers 1.
            CacheData.Set("visit_data", "starting", 120000);
            _context.Response.Write(1);
        }
    }

    /// <summary>
    /// 获取每日统计
    /// </summary>
    public void GetVisitSum()
    {
        string visitData = CacheData.Get<string>("visit_data");
        long mobileToday = 0;
        long webToday = 0;
        long webHistory = 0;
        // No cache entry gives an empty reply.
        if (visitData == null)
        {
            return;
        }
        // An XML entry gives three counts joined by '|'. Example: "12|340|9870" means mobile
        // today, all today and all history. A missing attribute counts as 0.
        if (visitData.StartsWith("<?xml"))
        {
            mobileToday = Convert.StrToLong(GetVisitData(visitData, "today_mobile"), 0);
            webToday = Convert.StrToLong(GetVisitData(visitData, "today_total"), 0);
            webHistory = Convert.StrToLong(GetVisitData(visitData, "history_total"), 0);
        }
        else
        {
            // Status entries map to codes: "error" gives -1, "starting" gives 1 and "empty" gives
            // 2. Any other non-XML text falls through to "0|0|0".
            if (visitData == "error")
            {
                _context.Response.Write("-1");
                return;
            }
            else if (visitData == "starting")
            {
                _context.Response.Write("1");
                return;
            }
            else if (visitData == "empty")
            {
                _context.Response.Write("2");
                return;
            }
        }
        _context.Response.Write(mobileToday + "|" + webToday + "|" + webHistory);
    }
    /// <summary>
    /// Background thread body. Every outcome ends as a cache entry that GetVisitSum reads, with the
    /// same lifetime that StartVisitSum uses.
    /// </summary>
    void VisitSum()
    {
        string result = string.Empty;
        try
        {
            DateTime now = DateTime.Now;
            // The same timestamp is sent in the request and mixed into the MD5 key, so both must
            // use this one value.
            string time = now.ToString("yyyyMMddHHmmss");
            // The key is the MD5 of a fixed prefix, the timestamp, the owner id, the site id, the
            // count password and a fixed suffix, all concatenated.
            string key = Encrypt.MD5("accesssummary" + time + SitePublicValue.SiteInfo.OwnerId + SitePublicValue.SiteId + SitePublicValue.SiteInfo.CountPassword + "eims3", Encoding.UTF8);
            result = SitePublicFunction.GetHtml(@"http://" + SitePublicValue.RunEnvironmentUrlPrefix + "c.report.example/c.do/report.do?t1=access&t2=summary&t3=" + time + "&eimsid=" + SitePublicValue.SiteInfo.OwnerId + "&sid=" + SitePublicValue.SiteId + "&pwd=" + key, "utf-8", 100);
            // An empty response is cached as "empty", and any other text is cached as it came.
            if (string.IsNullOrEmpty(result))
            {
                CacheData.Set("visit_data", "empty", 120000);
            }
            else
            {
                CacheData.Set("visit_data", result, 120000);
            }
        }
        catch (Exception ex)
        {
            // A failure is logged as a warning and cached as "error", which the poll reports as
            // -1.
            RuntimeLog.Write.Warning("获取流量统计失败", ex);
            CacheData.Set("visit_data", "error", 120000);
        }
    }
    /// <summary>
    /// Reads one attribute from the first uv/data node of the cached XML, and returns an empty
    /// string for any problem.
    /// </summary>
    string GetVisitData(string releValue, string settingName)
    {
        if (string.IsNullOrEmpty(releValue))
        {
            return string.Empty;
        }
        XmlDocument xd = new XmlDocument();    //设置空间配置关键字
        // With no resolver, external resources referenced by the XML are not loaded.
        xd.XmlResolver = null;
        try
        {
            xd.LoadXml(releValue);
            XmlNodeList xnl = xd.SelectNodes("uv/data");    //获取关键字对应数据对象集合
            // No node, or a node whose text is "null", gives an empty string. A missing attribute
            // throws and is caught, which also gives an empty string.
            if (xnl.Count == 0 || xnl[0].InnerText == "null")
            {
                return "";
            }
            return xnl[0].Attributes[settingName].Value;     //返回关键字数据对象
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return string.Empty;
        }
        finally
        {
            xd = null;
        }
    }
    #endregion
    #region 找回密码设置
    /// <summary>
    /// 保存找回密码设置
    /// </summary>
    public void UpdataSharableSet()
    {
        int iType = Convert.StrToInt(_context.Request["type"], -1), iIndex = 0;
        bool iValue = Convert.StrToBool(_context.Request["value"], false);

        // Types 1, 2 and 3 map to options 11185, 11189 and 11193. Any other type writes "false"
        // and iIndex stays 0.
        if (iType == 1)
        {
            iIndex = 11185;
        }
        else if (iType == 2)
        {
            iIndex = 11189;
        }
        else if (iType == 3)
        {
            iIndex = 11193;
        }
        else
        {
            _context.Response.Write("false");
        }

        try
        {
            Option opt = SolteVex.Site.Service.Option.Create(iIndex);
            // The boolean is stored as the text "True" or "False".
            opt.Value = iValue.ToString();

            string message = string.Empty;
            if (opt.Update(out message))
            {
                _context.Response.Write("true");
            }
            else
            {
                _context.Response.Write("false");
            }
        }
        catch
        {
            _context.Response.Write("false");
        }
    }
    #endregion

    #region 网站切换数据库

    /// <summary>
    /// Conversion state shared by all requests in the process: 0 not started, 1 running, 2
    /// finished, and -1 failed with convertMsg. It is static so that polling requests on new
    /// instances see what the background thread set.
    /// </summary>
    static int convertStatus = 0;
    static string convertMsg = string.Empty;
    static Thread threadChange = null;

    /// <summary>
    /// Passed to the converter as its overwrite flag. ChangeDbs sets it to true before each run.
    /// </summary>
    static bool overData = true;
    /// <summary>
    /// Target connection string built by ChangeDbs. GetStatus writes it into the configuration once
    /// the status reaches 2.
    /// </summary>
    static string targetConnStr = string.Empty;
    static string toDataProvider = string.Empty;

    /// <summary>
    /// Background thread body. Every exit leaves convertStatus at -1 with a message, or at 2 after
    /// full success.
    /// </summary>
    void ChangeMethod()
    {
        convertStatus = 1;
        string connString = SitePublicFunction.GetConfigKeyValue("ConnectionString", false);
        // A connection string containing "server" means a server database, which is refused. Only
        // a file-based source can be converted.
        if (connString.ToLower().Contains("server"))
        {
            convertStatus = -1;
            convertMsg = "不支持当前数据库的转换";
            return;
        }
        string path1 = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "App_Data");
        string execMsg = string.Empty;
        // The configured connection string is used as a file name inside App_Data.
        path1 = System.IO.Path.Combine(path1, connString);
        bool success = false;
        SiteRefreshView refreshView = new SiteRefreshView();
        // For an MSSQL target all views are dropped before conversion and recreated after it.
        if (toDataProvider == "MSSQL" && !refreshView.DeleteAllViews(out execMsg))
        {
            convertStatus = -1;
            convertMsg = execMsg;
            return;
        }
        Converter converter = new Converter();
        if (toDataProvider == "MSSQL")
        {
            try
            {
                success = converter.SQLiteToMSSQL(path1, targetConnStr, overData, ref execMsg);
            }
            catch (Exception ex)
            {
                convertStatus = -1;
                convertMsg = ex.Message;
                return;
            }
        }
        else if (toDataProvider == "MySQL")
        {
            // A MySQL target gets a utf8 charset appended, and the source path gets timeout and
            // reconnect settings.
            targetConnStr += ";charset=utf8";
            try
            {
                success = converter.SQLiteToMySQL(path1 + ";socketTimeout=0;connectTimeout=0;failOverReadOnly=true;autoReconnect=true", targetConnStr, overData, ref execMsg);
            }
            catch (Exception ex)
            {
                convertStatus = -1;
                convertMsg = ex.ToString();
                return;
            }
        }
        // The converter's message is kept, so a failure without its own text can still report it.
        convertMsg = execMsg;
        // After an MSSQL conversion the views are refreshed with the latest version number. A
        // failure here sets -1 before the success check.
        if (toDataProvider == "MSSQL" && !SiteRefreshView.RefreshAllViews(EIMS3_Update.LastVersionNo, out execMsg))
        {
            convertStatus = -1;
            convertMsg = "创建SQlite视图失败";
            return;
        }
        // An unsuccessful conversion falls back to a generic message when the converter gave none.
        if (!success || convertStatus < 0)
        {
            convertStatus = -1;
            if (string.IsNullOrEmpty(convertMsg))
            {
                convertMsg = "转换数据时失败!请稍后重试";
            }
            return;
        }
        //创建视图
        if (toDataProvider == "MSSQL" && !refreshView.CreateAllViews(toDataProvider, targetConnStr, out execMsg))
        {
            convertStatus = -1;
            convertMsg = "创建视图失败";
            return;
        }
        // Status 2 is set only after the conversion and the view steps have all succeeded.
        convertStatus = 2;
        convertMsg = string.Empty;
    }

    /// <summary>
    /// 转换数据库
    /// </summary>
    public void ChangeDbs()
    {
        int dbsType = Convert.StrToInt(_context.Request["toDbsType"], -1);
        string dbsName = Utility.FilteSqlInfusion(_context.Request["tbDbsName"]);
        string dbsIp = Utility.FilteSqlInfusion(_context.Request["tbIP"]);
        string userName = Utility.FilteSqlInfusion(_context.Request["tbUid"]);
        string password = Utility.FilteSqlInfusion(_context.Request["tbPwd"]);
        bool covDateBase = Convert.StrToBool(_context.Request["cbOver"], false);
        if (convertStatus == 1)
        {
            _context.Response.Write("正在转换数据库,请稍后...");
        }

        // Same server check as ChangeMethod, done here so the refusal reaches the client directly.
        string connString = SitePublicFunction.GetConfigKeyValue("ConnectionString");
        if (connString.ToLower().Contains("server"))
        {
            _context.Response.Write("不支持当前数据库的转换");
            return;
        }

        overData = true;
        string message = string.Empty;
        targetConnStr = "server=" + dbsIp.Trim() + ";" + "uid=" + userName.Trim() + ";pwd=" + password.Trim() + ";database=" + dbsName.Trim();
        // Type 1 selects MSSQL and 2 selects MySQL. Any other type is refused before a thread
        // starts.
        if (dbsType == 1)
        {
            toDataProvider = "MSSQL";
        }
        else if (dbsType == 2)
        {
            toDataProvider = "MySQL";
        }
        else
        {
            _context.Response.Write("请选择切换的数据库");
            return;
        }
        threadChange = new Thread(ChangeMethod);
        threadChange.IsBackground = true;
        threadChange.Start();
        // "true" only means the thread has started. The client polls GetStatus for the outcome.
        _context.Response.Write("true");
    }

    /// <summary>
    /// 转换数据的状态
    /// </summary>
    public void GetStatus()
    {
        if (convertStatus == 0)
        {
            _context.Response.Write("0");
            return;
        }
        else if (convertStatus == 1)
        {
            _context.Response.Write("1");
            return;
        }
        else if (convertStatus == 2)
        {
            // While the status is 2, every poll writes the new connection string and provider into
            // appSettings.
            EIMS3_BPublicFunction.SetConfigKeyValue("appSettings", "ConnectionString", targetConnStr);
            EIMS3_BPublicFunction.SetConfigKeyValue("appSettings", "DataProvider", toDataProvider);
            _context.Response.Write("true");
            return;
        }
        else if (convertStatus == -1)
        {
            // A failure answers with convertMsg, the text set by whichever step failed.
            _context.Response.Write(convertMsg);
            return;
        }
        _context.Response.Write("未知异常");
    }

    #endregion

    #region EIMSId处理

    /// <summary>
    /// 重新同步数据
    /// </summary>
    public void ReSyncData()
    {
        long taskId = Convert.StrToLong(_context.Request["Id"], -1);

        DBFactory db = DBFactory.Create(true);
        try
        {
            // Resets the task to status 0 and clears its message, so the sync loop picks it up
            // again.
            db.Factory.Update(
                    "T_SyncIndustryTask",
                    new FieldCollect("Status", "Message"),
                    new FieldValueCollect(0, string.Empty), "Id=" + taskId.ToString()
                );
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            _context.Response.Write("false," + ex.Message);
            return;
        }
        db.CloseFactory(false);
        // The thread starts only after the factory has been closed with false.
        StartSyncThread();
        _context.Response.Write("true");
    }

    /// <summary>
    /// The single sync thread for the process. It is static so that every request checks the same
    /// thread.
    /// </summary>
    static Thread _syncIndustry = null;
    /// <summary>
    /// The domain is computed once when the class's statics are initialized, and it is part of
    /// every signature.
    /// </summary>
    static string _domain = EIMS3_BPublicFunction.GetDomain();
    void StartSyncThread()
    {
        // A new thread is created when none exists or the previous one has stopped, and an
        // unstarted background thread is started. A running thread is left alone and picks up new
        // tasks on its next pass.
        if (_syncIndustry == null)
        {
            _syncIndustry = new Thread(GetSynchronous);
            _syncIndustry.IsBackground = true;
            _syncIndustry.Start();
        }
        else if (_syncIndustry.ThreadState == ThreadState.Stopped)
        {
            _syncIndustry = new Thread(GetSynchronous);
            _syncIndustry.IsBackground = true;
            _syncIndustry.Start();
        }
        else if (_syncIndustry.ThreadState == (ThreadState.Background | ThreadState.Unstarted))
        {
            _syncIndustry.Start();
        }
    }
    /// <summary>
    /// Loops every 200 ms over tasks with status 0 and leaves when none remain. Each task ends at 1
    /// on success or 2 with a message. SubmitInitializeTask runs both before and after the loop.
    /// </summary>
    void GetSynchronous()
    {
        DataTable dt = null;
        SubmitInitializeTask();
        Factory factory = null;
        int type = -1, dataType = -1;
        DataTable dtData = null;
        DataTable synResult = null;
        string data = string.Empty;
        string field = string.Empty;
        string taskId = null;
        while (true)
        {
            Thread.Sleep(200);
            try
            {
                // Cleared each pass so the catch only marks a task that was actually being
                // processed.
                taskId = null;
                factory = (new FactoryManager()).factory;
                dt = factory.Open("T_SyncIndustryTask", new FieldCollect("*"), "Status=0", "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    factory.Close();
                    break;
                }
                foreach (DataRow temp in dt.Rows)
                {
                    taskId = temp["Id"].ToString();
                    synResult = null;
                    // SyncFields limits the columns sent. When it is empty every column is
                    // selected.
                    if (!string.IsNullOrEmpty(temp["SyncFields"].ToString()))
                    {
                        field = temp["SyncFields"].ToString();
                    }
                    else
                    {
                        field = "*";
                    }
                    CommonWebService webService = GetService(Convert.StrToInt(temp["IndustryId"].ToString(), -1));
                    // When no service could be created the task is marked 2 and the next row is
                    // processed.
                    if (webService == null)
                    {
                        factory.Update(
                            "T_SyncIndustryTask",
                            new FieldCollect("Status", "Message"),
                            new FieldValueCollect(2, "打开远程连接失败"), "Id=" + temp["Id"].ToString()
                        );
                        continue;
                    }

                    type = Convert.StrToInt(temp["Type"].ToString(), -1);
                    dataType = Convert.StrToInt(temp["DataType"].ToString(), -1);
                    string dateTimeStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // "data" tasks send navigation rows, "type" tasks send rows of the
                    // navigation's type table, and "fields" tasks send a column definition. Types
                    // 1, 2 and 3 mean add, edit and delete.
                    if (temp["Option"].ToString() == "data")
                    {
                        dtData = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT " + field + " FROM T_Navigates WHERE Id=" + temp["NavigateId"].ToString()));
                        dtData.TableName = "temporarilyTable";
                        if (type == 1)
                        {
                            using (StringWriter sw = new StringWriter())
                            {
                                dtData.WriteXml(sw);
                                // The signature is computed over the XML with line breaks removed,
                                // while the table itself is sent as the parameter.
                                data = sw.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            // The signed values follow the order of the call's parameters: data,
                            // domain, timestamp.
                            synResult = SyncRemoteData(webService, "AddNavigate", dtData, _domain, dateTimeStr, GetSign(data, _domain, dateTimeStr));
                        }
                        else if (type == 2)
                        {
                            using (StringWriter sw = new StringWriter())
                            {
                                dtData.WriteXml(sw);
                                data = sw.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            synResult = SyncRemoteData(webService, "EditNavigate", dtData, _domain, dateTimeStr, GetSign(data, _domain, dateTimeStr));
                        }
                        else if (type == 3)
                        {
                            // Deletes send the row ids from DataLine instead of a table. The
                            // literal "8" appears both in the call and in the signature.
                            synResult = SyncRemoteData(webService, "DelData", "data", "8", temp["DataLine"].ToString(), temp["NavigateId"].ToString(), dataType, dateTimeStr, GetSign("data", "8", temp["DataLine"].ToString(), temp["NavigateId"].ToString(), dataType, dateTimeStr));
                        }
                    }
                    else if (temp["Option"].ToString() == "type")
                    {
                        Navigate navigate = Navigate.Create(Convert.StrToInt(temp["NavigateId"].ToString(), -1));
                        // DataLine holds a comma list of type-row ids, placed into an "in" clause.
                        dtData = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT " + field + " FROM " + navigate.TypeTable + " WHERE Id in (" + temp["DataLine"].ToString() + ")"));
                        dtData.TableName = "temporarilyTable";
                        if (type == 1)
                        {
                            using (StringWriter sw = new StringWriter())
                            {
                                dtData.WriteXml(sw);
                                data = sw.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            synResult = SyncRemoteData(webService, "AddType", navigate.TypeTableId, dataType, dtData, _domain, dateTimeStr, GetSign(navigate.TypeTableId, dataType, data, _domain, dateTimeStr));
                        }
                        else if (type == 2)
                        {
                            using (StringWriter sw = new StringWriter())
                            {
                                dtData.WriteXml(sw);
                                data = sw.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            synResult = SyncRemoteData(webService, "EditType", navigate.TypeTableId, dataType, dtData, _domain, dateTimeStr, GetSign(navigate.TypeTableId, dataType, data, _domain, dateTimeStr));
                        }
                        else if (type == 3)
                        {
                            synResult = SyncRemoteData(webService, "DelData", "type", navigate.TypeTableId.ToString(), temp["DataLine"].ToString(), temp["NavigateId"].ToString(), dataType, dateTimeStr, GetSign("type", navigate.TypeTableId, temp["DataLine"].ToString(), temp["NavigateId"].ToString(), dataType, dateTimeStr));
                        }
                    }
                    else if (temp["Option"].ToString() == "fields")
                    {
                        dtData = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT " + field + " FROM T_TableColumns WHERE Id=" + temp["DataLine"].ToString()));
                        // Column tasks only support adding. Other types, or a missing column row,
                        // leave synResult null, so the task is marked failed.
                        if (dtData != null && dtData.Rows.Count > 0)
                        {
                            dtData.TableName = "temporarilyTable";
                            if (type == 1)
                            {
                                using (StringWriter sw = new StringWriter())
                                {
                                    dtData.WriteXml(sw);
                                    data = sw.ToString().Replace("\n", "").Replace("\r", "");
                                }
                                synResult = SyncRemoteData(webService, "AddTableColumn", Convert.StrToInt(temp["NavigateId"].ToString(), -1), dtData, dateTimeStr, GetSign(temp["NavigateId"].ToString(), data, dateTimeStr));
                            }
                        }
                    }

                    // A null result marks the task 2. A first row whose number is 1 marks it 1,
                    // and any other number stores the row's description with status 2. An empty
                    // result table leaves the status at 0, so the task is retried on the next
                    // pass.
                    if (synResult == null)
                    {
                        factory.Update(
                            "T_SyncIndustryTask",
                            new FieldCollect("Status", "Message"),
                            new FieldValueCollect(2, "调用远程接口失败"), "Id=" + temp["Id"].ToString()
                        );
                    }
                    else if (synResult != null && synResult.Rows.Count > 0)
                    {
                        if (Convert.StrToInt(synResult.Rows[0]["number"].ToString(), 0) == 1)
                        {
                            factory.Update(
                                "T_SyncIndustryTask",
                                new FieldCollect("Status", "Message"),
                                new FieldValueCollect(1, string.Empty), "Id=" + temp["Id"].ToString()
                            );
                        }
                        else
                        {
                            factory.Update(
                                "T_SyncIndustryTask",
                                new FieldCollect("Status", "Message"),
                                new FieldValueCollect(2, synResult.Rows[0]["description"].ToString()), "Id=" + temp["Id"].ToString()
                            );
                        }
                    }
                }
                factory.Close();
            }
            catch (Exception ex)
            {
                // An exception marks only the current task as failed. The remaining rows of that
                // batch stay at 0 for the next pass.
                if (taskId != null)
                {
                    try
                    {
                        factory.Update(
                            "T_SyncIndustryTask",
                            new FieldCollect("Status", "Message"),
                            new FieldValueCollect(2, "同步数据异常"), "Id=" + taskId
                        );
                    }
                    catch
                    {
                    }
                }
                factory.Close();
                SitePublicFunction.RecordError(ex);
            }
        }

        SubmitInitializeTask();
    }

    /// <summary>
    /// 提交处理完成的数据
    /// </summary>
    void SubmitInitializeTask()
    {
        DataTable dt = null;
        Factory factory = (new FactoryManager()).factory;
        factory.BeginTransaction();
        try
        {
            //检查是否有数据处理完成
            dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("select SyncDataId,count(1) as count from T_SyncIndustryTask where [Status]=1 group by SyncDataId"));
            foreach (DataRow item in dt.Rows)
            {
                if (Convert.StrToInt(item["count"].ToString(), 0) == 36)
                {
                    factory.Delete("T_SyncIndustryData", "Id=" + item["SyncDataId"].ToString());
                    factory.Delete("T_SyncIndustryTask", "SyncDataId=" + item["SyncDataId"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            factory.RollbackTranscation();
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return;
        }
        factory.CommitTranscation();
        factory.Close();
    }

    /// <summary>
    /// 创建行业同步服务
    /// </summary>
    /// <param name="industryId"></param>
    /// <returns></returns>
    CommonWebService GetService(int industryId)
    {
        // Tries up to two times, 100 ms apart, to create the web service client, and returns null
        // when both attempts fail.
        int attempts = 2;
        CommonWebService webService = null;
        for (int i = 0; i < attempts; i++)
        {
            try
            {
                webService = CommonWebService.CreateInstance(@"http://localhost:1413/Admin/WebService/APITorneniaSync.asmx", "tornenia", "APITorneniaSync");
            }
            catch
            {
            }
            if (webService != null)
            {
                break;
            }
            Thread.Sleep(100);
        }
        return webService;
    }

    /// <summary>
    /// 获取签名
    /// </summary>
    public static string GetSign(params object[] p)
    {
        // Concatenates each parameter's ToString in order, then appends the public key and hashes
        // with MD5. Example: GetSign("a", 5) hashes "a5" followed by the key.
        string signs = string.Empty;
        foreach (object temp in p)
        {
            signs += temp.ToString();
        }
        string key = signs + SitePublicFunction.PublicKey;
        string sign = Encrypt.MD5(key, Encoding.UTF8);
        return sign;
    }

    /// <summary>
    /// 同步过程执行多个方法相应
    /// </summary>
    /// <param name="service"></param>
    /// <param name="method"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    DataTable SyncRemoteData(CommonWebService service, string method, params object[] p)
    {
        // Tries up to three times, 300 ms apart. Exceptions are logged and count as an attempt,
        // and null is returned when every attempt fails. A non-null result is cast to DataTable.
        int attempts = 3;
        object objResult = null;
        for (int i = 0; i < attempts; i++)
        {
            try
            {
                objResult = service.InVokeMethod(method, p);
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
                Thread.Sleep(300);
                continue;
            }
            if (objResult != null)
            {
                break;
            }
            Thread.Sleep(300);
        }
        if (objResult == null)
        {
            return null;
        }
        return (DataTable)objResult;
    }

    /// <summary>
    /// 获取同步数据
    /// </summary>
    public void GetTask()
    {
        DataTable dt = null;

        DBFactory db = DBFactory.Create(true);
        try
        {
            // Joins each task to T_TempIndustry to include the industry name.
            dt = db.Factory.ExecuteQuery("SELECT A.*,B.Name as Name FROM T_SyncIndustryTask as A LEFT JOIN T_TempIndustry as B ON B.Id=A.IndustryId");
        }
        catch (Exception ex)
        {
            db.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            _context.Response.Write("");
        }
        db.CloseFactory(false);
        int status = -1;
        if (dt != null && dt.Rows.Count > 0)
        {
            StringBuilder sb = new StringBuilder("[");
            foreach (DataRow temp in dt.Rows)
            {
                sb.Append("{");
                status = Convert.StrToInt(temp["Status"].ToString(), -1);
                // Values are written unquoted, so the reply is a JavaScript-style literal rather
                // than JSON.
                sb.Append("Id:").Append(temp["Id"]).Append(",").Append("Status:").Append(status).Append(",").Append("Message:").Append(temp["Message"]).Append(",").Append("Name:").Append(temp["Name"]).Append(",");
                // Status 0, 1 and 2 get a text label. Other statuses add no StatusType, leaving
                // the object ending in a comma after Name.
                if (status == 0)
                {
                    sb.Append("StatusType:").Append("同步中");
                }
                else if (status == 1)
                {
                    sb.Append("StatusType:").Append("同步成功");
                }
                else if (status == 2)
                {
                    sb.Append("StatusType:").Append("同步失败");
                }
                sb.Append("},");
            }
            _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
            return;
        }

        // No tasks answers "0" rather than an empty array.
        _context.Response.Write("0");
    }

    #endregion
}
