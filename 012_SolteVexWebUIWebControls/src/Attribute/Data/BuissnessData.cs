/*
 * Holds a group of settings for a data summary: an on/off switch, a summary type, a field name for
 * generated summaries and a re-order field. It has no logic, and each property reads and writes
 * its own field. ExpandableObjectConverter lets a designer show it as one expandable property of
 * its owning control. NotifyParentProperty(true) on every property makes an edit count as a change
 * to that parent.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    [TypeConverter(typeof(ExpandableObjectConverter)), Serializable]
    public class BuissnessData
    {
        private bool _Eanbled;
        private string _ReOrder = string.Empty;
        private string _SummaryFileds = string.Empty;
        /// <summary>
        /// Left unset, this holds the default value of BuissnessSummary.
        /// </summary>
        private BuissnessSummary _Type;

        [Description("设置统计生成字段名"), NotifyParentProperty(true), DisplayName("统计生成字段名")]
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
        [Description("设置重排序字段,为空时根据数据源设置排序,设置此项时在接收Order参数时可以使用此字段"), NotifyParentProperty(true), DisplayName("重排序字段")]
        public string ReOrder
        {
            get
            {
                return this._ReOrder;
            }
            set
            {
                this._ReOrder = value;
            }
        }
        [NotifyParentProperty(true), Description("设置是否开启电商数据汇总"), DisplayName("是否开启电商数据汇总")]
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
        [Description("设置显示数据汇总类型"), DisplayName("汇总类型"), NotifyParentProperty(true)]
        public BuissnessSummary Type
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
    }
}
