/*
 * Holds where menu data comes from. This covers a comma-separated ID list, a device data type,
 * category IDs, two sort strings, two free-text filter conditions, and the names of the show-flag
 * fields for top and child levels. Most properties store and return a field. TypeOrders and
 * ContentOrders are hidden from the property grid, and their setters keep nothing, so they always
 * report their initial sort text. ID lists and conditions are held as raw strings, with no parsing
 * or validation here.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel;

using SolteVex.Site.Business;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 类别项链接属性
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DataFrom
    {
        /// <summary>
        /// 栏目ID
        /// </summary>
        [Description("设置绑定栏目的ID(栏目编号),多个以\",\"分隔")]
        [DisplayName("栏目ID")]
        [NotifyParentProperty(true)]
        public string NavigateId
        {
            get
            {
                return _NavigateId;
            }
            set
            {
                _NavigateId = value;
            }
        }
        /// <summary>
        /// Starts as String.Empty. A value such as "3,7" is stored as one string, not split into
        /// IDs.
        /// </summary>
        private string _NavigateId = String.Empty;

        /// <summary>
        /// 数据类型
        /// </summary>
        [Description("设置获取的数据类型")]
        [DisplayName("数据类型")]
        [NotifyParentProperty(true)]
        public SitePublicEnum.DeviceDataType DataType
        {
            get
            {
                return _DataType;
            }
            set
            {
                _DataType = value;
            }
        }
        /// <summary>
        /// Defaults to the PC数据 member of SitePublicEnum.DeviceDataType.
        /// </summary>
        private SitePublicEnum.DeviceDataType _DataType = SitePublicEnum.DeviceDataType.PC数据;

        /// <summary>
        /// 类别ID
        /// </summary>
        [Description("设置绑定栏目表的类别ID,多个以\",\"分隔,只有单栏目时生效")]
        [DisplayName("类别ID")]
        [NotifyParentProperty(true)]
        public string TypeIds
        {
            get
            {
                return _TypeIds;
            }
            set
            {
                _TypeIds = value;
            }
        }
        /// <summary>
        /// The Description says TypeIds applies only when a single ID is bound. This property
        /// stores the value whatever NavigateId holds.
        /// </summary>
        private string _TypeIds = string.Empty;

        /// <summary>
        /// 类别排序字段
        /// </summary>
        [Description("设置类别排序字段")]
        [DisplayName("类别排序字段")]
        [NotifyParentProperty(true)]
        [Browsable(false)]
        public string TypeOrders
        {
            get
            {
                return _TypeOrders;
            }
            // The setter body is empty, so an assignment such as TypeOrders = "[Name]" is dropped
            // and the getter still returns "[Order],[Id] desc".
            set
            {
            }
        }
        /// <summary>
        /// Browsable(false) keeps this out of the property grid. Bracketed field names followed by
        /// desc form an ORDER BY list.
        /// </summary>
        private string _TypeOrders = "[Order],[Id] desc";

        /// <summary>
        /// 内容排序字段
        /// </summary>
        [Description("设置内容排序字段,当显示内容项时生效")]
        [DisplayName("内容排序字段")]
        [NotifyParentProperty(true)]
        [Browsable(false)]
        public string ContentOrders
        {
            get
            {
                return _ContentOrders;
            }
            // Same as TypeOrders: any assignment is discarded, and the getter keeps returning
            // "[Order],[DateTime] desc".
            set
            {
            }
        }
        private string _ContentOrders = "[Order],[DateTime] desc";

        /// <summary>
        /// 类别数据筛选条件
        /// </summary>
        [Description("自定义类别筛选条件")]
        [DisplayName("类别筛选条件")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string TypeCondition
        {
            get
            {
                return _TypeCondition;
            }
            set
            {
                _TypeCondition = value;
            }
        }
        /// <summary>
        /// Stored verbatim with no checking. It is empty by default, so no extra category filter
        /// text is present until one is set.
        /// </summary>
        private string _TypeCondition = string.Empty;

        /// <summary>
        /// 内容数据筛选条件
        /// </summary>
        [Description("自定义内容筛选条件,当显示内容项时生效")]
        [DisplayName("内容筛选条件")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string ContentCondition
        {
            get
            {
                return _ContentCondition;
            }
            set
            {
                _ContentCondition = value;
            }
        }
        /// <summary>
        /// Also stored verbatim and empty by default. The Description limits its effect to when
        /// content items are shown.
        /// </summary>
        private string _ContentCondition = string.Empty;

        /// <summary>
        /// 设置顶层栏目是否显示字段
        /// </summary>
        [Description("设置顶层栏目是否显示字段，默认为isShow,可以选择字段isShow1")]
        [DisplayName("顶层栏目显示字段")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string NaviShowField
        {
            get
            {
                return _NaviShowField;
            }
            set
            {
                _NaviShowField = value;
            }
        }
        /// <summary>
        /// Defaults to "isShow". The Description names isShow1 as the alternative, but any string
        /// is accepted.
        /// </summary>
        private string _NaviShowField = "isShow";
        /// <summary>
        /// 设置子栏目是否显示字段
        /// </summary>
        [Description("设置子栏目是否显示字段，当为空时使用顶层的配置")]
        [DisplayName("子栏目显示字段")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string SubNaviShoveField
        {
            get
            {
                return _SubNaviShoveField;
            }
            set
            {
                _SubNaviShoveField = value;
            }
        }
        /// <summary>
        /// Starts as "", which is the empty case where the Description says the top-level field
        /// from NaviShowField is used instead.
        /// </summary>
        private string _SubNaviShoveField = "";
    }
}
