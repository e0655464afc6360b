/*
 * Holds a switch and a level count for limiting menu depth. IsFixLevel turns the limit on, and
 * MaxLevel gives the number of levels. Both only store values; nothing here ties them together or
 * checks the count.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 固定层次属性
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class FixLevel
    {

        /// <summary>
        /// 是否开启固定层次
        /// </summary>
        [Description("设置开启固定层次,开启固定层次将最多显示设置的层数,同时受现于后台类别设置的显示层数")]
        [DisplayName("开启固定层次")]
        [NotifyParentProperty(true)]
        public bool IsFixLevel
        {
            get
            {
                return _IsFixLevel;
            }
            set
            {
                _IsFixLevel = value;
            }
        }
        /// <summary>
        /// False by default, so no fixed depth applies until this is set.
        /// </summary>
        private bool _IsFixLevel = false;

        /// <summary>
        /// 固定的层次
        /// </summary>
        [Description("设置固定显示次数")]
        [DisplayName("固定显示层数")]
        [NotifyParentProperty(true)]
        public int MaxLevel
        {
            get
            {
                return _MaxLevel;
            }
            set
            {
                _MaxLevel = value;
            }
        }
        /// <summary>
        /// Starts at 0 and accepts any int, so turning on IsFixLevel without setting MaxLevel
        /// leaves the count at zero.
        /// </summary>
        private int _MaxLevel = 0;

    }
}
