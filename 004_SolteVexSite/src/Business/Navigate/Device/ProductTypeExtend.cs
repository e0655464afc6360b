/*
 * Loads, inserts, updates and copies one row of the product type table (table 137) for a device
 * type. Instances come from Create or from a data row through Init. Add, Update and SaveTo each
 * restamp DataVersion, build paired column and value lists, append the custom columns, then open
 * the factory, run one insert or update, and close it. All instances share the table ID, the fixed
 * query columns and the lazily loaded custom columns, which are static.
 */
namespace SolteVex.Site.Business.Navigate.Device
{
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;

/// <summary>
/// 类别信息
/// </summary>
public class ProductTypeExtend : DataTypeExtend
{
    #region - Variable & Property -

    /// <summary>
    /// 显示URL连接
    /// </summary>
    public bool IsEnbaledUrl { get; set; }

    /// <summary>
    /// 表ID
    /// </summary>
    public static long TableID = 137;

    /// <summary>
    /// 所有查询列
    /// </summary>
    public static string[] QueryFields = new string[]
    {
        "Id",
        "DeviceType",
        "MasterId",
        "Name",
        "ImageUrl",
        "IndexImage",
        "DetailImage",
        "Order",
        "IsShow",
        "IsNavigation",
        "Target",
        "LinkUrl",
        "IsEnbaledUrl",
        "SeoDescription",
        "SeoTitle",
        "SeoKeywords",
        "DataVersion"
    };

    /// <summary>
    /// 表中自定义列
    /// </summary>
    private static string[] _CustomerFields = new string[0];

