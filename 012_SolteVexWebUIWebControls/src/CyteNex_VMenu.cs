/*
 * Renders a site menu as nested ul/li markup. The markup covers top navigates from the data layer,
 * their child navigates and type trees, and optionally a few content rows under leaf types,
 * followed by a script block that hands the CSS class settings to a client-side BaseControlMenu
 * object. Render drives everything: once OnLoad has set _IsLoaded, it locks a static object and
 * builds a cache key from the page, device, ClientID, NavigateId and the received URL parameters.
 * It then returns output from CachePage or from a file under /ControlCaches when it can. Otherwise
 * BuildMenu recurses through GetChildNavi and GetChildType, which reaches GetContent at leaves,
 * with a Params struct carrying the per-level URL and class lists. Small helpers turn level and
 * position into ids, classes, hrefs and targets, and the finished output is stored in both caches.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.UI.Design;
using SolteVex.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls.Attribute.VMenu;
using Shove;
using System.Web.UI.Adapters;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Business.Navigate.Public;
using Content = SolteVex.Web.UI.WebControls.Attribute.VMenu.Content;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Every inherited member overridden below except ID is marked Browsable(false) to hide it from
    /// the designer's property grid, and each one only forwards to the base member, so runtime
    /// behaviour is that of WebControl.
    /// </summary>
    [ToolboxData("<{0}:CyteNex_VMenu runat=server></{0}:CyteNex_VMenu>")]
    public class CyteNex_VMenu : WebControl
    {
        #region 属性
        /// <summary>
        /// 属性重写
        /// </summary>
        [Browsable(false)]
        public override short TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }
        [Browsable(false)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }
        [Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        [Browsable(false)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        [Browsable(false)]
        public override Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }
        [Browsable(false)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }
        [Browsable(false)]
        public override Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }
        [Browsable(false)]
        public override string CssClass
        {
            get
            {
                return base.CssClass;
            }
            set
            {
                base.CssClass = value;
            }
        }
        /// <summary>
        /// Only a getter is overridden because the base Font property has no setter.
        /// </summary>
        [Browsable(false)]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        [Browsable(false)]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        [Browsable(false)]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = value;
            }
        }
        /// <summary>
        /// The constructor sets this to false, so the control keeps no view state unless a page
        /// turns it back on.
        /// </summary>
        [Browsable(false)]
        public override bool EnableViewState
        {
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }
        [Browsable(false)]
        public override string SkinID
        {
            get
            {
                return base.SkinID;
            }
            set
            {
                base.SkinID = value;
            }
        }
        [Browsable(false)]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }
        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        /// <summary>
        /// Unlike the hidden members above, ID stays visible in the designer. ClientID, which
        /// derives from it, names the top ul, the global script object, the Eplus span keys, the
        /// error source and part of the cache key.
        /// </summary>
        [Browsable(true),
         Category("常规设置"),
         NotifyParentProperty(true),
         Description("设置控件的ID编号"),
         DisplayName("控件ID")]
        public override string ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
       
        /// <summary>
        /// Bare column name used as a boolean term at the start of type queries, e.g. "IsShow and
        /// NavigateId=5". GetChildType declares a local of the same name that holds style markup
        /// instead.
        /// </summary>
        private string isShow = "IsShow";
        /// <summary>
        /// Navigate columns read for an item's own link and target. GetChildType reads the same
        /// column names as literals for types rather than through these fields.
        /// </summary>
        private string _linkUrlField = "LinkUrl";
        private string _targetField = "Target";

        /// <summary>
        /// BuildMenu reads NavigateId (comma list of ids for the top list), TypeCondition, TypeIds,
        /// TypeOrders, the show-field names and the content conditions from this object. Render may
        /// overwrite NavigateId from the NavId parameter, and BuildMenu writes a cleaned
        /// TypeCondition back into it.
        /// </summary>
        [Browsable(true),
         Category("常规设置"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Description("设置数据来源"),
         DisplayName("数据来源"),
         NotifyParentProperty(true)]
        public DataFrom DS
        {
            get
            {
                return _DS;
            }
        }
        private DataFrom _DS = new DataFrom();

        /// <summary>
        /// Prefix for the ids and classes of navigate and type ul/li elements. BuildMenu refuses to
        /// render while it is empty or still the default "type", so it must be changed on every
        /// instance.
        /// </summary>
        [Browsable(true),
         Category("常规设置"),
         Description("设置栏目和类别标签ID前缀"),
         DisplayName("栏目和类别项标签ID前缀"),
         NotifyParentProperty(true)]
        public string BeforeTypeIdChar
        {
            get
            {
                return _BeforeTypeIdChar;
            }
            set
            {
                _BeforeTypeIdChar = value;
            }
        }
        private string _BeforeTypeIdChar = "type";


        /// <summary>
        /// Prefix for content ul/li ids and classes. As with the type prefix, BuildMenu stops with
        /// an error while it is empty or still "content".
        /// </summary>
        [Browsable(true),
        Category("常规设置"),
        Description("设置内容项标签ID前缀"),
        DisplayName("内容项标签ID前缀"),
        NotifyParentProperty(true)]
        public string BeforeContentIdChar
        {
            get
            {
                return _BeforeContentIdChar;
            }
            set
            {
                _BeforeContentIdChar = value;
            }
        }

        private string _BeforeContentIdChar = "content";

         /// <summary>
         /// Takes effect only when DS.NavigateId lists ids. When true, those navigates are loaded
         /// by a query ordered by [Order],[Id] desc. When false, they are loaded with
         /// Navigate.Create on the parsed id array.
         /// </summary>
         [Browsable(true),
          Category("常规设置"),
          Description("设置是否开启栏目后台排序"),
          DisplayName("栏目后台排序"),
          NotifyParentProperty(true)]
        public bool IsOrderNavi
        {
            get
            {
                return _IsOrderNavi;
            }
            set
            {
                _IsOrderNavi = value;
            }
        }
        private bool _IsOrderNavi;

        /// <summary>
        /// When true, navigate li ids shrink to prefix + "Li_n" + id, without parent, level and
        /// position (see GetLiTagId). Type li ids are unaffected.
        /// </summary>
        [Browsable(true),
          Category("常规设置"),
          Description("设置栏目项是否按 自定义命名+栏目ID 命名,默认为False"),
          DisplayName("栏目项ID按ID命名"),
          NotifyParentProperty(true)]
        public bool NaviItemName
        {
            get
            {
                return _NaviItemName;
            }
            set
            {
                _NaviItemName = value;
            }
        }
        private bool _NaviItemName;

        /// <summary>
        /// Per-level link settings. Href1..Href6 and Target1..Target6 feed levels 0 to 5, and the
        /// flags decide whether ids are appended to links, whether current query strings are
        /// merged, and whether a child inherits its parent's own link and target.
        /// </summary>
        [Browsable(true),
         Category("菜单项设置"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Description("设置导航页面"),
         DisplayName("导航页面设置"),
         NotifyParentProperty(true)]
        public HrefSet Hr
        {
            get
            {
                return _Hr;
            }
        }
        private HrefSet _Hr = new HrefSet();

        /// <summary>
        /// DefaultClass1..6 are comma lists of li classes per level, chosen by position in
        /// GetLiDefaultClass. The Visited and Active classes are written into the client script
        /// object by Render.
        /// </summary>
        [Browsable(true),
         Category("菜单项设置"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Description("设置菜单项样式"),
         DisplayName("栏目和类别项样式设置"),
         NotifyParentProperty(true)]
        public ClassName CA
        {
            get
            {
                return _CA;
            }
        }
        private ClassName _CA = new ClassName();

        /// <summary>
        /// Tag names an element emitted before each item's link by BeforeLiTag. PackUpClass becomes
        /// its class, and both PackUpClass and PackDownClass are passed to the client script.
        /// </summary>
        [Browsable(true),
         Category("菜单项设置"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Description("设置菜单项前置标签"),
         DisplayName("前置标签设置"),
         NotifyParentProperty(true)]
        public ItemBeforeTag IB
        {
            get
            {
                return _IB;
            }
        }
        private ItemBeforeTag _IB = new ItemBeforeTag();

         /// <summary>
         /// EnabledContent and DisplayCount gate GetContent, DefaultClass is a comma list of
         /// content li classes, and Href and PostIdName build content links. EnabledContent also
         /// decides which table type Render stores the cached output under.
         /// </summary>
         [Browsable(true),
          Category("菜单项设置"),
          DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
          Description("设置显示内容"),
          DisplayName("显示内容设置"),
          NotifyParentProperty(true)]
        public Content CN
        {
            get
            {
                return _CN;
            }
        }
        private Content _CN = new Content();

        /// <summary>
        /// With OpenHome set, BuildMenu writes a home li using HomeUrl, HomeText and DefaultClass
        /// before the navigates, and Render adds that li's id to the script object as homeLiId.
        /// </summary>
        [Browsable(true),
         Category("菜单项设置"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Description("设置首页链接"),
         DisplayName("首页链接"),
         NotifyParentProperty(true)]
        public Home HO
        {
            get
            {
                return _HO;
            }
        }
        private Home _HO = new Home();

        /// <summary>
        /// When false, the top navigate's li and link are not written, its children move up to
        /// level 0 and receive noNaviInParents = true, and BuildMenu does not close an li for it.
        /// </summary>
        [Browsable(true),
          Category("菜单项设置"),
          Description("设置是否显示顶层栏目,只针对单栏目的时候生效"),
          DisplayName("是否显示顶层栏目"),
          NotifyParentProperty(true)]
        public bool IsShowTopNavigat
        {
            get
            {
                return _IsShowTopNavigat;
            }
            set
            {
                _IsShowTopNavigat = value;
            }
        }
        private bool _IsShowTopNavigat = true;

        /// <summary>
        /// When true, BuildMenu goes through GetChildNavi, so child navigates are listed together
        /// with types. When false, only the navigate's type tree is built by GetChildType, and a
        /// navigate without types is passed over before its position counter advances.
        /// </summary>
        [Browsable(true),
         Category("菜单项设置"),
         Description("设置是否显示子栏目"),
         DisplayName("是否显示子栏目"),
         NotifyParentProperty(true)]
        public bool IsShowSubNavgate
        {
            get
            {
                return _IsShowSubNavgate;
            }
            set
            {
                _IsShowSubNavgate = value;
            }
        }
        private bool _IsShowSubNavgate;

       /// <summary>
       /// Enabled1..Enabled6 decide per level whether items get an href; IsHaveHref maps levels to
       /// them and lets deeper levels always link.
       /// </summary>
       [Browsable(true),
         Category("菜单项设置"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Description("设置各层次禁用或启用链接"),
         DisplayName("禁用或启用链接"),
         NotifyParentProperty(true)]
        public Expend EP
        {
            get
            {
                return _EP;
            }
        }
        private Expend _EP = new Expend();

       /// <summary>
       /// Used in GetChildNavi to place a navigate's type tree before its child navigate list
       /// (类别优先) or after it (栏目优先).
       /// </summary>
       [Browsable(true),
         Category("菜单项设置"),
         NotifyParentProperty(true),
         Description("设置栏目和类别显示顺序"),
         DisplayName("栏目和类别显示顺序")]
        public SubItemSort ItemSort
        {
            get
            {
                return _ItemSort;
            }
            set
            {
                _ItemSort = value;
            }
        }
        private SubItemSort _ItemSort = SubItemSort.栏目优先;

        /// <summary>
        /// When a navigate has a top-level type (ParentId below 1) whose IsNavigation column is
        /// true, its types flagged IsNavigation are written at that navigate's level as if they
        /// were navigates, and the navigate's own li is dropped.
        /// </summary>
        [Browsable(true),
         Category("菜单项设置"),
         NotifyParentProperty(true),
         Description("此参数开启以后类别将替换栏目显示即栏目不显示显示成类别，只有顶层类别启效，顶层类别显示已勾选显示到栏目"),
         DisplayName("开启类别显示成栏目")]
        public bool IsTypeToNavi
        {
            get
            {
                return _IsTypeToNavi;
            }
            set
            {
                _IsTypeToNavi = value;
            }
        }
        private bool _IsTypeToNavi;

       /// <summary>
       /// Checked only in BuildMenu for top navigates. With it set, a top navigate whose types
       /// replace it is still written, and its types follow. Child navigates in GetChildNavi do not
       /// consult it.
       /// </summary>
       [Browsable(true),
        Category("菜单项设置"),
        NotifyParentProperty(true),
        Description("此参数开启以后即使开启了类别显示成栏目且栏目也能显示，只对顶层栏目有效"),
        DisplayName("类别在顶层时显示栏目")]
        public bool TypeInTopIsShowNavi
        {
            get
            {
                return _TypeInTopIsShowNavi;
            }
            set
            {
                _TypeInTopIsShowNavi = value;
            }
        }

        private bool _TypeInTopIsShowNavi;

        /// <summary>
        /// With IsFixLevel set, MaxLevel limits depth: GetChildNavi stops once level reaches
        /// MaxLevel, and GetChildType receives MaxLevel-based limits instead of the default 15.
        /// </summary>
        [Browsable(true),
         Category("数据操作项"),
         NotifyParentProperty(true),
         Description("设置固定显示层数"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         DisplayName("固定显示层数")]
        public FixLevel FL
        {
            get
            {
                return _FL;
            }
        }
        private FixLevel _FL = new FixLevel();

        [Browsable(true),
         Category("数据操作项"),
         NotifyParentProperty(true),
         Description("设置是否受限于后台显示层次,如果后台设置了显示层次,不能是否开启固定显示层次都将受限于后台设置"),
         DisplayName("受限于后台显示层次")]
        public bool IsLevelLimitByData
        {
            get
            {
                return _IsLevelLimitByData;
            }
            set
            {
                _IsLevelLimitByData = value;
            }
        }
        private bool _IsLevelLimitByData = true;


         /// <summary>
         /// Read by AddOtherCondition, which appends a site filter on RelCityField to the type and
         /// content queries when OpenMultySite is set.
         /// </summary>
         [Category("数据操作项"),
          NotifyParentProperty(true),
          Description("设置多站选项"),
          DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
          DisplayName("多站选项")]
        public MultySite MS
        {
            get
            {
                return _MS;
            }
        }
        private MultySite _MS = new MultySite();

        /// <summary>
        /// Requires ReceiveFId. BuildMenu then renders only the chain of types leading to the
        /// focused id from the FId parameter, and Render does not reuse the file cache for such a
        /// control.
        /// </summary>
        [Browsable(true),
          Category("数据操作项"),
          NotifyParentProperty(true),
          Description("是否只显示当前焦点所在类别的层次路径(不包括栏目),一般只适用于横向导航"),
          DisplayName("只显示焦点层次路径")]
        public bool IsOnlyShowFIdPath
        {
            get
            {
                return _IsOnlyShowFIdPath;
            }
            set
            {
                _IsOnlyShowFIdPath = value;
            }
        }
        private bool _IsOnlyShowFIdPath;

       /// <summary>
       /// When true, a positive NId request value makes BuildMenu render only that navigate's
       /// types, and a non-numeric value aborts with an error. A positive NId also stops Render
       /// from reusing the file cache.
       /// </summary>
       [Browsable(true),
         Category("接收参数"),
         NotifyParentProperty(true),
         Description("设置是否允许接收URL传入的NId(栏目ID)参数"),
         DisplayName("是否开启NId参数")]
        public bool ReceiveNId
        {
            get
            {
                return _ReceiveNId;
            }
            set
            {
                _ReceiveNId = value;
            }
        }
        private bool _ReceiveNId;

        /// <summary>
        /// Needs ReceiveNId. A positive TypeId narrows the NId branch to the children or
        /// descendants of that type.
        /// </summary>
        [Browsable(true),
         Category("接收参数"),
         NotifyParentProperty(true),
         Description("设置是否允许接收URL传入的TypeId(类别ID)参数,开启此参数时必须要开启接收NId(栏目ID)参数"),
         DisplayName("是否开启TypeId参数")]
        public bool ReceiveTypeId
        {
            get
            {
                return _ReceiveTypeId;
            }
            set
            {
                _ReceiveTypeId = value;
            }
        }
        private bool _ReceiveTypeId;

        /// <summary>
        /// Enables parsing of the FId parameter into para.activeId and para.activeNId. It also
        /// makes BuildHref and GetContentHref add an FId value to links, and it adds FId to the
        /// cache key.
        /// </summary>
        [Category("接收参数"),
         NotifyParentProperty(true),
         Description("设置是否允许接收URL传入的FId(焦点样式应用项ID)参数,可以应用焦点行样式,开启后将会自动在链接上添加焦点项参数"),
         DisplayName("是否开启焦点项参数")]
        public bool ReceiveFId
        {
            get
            {
                return _ReceiveFId;
            }
            set
            {
                _ReceiveFId = value;
            }
        }
        private bool _ReceiveFId;

       /// <summary>
       /// When the NavId parameter is present, Render writes it into DS.NavigateId before the cache
       /// key is built, so BuildMenu starts from that single navigate.
       /// </summary>
       [Browsable(true),
         Category("接收参数"),
         NotifyParentProperty(true),
         Description("设置是否允许接收URL传入的NavId参数,开启后将会传入栏目的类别（和子栏目）"),
         DisplayName("是否接受栏目ID参数")]
        public bool ReceiveNavId
        {
            get
            {
                return _ReceiveNavId;
            }
            set
            {
                _ReceiveNavId = value;
            }
        }
        private bool _ReceiveNavId;

        /// <summary>
        /// Request parameter names read by BuildMenu and Render (NId, TypeId, FId, NavId). The FId
        /// name is also used when writing links and the client script.
        /// </summary>
        [Browsable(true),
          Category("接收参数"),
          NotifyParentProperty(true),
          Description("设置自定义接收参数名称"),
          DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
          DisplayName("自定义接收参数名")]
        public CustomParas CParas
        {
            get
            {
                return _CParas;
            }
        }
        private CustomParas _CParas = new CustomParas();


         /// <summary>
         /// Changes the markup. 展开收缩 hides the top ul and nested lists and wires WizardEvent click
         /// handlers. 菜单 hides nested lists and makes Render call InitMenu. 无效果 leaves everything
         /// visible. It also decides which part of FId becomes activeNId.
         /// </summary>
         [Browsable(true),
          Category("效果设置"),
          NotifyParentProperty(true),
          Description("设置动画效果"),
          DisplayName("动画效果")]
        public AniEffect Effect
        {
            get
            {
                return _Effect;
            }
            set
            {
                _Effect = value;
            }
        }
        private AniEffect _Effect = AniEffect.无效果;

        /// <summary>
        /// Only emitted into the client script as its integer value; the server-side markup does
        /// not depend on it.
        /// </summary>
        [Browsable(true),
          Category("效果设置"),
          NotifyParentProperty(true),
          Description("设置展开收缩类型,只展开当前顶级还是可以同时展开多个顶级"),
          DisplayName("展开收缩类型")]
        public ExpendType ExpendEffect
        {
            get
            {
                return _ExpendEffect;
            }
            set
            {
                _ExpendEffect = value;
            }
        }
        private ExpendType _ExpendEffect = ExpendType.只展开当前顶级;
    
        /// <summary>
        /// Static, so a single lock is shared by every instance of the control in the process, and
        /// Render builds and caches all these menus one at a time.
        /// </summary>
        private static object _locker = new Object();
        #endregion

        #region 功能方法

        /// <summary>
        /// Turns view state off by default; the markup is rebuilt or read from cache on each render
        /// rather than kept in view state.
        /// </summary>
        public CyteNex_VMenu()
        {
            EnableViewState = false;
        }

        /// <summary>
        /// Per-render settings passed by value down the recursion. url1..url6 and dClass1..dClass6
        /// hold the comma-split link and li-class lists for levels 0 to 5, cClass holds the content
        /// classes, and activeId/activeNId hold the ids parsed from FId. Because a copy of the
        /// struct shares the same arrays, BuildTypeUrls builds a new struct with replaced url
        /// arrays for a subtree, which leaves the caller's lists intact.
        /// </summary>
        private struct Params
        {
            public string[] url1;
            public string[] url2;
            public string[] url3;
            public string[] url4;
            public string[] url5;
            public string[] url6;

            public string[] dClass1;
            public string[] dClass2;
            public string[] dClass3;
            public string[] dClass4;
            public string[] dClass5;
            public string[] dClass6;

            public string[] cClass;

            public int activeNId;
            public Int64 activeId;
            public string itemFieldName;
            public string typeIsNavigationFieldName;

        }

        /// <summary>
        /// 构造菜单
        /// </summary>
        private string BuildMenu()
        {
            // Validates settings and reads NId, TypeId and FId, then splits the per-level lists
            // into para. It then takes one of three branches: the focus path when
            // IsOnlyShowFIdPath is set, a single navigate's types when NId is positive, or the
            // full menu of top navigates. Every failure returns an empty string after reporting
            // through BuildError or SysError.
            List<Navigate> navigateList = null;
            string error = string.Empty;
            List<IDataType> TypeList = null;
            // Rendering stops while the prefix is empty or still equals its default "type";
            // nothing else about the value is checked here.
            if (string.IsNullOrEmpty(BeforeTypeIdChar)||BeforeTypeIdChar=="type")
            {
                BuildError("请更改控件的属性\"栏目和类别项标签ID前缀\",并保证唯一性且长度不超过在5个字母");
                return string.Empty;
            }
            if (string.IsNullOrEmpty(BeforeContentIdChar)||BeforeContentIdChar=="content")
            {
                BuildError("请更改控件的属性\"内容项标签ID前缀\",并保证唯一性且长度不超过在5个字母");
                return string.Empty;
            }

            // Focus-path mode takes the focused id from FId, so it cannot work unless FId is
            // received.
            if (IsOnlyShowFIdPath && !ReceiveFId)
            {
                BuildError("开启 \"只显示焦点路径\" 时必须 \"开启接受焦点项参数\" 属性");
                return string.Empty;
            }
            Params para = new Params();
            // -1 marks values not supplied: activeId stays -1 without a valid FId, and
            // navId/typeId stay -1 unless their parameters are received.
            para.activeId = -1;
            Int32 navId = -1;
            Int32 typeId =-1;

            // A missing FId parameter becomes an empty string, so the parsing below is skipped.
            string f = HttpContext.Current.Request[_CParas.FId] == null ? string.Empty : HttpContext.Current.Request[_CParas.FId];
            // beginLevel is the level given to the children of a top navigate. It starts at 1 and
            // becomes 0 in the NId and focus branches or when top navigates are hidden. index is
            // the running top-level position across the whole menu and selects entries from the
            // per-level URL and class lists.
            int beginLevel = 1;
            int index = 1;
            // Ordering used for the top-level navigate queries; GetChildNavi repeats the same text
            // literally.
            string naviOrderSql = "[Order],[Id] desc";
            // Used as a write cursor while parsing DS.NavigateId, then reset and used as the
            // 0-based position of each top navigate in its li id.
            int beginLevelByData = -1;
            para.itemFieldName = "Name";
            para.typeIsNavigationFieldName = "IsNavigation";
            if (ReceiveFId && !string.IsNullOrEmpty(f))
            {
                // FId has to end with a character from the class [n,t,c] followed by three
                // colon-separated digit runs, as in "t12:34:5"; anything else aborts the render.
                if (!Regex.IsMatch(f, @"[n,t,c]{1}\d+:\d+:\d+$"))
                {
                    BuildError("出错啦!传入的参数");
                    return string.Empty;
                }
                // Dropping the first character removes the focus-type marker, so "t12:34:5"
                // becomes "12:34:5" and splits into 12, 34 and 5.
                f= f.Length>1?f.Substring(1):string.Empty;
                string[] temp = f.Split(new char[2]{':',':'});
                if (temp.Length!= 3)
                    {
                        BuildError("出错啦!传入的参数"); 
                        return string.Empty;
                    }
                else
                {
                    // The middle part is the item id that BuildHref wrote; for "12:34:5" activeId
                    // becomes 34, and a non-numeric part falls back to -1.
                    para.activeId = _Convert.StrToLong(temp[1], -1);
                    // BuildHref writes FId as focus type, navigate id, item id and top navigate
                    // id. In 菜单 mode activeNId therefore takes the top navigate id (5 in the
                    // example), and in other modes it takes the item's navigate id (12).
                    if(Effect == AniEffect.菜单)
                    {
                        para.activeNId = _Convert.StrToInt(temp[2], -1);
                    }
                    else
                    {
                        para.activeNId = _Convert.StrToInt(temp[0], -1);
                    }
                }
            }
            if(ReceiveTypeId)
            {
                if(!ReceiveNId)
                {
                    BuildError("错误,接收类别ID参数时必须同时开启接收栏目ID参数");
                    return string.Empty;
                }
                // A missing TypeId leaves -1. A present value that StrToInt cannot read falls back
                // to -2, which is treated as invalid and aborts the render.
                typeId = HttpContext.Current.Request[_CParas.TypeId] == null ? -1 : _Convert.StrToInt(HttpContext.Current.Request[_CParas.TypeId], -2);
                if (typeId == -2)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return string.Empty;
                }
            }
            if (ReceiveNId)
            {
                navId = HttpContext.Current.Request[_CParas.NId] == null ? -1 : _Convert.StrToInt(HttpContext.Current.Request[_CParas.NId], -2);
                if (navId == -2)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return string.Empty;
                }
            }
            // Each level's comma-separated Href and DefaultClass settings become arrays. GetHref
            // and GetLiDefaultClass index them by position, so Href1 "a.aspx,b.aspx" gives the
            // first top navigate a.aspx and every later one b.aspx.
            para.url1 = _Hr.Href1.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.url2 = _Hr.Href2.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.url3 = _Hr.Href3.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.url4 = _Hr.Href4.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.url5 = _Hr.Href5.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.url6 = _Hr.Href6.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            para.dClass1 = _CA.DefaultClass1.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.dClass2 = _CA.DefaultClass2.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.dClass3 = _CA.DefaultClass3.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.dClass4 = _CA.DefaultClass4.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.dClass5 = _CA.DefaultClass5.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            para.dClass6 = _CA.DefaultClass6.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // Content li classes, chosen by a content row's position in GetContentLiDefaultClass.
            para.cClass = _CN.DefaultClass.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Ids for the top list; an empty array means all managed root navigates are listed.
            string[] typeids = _DS.NavigateId.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] purviews = _Hr.Href1.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder menu = new StringBuilder();
            // Focus-path branch. It lists, at level 0, the types whose ids appear in the focused
            // record's ParentIDList plus activeId itself, so only the chain leading to the focused
            // item is shown. typeId is reset, so the root passed to GetChildType is created from
            // -1.
            if (IsOnlyShowFIdPath)
            {
                typeId = -1;
                beginLevel = 0;
                menu.Append("<ul id=\"" + this.ClientID + "\" class=\"" + GetUlDefaultClass(0, "0", "n", 0) + "\">\r\n");
                Navigate nav = Navigate.Create(para.activeId);
                // This first query only confirms that a row with Id equal to activeId exists in
                // this type collection. Without it nothing is rendered, and the ul already
                // appended is discarded with the builder.
                TypeList = nav.TypeCollection.ChildrensByObject(AddOtherCondition("Id=" + para.activeId), _DS.TypeOrders, 0, 0);
                 if (TypeList.Count == 0)
                {
                    return string.Empty;
                }
                // For example, ParentIDList "3,7" and activeId 9 give "3,7,9". Empty entries are
                // removed before the ids go into the Id in (...) filter.
                string ids = nav.GetPropertyToString("ParentIDList");
                ids = ids + "," + para.activeId;
                string subSql = string.Empty;
                // Builds a provider-specific ORDER BY expression from where each Id occurs inside
                // ",ids,". For a provider other than sqlite, mysql or mssql the expression stays
                // empty.
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    subSql = "replace('," + ids + ",',',' || Id || ',','0') desc";
                }
                else if (SitePublicValue.DataProvider == "mysql")
                {
                    subSql = "locate(concat(',',Id,','),'," + ids + ",')";
                }
                else if (SitePublicValue.DataProvider == "mssql")
                {
                    subSql = "replace('," + ids + ",',','+Id+',','0') desc";
                }
                TypeList = nav.TypeCollection.ChildrensByObject(AddOtherCondition("Id in (" + string.Join(",", ids.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + ")"), subSql, 0, 0);
                if (TypeList.Count == 0)
                {
                    return string.Empty;
                }
                // beginLevel 0 is passed as both defaultLevel and level. maxLevel is FL.MaxLevel +
                // 1 when levels are fixed, else 15, and GetChildType stops once level -
                // defaultLevel + 2 exceeds it.
                GetChildType(TypeList, Navigate.Create(para.activeNId), DataFactory.Create(nav.DataTypeId).CreateType(typeId), beginLevel, beginLevel, FL.IsFixLevel ? FL.MaxLevel + 1 : 15, para, ref menu, false, string.Empty, string.Empty, string.Empty, index, para.activeNId, true, false, string.Empty);
                menu.Append("</ul>\r\n");
                return menu.ToString();
            }
            // NId branch. It renders the types of one navigate at level 0 under the control's ul,
            // using that navigate's TypeUrls through BuildTypeUrls. No home link and no li for the
            // navigate itself are written.
            if(navId > 0)
            {
                beginLevel = 0;
                menu.Append("<ul id=\"" + this.ClientID + "\" class=\"" + GetUlDefaultClass(0, "0", "n", 0) + "\">\r\n");
                // The type filter starts with the IsShow column and the navigate id, e.g. "IsShow
                // and NavigateId=5", and adds DS.TypeCondition in parentheses when it is set.
                string condition = string.IsNullOrEmpty(_DS.TypeCondition) ? isShow + " and NavigateId=" + navId : isShow + " and NavigateId=" + navId + " and (" + _DS.TypeCondition + ")";
                // With a TypeId, fixed levels with MaxLevel 0 keep only direct children of that
                // type. Otherwise any type whose ParentIDList contains ",typeId," is also
                // included.
                if (typeId > 0)
                {
                    if (FL.IsFixLevel && FL.MaxLevel == 0)
                    {
                        condition += string.IsNullOrEmpty(condition) ? "ParentId=" + typeId : " and ParentId=" + typeId;
                    }
                    else
                    {
                        condition += string.IsNullOrEmpty(condition) ? "ParentId=" + typeId + " or ParentIDList like '%," + typeId + ",%'" : " and (ParentId=" + typeId + " or ParentIDList like '%," + typeId + ",%')";
                    }
                 
                }
                // DS.TypeIds restricts the listed types only when exactly one navigate id is
                // configured.
                if (typeids.Length == 1 && !string.IsNullOrEmpty(_DS.TypeIds))
                {
                    condition += " and Id in (" + _DS.TypeIds + ")";
                }
                Navigate nav = Navigate.Create(navId);
                condition = AddOtherCondition(condition);
                TypeList = nav.TypeCollection.ChildrensByObject(condition,_DS.TypeOrders,0,0);
                // GetChildType first lists the rows whose ParentId equals the ID of the root
                // created here from typeId, or from -1 when no TypeId was given.
                GetChildType(TypeList, nav, DataFactory.Create(nav.DataTypeId).CreateType(typeId), beginLevel, beginLevel, FL.IsFixLevel ? FL.MaxLevel + 1 : 15, BuildTypeUrls(para, beginLevel, nav.GetPropertyToString("TypeUrls")), ref menu, false, string.Empty, string.Empty, string.Empty, index, navId, true, false, string.Empty);
                menu.Append("</ul>\r\n");
                return menu.ToString();
            }

            // In 展开收缩 mode the whole top list is emitted with display:none.
            if(this.Effect == AniEffect.展开收缩)
            {
                menu.Append("<ul id=\"" + this.ClientID + "\" class=\"" + GetUlDefaultClass(0, "0", "n", 0) + "\" style=\"display:none\">\r\n");
            }
            else
            {
                menu.Append("<ul id=\"" + this.ClientID + "\" class=\"" + GetUlDefaultClass(0, "0", "n", 0) + "\">\r\n");
            }
            
            //构建首页链接
            if (_HO.OpenHome)
            {
                // The home item uses position 0 and the id from GetLiTagId(0, "0", "n", 0, 0).
                // Render writes the same call's result into the script as homeLiId, so both must
                // stay in step.
                menu.Append("<li id=\"" + GetLiTagId(0, "0", "n", 0,0) + "\" level=0 index=0 class=\"" + _HO.DefaultClass + "\">" + BeforeLiTag(para, "n", "0") + "<a href=\"" + _HO.HomeUrl + "\" target=\"_self\" >" + _HO.HomeText + "</a>" + "</li>\r\n");
            }
            // Without configured ids, all managed root navigates (ParentId=-1) are listed. An
            // empty result returns nothing at all, home link included.
            if (typeids.Length == 0)
            {
                navigateList = NavigateCollection.Create().ChildrensByObject("IsManage and ParentId=-1",naviOrderSql,0,0);
                if (navigateList == null || navigateList.Count == 0)
                {
                    return string.Empty;
                }
            }
            else
            {
                if (IsOrderNavi)
                {
                    string wherestr = typeids.Length > 0 ? "Id in (" + string.Join(",", typeids) + ") and " : string.Empty;
                    navigateList = NavigateCollection.Create().ChildrensByObject(wherestr + "IsManage", naviOrderSql,0,0);
                    if (navigateList == null || navigateList.Count == 0)
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // Each configured id is parsed to a long, with -1 for an entry that is not a
                    // number, and beginLevelByData serves as the array cursor.
                    Int64[] typeIds = new Int64[typeids.Length];
                    beginLevelByData = 0;
                    foreach (string temp in typeids)
                    {
                        typeIds[beginLevelByData++] = _Convert.StrToLong(temp, -1);
                    }
                    navigateList = Navigate.Create(typeIds);
                }
            }
            // IsShow terms are stripped from TypeCondition because each type query below already
            // begins with the IsShow column. For example "Hits>0 and IsShow" becomes "Hits>0 ".
            // The stripped text is written back into DS.
            _DS.TypeCondition = Regex.Replace(_DS.TypeCondition, @"(and\s+){0,1}(IsShow|IsShow\s*=\s*1)", string.Empty, RegexOptions.IgnoreCase);
            // Reset so the first top navigate gets position 0 in its li id; it is incremented
            // before each navigate is checked.
            beginLevelByData = -1;
            foreach (Navigate temp in navigateList)
            {
                int showLevel = 0;
                beginLevelByData++;
                // A navigate is rendered only with a positive ID and with both the
                // DS.NaviShowField column and IsManage true. Skipped navigates still consume a
                // position in beginLevelByData but not in index.
                if (temp.ID >= 1 && temp.GetPropertyToBool(_DS.NaviShowField) && temp.GetPropertyToBool("IsManage"))
                {
                    //判断是否有外链、设置了目标
                    string href = temp.GetPropertyToString(_linkUrlField).Trim();
                    // isBackUrl marks a navigate with its own LinkUrl. Such links are written
                    // without appended id parameters, and with IsInheritParentBackUrl they and
                    // their target are handed down to children.
                    bool isBackUrl = string.IsNullOrEmpty(href) ? false : true;
                    //索引创建Li样式
                    string liClass = GetLiDefaultClass(para, 0, index, string.Empty);
                    // liClass above comes from DefaultClass1 by top position. forceLiClass stays
                    // empty for top navigates and is what the child builders receive as
                    // parentVisitedClass.
                    string forceLiClass = string.Empty;
                    //类型urls
                    string turls = temp.GetPropertyToString("TypeUrls").Trim();
                    string hTarget = temp.GetPropertyToString(_targetField).Trim();
                    //类别显示条件
                    string condition = string.IsNullOrEmpty(_DS.TypeCondition) ? "NavigateId=" + temp.ID + " and " + isShow : "NavigateId=" + temp.ID + " and " + isShow + " and (" + _DS.TypeCondition + ")";
                    // DS.TypeIds narrows the types only when the menu is built from exactly one
                    // configured navigate.
                    if (typeids.Length == 1 && !string.IsNullOrEmpty(_DS.TypeIds))
                    {
                        condition += " and Id in (" + _DS.TypeIds + ")";
                    }
                    condition = AddOtherCondition(condition);
                    // TypeList holds the navigate's whole filtered type table; GetChildType
                    // assembles the tree from it in memory by ParentId instead of querying per
                    // level.
                    TypeList = temp.TypeCollection.ChildrensByObject(condition, _DS.TypeOrders, 0, 0);
                    bool isTypeToNavi = false;
                    if (IsTypeToNavi && TypeList != null && TypeList.Count > 0)
                    {
                        // Top-level types are those with ParentId below 1; one of them flagged
                        // IsNavigation is enough to switch this navigate to type replacement.
                        isTypeToNavi = TypeList.Exists(
                        delegate(IDataType t)
                        {
                            return t.ParentId < 1 && t.GetPropertyToBool(para.typeIsNavigationFieldName);
                        }
                        );
                    }
                    // The navigate's own li and children are written unless its types replace it;
                    // TypeInTopIsShowNavi brings them back even then.
                    if (!isTypeToNavi || TypeInTopIsShowNavi)
                    {
                        //构建栏目
                        if (IsShowTopNavigat)
                        {
                            // The li id uses position beginLevelByData+1, while the index
                            // attribute is the running top position, which may already have
                            // advanced by several for earlier navigates.
                            menu.Append("<li id=\"" + GetLiTagId(temp.ID, "0", "n", 0,beginLevelByData+1) + "\" level=0 data_id=\""+temp.ID+"\" type=\"n\" index=" + index + " class=\"" + liClass + "\"" +BuildEvent(0)+ ">\r\n");
                            menu.Append(BeforeLiTag(para, "n", temp.ID.ToString()));
                            // Without its own LinkUrl, the navigate takes the level-0 href and
                            // target configured for its position.
                            href = string.IsNullOrEmpty(href) ? GetHref(para, 0, index, false, string.Empty) : href;
                            hTarget = string.IsNullOrEmpty(hTarget) ? GetUrlTarget(0, false, string.Empty) : hTarget;
                            // For a top navigate, the navigate id fills nId, item id and topId, so
                            // its FId value looks like "n5:5:5".
                            menu.Append("<a " + BuildHref("n", href, temp.ID, false, (Int64)temp.ID, temp.ID.ToString(), 0, isBackUrl ? false : true) + " target=\"" + hTarget + "\">" + Eplus("T_Navigates",para.itemFieldName,temp.ID.ToString(),temp.GetPropertyToString(para.itemFieldName).Trim()) + "</a>");
                        }
                        else
                        {
                            // With top navigates hidden, their children move up to level 0;
                            // beginLevel stays 0 for all later navigates too.
                            beginLevel = 0;
                        }
                        //构建子栏目
                        if (IsShowSubNavgate)
                        {
                            // GetChildNavi returns the number of top-level positions it used,
                            // which is nonzero only when children were placed at level 0.
                            showLevel = GetChildNavi(temp, temp, beginLevel, para, ref menu, isBackUrl, href, liClass, forceLiClass, index, temp.ID, !IsShowTopNavigat, TypeList, hTarget);
                        }
                        else
                        {
                            // Without sub navigates, a navigate that has no types is passed over
                            // here before index is advanced.
                            if (TypeList == null || TypeList.Count == 0)
                            {
                                continue;
                            }
                            // maxLevel is reduced by beginLevel so fixed levels count from the top
                            // navigate. With FL.MaxLevel 2 and the top shown, maxLevel is 2 and
                            // only level-1 types pass; with the top hidden, maxLevel is 3 and
                            // levels 0 and 1 render.
                            showLevel = GetChildType(TypeList, temp, temp.CreateType(), beginLevel, beginLevel, FL.IsFixLevel ? FL.MaxLevel + 1 - beginLevel :15, BuildTypeUrls(para, beginLevel, turls), ref menu, isBackUrl, href, liClass, forceLiClass, index, temp.ID, !IsShowTopNavigat, false, hTarget);
                        }

                        // Each navigate advances index by at least one so the next navigate
                        // selects the next list entry. When hidden-top children filled several
                        // level-0 positions, index moves past all of them; for example, three
                        // level-0 types add 3.
                        showLevel = showLevel == 0 ? 1 : showLevel;
                        index += showLevel;
                    }
                    if (isTypeToNavi)
                    {
                        // Replacing types are placed at level 0 starting at the current index,
                        // with showLevel reused as that starting level.
                        showLevel = 0;
                        showLevel = GetChildType(TypeList, temp, temp.CreateType(), showLevel, showLevel, FL.IsFixLevel ? FL.MaxLevel + 1 - beginLevel :15, BuildTypeUrls(para, showLevel, turls), ref menu, isBackUrl, href, liClass, forceLiClass, index, temp.ID, !IsShowTopNavigat, true, hTarget);
                        showLevel = showLevel == 0 ? 1 : showLevel;
                        index += showLevel;
                    }
                    // The navigate's li is closed only after its children and replacing types, so
                    // they are nested inside it.
                    if (IsShowTopNavigat)
                    {
                        menu.Append("</li>\r\n");
                    }
                }
            }
            menu.Append("</ul>\r\n");
            para = new Params();
            return menu.ToString();
        }
        /// <summary>
        /// 构造子菜单
        /// </summary>
        /// <param name="navigate">顶级栏目标识</param>
        /// <param name="parent">父节点</param>
        /// <param name="level">第几级别栏目</param>
        /// <param name="para">栏目id和默认样式</param>
        /// <param name="resultHTML">生产的html结果</param>
        /// <param name="typeList">类别记录</param>
        /// <returns>子栏目数量</returns>
        private int GetChildNavi(Navigate navigate, Navigate parent, int level, Params para, ref StringBuilder resultHTML, bool parentIsBackUrl, string parentUrl, string parentDefaultClass, string parentVisitedClass, int topIndex, Int64 topNId, bool noNaviInParents, List<IDataType> typeList, string parentTarget)
        {
            // Writes parent's child navigates as a ul, recursing into each child, and places
            // parent's type tree (typeList) before or after that ul according to ItemSort. It
            // returns the number of top positions used when level is 0 and returns 0 at deeper
            // levels. With fixed levels, nothing is written once level reaches FL.MaxLevel.
            if (FL.IsFixLevel && level >= FL.MaxLevel)
            {
                return 0;
            }
            // When SubNaviShoveField is set, it replaces NaviShowField as the visibility column
            // for child navigates.
            string naviShow = string.IsNullOrEmpty(DS.SubNaviShoveField) ? DS.NaviShowField : DS.SubNaviShoveField;
            // One query per parent navigate, with children ordered like the top list.
            List<Navigate> list = NavigateCollection.Create().ChildrensByObject(naviShow + " and ParentId=" + parent.ID+" and IsManage", "[Order],[Id] desc",0,0);
            bool isRoot = ((level == 0) ? true : false);
            int rtnValue = 0;
            bool isChild = false;
            if (list != null && list.Count > 0)
            {
                isChild = true;
            }
            // Types come first here. If any type in typeList is flagged IsNavigation, the child
            // navigate ul is not written at all.
            if (ItemSort == SubItemSort.类别优先 && typeList != null && typeList.Count > 0)
            {
                if (typeList.Exists(
                    delegate(IDataType type)
                    {
                        return type.GetPropertyToBool(para.typeIsNavigationFieldName);
                    }
                    ))
                {
                    isChild = false;
                }
                rtnValue += GetChildType(typeList, parent, parent.CreateType(), level, level, FL.IsFixLevel ? FL.MaxLevel : 15, BuildTypeUrls(para, level, parent.GetPropertyToString("TypeUrls")), ref resultHTML, parentIsBackUrl, parentUrl, parentDefaultClass, parentVisitedClass, topIndex, topNId, isRoot, false, parentTarget);
            }
            if (isChild)
            {
                // The ul id carries the parent id and level, and IsShow hides it in 菜单 and 展开收缩
                // modes unless level is 0.
                resultHTML.Append("<ul id=\"" + GetUlTagId(navigate.ID, parent.ID.ToString(), "n", level) + "\"" + IsShow(para, "n", _Convert.StrToInt(parent.ID.ToString(), 0), isRoot, level) + " class=\"" + GetUlDefaultClass(navigate.ID, parent.ID.ToString(), "n", level) + "\">\r\n");
                int index = 1;
                string cTarget = string.Empty;
                string cUrl = string.Empty;
                bool isBackUrl = false;
                string turls = string.Empty;
                string forceLiClass = string.Empty;
                string forceLiHoverClass = string.Empty;
                foreach (Navigate item in list)
                {
                    // At level 0, position continues from the menu-wide topIndex so hidden top
                    // navigates select successive list entries; deeper levels count from 1 within
                    // this ul.
                    index = (level == 0 ? topIndex : index);
                    cTarget = item.GetPropertyToString(_targetField).Trim();
                    cUrl = item.GetPropertyToString(_linkUrlField).ToString().Trim();
                    isBackUrl = string.IsNullOrEmpty(cUrl) ? false : true;
                    turls = item.GetPropertyToString("TypeUrls").Trim();
                    forceLiClass = string.Empty;
                    forceLiHoverClass = string.Empty;
                    if (string.IsNullOrEmpty(cTarget))
                    {
                        cTarget = GetUrlTarget(level, parentIsBackUrl, parentTarget);
                    }
                    if (string.IsNullOrEmpty(cUrl))
                    {
                        // GetHref receives topIndex rather than the item's own position, so deeper
                        // items choose href entries by their top ancestor's position while classes
                        // follow the item's position.
                        cUrl = GetHref(para, level, topIndex, parentIsBackUrl, parentUrl);
                    }
                    turls = turls == null ? string.Empty : turls;

                    string tCondition = string.IsNullOrEmpty(_DS.TypeCondition) ? isShow + " and NavigateId=" + item.ID.ToString() : isShow + " and NavigateId=" + item.ID.ToString() + " and (" + _DS.TypeCondition + ")";
                    tCondition = AddOtherCondition(tCondition);
                    // Each child navigate's own types are loaded here and passed down, so the
                    // recursive call writes that navigate's type tree.
                    List<IDataType> fItemTypeList = item.TypeCollection.ChildrensByObject(tCondition, _DS.TypeOrders, 0, 0);
                    bool isTypeToNavi = false;
                    if (IsTypeToNavi && fItemTypeList != null && fItemTypeList.Count > 0)
                    {
                        if (fItemTypeList.Exists(
                            delegate(IDataType t)
                            {
                                return t.ParentId < 1 && t.GetPropertyToBool(para.typeIsNavigationFieldName);
                            }
                            ))
                        {
                            // Types flagged IsNavigation take this child navigate's place at the
                            // current level, and its own li and recursion are skipped.
                            rtnValue += GetChildType(fItemTypeList, item, item.CreateType(), level, level, FL.IsFixLevel ? FL.MaxLevel + 1 - level : 15, BuildTypeUrls(para, level, turls), ref resultHTML, isBackUrl, cUrl, forceLiClass, forceLiHoverClass, topIndex, topNId, !IsShowTopNavigat, true, cTarget);
                            isTypeToNavi = true;
                        }
                    }

                    if (!isTypeToNavi)
                    {
                        //索引创建Li样式
                        forceLiClass = GetLiDefaultClass(para, level, index, parentDefaultClass);

                        // The li class comes from the level's DefaultClass list by position,
                        // falling back to the parent's class when that level's list is empty.
                        resultHTML.Append("<li id=\"" + GetLiTagId(item.ID, parent.ID.ToString(), "n", level, index) + "\" class=\"" + forceLiClass + "\" type=\"n\" data_id=\"" + item.ID.ToString() + "\" index=" + index + " level=" + level + BuildEvent(level) + ">" + BeforeLiTag(para, "n", item.ID.ToString()) + "<a " + BuildHref("n", cUrl, topNId, noNaviInParents, _Convert.StrToInt(item.ID.ToString(), 0), item.ID.ToString(), level, isBackUrl?false:true) + " target=\"" + cTarget + "\">" + Eplus("T_Navigates", para.itemFieldName, item.ID.ToString(),item.GetPropertyToString(para.itemFieldName)) + "</a>\r\n");
                        // Recursion is skipped for a navigate whose ParentId equals its own ID,
                        // since querying its children would return itself again without end.
                        if (!item.ID.Equals(((DataNavigate)item).ParentId))
                        {
                            GetChildNavi(navigate, item, level + 1, para, ref resultHTML, isBackUrl, cUrl, forceLiClass, forceLiHoverClass, topIndex, topNId, noNaviInParents, fItemTypeList, cTarget);
                        }
                    }
                    // The position advances even when types replaced the item. At level 0 the item
                    // also counts toward the returned number of top positions.
                    index++;
                    if (level == 0)
                    {
                        topIndex++;
                        rtnValue++;
                    }
                    resultHTML.Append("</li>\r\n");
                }
                resultHTML.Append("</ul>\r\n");
            }
            // Navigates come first here, so the type tree follows the child navigate ul and uses
            // FL.MaxLevel itself as the depth limit.
            if (ItemSort == SubItemSort.栏目优先 && typeList != null && typeList.Count > 0)
            {
                rtnValue += GetChildType(typeList, parent, parent.CreateType(), level, level, FL.IsFixLevel ? FL.MaxLevel : 15, BuildTypeUrls(para, level, parent.GetPropertyToString("TypeUrls")), ref resultHTML, parentIsBackUrl, parentUrl, parentDefaultClass, parentVisitedClass, topIndex, topNId, isRoot, false, parentTarget);
            }
            
            if (level == 0)
            {
                return rtnValue;
            }
            return 0;

        }
        /// <summary>
        /// 生成子菜单
        /// </summary>
        /// <param name="TypeList">绑定的记录</param>
        /// <param name="navigate">归属栏目记录</param>
        /// <param name="parent">父节点</param>
        /// <param name="level">第几级别栏目</param>
        /// <param name="para">栏目类别ID和默认样式</param>
        /// <param name="resultHTML">生产的html结果</param>
        /// <returns>类别数量</returns>
        private int GetChildType(List<IDataType> TypeList, Navigate navigate, IDataType parent, int defaultLevel, int level, int maxLevel, Params para, ref StringBuilder resultHTML, bool parentIsBackUrl, string parentUrl, string parentDefaultClass, string parentVisitedClass, int topIndex, Int64 topNId, bool noNaviInParents, bool isTypeToNavigate, string parentTarget)
        {
            // Writes the children of parent, taken from TypeList by ParentId, as a ul of li items,
            // recursing into each one. A parent with no children gets GetContent instead. With
            // isTypeToNavigate, only children flagged IsNavigation are taken and no ul wrapper is
            // written, so they sit directly in the caller's list. The child count is returned only
            // at level 0.
            if (level - defaultLevel + 2 > maxLevel)
            {
                return 0;
            }
            bool isRoot = level == 0 ? true : false;

            #region 因为递归的方式花记录太多，所以暂时采取下面的方式进行
            // Each call filters the whole type list in memory, so a level costs one scan of
            // TypeList rather than a query.
            List<IDataType> list = null;
            if (isTypeToNavigate)
            {
                list = TypeList.FindAll(delegate(IDataType item)
                {
                    return item.ParentId == parent.ID && item.GetPropertyToBool(para.typeIsNavigationFieldName);
                });
            }
            else
            {
                list = TypeList.FindAll(delegate(IDataType item)
                {
                    return item.ParentId == parent.ID;
                });
            }
            #endregion

            // A parent with no child types is a leaf, and its content rows, if enabled, are listed
            // under it.
            if (list.Count == 0)
            {
                GetContent(navigate, ((DataNavigate)navigate).ContentTable, parent.ID.ToString(), level, para, isRoot, ref resultHTML);
                return 0;
            }
            // The root type (ID -1) uses the navigate id and other parents use their own id, but
            // IsShow ignores both and looks only at Effect and whether level is 0.
            string isShow = parent.ID == -1 ? IsShow(para, "n", navigate.ID, isRoot, level) : IsShow(para, "t", _Convert.StrToInt(parent.ID.ToString(), 0), isRoot, level);
            if (!isTypeToNavigate)//如果开启类别显示成栏目此处开启将会造成UL重复
            {
                resultHTML.Append("<ul id=\"" + GetUlTagId(navigate.ID, parent.ID.ToString(), "t", level) + "\"" + isShow + " class=\"" + GetUlDefaultClass(navigate.ID, parent.ID.ToString(), "t", level) + "\">\r\n");
            }
            int index = 1;
            string cTarget = string.Empty;
            string cUrl = string.Empty;
            bool isBackUrl = false;
            string forceLiClass = string.Empty;
            string forceLiHoverClass = string.Empty;
            foreach (IDataType item in list)
            {
                // As in GetChildNavi, level-0 items continue the menu-wide position while deeper
                // ones count from 1 within their ul.
                index = (level == 0 ? topIndex : index);
                // Types read the Target and LinkUrl columns by literal name, not through the
                // navigate field names.
                cTarget = item.GetPropertyToString("Target").ToString().Trim();
                cUrl = item.GetPropertyToString("LinkUrl").ToString().Trim();
                isBackUrl = string.IsNullOrEmpty(cUrl) ? false : true;
                forceLiClass = string.Empty;
                forceLiHoverClass = string.Empty;
                if (string.IsNullOrEmpty(cTarget))
                {
                    cTarget = GetUrlTarget(level, parentIsBackUrl, parentTarget);
                }
                if (string.IsNullOrEmpty(cUrl))
                {
                    cUrl = GetHref(para, level, topIndex, parentIsBackUrl, parentUrl);
                }
                //索引创建Li样式
                string curLevelClass = GetLiDefaultClass(para, level, index, parentDefaultClass);
                forceLiClass = curLevelClass;
                forceLiHoverClass = curLevelClass;
                // data_id joins the navigate and type ids, e.g. "5_12", and the Eplus wrapper
                // names the navigate's TypeTable.
                resultHTML.Append("<li id=\"" + GetLiTagId(navigate.ID, parent.ID.ToString(), "t", level, index) + "\" data_id=\"" + navigate.ID + "_" + item.ID.ToString() + "\" class=\"" + forceLiClass + "\" type=\"t\" index=" + index + " level=" + level + BuildEvent(level) + ">" + BeforeLiTag(para, "t", item.ID.ToString()) + "<a " + BuildHref("t", cUrl, topNId, noNaviInParents, navigate.ID, item.ID.ToString(), level, isBackUrl ? false : true) + " target=\"" + cTarget + "\">" + Eplus(((DataNavigate)navigate).TypeTable, para.itemFieldName, item.ID.ToString().Trim(),item.GetPropertyToString(para.itemFieldName).ToString().Trim()) +"</a>\r\n");
                // Nested levels are always called with isTypeToNavigate false, so only the first
                // level is filtered by IsNavigation and gets no ul wrapper.
                GetChildType(TypeList, navigate, item, defaultLevel, level + 1, maxLevel, para, ref resultHTML, isBackUrl, cUrl, forceLiClass, forceLiHoverClass, topIndex, topNId, noNaviInParents, false, parentTarget);
                index++;
                if (level == 0)
                {
                    topIndex++;
                }
                resultHTML.Append("</li>\r\n");
            }
            if (!isTypeToNavigate)
            {
                resultHTML.Append("</ul>\r\n");
            }
            // At level 0 topIndex also advances per item, and returning the item count lets
            // BuildMenu move index past all of them.
            if (level == 0)
            {
                return list.Count;
            }
            return 0;
        }
        /// <summary>
        /// 构建栏目内容
        /// </summary>
        /// <param name="navigate">栏目记录</param>
        /// <param name="contentTable">栏目内容表名</param>
        /// <param name="typeId">类别ID</param>
        /// <param name="level">栏目内容层级</param>
        /// <param name="para">栏目类别ID和默认样式</param>
        /// <param name="isTop">是否顶层栏目</param>
        /// <param name="resultHTML">构建出来的HTML结果</param>
        private void GetContent(Navigate navigate, string contentTable, string typeId, int level, Params para, bool isTop, ref StringBuilder resultHTML)
        {
            // Lists up to CN.DisplayCount content rows of one type as a ul after the type's link,
            // and only when content is enabled and the count is positive.
            if (!_CN.EnabledContent || _CN.DisplayCount <= 0)
            {
                return;
            }
            // Rows are matched on TypeId equal to the given id, combined with DS.ContentCondition
            // and the site filter when they apply.
            string condition = string.IsNullOrEmpty(_DS.ContentCondition) ? "TypeId=" + typeId : "TypeId=" + typeId + " and (" + _DS.ContentCondition + ")";
            condition = AddOtherCondition(condition);
            List<IDataContent> contents = navigate.ContentCollection.ChildrensByObject(condition, _DS.ContentOrders, 0, _CN.DisplayCount);
            if (contents == null || contents.Count == 0)
            {
                return;
            }
            // Records of DataTypeId 1 are labelled from the Title column; all others are labelled
            // from Name.
            string itemFiledName = ((DataNavigate)navigate).DataTypeId == 1 ? "Title" : "Name";
            resultHTML.Append("<ul id=\"" + GetContentUlTagId(navigate.ID, typeId) + "\"" + IsShow(para, "t", _Convert.StrToInt(typeId, 0), isTop, level) + " class=\"" + GetContentUlClass(navigate.ID, typeId) + "\">");
            int index = 1;
            foreach (IDataContent content in contents)
            {
                // Content li ids end with the row position, and classes come from the
                // CN.DefaultClass list by that position. The index attribute is the position
                // joined with BuildContentEvent's empty text.
                resultHTML.Append("<li id=\"" + GetContentLiTagId(navigate.ID, typeId, index) + "\" class=\"" + GetContentLiDefaultClass(para, index) + "\" type=\"c\" data_id=\"" + navigate.ID + "_" + content.ID.ToString() + "\" index=" + (index + BuildContentEvent()) + ">" + BeforeLiTag(para, "c", content.ID.ToString()) + "<a " + GetContentHref(navigate.ID, content.ID.ToString()) + "\">" + Eplus(contentTable, itemFiledName, content.ID.ToString(), content.GetPropertyToString(itemFiledName)) + "</a>" + "</li>");
                index++;
            }
            resultHTML.Append("</ul>");
        }
        /// <summary>
        /// 得到新窗口打开指向的目标窗口
        /// </summary>
        /// <param name="level">层级</param>
        /// <param name="parentTarget">上一级指向目标</param>
        /// <returns>此级新窗口打开指向的目标窗口</returns>
        private string GetUrlTarget(int level, bool parentIsBackUrl, string parentTarget)
        {
            // Target for an item without its own. It is the parent's target when the parent had
            // its own LinkUrl and inheritance is on; otherwise it is Target1..Target6 by level.
            if (parentIsBackUrl && Hr.IsInheritParentBackUrl && !string.IsNullOrEmpty(parentTarget))
            {
                return parentTarget;
            }
            // Levels deeper than 5 share the level-5 target.
            if (level > 5)
            {
                level = 5;
            }
            switch (level)
            {
                case 0:
                    return _Hr.Target1.ToString();
                case 1:
                    return _Hr.Target2.ToString();
                case 2:
                    return _Hr.Target3.ToString();
                case 3:
                    return _Hr.Target4.ToString();
                case 4:
                    return _Hr.Target5.ToString();
                case 5:
                    return _Hr.Target6.ToString();
                default:
                    return "_blank";
            }
        }
        /// <summary>
        /// 返回元素超级链接
        /// </summary>
        private string BuildHref(string focusType, string href, Int64 topId, bool noNaviInParents, Int64 nId, string id, int level, bool isPostUrlParas)
        {
            // Levels with links disabled get no href at all. In 展开收缩 mode they get a void href
            // whose click calls the client menu object's WizardEvent.
            if (!IsHaveHref(level))
            {
                if (Effect == AniEffect.展开收缩)
                {
                    return "href=\"javascript:void(0);\" onclick=\"" + this.ClientID + ".menu.WizardEvent(event,this," + this.ClientID + ");\"";
                }
                return string.Empty;
            }
            // Items with their own LinkUrl keep it unchanged apart from optional merging with the
            // current query string.
            if (!isPostUrlParas)
            {
                return "href=\"" + MergeUrlParas(false,href) + "\"";
            }
            // Four name/value slots are passed to SitePublicFunction.MergeUrlParas: NId, TypeId
            // for types, FId, and a TypeId slot filled when FId is not received. Unused slots stay
            // empty strings.
            string[] paraName = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
            string[] paraValue = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
            if (_Hr.IsPostNId)
            {
                paraName[0] = _Hr.NIdName;
                paraValue[0] = nId.ToString();
            }
            if (_Hr.IsPostTypeId && focusType == "t")
            {
                paraName[1] = _Hr.TypeIdName;
                paraValue[1] = id;
            }
            if(ReceiveFId)
            {
                paraName[2] = _CParas.FId;
                // The FId value is focus type, navigate id, item id and top navigate id, e.g.
                // "t12:34:5", the form BuildMenu parses back.
                paraValue[2] = focusType + nId + ":" + id + ":" + topId;
            }
            else
            {
                // Without ReceiveFId, the item id is posted under TypeIdName for navigates as well
                // as types, whether or not IsPostTypeId is set.
                paraName[3] = _Hr.TypeIdName;
                paraValue[3] = id;
            }
            return "href=\"" + SitePublicFunction.MergeUrlParas(href, false, paraName, paraValue) + "\"";
        }

        private string MergeUrlParas(bool isContent, string href)
        {
            // Returns href untouched when merging is off for this kind of link, when href is
            // empty, or when the current request URL has no query string.
            if ((isContent && !CN.IsMerageUrl) || (!isContent && !Hr.IsMerageUrl) || string.IsNullOrEmpty(href))
            {
                return href;
            }
            string currentUrl = HttpContext.Current.Request.Url.ToString();
            if (currentUrl.Contains("?"))
            {
                if (href.Contains("?"))
                {                
                    // For example, href "list.aspx?a=1" on a request to "page.aspx?b=2" starts
                    // from "list.aspx?b=2", and href's own pairs are then passed with it to
                    // SitePublicFunction.MergeUrlParas.
                    currentUrl = href.Substring(0, href.IndexOf("?")) + currentUrl.Substring(currentUrl.IndexOf("?"));
                    string[] hrefs = href.Substring(currentUrl.IndexOf("?") + 1).Split(new char[] {'&'});
                    string[] names = new string[hrefs.Length];
                    string[] values = new string[hrefs.Length];
                    for (int i = 0; i < hrefs.Length;i++ )
                    {
                        string[] temp=hrefs[i].Split(new char[]{'='});
                        names[i] = temp[0];
                        values[i] = temp[1];
                    }
                    return SitePublicFunction.MergeUrlParas(currentUrl, false, names, values);
                }
                return href.Substring(0, href.IndexOf("?")) + currentUrl.Substring(currentUrl.IndexOf("?"));
            }
            return href;
        }
        /// <summary>
        /// 构建事件
        /// </summary>
        /// <returns></returns>
        private string BuildEvent(int level)
        {
            // Returns an empty string for every level, so it adds nothing to the li markup.
            return string.Empty;
        }
        /// <summary>
        /// 返回元素指向链接
        /// </summary>
        private string GetHref(Params para, int level, int topIndex, bool parentIsBackUrl, string parentUrl)
        {
            // Href for an item without its own link. It is the parent's own link when inherited;
            // otherwise it is the level's list entry at the 0-based top position, clamped to the
            // last entry. For example, url2 ["a","b"] with topIndex 3 gives "b".
            if (parentIsBackUrl && Hr.IsInheritParentBackUrl && !string.IsNullOrEmpty(parentUrl))
            {
                return parentUrl;
            }
            // Positions are 1-based, so they are shifted to array indexes here, with anything
            // below 1 treated as the first entry.
            topIndex = topIndex - 1 < 0 ? 0 : topIndex - 1;
            if (level > 5)
            {
                level = 5;
            }
            switch (level)
            {
                case 0:
                    // An empty level-0 list yields an empty href, while an empty deeper list falls
                    // back to parentUrl below.
                    if (para.url1.Length == 0)
                    {
                        return string.Empty;
                    }
                    if (para.url1.Length <= topIndex)
                    {
                        topIndex = para.url1.Length - 1;
                    }
                    return para.url1[topIndex];
                case 1:
                    if (para.url2.Length == 0)
                    {
                        return parentUrl;
                    }
                    if (para.url2.Length <= topIndex)
                    {
                        topIndex = para.url2.Length - 1;
                    }
                    return para.url2[topIndex];
                case 2:
                    if (para.url3.Length == 0)
                    {
                        return parentUrl;
                    }
                    if (para.url3.Length <= topIndex)
                    {
                        topIndex = para.url3.Length - 1;
                    }
                    return para.url3[topIndex];
                case 3:
                    if (para.url4.Length == 0)
                    {
                        return parentUrl;
                    }
                    if (para.url4.Length <= topIndex)
                    {
                        topIndex = para.url4.Length - 1;
                    }
                    return para.url4[topIndex];
                case 4:
                    if (para.url5.Length == 0)
                    {
                        return parentUrl;
                    }
                    if (para.url5.Length <= topIndex)
                    {
                        topIndex = para.url5.Length - 1;
                    }
                    return para.url5[topIndex];
                case 5:
                    if (para.url6.Length == 0)
                    {
                        return parentUrl;
                    }
                    if (para.url6.Length <= topIndex)
                    {
                        topIndex = para.url6.Length - 1;
                    }
                    return para.url6[topIndex];
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// 返回Li标签的Id
        /// </summary>
        private string GetLiTagId(Int64 nId, string parentId, string type, int level, int index)
        {
            // The root type's parent id -1 is written as 0. The id joins prefix, "Li_", type
            // letter, navigate id, parent id, level and "_" + position with no separators, so
            // prefix "nav", navigate 5, parent 12, level 1 and position 3 give "navLi_n5121_3".
            if (parentId == "-1")
            {
                parentId = "0";
            }
            if (string.IsNullOrEmpty(BeforeTypeIdChar))
            {
                if (type == "n" && NaviItemName)
                {
                    return "typeLi_" + type + nId;
                }
                return "typeLi_" + type + nId + parentId + level.ToString() + "_" + index.ToString();
            }
            if (type == "n" && NaviItemName)
            {
                return BeforeTypeIdChar + "Li_" + type + nId;
            }
            return BeforeTypeIdChar + "Li_" + type + nId + parentId + level.ToString() + "_" + index.ToString();
        }
        /// <summary>
        /// 返回Ul标签的Id
        /// </summary>
        /// <param name="nId">栏目Id</param>
        /// <param name="parentId">父级Id</param>
        /// <param name="type">类型</param>
        /// <param name="level">等级</param>
        /// <returns>Ul标签的Id</returns>
        private string GetUlTagId(Int64 nId, string parentId, string type, int level)
        {
            // Same scheme as the li id without the position, e.g. "navUl_t5121"; BuildMenu's top
            // ul itself uses ClientID as its id instead.
            if (parentId == "-1")
            {
                parentId = "0";
            }
            StringBuilder rtnValue = new StringBuilder();
            if (string.IsNullOrEmpty(BeforeTypeIdChar))
            {
                rtnValue.Append("typeUl").Append("_").Append(type).Append(nId).Append(parentId).Append(level);      
                return rtnValue.ToString();
            }
            rtnValue.Append(BeforeTypeIdChar).Append("Ul").Append("_").Append(type).Append(nId).Append(parentId).Append(level);      
            return rtnValue.ToString();
        }
        /// <summary>
        /// 返回元Li素默认class
        /// </summary>
        private string GetLiDefaultClass(Params para, int level, int topIndex, string parentClass)
        {
            // Same position rule as GetHref: position minus 1, clamped to the last entry. An empty
            // level-0 list gives no class and an empty deeper list gives the parent's class. For
            // example, dClass2 ["x","y"] gives "x" at position 1 and "y" at position 5.
            topIndex = topIndex - 1 < 0 ? 0 : topIndex - 1;
            if (level > 5)
            {
                level = 5;
            }
            switch (level)
            {
                case 0:
                    if (para.dClass1.Length == 0)
                    {
                        return string.Empty;
                    }
                    if (para.dClass1.Length <= topIndex)
                    {
                        topIndex = para.dClass1.Length-1;
                    }
                    return para.dClass1.Length == 0 ? string.Empty : para.dClass1[topIndex];
                case 1:
                    if (para.dClass2.Length == 0)
                    {
                        return parentClass;
                    }
                    if (para.dClass2.Length <= topIndex)
                    {
                        topIndex = para.dClass2.Length - 1;
                    }
                    return para.dClass2.Length == 0 ? string.Empty : para.dClass2[topIndex];
                case 2:
                    if (para.dClass3.Length == 0)
                    {
                        return parentClass;
                    }
                    if (para.dClass3.Length <= topIndex)
                    {
                        topIndex = para.dClass3.Length - 1;
                    }
                    return para.dClass3.Length == 0 ? string.Empty : para.dClass3[topIndex];
                case 3:
                    if (para.dClass4.Length == 0)
                    {
                        return parentClass;
                    }
                    if (para.dClass4.Length <= topIndex)
                    {
                        topIndex = para.dClass4.Length - 1;
                    }
                    return para.dClass4.Length == 0 ? string.Empty : para.dClass4[topIndex];
                case 4:
                    if (para.dClass5.Length == 0)
                    {
                        return parentClass;
                    }
                    if (para.dClass5.Length <= topIndex)
                    {
                        topIndex = para.dClass5.Length - 1;
                    }
                    return para.dClass5.Length == 0 ? string.Empty : para.dClass5[topIndex];
                case 5:
                    if (para.dClass6.Length == 0)
                    {
                        return parentClass;
                    }
                    if (para.dClass6.Length <= topIndex)
                    {
                        topIndex = para.dClass6.Length - 1;
                    }
                    return para.dClass6.Length == 0 ? string.Empty : para.dClass6[topIndex];
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 返回元素Ul标签默认class
        /// </summary>
        /// <param name="nId">栏目Id</param>
        /// <param name="parentId">父级Id</param>
        /// <param name="type">类型</param>
        /// <param name="level">等级</param>
        /// <returns></returns>
        private string GetUlDefaultClass(Int64 nId, string parentId, string type, int level)
        {
            // Returns two classes, a shared prefix + "Ul" and one unique to the list. For prefix
            // "nav", the top ul gets "navUl navUl_n000".
            if (parentId == "-1")
            {
                parentId = "0";
            }
            StringBuilder rtnValue = new StringBuilder();
            if (string.IsNullOrEmpty(BeforeTypeIdChar))
            {
                rtnValue.Append("typeUl typeUl").Append("_").Append(type).Append(nId).Append(parentId).Append(level);
                return rtnValue.ToString();
            }
            rtnValue.Append(BeforeTypeIdChar).Append("Ul ").Append(BeforeTypeIdChar).Append("Ul").Append("_").Append(type).Append(nId).Append(parentId).Append(level);
            return rtnValue.ToString();
        }

        /// <summary>
        /// 判断层次是否开启链接
        /// </summary>
        /// <param name="level">层级</param>
        /// <returns>truefalse</returns>
        private bool IsHaveHref(int level)
        {
            // Levels 0 to 5 follow EP.Enabled1..Enabled6, and deeper levels always get links.
            switch (level)
            {
                case 0:
                    return _EP.Enabled1;
                case 1:
                    return _EP.Enabled2;
                case 2:
                    return _EP.Enabled3;
                case 3:
                    return _EP.Enabled4;
                case 4:
                    return _EP.Enabled5;
                case 5:
                    return _EP.Enabled6;
                default:
                    return true;
            }
        }
        /// <summary>
        /// 设置Url
        /// </summary>
        /// <param name="para">通用参数</param>
        /// <param name="typeBeginLevel">目标定位层级</param>
        /// <param name="typeUrls">目标定位URLs</param>
        /// <returns>返回通用参数</returns>
        private Params BuildTypeUrls(Params para, int typeBeginLevel, string typeUrls)
        {
            // A navigate's TypeUrls setting overrides the href lists from typeBeginLevel downward,
            // one URL per level. For example, level 1 with "a;b" gives url2 ["a"], url3 ["b"] and
            // empty url4..url6, where GetHref then falls back to parentUrl. When the setting is
            // empty, para is returned as is.
            if (string.IsNullOrEmpty(typeUrls))
            {
                return para;
            }
            Params newPara = new Params();
            newPara.itemFieldName = para.itemFieldName;
            newPara.typeIsNavigationFieldName = para.typeIsNavigationFieldName;
            newPara.cClass = para.cClass;
            newPara.dClass1 = para.dClass1;
            newPara.dClass2 = para.dClass2;
            newPara.dClass3 = para.dClass3;
            newPara.dClass4 = para.dClass4;
            newPara.dClass5 = para.dClass5;
            newPara.dClass6 = para.dClass6;
            newPara.url1 = para.url1;
            newPara.url2 = para.url2;
            newPara.url3 = para.url3;
            newPara.url4 = para.url4;
            newPara.url5 = para.url5;
            newPara.url6 = para.url6;
            // Entries are separated by semicolons, unlike the comma lists of the Href settings.
            string[] urls = typeUrls.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            switch (typeBeginLevel)
            {
                case 5:
                    newPara.url6 = new string[1] { urls[0] };
                    break;
                case 4:
                    newPara.url5 = new string[1] { urls[0] };
                    newPara.url6 = urls.Length > 1 ? new string[1] { urls[1] } : new string[0];
                    break;
                case 3:
                    newPara.url4 = new string[1] { urls[0] };
                    newPara.url5 = urls.Length > 1 ? new string[1] { urls[1] } : new string[0];
                    newPara.url6 = urls.Length > 2 ? new string[1] { urls[2] } : new string[0];
                    break;
                case 2:
                    newPara.url3 = new string[1] { urls[0] };
                    newPara.url4 = urls.Length > 1 ? new string[1] { urls[1] } : new string[0];
                    newPara.url5 = urls.Length > 2 ? new string[1] { urls[2] } : new string[0];
                    newPara.url6 = urls.Length > 3 ? new string[1] { urls[3] } : new string[0];
                    break;
                case 1:
                    newPara.url2 = new string[1] { urls[0] };
                    newPara.url3 = urls.Length > 1 ? new string[1] { urls[1] } : new string[0];
                    newPara.url4 = urls.Length > 2 ? new string[1] { urls[2] } : new string[0];
                    newPara.url5 = urls.Length > 3 ? new string[1] { urls[3] } : new string[0];
                    newPara.url6 = urls.Length > 4 ? new string[1] { urls[4] } : new string[0];
                    break;
                case 0:
                    newPara.url1 = new string[1] { urls[0] };
                    newPara.url2 = urls.Length > 1 ? new string[1] { urls[1] } : new string[0];
                    newPara.url3 = urls.Length > 2 ? new string[1] { urls[2] } : new string[0];
                    newPara.url4 = urls.Length > 3 ? new string[1] { urls[3] } : new string[0];
                    newPara.url5 = urls.Length > 4 ? new string[1] { urls[4] } : new string[0];
                    newPara.url6 = urls.Length > 5 ? new string[1] { urls[5] } : new string[0];
                    break;
                // Levels beyond 5 override only url6, with the first URL.
                default:
                    newPara.url6 = new string[1] { urls[0] };
                    break;
            }
            return newPara;
        }
        /// <summary>
        /// 返回栏目内容Ul标签的Id
        /// </summary>
        private string GetContentUlTagId(Int64 nId, string typeId)
        {
            // Content ul id: prefix + "Ul_c" + navigate id + type id, e.g. "artUl_c512" for
            // navigate 5 and type 12.
            if (string.IsNullOrEmpty(BeforeContentIdChar))
            {
                return "contentUl_c" + nId + typeId;
            }
            return BeforeContentIdChar + "Ul_c" + nId + typeId;
        }
        /// <summary>
        /// 返回栏目内容Ul标签的默认样式
        /// </summary>
        public string GetContentUlClass(Int64 nId, string typeId)
        {
            // Shared content class plus one per navigate/type pair, e.g. "artUl artUl512".
            if (string.IsNullOrEmpty(BeforeContentIdChar))
            {
                return "contentUl contentUl" + nId + typeId;
            }
            return BeforeContentIdChar + "Ul " + BeforeContentIdChar + "Ul" + nId + typeId;
        }
        /// <summary>
        /// 返回栏目内容Li标签的Id
        /// </summary>
        private string GetContentLiTagId(Int64 nId, string typeId, int index)
        {
            // Content li id: prefix + "_c" + navigate id + type id + position, e.g. "art_c5121"
            // for the first row of navigate 5, type 12.
            if (string.IsNullOrEmpty(BeforeContentIdChar))
            {
                return "contentLI_c" + nId + typeId + index;
            }
            return BeforeContentIdChar +"_c" +nId + typeId + index;
        }
        /// <summary>
        /// 返回元素Li标签默认class
        /// </summary>
        private string GetContentLiDefaultClass(Params para, int index)
        {
            // Picks the class by row position in the same way as the per-level lists, clamped to
            // the last entry; no classes gives an empty string.
            if (para.cClass.Length == 0)
            {
                return string.Empty;
            }
            index = index - 1 < 0 ? 0 : index - 1;
            if (para.cClass.Length <= index)
            {
                index = para.cClass.Length - 1;
            }
            return para.cClass[index];
        }

        private string GetContentHref(Int64 nId, string contentId)
        {
            // Without CN.Href, content links are void hrefs, and in 展开收缩 mode they call
            // WizardEvent.
            if (string.IsNullOrEmpty(_CN.Href))
            {
                if (Effect == AniEffect.展开收缩)
                {
                    return "href=\"javascript:void(0);\" onclick=\"" + this.ClientID + ".menu.WizardEvent(this," + this.ClientID + ");event.returnValue=false\"";
                }
                return "href=\"javascript:void(0);\"";
            }
            string rtnValue = string.Empty;
            // With CN.Href, the content id is posted under PostIdName. With ReceiveFId, FId is
            // added as "c" + navigate id + "," + content id, e.g. "c5,9".
            if (ReceiveFId)
            {
                rtnValue = "href=\"" + SitePublicFunction.MergeUrlParas(_CN.Href, false, new string[2] { _CN.PostIdName, _CParas.FId }, new string[2] { contentId, "c" + nId + "," + contentId }) + "\"";
            }
            else
            {
                rtnValue = "href=\"" + SitePublicFunction.MergeUrlParas(_CN.Href, false, new string[1] { _CN.PostIdName }, new string[1] { contentId }) + "\"";
            }
            return rtnValue;
        }

        private string BuildContentEvent()
        {
            // Returns an empty string; GetContent concatenates it into the content li's index
            // attribute.
            return string.Empty;
        }
        /// <summary>
        /// 返回栏目标签前放标签
        /// </summary>
        /// <param name="type">标记标明是类别或栏目</param>
        /// <param name="id">相关栏目或类别Id</param>
        /// <returns>栏目标签前放标签</returns>
        private string BeforeLiTag(Params para, string type, string id)
        {
            // Emits an element named by IB.Tag that holds a non-breaking space before each item's
            // link. It carries PackUpClass when set and, in 展开收缩 mode, a WizardEvent click
            // handler. Without a tag nothing is emitted.
            if (string.IsNullOrEmpty(_IB.Tag))
            {
                return string.Empty;
            }
            StringBuilder rtnValue = new StringBuilder();
            rtnValue.Append("<" + _IB.Tag);
            if (!string.IsNullOrEmpty(_IB.PackUpClass))
            {
                rtnValue.Append(" class=\"" + GetBeforeLiTagClass(para, type, id) + "\"");
            }
            if (Effect == AniEffect.展开收缩)
            {
                rtnValue.Append(" onclick=\"" + this.ClientID + ".menu.WizardEvent(event,this," + this.ClientID + ")\"");
            }
            rtnValue.Append(">&nbsp;</" + _IB.Tag + ">");
            return rtnValue.ToString();
        }

        /// <summary>
        /// 返回栏目选中样式
        /// </summary>
        /// <param name="level">层级</param>
        /// <returns></returns>
        private string GetFocusClass(int level)
        {
            // Maps levels 0 to 5 to CA.ActiveClass1..6 and gives deeper levels no class.
            switch (level)
            {
                case 0:
                    return _CA.ActiveClass1;
                case 1:
                    return _CA.ActiveClass2;
                case 2:
                    return _CA.ActiveClass3;
                case 3:
                    return _CA.ActiveClass4;
                case 4:
                    return _CA.ActiveClass5;
                case 5:
                    return _CA.ActiveClass6;
                default :
                    return string.Empty;
            }
        }

        private string GetBeforeLiTagClass(Params para, string type, string id)
        {
            // Every item gets the same PackUpClass; para, type and id are not consulted.
            return _IB.PackUpClass;
        }
        /// <summary>
        /// 判断栏目层级是否显示，仅当展开模式以外都直接显示
        /// </summary>
        /// <param name="para">栏目和类别Id</param>
        /// <param name="type">n-栏目t-类别</param>
        /// <param name="id">Ul栏目或类别Id</param>
        /// <param name="isTop">是否顶层</param>
        /// <param name="level">层级</param>
        /// <returns>是否显示</returns>
        private string IsShow(Params para, string type, Int64 id, bool isTop, int level)
        {
            // Visibility markup for nested lists. In 菜单 and 展开收缩 modes only level-0 lists stay
            // visible, and 展开收缩 also marks hidden lists with expend=0. Other effects show
            // everything, and only Effect and isTop affect the result.
            if(Effect==AniEffect.菜单)
            {
                if (isTop)
                {
                    return string.Empty;
                }
                return " style=\"display:none\"";
            }
            else if (Effect == AniEffect.展开收缩)
            {
                if (isTop)
                {
                    return string.Empty;
                }
                return " style=\"display:none\" expend=0";
            }
            return string.Empty;
        }
        /// <summary>
        /// 初始化展开对应的Ids
        /// </summary>
        /// <param name="para">栏目和类别Ids参数</param>
        /// <returns></returns>
        private bool InitShowIds(ref Params para)
        {
            if (this.Effect != AniEffect.展开收缩)
            {
                return true;
            }
            return true;
        }
        #endregion 功能方法


        #region 系统自有方法
        /// <summary>
        /// 构建出错信息
        /// </summary>
        /// <param name="msg">错误信息</param>
        private void BuildError(string msg)
        {
            // Reports through SitePublicFunction.SysError with the ClientID appended so the
            // failing control can be located; callers then return empty output.
            SitePublicFunction.SysError(new Exception(msg + ",错误来源控件ID:" + this.ClientID));
        }
        /// <summary>
        /// 可视化编辑方式
        /// </summary>
        private string Eplus(string tableName, string fieldName, string id, string name)
        {
            // Outside EPlus mode the text is returned as is. Otherwise it is wrapped in a span
            // whose name carries a random key, table, "Id", record id and field, e.g.
            // "Menu11234|T_Navigates|Id|5|Name", bracketed by matching HTML comments.
            if (!SitePublicValue.IsEPlus)
            {
                return name;
            }
            string rand;
            // The Random instance is created once per control, seeded from the current
            // millisecond, and the key is ClientID followed by its next number.
            if (this.rand == null)
            {
                this.rand = new Random(DateTime.Now.Millisecond);
            }
            rand = this.ClientID + this.rand.Next();
            return "<!--ea_span" + rand + "--><span name=\"" + rand + "|" + tableName + "|Id|" + id + "|" + fieldName + "\">" + name + "</span><!--ea_span" + rand + "-->";
        }
        /// <summary>
        /// 添加多站条件
        /// </summary>
        private string AddOtherCondition(string condition)
        {
            // Appends the site filter when multi-site is on. With IsMultySelect it is a like
            // '%,value,%' match on RelCityField; otherwise it is equality. For field City and
            // value 3 this adds " and [City] like '%,3,%'".
            if (!_MS.OpenMultySite)
            {
                return condition;
            }
            // A missing field name is reported, and the condition is returned without a site
            // filter.
            if (string.IsNullOrEmpty(_MS.RelCityField))
            {
                BuildError("请设置多站区分的字段名");
                return condition;
            }
            // The site value goes through FilteSqlInfusion first, and an empty result adds no
            // filter.
            string multyValue = Shove._Web.Utility.FilteSqlInfusion(SitePublicValue.MultySiteValue);
            if (!string.IsNullOrEmpty(multyValue))
            {

                if (_MS.IsMultySelect)
                {
                    condition += string.IsNullOrEmpty(condition) ? "[" + _MS.RelCityField + "] like '%," + multyValue + ",%'" : " and [" + _MS.RelCityField + "] like '%," + multyValue + ",%'";
                }
                else
                {
                    condition += string.IsNullOrEmpty(condition) ? "[" + _MS.RelCityField + "] = " + multyValue : " and [" + _MS.RelCityField + "] = " + multyValue;
                }
            }
            return condition;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Marks that the control went through the page's Load phase; Render draws the real
            // menu only after this and a sample list otherwise. base.OnLoad is not called, so this
            // control's Load event is not raised.
            _IsLoaded = true;
        }
        /// <summary>
        /// Set by OnLoad and read by Render to choose between real output and the sample markup.
        /// </summary>
        private bool _IsLoaded;
        /// <summary>
        /// Created lazily by Eplus and cleared in Dispose.
        /// </summary>
        private Random rand;
        protected override void Render(HtmlTextWriter writer)
        {
            // In design mode this method writes nothing.
            if (this.DesignMode)
            {
                return;
            }
            // curNid is read here only to decide whether the file cache may be reused.
            int curNid = -1;
            if (_IsLoaded)
            {
                // The lock covers key building, cache lookups, menu building and the file write.
                lock (_locker)
                {
                    if (ReceiveNId)
                    {
                        curNid = HttpContext.Current.Request[_CParas.NId] == null ? -1 : _Convert.StrToInt(HttpContext.Current.Request[_CParas.NId], -2);
                    }
                    string controlCacheName = CachePage.CurrentPageName.TrimStart(new char[3] { 'm', '/', '\\' });

                    //开启NavId参数,让菜单能够显示当前栏目下类别
                    if (ReceiveNavId && HttpContext.Current.Request[_CParas.NavId] != null)
                    {
                        // A NavId below 1, including text StrToInt cannot read, stops rendering
                        // with an error.
                        int navid = _Convert.StrToInt(HttpContext.Current.Request[_CParas.NavId], -1);
                        if (navid < 1)
                        {
                            BuildError("\"NavId\" 参数必须为正整数");
                            return;
                        }
                        // Writing into DS makes the override part of the cache key and of
                        // BuildMenu's top list.
                        this.DS.NavigateId = navid.ToString();
                    }
                    // NId, TypeId and FId change the markup too, so each value passed is added to
                    // the key. A request without them keeps the key of the page's scan.
                    string paras = string.Empty;
                    foreach (string para in new string[3] { ReceiveNId ? _CParas.NId : null, ReceiveTypeId ? _CParas.TypeId : null, ReceiveFId ? _CParas.FId : null })
                    {
                        if (para != null && HttpContext.Current.Request[para] != null)
                        {
                            paras += "_" + para + "=" + HttpContext.Current.Request[para];
                        }
                    }
                    // The cache key is an MD5 of page name, device, ClientID, NavigateId and those
                    // parameters. The page name is cut at its first '.', so a name without a dot
                    // makes Substring throw. Leading 'm', '/' and '\' characters are trimmed as a
                    // run, so "m/news.aspx" yields "news".
                    controlCacheName = Shove._Security.Encrypt.MD5(controlCacheName.Substring(0, controlCacheName.IndexOf(".")) + "_" + CachePage.RequestDevice+"_" + this.ClientID+"_"+this.DS.NavigateId+paras, System.Text.Encoding.UTF8);
                    //这边可以过滤出来现在一共用到多少个页面缓存
                    Dictionary<string, string> keys = PageControl.Create().KeyList;
                    string oldKey = string.Empty;
                    // When PageControl's KeyList already holds the key, the stored value is used
                    // as the key; otherwise the key is registered there.
                    if (keys.TryGetValue(controlCacheName, out oldKey))
                    {
                        controlCacheName = oldKey;
                    }
                    else
                    {
                        keys.Add(controlCacheName, controlCacheName);
                    }
                    // When CachePage.Exit returns true for the key, the cached string is written
                    // and nothing is built.
                    if (CachePage.Exit(controlCacheName))
                    {
                        writer.Write(CachePage.Get<string>(controlCacheName));
                        return;
                    }
                    //导航一般不存在权限控制，也就是得不到COOKIES，而且导航大多数属于对当前用户透明的即所有用户都看到
                    FileInfo fileInfo = new FileInfo(Page.Server.MapPath("/ControlCaches/" + controlCacheName + ".p"));
                    #region 判断是否控制文件缓存过期，如果过期则
                    // The file is reused only when no positive NId is in effect, focus-path mode
                    // is off and the file is newer than the page file, so editing the page makes
                    // the file stale. The file is rewritten after every build regardless.
                    if (curNid < 1 && !IsOnlyShowFIdPath && fileInfo.Exists && fileInfo.LastWriteTime > (new FileInfo(Page.Server.MapPath(CachePage.CurrentPageName))).LastWriteTime)
                    {
                        string controlHTML = System.IO.File.ReadAllText(fileInfo.FullName);
                        // Output that includes content is kept under the content table type, otherwise
                        // under the navigate type. This mirrors the storage after a fresh build.
                        if (_CN.EnabledContent)
                        {
                            CachePage.Set(controlCacheName, controlHTML, SitePublicEnum.TableType.内容);
                        }
                        else
                        {
                            CachePage.Set(controlCacheName, controlHTML, SitePublicEnum.TableType.栏目);
                        }
                        writer.Write(controlHTML);
                        return;
                    }
                    #endregion 判断是否控制文件缓存过期，如果过期则
                    StringBuilder controllHTMLValue = new StringBuilder();
                    // BuildMenu's markup comes first. When it fails it returns an empty string,
                    // and the script below is still emitted and cached.
                    controllHTMLValue.Append(BuildMenu());
                    controllHTMLValue.Append("<script type=\"text/javascript\">");

                    // Declares a global named by ClientID that holds the class lists per level
                    // (normal, visited, focus), the home, content and before-tag classes, both
                    // effects as integers, the FId parameter name and the top ul id.
                    controllHTMLValue.Append("var " + this.ClientID + "={");
                    controllHTMLValue.Append("normal:{");
                    controllHTMLValue.Append("class1:'" + _CA.DefaultClass1 + "',");
                    controllHTMLValue.Append("class2:'" + _CA.DefaultClass2 + "',");
                    controllHTMLValue.Append("class3:'" + _CA.DefaultClass3 + "',");
                    controllHTMLValue.Append("class4:'" + _CA.DefaultClass4 + "',");
                    controllHTMLValue.Append("class5:'" + _CA.DefaultClass5 + "',");
                    controllHTMLValue.Append("class6:'" + _CA.DefaultClass6 + "'");
                    controllHTMLValue.Append("},visited:{");
                    controllHTMLValue.Append("class1:'" + _CA.VisitedClass1 + "',");
                    controllHTMLValue.Append("class2:'" + _CA.VisitedClass2 + "',");
                    controllHTMLValue.Append("class3:'" + _CA.VisitedClass3 + "',");
                    controllHTMLValue.Append("class4:'" + _CA.VisitedClass4 + "',");
                    controllHTMLValue.Append("class5:'" + _CA.VisitedClass5 + "',");
                    controllHTMLValue.Append("class6:'" + _CA.VisitedClass6 + "',");
                    controllHTMLValue.Append("class6:'" + _CA.VisitedClass6 + "'");
                    controllHTMLValue.Append("},home:{");
                    controllHTMLValue.Append("defaultClass:'" + _HO.DefaultClass + "',");
                    controllHTMLValue.Append("visitedClass:'" + _HO.VisitedClass + "'");
                    controllHTMLValue.Append("},content:{");
                    controllHTMLValue.Append("defaultClass:'" + _CN.DefaultClass + "',");
                    controllHTMLValue.Append("visitedClass:'" + _CN.VisitedClass + "',");
                    controllHTMLValue.Append("focusClass:'" + _CN.ActiveClass + "'");
                    controllHTMLValue.Append("},focus:{");
                    controllHTMLValue.Append("class1:'" + _CA.ActiveClass1 + "',");
                    controllHTMLValue.Append("class2:'" + _CA.ActiveClass2 + "',");
                    controllHTMLValue.Append("class3:'" + _CA.ActiveClass3 + "',");
                    controllHTMLValue.Append("class4:'" + _CA.ActiveClass4 + "',");
                    controllHTMLValue.Append("class5:'" + _CA.ActiveClass5 + "',");
                    controllHTMLValue.Append("class6:'" + _CA.ActiveClass6 + "'");

                    controllHTMLValue.Append("},beforeTag:{");
                    controllHTMLValue.Append("packUpClass:'" + _IB.PackUpClass + "',");
                    controllHTMLValue.Append("packDownClass:'" + _IB.PackDownClass + "'");
                    // Enum values are written as their integers, so the client script depends on
                    // the enum member order.
                    controllHTMLValue.Append("},expendEffect:" + ((int)ExpendEffect).ToString());
                    controllHTMLValue.Append(",aniEffect:" +((int)Effect).ToString());
                    controllHTMLValue.Append(",fIdParam:'" + _CParas.FId + "'");
                    controllHTMLValue.Append(",topUlId:'" + this.ClientID + "'");

                    // The home li id is added only when the home link is rendered, using the same
                    // GetLiTagId call as BuildMenu.
                    if(HO.OpenHome)
                    {
                        controllHTMLValue.Append(",homeLiId:'" + GetLiTagId(0, "0", "n", 0,0) + "'");
                    }
                    controllHTMLValue.Append("};");
                    // Creates a BaseControlMenu for the object and calls Init. In 菜单 mode,
                    // InitMenu also receives the id from GetUlTagId(0, "0", "n", 0).
                    controllHTMLValue.Append(this.ClientID + ".menu=new BaseControlMenu();" + this.ClientID + ".menu.Init('" + this.ClientID + "'," + this.ClientID + ");");
                    if (Effect == AniEffect.菜单)
                    {
                        controllHTMLValue.Append(this.ClientID + ".menu.InitMenu('" + GetUlTagId(0, "0", "n", 0) + "'," + this.ClientID + ")");
                    }
                    controllHTMLValue.Append(";</script>");
                    // The built output goes to the content table type when content rows are shown
                    // and to the navigate type otherwise, as on the file-cache path.
                    if (_CN.EnabledContent)
                    {
                        CachePage.Set(controlCacheName, controllHTMLValue.ToString(), SitePublicEnum.TableType.内容);
                    }
                    else
                    {
                        CachePage.Set(controlCacheName, controllHTMLValue.ToString(), SitePublicEnum.TableType.栏目);
                    }
                    // Failures while creating the folder or writing the file are swallowed; the
                    // response is still written from memory.
                    try
                    {
                        if (!fileInfo.Directory.Exists)
                        {
                            fileInfo.Directory.Create();
                        }
                        System.IO.File.WriteAllText(fileInfo.FullName, controllHTMLValue.ToString(), Encoding.UTF8);
                    }
                    catch
                    {

                    }
                    writer.Write(controllHTMLValue.ToString());
                    controllHTMLValue = null;
                }
                return;
            }
            // Without OnLoad, a static sample list matching the current effect is written instead
            // of data.
            if (AniEffect.无效果 == this.Effect)
            {
                writer.Write(@"
                    <ul>
                        <li>栏目1
                            <ul>
                                <li>类别1</li>
                                <li>类别2</li>
                                <li>类别3</li>
                            </ul>
                        </li>
                        <li>栏目2
                            <ul>
                                <li>类别1</li>
                                <li>类别2</li>
                                <li>类别3</li>
                            </ul>
                        </li>
                    </lu>
                ");
            }
            else if (AniEffect.展开收缩 == this.Effect)
            {
                writer.Write(@"
                    <ul>
                        <li>栏目1</li>
                        <li>栏目2</li>
                    </lu>
                ");
            }
            else if (AniEffect.菜单 == this.Effect)
            {
                writer.Write(@"
                    <ul>
                        <li style=""float:left;margin-right:10px;"">栏目1</li>
                        <li style=""float:left;margin-right:10px;"">栏目2</li>
                        <li style=""float:left;margin-right:10px;"">栏目3</li>
                        <li style=""float:left;margin-right:10px;"">栏目4</li>
                    </lu>
                ");
            }

        }
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose()
        {
            // Drops the setting objects and the Random before base disposal; properties such as DS
            // return null afterwards.
            _CN = null;
            _CA = null;
            _CParas = null;
            _DS = null;
            _EP = null;
            _FL = null;
            _HO = null;
            _Hr = null;
            _IB = null;
            _MS = null;
            rand = null;
            base.Dispose();
        }

        #endregion 系统自有方法
    }
}
