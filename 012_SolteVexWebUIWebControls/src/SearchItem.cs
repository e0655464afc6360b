/*
 * Describes one searchable source for a search control: the table to query, the columns to match,
 * the columns shown as title and content, and the page each result links to. It is a plain
 * property bag edited in the designer. NotifyParentProperty makes each change mark the owning
 * control's property as modified. Column lists are comma-separated strings, stored exactly as
 * entered.
 */
using DataHelper;
using SolteVex.Site.Cache;
using SolteVex.Site;
using System.ComponentModel;
namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 定义所有的配置
    /// </summary>
    public class SearchItem
    {
        private string _name;
        /// <summary>
        /// Backs TableName, not a generic value.
        /// </summary>
        private string _value;
        private string _description;
        private string _QueryColumns;
        private string _showColumns;
        private string _ContentColumns;
        private string _PageUrl;
        private string _TitleColumn;
        [Category("属性")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("增加可读性")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Appears in the property grid as 表名.
        /// </summary>
        [DefaultValue("")]
        [Category("属性")]
        [NotifyParentProperty(true)]
        [DisplayName("表名")]
        [Description("查询表名")]
        public string TableName
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Category("属性")]
        [Description("配置描述")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }


        /// <summary>
        /// Appears as 条件字段 in the property grid: the columns the search is matched against.
        /// </summary>
        [Category("属性")]
        [Description("查询列集合,号分隔")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [DisplayName("条件字段")]
        public string QueryColumns
        {
            get
            {
                return _QueryColumns;
            }
            set
            {
                _QueryColumns = value;
            }
        }

        /// <summary>
        /// Appears as 查询字段 in the property grid, though its description calls it the title display
        /// columns.
        /// </summary>
        [Description("标题显示列集合,号分隔")]
        [DefaultValue("")]
        [Category("属性")]
        [NotifyParentProperty(true)]
        [DisplayName("查询字段")]
        public string ShowColumns
        {
            get
            {
                return _showColumns;
            }
            set
            {
                _showColumns = value;
            }
        }
        /// <summary>
        /// Appears as 组合模式标题字段: a single title column used in the combined display mode.
        /// </summary>
        [DefaultValue("")]
        [DisplayName("组合模式标题字段")]
        [Description("内容列集合,号分隔")]
        [NotifyParentProperty(true)]
        [Category("属性")]
        public string TitleColumn
        {
            get
            {
                return _TitleColumn;
            }
            set
            {
                _TitleColumn = value;
            }
        }

        /// <summary>
        /// Appears as 显示字段 in the property grid.
        /// </summary>
        [Description("内容列集合,号分隔")]
        [NotifyParentProperty(true)]
        [Category("属性")]
        [DefaultValue("")]
        [DisplayName("显示字段")]
        public string ContentColumns
        {
            get
            {
                return _ContentColumns;
            }
            set {
                _ContentColumns = value;
            }
        }

        /// <summary>
        /// Relative URL of the page each result links to.
        /// </summary>
        [Description("连接url相对路径")]
        [NotifyParentProperty(true)]
        [Category("属性")]
        [DefaultValue("")]
        [DisplayName("链接页面Url")]
        public string PageUrl
        {
            get
            {
                return _PageUrl;
            }
            set {
                _PageUrl = value;
            }
        }
    }
}
