namespace DataHelper
{
    /// <summary>
    /// 数据类接口
    /// </summary>
    public interface IData
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// 表ID
        /// </summary>
        long TableID { get; }

        /// <summary>
        /// 表名
        /// </summary>
        string TableName { get; }

        /// <summary>
        /// Reads a field by column name; the typed variants below convert the same value.
        /// </summary>
        object GetProperty(string fieldName);

        bool GetPropertyToBool(string fieldName);

        System.DateTime GetPropertyToDateTime(string fieldName);

        double GetPropertyToDouble(string fieldName);

        float GetPropertyToFloat(string fieldName);

        int GetPropertyToInteger(string fieldName);

        long GetPropertyToLong(string fieldName);

        /// <summary>
        /// The formate argument is the format string the date is rendered with.
        /// </summary>
        string GetPropertyToStrDateTime(string fieldName, string formate);

        string GetPropertyToString(string fieldName);

        /// <summary>
        /// A second set of accessors under the "1" name, with the same typed variants as
        /// GetProperty.
        /// </summary>
        object GetProperty1(string fieldName);

        bool GetProperty1ToBool(string fieldName);

        System.DateTime GetProperty1ToDateTime(string fieldName);

        double GetProperty1ToDouble(string fieldName);

        float GetProperty1ToFloat(string fieldName);

        int GetProperty1ToInteger(string fieldName);

        long GetProperty1ToLong(string fieldName);

        string GetProperty1ToStrDateTime(string fieldName, string formate);

        string GetProperty1ToString(string fieldName);

        /// <summary>
        /// 判断属性是否存在
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        bool ExistProperty(string propertyName);

        /// <summary>
        /// 判断属性是否存在
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="isFoundVirtual">true:寻找虚拟属性</param>
        /// <returns></returns>
        bool ExistProperty(string propertyName, bool isFoundVirtual);

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        void SetProperty(string fieldName, object value);

        /// <summary>
        /// 增加前验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool VerifyAdd(out string erMsg);

        /// <summary>
        /// 更新前验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool VerifyUpdate(out string erMsg);
    }
}
