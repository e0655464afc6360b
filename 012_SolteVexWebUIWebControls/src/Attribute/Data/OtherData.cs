/*
 * Describes a secondary data query: its source, condition, selected fields, sort order, a single
 * row id and parent type ids. Each property only stores a string or DataName value for a consumer
 * to turn into a query, and no validation or parsing happens here. It appears as an expandable
 * group in the designer and notifies its parent on each edit.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class OtherData
    {
        private string _Condition = string.Empty;
        /// <summary>
        /// Left unset, this holds the default value of DataName.
        /// </summary>
        private DataName _DataFrom;
        /// <summary>
        /// Fields starts as *, so when left unset every column is selected. The string is stored
        /// exactly as typed, including any bracketed names and commas.
        /// </summary>
        private string _Fields = "*";
        private string _Id = string.Empty;
        private string _Orders = string.Empty;
        private string _TypeId = string.Empty;

        [DisplayName("自定义条件"), Browsable(true), Description("自定义数据查询的条件"), NotifyParentProperty(true)]
        public string Condition
        {
            get
            {
                return this._Condition;
            }
            set
            {
                this._Condition = value;
            }
        }
        [NotifyParentProperty(true), Description("设置数据来源名称"), DisplayName("来源名称")]
        public DataName DataFrom
        {
            get
            {
                return this._DataFrom;
            }
            set
            {
                this._DataFrom = value;
            }
        }
        [NotifyParentProperty(true), Browsable(true), DisplayName("数据库读取字段"), Description("此属性主要为提高运行性能,请务必设置此属性,为兼容默认为所有字段,在自定义代码里面用了什么字段,这里就填什么字段且字段名前后都加上[],多个以','分隔,注意字段名区分大小,例如:[Name],[DateTime]")]
        public string Fields
        {
            get
            {
                return this._Fields;
            }
            set
            {
                this._Fields = value;
            }
        }
        [DisplayName("行ID"), NotifyParentProperty(true), Description("指定绑定的数据行")]
        public string Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                this._Id = value;
            }
        }
        [NotifyParentProperty(true), DisplayName("排序字段"), Description("设置排序字段")]
        public string Orders
        {
            get
            {
                return this._Orders;
            }
            set
            {
                this._Orders = value;
            }
        }
        /// <summary>
        /// Stored as one raw string; this class does not split it on commas.
        /// </summary>
        [NotifyParentProperty(true), Description("和TypeId参数对应,只针对存在上级ID的数据源,多个以\",\"分隔"), DisplayName("上级ID")]
        public string TypeId
        {
            get
            {
                return this._TypeId;
            }
            set
            {
                this._TypeId = value;
            }
        }
    }
}
