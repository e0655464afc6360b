/*
 * A plain name, value and description triple, each a string with a trivial accessor.
 */
namespace SolteVex.Web.UI.WebControls
{
    using System.ComponentModel;

    /// <summary>
    /// 一个属性项
    /// </summary>
    public class AttributeItem
    {
        /// <summary>
        /// These fields start null. DefaultValue("") on the properties does not set them; it only
        /// tells the designer that an empty string counts as the default for reset and
        /// serialization, so a new item's null values do not match it.
        /// </summary>
        private string _name;
        private string _value;
        private string _description;

        /// <summary>
        /// 属性名称
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Category("属性")]
        [Description("属性名称")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
      
        /// <summary>
        /// 属性值
        /// </summary>
        [DefaultValue("")]
        [Category("属性")]
        [NotifyParentProperty(true)]
        [Description("属性值")]
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        /// <summary>
        /// 属性描述
        /// </summary>
        [NotifyParentProperty(true)]
        [Category("属性")]
        [DefaultValue("")]
        [Description("属性描述")]
        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }
    }
}
