/*
 * Describes where a data-bound control gets its rows: the column and type ids, the data and table
 * kinds, the ordering, a custom condition, the fields to read and a list of URL-switched
 * conditions. Every member is a stored value edited through the property grid as children of one
 * owning property. No method here builds a query or checks values against each other. String
 * settings start empty except Fields, which starts as "*", and the two enum settings start on PC数据
 * and 内容数据.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 设置数据来源
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataFrom
    {
        #region 成员变量
        /// <summary>
        /// 栏目ID
        /// </summary>
        private String _NavigateId = String.Empty;
        /// <summary>
        /// 数据类型
        /// </summary>
        private Enums.DataType _DataType = Enums.DataType.PC数据;
        /// <summary>
        /// 类别Id
        /// </summary>
        private String _TypeId = String.Empty;
        /// <summary>
        /// 编号
        /// </summary>
        private String _Id = String.Empty;
        /// <summary>
        /// 数据表类型
        /// </summary>
        private Enums.TableType _TableType = Enums.TableType.内容数据;
        /// <summary>
        /// 排序
        /// </summary>
        private String _Orders = String.Empty;
        /// <summary>
        /// 条件
        /// </summary>
        private String _Condition = String.Empty;
        #endregion

        #region 属性

        /// <summary>
        /// 栏目ID
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("设置绑定栏目的ID(栏目编号),支持设置多个栏目(多个栏目必须为相同类型),层级关联数据只支持单个栏目")]
        [DisplayName("栏目ID")]
        public String NavigateId
        {
            // The setter stores the text as given; a list of several ids is kept as one string and
            // is not split in this class.
            set
            {
                this._NavigateId = value;
            }
            get
            {
                return this._NavigateId;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [Description("设置获取的数据类型")]
        [NotifyParentProperty(true)]
        [DisplayName("数据类型")]
        public Enums.DataType DataType
        {
            set
            {
                this._DataType = value;
            }
            get
            {
                return this._DataType;
            }
        }

        /// <summary>
        /// 所属类型Id
        /// </summary>
        [DisplayName("类别ID")]
        [Description("设置绑定栏目表的类别ID,多个以\",\"分隔")]
        [NotifyParentProperty(true)]
        public String TypeId
        {
            // Like NavigateId, several comma-separated ids stay one string in this class.
            set
            {
                this._TypeId = value;
            }
            get
            {
                return this._TypeId;
            }
        }

        /// <summary>
        /// FId
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("指定绑定的数据行")]
        [DisplayName("行ID")]
        public String Id
        {
            set
            {
                this._Id = value;
            }
            get
            {
                return this._Id;
            }
        }

        /// <summary>
        /// 数据表类型
        /// </summary>
        [Description("设置绑定栏目的数据(类别数据/内容数据)")]
        [NotifyParentProperty(true)]
        [DisplayName("栏目数据")]
        public Enums.TableType TableType
        {
            set
            {
                this._TableType = value;
            }
            get
            {
                return this._TableType;
            }
        }

        /// <summary>
        /// 排序方法
        /// </summary>
        [DisplayName("排序字段")]
        [Description("设置排序字段")]
        [NotifyParentProperty(true)]
        public String Orders
        {
            set
            {
                this._Orders = value;
            }
            get
            {
                return this._Orders;
            }
        }

        /// <summary>
        /// 查询的条件
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("自定义条件")]
        [Description("自定义数据查询的条件")]
        [Browsable(true)]
        public String Condition
        {
            // Browsable(true) is already the default for a public property, so this attribute
            // changes nothing in the grid.
            set
            {
                this._Condition = value;
            }
            get
            {
                return this._Condition;
            }
        }


        /// <summary>
        /// 读取的字段
        /// </summary>
        private String _Fields = "*";
        /// <summary>
        /// 获取或设置需要读取的字段，如果[名称]字段 设置为:Name
        /// </summary>
        [Description("此属性已禁用,主要为提高运行性能,请务必设置此属性,为兼容默认为所有字段,在自定义代码里面用了什么字段,这里就填什么字段且字段名前后都加上[],多个以','分隔,注意字段名区分大小,例如:[Name],[DateTime]")]
        [Browsable(false)]//禁用此属性 
        [DisplayName("数据库读取字段")]
        [NotifyParentProperty(true)]
        public String Fields
        {
            // Browsable(false) only hides Fields from the property grid; markup or code can still
            // set it, and otherwise it keeps its "*" default. Per its description, names go in
            // brackets and are comma-separated, e.g. [Name],[DateTime].
            set
            {
                this._Fields = value;
            }
            get
            {
                return this._Fields;
            }
        }


        /// <summary>
        /// 自定义条件
        /// </summary>
        private String[] _UrlCondition = new String[] { };
        /// <summary>
        /// 自定义条件
        /// </summary>
        [Description("URL切换自定义条件,当接收URL条件参数时,只能接收数字,表示从0开始排序索引对应此属性的值,为减少计算复杂度此条件将复盖自定义条件")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [DisplayName("URL条件")]
        public string[] UrlCondition
        {
            // The default is an empty array, not null, so Length reads 0 until a caller assigns
            // null. The getter hands out the stored array itself, so writing an element through it
            // changes this object's state. Per the description, a numeric URL value picks an entry
            // by zero-based index, e.g. 1 picks the second string.
            set
            {
                this._UrlCondition = value;
            }
            get
            {
                return this._UrlCondition;
            }
        }
        #endregion
    }
}
