/*
 * Holds the multi-site switch, the name of the field that tells sites apart, and whether that
 * field allows several selections, all as plain get/set fields with no checks. It uses the same
 * serializable, expandable-converter and parent-notifying pattern as the home link settings, so it
 * appears as one expandable group in a property grid.
 */
using System;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 多站类
    /// </summary>
    [Serializable]//表明这个类可序列化
    [TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MultySite
    {
        /// <summary>
        /// Both switches default to false, so multi-site handling is off and treated as
        /// single-select until they are set.
        /// </summary>
        private bool _OpenMultySite;
        /// <summary>
        /// 多站开关
        /// </summary>
        [DisplayName("是否开启多站"), Description("设置是否开启多站"), NotifyParentProperty(true)]
        public bool OpenMultySite
        {
            get { return _OpenMultySite; }
            set { _OpenMultySite = value; }
        }

        /// <summary>
        /// Empty by default; the setter accepts any string without checking it.
        /// </summary>
        private string _RelCityField = string.Empty;
        /// <summary>
        /// 站点区分的关联字段名
        /// </summary>
        [DisplayName("站点区分字段名"), Description("设置站点区分的关联字段名"), NotifyParentProperty(true)]
        public string RelCityField
        {
            get { return _RelCityField; }
            set { _RelCityField = value; }
        }

        private bool _IsMultySelect;
        /// <summary>
        /// 站点的区分是否为多选
        /// </summary>
        [DisplayName("站点区分是否为多选"), Description("关联字段是否多选"), NotifyParentProperty(true)]
        public bool IsMultySelect
        {
            get { return _IsMultySelect; }
            set { _IsMultySelect = value; }
        }
    }
}
