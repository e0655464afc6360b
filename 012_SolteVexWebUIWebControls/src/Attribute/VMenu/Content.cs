/*
 * Holds the settings for showing content entries under a menu category. These are an on/off
 * switch, a display count, a link, a link target, three class names, the name of an ID parameter
 * and a merge-URL flag. Each property only stores and returns a private field with an initializer.
 * The ExpandableObjectConverter and NotifyParentProperty attributes let these appear as
 * sub-entries of one property in a designer.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 是否显示内容
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Content
    {
        /// <summary>
        /// 是否显示内容
        /// </summary>
        [Description("设置是否显示内容")]
        [DisplayName("是否显示内容")]
        [NotifyParentProperty(true)]
        public bool EnabledContent
        {
            get
            {
                return _EnabledContent;
            }
            set
            {
                _EnabledContent = value;
            }
        }
        /// <summary>
        /// Off by default, so content display stays disabled until EnabledContent is set to true.
        /// </summary>
        private bool _EnabledContent = false;
        /// <summary>
        /// 内容显示条数
        /// </summary>
        [Description("设置最多显示多少条内容,只能大于等于零,为零时显示类别下所有内容")]
        [DisplayName("显示条数")]
        [NotifyParentProperty(true)]
        public int DisplayCount
        {
            get
            {
                return _DisplayCount;
            }
            set
            {
                // Stores any int, negative included. The range the Description states (zero or
                // more, with zero meaning all content) is not checked in this setter.
                _DisplayCount = value;
            }
        }
        /// <summary>
        /// Starts at 5, which by the Description's rule means at most five items until the value is
        /// changed.
        /// </summary>
        private int _DisplayCount = 5;

        /// <summary>
        /// 内容层链接
        /// </summary>
        [Description("设置内容层链接")]
        [DisplayName("内容层链接")]
        [NotifyParentProperty(true)]
        public string Href
        {
            get
            {
                return _Href;
            }
            set
            {
                _Href = value;
            }
        }
        /// <summary>
        /// Holds one link string for the content level. Unlike the per-level page lists in HrefSet,
        /// this is a single property.
        /// </summary>
        private string _Href = string.Empty;

        /// <summary>
        /// 链接打开方式:
        /// </summary>
        [Description("设置链接打开方式")]
        [DisplayName("链接打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target
        {
            get
            {
                return _Target;
            }
            set
            {
                _Target = value;
            }
        }

        /// <summary>
        /// Defaults to the _self member of Enums.Target.
        /// </summary>
        private Enums.Target _Target = Enums.Target._self;

        /// <summary>
        /// 默认样式名
        /// </summary>
        [Description("设置默认样式名")]
        [DisplayName("默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass
        {
            get
            {
                return _DefaultClass;
            }
            set
            {
                _DefaultClass = value;
            }
        }
        private string _DefaultClass = string.Empty;

        /// <summary>
        /// 点击后的样式名
        /// </summary>
        [Description("设置点击后的样式名")]
        [DisplayName("点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass
        {
            get
            {
                return _VisitedClass;
            }
            set
            {
                _VisitedClass = value;
            }
        }
        /// <summary>
        /// Kept separate from DefaultClass; setting one leaves the other at string.Empty.
        /// </summary>
        private string _VisitedClass = string.Empty;

        /// <summary>
        /// 自定义ID参数名称
        /// </summary>
        [Description("设置设置自动在链接上添加ID参数名称")]
        [DisplayName("重名命ID参数名")]
        [NotifyParentProperty(true)]
        public string PostIdName
        {
            get
            {
                return _PostIdName;
            }
            set
            {
                _PostIdName = value;
            }
        }
        /// <summary>
        /// Defaults to "Id" rather than empty, so the ID parameter the Description mentions has a
        /// name even if this is never set. Assigning "" or null stores that value as is.
        /// </summary>
        private string _PostIdName = "Id";

        /// <summary>
        /// 是否合并URL参数
        /// </summary>
        [Description("设置是否合并URL参数")]
        [DisplayName("是否合并URL参数")]
        [NotifyParentProperty(true)]
        public bool IsMerageUrl
        {
            get
            {
                return _IsMerageUrl;
            }
            set
            {
                _IsMerageUrl = value;
            }
        }
        /// <summary>
        /// False by default. This is a separate field from HrefSet.IsMerageUrl, so each must be set
        /// on its own.
        /// </summary>
        private bool _IsMerageUrl = false;

        /// <summary>
        /// 焦点样式名
        /// </summary>
        [Description("设置焦点样式名")]
        [DisplayName("焦点样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass
        {
            get
            {
                return _ActiveClass;
            }
            set
            {
                _ActiveClass = value;
            }
        }
        /// <summary>
        /// The content-level active class starts empty like the other class names here.
        /// </summary>
        private string _ActiveClass = string.Empty;
    }
}
