/*
 * Describes merging one or more fields across rows into a new field: the comma-separated field
 * list, the text placed between merged values and the name of the resulting field. All three are
 * stored values for the property grid with no checks.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// 多行字段合并
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MergeField
    {
        #region 成员变量
        /// <summary>
        /// 分隔符
        /// </summary>
        private string _SplitChar;
        /// <summary>
        /// 字段名称
        /// </summary>
        private string _FieldName = "";
        /// <summary>
        /// 合并后生成新的字段名
        /// </summary>
        private string _MergedFName = "";
        #endregion

        #region 公开属性
        /// <summary>
        /// 设置合并的字段名称
        /// </summary>
        [Description("设置需要合并的字段列表,字段名之间以\",\"分隔")]
        [DisplayName("合并字段名")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        public string FieldName
        {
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
        /// 设置合并行之间的分隔符
        /// </summary>
        [DisplayName("合并分隔符")]
        [Browsable(true)]
        [Description("合并后的内容之间间隔符号")]
        [NotifyParentProperty(true)]
        public string SplitChar
        {
            // _SplitChar has no initializer, so a caller reading it before any assignment gets
            // null, while FieldName and MergedName start as empty strings.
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
        /// 设置合并后生成的新的字段名
        /// </summary>
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [DisplayName("生成新的字段名")]
        [Description("设置合并后生成的新的字段名")]
        public string MergedName
        {
            // MergedName is backed by _MergedFName; the property and field names differ.
            get
            {
                return this._MergedFName;
            }
            set
            {
                this._MergedFName = value;
            }
        }
        #endregion
    }
}
