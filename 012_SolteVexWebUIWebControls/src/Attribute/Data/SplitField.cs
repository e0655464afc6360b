/*
 * Describes splitting one field's text into several rows: which field, which character divides the
 * values, and what becomes of the original row. The three settings are only stored here.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System.ComponentModel;
    using System;
    /// <summary>
    /// 对某字段进行分解为多条数据表达到一个字段可以有多个值的内容表达
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SplitField
    {
        private string _FieldName = "";
        /// <summary>
        /// 需要分析内容的字段名称
        /// </summary>
        [Browsable(true)]
        [DisplayName("分解字段名")]
        [Description("将某个字段的内容拆分独立的多行")]
        [NotifyParentProperty(true)]
        public string FiledName
        {
            // The public name FiledName is backed by _FieldName, and markup refers to it as
            // FiledName.
            get
            {
                return this._FieldName;
            }
            set
            {
                this._FieldName = value;
            }
        }

        /// <summary>
        /// A char, not a string, so the separator is exactly one character; the default comma turns
        /// "a,b,c" into the values a, b and c.
        /// </summary>
        private char _SplitChar = ',';
        /// <summary>
        /// 分解的字符
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("设置拆分内容之间分隔符号")]
        [Browsable(true)]
        [DisplayName("拆分分隔符")]
        public char SplitChar
        {
            get
            {
                return this._SplitChar;
            }
            set
            {
                this._SplitChar = value;
            }
        }
        /// <summary>
        /// Defaults to 保留, keeping the original row after a split.
        /// </summary>
        private lineStatus _LineStatus = lineStatus.保留;
        /// <summary>
        /// 设置对原始数据行的操作,保留:拆分后将原始数据行保留,删除:拆分后将原始数据行删除,隐藏:将原始数据行的状态设置为不可见
        /// </summary>
        [Description("拆分后原始数据行状态,如果保留原始数据,那么拆分后的数据以属于原始数据子数据")]
        [Browsable(true)]
        [DisplayName("原行状态")]
        [NotifyParentProperty(true)]
        public lineStatus LineStatus
        {
            get
            {
                return this._LineStatus;
            }
            set
            {
                this._LineStatus = value;
            }
        }
    }
}
