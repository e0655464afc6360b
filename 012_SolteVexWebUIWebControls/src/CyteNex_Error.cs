/*
 * Renders an error panel as a hand-built HTML table. The first row holds an optional icon and
 * ErrorText. The detail row is filled from the request's Tip and ClassName values. The last row
 * has three image buttons that print the page, close the window and go back one step in history.
 * OnLoad has to run before Render, because it copies the two request values into fields that only
 * Render reads. The other members are designer-facing properties that Render writes into img src
 * and class attributes, and every image URL goes through PublicFunction.FilterImageUrl first.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.Text;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 错误信息提示控件
    /// <remarks>此控件使用Java脚本以及css样式</remarks>
    /// </summary>
    [DefaultValue( "ID" )]
    [ToolboxData( "<{0}:CyteNex_Error runat=server></{0}:CyteNex_Error>" )]
    public class CyteNex_Error : CompositeControl
    {
        /// <summary>
        /// Defaults to true, so the icon column is written unless a page turns it off.
        /// </summary>
        private bool _isShowImagError = true;
        /// <summary>
        /// Empty by default; Render writes the icon's img tag whether or not a URL was ever set.
        /// </summary>
        private string _imageEror = "";
        private string _printImage = "";
        private string _closeImage = "";
        private string _backImage = "";
        /// <summary>
        /// Default heading text for the first row; if it is set to null, the cell renders empty
        /// because Render substitutes an empty string.
        /// </summary>
        private string _errorText = "错误提示：";
        /// <summary>
        /// These two defaults equal the DefaultValue attributes on ErrorCss and ErrorInfoCss, so
        /// the designer treats them as unchanged and leaves them out of the markup; changing one
        /// without the other breaks that match.
        /// </summary>
        private string _errorCss = "errortip_font";
        private string _errorInfoCss = "errorinfo_font";
        /// <summary>
        /// Both are set in OnLoad from the request and read only in Render, so they describe the
        /// current request only.
        /// </summary>
        private string _tip = "";
        private string _className = "";

        public CyteNex_Error()
        {

        }

        /// <summary>
        /// 控件ID
        /// </summary>
        [Description("控件ID")]
        [Category("控件属性")]
        [DisplayName("控件ID")]
        public override string ID
        {
            // ID, Width and Height are overridden only to attach designer category, name and
            // description; storage and behavior stay in the base control.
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
        /// 控件宽度
        /// </summary>
        [Category("控件属性")]
        [DisplayName("控件宽度")]
        [Description("控件宽度")]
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
        /// 控件高度
        /// </summary>
        [DisplayName("控件高度")]
        [Category("控件属性")]
        [Description("控件高度")]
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
        /// 显示错误信息提示图片
        /// </summary>
        [Category("控件属性")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Description("错误信息提示图片")]
        [DisplayName("错误信息提示图片")]
        public string ImageError
        {
            get
            {
                return _imageEror;
            }
            set
            {
                _imageEror = value;
            }
        }

        /// <summary>
        /// 是否显示错误信息提示图片
        /// </summary>
        [Category("控件属性")]
        [DisplayName("是否显示错误信息提示图片")]
        [Description("错误信息提示图片")]
        public bool IsShowImageError
        {
            // Picks which of the two first-row layouts Render writes.
            get
            {
                return _isShowImagError;
            }
            set
            {
                _isShowImagError = value;
            }
        }

        /// <summary>
        /// 打印按钮背景图片
        /// </summary>
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Description("打印按钮背景图片")]
        [Category("控件属性")]
        [DisplayName("打印按钮背景图片")]
        public string PrintImage
        {
            get
            {
                return _printImage;
            }
            set
            {
                _printImage = value;
            }
        }

        /// <summary>
        /// 关闭按钮背景图片
        /// </summary>
        [Description("关闭按钮背景图片")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Category("控件属性")]
        [DisplayName("关闭按钮背景图片")]
        public string CloseImage
        {
            get
            {
                return _closeImage;
            }
            set
            {
                _closeImage = value;
            }
        }

        /// <summary>
        /// 返回按钮背景图片
        /// </summary>
        [Category("控件属性")]
        [DisplayName("返回印按钮背景图片")]
        [Description("返回按钮背景图片")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string BackImage
        {
            get
            {
                return _backImage;
            }
            set
            {
                _backImage = value;
            }
        }

        /// <summary>
        /// 错误信息提示文字
        /// </summary>
        [DisplayName("错误提示")]
        [Category("控件属性")]
        [Description("错误信息提示文字")]
        public string ErrorText
        {
            get
            {
                return _errorText;
            }
            set
            {
                _errorText = value;
            }
        }

        /// <summary>
        /// 错误信息提示css样式名称
        /// </summary>
        [Description("错误信息提示css样式名称")]
        [DisplayName("错误信息提示css样式名称")]
        [Category("控件属性")]
        [DefaultValue( "errortip_font" )]
        public string ErrorCss
        {
            get
            {
                return _errorCss;
            }
            set
            {
                _errorCss = value;
            }
        }

        /// <summary>
        /// 错误详细信息提示css样式名称
        /// </summary>
        [DisplayName("错误详细信息提示css样式名称")]
        [Category("控件属性")]
        [Description("错误详细信息提示css样式名称")]
        [DefaultValue("errorinfo_font")]
        public string ErrorInfoCss
        {
            get
            {
                return _errorInfoCss;
            }
            set
            {
                _errorInfoCss = value;
            }
        }

        /// <summary>
        /// HttpRequest's indexer looks the key up across query string, form, cookies and server
        /// variables, so the detail text can come from any of them.
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            _tip = this.Page.Request[ "Tip" ];
            _className = this.Page.Request[ "ClassName" ];
        }

        protected override void Render( HtmlTextWriter writer )
        {
            StringBuilder strRtn = new StringBuilder();

            // Width and Height are written through Unit's string form, so a width of 300 pixels
            // becomes width="300px" on the table.
            strRtn.Append( "<table id=\"tab_" + this.ClientID + "\" width=\"" + this.Width + "\" height=\"" + this.Height + "\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" >" );
            strRtn.Append( "<tr>" );
            // With the icon the row has two cells; without it, a single cell spans both columns so
            // the row keeps the width of the two-column detail row below.
            if( this.IsShowImageError )
            {
                strRtn.Append( "<td>" );
                strRtn.Append( "<img src=\"" + PublicFunction.FilterImageUrl( this.ImageError ) + "\" alt=\"\" />" );
                strRtn.Append( "</td>" );
                strRtn.Append( "<td class=\"" + this.ErrorCss + "\">" );
                strRtn.Append( this.ErrorText ?? "" );
                strRtn.Append( "</td>" );
            }
            else
            {
                strRtn.Append( "<td colspan=\"2\" class=\"" + this.ErrorCss + "\">" );
                strRtn.Append( this.ErrorText ?? "" );
                strRtn.Append( "</td>" );
            }
            strRtn.Append( "</tr>" );
            strRtn.Append( "<tr>" );
            strRtn.Append( "<td colspan=\"2\" class=\"" + this.ErrorInfoCss + "\">" );
            // Tip and ClassName go into the same cell back to back with no separator, so Tip "Save
            // failed" and ClassName "Orders" render as "Save failedOrders".
            if( _tip != "" )
            {
                // The value is URL-decoded and then HTML-encoded, so markup arrives as visible
                // text: "%3Cb%3E" decodes to "<b>" and is written as "&lt;b&gt;".
                strRtn.Append( HttpUtility.HtmlEncode( HttpUtility.UrlDecode( _tip ) ) );
            }
            if( _className != "" )
            {
                strRtn.Append( HttpUtility.HtmlEncode( HttpUtility.UrlDecode( _className ) ) );
            }
            strRtn.Append( "</td>" );
            strRtn.Append( "</tr>" );
            strRtn.Append( "<tr>" );
            // The button row uses one cell without colspan, unlike the two rows above it.
            strRtn.Append( "<td align=\"center\">" );
            // Each button is an image whose onclick calls a browser function directly (print,
            // close window, history back one step), so none of them posts back to the server.
            strRtn.Append( "<img alt=\"\" src=\"" + PublicFunction.FilterImageUrl( this.PrintImage ) + "\" style=\"cursor:pointer;\" onclick=\"javascript:window.print();\" />" );
            strRtn.Append( "&nbsp;&nbsp;" );
            strRtn.Append( "<img alt=\"\" src=\"" + PublicFunction.FilterImageUrl( this.CloseImage ) + "\" style=\"cursor:pointer;\" onclick=\"javascript:window.close();\" />" );
            strRtn.Append( "&nbsp;&nbsp;" );
            strRtn.Append( "<img alt=\"\" src=\"" + PublicFunction.FilterImageUrl( this.BackImage ) + "\" style=\"cursor:pointer;\" onclick=\"javascript:history.go(-1);\" />" );
            strRtn.Append( "</td>" );
            strRtn.Append( "</tr>" );
            strRtn.Append( "</table>" );

            // The whole table is built in memory and written in one call; no base rendering runs,
            // so no wrapper tag or style attributes from CompositeControl are emitted.
            writer.Write( strRtn.ToString() );
        }
    }
}
