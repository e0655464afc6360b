/*
 * Holds one field's description (name, type, length, three flags and a default value) as public
 * fields, which the constructor fills from its arguments without checking them.
 */
namespace ElbeMex.DatabaseFactory.Convert.Model
{
    /// <summary>
    /// 字段结构
    /// </summary>
    public class Field
    {
        public string Name;
        public string DbType;
        public int Length;
        public bool IsAUTO_INCREMENT;
        public bool IsPRIMARY_KEY;
        public bool IsNOT_NULL;
        public string DefaultValue;

        /// <summary>
        /// Each argument is stored in its matching field, so nulls and any length, even zero or
        /// negative, are kept as given.
        /// </summary>
        public Field(string name, string dbType, int length, bool isAutoIncrement, bool isPrimaryKey, bool isNotNull, string defaultValue)
        {
            Name = name;
            DbType = dbType;
            Length = length;
            IsAUTO_INCREMENT = isAutoIncrement;
            IsPRIMARY_KEY = isPrimaryKey;
            IsNOT_NULL = isNotNull;
            DefaultValue = defaultValue;
        }
    }
}
