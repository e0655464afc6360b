/*
 * Holds three settings for splitting data by site: whether multi-site handling is on, the field
 * that ties a record to a site, and whether that field holds several selections. It is a plain
 * value holder with no checks between the flags and the field name, and it appears as an
 * expandable group in the designer.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class MultySite
    {
        private bool _IsMultySelect;
        private bool _OpenMultySite;
        /// <summary>
        /// Empty by default, even when OpenMultySite is switched on.
        /// </summary>
        private string _RelCityField = string.Empty;

        [DisplayName("站点区分字段名"), Description("设置站点区分的关联字段名"), NotifyParentProperty(true)]
        public string RelCityField
        {
            get
            {
                return this._RelCityField;
            }
            set
            {
                this._RelCityField = value;
            }
        }
        [Description("设置是否开启多站"), DisplayName("是否开启多站"), NotifyParentProperty(true)]
        public bool OpenMultySite
        {
            get
            {
                return this._OpenMultySite;
            }
            set
            {
                this._OpenMultySite = value;
            }
        }
        [DisplayName("站点区分是否为多选"), Description("关联字段是否多选"), NotifyParentProperty(true)]
        public bool IsMultySelect
        {
            get
            {
                return this._IsMultySelect;
            }
            set
            {
                this._IsMultySelect = value;
            }
        }
    }
}
