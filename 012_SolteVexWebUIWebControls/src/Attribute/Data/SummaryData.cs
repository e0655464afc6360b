/*
 * Holds the settings of a list summary: an on switch, the summary kind, the id of the control that
 * shows the result, the field to summarize and whether the current page or all pages count. Each
 * is a stored value with no checks between them, shown as one expandable object in the property
 * grid.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 数据统计
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SummaryData
    {
        #region 成员变量
        /// <summary>
        /// Off by default; the field and the property keep the spelling Eanbled.
        /// </summary>
        private bool _Eanbled = false;
        /// <summary>
        /// No initializer, so Type reads the SummaryType member with value zero until it is set.
        /// </summary>
        private SummaryType _Type;
        private string _DisplayControlID = string.Empty;
        /// <summary>
        /// Empty by default; per the Type description, every kind except row count needs this field
        /// name, and only a single field is meant to go here.
        /// </summary>
        private string _SummaryFileds = string.Empty;
        /// <summary>
        /// Defaults to 所有页 rather than the current page.
        /// </summary>
        private SummaryPage _SummaryPage = SummaryPage.所有页;
        #endregion

        #region 属性
        /// <summary>
        /// 启用数据统计
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("是否开启列表数据统计")]
        [Description("设置是否开启列表数据统计")]
        public bool Eanbled
        {
            get
            {
                return this._Eanbled;
            }
            set
            {
                this._Eanbled = value;
            }
        }
        /// <summary>
        /// 统计类型
        /// </summary>
        [Description("设置显示数据统计类型,除'统计行数',其他类型都需要设置属性'统计字段名'")]
        [DisplayName("统计类型")]
        [NotifyParentProperty(true)]
        public SummaryType Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this._Type = value;
            }
        }
        /// <summary>
        /// 结果呈现控件ID
        /// </summary>
        [DisplayName("结果呈现控件ID")]
        [NotifyParentProperty(true)]
        [Description("设置呈现结果的控件ID,目前只支持文本控件显示结果")]
        public string DisplayControlID
        {
            get
            {
                return this._DisplayControlID;
            }
            set
            {
                this._DisplayControlID = value;
            }
        }
        /// <summary>
        /// 统计字段名称
        /// </summary>
        [DisplayName("统计字段名")]
        [NotifyParentProperty(true)]
        [Description("设置需要统计字段名(统计行数不需要设置此属性),不适用于统计个数,目前只支持单个字段的统计")]
        public string SummaryFileds
        {
            get
            {
                return this._SummaryFileds;
            }
            set
            {
                this._SummaryFileds = value;
            }
        }
        /// <summary>
        /// 统计页面
        /// </summary>
        [DisplayName("统计页面")]
        [NotifyParentProperty(true)]
        [Description("设置统计页面,当前页还是所有页面 ")]
        public SummaryPage SummaryPage
        {
            get { return _SummaryPage; }
            set { _SummaryPage = value; }
        }
        #endregion
    }
}
