/*
 * Holds six on/off switches, one for each menu level from 1 to 6, which by their Description
 * control whether that level's links are enabled. All six fields start as true, so every level is
 * enabled until a switch is turned off. Each switch is stored on its own with no link between
 * levels. The converter and NotifyParentProperty attributes let a designer show them as
 * sub-entries of one property.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 扩展显示开关属性
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Expend
    {
        /// <summary>
        /// 第1层是否启用链接
        /// </summary>
        [Description("设置第1层是否启用链接")]
        [DisplayName("第1层是否启用")]
        [NotifyParentProperty(true)]
        public bool Enabled1
        {
            get
            {
                return _Enabled1;
            }
            set
            {
                _Enabled1 = value;
            }
        }

        /// <summary>
        /// True by default. Turning off level 1 does not change Enabled2 through Enabled6.
        /// </summary>
        private bool _Enabled1 = true;

        /// <summary>
        /// 第2层是否启用链接
        /// </summary>
        [Description("设置第2层是否启用链接")]
        [DisplayName("第2层是否启用")]
        [NotifyParentProperty(true)]
        public bool Enabled2
        {
            get
            {
                return _Enabled2;
            }
            set
            {
                _Enabled2 = value;
            }
        }
        private bool _Enabled2 = true;

        /// <summary>
        /// 第3层是否启用链接
        /// </summary>
        [Description("设置第3层是否启用链接")]
        [DisplayName("第3层是否启用")]
        [NotifyParentProperty(true)]
        public bool Enabled3
        {
            get
            {
                return _Enabled3;
            }
            set
            {
                _Enabled3 = value;
            }
        }
        /// <summary>
        /// Level 3 is independent of levels 1 and 2. Leaving it true while an upper level is false
        /// is not prevented here.
        /// </summary>
        private bool _Enabled3 = true;

        /// <summary>
        /// 第4层是否启用链接
        /// </summary>
        [Description("设置第4层是否启用链接")]
        [DisplayName("第4层是否启用")]
        [NotifyParentProperty(true)]
        public bool Enabled4
        {
            get
            {
                return _Enabled4;
            }
            set
            {
                _Enabled4 = value;
            }
        }
        private bool _Enabled4 = true;

        /// <summary>
        /// 第5层是否启用链接
        /// </summary>
        [Description("设置第5层是否启用链接")]
        [DisplayName("第5层是否启用")]
        [NotifyParentProperty(true)]
        public bool Enabled5
        {
            get
            {
                return _Enabled5;
            }
            set
            {
                _Enabled5 = value;
            }
        }
        private bool _Enabled5 = true;

        /// <summary>
        /// 第6层是否启用链接
        /// </summary>
        [Description("设置第6层是否启用链接")]
        [DisplayName("第6层是否启用")]
        [NotifyParentProperty(true)]
        public bool Enabled6
        {
            get
            {
                return _Enabled6;
            }
            set
            {
                _Enabled6 = value;
            }
        }
        /// <summary>
        /// Enabled6 is the last level. There is no switch for a seventh.
        /// </summary>
        private bool _Enabled6 = true;


    }
}
