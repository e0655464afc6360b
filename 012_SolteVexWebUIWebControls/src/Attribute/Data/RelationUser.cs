/*
 * Stores a single field name, empty by default, for relating data to a member, as one expandable
 * property-grid object.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 将数据关联到当前登录用户
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RelationUser
    {
        /// <summary>
        /// Empty by default, and the setter keeps any value, null included.
        /// </summary>
        private string _Relation = string.Empty;
        /// <summary>
        /// 添加的字段名称
        /// </summary>
        [Description("关联到会员的字段名,例如:UserId")]
        [NotifyParentProperty(true)]
        [DisplayName("关联字段名")]
        public string Relation
        {
            set
            {
                this._Relation = value;
            }
            get
            {
                return this._Relation;
            }
        }
    }
}
