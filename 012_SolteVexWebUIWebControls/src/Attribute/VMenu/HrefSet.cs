/*
 * Holds link settings for a six-level menu. For each level there is a page-address string and a
 * link target. Two switches add TypeId and NId parameters to links, with names set by two more
 * properties, and two flags control inheriting a parent's back-end link and merging URL
 * parameters. Each property stores and returns a private field, and none reads another; for
 * example, TypeIdName keeps its value even when IsPostTypeId is false. Page strings default to
 * string.Empty and targets to Enums.Target._self.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 链接属性
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class HrefSet
    {
        /// <summary>
        /// 第1层导航页面
        /// </summary>
        [Description("设置第1层导航页面,内容项导航页面需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,内容表的导航请到\"显示内容设置\",如果菜单项超出页面对应的个数,超出的将使用最后一个链接")]
        [DisplayName("第1层导航页面")]
        [NotifyParentProperty(true)]
        public string Href1
        {
            get
            {
                // Returns the raw comma-separated page list. By the Description, "a.aspx,b.aspx"
                // gives the first item a.aspx and every later item b.aspx, but that mapping is not
                // done in this getter.
                return _Href1;
            }
            set
            {
                // Null or any text is stored unchanged, with no trimming of spaces around the
                // commas.
                _Href1 = value;
            }
        }
        /// <summary>
        /// An empty default means level 1 has no page list until one is assigned.
        /// </summary>
        private string _Href1 = string.Empty;

        /// <summary>
        /// 第2层导航页面
        /// </summary>
        [Description("设置第2层导航页面,内容项导航页面需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,内容表的导航请到\"显示内容设置\",如果菜单项超出页面对应的个数,超出的将使用最后一个链接")]
        [DisplayName("第2层导航页面")]
        [NotifyParentProperty(true)]
        public string Href2
        {
            get
            {
                return _Href2;
            }
            set
            {
                _Href2 = value;
            }
        }
        private string _Href2 = string.Empty;
        /// <summary>
        /// 第3层导航页面
        /// </summary>
        [Description("设置第3层导航页面,内容项导航页面需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,内容表的导航请到\"显示内容设置\",如果菜单项超出页面对应的个数,超出的将使用最后一个链接")]
        [DisplayName("第3层导航页面")]
        [NotifyParentProperty(true)]
        public string Href3
        {
            get
            {
                return _Href3;
            }
            set
            {
                _Href3 = value;
            }
        }
        /// <summary>
        /// Level 3's list is independent. An empty value here is not filled from Href2.
        /// </summary>
        private string _Href3 = string.Empty;

        /// <summary>
        /// 第4层导航页面
        /// </summary>
        [Description("设置第4层导航页面,内容项导航页面需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,内容表的导航请到\"显示内容设置\",如果菜单项超出页面对应的个数,超出的将使用最后一个链接")]
        [DisplayName("第4层导航页面")]
        [NotifyParentProperty(true)]
        public string Href4
        {
            get
            {
                return _Href4;
            }
            set
            {
                _Href4 = value;
            }
        }
        private string _Href4 = string.Empty;

        /// <summary>
        /// 第5层导航页面
        /// </summary>
        [Description("设置第5层导航页面,内容项导航页面需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,内容表的导航请到\"显示内容设置\",如果菜单项超出页面对应的个数,超出的将使用最后一个链接")]
        [DisplayName("第5层导航页面")]
        [NotifyParentProperty(true)]
        public string Href5
        {
            get
            {
                return _Href5;
            }
            set
            {
                _Href5 = value;
            }
        }
        private string _Href5 = string.Empty;
        /// <summary>
        /// 第6层导航页面
        /// </summary>
        [Description("设置第6层导航页面,内容项导航页面需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,内容表的导航请到\"显示内容设置\",如果菜单项超出页面对应的个数,超出的将使用最后一个链接")]
        [DisplayName("第6层导航页面")]
        [NotifyParentProperty(true)]
        public string Href6
        {
            get
            {
                return _Href6;
            }
            set
            {
                _Href6 = value;
            }
        }
        /// <summary>
        /// Href6 is the deepest page list. No property exists for a seventh level.
        /// </summary>
        private string _Href6 = string.Empty;

        /// <summary>
        /// 是否在链接上自动添加TypeId参数
        /// </summary>
        [Description("设置是否在链接上自动添加上TypeId参数,参数设置 重名命参数 属性")]
        [DisplayName("链接自动添加TypeId参数")]
        [NotifyParentProperty(true)]
        public bool IsPostTypeId
        {
            get
            {
                return _IsPostTypeId;
            }
            set
            {
                _IsPostTypeId = value;
            }
        }
        /// <summary>
        /// True by default, while IsPostNId below is false. With no settings changed, the TypeId
        /// parameter is switched on and the NId parameter is switched off.
        /// </summary>
        private bool _IsPostTypeId = true;

        /// <summary>
        /// 是否在链接上自动添加NId(栏目ID)参数
        /// </summary>
        [Description("设置是否在链接上自动添加上NId(栏目ID)参数,参数设置 重名命参数 属性")]
        [DisplayName("链接自动添加NId参数")]
        [NotifyParentProperty(true)]
        public bool IsPostNId
        {
            get
            {
                return _IsPostNId;
            }
            set
            {
                _IsPostNId = value;
            }
        }
        /// <summary>
        /// False by default, so the NId parameter stays off until this is set.
        /// </summary>
        private bool _IsPostNId = false;

        /// <summary>
        /// 重名命TypeId参数
        /// </summary>
        [Description("设置自动添加的TypeId参数名称")]
        [DisplayName("重名命TypeId参数")]
        [NotifyParentProperty(true)]
        public string TypeIdName
        {
            get
            {
                return _TypeIdName;
            }
            set
            {
                _TypeIdName = value;
            }
        }
        /// <summary>
        /// Defaults to "TypeId". Setting it to "" or null stores that value; no fallback to the
        /// default happens here.
        /// </summary>
        private string _TypeIdName = "TypeId";

        /// <summary>
        /// 重名命NId参数
        /// </summary>
        [Description("设置自动添加的NId参数名称")]
        [DisplayName("重名命NId参数")]
        [NotifyParentProperty(true)]
        public string NIdName
        {
            get
            {
                return _NIdName;
            }
            set
            {
                _NIdName = value;
            }
        }
        /// <summary>
        /// Defaults to "NId", the same text as CustomParas.NId, but the two fields are separate.
        /// </summary>
        private string _NIdName = "NId";

        /// <summary>
        /// 第1层打开方式:
        /// </summary>
        [Description("设置第1层链接打开方式")]
        [DisplayName("第1层打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target1
        {
            get
            {
                return _Target1;
            }
            set
            {
                _Target1 = value;
            }
        }
        /// <summary>
        /// Each level's target is a separate field, so changing Target1 leaves Target2 to Target6
        /// at _self.
        /// </summary>
        private Enums.Target _Target1 = Enums.Target._self;

        /// <summary>
        /// 第2层打开方式
        /// </summary>
        [Description("设置第2层链接打开方式")]
        [DisplayName("第2层打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target2
        {
            get
            {
                return _Target2;
            }
            set
            {
                _Target2 = value;
            }
        }
        private Enums.Target _Target2 = Enums.Target._self;

        /// <summary>
        /// 第3层打开方式
        /// </summary>
        [Description("设置第3层链接打开方式")]
        [DisplayName("第3层打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target3
        {
            get
            {
                return _Target3;
            }
            set
            {
                _Target3 = value;
            }
        }
        private Enums.Target _Target3 = Enums.Target._self;

        /// <summary>
        /// 第4层打开方式
        /// </summary>
        [Description("设置第4层链接打开方式")]
        [DisplayName("第4层打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target4
        {
            get
            {
                return _Target4;
            }
            set
            {
                _Target4 = value;
            }
        }
        private Enums.Target _Target4 = Enums.Target._self;

        /// <summary>
        /// 第5层打开方式
        /// </summary>
        [Description("设置第5层链接打开方式")]
        [DisplayName("第5层打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target5
        {
            get
            {
                return _Target5;
            }
            set
            {
                _Target5 = value;
            }
        }
        private Enums.Target _Target5 = Enums.Target._self;

        /// <summary>
        /// 第6层打开方式
        /// </summary>
        [Description("设置第6层链接打开方式")]
        [DisplayName("第6层打开方式")]
        [NotifyParentProperty(true)]
        public Enums.Target Target6
        {
            get
            {
                return _Target6;
            }
            set
            {
                _Target6 = value;
            }
        }
        /// <summary>
        /// Target6 is the last per-level target and pairs with Href6.
        /// </summary>
        private Enums.Target _Target6 = Enums.Target._self;

        /// <summary>
        /// 是否继承上层链接
        /// </summary>
        [Description("设置如果上层链接是后台链接,则自动继承上层的链接")]
        [DisplayName("自动继承上层后台链接")]
        [NotifyParentProperty(true)]
        public bool IsInheritParentBackUrl
        {
            get
            {
                return _IsInheritParentBackUrl;
            }
            set
            {
                _IsInheritParentBackUrl = value;
            }
        }
        /// <summary>
        /// False by default. The Description ties it to parents whose link is a back-end link.
        /// </summary>
        private bool _IsInheritParentBackUrl = false;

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
        /// False by default. This is a separate field from Content.IsMerageUrl, so the two can
        /// differ.
        /// </summary>
        private bool _IsMerageUrl = false;
    }
}
