/*
 * Renders a DataList whose rows come from a query built from the DataBindCode setting and the
 * request's parameters, with its own pager and nested per-row lists. On each load, OnLoad reads
 * TypeId, key, Pars, id, gid, types and rId from the request and hands them to Bind. Bind picks
 * one query path from Rt, IsChange, IsShowChildTypeData and those values, runs it through the
 * database factory, and decorates the rows with hot marks, the product group sort and IP masking.
 * It then assigns the table to the paging DataSource setter and data-binds, and ItemDataBound
 * fills nested lists and counters for each row. Pager links post back a one-based page number that
 * RaisePostBackEvent turns into CurrentPageIndex before raising PageIndexChanged, whose handler
 * rebinds. RenderContents then wraps the items and the pager in either table or flow markup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business;


namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Extends DataList and implements IPostBackEventHandler, so the pager's postback links, which
    /// name this control, are delivered to RaisePostBackEvent.
    /// </summary>
    [ DefaultProperty("Text"),
    ToolboxData("<{0}:CyteNex_DataList runat=server><ItemTemplate></ItemTemplate></{0}:CyteNex_DataList>")]
    public class CyteNex_DataList : DataList, IPostBackEventHandler
    {
        /// <summary>
        /// Total number of rows in the last bound table, not just the rows on the current page.
        /// Bind sets it after DataBind. The pager totals read it, and Render shows EmptyText while
        /// it is 0, which includes the case where binding threw in OnLoad and left it unset.
        /// </summary>
        private int DataCount;
        #region 声明变量
        /// <summary>
        /// 数據集
        /// </summary>
        private DataSet ds = new DataSet();
        /// <summary>
        /// 行Css样式名集
        /// </summary>
        public Hashtable htCss = new Hashtable();
        /// <summary>
        /// 绑定数据表名
        /// </summary>
        private string TbName = "";
        /// <summary>
        /// 导航表Id
        /// </summary>
        private int NavId = -1;
        /// <summary>
        /// 页次文本框
        /// </summary>
        private TextBox tb = new TextBox();
        #endregion

        /// <summary>
        /// 页改变时激发的事件
        /// </summary>
        [
        Category("Event"),
        Browsable(true),
        Description("页改变时激发的事件")
        ]
        public event System.EventHandler PageIndexChanged;

        /// <summary>
        /// Chooses which of NextPrev, NumericPages or MultiStylePage buildPageButton draws; any
        /// other value draws no pager row.
        /// </summary>
        private DataListEnum.PageStyle _PageMode = DataListEnum.PageStyle.NumericPages;
        [Category("自定义属性"),
        Browsable(true),
        Description("分页模式"),
        DisplayName("分页模式"),
        NotifyParentProperty(true)]
        public virtual DataListEnum.PageStyle PageMode
        {
            get { return this._PageMode; }
            set { this._PageMode = value; }
        }

        /// <summary>
        /// Encoded binding description that Bind hands to PublicFunction.GetSqlCondition to obtain
        /// the navigation id, table, columns, conditions, extra conditions and order.
        /// RenderContents also checks whether it contains "types&amp;" to validate
        /// IsShowChildTypeData, and the page-change handler does nothing while it is empty.
        /// </summary>
        private string _DataBindCode = string.Empty;
        [Category("自定义属性"),
        Browsable(true),
        DefaultValue(""),
        Description("数据源绑定"),
        DisplayName("数据源绑定"),
        Editor(typeof(DataBindEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataBindCode
        {
            get { return this._DataBindCode; }
            set { this._DataBindCode = value; }
        }
        /// <summary>
        /// Copied into the PagedDataSource by the DataSource setter. When false, the whole table is
        /// bound as one page, while the pager is still drawn as long as ShowPager is true.
        /// </summary>
        private bool _AllowPaging = false;
        [Category("自定义属性"),
        Browsable(true),
        Description("是否允许分页"),
        DisplayName("是否允许分页")]
        public virtual bool AllowPaging
        {
            get { return this._AllowPaging; }
            set { this._AllowPaging = value; }
        }


        /// <summary>
        /// Used only by the nested child-data query in ItemDataBound for type tables. When true,
        /// the child list takes content from the row's type and from every type whose ParentIDList
        /// contains it, instead of from the row's type alone.
        /// </summary>
        private bool _IsShowByChildTypeContent = false;
        [
        Category("自定义属性"),
        Browsable(true),
        Description("嵌套的子列表是否显示子类别数据"),
        DisplayName("子列表是否显示子类别内容"),
        ]
        public virtual bool IsShowByChildTypeContent
        {
            get { return this._IsShowByChildTypeContent; }
            set { this._IsShowByChildTypeContent = value; }
        }

        /// <summary>
        /// When true, the same nested content query adds isHot to its show condition, so only rows
        /// flagged hot are listed under each type.
        /// </summary>
        private bool _IsHotByChildTypeContent = false;
        [
        Category("自定义属性"),
        Browsable(true),
        DisplayName("子列表内容是否热点"),
        Description("子列表内容是否热点,为是时，筛选出是热点的数据。")
        ]
        public virtual bool IsHotByChildTypeContent
        {
            get { return this._IsHotByChildTypeContent; }
            set { this._IsHotByChildTypeContent = value; }
        }

        /// <summary>
        /// Order clause for every nested query in ItemDataBound: child types, comments, related
        /// items and child content. The top-level list is ordered by the order that comes out of
        /// DataBindCode instead.
        /// </summary>
        private string _SortOrder = "[Id]";
        [Category("自定义属性"),
         Browsable(true),
         DisplayName("子列表数据排序"),
         Description("指定排序格式,默认为按Id升序")]
        public virtual string SortOrder
        {
            get { return this._SortOrder; }
            set { this._SortOrder = value; }
        }
        /// <summary>
        /// Gate for the search filter. Unless this is true, Bind discards the clause built from key
        /// or Pars, so a list ignores search input by default.
        /// </summary>
        private bool _ShowSearchResult = false;

        /// <summary>
        /// 是否显示搜索结果
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("是否显示搜索结果"),
        Description("是否显示搜索结果")]
        public virtual bool ShowSearchResult
        {
            get { return this._ShowSearchResult; }
            set { this._ShowSearchResult = value; }
        }

        /// <summary>
        /// Kept in step with CurrentPageIndex by that property's setter. For example, page index 23
        /// with a group size of 10 gives group 2.
        /// </summary>
        private int _CurrentPageButtonGroupIndex = 0;
        /// <summary>
        /// 当前按钮组的序号,序号从0开始
        /// </summary>
        [Category("自定义属性"),
        Browsable(false),
        Description("当前按钮组的序号")]
        public virtual int CurrentPageButtonGroupIndex
        {
            get { return this._CurrentPageButtonGroupIndex; }
            set { this._CurrentPageButtonGroupIndex = value; }
        }
        /// <summary>
        /// Width of the numeric page window. It is also the divisor in both the CurrentPageIndex
        /// setter and the DataSource setter, so it must not be 0 or those divisions throw
        /// DivideByZeroException.
        /// </summary>
        private int _PageButtonGroupSize = 10;
        /// <summary>
        /// 每次显示页码数
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("每次显示页码数"),
        Description("每次显示页码数")]
        public virtual int PageButtonGroupSize
        {
            get { return this._PageButtonGroupSize; }
            set { this._PageButtonGroupSize = value; }
        }
        /// <summary>
        /// Zero-based page being shown, held in a plain field. Each request starts from the markup
        /// value or 0, and only RaisePostBackEvent moves it before the rebind.
        /// </summary>
        private int _CurrentPageIndex = 0;
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("当前页码"),
        Description("当前页码")]
        public virtual int CurrentPageIndex
        {
            get { return this._CurrentPageIndex; }
            set
            {
                this._CurrentPageIndex = value;
                // Recomputes the group index on every assignment. With a group size of 10, index 9
                // falls in group 0 and index 10 in group 1.
                CurrentPageButtonGroupIndex = value / PageButtonGroupSize;
            }
        }


        /// <summary>
        /// Write-only property that takes a DataTable in place of the inherited data source. It
        /// wraps the table's DefaultView in a PagedDataSource built from the current paging
        /// settings and derives PageCount and PageButtonGroupCount. CurrentPageIndex must already
        /// hold the wanted page when this is assigned, which is why RaisePostBackEvent changes the
        /// index before the rebind happens.
        /// </summary>
        public DataTable DataSource
        {
            set
            {
                PagedDataSource pds = new PagedDataSource();
                pds.AllowPaging = AllowPaging;
                pds.PageSize = PageSize;
                pds.CurrentPageIndex = CurrentPageIndex;
                // Paging over DefaultView means any sort placed on the table's default view, such
                // as the one SortData sets, decides which rows land on each page.
                pds.DataSource = value.DefaultView;
                base.DataSource = pds;

                // PageCount comes from the PagedDataSource; for example, 45 rows with PageSize 10
                // give 5 pages.
                PageCount = pds.PageCount;
                // Ceiling division: 23 pages in groups of 10 give 2, and the remainder of 3 adds
                // one more group, making 3.
                PageButtonGroupCount = PageCount / PageButtonGroupSize;
                if (PageCount % PageButtonGroupSize > 0)
                    PageButtonGroupCount += 1;
            }
        }
        /// <summary>
        /// Assigned only by the DataSource setter; nothing else in the control recomputes it.
        /// </summary>
        private int _PageButtonGroupCount = 0;
        /// <summary>
        /// 当前按钮组总个数
        /// </summary>   
        [Category("自定义属性"),
        Browsable(false),
        Description("当前按钮组总个数")]
        public virtual int PageButtonGroupCount
        {
            get { return this._PageButtonGroupCount; }
            set { this._PageButtonGroupCount = value; }
        }
        /// <summary>
        /// Set by the DataSource setter. RaisePostBackEvent uses it to reject typed page numbers
        /// outside 1 to PageCount, and the pagers use it to decide whether the next and last
        /// controls are links.
        /// </summary>
        private int _PageCount = 0;
        /// <summary>
        /// 总页数
        /// </summary>
        [Category("自定义属性"),
        Browsable(false),
        DisplayName("总页数"),
        Description("总页数")]
        public virtual int PageCount
        {
            get { return this._PageCount; }
            set { this._PageCount = value; }
        }

        /// <summary>
        /// Selects the Bind path. The options are related products read from RelatedProductIds,
        /// related small images read from RelatedImages, and comments for the request id. Any other
        /// value leads to the ordinary list paths driven by TypeId, rId, gid, types and the search
        /// terms.
        /// </summary>
        private DataListEnum.RelatedType _Rt;
        [Category("自定义属性"),
         Browsable(true),
         Description("显示关联数据类型(显示产品关联小图,或者产品关联图,绑定字段名:SmallImageUrl)"),
         DisplayName("显示关联数据类型")]
        public virtual DataListEnum.RelatedType Rt
        {
            get { return this._Rt; }
            set { this._Rt = value; }
        }

        /// <summary>
        /// Read by RenderContents to place the pager above the items, below them, or on both sides
        /// in table layout.
        /// </summary>
        private PagerPosition _PagerPosition;
        /// <summary>
        /// 分页按钮的位置
        /// </summary>  
        [Category("自定义属性"),
        Browsable(true),
        Description("分页按钮的位置"),
        DisplayName("分页按钮位置")]
        public virtual PagerPosition PagerPosition
        {
            get { return this._PagerPosition; }
            set { this._PagerPosition = value; }
        }
        /// <summary>
        /// Applied to the single cell that every pager row is drawn in; when null, the cell is
        /// rendered without any style.
        /// </summary>
        private TableItemStyle _PagerStyle;
        [Category("自定义属性"),
        Browsable(true),
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        DisplayName("分页样式"),
        Bindable(true),
        Description("分页节的样式属性")
        ]
        public virtual TableItemStyle PagerStyle
        {
            get { return this._PagerStyle; }
            set { this._PagerStyle = value; }
        }
        /// <summary>
        /// Rows per page passed to the PagedDataSource. It is also printed as the per-page figure
        /// in the NextPrev and MultiStylePage totals.
        /// </summary>
        private int _PageSize = 10;
        /// <summary>
        /// 页大小
        /// </summary>    
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页大小"),
        Description("页大小")]
        public virtual int PageSize
        {
            get { return this._PageSize; }
            set { this._PageSize = value; }
        }
        /// <summary>
        /// In NextPrev, each first, previous, next and last label is drawn only when its text is
        /// non-empty. The numeric pagers draw these four texts whenever IsShowNumberPrevNext is on.
        /// </summary>
        private string _PrevPageText = "上一页";
        /// <summary>
        /// 上一页按钮文字
        /// </summary >
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("上一页"),
        Description("上一页按钮文字")]
        public virtual string PrevPageText
        {
            get { return this._PrevPageText; }
            set { this._PrevPageText = value; }
        }
        /// <summary>
        /// An empty css class leaves the span without a class attribute. In NextPrev it also makes
        /// the pager write non-breaking spaces after that link to keep the links apart.
        /// </summary>
        private string _PrevPageCssClass = string.Empty;
        /// <summary>
        /// 上一页按钮文字Css样式名
        /// </summary >
        [
        Category("自定义属性"),
        Browsable(true),
        DisplayName("上一页Css样式名"),
        Description("上一页按钮文字Css样式名")]
        public virtual string PrevPageCssClass
        {
            get { return this._PrevPageCssClass; }
            set { this._PrevPageCssClass = value; }
        }
        private string _NextPageText = "下一页";
        /// <summary>
        /// 下一页按钮文字
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("下一页"),
        Description("下一页按钮文字")]
        public virtual string NextPageText
        {
            get { return this._NextPageText; }
            set { this._NextPageText = value; }
        }
        private string _NextPageCssClass = string.Empty;
        /// <summary>
        /// 下一页按钮文字Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("下一页Css样式名"),
        Description("下一页按钮文字Css样式名")]
        public virtual string NextPageCssClass
        {
            get { return this._NextPageCssClass; }
            set { this._NextPageCssClass = value; }
        }
        private string _FirstPageText = "首页";
        /// <summary>
        /// 首页按钮文字
        /// </summary> 
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("首页"),
        Description("首页按钮文字")]
        public virtual string FirstPageText
        {
            get { return this._FirstPageText; }
            set { this._FirstPageText = value; }
        }
        private string _FirstPageCssClass = string.Empty;
        /// <summary>
        /// 首页按钮文字Css样式名
        /// </summary> 
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("首页Css样式名"),
        Description("首页按钮文字Css样式名")]
        public virtual string FirstPageCssClass
        {
            get { return this._FirstPageCssClass; }
            set { this._FirstPageCssClass = value; }
        }
        private string _LastPageText = "尾页";
        /// <summary>
        /// 尾页按钮文字
        /// </summary> 
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("尾页"),
        Description("尾页按钮文字")]
        public virtual string LastPageText
        {
            get { return this._LastPageText; }
            set { this._LastPageText = value; }
        }
        private string _LastPageCssClass = string.Empty;
        /// <summary>
        /// 尾页按钮文字Css样式名
        /// </summary> 
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("尾页Css样式名"),
        Description("尾页按钮文字Css样式名")]
        public virtual string LastPageCssClass
        {
            get { return this._LastPageCssClass; }
            set { this._LastPageCssClass = value; }
        }
        private string _NumberDefaultCssClass = string.Empty;
        /// <summary>
        /// 分页数字默认Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("分页数字默认Css样式名"),
        Description("分页数字默认Css样式名")]
        public virtual string NumberDefaultCssClass
        {
            get { return this._NumberDefaultCssClass; }
            set { this._NumberDefaultCssClass = value; }
        }
        private string _NumberCheckCssClass = string.Empty;
        /// <summary>
        /// 分页数字选中Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("分页数字选中Css样式名"),
        Description("分页数字选中Css样式名")]
        public virtual string NumberCheckCssClass
        {
            get { return this._NumberCheckCssClass; }
            set { this._NumberCheckCssClass = value; }
        }
        /// <summary>
        /// Prefix of the position text, which is written as the prefix, the one-based current page,
        /// a slash and PageCount. On the third of seven pages the default prefix is followed by
        /// 3/7.
        /// </summary>
        private string _PageNumberText = "页次";
        /// <summary>
        /// “页次”文字
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页次"),
        Description("“页次”文字")]
        public virtual string PageNumberText
        {
            get { return this._PageNumberText; }
            set { this._PageNumberText = value; }
        }
        private string _PagePositionCssClass = string.Empty;
        /// <summary>
        /// 页次文字Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页次Css样式名"),
        Description("页次文字Css样式名")]
        public virtual string PagePositionCssClass
        {
            get { return this._PagePositionCssClass; }
            set { this._PagePositionCssClass = value; }
        }
        /// <summary>
        /// Column searched with LIKE when the request carries a key. When it is empty, Bind uses
        /// the Pars condition instead, if one was sent.
        /// </summary>
        private string _KeyColumnName = string.Empty;
        /// <summary>
        /// 设置搜索关键字列名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        Description("设置搜索关键字列名"),
        DisplayName("搜索关键字列名")]
        public virtual string KeyColumnName
        {
            get { return this._KeyColumnName; }
            set { this._KeyColumnName = value; }
        }

        /// <summary>
        /// 设置是否显示分页按钮
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DefaultValue(true),
        Description("是否显示分页按钮"),
        DisplayName("是否显示分页按钮")]
        public virtual bool ShowPager
        {
            // Defaults to true when never set. The constructor turns view state off, so this and
            // the other ViewState-backed settings are not carried across postbacks; they hold only
            // what the current request assigns from markup or code.
            get
            {
                object o = this.ViewState["ShowPager"];
                return o == null || (bool)o;
            }
            set
            {
                this.ViewState["ShowPager"] = value;
            }
        }
        /// <summary>
        /// 设置控件列表本是否根据地址栏类别参数相应变化
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DefaultValue(true),
        Description("设置控件列表本是否根据地址栏类别参数相应变化"),
        DisplayName("列表是否根据参数变化")]
        public virtual bool IsChange
        {
            // Also defaults to true. When false, Bind never takes the TypeId-driven branch and
            // always falls through to the table-and-columns path, so the list ignores the TypeId
            // parameter.
            get
            {
                object o = this.ViewState["IsChange"];
                return o == null || (bool)o;
            }
            set
            {
                this.ViewState["IsChange"] = value;
            }
        }
        /// <summary>
        /// 设置列表是否显示类别信息(数据源绑定为类型表时必须设为true)
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        Description("设置列表是否显示类别信息(数据源绑定为类型表时必须设为true"),
        DisplayName("列表是否显示类别信息")]
        public virtual bool IsShowChildTypeData
        {
            // Defaults to false. When true, Bind keeps the type list returned by GetSqlCondition
            // and queries type rows by ParentId. RenderContents refuses to render the items unless
            // this setting agrees with whether DataBindCode contains "types&".
            get
            {
                object o = this.ViewState["IsShowChildTypeData"];
                return o != null && (bool)o;
            }
            set
            {
                this.ViewState["IsShowChildTypeData"] = value;
            }
        }
        /// <summary>
        /// 设置热点New图标控件Id
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        Description("设置热点New图标控件Id"),
        DisplayName("New图标控件Id")]
        public virtual string NewIco
        {
            // Id of a control inside each item template that ItemDataBound makes visible when the
            // row's isHot value parses as true; an empty value skips the lookup entirely.
            get
            {
                object o = this.ViewState["NewIco"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["NewIco"] = value;
            }
        }
        /// <summary>
        /// 设置每行Css样式名列表
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DefaultValue(""),
        Description("设置每行Css样式名列表"),
        DisplayName("行Css样式名列表"),
        Editor(typeof(CssClassEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string CssClassList
        {
            // Returns the raw list; the parsed index-to-class table is filled once by the setter.
            get
            {
                object o = this.ViewState["CssClassList"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                // The setter parses entries of the form index=class; for example, "0=first,3=alt"
                // maps item 0 to first and item 3 to alt. Pieces without exactly one equals sign
                // are ignored. Entries are only ever added, so a repeated index makes
                // Hashtable.Add throw, and entries from an earlier assignment in the same request
                // remain.
                this.ViewState["CssClassList"] = value;
                if (value != "")
                {
                    string[] CssIndex = value.Split(new char[] { ',' });
                    if (CssIndex != null)
                    {
                        foreach (string CssName in CssIndex)
                        {
                            string[] Css = CssName.Split(new char[] { '=' });
                            if (Css != null && Css.Length == 2)
                            {
                                this.htCss.Add(Css[0], Css[1]);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 设置热点数据行Css样式名
        /// </summary>
        [Category("自定义属性"),
        Description("设置热点数据行Css样式名"),
        DisplayName("热点数据行Css样式名")]
        public virtual string HotRowCssClass
        {
            // Applied in ItemDataBound after the CssClassList lookup, so a hot row takes this
            // class in place of its positional one.
            get
            {
                object o = this.ViewState["HotRowCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["HotRowCssClass"] = value;
            }
        }
        /// <summary>
        /// 设置控件内部子类别列表控件ID
        /// </summary>
        [Category("自定义属性"),
        Description("设置控件内部子类别列表控件ID"),
        DisplayName("子类别列表控件ID")]
        public virtual string ChildTypeID
        {
            // Id of a DataList inside each item. ItemDataBound fills it with rows of the same
            // table whose ParentId is the row's Id.
            get
            {
                object o = this.ViewState["ChildTypeID"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["ChildTypeID"] = value;
            }
        }
        /// <summary>
        /// 设置控件内部子数据列表控件ID
        /// </summary>
        [Category("自定义属性"),
        Description("设置控件内部子数据列表控件ID"),
        DisplayName("子数据列表控件ID")]
        public virtual string ChildDataID
        {
            // Id of a DataList inside each item. ItemDataBound fills it from the source that Nt
            // selects.
            get
            {
                object o = this.ViewState["ChildDataID"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["ChildDataID"] = value;
            }
        }
        /// <summary>
        /// 设置列表显示搜索无结果时的提示文本
        /// </summary>
        [Category("自定义属性"),
        Description("设置列表显示搜索无结果时的提示文本"),
        DisplayName("搜索无结果提示文本")]
        public virtual string EmptyText
        {
            // Render writes this text in a div with EmptyTextCssClass before the base output
            // whenever DataCount is 0.
            get
            {
                object o = this.ViewState["EmptyText"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["EmptyText"] = value;
            }
        }
        /// <summary>
        /// 设置列表显示搜索无结果时的提示文本CSS样式名
        /// </summary>
        [Category("自定义属性"),
        Description("设置列表显示搜索无结果时的提示文本Css样式名"),
        DisplayName("搜索无结果提示文本Css样式名")]
        public virtual string EmptyTextCssClass
        {
            get
            {
                object o = this.ViewState["EmptyTextCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["EmptyTextCssClass"] = value;
            }
        }
        /// <summary>
        /// 设置子数据显示个数
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("子数据显示个数"),
        Description("子数据显示个数")]
        public virtual int ChildDataSize
        {
            // The first read of an unset value stores 1 through the setter and still returns 1;
            // later reads return the stored value. The nested queries pass it as the last Open
            // argument, the same slot that the single-row lookups fill with 1.
            get
            {
                object o = this.ViewState["ChildDataSize"];
                if (o == null)
                {
                    ChildDataSize = 1;
                }
                if (o != null)
                {
                    return (int)o;
                }
                return 1;
            }
            set
            {
                this.ViewState["ChildDataSize"] = value;
            }
        }
        /// <summary>
        /// 设置显示评论个数文本控件ID
        /// </summary>
        [Category("自定义属性"),
        Description("设置显示评论个数文本控件ID"),
        DisplayName("显示评论个数文本控件ID")]
        public virtual string CommentCtrlId
        {
            // Id of a CyteNex_Text inside each item that receives the number of visible comments
            // for that row.
            get
            {
                object o = this.ViewState["CommentCtrlId"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["CommentCtrlId"] = value;
            }
        }
        /// <summary>
        /// 设置列表嵌套数据嵌套数据类型
        /// </summary>
        [Category("自定义属性"),
        Description("设置列表嵌套数据嵌套数据类型"),
        DisplayName("嵌套数据类型")]
        public virtual DataListEnum.NestedType Nt
        {
            // Chooses what ChildDataID shows: comments, related small images, related products, or
            // otherwise the content rows of the matching type table.
            get
            {
                object o = this.ViewState["Nt"];
                if (o != null)
                {
                    return (DataListEnum.NestedType)o;
                }
                return DataListEnum.NestedType.默认;
            }
            set
            {
                this.ViewState["Nt"] = value;
            }
        }

        /// <summary>
        /// 设置数字分页模式下是否显示上下页按钮
        /// </summary>
        [Category("自定义属性"),
        DefaultValue(false),
        NotifyParentProperty(true),
        Description("设置数字分页模式下是否显示上下页按钮"),
        DisplayName("数字分页是否显示上下页按钮")]
        public virtual bool IsShowNumberPrevNext
        {
            // Adds first, previous, next and last controls around the numbers in NumericPages and
            // MultiStylePage. Each is a link only when a move in that direction exists; otherwise
            // it is plain text.
            get
            {
                object o = this.ViewState["IsShowNumberPrevNext"];
                return o != null && (bool)o;
            }
            set
            {
                this.ViewState["IsShowNumberPrevNext"] = value;
            }
        }
        /// <summary>
        /// 设置列表类别是否向下兼容
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        Description("设置列表类别是否向下兼容"),
        DisplayName("列表类别是否向下兼容")]
        public virtual bool IsBackwardCompatibility
        {
            // When true, the type-list branches of Bind replace their condition with NavigateId
            // equal to the navigation id plus one ParentId test per listed type id. This drops the
            // search and extra conditions.
            get
            {
                object o = this.ViewState["IsBackwardCompatibility"];
                return o != null && (bool)o;
            }
            set
            {
                this.ViewState["IsBackwardCompatibility"] = value;
            }
        }
        /// <summary>
        /// “共”标签文字
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("共"),
        Description("共标签文字")]
        public virtual string PageTotalText
        {
            // Empty by default, which hides the whole totals block in NextPrev and NumericPages.
            // MultiStylePage only skips this label and still prints the count.
            get
            {
                object o = this.ViewState["PageTotalText"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageTotalText"] = value;
            }
        }
        /// <summary>
        /// “共”标签文字css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("共css样式名"),
        Description("共标签文字css样式名")]
        public virtual string PageTotalTextCssClass
        {
            get
            {
                object o = this.ViewState["PageTotalTextCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageTotalTextCssClass"] = value;
            }

        }
        /// <summary>
        /// “页”标签文字
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页"),
        Description("页标签文字")]
        public virtual string PageLabelText
        {
            // Falls back to a built-in label when unset, unlike most text settings here. As a
            // result, NumericPages needs only PageTotalText to be set before it shows its totals.
            get
            {
                object o = this.ViewState["PageLabelText"];
                if (o != null)
                {
                    return (string)o;
                }
                return "页";
            }
            set
            {
                this.ViewState["PageLabelText"] = value;
            }
        }
        /// <summary>
        /// 页标签文字css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页css样式名"),
        Description("页标签文字css样式名")]
        public virtual string PageLabelTextCssClass
        {
            get
            {
                object o = this.ViewState["PageLabelTextCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageLabelTextCssClass"] = value;
            }
        }
        /// <summary>
        /// “条记录”标签文字
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("条记录"),
        Description("条记录标签文字")]
        public virtual string PageRecordText
        {
            // Falls back to a built-in record label when unset. MultiStylePage shows its record
            // count, position and per-page figures only while this is non-empty.
            get
            {
                object o = this.ViewState["PageRecordText"];
                if (o != null)
                {
                    return (string)o;
                }
                return "条记录";
            }
            set
            {
                this.ViewState["PageRecordText"] = value;
            }
        }
        /// <summary>
        /// 条记录标签文字css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("条记录css样式名"),
        Description("条记录标签文字css样式名")]
        public virtual string PageRecordTextCssClass
        {
            get
            {
                object o = this.ViewState["PageRecordTextCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageRecordTextCssClass"] = value;
            }
        }
        /// <summary>
        /// “转到”标签文字
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("转到"),
        Description("转到标签文字")]
        public virtual string PageGoToText
        {
            // Empty by default. While it is empty, NextPrev renders neither the page textbox nor
            // the jump link, so typed page numbers cannot be posted.
            get
            {
                object o = this.ViewState["PageGoToText"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageGoToText"] = value;
            }
        }
        /// <summary>
        /// “转到”标签文字css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("转到css样式名"),
        Description("转到标签文字css样式名")]
        public virtual string PageGoToTextCssClass
        {
            get
            {
                object o = this.ViewState["PageGoToTextCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageGoToTextCssClass"] = value;
            }
        }
        /// <summary>
        /// 总页数CSS样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("总页数Css样式名"),
        Description("总页数Css样式名")]
        public virtual string PageCountCssClass
        {
            get
            {
                object o = this.ViewState["PageCountCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageCountCssClass"] = value;
            }
        }
        /// <summary>
        /// 页大小Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页大小Css样式名"),
        Description("页大小Css样式名")]
        public virtual string PageSizeCssClass
        {
            get
            {
                object o = this.ViewState["PageSizeCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageSizeCssClass"] = value;
            }
        }
        /// <summary>
        /// 页码文本框Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页码文本框Css样式名"),
        Description("页码文本框Css样式名")]
        public virtual string PageTextBoxCssClass
        {
            get
            {
                object o = this.ViewState["PageTextBoxCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageTextBoxCssClass"] = value;
            }
        }
        /// <summary>
        /// 页码跳转按钮文本
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页码跳转按钮文本"),
        Description("页码跳转按钮文本")]
        public virtual string PageGoButtonText
        {
            // Label of the jump link that posts back the gopage argument; it defaults to Go.
            get
            {
                object o = this.ViewState["PageGoButtonText"];
                if (o != null)
                {
                    return (string)o;
                }
                return "Go";
            }
            set
            {
                this.ViewState["PageGoButtonText"] = value;
            }
        }
        /// <summary>
        /// 页码跳转按钮Css样式名
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("页码跳转按钮Css样式名"),
        Description("页码跳转按钮Css样式名")]
        public virtual string PageGoButtonCssClass
        {
            get
            {
                object o = this.ViewState["PageGoButtonCssClass"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["PageGoButtonCssClass"] = value;
            }
        }
        /// <summary>
        /// 记录数：统计结果共有多少条记录，页数：统计结果共有多少页
        /// </summary>
        [Category("自定义属性"),
        DisplayName("数字分页统计结果内容"),
        Description("记录数：统计结果共有多少条记录，页数：统计结果共有多少页")]
        public virtual DataListEnum.NumberPageComputeType NumericPageComputeType
        {
            // Defaults to the record-count option, under which NumericPages prints DataCount with
            // the record label. The other option prints PageCount with the page label.
            get
            {
                object o = this.ViewState["NumericPageComputeType"];
                if (o != null)
                {
                    return (DataListEnum.NumberPageComputeType)o;
                }
                return DataListEnum.NumberPageComputeType.记录数;
            }
            set
            {
                this.ViewState["NumericPageComputeType"] = value;
            }
        }
        /// <summary>
        /// 启用热点功能具有热点图标
        /// </summary>
        [Category("自定义属性"),
        Browsable(true),
        DisplayName("热点功能是否启用"),
        Description("启用热点功能具有热点图标")]
        public virtual bool OpenHots
        {
            // Master switch for getHotShow. When false, no image column is added and the HourNum
            // rule is never applied.
            get
            {
                object o = this.ViewState["OpenHots"];
                return o != null && (bool)o;
            }
            set
            {
                this.ViewState["OpenHots"] = value;
            }
        }
        /// <summary>
        /// 热点图片相对路径
        /// </summary>
        [Category("自定义属性"),
           Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
           DisplayName("热点图片相对路径"),
           Description("热点图片相对路径")]
        public virtual string HotImgUrl
        {
            // Inserted unchanged as the src of the image markup that getHotShow writes into hot
            // rows.
            get
            {
                object o = this.ViewState["HotImgUrl"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["HotImgUrl"] = value;
            }
        }
        /// <summary>
        /// 热点图片'字段名'，与数据列名无关，可随便定义，毋使用数据表列名。
        /// </summary>
        [Category("自定义属性"),
          DisplayName("热点图片'字段名'"),
          Description("热点图片'字段名'，与数据列名无关，可随便定义，毋使用数据表列名。")]
        public virtual string AddColumnsName
        {
            // Name of the column that getHotShow adds to hold the image markup. It must differ
            // from every column already in the result, because adding a second column with the
            // same name throws.
            get
            {
                object o = this.ViewState["AddColumnsName"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["AddColumnsName"] = value;
            }
        }

        /// <summary>
        /// 热点图片有效时间以小时为单位
        /// </summary>
        [Category("自定义属性"),
          Browsable(true),
          DisplayName("热点图片有效时间"),
          Description("热点图片有效时间以小时为单位")]
        public virtual string HourNum
        {
            // Hours after a row's DateTime during which getHotShow treats a row not flagged hot as
            // hot. The value goes through StrToInt with 0 as its fallback argument.
            get
            {
                object o = this.ViewState["HourNum"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["HourNum"] = value;
            }
        }

        #region 类别统计功能
        /// <summary>
        /// 类别数据时内容数据统计绑定控件ID
        /// </summary>
        [Category("自定义属性"),
          Browsable(true),
          DisplayName("启用类别数据时内容数据统计绑定控件ID"),
          Description("类别数据时内容数据统计，需先开启列表是否显示类别信息")]
        public virtual string StatisticsId
        {
            // Id of a CyteNex_Text inside each item that receives the count of content rows under
            // the row's type and its descendant types. It is used only when IsShowChildTypeData is
            // true.
            get
            {
                object o = this.ViewState["StatisticsId"];
                if (o != null)
                {
                    return (string)o;
                }
                return "";
            }
            set
            {
                this.ViewState["StatisticsId"] = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Turns view state off and subscribes the control's own PageIndexChanged event to the
        /// rebinding handler. Raising that event from RaisePostBackEvent is therefore what reloads
        /// the data for the chosen page.
        /// </summary>
        public CyteNex_DataList()
        {
            this.EnableViewState = false;
            this.PageIndexChanged += new System.EventHandler(this.CyteNex_DataList_PageIndexChanged);
        }
        #endregion

        #region 子控件初始化事件
        /// <summary>
        /// 子控件初始化事件
        /// </summary>
        protected override void CreateChildControls()
        {
            // Gives the page textbox a fixed id and adds it as a child before the base builds its
            // items. The textbox the pager renders is then part of the control tree, and its
            // posted value can be read back.
            tb.ID = "tbPage";
            this.Controls.Add(tb);
            base.CreateChildControls();
        }
        #endregion

        #region 加载
        /// <summary>
        /// 加载时绑定数据
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Attaches the per-item handler here, before Bind data-binds. Every item created by
            // this load's binding, and by a later rebind in the page-change handler, then goes
            // through CyteNex_DataList_ItemDataBound.
            this.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(CyteNex_DataList_ItemDataBound);
            // Copies a posted form field named tbPage into the textbox, so a typed page number is
            // echoed back when the pager is drawn again.
            if (this.Page.Request.Form["tbPage"] != null)
            {
                tb.Text = this.Page.Request.Form["tbPage"].ToString();
            }
            // Missing parameters default to -1 or an empty string, and Bind treats those as not
            // given. A TypeId that does not parse as an integer is also reset to -1 instead of
            // failing the load.
            int TypeId = -1;
            string key = "";
            string pars = "";
            int id = -1;
            string gid = "";
            string types = "";
            string rId = "";
            if (this.Page.Request["TypeId"] != null)
            {
                try
                {
                    TypeId = int.Parse(this.Page.Request["TypeId"].ToString());
                }
                catch
                {
                    TypeId = -1;
                }
            }
            if (this.Page.Request["key"] != null)
            {
                // key and Pars are URL-decoded and trimmed; gid, types and rId are decoded but not
                // trimmed.
                key = HttpUtility.UrlDecode(this.Page.Request["key"].ToString()).Trim();
            }
            if (this.Page.Request["Pars"] != null)
            {
                pars = HttpUtility.UrlDecode(this.Page.Request["Pars"].ToString()).Trim();
            }
            if (this.Page.Request["id"] != null)
            {
                // ParseToInt is given -1 as its fallback, so a non-numeric id behaves like a
                // missing one.
                id = PublicFunction.ParseToInt(this.Page.Request["id"].ToString(), -1);
            }
            if (this.Page.Request["gid"] != null)
            {
                gid = HttpUtility.UrlDecode(this.Page.Request["gid"].ToString());
            }
            if (this.Page.Request["types"] != null)
            {
                types = HttpUtility.UrlDecode(this.Page.Request["types"].ToString());
            }
            if (this.Page.Request["rId"] != null)
            {
                rId = HttpUtility.UrlDecode(this.Page.Request["rId"].ToString());
            }
            // Any exception from Bind is swallowed here. The list stays unbound and DataCount
            // stays 0, so Render shows EmptyText if one is set.
            try
            {
                Bind(TypeId, key, pars, id, gid, types, rId);
            }
            catch { }
        }
        #endregion

        #region 绑定数据
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void Bind(int TypeId, string key, string pars, int id, string gid, string types, string rId)
        {
            // Starts from an empty table rather than null. When no branch fills it, for example
            // with an unrecognised data provider, an empty list is still bound and DataCount
            // becomes 0.
            DataTable dt = new DataTable();
            string navId = "", tableName = "", selCols = "", conds = "", addConds = "", dataOrder = "";
            // GetSqlCondition fills the six ref outputs from DataBindCode. Its return value is a
            // type-id list that only the IsShowChildTypeData paths use, so the next line blanks it
            // otherwise.
            string sqlCodition = PublicFunction.GetSqlCondition(DataBindCode, ref navId, ref tableName, ref selCols, ref conds, ref addConds, ref dataOrder);
            sqlCodition = IsShowChildTypeData ? sqlCodition : "";//启用结果集中的子类别过滤
            // TbName and NavId are kept in fields because ItemDataBound runs later inside DataBind
            // and needs the table and navigation id for its nested queries and statistics.
            TbName = tableName;
            string pkey = "";
            // A navigation id that does not parse is stored as -1.
            NavId = PublicFunction.ParseToInt(navId, -1);
            //搜索关键字
            if (this.KeyColumnName != "" && key != "")
            {
                // SqlEscape doubles the quotes in the key; for example, key it's with
                // KeyColumnName Title gives Title like '%it''s%'. Pars, by contrast, is taken as a
                // complete condition.
                pkey = this.KeyColumnName + " like '%" + SqlEscape(key) + "%'";
            }
            else if (pars != "")
            {
                pkey = pars;
            }
            // pkey feeds every later branch that appends search terms, so clearing it here turns
            // searching off for all of them at once.
            if (!this.ShowSearchResult) { pkey = ""; }
            // One factory instance serves every query in Bind and is closed once, after all
            // branches have run.
            Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
            if (this.Rt == SolteVex.Web.UI.WebControls.DataListEnum.RelatedType.显示关联产品)
            {
                // Reads the RelatedProductIds value of the row whose Id is the request id; only
                // Rows[0][0] of the result is used below.
                DataTable relatedTable = _Factory.Open(tableName, new Factory.FieldCollect(new string[] { "RelatedProductIds" }), "Id = " + id.ToString(), "", 0, 1);
                if (relatedTable != null && relatedTable.Rows.Count > 0)
                {
                    string sqlProvider = string.Empty;
                    // The containment test is written per database because the string functions
                    // differ. Each version wraps Id in commas and looks for it in the stored list,
                    // so Id 7 matches ",3,7,9,". The stored list therefore needs commas at both
                    // ends for its first and last ids to match.
                    string dataProvider = SolteVex.Site.Business.SitePublicFunction.GetDataProvider(out sqlProvider);
                    if (dataProvider == "mysql")
                    {
                        dt = _Factory.Open(tableName, new Factory.FieldCollect(selCols.Split(
                            new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                            "LOCATE (CONCAT(',',Id,','),'" + relatedTable.Rows[0][0].ToString() + "') > 0", dataOrder, 0, 0);
                    }
                    else if (dataProvider == "sqlite")
                    {
                        dt = _Factory.Open(tableName, new Factory.FieldCollect
                            (selCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                            "charindex (','||Id||',','" + relatedTable.Rows[0][0].ToString() + "') > 0"
                            , dataOrder, 0, 0);
                    }
                    else  if (dataProvider == "mssql")
                    {
                        dt = _Factory.Open(tableName, new Factory.FieldCollect
                            (selCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                            "charindex (','+rtrim(convert(nchar,Id))+',','" + relatedTable.Rows[0][0].ToString() + "') > 0"
                            , dataOrder, 0, 0);
                    }

                }
            }

            else if (this.Rt == SolteVex.Web.UI.WebControls.DataListEnum.RelatedType.显示相关小图)
            {
                //显示相关小图
                DataTable relatedTable = _Factory.Open(tableName, new Factory.FieldCollect(new string[] { "RelatedImages" }), "Id = " + id.ToString(), "", 0, 1);
                // Builds a one-column SmallImageUrl table from the comma list in RelatedImages,
                // skipping empty pieces; for example, "a.jpg,,b.jpg," gives two rows. Item
                // templates must bind that column name.
                if (relatedTable != null && relatedTable.Rows.Count > 0)
                {
                    dt = new DataTable();
                    DataColumn dc1 = new DataColumn("SmallImageUrl", typeof(string));
                    dt.Columns.Add(dc1);
                    // Splitting always returns an array, so an empty RelatedImages value yields a
                    // single empty piece and therefore no rows.
                    string[] names = relatedTable.Rows[0][0].ToString().Split(new char[] { ',' });
                    if (names != null && names.Length > 0)
                    {
                        DataRow dr1 = null;
                        foreach (string name in names)
                        {
                            if (name != "")
                            {
                                dr1 = dt.NewRow();
                                dr1["SmallImageUrl"] = name;
                                dt.Rows.Add(dr1);
                            }
                        }
                    }
                }
            }
            else if (this.Rt == SolteVex.Web.UI.WebControls.DataListEnum.RelatedType.显示评论)
            {
                //显示评论
                dt = _Factory.Open(tableName, new Factory.FieldCollect(selCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                    (tableName == "T_ProductComments" ? "ProductID" : "NewsId") + " = " + id.ToString() + " and isShow = 1",
                    "[DateTime] desc", 0, 0);
            }
            else
            {

                // Type-driven branch, entered only when IsChange is on and either a TypeId arrived
                // or type rows are being listed with a type list from DataBindCode. In its
                // content-table half IsShowChildTypeData is false, so TypeId is always a real id
                // there.
                if (this.IsChange && (TypeId != -1 || (IsShowChildTypeData && !string.IsNullOrEmpty(sqlCodition))))
                {
                    // Lists type rows: the children of TypeId when one was given, otherwise the
                    // types named in the list from DataBindCode.
                    if (IsShowChildTypeData)
                    {
                        /*有类型*/
                        if (TypeId != -1)
                        {
                            // Children of the requested type with the search and extra conditions
                            // ANDed on; for example, TypeId 5 gives ParentId = 5 followed by those
                            // clauses.
                            dt = _Factory.Open(tableName, new Factory.FieldCollect
                                (selCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                                "ParentId = " + TypeId.ToString() + " " +
                                (pkey == "" ? "" : " and " + pkey) + (addConds == "" ? "" : " and " + addConds), dataOrder, 0, 0);

                        }/*无类型*/
                        else if (!string.IsNullOrEmpty(sqlCodition))
                        {
                            // Without a TypeId, this lists the types whose Id is in the list from
                            // DataBindCode.
                            string strCondition = "[Id] in (" + sqlCodition + ") " + (pkey == "" ? "" : " and " + pkey) + (addConds == "" ? "" : " and " + addConds);
                            if (this.IsBackwardCompatibility)
                            {
                                // Overrides the condition. With navigation id 2 and the list
                                // "5,6", it becomes NavigateId = 2 and ParentId = '5' and ParentId
                                // = '6', with every test ANDed.
                                strCondition = "NavigateId = " + navId;
                                foreach (string ss in sqlCodition.Split(','))
                                {
                                    strCondition += " and ParentId = '" + ss + "' ";
                                }
                            }
                            // Whichever strCondition survives is the only filter, and dataOrder
                            // from DataBindCode orders the rows.
                            dt = _Factory.Open(tableName, new Factory.FieldCollect(selCols.Split(
                            new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), strCondition, dataOrder, 0, 0);
                        }

                    }
                    else
                    {
                        //向类型表获取类型对应的内容
                        DataTable dtv = _Factory.Open("T_NavigateTypes", new Factory.FieldCollect(new string[] { "KeyTable" }),
                            "[Id] = (select [TypeId] from T_Navigates where [Id] = " +
                            navId + ")"
                            , "", 0, 0);
                        // pconds widens the match from the requested type to every type whose
                        // ParentIdList contains it. Those types are found in the table named by
                        // KeyTable for the navigation's type; if that lookup returns nothing, only
                        // the exact TypeId matches.
                        string pconds = "";
                        if (dtv != null && dtv.Rows.Count > 0)
                        {
                            // Reads the type table once, only to confirm a non-null result before
                            // the descendant subquery is added.
                            System.Data.DataTable dtvv = _Factory.Open(dtv.Rows[0][0].ToString(), new Factory.FieldCollect(new string[] { "ParentIdList" }), "", "", 0, 0);
                            if (dtvv != null)
                            {
                                // The KeyTable value is used as the table name in the subquery,
                                // and TypeId is wrapped in commas as the search term.
                                pconds = " or [TypeId] in (select [Id] from " + dtv.Rows[0][0].ToString() +
                                     " where [ParentIdList] like '%," + TypeId.ToString() + ",%')";
                            }
                        }
                        // For example, TypeId 4 with a type table gives ([TypeId] = 4 or [TypeId]
                        // in (select [Id] from that table where [ParentIdList] like '%,4,%')),
                        // followed by the search and extra conditions.
                        dt = _Factory.Open(tableName, new Factory.FieldCollect
                            (selCols.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)),
                            " ([TypeId] = " + TypeId.ToString() + pconds + ")" +
                            (pkey == "" ? "" : " and " + pkey) + (addConds == "" ? "" : " and " + addConds) + "", dataOrder, 0, 0);

                    }
                }
                else if (tableName != "" && selCols != "")
                {

                    //显示该分组下讯息
                    if (!string.IsNullOrEmpty(rId))
                    {
                        //构造图片关系查询条件,多个关系以逗号分开
                        sqlCodition = GetRIdCondition(tableName, rId, navId);
                        // GetRIdCondition turns the rId relation list into a WHERE clause for this
                        // table, based on the navigation's type and content tables.
                        dt = _Factory.Open(tableName, new Factory.FieldCollect(selCols.Split(
                            new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), sqlCodition, dataOrder, 0, 0);
                        // Adds a text column named rId so item templates can show the relation
                        // value.
                        DataColumn dc1 = new DataColumn("rId", System.Type.GetType("System.String"));
                        dt.Columns.Add(dc1);

                        // Only the value of the first relation is copied into every row; for
                        // example, c.Color:red,t.Size:L stores red. An entry without a colon makes
                        // the [1] index throw.
                        string[] trIds = rId.Split(new char[] { ',' });
                        string[] trName = trIds[0].Split(new char[] { ':' });
                        rId = trName[1].ToString();
                        foreach (DataRow dr1 in dt.Rows)
                        {
                            dr1["rId"] = rId;
                        }
                        // Commits the filled values so the rows are no longer flagged as modified.
                        dt.AcceptChanges();
                    }
                    else if (this.IsShowChildTypeData)
                    {
                        // Lists the top-level types of this navigation (ParentId = -1) with the
                        // search and extra conditions.
                        conds = "NavigateId = " + navId + " and ParentId = -1 "
                            + (pkey == "" ? "" : " and " + pkey) + (addConds == "" ? "" : " and " + addConds);
                        // With IsBackwardCompatibility and a non-empty type list, the condition is
                        // rebuilt the same way as in the type-driven branch.
                        if (IsBackwardCompatibility && sqlCodition != "")
                        {
                            conds = "NavigateId = " + navId;
                            foreach (string ss in sqlCodition.Split(','))
                            {
                                conds += " and ParentId = '" + ss + "' ";
                            }
                        }
                        dt = _Factory.Open(tableName, new Factory.FieldCollect(selCols.Split(
                            new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), conds, dataOrder, 0, 0);

                    }
                    //根据搜索条件和导航条件显示结果
                    else
                    {
                        // Combines the base condition, the search and the extra condition. For
                        // example, conds A, pkey P and addConds X give ( A ) and P and X. With no
                        // conds and no search, the extra condition stands alone.
                        sqlCodition = conds;
                        if (sqlCodition == "")
                        {
                            sqlCodition = pkey;
                        }
                        else
                        {
                            sqlCodition = " ( " + sqlCodition + " ) ";
                            sqlCodition += pkey != "" ? " and " + pkey : "";
                        }
                        // addConds is appended with and when anything precedes it; otherwise it
                        // becomes the whole condition. An all-empty result is passed to Open as an
                        // empty string.
                        if (sqlCodition != "")
                        {
                            if (addConds != "")
                            {
                                sqlCodition += " and " + addConds;
                            }
                        }
                        else if (addConds != "")
                        {
                            sqlCodition = addConds;
                        }
                        // A gid value replaces the condition built above with the group filter
                        // held in session, keeping only the extra condition.
                        if (gid != "")
                        {
                            SortedDictionary<string, string> htGp;
                            SortedDictionary<string, string> htGe;
                            // HGroup and EGroup live in session, so group choices accumulate
                            // across requests until they are overwritten.
                            htGp = (SortedDictionary<string, string>)this.Context.Session["HGroup"];
                            htGe = (SortedDictionary<string, string>)this.Context.Session["EGroup"];
                            if (htGp == null) { htGp = new SortedDictionary<string, string>(); }
                            if (htGe == null) { htGe = new SortedDictionary<string, string>(); }
                            // gid has the form key:value. Any other shape leaves both dictionaries
                            // unchanged, but the filter is still rebuilt from what session holds.
                            string[] gps = gid.Split(new char[] { ':' });
                            string stData = "";
                            if (gps.Length == 2)
                            {
                                // Keys containing an uppercase letter are hierarchical. Choosing
                                // an existing key again replaces its value and drops every later
                                // key, so with A:1, B:2, C:3 the value B:5 leaves A:1, B:5. Keys
                                // must be single characters, because Convert.ToChar throws on
                                // longer strings.
                                if (System.Text.RegularExpressions.Regex.IsMatch(gps[0], @"[A-Z]"))
                                {
                                    if (htGp.ContainsKey(gps[0]))
                                    {
                                        htGp[gps[0]] = gps[1];
                                        foreach (KeyValuePair<string, string> kvs in htGp)
                                        {
                                            if (Convert.ToChar(kvs.Key) > Convert.ToChar(gps[0]))
                                            {
                                                // Later keys are collected into a string first and
                                                // removed afterwards, because a SortedDictionary
                                                // cannot be changed while it is being enumerated.
                                                stData += kvs.Key + ",";
                                            }
                                        }
                                        if (stData != "")
                                        {
                                            foreach (string ss in stData.Split(','))
                                            {
                                                if (ss != "" && htGp.ContainsKey(ss))
                                                {
                                                    // Only keys after the chosen one are removed; keys
                                                    // before it keep their values.
                                                    htGp.Remove(ss);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A new hierarchical key is added without touching any
                                        // later keys.
                                        htGp.Add(gps[0], gps[1]);
                                    }
                                }
                                // Keys containing a lowercase letter are independent filters that
                                // are simply set or replaced.
                                if (System.Text.RegularExpressions.Regex.IsMatch(gps[0], @"[a-z]"))
                                {
                                    if (htGe.ContainsKey(gps[0]))
                                    {
                                        htGe[gps[0]] = gps[1];
                                    }
                                    else
                                    {
                                        htGe.Add(gps[0], gps[1]);
                                    }
                                }
                            }
                            // The dictionaries are written back even when gid was malformed, so a
                            // fresh session gains empty ones.
                            this.Context.Session["HGroup"] = htGp;
                            this.Context.Session["EGroup"] = htGe;
                            // Starts from 1=1 so every group clause can be appended with and. For
                            // example, A:1 and b:9 give 1=1 and GroupString like '%,1,%' and
                            // GroupString like '%,9,%'.
                            string grp = " 1=1 ";
                            getGroupString(htGp, ref grp);
                            getGroupString(htGe, ref grp);
                            if (addConds != "")
                            {
                                grp += " and " + addConds;
                            }
                            sqlCodition = grp;
                        }
                        // types replaces any condition built so far, including the gid filter,
                        // with an OR over GroupString memberships followed by the extra condition.
                        // For example, 3,8 gives ( GroupString like '%,3,%' or GroupString like
                        // '%,8,%' ).
                        if (types != "")
                        {
                            sqlCodition = " ( ";
                            int num = 0;
                            foreach (string ss in types.Split(','))
                            {
                                if (ss != "")
                                {
                                    if (num == 0)
                                    {
                                        // Each piece is escaped and wrapped in commas so only
                                        // whole ids inside GroupString match; 3 matches ,3, but
                                        // not ,13,.
                                        sqlCodition += " GroupString like '%," + SqlEscape(ss) + ",%' ";
                                    }
                                    else
                                    {
                                        sqlCodition += " or GroupString like '%," + SqlEscape(ss) + ",%' ";
                                    }
                                }
                                num++;
                            }
                            sqlCodition += " ) ";
                            if (addConds != "")
                            {
                                sqlCodition += " and " + addConds;
                            }
                        }
                        // This path selects every column rather than selCols, which lets SortData
                        // and FilterIp find GroupString, IsShowIp and ClientIp when the table has
                        // them.
                        dt = _Factory.Open(tableName, new Factory.FieldCollect(new string[] { "*" }), sqlCodition, dataOrder, 0, 0);
                        //排序
                        SortData(dt, tableName);
                        //过滤Ip
                        FilterIp(dt);
                    }

                }
            }
            // Ends Bind's own queries; getHotShow and ItemDataBound each open and close their own
            // factory.
            _Factory.Close();
            if (dt != null)
            {
                // getHotShow runs before the assignment, so its image column and isHot changes are
                // already in the rows that ItemDataBound sees during DataBind.
                getHotShow(dt, tableName);
                this.DataSource = dt;
                this.DataBind();
                // Counted after DataBind from the full table, so it holds all matching rows rather
                // than the rows of the current page.
                DataCount = dt.Rows.Count;
            }
        }
        #region 根据导航Id获取控件组所对应的热点图标
        /// <summary>
        /// Adds an image column and marks recent rows as hot. It does this only when OpenHots is
        /// on, the table has rows, and the column registry lists an isHot column for this table.
        /// </summary>
        private void getHotShow(DataTable dt, string tableName)
        {
            //是否开启热点功能
            if (!this.OpenHots)
            {
                return;
            }
            // Null or empty tables return before any query is made.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }

            Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable htable = null;
            try
            {
                // Looks up the isHot entry in T_TableColumns through the table's registered name,
                // so tables without one are left untouched.
                htable = _Factory.Open("T_TableColumns", new Factory.FieldCollect(new string[] { "ColumnName" }),
                    "TableId = (SELECT id from T_Tables where Name = '" + tableName + "' ) and ColumnName = '" + "isHot" + "'", "", 0, 0);
                if (htable != null && htable.Rows.Count > 0)
                {
                    //添加热点图片列
                    dt.Columns.Add(new DataColumn(this.AddColumnsName));
                    foreach (DataRow dv in dt.Rows)
                    {
                        // Rows already flagged hot get the image regardless of HourNum.
                        if (PublicFunction.ParseToBool(dv["isHot"].ToString(), false))
                        {
                            dv[this.AddColumnsName] = "<img src=\"" + HotImgUrl + "\" border=\"0\" " + ">";
                        }
                        else
                        {
                            // The time rule applies only to rows not already hot and only when
                            // HourNum is set; such rows also need a DateTime column.
                            if (!string.IsNullOrEmpty(this.HourNum))
                            {
                                // Expiry is the row's DateTime plus HourNum hours. The current
                                // time string is passed as the fallback when DateTime does not
                                // parse, and 0 is the fallback for HourNum.
                                DateTime dttime = Shove._Convert.StrToDateTime(dv["DateTime"].ToString(), DateTime.Now.ToString()).AddHours(Shove._Convert.StrToInt(this.HourNum, 0));
                                // A row counts as new while its expiry lies ahead: any later day
                                // qualifies, and on the same day the expiry clock time, to the
                                // minute, must be later than now. For example, a row stamped 10:00
                                // yesterday with HourNum 30 expires at 16:00 today, so it is
                                // marked at 15:00 and not at 17:00.
                                DateTime tiem = DateTime.Now;
                                //现在时间和数据时间+n小时
                                if (DateTime.Compare(Convert.ToDateTime(dttime.ToShortDateString()), Convert.ToDateTime(tiem.ToShortDateString())) >= 0)
                                {
                                    //判断是不是同一天
                                    if (DateTime.Compare(Convert.ToDateTime(dttime.ToShortDateString()), Convert.ToDateTime(tiem.ToShortDateString())) == 0)
                                    {
                                        //数据时间>当前时间，在这些期间为新
                                        if (DateTime.Compare(Convert.ToDateTime(dttime.ToShortTimeString()), Convert.ToDateTime(tiem.ToShortTimeString())) > 0)
                                        {
                                            dv[this.AddColumnsName] = "<img src=\"" + HotImgUrl + "\" border=\"0\" " + ">";
                                            // Setting isHot to 1 lets ItemDataBound's NewIco and
                                            // HotRowCssClass treat these rows as hot too.
                                            dv["isHot"] = 1;
                                        }

                                    }
                                    else
                                    {
                                        //数据时间>当前时间，在这些期间为新
                                        dv[this.AddColumnsName] = "<img src=\"" + HotImgUrl + "\" border=\"0\" " + ">";
                                        dv["isHot"] = 1;
                                    }
                                }
                            }
                        }
                    }
                    // Commits the added column values and the isHot changes.
                    dt.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged through SysError, and the list is then bound without hot
                // markings.
                _Factory.Close();
                SolteVex.Site.Business.SitePublicFunction.SysError(ex);
            }
            _Factory.Close();
        }
        #endregion

        #region 根据导航表获取Order的列 倒叙获取 最终排序
        /// <summary>
        /// Orders product rows by the Order of the types they belong to, taking the top-level type
        /// groups in turn.
        /// </summary>
        private void SortData(DataTable dt,string tableName)
        {
            // Runs only when the result has a GroupString column.
            if (!dt.Columns.Contains("GroupString"))
            {
                return;
            }
            Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
            // Only T_Products with at least one row is sorted; other tables with GroupString pass
            // through unchanged.
            if (tableName == "T_Products" && dt.Rows.Count > 0)
            {
                DataTable dtp = null;
                try
                {
                    // Loads every product type ordered by [Order] then [GroupId]. If this fails,
                    // the rows keep their query order.
                    dtp = _Factory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "*" })
                        , "", "[Order],[GroupId]", 0, 0);
                    _Factory.Close();
                }
                catch
                {
                    _Factory.Close();
                    return;
                }
                try
                {
                    if (dtp != null && dtp.Rows.Count > 0)
                    {
                        string cols = "";
                        string sort = "";
                        // Top-level types (ParentId = -1), taken in Order sequence, give the sort
                        // keys. For example, group 2 ranked before group 1 gives Sort2 ASC,Sort1
                        // ASC, so the group with the lower Order is the primary key.
                        DataRow[] heads = dtp.Select("ParentId=-1");
                        foreach (DataRow dr in heads)
                        {
                            if (!string.IsNullOrEmpty(dr["GroupId"].ToString()))
                            {
                                sort += (string.IsNullOrEmpty(sort) ? "Sort" + dr["GroupId"].ToString() + " ASC" : ",Sort" + dr["GroupId"].ToString() + " ASC");
                            }
                        }
                        // The same top-level types, re-read in Id order, decide which Sort column
                        // each GroupString position fills. Types with an empty GroupId get no
                        // column in either list.
                        dtp.DefaultView.Sort = "Id";
                        heads = dtp.DefaultView.ToTable().Select("ParentId=-1");
                        foreach (DataRow dr in heads)
                        {
                            if (!string.IsNullOrEmpty(dr["GroupId"].ToString()))
                            {
                                //以GroupId为头
                                cols += (string.IsNullOrEmpty(cols) ? "Sort" + dr["GroupId"].ToString() : ",Sort" + dr["GroupId"].ToString());
                                // Sort columns are Int64 and named Sort plus the GroupId; GroupId
                                // 2 gives Sort2, which matches the names in the sort string.
                                DataColumn dc = new DataColumn("Sort" + dr["GroupId"].ToString(), System.Type.GetType("System.Int64"));
                                dt.Columns.Add(dc);
                            }
                        }
                        dt.AcceptChanges();
                        string[] gColSort = cols.Split(',');
                        foreach (DataRow dr in dt.Rows)
                        {
                            // A GroupString such as ",12,40," is trimmed to 12,40, and position i
                            // goes to the i-th Sort column. That column receives the Order of type
                            // 12, then of type 40. A row with fewer ids than columns throws on
                            // gr[i], and the outer catch stops the sort.
                            string temp = dr["GroupString"].ToString();

                            string strTmpStr = temp.TrimEnd(new char[] { ',' });

                            string strTmpStrEd = strTmpStr.TrimStart(new char[] { ',' });

                            string[] gr = strTmpStrEd.Split(new char[] { ',' });
                            for (int i = 0; i < gColSort.Length; i++)
                            {
                                // When the type id at position i is not found exactly once among
                                // the loaded types, that Sort cell stays empty.
                                DataRow[] gtb = dtp.Select("Id=" + gr[i]);
                                if (gtb.Length == 1)
                                {
                                    dr[gColSort[i]] = gtb[0]["Order"];
                                }
                            }
                        }
                        dt.AcceptChanges();
                        // The sort is set on the table's DefaultView, which the DataSource setter
                        // pages over, so the bound rows follow this order.
                        dt.DefaultView.Sort = sort;
                        dt = dt.DefaultView.ToTable();
                    }
                }
                catch { }
            }
        }
        #endregion

        #region 根据导航表获取Ip过滤
        /// <summary>
        /// Blanks ClientIp in every row whose IsShowIp is not a parsable true. Tables lacking
        /// either column are left untouched.
        /// </summary>
        private void FilterIp(DataTable dt)
        {
            if (!dt.Columns.Contains("IsShowIp") || !dt.Columns.Contains("ClientIp"))
            {
                return;
            }
            foreach (DataRow dr in dt.Rows)
            {
                bool isShow = false;
                if (!string.IsNullOrEmpty(dr["IsShowIp"].ToString()))
                {
                    try
                    {
                        // bool.Parse accepts True or false in any case, so values such as 1, or a
                        // value that fails to parse, leave the address hidden.
                        isShow = bool.Parse(dr["IsShowIp"].ToString());
                    }
                    catch { }
                }
                if (!isShow)
                {
                    dr["ClientIp"] = "";
                }
            }
            dt.AcceptChanges();
        }
        #endregion

        #region 按图片关系取数据
        /// <summary>
        /// 按图片关系取数据
        /// </summary>
        /// <param name="tableName">列表表名</param>
        /// <param name="rId">图片关系</param>
        /// <param name="nId">导航表Id</param>
        /// <returns></returns>
        private string GetRIdCondition(string tableName, string rId, string nId)
        {
            // rId is a comma list of entries of the form prefix.Column:value. Each valid entry
            // adds a LIKE test on the comma-wrapped value, and the tests are joined with and.
            string condition = "";
            // int.Parse requires the navigation id from DataBindCode to be numeric. The Navigate
            // object supplies the type and content table names used for the cross-table tests.
            SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(int.Parse(nId));
            //综合底下图片关系
            string[] rIds = rId.Split(new char[] { ',' });
            string tempConditon = "";
            foreach (string ss in rIds)
            {
                try
                {
                    // An entry without a dot or a colon throws on the array index and is skipped
                    // by the catch.
                    string[] rr = ss.Split('.');
                    string columnName = rr[1].Split(':')[0];
                    string columnValue = SqlEscape(rr[1].Split(':')[1]);
                    // Column names must consist of word characters only, because they are placed
                    // into the condition unquoted; values are quote-escaped.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(columnName, @"^\w+$"))
                    {
                        continue;
                    }
                    // Prefix c tests a content-table column. When the list shows the type table,
                    // it becomes a subquery; for example, c.Color:red gives Id in (select TypeId
                    // from the content table where Color like '%,red,%').
                    if (rr[0].ToLower() == "c")
                    {
                        if (nav.TypeTable == tableName)
                        {
                            tempConditon = "Id in (select TypeId from " + nav.ContentTable + " where " + columnName + " like '%," + columnValue + ",%')";
                            condition = condition == "" ? tempConditon : condition + " and " + tempConditon;

                        }
                        else
                        {
                            // When the list shows the table that owns the column, the column is
                            // tested directly. Two entries give Color like '%,red,%' and Size like
                            // '%,L,%'.
                            condition = condition + (condition != "" ? " and " + columnName : columnName) + " like '%," + columnValue + ",%'";
                        }
                    }
                    else if (rr[0].ToLower() == "t")
                    {
                        // Prefix t mirrors this for a type-table column, using TypeId in (select
                        // Id from the type table ...) when the list shows content rows. Any other
                        // prefix adds nothing.
                        if (nav.ContentTable == tableName)
                        {
                            //内容表
                            tempConditon = "TypeId in (select Id from " + nav.TypeTable + " where " + columnName + " like '%," + columnValue + ",%')";
                            condition = condition == "" ? tempConditon : condition + " and " + tempConditon;

                        }
                        else
                        {
                            condition = condition + (condition != "" ? " and " + columnName : columnName) + " like '%," + columnValue + ",%'";
                        }
                    }
                }
                catch {  }
            }
            // The result can be empty when every entry is skipped, and Bind passes it to Open
            // unchanged.
            return condition;
        }
        #endregion

        #region 获取分组查询字符串
        /// <summary>
        /// 获取分组查询字符串
        /// </summary>
        /// <param name="tempGroup"></param>
        /// <param name="groupWhere"></param>
        private void getGroupString(SortedDictionary<string, string> tempGroup, ref string groupWhere)
        {
            // Appends one GroupString membership test per non-empty value, in key order; an empty
            // value leaves that group unfiltered.
            foreach (KeyValuePair<string, string> kvs in tempGroup)
            {
                if (kvs.Value != "")
                {
                    groupWhere += " and GroupString like '%," + SqlEscape(kvs.Value) + ",%' ";
                }
            }
        }

        /// <summary>
        /// 转义查询条件中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so a value stays inside its SQL string literal; for
            // example, it's becomes it''s. Null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
        #endregion

        #region 绑定注册控件的数据
        /// <summary>
        /// Decorates each item. It runs inside every DataBind of this control and skips items
        /// without a data item, such as the header and footer.
        /// </summary>
        protected void CyteNex_DataList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                // The cast holds because the DataSource setter pages over a DataView, whose items
                // are DataRowView.
                DataRow dr = ((DataRowView)e.Item.DataItem).Row;

                #region 每行样式设置
                //每行添加样式
                if (!string.IsNullOrEmpty(CssClassList))
                {
                    // Keys are the item's index as text, matching the keys parsed from
                    // CssClassList.
                    if (htCss.ContainsKey(e.Item.ItemIndex.ToString()))
                    {
                        e.Item.CssClass = htCss[e.Item.ItemIndex.ToString()].ToString();
                    }
                }
                //热点数据显示
                if (!string.IsNullOrEmpty(this.NewIco))
                {
                    // Requires an isHot column in the row; without one, the indexer throws.
                    if (PublicFunction.ParseToBool(dr["isHot"].ToString(), false))
                    {
                        Control ctl = e.Item.FindControl(this.NewIco);
                        if (ctl != null)
                        {
                            ctl.Visible = true;
                        }
                    }
                }
                //热点数据行Css样式名
                if (!string.IsNullOrEmpty(HotRowCssClass))
                {
                    if (PublicFunction.ParseToBool(dr["isHot"].ToString(), false))
                    {
                        // Replaces any class that CssClassList set above.
                        e.Item.CssClass = HotRowCssClass;
                    }
                }

                #endregion
                #region 子类别数据列表
                if (!string.IsNullOrEmpty(this.ChildTypeID))
                {
                    //子类别数据列表
                    System.Web.UI.WebControls.DataList dl =
                        (System.Web.UI.WebControls.DataList)e.Item.FindControl(this.ChildTypeID);
                    if (dl != null)
                    {
                        // Each nested query opens and closes its own factory for each item, so a
                        // page of n rows with child lists runs at least n extra queries.
                        Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                        // Child types are rows of the same table whose ParentId is this row's Id
                        // and isShow = 1, ordered by SortOrder, with ChildDataSize as the final
                        // Open argument.
                        DataTable childTypes = _Factory.Open(this.TbName, null, "[ParentId] = " + dr["Id"].ToString() + " and [isShow] = 1"
                            , this.SortOrder, 0, ChildDataSize);
                        _Factory.Close();
                        if (childTypes != null)
                        {
                            dl.DataSource = childTypes;
                            dl.DataBind();
                        }
                    }
                }
                #endregion


                #region 子数据列表
                if (!string.IsNullOrEmpty(this.ChildDataID))
                {
                    //子数据列表
                    System.Web.UI.WebControls.DataList dl = (System.Web.UI.WebControls.DataList)e.Item.FindControl(this.ChildDataID);
                    if (dl != null)
                    {
                        string tName = "";
                        DataTable childData = null;
                        // Nt selects among four sources. Each leaves childData null when it finds
                        // nothing, and a null childData skips the bind below.
                        if (this.Nt == DataListEnum.NestedType.评论信息)
                        {
                            // The comment table and key column depend on whether the list table's
                            // name contains product. T_ProductTypes and T_Products use
                            // T_ProductComments keyed by ProductID; any other table uses
                            // T_NewsComments keyed by NewsId.
                            tName = TbName.ToLower().Contains("product") ? "T_ProductComments" : "T_NewsComments";
                            Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                            childData = _Factory.Open(tName, null,
                                (TbName.ToLower().Contains("product") ? "ProductID" : "NewsId") + " = " + dr["Id"].ToString() + " and isShow = 1",
                                this.SortOrder, 0, ChildDataSize);
                            _Factory.Close();
                        }
                        else if (this.Nt == DataListEnum.NestedType.产品相关小图)
                        {
                            //显示相关小图
                            Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                            DataTable relatedTable = _Factory.Open(TbName, new Factory.FieldCollect(new string[] { "RelatedImages" }),
                                "Id = " + dr["Id"].ToString(), this.SortOrder, 0, 1);
                            _Factory.Close();
                            if (relatedTable != null && relatedTable.Rows.Count > 0)
                            {
                                // A fresh one-column SmallImageUrl table is built for each row
                                // from the comma list in RelatedImages, skipping empty pieces.
                                childData = new DataTable();
                                DataColumn dc1 = new DataColumn("SmallImageUrl", typeof(string));
                                childData.Columns.Add(dc1);
                                string[] names = relatedTable.Rows[0][0].ToString().Split(new char[] { ',' });
                                if (names != null && names.Length > 0)
                                {
                                    DataRow dr1 = null;
                                    foreach (string name in names)
                                    {
                                        if (name != "")
                                        {
                                            if (childData.Rows.Count > this.ChildDataSize)
                                            {
                                                break;
                                            }
                                            dr1 = childData.NewRow();
                                            dr1["SmallImageUrl"] = name;
                                            childData.Rows.Add(dr1);
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.Nt == DataListEnum.NestedType.产品关联图片)
                        {
                            //显示关联产品
                            Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                            // Applies the same provider-specific containment test as Bind's
                            // related-products path to this row's RelatedProductIds, querying the
                            // list table itself.
                            DataTable relatedTable = _Factory.Open(TbName, new Factory.FieldCollect(new string[] { "RelatedProductIds" }),
                                "Id = " + dr["Id"].ToString(), "", 0, 1);
                            if (relatedTable != null && relatedTable.Rows.Count > 0)
                            {
                                string sqlProvider = string.Empty;
                                // The provider name decides the SQL function; any other provider
                                // leaves childData null.
                                string dataProvider = SolteVex.Site.Business.SitePublicFunction.GetDataProvider(out sqlProvider);
                                if (dataProvider == "mysql")
                                {
                                    childData = _Factory.Open(TbName, null, "LOCATE (CONCAT(',',Id,','),'" + relatedTable.Rows[0][0].ToString() + "') > 0"
                                        , SortOrder, 0, ChildDataSize);
                                }
                                else if (dataProvider == "sqlite")
                                {
                                    childData = _Factory.Open(TbName, null, "charindex (','||Id||',','" + relatedTable.Rows[0][0].ToString() + "') > 0"
                                        , SortOrder, 0, ChildDataSize);
                                }
                                else if (dataProvider == "mssql")
                                {
                                    childData = _Factory.Open(TbName, null, "charindex (','+rtrim(convert(nchar,Id))+',','" + relatedTable.Rows[0][0].ToString() + "') > 0"
                                        , SortOrder, 0, ChildDataSize);
                                }

                            }
                            _Factory.Close();
                        }
                        else
                        {
                            // The default nested kind maps a type table to its content table. Any
                            // other TbName leaves tName empty and binds nothing.
                            switch (TbName)
                            {
                                case "T_ProductTypes":
                                    tName = "T_Products";
                                    break;
                                case "T_NewsTypes":
                                    tName = "T_News";
                                    break;
                                case "T_FileTypes":
                                    tName = "T_Files";
                                    break;
                            }
                            if (tName != "")
                            {
                                string showCondition = " isShow=1 ";
                                if (this.IsHotByChildTypeContent)
                                {
                                    showCondition = " isShow=1 and isHot";
                                }
                                string tempCondition = " [TypeId] = " + dr["Id"].ToString() + " and " + showCondition;
                                Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                                //是否显示所有子类别数据
                                if (this.IsShowByChildTypeContent)
                                {
                                    // With IsShowByChildTypeContent, content may belong to this
                                    // type or to any type whose ParentIDList contains its id; for
                                    // example, row 4 matches types with ParentIDList like '%,4,%'.
                                    tempCondition = " [typeId] in (select id from " + TbName + " where id=" + dr["Id"].ToString() + " or ParentIDList like '%," + dr["Id"].ToString() + ",%' and isShow=1) and  " + showCondition;
                                    childData = _Factory.Open(tName, null, tempCondition, this.SortOrder, 0, ChildDataSize);
                                }
                                else
                                {
                                    childData = _Factory.Open(tName, null, tempCondition, this.SortOrder, 0, ChildDataSize);
                                }
                                _Factory.Close();
                            }
                        }
                        // A nested list whose query produced null keeps whatever it already had,
                        // because it is bound only when childData is non-null.
                        if (childData != null)
                        {
                            dl.DataSource = childData;
                            dl.DataBind();
                        }
                    }
                }
                #endregion

                #region 显示评论个数文本控件
                // Comment counting picks its table the same way as the comment lists: names
                // containing product count T_ProductComments by ProductID, and others count
                // T_NewsComments by NewsId.
                if (!string.IsNullOrEmpty(this.CommentCtrlId))
                {
                    // The count is the number of visible comment ids fetched, and a null result
                    // shows 0. The control found must be a CyteNex_Text, or the cast throws.
                    CyteNex_Text text = (CyteNex_Text)e.Item.FindControl(CommentCtrlId);
                    if (text != null)
                    {
                        Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                        System.Data.DataTable dt = _Factory.Open(TbName.ToLower().Contains("product") ? "T_ProductComments" : "T_NewsComments"
                            , new Factory.FieldCollect(new string[] { "Id" }),
                            (TbName.ToLower().Contains("product") ? "ProductID" : "NewsId") + " = " + dr["Id"].ToString() + " and isShow = 1"
                            , "", 0, 0);
                        _Factory.Close();
                        if (dt != null)
                        {
                            text.Text = dt.Rows.Count.ToString();
                        }
                        else
                        {
                            text.Text = "0";
                        }
                    }
                }
                #endregion

                #region 显示类别数据时，类别下内容统计
                // Counts content rows whose TypeId is this type or any descendant named in
                // ParentIDList, using the navigation's content and type tables.
                if (this.IsShowChildTypeData && !string.IsNullOrEmpty(this.StatisticsId))
                {
                    CyteNex_Text textStatistics = (CyteNex_Text)e.Item.FindControl(this.StatisticsId);
                    // Built from the NavId that Bind stored, for every item, before the control
                    // lookup.
                    SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NavId);
                    if (textStatistics != null)
                    {
                        Shove.DatabaseFactory.Factory _Factory = new Shove.DatabaseFactory.FactoryManager().factory;
                        System.Data.DataTable dt = _Factory.Open(nav.ContentTable, new Factory.FieldCollect(new string[] { "Id" }),
                            " TypeId in( select Id from " + nav.TypeTable + " where ID=" + dr["Id"].ToString() + " or ParentIDList like '%," + dr["Id"].ToString() + ",%')"
                            , "", 0, 0);
                        _Factory.Close();
                        if (dt != null)
                        {
                            textStatistics.Text = dt.Rows.Count.ToString();
                        }
                        else
                        {
                            textStatistics.Text = "0";
                        }
                    }
                }
                #endregion

            }
        }
        #endregion

        #region 页发生改变之后
        /// <summary>
        /// 页发生改变之后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CyteNex_DataList_PageIndexChanged(object sender, EventArgs e)
        {
            // Rebinds with the current request parameters after RaisePostBackEvent has moved
            // CurrentPageIndex. It does nothing while DataBindCode is empty, and unlike OnLoad it
            // does not catch exceptions from Bind.
            if (!string.IsNullOrEmpty(DataBindCode))
            {
                // Reads the same parameters in the same way as OnLoad, so the new page repeats the
                // same query.
                int TypeId = -1;
                string key = "";
                string pars = "";
                int id = -1;
                string gid = "";
                string types = "";
                if (this.Page.Request["TypeId"] != null)
                {
                    try
                    {
                        TypeId = int.Parse(this.Page.Request["TypeId"].ToString());
                    }
                    catch
                    {
                        TypeId = -1;
                    }
                }
                if (this.Page.Request["key"] != null)
                {
                    key = HttpUtility.UrlDecode(this.Page.Request["key"].ToString()).Trim();
                }
                if (this.Page.Request["Pars"] != null)
                {
                    pars = HttpUtility.UrlDecode(this.Page.Request["Pars"].ToString()).Trim();
                }
                if (this.Page.Request["id"] != null)
                {
                    id = PublicFunction.ParseToInt(this.Page.Request["id"].ToString(), -1);
                }
                if (this.Page.Request["gid"] != null)
                {
                    gid = HttpUtility.UrlDecode(this.Page.Request["gid"].ToString());
                }
                if (this.Page.Request["types"] != null)
                {
                    types = HttpUtility.UrlDecode(this.Page.Request["types"].ToString());
                }
                string rId = "";
                if (this.Page.Request["rId"] != null)
                {
                    rId = HttpUtility.UrlDecode(this.Page.Request["rId"].ToString());
                }
                // Bind runs with the new CurrentPageIndex, so the DataSource setter pages to it
                // and DataBind recreates the items.
                Bind(TypeId, key, pars, id, gid, types, rId);
            }
        }
        #endregion

        #region 构造分页结构
        /// <summary>
        /// 根据分页类别构造相应分页控件
        /// </summary>
        /// <param name="output"></param>
        protected virtual void buildPageButton(HtmlTextWriter output)
        {
            /*分页简要模式*/
            if (PageMode == DataListEnum.PageStyle.NextPrev)
            {
                // Each mode writes one table row holding one cell. RenderContents places that row
                // in its pager table, or strips the tr and td tags in flow layout.
                NextPrev(output);
            }
            /*数字分页模式*/
            else if (PageMode == DataListEnum.PageStyle.NumericPages)
            {
                NumericPages(output);
            }
            /*多功能分页*/
            else if (PageMode == DataListEnum.PageStyle.MultiStylePage)
            {
                MultiStylePage(output);
            }
        }

        #region 下一页模式
        /// <summary>
        /// 下一页模式
        /// </summary>
        /// <param name="output"></param>
        private void NextPrev(HtmlTextWriter output)
        {
            // Postback arguments here and in the other pagers are one-based page numbers. First
            // posts 1, previous posts CurrentPageIndex, next posts CurrentPageIndex + 2 and last
            // posts PageCount. On index 3, previous posts 3 (index 2) and next posts 5 (index 4).
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            int i;
            TableCell tc = new TableCell();
            if (PagerStyle != null)
            {
                tc.ApplyStyle(PagerStyle);
            }
            // The cell opens with PagerStyle applied, and every pager piece below is written
            // inside this one cell.
            tc.RenderBeginTag(output);

            //首页
            if (!string.IsNullOrEmpty(FirstPageText))
            {
                if (!string.IsNullOrEmpty(FirstPageCssClass))
                {
                    output.AddAttribute("class", FirstPageCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                // On the first page the anchor gets no href, so the label is shown but does
                // nothing.
                if (CurrentPageIndex > 0)
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, "1"));
                }
                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.Write(FirstPageText);
                output.RenderEndTag();
                output.RenderEndTag();
                // Without a css class, three non-breaking spaces separate the links.
                if (string.IsNullOrEmpty(FirstPageCssClass))
                {
                    output.Write("&nbsp;&nbsp;&nbsp;");
                }
            }

            //上一页
            if (!string.IsNullOrEmpty(PrevPageText))
            {
                if (!string.IsNullOrEmpty(PrevPageCssClass))
                {
                    output.AddAttribute("class", PrevPageCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                if (CurrentPageIndex > 0)
                {
                    // CurrentPageIndex read as a one-based number is the previous page, so no
                    // subtraction is needed.
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, CurrentPageIndex.ToString()));
                }
                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.Write(PrevPageText);
                output.RenderEndTag();
                output.RenderEndTag();
                if (string.IsNullOrEmpty(PrevPageCssClass))
                {
                    output.Write("&nbsp;&nbsp;&nbsp;");
                }
            }
            //下一页
            if (!string.IsNullOrEmpty(NextPageText))
            {
                if (!string.IsNullOrEmpty(NextPageCssClass))
                {
                    output.AddAttribute("class", NextPageCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                // Next and last get an href only while a later page exists.
                if (CurrentPageIndex < PageCount - 1)
                {
                    // Zero-based index plus one is the current page number, and one more is the
                    // next page.
                    i = CurrentPageIndex + 2;
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()));
                }
                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.Write(NextPageText);
                output.RenderEndTag();
                output.RenderEndTag();
                if (string.IsNullOrEmpty(NextPageCssClass))
                {
                    output.Write("&nbsp;&nbsp;&nbsp;");
                }
            }

            //尾页
            if (!string.IsNullOrEmpty(LastPageText))
            {
                if (!string.IsNullOrEmpty(LastPageCssClass))
                {
                    output.AddAttribute("class", LastPageCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                if (CurrentPageIndex < PageCount - 1)
                {
                    i = PageCount;
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()));
                }
                output.RenderBeginTag(HtmlTextWriterTag.A);
                output.Write(LastPageText);
                output.RenderEndTag();
                output.RenderEndTag();
                if (string.IsNullOrEmpty(LastPageCssClass))
                {
                    output.Write("&nbsp; &nbsp;");
                }
            }

            //页次
            if (!string.IsNullOrEmpty(PageNumberText))
            {
                if (!string.IsNullOrEmpty(PagePositionCssClass))
                {
                    output.AddAttribute("class", PagePositionCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                // Position text; on index 2 of 7 pages it reads the label followed by 3/7.
                output.Write(PageNumberText + "" + (CurrentPageIndex + 1) + "/" + PageCount + "");
                output.RenderEndTag();
                output.Write(" ");
            }
            //共标签
            if (!string.IsNullOrEmpty(PageTotalText))
            {
                // The totals are nested. The record count needs PageTotalText and PageRecordText,
                // and the per-page part also needs PageLabelText; that part prints PageSize, the
                // record label, a slash and the page label.
                if (!string.IsNullOrEmpty(PageTotalTextCssClass))
                {
                    output.AddAttribute("class", PageTotalTextCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                output.Write(PageTotalText);
                output.RenderEndTag();
                //总数
                if (!string.IsNullOrEmpty(PageRecordText))
                {
                    if (!string.IsNullOrEmpty(PageCountCssClass))
                    {
                        output.AddAttribute("class", PageCountCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    // DataCount is the row count of the whole table, not of this page.
                    output.Write(DataCount.ToString());
                    output.RenderEndTag();
                    //条记录
                    if (!string.IsNullOrEmpty(PageRecordTextCssClass))
                    {
                        output.AddAttribute("class", PageRecordTextCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageRecordText);
                    output.RenderEndTag();
                    output.Write(" ");
                    //每页有
                    if (!string.IsNullOrEmpty(PageLabelText))
                    {
                        if (!string.IsNullOrEmpty(PageSizeCssClass))
                        {
                            output.AddAttribute("class", PageSizeCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write(PageSize.ToString());
                        output.RenderEndTag();
                        if (!string.IsNullOrEmpty(PageRecordTextCssClass))
                        {
                            output.AddAttribute("class", PageRecordTextCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write(PageRecordText);
                        output.RenderEndTag();
                        //页
                        if (!string.IsNullOrEmpty(PageLabelTextCssClass))
                        {
                            output.AddAttribute("class", PageLabelTextCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write("/" + PageLabelText);
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            //转到
            if (!string.IsNullOrEmpty(PageGoToText))
            {
                if (!string.IsNullOrEmpty(PageGoToTextCssClass))
                {
                    output.AddAttribute("class", PageGoToTextCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                output.Write(PageGoToText);
                output.RenderEndTag();
                // The textbox added in CreateChildControls is rendered here with its current text,
                // so a typed page number survives the round trip.
                tb.CssClass = PageTextBoxCssClass;
                tb.RenderControl(output);
                output.Write(" ");
                if (!string.IsNullOrEmpty(PageGoButtonCssClass))
                {
                    output.AddAttribute("class", PageGoButtonCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                // Posts the gopage argument to this control, after which RaisePostBackEvent reads
                // the textbox value.
                output.Write("<a href=\"javascript:__doPostBack('" + this.ClientID + "','gopage')\">" + PageGoButtonText + "</a>");
                output.RenderEndTag();
            }
            tc.RenderEndTag(output);
            output.RenderEndTag();
        }
        #endregion

        #region 数字分页模式
        /// <summary>
        /// 数字分页模式
        /// </summary>
        /// <param name="output"></param>
        private void NumericPages(HtmlTextWriter output)
        {
            // Writes optional totals, optional first and previous controls, a window of page
            // numbers around the current page, and optional next and last controls, all in one
            // cell.
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            TableCell tc = new TableCell();
            if (PagerStyle != null)
            {
                tc.ApplyStyle(PagerStyle);
            }
            tc.RenderBeginTag(output);
            //mode1
            if (!string.IsNullOrEmpty(this.PageTotalText) && !string.IsNullOrEmpty(this.PageLabelText))
            {
                //共
                if (!string.IsNullOrEmpty(PageTotalTextCssClass))
                {
                    output.AddAttribute("class", PageTotalTextCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                output.Write(PageTotalText);
                output.RenderEndTag();

                //总数
                if (!string.IsNullOrEmpty(PageCountCssClass))
                {
                    output.AddAttribute("class", PageCountCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                // NumericPageComputeType picks the figure: PageCount with the page label, or
                // DataCount with the record label.
                if (this.NumericPageComputeType == DataListEnum.NumberPageComputeType.页数)
                {
                    output.Write(PageCount.ToString());
                    output.RenderEndTag();
                    if (!string.IsNullOrEmpty(PageRecordTextCssClass))
                    {
                        output.AddAttribute("class", PageRecordTextCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageLabelText);
                    output.RenderEndTag();
                }
                else
                {
                    output.Write(DataCount.ToString());
                    output.RenderEndTag();
                    //条记录
                    if (!string.IsNullOrEmpty(PageLabelTextCssClass))
                    {
                        output.AddAttribute("class", PageLabelTextCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageRecordText);
                    output.RenderEndTag();
                }
            }
            // First and previous are links only when the current page is not the first; otherwise
            // they are plain spans.
            if (this.IsShowNumberPrevNext)
            {
                //首页
                if (this.PageCount > 0 && this.CurrentPageIndex > 0)
                {
                    if (!string.IsNullOrEmpty(FirstPageCssClass))
                    {
                        output.AddAttribute("class", FirstPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    // First always posts page 1, and previous posts the one-based number of the
                    // page before the current one.
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, "1"));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(FirstPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                    //上一页
                    if (!string.IsNullOrEmpty(PrevPageCssClass))
                    {
                        output.AddAttribute("class", PrevPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, CurrentPageIndex.ToString()));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(PrevPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                }
                else
                {
                    //首页
                    if (!string.IsNullOrEmpty(FirstPageCssClass))
                    {
                        output.AddAttribute("class", FirstPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(FirstPageText);
                    output.RenderEndTag();
                    //上一页
                    if (!string.IsNullOrEmpty(PrevPageCssClass))
                    {
                        output.AddAttribute("class", PrevPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PrevPageText);
                    output.RenderEndTag();
                }
            }

            //数字展示
            int i = CurrentPageButtonGroupIndex * PageButtonGroupSize + 1;
            // Window selection with a group size of 10. Fewer than 10 pages shows them all. A
            // current index below 6 shows pages 1 to 10. An index that stays below PageCount after
            // adding 5 shows 11 numbers centred on it, so index 8 of 20 shows 4 to 14. Otherwise
            // the last 10 pages are shown, 11 to 20. The current page never gets a link.
            int j = PageCount;
            int listLen = PageButtonGroupSize;
            int current = CurrentPageIndex;

            if (PageCount < PageButtonGroupSize)
            {
                // All pages fit: one number per page, with the current one in NumberCheckCssClass
                // and the others as links in NumberDefaultCssClass.
                for (i = 0; i < PageCount; i++)
                {
                    if (i == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((i + 1).ToString() + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (i + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((i + 1).ToString());
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            else if (current < (listLen / 2 + 1))
            {
                // Near the start, the window is pinned to the first listLen pages so it never
                // begins before page 1.
                for (j = 0; j < listLen; j++)
                {
                    if (j == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((j + 1) + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (j + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((j + 1) + "");
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            else if (current + (listLen / 2) < PageCount)
            {
                // Middle case: listLen / 2 pages on each side of the current one, so a size of 10
                // shows 11 numbers.
                for (i = current - (listLen / 2); i < current + (listLen / 2) + 1; i++)
                {
                    if (i == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((i + 1).ToString() + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (i + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((i + 1) + "");
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            else
            {
                // Near the end, the window is pinned to the last listLen pages so it never passes
                // PageCount.
                for (i = PageCount - listLen; i < PageCount; i++)
                {
                    if (i == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((i + 1) + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (i + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((i + 1) + "");
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }

            //下一页
            if (this.IsShowNumberPrevNext)
            {
                // Next and last are links only while a later page exists; otherwise they are plain
                // spans.
                if (this.PageCount > 0 && this.CurrentPageIndex < this.PageCount - 1)
                {
                    if (!string.IsNullOrEmpty(NextPageCssClass))
                    {
                        output.AddAttribute("class", NextPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    // CurrentPageIndex + 2 is the one-based number of the next page, and PageCount
                    // is that of the last page.
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (this.CurrentPageIndex + 2).ToString()));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(NextPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                    //尾页

                    if (!string.IsNullOrEmpty(LastPageCssClass))
                    {
                        output.AddAttribute("class", LastPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, PageCount.ToString()));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(LastPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                }
                else
                {
                    //下一页
                    if (!string.IsNullOrEmpty(NextPageCssClass))
                    {
                        output.AddAttribute("class", NextPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(NextPageText);
                    output.RenderEndTag();
                    //尾页
                    if (!string.IsNullOrEmpty(LastPageCssClass))
                    {
                        output.AddAttribute("class", LastPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(LastPageText);
                    output.RenderEndTag();
                }
            }


            tc.RenderEndTag(output);
            output.RenderEndTag();
        }
        #endregion

        #region 多功能分页模式
        /// <summary>
        /// 多功能分页模式
        /// </summary>
        /// <param name="output"></param>
        private void MultiStylePage(HtmlTextWriter output)
        {
            //"共"标签
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            // Uses the same number window and the same first, previous, next and last controls as
            // NumericPages, preceded by a totals block that needs only PageRecordText for its
            // record count.
            TableCell tc = new TableCell();
            if (PagerStyle != null)
            {
                tc.ApplyStyle(PagerStyle);
            }
            tc.RenderBeginTag(output);

            if (!string.IsNullOrEmpty(this.PageTotalText))
            {
                if (!string.IsNullOrEmpty(PageTotalTextCssClass))
                {
                    output.AddAttribute("class", PageTotalTextCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                output.Write(PageTotalText);
                output.RenderEndTag();
            }

            //"条记录"标签
            if (!string.IsNullOrEmpty(PageRecordText))
            {
                // The record count, then the position and per-page figures, are written only while
                // PageRecordText is non-empty. PageLabelText adds the page label followed by
                // PageSize and the record label.
                if (!string.IsNullOrEmpty(PageCountCssClass))
                {
                    output.AddAttribute("class", PageCountCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                output.Write(DataCount.ToString());
                output.RenderEndTag();
                if (!string.IsNullOrEmpty(PageRecordTextCssClass))
                {
                    output.AddAttribute("class", PageRecordTextCssClass);
                }
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                output.Write(PageRecordText);
                output.RenderEndTag();
                output.Write(" ");
                //页次
                if (!string.IsNullOrEmpty(PageNumberText))
                {
                    if (!string.IsNullOrEmpty(PagePositionCssClass))
                    {
                        output.AddAttribute("class", PagePositionCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageNumberText + "" + (CurrentPageIndex + 1) + "/" + PageCount + "");
                    output.RenderEndTag();
                    output.Write(" ");
                }
                //“页”标签
                if (!string.IsNullOrEmpty(PageLabelText))
                {
                    if (!string.IsNullOrEmpty(PageLabelTextCssClass))
                    {
                        output.AddAttribute("class", PageLabelTextCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageLabelText);
                    output.RenderEndTag();
                    output.Write(" ");

                    if (!string.IsNullOrEmpty(PageSizeCssClass))
                    {
                        output.AddAttribute("class", PageSizeCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageSize.ToString());
                    output.RenderEndTag();
                    if (!string.IsNullOrEmpty(PageRecordTextCssClass))
                    {
                        output.AddAttribute("class", PageRecordTextCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PageRecordText);
                    output.RenderEndTag();
                    output.Write(" ");
                }
            }
            if (this.IsShowNumberPrevNext)
            {
                //首页
                if (this.PageCount > 0 && this.CurrentPageIndex > 0)
                {
                    if (!string.IsNullOrEmpty(FirstPageCssClass))
                    {
                        output.AddAttribute("class", FirstPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, "1"));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(FirstPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                    //上一页
                    if (!string.IsNullOrEmpty(PrevPageCssClass))
                    {
                        output.AddAttribute("class", PrevPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, CurrentPageIndex.ToString()));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(PrevPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                }
                else
                {
                    //首页
                    if (!string.IsNullOrEmpty(FirstPageCssClass))
                    {
                        output.AddAttribute("class", FirstPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(FirstPageText);
                    output.RenderEndTag();
                    //上一页
                    if (!string.IsNullOrEmpty(PrevPageCssClass))
                    {
                        output.AddAttribute("class", PrevPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(PrevPageText);
                    output.RenderEndTag();
                }
            }

            //数字展示
            int i = CurrentPageButtonGroupIndex * PageButtonGroupSize + 1;
            // The number window here repeats NumericPages line for line, so the two stay in step
            // only if both are edited.
            int j = PageCount;
            int listLen = PageButtonGroupSize;
            int current = CurrentPageIndex;

            if (PageCount < PageButtonGroupSize)
            {
                for (i = 0; i < PageCount; i++)
                {
                    if (i == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((i + 1).ToString() + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (i + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((i + 1).ToString());
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            else if (current < (listLen / 2 + 1))
            {
                for (j = 0; j < listLen; j++)
                {
                    if (j == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((j + 1) + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (j + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((j + 1) + "");
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            else if (current + (listLen / 2) < PageCount)
            {
                for (i = current - (listLen / 2); i < current + (listLen / 2) + 1; i++)
                {
                    if (i == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((i + 1).ToString() + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (i + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((i + 1) + "");
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }
            else
            {
                for (i = PageCount - listLen; i < PageCount; i++)
                {
                    if (i == current)
                    {
                        if (!string.IsNullOrEmpty(NumberCheckCssClass))
                        {
                            output.AddAttribute("class", NumberCheckCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.Write((i + 1) + " ");
                        output.RenderEndTag();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumberDefaultCssClass))
                        {
                            output.AddAttribute("class", NumberDefaultCssClass);
                        }
                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (i + 1).ToString()));
                        output.RenderBeginTag(HtmlTextWriterTag.A);
                        output.Write((i + 1) + "");
                        output.RenderEndTag();
                        output.RenderEndTag();
                        output.Write(" ");
                    }
                }
            }

            /*页面末尾显示上一页，尾页按钮文本*/
            if (this.IsShowNumberPrevNext)
            {
                if (this.PageCount > 0 && this.CurrentPageIndex < this.PageCount - 1)
                {
                    if (!string.IsNullOrEmpty(NextPageCssClass))
                    {
                        output.AddAttribute("class", NextPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, (this.CurrentPageIndex + 2).ToString()));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(NextPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                    //尾页

                    if (!string.IsNullOrEmpty(LastPageCssClass))
                    {
                        output.AddAttribute("class", LastPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this.Page.ClientScript.GetPostBackClientHyperlink(this, PageCount.ToString()));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(LastPageText);
                    output.RenderEndTag();
                    output.RenderEndTag();
                    output.Write(" ");
                }
                else
                {
                    //下一页
                    if (!string.IsNullOrEmpty(NextPageCssClass))
                    {
                        output.AddAttribute("class", NextPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(NextPageText);
                    output.RenderEndTag();
                    //尾页
                    if (!string.IsNullOrEmpty(LastPageCssClass))
                    {
                        output.AddAttribute("class", LastPageCssClass);
                    }
                    output.RenderBeginTag(HtmlTextWriterTag.Span);
                    output.Write(LastPageText);
                    output.RenderEndTag();
                }
            }


            tc.RenderEndTag(output);
            output.RenderEndTag();
        }
        #endregion

        #region OnPageIndexChanged
        /// <summary>
        /// 页面改变 页面的改变控制
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPageIndexChanged(DataGridPageChangedEventArgs e)
        {
            // Raises the event with DataGridPageChangedEventArgs carrying the new zero-based index
            // and no command source. The constructor has already subscribed the rebinding handler.
            if (this.PageIndexChanged != null)
            {
                this.PageIndexChanged(this, e);
            }
        }
        #endregion

        #region RaisePostBackEvent
        /// <summary>
        /// 页发生改变之后激发事件
        /// </summary>
        /// <param name="eventArgument"></param>
        public void RaisePostBackEvent(string eventArgument)
        {
            // Called with the argument from a pager link. An empty argument does nothing, gopage
            // takes the number typed in the page textbox, and anything else must be an integer
            // page number or int.Parse throws.
            if (eventArgument != null && eventArgument != "")
            {
                int pIndex = 1;
                if (eventArgument == "gopage")
                {
                    // Reads the textbox by its unique id from the posted form.
                    string pageText = this.Page.Request.Form[tb.UniqueID];
                    // A missing or non-numeric entry falls back to the current page, and so does
                    // an out-of-range number; with 5 pages, typing 9 or 0 stays on the current
                    // page.
                    pIndex = PublicFunction.ParseToInt(pageText == null ? "" : pageText, this.CurrentPageIndex + 1);
                    if (pIndex > this.PageCount || pIndex < 1)
                    {
                        pIndex = this.CurrentPageIndex + 1;
                    }
                }
                else
                {
                    pIndex = int.Parse(eventArgument);
                }
                // The index is set before the event is raised because the handler rebinds, and the
                // DataSource setter reads CurrentPageIndex to choose the page.
                this.CurrentPageIndex = pIndex - 1; //页码从1开始,页序号从0开始
                // Handlers receive the zero-based index, so page 3 gives 2.
                this.OnPageIndexChanged(new DataGridPageChangedEventArgs(null, pIndex - 1));//从0开始，故-1
            }
        }
        #endregion

        #endregion

        #region Render
        /// <summary>
        /// Writes a start marker comment in place of a wrapper tag; RenderContents calls it
        /// directly in table layout.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            writer.WriteLine();
            writer.Write("<!-- MiviBex Start -->");
        }

        /// <summary>
        /// Writes the matching end marker comment in place of the closing wrapper tag.
        /// </summary>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
            writer.WriteLine();
            writer.Write("<!-- MiviBex End -->");
            writer.WriteLine();
        }

        protected override void Render(HtmlTextWriter output)
        {
            // Shows EmptyText in a div before the base output when the bound table had no rows,
            // including when binding failed. The items area is still rendered after it.
            if (this.DataCount == 0 && !string.IsNullOrEmpty(this.EmptyText))
                output.Write("<div class=\"" + this.EmptyTextCssClass + "\">" + this.EmptyText + "</div>");

            // Base rendering leads to this class's RenderContents override, which builds the rest
            // of the output.
            base.Render(output);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            // The binding string and IsShowChildTypeData must agree. A DataBindCode containing
            // types& needs IsShowChildTypeData true, and any other needs it false; on a mismatch
            // only a red message is written.
            if (this.DataBindCode.ToLower().Contains("types&") && !this.IsShowChildTypeData)
            {
                output.Write(CheckError(1));
                return;
            }
            else if (!this.DataBindCode.ToLower().Contains("types&") && this.IsShowChildTypeData)
            {
                output.Write(CheckError(2));
                return;
            }
            // Clears the view-state data of the child item controls before writing.
            this.ClearChildViewState();
            if (RepeatLayout == RepeatLayout.Table)
            {
                // Table layout writes the marker, then a table with the control's style holding
                // the top pager row, a row whose single cell holds the DataList's own contents,
                // and the bottom pager row.
                RenderBeginTag(output);//替换与DataList相同的table头    

                // With ShowPager off, table layout writes only the base contents between the
                // markers.
                if (this.ShowPager)
                {
                    Table t = new Table();
                    TableRow r = new TableRow();
                    TableCell c = new TableCell();

                    t.ApplyStyle(this.ControlStyle);
                    t.RenderBeginTag(output);

                    //设置显示分页方式
                    if (this.PagerPosition == PagerPosition.Top || this.PagerPosition == PagerPosition.TopAndBottom)
                    {
                        this.buildPageButton(output);
                    }

                    r.RenderBeginTag(output);
                    c.RenderBeginTag(output);
                    // base.RenderContents writes the DataList's own item markup inside the single
                    // content cell.
                    base.RenderContents(output);
                    c.RenderEndTag(output);
                    r.RenderEndTag(output);

                    //添加分页按钮文本
                    if (this.PagerPosition == PagerPosition.Bottom || this.PagerPosition == PagerPosition.TopAndBottom)
                    {
                        this.buildPageButton(output);
                    }

                    t.RenderEndTag(output);
                }
                else
                {
                    base.RenderContents(output);
                }
                RenderEndTag(output);
            }
            else if (RepeatLayout == RepeatLayout.Flow)
            {
                // Flow layout renders the pager and the items into separate string buffers, so the
                // item markup can be rewritten by ReplaceSpanTags and the pager stripped of its
                // table tags.
                System.IO.TextWriter tr = new System.IO.StringWriter();
                HtmlTextWriter hw = new HtmlTextWriter(tr);
                System.IO.TextWriter tw = new System.IO.StringWriter();
                HtmlTextWriter hw1 = new HtmlTextWriter(tw);
                if (this.ShowPager)
                {
                    // The pager goes into hw1's buffer and the items into hw's; nothing reaches
                    // the output until both are finished.
                    this.buildPageButton(hw1);
                    base.RenderContents(hw);

                }
                else
                {
                    base.RenderContents(hw);
                }
                // The item markup is rewritten in every flow case, with or without a pager.
                string strResult = ReplaceSpanTags(tr.ToString());

                if (this.ShowPager)
                {
                    // Removes bare <tr>, </tr>, <td> and </td> tags from the pager, leaving its
                    // spans and links to sit inside a div.
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("<tr>");
                    string strBars = r.Replace(tw.ToString(), "");
                    r = new System.Text.RegularExpressions.Regex("</tr>");
                    strBars = r.Replace(strBars, "");
                    r = new System.Text.RegularExpressions.Regex("</td>");
                    strBars = r.Replace(strBars, "");
                    r = new System.Text.RegularExpressions.Regex("<td>");
                    strBars = r.Replace(strBars, "");
                    // For Top and TopAndBottom the pager div goes before the items; for Bottom it
                    // follows them. Both are enclosed in the start and end marker comments.
                    if (this.PagerPosition == PagerPosition.Top || this.PagerPosition == PagerPosition.TopAndBottom)
                    {
                        #region 添加注释
                        output.WriteLine();
                        output.Write("<!-- MiviBex Start -->");
                        #endregion

                        output.Write("\n<div>" + strBars + "\n</div>\n" + strResult + "\n");

                        #region 添加注释
                        output.Write("<!-- MiviBex End -->");
                        #endregion
                    }
                    else if (this.PagerPosition == PagerPosition.Bottom || this.PagerPosition == PagerPosition.TopAndBottom)
                    {
                        #region 添加注释
                        output.WriteLine();
                        output.Write("<!-- MiviBex Start -->");
                        #endregion

                        output.Write("\n" + strResult + "\n<div>" + strBars + "\n</div>\n");

                        #region 添加注释
                        output.Write("<!-- MiviBex End -->");
                        #endregion
                    }
                }
                else
                {
                    #region 添加注释
                    output.WriteLine();
                    output.Write("<!-- MiviBex Start -->");
                    #endregion

                    // Without a pager, only the rewritten items go between the markers.
                    output.Write("\n" + strResult + "\n");

                    #region 添加注释
                    output.Write("<!-- MiviBex End -->");
                    #endregion
                }
            }
        }

        #region 替换不需要的span标签
        /// <summary>
        /// 替换不需要的span标签
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        private string ReplaceSpanTags(string Source)
        {
            // Rewrites flow markup so that top-level span elements become div elements, tracking
            // nesting so that inner spans keep their tags.
            string strSrc = Source;
            /*去掉< span .../>*/
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("<span");
            // Only the first occurrence is replaced, turning the outer wrapper into a div.
            strSrc = r.Replace(strSrc, "<div", 1);
            // Both positions are searched in the whole string after that replacement, so a cut
            // happens only when style appears before the first >.
            int iStyle = strSrc.IndexOf("style");
            int iTagEnd = strSrc.IndexOf(">");
            if (iStyle > 0 && iStyle < iTagEnd)
            {
                // Cuts from the character before style up to, but not including, the first >, so
                // <div id=x style=...> becomes <div id=x>.
                strSrc = strSrc.Substring(0, iStyle - 1) + strSrc.Substring(iTagEnd);
            }

            // iState records the kind of tag just seen (1 for an opening tag, 2 for a closing one)
            // until a conversion consumes it.
            int iCount = 0;
            int iState = 0;//0,循环初始值,1标签<span>,2,标签</span>
            int iEndDiv = -1;
            int trNumber = 0;
            int tdNumber = 0;
            int tableNumber = 0;
            // Scans with a five-character window ending at i, tracking span depth in iCount and
            // the balance of tr, td and table tags.
            for (int i = 5, j = strSrc.Length; i < j - 1; i++)
            {
                // str holds characters i-4 to i, so a match means the tag's first character sits
                // at i-4.
                string str = strSrc[i - 4].ToString() + strSrc[i - 3].ToString() + strSrc[i - 2].ToString() + strSrc[i - 1].ToString() + strSrc[i].ToString();
                str = str.ToLower();
                if (str == "<span")
                {
                    iState = 1;

                    iCount++;
                }
                else if (str == "</spa")
                {
                    iState = 2;
                    iCount--;
                }
                else if (str == "<br /" && iEndDiv == i - 7)
                {
                    // A <br /> that starts right after a converted top-level </div>, so that its
                    // window ends 7 past iEndDiv, is removed. i and j are then pulled back by its
                    // 6 characters.
                    r = new System.Text.RegularExpressions.Regex("<br />");
                    strSrc = r.Replace(strSrc, "", 1, i - 5);
                    i = i - 7 + 1;
                    j = j - 6;
                }
                else if (str == "</tr>")
                {
                    // The tr and td counters make the method return an error text when a closer
                    // appears before its opener.
                    trNumber -= 1;
                }
                else if (str.Substring(1) == "<tr>")
                {
                    trNumber += 1;
                }
                else if (str.Substring(1) == "<td>")
                {
                    tdNumber += 1;
                }
                else if (str == "</td>")
                {
                    tdNumber -= 1;
                }
                else if (str == "<tabl")
                {
                    tableNumber += 1;
                }
                else if (str == "</tab")
                {
                    tableNumber -= 1;
                }
                // The outer span was already rewritten to a div, so its closing </span> drives
                // iCount to -1. Only a count below that, or a negative tr or td count, returns an
                // error message in place of the markup.
                if (iCount < -1)
                    return "<span>标签数据不区配";
                if (trNumber < 0) return "<tr>标签数据不区配";
                if (tdNumber < 0) return "<td>标签数量不区配";

                if (iState == 2 && iCount == 0)
                {
                    #region 转换</span>
                    // When depth returns to 0, the top-level </span> is replaced by </div>, which
                    // is one character shorter. i and j therefore step back by one, and iEndDiv
                    // records where the tag ended.
                    r = new System.Text.RegularExpressions.Regex("</span>");
                    strSrc = r.Replace(strSrc, "</div>", 1, i - 5);
                    i = i - 1;
                    j = j - 1;
                    iEndDiv = i;
                    iState = 0;
                    #endregion
                }
                else if (iState == 1 && iCount == 1)
                {
                    #region 转换<span>
                    // When depth reaches 1, the next bare <span> is replaced by <div>, which is
                    // also one character shorter, so i and j step back by one.
                    r = new System.Text.RegularExpressions.Regex("<span>");
                    strSrc = r.Replace(strSrc, "<div>", 1, i - 5);
                    i = i - 1;
                    j = j - 1;

                    iState = 0;
                    #endregion
                }
            }
            //转换最后一个</span>
            System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex("</span>");
            // The outer element's closing </span>, which the loop leaves unconverted, becomes
            // </div> by replacing the first occurrence found from iEndDiv on.
            strSrc = r1.Replace(strSrc, "</div>", 1, iEndDiv);

            return strSrc;
        }
        #endregion

        #region 错误提示处理
        /// <summary>
        /// Returns the red configuration message for codes 1 and 2, which RenderContents uses; any
        /// other code returns an empty string.
        /// </summary>
        private string CheckError(int ErroNumber)
        {
            if (ErroNumber == 1)
            {
                return "<p style=\"color:red;width:200px;font-size:12px\">必须解决的一个已知错误：数据源绑定的是类别表必须将属性“文本是否显示类别信息”设置为true，点击我设置属性</p>";
            }
            else if (ErroNumber == 2)
            {
                return "<p style=\"color:red;width:200px;font-size:12px\">必须解决的一个已知错误：数据源绑定的是非类别表必须将属性“文本是否显示类别信息”设置为false，点击我设置属性</p>";
            }
            else if (ErroNumber == 3)
            {
                return "";
            }
            return "";
        }
        #endregion

        #endregion

    }//endclass
}
