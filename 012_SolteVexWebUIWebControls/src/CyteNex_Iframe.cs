/*
 * Renders an iframe inside a one-cell table. The table's size comes from the control's Width and
 * Height; the frame's size, source URL and target come from string and enum properties. Render
 * builds the whole fragment in a StringBuilder and writes it in one call. The fragment always
 * starts with a script that, on window load, sets the height of the element with id "frame" plus
 * ClientID to the page body's scroll height. IsAutoHeight chooses between two iframe markups, and
 * only the non-auto branch reads IsAutoScroll.
 */
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 引用Iframe的自定义列表控件
    /// </summary>
    [ToolboxData("<{0}:CyteNex_Iframe runat=server></{0}:CyteNex_Iframe>")]
    public class CyteNex_Iframe : CompositeControl
    {
        #region 字段

        /// <summary>
        /// Copied as-is into the iframe src attribute. It is empty by default.
        /// </summary>
        private string _iFaUrl = "";
        /// <summary>
        /// Height and width are strings, so values such as "100%" or "300px" go straight into the
        /// iframe's height and width attributes.
        /// </summary>
        private string _iFaHeight = "100%";
        private string _iFaWidth = "100%";
        /// <summary>
        /// Rendered through ToString, so the enum member name, such as "_self", becomes the text of
        /// the iframe target attribute.
        /// </summary>
        private IsTargetE _isTarget = IsTargetE._self;
        /// <summary>
        /// Selects which iframe markup Render writes. The auto-height markup always has scrolling
        /// set to "no" and carries the id that the load script resizes.
        /// </summary>
        private bool _isAutoHeight = false;
        /// <summary>
        /// Read only when IsAutoHeight is false.
        /// </summary>
        private bool _isAutoScoll = false;

        #endregion 字段

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CyteNex_Iframe()
        {
        }

        #endregion 构造函数

        #region 属性定义

        /// <summary>
        /// Overridden only to attach designer labels; both accessors forward to the base ID.
        /// ClientID is derived from this ID, and the script function name and iframe id are built
        /// from ClientID.
        /// </summary>
        [Description("控件ID")]
        [DisplayName("控件ID")]
        [Category("控件属性")]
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

        [Description("控件宽度")]
        [DisplayName("控件宽度")]
        [Category("控件属性")]
        [DefaultValue("100%")]
        public override Unit Width
        {
            get
            {
                // When the stored width compares equal to 0, the getter reports 880 instead, which
                // converts implicitly to pixels. So the table width written by Render comes out as
                // "880px" rather than 0.
                return base.Width == 0 ? 880 : base.Width;
            }

            set
            {
                base.Width = value;
            }
        }

        [DisplayName("控件高度")]
        [Category("控件属性")]
        [Description("控件高度")]
        public override Unit Height
        {
            // Forwards to the base Height. An unset Height is concatenated as an empty string into
            // the table's height attribute.
            get
            {
                return base.Height;
            }

            set
            {
                base.Height = value;
            }
        }

        [Category("控件属性")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("包含页地址")]
        [DisplayName("包含页地址")]
        [DefaultValue("")]
        public string IFaUrl
        {
            get
            {
                return _iFaUrl;
            }

            set
            {
                _iFaUrl = value;
            }
        }

        [Category("控件属性")]
        [DisplayName("包含页的默认高度")]
        [Description("包含页的默认高度")]
        public string IFaHeight
        {
            get
            {
                return _iFaHeight;
            }

            set
            {
                _iFaHeight = value;
            }
        }

        [Description("包含页的默认宽度")]
        [Category("控件属性")]
        [DisplayName("包含页的默认宽度")]
        public string IFaWidth
        {
            get
            {
                return _iFaWidth;
            }

            set
            {
                _iFaWidth = value;
            }
        }

        [Category("控件属性")]
        [DisplayName("是否自适应高度")]
        [Description("是否自适应高度")]
        public bool IsAutoHeight
        {
            get
            {
                return _isAutoHeight;
            }

            set
            {
                _isAutoHeight = value;
            }
        }

        [DisplayName("是否可滚动")]
        [Category("控件属性")]
        [Description("是否可滚动")]
        public bool IsAutoScroll
        {
            get
            {
                return _isAutoScoll;
            }

            set
            {
                _isAutoScoll = value;
            }
        }

        [Description("打开方式")]
        [Category("控件属性")]
        [DisplayName("打开方式")]
        public IsTargetE IsTarget
        {
            get
            {
                return _isTarget;
            }

            set
            {
                _isTarget = value;
            }
        }

        #endregion 属性定义

        #region 类型定义

        /// <summary>
        /// Member names are written verbatim through ToString, which gives "_blank", "_parent",
        /// "_self" or "_top" as the iframe target value.
        /// </summary>
        public enum IsTargetE
        {
            /// <summary>
            /// blank:新窗口
            /// </summary>
            _blank,

            /// <summary>
            /// parent:父窗口（被包含窗口地址变化）
            /// </summary>
            _parent,

            /// <summary>
            /// self:本身（包含地址变化）
            /// </summary>
            _self,

            /// <summary>
            /// top:顶部窗口
            /// </summary>
            _top
        }

        #endregion 类型定义

        #region 重载Render

        /// <summary>
        /// 说明：重载Render方法
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script type=\"text/javascript\">");
            // Hooks the resize function to the load event, using addEventListener where the
            // browser has it and attachEvent otherwise. The function name contains ClientID, so
            // several instances on one page get separate handlers.
            sb.Append("if (window.addEventListener) window.addEventListener('load', frame" + ClientID + "Click, false); else window.attachEvent('onload', frame" + ClientID + "Click);\n");
            sb.Append("function frame" + ClientID + "Click()\n");
            sb.Append("{\n");
            // Adds "px" to the body's scrollHeight. It runs after load, when the loaded page's
            // height is known.
            sb.Append("document.getElementById('frame" + ClientID + "').style.height=this.document.body.scrollHeight + 'px';");
            sb.Append("}\n");
            sb.Append("</script>");
            // Width and Height are Unit values turned into text by concatenation; for example, a
            // width of 880 pixels is written as "880px".
            sb.Append("<table border=\"0\" cellpadding=\"0\" width=\"" + Width + "\" height=\"" + Height + "\" cellspacing=\"0\">");
            sb.Append("<tr>");
            sb.Append("<td valign=\"top\"><a target=></a>");
            // Example: with IsAutoHeight true and ClientID "ctl1", the iframe gets id "framectl1",
            // which is the element the frame-ctl1 load function looks up.
            if (IsAutoHeight)
            {
                sb.Append("<iframe id=\"frame" + ClientID + "\" name=\"frameMain\" target=\"" + IsTarget.ToString() + "\" frameborder=\"0\" width=\"" + IFaWidth + "\" scrolling=\"no\" height=\"" + IFaHeight + "\" src=\"" + IFaUrl + "\"></iframe>");
            }
            else
            {
                // The scrolling attribute is written as "yes" or "no" from IsAutoScroll.
                sb.Append("<iframe id=\"frameMain\" name=\"frameMain\" target=\"" + IsTarget.ToString() + "\" frameborder=\"0\" width=\"" + IFaWidth + "\" scrolling=\"" + (IsAutoScroll ? "yes" : "no") + "\" height=\"" + IFaHeight + "\" src=\"" + IFaUrl + "\"></iframe>");
            }
            sb.Append("</td>");
            sb.Append("</tr>");
            sb.Append("</table>");
            // The fragment goes out in a single write, replacing the base rendering entirely.
            writer.Write(sb.ToString());
        }

        #endregion 重载Render
    }
}
