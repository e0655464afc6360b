/*
 * Holds the settings for relating rows across columns: a layered relation string, a same-level
 * relation string and a flag for relating to the column's own data. All three are stored as given
 * for the property grid; the relation strings are not parsed or validated in this class.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System.ComponentModel;
    using System;
    /// <summary>
    /// 字段关系
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ReletionField
    {
        private string _LevelField = "";
        /// <summary>
        /// 层级字段关系,设置需求查询的关系
        /// </summary>
        [Description("数据之间的关系不是直接的关系,经过中间间隔了其他关系而联系起来的,各阶段的关系只能是一对一的关系（后台只能单选）")]
        [NotifyParentProperty(true)]
        [DisplayName("层级关系")]
        public string LevelField
        {
            get
            {
                return this._LevelField;
            }
            set
            {
                this._LevelField = value;
            }
        }
        /// <summary>
        /// Several relations, where allowed, stay in this one string; no separator is defined in
        /// this class.
        /// </summary>
        private string _EqualField = "";
        /// <summary>
        /// 平级字段关系,设置需求查询的关系
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("平级关系")]
        [Description("设置平级关系,数据之间的关系平等的一个（后台只能单选）或多个关系（后台可以多选）,这种关系只有一层,多个关系之间分:平级与关系和平级差关系,逻辑关系顺序按查询方向排序.与关系:即多个关系必须同时满足;差关系:即多个关系可以只满足其中一个关系或同时满足所有关系")]
        public string EqualField
        {
            get
            {
                return this._EqualField;
            }
            set
            {
                this._EqualField = value;
            }
        }
        /// <summary>
        /// False by default; its description limits it to a single same-level relation, but setting
        /// it does not check EqualField.
        /// </summary>
        private bool _IsReleSelfNavi = false;
        /// <summary>
        /// 关联自身栏目
        /// </summary>
        [DisplayName("是否关联自身栏目")]
        [NotifyParentProperty(true)]
        [Description("当添加字段的栏目和绑定的关联数据是同一栏目时设置为true,关且此时只能显示出关联选择的数据,此属性只适用于平级关系且能只能有一个关系")]
        public bool IsReleSelfNavi
        {
            get
            {
                return this._IsReleSelfNavi;
            }
            set
            {
                this._IsReleSelfNavi = value;
            }
        }
    }
}
