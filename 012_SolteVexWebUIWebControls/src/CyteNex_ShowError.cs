/*
 * Renders an error-notice block. On load, the control copies the URL-decoded "Tip" and "ClassName"
 * request values into private fields. At render time it writes them as HTML-encoded text after
 * configurable prefixes, followed by optional back and close links that call browser history and
 * window scripts. The many Browsable(false) overrides pass straight through to the base control
 * and only hide inherited styling members from the property grid. OnLoad must run before Render,
 * because Render only reads the fields that OnLoad fills.
 */
using System;
using System.Text;
using System.Web;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

namespace SolteVex.Web.UI.WebControls
{
    [ToolboxData("<{0}:CyteNex_ShowError runat=server></{0}:CyteNex_ShowError>")]
    public class CyteNex_ShowError : WebControl
    {

        /// <summary>
        /// Message text shown after the prefix. It is filled from the Tip request value in OnLoad
        /// and stays empty when that value is absent, in which case Render still writes an empty
        /// span.
        /// </summary>
        string ErrorMsg = "";
        /// <summary>
        /// Source text filled from the ClassName request value; like ErrorMsg, it stays empty when
        /// the value is missing.
        /// </summary>
        string ErrorSource = "";

        /// <summary>
        /// Each Browsable(false) override below keeps the inherited behaviour by delegating to
        /// base. The attribute only removes the member from the designer's property grid, so these
        /// members still work from markup and code.
        /// </summary>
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

        /// <summary>
        /// ClientID and Context have no setter because the inherited members are read-only.
        /// </summary>
        [Browsable(false)]
        public override string ClientID
        {
            get
            {
                return base.ClientID;
            }
        }

