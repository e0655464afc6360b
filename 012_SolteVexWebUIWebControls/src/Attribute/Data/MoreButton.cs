/*
 * Holds the settings for a load-more button that fetches further list content from a URL and
 * appends it to a target element. It only stores values. Nothing here builds URLs, reads the query
 * string or emits script, so the rules given in the descriptions are kept by whatever control
 * reads this object. The expandable converter shows it as a nested group in the designer, and
 * every property notifies its parent when edited.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    [TypeConverter(typeof(ExpandableObjectConverter)), Serializable]
    public class MoreButton
    {
        /// <summary>
        /// Every string setting below starts as an empty string rather than null, so readers can
        /// call string methods on them without a null check unless a caller assigns null.
        /// </summary>
        private bool _AutoSetFillId;
        private string _ElementClassName = string.Empty;
        private string _ElementId = string.Empty;
        private string _FillId = string.Empty;
        private string _FilterId = string.Empty;
        private string _MergeUrlParas = string.Empty;
        private bool _OpenMoreButton;
        private bool _OpenMoreButtonInLevel;
        /// <summary>
        /// The paging parameter name starts as pageindex rather than empty, unlike the other string
        /// settings.
        /// </summary>
        private string _PageName = "pageindex";
        /// <summary>
        /// The current page starts at 1 rather than 0.
        /// </summary>
        private int _PageIndex = 1;
        private int _PageSize = 10;
        private string _Url = string.Empty;
        private string _UrlFromId = string.Empty;

        [Description("追加入内容到ID，当在嵌套中开启更多按钮功能时，在内层列表控件外标签“追加入内容到ID”名为该ID加该内层列表控件对应TypeId"), NotifyParentProperty(true), DisplayName("追加入内容到ID")]
        public string FillId
        {
            get
            {
                return this._FillId;
            }
            set
            {
                this._FillId = value;
            }
        }
        [Description("更多按钮标签类名, 在嵌套中显示更多按钮时，必须设置更多按钮标签类名和内层列表控件对应TypeId属性,标签格式: <input type='button' class='XXX' typeid='<%# Eval(\"Id\")%>'/>"), DisplayName("更多按钮标签类名"), NotifyParentProperty(true)]
        public string ElementClassName
        {
            get
            {
                return this._ElementClassName;
            }
            set
            {
                this._ElementClassName = value;
            }
        }
        [DisplayName("更多按钮标签ID"), NotifyParentProperty(true), Description("更多按钮标签ID，在非嵌套情况下起作用，标签格式: <input type='button' id='XXX' runat='server' />")]
        public string ElementId
        {
            get
            {
                return this._ElementId;
            }
            set
            {
                this._ElementId = value;
            }
        }
        [DisplayName("过滤内容ID"), Description("只取指定ID标签里面内容"), NotifyParentProperty(true)]
        public string FilterId
        {
            get
            {
                return this._FilterId;
            }
            set
            {
                this._FilterId = value;
            }
        }
        [NotifyParentProperty(true), DisplayName("分页参数名"), Description("设置分页参数名")]
        public string PageName
        {
            get
            {
                return this._PageName;
            }
            set
            {
                this._PageName = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides this from the property grid, yet the getter and setter still work
        /// and the value still defaults to 10, so code that reads it always gets a number.
        /// </summary>
        [DisplayName("每次获取数据条数"), NotifyParentProperty(true), Browsable(false), Description("设置每次获取数据条数,此属性已禁用(为兼容不能删除)，直接取分页大小")]
        public int PageSize
        {
            get
            {
                return this._PageSize;
            }
            set
            {
                this._PageSize = value;
            }
        }
        /// <summary>
        /// Kept as one raw string; this class does no splitting on commas and no trimming.
        /// </summary>
        [DisplayName("合并URL参数名"), Description("设置合并URL参数名,多个以 ',' 分隔"), NotifyParentProperty(true)]
        public string MergeUrlParas
        {
            get
            {
                return this._MergeUrlParas;
            }
            set
            {
                this._MergeUrlParas = value;
            }
        }
        /// <summary>
        /// Only a flag; setting it does not change FillId or anything else in this class.
        /// </summary>
        [DisplayName("动态重置追加入内容到ID"), Description("为防止多页面的更多数据来源同一个页面时动态加载的更多数据标签出现ID重复时使用,须重置追加入内容到ID,必须在 追加入内容到ID 标签上加 runat='server'"), NotifyParentProperty(true)]
        public bool AutoSetFillId
        {
            get
            {
                return this._AutoSetFillId;
            }
            set
            {
                this._AutoSetFillId = value;
            }
        }
        [DisplayName("更多内容URL存放ID"), Description("设置更多内容URL取自给定的标签,给定标签格式比如:<span href='www.baidu.com'></span>'"), NotifyParentProperty(true)]
        public string UrlFromId
        {
            get
            {
                return this._UrlFromId;
            }
            set
            {
                this._UrlFromId = value;
            }
        }
        [Description("设置当前数据为第几页"), DisplayName("当前第几页"), NotifyParentProperty(true)]
        public int PageIndex
        {
            get
            {
                return this._PageIndex;
            }
            set
            {
                this._PageIndex = value;
            }
        }
        /// <summary>
        /// OpenMoreButton and OpenMoreButtonInLevel are independent flags, and nothing here stops
        /// both from being true at once.
        /// </summary>
        [DisplayName("是否开启更多按钮"), NotifyParentProperty(true), Description("是否开启更多按钮，在非嵌套情况下开启")]
        public bool OpenMoreButton
        {
            get
            {
                return this._OpenMoreButton;
            }
            set
            {
                this._OpenMoreButton = value;
            }
        }
        [DisplayName("是否在嵌套中开启更多按钮"), Description("是否在嵌套中开启更多按钮，当设置为true时，更多按钮标签ID名无效，此时必须填写类名,每个更多的URL后面都会自动添加一个参数TypeId"), NotifyParentProperty(true)]
        public bool OpenMoreButtonInLevel
        {
            get
            {
                return this._OpenMoreButtonInLevel;
            }
            set
            {
                this._OpenMoreButtonInLevel = value;
            }
        }
        [DisplayName("更多内容URL"), Description("设置更多内容来源URL"), NotifyParentProperty(true)]
        public string Url
        {
            get
            {
                return this._Url;
            }
            set
            {
                this._Url = value;
            }
        }
    }
}
