/*
 * Bundles the settings of a row filter for the property grid: which filter way to use, the
 * condition text, the fields and replacement strings for the replace way, and a URL parameter name
 * for a changing condition. All five values are plain stored data with no checks and no
 * cross-validation between them. The expandable converter plus NotifyParentProperty let the grid
 * edit them as children of one owning property.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 数据过滤
    /// </summary>
    #region 过滤方式
    /*过滤的对象为数据行,多行返回时
    去掉行:将不满足条件的行去掉
    替换:将不满足条件的行指定字段,替换为指定的字符,多行时一并处理
    */
    #endregion
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataFilterWay
    {
        /// <summary>
        /// 过滤方式
        /// </summary>
        private DFilterWay _FilterWay;
        /// <summary>
        /// 选择过滤方式
        /// </summary>
        [Description("设置数据行过滤方式,去掉行将不满足条件的内容去掉,替换为对不满足条件的行将指定字段替换为指定字符")]
        [DisplayName("过滤方式")]
        [NotifyParentProperty(true)]
        public DFilterWay FilterWay
        {
            // _FilterWay has no initializer, so until it is set this returns the DFilterWay member
            // whose value is zero.
            get
            {
                return this._FilterWay;
            }
            set
            {
                this._FilterWay = value;
            }
        }

        /// <summary>
        /// 过滤的指定条件
        /// </summary>
        private string _FilterCondtion = "";
        ///<summary>
        /// 过滤的指定条件
        /// </summary>
        [DisplayName("过滤条件")]
        [Description("设置数据行过滤条件,满足条件的数据将实行过滤方式的设置")]
        [NotifyParentProperty(true)]
        public string FilterCondtion
        {
            set
            {
                this._FilterCondtion = value;
            }
            get
            {
                return this._FilterCondtion;
            }
        }

        /// <summary>
        /// 需要替换的字段名称
        /// </summary>
        private string _FieldNames = "";
        /// <summary>
        /// 当使用替换方式时需要字段名称
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("替换的字段名")]
        [Description("设置需要替换的字符串,多个以\",\"分隔")]
        public string FieldNames
        {
            // Kept as one raw comma-separated string; by its description the Nth name pairs with
            // the Nth entry of ReplaceChar, e.g. FieldNames "Title,Price" with ReplaceChar "-,0"
            // puts "-" in Title and "0" in Price. This class does not compare the two counts.
            get
            {
                return this._FieldNames;
            }
            set
            {
                this._FieldNames = value;
            }
        }

        /// <summary>
        /// 要替换成什么字符的指定条件
        /// </summary>
        private string _ReplaceChar = "";
        /// <summary>
        /// 要替换成什么字符的指定条件
        /// </summary>
        [Description("设置将目标替换为指定的字符串,多个以\",\"分隔,必须与字段名的顺序和数据一至")]
        [NotifyParentProperty(true)]
        [DisplayName("替换字符串")]
        public string ReplaceChar
        {
            get
            {
                return this._ReplaceChar;
            }
            set
            {
                this._ReplaceChar = value;
            }
        }

        /// <summary>
        /// URL条件参数名
        /// </summary>
        private string _FPCName = "";
        /// <summary>
        ///  URL条件参数名
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("设置过滤条件可以根据URL参数变化的URL参数名称")]
        [DisplayName("动态条件参数")]
        public string FPCName
        {
            // Starts empty like the other string settings here, so none of them is null unless a
            // caller assigns null.
            get
            {
                return this._FPCName;
            }
            set
            {
                this._FPCName = value;
            }
        }
    }
}
