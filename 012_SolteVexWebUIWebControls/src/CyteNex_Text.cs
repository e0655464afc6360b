/*
 * Renders one piece of text inside a span, choosing its source in OnLoad. The source is a
 * navigation item field when NData_NID is set. Otherwise GetData produces a column or e-commerce
 * count, or a single record picked from the DataSource condition together with the Id, TypeId and
 * Page query values. OnLoad fills Text, plus the private spanName and singleId, and may append to
 * LinkUrl. Render then filters, truncates and reformats Text and writes it, optionally as a link,
 * with member-login classes. In click-count mode OnLoad clears Text, and Render instead emits a
 * script that loads the count into the span by its client id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System.Drawing;
using System.Text.RegularExpressions;
using Shove;
namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// The designer writes the tag in this form when the control is dropped from the toolbox.
    /// Render writes everything itself, so the inherited WebControl markup is never produced.
    /// </summary>
    [ToolboxData("<{0}:CyteNex_Text runat=server></{0}:CyteNex_Text>")]
    public class CyteNex_Text : WebControl
    {
        #region Enums
        /// <summary>
        /// 文本打开方式
        /// </summary>
        public enum LinkType
        {
            /// <summary>
            /// Render writes Target.ToString() straight into the anchor's target attribute, so
            /// these member names are the exact HTML values emitted; renaming one changes the
            /// output.
            /// </summary>
            _self = 0,
            _blank = 1,
            _parent = 2,
            _top = 3
        }
        /// <summary>
        /// 用于统计的内容类型
        /// </summary>
        public enum NaviStatisticsType
        {
            /// <summary>
            /// NivaStatistics branches on these two values. The first counts rows in the
            /// navigation's content collection; the second counts comments for the record named by
            /// the Id query value.
            /// </summary>
            内容数据个数,
            评论个数
        }
        public enum EBussinessStatisticsType
        {
            /// <summary>
            /// EBStatistics sums the Quantity column of order details for the product in the Id
            /// query value. The first value keeps orders with PayType other than 2, and the second
            /// keeps only PayType 2; both require Status above 1.
            /// </summary>
            已销售产品数量,
            已兑换礼品数量
        }

        public enum DateShowFormat
        {
            /// <summary>
            /// DateContent uses this to return either the whole formatted date or just its year,
            /// month or day part. Any value other than the first needs DateShowType, and CheckError
            /// reports it otherwise.
            /// </summary>
            完整显示 = 0,
            只显示年 = 1,
            只显示月 = 2,
            只显示日 = 3
        }
        #endregion

        /// <summary>
        /// This and the overrides below only pass through to the base member; Browsable(false)
        /// hides them from the property grid. Render never calls base rendering, so these size,
        /// colour, border and class values do not reach the output.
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
        public override System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Browsable(false)]
        public override System.Drawing.Color BorderColor
        {
            get { return base.BorderColor; }
            set { base.BorderColor = value; }
        }

        [Browsable(false)]
        public override System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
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
        /// Only a getter is overridden, because the base Font is read-only and is changed through
        /// its sub-properties.
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.FontInfo Font
        {
            get { return base.Font; }
        }

        [Browsable(false)]
        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }
        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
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
        #region Property
        /// <summary>
        /// Filled by GetData as a name attribute holding the singleId, table, "Id", record ID and
        /// bound field joined by '|'. Render adds the EPlus wrapper only when this is non-empty, so
        /// a control that bound nothing gets no wrapper.
        /// </summary>
        private string spanName = string.Empty;
        /// <summary>
        /// The client id with the record ID appended. For example, client id "T1" and record 42
        /// give "T142". Render uses it as the marker inside the HTML comments around the wrapper
        /// span.
        /// </summary>
        private string singleId = string.Empty;
        /// <summary>
        /// PublicFunction.GetSqlCondition parses this condition string into navigation id, table,
        /// type ids, SQL fragment, where and order. When it is empty, GetData stops before any
        /// query and Text keeps its current value. CheckError treats it as a type table when it
        /// contains "types&amp;".
        /// </summary>
        private string _DataSource = string.Empty;
        /// <summary>
        /// 文本绑定的数据源
        /// </summary>
        [DisplayName("数据源"), DefaultValue(""), Browsable(true), Description("设置数据源绑定条件"), Category("常用选项"), EditorAttribute(typeof(DataBindEditor), typeof(UITypeEditor))]
        public virtual string DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; }
        }
        /// <summary>
        /// When true, OnLoad clears Text and skips all binding. Render then writes the
        /// OnclickNumber script, which fills the span after the page loads.
        /// </summary>
        private bool _IsShowClientCount = false;
        /// <summary>
        /// 是否实时显示点击次数
        /// </summary>
        [Category("常用选项"), DisplayName("是否显示点击次数"), Description("设置控件是否显示点击次数")]
        public virtual bool IsShowClientCount
        {
            get { return _IsShowClientCount; }
            set { _IsShowClientCount = value; }
        }
        /// <summary>
        /// This placeholder stays visible whenever no path replaces Text, for example with an empty
        /// DataSource, no matching record or a rejected query parameter.
        /// </summary>
        private string _Text = "等待加载动态数据...";
        /// <summary>
        /// 文本内容
        /// </summary>
        [DisplayName("文本"), Description("设置控件显示文本"), NotifyParentProperty(true), Category("常用选项")]
        public virtual string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        /// <summary>
        /// Render only uses this when Ec.Code is empty; custom code takes precedence over the link.
        /// </summary>
        private bool _IsShowLink = false;
        /// <summary>
        /// 是否显示链接
        /// </summary>
        [Category("常用选项"), DisplayName("是否显示链接"), Description("设置控件显示链接")]
        public virtual bool IsShowLink
        {
            get { return _IsShowLink; }
            set { _IsShowLink = value; }
        }
        /// <summary>
        /// GetData applies paging only when BindField is set. The Page query value (default 1)
        /// picks the piece, and GetPagerText returns an empty string when the page is past the last
        /// piece.
        /// </summary>
        private bool _IsPager = false;
        /// <summary>
        /// 是否分页显示文本
        /// </summary>
        [DisplayName("是否分页显示文本"), Description("设置是否分页显示文本(文本用[$]做标识隔开)"), Category("常用选项")]
        public virtual bool IsPager
        {
            get { return _IsPager; }
            set { _IsPager = value; }
        }
        /// <summary>
        /// When true, GetData picks the record from the Id and TypeId query values; when false,
        /// only the DataSource condition is used and the query values are ignored.
        /// </summary>
        private bool _IsChange = true;
        /// <summary>
        /// 文本根据地址栏信息变化
        /// </summary>
        [Category("常用选项"), Description("设置控件文本是否根据地址栏参数相应变化"), DisplayName("文本是否根据参数变化")]
        public virtual bool IsChange
        {
            get { return _IsChange; }
            set { _IsChange = value; }
        }
        /// <summary>
        /// Switches GetData to type records instead of content, and makes Render append the TypeId
        /// query value rather than Id when IsAppendParam is on.
        /// </summary>
        private bool _IsShowTypeIntro = false;
        /// <summary>
        /// 文本显示是类别信息
        /// </summary>
        [Category("常用选项"), Description("设置控件文本是否显示类别本身的信息"), DisplayName("文本是否显示类别信息")]
        public virtual bool IsShowTypeIntro
        {
            get { return _IsShowTypeIntro; }
            set { _IsShowTypeIntro = value; }
        }
        /// <summary>
        /// Read only in the IsChange path with an Id present, and only tables t_productcomments and
        /// t_newscomments are handled. Any other table writes a red notice into the response.
        /// </summary>
        private bool _IsShowComments = false;
        /// <summary>
        /// 文本显示评论个数
        /// </summary>
        [DisplayName("文本是否显示评论个数"), Description("设置文本是否显示评论个数"), Category("常用选项")]
        public virtual bool IsShowComments
        {
            get { return _IsShowComments; }
            set { _IsShowComments = value; }
        }
        /// <summary>
        /// GetData appends the LinkBindField value to whatever this holds. It therefore acts as a
        /// prefix: the default "#" followed by "abc" gives "#abc".
        /// </summary>
        private string _LinkUrl = "#";
        /// <summary>
        /// 链接地址
        /// </summary>
        [Category("常用选项"), DisplayName("链接地址"), Description("设置链接地址")]
        public virtual string LinkUrl
        {
            get { return _LinkUrl; }
            set { _LinkUrl = value; }
        }
        /// <summary>
        /// Render appends "?id=" plus the URL-encoded TypeId or Id query value, but only when that
        /// value is present in the request.
        /// </summary>
        private bool _IsAppendParam = false;
        /// <summary>
        /// 文本链接拼加参数
        /// </summary>
        [DisplayName("是否带上地址栏参数"), Description("设置是否在链接地址上自动添加参数(?id=)"), Category("常用选项")]
        public virtual bool IsAppendParam
        {
            get { return _IsAppendParam; }
            set { _IsAppendParam = value; }
        }
        private LinkType _Target = LinkType._blank;
        /// <summary>
        /// 文本链接目标地址
        /// </summary>
        [Category("常用选项"), Description("设置链接打开方式"), DisplayName("链接打开方式")]
        public virtual LinkType Target
        {
            get { return _Target; }
            set { _Target = value; }
        }
        /// <summary>
        /// Any nonzero value makes Render truncate with CutString. It also makes FilterHtmlTag
        /// strip tags even when IsFilterHtmlTag is false, so truncation counts characters of
        /// filtered text.
        /// </summary>
        private int _CutWords = 0;
        /// <summary>
        /// 截取字数
        /// </summary>
        [Category("常用选项"), Description("设置文本截取字数(0默认表示不截取)"), DisplayName("截取字数")]
        public virtual int CutWords
        {
            get { return _CutWords; }
            set { _CutWords = value; }
        }
        /// <summary>
        /// Render compares this against a fixed set of sample patterns. A non-empty value that
        /// matches none of them leaves the parsed date text unchanged, and text that does not parse
        /// as a date is never altered.
        /// </summary>
        private string _DateShowType = string.Empty;
        /// <summary>
        /// 日期格式
        /// </summary>
        [TypeConverter(typeof(DateConvert)), Description("设置日期格式(如文本显示是日期)"), Category("常用选项"), DefaultValue("")]
        [DisplayName("日期格式")]
        public string DateShowType
        {
            get { return _DateShowType; }
            set { _DateShowType = value; }
        }
        /// <summary>
        /// The record property copied into Text. It is also named in spanName and sent as the field
        /// in the click-count script, and OnclickNumber logs an error when it is empty.
        /// </summary>
        private string _BindFiels = string.Empty;
        /// <summary>
        /// 文本绑定字段
        /// </summary>
        [Category("常用选项"), Description("设置文本绑定字段名"), DisplayName("文本绑定字段名")]
        public virtual string BindField
        {
            get { return _BindFiels; }
            set { _BindFiels = value; }
        }
        /// <summary>
        /// The value of this record property is appended to LinkUrl after binding; when it is
        /// empty, LinkUrl is left as set.
        /// </summary>
        private string _LinkBindField = string.Empty;
        /// <summary>
        /// 链接绑定字段
        /// </summary>
        [Category("常用选项"), Description("设置链接绑定字段名"), DisplayName("链接绑定字段名")]
        public virtual string LinkBindField
        {
            get { return _LinkBindField; }
            set { _LinkBindField = value; }
        }
        /// <summary>
        /// When type info is shown and no TypeId query value is given, false makes GetData return
        /// with the default text. True picks the first visible type instead. Render adds the EPlus
        /// wrapper only when this and IsShowTypeIntro are both false.
        /// </summary>
        private bool _DefaultShowFirstType = true;
        /// <summary>
        /// 默认显示第一个类别信息
        /// </summary>
        [DisplayName("默认显示第一个类别"), NotifyParentProperty(true), Description("当显示类别信息的时候生效,未开启时未输入类别参数则显示默认的文本"), Category("常用选项")]
        public virtual bool DefaultShowFirstType
        {
            get { return _DefaultShowFirstType; }
            set { _DefaultShowFirstType = value; }
        }
        /// <summary>
        /// Content serialization makes the designer persist the members of this object rather than
        /// the reference. When Ec.Code is non-empty, Render runs it and writes only the empty
        /// wrapping span.
        /// </summary>
        public ExecCode ec = new ExecCode();
        /// <summary>
        /// 自定义执行成分
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("执行代码"), Description("自定义代码"), DisplayName("自定义代码")]
        public ExecCode Ec
        {
            get { return ec; }
        }
        /// <summary>
        /// 是否自动过滤图片
        /// </summary>
        private bool _IsRemoveImage = false;
        /// <summary>
        /// Applied to the bound field in GetData and again in Render, so images are removed from
        /// both bound and manually set text.
        /// </summary>
        [Category("常用选项"), NotifyParentProperty(true), Browsable(true)]
        [DisplayName("是否过滤图片"), Description("是否自动过滤显示内容的图片")]
        public bool IsRemoveImage
        {
            get { return _IsRemoveImage; }
            set { _IsRemoveImage = value; }
        }
        /// <summary>
        /// 是否自动过滤HTML标签
        /// </summary>
        private bool _IsFilterHtmlTag = false;
        /// <summary>
        /// When false and CutWords is 0, FilterHtmlTag keeps the markup and may only rewrite img
        /// src attributes.
        /// </summary>
        [NotifyParentProperty(true), Description("是否自动过滤HTML标签"), Category("常用选项"), Browsable(true), DisplayName("是否过滤HTML标签")]
        public bool IsFilterHtmlTag
        {
            get { return _IsFilterHtmlTag; }
            set { _IsFilterHtmlTag = value; }
        }
        /// <summary>
        /// 显示日期的各种内容
        /// </summary>
        private DateShowFormat _ShowDateContent = DateShowFormat.完整显示;
        [DisplayName("显示日期内容"), Description("设置显示日期:年,月,日的内容部分"), NotifyParentProperty(true), Browsable(true), Category("常用选项")]
        public DateShowFormat ShowDateContent
        {
            get { return _ShowDateContent; }
            set { _ShowDateContent = value; }
        }
        /// <summary>
        /// 数据类型
        /// </summary>
        private Enums.DataType _DataType = Enums.DataType.PC数据;
        [DisplayName("数据类型"), Description("设置获取的数据类型"), Category("常用选项")]
        public Enums.DataType DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }
        /// <summary>
        /// Groups the member-login settings under one expandable entry. GetData records the login
        /// state in UserLogined on each load, and Render chooses the span class from it.
        /// </summary>
        [Serializable]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class ReleUser
        {
            /// <summary>
            /// When true and no member is logged in, GetData returns before any statistics or data
            /// binding, so Text keeps its default.
            /// </summary>
            private bool _Open;

            /// <summary>
            /// 是否开启
            /// </summary>
            [NotifyParentProperty(true), Browsable(true)]
            [DisplayName("启用关联会员"), Description("设置是否启用关联到会员")]
            public bool Open
            {
                get { return _Open; }
                set { _Open = value; }
            }
            /// <summary>
            /// Written as the span class for visitors who are not logged in. Render uses a class
            /// only when this is non-empty, in both login states.
            /// </summary>
            private string _BeforeLoginStyle = string.Empty;

            /// <summary>
            /// 登陆前样式
            /// </summary>
            [NotifyParentProperty(true), Browsable(true)]
            [DisplayName("登陆前样式"), Description("设置会员未登陆时执行的样式")]
            public string BeforeLoginStyle
            {
                get { return _BeforeLoginStyle; }
                set { _BeforeLoginStyle = value; }
            }
            /// <summary>
            /// Written as the span class after login, but only when BeforeLoginStyle is also
            /// non-empty. With an empty BeforeLoginStyle, Render writes a plain span in both
            /// states.
            /// </summary>
            private string _AfterLoginStyle = string.Empty;

            /// <summary>
            /// 登陆后样式
            /// </summary>
            [NotifyParentProperty(true), Browsable(true)]
            [DisplayName("登陆后样式"), Description("设置会员登陆后执行的样式")]
            public string AfterLoginStyle
            {
                get { return _AfterLoginStyle; }
                set { _AfterLoginStyle = value; }
            }
            /// <summary>
            /// Runtime state rather than a design setting, so it is hidden. It is rewritten by
            /// GetData each time Open is true.
            /// </summary>
            private bool _UserLogined = false;

            /// <summary>
            /// 记录用户是否登陆
            /// </summary>
            [Description("获取或设置登陆状态"), DisplayName("记录用户是否登陆"), Browsable(false)]
            public bool UserLogined
            {
                get { return _UserLogined; }
                set { _UserLogined = value; }
            }
        }

        /// <summary>
        /// 关联会员设置
        /// </summary>
        private ReleUser _User = new ReleUser();
        /// <summary>
        /// Getter only; the designer edits the nested ReleUser through Content serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("关联会员"), NotifyParentProperty(true), DisplayName("关联会员设置"), Description("设置关联会员设置")]
        public ReleUser User
        {
            get { return _User; }
        }
        #region 栏目数据统计
        /// <summary>
        /// 是否开启栏目数据统计
        /// </summary>
        private bool _IsStatistics = false;
        /// <summary>
        /// GetData checks this before the e-commerce flag, so when both are on only the column
        /// count runs. Both paths return without reading DataSource.
        /// </summary>
        [Category("栏目数据统计"), Description("是否开启栏目数据统计,只统计与栏目相关的数据,优先于电商数据统计"), DisplayName("是否开启栏目数据统计")]
        public bool IsStatistics
        {
            get { return _IsStatistics; }
            set { _IsStatistics = value; }
        }
        private string _BindNavId = string.Empty;
        /// <summary>
        /// Must parse to a positive integer; otherwise NivaStatistics returns without touching
        /// Text.
        /// </summary>
        [DisplayName("栏目ID"), Description("栏目ID"),Category("栏目数据统计")]
        public virtual string BindNavId
        {
            get { return _BindNavId; }
            set { _BindNavId = value; }
        }
        private string _BindTypeId = string.Empty;
        /// <summary>
        /// A value that does not parse, or is 0 or below, counts across every type id of the
        /// navigation. A positive id counts that type and all its descendants.
        /// </summary>
        [Category("栏目数据统计"), Description("类别ID,当为空或小于零时，统计该栏目下的所有数据"), DisplayName("类别ID")]
        public virtual string BindTypeId
        {
            get { return _BindTypeId; }
            set { _BindTypeId = value; }
        }
        private NaviStatisticsType _NaviStatistics = NaviStatisticsType.内容数据个数;
        [Description("统计类型,产品评论个数需要传入ID参数"), Category("栏目数据统计"), DisplayName("统计类型")]
        public virtual NaviStatisticsType NaviStatistics
        {
            get { return _NaviStatistics; }
            set { _NaviStatistics = value; }
        }
        #endregion
        #region 电商数据统计
        /// <summary>
        /// Read only when IsStatistics is false. The product id comes from the Id query value, and
        /// a missing or non-positive id shows "0".
        /// </summary>
        private bool _IsEBussinessStatistics = false;
        /// <summary>
        /// 是否开启电商数据统计
        /// </summary>
        [Category("电商数据统计"), Description("是否开启电商数据统计,只统计与电商相关的数据,优先于常用选项"), DisplayName("是否开启电商数据统计")]
        public virtual bool IsEBussinessStatistics
        {
            get { return _IsEBussinessStatistics; }
            set { _IsEBussinessStatistics = value; }
        }
        private EBussinessStatisticsType _EBusinessStatistics = EBussinessStatisticsType.已销售产品数量;
        [Description("已销售产品数量和已兑换礼品数量需要传入产品ID参数"), Category("电商数据统计"), DisplayName("统计类型")]
        public virtual EBussinessStatisticsType EBusinessStatistics
        {
            get { return _EBusinessStatistics; }
            set { _EBusinessStatistics = value; }
        }
        #endregion
        /// <summary>
        /// A non-empty value makes OnLoad call GetNavigate instead of GetData, so statistics,
        /// DataSource and member checks are all skipped.
        /// </summary>
        private string _NData_NID = string.Empty;
        [DisplayName("栏目ID"), Description("设置需要显示栏目名称的栏目ID,不兼容其他大项属性"), Category("显示栏目信息")]
        public virtual string NData_NID
        {
            get { return _NData_NID; }
            set { _NData_NID = value; }
        }

        /// <summary>
        /// The navigation property read by GetNavigate; when it is empty, Text is left unchanged.
        /// </summary>
        private string _NData_Field = "Name";
        [DisplayName("显示字段"), Description("设置需要显示栏目信息的内容"), Category("显示栏目信息")]
        public virtual string NData_Field
        {
            get { return _NData_Field; }
            set { _NData_Field = value; }
        }
        #endregion
        #region Method
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="TypeId"></param>
        private void GetData(int id, int TypeId, int page)
        {

            #region 用户未登陆,根据会员属性绑定
            // The login check runs first, so with Open set an anonymous visitor gets no statistics
            // and no bound data.
            if (User.Open)
            {
                if (SolteVex.Site.Service.User.Current().IsLogin)
                {
                    User.UserLogined = true;
                }
                else
                {
                    User.UserLogined = false;
                    return;
                }
            }
            #endregion
            #region 绑定栏目统计属性
            // Each statistics branch writes Text itself and returns, so the DataSource parsing
            // below is not reached.
            if (IsStatistics)
            {
                #region 栏目统计
                NivaStatistics();
                #endregion
                return;
            }
            #endregion
            #region 绑定电商统计属性
            if (IsEBussinessStatistics)
            {
                #region 电商统计
                EBStatistics();
                #endregion
                return;
            }
            #endregion
            #region 为数据源设置提示
            if (string.IsNullOrEmpty(DataSource))
            {
                return;
            }
            #endregion
            #region ininit
            SolteVex.Site.Business.Navigate.Base.IService include = null;//数据包含的数据对象
            string navId = string.Empty;//栏目id
            string table = string.Empty;//表
            string typeids = string.Empty;//类别id
            string sqlTypeS = string.Empty;//使用字符方式的sql语句
            string where = string.Empty;//内容筛选条件
            string order = string.Empty;//排序
            #endregion
            // Fills the ref variables from DataSource and returns a list of ids. That list is only
            // used when type info is shown without a TypeId query value.
            string ids = PublicFunction.GetSqlCondition(DataSource, ref navId, ref table, ref typeids, ref sqlTypeS, ref where, ref order);


            // A default order is supplied only for content tables; for other tables an empty order
            // is passed on to the queries as is.
            if (string.IsNullOrEmpty(order))
            {
                if (SolteVex.Site.Business.Navigate.Base.TableToNavigateType.Create(table).TableType ==SitePublicEnum.TableType.内容)
                {
                    order = "[Order],[DateTime] desc";
                }
            }
            #region 使用属性绑定
            if (IsChange)//使用url变化相应的绑定记录(只能绑定一条记录)
            {
                if (IsShowTypeIntro)//显示类别信息
                {
                    if (TypeId != -1)//根据URL的参数显示相应类别信息
                    {
                        // A type whose IsShow property is false is discarded, so a hidden type
                        // binds nothing and the default text stays.
                        include = DataFactory.CreateByTable(table).CreateType(TypeId);
                        if (!((DataHelper.IData)include).GetPropertyToBool("IsShow"))
                        {
                            include = null;
                        }
                    }
                    else//根据数据源参数显示相应类别信息
                    {
                        if (!DefaultShowFirstType)
                        {
                            return;
                        }
                        // With no ids in the source, the first visible type of the navigation is
                        // taken, sorted by [Order]. navId is placed directly into the condition.
                        if (string.IsNullOrEmpty(ids))
                        {
                            List<IDataType> types = DataCollectionFactory.CreateByTable(table).CreateTypeCollection().ChildrensByObject("NavigateId =" + navId + " and IsShow", "[Order]", 0, 1);
                            include = types.Count == 0 ? null : types[0];
                        }
                        else
                        {
                            // The ids are placed into an IN list and the first visible type is
                            // taken, using the source's order.
                            List<IDataType> types = DataCollectionFactory.CreateByTable(table).CreateTypeCollection().ChildrensByObject("Id in (" + ids.ToString() + ") and IsShow", order, 0, 1);
                            include = types.Count == 0 ? null : types[0];
                        }
                    }
                }
                else//显示详细内容
                {
                    if (id != -1)
                    {
                        if (IsShowComments)
                        {
                            // The table name is lower-cased first, so the source's casing does not
                            // matter. The count replaces Text directly and skips field binding and
                            // paging.
                            if (table.ToLower() == "t_productcomments")
                            {
                                this.Text = SolteVex.Site.Service.Product.Create(id).CommentCount.ToString();
                                return;
                            }
                            else if (table.ToLower() == "t_newscomments")
                            {
                                this.Text = SolteVex.Site.Business.Navigate.Public.NewsCommentCollection.Create(SolteVex.Site.Business.Navigate.Public.News.Create(id)).Count(string.Empty).ToString();
                                return;
                            }
                            else
                            {
                                // This notice goes straight into the response, not into Text, so
                                // it appears at the point of the write rather than inside the
                                // control's span.
                                this.Page.Response.Write("<p  style=\"color:red;font-size:18px;\">属性'文本是否显示评论个数'只针对评论表的数据源</p>");
                                return;
                            }
                        }
                        else
                        {
                            include = DataFactory.CreateByTable(table).CreateGeneral(id);
                        }
                    }
                    else
                    {
                        // TypeId without Id: take the top content record, by [Order] and newest
                        // [DateTime], from that type or any descendant type.
                        if (TypeId != -1)
                        {
                            string nativeName =string.Empty;
                            // The type table comes from the table's navigation type when the
                            // source names no navigation; otherwise it comes from the navigation
                            // itself.
                            if (string.IsNullOrEmpty(navId))
                            {
                                nativeName = SolteVex.Site.Business.Navigate.Base.TableToNavigateType.Create(table).NavigateType.TypeTable;
                            }
                            else
                            {
                                nativeName = ((SolteVex.Site.Business.Navigate.Base.DataNavigate)SolteVex.Site.Business.Navigate.Public.Navigate.Create(_Convert.StrToLong(navId, -1))).TypeTable;
                            }                            
                            // Example: TypeId 5 with descendants 8 and 9 builds "5,8,9" and the
                            // filter "[TypeId] in (5,8,9)". With no descendants the string is "5"
                            // and the filter becomes "[TypeId]=5". Either way it replaces the
                            // where parsed from DataSource.
                            StringBuilder typeIdList = new StringBuilder(TypeId.ToString());
                            DataFactory.CreateByTable(nativeName).CreateType(TypeId).ChildrensWithSub(string.Empty).ForEach(item =>
                            {
                                typeIdList.Append(",").Append(((DataHelper.IData)item).ID);
                            });
                            string tids = typeIdList.ToString();
                            where = (tids.Contains(",") ? "[TypeId] in (" + tids + ")" : "[TypeId]=" + tids);
                            typeIdList = null;
                            List<IDataContent> matches = DataCollectionFactory.CreateByTable(table).CreateContentCollection().ChildrensByObject(where, "[Order],[DateTime] desc", 0, 1);
                            include = matches.Count == 0 ? null : matches[0];
                        }
                        else
                        {
                            // Neither Id nor TypeId: the source's where and SQL fragment are
                            // joined with "and". For example, "a=1" and "b=2" give "a=1 and b=2",
                            // and if only one is set it is used alone.
                            if (!string.IsNullOrEmpty(where))
                            {
                                if (!string.IsNullOrEmpty(sqlTypeS))
                                {
                                    where = where + " and " + sqlTypeS;
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(sqlTypeS))
                                {
                                    where = sqlTypeS;
                                }
                            }
                            // Only the first returned record is bound; an empty result leaves
                            // include null.
                            List<SolteVex.Site.Business.Navigate.Base.IService> matches = DataCollectionFactory.CreateByTable(table).CreateGeneral().ChildrensByObject(where, order, 0, 1);
                            include = matches.Count == 0 ? null : matches[0];
                        }
                    }
                }
            }
            else//使用属性绑定(不处理类别状态)
            {
                // Without IsChange the query values play no part; with no table in the source
                // nothing is queried and include stays null.
                if (!string.IsNullOrEmpty(table))//数据源数据设置完成url
                {
                    if (!string.IsNullOrEmpty(where))
                    {
                        if (!string.IsNullOrEmpty(sqlTypeS))
                        {
                            where = where + " and " + sqlTypeS;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(sqlTypeS))
                        {
                            where = sqlTypeS;
                        }
                    }
                    List<SolteVex.Site.Business.Navigate.Base.IService> matches = DataCollectionFactory.CreateByTable(table).CreateGeneral().ChildrensByObject(where, order, 0, 1);
                    include = matches.Count == 0 ? null : matches[0];
                }
            }
            #endregion
            // Nothing matched, or the type was hidden: Text, spanName and LinkUrl keep their
            // current values.
            if (include == null)
            {
                return;
            }
            #region 绑定显示数据到控件
            // RemoveImage runs before paging, so the "[$]" split works on text that has already
            // lost its img tags.
            if (!string.IsNullOrEmpty(BindField))
            {
                this.Text = RemoveImage(((DataHelper.IData)include).GetPropertyToString(BindField));
                singleId = this.ClientID + ((DataHelper.IData)include).ID;
                spanName = "name=\"" + singleId + "|" + table + "|Id|" + ((DataHelper.IData)include).ID + "|" + BindField + "\"";
                // Paging replaces Text with one piece. For example, "a[$]b[$]c" with page 2 yields
                // "b".
                if (this.IsPager)
                {
                    this.Text = GetPagerText(this.Text, page);
                }
            }
            if (!string.IsNullOrEmpty(LinkBindField))
            {
                this.LinkUrl += ((DataHelper.IData)include).GetPropertyToString(LinkBindField);
            }
            #endregion
        }
        /// <summary>
        /// 获取栏目数据
        /// </summary>
        private void GetNavigate()
        {
            if (string.IsNullOrEmpty(NData_Field))
            {
                return;
            }
            // NData_NID is parsed as a long with -1 as the fallback, and the named property is
            // read from that navigation object.
            this.Text = ((SolteVex.Site.Service.Base.Service)SolteVex.Site.Business.Navigate.Public.Navigate.Create(_Convert.StrToLong(NData_NID, -1))).GetPropertyToString(NData_Field);
        }
        /// <summary>
        /// 月份简称
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        private string MonthShort(int month)
        {
            // Any month outside 1 to 12 returns an empty string. Not every abbreviation is three
            // letters: June, July and Sept are longer.
            string monthShort = "";
            switch (month)
            {
                case 1:
                    monthShort = "Jan";
                    break;
                case 2:
                    monthShort = "Feb";
                    break;
                case 3:
                    monthShort = "Mar";
                    break;
                case 4:
                    monthShort = "Apr";
                    break;
                case 5:
                    monthShort = "May";
                    break;
                case 6:
                    monthShort = "June";
                    break;
                case 7:
                    monthShort = "July";
                    break;
                case 8:
                    monthShort = "Aug";
                    break;
                case 9:
                    monthShort = "Sept";
                    break;
                case 10:
                    monthShort = "Oct";
                    break;
                case 11:
                    monthShort = "Nov";
                    break;
                case 12:
                    monthShort = "Dec";
                    break;
                default:
                    break;
            }
            return monthShort;
        }
        /// <summary>
        /// 移除图片
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string RemoveImage(string text)
        {
            // Both GetData and Render call this, and it returns the input unchanged unless
            // IsRemoveImage is set.
            if (!IsRemoveImage)
            {
                return text;
            }
            string outHtml = "";
            // Searching uses a lower-cased copy, so "<IMG" is matched as well, while the kept text
            // retains its original casing.
            int startPos = text.ToLower().IndexOf("<img");
            while(startPos >= 0)
            {
                // Each pass keeps the text before the tag and drops everything up to the next '>'.
                // For example, "a<img src=x>b" becomes "ab".
                outHtml += text.Substring(0, startPos);
                text = text.Substring(startPos + 4);
                startPos = text.ToLower().IndexOf(">");
                text = text.Substring(startPos + 1);
                startPos = text.ToLower().IndexOf("<img");
            }
            return outHtml + text;
        }
        /// <summary>
        /// 获取分页文本
        /// </summary>
        /// <param name="text">文本</param>
        /// <param name="page">页数</param>
        /// <returns></returns>
        private string GetPagerText(string text, int page)
        {
            string ClearText = "";
            if (!string.IsNullOrEmpty(text))
            {
                // These three characters form the "[$]" page marker that IsPager expects in the
                // text.
                char[] tfStrOperators = new char[3];
                tfStrOperators[0] = '[';
                tfStrOperators[1] = '$';
                tfStrOperators[2] = ']';
                // The split is on the whole marker "[$]", with empty pieces dropped. For example,
                // "a[$]b" gives ["a","b"], and page 2 returns "b".
                String[] TF_Array = text.Split(new string[] { new string(tfStrOperators) }, StringSplitOptions.RemoveEmptyEntries);
                // A page past the number of pieces returns an empty string. OnLoad rejects pages
                // of 0 or below, so page-1 stays non-negative on that path.
                if ((TF_Array != null) && (TF_Array.Length > 0) && (page <= TF_Array.Length))
                {
                    ClearText = TF_Array[page-1];
                }
            }
            return ClearText;
        }
        /// <summary>
        /// 过滤文本中的HTML标签
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string FilterHtmlTag(string text)
        {
            // Markup is kept only when neither tag filtering nor truncation is requested; either
            // one sends the text through the site-wide filter.
            if (!IsFilterHtmlTag && CutWords == 0)
            {
                //如果不自动过滤HTML标签并且无需截取字数,只将img替换为真实的图片路径
                if (SitePublicValue.SiteInfo.DesignFrom > 0 && text.Contains("<img"))
                {
                    // The first src after each "<img" is renamed, so `<img class="a" src="x.jpg">`
                    // becomes `<img class="a" data-original="x.jpg">`. The other attributes are
                    // left unchanged.
                    text = Regex.Replace(text, @"(<img.*?)src\s*(=)", "$1data-original$2");
                }
                return text;
            }
            return SitePublicFunction.FilterHtmlTag(text);
        }
        /// <summary>
        /// 转换成指定格式的日期文本
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="formatdate"></param>
        /// <returns></returns>
        private string DateContent(string year,string month, string day, string formatdate)
        {
            // Example with the "1974-03-07" pattern: the parts are the four-digit year, "03" and
            // "07". The year-only mode returns just the year part, and the full mode returns the
            // joined string.
            switch (ShowDateContent)
            {
                case DateShowFormat.完整显示:
                    return formatdate;
                case DateShowFormat.只显示年:
                    return year;
                case DateShowFormat.只显示月:
                    return month;
                case DateShowFormat.只显示日:
                    return day;
                default:
                    return string.Empty;
            }
        }
        private void NivaStatistics()
        {
            // The guard repeats GetData's check, so calling this while the flag is off does
            // nothing.
            if (!IsStatistics)
            {
                return;
            }
            int navgId = _Convert.StrToInt(BindNavId, -1);
            if (navgId <= 0)
            {
                return;
            }
            SolteVex.Site.Business.Navigate.Public.Navigate nNavigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(navgId);
            // A navigation that does not exist, or lacks a content or type table, shows "0"
            // instead of querying.
            if (((SolteVex.Site.Service.Base.Service)nNavigate).ID < 1 || string.IsNullOrEmpty(((SolteVex.Site.Business.Navigate.Base.DataNavigate)nNavigate).ContentTable) || string.IsNullOrEmpty(((SolteVex.Site.Business.Navigate.Base.DataNavigate)nNavigate).TypeTable))
            {
                this.Text = "0";
                return;
            }
            long count = 0;
            if (this.NaviStatistics == NaviStatisticsType.内容数据个数)
            {
                if (_Convert.StrToInt(this.BindTypeId, -1) <= 0)
                {
                    // Counts content across every type id the navigation reports, placed into a
                    // TypeId IN list.
                    count = nNavigate.ContentCollection.Count("TypeId in (" + nNavigate.AllTypeIDS + ")");
                }
                else
                {
                    IDataType types = nNavigate.CreateType(_Convert.StrToLong(this.BindTypeId, -1));
                    // Builds the type and its descendants as in GetData. For example, type 5 with
                    // children 8 and 9 counts "TypeId in (5,8,9)", and a type with no children
                    // counts "TypeId=5".
                    StringBuilder typeids = new StringBuilder(((DataHelper.IData)types).ID.ToString());                    
                    types.ChildrensWithSub(string.Empty).ForEach(item =>
                    {
                        typeids.Append(",").Append(((DataHelper.IData)item).ID);
                    });
                    string tids = typeids.ToString();
                    count = nNavigate.ContentCollection.Count(tids.Contains(",") ? "TypeId in (" + typeids + ")" : "TypeId=" + typeids);
                    typeids = null;
                }
            }
            else if (this.NaviStatistics == NaviStatisticsType.评论个数)
            {
                // A comment count needs the Id query value; a missing or non-positive value puts a
                // red error message into Text.
                long id = HttpContext.Current.Request["Id"] == null ? -1 : _Convert.StrToLong(HttpContext.Current.Request["Id"].ToString(), -1);
                if (id <= 0)
                {
                    this.OutErrorTip("请提供ID参数");
                    return;
                }
                // Only product and news navigations are counted; any other data type leaves count
                // at 0 and shows "0".
                if (((SolteVex.Site.Business.Navigate.Base.DataNavigate)nNavigate).DataTypeId == (int)SitePublicEnum.NavigateDataType.产品)
                {
                    count = SolteVex.Site.Service.ProductCommentCollection.Create(SolteVex.Site.Service.Product.Create(id)).Count(string.Empty);
                }
                else if (((SolteVex.Site.Business.Navigate.Base.DataNavigate)nNavigate).DataTypeId == (int)SitePublicEnum.NavigateDataType.新闻)
                {
                    count = SolteVex.Site.Business.Navigate.Public.NewsCommentCollection.Create(SolteVex.Site.Business.Navigate.Public.News.Create(id)).Count(string.Empty);
                }
            }
            this.Text = count.ToString();
        }
        /// <summary>
        /// 电商统计
        /// </summary>
        private void EBStatistics()
        {
            if (!IsEBussinessStatistics)
            {
                return;
            }
            // A missing or unparsable Id gives -1 and falls into the "0" result below.
            long id = _Convert.StrToLong(HttpContext.Current.Request["Id"],-1);
            string where = string.Empty;
            List<SolteVex.Site.Service.Base.IService> sum = null;
            if (id < 1)
            {
                Text = "0";
                return;
            }
            if (EBusinessStatistics == EBussinessStatisticsType.已销售产品数量)
            {
                if (id <= 0)
                {
                    this.OutErrorTip("请提供ID参数");
                    return;
                }
                where = "[OrderId] in (select Id from F8_Orders where [Status]>1 and [PayType]<>2) and [ProductId]=" + id;
                // Sums Quantity over the matching order details; the total is read from the
                // Quantity property of the first returned row.
                sum = SolteVex.Site.Service.OrderDetailCollection.Create().Sum(new string[] {"Quantity"}, where, null);
            }
            else if (EBusinessStatistics == EBussinessStatisticsType.已兑换礼品数量)
            {
                if (id <= 0)
                {
                    this.OutErrorTip("请提供ID参数");
                    return;
                }
                where = "[OrderId] in (select Id from F8_Orders where [Status]>1 and [PayType]=2) and [ProductId]=" + id;
                sum = SolteVex.Site.Service.OrderDetailCollection.Create().Sum(new string[] { "Quantity" }, where, null);
            }
            // No rows, or an unmatched statistics type, shows "0" rather than an empty string.
            if (sum == null || sum.Count == 0)
            {
                this.Text = "0";
                return;
            }
            this.Text = ((DataHelper.IData)sum[0]).GetPropertyToString("Quantity");
        }
        /// <summary>
        /// 显示文本点击次数
        /// </summary>
        /// <returns></returns>
        private string OnclickNumber()
        {
            // Returns an empty string unless click counting is on. Render writes the result before
            // the opening span.
            if (!IsShowClientCount)
            {
                return string.Empty;
            }
            // Without a positive Id query value there is no record to count, so no script is
            // emitted.
            long id = HttpContext.Current.Request["Id"] == null ? -1 : _Convert.StrToLong(HttpContext.Current.Request["Id"].ToString(), -1);
            if (id <= 0)
            {
                return string.Empty;
            }
            string navId = "",table = "",typeids="",sqlTypeS="",where="",order="";
            // Only the navigation id and table are used here; the other parsed values are
            // discarded.
            PublicFunction.GetSqlCondition(DataSource, ref navId, ref table, ref typeids, ref sqlTypeS, ref where, ref order);
            // Logs a configuration error when the source names neither a navigation nor a table,
            // or when BindField is empty.
            if((_Convert.StrToInt(navId,-1) < 1 && string.IsNullOrEmpty(table)) || string.IsNullOrEmpty(BindField))
            {
                SitePublicFunction.SysError(new Exception("请给控件" + this.ClientID + "设置数据源和文本绑定字段"));
                return string.Empty;
            }
            if (string.IsNullOrEmpty(table))
            {
                return string.Empty;
            }
            // The script posts field, navigation id, record id and tid, and writes the reply into
            // the element with this ClientID. tid is 10000 plus the table's ID, so table ID 7
            // sends 10007.
            return "<script type='text/javascript'>" + "AjaxMethod('Common','UpdateClickCount',{field:'" + BindField + "',nid:" + _Convert.StrToInt(navId, -1) + ",tid:" + (10000L + ((SolteVex.Site.Service.Base.Service)SolteVex.Site.Business.Navigate.Base.Table.Create(table)).ID) + ",id:" + id + "},function(data){$('#" + this.ClientID + "').html(data);});" + "</script>";
        }
        /// <summary>
        /// 错误信息显示
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        private void OutErrorTip(string erMsg)
        {
            // The message replaces Text, and Render then filters, truncates and wraps it like any
            // other text.
            Text = "<p style=\"font-size:20px;color:red;\">错误提示：" + erMsg + "</p>";
        }
        /// <summary>
        /// 判断设置控件时是否设置有错误
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        private bool CheckError(HtmlTextWriter writer)
        {
            // Writes the first problem found and returns true. The type-table check is matched on
            // the "types&" substring of DataSource, ignoring case.
            if (DataSource.ToLower().Contains("types&"))
            {
                if (!IsShowTypeIntro)
                {
                    writer.Write("<p style=\"color:red;width:200px;font-size:12px\">必须解决的一个已知错误：数据源绑定的是类别表必须将属性“文本是否显示类别信息”设置为true，点击我设置属性</p>");
                    return true;
                }
            }
            else
            {
                if (IsShowTypeIntro)
                {
                    writer.Write("<p style=\"color:red;width:200px;font-size:12px\">必须解决的一个已知错误：数据源绑定的是非类别表必须将属性“文本是否显示类别信息”设置为false，点击我设置属性</p>");
                    return true;
                }
            }
            // Showing only part of a date needs a DateShowType pattern, and is accepted only for
            // non-type sources.
            if (ShowDateContent != DateShowFormat.完整显示)
            {
                if (string.IsNullOrEmpty(DateShowType))
                {
                    writer.Write("<p style=\"color:red;width:200px;font-size:12px\">必须解决的一个已知错误：设置了显示日期内容，必须设置日期格式</p>");
                    return true;
                }
                if (DataSource.ToLower().Contains("types&"))
                {
                    writer.Write("<p style=\"color:red;width:200px;font-size:12px\">必须解决的一个已知错误：设置了显示日期内容，目前只支持内容表</p>");
                    return true;
                }
            }
            return false;
        }
        private string CutString(string inputString, int len)
        {
            // The text is trimmed before measuring. Text of len characters or fewer comes back
            // without "...".
            inputString = inputString.Trim();
            var idx = inputString.ToCharArray();
            if (idx.Length <= len)
            {
                return inputString;
            }
            var sb = new StringBuilder();
            int j = 1;
            foreach (var i in idx)//foreach一个一个的循环字符串与一个一个的字符  
            {
                sb.Append(i.ToString());
                // j starts at 1, so exactly len characters are kept. For example, "abcdef" with
                // len 3 gives "abc...".
                if (++j > len)//超过指定数退出循环  
                {
                    break;
                }
            }
            sb.Append("...");
            return sb.ToString();
        }
        #endregion

        #region Render
        protected override void OnLoad(EventArgs e)
        {
            // Click-count mode skips all binding; the span stays empty until the script from
            // OnclickNumber fills it.
            if (IsShowClientCount)
            {
                this.Text = string.Empty;
                return;
            }
            int id = -1;
            int TypeId = -1;
            int page = 1;
            // A present Id that is not a positive integer logs an error and stops loading, leaving
            // the default text. TypeId and Page are checked the same way below.
            if (this.Page.Request["Id"] != null)
            {
                id = _Convert.StrToInt(this.Page.Request["Id"].ToString(), -1);
                if (id <= 0)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (this.Page.Request["TypeId"] != null)
            {
                TypeId = _Convert.StrToInt(this.Page.Request["TypeId"].ToString(), -1);
                if (TypeId <= 0)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (this.Page.Request["Page"] != null)
            {
                page =_Convert.StrToInt(this.Page.Request["Page"].ToString(), 1);
                if (page <= 0)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            // A navigation id takes over entirely; GetData runs only when NData_NID is empty.
            if (string.IsNullOrEmpty(NData_NID))
            {
                GetData(id, TypeId, page);
            }
            else
            {
                GetNavigate();
            }
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer nothing is written, not even the span.
            if (this.DesignMode)
            {
                return;
            }          
            #region 显示数据
            writer.Write(OnclickNumber());//显示文本点击次数
            // The steps run in this order: tag filter, image removal, truncation, then date
            // formatting. Date parsing therefore sees the truncated text, and an ellipsis stops it
            // from parsing.
            string showText = FilterHtmlTag(Text);//过滤文本中的html标签
            if (IsRemoveImage)
            {
                showText = RemoveImage(showText);//过滤文本中的图片
            }
            if (CutWords != 0)
            {
                showText = CutString(showText, CutWords);//截取char
            }
            if (!string.IsNullOrEmpty(DateShowType))
            {
                #region 日期类型替换
                string year="",month="", day="";//返回各个部分
                DateTime formateDate;//需要转换的格式化日期
                // Text that does not parse as a date is left as it is, whatever pattern is set.
                if (DateTime.TryParse(showText, out formateDate))
                {
                    switch (DateShowType)
                    {
                        // Each case label is a sample of its layout. Substring(2, 2) keeps the
                        // last two digits of a four-digit year, and this layout joins year, month
                        // and day with '/' without padding.
                        case "74/3/7":
                            year = formateDate.Year.ToString().Substring(2, 2);
                            month = formateDate.Month.ToString();
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Year.ToString().Substring(2, 2) + "/" + formateDate.Month.ToString() + "/" + formateDate.Day.ToString());
                            break;
                        case "1974年3月7日":
                            year = formateDate.Year.ToString();
                            month = formateDate.Month.ToString();
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Year.ToString() + "年" + formateDate.Month.ToString() + "月" + formateDate.Day.ToString() + "日");
                            break;
                        // Month and day are padded to two digits, both in the separate parts and
                        // in the month/day/year string.
                        case "03/07/1974":
                            year = formateDate.Year.ToString();
                            month = formateDate.Month < 10 ? "0" + formateDate.Month.ToString() : formateDate.Month.ToString();
                            day = formateDate.Day < 10 ? "0" + formateDate.Day.ToString() : formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    (formateDate.Month < 10 ? "0" + formateDate.Month.ToString() : formateDate.Month.ToString()) + "/" +
                                                    (formateDate.Day < 10 ? "0" + formateDate.Day.ToString() : formateDate.Day.ToString()) + "/" +
                                                    formateDate.Year.ToString());
                            break;
                        // Unpadded month and day, then the two-digit year, joined by '/'.
                        case "3/7/74":
                            year = formateDate.Year.ToString().Substring(2, 2);
                            month = formateDate.Month.ToString();
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Month.ToString() + "/" + formateDate.Day.ToString() + "/" + formateDate.Year.ToString().Substring(2, 2));
                            break;
                        case "1974-03-07":
                            year = formateDate.Year.ToString();
                            month = formateDate.Month < 10 ? "0" + formateDate.Month.ToString() : formateDate.Month.ToString();
                            day = formateDate.Day < 10 ? "0" + formateDate.Day.ToString() : formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Year.ToString() +
                                                    "-" + (formateDate.Month < 10 ? "0" + formateDate.Month.ToString() : formateDate.Month.ToString()) +
                                                    "-" + (formateDate.Day < 10 ? "0" + formateDate.Day.ToString() : formateDate.Day.ToString()));
                            break;
                        // Day first, then month and the two-digit year, none padded.
                        case "7/3/74":
                            year = formateDate.Year.ToString().Substring(2, 2);
                            month = formateDate.Month.ToString();
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Day.ToString() + "/" + formateDate.Month.ToString() + "/" + formateDate.Year.ToString().Substring(2, 2));
                            break;
                        // The full string pads both day and month to two digits, while the day
                        // returned alone keeps its natural width.
                        case "7/03/74":
                            year = formateDate.Year.ToString().Substring(2, 2);
                            month = formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString();
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    (formateDate.Day >= 10 ? formateDate.Day.ToString() : "0" + formateDate.Day.ToString()) + "/" +
                                                    (formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString()) + "/" +
                                                    formateDate.Year.ToString().Substring(2, 2));
                            break;
                        // Day, month and four-digit year joined by '.', with day and month padded.
                        case "07.03.1974":
                            year = formateDate.Year.ToString();
                            month = formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString();
                            day = formateDate.Day >= 10 ? formateDate.Day.ToString() : "0" + formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    (formateDate.Day >= 10 ? formateDate.Day.ToString() : "0" + formateDate.Day.ToString()) + "." +
                                                    (formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString()) + "." +
                                                    formateDate.Year.ToString());
                            break;

                        case "07.03.74":
                            year = formateDate.Year.ToString().Substring(2, 2);
                            month = formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString();
                            day = formateDate.Day >= 10 ? formateDate.Day.ToString() : "0" + formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    (formateDate.Day >= 10 ? formateDate.Day.ToString() : "0" + formateDate.Day.ToString()) + "." +
                                                    (formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString()) + "." +
                                                    formateDate.Year.ToString().Substring(2, 2));
                            break;
                        // Unpadded day, padded month and four-digit year joined by '-'.
                        case "7-03-1974":
                            year = formateDate.Year.ToString();
                            month = formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString();
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Day.ToString() + "-" +
                                                    (formateDate.Month >= 10 ? formateDate.Month.ToString() : "0" + formateDate.Month.ToString()) + "-" +
                                                    (formateDate.Year.ToString()));
                            break;
                        // The month part is the MonthShort abbreviation; the full string pads the
                        // day and keeps the abbreviation's capitalization.
                        case "07-mar-1974":
                            year = formateDate.Year.ToString();
                            month = MonthShort(formateDate.Month);
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    (formateDate.Day >= 10 ? formateDate.Day.ToString() : "0" + formateDate.Day.ToString()) + "-" +
                                                    MonthShort(formateDate.Month) + "-" + formateDate.Year.ToString());
                            break;
                        // The full string lower-cases the abbreviation, but the month part
                        // returned alone keeps its capital letter.
                        case "7-mar-74":
                            year = formateDate.Year.ToString().Substring(2, 2);
                            month = MonthShort(formateDate.Month);
                            day = formateDate.Day.ToString();
                            showText = DateContent(year,
                                                    month,
                                                    day,
                                                    formateDate.Day.ToString() + "-" + MonthShort(formateDate.Month).ToLower() + "-" + formateDate.Year.ToString().Substring(2, 2));
                            break;
                        default:
                            break;
                    }
                }
                #endregion
            }
            // The wrapper is added only for content display without the first-type default, when
            // IsEPlus is set, GetData bound a record, and the text contains nothing that looks
            // like a tag.
            if (!IsShowTypeIntro && !DefaultShowFirstType && SitePublicValue.IsEPlus && (!string.IsNullOrEmpty(spanName) && !Regex.IsMatch(showText, "</?[^>]*>")))
            {
                showText = "<!--ea_span" + singleId + "--><span " + spanName + ">" + showText + "</span><!--ea_span" + singleId + "-->";
            }
            #region 绑定关联会员的控件-突出显示                      
            // Both styled branches require a non-empty BeforeLoginStyle, and the chosen class is
            // written into the same span that carries the ClientID.
            if (User.Open && User.UserLogined && !string.IsNullOrEmpty(User.BeforeLoginStyle))
            {
                writer.Write("<span id='" + this.ClientID + "' class='" + User.AfterLoginStyle + "'>");
            }
            else if (User.Open && !User.UserLogined && !string.IsNullOrEmpty(User.BeforeLoginStyle))
            {
                writer.Write("<span id='" + this.ClientID + "' class='" + User.BeforeLoginStyle + "'>");
            }
            else
            {
                writer.Write("<span id='" + this.ClientID + "'>");
            }
            #endregion
            #region 动态执行代码
            // The code runs with the page as context and the result list is not written, so this
            // branch outputs only the opening and closing span.
            if (!string.IsNullOrEmpty(Ec.Code))
            {
                IList<string> resul = null;
                DynamicCode.CShap.ExecuteCodeBlock(Ec.NameSpace, Ec.MainMethod, Ec.Code, ref resul, this.Page);
            }
            #endregion
            else if (this.IsShowLink)
            {
                // If reading the request throws, the catch writes the same link without the
                // appended parameter.
                try
                {
                    if (IsShowTypeIntro)
                    {
                        // In type mode the TypeId query value is appended, still under the name
                        // "id".
                        writer.Write("<a href=\"" + LinkUrl + (IsAppendParam ? (this.Page.Request["TypeId"] != null ? "?id=" + HttpUtility.UrlEncode(this.Page.Request["TypeId"].ToString()) : "") : "") + "\" target=\"" + Target.ToString() + "\">" + showText + "</a>");
                    }
                    else
                    {
                        writer.Write("<a href=\"" + LinkUrl + (IsAppendParam ? (this.Page.Request["id"] != null ? "?id=" + HttpUtility.UrlEncode(this.Page.Request["id"].ToString()) : "") : "") + "\" target=\"" + Target.ToString() + "\">" + showText + "</a>");
                    }
                }
                catch
                {
                    writer.Write("<a href=\"" + LinkUrl + "\" target=\"" + Target.ToString() + "\">" + showText + "</a>");
                }
            }
            else
            {
                writer.Write(showText);
            }
            // Always closes the span opened above, whichever content branch ran.
            writer.Write("</span>");
            #endregion
        }

        public override void Dispose()
        {           
            // After disposal User returns null, so nothing should read member settings once
            // Dispose has run.
            _User = null;
            base.Dispose();
        }
        #endregion
    }
}
