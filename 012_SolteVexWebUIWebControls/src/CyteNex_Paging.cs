/*
 * Renders a pager strip as raw HTML in one of four layouts chosen by PageMode: previous/next
 * buttons, numbered pages, a combined layout, or image-style numbers with a hover label.
 * RenderControl reads the current page from the request parameter named by PiParaName and calls
 * exactly one Init* builder. It then wraps that builder's string in a plain div. Each builder
 * first asks GetDataRow for the total row count, which either returns RowCount as given or counts
 * rows through the site data layer and stores the result back into RowCount. Every page link comes
 * from BuildUrl, which yields a plain href or, with AJAX paging on, an onclick call to the client
 * function CyteNexPaging. GetClassContent and OutSpace decide class attributes and spacing the
 * same way for every element, while the nested setting classes only hold texts and class names
 * grouped for the property grid.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.IO;
using System.Drawing.Design;
using SolteVex.Site.Business.Navigate.Public;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 分页控件
    /// </summary>
    [
    DefaultProperty("PageMode"),
    ToolboxData("<{0}:CyteNex_Paging runat=server></{0}:CyteNex_Paging>")
    ]
    public class CyteNex_Paging : WebControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CyteNex_Paging()
        {
            // View state is switched off, so nothing survives between requests: PageIndex is
            // re-read from the request in RenderControl and RowCount comes from the caller or from
            // a fresh count in GetDataRow on every render.
            EnableViewState = false;
        }

        #region 父类隐藏属性

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false)
        ]
        public override short TabIndex
        {
            // Each override in this region forwards unchanged to the WebControl base;
            // Browsable(false) only hides it from the property grid. RenderControl opens its div
            // on a new HtmlTextWriter with no attributes and never calls the base rendering, so
            // the style-type properties here (size, colours, border, font, CssClass) do not show
            // up in the emitted markup.
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false)
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
        public override System.Drawing.Color BackColor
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
        public override System.Drawing.Color BorderColor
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
        public override System.Web.UI.WebControls.FontInfo Font
        {
            // Only a getter is overridden because the base Font property has no setter; its
            // sub-properties are still changed through the returned FontInfo.
            get
            {
                return base.Font;
            }
        }

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
        public override System.Drawing.Color ForeColor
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
        public override bool EnableViewState
        {
            // The constructor writes false through this setter; setting it back to true afterwards
            // still reaches the base property.
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }


        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false)
        ]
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

        /// <summary>
        /// 父类隐藏属性
        /// </summary>
        [
        Browsable(false),
        ]
        public override bool Visible
        {
            get
            {
                // RenderControl checks this flag itself and writes nothing at all when it is
                // false.
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        #endregion
        /// <summary>
        /// 父类属性
        /// </summary>
        [
        Category("常规设置"),
        DisplayName("控件ID"),
        NotifyParentProperty(true)
        ]
        public override string ID
        {
            get
            {
                // ClientID, which ASP.NET derives from this ID, is built into the go-to textbox
                // id, the image-mode anchor and label ids and the name of the hover script
                // function, so renaming the control changes those client-side names.
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// 数据来源
        /// </summary>
        [
        Browsable(false),
        Category("常规设置"),
        DisplayName("数据源"),
        Description("设置控件控件的数据来源"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true)
        ]
        public DataFrom DS
        {
            // Read-only: the DataFrom instance is created by the field initialiser and callers
            // change its properties rather than replacing it. GetDataRow reads it only when
            // RowCount is -1.
            get { return _DataSource; }
        }

        /// <summary>
        /// 显示模式
        /// </summary>
        /// <remarks>
        /// 设置在何种模式下显示
        /// </remarks>
        [
        Category("常规设置"),
        DisplayName("分页模式"),
        Description("设置分页栏的外观模式"),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public pageMode PageMode
        {
            // RenderControl tests this value against the four enum members to pick InitPreNext,
            // InitPageNo, InitMtMode or InitImageMode. The backing field has no initialiser, so
            // the default is the first member, 上下页按钮.
            get { return this._PageMode; }
            set { this._PageMode = value; }
        }

        /// <summary>
        /// 无刷新翻页
        /// </summary>
        [
        Category("常规设置"),
        DisplayName("无刷新翻页"),
        Description("设置无刷新翻页"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Browsable(true)
        ]
        public AjaxPaging AP
        {
            // When AP.OpendAjax is true, BuildUrl and BuildGotoUrl emit onclick handlers that call
            // CyteNexPaging instead of href links; the other AP values are passed to that client
            // call.
            get { return _AP; }
        }


        /// <summary>
        /// 上下页按钮模式实体
        /// </summary>
        [
        Category("模式内容设置"),
        DisplayName("上下页按钮"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Browsable(true)
        ]
        public PreNextBtn PreNext
        {
            // Read only by InitPreNext; the instance is fixed and only its properties are edited.
            get { return this._PreNext; }
        }

        /// <summary>
        /// 数字分页模式实体
        /// </summary>
        [
        Category("模式内容设置"),
        DisplayName("数字分页"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Browsable(true)
        ]
        public PageNumber PageNo
        {
            // Read only by InitPageNo, except that InitMtMode also looks up one class name here
            // for spacing.
            get { return this._PageNo; }
        }


        /// <summary>
        /// 复合模式
        /// </summary>
        [
        Category("模式内容设置"),
        DisplayName("复合模式"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Browsable(true)
        ]
        public MultiMode MtMode
        {
            // Unlike PreNext and PageNo this settings object can be replaced as a whole;
            // InitMtMode reads it on every render.
            get { return this._MtMode; }
            set { this._MtMode = value; }
        }


        /// <summary>
        /// 图标分页模式实体
        /// </summary>
        [
        Category("模式内容设置"),
        DisplayName("图标分页模式"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Browsable(true)
        ]
        public ImageNumber ImgNo
        {
            // Replaceable settings object read by InitImageMode, including the hover-label options
            // that only this mode uses.
            get { return this._ImgNo; }
            set { this._ImgNo = value; }
        }

        #region ------------控制变量-------------

        /// <summary>
        /// 分页大小
        /// </summary>
        [
        Category("分页设置"),
        DisplayName("分页大小"),
        Description("设置每页显示的行数"),
        NotifyParentProperty(true)
        ]
        public int PageSize
        {
            // Divisor for the page count in every Init* builder: 15 rows with PageSize 10 gives 15
            // % 10 = 5, so 15 / 10 + 1 = 2 pages. A PageSize of zero makes that integer division
            // throw DivideByZeroException. The value is also printed after the '每页' label in the
            // button and combined layouts.
            get { return _PageSize; }
            set { _PageSize = value; }
        }


        /// <summary>
        /// 分页大小样式
        /// </summary>
        [
        Category("分页设置"),
        DisplayName("分页大小样式"),
        Description("设置分页大小样式"),
        NotifyParentProperty(true)
        ]
        public string PageSizeClass
        {
            // Class for the span that shows PageSize in the button and combined layouts; empty
            // means no class attribute.
            get { return _PageSizeClass; }
            set { _PageSizeClass = value; }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        [
        Category("分页设置"),
        DisplayName("默认页码"),
        Description("设置当前显示第几页"),
        NotifyParentProperty(true)
        ]
        public int PageIndex
        {
            // One-based page number. RenderControl overwrites it from the request when the
            // parameter named by PiParaName is present, and each Init* builder then clamps it in
            // place, so after rendering it holds the page actually shown.
            get { return _PageIndex; }
            set { _PageIndex = value; }
        }

        /// <summary>
        /// 总行数
        /// </summary>
        /// <remarks>
        /// -1则自动计算总行数,其他的指定总行数
        /// </remarks>
        [
        Category("分页设置"),
        DisplayName("总行数"),
        Description("设置获取数据总行数"),
        NotifyParentProperty(true)
        ]
        public int RowCount
        {
            // Sentinel values: -2 (the field default) is turned into 0 by OnLoad, and if it is
            // still -2 at render time a fixed text strip is written instead of links. -1 makes
            // GetDataRow count rows and store the count here. Any other value is used as the total
            // as it stands.
            get { return _RowCount; }
            set { _RowCount = value; }
        }


        /// <summary>
        /// 控件要监听的页号参数名
        /// </summary>
        /// <remarks>
        /// 1表示第1页,依次类推
        /// </remarks>
        [
        Category("分页设置"),
        DisplayName("当前页参数名"),
        Description("设置接收当前默认分页页面的索引号的URL参数名称"),
        NotifyParentProperty(true),
        Browsable(true)
        ]
        public string PiParaName
        {
            // The same name is read from the request in RenderControl and written into every
            // generated link by BuildUrl and BuildGotoUrl, so both sides stay in step when it is
            // changed.
            get { return _PiParaName; }
            set { _PiParaName = value; }
        }

        #endregion

        #region -----PreNext模式的内部类-----

        /// <summary>
        /// 上下分页设置
        /// </summary>
        [
        Serializable,
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public class PreNextBtn
        {
            #region "首页"相关

            /// <summary>
            /// Every text property in this class works the same way: InitPreNext checks it with
            /// string.IsNullOrEmpty and drops that whole element when it is empty, so an empty
            /// FPageText removes the first-page link.
            /// </summary>
            private string _FPageText = "首页";
            /// <summary>
            /// "首页"文字
            /// </summary>
            [
            DisplayName("'首页'显示文字"),
            Description("设置替换'首页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageText
            {
                get { return _FPageText; }
                set { _FPageText = value; }
            }

            /// <summary>
            /// Class names follow the pattern GetClassContent sets: a non-empty value such as
            /// "first" puts class="first" on the span and class="first_A" on the inner anchor,
            /// while an empty value leaves both bare and makes OutSpace add two non-breaking spaces
            /// after the element.
            /// </summary>
            private string _FPageClass = "";
            /// <summary>
            /// "首页"样式名
            /// </summary>
            [
            DisplayName("'首页'样式"),
            Description("设置'首页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageClass
            {
                get { return _FPageClass; }
                set { _FPageClass = value; }
            }
            #endregion

            #region "上一页"相关

            private string _PreViewClass = "";
            /// <summary>
            /// "上一页"样式名
            /// </summary>
            [
            DisplayName("'上一页'样式"),
            Description("设置'上一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewClass
            {
                get { return _PreViewClass; }
                set { _PreViewClass = value; }
            }

            /// <summary>
            /// On page 1 (or page 0 with no rows) the previous-page anchor is still written with
            /// its text and class but with no href or onclick.
            /// </summary>
            private string _PreViewText = "上一页";
            /// <summary>
            /// "上一页"文字
            /// </summary>
            [
            DisplayName("'上一页'显示文字"),
            Description("设置替换'上一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewText
            {
                get { return _PreViewText; }
                set { _PreViewText = value; }
            }
            #endregion

            #region "下一页"相关

            private string _NextPageClass = "";
            /// <summary>
            /// "下一页"样式名
            /// </summary>
            [
            DisplayName("'下一页'样式"),
            Description("设置'下一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageClass
            {
                get { return _NextPageClass; }
                set { _NextPageClass = value; }
            }

            /// <summary>
            /// The next-page anchor gets no link when PageIndex is already at or beyond the page
            /// count.
            /// </summary>
            private string _NextPageText = "下一页";
            /// <summary>
            /// "下一页"文字
            /// </summary>
            [
            DisplayName("'下一页'显示文字"),
            Description("设置替换'下一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageText
            {
                get { return _NextPageText; }
                set { _NextPageText = value; }
            }
            #endregion

            #region "尾页"相关

            /// <summary>
            /// The last-page link targets the computed page count, or page 1 when there are no rows
            /// at all.
            /// </summary>
            private string _LPageText = "尾页";
            /// <summary>
            /// "尾页"显示文字
            /// </summary>
            [
            DisplayName("'尾页'显示文字"),
            Description("设置替换'尾页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageText
            {
                get { return _LPageText; }
                set { _LPageText = value; }
            }

            private string _LPageClass = "";
            /// <summary>
            /// "尾页"样式名
            /// </summary>
            [
            DisplayName("'尾页'样式"),
            Description("设置'尾页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageClass
            {
                get { return _LPageClass; }
                set { _LPageClass = value; }
            }
            #endregion

            #region "页次"相关

            /// <summary>
            /// Followed directly by "PageIndex/pageCount", so with the default text page 2 of 5
            /// renders as 页次2/5.
            /// </summary>
            private string _PageNumberText = "页次";
            /// <summary>
            /// "页次"文字
            /// </summary>
            [
            DisplayName("'页次'显示文字"),
            Description("设置替换'页次'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageNumberText
            {
                get { return _PageNumberText; }
                set { _PageNumberText = value; }
            }

            private string _PageNumberClass = "";
            /// <summary>
            /// "页次"样式名
            /// </summary>
            [
            DisplayName("'页次'样式"),
            Description("设置'页次'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageNumberClass
            {
                get { return _PageNumberClass; }
                set { _PageNumberClass = value; }
            }
            #endregion

            #region "共"相关

            private string _TotallClass = "";
            /// <summary>
            /// "共"样式名
            /// </summary>
            [
            DisplayName("'共'字样式"),
            Description("设置'共'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallClass
            {
                get { return _TotallClass; }
                set { _TotallClass = value; }
            }

            /// <summary>
            /// In this layout the total is always the row count, not the page count; an empty value
            /// suppresses the total, the record label and the per-page block together.
            /// </summary>
            private string _TotallText = "共";
            /// <summary>
            /// "共"文字
            /// </summary>
            [
            DisplayName("'共'显示文字"),
            Description("设置替换'共'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallText
            {
                get { return _TotallText; }
                set { _TotallText = value; }
            }

            /// <summary>
            /// Class of the span holding the total number printed after the '共' text.
            /// </summary>
            private string _PageCountNoClass = "";
            /// <summary>
            /// 总页数样式名
            /// </summary>
            [
            DisplayName("总页数样式名"),
            Description("设置总页数样式名"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public virtual string PageCountNoClass
            {
                get { return _PageCountNoClass; }
                set { _PageCountNoClass = value; }
            }
            #endregion

            #region "条记录"相关

            /// <summary>
            /// Used twice by InitPreNext, once after the total and again after the page size; if
            /// empty, the per-page block that follows is skipped as well.
            /// </summary>
            private string _PageRecordText = "条记录";
            /// <summary>
            /// "条记录"文字
            /// </summary>
            [
            DisplayName("'条记录'显示文字"),
            Description("设置替换'条记录'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordText
            {
                get { return _PageRecordText; }
                set { _PageRecordText = value; }
            }

            private string _PageRecordClass = "";
            /// <summary>
            /// "条记录"样式名
            /// </summary>
            [
            DisplayName("'条记录'字样式"),
            Description("设置'条记录'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordClass
            {
                get { return _PageRecordClass; }
                set { _PageRecordClass = value; }
            }
            #endregion

            #region "页"相关

            /// <summary>
            /// Printed before PageSize and then PageRecordText, so the defaults with PageSize 10
            /// read 每页 10 条记录.
            /// </summary>
            private string _PageLabelText = "每页";
            /// <summary>
            /// "页"文字
            /// </summary>
            [
            DisplayName("'页'显示文字"),
            Description("设置替换'页'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelText
            {
                get { return _PageLabelText; }
                set { _PageLabelText = value; }
            }

            private string _PageLabelClass = "";
            /// <summary>
            /// "页"样式名
            /// </summary>
            [
            DisplayName("'页'字样式"),
            Description("设置'页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelClass
            {
                get { return _PageLabelClass; }
                set { _PageLabelClass = value; }
            }
            #endregion

            #region "转到"相关

            /// <summary>
            /// An empty value removes the label, the page-number textbox and the go button
            /// together, because all three are built inside one check.
            /// </summary>
            private string _GoToText = "转到";
            /// <summary>
            /// "转到"文字
            /// </summary>
            [
            DisplayName("'转到'显示文字"),
            Description("设置替换'转到'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string GoToText
            {
                get { return _GoToText; }
                set { _GoToText = value; }
            }

            private string _GoToClass = "";
            /// <summary>
            /// "转到"样式名
            /// </summary>
            [
            DisplayName("'转到'字样式"),
            Description("设置'转到'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string GoToClass
            {
                get { return _GoToClass; }
                set { _GoToClass = value; }
            }

            /// <summary>
            /// Applied to the textbox whose id is ClientID + "_Go"; BuildGotoUrl passes that same
            /// id to the client call.
            /// </summary>
            private string _PageTextBoxClass = "";
            /// <summary>
            /// 页码输入框样式名
            /// </summary>
            [
            DisplayName("'转到'页码框样式"),
            Description("设置跳转到页码输入框的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageTextBoxCssClass
            {
                get { return _PageTextBoxClass; }
                set { _PageTextBoxClass = value; }
            }

            /// <summary>
            /// Text of the go anchor; its onclick comes from BuildGotoUrl and carries an empty page
            /// value plus the textbox id.
            /// </summary>
            private string _PageGoBtnText = "GO";
            /// <summary>
            /// 转到按钮文字
            /// </summary>
            [
            DisplayName("'转到'按钮文字"),
            Description("设置替换'转到'按钮的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageGoBtnText
            {
                get { return _PageGoBtnText; }
                set { _PageGoBtnText = value; }
            }

            private string _PageBtnClass = "";
            /// <summary>
            /// 转到按钮样式名
            /// </summary>
            [
            DisplayName("'转到'按钮样式名"),
            Description("设置'转到'按钮样式名"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageBtnClass
            {
                get { return _PageBtnClass; }
                set { _PageBtnClass = value; }
            }

            #endregion
        }

        /// <summary>
        /// 数字分页模式
        /// </summary>
        [
        Serializable,
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public class PageNumber
        {
            /// <summary>
            /// "共"相关
            /// </summary>
            #region "共"相关

            private string _TotallClass = string.Empty;
            /// <summary>
            /// "共"样式名
            /// </summary>
            [
            DisplayName("'共'字样式"),
            Description("设置'共'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallClass
            {
                get { return _TotallClass; }
                set { _TotallClass = value; }
            }

            private string _TotallText = "共";
            /// <summary>
            /// 共文字
            /// </summary>
            [
            DisplayName("'共'显示文字"),
            Description("设置替换'共'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallText
            {
                // An empty value skips the whole count block, including the PComputeType choice
                // between page count and record count.
                get { return _TotallText; }
                set { _TotallText = value; }
            }

            private string _PageCountNoClass = string.Empty;
            /// <summary>
            /// 总页数样式名
            /// </summary>
            [
            DisplayName("总页数样式名"),
            Description("设置总页数样式名"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public virtual string PageCountNoClass
            {
                // Class of the span holding the number, which is the page count or the row count
                // depending on PComputeType.
                get { return this._PageCountNoClass; }
                set { this._PageCountNoClass = value; }
            }
            #endregion

            /// <summary>
            /// "页"相关
            /// </summary>
            #region "页"相关

            private string _PageLabelText = "页";
            /// <summary>
            /// "页"文字
            /// </summary>
            [
            DisplayName("'页'显示文字"),
            Description("设置替换'页'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelText
            {
                // Shown only when PComputeType is 页数, after the page count.
                get { return _PageLabelText; }
                set { _PageLabelText = value; }
            }

            private string _PageLabelClass = string.Empty;
            /// <summary>
            /// "页"样式名
            /// </summary>
            [
            DisplayName("'页'字样式"),
            Description("设置'页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelClass
            {
                get { return _PageLabelClass; }
                set { _PageLabelClass = value; }
            }
            #endregion

            /// <summary>
            /// "条记录"相关
            /// </summary>
            #region "条记录"相关

            private string _PageRecordText = "条记录";
            /// <summary>
            /// "条记录"文字
            /// </summary>
            [
            DisplayName("'条记录'显示文字"),
            Description("设置替换'条记录'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordText
            {
                // Shown only when PComputeType is 记录数, after the row count.
                get { return _PageRecordText; }
                set { _PageRecordText = value; }
            }

            private string _PageRecordClass = string.Empty;
            /// <summary>
            /// "条记录"样式名
            /// </summary>
            [
            DisplayName("'条记录'字样式"),
            Description("设置'条记录'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordClass
            {
                get { return _PageRecordClass; }
                set { _PageRecordClass = value; }
            }
            #endregion

            /// <summary>
            /// "首页"相关
            /// </summary>
            #region "首页"相关

            private bool _IsShowPageBtn = true;
            /// <summary>
            /// 是否显示页码
            /// </summary>
            [
            DisplayName("显示分页按钮"),
            Description("设置是否显示上下分页按钮"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public bool IsShowPageBtn
            {
                // Gates the first/previous pair before the numbers and the next/last pair after
                // them; the numbered window is written either way.
                get { return this._IsShowPageBtn; }
                set { this._IsShowPageBtn = value; }
            }

            private string _FPageText = "首页";
            /// <summary>
            /// "首页"文字
            /// </summary>
            [
            DisplayName("'首页'显示文字"),
            Description("设置替换'首页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageText
            {
                get { return _FPageText; }
                set { _FPageText = value; }
            }

            private string _FPageClass = string.Empty;
            /// <summary>
            /// "首页"样式名
            /// </summary>
            [
            DisplayName("'首页'样式"),
            Description("设置'首页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageClass
            {
                get { return _FPageClass; }
                set { _FPageClass = value; }
            }
            #endregion

            /// <summary>
            /// "上一页"相关
            /// </summary>
            #region "上一页"相关

            private string _PreViewClass = string.Empty;
            /// <summary>
            /// "上一页"样式名
            /// </summary>
            [
            DisplayName("'上一页'样式"),
            Description("设置'上一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewClass
            {
                get { return _PreViewClass; }
                set { _PreViewClass = value; }
            }

            private string _PreViewText = "上一页";
            /// <summary>
            /// "上一页"文字
            /// </summary>
            [
            DisplayName("'上一页'显示文字"),
            Description("设置替换'上一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewText
            {
                get { return _PreViewText; }
                set { _PreViewText = value; }
            }
            #endregion

            /// <summary>
            /// "下一页"相关
            /// </summary>
            #region "下一页"相关

            private string _NextPageClass = string.Empty;
            /// <summary>
            /// "下一页"样式名
            /// </summary>
            [
            DisplayName("'下一页'样式"),
            Description("设置'下一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageClass
            {
                get { return _NextPageClass; }
                set { _NextPageClass = value; }
            }

            private string _NextPageText = "下一页";
            /// <summary>
            /// "下一页"文字
            /// </summary>
            [
            DisplayName("'下一页'显示文字"),
            Description("设置替换'下一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageText
            {
                get { return _NextPageText; }
                set { _NextPageText = value; }
            }
            #endregion

            /// <summary>
            /// "尾页"相关
            /// </summary>
            #region "尾页"相关

            private string _LPageText = "尾页";
            /// <summary>
            /// "尾页"文字
            /// </summary>
            [
            DisplayName("'尾页'显示文字"),
            Description("设置替换'尾页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageText
            {
                get { return _LPageText; }
                set { _LPageText = value; }
            }

            private string _LPageClass = string.Empty;
            /// <summary>
            /// "尾页"样式名
            /// </summary>
            [
            DisplayName("'尾页'样式"),
            Description("设置'尾页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageClass
            {
                get { return _LPageClass; }
                set { _LPageClass = value; }
            }
            #endregion

            /// <summary>
            /// 日期/页数
            /// </summary>
            #region 统计结果 记录数/页数

            private int _DisplayPNoTotall = 10;
            /// <summary>
            /// 页码显示个数
            /// </summary>
            [
            DisplayName("显示页码个数"),
            Description("设置每次显示页码数"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public int DisplayPNoTotall
            {
                // Width of the sliding window of page numbers. With 10 and 20 pages, page 3 lists
                // 1..10 and page 18 lists 11..20; see InitPageNo for the full trace.
                get { return _DisplayPNoTotall; }
                set { _DisplayPNoTotall = value; }
            }

            private string _CPageNoClass = string.Empty;
            /// <summary>
            /// 当前页码样式名
            /// </summary>
            [
            DisplayName("分页码数选中样式"),
            Description("设置当前分页码数样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string CPageNoClass
            {
                // Applied to the current page number, whose anchor has no link; the two-argument
                // form adds "_A" for the anchor.
                get { return _CPageNoClass; }
                set { _CPageNoClass = value; }
            }

            private string _NPageNoClass = string.Empty;
            /// <summary>
            /// 页码样式名
            /// </summary>
            [
            DisplayName("分页码数默认样式"),
            Description("设置分页码数的默认样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NPageNoClass
            {
                // Class for the other numbers; an empty value also adds spacing after the current
                // number and after the right ellipsis, because OutSpace is given this name there.
                get { return _NPageNoClass; }
                set { _NPageNoClass = value; }
            }

            /// <summary>
            /// Defaults to 页数, so unless changed the '共' block shows the page count.
            /// </summary>
            private ComputeType _PComputeType = ComputeType.页数;
            /// <summary>
            /// 日期/页数
            /// </summary>
            [
            DisplayName("数字分页统计结果内容"),
            Description("记录数：统计结果共有多少条记录，页数：统计结果共有多少页"),
            NotifyParentProperty(true)
            ]
            public virtual ComputeType PComputeType
            {
                get { return _PComputeType; }
                set { _PComputeType = value; }
            }
            #endregion

            #region "更多按钮"

            private string _MoreClass = string.Empty;
            /// <summary>
            /// 更多按钮CSS样式
            /// </summary>
            [
            DisplayName("更多按钮样式"),
            Description("设置更多按钮样式,最终生成后的样式在后面加上字母_L(左边)或_R(右边)字母"),
            NotifyParentProperty(true)
            ]
            public virtual string MoreClass
            {
                // Suffixed by GetClassContent: "more" yields class="more_L" on the left ellipsis
                // and class="more_R" on the right one; an empty value leaves both without a class.
                get { return this._MoreClass; }
                set { this._MoreClass = value; }
            }

            #endregion
        }

        /// <summary>
        /// 复合模式
        /// </summary>
        [
        Serializable,
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public class MultiMode
        {
            /// <summary>
            /// "共"相关
            /// </summary>
            #region "共"相关

            private string _TotallClass = string.Empty;
            /// <summary>
            /// "共"样式名
            /// </summary>
            [
            DisplayName("'共'字样式"),
            Description("设置'共'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallClass
            {
                get { return _TotallClass; }
                set { _TotallClass = value; }
            }

            private string _TotallText = "共";
            /// <summary>
            /// "共"文字
            /// </summary>
            [
            DisplayName("'共'显示文字"),
            Description("设置替换'共'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallText
            {
                // In the combined layout this text is written alone and does not gate anything
                // else; the numbers depend on PageRecordText.
                get { return _TotallText; }
                set { _TotallText = value; }
            }
            #endregion

            #region "条记录"相关

            private string _PageRecordText = "条记录";
            /// <summary>
            /// "条记录"文字
            /// </summary>
            [
            DisplayName("'条记录'显示文字"),
            Description("设置替换'条记录'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordText
            {
                // Gates the whole statistics block in InitMtMode: row count, record label, the 页次
                // current/total text and the per-page text are all nested inside this check.
                get { return _PageRecordText; }
                set { _PageRecordText = value; }
            }

            private string _PageRecordClass = string.Empty;
            /// <summary>
            /// "条记录"样式名
            /// </summary>
            [
            DisplayName("'条记录'字样式"),
            Description("设置'条记录'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordClass
            {
                get { return _PageRecordClass; }
                set { _PageRecordClass = value; }
            }
            #endregion

            #region "日期/页数相关

            private string _PageCountNoClass = string.Empty;
            /// <summary>
            /// 页码样式名
            /// </summary>
            [
            DisplayName("总页数样式名"),
            Description("设置总页数样式名"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public virtual string PageCountNoClass
            {
                get { return _PageCountNoClass; }
                set { _PageCountNoClass = value; }
            }
            #endregion

            #region "页次"相关

            private string _PageNumberText = "页次";
            /// <summary>
            /// "页次"文字
            /// </summary>
            [
            DisplayName("'页次'显示文字"),
            Description("设置替换'页次'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageNumberText
            {
                // Written only inside the PageRecordText block, as text plus
                // "PageIndex/pageCount".
                get { return _PageNumberText; }
                set { _PageNumberText = value; }
            }

            private string _PageNumberClass = string.Empty;
            /// <summary>
            /// "页次"样式名
            /// </summary>
            [
            DisplayName("'页次'样式"),
            Description("设置'页次'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageNumberClass
            {
                get { return _PageNumberClass; }
                set { _PageNumberClass = value; }
            }
            #endregion

            #region "页"相关



            private string _PageLabelText = "每页";
            /// <summary>
            /// "页"文字
            /// </summary>
            [
            DisplayName("'页'显示文字"),
            Description("设置替换'页'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelText
            {
                get { return _PageLabelText; }
                set { _PageLabelText = value; }
            }

            private string _PageLabelClass = string.Empty;
            /// <summary>
            /// "页"样式名
            /// </summary>
            [
            DisplayName("'页'字样式"),
            Description("设置'页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelClass
            {
                get { return _PageLabelClass; }
                set { _PageLabelClass = value; }
            }
            #endregion

            #region "显示上下分页按钮"

            private bool _IsShowPageBtn = true;
            /// <summary>
            /// 是否显示页码
            /// </summary>
            [
            DisplayName("显示分页按钮"),
            Description("设置是否显示上下分页按钮"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public bool IsShowPageBtn
            {
                // Gates first/previous and next/last around the number window; numbers are always
                // written.
                get { return this._IsShowPageBtn; }
                set { this._IsShowPageBtn = value; }
            }
            #endregion

            #region "首页"相关

            private string _FPageText = "首页";
            /// <summary>
            /// "首页"文字
            /// </summary>
            [
            DisplayName("'首页'显示文字"),
            Description("设置替换'首页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageText
            {
                get { return _FPageText; }
                set { _FPageText = value; }
            }

            private string _FPageClass = string.Empty;
            /// <summary>
            /// "首页"样式名
            /// </summary>
            [
            DisplayName("'首页'样式"),
            Description("设置'首页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageClass
            {
                get { return _FPageClass; }
                set { _FPageClass = value; }
            }
            #endregion

            #region "上一页"相关

            private string _PreViewClass = string.Empty;
            /// <summary>
            /// "上一页"样式名
            /// </summary>
            [
            DisplayName("'上一页'样式"),
            Description("设置'上一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewClass
            {
                get { return _PreViewClass; }
                set { _PreViewClass = value; }
            }

            private string _PreViewText = "上一页";
            /// <summary>
            /// "上一页"文字
            /// </summary>
            [
            DisplayName("'上一页'显示文字"),
            Description("设置替换'上一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewText
            {
                get { return _PreViewText; }
                set { _PreViewText = value; }
            }
            #endregion

            #region "下一页"相关

            private string _NextPageClass = string.Empty;
            /// <summary>
            /// "下一页"样式名
            /// </summary>
            [
            DisplayName("'下一页'样式"),
            Description("设置'下一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageClass
            {
                get { return _NextPageClass; }
                set { _NextPageClass = value; }
            }

            private string _NextPageText = "下一页";
            /// <summary>
            /// "下一页"文字
            /// </summary>
            [
            DisplayName("'下一页'显示文字"),
            Description("设置替换'下一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageText
            {
                get { return _NextPageText; }
                set { _NextPageText = value; }
            }
            #endregion

            #region "尾页"相关

            private string _LPageText = "尾页";
            /// <summary>
            /// "尾页"文字
            /// </summary>
            [
            DisplayName("'尾页'显示文字"),
            Description("设置替换'尾页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageText
            {
                get { return _LPageText; }
                set { _LPageText = value; }
            }

            private string _LPageClass = string.Empty;
            /// <summary>
            /// "尾页"样式名
            /// </summary>
            [
            DisplayName("'尾页'样式"),
            Description("设置'尾页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageClass
            {
                get { return _LPageClass; }
                set { _LPageClass = value; }

            }
            #endregion

            #region "显示页码个数"

            private int _DisplayPNoTotall = 10;
            /// <summary>
            /// 页码显示个数
            /// </summary>
            [
            DisplayName("显示页码个数"),
            Description("设置每次显示页码数"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public int DisplayPNoTotall
            {
                // Also used as a divisor in InitMtMode (PageIndex / DisplayPNoTotall), so zero
                // there throws DivideByZeroException, unlike the other modes.
                get { return _DisplayPNoTotall; }
                set { _DisplayPNoTotall = value; }
            }

            private string _CPageNoClass = string.Empty;
            /// <summary>
            /// 当前页码样式名
            /// </summary>
            [
            DisplayName("分页码数选中样式"),
            Description("设置当前分页码数样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string CPageNoClass
            {
                get { return _CPageNoClass; }
                set { _CPageNoClass = value; }
            }

            private string _NPageNoClass = string.Empty;
            /// <summary>
            /// 页码样式名
            /// </summary>
            [
            DisplayName("分页码数默认样式"),
            Description("设置分页码数样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NPageNoClass
            {
                get { return _NPageNoClass; }
                set { _NPageNoClass = value; }
            }
            #endregion

            #region "更多按钮"

            private string _MoreClass = string.Empty;
            /// <summary>
            /// 更多按钮CSS样式
            /// </summary>
            [
            DisplayName("更多按钮样式"),
            Description("设置更多按钮样式,最终生成后的样式在后面加上字母_L(左边)或_R(右边)字母"),
            NotifyParentProperty(true)
            ]
            public virtual string MoreClass
            {
                // Same suffix rule as in PageNumber: "_L" for the left ellipsis, "_R" for the
                // right one.
                get { return this._MoreClass; }
                set { this._MoreClass = value; }
            }

            #endregion
        }

        /// <summary>
        /// 图片模式
        /// </summary>
        [
        Serializable,
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public class ImageNumber
        {
            /// <summary>
            /// "共"相关
            /// </summary>
            #region "共"相关

            private string _TotallClass = string.Empty;
            /// <summary>
            /// "共"样式名
            /// </summary>
            [
            DisplayName("'共'字样式"),
            Description("设置'共'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallClass
            {
                get { return _TotallClass; }
                set { _TotallClass = value; }
            }

            private string _TotallText = "共";
            /// <summary>
            /// "共"文字
            /// </summary>
            [
            DisplayName("'共'显示文字"),
            Description("设置替换'共'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string TotallText
            {
                get { return _TotallText; }
                set { _TotallText = value; }
            }

            private string _PageCountNoClass = string.Empty;
            /// <summary>
            /// 日期/页数样式名
            /// </summary>
            [
            DisplayName("总页数样式名"),
            Description("设置总页数样式名"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public virtual string PageCountNoClass
            {
                get { return _PageCountNoClass; }
                set { _PageCountNoClass = value; }
            }
            #endregion

            /// <summary>
            /// "页"相关
            /// </summary>
            #region "页"相关

            private string _PageLabelText = "页";
            /// <summary>
            /// "页"文字
            /// </summary>
            [
            DisplayName("'页'显示文字"),
            Description("设置替换'页'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelText
            {
                get { return _PageLabelText; }
                set { _PageLabelText = value; }
            }

            private string _PageLabelClass = string.Empty;
            /// <summary>
            /// "页"样式名
            /// </summary>
            [
            DisplayName("'页'字样式"),
            Description("设置'页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageLabelClass
            {
                get { return _PageLabelClass; }
                set { _PageLabelClass = value; }
            }
            #endregion

            /// <summary>
            /// "条记录"相关
            /// </summary>
            #region "条记录"相关

            private string _PageRecordText = "条记录";
            /// <summary>
            /// "条记录"文字
            /// </summary>
            [
            DisplayName("'条记录'显示文字"),
            Description("设置替换'条记录'标签的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordText
            {
                get { return _PageRecordText; }
                set { _PageRecordText = value; }
            }

            private string _PageRecordClass = string.Empty;
            /// <summary>
            /// "条记录"样式名
            /// </summary>
            [
            DisplayName("'条记录'字样式"),
            Description("设置'条记录'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PageRecordClass
            {
                get { return _PageRecordClass; }
                set { _PageRecordClass = value; }
            }
            #endregion

            #region 是否显示分页按钮

            private bool _IsShowPageBtn = true;
            /// <summary>
            /// 是否显示页码
            /// </summary>
            [
            DisplayName("显示分页按钮"),
            Description("设置是否显示上下分页按钮"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public bool IsShowPageBtn
            {
                get { return this._IsShowPageBtn; }
                set { this._IsShowPageBtn = value; }
            }
            #endregion

            /// <summary>
            /// "首页"相关
            /// </summary>
            #region "首页"相关

            private string _FPageText = "首页";
            /// <summary>
            /// "首页"文字
            /// </summary>
            [
            DisplayName("'首页'显示文字"),
            Description("设置替换'首页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageText
            {
                get { return _FPageText; }
                set { _FPageText = value; }
            }

            private string _FPageClass = string.Empty;
            /// <summary>
            /// "首页"样式名
            /// </summary>
            [
            DisplayName("'首页'样式"),
            Description("设置'首页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string FPageClass
            {
                get { return _FPageClass; }
                set { _FPageClass = value; }
            }
            #endregion

            /// <summary>
            /// "上一页"相关
            /// </summary>
            #region "上一页"相关

            private string _PreViewClass = string.Empty;
            /// <summary>
            /// "上一页"样式名
            /// </summary>
            [
            DisplayName("'上一页'样式"),
            Description("设置'上一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewClass
            {
                get { return _PreViewClass; }
                set { _PreViewClass = value; }
            }

            private string _PreViewText = "上一页";
            /// <summary>
            /// "上一页"文字
            /// </summary>
            [
            DisplayName("'上一页'显示文字"),
            Description("设置替换'上一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string PreViewText
            {
                get { return _PreViewText; }
                set { _PreViewText = value; }
            }
            #endregion

            /// <summary>
            /// "下一页"相关
            /// </summary>
            #region "下一页"相关

            private string _NextPageClass = string.Empty;
            /// <summary>
            /// "下一页"样式名
            /// </summary>
            [
            DisplayName("'下一页'样式"),
            Description("设置'下一页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageClass
            {
                get { return _NextPageClass; }
                set { _NextPageClass = value; }
            }

            private string _NextPageText = "下一页";
            /// <summary>
            /// "下一页"文字
            /// </summary>
            [
            DisplayName("'下一页'显示文字"),
            Description("设置替换'下一页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NextPageText
            {
                get { return _NextPageText; }
                set { _NextPageText = value; }
            }
            #endregion

            /// <summary>
            /// "尾页"相关
            /// </summary>
            #region "尾页"相关

            private string _LPageText = "尾页";
            /// <summary>
            /// "尾页"文字
            /// </summary>
            [
            DisplayName("'尾页'显示文字"),
            Description("设置替换'尾页'的文字,为空则不显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageText
            {
                get { return _LPageText; }
                set { _LPageText = value; }
            }

            private string _LPageClass = string.Empty;
            /// <summary>
            /// "尾页"样式名
            /// </summary>
            [
            DisplayName("'尾页'样式"),
            Description("设置'尾页'标签的样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string LPageClass
            {
                get { return _LPageClass; }
                set { _LPageClass = value; }
            }
            #endregion

            #region -------------统计结果 记录数/页数----------

            private int _DisplayPNoTotall = 10;
            /// <summary>
            /// 页码显示个数
            /// </summary>
            [
            DisplayName("显示页码个数"),
            Description("设置每次显示页码数 SPAN 标签数量"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public int DisplayPNoTotall
            {
                // Number of image-style spans in the window; the window is computed exactly as in
                // InitPageNo.
                get { return _DisplayPNoTotall; }
                set { _DisplayPNoTotall = value; }
            }

            private string _CPageNoClass = string.Empty;
            /// <summary>
            /// 当前页码样式名
            /// </summary>
            [
            DisplayName("分页数码选中样式"),
            Description("设置当前分页码数 SPAN 标签样式,必须指定内部 A 标签的宽度和长度"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string CPageNoClass
            {
                // The current page anchor holds only a non-breaking space, so its look has to come
                // from this CSS class and its "_A" variant, which the description says must set
                // the anchor size.
                get { return _CPageNoClass; }
                set { _CPageNoClass = value; }
            }

            private string _NPageNoClass = string.Empty;
            /// <summary>
            /// 页码样式名
            /// </summary>
            [
            DisplayName("分页码数默认样式"),
            Description("设置分页码数的默认样式"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string NPageNoClass
            {
                get { return _NPageNoClass; }
                set { _NPageNoClass = value; }
            }

            private ComputeType _PComputeType = ComputeType.页数;
            /// <summary>
            /// 日期/页数
            /// </summary>
            [
            DisplayName("数字分页统计结果内容"),
            Description("记录数：统计结果共有多少条记录，页数：统计结果共有多少页"),
            NotifyParentProperty(true)
            ]
            public virtual ComputeType PComputeType
            {
                get { return _PComputeType; }
                set { _PComputeType = value; }
            }

            private bool _ShowCurrentPageNo = true;
            /// <summary>
            /// 是否显示当前页码,符合用户使用习惯
            /// </summary>
            [
            DisplayName("是否显示当前页码"),
            Description("设置当鼠标经过时是否显示当前页码"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public bool ShowCurrentPageNo
            {
                // Affects only the current page: when false its anchor gets no mouse handlers,
                // while every other page anchor always gets them.
                get { return _ShowCurrentPageNo; }
                set { _ShowCurrentPageNo = value; }
            }

            private string _MoveDivStyle = string.Empty;
            /// <summary>
            /// 鼠标经过显示页码样式
            /// </summary>
            [
            DisplayName("鼠标经过显示页码样式"),
            Description("设置当鼠标经过显示页码 DIV 标签样式,样式必须指定DIV宽度和长度,否则无显示"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string MoveDivStyle
            {
                // Class added to the hidden label div; the inline style fixed in InitImageMode
                // already makes it absolute and hidden, so this class supplies size and look only.
                get { return _MoveDivStyle; }
                set { _MoveDivStyle = value; }
            }

            #endregion
        }

        /// <summary>
        /// 数据来源
        /// </summary>
        [
        Serializable,
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public class DataFrom
        {
            private string _NavigateId = "";
            /// <summary>
            /// 栏目编号
            /// </summary>
            [
            DisplayName("栏目ID"),
            Description("设置绑定栏目的ID(栏目编号)"),
            NotifyParentProperty(true)
            ]
            public string NavigateId
            {
                // Parsed to a long by GetDataRow; empty makes GetDataRow return 0 without any
                // query.
                get { return _NavigateId; }
                set { _NavigateId = value; }
            }

            private string _TypeId = "";
            /// <summary>
            /// 栏目类型编编号
            /// </summary>
            /// <remarks>
            /// 可以是多个,以","分隔
            /// </remarks>
            [
            DisplayName("类别ID"),
            Description("设置绑定栏目的类别ID(类别编号),多个以\",\"分隔"),
            NotifyParentProperty(true)
            ]
            public string TypeId
            {
                get { return _TypeId; }
                set { _TypeId = value; }
            }

            private TType _TableType;
            /// <summary>
            /// 表类型(内容表或者类型表)
            /// </summary>
            [
            DisplayName("栏目数据"),
            Description("设置绑定栏目的数据(类别数据/内容数据)"),
            NotifyParentProperty(true)
            ]
            public TType TableType
            {
                // No initialiser, so the default is the first enum member, 类别数据, which counts rows
                // of the navigate's type table.
                get { return _TableType; }
                set { _TableType = value; }
            }

            private string _Condition = "";
            /// <summary>
            /// 附件条件
            /// </summary>
            [
            DisplayName("表类型"),
            Description("设置绑定数据条件"),
            NotifyParentProperty(true)
            ]
            public string Condition
            {
                // Joined to the condition GetDataRow builds with " and ", or used alone when that
                // condition is empty.
                get { return _Condition; }
                set { _Condition = value; }
            }

        }

        /// <summary>
        /// AJAX无刷新翻页
        /// </summary>
        [
        Serializable,
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public class AjaxPaging
        {
            private bool _OpendAjax = false;
            /// <summary>
            /// 是否开启AJAX无刷新翻页
            /// </summary>
            [
            DisplayName("是否开启无刷新翻页"),
            Description("设置是否开启无刷新翻页"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public bool OpendAjax
            {
                // Switches every generated link between a plain href (false) and an onclick call
                // to CyteNexPaging (true).
                get { return _OpendAjax; }
                set { _OpendAjax = value; }
            }

            private string _ContentDataId = string.Empty;
            /// <summary>
            /// 容器ID,即可以是填充数据的容器ID,也是获取数据来源的过滤数据的容器ID
            /// </summary>
            [
            DisplayName("容器ID"),
            Description("此容器ID是填充数据的容器ID,也是获取数据来源的过滤数据的容器ID"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string ContentDataId
            {
                // Passed as the fourth argument of the CyteNexPaging call, encoded by ScriptArg.
                get { return _ContentDataId; }
                set { _ContentDataId = value; }
            }

            private string _DataFrom = string.Empty;
            /// <summary>
            /// 数据来源URL
            /// </summary>
            [
            DisplayName("数据来源URL"),
            Description("数据来源URL,数据来源的页面代码和当前面的代码相同"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string DataFrom
            {
                // Base URL for AJAX links: the current request's query string is appended to it
                // with '?' or '&' before the page parameter is merged in.
                get { return _DataFrom; }
                set { _DataFrom = value; }
            }

            private string _CallMethod = string.Empty;
            /// <summary>
            /// 调用客户自定义的JS方法,传入4个参数(pageKey,keyValue,containerId,url)
            /// </summary>
            [
            DisplayName("翻页JS方法"),
            Description("设置后自身翻页失效,调用其他JS方法进行翻页,将自动转入pageKey,keyValue,containerId,url"),
            NotifyParentProperty(true),
            Browsable(true)
            ]
            public string CallMethod
            {
                // Passed as the fifth argument of CyteNexPaging; BuildGotoUrl without AJAX passes
                // an empty string in its place.
                get { return _CallMethod; }
                set { _CallMethod = value; }
            }
        }
        #endregion

        #region "控件变量"

        /// <summary>
        /// Paging控件的显示模式
        /// </summary>
        public enum pageMode
        {
            /// <summary>
            /// RenderControl compares PageMode against these four members one by one; any other
            /// value produces no builder output, so nothing is written.
            /// </summary>
            上下页按钮,
            数字分页,
            复合模式,
            图标分页
        }

        /// <summary>
        /// 分页显示统计方式枚举
        /// </summary>
        public enum ComputeType
        {
            /// <summary>
            /// Chooses what the '共' block prints in the numeric and image layouts: 记录数 prints the
            /// row count, 页数 prints the page count.
            /// </summary>
            记录数,
            页数,
        }

        /// <summary>
        /// 数据类型枚举
        /// </summary>
        public enum TType
        {
            /// <summary>
            /// GetDataRow maps 内容数据 to the navigate's content table and 类别数据 to its type table.
            /// </summary>
            类别数据, 内容数据
        }

        private pageMode _PageMode;
        /// <summary>
        /// The nested settings objects are created eagerly so the property grid and markup can set
        /// their members; Dispose sets them to null.
        /// </summary>
        private DataFrom _DataSource = new DataFrom();
        private AjaxPaging _AP = new AjaxPaging();

        /// <summary>
        /// 每页大小
        /// </summary>
        private int _PageSize = 10;
        /// <summary>
        /// 当前页
        /// </summary>
        private int _PageIndex = 1;
        /// <summary>
        /// 总行数
        /// </summary>
        private int _RowCount = -2;
        /// <summary>
        /// 获取页码索引参数名称
        /// </summary>
        private string _PiParaName = "pageIndex";

        private PreNextBtn _PreNext = new PreNextBtn();

        private PageNumber _PageNo = new PageNumber();

        private MultiMode _MtMode = new MultiMode();

        private ImageNumber _ImgNo = new ImageNumber();

        /// <summary>
        /// 每页显示大小的样式,显示控制
        /// </summary>
        private string _PageSizeClass = string.Empty;
        #endregion

        #region 控件内部方法

        /// <summary>
        /// 初始化内部控件属性(数字分页模式)
        /// </summary>
        /// <returns>操作字符串</returns>
        private string InitPageNo()
        {
            // Builds the numeric layout: an optional total block, first/previous links, a sliding
            // window of page numbers with ellipses, then next/last links, all appended to one
            // StringBuilder.
            StringBuilder bufRender = new StringBuilder();

            ////计算分页参数
            int _rowCount = GetDataRow();
            // Ceiling division without floating point: 25 rows with PageSize 10 gives 25 % 10 = 5,
            // so 25 / 10 + 1 = 3 pages; 20 rows gives exactly 2; 0 rows gives 0 pages.
            int _pageCount = _rowCount % PageSize == 0 ? _rowCount / PageSize : _rowCount / PageSize + 1;   //总页数           
            // Clamping to the page count comes first, so with no rows PageIndex becomes 0 and
            // stays 0 because the next test only catches negatives. With 5 pages, a requested page
            // 99 becomes 5.
            if (PageIndex > _pageCount)
                PageIndex = _pageCount;

            // A negative request value such as -3 becomes page 1; page 0 is left as it is, so no
            // number is marked current and the next link points to page 1.
            if (PageIndex < 0)
                PageIndex = 1;

            #region "共"
            // The total block is written only when TotallText is non-empty; spacing after it
            // follows TotallClass.
            if (!string.IsNullOrEmpty(PageNo.TotallText))
            {
                bufRender.Append("<span").Append(GetClassContent(PageNo.TotallClass)).Append(">").Append(PageNo.TotallText).Append("</span>");

                // PComputeType decides between the page count with the '页' label and the row count
                // with the '条记录' label.
                if (PageNo.PComputeType == ComputeType.页数)
                {
                    //先输出总页数
                    bufRender.Append("<span").Append(GetClassContent(PageNo.PageCountNoClass)).Append(">").Append(_pageCount.ToString()).Append("</span>");

                    //先输出"页"
                    if (!string.IsNullOrEmpty(PageNo.PageLabelText))
                    {
                        bufRender.Append("<span").Append(GetClassContent(PageNo.PageLabelClass)).Append(">").Append(PageNo.PageLabelText).Append("</span>");
                    }
                }
                else
                {
                    bufRender.Append("<span").Append(GetClassContent(PageNo.PageCountNoClass)).Append(">").Append(_rowCount.ToString()).Append("</span>");

                    //转换为记录数
                    if (!string.IsNullOrEmpty(PageNo.PageRecordText))
                    {
                        bufRender.Append("<span").Append(GetClassContent(PageNo.PageRecordClass)).Append(">").Append(PageNo.PageRecordText).Append("</span>");
                    }
                }

                OutSpace(PageNo.TotallClass, bufRender);
            }
            #endregion

            #region "输出“首页”,“上一页”"
            if (PageNo.IsShowPageBtn)
            {
                //输出"首页"
                if (!string.IsNullOrEmpty(PageNo.FPageText))
                {
                    // The first-page link always targets page 1, even when already on page 1.
                    bufRender.Append("<span").Append(GetClassContent(PageNo.FPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PageNo.FPageClass, "A")).Append(BuildUrl(PiParaName, "1")).Append(">")
                           .Append(PageNo.FPageText).Append("</a></span>");
                    OutSpace(PageNo.FPageClass, bufRender);
                }

                //输出"上一页"
                if (!string.IsNullOrEmpty(PageNo.PreViewText))
                {
                    // Pages above 1 link to PageIndex - 1; otherwise the anchor is emitted without
                    // href or onclick, keeping the element in place.
                    if (PageIndex > 1)
                    {

                        bufRender.Append("<span").Append(GetClassContent(PageNo.PreViewClass)).Append(">")
                               .Append("<a").Append(GetClassContent(PageNo.PreViewClass, "A")).Append(BuildUrl(PiParaName, (PageIndex - 1).ToString())).Append(">" + PageNo.PreViewText + "</a></span>");
                    }
                    else
                    {
                        bufRender.Append("<span").Append(GetClassContent(PageNo.PreViewClass)).Append(">")
                               .Append("<a").Append(GetClassContent(PageNo.PreViewClass, "A")).Append(">" + PageNo.PreViewText + "</a></span>");
                    }

                    OutSpace(PageNo.PreViewClass, bufRender);
                }
            }
            #endregion

            #region "输出分页按钮"

            // The window starts at 0, meaning "not slid"; end is the smaller of the window size
            // and the page count, so 4 pages with a window of 10 list 1..4.
            int _displaynum = PageNo.DisplayPNoTotall;   //每次显示页码数
            int _tempStartRow = 0;
            int _tempCurrPage = PageIndex;
            int _tempEndRow = _tempStartRow + _displaynum > _pageCount ? _pageCount : _tempStartRow + _displaynum;

            string _pStyle = GetClassContent(PageNo.NPageNoClass);    //页码样式
            string _pNaStyle = GetClassContent(PageNo.NPageNoClass, "A");    //页码样式
            string _cpStyle = GetClassContent(PageNo.CPageNoClass);    //当前页码样式
            string _cpNaStyle = GetClassContent(PageNo.CPageNoClass, "A");    //当前页码样式

            // The window slides only when the current page is past half the window (above 10 / 2 =
            // 5 by default). Otherwise it stays at 0..end, and the loop skips 0, so page 3 of 20
            // lists 1..10.
            if (_tempCurrPage > _displaynum / 2)
            {
                // The current page is centred: start is PageIndex minus half the window and end is
                // start plus the window size minus one.
                _tempStartRow = _tempCurrPage - _displaynum / 2;
                _tempEndRow = _tempStartRow + _displaynum - 1;
                if (_tempEndRow > _pageCount)
                {
                    _tempEndRow = _pageCount;
                }

                // Start is then re-anchored to end. With a window of 10 and 20 pages: page 8 gives
                // start 3, end 12, then start 12 - 10 + 1 = 3, so 3..12 are shown. Page 18 gives
                // start 13, end 22 clipped to 20, then start 11, so 11..20 are shown.
                if ((_tempEndRow - _tempStartRow) < _displaynum + 1)
                {
                    _tempStartRow = _tempEndRow - _displaynum + 1;
                }

                // With fewer pages than the window, re-anchoring goes to zero or below. For 7
                // pages on page 6: start 1, end 10 clipped to 7, then start 7 - 9 = -2, reset to
                // 1, so 1..7 are listed.
                if (_tempStartRow <= 0)
                {
                    _tempStartRow = 1;
                }

                // A left ellipsis shows that earlier pages are hidden; it uses MoreClass with
                // "_L", and the space after it depends on CPageNoClass.
                if (_tempStartRow > 1)
                {
                    bufRender.Append("<span ").Append(GetClassContent(PageNo.MoreClass, "L")).Append(">...</span>");
                    OutSpace(PageNo.CPageNoClass, bufRender);
                }
            }

            for (int i = _tempStartRow; i <= _tempEndRow; i++)
            {
                // Index 0 occurs only in an unslid window that starts at 0; skipping it keeps the
                // listing one-based.
                if (i != 0)
                {
                    // The current page gets the selected class and an anchor without a link; every
                    // other number links to its own page through BuildUrl.
                    if (i == _tempCurrPage)
                    {
                        bufRender.Append("<span").Append(_cpStyle).Append(">")
                               .Append("<a").Append(_cpNaStyle).Append(">").Append(i.ToString()).Append("</a></span>");
                        OutSpace(PageNo.NPageNoClass, bufRender);
                    }
                    else
                    {
                        bufRender.Append("<span").Append(_pStyle).Append(">")
                               .Append("<a").Append(_pNaStyle).Append(BuildUrl(PiParaName, i.ToString())).Append(">").Append(i.ToString()).Append("</a></span>");
                        OutSpace(PageNo.NPageNoClass, bufRender);
                    }
                }
            }

            // A right ellipsis is written whenever the window ends before the last page, e.g. the
            // window 3..12 of 20 pages.
            if (_tempEndRow < _pageCount)
            {
                bufRender.Append("<span ").Append(GetClassContent(PageNo.MoreClass, "R")).Append(">...</span>");
                OutSpace(PageNo.NPageNoClass, bufRender);
            }
            #endregion

            #region "输出“下一页”,“尾页”"
            if (PageNo.IsShowPageBtn)
            {
                //输出"下一页"
                if (!string.IsNullOrEmpty(PageNo.NextPageText))
                {
                    // Next links to PageIndex + 1 only while pages remain; on the last page, or
                    // with no pages, the anchor has no link.
                    if (PageIndex < _pageCount)
                    {
                        bufRender.Append("<span").Append(GetClassContent(PageNo.NextPageClass)).Append(">")
                               .Append("<a").Append(GetClassContent(PageNo.NextPageClass, "A")).Append(BuildUrl(PiParaName, (PageIndex + 1).ToString())).Append(">" + PageNo.NextPageText + "</a></span>");
                    }
                    else
                    {
                        bufRender.Append("<span").Append(GetClassContent(PageNo.NextPageClass)).Append(">")
                               .Append("<a").Append(GetClassContent(PageNo.NextPageClass, "A")).Append(">" + PageNo.NextPageText + "</a></span>");
                    }

                    OutSpace(PageNo.NextPageClass, bufRender);
                }

                //输出"尾页"
                if (!string.IsNullOrEmpty(PageNo.LPageText))
                {
                    // The last-page link uses the page count, falling back to page 1 when the
                    // count is 0 so the parameter never becomes 0.
                    bufRender.Append("<span").Append(GetClassContent(PageNo.LPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PageNo.LPageClass, "A")).Append(BuildUrl(PiParaName, (_pageCount <= 0 ? 1 : _pageCount).ToString())).Append(">").Append(PageNo.LPageText).Append("</a></span>");
                    OutSpace(PageNo.LPageClass, bufRender);
                }
            }
            #endregion

            return bufRender.ToString();
        }

        /// <summary>
        /// 初始化内部控件属性(按钮模式)
        /// </summary>
        /// <returns>操作字符串</returns>
        private string InitPreNext()
        {
            // Builds the button layout in fixed order: first, previous, next, last, the 页次
            // current/total text, the totals with the per-page count, and finally the go-to box
            // and button.
            StringBuilder bufRender = new StringBuilder();

            //计算分页
            int _rowCount = GetDataRow();
            // Same ceiling division and clamping as in InitPageNo: with 0 rows PageIndex becomes
            // 0, and the 页次 text later reads "0/0".
            int _pageCount = _rowCount % PageSize == 0 ? _rowCount / PageSize : _rowCount / PageSize + 1;   //总页数
            if (PageIndex > _pageCount)
                PageIndex = _pageCount;

            if (PageIndex < 0)
                PageIndex = 1;

            #region "输出“首页”"
            // Each of the four navigation elements is skipped entirely when its text is empty; the
            // others are unaffected.
            if (!string.IsNullOrEmpty(PreNext.FPageText))
            {
                bufRender.Append("<span").Append(GetClassContent(PreNext.FPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PreNext.FPageClass, "A")).Append(BuildUrl(PiParaName, "1")).Append(">")
                            .Append(PreNext.FPageText).Append("</a></span>");
                OutSpace(PreNext.FPageClass, bufRender);
            }
            #endregion

            #region "输出“上一页”"
            if (!string.IsNullOrEmpty(PreNext.PreViewText))
            {
                // Previous gets a link only above page 1; the anchor stays in place without a link
                // otherwise.
                if (PageIndex > 1)
                {
                    bufRender.Append("<span").Append(GetClassContent(PreNext.PreViewClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PreNext.PreViewClass, "A")).Append(BuildUrl(PiParaName, (PageIndex - 1).ToString())).Append(">" + PreNext.PreViewText + "</a></span>");
                }
                else
                {
                    bufRender.Append("<span").Append(GetClassContent(PreNext.PreViewClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PreNext.PreViewClass, "A")).Append(">" + PreNext.PreViewText + "</a></span>");
                }

                OutSpace(PreNext.PreViewClass, bufRender);
            }
            #endregion

            #region "输出“下一页”"
            if (!string.IsNullOrEmpty(PreNext.NextPageText))
            {
                // Next gets a link only while PageIndex is below the page count.
                if (PageIndex < _pageCount)
                {
                    bufRender.Append("<span").Append(GetClassContent(PreNext.NextPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PreNext.NextPageClass, "A")).Append(BuildUrl(PiParaName, (PageIndex + 1).ToString())).Append(">" + PreNext.NextPageText + "</a></span>");
                }
                else
                {
                    bufRender.Append("<span").Append(GetClassContent(PreNext.NextPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(PreNext.NextPageClass, "A")).Append(">" + PreNext.NextPageText + "</a></span>");
                }

                OutSpace(PreNext.NextPageClass, bufRender);
            }
            #endregion

            #region "输出“尾页”"
            if (!string.IsNullOrEmpty(PreNext.LPageText))
            {
                // A page count of 0 is replaced by 1 so the last-page link always carries a valid
                // page number.
                bufRender.Append("<span").Append(GetClassContent(PreNext.LPageClass)).Append(">")
                       .Append("<a").Append(GetClassContent(PreNext.LPageClass, "A")).Append(BuildUrl(PiParaName, (_pageCount <= 0 ? 1 : _pageCount).ToString())).Append(">").Append(PreNext.LPageText).Append("</a></span>");
                OutSpace(PreNext.LPageClass, bufRender);
            }
            #endregion

            #region "输出“页次”"
            if (!string.IsNullOrEmpty(PreNext.PageNumberText))
            {
                // Writes text plus current and total pages in one span, e.g. 页次2/5 for page 2 of 5
                // pages.
                bufRender.Append("<span").Append(GetClassContent(PreNext.PageNumberClass)).Append(">")
                       .Append(PreNext.PageNumberText).Append(PageIndex.ToString()).Append("/").Append(_pageCount.ToString()).Append("</span>");
                OutSpace(PreNext.PageNumberClass, bufRender);
            }
            #endregion

            #region "输出“共”、“页”、“记录数”"
            // The row count is printed right after the '共' text whatever PComputeType might say,
            // since this layout has no such setting.
            if (!string.IsNullOrEmpty(PreNext.TotallText))
            {
                bufRender.Append("<span").Append(GetClassContent(PreNext.TotallClass)).Append(">")
                       .Append(PreNext.TotallText).Append("</span>");
                bufRender.Append("<span").Append(GetClassContent(PreNext.PageCountNoClass)).Append(">")
                       .Append(_rowCount.ToString()).Append("</span>");
                // The per-page block sits inside this check, so an empty PageRecordText also hides
                // the page size even when PageLabelText is set.
                if (!string.IsNullOrEmpty(PreNext.PageRecordText))
                {
                    bufRender.Append("<span").Append(GetClassContent(PreNext.PageRecordClass)).Append(">")
                          .Append(PreNext.PageRecordText).Append("</span>");
                    OutSpace(PreNext.PageRecordClass, bufRender);
                    // Writes label, PageSize in its own span styled by PageSizeClass, and the
                    // record text again, e.g. 每页 10 条记录.
                    if (!string.IsNullOrEmpty(PreNext.PageLabelText))
                    {
                        bufRender.Append("<span").Append(GetClassContent(PreNext.PageLabelClass)).Append(">")
                               .Append(PreNext.PageLabelText).Append("</span>");
                        bufRender.Append("<span").Append(GetClassContent(PageSizeClass)).Append(">")
                              .Append(PageSize.ToString()).Append("</span>");
                        bufRender.Append("<span").Append(GetClassContent(PreNext.PageRecordClass)).Append(">")
                            .Append(PreNext.PageRecordText).Append("</span>");
                        OutSpace(PreNext.PageLabelClass, bufRender);
                    }
                }
            }
            #endregion

            #region "输出“转到：页数”"
            // Label, textbox and go button are written together and only when GoToText is
            // non-empty; nothing follows them, so no trailing space is added.
            if (!string.IsNullOrEmpty(PreNext.GoToText))
            {
                bufRender.Append("<span").Append(GetClassContent(PreNext.GoToClass)).Append(">")
                       .Append(PreNext.GoToText).Append("</span>");

                // The id ClientID + "_Go" is the only link between this box and the go button:
                // BuildGotoUrl passes the same id to CyteNexPaging.
                bufRender.Append("<span><input type=\"text\" id=\"" + this.ClientID + "_Go\"").Append(GetClassContent(PreNext.PageTextBoxCssClass)).Append(" /></span>");

                // The go anchor gets only an onclick from BuildGotoUrl, never an href, in both
                // AJAX and plain mode.
                bufRender.Append("<span").Append(GetClassContent(PreNext.PageBtnClass)).Append(">")
                       .Append("<a").Append(GetClassContent(PreNext.PageBtnClass, "A")).Append(BuildGotoUrl()).Append(">")
                        .Append(PreNext.PageGoBtnText).Append("</a></span>");
            }
            #endregion

            return bufRender.ToString();
        }

        /// <summary>
        /// 初始化内部控件属性(混合模式)
        /// </summary>
        /// <returns>操作字符串</returns>
        private string InitMtMode()
        {
            // Builds the combined layout: statistics first, then first/previous links, a sliding
            // number window, and next/last links.
            StringBuilder bufRender = new StringBuilder();

            //计算分页
            int _rowCount = GetDataRow();
            int _pageCount = _rowCount % PageSize == 0 ? _rowCount / PageSize : _rowCount / PageSize + 1;   //总页数
            if (PageIndex > _pageCount)
                PageIndex = _pageCount;

            if (PageIndex < 0)
                PageIndex = 1;

            #region "输出“共”、“页”、“记录数”"
            // The '共' text is written alone with no spacing after it; the numbers it introduces
            // come from the PageRecordText block below.
            if (!string.IsNullOrEmpty(MtMode.TotallText))
            {
                bufRender.Append("<span").Append(GetClassContent(MtMode.TotallClass)).Append(">")
                       .Append(MtMode.TotallText).Append("</span>");

            }

            // The row count, record label, 页次 text and per-page text all depend on PageRecordText
            // being non-empty.
            if (!string.IsNullOrEmpty(MtMode.PageRecordText))
            {
                bufRender.Append("<span").Append(GetClassContent(MtMode.PageCountNoClass)).Append(">")
                      .Append(_rowCount.ToString()).Append("</span>");

                bufRender.Append("<span").Append(GetClassContent(MtMode.PageRecordClass)).Append(">")
                      .Append(MtMode.PageRecordText).Append("</span>");
                OutSpace(MtMode.PageRecordClass, bufRender);

                // Written as text plus current and total pages, e.g. 页次3/5.
                if (!string.IsNullOrEmpty(MtMode.PageNumberText))
                {
                    bufRender.Append("<span").Append(GetClassContent(MtMode.PageNumberClass)).Append(">")
                              .Append(MtMode.PageNumberText).Append(PageIndex.ToString()).Append("/").Append(_pageCount.ToString()).Append("</span>");

                    OutSpace(MtMode.PageNumberClass, bufRender);
                }


                // Writes label, PageSize and the record text again, e.g. 每页 3 条记录.
                if (!string.IsNullOrEmpty(MtMode.PageLabelText))
                {
                    bufRender.Append("<span").Append(GetClassContent(MtMode.PageLabelClass)).Append(">")
                           .Append(MtMode.PageLabelText).Append("</span>");

                    bufRender.Append("<span").Append(GetClassContent(PageSizeClass)).Append(">")
                          .Append(PageSize.ToString()).Append("</span>");
                    bufRender.Append("<span").Append(GetClassContent(MtMode.PageRecordClass)).Append(">")
                        .Append(MtMode.PageRecordText).Append("</span>");

                    OutSpace(MtMode.PageLabelClass, bufRender);
                }
            }
            #endregion

            #region "输出“首页”,"上一页"
            // IsShowPageBtn gates first and previous here and next and last after the numbers.
            if (MtMode.IsShowPageBtn)
            {
                //输出"首页"
                if (!string.IsNullOrEmpty(MtMode.FPageText))
                {
                    bufRender.Append("<span").Append(GetClassContent(MtMode.FPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(MtMode.FPageClass, "A")).Append(BuildUrl(PiParaName, "1")).Append(">")
                            .Append(MtMode.FPageText).Append("</a></span>");

                    OutSpace(MtMode.FPageClass, bufRender);
                }


                //输出"上一页"
                if (!string.IsNullOrEmpty(MtMode.PreViewText))
                {
                    if (PageIndex > 1)
                    {
                        bufRender.Append("<span").Append(GetClassContent(MtMode.PreViewClass)).Append(">")
                               .Append("<a").Append(GetClassContent(MtMode.PreViewClass, "A")).Append(BuildUrl(PiParaName, (PageIndex - 1).ToString())).Append(">" + MtMode.PreViewText + "</a></span>");
                    }
                    else
                    {
                        bufRender.Append("<span").Append(GetClassContent(MtMode.PreViewClass)).Append(">")
                               .Append("<a").Append(GetClassContent(MtMode.PreViewClass, "A")).Append(">" + MtMode.PreViewText + "</a></span>");
                    }

                    OutSpace(MtMode.PreViewClass, bufRender);
                }
            }
            #endregion

            #region "输出分页按钮"

            int _displaynum = MtMode.DisplayPNoTotall;   //每次显示页码数
            // Integer division rounds PageIndex down to a multiple of the window: page 12 with a
            // window of 10 gives 10. A window size of 0 throws DivideByZeroException here.
            int _tempStartRow = (PageIndex / _displaynum) * _displaynum;
            // Adding the remainder back gives PageIndex again (12 gives 10 + 2 = 12), so the
            // current-page test below matches the clamped PageIndex.
            int _tempCurrPage = _tempStartRow + PageIndex % _displaynum;
            // Initial end is the block start plus the window, capped at the page count; page 3
            // with 20 pages gives 0..10.
            int _tempEndRow = _tempStartRow + _displaynum > _pageCount ? _pageCount : _tempStartRow + _displaynum;

            string _pStyle = GetClassContent(MtMode.NPageNoClass);    //页码样式
            string _pNaStyle = GetClassContent(MtMode.NPageNoClass, "A");    //页码样式
            string _cpStyle = GetClassContent(MtMode.CPageNoClass);   //当前页码样式
            string _cpNaStyle = GetClassContent(MtMode.CPageNoClass, "A");   //当前页码样式

            // From here on the sliding matches InitPageNo. Page 12 of 30 with a window of 10:
            // start 7, end 16, re-anchored start 16 - 9 = 7, so 7..16 are listed with ellipses on
            // both sides.
            if (_tempCurrPage > _displaynum / 2)
            {
                _tempStartRow = _tempCurrPage - _displaynum / 2;
                _tempEndRow = _tempStartRow + _displaynum - 1;

                if (_tempEndRow > _pageCount)
                {
                    _tempEndRow = _pageCount;
                }

                if ((_tempEndRow - _tempStartRow) < _displaynum + 1)
                {
                    _tempStartRow = _tempEndRow - _displaynum + 1;
                }

                if (_tempStartRow <= 0)
                {
                    _tempStartRow = 1;
                }

                if (_tempStartRow > 1)
                {
                    bufRender.Append("<span ").Append(GetClassContent(MtMode.MoreClass, "L")).Append(">...</span>");
                    OutSpace(PageNo.CPageNoClass, bufRender);
                }
            }

            // Zero is skipped so an unslid window starting at 0 still lists from 1; the current
            // page has no link.
            for (int i = _tempStartRow; i <= _tempEndRow; i++)
            {
                if (i != 0)
                {
                    if (i == _tempCurrPage)
                    {
                        bufRender.Append("<span").Append(_cpStyle).Append(">")
                               .Append("<a").Append(_cpNaStyle).Append(">").Append(i.ToString()).Append("</a></span>");
                        OutSpace(MtMode.CPageNoClass, bufRender);
                    }
                    else
                    {
                        bufRender.Append("<span").Append(_pStyle).Append(">")
                               .Append("<a").Append(_pNaStyle).Append(BuildUrl(PiParaName, i.ToString())).Append(">").Append(i.ToString()).Append("</a></span>");
                        OutSpace(MtMode.NPageNoClass, bufRender);
                    }
                }
            }

            // The right ellipsis uses MtMode.MoreClass with "_R" whenever the window ends before
            // the last page.
            if (_tempEndRow < _pageCount)
            {
                bufRender.Append("<span ").Append(GetClassContent(MtMode.MoreClass, "R")).Append(">...</span>");
                OutSpace(MtMode.NPageNoClass, bufRender);
            }
            #endregion

            #region "输出“下一页”,"尾页"
            if (MtMode.IsShowPageBtn)
            {
                //输出"下一页"
                if (!string.IsNullOrEmpty(MtMode.NextPageText))
                {
                    if (PageIndex < _pageCount)
                    {
                        bufRender.Append("<span").Append(GetClassContent(MtMode.NextPageClass)).Append(">")
                               .Append("<a").Append(GetClassContent(MtMode.NextPageClass, "A")).Append(BuildUrl(PiParaName, (PageIndex + 1).ToString())).Append(">").Append(MtMode.NextPageText).Append("</a></span>");
                    }
                    else
                    {
                        bufRender.Append("<span").Append(GetClassContent(MtMode.NextPageClass)).Append(">")
                               .Append("<a").Append(GetClassContent(MtMode.NextPageClass, "A")).Append(">" + MtMode.NextPageText + "</a></span>");
                    }

                    OutSpace(MtMode.NextPageClass, bufRender);
                }

                //输出"尾页"
                if (!string.IsNullOrEmpty(MtMode.LPageText))
                {
                    // Last links to the page count, or to 1 when there are no rows; no spacing is
                    // added after it.
                    bufRender.Append("<span").Append(GetClassContent(MtMode.LPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(MtMode.LPageClass, "A")).Append(BuildUrl(PiParaName, (_pageCount <= 0 ? 1 : _pageCount).ToString())).Append(">").Append(MtMode.LPageText).Append("</a></span>");
                }
            }
            #endregion

            return bufRender.ToString();
        }

        /// <summary>
        /// 初始化内部控件属性(图标模式)
        /// </summary>
        /// <returns>操作字符串</returns>
        private string InitImageMode()
        {
            // Builds the image layout: same counts, links and sliding window as InitPageNo, but
            // each number is an empty anchor plus a hidden label div that the hover script
            // positions and shows.
            StringBuilder bufRender = new StringBuilder();

            //计算
            int _rowCount = GetDataRow();
            int _pageCount = _rowCount % PageSize == 0 ? _rowCount / PageSize : _rowCount / PageSize + 1;   //总页数
            if (PageIndex > _pageCount)
                PageIndex = _pageCount;

            if (PageIndex < 0)
                PageIndex = 1;

            #region "输出“共”、“页”、“记录数”"
            // PComputeType picks page count with '页' or row count with '条记录', as in the numeric
            // layout.
            if (!string.IsNullOrEmpty(ImgNo.TotallText))
            {
                bufRender.Append("<span").Append(GetClassContent(ImgNo.TotallClass)).Append(">")
                       .Append(ImgNo.TotallText).Append("</span>");

                if (ImgNo.PComputeType == ComputeType.页数)
                {
                    bufRender.Append("<span").Append(GetClassContent(ImgNo.PageCountNoClass)).Append(">")
                            .Append(_pageCount.ToString()).Append("</span>");

                    if (!string.IsNullOrEmpty(ImgNo.PageLabelText))
                    {
                        bufRender.Append("<span").Append(GetClassContent(ImgNo.PageLabelClass)).Append(">")
                              .Append(ImgNo.PageLabelText).Append("</span>");
                    }
                }
                else
                {
                    bufRender.Append("<span").Append(GetClassContent(ImgNo.PageCountNoClass)).Append(">")
                            .Append(_rowCount.ToString()).Append("</span>");

                    if (!string.IsNullOrEmpty(ImgNo.PageRecordText))
                    {
                        bufRender.Append("<span").Append(GetClassContent(ImgNo.PageRecordClass)).Append(">")
                              .Append(ImgNo.PageRecordText).Append("</span>");
                    }
                }
                OutSpace(ImgNo.TotallClass, bufRender);
            }
            #endregion

            #region "输出“首页”,"上一页"
            // IsShowPageBtn gates first/previous and next/last; the numbered image spans are
            // always written.
            if (ImgNo.IsShowPageBtn)
            {
                //输出"首页"
                if (!string.IsNullOrEmpty(ImgNo.FPageText))
                {
                    bufRender.Append("<span").Append(GetClassContent(ImgNo.FPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(ImgNo.FPageClass, "A")).Append(BuildUrl(PiParaName, "1")).Append(">")
                           .Append(ImgNo.FPageText).Append("</a></span>");


                    OutSpace(ImgNo.FPageClass, bufRender);
                }


                //输出"上一页"
                if (!string.IsNullOrEmpty(ImgNo.PreViewText))
                {
                    if (PageIndex > 1)
                    {
                        bufRender.Append("<span").Append(GetClassContent(ImgNo.PreViewClass)).Append(">")
                               .Append("<a").Append(GetClassContent(ImgNo.PreViewClass, "A")).Append(BuildUrl(PiParaName, (PageIndex - 1).ToString())).Append(">" + ImgNo.PreViewText + "</a></span>");
                    }
                    else
                    {
                        bufRender.Append("<span").Append(GetClassContent(ImgNo.PreViewClass)).Append(">")
                               .Append("<a").Append(GetClassContent(ImgNo.PreViewClass, "A")).Append(">" + ImgNo.PreViewText + "</a></span>");
                    }

                    OutSpace(ImgNo.PreViewClass, bufRender);
                }
            }
            #endregion

            #region "输出分页按钮"

            // Window arithmetic is identical to InitPageNo: start 0, current page PageIndex, end
            // capped at the page count.
            int _displaynum = ImgNo.DisplayPNoTotall;   //每次显示页码数
            int _tempStartRow = 0;
            int _tempCurrPage = PageIndex;

            int _tempEndRow = _tempStartRow + _displaynum > _pageCount ? _pageCount : _tempStartRow + _displaynum;

            string _pStyle = GetClassContent(ImgNo.NPageNoClass);    //页码样式
            string _pNaStyle = GetClassContent(ImgNo.NPageNoClass, "A");    //页码样式
            string _cpStyle = GetClassContent(ImgNo.CPageNoClass);    //当前页码样式
            string _cpNaStyle = GetClassContent(ImgNo.CPageNoClass, "A");    ////当前页码样式

            // Slides only past half the window; e.g. page 18 of 20 with a window of 10 ends up
            // showing 11..20.
            if (_tempCurrPage > _displaynum / 2)
            {
                _tempStartRow = _tempCurrPage - _displaynum / 2;
                _tempEndRow = _tempStartRow + _displaynum - 1;

                if (_tempEndRow > _pageCount)
                {
                    _tempEndRow = _pageCount;
                }

                if ((_tempEndRow - _tempStartRow) < _displaynum + 1)
                {
                    _tempStartRow = _tempEndRow - _displaynum + 1;
                }

                if (_tempStartRow <= 0)
                {
                    _tempStartRow = 1;
                }

                if (_tempStartRow > 1)
                {
                    // Both ellipses here use fixed class names instead of MoreClass, so restyling
                    // them means changing these literals.
                    bufRender.Append("<span class=\"morerightpage\">...</span>");
                    OutSpace(ImgNo.CPageNoClass, bufRender);
                }
            }

            for (int i = _tempStartRow; i <= _tempEndRow; i++)
            {
                if (i != 0)
                {
                    if (i == _tempCurrPage)
                    {
                        // The current page anchor has id ClientID_a{i} and no link. With
                        // ShowCurrentPageNo it also gets onMouseMove calling ClientID + "onmove"
                        // with the anchor and label ids, and onMouseOut hiding the label. The
                        // label div ClientID_img{i} holds the page number and starts hidden.
                        bufRender.Append("<span").Append(_cpStyle).Append(">")
                               .Append("<a id=\"" + this.ClientID + "_a" + i.ToString() + "\" " + _cpNaStyle + (ImgNo.ShowCurrentPageNo ? " onMouseMove=\"" + this.ClientID + "onmove('" + this.ClientID + "_a" + i.ToString() + "','" + this.ClientID + "_img" + i.ToString() + "')\" onMouseOut=\"javascript:document.getElementById('" + this.ClientID + "_img" + i.ToString() + "').style.display='none';\" >" : ">"))
                               .Append("&nbsp;</a>")
                               .Append("<div id=\"" + this.ClientID + "_img" + i.ToString() + "\" style=\"float:left;position:absolute;display:none;\"").Append(GetClassContent(ImgNo.MoveDivStyle)).Append(">").Append(i.ToString()).Append("</div>")
                               .Append("</span>");
                        OutSpace(ImgNo.NPageNoClass, bufRender);
                    }
                    else
                    {
                        // Other page anchors carry the BuildUrl link and always get both mouse
                        // handlers, whatever ShowCurrentPageNo says; ids follow the same
                        // ClientID_a{i} and ClientID_img{i} pattern that the script looks up.
                        bufRender.Append("<span").Append(_pStyle).Append(">")
                               .Append("<a id=\"" + this.ClientID + "_a" + i.ToString() + "\" ").Append(_pNaStyle).Append(BuildUrl(PiParaName, i.ToString()))
                               .Append(" onMouseMove=\"").Append(this.ClientID).Append("onmove('").Append(this.ClientID).Append("_a").Append(i.ToString()).Append("','").Append(this.ClientID).Append("_img").Append(i.ToString()).Append("')\"")
                               .Append(" onMouseOut=\"javascript:document.getElementById('").Append(this.ClientID).Append("_img").Append(i.ToString()).Append("').style.display='none';\" >")
                               .Append("&nbsp;</a>")
                               .Append("<div id=\"").Append(this.ClientID).Append("_img").Append(i.ToString()).Append("\" style=\"float:left;position:absolute;display:none;\"").Append(GetClassContent(ImgNo.MoveDivStyle)).Append(">").Append(i.ToString()).Append("</div>")
                               .Append("</span>");
                        OutSpace(ImgNo.NPageNoClass, bufRender);
                    }
                }
            }

            if (_tempEndRow < _pageCount)
            {
                // Written when the window ends before the last page, e.g. 1..10 of 20 pages.
                bufRender.Append("<span class=\"moreleftpage\">...</span>");
                OutSpace(ImgNo.NPageNoClass, bufRender);
            }
            #endregion

            #region "输出“下一页”,"尾页"
            if (ImgNo.IsShowPageBtn)
            {
                //输出"下一页"
                if (!string.IsNullOrEmpty(ImgNo.NextPageText))
                {
                    if (PageIndex < _pageCount)
                    {
                        bufRender.Append("<span").Append(GetClassContent(ImgNo.NextPageClass)).Append(">")
                               .Append("<a").Append(GetClassContent(ImgNo.NextPageClass, "A")).Append(BuildUrl(PiParaName, (PageIndex + 1).ToString())).Append(">" + ImgNo.NextPageText + "</a></span>");
                    }
                    else
                    {
                        bufRender.Append("<span").Append(GetClassContent(ImgNo.NextPageClass)).Append(">")
                               .Append("<a").Append(GetClassContent(ImgNo.NextPageClass, "A")).Append(">" + ImgNo.NextPageText + "</a></span>");
                    }

                    OutSpace(ImgNo.NextPageClass, bufRender);
                }

                //输出"尾页"
                if (!string.IsNullOrEmpty(ImgNo.LPageText))
                {
                    // As in the other layouts, a page count of 0 makes the last link target page
                    // 1.
                    bufRender.Append("<span").Append(GetClassContent(ImgNo.LPageClass)).Append(">")
                           .Append("<a").Append(GetClassContent(ImgNo.LPageClass, "A")).Append(BuildUrl(PiParaName, (_pageCount <= 0 ? 1 : _pageCount).ToString())).Append(">" + ImgNo.LPageText + "</a></span>");
                    OutSpace(ImgNo.LPageClass, bufRender);
                }
            }
            #endregion

            return bufRender.ToString();
        }

        /// <summary>
        /// 生成图标分页所需的JS方法
        /// </summary>
        /// <returns>图标分页所需的JS方法</returns>
        private string BuildImageModeMouseMoveScript()
        {
            // The function name is prefixed with ClientID, so several image-mode pagers on one
            // page each get their own onmove. It shows the label, hides it again if its size is
            // not readable, then places it above the anchor and centres it. With an anchor at
            // offsetLeft 100 and width 20 and a label 30 wide, left = 100 + 10 - 15 = 95px, and
            // top is the anchor's offsetTop minus the label height.
            return "<script type=\"text/javascript\">\r\n                function " + this.ClientID + @"onmove(atagid,imgid){
                    var atag=document.getElementById(atagid);
                    var imgtag=document.getElementById(imgid);
                    imgtag.style.display='';
                    if(imgtag.clientHeight==undefined || imgtag.clientWidth==undefined){
                        imgtag.style.display='none';
                        return;
                    }
                    imgtag.style.top=atag.offsetTop-parseInt(imgtag.clientHeight)+'px';
                    imgtag.style.left =parseInt(atag.offsetLeft)+parseInt(atag.offsetWidth)/2-parseInt(imgtag.clientWidth)/2+'px';
                    
                }
                </script>
            ";
        }
        /// <summary>
        /// 增加页码空格
        /// </summary>
        /// <param name="condition">增加空格条件</param>
        /// <param name="sb">要增加的StringBuilder</param>
        private void OutSpace(string condition, StringBuilder sb)
        {
            // Spacing is added only for unstyled elements: an element with a class is expected to
            // get its spacing from CSS, while a bare one gets two non-breaking spaces after it.
            if (string.IsNullOrEmpty(condition))
            {
                sb.Append("&nbsp;&nbsp;");
            }
        }

        /// <summary>
        /// 获取分页分类型
        /// </summary>
        /// <param name="className">标签类型</param>
        /// <returns>操作字符串</returns>
        private string GetClassContent(string className)
        {
            // Returns the attribute with a leading space so it can follow "<span" directly; an
            // empty or null name returns an empty string and no attribute is written.
            if (string.IsNullOrEmpty(className))
            {
                return "";
            }
            else
            {
                return " class=\"" + className + "\"";
            }
        }

        /// <summary>
        /// 获取分页分类型
        /// </summary>
        /// <param name="className">标签类型</param>
        /// <param name="tagA">标签</param>
        /// <returns>操作字符串</returns>
        private string GetClassContent(string className, string tagA)
        {
            // Adds "_" and the suffix to the class, e.g. "next" with "A" gives class="next_A"; the
            // builders use "A" for anchors and "L"/"R" for ellipses. An empty name still gives no
            // attribute, so the suffix alone never appears.
            if (string.IsNullOrEmpty(className))
            {
                return "";
            }
            else
            {
                return " class=\"" + className + "_" + tagA + "\"";
            }
        }

        /// <summary>
        /// 构建链接字符串
        /// </summary>
        /// <param name="keyName">链接参数名</param>
        /// <param name="keyValue">链接参数的值</param>
        /// <returns>构建好的链接字符串</returns>
        private string BuildUrl(string keyName, string keyValue)
        {
            // Returns an attribute fragment, with a leading space, that the builders append inside
            // an "<a" tag: either href or onclick, never both.
            string _resultUrl = string.Empty;

            #region "AJAX"
            if (AP.OpendAjax)
            {
                // Splitting the request URL at '?' gives a one-element array when there is no
                // query string and the query as the second element otherwise.
                string[] ss = System.Web.HttpContext.Current.Request.Url.ToString().Split(new char[] { '?' });
                if (ss.Length == 1)
                {
                    _resultUrl = AP.DataFrom;
                }
                else
                {
                    // The current query is carried over to the AJAX data URL so other parameters
                    // of the page reach it: with '&' when DataFrom already has a '?', with '?'
                    // when it does not.
                    _resultUrl = AP.DataFrom.Contains("?") ? AP.DataFrom + "&" + ss[1] : AP.DataFrom + "?" + ss[1];
                }

                // The built URL and the single page parameter pair are passed to
                // SitePublicFunction.MergeUrlParas, and its result is what the client call
                // receives.
                _resultUrl = SitePublicFunction.MergeUrlParas(_resultUrl, false, new string[] { keyName }, new string[] { keyValue });
                // Argument order for CyteNexPaging: URL, the click event, the anchor itself,
                // container id, custom method name, page parameter name. Every string goes through
                // ScriptArg because it sits inside a single-quoted script string inside a
                // double-quoted attribute.
                return " onclick=\"CyteNexPaging('" + ScriptArg(_resultUrl) + "', event, this, '" + ScriptArg(AP.ContentDataId) + "','" + ScriptArg(AP.CallMethod) + "','" + ScriptArg(keyName) + "')\"";
            }
            #endregion

            #region "通用"
            else
            {
                // In plain mode an empty base is passed, so the href is whatever MergeUrlParas
                // returns for the page parameter alone.
                _resultUrl = SitePublicFunction.MergeUrlParas("", false, new string[] { keyName }, new string[] { keyValue });
                // The URL is attribute-encoded because it is placed inside a double-quoted href.
                return " href=\"" + HttpUtility.HtmlAttributeEncode(_resultUrl) + "\"";
            }
            #endregion
        }

        /// <summary>
        /// 将值编码为可放入HTML属性中单引号JS字符串的形式
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>编码后的字符串</returns>
        private static string ScriptArg(string value)
        {
            // The order of the two steps matters: the browser decodes the HTML attribute first and
            // only then parses the script, so the JavaScript string escaping has to sit inside the
            // attribute encoding, not the other way round.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(value));
        }


        /// <summary>
        /// 构建URL
        /// </summary>
        /// <returns>跳转按钮的点击事件字符串</returns>
        private string BuildGotoUrl()
        {
            // Builds the go button's onclick. Unlike BuildUrl it passes an empty page value and
            // adds the textbox id ClientID + "_Go" as a sixth argument, so the page number is
            // taken from that box on the client.
            string _url = string.Empty;
            if (AP.OpendAjax)
            {
                string[] ss = System.Web.HttpContext.Current.Request.Url.ToString().Split(new char[] { '?' });
                if (ss.Length == 1)
                {
                    _url = AP.DataFrom;
                }
                else
                {
                    _url = AP.DataFrom.Contains("?") ? AP.DataFrom + "&" + ss[1] : AP.DataFrom + "?" + ss[1];
                }

                // The base URL is derived from DataFrom and the current query exactly as in
                // BuildUrl before the empty page value is merged.
                _url = SitePublicFunction.MergeUrlParas(_url, false, new string[] { PiParaName }, new string[] { string.Empty });

                // Same first five arguments as BuildUrl's onclick, followed by the textbox id, all
                // encoded with ScriptArg.
                _url = " onclick=\"CyteNexPaging('" + ScriptArg(_url) + "', event, this, '" + ScriptArg(AP.ContentDataId) + "','" + ScriptArg(AP.CallMethod) + "','" + ScriptArg(PiParaName) + "','" + ScriptArg(this.ClientID + "_Go") + "')\"";
            }
            else
            {
                _url = SitePublicFunction.MergeUrlParas("", false, new string[] { PiParaName }, new string[] { string.Empty });
                // Without AJAX the container id and method name are passed as empty strings, while
                // the click still goes through CyteNexPaging rather than an href.
                _url = " onclick=\"CyteNexPaging('" + ScriptArg(_url) + "', event, this, '','','" + ScriptArg(PiParaName) + "','" + ScriptArg(this.ClientID + "_Go") + "')\"";
            }

            return _url;
        }

        /// <summary>
        /// 查询得到总行数
        /// </summary>
        /// <remarks>
        /// 当-1时则开始查询,否则返回初始化传入的值
        /// </remarks>
        /// <returns>应有的行数</returns>
        private int GetDataRow()
        {
            // Any value other than -1 is returned unchanged, including 0 from OnLoad and a count
            // stored by an earlier call.
            if (RowCount != -1)
            {
                return RowCount;
            }
            else if (string.IsNullOrEmpty(DS.NavigateId))
            {
                // With no navigate id set there is nothing to count, so the total is 0 and no
                // query is made.
                return 0;
            }
            else
            {
                // _tableId stays -1 only if TableType matched neither branch below.
                long _tableId = -1;
                string _condition = string.Empty;
                // The string id is converted with -1 as the second argument and then used to
                // create the navigate object.
                long _navigateId = _Convert.StrToLong(DS.NavigateId, -1);
                Navigate _nav = Navigate.Create(_navigateId);
                // Both branches cast the navigate object to DataNavigate, which throws
                // InvalidCastException for any other type.
                if (DS.TableType == TType.内容数据)
                {
                    _tableId = ((DataNavigate)_nav).ContentTableId;
                    // Content rows are restricted to the navigate's type ids only when the
                    // navigate has a type table; otherwise the content table is counted without
                    // this filter.
                    if (!string.IsNullOrEmpty(((DataNavigate)_nav).TypeTable))
                    {
                        _condition = "[TypeId] in (" + _nav.AllTypeIDS + ")";
                    }
                }
                else if (DS.TableType == TType.类别数据)
                {
                    // Type rows are filtered by the navigate id itself, e.g. [NavigateId]=12.
                    _tableId = ((DataNavigate)_nav).TypeTableId;
                    _condition = "[NavigateId]=" + _navigateId.ToString();
                }

                // The extra condition is appended with " and ", or used alone when no condition
                // was built above.
                if (!string.IsNullOrEmpty(DS.Condition))
                {
                    _condition += string.IsNullOrEmpty(_condition) ? DS.Condition : " and " + DS.Condition;
                }

                // Storing the count replaces the -1 sentinel, so later calls in the same request
                // return it without counting again.
                RowCount = DataCollectionFactory.CreateByTable(_tableId).CreateGeneral().Count(_condition);

                return RowCount;
            }
        }

        #endregion

        #region 父类方法

        /// <summary>
        /// 页面加载,初始化文本框的值
        /// </summary>
        /// <param name="e">传入参数</param>
        protected override void OnLoad(EventArgs e)
        {
            // Turns the untouched default -2 into 0 so a control without data renders an empty
            // pager. A caller who wants automatic counting must set RowCount to -1, and one with a
            // known total sets it directly.
            if (RowCount == -2)
            {
                RowCount = 0;
            }
        }

        /// <summary>
        /// 渲染控件
        /// </summary>
        /// <param name="writer">HTML文本处理器</param>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // This override replaces the normal rendering path, so it checks Visible itself.
            if (!Visible)
            {
                return;
            }

            // All output is collected in a StringBuilder through a private HtmlTextWriter and
            // copied to the page writer only at the end, so nothing reaches the page when the
            // builder returns an empty string.
            StringBuilder bufRender = new StringBuilder();
            TextWriter tw = new StringWriter(bufRender);
            HtmlTextWriter writers = new HtmlTextWriter(tw);

            // Reached when OnLoad has not run for this control or a caller set -2 afterwards; a
            // fixed literal strip for the mode is written and the request is not read.
            if (RowCount == -2)
            {
                #region "数据和行数都没有传入"
                if (PageMode == pageMode.上下页按钮)
                {
                    writers.Write("<span>首页 上一页 下一页 尾页 页次2/5 共15条记录 3条记录/页 转到</span><input type='text' style='width:20px;'><span>GO</span>");
                }
                else if (PageMode == pageMode.数字分页)
                {
                    writers.Write("共15条记录 首页 上一页 1 2 3 ... 下一页 尾页");
                }
                else if (PageMode == pageMode.复合模式)
                {
                    writers.Write("共15条记录 页次3/5 每页 3条记录 首页 上一下 1 2 3 ... 下一页 尾页");
                }
                else if (PageMode == pageMode.图标分页)
                {
                    writers.Write("共15条记录 首页 上一页 1 2 3 ... 下一页 尾页");
                }
                return;
                #endregion
            }

            //获取URL传过来的参数的页码
            if (Page.Request[PiParaName] != null)
            {
                // A present but non-numeric value falls back to page 1 through the default passed
                // to StrToInt; range checking is left to the Init* builders.
                PageIndex = _Convert.StrToInt(Page.Request[PiParaName].ToString(), 1);
            }

            //生成普通控件
            string renBack = string.Empty;
            // Exactly one builder runs, chosen by PageMode; each builder calls GetDataRow and
            // clamps PageIndex itself.
            if (PageMode == pageMode.上下页按钮)
            {
                renBack = InitPreNext();
            }
            else if (PageMode == pageMode.数字分页)
            {
                renBack = InitPageNo();
            }
            else if (PageMode == pageMode.复合模式)
            {
                renBack = InitMtMode();
            }
            else if (PageMode == pageMode.图标分页)
            {
                renBack = InitImageMode();
            }

            // An empty result writes nothing at all, not even the div, and the private writers are
            // disposed before returning.
            if (string.IsNullOrEmpty(renBack))
            {
                bufRender = null;
                tw.Dispose();
                writers.Dispose();
                return;
            }

            // The wrapper div is written without attributes, so any id or class the page needs
            // must come from the surrounding markup.
            writers.RenderBeginTag(HtmlTextWriterTag.Div);
            writers.Write(renBack);
            writers.RenderEndTag();

            // The hover script is emitted after the div only for the image layout, since only its
            // anchors call ClientID + "onmove".
            if (PageMode == pageMode.图标分页)
            {
                writers.Write(BuildImageModeMouseMoveScript());
            }

            // The collected markup is copied to the page writer in one write, after which the
            // private writers are disposed.
            writer.Write(bufRender.ToString());
            bufRender = null;
            tw.Dispose();
            writers.Dispose();
        }

        /// <summary>
        /// 释放托管资源
        /// </summary>
        public override void Dispose()
        {
            // The settings objects are set to null before base.Dispose, so PreNext, PageNo,
            // MtMode, ImgNo, DS and AP return null after disposal and rendering then would throw.
            _AP = null;
            _DataSource = null;
            _ImgNo = null;
            _MtMode = null;
            _PageNo = null;
            _PreNext = null;

            base.Dispose();
        }

        #endregion
    }
}
