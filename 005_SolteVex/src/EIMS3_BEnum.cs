/// <summary>
/// Groups the enums used by the EIMS3 code: data display targets, table kinds, field value types
/// and power-list categories. Each member has an explicit integer value starting at 1, except
/// TableType, which starts at 0 for non-column tables.
/// </summary>
public class EIMS3_BEnum
{
    public EIMS3_BEnum()
    {
    }

    #region 枚举类型

    public enum DataType
    {
        /// <summary>
        /// PC后台显示
        /// </summary>
        PC数据 = 1,

        /// <summary>
        /// 手机前台显示
        /// </summary>
        手机数据 = 2,

        /// <summary>
        /// APP数据
        /// </summary>
        APP数据 = 3
    }

    public enum TableType
    {
        /// <summary>
        /// 非栏目表
        /// </summary>
        非栏目表 = 0,

        /// <summary>
        /// 类别表
        /// </summary>
        类别表 = 1,

        /// <summary>
        /// 内容表
        /// </summary>
        内容表 = 2
    }

    public enum FieldType
    {
        /// <summary>
        /// 数字型
        /// </summary>
        数字型 = 1,

        /// <summary>
        /// 文本型
        /// </summary>
        文本型 = 2,

        /// <summary>
        /// 是否型
        /// </summary>
        是否型 = 3,

        /// <summary>
        /// 日期型
        /// </summary>
        日期型 = 4
    }

    /// <summary>
    /// Unlike the other enums, these members have no doc comments; they are numbered 1 to 4 and
    /// carry only their names.
    /// </summary>
    public enum PowerListType
    {
        系统 = 1,
        快捷操作 = 2,
        电商运营 = 3,
        手机网站 = 4
    }
    #endregion
}