    /// <summary>
    /// 表中自定义列
    /// </summary>
    public static string[] CustomerFields
    {
        get
        {
            // Double-checked lazy load: the outer test skips the lock once the columns are known,
            // and the inner test stops a thread that waited on the lock from loading them a second
            // time. A table with no custom columns leaves the array empty, so the lookup runs
            // again on every read.
            if (_CustomerFields.Length == 0)
            {
                lock (_CustomerFields)
                {
                    if (_CustomerFields.Length == 0)
                    {
                        // The custom columns come from the master table that TableRelation maps
                        // table 137 to, not from table 137 itself.
                        _CustomerFields = TableFactory.Create((int) TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                    }
                }
            }

            return _CustomerFields;
        }
        // Assigning an empty array through the setter makes the next read query the columns again.
        set { _CustomerFields = value; }
    }

    #endregion
    #region - Constructor -

    /// <summary>
    /// 构造数据实例
    /// </summary>
    /// <param name="deviceType">设备类型</param>
    /// <param name="masterId">属主ID</param>
    /// <returns>数据实例</returns>
    public static ProductTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
    {
        // Both constructors are protected, so callers outside the hierarchy must construct through
        // this method. The base constructor receives CustomerFields, which triggers the
        // custom-column load on first use.
        return new ProductTypeExtend(deviceType, masterId);
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="deviceType">设备类型</param>
    /// <param name="masterId">属主属性值</param>
    protected ProductTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId) :
        base(deviceType, masterId, TableID, QueryFields, CustomerFields)
    {
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="rowInfo">列数据</param>
    protected ProductTypeExtend(System.Data.DataRow rowInfo) :
        base(TableID, rowInfo)
    {
    }

    #endregion
    #region Protected

    /// <summary>
    /// 使用指定行初始化数据
    /// </summary>
    /// <param name="rowInfo">数据行</param>
    public override void Init(System.Data.DataRow rowInfo)
    {
        // The base class fills the shared fields first; then IsEnbaledUrl and the custom columns
        // are read from the same row. The row must contain an IsEnbaledUrl column, or the DataRow
        // indexer throws.
        base.Init(rowInfo);

        IsEnbaledUrl = Shove._Convert.StrToBool(rowInfo["IsEnbaledUrl"].ToString(), false);
        InitCustomerField(CustomerFields, rowInfo);
    }

    /// <summary>
    /// 添加 
    /// </summary>
    /// <param name="erMsg">信息</param>
    /// <returns>返回布尔值表示执行是否成功</returns>
    protected override bool Add(out string erMsg)
    {
        erMsg = string.Empty;
        // A failed check returns false before any database work, with the message that VerifyAdd
        // produced.
        if (!this.VerifyAdd(out erMsg)) return false;

        // ToFileTime counts 100-nanosecond ticks since 1601 UTC, so two saves one second apart
        // differ by 10,000,000. The stamp is set before the value list is built, so the stored
        // value matches the property.
        DataVersion = System.DateTime.Now.ToFileTime();
        // Id is left out because the insert returns it. Names and values are matched by position,
        // so a new column must go at the same index in both lists.
        Factory.FieldCollect fields = new Factory.FieldCollect(
            "DeviceType",
            "MasterId",
            "Name",
            "ImageUrl",
            "IndexImage",
            "DetailImage",
            "Order",
            "IsShow",
            "IsNavigation",
            "Target",
            "LinkUrl",
            "IsEnbaledUrl",
            "SeoDescription",
            "SeoTitle",
            "SeoKeywords",
            "DataVersion");
        Factory.FieldValueCollect values = new Factory.FieldValueCollect(
            (int) DeviceType,
            MasterId,
            Name,
            ImageUrl,
            IndexImage,
            DetailImage,
            Order,
            IsShow,
            IsNavigation,
            Target,
            LinkUrl,
            IsEnbaledUrl,
            SeoDescription,
            SeoTitle,
            SeoKeywords,
            DataVersion);
        // Both lists are passed by ref so the custom column names and values are appended together
        // and stay paired.
        AddExtendFieldCollect(ref fields, ref values);
        // If the factory cannot open, the generic message for code 1 is returned and nothing is
        // written.
        if (!OpenFactory(true))
        {
            erMsg = SitePublicFunction.BuildReturnMsg(1);
            return false;
        }
        try
        {
            // The insert result becomes this instance's ID, and any value below 1 is treated as a
            // failed insert.
            ID = Factory.Insert(TableName, fields, values);
            if (ID < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

        }
        catch (System.Exception ex)
        {
            CloseFactory(true);
            erMsg = ex.Message;
            SitePublicFunction.RecordError(ex);
            return false;
        }
        // Failure paths close with true and only the success path closes with false.
        CloseFactory(false);
        return true;
    }

    /// <summary>
    /// 修改
    /// </summary>
    /// <param name="erMsg">信息</param>
    /// <returns>返回布尔值表示执行是否成功</returns>
    protected override bool Update(out string erMsg)
    {
        erMsg = string.Empty;
        if (!this.VerifyUpdate(out erMsg)) return false;

        // The version stamp changes on every update, even when no other value differs.
        DataVersion = System.DateTime.Now.ToFileTime();
        Factory.FieldCollect fields = new Factory.FieldCollect(
            "DeviceType",
            "MasterId",
            "Name",
            "ImageUrl",
            "IndexImage",
            "DetailImage",
            "Order",
            "IsShow",
            "IsNavigation",
            "Target",
            "LinkUrl",
            "IsEnbaledUrl",
            "SeoDescription",
            "SeoTitle",
            "SeoKeywords",
            "DataVersion");
        Factory.FieldValueCollect values = new Factory.FieldValueCollect(
            (int) DeviceType,
            MasterId,
            Name,
            ImageUrl,
            IndexImage,
            DetailImage,
            Order,
            IsShow,
            IsNavigation,
            Target,
            LinkUrl,
            IsEnbaledUrl,
            SeoDescription,
            SeoTitle,
            SeoKeywords,
            DataVersion);
        AddExtendFieldCollect(ref fields, ref values);
        if (!OpenFactory(true))
        {
            erMsg = SitePublicFunction.BuildReturnMsg(1);
            return false;
        }

        try
        {
            // The row is chosen by the current ID, so the instance must have been loaded or added
            // first. Every listed column is overwritten, including DeviceType and MasterId.
            Factory.Update(TableName, fields, values, "Id=" + ID);

        }
        catch (System.Exception ex)
        {
            CloseFactory(true);
            erMsg = ex.Message;
            SitePublicFunction.RecordError(ex);
            return false;
        }

        // A non-positive ID here returns false with erMsg still empty, after the update call has
        // already run.
        if (ID < 1)
        {
            CloseFactory(true);
            return false;
        }
        CloseFactory(false);
        return true;
    }

    /// <summary>
    /// 复制数据到指定类型
    /// </summary>
    /// <param name="dataType">指定类型</param>
    /// <param name="erMsg">信息</param>
    /// <returns>返回布尔值表示执行是否成功</returns>
    public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
    {
        erMsg = string.Empty;
        if (!this.VerifyCopy(out erMsg)) return false;

        // The stamp is written to this instance as well as to the copied row.
        DataVersion = System.DateTime.Now.ToFileTime();
        Factory.FieldCollect fields = new Factory.FieldCollect(
            "DeviceType",
            "MasterId",
            "Name",
            "ImageUrl",
            "IndexImage",
            "DetailImage",
            "Order",
            "IsShow",
            "IsNavigation",
            "Target",
            "LinkUrl",
            "IsEnbaledUrl",
            "SeoDescription",
            "SeoTitle",
            "SeoKeywords",
            "DataVersion");
        // This list matches Add's except that the first value is the target dataType. The copy is
        // therefore stored under that device type, while this instance keeps its own DeviceType
        // and ID.
        Factory.FieldValueCollect values = new Factory.FieldValueCollect(
            (int)dataType,
            MasterId,
            Name,
            ImageUrl,
            IndexImage,
            DetailImage,
            Order,
            IsShow,
            IsNavigation,
            Target,
            LinkUrl,
            IsEnbaledUrl,
            SeoDescription,
            SeoTitle,
            SeoKeywords,
            DataVersion);
        AddExtendFieldCollect(ref fields, ref values);
        if (!OpenFactory(true))
        {
            erMsg = SitePublicFunction.BuildReturnMsg(1);
            return false;
        }
        try
        {
            // The new row's ID is only tested against 1 and then discarded; the instance is not
            // repointed at the copy.
            if (Factory.Insert(TableName, fields, values) < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

        }
        catch (System.Exception ex)
        {
            CloseFactory(true);
            erMsg = ex.Message;
            SitePublicFunction.RecordError(ex);
            return false;
        }
        CloseFactory(false);
        return true;
    }

    #endregion

}
}
