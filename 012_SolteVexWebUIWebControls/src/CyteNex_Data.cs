/*
 * A Repeater-based control that binds rows from a navigate's content, type or navigate table, or
 * from a source set by page code, and then decorates those rows before they are rendered. OnLoad
 * calls ReLoad. ReLoad copies any enabled URL parameters into the setting objects, then hands off
 * to BindNaviData or BindInDataTableName. Both of those build a where condition, page it through
 * SplitePage, fetch the rows from the data-collection factory, and pass the list through
 * OptionData before calling DataBind. OnItemDataBound copies the current row's ID and the table
 * name into nested instances of this control, so children filter by their parent row. Render
 * buffers the base output so it can add a no-data tip and a more-button init script.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Text.RegularExpressions;
using System.Xml;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Web.UI.WebControls.Attribute.Data;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Each group of settings lives in its own object behind a get-only property with
    /// DesignerSerializationVisibility.Content. The designer therefore writes the inner values of
    /// DS, OS, StP and the others into markup rather than replacing the objects. Only flat values
    /// such as RId, ParentID and the Receive* flags have setters.
    /// </summary>
    [ToolboxData("<{0}:CyteNex_Data runat=server><ItemTemplate></ItemTemplate></{0}:CyteNex_Data>")]
    [DefaultProperty("NavigateId")]
    public class CyteNex_Data : Repeater
    {
        #region 私有字段
        /// <summary>
        /// Total number of matching rows, shared across the binding steps. SplitePage sets it from
        /// a database Count. The unpaged fetch sets it from the fetched list's length, and
        /// in-memory paging sets it from the split list. BuildLineNo, Summary, ShowMoreButton and
        /// OpenMoreButtonInLevel read it after that.
        /// </summary>
        int _RowsCount = 0;
        /// <summary>
        /// Set by the DataBind override. ReLoad checks it so that a DataSource already bound by
        /// page code before this control's load is not bound a second time.
        /// </summary>
        bool _IsBindData = false;
        /// <summary>
        /// Set only in OnLoad. When it is false, Render falls back to plain Repeater rendering and
        /// skips the no-data tip and the more-button script.
        /// </summary>
        bool _IsLoaded;
        bool _ReceiveId;
        bool _ReceiveTypeId;
        bool _ReceiveCondition;
        bool _ReceiveFId;
        bool _ReceivePageSize;
        bool _ReceivePageIndex;
        bool _ReceiveFilter;
        bool _ReceiveRId;
        bool _ReceiveOrder;
        bool _ReceiveUserId;
        ReceiveParameterRelation _ReceiveParameterRelat;
        string _DataTableName = string.Empty;
        /// <summary>
        /// Holds a JavaScript object literal built by OpenMoreButtonInLevel. Render emits it inside
        /// a ready handler only when it is non-empty.
        /// </summary>
        string openMoreBottonInLevelInfo = string.Empty;
        string _ParentControlId = string.Empty;
        DataFrom _DS = new DataFrom();
        OtherData _OS = new OtherData();
        NoData _ND = new NoData();
        SplitField _SplitField = new SplitField();
        MergeField _mergeField = new MergeField();
        DataFilterWay _DFilterWay = new DataFilterWay();
        SplitPage _StP = new SplitPage();
        LineNumber _LNo = new LineNumber();
        SummaryData _SD = new SummaryData();
        BuissnessData _BD = new BuissnessData();
        MultySite _MS = new MultySite();
        MoreButton _MB = new MoreButton();
        Proudct _P = new Proudct();
        StyleAlternate _StyleAlternate = new StyleAlternate();
        FocusStyle _FocusStyle = new FocusStyle();
        ReletionField _ReletionField = new ReletionField();
        string _RId = string.Empty;
        ReleUser _ReleUser = new ReleUser();
        RelationUser _RtU = new RelationUser();
        /// <summary>
        /// With the default 所有层, FilterLevel leaves rows alone and BindInDataTableName matches
        /// every descendant through ParentIDList. With 第一层 it matches direct children through
        /// ParentId instead.
        /// </summary>
        dLevel _DisplayLevel = dLevel.所有层;
        string _ParentID = string.Empty;
        CustomParas _CParas = new CustomParas();
        string _ReceiveParameters = string.Empty;
        string _ReceiveFields = string.Empty; 
        #endregion 私有字段
        public CyteNex_Data()
        {
            // View state is off, so items are not restored from it on postback. ReLoad rebuilds
            // and rebinds the data on every OnLoad instead.
            EnableViewState = false; 
        }
        #region 重写父类属性
        /// <summary>
        /// 设置数据源
        /// </summary>
        [Browsable(false)]
        public override object DataSource { get { return base.DataSource; } set { base.DataSource = value; } }

        /// <summary>
        /// 设置数据源ID
        /// </summary>
        [Browsable(false)]
        public override string DataSourceID { get { return base.DataSourceID; } set { base.DataSourceID = value; } }

        /// <summary>
        /// 设置主题
        /// </summary>
        [Browsable(false)]
        public override bool EnableTheming { get { return base.EnableTheming; } set { base.EnableTheming = value; } }

        /// <summary>
        /// 设置是否开启视图
        /// </summary>
        [Browsable(false)]
        public override bool EnableViewState { get { return base.EnableViewState; } set { base.EnableViewState = value; } }

        /// <summary>
        /// 设置是否可见
        /// </summary>
        [Browsable(false)]
        public override bool Visible { get { return base.Visible; } set { base.Visible = value; } }

        /// <summary>
        /// 设置数据成员
        /// </summary>
        [Browsable(false)]
        public override string DataMember { get { return base.DataMember; } set { base.DataMember = value; } }

        /// <summary>
        /// 绑定数据
        /// </summary>
        public override void DataBind()
        {
            // The flag is raised before base.DataBind runs. Any code in ReLoad that checks
            // _IsBindData during or after this call therefore sees the control as already bound.
            _IsBindData = true;
            base.DataBind();
        }
        /// <summary>
        /// 栏目、会员、类别数据控件ID
        /// </summary>
        [Browsable(true)]
        [Category("常规设置")]
        [DisplayName("控件ID")]
        [Description("设置控件的ID编号")]
        [NotifyParentProperty(true)]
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

        #endregion 重写父类属性

        #region 自体属性

        /// <summary>
        /// 数据来源属性集
        /// </summary>
        [Browsable(true)]
        [Category("常规设置")]
        [DisplayName("栏目数据来源")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("优先于 '其他数据来源'")]
        [NotifyParentProperty(true)]
        public DataFrom DS
        {
            get
            {
                return _DS;
            }
        }

        /// <summary>
        /// 其他数据来源属性集
        /// </summary>
        [Browsable(true)]
        [Category("常规设置")]
        [DisplayName("其他数据来源")]
        [Description("此数据源不支持 '关联数据选项' 和 '嵌套设置' 两大属性选项")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public OtherData OS
        {
            get
            {
                return _OS;
            }
        }

        /// <summary>
        /// 无数据属性集
        /// </summary>
        [Category("常规设置")]
        [DisplayName("无数据显示")]
        [Description("设置无数据显示")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public NoData ND
        {
            get
            {
                return _ND;
            }
        }

        /// <summary>
        /// 数据字段拆分属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("拆分字段内容")]
        [Description("将字段内容拆分为多行")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public SplitField StF
        {
            get
            {
                return _SplitField;
            }
        }

        /// <summary>
        /// 结果数据合并属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("合并字段内容")]
        [Description("将多个字段内容合并为一个字段")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public MergeField MrF
        {
            get
            {
                return _mergeField;
            }
        }

        /// <summary>
        /// 数据过滤属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("数据过滤")]
        [Description("将当前的数据进行过滤,如果满足过滤条件的数据进行二次呈现处理")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public DataFilterWay DFW
        {
            get
            {
                return _DFilterWay;
            }
        }

        /// <summary>
        /// 分页属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("分页选项")]
        [Description("设置数据分页选项")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public SplitPage StP
        {
            get
            {
                return _StP;
            }
        }

        /// <summary>
        /// 列属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("生成行号")]
        [Description("设置生成行号选项")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public LineNumber LNo
        {
            get
            {
                return _LNo;
            }
        }

        /// <summary>
        /// 统计属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("结果统计选项")]
        [Description("设置结果统计选项")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public SummaryData SD
        {
            get
            {
                return _SD;
            }
        }

        /// <summary>
        /// 电商数据属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("关联数据汇总选项")]
        [Description("设置电商数据汇总选项,不支持其他数据源")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public BuissnessData BD
        {
            get
            {
                return _BD;
            }
        }

        /// <summary>
        /// 多站区分属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("多站选项")]
        [Description("设置多站选项")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public MultySite MS
        {
            get
            {
                return _MS;
            }
        }

        /// <summary>
        /// 更多按钮属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("更多按钮")]
        [Description("设置更多按钮,必须开启分页功能此功能才能正常使用")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public MoreButton MB
        {
            get
            {
                return _MB;
            }
        }

        /// <summary>
        /// 商品属性
        /// </summary>
        [Category("数据操作")]
        [DisplayName("商品选项")]
        [Description("设置商品选项")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public Proudct P
        {
            get
            {
                return _P;
            }
        }

        /// <summary>
        /// 行样式交替属性
        /// </summary>
        [Category("样式操作")]
        [DisplayName("样式交替")]
        [Description("设置行交替循环的样式,手动调用则引用列名\"__Style\"")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public StyleAlternate SlA
        {
            get
            {
                return _StyleAlternate;
            }
        }

        /// <summary>
        /// 焦点样式属性
        /// </summary>
        [Category("样式操作")]
        [DisplayName("焦点样式")]
        [Description("设置与URL参数FId相同行Id的焦点行样式")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public FocusStyle FcS
        {
            get
            {
                return _FocusStyle;
            }
        }

        /// <summary>
        /// 嵌套关系字段属性
        /// </summary>
        [Category("关联数据选项")]
        [DisplayName("嵌套栏目关联关系条件")]
        [Description("设置嵌套栏目关联关系,字段名区分大小写,分为:层次关系和平级关系,两种情况只能设置其中一种,和嵌套会员关联互斥")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public ReletionField RtF
        {
            get
            {
                return _ReletionField;
            }
        }

        /// <summary>
        /// 最近栏目ID
        /// </summary>
        [Category("关联数据选项")]
        [DisplayName("传入RId")]
        [Description("设置传入或默认的RId值,适用于在代码中使用")]
        [NotifyParentProperty(true)]
        public string RId
        {
            // Holds relation IDs. A URL "RId" value can set it in ReLoad, and a parent control
            // sets it in OnItemDataBound. AnEqualReletiong splits it on '|' into groups that must
            // match the relation groups one for one, for example "3,5|8" for two groups.
            get { return _RId; }
            set { _RId = value; }
        }

        /// <summary>
        /// 关联会员属性
        /// </summary>
        [Category("关联数据选项")]
        [DisplayName("关联登陆会员")]
        [Description("筛选与会员相关的数据")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public ReleUser RUser
        {
            get
            {
                return _ReleUser;
            }
        }

        /// <summary>
        /// 会员关联关系属性
        /// </summary>
        [Category("关联数据选项")]
        [DisplayName("嵌套会员关联关系条件")]
        [Description("设置嵌套会员关联关系,字段名区分大小写,和嵌套栏目关联互斥")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public RelationUser RtU
        {
            get
            {
                return _RtU;
            }
        }

        /// <summary>
        /// 显示层属性
        /// </summary>
        [Category("嵌套设置")]
        [DisplayName("显示层数")]
        [Description("设置数据显示层数,主要用在类别表数据承现,逐层嵌套显示类别,嵌套时需选择'第一层'")]
        [NotifyParentProperty(true)]
        public dLevel DisplayLevel
        {
            get
            {
                return _DisplayLevel;
            }
            set
            {
                _DisplayLevel = value;
            }
        }
        /// <summary>
        /// 上级ID
        /// </summary>
        [Category("嵌套设置")]
        [DisplayName("上级ID")]
        [Description("设置嵌套父子关系,父子数据的关系的说明,此属性不用设置,内部使用")]
        [NotifyParentProperty(true)]
        [ReadOnly(true)]
        [Browsable(true)]
        public string ParentID
        {
            get
            {
                // A parent CyteNex_Data sets this to the current row's ID while binding its items.
                // BindInDataTableName, AddOtherCondition, FilterLevel and OpenMoreButtonInLevel
                // all read it. When DisplayLevel is 第一层, AddOtherCondition and FilterLevel fill it
                // from DS.TypeId if it is still empty.
                return _ParentID;
            }
            set
            {
                _ParentID = value;
            }
        }

        /// <summary>
        /// URL的ID关键字-行ID
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启Id参数")]
        [Description("设置是否允许接收URL传入的Id(行ID)参数")]
        [NotifyParentProperty(true)]
        public bool ReceiveId
        {
            get
            {
                return _ReceiveId;
            }
            set
            {
                _ReceiveId = value;
            }
        }

        /// <summary>
        /// URL的TypeId关键字-类别ID
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启TypeId参数")]
        [Description("设置是否允许接收URL传入的TypeId(类别ID)参数")]
        [NotifyParentProperty(true)]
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

        /// <summary>
        /// URL的Cnd关键字-动态条件
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启条件参数")]
        [Description("设置是否允许接收URL传入的Cnd(动态条件)参数")]
        [NotifyParentProperty(true)]
        public bool ReceiveCondition
        {
            get
            {
                return _ReceiveCondition;
            }
            set
            {
                _ReceiveCondition = value;
            }
        }

        /// <summary>
        /// URL的FoucusId关键字-焦点ID
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启焦点行参数")]
        [Description("设置是否允许接收URL传入的FId(焦点样式应用行ID)参数,可以应用焦点行样式")]
        [NotifyParentProperty(true)]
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

        /// <summary>
        /// URL的PageSize关键字-分页页面行数
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启PageSize参数")]
        [Description("设置是否允许接收URL传入的PageSize(分页页面行数)参数,可以应用焦点行样式")]
        [NotifyParentProperty(true)]
        public bool ReceivePageSize
        {
            get
            {
                return _ReceivePageSize;
            }
            set
            {
                _ReceivePageSize = value;
            }
        }
        /// <summary>
        /// URL的分页页面索引号参数
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启当前页参数")]
        [Description("设置是否允许接收URL传入的由 分页选项设置的\"当前页参数名\"(当前分页页面索引号)参数")]
        [NotifyParentProperty(true)]
        public bool ReceivePageIndex
        {
            get
            {
                return _ReceivePageIndex;
            }
            set
            {
                _ReceivePageIndex = value;
            }
        }
        /// <summary>
        /// URL的动态条件参数-动态接收过滤条件
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启数据过滤参数")]
        [Description("设置是否允许接收URL传入的由 数据过滤选项设置的\"动态条件参数\"(动态接收过滤条件)参数")]
        [NotifyParentProperty(true)]
        public bool ReceiveFilter
        {
            get
            {
                return _ReceiveFilter;
            }
            set
            {
                _ReceiveFilter = value;
            }
        }
        /// <summary>
        /// URL的RId关键字-关联数据-关联Id
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启RId参数")]
        [Description("设置是否允许接收URL传入的由 关联数据的关联Id\u3000参数,可以定义多个Id值以\",\"分隔.如果为平级关系,RId参数的分组数量必须依次和关联关系数量对应以\"|\"分隔")]
        [NotifyParentProperty(true)]
        public bool ReceiveRId
        {
            get
            {
                return _ReceiveRId;
            }
            set
            {
                _ReceiveRId = value;
            }
        }

        /// <summary>
        /// URL的Order关键字-排序
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启Order参数")]
        [Description("设置是否允许接收URL传入的由 Order排序 参数")]
        [NotifyParentProperty(true)]
        public bool ReceiveOrder
        {
            get
            {
                return _ReceiveOrder;
            }
            set
            {
                _ReceiveOrder = value;
            }
        }

        /// <summary>
        /// URL的UId关键字-会员ID
        /// </summary>
        [Category("接收参数")]
        [DisplayName("是否开启UId参数")]
        [Description("设置是否允许接收URL传入的 会员ID 参数,此参数只针栏目数据源有效")]
        [NotifyParentProperty(true)]
        public bool ReceiveUserId
        {
            get
            {
                return _ReceiveUserId;
            }
            set
            {
                _ReceiveUserId = value;
            }
        }

        /// <summary>
        /// 自定义接收参数属性集
        /// </summary>
        [Category("接收参数")]
        [DisplayName("自定义接收参数名")]
        [Description("设置自定义接收参数名称")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Browsable(true)] 
        public CustomParas CParas
        {
            get
            {
                return _CParas;
            }
        }

        /// <summary>
        /// 控件关联的WEB控件发送过来的参数
        /// </summary>
        [Category("控件关联参数")]
        [DisplayName("关联接收参数名字")]
        [Description("需要接收不同参数的参数名，如：condition;ID;TypeId;等，前提：要将该参数开启为可接收参数,如有多个/单个参数，用\";\"分隔(英文状态下)")]
        [NotifyParentProperty(true)]
        public string ReceiveParameters
        {
            get
            {
                return _ReceiveParameters;
            }
            set
            {
                _ReceiveParameters = value;
            }
        }
        /// <summary>
        /// 控件关联的WEB控件发送过来的参数
        /// </summary>
        [Category("控件关联参数")]
        [DisplayName("关联接收参数字段")]
        [Description("需要接收不同参数的参数名，如：typeId1,typeId2;Id1,Id2;等，如有多个参数，同一接收参数中的字段用\",\"分隔(英文状态下)，不同接收参数中用\";\"分隔(英文状态下)")]
        [NotifyParentProperty(true)]
        public string ReceiveFields
        {
            get
            {
                return _ReceiveFields;
            }
            set
            {
                _ReceiveFields = value;
            }
        }

        /// <summary>
        /// 控件关联的WEB控件的参数的逻辑关系
        /// </summary>
        [Category("控件关联参数")]
        [DisplayName("接收参数的逻辑关系")]
        [Description("接收参数的逻辑关系，为全满足或者一个满足")]
        [NotifyParentProperty(true)]
        public ReceiveParameterRelation ReceiveParameterRelat
        {
            get
            {
                return _ReceiveParameterRelat;
            }
            set
            {
                _ReceiveParameterRelat = value;
            }
        }

        /// <summary>
        /// 当前控件使用的数据表，只读属性,不建议用户修改.内部使用-嵌套数据才会出现
        /// </summary>
        [Browsable(false)]
        [NotifyParentProperty(false)]
        public string DataTableName
        {
            // BindNaviData sets this to the table it resolved, and OnItemDataBound copies it into
            // nested children. A child that takes the BindInDataTableName path queries this
            // inherited table.
            get { return _DataTableName; }
            set { _DataTableName = value; }
        }

        /// <summary>
        /// 父级控件ID
        /// </summary>
        [NotifyParentProperty(false)]
        [Browsable(false)]
        public string ParentControlId
        {
            get { return _ParentControlId; }
            set { _ParentControlId = value; }
        }

        #endregion 自体属性

        #region 数据操作

        /// <summary>
        /// 绑定数据
        /// </summary>
        public void ReLoad()
        {
            #region 处理各种URL参数
            // A URL value replaces DS.Id only when the key is present. Validation runs whether the
            // value came from the URL or from markup. The pattern allows an optional minus sign,
            // digits, then digits and commas, so "12,15" and "-1" pass and "12a" fails. On failure
            // SysError is raised and ReLoad returns before anything is bound.
            if (ReceiveId)
            {//URL ID参数
                if (HttpContext.Current.Request[CParas.Id] != null)
                {
                    DS.Id = HttpContext.Current.Request[CParas.Id].ToString();
                }
                if (!string.IsNullOrEmpty(DS.Id) && !Regex.IsMatch(DS.Id, @"^-{0,1}\d+[,\d]*$"))
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
                OS.Id = DS.Id;
            }
            if (ReceiveCondition)
            {//URL cnd参数

                if (HttpContext.Current.Request[CParas.Cnd] != null)
                {
                    // The Cnd value is an index into DS.UrlCondition, not condition text. With
                    // three entries, "2" selects UrlCondition[2], while "3" or a non-number
                    // (converted to -1) raises the error and stops binding.
                    int strId = Shove._Convert.StrToInt(HttpContext.Current.Request[CParas.Cnd], -1);
                    if (strId < 0 || strId >= DS.UrlCondition.Length)
                    {
                        SitePublicFunction.SysError(new Exception("无效的参数"));
                        return;
                    }
                    DS.Condition = DS.UrlCondition[strId];
                }
                OS.Condition = DS.Condition;
            }
            if (ReceiveTypeId)
            {//URL TypeId
                if (HttpContext.Current.Request[CParas.TypeId] != null)
                {
                    DS.TypeId = HttpContext.Current.Request[CParas.TypeId].ToString();
                }
                if (!string.IsNullOrEmpty(DS.TypeId) && !Regex.IsMatch(DS.TypeId, @"^-{0,1}\d+[,\d]*$"))
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
                OS.TypeId = DS.TypeId;
            }

            if (ReceiveRId)
            {//URL RId
                // RId is read from the fixed key "RId" rather than from a CParas name. The value
                // is kept in the RId property for AnEqualReletiong.
                if (HttpContext.Current.Request["RId"] != null)
                {
                    RId = HttpContext.Current.Request["RId"].ToString();
                }
                if (!string.IsNullOrEmpty(RId) && !Regex.IsMatch(RId, @"^-{0,1}\d+[,\d]*$"))
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (ReceiveFId)
            {//URL foucsid参数
                if (HttpContext.Current.Request[CParas.FId] != null)
                {
                    FcS.FoucsId = HttpContext.Current.Request[CParas.FId].ToString();
                }
                // The focus ID may be numeric like the other IDs, or it may end with one character
                // from the class [n,t,c] followed by three colon-separated numbers, for example
                // "t3:4:5". The second pattern has no start anchor, so only the end of the value
                // has to match.
                if (!string.IsNullOrEmpty(FcS.FoucsId) && !Regex.IsMatch(FcS.FoucsId, @"^-{0,1}\d+[,\d]*$") && !Regex.IsMatch(FcS.FoucsId, @"[n,t,c]{1}\d+:\d+:\d+$"))
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (ReceiveOrder)
            {//URL Orders
                if (HttpContext.Current.Request["Order"] != null)
                {
                    // Ordering from the URL goes through the SQL filter first. It then has to
                    // match a comma list of optionally bracketed column names, each with an
                    // optional asc or desc, such as "[Order] desc, DateTime". Only a URL-supplied
                    // value is checked; a value from markup is copied as is.
                    DS.Orders = Shove._Web.Utility.FilteSqlInfusion(HttpContext.Current.Request["Order"]);
                    if (!string.IsNullOrEmpty(DS.Orders) && !Regex.IsMatch(DS.Orders, @"^\s*\[?\w+\]?(\s+(asc|desc))?\s*(,\s*\[?\w+\]?(\s+(asc|desc))?\s*)*$", RegexOptions.IgnoreCase))
                    {
                        SitePublicFunction.SysError(new Exception("无效的参数"));
                        return;
                    }
                }
                OS.Orders = DS.Orders;
            }
            #endregion 处理各种URL参数

            // A navigate ID, or a table type of 栏目数据, sends the control to navigate-table binding.
            // Otherwise only OS.DataFrom 无 is handled here, and other DataFrom values leave the
            // control unbound by this method.
            if (!string.IsNullOrEmpty(DS.NavigateId) || DS.TableType == Enums.TableType.栏目数据)
            {//栏目类型
                BindNaviData();
            }
            else
            {
                switch (OS.DataFrom)
                {
                    case DataName.无:
                        // A nested child whose parent supplied ParentID, or a control showing only
                        // the first level, binds from the DataTableName it was given. Any other
                        // control binds whatever DataSource page code set, at most once.
                        if (!string.IsNullOrEmpty(ParentID) || DisplayLevel == dLevel.第一层)
                        {//配合更多按钮的设计
                            BindInDataTableName();
                        }
                        else
                        {
                            if (!this._IsBindData)
                            {
                                this.DataBind();// 其他数据类型类型
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #region 绑定栏目数据
        private void BindNaviData()
        {
            if (DS.TableType != Enums.TableType.栏目数据 && string.IsNullOrEmpty(DS.NavigateId)) return;
            // Empty entries are dropped, so "3,,5" yields two navigate IDs.
            string[] navigates = DS.NavigateId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string Condition = string.Empty;
            // Only the first navigate ID is used to create the Navigate object, and its tables
            // serve every listed ID. int.Parse throws on a non-numeric first entry.
            int bindNaviId = navigates.Length > 0 ? int.Parse(navigates[0]) : -1;
            Navigate naviColl = Navigate.Create(bindNaviId);
            // For data that does not belong to the current device, the method returns before
            // DataBind, so the control renders with no items.
            if (!naviColl.IsCurrentDeviceData) return;
            //构建数据源
            #region 构建数据源、过滤条件
            if (DS.TableType == Enums.TableType.内容数据)
            {//内容类型
                // The cast to DataNavigate throws InvalidCastException if the navigate is of
                // another kind. The content and type table names both come from that object.
                _DataTableName = ((DataNavigate)naviColl).ContentTable;
            }
            else if (DS.TableType == Enums.TableType.类别数据)
            {//类别类型
                _DataTableName = ((DataNavigate)naviColl).TypeTable;
            }
            else if (DS.TableType == Enums.TableType.栏目数据)
            {//栏目类型
                _DataTableName = "T_Navigates";
            }

            //判断绑定数据的参数是否满足
            if (string.IsNullOrEmpty(_DataTableName))
            {
                // ReportError writes a red message straight into the response. The method then
                // returns without binding.
                ReportError("无效的栏目,请设置正确的栏目");
                return;
            }

            //重定义orders条件
            DS.Orders = ReBuildOrder(DS.Orders);

            if (!string.IsNullOrEmpty(DS.Condition))
            {
                // The "M_" text is removed wherever it appears, not only as a prefix. Any "and
                // isShow = 1" fragment or bare isShow is also removed, because AddOtherCondition
                // adds IsShow itself. For example, "M_Price>5 and isShow=1" becomes "Price>5 ".
                DS.Condition = DS.Condition.Replace("M_", "");
                DS.Condition = Regex.Replace(DS.Condition, @"(and\s+){0,1}\[{0,1}isShow\]{0,1}(\s*=\s*1){0,1}", string.Empty, RegexOptions.IgnoreCase);
            }

            //构造条件The condition
            string TermCondition = string.Empty;

            //判断是否从类别绑定数据
            if (DS.TableType == Enums.TableType.栏目数据)
            {
                // For the navigate table, the navigate filter is built as an in-list and later
                // rewritten from [NavigateId] to [Id]. For example, "3,5" gives "[Id] in (3,5)".
                TermCondition = navigates.Length > 0 ? "[NavigateId] in (" + string.Join(",", navigates) + ")" : string.Empty;
            }
            else
            {
                // One navigate gives "[NavigateId]=3" and several give "[NavigateId] in (3,5)".
                // This term scopes type lookups and subqueries to the chosen navigates.
                TermCondition = navigates.Length > 1 ? "[NavigateId] in (" + string.Join(",", navigates) + ")" : "[NavigateId]=" + navigates[0];
            }



            //过滤查询数据
            if (!string.IsNullOrEmpty(DS.Id))
            {
                // An explicit Id takes priority over TypeId and navigate filtering: "5,7" becomes
                // "[Id] in (5,7)". In this branch neither TermCondition nor DS.Condition is added,
                // so only AddOtherCondition extends it.
                Condition = DS.Id.Contains(",") ? "[Id] in (" + DS.Id + ")" : "[Id]=" + DS.Id;
            }
            else if (!string.IsNullOrEmpty(DS.TypeId))
            {//绑定TypeId
                if (DS.TableType == Enums.TableType.内容数据)
                {
                    string typeids = string.Empty;
                    //重新获取类别ID准备绑定,包括子类别
                    if (!string.IsNullOrEmpty(((DataNavigate)naviColl).TypeTable))
                    {
                        // A TypeId of "-1" selects every type of the navigate through a subquery
                        // on its type table, without walking the type tree in code.
                        if (DS.TypeId == "-1")
                        {
                            Condition += "[TypeId] in (select [Id] from " + ((DataNavigate)naviColl).TypeTable + " where " + TermCondition + ")";
                        }
                        else
                        {
                            string[] typeId = DS.TypeId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Matching types are looked up within the navigate, and each one is
                            // added together with all of its descendants. For example, TypeId "4"
                            // with children 8 and 9 gives "4,8,9", and then "[TypeId] in (4,8,9)".
                            List<IDataType> childrens = naviColl.TypeCollection.ChildrensByObject(
                                TermCondition + " and " + (typeId.Length == 1 ? "Id=" + typeId[0] : "Id in (" + string.Join(",", typeId) + ")")
                                , string.Empty, 0, 0);
                            StringBuilder typeIdList = new StringBuilder();
                            foreach (IDataType type in childrens)
                            {
                                typeIdList.Append(",").Append(type.ID);
                                type.ChildrensWithSub(string.Empty).ForEach(item =>
                                {
                                    typeIdList.Append(",").Append(item.ID);
                                });
                            }
                            typeids = typeIdList.ToString().TrimStart(','); //去除开头的逗号
                            if (string.IsNullOrEmpty(typeids))
                            {
                                // When no type matched, "1>2" is a condition that is never true.
                                // The query then returns no rows instead of every row.
                                Condition = "1>2";
                            }
                            else
                            {
                                Condition += typeids.ToString().Contains(",") ? "[TypeId] in (" + typeids.ToString() + ")" : "[TypeId]=" + typeids.ToString();
                            }
                        }
                    }
                }
                else if (DS.TableType == Enums.TableType.类别数据)
                {

                    string typeids = string.Empty;
                    // Split(',') always returns at least one element, so the Id filter is always
                    // appended to TermCondition. Unlike the content branch, only each type's
                    // descendants are collected, not the type itself.
                    string[] typeId = DS.TypeId.Split(',');
                    List<IDataType> childrens = naviColl.TypeCollection.ChildrensByObject(TermCondition + (typeId.Length == 0 ? string.Empty : " and Id in (" + string.Join(",", typeId) + ")"),
                        string.Empty, 0, 0);
                    StringBuilder typeIdList = new StringBuilder();
                    foreach (IDataType type in childrens)
                    {
                        type.ChildrensWithSub(string.Empty).ForEach(item =>
                        {
                            typeIdList.Append(",").Append(item.ID);
                        });
                    }
                    // For the type table, TypeId "4" with children 8 and 9 gives "[Id] in (8,9)",
                    // which lists the subtypes of 4. A type with no children gives "1>2".
                    typeids = typeIdList.ToString().TrimStart(','); //去除开头的逗号
                    if (string.IsNullOrEmpty(typeids))
                    {
                        Condition = "1>2";
                    }
                    else if (string.IsNullOrEmpty(Condition))
                    {
                        Condition += typeids.ToString().Contains(",") ? "[Id] in (" + typeids.ToString() + ")" : "[Id]=" + typeids.ToString();
                    }
                    else
                    {
                        Condition += typeids.ToString().Contains(",") ? " and [Id] in (" + typeids.ToString() + ")" : " and [Id]=" + typeids.ToString();
                    }
                }
                else if (DS.TableType == Enums.TableType.栏目数据)
                {
                    Condition = TermCondition.Replace("[NavigateId]", "[Id]");
                }
                if (!string.IsNullOrEmpty(DS.Condition))
                {
                    // The markup condition is joined with a plain " and ", so an "or" inside
                    // DS.Condition binds by normal SQL precedence.
                    Condition += " and " + DS.Condition;
                }
            }
            else
            {//绑定栏目
                if (DS.TableType == Enums.TableType.内容数据)
                {
                    // With neither Id nor TypeId set, content rows are limited to the types of the
                    // chosen navigates through a subquery on the type table.
                    Condition = " TypeId in (select Id from " + ((DataNavigate)naviColl).TypeTable + " where " + TermCondition + " ) ";
                }
                else if (DS.TableType == Enums.TableType.类别数据)
                {
                    Condition = TermCondition;
                }
                else if (DS.TableType == Enums.TableType.栏目数据)
                {
                    Condition = TermCondition.Replace("[NavigateId]", "[Id]");
                }
                if (!string.IsNullOrEmpty(DS.Condition))
                {
                    Condition += " and " + DS.Condition;
                }
            }
            //需登陆会员才能读的信息
            if (RUser.Open && !string.IsNullOrEmpty(RUser.ReleField))
            {
                // For a logged-in user with ID 7 and ReleField Owner, this adds "(Owner='7' or
                // Owner like '%,7,%')". That matches a single owner, or a comma-wrapped list that
                // contains 7. When nobody is logged in, no user filter is added.
                SolteVex.Site.Service.User userCurrent = SolteVex.Site.Service.User.Current();
                if (userCurrent != null)
                {
                    Condition += string.IsNullOrEmpty(Condition)
                            ? "(" + RUser.ReleField + "='" + userCurrent.ID + "' or " + RUser.ReleField + " like '%," + userCurrent.ID + ",%')"
                            : " and (" + RUser.ReleField + "='" + userCurrent.ID + "' or " + RUser.ReleField + " like '%," + userCurrent.ID + ",%')";
                }
            }

            // AddOtherCondition always appends IsShow, and it adds the UId, level and multi-site
            // filters when they are enabled. When multi-site is on but its field name is missing,
            // it returns an empty condition.
            Condition = AddOtherCondition(Condition);
            #endregion 构建数据源

            #region 绑定数据
            // Without LevelField or EqualField, the rows come straight from the built condition.
            // With either one set, the condition comes from the relation builder.
            if (string.IsNullOrEmpty(RtF.LevelField) && string.IsNullOrEmpty(RtF.EqualField))
            {
                //绑定内容数据
                int beginIndex = 0;
                int pageSize = 0;
                // A beginIndex and pageSize of 0 tell ChildrensByObject to return every matching
                // row. In that case the row count is taken from the fetched list below.
                if (!SplitePage(_DataTableName, Condition, out beginIndex, out pageSize))
                {
                    return;
                }
                string ordersFromDb = string.Empty;
                if (DS.TableType == Enums.TableType.内容数据 && string.IsNullOrEmpty(DS.Orders))
                {
                    // Content tables with no configured ordering are sorted by [Order], then
                    // newest [DateTime] first.
                    ordersFromDb = "[Order],[DateTime] desc";
                }
                else
                {
                    ordersFromDb = DS.Orders;
                }
                List<IService> _datas = DataCollectionFactory.CreateByTable(_DataTableName).CreateGeneral().ChildrensByObject(Condition, ordersFromDb, beginIndex, pageSize);
                if (beginIndex == 0 && pageSize == 0) _RowsCount = _datas.Count;
                DataSource = _datas;
                

                if (beginIndex == 0 && pageSize == 0) _RowsCount = _datas.Count;
                // OptionData receives the table and condition so that an all-pages sum in Summary
                // can query beyond the current page.
                DataSource = OptionData(_datas, false, false, _DataTableName, Condition);
            }
            else
            {//绑定有关联关系的数据
                string joinCondition = string.Empty;
                if (!string.IsNullOrEmpty(RtF.EqualField))
                {
                    // The equal-field relation builder receives the first navigate ID, the
                    // resolved table, RId and the condition built so far. It returns either a
                    // where condition, a full select statement, or empty.
                    joinCondition = AnEqualReletiong(RtF.EqualField, Shove._Convert.StrToInt(navigates[0], -1), _DataTableName, RId, Condition, DS.Orders);
                }
                else if (!string.IsNullOrEmpty(RtF.LevelField) && navigates.Length > 1)
                {
                    ReportError("关联数据不支持多个栏目,请重新设置数据源的栏目ID");
                    return;
                }
                // With no relation condition, the control is left unbound and DataBind is not
                // called.
                if (string.IsNullOrEmpty(joinCondition))
                {
                    return;
                }
                joinCondition = SitePublicFunction.ConvertSqlForDbs(joinCondition);
                int beginIndex = 0;
                int pageSize = 0;
                if (!SplitePage(_DataTableName, joinCondition, out beginIndex, out pageSize))
                {
                    return;
                }
                List<IService> data = DataCollectionFactory.CreateByTable(_DataTableName).CreateGeneral().ChildrensByObject(joinCondition, DS.Orders, beginIndex, pageSize);
                if (beginIndex == 0 && pageSize == 0) _RowsCount = data.Count;
                // The relation text is wrapped as a derived table "( … ) as x" and passed with an
                // empty condition, so Summary queries that wrapped text.
                DataSource = OptionData(data, false, false, "(" + joinCondition + ") as x", string.Empty);
            }
            #endregion 绑定数据
            // DataBind also raises _IsBindData, which ReLoad checks on its non-navigate path.
            DataBind();//绑定数据
        }
        #endregion 绑定栏目数据

        #region 绑定表数据
        private void BindInDataTableName()
        {
            // The condition selects children of the parent row whose ID the enclosing control
            // passed in ParentID. DS.Condition, IsShow and multi-site filters are not applied on
            // this path.
            string Condition = string.Empty;
            //重定义orders条件
            DS.Orders = ReBuildOrder(DS.Orders);
            int beginIndex = 0;
            int pageSize = 0;
            if (DisplayLevel == dLevel.所有层)
            {
                // With ParentID 12, descendants at any depth match "ParentIDList like '%,12,%'".
                // That relies on the column holding comma-wrapped ancestor IDs.
                Condition = "ParentIDList like '%," + ParentID + ",%'";
            }
            else
            {
                // Only direct children match "ParentId=12".
                Condition = "ParentId=" + ParentID;
            }
            if (!SplitePage(_DataTableName, Condition, out beginIndex, out pageSize))
            {
                return;
            }
            List<IService> dtSource = DataCollectionFactory.CreateByTable(_DataTableName).CreateGeneral().ChildrensByObject(Condition, DS.Orders, beginIndex, pageSize);
            DataSource = OptionData(dtSource, false, false, _DataTableName, Condition);
            DataBind();//绑定数据
        }
        #endregion 绑定表数据

        #region 重新生成排序条件
        /// <summary>
        /// 重新生成排序条件
        /// </summary>
        /// <param name="orders"></param>
        /// <returns></returns>
        private string ReBuildOrder(string orders)
        {
            // Bare column names are wrapped in brackets. For example, "Price desc, Name" becomes
            // "[Price] desc,[Name]". An entry that already contains '[' is only trimmed, and for
            // an entry with extra words only the first two tokens are kept.
            if (string.IsNullOrEmpty(orders))
            {
                return string.Empty;
            }
            string[] orderArray = orders.Split(new char[] { ',' });
            orders = string.Empty;
            foreach (string order in orderArray)
            {
                string tempOrder = order.Trim();
                if (tempOrder.Contains(" "))
                {
                    if (!order.Contains("["))
                    {
                        string[] orderParts = tempOrder.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        tempOrder = "[" + orderParts[0] + "] " + orderParts[1];
                    }
                }
                else
                {
                    if (!order.Contains("["))
                    {
                        tempOrder = "[" + tempOrder + "]";
                    }
                }
                orders += string.IsNullOrEmpty(orders) ? tempOrder : "," + tempOrder;
            }
            return orders;
        }
        #endregion 重新生成排序条件

        #region 绑定数据统一处理接口方法
        /// <summary>
        /// 绑定数据统一处理接口方法
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="isInDataSource">数据源是否在其他数据源,true是</param>
        /// <param name="autoSplitPage">自动对数据进行分页,如果是内嵌数据请使用外部分页模式,设置成false</param>
        /// <param name="tableName">表名,内部使用</param>
        /// <param name="condition">where条件,内部使用</param>
        /// <returns></returns>
        private List<IService> OptionData(List<IService> dt, bool isInDataSource, bool autoSplitPage, string tableName, string condition)
        {
            // The order of steps matters. Splitting runs first, so paging counts the split rows.
            // Styles, line numbers and focus are applied to the rows that remain after paging.
            // Summary and the more button run last, after the other steps have set _RowsCount. A
            // null or empty list is returned untouched.
            if (dt == null || dt.Count == 0) return dt;

            #region 处理字符拆分
            //字符拆分
            SplitFields(ref dt);
            #endregion 字符拆分

            #region 处理层次过滤及自动分页
            // With isInDataSource false, in-memory paging runs only when a split field is
            // configured. In that case SplitFields has produced a new list whose length no longer
            // matches the rows the database paged.
            if (isInDataSource)
            {//数据源在其他数据源
                //过滤层次
                FilterLevel(dt);
                //统计结果
                if (SD.SummaryPage == SummaryPage.所有页)
                {
                    Summary(dt);
                }
            }
            else
            {
                //分页检查
                if (!string.IsNullOrEmpty(StF.FiledName)) { SplitePage(dt); }
            }
            #endregion 处理层次过滤及自动分页

            #region 处理行数据样式
            //自动设置行的不同样式
            AlternationStyle(dt);
            #endregion 处理行数据样式

            #region 生成行号
            //生成行号
            BuildLineNo(dt);
            #endregion 生成行号

            #region 处理焦点行样式
            //处理焦点行样式
            FocusLineStyle(dt);
            #endregion 处理焦点行样式

            #region 获取商品销售量
            //商品销售量
            GetBuinessSummary(dt);
            #endregion 获取商品销售量

            #region 结果统计
            if (isInDataSource)
            {
                //结果数据统计
                if (SD.SummaryPage == SummaryPage.当前页)
                {
                    Summary(dt);
                }
            }
            else
            {
                // Passing the table and condition lets an all-pages sum re-query every matching
                // row. A current-page sum uses the list instead.
                Summary(dt, tableName, condition);
            }
            #endregion 结果统计

            #region 更多按钮
            ShowMoreButton(dt);
            #endregion 更多按钮

            return dt;
        }
        #endregion 绑定数据统一处理接口方法

        #region 检查数据对象是否有为显示的设置
        private void CheckError()
        {
            // When only the first level is shown, the table must have a ParentId column, because
            // the level filter in AddOtherCondition compares against it.
            if (DisplayLevel == dLevel.第一层)
            {
                if (!TableFactory.Create(_DataTableName).ExistColumn("ParentId"))
                {
                    ReportError("当前数据源不支持属性 '显示层数'");
                }
            }
        }
        #endregion 过滤数据的层次

        #region 父子数据设置
        /// <summary>
        /// 过滤数据的层次
        /// </summary>
        /// <param name="dt"></param>
        private void FilterLevel(List<IService> dt)
        {
            // Only DisplayLevel 第一层 triggers filtering here. The ParentId check looks at the first
            // row only and assumes every row has the same properties.
            if (DisplayLevel == dLevel.所有层 || dt.Count == 0) return;
            if (!dt[0].ExistProperty("ParentId"))
            {
                ReportError("错误:绑定数据源不存在ParentId(父级)列,不支持嵌套数据的只显示第一层数据");
                return;
            }
            if (string.IsNullOrEmpty(ParentID) && !string.IsNullOrEmpty(DS.TypeId))
            {
                ParentID = DS.TypeId;
            }
            // Rows whose Hierarchy is greater than 1 are removed, which leaves only top-level
            // rows.
            dt.RemoveAll(new Predicate<IService>(delegate(IService item)
            {
                return item.GetPropertyToInteger("Hierarchy") > 1;
            }));
        }

        #endregion 父子数据设置

        #region 附加其他条件
        /// <summary>
        /// 附加会员、层次、显示及多站条件
        /// </summary>
        /// <param name="condition">原条件</param>
        /// <returns>附加后的条件</returns>
        private string AddOtherCondition(string condition)
        {
            // The URL member filter applies only to content tables. A non-numeric UId converts to
            // -1 and still adds "UserId=-1", which matches no ordinary member.
            if (DS.TableType == Enums.TableType.内容数据 && ReceiveUserId && HttpContext.Current.Request[CParas.UId] != null)
            {//URL UId参数
                long userId = Shove._Convert.StrToLong(HttpContext.Current.Request[CParas.UId], -1);
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + userId : " and UserId=" + userId;
            }
            // For the first level, ParentID falls back to DS.TypeId. An empty or "-1" parent adds
            // " and ParentId=-1", any other parent adds its own ID. Both are added only when a
            // condition already exists.
            if (DisplayLevel == dLevel.第一层)
            {
                if (string.IsNullOrEmpty(ParentID) && !string.IsNullOrEmpty(DS.TypeId))
                {
                    ParentID = DS.TypeId;
                }
                if (string.IsNullOrEmpty(ParentID) || ParentID == "-1")
                {
                    condition += string.IsNullOrEmpty(condition) ? string.Empty : " and ParentId=-1";
                }
                else
                {
                    condition += string.IsNullOrEmpty(condition) ? string.Empty : " and ParentId=" + ParentID;
                }
            }
            // IsShow is appended as a bare column, so rows pass only when it evaluates as true.
            condition += string.IsNullOrEmpty(condition) ? "IsShow" : " and IsShow";
            if (MS.OpenMultySite)
            {//多站区分
                if (string.IsNullOrEmpty(MS.RelCityField))
                {
                    ReportError("请设置多站区分的字段名");
                    return string.Empty;
                }
                // The site value is filtered before use. Multi-select fields match "[City] like
                // '%,5,%'" and single fields match "[City] =5". An empty site value adds no site
                // filter.
                string siteValue = Shove._Web.Utility.FilteSqlInfusion(SitePublicValue.MultySiteValue);
                if (!string.IsNullOrEmpty(siteValue))
                {
                    if (MS.IsMultySelect)
                    {
                        condition += string.IsNullOrEmpty(condition) ? "[" + MS.RelCityField + "] like '%," + siteValue + ",%'" : " and [" + MS.RelCityField + "] like '%," + siteValue + ",%'";
                    }
                    else
                    {
                        condition += string.IsNullOrEmpty(condition) ? "[" + MS.RelCityField + "] =" + siteValue : " and [" + MS.RelCityField + "] =" + siteValue;
                    }
                }
            }
            return condition;
        }
        #endregion 附加其他条件

        #region 配合数据表的条件分页特性
        /// <summary>
        /// 配合数据表的条件分页特性
        /// </summary>
        /// <param name="tableName">要绑定的数据表名 内部使用</param>
        /// <param name="condition">条件 内部使用</param>
        /// <param name="beginIndex">开始索引 内部使用</param>
        /// <param name="pageSize">每页行数 内部使用</param>
        public bool SplitePage(string tableName, string condition, out int beginIndex, out int pageSize)
        {
            beginIndex = 0;
            pageSize = 0;
            // The count query is skipped only when there is no paging and no descending line
            // numbering. Descending numbers start from the total, so the count is needed even
            // without paging.
            if (!StP.SplitePage && (!LNo.EnabledLineNo || LNo.NoOrder != LineOrders.从大到小))
            {
                return true;
            }
            // The count runs against _DataTableName with the given condition and replaces
            // _RowsCount.
            _RowsCount = DataCollectionFactory.CreateByTable(_DataTableName).CreateGeneral().Count(condition);
            if (!StP.SplitePage) { return true; }
            if (ReceivePageSize && HttpContext.Current.Request["PageSize"] != null)
            {//如果接收URL的页面条数改变分页条件
                // A URL PageSize or page index replaces the configured value. A value that cannot
                // be parsed falls back to the current setting.
                StP.PageSize = Shove._Convert.StrToInt(HttpContext.Current.Request["PageSize"].ToString(), StP.PageSize);
            }
            if (ReceivePageIndex && HttpContext.Current.Request[StP.PiParaName] != null)
            {//如果开启了分页索引号关键字
                StP.PageIndex = Shove._Convert.StrToInt(HttpContext.Current.Request[StP.PiParaName].ToString(), StP.PageIndex);
            }


            //总页数
            int pageCount = 0;
            if (_RowsCount > 0 && StP.PageSize > 0)
            {
                // The page count is rounded up: 23 rows at 10 per page give 3 pages. It stays 0
                // when there are no rows or the page size is not positive.
                pageCount = _RowsCount % StP.PageSize == 0 ? _RowsCount / StP.PageSize : _RowsCount / StP.PageSize + 1;
            }
            pageSize = StP.PageSize;
            // The index is clamped and an offset computed only when rows exceed one page. For
            // example, 23 rows, size 10 and a requested page 5 become page 3 with beginIndex 20.
            // Otherwise beginIndex stays 0 and pageSize still limits the fetch.
            if (_RowsCount > pageSize)
            {
                if (StP.PageIndex > pageCount)
                {//保障当前页面索引值为最后一页 
                    StP.PageIndex = pageCount;
                }
                if (StP.PageIndex <= 0)
                {//保障当前页面索引值最小为
                    StP.PageIndex = 1;
                }
                beginIndex = (StP.PageIndex - 1) * StP.PageSize;
            }

            if (string.IsNullOrEmpty(StP.PagingerId))
            {
                return true;
            }
            string[] clientIds = StP.PagingerId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string clientId in clientIds)
            {
                // PagingerId may list several pager IDs separated by commas. Each one that
                // resolves to a CyteNex_Paging on the page gets the same totals, and IDs that do
                // not resolve are skipped.
                CyteNex_Paging paging = this.Page.FindControl(clientId) as CyteNex_Paging;
                if (paging != null)
                {
                    if (_RowsCount == 0)
                    {
                        // A pager receives -1 rather than 0 when no rows matched.
                        paging.RowCount = -1;
                    }
                    else
                    {
                        paging.RowCount = _RowsCount;
                    }
                    paging.PageSize = pageSize;
                    paging.PiParaName = StP.PiParaName;
                    paging.PageIndex = StP.PageIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// 在DataSet中设置分页
        /// </summary>
        /// <param name="dt">数据源</param>
        /// <returns></returns>
        private void SplitePage(List<IService> dt)
        {
            if (dt == null || dt.Count == 0) return;
            if (!StP.SplitePage) return;
            if (ReceivePageSize && HttpContext.Current.Request["PageSize"] != null)
            {//如果接收URL的页面条数改变分页条件
                // Unlike database paging, a non-positive or unparsable URL page size here raises
                // the error and leaves the list unpaged.
                StP.PageSize = Shove._Convert.StrToInt(HttpContext.Current.Request["PageSize"], -1);
                if (StP.PageSize <= 0)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }

            }
            if (ReceivePageIndex && HttpContext.Current.Request[StP.PiParaName] != null)
            {//如果开启了分页索引号关键字
                StP.PageIndex = Shove._Convert.StrToInt(HttpContext.Current.Request[StP.PiParaName].ToString(), StP.PageIndex);
            }
            int pageCount = 0;

            //总页数
            if (dt.Count > 0)
            {
                // _RowsCount becomes the length of the split list, so totals and line numbers
                // count split rows.
                _RowsCount = dt.Count;
                pageCount = _RowsCount % StP.PageSize == 0 ? _RowsCount / StP.PageSize : _RowsCount / StP.PageSize + 1;
            }
            else
            {
                _RowsCount = 0;
            }

            if (_RowsCount > StP.PageSize)
            {
                if (StP.PageIndex > pageCount)
                {//保障当前页面索引值为最后一页
                    StP.PageIndex = pageCount;
                }
                if (StP.PageIndex <= 0)
                {//保障当前页面索引值最小为1
                    StP.PageIndex = 1;
                }
                // Rows outside the page window are removed from the list itself. With 25 rows,
                // size 10 and page 3, rows 20 to 24 stay. The loop walks a copied array, so
                // removing items from dt does not disturb the enumeration.
                int beginPoint = (StP.PageIndex - 1) * StP.PageSize;
                int i = 0;
                IService[] data = new IService[dt.Count];
                dt.CopyTo(data);
                foreach (IService service in data)
                {
                    if (i < beginPoint || i >= beginPoint + StP.PageSize)
                    {
                        dt.Remove(service);
                    }
                    i++;
                }
            }
            if (string.IsNullOrEmpty(StP.PagingerId))
            {
                return;
            }
            string[] clientIds = StP.PagingerId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string clientId in clientIds)
            {
                CyteNex_Paging paging = this.Page.FindControl(clientId) as CyteNex_Paging;
                if (paging != null)
                {
                    if (_RowsCount == 0)
                    {
                        paging.RowCount = -1;
                    }
                    else
                    {
                        paging.RowCount = _RowsCount;
                    }
                    paging.PageSize = StP.PageSize;
                    paging.PiParaName = StP.PiParaName;
                    paging.PageIndex = StP.PageIndex;
                }
            }
        }

        #endregion 配合数据表的条件分页特性

        #region 拆分字段内容为多行
        /// <summary>
        /// 拆分字段内容为多行
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private void SplitFields(ref List<IService> dt)
        {
            // The split result replaces the caller's list through ref. Each new row is a Common
            // object that carries only the split field, so other columns of the source rows are
            // not kept.
            if (dt == null || string.IsNullOrEmpty(StF.FiledName)) { return; }

            List<IService> newDt = new List<IService>();

            foreach (IService item in dt)
            {
                //原数据必添加
                if (StF.LineStatus != lineStatus.删除)
                {
                    // Unless the line status is 删除, each source value is kept as its own row ahead
                    // of its pieces. With split char '|', "a|b" gives "a|b", "a", "b"; with 删除 it
                    // gives only "a", "b".
                    Common common = new Common();
                    common.SetProperty(StF.FiledName, item.GetPropertyToString(StF.FiledName));
                    newDt.Add(common);
                }

                //开始拆分
                string[] var = item.GetPropertyToString(StF.FiledName).Split(new char[] { StF.SplitChar }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string childItem in var)
                {
                    Common common = new Common();
                    common.SetProperty(StF.FiledName, childItem);
                    newDt.Add(common);
                }
            }
            dt = newDt;
        }

        #endregion 拆分字段内容为多行

        #region 开启根据条件筛选数据
        /// <summary>
        /// 开启根据条件筛选数据
        /// </summary>
        /// <param name="reletions">条件数据关系</param>
        /// <param name="bindNId">栏目ID,数据源源头栏目ID 内部使用</param>
        /// <param name="bindTable">数据表,数据源源头表名 内部使用</param>
        /// <param name="inIds">ids的组数应该符合栏目的组数</param>
        /// <param name="dsCondition">数据源条件 内部使用</param>
        /// <param name="orderby">orderby条件 内部使用</param>
        /// <returns>返回连接条件</returns>
        private string AnEqualReletiong(string reletions, int bindNId, string bindTable, string inIds, string dsCondition, string orderby)
        {
            //拼接where条件
            if (string.IsNullOrEmpty(reletions) || string.IsNullOrEmpty(inIds))
            {
                return string.Empty;
            }
            // The relation text and RId are split into '|' groups that must match one for one.
            // Each relation group is an '&' list of "navigateId.c|t.Field" entries. Conditions
            // inside a group are joined with and, the groups with or, and the result is then
            // and-ed with dsCondition.
            string[] reletionGroups = reletions.Split(new char[] { '|' });
            string[] inIdsGroup = inIds.Split(new char[] { '|' });
            if (reletionGroups.Length != inIdsGroup.Length)
            {
                ReportError("平级关联字段关系数量和传入RId参数组数不区配");
                return string.Empty;
            }
            string reletionWhere = string.Empty;
            string szDataProvider = string.Empty;
            string uploadPath = string.Empty;
            string strRs = string.Empty;
            long navigateId = -1;
            int DataTableId = -1;

            // The provider name chosen here selects the concatenation syntax and the row-limit
            // form used in the SQL built below.
            szDataProvider = SitePublicFunction.GetDataProvider(out uploadPath);
            for (int i = 0; i < reletionGroups.Length; i++)
            {
                string tempReletionWhere = string.Empty;//临时关系
                string[] relations = reletionGroups[i].Split(new char[] { '&' });//以各种栏目或表为单位的分组符
                foreach (string relation in relations)
                {//对每种栏目或表的值的分组
                    // The entry must have at least three dot-separated parts: navigate ID, "c" for
                    // the content table or "t" for the type table, and a field name. Fewer parts
                    // throw IndexOutOfRangeException.
                    string[] value = relation.Split(new char[] { '.' });//每种栏目或表的 类型('c','t','','栏目表id')| 关联类型(Type,List) | 关联字段名
                    string backname = string.Empty;
                    navigateId = Shove._Convert.StrToInt(value[0], -1);//栏目ID
                    Navigate navi = Navigate.Create(navigateId);//创建栏目对象
                    if (value[1].ToLower() == "c")
                    {//内容表
                        backname = ((DataNavigate)navi).ContentTable;//栏目的内容表
                        DataTableId = ((DataNavigate)navi).ContentTableId;//栏目的内容表ID
                    }
                    else if (value[1].ToLower() == "t")
                    {//类别表
                        backname = ((DataNavigate)navi).TypeTable;//栏目的类别表
                        DataTableId = ((DataNavigate)navi).TypeTableId;//栏目的类别表ID
                    }
                    else
                    {
                        ReportError("未能找到相应的数据,可能原因当前代码未支持的新功能/栏目数据不完整/提供的关联字段的内容有问题");
                        return null;
                    }
                    //bindNaviId(绑定类别所属栏目ID)、bindTable(绑定类别的东西所在的表名) 是固定的值
                    //如果是以平级的字段关系进行关联,则 反而忽略掉当前选中的栏目类别的的数据,禁止错误累加
                    if (!RtF.IsReleSelfNavi && backname == bindTable && navigateId == bindNId)
                    {
                        //申明作为条件的字符串容器
                        string temp = string.Empty;
                        if (value[2].ToLower() == "typeid")
                        {//类别字段,则需关联所有子类别所在的字段,也就是需要计算所有孙子类
                            string typeids = string.Empty;
                            StringBuilder typeIdList = new StringBuilder();
                            // Each RId type ID is expanded to itself and its descendants. For
                            // example, "4" with child 8 gives "[TypeId] in (4,8)", and a single
                            // type gives "[TypeId]=4".
                            string[] typeRealInId = inIdsGroup[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string strId in typeRealInId)
                            {
                                IDataType type = DataFactory.Create(((DataNavigate)navi).DataTypeId).CreateType(Shove._Convert.StrToLong(strId, -1));
                                typeIdList.Append(",").Append(type.ID);
                                type.ChildrensWithSub(string.Empty).ForEach(item =>
                                {
                                    typeIdList.Append(",").Append(item.ID);
                                });
                            }
                            typeids = typeIdList.ToString().TrimStart(','); //去除开头的逗号
                            string typeWhere = typeids.Contains(",") ? "[TypeId] in (" + typeids + ")" : "[TypeId]=" + typeids;
                            tempReletionWhere += string.IsNullOrEmpty(tempReletionWhere) ? typeWhere : " and " + typeWhere;
                        }
                        else
                        {
                            //字符串分割结果，例如:12,16
                            string[] realInid = inIdsGroup[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            //以数据库为单位的字符串容器
                            string realInidForDb = string.Empty;
                            // Each ID becomes one or-term that matches it inside a comma-wrapped
                            // list field. For IDs 12 and 16 on SQL Server with field Tags, the
                            // result is "(',' + rtrim([Tags]) + ',' like '%,12,%' or ',' +
                            // rtrim([Tags]) + ',' like '%,16,%')". Provider names other than the
                            // three listed add no terms.
                            foreach (string inid in realInid)
                            {
                                //字符串包含逗号, 也就是一个关联字段关联了多个数据,这里采用的是直接获取当前控件对象的数据判断法,判断当前关联字段是否包含id, 如果包含则满足条件
                                //由于不同的数据库有不同的读取方法,所以这里必须每个数据库都要写一个判断
                                if (szDataProvider == "sqlite")
                                {
                                    realInidForDb += string.IsNullOrEmpty(realInidForDb) ? "',' || [" + value[2].ToString() + "] || ','  like '%," + inid + ",%'" : " or ',' || [" + value[2].ToString() + "] || ','  like '%," + inid + ",%'";

                                }
                                else if (szDataProvider == "mysql")
                                {
                                    realInidForDb += string.IsNullOrEmpty(realInidForDb) ? "concat(',',`" + value[2].ToString() + "`,',') like '%," + inid + ",%'" : " or concat(',',`" + value[2].ToString() + "`,',')  like '%," + inid + ",%'";
                                }
                                else if (szDataProvider == "mssql")
                                {
                                    realInidForDb += string.IsNullOrEmpty(realInidForDb) ? "',' + rtrim([" + value[2].ToString() + "]) + ','  like '%," + inid + ",%'" : " or ',' + rtrim([" + value[2].ToString() + "]) + ','  like '%," + inid + ",%'";
                                }

                            }
                            temp = string.IsNullOrEmpty(realInidForDb) ? realInidForDb : "(" + realInidForDb + ")";

                            tempReletionWhere += string.IsNullOrEmpty(tempReletionWhere) ? temp : " and " + temp;
                        }
                    }
                    else
                    {
                        //获取关联字段类型信息
                        Field field = Field.Create(DataTableId, value[2]);
                        // The field definition is looked up in the content or type table ID chosen
                        // by the "c"/"t" part. An ID below 1 means the field was not found, and
                        // the builder returns empty.
                        if (field.ID < 1)
                        {
                            ReportError("提供关联信息有误或数据存在问题");
                            return string.Empty;
                        }
                        string temp1 = field.ColumnInitValue;
                        if (value[2].ToLower() == "typeid")//如果是操作类别,则采用圆点类型关系来进行挖掘
                        {
                            // For a TypeId field, the stored setting is replaced by a fixed
                            // relation. Its NavID 10000 is swapped below for the entry's own
                            // navigate ID, and its ContentWay 4 selects that navigate's type
                            // table.
                            temp1 = @"<Relation><NavID>10000</NavID><TypeIDList></TypeIDList><ContentWay>4</ContentWay><ContentList></ContentList><MultSelect>false</MultSelect><Text>绑定栏目:自动获取当前栏目,绑定所有类别,只能单选</Text></Relation>";
                        }
                        if (temp1.Contains("<ListWay>"))
                        {
                            // ListWay relations are not handled. When binding the user-group table
                            // the entry is skipped; otherwise the builder stops with an error.
                            if ("T_UserGroup" == bindTable)
                            {
                                continue;
                            }
                            ReportError("提供的关联字段\"" + relation + "\"具体代码不支持的新功能");
                            return string.Empty;
                        }
                        else if (temp1.Contains("<ContentWay>"))
                        {//圆点类型
                            // ContentWay is wrapped in commas so each check matches whole numbers
                            // only. For example, "4,12" becomes ",4,12,", which contains ",4," but
                            // not ",1,".
                            string ContentWay = "," + GetReleSetting(temp1, "ContentWay") + ",";
                            navigateId = Shove._Convert.StrToInt(GetReleSetting(temp1, "NavID"), -1);

                            string ContentList = GetReleSetting(temp1, "ContentList");
                            string TypeIDList = GetReleSetting(temp1, "TypeIDList");
                            if (navigateId == 10000 || navigateId == 10001)
                            {
                                navigateId = Shove._Convert.StrToInt(value[0], -1);
                            }
                            navi = Navigate.Create(navigateId);
                            // Ways 1, 2, 3 and 6 resolve the related navigate's content table, and
                            // ways 4 and 5 resolve its type table. Any other way ends the builder
                            // with null after the error.
                            if (ContentWay.Contains(",1,") || ContentWay.Contains(",2,") || ContentWay.Contains(",3,") || ContentWay.Contains(",6,"))
                            {//当读取的是内容表的数据时,则内容表表名
                                strRs = ((DataNavigate)navi).ContentTable;
                            }
                            else if (ContentWay.Contains(",4,") || ContentWay.Contains(",5,"))
                            {//当读取的是类别表的数据时,则类别表表名
                                strRs = ((DataNavigate)navi).TypeTable;
                            }
                            else
                            {
                                ReportError("提供的关联字段具体代码不支持的新功能");
                                return null;
                            }
                            // ContentWay 2 returns a complete select statement at once, so later
                            // groups and dsCondition are not applied. SQL Server takes TOP n, and
                            // the other providers take a trailing LIMIT n.
                            if (ContentWay.Contains(",2,"))
                            {//数据过滤类型,以栏目表为背景及以栏目表ID为过滤条件
                                if (szDataProvider == "mssql")
                                {//也可以通用方法 top之类的
                                    temp1 = "select top " + ContentList + " * from " + bindTable + " where TypeId=" + TypeIDList + " order by [order],[datetime] desc";
                                }
                                else
                                {
                                    temp1 = "select * from " + bindTable + " where TypeId=" + TypeIDList + " order by [order],[datetime] desc limit " + ContentList;
                                }
                                return temp1;
                            }
                            else
                            {
                                // The related table must be the one being bound. The row whose ID
                                // is this group's RId is loaded, and its field's comma list
                                // becomes an Id filter. For example, ",3,9," is trimmed to "3,9"
                                // and gives "[Id] in (3,9)".
                                if (strRs == bindTable && navigateId == bindNId)
                                {
                                    IService item =
                                        DataFactory.CreateByTable(backname).CreateGeneral(Shove._Convert.StrToLong(inIdsGroup[i], -1));
                                    string rsWhere = item.GetPropertyToString(value[2].ToString()).Trim(',');
                                    if (!string.IsNullOrEmpty(rsWhere))
                                    {
                                        if (rsWhere.Contains(","))
                                        {
                                            tempReletionWhere += string.IsNullOrEmpty(tempReletionWhere) ? "[Id] in (" + rsWhere + ")" : " and [Id] in (" + rsWhere + ")";
                                        }
                                        else
                                        {
                                            tempReletionWhere += string.IsNullOrEmpty(tempReletionWhere) ? "[Id]=" + rsWhere : " and [Id]=" + rsWhere;
                                        }
                                    }
                                }
                                else
                                {
                                    ReportError("提供的关联字段\"" + relation + "\"具体代码不支持的新功能");
                                    return string.Empty;
                                }
                            }
                        }
                    }
                }
                // Groups that produced no condition are skipped, so they do not add an empty
                // or-term.
                if (!string.IsNullOrEmpty(tempReletionWhere))
                {
                    reletionWhere += string.IsNullOrEmpty(reletionWhere) ? tempReletionWhere : " or " + tempReletionWhere;
                }
            }
            if (!string.IsNullOrEmpty(reletionWhere) && !string.IsNullOrEmpty(dsCondition))
            {
                // Either side is parenthesised only when it contains " or ". For example, "A or B"
                // with "C" gives "(A or B) and C", so or-terms do not escape the and.
                reletionWhere = (reletionWhere.Contains(" or ") ? "(" + reletionWhere + ")" : reletionWhere)
                   + " and " + (dsCondition.ToLower().Contains(" or ") ? "(" + dsCondition + ")" : dsCondition);
            }
            return reletionWhere;
        }
        #endregion 开启根据条件筛选数据

        #region 交替样式生成
        /// <summary>
        /// 交替样式生成
        /// </summary>
        /// <param name="dt">存储样式的列为:_style</param>
        /// <returns></returns>
        private void AlternationStyle(List<IService> dt)
        {
            // Comma-separated styles are assigned cyclically into the "__Style" property. With
            // "odd,even" and five rows the result is odd, even, odd, even, odd, and a single style
            // applies to every row.
            if (string.IsNullOrEmpty(SlA.Style) || dt.Count == 0)
            {
                return;
            }
            string[] styles = SlA.Style.Split(new char[] { ',' });
            int count = styles.Length;
            int maxLimit = 0;
            for (int i = 0; i < dt.Count; )
            {
                if (dt.Count < count + i)
                {
                    maxLimit = dt.Count;
                }
                else
                {
                    maxLimit = count + i;
                }
                for (int j = i; j < maxLimit; j++)
                {
                    dt[j].SetProperty("__Style", styles[j - i]);
                }
                i = i + count;
            }
        }

        #endregion 交替样式生成

        #region 焦点行样式
        /// <summary>
        /// 焦点行样式
        /// </summary>
        /// <param name="dt">存储焦点样式的列为:_style列</param>
        /// <returns></returns>
        private void FocusLineStyle(List<IService> dt)
        {
            if (dt.Count == 0) { return; }
            long firstRowID = -1;
            // Only a focus ID of exactly "-1" triggers the default. The first row's Id then
            // becomes the focus, or "-1" is kept if that Id is below 1.
            if (FcS.DefaultFirstFocus && FcS.FoucsId == "-1")
            {
                firstRowID = dt[0].GetPropertyToLong("Id");
                FcS.FoucsId = firstRowID < 1 ? "-1" : firstRowID.ToString();
            }
        }

        #endregion 焦点行样式

        #region 获取关联关系配置颜值
        /// <summary>
        /// 获取关联关系配置颜值
        /// </summary>
        /// <param name="releValue">配置XML</param>
        /// <param name="settingName">节点名称</param>
        /// <returns></returns>
        protected string GetReleSetting(string releValue, string settingName)
        {
            // Clearing XmlResolver stops LoadXml from resolving external DTDs or entities. LoadXml
            // still throws on malformed text; the finally block only clears the local reference.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(releValue);
                // Only the first Relation/name node counts. A missing node or the literal text
                // "null" both return an empty string.
                XmlNodeList xl = xmlDoc.SelectNodes("Relation/" + settingName);
                if (xl.Count == 0 || xl[0].InnerText == "null")
                {
                    return string.Empty;
                }
                else
                {
                    return xl[0].InnerText;
                }
            }
            finally
            {
                xmlDoc = null;
            }
        }

        /// <summary>
        /// 报错
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private void ReportError(string errorMsg)
        {
            // The message goes straight to the response stream at the moment of the call, apart
            // from the control's rendered markup. The control ID is added to identify the source.
            HttpContext.Current.Response.Write("<p style=\"color:red;font-weight:800;\">错误：" + errorMsg + ",来源控件ID:" + ID + "</p>");
        }


        #endregion 获取关联关系配置颜值

        #region 生成行号
        /// <summary>
        /// 生成行号
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private void BuildLineNo(List<IService> dt)
        {
            // The starting number depends on paging and direction. Ascending on page 3 of size 10
            // starts at 21. Descending with 45 total rows on page 2 of size 10 starts at 35 and
            // counts down. Unpaged descending numbering runs from the list length down to 1.
            if (!LNo.EnabledLineNo || dt.Count == 0) { return; }
            //累加器
            int countAdd = 0;
            if (StP.SplitePage)
            {
                if (LNo.NoOrder == LineOrders.从小到大)
                {
                    countAdd = (StP.PageIndex - 1 >= 0 ? StP.PageIndex - 1 : 0) * StP.PageSize + 1;
                }
                else if (LNo.NoOrder == LineOrders.从大到小)
                {
                    countAdd = _RowsCount - (StP.PageIndex - 1) * StP.PageSize;
                }
            }
            else
            {
                if (LNo.NoOrder == LineOrders.从小到大)
                {
                    countAdd = 1;
                }
                else if (LNo.NoOrder == LineOrders.从大到小)
                {
                    countAdd = dt.Count;
                }
            }
            foreach (IService item in dt)
            {
                item.SetProperty("LineNo", countAdd);
                if (LNo.NoOrder == LineOrders.从小到大)
                {
                    countAdd++;
                }
                else if (LNo.NoOrder == LineOrders.从大到小)
                {
                    countAdd--;
                }
            }
        }

        #endregion 生成行号

        #region 统计显示
        /// <summary>
        /// 统计显示
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private void Summary(List<IService> dt)
        {
            Summary(dt, string.Empty, string.Empty);
        }
        /// <summary>
        /// 统计显示
        /// </summary>
        /// <param name="dt">查询的结果数据</param>
        /// <param name="tableName">内部使用</param>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        private void Summary(List<IService> dt, string tableName, string condition)
        {
            // The result goes into a CyteNex_Text found by DisplayControlID and is reset to "0"
            // first. A missing or differently typed control makes the method return silently.
            if (!SD.Eanbled || dt.Count == 0 || string.IsNullOrEmpty(SD.DisplayControlID))
            {
                return;
            }
            CyteNex_Text sumTextBox = this.Page.FindControl(SD.DisplayControlID) as CyteNex_Text;
            if (sumTextBox == null) { return; }
            sumTextBox.Text = "0";
            if (SD.Type == SummaryType.统计个数)
            {
                // An all-pages count shows _RowsCount, the total matched. A current-page count
                // shows only the rows left in the list.
                if (SD.SummaryPage == SummaryPage.所有页)
                {
                    sumTextBox.Text = _RowsCount.ToString();
                    return;
                }
                else if (dt == null || dt.Count == 0)
                {
                    return;
                }
                sumTextBox.Text = dt.Count.ToString();
            }
            else if (SD.Type == SummaryType.计算总和)
            {
                if (string.IsNullOrEmpty(SD.SummaryFileds))
                {
                    return;
                }
                // The existence check looks only at the first row. Values are read as integers, so
                // fractional amounts are not summed as decimals.
                if (!dt[0].ExistProperty(SD.SummaryFileds))
                {
                    ReportError("统计数据时错误:当前结果数据不存在字段'" + SD.SummaryFileds + "'");
                    return;
                }
                if (!string.IsNullOrEmpty(tableName) && SD.SummaryPage == SummaryPage.所有页)
                {
                    // An all-pages sum re-queries every row matching the condition with no paging,
                    // then adds up the field in code.
                    int sum = 0;
                    DataCollectionFactory.CreateByTable(tableName).CreateGeneral().ChildrensByObject(condition, string.Empty, 0, 0).ForEach(item =>
                    {
                        sum += item.GetPropertyToInteger(SD.SummaryFileds);
                    });
                    sumTextBox.Text = sum.ToString();
                }
                else if (dt == null || dt.Count == 0)
                {
                    return;
                }
                else
                {
                    int sum = 0;
                    dt.ForEach(item =>
                    {
                        sum += item.GetPropertyToInteger(SD.SummaryFileds);
                    });
                    sumTextBox.Text = sum.ToString();
                }
            }
        }

        #endregion 统计显示

        #region 更多按钮
        /// <summary>
        /// 绑定更多按钮
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private void ShowMoreButton(List<IService> dt)
        {
            // The button is first restored from cached state for this URL and client ID. After
            // that, either level mode builds a script literal, or a page button gets its
            // attributes.
            MoreButtonReset();//重置按钮
            if (!_MB.OpenMoreButton) { return; }//没开直接退出

            #region 如果开启了全页层次模式更多按钮需要特殊处理
            if (_MB.OpenMoreButtonInLevel)
            {
                OpenMoreButtonInLevel(dt);
                return;
            }
            #endregion 如果开启了全页层次模式更多按钮需要特殊处理
            if (string.IsNullOrEmpty(_MB.ElementId)) return;
            HtmlInputButton button = this.Page.Form.FindControl(_MB.ElementId) as HtmlInputButton;
            if (button == null) { return; }
            if (dt.Count == 0)
            {
                button.Visible = false;
                return;
            }
            _MB.PageSize = StP.PageSize;
            // When every row already fits on the page, for example 8 shown of 8 total, the button
            // is hidden.
            if (dt.Count == _RowsCount)
            {
                button.Visible = false;
                return;
            }
            if (_MB.AutoSetFillId)
            {
                HtmlGenericControl fillControl = this.Page.Form.FindControl(_MB.FillId) as HtmlGenericControl;
                if (fillControl != null)
                {
                    //自动设置控件的客户端ID作为填充内容的ID
                    fillControl.ID = "_" + DateTime.Now.Ticks.ToString() + new Random(DateTime.Now.Millisecond).Next(); ;
                    _MB.FillId = fillControl.ID;
                }
            }
            //URL原始参数构造URL附加参数
            if (!string.IsNullOrEmpty(_MB.Url))
            {
                // Each parameter named in MergeUrlParas is copied from the current request into
                // Url. A missing parameter is merged with an empty value.
                string[] newUrl = _MB.MergeUrlParas.Split(new char[] { ',' });
                foreach (string urlPara in newUrl)
                {
                    string urlValue = this.Page.Request[urlPara] == null ? string.Empty : this.Page.Request[urlPara].ToString();
                    _MB.Url = SitePublicFunction.MergeUrlParas(_MB.Url, false, new string[] { urlPara }, new string[] { urlValue });
                }
            }
            else if (!string.IsNullOrEmpty(_MB.UrlFromId))
            {
                button.Attributes.Add("UrlFrom", _MB.UrlFromId);
                button.Attributes.Add("MergeParas", _MB.MergeUrlParas);
            }
            // These attributes carry the shown and total row counts, page size, page index and
            // target IDs to CyteNexGetMoreData, which the onclick handler calls with the button.
            button.Attributes.Add("PageRows", dt.Count.ToString());
            button.Attributes.Add("TotallRows", _RowsCount.ToString());
            button.Attributes.Add("FilterId", _MB.FilterId);
            button.Attributes.Add("FillId", _MB.FillId);
            button.Attributes.Add("PageSize", _MB.PageSize.ToString());
            button.Attributes.Add("PageName", _MB.PageName);
            button.Attributes.Add("PageIndex", _MB.PageIndex.ToString());
            button.Attributes.Add("Url", _MB.Url);
            button.Attributes.Add("onclick", "CyteNexGetMoreData(this)");

        }
        #endregion 更多按钮

        #region 更多按钮重置专用方法
        /// <summary>
        /// 更多按钮重置专用方法
        /// </summary>
        private void MoreButtonReset()
        {
            // Cache keys combine the request URL key with this control's ClientID, so each control
            // on each URL has its own saved button state. Without a saved "_ShowMoreButton" entry,
            // the earlier button is only hidden.
            string cacheKeyPrefix = CachePage.RequestUrlKey + "_" + this.ClientID;
            string oldMoreButtonId = CachePage.Get<string>(cacheKeyPrefix + "_MoreButtonId");
            if (string.IsNullOrEmpty(oldMoreButtonId)) { return; }
            HtmlInputButton button = this.Page.Form.FindControl(oldMoreButtonId) as HtmlInputButton;
            if (button == null) { return; }
            if (!CachePage.Exit(cacheKeyPrefix + "_ShowMoreButton"))//如果缓存键不存在则隐藏按钮即可
            {
                button.Visible = false;
                return;
            }
            button.Attributes.Clear();
            string oldFillId = string.Empty;
            System.Web.UI.AttributeCollection attr = CachePage.Get<System.Web.UI.AttributeCollection>(cacheKeyPrefix + "_ShowMoreButton");
            foreach (string key in attr.Keys)
            {
                // The cached attributes replace all current ones, and the saved FillId is kept so
                // the fill element's ID can be set back to it.
                button.Attributes.Add(key, attr[key]);
                if (key == "FillId")
                {
                    oldFillId = attr[key];
                }
            }
            string newFillId = CachePage.Get<string>(cacheKeyPrefix + "_MoreFillId");
            if (!string.IsNullOrEmpty(newFillId))
            {
                HtmlGenericControl fillControl = this.Page.Form.FindControl(newFillId) as HtmlGenericControl;
                if (fillControl != null)
                {
                    fillControl.ID = oldFillId;
                }
            }

        }

        #endregion 更多按钮重置专用方法

        #region 开启用在全嵌套条件下更多按钮特殊处理模式
        /// <summary>
        /// 专用于开启用在全嵌套条件下更多按钮特殊处理模式
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private void OpenMoreButtonInLevel(List<IService> dt)
        {
            // Instead of setting button attributes, this builds a JavaScript object literal. For
            // example: { PageRows:"10",TotallRows:"35",…,TypeId:"12"}. TypeId carries ParentID, so
            // each nested level gets its own settings. Render passes the literal to
            // CyteNexInitMoreData with the button class name.
            if (dt == null || dt.Count == 0) return;
            StringBuilder sbScriptOption = new StringBuilder();
            if (_MB.AutoSetFillId)
            {
                HtmlGenericControl fillControl = this.Page.Form.FindControl(_MB.FillId) as HtmlGenericControl;
                if (fillControl != null)
                {
                    //自动设置控件的客户端ID作为填充内容的ID
                    fillControl.ID = "_" + DateTime.Now.Ticks.ToString() + new Random(DateTime.Now.Millisecond).Next(); ;
                    _MB.FillId = fillControl.ID;
                }
            }
            //URL原始参数构造URL附加参数
            if (!string.IsNullOrEmpty(_MB.Url))
            {
                string[] newUrl = _MB.MergeUrlParas.Split(new char[] { ',' });
                foreach (string urlPara in newUrl)
                {
                    string urlValue = this.Page.Request[urlPara] == null ? string.Empty : this.Page.Request[urlPara].ToString();
                    _MB.Url = SitePublicFunction.MergeUrlParas(_MB.Url, false, new string[] { urlPara }, new string[] { urlValue });
                }
            }
            else if (!string.IsNullOrEmpty(_MB.UrlFromId))
            {
                sbScriptOption.Append("{ UrlFrom:\"").Append(_MB.UrlFromId).Append("\",MergeParas:\"").Append(_MB.MergeUrlParas).Append("\",");
            }
            // When no UrlFrom part was written, the literal still needs its opening brace before
            // the shared fields are appended.
            if (sbScriptOption.Length == 0) { sbScriptOption.Append("{ "); }
            _MB.PageSize = StP.PageSize;
            sbScriptOption.Append("PageRows:\"").Append(dt.Count.ToString()).Append("\",")
                      .Append("TotallRows:\"").Append(_RowsCount.ToString()).Append("\",")
                      .Append("FilterId:\"").Append(_MB.FilterId).Append("\",")
                      .Append("FillId:\"").Append(_MB.FillId).Append("\",")
                      .Append("PageSize:\"").Append(_MB.PageSize.ToString()).Append("\",")
                      .Append("PageName:\"").Append(_MB.PageName).Append("\",")
                      .Append("PageIndex:\"").Append(_MB.PageIndex.ToString()).Append("\",")
                      .Append("Url:\"").Append(_MB.Url).Append("\",")
                      .Append("TypeId:\"").Append(ParentID).Append("\"}");
            openMoreBottonInLevelInfo = sbScriptOption.ToString();
            sbScriptOption = null;
        }
        #endregion 开启用在全嵌套条件下更多按钮特殊处理模式

        #region 获取电商数据,如已购数量
        /// <summary>
        /// 获取电商数据统计
        /// </summary>
        private void GetBuinessSummary(List<IService> dt)
        {
            #region 商品销售数据统计
            // Commerce figures are computed only for navigate data with BD enabled, at least one
            // row, and no ReOrder set. A ReOrder value switches this method to sorting only.
            if (!string.IsNullOrEmpty(DS.NavigateId) && BD.Eanbled && string.IsNullOrEmpty(BD.ReOrder) && dt.Count > 0)
            {
                if (dt[0].ExistProperty(BD.SummaryFileds))
                {
                    ReportError("请更改电商数据统计生成字段,因为当前数据已存在相同的字段");
                    return;
                }
                // The ID list starts with "-1", so the generated "in (...)" list is never empty
                // even before any rows are appended.
                StringBuilder idsCommand = new StringBuilder("-1");
                dt.ForEach(new Action<IService>(delegate(IService item)
                {
                    idsCommand.Append(",").Append(item.ID);
                }));
                List<SolteVex.Site.Service.Base.IService> summarys = null;
                if (BD.Type == BuissnessSummary.商品销售数量 || BD.Type == BuissnessSummary.商品兑换数量)
                {
                    // Only details of orders with a status above 1 count. The order's PayType 2
                    // separates exchange quantities from sales quantities.
                    string condition = "[Status]>1";
                    if (BD.Type == BuissnessSummary.商品销售数量)
                    {
                        condition += " and [PayType]<>" + 2;
                    }
                    else if (BD.Type == BuissnessSummary.商品兑换数量)
                    {
                        condition += " and [PayType]=" + 2;
                    }
                    // The order filter becomes a subquery on the orders table. Quantities are then
                    // summed per ProductId for the listed rows.
                    condition = "[OrderId] in (select Id from F8_Orders where " + condition + ") and [ProductId] in (" + idsCommand + ")";
                    summarys = SolteVex.Site.Service.OrderDetailCollection.Create().Sum(new string[] { "Quantity" }, condition, new string[] { "ProductId" });
                    // Every row is checked against every summary entry. Rows with no matching
                    // entry do not receive the summary field.
                    foreach (IService item in dt)
                    {
                        summarys.ForEach(new Action<SolteVex.Site.Service.Base.IService>(delegate(SolteVex.Site.Service.Base.IService s)
                        {
                            if (s.GetPropertyToLong("ProductId") == item.ID)
                            {
                                item.SetProperty(BD.SummaryFileds, s.GetPropertyToString("Quantity"));
                            }
                        }
                        ));
                    }
                }
                else if (BD.Type == BuissnessSummary.评论个数功能)
                {
                    // The first navigate's data type chooses between product comments and news
                    // comments. Other data types leave the rows without counts.
                    Navigate nv = Navigate.Create(Int64.Parse(DS.NavigateId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[0]));
                    if (((DataNavigate)nv).DataTypeId == (int)SitePublicEnum.NavigateDataType.产品)
                    {//商品栏目
                        summarys = SolteVex.Site.Service.ProductCommentCollection.Create().Count("ProductID in (" + idsCommand + ")", new string[] { "ProductID" });
                    }
                    else if (((DataNavigate)nv).DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻)
                    {//新闻栏目
                        summarys = SolteVex.Site.Business.Navigate.Public.NewsCommentCollection.Create().Count("NewsId in (" + idsCommand + ")", new string[] { "ProductID" });
                    }
                    else
                    {//不支持的功能
                        return;
                    }
                    foreach (IService item in dt)
                    {
                        summarys.ForEach(new Action<SolteVex.Site.Service.Base.IService>(delegate(SolteVex.Site.Service.Base.IService s)
                        {
                            if (s.GetPropertyToLong("ProductId") == item.ID)
                            {
                                item.SetProperty(BD.SummaryFileds, s.GetPropertyToString("Count"));
                            }
                        }
                        ));
                    }
                }
            }

            #endregion 商品销售个数

            #region 处理排序
            if (!string.IsNullOrEmpty(BD.ReOrder))
            {
                dt.Sort(new Comparison<IService>(delegate(IService item1, IService item2)
                {
                    // Rows are ordered by the ReOrder property using the default object comparer.
                    // Values must be mutually comparable, such as two ints, or Compare throws
                    // ArgumentException. List.Sort does not keep the original order of equal
                    // values.
                    return Comparer<object>.Default.Compare(item1.GetProperty(BD.ReOrder), item2.GetProperty(BD.ReOrder));
                }));
            }
            #endregion 处理排序
        }
        #endregion 获取电商数据销售量

        #region 获取表名与数据源关
        /// <summary>
        /// 以数据源类型确定表名
        /// </summary>
        /// <returns></returns>
        private string GetTableWithDataName()
        {
            // Other data sources map to fixed table names: member data to T_Users and member-group
            // data to T_UserGroup. A navigate ID or DataFrom 无 yields an empty name.
            if (!string.IsNullOrEmpty(DS.NavigateId) || OS.DataFrom == DataName.无)
            {
                return string.Empty;
            }
            switch (OS.DataFrom)
            {
                case DataName.会员数据:
                    return "T_Users";
                case DataName.会员组数据:
                    return "T_UserGroup";

            }
            return string.Empty;
        }
        #endregion 获取表名与数据源关系

        #endregion 数据操作

        #region 重写方法
        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The flag is raised before ReLoad so Render knows to post-process the output. Binding
            // therefore happens during the Load phase rather than in DataBind calls from outside.
            _IsLoaded = true;
            ReLoad();
        }

        /// <summary>
        /// 呈现处理前预处理
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!_IsLoaded)
            {
                base.Render(writer);
                return;
            }
            // The base output is rendered into a buffer first, so the no-data tip can be written
            // after the items and before everything is flushed to the real writer.
            StringBuilder strText = new StringBuilder();
            System.IO.TextWriter tw = new System.IO.StringWriter(strText);
            HtmlTextWriter hw = new HtmlTextWriter(tw);
            base.Render(hw);
            //设置无数据显示
            if (DataSource != null)
            {
                // The row count is read through reflection from a Count property, which covers
                // List<IService>. When ReLoad returned before setting DataSource, it stays null
                // and no tip is shown.
                if (ND.Eanbled && DataSource.GetType().Name != "DataTable")
                {//处理DataTable空的问题
                    PropertyInfo pi = DataSource.GetType().GetProperty("Count");
                    if (pi != null)
                    {
                        if ((int)pi.GetValue(DataSource, null) == 0)
                        {
                            hw.Write(ND.Tip);
                        }
                    }
                }
            }
            writer.Write(strText.ToString());

            //更多按钮
            if (!string.IsNullOrEmpty(openMoreBottonInLevelInfo))
            {
                // The script runs CyteNexInitMoreData inside a jQuery ready handler, using the
                // literal built by OpenMoreButtonInLevel.
                writer.Write("<script type=\"text/javascript\">$(function(){CyteNexInitMoreData(" + openMoreBottonInLevelInfo + ", \"" + _MB.ElementClassName + "\");});</script>");
            }
            strText = null;
            tw.Dispose();
            hw.Dispose();
        }

        /// <summary>
        /// 处理各种控制器事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnItemDataBound(RepeaterItemEventArgs e)
        {
            base.OnItemDataBound(e);
            // Only data rows are processed. DataRowView items and items that cannot be cast to
            // IService are skipped without error.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                if (e.Item.DataItem.GetType().Name == "DataRowView")
                {
                    return;
                }
                IService info = null;
                try
                {
                    info = (IService)e.Item.DataItem;
                }
                catch
                {
                    return;
                }
                //动态添加嵌套控件的绑定数据    
                for (int i = 0; i < e.Item.Controls.Count; i++)
                {
                    string typeName = e.Item.Controls[i].GetType().Name;
                    if (typeName == "CyteNex_Data")
                    {
                        CyteNex_Data shoveDataControl = (CyteNex_Data)e.Item.Controls[i];
                        if (!string.IsNullOrEmpty(_DataTableName))
                        {
                            shoveDataControl.DataTableName = _DataTableName;
                        }
                        shoveDataControl.ParentControlId = this.ClientID;
                        shoveDataControl.ParentID = info.ID.ToString();
                        if (!string.IsNullOrEmpty(shoveDataControl.RtF.LevelField) || !string.IsNullOrEmpty(shoveDataControl.RtF.EqualField))
                        {
                            shoveDataControl.RId = info.ID.ToString();
                        }
                        else if (!string.IsNullOrEmpty(shoveDataControl.RtU.Relation))
                        {
                            //动态获取会员ID
                            shoveDataControl.RId = info.GetPropertyToString(shoveDataControl.RtU.Relation);
                        }
                    }
                }

                //处理焦点行样式
                if (info.ID.ToString() == FcS.FoucsId)
                {
                    if (FcS.FoucsId != "-1" && !string.IsNullOrEmpty(FcS.Style))
                    {
                        HtmlGenericControl target = (HtmlGenericControl)e.Item.FindControl(FcS.TargetId);
                        if (target != null)
                        {
                            target.Attributes.Add("class", FcS.Style);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(SlA.Style))//处理交替行样式
                {
                    HtmlGenericControl target = (HtmlGenericControl)e.Item.FindControl(SlA.TargetId);
                    if (target != null)
                    {
                        target.Attributes.Add("class", info.GetPropertyToString("__Style"));
                    }
                }  

            }
        } 
        #endregion 重写方法

        #region 释放资源
        public override void Dispose()
        {      
            // References to every settings object are cleared before base disposal, so their
            // getters return null from then on.
            _BD = null;
            _CParas = null;
            _DataTableName = null; 
            _DFilterWay = null;
            _DS = null;  
            _FocusStyle = null; 
            _LNo = null;
            _MB = null;
            _mergeField = null;
            _MS = null;
            _ND = null; 
            _OS = null; 
            _P = null;
            _ReletionField = null; 
            _ReleUser = null;
            _RtU = null;
            _SD = null;
            _SplitField = null;
            _StP = null;
            _StyleAlternate = null; 
            base.Dispose();
        }
        #endregion 释放资源
    }
    
}
