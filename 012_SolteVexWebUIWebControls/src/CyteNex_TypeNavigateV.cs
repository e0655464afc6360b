/*
 * Renders a vertical category navigation as HTML strings inside Render, using the request's TypeId
 * and nId values to mark and open the current path. Render picks one path: ManyNavIdGetData for
 * several navigate IDs, ExtensionOrContraction for the expand/collapse tree, or BindData followed
 * by MulitNavigate, ExpandeTypeId or a single-level list with content links. Query parts come from
 * the DataSource string when it is set, otherwise from DS, and both routes overwrite the shared
 * order field. Render must fill the per-level VistedCssClass, NavigateUrl and NormalClass arrays
 * before the helpers that index them run.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;

using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using DataHelper;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Output comes from Render writing HTML strings straight to the writer. The properties below
    /// only configure that output, and none of them is kept in view state because the constructor
    /// turns it off.
    /// </summary>
    [DefaultProperty("DataSource"), ToolboxData("<{0}:CyteNex_TypeNavigateV runat=server></{0}:CyteNex_TypeNavigateV>")]
    public class CyteNex_TypeNavigateV : CompositeControl
    {
        //类别级别类型
        public enum ContentBindlevel
        {
            /// <summary>
            /// The numeric values matter: ExpandeTypeId compares (int)ContentMenu with the depth of
            /// the requested category, so 绑定二级菜单 (1) lists content when that category sits one
            /// level below the root. 不绑定 (0) never lists content.
            /// </summary>
            不绑定 = 0,
            绑定二级菜单 = 1,
            绑定三级菜单 = 2,
            绑定四级菜单 = 3
        }
        /// <summary>
        /// MulitNavigate reads the numeric value as the deepest level it renders: 默认不显示 (0) renders
        /// only level 0, 默认展开二级类别 (1) renders levels 0 and 1, and 默认展开四级类别 (3) renders levels 0 to
        /// 3.
        /// </summary>
        public enum ShowChildType
        {
            默认不显示 = 0,
            默认展开二级类别 = 1,
            默认展开三级类别 = 2,
            默认展开四级类别 = 3
        }

        /// <summary>
        /// Table key read by GetDataTable when it loads a category and its visible children. It is
        /// set only through TbName and defaults to an empty string.
        /// </summary>
        private string tbName = "";

        [Bindable(false)]
        public string TbName
        {
            get { return tbName; }
            set { tbName = value; }
        }


        #region 栏目导航属性设置
        /// <summary>
        /// When true, and neither isManyNavId nor ExtOrCon is set, Render lists the bound
        /// categories as a flat list of divs. Content links are written under the category that
        /// matches the request's TypeId or Tag.
        /// </summary>
        private bool _IsOneLevel = false;
        /// <summary>
        /// 是否一级栏目
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("单级导航"), DisplayName("单级导航是否启用")]
        public virtual bool IsOneLevel
        {
            get
            {
                return _IsOneLevel;
            }
            set
            {
                _IsOneLevel = value;
            }
        }

        /// <summary>
        /// A count span is written only when this is true and ChildDataTableName is not empty.
        /// Render combines both into IsShowChildCount and IsDisplayCount.
        /// </summary>
        private bool _IsDisplayCount = false;
        /// <summary>
        /// 是否显示总数
        /// </summary>
        [Browsable(true), Category("自定义属性"), Description("单级导航显示小计"), DisplayName("单级导航是否显示小计")]
        public virtual bool IsDisplayCount
        {
            get
            {
                return _IsDisplayCount;
            }
            set
            {
                _IsDisplayCount = value;
            }
        }


        /// <summary>
        /// In the single-level list, each row div holds up to this many content links. The inner
        /// loop advances the shared index j, so with 5 items and 2 columns the rows hold items 0–1,
        /// 2–3 and 4.
        /// </summary>
        private int _ColumnCount = 1;
        /// <summary>
        /// 多少栏目显示为一行
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("单级导航共显示为多少列"), DisplayName("单级导航显示列数")]
        public virtual int ColumnCount
        {
            get
            {
                return _ColumnCount;
            }
            set
            {
                _ColumnCount = value;
            }
        }

        /// <summary>
        /// Content names longer than this are cut and get "..": with 5, "ABCDEFG" becomes
        /// "ABCDE..". A value of 0 leaves only ".." for any non-empty name.
        /// </summary>
        private int _NameLength = 5;
        /// <summary>
        /// 栏目名称字符显示数量
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("单级导航项目名称字符数"), DisplayName("单级导航项目名称字符数")]
        public virtual int NameLength
        {
            get
            {
                return _NameLength;
            }
            set
            {
                _NameLength = value;
            }
        }


        /// <summary>
        /// Written between two links in the same row. It is left out after the last column of a row
        /// and after the final item.
        /// </summary>
        private string _ColumnSplit = string.Empty;
        /// <summary>
        /// 栏目之间的间隔符
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("单级导航间隔符"), DisplayName("单级导航间隔符")]
        public virtual string ColumnSplit
        {
            get
            {
                return _ColumnSplit;
            }
            set
            {
                _ColumnSplit = value;
            }
        }

        /// <summary>
        /// CSS class of each row div that wraps up to ColumnCount content links in the single-level
        /// list.
        /// </summary>
        private string _ColumnCSS = string.Empty;
        /// <summary>
        /// 栏目间隔行样式
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("<div class=..><a href=..></div>"), DisplayName("单级导航行项目样式")]
        public virtual string ColumnCSS
        {
            get
            {
                return _ColumnCSS;
            }
            set
            {
                _ColumnCSS = value;
            }
        }

        /// <summary>
        /// CSS class of each content link inside a row div in the single-level list.
        /// </summary>
        private string _ColumnACSS = string.Empty;
        /// <summary>
        /// 栏目项目样式
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("<div><a class=.. href=..></div>"), DisplayName("单级导航超链接样式")]
        public virtual string ColumnACSS
        {
            get
            {
                return _ColumnACSS;
            }
            set
            {
                _ColumnACSS = value;
            }
        }

        /// <summary>
        /// Target page of content links in the single-level list. The code appends TypeId, Tag
        /// (both the category ID) and Id (the content ID), so the same category stays open when
        /// that page renders this control again.
        /// </summary>
        private string _ColumnPage = "index.aspx";
        /// <summary>
        /// 栏目跳转页面
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("单级导航超跳转页面"), DisplayName("单级导航超跳转页面")]
        public virtual string ColumnPage
        {
            get
            {
                return _ColumnPage;
            }
            set
            {
                _ColumnPage = value;
            }
        }

        /// <summary>
        /// '&amp;'-separated query description. When it is not empty it takes precedence over DS
        /// and is parsed by PublicFunction.GetSqlCondition into the SQL parts and the shared order
        /// field. IsShow reads its fifth segment.
        /// </summary>
        private string _DataSource = string.Empty;
        /// <summary>
        /// 条件语句
        /// </summary>
        [DisplayName("数据源"), Category("自定义属性"), Editor(typeof(DataBindEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue(""), Browsable(true), Description("设置数据源绑定条件")]
        public virtual string DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                _DataSource = value;
            }
        }
        /// <summary>
        /// 是否启用显示/隐藏
        /// </summary>
        private bool IsShow
        {
            get
            {
                // True only when DataSource is set and its fifth '&' segment contains "isShow,".
                // BindData then adds " and IsShow" to its filter so hidden categories are dropped.
                if (this.DataSource != "")
                {
                    string[] DataSourceArry = this.DataSource.Split('&');
                    if (!string.IsNullOrEmpty(DataSourceArry[4]) && DataSourceArry[4].ToString().IndexOf("isShow,") > -1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 要绑定的类别级别
        /// </summary>
        private ContentBindlevel _ContentMenu;
        /// <summary>
        /// 要绑定的类别级别
        /// </summary>
        [Bindable(true), DisplayName("内容菜单级别"), Description("指定用于显示内容的菜单级别"), Category("自定义属性")]
        public virtual ContentBindlevel ContentMenu
        {
            get
            {
                return _ContentMenu;
            }
            set
            {
                _ContentMenu = value;
            }
        }



        /// <summary>
        /// Content table queried by GetAllChildTypeData when ExpandeTypeId lists content items for
        /// the level chosen by ContentMenu.
        /// </summary>
        private string _ContentTableName = "T_Products";
        /// <summary>
        /// 绑定内容菜单的表名
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("设置内容菜单的绑定表名"), DisplayName("内容菜单绑定表名")]
        public virtual string ContentTableName
        {
            get
            {
                return _ContentTableName;
            }
            set
            {
                _ContentTableName = value;
            }
        }

        /// <summary>
        /// Link page for content items in ExpandeTypeId, passed to CreateContentLinkUrl. When it is
        /// empty, NavigateUrl at the current BindLevel is used instead. An Id parameter is appended
        /// either way.
        /// </summary>
        private string _ContentUrl = "#";
        /// <summary>
        /// 绑定内容菜单的Url（非静态页面可以为空）
        /// </summary>
        [DisplayName("内容菜单链接Url"), Category("自定义属性"), Bindable(true), Description("设置内容菜单链接Url")]
        public virtual string ContentUrl
        {
            get
            {
                return _ContentUrl;
            }
            set
            {
                _ContentUrl = value;
            }
        }

        /// <summary>
        /// ExpandeTypeId writes the member name into the target attribute through ToString, so the
        /// names must match HTML target keywords exactly.
        /// </summary>
        public enum UrlTarget
        {
            _blank,
            _self,
            _parent,
            _top
        }
        /// <summary>
        /// 绑定内容菜单的Target
        /// </summary>
        private UrlTarget _ContentUrlTarget = UrlTarget._self;
        /// <summary>
        /// 绑定内容菜单的Target
        /// </summary>
        [Bindable(true), Category("自定义属性"), DisplayName("内容菜单链接Target"), Description("设置内容菜单的绑定表名")]
        public virtual UrlTarget ContentUrlTarget
        {
            get
            {
                return _ContentUrlTarget;
            }
            set
            {
                _ContentUrlTarget = value;
            }
        }
        /// <summary>
        /// Slot 0 of NavigateUrl for level-0 links. MulitNavigate appends ?TypeId=ID, and tree mode
        /// appends ?nId=ID. When the slot is empty, MulitNavigate writes an anchor with no href.
        /// </summary>
        private string _NavPage = "index.aspx";
        /// <summary>
        /// 第一类导航页面
        /// </summary>
        [DisplayName("一级类别导航页面"), Category("自定义属性"), Description("设置一级类别导航页面"), Bindable(true)]
        public virtual string NavPage
        {
            get
            {
                return _NavPage;
            }
            set
            {
                _NavPage = value;
            }
        }
        /// <summary>
        /// Slot 1 of NavigateUrl. It is also the fallback page in the single-level list, because
        /// Render passes flag 1 to CreateLinkUrl.
        /// </summary>
        private string _NavPage2 = "index.aspx";
        /// <summary>
        /// 第二类导航页面
        /// </summary>
        [DisplayName("二级类别导航页面"), Category("自定义属性"), Description("设置二级类别导航页面"), Bindable(true)]
        public virtual string NavPage2
        {
            get
            {
                return _NavPage2;
            }
            set
            {
                _NavPage2 = value;
            }
        }
        /// <summary>
        /// Slot 2 of NavigateUrl, the link page for level-2 categories when an item has no LinkUrl
        /// of its own.
        /// </summary>
        private string _NavPage3 = "index.aspx";
        /// <summary>
        /// 第三类导航页面
        /// </summary>
        [DisplayName("三级类别导航页面"), Category("自定义属性"), Bindable(true), Description("设置三级类别导航页面")]
        public virtual string NavPage3
        {
            get
            {
                return _NavPage3;
            }
            set
            {
                _NavPage3 = value;
            }
        }
        /// <summary>
        /// Slot 3 of NavigateUrl, the last level with a configured page. Slots 4 to 7 are empty
        /// strings.
        /// </summary>
        private string _NavPage4 = "index.aspx";
        /// <summary>
        /// 第四类导航页面
        /// </summary>
        [DisplayName("四级类别导航页面"), Category("自定义属性"), Description("设置四级类别导航页面"), Bindable(true)]
        public virtual string NavPage4
        {
            get
            {
                return _NavPage4;
            }
            set
            {
                _NavPage4 = value;
            }
        }
        /// <summary>
        /// Slot 0 of NormalClass, the class a level-0 item gets when it is not the visited one. In
        /// tree mode it is also part of the comma-joined class list passed to the client script.
        /// </summary>
        private string _OneMenuStyle = "onemenustyle";
        /// <summary>
        /// 第一级类别样式名
        /// </summary>
        [DisplayName("一级类别CSS"), Description("一级类别Css样式名"), Bindable(true), Category("自定义属性")]
        public virtual string OneMenuStyle
        {
            get
            {
                return _OneMenuStyle;
            }
            set
            {
                _OneMenuStyle = value;
            }
        }
        /// <summary>
        /// Slot 1 of NormalClass for level-1 items.
        /// </summary>
        private string _TwoMenuStyle = "twomenustyle";
        /// <summary>
        /// 第二级类别样式名
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("二级类别Css样式名"), DisplayName("二级类别CSS")]
        public virtual string TwoMenuStyle
        {
            get
            {
                return _TwoMenuStyle;
            }
            set
            {
                _TwoMenuStyle = value;
            }
        }
        /// <summary>
        /// Slot 2 of NormalClass for level-2 items.
        /// </summary>
        private string _ThreeMenuStyle = "threemenustyle";
        /// <summary>
        /// 第三级类别样式名
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("三级类别Css样式名"), DisplayName("三级类别CSS")]
        public virtual string ThreeMenuStyle
        {
            get
            {
                return _ThreeMenuStyle;
            }
            set
            {
                _ThreeMenuStyle = value;
            }
        }

        /// <summary>
        /// Slot 3 of NormalClass. In tree mode, levels past the fourth get a generated
        /// TypeNavigateClass_{NavId}_{Level} class instead.
        /// </summary>
        private string _FourMenuStyle = "FourMenuStyle";
        /// <summary>
        /// 第四级类别样式名
        /// </summary>
        [Bindable(true), Category("自定义属性"), Description("四级类别Css样式名"), DisplayName("四级类别CSS")]
        public virtual string FourMenuStyle
        {
            get
            {
                return _FourMenuStyle;
            }
            set
            {
                _FourMenuStyle = value;
            }
        }

        /// <summary>
        /// Slot 0 of VistedCssClass, used instead of OneMenuStyle for the item whose ID equals the
        /// request's TypeId. In tree mode it is also used for items on that item's ancestor list.
        /// When it is empty, most paths keep the normal class.
        /// </summary>
        private string _OneVistedCssClass = string.Empty;
        /// <summary>
        /// 类别点击后css样式名
        /// </summary>
        [Bindable(true), DisplayName("一级类别点击后css样式名"), Description("一级类别点击后css样式名"), Category("自定义属性")]
        public virtual string OneVistedCssClass
        {
            get
            {
                return _OneVistedCssClass;
            }
            set
            {
                _OneVistedCssClass = value;
            }
        }

        /// <summary>
        /// Slot 1 of VistedCssClass for the visited level-1 item.
        /// </summary>
        private string _TwoVistedCssClass = string.Empty;
        /// <summary>
        /// 类别点击后css样式名
        /// </summary>
        [Bindable(true), Category("自定义属性"), DisplayName("二级类别点击后css样式名"), Description("二级类别点击后css样式名")]
        public virtual string TwoVistedCssClass
        {
            get
            {
                return _TwoVistedCssClass;
            }
            set
            {
                _TwoVistedCssClass = value;
            }
        }

        /// <summary>
        /// Slot 2 of VistedCssClass for the visited level-2 item.
        /// </summary>
        private string _ThreeVistedCssClass = string.Empty;
        /// <summary>
        /// 类别点击后css样式名
        /// </summary>
        [DisplayName("三级类别点击后css样式名"), Description("三级类别点击后css样式名"), Bindable(true), Category("自定义属性")]
        public virtual string ThreeVistedCssClass
        {
            get
            {
                return _ThreeVistedCssClass;
            }
            set
            {
                _ThreeVistedCssClass = value;
            }
        }

        /// <summary>
        /// Slot 3 of VistedCssClass for the visited level-3 item.
        /// </summary>
        private string _FourVistedCssClass = string.Empty;
        /// <summary>
        /// 类别点击后css样式名
        /// </summary>
        [DisplayName("四级类别点击后css样式名"), Description("四级类别点击后css样式名"), Category("自定义属性"), Bindable(true)]
        public virtual string FourVistedCssClass
        {
            get
            {
                return _FourVistedCssClass;
            }
            set
            {
                _FourVistedCssClass = value;
            }
        }

        /// <summary>
        /// Class of the span that wraps a count such as "(12)" after a category name.
        /// </summary>
        private string _DataCountCssClass = string.Empty;
        [DisplayName("类别下数据条数CSS"), Category("自定义属性"), Description("设置类别下数据条数Css样式名(比如:产品个数，新闻条数)"), Bindable(true)]
        public virtual string DataCountCssClass
        {
            get
            {
                return _DataCountCssClass;
            }
            set
            {
                _DataCountCssClass = value;
            }
        }

        /// <summary>
        /// Content table that GetDataCount(IDataType) counts and GetOnesTable reads. When it is
        /// empty, Render sets IsShowChildCount to false and no counts are written.
        /// </summary>
        private string _ChildDataTableName = string.Empty;
        /// <summary>
        /// 二级类别绑定的数据表名
        /// </summary>
        [DisplayName("类别下子数据表名"), Description("设置类别下子数据表名如:T_Products,T_News)"), Bindable(true), Category("自定义属性")]
        public virtual string ChildDataTableName
        {
            get
            {
                return _ChildDataTableName;
            }
            set
            {
                _ChildDataTableName = value;
            }
        }

        /// <summary>
        /// Limits how deep MulitNavigate recurses when it lists every level from the roots. See
        /// ShowChildType for the level each value allows.
        /// </summary>
        private ShowChildType _IsDefaultShowTwoType = ShowChildType.默认不显示;
        /// <summary>
        /// 是否默认显示子类别
        /// </summary>
        [DefaultValue(ShowChildType.默认不显示), Browsable(true), DisplayName("是否默认显示子类别"), Category("自定义属性"), Description("是否默认显示子类别")]
        public virtual ShowChildType IsDefaultShowTwoType
        {
            get
            {
                return _IsDefaultShowTwoType;
            }
            set
            {
                _IsDefaultShowTwoType = value;
            }
        }

        /// <summary>
        /// When true, BindData filters on ParentId equal to the request's TypeId, and Render uses
        /// ExpandeTypeId when a TypeId is given. When false, BindData takes the root categories
        /// (ParentId = -1) of the navigate ID instead.
        /// </summary>
        private bool _ChangeWithParentId = true;
        /// <summary>
        /// 类别根据传入的TypeId参数变化
        /// </summary>
        [DisplayName("类别是否根据参数变化"), Description("类别根据传入的TypeId参数变化"), DefaultValue(true), Category("自定义属性")]
        public virtual bool ChangeWithParentId
        {
            get
            {
                return _ChangeWithParentId;
            }
            set
            {
                _ChangeWithParentId = value;
            }
        }

        #endregion

        #region 展开/收缩功能属性
        /// <summary>
        /// Selects the expand/collapse tree (ExtensionOrContraction) in Render. isManyNavId is
        /// checked before this flag and wins when both are set.
        /// </summary>
        private bool _ExtOrCon = false;
        /// <summary>
        /// 是否启用展开/收缩功能
        /// </summary>
        [Category("自定义属性-展开/收缩功能"), DisplayName("启用展开/收缩功能"), Description("启用展开/收缩功能")]
        public virtual bool ExtOrCon
        {
            get { return _ExtOrCon; }
            set { _ExtOrCon = value; }
        }

        /// <summary>
        /// Chooses whether the expand/collapse markers and toggle calls use EC_Text1/EC_Text2 (字符)
        /// or EC_ImgUrl1/EC_ImgUrl2 (图片).
        /// </summary>
        public enum LabelType
        {
            字符,
            图片
        }
        /// <summary>
        /// 标识类型
        /// </summary>
        private LabelType _LabelTypes;
        /// <summary>
        /// 标识类型
        /// </summary>
        [Category("自定义属性-展开/收缩功能"), DisplayName("标识类型"), Description("标识类型")]
        public virtual LabelType LabelTypes
        {
            get { return _LabelTypes; }
            set { _LabelTypes = value; }
        }

        /// <summary>
        /// GetNavigateList and GetChildList return when Level &gt; ShowLevelNumber - 1, so 4
        /// renders levels 0 to 3 and 1 renders only the top level. In 内容 mode the last level also
        /// lists content items.
        /// </summary>
        private int _ShowLevelNumber = 4;
        /// <summary>
        /// 显示的类别级数
        /// </summary>
        [Bindable(true), DisplayName("显示的总级数"), DefaultValue(4), Category("自定义属性-展开/收缩功能"), Description("显示的总级数")]
        public virtual int ShowLevelNumber
        {
            get { return _ShowLevelNumber; }
            set { _ShowLevelNumber = value; }
        }

        /// <summary>
        /// 内容 makes the tree attach content items under categories at the last shown level and
        /// under leaf categories. 类别 keeps the tree to categories only.
        /// </summary>
        public enum ShowContentType
        {
            类别,
            内容
        }
        /// <summary>
        /// 显示数据内容的类型(类型/内容)
        /// </summary>
        private ShowContentType _ContentType;
        /// <summary>
        /// 显示数据内容的类型(类型/内容)
        /// </summary>
        [Description("最后一级显示的数据类型"), DisplayName("最后一级显示的数据类型"), Category("自定义属性-展开/收缩功能")]
        public virtual ShowContentType ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        /// <summary>
        /// Passed to the content query in GetChildContent as its last argument, after the order and
        /// 0.
        /// </summary>
        private int _ShowContentNumber = 5;
        /// <summary>
        /// 类别显示的内容数量
        /// </summary>
        [Bindable(true), Category("自定义属性-展开/收缩功能"), Description("显示的内容条数"), DisplayName("显示的内容条数")]
        public virtual int ShowContentNumber
        {
            get { return _ShowContentNumber; }
            set { _ShowContentNumber = value; }
        }

        /// <summary>
        /// Page that content links in GetChildContent point to, with ?Id= and the content ID
        /// appended.
        /// </summary>
        private string _PageUrl = "Content.aspx";
        /// <summary>
        /// 类别显示的内容数据的链接页面
        /// </summary>
        [Bindable(true), Category("自定义属性-展开/收缩功能"), Description("显示内容的页面指向"), DisplayName("显示内容的页面指向")]
        public virtual string PageUrl
        {
            get { return _PageUrl; }
            set { _PageUrl = value; }
        }

        /// <summary>
        /// Written into the content links' target attribute by string concatenation, which uses the
        /// member name.
        /// </summary>
        public enum TargetType
        {
            _blank,
            _self,
            _parent,
            _top
        }
        private TargetType _PageTarget;
        /// <summary>
        /// 类别下显示的内容页面打开target
        /// </summary>
        [Description("显示内容的页面打开方式"), Bindable(true), Category("自定义属性-展开/收缩功能"), DisplayName("显示内容的页面打开方式")]
        public virtual TargetType PageTarget
        {
            get { return _PageTarget; }
            set { _PageTarget = value; }
        }

        /// <summary>
        /// Collapsed-marker image in 图片 mode. It is also passed to the client toggle functions so
        /// they can swap images.
        /// </summary>
        private string _EC_ImgUrl1 = string.Empty;
        /// <summary>
        /// 类别地址
        /// </summary>
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("自定义属性-展开/收缩功能"), Bindable(true), DisplayName("选择标识展开图片"), Description("选择标识展开图片")]
        public virtual string EC_ImgUrl1
        {
            get
            {
                return _EC_ImgUrl1;
            }
            set
            {
                _EC_ImgUrl1 = value;
            }
        }

        /// <summary>
        /// Expanded-marker image in 图片 mode. When it is empty, the expanded marker falls back to an
        /// empty span.
        /// </summary>
        private string _EC_ImgUrl2 = string.Empty;
        /// <summary>
        /// 类别地址
        /// </summary>
        [DisplayName("选择标识收缩图片"), Description("选择标识收缩图片"), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("自定义属性-展开/收缩功能"), Bindable(true)]
        public virtual string EC_ImgUrl2
        {
            get
            {
                return _EC_ImgUrl2;
            }
            set
            {
                _EC_ImgUrl2 = value;
            }
        }

        /// <summary>
        /// Collapsed marker in 字符 mode, "+" by default. It is also passed to the client toggle
        /// functions.
        /// </summary>
        private string _EC_Text1 = "+";
        /// <summary>
        /// 类别收缩地址
        /// </summary>
        [Bindable(true), Category("自定义属性-展开/收缩功能"), Description("文字或符号标识"), DisplayName("文字或符号收缩标识")]
        public virtual string EC_Text1
        {
            get
            {
                return _EC_Text1;
            }
            set
            {
                _EC_Text1 = value;
            }
        }

        /// <summary>
        /// Expanded marker in 字符 mode, "-" by default. When it is empty, the expanded marker falls
        /// back to an empty span.
        /// </summary>
        private string _EC_Text2 = "-";
        /// <summary>
        /// 类别扩展地址
        /// </summary>
        [DisplayName("文字或符号展开标识"), Description("文字或符号标识"), Bindable(true), Category("自定义属性-展开/收缩功能")]
        public virtual string EC_Text2
        {
            get
            {
                return _EC_Text2;
            }
            set
            {
                _EC_Text2 = value;
            }
        }



        #region 可折叠样式
        /// <summary>
        /// 链接实体类
        /// </summary>
        [Serializable()]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public class EnabledHref
        {
            /// <summary>
            /// These four flags become the EnabledHref array indexed by level in GetNavigateList
            /// and GetChildList. A false flag replaces the level's href with an onclick call to
            /// SolteVex_OpenOrContraction, so clicking the name toggles the branch instead of
            /// navigating.
            /// </summary>
            private bool _EnableOneHref = true;
            [Category("自定义属性-展开/收缩功能"), Description("设置是否启用第一层链接"), NotifyParentProperty(true), DisplayName("启用第一层链接"), Bindable(true)]
            public virtual bool EnableOneHref
            {
                get
                {
                    return _EnableOneHref;
                }
                set
                {
                    _EnableOneHref = value;
                }
            }

            private bool _EnableTwoHref = true;
            [Description("设置是否启用第二层链接"), Category("自定义属性-展开/收缩功能"), DisplayName("启用第二层链接"), NotifyParentProperty(true), Bindable(true)]
            public virtual bool EnableTwoHref
            {
                get
                {
                    return _EnableTwoHref;
                }
                set
                {
                    _EnableTwoHref = value;
                }
            }
            private bool _EnableThreeHref = true;
            [Description("设置是否启用第三层链接"), Category("自定义属性-展开/收缩功能"), DisplayName("启用第三层链接"), NotifyParentProperty(true), Bindable(true)]
            public virtual bool EnableThreeHref
            {
                get
                {
                    return _EnableThreeHref;
                }
                set
                {
                    _EnableThreeHref = value;
                }
            }
            private bool _EnableFourHref = true;
            [Description("设置是否启用第四层链接"), Category("自定义属性-展开/收缩功能"), DisplayName("启用第四层链接"), NotifyParentProperty(true), Bindable(true)]
            public virtual bool EnableFourHref
            {
                get
                {
                    return _EnableFourHref;
                }
                set
                {
                    _EnableFourHref = value;
                }
            }
        }

        /// <summary>
        /// Exposed as a read-only property and serialized as content, so the designer persists the
        /// four sub-flags rather than replacing the object.
        /// </summary>
        private EnabledHref _Href = new EnabledHref();
        /// <summary>
        /// 是否启用链接
        /// </summary>
        [Browsable(true), DisplayName("启用连接"), Description("设置是否启用连接"), Category("自定义属性-展开/收缩功能"), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
        public virtual EnabledHref Href
        {
            get
            {
                return _Href;
            }
        }


        #endregion

        private string _TbTypeName = string.Empty;
        public virtual string TbTypeName
        {
            get
            {
                return _TbTypeName;
            }
            set
            {
                _TbTypeName = value;
            }
        }
        #endregion
        /// <summary>
        /// Sort expression shared by every query. BindData, ManyNavIdGetData,
        /// ExtensionOrContraction and ExpandeTypeId overwrite it through GetSqlCondition or with
        /// DS.Orders, so later queries in the same render use the last value written.
        /// </summary>
        private string order = "[Order]";

        public string Order
        {
            get { 
                // An empty value, such as an unset DS.Orders copied in, is turned back into
                // "[Order]" on read. Queries using Order therefore always get a sort expression.
                if (order == "")
                {
                    order = "[Order]";
                }
                return order; }
            set { order = value; }
        }
        public CyteNex_TypeNavigateV()
        {
            // With view state off, property values set in code during a request are not restored
            // on postback and must be set again.
            this.EnableViewState = false;
        }

        /// <summary>
        /// Per-level lookup tables filled at the start of Render and set back to null after
        /// rendering and in Dispose. MulitNavigate, ExpandeTypeId, GotoParent, CreateLinkUrl and
        /// the tree builders read them by level.
        /// </summary>
        string[] VistedCssClass;
        string[] NavigateUrl;
        string[] NormalClass;
        /// <summary>
        /// Chooses whether DS binds the navigate's ContentTable (内容数据) or its TypeTable (类别数据).
        /// </summary>
        public enum tableType
        {
            类别数据,
            内容数据,
        }
        #region 栏目数据获取语句
        /// <summary>
        /// Checked first in Render. When true, DS.NavigateId or the DataSource select part is read
        /// as a comma-separated list of navigate IDs, each rendered as its own tree.
        /// </summary>
        private bool _isManyNavId = false;
        [Category("自定义属性-展开/收缩功能"), DefaultValue(false), DisplayName("是否启用多栏目ID"), Description("启用多栏目功能时使用新数据源")]
        public virtual bool isManyNavId
        {
            get
            {
                return _isManyNavId;
            }
            set
            {
                _isManyNavId = value;
            }
        }

        /// <summary>
        /// Used only when DataSource is empty. Its NavigateId is required by every path that reads
        /// it: without it they return null or write nothing.
        /// </summary>
        private DataFrom _DS = new DataFrom();
        /// <summary>
        /// 绑定栏目的数据来源
        /// </summary>
       [Browsable(true), Category("自定义属性-展开/收缩功能"), DisplayName("新数据来源"), Description("设置数据来源"), NotifyParentProperty(true), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public DataFrom DS
        {
            get
            {
                return _DS;
            }
        }
        /// <summary>
        /// 绑定栏目的数据来源
        /// </summary>
        [Serializable(), TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public class DataFrom
        {
            /// <summary>
            /// Navigate ID as text. BindData, ExpandeTypeId and ExtensionOrContraction parse it
            /// with int.Parse, which throws on non-numeric text. ManyNavIdGetData splits it on
            /// commas into several IDs.
            /// </summary>
            private string _NavigateId = "";

            //栏目ID
            [Description("设置绑定栏目的ID(栏目编号)"), NotifyParentProperty(true), DisplayName("栏目ID")]
            public string NavigateId
            {
                get { return _NavigateId; }
                set { _NavigateId = value; }
            }

            private string _TypeId = "";
            //  栏目类别ID
            [DisplayName("类别ID"), Description("设置绑定栏目表的类别ID,多个以\",\"分隔"), NotifyParentProperty(true)]
            public string TypeId
            {
                get { return _TypeId; }
                set { _TypeId = value; }
            }

            private string _Id = "";
            //指定绑定的某一行
            [DisplayName("行ID"), Description("指定绑定的数据行"), NotifyParentProperty(true)]
            public string Id
            {
                get { return _Id; }
                set { _Id = value; }
            }

            /// <summary>
            /// Picks which table of the navigate becomes SQL_FROM in BindData,
            /// ExtensionOrContraction and ExpandeTypeId.
            /// </summary>
            private tableType _TableType = tableType.内容数据;
            //绑定栏目哪个数据表
            [NotifyParentProperty(true), Description("设置绑定栏目的数据(类别数据/内容数据)"), DisplayName("栏目数据")]
            public tableType TableType
            {
                get { return _TableType; }
                set { _TableType = value; }
            }

            /// <summary>
            /// Copied into the shared order field when DS is the source. An empty value ends up as
            /// "[Order]" through the Order getter.
            /// </summary>
            private string _Orders = "";
            //绑定栏目查询语句的排序
            [NotifyParentProperty(true), Description("设置排序字段"), DisplayName("排序字段")]
            public string Orders
            {
                get { return _Orders; }
                set { _Orders = value; }
            }

            private string _Condition = "";
            [DisplayName("自定义条件"), Description("自定义数据查询的条件"), NotifyParentProperty(true), Browsable(true)]
            //绑定栏目的查询条件
            public string Condition
            {
                get { return _Condition; }
                set { _Condition = value; }
            }
        }
        #endregion

        #region 新数据源获取

        /// <summary>
        /// 获取栏目数据表
        /// </summary>
        /// <param name="TypeId">类别ID</param>
        /// <returns></returns>
        public List<IDataType> BindData(int TypeId)
        {

            // These receive the parts parsed from DataSource, or are filled from DS. Below,
            // SQL_SELECT carries the navigate ID, SQL_FROM the table, and SQL_TYPEID is rebuilt as
            // the filter.
            string SQL_SELECT = "";
            string SQL_FROM = "";
            string SQL_WHERE = "";
            string SQL_ORDERBY = "";

            string SQL_TYPEID = "";//新加类别ID

            if (DataSource != "")
            {

                //数据库查询
                PublicFunction.GetSqlCondition(DataSource, ref SQL_SELECT, ref SQL_FROM, ref SQL_WHERE, ref SQL_TYPEID, ref SQL_ORDERBY, ref order);
            }
            else
            {
                //使用新数据源
                if (string.IsNullOrEmpty(DS.NavigateId))
                {
                    // Returns null rather than an empty list, so callers must check for null
                    // before using the result.
                    return null;
                }
                else
                {
                    // SQL_SELECT holds the navigate ID as text. The root filter below converts it
                    // with StrToLong and falls back to -1.
                    SQL_SELECT = DS.NavigateId;

                    //获取栏目信息
                    Navigate navigate = Navigate.Create(int.Parse(DS.NavigateId));
                    //如果绑定的数据表是内容
                    if (DS.TableType == tableType.内容数据)
                    {
                        SQL_FROM = navigate.ContentTable;
                    }
                    else if (DS.TableType == tableType.类别数据)
                    {
                        SQL_FROM = navigate.TypeTable;
                    }

                    SQL_WHERE = "*";
                    SQL_TYPEID = DS.Condition;
                    order = DS.Orders;
                }

            }


            // With ChangeWithParentId and TypeId 12 the filter is "[ParentId] =12". Otherwise,
            // with navigate ID "3", it is "[ParentId] =-1 and [NavigateId]=3", the root categories
            // of that navigate.
            if (ChangeWithParentId)
            {
                //按父类ID查询
                SQL_TYPEID = "[ParentId] ="+TypeId;

            }
            else
            {
                SQL_TYPEID = "[ParentId] =-1 and [NavigateId]=" + Shove._Convert.StrToLong(SQL_SELECT,-1);
            }

            // Appends a bare boolean column test, so only rows with IsShow set are returned.
            if (IsShow)
            {
                    SQL_TYPEID = SQL_TYPEID +" and IsShow";
                
            }

            if (Order == "")
            {
                Order = "[Order]";
            }


            // Loads from the table named by SQL_FROM the type rows matching the filter, sorted by
            // Order. This list feeds both the tree and the single-level rendering in Render.
            return DataCollectionFactory.CreateByTable(SQL_FROM).CreateTypeCollection().ChildrensByObject(SQL_TYPEID, Order);
        }

        /// <summary>
        /// 绑定子类数据表
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        public List<IDataType> GetDataTable(long pID)
        {
            // Loads the category pID from the TbName table and keeps only its direct children
            // whose IsShow property is true. MulitNavigate recurses on this list, and
            // ExpandeTypeId lists it below the requested category.
            return DataFactory.CreateByTable(tbName).CreateType(pID).Childrens.FindAll(item => item.GetPropertyToBool("IsShow"));

        }

        /// <summary>
        /// 栏目数据绑定
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        private List<IDataContent> GetAllChildTypeData(int typeId)
        {
            // Builds a comma list of typeId plus every descendant ID, then returns the visible
            // content rows of ContentTableName in those categories, ordered by [Order] and then
            // newest DateTime. For example, type 5 with descendants 7 and 9 gives "TypeId in
            // (5,7,9) and isShow"; with no descendants it gives "TypeId=5 and isShow".
            IDataType dt = DataFactory.CreateByTable(18).CreateType(typeId);
            StringBuilder typeids = new StringBuilder(typeId.ToString());
            dt.ChildrensWithSub(string.Empty).ForEach(item => typeids.Append(",").Append(item.ID));
            string ids = typeids.ToString().TrimStart(',');
            return !string.IsNullOrEmpty(ids) ? DataCollectionFactory.CreateByTable(ContentTableName).CreateContentCollection().ChildrensByObject((ids.Contains(",") ? "TypeId in (" + ids + ")" : "TypeId=" + ids) + " and isShow", "[Order],[DateTime] Desc") : new List<IDataContent>();
        }

        /// <summary>
        /// 绑定内容数据表
        /// </summary>
        /// <param name="datasp"></param>
        /// <returns></returns>
        private List<IService> GetOnesTable(string datasp)
        {
            // datasp is the comma list of content IDs left in dataSplit by GetDataCount. A null or
            // empty list returns an empty list without querying; otherwise rows of
            // ChildDataTableName whose [ID] is in the list are returned in Order.
            return datasp != null && datasp.Length > 0 ? DataCollectionFactory.CreateByTable(ChildDataTableName).CreateGeneral().ChildrensByObject("[ID] in (" + datasp + ")", Order) : new List<IService>();
        }

        /// <summary>
        /// 获取类别数据量
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private int GetDataCount(IDataType type, ref string error)
        {
            // Counts content rows of ChildDataTableName in the category and its visible
            // descendants, and stores their IDs in dataSplit as a side effect. For example, type 4
            // with visible child 6 queries "[TypeId] in (4,6)"; if rows 10, 11 and 12 match, it
            // returns 3 and dataSplit becomes "10,11,12".
            int count = 0;
            StringBuilder typeids = new StringBuilder(type.ID.ToString());
            type.ChildrensWithSub(string.Empty).ForEach(item => { if (item.GetPropertyToBool("IsShow")) typeids.Append(",").Append(item.ID); });
            List<IDataContent> dataList = DataCollectionFactory.CreateByTable(ChildDataTableName).CreateContentCollection().ChildrensByObject("[TypeId] in (" + typeids.ToString() + ")", Order);
            if (dataList != null && dataList.Count > 0)
            {
                // The builder is reused for content IDs. When no rows match, dataSplit is left as
                // it was, which is why Render clears it before each call.
                typeids = new StringBuilder();
                dataList.ForEach(item => typeids.Append(",").Append(item.ID));
                count = dataList.Count;
                dataSplit = typeids.ToString().TrimStart(',');
            }
            return count;
        }

        /// <summary>
        /// 获取类别数据量
        /// </summary>
        /// <param name="navigate"></param>
        /// <returns></returns>
        private int GetDataCount(Navigate navigate)
        {
                // Counts content rows of the navigate whose TypeId is in its AllTypeIDS list.
                // Unlike the other overload, it does not touch dataSplit.
                return navigate.ContentCollection.Count("[TypeId] in (" + navigate.AllTypeIDS + ")");
        }

        /// <summary>
        /// Comma list of content IDs written by GetDataCount(IDataType) and read by the
        /// single-level list in Render through GetOnesTable.
        /// </summary>
        string dataSplit = "";
        #endregion


        #region 链接生成方法
        /// <summary>
        /// Returns the opening of an anchor that ends inside the href quotes, so the caller must
        /// append the closing quote and '&gt;'. The item's own link wins over NavigateUrl[flag],
        /// and TypeID is appended with '&amp;' or '?': "list.aspx?a=1" and id 8 give
        /// "list.aspx?a=1&amp;TypeID=8". An empty target becomes _self.
        /// </summary>
        private string CreateLinkUrl(string link, string target, string id, int flag)
        {
            string url = "";
            if (!string.IsNullOrEmpty(link))
            {
                url = link;
            }
            else
            {
                url = NavigateUrl[flag];
            }
            if (!string.IsNullOrEmpty(url))
            {
                //判断是否有"?"
                if (url.Contains("?"))
                {
                    url = url + "&TypeID=" + (id);
                }
                else
                {
                    url = url + "?TypeID=" + (id);
                }

            }
            //处理链接
            return "<a target=\"" + (target != "" ? target : "_self") + "\" href=\"" + url;
        }

        /// <summary>
        /// Same URL rules as CreateLinkUrl, but it appends Id instead of TypeID and returns a
        /// complete opening tag. ExpandeTypeId passes ContentUrl and BindLevel, so the fallback
        /// page is NavigateUrl[BindLevel].
        /// </summary>
        private string CreateContentLinkUrl(string link, string target, string id, int flag)
        {
            string url = "";
            if (!string.IsNullOrEmpty(link))
            {
                url = link;
            }
            else
            {
                url = NavigateUrl[flag];
            }
            if (!string.IsNullOrEmpty(url))
            {
                //判断是否有"?"
                if (url.Contains("?"))
                {
                    url = url + "&Id=" + (id);
                }
                else
                {
                    url = url + "?Id=" + (id);
                }

            }
            //处理链接
            return "<a target=\"" + (target != "" ? target : "_self") + "\" href=\"" + url + "\">";
        }
        #endregion


        /// <summary>
        /// Fills the per-level arrays from the properties, reads TypeId and nId from the request,
        /// and hands off to one rendering path. Any exception escaping the paths is caught at the
        /// end and replaced with fixed sample text; HTML already written before the exception stays
        /// in the output.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            //数据栏目导航样式赋值
            VistedCssClass = new string[] { OneVistedCssClass, TwoVistedCssClass, ThreeVistedCssClass, FourVistedCssClass, "", "", "", "" };
            // Slots 4 to 7 are empty strings, so lookups one level past the fourth, such as
            // ExpandeTypeId's BindLevel + 1 = 4, still find an entry.
            NavigateUrl = new string[] { NavPage, NavPage2, NavPage3, NavPage4, "", "", "", "" };
            NormalClass = new string[] { OneMenuStyle, TwoMenuStyle, ThreeMenuStyle, FourMenuStyle, "", "", "", "" };


            // Counts can only be computed when a child content table is configured. IsDisplayCount
            // must also be true for a count to appear.
            bool IsShowChildCount = string.IsNullOrEmpty(ChildDataTableName) ? false : true;
            string error = "";
            try
            {

                List<IDataType> BindData = new List<IDataType>();

                //获取栏目类别ID
                int TypeId = -1;
                // -1 means no category was requested, and it is the fallback value passed to
                // ParseToInt for text it cannot parse.
                if (this.Page.Request["TypeId"] != null)
                {
                    TypeId = PublicFunction.ParseToInt(this.Page.Request["TypeId"].ToString(), -1);
                }
                 //获取栏目导航id
                int NavId = -1;
                // Navigate ID from the request, -1 when absent. Only the tree paths use it, to
                // decide which navigate's branch is opened.
                if (this.Page.Request["nId"] != null)
                {
                    NavId = PublicFunction.ParseToInt(this.Page.Request["nId"].ToString(), -1);
                }




                // Precedence: the multi-navigate list, then the expand/collapse tree, then the
                // BindData-based rendering. The first two return right away and manage their own
                // data.
                if (isManyNavId)
                {
                    ManyNavIdGetData(TypeId, NavId, IsShowChildCount, writer);
                    return;
                }
                if (ExtOrCon == true)
                {
                    ExtensionOrContraction(TypeId, NavId, IsShowChildCount, writer);
                    return;
                }
                BindData = this.BindData(TypeId);
                if (!IsOneLevel)
                {
                    // Without a requested TypeId, or when the list does not follow the parameter,
                    // the full tree is written from the bound roots. Otherwise ExpandeTypeId
                    // writes the requested category's children nested inside its ancestors'
                    // sibling lists.
                    if (!ChangeWithParentId || TypeId == -1)
                    {
                        MulitNavigate(BindData, 0, IsShowChildCount, TypeId, writer);
                    }
                    else
                    {
                        ExpandeTypeId(TypeId, IsShowChildCount, writer);
                    }

                    // Clearing the list and nulling the arrays ends this render's use of them.
                    // Render refills the arrays on the next call.
                    if (BindData != null)
                    {
                        BindData.Clear();
                    }
                    VistedCssClass = null;
                    NavigateUrl = null;
                    NormalClass = null;
                }
                else
                {
                    if (BindData != null && BindData.Count > 0)
                    {
                        //先绑定类数据表
                        for (int i = 0; i < BindData.Count; i++)
                        {
                            string typeid = BindData[i].ID.ToString();
                            // GetDataCount only sets dataSplit when it finds rows. Without this
                            // reset, a category with no content would reuse the previous
                            // category's content IDs.
                            this.dataSplit = "";
                            int datacount = GetDataCount(BindData[i], ref error);
                            // The category link uses CreateLinkUrl with flag 1, so a category
                            // without its own LinkUrl points to NavPage2?TypeID=id. The string "
                            // \"> " closes the href that CreateLinkUrl left open.
                            writer.Write("<div Class=\"" + (TypeId.ToString() == typeid && !string.IsNullOrEmpty(OneVistedCssClass) ? OneVistedCssClass : OneMenuStyle) + "\">" + CreateLinkUrl(BindData[i].GetPropertyToString("LinkUrl"), BindData[i].GetPropertyToString("Target"), typeid, 1) + " \"> " + BindData[i].GetPropertyToString("Name") + "</a>" + (IsShowChildCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + datacount + ")</span>" : "") + "</div>");

                            //绑定内容数据表
                            try
                            {
                                // Rows of ChildDataTableName whose IDs GetDataCount just collected
                                // for this category. An empty result moves on to the next
                                // category.
                                List<IService> ContentData = this.GetOnesTable(this.dataSplit);
                                if (ContentData == null || ContentData.Count == 0)
                                    continue;

                                if (this.Page.Request["TypeId"] != null)
                                {
                                    bool isAddValue = false;
                                    // Tag carries the category ID in the content links written
                                    // below, so a category whose content link was followed stays
                                    // expanded even when TypeId differs.
                                    if (this.Page.Request["Tag"] != null && this.Page.Request["Tag"] == typeid)
                                    {
                                        isAddValue = true;
                                    }
                                    // Content rows are written only under the category equal to
                                    // the request's TypeId or Tag. Other categories show their
                                    // name and count only.
                                    if (this.Page.Request["TypeId"].ToString() == typeid || isAddValue)
                                    {
                                        if (ContentData != null && ContentData.Count != 0)
                                        {
                                            for (int j = 0; j < ContentData.Count; j++)
                                            {
                                                writer.Write("<div Class=\"" + ColumnCSS + "\">");
                                                // Each pass of the outer loop writes one row. For c
                                                // > 0 the loop advances j itself, so the outer j++
                                                // then moves past the last item written: with 5
                                                // items and 2 columns, j runs 0–1, 2–3, then 4, and
                                                // the last row ends early when j passes the end.
                                                for (int c = 0; c < ColumnCount; c++)
                                                {
                                                    if (c > 0)
                                                    {
                                                        j++;
                                                    }
                                                    if (j > ContentData.Count-1)
                                                    {
                                                        break;
                                                    }
                                                    // Names are cut to NameLength characters plus "..",
                                                    // so a long name never exceeds NameLength + 2
                                                    // characters in the link text.
                                                    string contentName = ContentData[j].GetPropertyToString("Name");
                                                    if (contentName.Length > NameLength)
                                                    {
                                                        contentName = contentName.Substring(0, NameLength) + "..";
                                                    }
                                                    writer.Write("<a Class=\"" + ColumnACSS + "\" href=" + ColumnPage + "?TypeId=" + typeid + "&Tag=" + typeid + "&Id=" + ContentData[j].ID.ToString() + ">" + contentName + "</a>");
                                                    // The separator is written after a link only when it
                                                    // is not in the last column and is not the final
                                                    // item of the list.
                                                    if(c!=(ColumnCount-1)&&j<ContentData.Count-1)
                                                        writer.Write(ColumnSplit);
                                                }
                                                writer.Write("</div>");
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception while listing one category's items ends the whole
                                // rendering, and the exception goes to the site's error log.
                                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                                BindData.Clear();
                                VistedCssClass = null;
                                NavigateUrl = null;
                                NormalClass = null;
                                return;
                            }
                        }
                    }
                    if (BindData != null)
                    {
                        BindData.Clear();
                    }
                    VistedCssClass = null;
                    NavigateUrl = null;
                    NormalClass = null;
                }
            }
            catch
            {
                // Placeholder output for any exception: a two-level sample menu in tree modes,
                // category/detail lines in single-level mode.
                if (!IsOneLevel)
                {
                    writer.Write("<span style=\"color:#3d4d6d\">菜单1</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">&nbsp&nbsp&nbsp菜单1.0</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">&nbsp&nbsp&nbsp菜单1.1</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\"> &nbsp&nbsp&nbsp菜单1.2</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">菜单2</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\"> &nbsp&nbsp&nbsp菜单2.0</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\"> &nbsp&nbsp&nbsp菜单2.1</span><br>");
                }
                else
                {
                    writer.Write("<span style=\"color:#3d4d6d\">类别1</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">类别明细1</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">类别明细1</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">类别2</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">类别明细2</span><br>");
                    writer.Write("<span style=\"color:#3d4d6d\">类别明细2</span><br>");

                }
            }
        }

        #region 多栏目导航

        /// <summary>
        /// Treats the source's select part as a comma list of navigate IDs and writes each one's
        /// tree through GetNavigateList inside a single TypeNavigateV_Main wrapper. When no source
        /// is set it returns without writing anything.
        /// </summary>
        private void ManyNavIdGetData(int TypeId, int NavId, bool isShowCount, HtmlTextWriter writer)
        {

            string SQL_SELECT = "";
            string SQL_FROM = "";
            string SQL_WHERE = "";
            string SQL_TYPEID = "";
            string SQL_ORDERBY = "";

            if (DataSource != "")
            {

                //数据库查询
                PublicFunction.GetSqlCondition(DataSource, ref SQL_SELECT, ref SQL_FROM, ref SQL_WHERE, ref SQL_TYPEID, ref SQL_ORDERBY,ref order);
            }
            else
            {
                //使用新数据源
                if (DS.NavigateId != "")
                {
                    SQL_SELECT = DS.NavigateId;
                    SQL_WHERE = "*";
                    SQL_TYPEID = DS.Condition;
                    order = DS.Orders;
                }
                else
                {
                    return;
                }

            }

            // A space followed by a full-width comma is normalised to ",", and empty entries are
            // dropped. For example, "3,5" renders two navigates, and an entry StrToLong cannot
            // read becomes -1.
            string[] str = SQL_SELECT.Replace(" ，", ",").Split(new string[] { "," },StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            // With no IDs, the builder stays empty and an empty string is written.
            if (str.Length > 0)
            {
                sb.Append("<div id=\"TypeNavigateV_Main\">\n<ul>\n");
                Navigate navigate = null;
                for (int i = 0; i < str.Length; i++)
                {
                    navigate = Navigate.Create(Shove._Convert.StrToLong(str[i].ToString(), -1));

                    sb.Append("<li>");
                    // Each navigate starts at level 0, and GetNavigateList appends its markup
                    // directly into the shared builder.
                    GetNavigateList(navigate, isShowCount, NavId, TypeId, 0, ref sb);
                    sb.Append("\n</li>");

                }
                
                sb.Append("\n</ul>\n</div>");
            }

            
            writer.Write(sb.ToString());
        }
        /// <summary>
        /// 显示所有导航

        /// </summary>
        /// <param name="BindData">数据源</param>
        /// <param name="Level">高亮级数</param>
        /// <param name="isShowCount">是否显示总条数</param>
        /// <param name="TypeId">类别Id</param>
        private void MulitNavigate(List<IDataType> BindData, int Level, bool isShowCount, int TypeId, HtmlTextWriter writer)
        {
            // Only four levels have CSS and URL slots that MulitNavigate uses, so recursion stops
            // past index 3 whatever IsDefaultShowTwoType says.
            if (Level > 3)
            {
                return;
            }
            if (this.IsDefaultShowTwoType == ShowChildType.默认展开四级类别 && Level > 3)
                return;
            // Together these checks render levels 0 to (int)IsDefaultShowTwoType. For example,
            // 默认展开三级类别 (2) writes levels 0, 1 and 2 and stops at 3.
            if (this.IsDefaultShowTwoType == ShowChildType.默认展开三级类别 && Level > 2)
                return;
            if (this.IsDefaultShowTwoType == ShowChildType.默认展开二级类别 && Level > 1)
                return;
            if (this.IsDefaultShowTwoType == ShowChildType.默认不显示 && Level > 0)
                return;

            string error = "";
            foreach (IDataType BindDataItem in BindData)
            {
                // The visited class applies only to the item matching the request's TypeId, and
                // only when a visited class is set for this level.
                string css = "<div Class=\"" + (BindDataItem.ID.ToString() == TypeId.ToString() && !string.IsNullOrEmpty(this.VistedCssClass[Level]) ? this.VistedCssClass[Level] : this.NormalClass[Level]) + "\">\n";
                string url = "<a " + (string.IsNullOrEmpty(BindDataItem.GetPropertyToString("Target")) ? "target=\"_self\"" : ("target=\"" + BindDataItem.GetPropertyToString("Target") + "\""));
                // href precedence: the item's LinkUrl, then NavigateUrl[Level]?TypeId=ID, then no
                // href at all when the level page is empty.
                url += !string.IsNullOrEmpty(BindDataItem.GetPropertyToString("LinkUrl")) ? " href=\"" + BindDataItem.GetPropertyToString("LinkUrl") + "\">" : (string.IsNullOrEmpty(this.NavigateUrl[Level]) ? ">" : (" href=\"" + this.NavigateUrl[Level] + "?TypeId=" + BindDataItem.ID + "\">"));
                url = url + (BindDataItem.GetPropertyToString("Name") + "</a>");
                css = css + url + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + this.GetDataCount(BindDataItem, ref error) + ")</span>" : "") + "\n</div>";
                writer.Write(css);
                // Children are loaded through GetDataTable (the TbName table) and written right
                // after the parent's closed div. The levels therefore come out as a flat sequence
                // of divs told apart by class, not as nested markup.
                List<IDataType> dateiLis = GetDataTable(BindDataItem.ID);
                if (dateiLis.Count > 0)
                {
                    MulitNavigate(dateiLis, Level + 1, isShowCount, TypeId, writer);
                }
            }
        }
        /// <summary>
        /// 展开/收缩功能
        /// </summary>
        /// <param name="TypeId">类别Id</param>
        /// <param name="NavId">栏目导航Id</param>
        /// <param name="isShowCount">显示总数</param>
        private void ExtensionOrContraction(int TypeId, int NavId, bool isShowCount, HtmlTextWriter writer)
        {

            // Writes one TypeNavigateV_Main block for the source navigate and each of its visible
            // child navigates. Each block holds that navigate's root categories rendered by
            // GetChildList, with the branch to the requested TypeId opened when nId and TypeId are
            // both given.
            string SQL_SELECT = "";
            string SQL_FROM = "";
            string SQL_WHERE = "";
            string SQL_TYPEID = "";
            string SQL_ORDERBY = "";
            StringBuilder Result = new StringBuilder();
            Navigate navigate;

            if (DataSource != "")
            {

                //数据库查询
                PublicFunction.GetSqlCondition(DataSource, ref SQL_SELECT, ref SQL_FROM, ref SQL_WHERE, ref SQL_TYPEID, ref SQL_ORDERBY, ref order);
            }
            else
            {
                //使用新数据源
                if (DS.NavigateId != "")
                {
                    SQL_SELECT = DS.NavigateId;

                    //获取栏目信息
                    navigate = Navigate.Create(int.Parse(DS.NavigateId));
                    //如果绑定的数据表是内容
                    if (DS.TableType == tableType.内容数据)
                    {
                        SQL_FROM = navigate.ContentTable;
                    }
                    else if (DS.TableType == tableType.类别数据)
                    {
                        SQL_FROM = navigate.TypeTable;
                    }

                    SQL_WHERE = "*";
                    SQL_TYPEID = DS.Condition;
                    order = DS.Orders;
                }
                else
                {
                    return;
                }

            }

            List<IDataType> DataList = null;
            // The script include goes into the same output as the menu, once per render of this
            // path.
            Result.Append("<script type=\"text/javascript\" src=\"/Js/jqueryV172.js\"></script>");
            // SQL_SELECT, the navigate ID, is placed directly in the filter, so the list holds
            // that navigate and its direct child navigates that are visible, sorted by Order.
            List<Navigate> NavigateList = NavigateCollection.Create().ChildrensByObject("(Id=" + SQL_SELECT + " or ParentId=" + SQL_SELECT + ") and [isShow]", Order);
            if (NavigateList == null || NavigateList.Count == 0)
            {
                return;
            }
            foreach (Navigate cNavigate in NavigateList)
            {
                Result.Append("<div id=\"TypeNavigateV_Main\" navigateid=" + cNavigate.ID + "><ul>");


                bool OpenOrContraction = false;

                //判断是否有父级ID传入
                string ParentIDList = "";
                // ParentIDList starts as ",a,b,c," over all visible category IDs of the navigate,
                // so membership is tested with ",id,". For example, types 4 and 7 give ",4,7,",
                // and TypeId 7 matches ",7,".
                if (NavId > 0 && TypeId > 0)
                {
                    List<IDataType> TypeList = cNavigate.TypeCollection.ChildrensByObject("NavigateId=" + cNavigate.ID + " and [isShow]", Order);
                    if (TypeList != null && TypeList.Count > 0)
                    {
                        for (int i = 0; i < TypeList.Count; i++)
                        {
                            ParentIDList += string.IsNullOrEmpty(ParentIDList) ? "," + TypeList[i].ID.ToString() + "," : TypeList[i].ID.ToString() + ",";
                        }
                    }

                    if (!string.IsNullOrEmpty(ParentIDList))
                    {
                        // The branch is opened only in the navigate named by nId and only when
                        // TypeId is one of its visible categories.
                        if (NavId == int.Parse(cNavigate.ID.ToString()) && ParentIDList.IndexOf("," + TypeId.ToString() + ",") > -1)
                        {
                            OpenOrContraction = true;

                            IDataType DataType = cNavigate.CreateType(TypeId);
                            if (DataType != null && DataType.ID > 0)
                            {
                                // ParentIDList is then replaced by the requested category's stored
                                // ancestor list with that list's last entry appended once more.
                                // Without a stored list it becomes the parent alone: ParentId 4
                                // gives ",4,".
                                if (DataType.GetPropertyToString("ParentIDList") != "")
                                {
                                    string[] pidlist = DataType.GetPropertyToString("ParentIDList").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    string pID = pidlist[pidlist.Length - 1];
                                    ParentIDList = DataType.GetPropertyToString("ParentIDList") + pID + ",";
                                }
                                else
                                {
                                    ParentIDList = "," + DataType.ParentId + ",";
                                }

                            }
                        }

                    }
                }
                // Visible root categories (ParentId = -1) of this navigate. GetChildList renders
                // them at level 0 with the open flag and ancestor list computed above.
                DataList = Navigate.Create(Convert.ToInt64(cNavigate.ID)).TypeCollection.ChildrensByObject("NavigateId=" + cNavigate.ID.ToString() + " and ParentId=-1 and [isShow]", Order);
                if (DataList != null && DataList.Count > 0)
                {
                    Result.Append("<li>");
                    GetChildList(DataList, SQL_FROM, isShowCount, Int32.Parse(cNavigate.ID.ToString()), TypeId, 0, ParentIDList, OpenOrContraction, ref Result);
                    Result.Append("</li>");
                }
                Result.Append("</ul></div>");
            }


            // Write(object) writes the builder's text; nothing is written when no visible navigate
            // matched, because the method returned earlier.
            writer.Write(Result);
        }


        /// <summary>
        /// 显示所有栏目导航
        /// </summary>
        /// <param name="navigate">栏目</param>
        /// <param name="isShowCount">栏目条数</param>
        /// <param name="NavId">栏目Id</param>
        /// <param name="TypeId">类别Id</param>
        /// <param name="Level">级数</param>
        /// <param name="ResultHTML">输行表</param>
        public void GetNavigateList(Navigate navigate, bool isShowCount, int NavId, int TypeId, int Level, ref StringBuilder ResultHTML)
        {
            // These locals hide the fields and hold only four levels. NavigateUrl below is still
            // the field filled by Render, so this method needs Render to have run first.
            string[] VistedCssClass = new string[] { this.OneVistedCssClass, this.TwoVistedCssClass, this.ThreeVistedCssClass, this.FourVistedCssClass };
            string[] NormalClass = new string[] { this.OneMenuStyle, this.TwoMenuStyle, this.ThreeMenuStyle, this.FourMenuStyle };
            bool[] EnabledHref = new bool[] { this._Href.EnableOneHref, this._Href.EnableTwoHref, this._Href.EnableThreeHref, this._Href.EnableFourHref };

            // Comma-joined visited and normal classes for all four levels, passed to the client
            // toggle function so it can switch an item between them.
            string ecClass = this.OneVistedCssClass + "," + this.TwoVistedCssClass + "," + this.ThreeVistedCssClass + "," + this.FourVistedCssClass;
            string conClass = this.OneMenuStyle + "," + this.TwoMenuStyle + "," + this.ThreeMenuStyle + "," + this.FourMenuStyle;

            // With ShowLevelNumber 4, levels 0 to 3 render. A value of 0 or less writes nothing at
            // all.
            if (Level > ShowLevelNumber - 1)
            { return; }
            string collapsedMarker = "<span>&nbsp;</span>";
            string expandedMarker = "<span>&nbsp;</span>";
            // The collapsed marker shows EC_Text1 or EC_ImgUrl1, the expanded one EC_Text2 or EC_ImgUrl2.
            // marker. When a marker is not set, both fall back to an empty span.
            switch (this.LabelTypes)
            {
                case LabelType.字符:
                    if (!string.IsNullOrEmpty(this.EC_Text1))
                    {
                        collapsedMarker = "<span class=\"TypeNavigateClass_Span\" style=\"cursor:pointer;\" Type=\"text\" OnClick=\"SolteVex_NavigateMenu(this,'text','" + this.EC_Text1 + "','" + this.EC_Text2 + "','" + ecClass + "','" + conClass + "')\">" + this.EC_Text1 + "</span>";
                    }
                    if (!string.IsNullOrEmpty(this.EC_Text2))
                    {
                        expandedMarker = "<span class=\"TypeNavigateClass_Span\" Type=\"text\" OnClick=\"SolteVex_NavigateMenu(this,'text','" + this.EC_Text1 + "','" + this.EC_Text2 + "','" + ecClass + "','" + conClass + "')\">" + this.EC_Text2 + "</span>";
                    }
                    break;
                case LabelType.图片:
                    if (!string.IsNullOrEmpty(this.EC_ImgUrl1))
                    {
                        collapsedMarker = "<span class=\"TypeNavigateClass_Span\" Type=\"img\" style=\"cursor:pointer;\" OnClick=\"SolteVex_NavigateMenu(this,'img','" + this.EC_ImgUrl1 + "','" + this.EC_ImgUrl2 + "','" + ecClass + "','" + conClass + "')\"><img src=\"" + this.EC_ImgUrl1 + "\"></span>";
                    }
                    if (!string.IsNullOrEmpty(this.EC_ImgUrl2))
                    {
                        expandedMarker = "<span class=\"TypeNavigateClass_Span\" Type=\"img\" OnClick=\"SolteVex_NavigateMenu(this,'img','" + this.EC_ImgUrl1 + "','" + this.EC_ImgUrl2 + "','" + ecClass + "','" + conClass + "')\"><img src=\"" + this.EC_ImgUrl2 + "\"></span>";
                    }
                    break;
                default:
                    break;
            }

            List<IDataType> DataList = null;
            try
            {
                bool OpenOrContraction = false;
                string ParentIDList = "";

                // Same ancestor logic as ExtensionOrContraction, but the requested row is found by
                // a query. The last stored ancestor is looked up again to read its ParentId, which
                // is appended to the stored list.
                if (NavId > 0 && TypeId > 0)
                {
                    List<IDataType> typeList = DataCollectionFactory.CreateByTable(navigate.TypeTable).CreateTypeCollection().ChildrensByObject("NavigateId=" + navigate.ID.ToString() + " and [isShow]", Order);
                    if (typeList != null && typeList.Count > 0)
                    {
                        for (int i = 0; i < typeList.Count; i++)
                        {
                            ParentIDList = ParentIDList + ((!string.IsNullOrEmpty(ParentIDList)) ? (typeList[i].ID + ",") : ("," + typeList[i].ID + ","));
                        }
                    }

                    if (!string.IsNullOrEmpty(ParentIDList) && NavId == navigate.ID)
                    {
                        if (ParentIDList.IndexOf("," + TypeId.ToString() + ",") > -1)
                        {
                            OpenOrContraction = true;

                            List<IService> DataType = DataCollectionFactory.CreateByTable(navigate.TypeTable).CreateGeneral().ChildrensByObject("NavigateId=" + navigate.ID.ToString() + " and Id=" + TypeId, Order);

                            if (DataType != null && DataType.Count > 0)
                            {
                                if (DataType[0].GetPropertyToString("ParentIDList") != "")
                                {
                                    string[] pidlist = DataType[0].GetPropertyToString("ParentIDList").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    List<IService> ServiceLis = DataCollectionFactory.CreateByTable(navigate.TypeTable).CreateGeneral().ChildrensByObject(" Id=" + pidlist[pidlist.Length - 1].ToString(), Order);
                                    string pID = ServiceLis[0].GetPropertyToString("ParentId");
                                    ParentIDList = DataType[0].GetPropertyToString("ParentIDList") + pID + ",";
                                }
                                else
                                {
                                    ParentIDList = "," + DataType[0].GetPropertyToString("ParentId") + ",";
                                }

                            }
                        }

                    }
                }

                // 内容 reads root categories from the navigate's content table and 类别 from its type
                // table. That table is also passed on to GetChildList.
                string DataTables = "";

                if (this.ContentType == ShowContentType.内容)
                {
                    DataTables = navigate.ContentTable;
                }
                else if (this.ContentType == ShowContentType.类别)
                {
                    DataTables = navigate.TypeTable;
                }
                ResultHTML.Append("<div style=\"display:block;\" id=\"TypeNavigateClass_" + navigate.ID + "_" + (Level) + "\" >\n<ul>");


                //获取字符串
                string Url = !string.IsNullOrEmpty(navigate.GetPropertyToString("LinkUrl")) ? navigate.GetPropertyToString("LinkUrl") : (string.IsNullOrEmpty(NavigateUrl[Level]) ? "" : NavigateUrl[Level] + "?nId=" + navigate.ID.ToString());
                string Target = "_self";
                // When the level's EnabledHref flag is set, the name becomes a link opening in
                // _self. Otherwise it becomes an onclick toggle using the text or image markers,
                // so the branch opens and closes without navigating.
                Url = Level <= VistedCssClass.Length && EnabledHref[Level] ? "href=\"" + Url + "\" target=\"" + Target + "\"" : (LabelTypes == LabelType.字符 ? "onclick=\"SolteVex_OpenOrContraction(this,'text','" + EC_Text1 + "','" + EC_Text2 + "','" + ecClass + "','" + conClass + "')\" style=\"cursor:pointer;\"" : "onclick=\"SolteVex_OpenOrContraction(this,'img','" + EC_ImgUrl1 + "','" + EC_ImgUrl2 + "','" + ecClass + "','" + conClass + "')\" style=\"cursor:pointer;\"");

                //获取第一级栏目
                DataList = DataCollectionFactory.CreateByTable(DataTables).CreateTypeCollection().ChildrensByObject("[isShow] and ParentId=-1 and NavigateId=" + navigate.ID.ToString(), Order);

                if (DataList != null && DataList.Count > 0)
                {
                    string liClass;
                    // The visited class is used when this navigate's ID equals TypeId or appears
                    // in the ancestor list, and only when a visited class is set for the level.
                    if (Level <= VistedCssClass.Length && !string.IsNullOrEmpty(VistedCssClass[Level]) && (navigate.ID.ToString() == TypeId.ToString() || ParentIDList.Contains("," + navigate.ID.ToString() + ",")))
                    {
                        liClass = VistedCssClass[Level];
                    }
                    else
                    {
                        if (Level >= NormalClass.Length)
                        {
                            liClass = "TypeNavigateClass_" + navigate.ID + "_" + Level;
                        }
                        else
                        {
                            liClass = NormalClass[Level];
                        }
                        
                    }

                    // The navigate's item shows the expanded marker only when it is the nId
                    // navigate and an ancestor list was found for the requested category.
                    if (!string.IsNullOrEmpty(ParentIDList) && NavId == navigate.ID)
                    {
                        OpenOrContraction = true;
                    }
                    else
                    {
                        OpenOrContraction = false;
                    }

                    if (OpenOrContraction)
                    {
                        ResultHTML.Append("<li id=\"TypeNavigateClass_" + navigate.ID + "_" + Level + "\" class=\"" + liClass + "\">" + expandedMarker + "<a " + Url + " >" + (navigate.GetPropertyToString("Name")) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(navigate) + ")</span>" : "") + "</a>");
                    }
                    else
                    {
                        ResultHTML.Append("<li id=\"TypeNavigateClass_" + navigate.ID + "_" + Level + "\" class=\"" + liClass + "\">" + collapsedMarker + "<a " + Url + " >" + (navigate.GetPropertyToString("Name")) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(navigate) + ")</span>" : "") + "</a>");
                    }

                    //绑定子类
                    GetChildList(DataList, DataTables, isShowCount, navigate.ID, TypeId, Level + 1, ParentIDList, OpenOrContraction, ref ResultHTML);
                }
                else
                {
                    // A navigate without root categories still gets an item with the expanded
                    // marker. Its id combines nId, the level and the navigate ID.
                    string liClass = string.Empty;
                    if (Level >= NormalClass.Length)
                    {
                        liClass = "TypeNavigateClass_" + navigate.ID + "_" + Level;
                    }
                    else
                    {
                        liClass = NormalClass[Level];
                    }
                    ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + navigate.ID + "\" class=\"" + liClass + "\">" + expandedMarker + "<a " + Url + " >" + (navigate.GetPropertyToString("Name")) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(navigate) + ")</span>" : "") + "</a>");
                }

                // Closes the wrapper. Any exception before this point is swallowed by the empty
                // catch, leaving whatever was already appended in ResultHTML.
                ResultHTML.Append("</li>\n</ul>\n</div>");
            }
            catch
            {
                //异常
            }


        }
        /// <summary>
        /// 显示所有子栏目

        /// </summary>
        /// <param name="dt">栏目数据</param>
        /// <param name="TableName">数据表名</param>
        /// <param name="isShowCount">栏目条数</param>
        /// <param name="NavId">栏目Id</param>
        /// <param name="TypeId">类别Id</param>
        /// <param name="ParentIDList">父类别列表</param>
        /// <param name="display">显示子栏目</param>
        /// <param name="ResultHTML">输行表</param>
        public void GetChildList(List<IDataType> dt, string TableName, bool isShowCount, long NavId, int TypeId, int Level, string ParentIDList, bool display, ref StringBuilder ResultHTML)
        {
            // Local four-level copies hide the fields. NavigateUrl still comes from the field set
            // in Render.
            string[] VistedCssClass = new string[] { this.OneVistedCssClass, this.TwoVistedCssClass, this.ThreeVistedCssClass, this.FourVistedCssClass };
            string[] NormalClass = new string[] { this.OneMenuStyle, this.TwoMenuStyle, this.ThreeMenuStyle, this.FourMenuStyle };
            bool[] EnabledHref = new bool[] { this._Href.EnableOneHref, this._Href.EnableTwoHref, this._Href.EnableThreeHref, this._Href.EnableFourHref };

            string error = "";
            string ecClass = this.OneVistedCssClass + "," + this.TwoVistedCssClass + "," + this.ThreeVistedCssClass + "," + this.FourVistedCssClass;
            string conClass = this.OneMenuStyle + "," + this.TwoMenuStyle + "," + this.ThreeMenuStyle + "," + this.FourMenuStyle;
            // With ShowLevelNumber 3, calls at level 3 return before writing any wrapper, so no
            // empty list is left in the markup.
            if (Level > ShowLevelNumber - 1)
            { return; }
            // The top level has no display style. Deeper levels start visible or hidden according
            // to display, and the client toggle function switches them.
            if (Level > 0)
            {
                if (display == true)
                {
                    ResultHTML.Append("<div style=\"display:block;\" id=\"TypeNavigateClass_" + NavId + "_" + Level + "\" >\n<ul>");
                }
                else
                {
                    ResultHTML.Append("<div style=\"display:none;\" id=\"TypeNavigateClass_" + NavId + "_" + Level + "\"  >\n<ul>");
                }
            }
            else
            {
                ResultHTML.Append("<div id=\"TypeNavigateClass_" + NavId + "_" + Level + "\"  >\n<ul>");
            }
            // These markers call SolteVex_OpenOrContraction, while GetNavigateList's markers call
            // SolteVex_NavigateMenu. Empty marker settings fall back to an empty span.
            string collapsedMarker = "<span>&nbsp;</span>";
            string expandedMarker = "<span>&nbsp;</span>";
            switch (this.LabelTypes)
            {
                case LabelType.字符:
                    if (!string.IsNullOrEmpty(this.EC_Text1))
                    {
                        collapsedMarker = "<span class=\"TypeNavigateClass_Span\" style=\"cursor:pointer;\" Type=\"text\" OnClick=\"SolteVex_OpenOrContraction(this,'text','" + this.EC_Text1 + "','" + this.EC_Text2 + "','" + ecClass + "','" + conClass + "')\">" + this.EC_Text1 + "</span>";
                    }
                    if (!string.IsNullOrEmpty(this.EC_Text2))
                    {
                        expandedMarker = "<span class=\"TypeNavigateClass_Span\" Type=\"text\" OnClick=\"SolteVex_OpenOrContraction(this,'text','" + this.EC_Text1 + "','" + this.EC_Text2 + "','" + ecClass + "','" + conClass + "')\">" + this.EC_Text2 + "</span>";
                    }
                    break;
                case LabelType.图片:
                    if (!string.IsNullOrEmpty(this.EC_ImgUrl1))
                    {
                        collapsedMarker = "<span class=\"TypeNavigateClass_Span\" Type=\"img\" style=\"cursor:pointer;\" OnClick=\"SolteVex_OpenOrContraction(this,'img','" + this.EC_ImgUrl1 + "','" + this.EC_ImgUrl2 + "','" + ecClass + "','" + conClass + "')\"><img src=\"" + this.EC_ImgUrl1 + "\"></span>";
                    }
                    if (!string.IsNullOrEmpty(this.EC_ImgUrl2))
                    {
                        expandedMarker = "<span class=\"TypeNavigateClass_Span\" Type=\"img\" OnClick=\"SolteVex_OpenOrContraction(this,'img','" + this.EC_ImgUrl1 + "','" + this.EC_ImgUrl2 + "','" + ecClass + "','" + conClass + "')\"><img src=\"" + this.EC_ImgUrl2 + "\"></span>";
                    }
                    break;
                default:
                    break;
            }

            for (int i = 0; i < dt.Count; i++)
            {
                IDataType item = dt[i];
                string typeId = item.ID.ToString();
                string strName = item.GetPropertyToString("Name");
                //获取字符串
                string Url = (item.GetPropertyToString("LinkUrl") != "" ? item.GetPropertyToString("LinkUrl") : (NavigateUrl[Level] == "" ? "" : NavigateUrl[Level] + "?nId=" + NavId.ToString() + "&TypeId=" + typeId));
                // An empty Target falls back to _self. The target is used only when the level's
                // EnabledHref flag turns the name into a link.
                string Target = (item.GetPropertyToString("Target") == "" ? "_self" : item.GetPropertyToString("Target").ToString());
                Url = Level <= EnabledHref.Length && EnabledHref[Level] ? ("href=\"" + Url + "\" target=\"" + Target + "\"") : (LabelTypes == LabelType.字符 ? "onclick=\"SolteVex_OpenOrContraction(this,'text','" + EC_Text1 + "','" + EC_Text2 + "','" + ecClass + "','" + conClass + "')\" style=\"cursor:pointer;\"" : "onclick=\"SolteVex_OpenOrContraction(this,'img','" + EC_ImgUrl1 + "','" + EC_ImgUrl2 + "','" + ecClass + "','" + conClass + "')\" style=\"cursor:pointer;\"");
                // Only children whose IsShow property is true count. A category whose children are
                // all hidden is handled as a leaf below.
                List<IDataType> ceILis = item.Childrens.FindAll(subitem => subitem.GetPropertyToBool("IsShow"));
                if (ceILis != null && ceILis.Count > 0)
                {
                    string liClass;
                    // Visited when the item is the requested type or on its ancestor list,
                    // provided a visited class exists for the level.
                    if (Level <= NormalClass.Length && !string.IsNullOrEmpty(VistedCssClass[Level]) && (typeId == TypeId.ToString() || ParentIDList.Contains("," + typeId + ",")))
                    {
                        liClass = VistedCssClass[Level];
                    }
                    else
                    {
                        if (Level >= NormalClass.Length)
                        {
                            liClass = "TypeNavigateClass_" + NavId + "_" + Level;
                        }
                        else
                        {
                            liClass = NormalClass[Level];
                        }
                    }

                    // At the last shown level in 内容 mode, content items replace the deeper
                    // categories, and the branch is open only for the requested type itself. When
                    // GetChildContent finds nothing, the item shows the expanded marker with no
                    // list.
                    if (this.ContentType == ShowContentType.内容 && ShowLevelNumber - 1 == Level)
                    {
                        display = typeId == TypeId.ToString();

                        StringBuilder strContent = new StringBuilder();
                        GetChildContent(NavId, int.Parse(typeId), display, Level + 1, ref strContent);

                        if (!string.IsNullOrEmpty(strContent.ToString()))
                        {
                            ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + (display ? expandedMarker : collapsedMarker) + "<a " + Url + " >" + (strName) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                            ResultHTML.Append(strContent.ToString());
                        }
                        else
                        {
                            ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + expandedMarker + "<a " + Url + " >" + ((item.GetPropertyToString("Name"))) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                        }
                    }
                    else
                    {
                        // Categories open only inside the nId navigate, and only when the item is
                        // the requested type or one of its ancestors. That flag then controls the
                        // visibility of the child wrapper written by the recursive call.
                        if (!string.IsNullOrEmpty(ParentIDList) && NavId == int.Parse(item.GetPropertyToString("NavigateId")) && (typeId == TypeId.ToString() || ParentIDList.IndexOf("," + typeId + ",") > -1))
                        {
                            display = true;
                        }
                        else
                        {
                            display = false;
                        }
                        if (display)
                        {
                            ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + expandedMarker + "<a " + Url + " >" + (strName) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                        }
                        else
                        {
                            ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + collapsedMarker + "<a " + Url + " >" + (strName) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                        }

                        // The recursive call uses the same ancestor list, so the whole path from
                        // the root down to the requested type is opened.
                        GetChildList(ceILis, TableName, isShowCount, NavId, TypeId, Level + 1, ParentIDList, display, ref ResultHTML);
                    }
                }
                else
                {
                    string liClass = string.Empty;

                    // In 内容 mode a leaf category lists its content items the same way as a
                    // last-level category.
                    if (ContentType == ShowContentType.内容)
                    {
                        if (Level <= NormalClass.Length && !string.IsNullOrEmpty(VistedCssClass[Level]) && (typeId == TypeId.ToString() || ParentIDList.Contains("," + typeId + ",")))
                        {
                            liClass = VistedCssClass[Level];
                        }
                        else{
                            if (Level >= NormalClass.Length)
                            {
                                liClass = "TypeNavigateClass_" + NavId + "_" + Level;
                            }
                            else
                            {
                                liClass = NormalClass[Level];
                            }
                        }



                        display = typeId == TypeId.ToString() ? true : false;//两个条件唯一对应
                        StringBuilder strContent = new StringBuilder();

                        this.GetChildContent(NavId, int.Parse(typeId),display, Level + 1, ref strContent);
                        if (!string.IsNullOrEmpty(strContent.ToString()))
                        {
                            ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + (display ? expandedMarker : collapsedMarker) + "<a " + Url + " >" + (strName) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                            ResultHTML.Append(strContent.ToString());
                        }
                        else
                        {
                            ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + expandedMarker + "<a " + Url + " >" + (strName) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                        }
                    }
                    else
                    {
                        // In 类别 mode a leaf takes the visited class whenever it matches TypeId,
                        // even when that class is empty. Levels past the fourth get the generated
                        // class.
                        if (Level < NormalClass.Length)
                        {
                            liClass = TypeId.ToString() == typeId ? VistedCssClass[Level] : NormalClass[Level];
                        }
                        else
                        {
                            liClass = "TypeNavigateClass_" + NavId + "_" + Level;
                        }


                        ResultHTML.Append("<li id=\"TypeNavigateClass_" + NavId + "_" + Level + "_" + typeId + "\" class=\"" + liClass + "\">" + expandedMarker + "<a " + Url + " >" + (strName) + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + GetDataCount(item, ref error) + ")</span>" : "") + "</a>");
                    }
                }
                // Each item's li is closed after any nested content or child list, so children
                // stay nested inside their parent item.
                ResultHTML.Append("</li>");
            }
            ResultHTML.Append("\n</ul></div>");
        }

        /// <summary>
        /// 获取栏目的子级栏目
        /// </summary>
        /// <param name="NavId"></param>
        /// <param name="TypeId"></param>
        /// <param name="Result"></param>
        public void GetChildContent(long NavId, int TypeId, bool display, int Level, ref StringBuilder Result)
        {
            // Lists content of the category and all its descendants, since the subquery also
            // matches types whose ParentIDList contains ",TypeId,". For example, TypeId 5 matches
            // Id=5 or ParentIDList like '%,5,%'. Nothing is appended when no rows match, and
            // callers check for the empty builder.
            Navigate navigate = Navigate.Create(NavId);



            List<IDataContent> DataList = navigate.ContentCollection.ChildrensByObject("TypeId in (select Id from " + navigate.TypeTable + " where Id=" + TypeId + " or ParentIDList like '%," + TypeId + ",%') ", Order, 0, ShowContentNumber);
            if (DataList != null && DataList.Count > 0)
            {
                if (display == true)
                {
                    Result.Append("<div style=\"display:block;\" id=\"TypeNavigateClass_Content_" + NavId + "_" + TypeId + "\"  >\n<ul>");
                }
                else
                {
                    Result.Append("<div style=\"display:none;\" id=\"TypeNavigateClass_Content_" + NavId + "_" + TypeId + "\"  >\n<ul>");
                }

                for (int i = 0; i < DataList.Count; i++)
                {
                    string strContent = "";
                    string clss = "TypeNavigateClass_Content_" + NavId + "_" + TypeId;
                    // News rows show their Title. Every other content table shows Name.
                    if (navigate.ContentTable == "T_News")
                    {
                        strContent = DataList[i].GetPropertyToString("Title");
                    }
                    else
                    {
                        strContent = DataList[i].GetPropertyToString("Name");
                    }
                    // Each li gets an index-based id and a class shared by the whole list. The
                    // link opens PageUrl?Id=ID in the PageTarget window.
                    Result.Append("<li id=\"TypeNavigateClass_Content_" + NavId + "_" + TypeId + "_" + i + "\" class=\"" + clss + "\"><a href=\"" + PageUrl + "?Id=" + DataList[i].ID.ToString() + "\" target=\"" + PageTarget + "\" >" + strContent + "</a></li>");

                }
                Result.Append("</ul></div>");
            }
        }
        #endregion

        #region 原始模版方法
        /// <summary>
        /// 绑定类别id为TypeId的所有数据
        /// 读取多级数据+特定栏目ID
        /// </summary>
        /// <param name="TypeId"></param>
        private void ExpandeTypeId(int TypeId, bool isShowCount, HtmlTextWriter writer)
        {

            // Writes the requested category's children, or its content when ContentMenu matches
            // its depth, then has GotoParent wrap that block inside the sibling lists of each
            // ancestor level. It returns without output when no source is set or the category is
            // deeper than the fourth level.
            string SQL_SELECT = "";
            string SQL_FROM = "";
            string SQL_WHERE = "";
            string SQL_TYPEID = "";
            string SQL_ORDERBY = "";
            string error = "";

            if (DataSource != "")
            {

                //数据库查询
                PublicFunction.GetSqlCondition(DataSource, ref SQL_SELECT, ref SQL_FROM, ref SQL_WHERE, ref SQL_TYPEID, ref SQL_ORDERBY, ref order);
            }
            else
            {
                //使用新数据源
                if (DS.NavigateId != "")
                {
                    SQL_SELECT = DS.NavigateId;

                    //获取栏目信息
                    Navigate navigate = Navigate.Create(int.Parse(DS.NavigateId));
                    //绑定的数据表是内容
                    if (DS.TableType == tableType.内容数据)
                    {
                        SQL_FROM = navigate.ContentTable;
                    }
                    else if (DS.TableType == tableType.类别数据)
                    {
                        SQL_FROM = navigate.TypeTable;
                    }

                    SQL_WHERE = "*";
                    SQL_TYPEID = DS.Condition;
                    order = DS.Orders;
                }
                else
                {
                    return;
                }

            }

            //当前类别
            IDataType currentType = DataFactory.CreateByTable(SQL_FROM).CreateType(TypeId);

            //获取栏目级数
            string parentIdList = currentType.GetPropertyToString("ParentIDList");
            // Depth is derived from the stored ancestor list. For example, ",1,4," splits into 4
            // parts, giving depth 2, and an empty list gives depth 0.
            int BindLevel = string.IsNullOrEmpty(parentIdList) ? 0 : parentIdList.Split(',').Length - 2;

            // Children are written with classes at BindLevel + 1, so categories deeper than level
            // 3 would fall outside the configured levels and are not rendered.
            if (BindLevel + 1 > 4)
            {
                return;//绑定的级别大于系统最大栏目级别
            }



            // Content is listed instead of child categories when ContentMenu's number equals the
            // category's depth. 不绑定 never does this.
            if ((int)this.ContentMenu == BindLevel && (int)this.ContentMenu != 0)
            {
                List<IDataContent> dijiList = GetAllChildTypeData(TypeId);
                StringBuilder sbContent = new StringBuilder();
                foreach (IService item in dijiList)
                {
                    sbContent.Append("\n<div Class=\"" + (TypeId.ToString() == item.ID.ToString() && !string.IsNullOrEmpty(this.VistedCssClass[BindLevel + 1]) ? this.VistedCssClass[BindLevel + 1] : this.NormalClass[BindLevel + 1]) + "\">\n");
                    // The content link uses ContentUrl with ContentUrlTarget's member name. When
                    // ContentUrl is empty, CreateContentLinkUrl uses NavigateUrl[BindLevel].
                    sbContent.Append("\r\n" + CreateContentLinkUrl(this.ContentUrl, this.ContentUrlTarget.ToString(), item.ID.ToString(), BindLevel) + (item.GetPropertyToString("Name")) + "</a>\r\n");
                    sbContent.Append("\n</div>");
                }

                string Result = sbContent.ToString();
                // currentType.Parent starts the upward walk at BindLevel, and SubId = TypeId marks
                // where this block is inserted among the parent's children.
                GotoParent(SQL_FROM, TypeId, currentType.Parent, TypeId, SQL_SELECT, BindLevel, isShowCount, ref Result);

                writer.Write(Result);
            }
            else
            {
                // Children come from the TbName table through GetDataTable, not from SQL_FROM, and
                // only visible ones are kept.
                List<IDataType> DataList2 = GetDataTable(TypeId);
                string Result = "";
                foreach (var item in DataList2)
                {
                    // Children take the classes and link page of the next level, BindLevel + 1.
                    // The visited class can only apply if a child's ID equals TypeId.
                    string strRes = "\n<div Class=\"" + (TypeId.ToString() == item.ID.ToString() && !string.IsNullOrEmpty(this.VistedCssClass[BindLevel + 1]) ? this.VistedCssClass[BindLevel + 1] : this.NormalClass[BindLevel + 1]) + "\">\n";
                    string urlRes = "<a " + (string.IsNullOrEmpty(item.GetPropertyToString("Target")) ? "target=\"_self\"" : ("target=\"" + item.GetPropertyToString("Target") + "\""));
                    urlRes += !string.IsNullOrEmpty(item.GetPropertyToString("LinkUrl")) ? " href=\"" + item.GetPropertyToString("LinkUrl") + "\">" : (string.IsNullOrEmpty(this.NavigateUrl[BindLevel + 1]) ? ">" : (" href=\"" + this.NavigateUrl[BindLevel + 1] + "?TypeId=" + item.ID + "\">"));
                    urlRes = urlRes + (item.GetPropertyToString("Name") + "</a>");
                    strRes = strRes + urlRes + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + this.GetDataCount(item, ref error) + ")</span>" : "") + "\n</div>";
                    Result = Result + strRes;
                }

                GotoParent(SQL_FROM, TypeId, currentType.Parent, TypeId, SQL_SELECT, BindLevel, isShowCount, ref Result);


                writer.Write(Result);
            }
        }

        /// <summary>
        /// 根据类别ID,返回上级的类别数据
        /// </summary>
        /// <param name="DataTable"></param>
        /// <param name="TypeId"></param>
        /// <param name="ptype"></param>
        /// <param name="SubId"></param>
        /// <param name="Navigate"></param>
        private void GotoParent(string DataTable, int TypeId, IDataType ptype, long SubId, string Navigate, int Level, bool isShowCount, ref string Result)
        {
            // Level -1 means the walk has passed the top level. A null parent also stops it.
            if (Level == -1)
            {
                return;
            }

            if (ptype == null)
            {
                return;
            }
            // Lists the visible children of ptype, which are the siblings of the branch being
            // wrapped, at this level's classes and link page.
            List<IDataType> dataList = ptype.Childrens.FindAll(item => item.GetPropertyToBool("IsShow"));

            string result = "";
            bool isVisted = false;
            string error = "";
            foreach (var item in dataList)
            {
                string strRes = "\n<div Class=\"" + (TypeId.ToString() == item.ID.ToString() && !string.IsNullOrEmpty(this.VistedCssClass[Level]) ? this.VistedCssClass[Level] : this.NormalClass[Level]) + "\">\n";
                string urlRes = "<a " + (string.IsNullOrEmpty(item.GetPropertyToString("Target")) ? "target=\"_self\"" : ("target=\"" + item.GetPropertyToString("Target") + "\""));
                urlRes += !string.IsNullOrEmpty(item.GetPropertyToString("LinkUrl")) ? " href=\"" + item.GetPropertyToString("LinkUrl") + "\">" : (string.IsNullOrEmpty(this.NavigateUrl[Level]) ? ">" : (" href=\"" + this.NavigateUrl[Level] + "?TypeId=" + item.ID + "\">"));
                urlRes = urlRes + (item.GetPropertyToString("Name") + "</a>");
                strRes = strRes + urlRes + (isShowCount && IsDisplayCount ? "<span class=\"" + this.DataCountCssClass + "\">(" + this.GetDataCount(item, ref error) + ")</span>" : "") + "\n</div>";


                // The block built so far (Result) is placed right after the div of the child it
                // came from. For example, when ptype is category 4 and SubId is 9, the listing of
                // 9's children follows 9's own div among 4's children.
                if (SubId == item.ID)
                {
                    result = result + strRes + Result;
                    isVisted = true;
                }
                else
                {
                    result = result + strRes;
                }
            }

            if (isVisted)
            {
                Result = result;
            }
            else
            {
                Result = result;
            }

            // Moves up one level: ptype becomes the child to insert after, and its parent supplies
            // the next sibling list.
            GotoParent(DataTable, TypeId, ptype.Parent, ptype.ID, Navigate, Level - 1, isShowCount, ref Result);
        }
        /// <summary>
        /// Drops the references held by the control, including the per-level arrays, before the
        /// base class disposes.
        /// </summary>
        public override void Dispose()
        {
            _DS = null;
            _Href = null;
            VistedCssClass = null;
            NavigateUrl = null;
            NormalClass = null;
            base.Dispose();
        }
        #endregion
    }
}
