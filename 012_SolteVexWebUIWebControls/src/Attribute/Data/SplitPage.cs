/*
 * Collects paging settings: an on/off switch, a page size, a start page, the URL parameter name
 * that carries the page number and the id of a paginator. Each is a stored value for the property
 * grid, and no paging arithmetic happens in this class.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 是否开启分页
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SplitPage
    {
        #region 成员变量
        /// <summary>
        /// Paging is off by default.
        /// </summary>
        private bool _SplitePage = false;
        /// <summary>
        /// Defaults are 10 rows per page and page index 1. The setters take any int, zero and
        /// negatives included, without checks.
        /// </summary>
        private int _PageSize = 10;
        private int _PageIndex = 1;
        /// <summary>
        /// The default URL parameter name is the lower-case pageindex; the setter stores any
        /// replacement as given.
        /// </summary>
        private string _PiParaName = "pageindex";
        /// <summary>
        /// Empty by default; the PageSize and PageIndex descriptions say they take effect only when
        /// a paginator id is set.
        /// </summary>
        private string _PagingerId = "";
        #endregion

        #region 属性

        /// <summary>
        /// 分页开关
        /// </summary>
        [DisplayName("是否开启分页")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [Description("设置是否开启分页")]
        public bool SplitePage
        {
            set
            {
                this._SplitePage = value;
            }
            get
            {
                return this._SplitePage;
            }
        }

        /// <summary>
        /// 每页记录数
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("设置默认的分页大小,同时为接收参数,受\"分页器ID\"属性影响,此项是否生效取决于是否设置\"分页器ID\"")]
        [Browsable(true)]
        [DisplayName("分页大小")]
        public int PageSize
        {
            set
            {
                this._PageSize = value;
            }
            get
            {
                return this._PageSize;
            }
        }

        /// <summary>
        /// 页面索引
        /// </summary>
        [Browsable(true)]
        [DisplayName("当前页")]
        [Description("设置默认的页面,同时为接收参数,受\"分页器ID\"属性影响,此项是否生效取决于是否设置\"分页器ID\"")]
        [NotifyParentProperty(true)]
        public int PageIndex
        {
            set
            {
                this._PageIndex = value;
            }
            get
            {
                return this._PageIndex;
            }
        }
        
        ///<summary>
        ///  当前页参数名
        /// </summary>
        [Description("设置接收当前默认分页页面的索引号的URL参数名称")]
        [NotifyParentProperty(true)]
        [DisplayName("当前页参数名")]
        [Browsable(true)]
        public string PiParaName
        {
            set
            {
                this._PiParaName = value;
            }
            get
            {
                return this._PiParaName;
            }
        }

        /// <summary>
        /// 分页器ID
        /// </summary>
        [Description("设置与其对应的分页器ID")]
        [DisplayName("分页器ID")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string PagingerId
        {
            get
            {
                return this._PagingerId;
            }
            set
            {
                this._PagingerId = value;
            }
        }
        #endregion
    }
}
