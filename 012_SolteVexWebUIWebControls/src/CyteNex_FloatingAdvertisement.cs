/*
 * Renders a floating advertisement: an absolutely positioned div, first placed at left 8px and top
 * 1px, holding one image inside an anchor, followed by the script PublicFunction.GetFloatingJS
 * returns for that div id and ScollSpeed. The properties only store values, and Render reads them
 * when the page is rendered. IsShowUrl decides whether the anchor carries the PicUrl link and the
 * Target window name.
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
    /// 浮动广告控件 の 摘要说明。
    /// 控件高度与宽度不建议设置过高或者过低，建议这两个参数直接设置为0
    /// </summary> 
    [ToolboxData("<{0}:CyteNex_FloatingAdvertisement runat=server></{0}:CyteNex_FloatingAdvertisement>"),
    DefaultValue("PicUrl")]
    public class CyteNex_FloatingAdvertisement : CompositeControl
    {
        public CyteNex_FloatingAdvertisement()
        {
        }

        /// <summary>
        /// Backs AdWidth, not Width; the default of 80 becomes the img width attribute.
        /// </summary>
        int _adWidth = 80;
        /// <summary>
        /// 控件宽度
        /// </summary>
        [Category("控件属性"), Description("控件宽度"), DisplayName("控件宽度")]
        public override Unit Width
        {
            // Written as Unit text into the div's width attribute; an unset Width yields an empty
            // attribute value.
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
        [Category("自定义属性"), Description("控件高度"), DisplayName("控件高度")]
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
        /// 广告图片宽度
        /// </summary>
        [Category("自定义属性"), Description("广告图片宽度"), DisplayName("广告图片宽度")]
        public int AdWidth
        {
            get
            {
                return this._adWidth;
            }
            set
            {
                this._adWidth = value;
            }
        }

        int _adHeight = 80;
        /// <summary>
        /// 广告图片高度
        /// </summary>
        [Category("自定义属性"), Description("广告图片高度"), DisplayName("广告图片高度")]
        public int AdHeight
        {
            get
            {
                return this._adHeight;
            }
            set
            {
                this._adHeight = value;
            }
        }

        /// <summary>
        /// Written into the img src exactly as given, without the FilterImageUrl call that PicUrl
        /// gets.
        /// </summary>
        String _adPicUrl = "";
        /// <summary>
        /// 广告图片路径
        /// </summary>
        [Category("自定义属性"), Description("广告图片"), DisplayName("广告图片"), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string AdPicUrl
        {
            get
            {
                return this._adPicUrl;
            }
            set
            {
                this._adPicUrl = value;
            }
        }

        /// <summary>
        /// Passed unchanged as the second argument of GetFloatingJS; this control does no
        /// arithmetic on it.
        /// </summary>
        int _scollSpeed = 300;
        /// <summary>
        /// 滚动速度
        /// </summary>
        [Category("自定义属性"), Description("广告图片高度"), DisplayName("流动速度")]
        public int ScollSpeed
        {
            get
            {
                return this._scollSpeed;
            }
            set
            {
                this._scollSpeed = value;
            }
        }

        /// <summary>
        /// 链接打开方式
        /// </summary>
        public enum LinkType
        {
            /// <summary>
            /// Member names are written verbatim as the anchor target through ToString, so _blank
            /// renders target="_blank"; renaming a member changes the emitted value.
            /// </summary>
            _self, _blank, _parent, _top
        }

        /// <summary>
        /// Default _blank; read only when IsShowUrl is true.
        /// </summary>
        LinkType _target = LinkType._blank;
        /// <summary>
        /// 是否打开新窗口
        /// </summary>
        [Category("自定义属性"), Description("是否打开新页面"), DisplayName("是否打开新页面")]
        public LinkType Target
        {
            get { return this._target; }
            set { this._target = value; }
        }

        String _picUrl = "";
        /// <summary>
        /// 图片链接地址
        /// </summary>
        [Category("自定义属性"), Description("图片链接地址"), DisplayName("图片链接地址"), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string PicUrl
        {
            get
            {
                return this._picUrl;
            }
            set
            {
                this._picUrl = value;
            }
        }

        /// <summary>
        /// When false, the anchor is written without href or target, so clicking the image goes
        /// nowhere.
        /// </summary>
        bool _isShowUrl = true;
        /// <summary>
        /// 是否显示链接
        /// </summary>
        [Category("自定义属性"), Description("是否显示链接"), DisplayName("是否显示链接")]
        public bool IsShowUrl
        {
            get { return this._isShowUrl; }
            set { this._isShowUrl = value; }
        }

        /// <summary>
        /// Builds all the markup in one StringBuilder and writes it once; base.Render is not
        /// called, so only the values read here reach the page.
        /// </summary>
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            StringBuilder s = new StringBuilder();
            // div_ plus ClientID is the same string passed to GetFloatingJS below, which keeps
            // each script paired with its own div.
            s.Append("<div id=\"div_" + this.ClientID + "\" " +
           "width=\"" + this.Width + "\" style=\"position:absolute;left: 8px; top: 1px;\" height=\"" + this.Height + "\">");
            if (this.IsShowUrl)
            {
                // PicUrl passes through PublicFunction.FilterImageUrl, and Target.ToString()
                // supplies the enum member name.
                s.Append("<a href='" + PublicFunction.FilterImageUrl(this.PicUrl) + "' target=\"" + this.Target.ToString() + "\">");
            }
            else
            {
                s.Append("<a>");
            }

            s.Append("<img src=\"" + this.AdPicUrl + "\" width=\"" + this.AdWidth + "\" height=\"" + this.AdHeight + "\" alt=\"\" border=\"0\" id=\"img\"  onclick=\"\" style=\"cursor:pointer;\"; />" +
           "</a>");

            s.Append(
                PublicFunction.GetFloatingJS(
                    "div_" + this.ClientID
                    , this.ScollSpeed));

            writer.Write(s.ToString());
        }
    }
}
