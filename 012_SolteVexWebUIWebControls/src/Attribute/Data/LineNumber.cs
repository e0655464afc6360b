/*
 * Holds two row-number settings for the property grid: whether a line number column is turned on,
 * and which way the numbers count. Both are stored values only.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;

    /// <summary>
    /// 数据源
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LineNumber
    {
        #region 成员变量
        /// <summary>
        /// Off by default; the description names the generated column LineNo.
        /// </summary>
        private bool _EnabledLineNo = false;
        /// <summary>
        /// No initializer, so NoOrder reads the LineOrders member with value zero until it is set.
        /// </summary>
        private LineOrders _NoOrder;
        #endregion

        #region 属性
        /// <summary>
        /// 启用行号生成
        /// </summary>
        [Description("设置是否开启生成行号列，固定列名为'LineNo'")]
        [NotifyParentProperty(true)]
        [DisplayName("是否开启生成行号")]
        public bool EnabledLineNo
        {
            set
            {
                this._EnabledLineNo = value;
            }
            get
            {
                return this._EnabledLineNo;
            }
        }
        /// <summary>
        /// 编号顺序
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("编号顺序")]
        [Description("设置编号顺序，从小到大或从大到小编号，内容的显示顺序按数据源选项的排序字段显示")]
        public LineOrders NoOrder
        {
            set
            {
                this._NoOrder = value;
            }
            get
            {
                return this._NoOrder;
            }
        }
        #endregion    
    }

}