        [Browsable(false)]
        protected override HttpContext Context
        {
            get
            {
                return base.Context;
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

        /// <summary>
        /// Font is get-only because FontInfo is an object whose sub-properties are set in place
        /// rather than replaced.
        /// </summary>
        [Browsable(false)]
        public override FontInfo Font
        {
            get { return base.Font; }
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
        /// Hiding Visible only affects the designer; setting it to false in markup or code still
        /// keeps the control from rendering, as with any control.
        /// </summary>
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
        /// 是否显示错误信息
        /// </summary>
        [Browsable(true), Category("错误信息"), DisplayName("是否显示错误信息"), Description("设置是否显示错误信息"), NotifyParentProperty(true)]
        public bool IsShowErs
        {
            // Gates the whole message paragraph in Render, prefix included.
            get { return _IsShowErs; }
            set { _IsShowErs = value; }
        }

        /// <summary>
        /// 获取或设置报错前缀
        /// </summary>
        [Category("错误信息"), Browsable(true), DisplayName("错误显示前缀"), Description("设置错误提示前缀，说明后面直接显示的是什么内容"), NotifyParentProperty(true)]
        public string ErrorTMsg
        {
            get { return this._ErrorTMsg; }
            set { this._ErrorTMsg = value; }
        }

        /// <summary>
        /// 获取或设置报错前缀样式
        /// </summary>
        [Category("错误信息"), Bindable(true), DisplayName("错误显示前缀样式"), Description("设置错误显示前缀样式"), NotifyParentProperty(true)]
        public string ErrorTClass
        {
            // Written into a class attribute only when non-empty; an empty value makes Render
            // leave the attribute out.
            get { return _ErrorTClass; }
            set { _ErrorTClass = value; }
        }

        /// <summary>
        /// 获取或设置错误信息样式名
        /// </summary>
        [Category("错误信息"), Bindable(true), DisplayName("错误信息样式名"), Description("设置错误信息样式名"), NotifyParentProperty(true)]
        public string ErrorMsgClass
        {
            get { return this._ErrorMsgClass; }
            set { this._ErrorMsgClass = value; }
        }

        /// <summary>
        /// 是否显示错误来源
        /// </summary>
        [Browsable(true), Category("错误来源"), DisplayName("是否显示错误来源"), Description("设置是否显示错误来源提示"), NotifyParentProperty(true)]
        public bool IsShowErSource
        {
            // Independent of IsShowErs, so either paragraph can be shown alone; with both off, the
            // first div is empty.
            get { return _IsShowErSource; }
            set { _IsShowErSource = value; }
        }

        /// <summary>
        /// 获取或设置错误来源前缀
        /// </summary>
        [Category("错误来源"), Browsable(true), DisplayName("错误来源前缀"), Description("设置错误来源前缀，说明后面直接显示的是什么内容"), NotifyParentProperty(true)]
        public string ErrorTSource
        {
            get { return this._ErrorTSource; }
            set { this._ErrorTSource = value; }
        }

        /// <summary>
        /// 设置或获取错误来源前缀样式名
        /// </summary>
        [Category("错误来源"), Browsable(true), DisplayName("错误来源前缀样式名"), Description("设置错误来源前缀样式名"), NotifyParentProperty(true)]
        public string SourceTClass
        {
            get { return _SourceTClass; }
            set { _SourceTClass = value; }
        }

        /// <summary>
        /// 设置或获取错误来源内容样式名
        /// </summary>
        [Category("错误来源"), Browsable(true), DisplayName("错误来源内容样式名"), Description("设置错误来源内容样式名"), NotifyParentProperty(true)]
        public string SourceMsgClass
        {
            get { return this._SourceMsgClass; }
            set { this._SourceMsgClass = value; }
        }

        /// <summary>
        /// 获取或设置是否显示返回链接
        /// </summary>
        [Browsable(true), Category("常规设置"), DisplayName("是否显示返回"), Description("设置是否显示返回链接"), NotifyParentProperty(true)]
        public bool IsShowReturn
        {
            // Turns the back link on or off; the paragraph that holds the links is written even
            // when both links are off.
            get { return _IsShowReturn; }
            set { _IsShowReturn = value; }
        }

        /// <summary>
        /// 获取或设置是否要显示关闭链接
        /// </summary>
        [Category("常规设置"), Browsable(true), DisplayName("是否显示关闭链接"), Description("设置是否显示关闭链接"), NotifyParentProperty(true)]
        public bool IsShowClose
        {
            get { return this._IsShowClose; }
            set { this._IsShowClose = value; }
        }

        /// <summary>
        /// 获取或设置返回链接样式名词
        /// </summary>
        [Category("常规设置"), Browsable(true), DisplayName("返回链接样式名"), Description("设置返回链接样式名称"), NotifyParentProperty(true)]
        public string ReturnClass
        {
            get { return _ReturnClass; }
            set { _ReturnClass = value; }
        }

        /// <summary>
        /// 获取或设置关闭链接样式名
        /// </summary>
        [Category("常规设置"), Browsable(true), DisplayName("关闭链接样式名"), Description("设置关闭链接样式名称"), NotifyParentProperty(true)]
        public string CloseClass
        {
            get { return this._CloseClass; }
            set { this._CloseClass = value; }
        }

        /// <summary>
        /// 设置控件的ID
        /// </summary>
        [Category("常规设置"), Description("设置控件ID"), DisplayName("ID"), NotifyParentProperty(true), Browsable(true)]
        public override string ID
        {
            // ID is re-exposed only to give it a category and display name in the designer; its
            // value is still held by the base control.
            get { return base.ID; }
            set { base.ID = value; }
        }

        /// <summary>
        /// All four show switches default to true, so an unconfigured control renders both
        /// paragraphs and both links.
        /// </summary>
        private bool _IsShowErs = true;
        /// <summary>
        /// Default prefixes are written verbatim in front of the message and source text.
        /// </summary>
        private string _ErrorTMsg = "错误信息：";
        /// <summary>
        /// Empty class defaults mean no class attributes are emitted until a page sets them.
        /// </summary>
        private string _ErrorTClass = string.Empty;
        private string _ErrorMsgClass = string.Empty;
        private bool _IsShowErSource = true;
        private string _ErrorTSource = "错误来源";
        private string _SourceTClass = string.Empty;
        private string _SourceMsgClass = string.Empty;
        private bool _IsShowReturn = true;
        private bool _IsShowClose = true;
        private string _ReturnClass = string.Empty;
        private string _CloseClass = string.Empty;

        /// <summary>
        /// Runs before Render in the page lifecycle, which is what lets Render read ErrorMsg and
        /// ErrorSource. The request indexer looks each key up across the query string, form,
        /// cookies and server variables.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (Page.Request["Tip"] != null)
            {
                // The value is passed through UrlDecode once more, so any '+' or %xx sequence
                // still left in it becomes a space or the matching character.
                ErrorMsg = HttpUtility.UrlDecode(Page.Request["Tip"]);
            }
            if (Page.Request["ClassName"] != null)
            {
                ErrorSource = HttpUtility.UrlDecode(Page.Request["ClassName"]).ToString();
            }
            // base.OnLoad raises the Load event after the fields are set, so Load handlers already
            // see the request values.
            base.OnLoad(e);
        }

        /// <summary>
        /// Builds all markup in one StringBuilder: a div holding the message and source paragraphs,
        /// then a div holding one paragraph of links, all written with a single Write call.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder temp = new StringBuilder();
            temp.Append("<div>");
            if (IsShowErs)
            {
                // Example: an ErrorTClass of "tip" gives ' class="tip"', while an empty value
                // gives no attribute at all; the same pattern picks every class below.
                string current_class = string.IsNullOrEmpty(ErrorTClass) ? "" : " class=\"" + ErrorTClass + "\"";
                temp.Append("<p>" + "<span " + current_class + ">" + ErrorTMsg + "</span>");
                current_class = string.IsNullOrEmpty(ErrorMsgClass) ? "" : " class=\"" + ErrorMsgClass + "\"";
                // The message text is HTML-encoded, so a Tip of 'a<b' appears on the page as the
                // literal text 'a<b' rather than as markup.
                temp.Append("<span" + current_class + ">" + HttpUtility.HtmlEncode(ErrorMsg) + "</span>" + "</p>");
            }
            if (IsShowErSource)
            {
                string current_class = string.IsNullOrEmpty(SourceTClass) ? "" : " class=\"" + SourceTClass + "\"";
                temp.Append("<p>" + "<span" + current_class + ">" + ErrorTSource + "</span>");
                current_class = string.IsNullOrEmpty(SourceMsgClass) ? "" : " class=\"" + SourceMsgClass + "\"";
                // ErrorSource is encoded the same way as the message.
                temp.Append("<span" + current_class + ">" + HttpUtility.HtmlEncode(ErrorSource) + "</span>" + "</p>");
            }
            temp.Append("</div>");

            // The link area is always written; with IsShowReturn and IsShowClose both false, it is
            // just an empty paragraph inside a div.
            temp.Append("<div>");
            temp.Append("<p>");
            if (IsShowReturn)
            {
                string current_class = string.IsNullOrEmpty(ReturnClass) ? "" : " class=\"" + ReturnClass + "\"";
                // history.back() makes the browser return to the previous page in its history
                // without any further request to this control.
                temp.Append("<span>" + "<a" + current_class + " href=\"javascript:history.back();\">返回</a>" + "</span>");
            }
            if (IsShowClose)
            {
                string current_class = string.IsNullOrEmpty(CloseClass) ? "" : " class=\"" + CloseClass + "\"";
                // Browsers generally close only windows that script opened, so this link may do
                // nothing in a tab the user opened.
                temp.Append("<span>" + "<a" + current_class + " href=\"javascript:window.close();\">关闭</a>" + "</span>");
            }
            temp.Append("</p>");
            temp.Append("</div>");
            // The hand-built markup goes out first. base.Render then writes the control's own tag
            // (a span by default for WebControl) after it, and that trailing element is where ID,
            // CssClass and other style attributes end up.
            writer.Write(temp.ToString());
            base.Render(writer);
        }
    }
}
