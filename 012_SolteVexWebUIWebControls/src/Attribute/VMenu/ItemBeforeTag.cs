/*
 * Holds a prefix tag string for menu items and two class names for it, one for the collapsed state
 * and one for the expanded state. All three start as string.Empty and are only stored and
 * returned. By the Description, an empty Tag means no prefix tag.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 菜单项前置标签属性
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ItemBeforeTag
    {
        /// <summary>
        /// 菜单项前置标签
        /// </summary>
        [Description("设置菜单项前置标签,用于展开收缩点击使用,为空时无前置标签")]
        [DisplayName("菜单项前置标签")]
        [NotifyParentProperty(true)]
        public string Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                // Stored as given, whether markup or plain text. No encoding or trimming happens
                // here.
                _Tag = value;
            }
        }
        private string _Tag = string.Empty;

        /// <summary>
        /// 标签默认样式名
        /// </summary>
        [Description("设置前置标签默认(收起时)样式名")]
        [DisplayName("标签默认样式名")]
        [NotifyParentProperty(true)]
        public string PackUpClass
        {
            get
            {
                return _PackUpClass;
            }
            set
            {
                _PackUpClass = value;
            }
        }
        /// <summary>
        /// The collapsed-state class. It is independent of PackDownClass, so setting one leaves the
        /// other at "".
        /// </summary>
        private string _PackUpClass = string.Empty;

        /// <summary>
        /// 标签展开样式名
        /// </summary>
        [Description("设置前置标签展开后的样式名")]
        [DisplayName("标签展开样式名")]
        [NotifyParentProperty(true)]
        public string PackDownClass
        {
            get
            {
                return _PackDownClass;
            }
            set
            {
                _PackDownClass = value;
            }
        }
        /// <summary>
        /// The expanded-state class. It starts empty, like PackUpClass.
        /// </summary>
        private string _PackDownClass = string.Empty;

    }
}
