/*
 * Renders a positioned advertisement block as one HTML string: an absolutely positioned div named
 * after the ClientID wraps a table whose first row holds either a Flash player script or an image,
 * chosen by the ImageUrl extension. The properties only store values; Render reads them all at
 * render time, so whatever is set before rendering is what appears. An optional row holds a close
 * image whose click hides the div. An optional last row holds the output of
 * PublicFunction.GetFlashScroolJs, which receives the same div id with the top padding, scroll
 * height, position and side padding.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using System.Text;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 对联广告控件
    /// </summary>
    [DefaultProperty("ImageUrl"),
    ToolboxData("<{0}:CyteNex_Advertisement runat=server></{0}:CyteNex_Advertisement>")]
    public class CyteNex_Advertisement : CompositeControl
    {
        #region 构造函数

        public CyteNex_Advertisement()
        {
        }

        #endregion 构造函数



        #region 属性

        /// <summary>
        /// 控件ID
        /// </summary>
        [Category("控件属性"), Description("控件ID"), DisplayName("控件ID")]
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
        /// 宽度
        /// </summary>
        [Category("控件属性"), Description("控件div宽度"), DisplayName("控件宽度")]
        public override Unit Width
        {
            get
            {
                // When the stored width equals 0, 100 is returned instead, so a zero width is
                // written as 100 in the table width attribute; any other stored Unit, such as
                // 250px, passes through unchanged.
                return (base.Width == 0 ? 100 : base.Width);
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// Written unquoted into the close row's height attribute, and only when IsShowColseBtn is
        /// true.
        /// </summary>
        int _closeRowHeight = 20;
        /// <summary>
        /// 关闭按钮行高
        /// </summary>
        [Category("控件属性"), Description("关闭按钮行高"), DisplayName("关闭按钮行高")]
        public int CloseRowHeight
        {
            get
            {
                return this._closeRowHeight;
            }
            set
            {
                this._closeRowHeight = value;
            }
        }

        /// <summary>
        /// Passed with the element height to PublicFunction.GetFlashPlayJs only on the .swf path;
        /// the image branch writes no size, so this value and the height do not affect images.
        /// </summary>
        int _elementWidth = 100;
        /// <summary>
        /// Flash/图片宽度
        /// </summary>
        [Category("控件属性"), Description("Flash或者图片宽度"), DisplayName("Flash/图片宽度")]
        public int ElementWidth
        {
            get
            {
                return this._elementWidth;
            }
            set
            {
                this._elementWidth = value;
            }
        }

        int _elementHeight = 200;
        /// <summary>
        /// Flash/图片高度
        /// </summary>
        [Category("控件属性"), Description("Flash或者图片高度"), DisplayName("Flash/图片高度")]
        public int ElementHigth
        {
            get
            {
                return this._elementHeight;
            }
            set
            {
                this._elementHeight = value;
            }
        }

        /// <summary>
        /// Default 300; passed as the top value to GetFlashScroolJs, so it matters only while
        /// IsScrool is true.
        /// </summary>
        int _topPadding = 300;
        /// <summary>
        /// 控件上间距
        /// </summary>
        [Category("控件属性"), Description("控件与浏览器顶部之间间距"), DisplayName("控件上间距")]
        public int TopPadding
        {
            get
            {
                return this._topPadding;
            }
            set
            {
                this._topPadding = value;
            }
        }

        /// <summary>
        /// Used only in the scroll script call, together with ShowPosition, as the left or right
        /// offset.
        /// </summary>
        int _lrPadding = 0;
        /// <summary>
        /// 控件左右间距
        /// </summary>
        [Category("控件属性"), Description("控件居左时左间距或者居右时右间距"), DisplayName("控件左/右间距")]
        public int LRPadding
        {
            get
            {
                return this._lrPadding;
            }
            set
            {
                this._lrPadding = value;
            }
        }

        int _scroolHeight = 100;
        /// <summary>
        /// 滚动高度
        /// </summary>
        [Category("控件属性"), Description("上下滚动高度"), DisplayName("滚动高度")]
        public int ScroolHeight
        {
            get
            {
                return this._scroolHeight;
            }
            set
            {
                this._scroolHeight = value;
            }
        }

        /// <summary>
        /// Default Enums.ShowPosition.居右; only the scroll script call reads it, and the div markup
        /// carries no left or right style of its own.
        /// </summary>
        Enums.ShowPosition _showPosition = Enums.ShowPosition.居右;
        /// <summary>
        /// 展示位置
        /// </summary>
        [Category("控件属性"), Description("控件显示位置（居左，居右)"), DisplayName("控件显示位置")]
        public Enums.ShowPosition ShowPosition
        {
            get
            {
                return this._showPosition;
            }
            set
            {
                this._showPosition = value;
            }
        }

        /// <summary>
        /// Off by default, so no close row is emitted unless enabled.
        /// </summary>
        bool _isShowColseBtn = false;
        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        [Category("控件属性"), Description("是否显示关闭按钮"), DisplayName("是否显示关闭按钮")]
        public bool IsShowColseBtn
        {
            get { return this._isShowColseBtn; }
            set { this._isShowColseBtn = value; }
        }

        /// <summary>
        /// Affects only the .swf path, where it is handed to GetFlashPlayJs.
        /// </summary>
        bool _isTransparent = false;
        /// <summary>
        /// 是否透明
        /// </summary>
        [Category("控件属性"), Description("Flash是否透明"), DisplayName("flash是否透明")]
        public bool IsTransparent
        {
            get { return this._isTransparent; }
            set { this._isTransparent = value; }
        }

        /// <summary>
        /// On by default; when false, no script row is written and the div keeps only
        /// position:absolute with no offsets from this control.
        /// </summary>
        bool _isScrool = true;
        /// <summary>
        /// 控件是否滚动
        /// </summary>
        [Category("控件属性"), Description("Falsh/图片是否上下滚动"), DisplayName("是否上下滚动")]
        public bool IsScrool
        {
            get
            {
                return this._isScrool;
            }
            set
            {
                this._isScrool = value;
            }
        }

        /// <summary>
        /// The default about:blank does not end with .swf, so an unset control takes the image
        /// branch.
        /// </summary>
        String _imageUrl = "about:blank";
        /// <summary>
        /// 图片路径
        /// </summary>
        [Category("控件属性"), Description("Flash/图片路径"), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), DisplayName("Flash/图片")]
        public string ImageUrl
        {
            get
            {
                return this._imageUrl;
            }
            set
            {
                this._imageUrl = value;
            }
        }

        /// <summary>
        /// Used only by the close row, after passing through FilterImageUrl.
        /// </summary>
        String _closeImage = "about:blank";
        /// <summary>
        /// 关闭按钮图片路径
        /// </summary>
        [Category("控件属性"), Description("关闭按钮背景图片"), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), DisplayName("关闭按钮背景图片")]
        public string CloseImage
        {
            get
            {
                return this._closeImage;
            }
            set
            {
                this._closeImage = value;
            }
        }

        String _execCode = "";
        /// <summary>
        /// 执行代码
        /// </summary>
        [Category("执行代码"), Description("控件执行代码"), DisplayName("执行代码"), Editor(typeof(CodeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExecCode
        {
            get
            {
                return this._execCode;
            }
            set
            {
                this._execCode = value;
            }
        }

        #endregion 属性

        #region 方法

        /// <summary>
        /// Builds the markup in a StringBuilder and writes it once; base.Render is not called, so
        /// base-class styles other than Width do not appear in the output.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            // The id div_ plus ClientID is the one the close button and the scroll script refer
            // to, and ClientID keeps it distinct for each instance on the page.
            sb.AppendLine("<div id=\"div_" + this.ClientID + "\" style=\"position:absolute;\" >" +
                "<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"" + this.Width + "\">");

            // Case-insensitive suffix test: ad.SWF and ad.swf both take the Flash branch, while
            // ad.jpg or about:blank take the image branch.
            if (this.ImageUrl.EndsWith(".swf", StringComparison.OrdinalIgnoreCase))
            {
                sb.AppendLine("<tr><td>" + PublicFunction.GetFlashPlayJs(this.ImageUrl, this.ElementWidth, this.ElementHigth, this.IsTransparent) + "</td></tr>");
            }
            else
            {
                // The anchor has no href, so the image is not a link; the URL goes through
                // PublicFunction.FilterImageUrl first.
                sb.AppendLine("<tr><td><a><img src=\"" + PublicFunction.FilterImageUrl(this.ImageUrl) + "\" alt=\"\" border=\"0\" /></a></td></tr>");
            }

            if (this.IsShowColseBtn)
            {
                // The onclick names div_ClientID as a bare script identifier, so hiding relies on
                // the browser exposing element ids as globals; it sets display to none, and
                // nothing here restores it.
                sb.AppendLine("<tr><td align=\"right\" height=" + this.CloseRowHeight.ToString() + "><img src=\"" + PublicFunction.FilterImageUrl(this.CloseImage) + "\" border=\"0\" style=\"cursor: hand;\" onclick=\"javascript:div_" + this.ClientID + ".style.display='none';\" /></td></tr>");
            }

            if (this.IsScrool)
            {
                // The output is placed as the last row inside the div whose id it receives, after
                // the content and close rows.
                sb.AppendLine("<tr><td>" + PublicFunction.GetFlashScroolJs("div_" + this.ClientID, this.TopPadding, this.ScroolHeight, this.ShowPosition, this.LRPadding) + "</td></tr>");
            }

            sb.AppendLine("</table></div>");

            writer.Write(sb.ToString());
        }

        #endregion 方法
    }
}
