/*
 * Stores a single on/off setting for product listing and shows it as an expandable designer group.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class Proudct
    {
        private bool _OpenSingle;

        /// <summary>
        /// Reads and writes _OpenSingle; no other member touches that field.
        /// </summary>
        [NotifyParentProperty(true), Description("当商品输入开启了销售属性此项才能生效,同一商品多个属性显示一条商品,此时商品名称取 MasterName"), DisplayName("是否开启过滤商品属性")]
        public bool OpenMoreButton
        {
            get
            {
                return this._OpenSingle;
            }
            set
            {
                this._OpenSingle = value;
            }
        }
    }
}
