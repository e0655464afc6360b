/*
 * Renders a one-row HTML table with up to three cells: a link that sets the browser home page to
 * HomePage, a link that adds HomePage to the favorites, and a cell whose text a client script
 * replaces every second with the current local date and time. A cell is emitted only when its
 * label text is non-empty. All cells share Height and FontCss, and each cell's width is a
 * percentage of the table width. Render builds the whole markup in a StringBuilder and writes it
 * in one call rather than through child controls.
 */
using System.Text;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 设为首页、加入收藏
    /// </summary>
    [DefaultProperty("HomePage"),
    ToolboxData("<{0}:CyteNex_HomePageOrFavorites runat=server></{0}:CyteNex_HomePageOrFavorites>")]
    public class CyteNex_HomePageOrFavorites : CompositeControl
    {
        public CyteNex_HomePageOrFavorites()
        {
        }

        #region 属性
        #region 指定当前控件

        [Category("控件属性"), DisplayName("控件ID"), Description("控件ID")]
        public override string ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }
        #endregion
        #region 宽度

        [Category("控件属性"), DisplayName("控件宽度"), Description("控件宽度")]
        public override Unit Width
        {
            get
            {
                // An unset or zero Width falls back to 300 pixels, so the table always gets a
                // width attribute; for example, an unset Width renders width="300px".
                if (base.Width == Unit.Empty || base.Width == (Unit)0)
                {
                    return (Unit)300;
                }
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion
        #region 高度

        [Category("控件属性"), DisplayName("控件高度"), Description("控件行高度")]
        public override Unit Height
        {
            get
            {
                // Height uses the same fallback with 30 pixels, and the result is written into
                // every cell's height attribute.
                if (base.Height == Unit.Empty || base.Height == (Unit)0)
                {
                    return (Unit)30;
                }
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        #endregion

        #region 设为首页单元格宽度
        /// <summary>
        /// Render writes this value with a trailing "%", so it is a share of the table width. The
        /// defaults 30 + 30 + 40 add up to 100, but the three values are not checked against each
        /// other.
        /// </summary>
        private int _tdHomeWidth = 30;

        [Category("控件属性")]
        [Description("设为首页单元格宽度百分比")]
        [DisplayName("设为首页单元格宽度百分比")]
        public int TdHomeWidth
        {
            get { return _tdHomeWidth; }
            set { _tdHomeWidth = value; }
        }
        #endregion
        #region 加入收藏单元格宽度
        private int _tdFavoriteWidth = 30;

        [Category("控件属性")]
        [Description("加入收藏单元格宽度百分比")]
        [DisplayName("加入收藏单元格宽度百分比")]
        public int TdFavoriteWidth
        {
            get { return _tdFavoriteWidth; }
            set { _tdFavoriteWidth = value; }
        }
        #endregion
        #region 当前日期单元格宽度
        private int _tdDateWidth = 40;

        [Category("控件属性")]
        [Description("当前日期单元格宽度百分比")]
        [DisplayName("当前日期单元格宽度百分比")]
        public int TdDateWidth
        {
            get { return _tdDateWidth; }
            set { _tdDateWidth = value; }
        }
        #endregion

        #region 控件背景图片
        private string _ctrlBackImage = "about:blank";

        [Category("控件属性")]
        [Description("控件行背景图片")]
        [Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayName("控件行背景图片")]
        public string CtrlBackImage
        {
            get { return _ctrlBackImage; }
            set { _ctrlBackImage = value; }
        }
        #endregion

        #region 设为首页
        private string _lblHome = "设为首页";

        [Category("控件属性")]
        [Description("设为首页文字")]
        [DisplayName("设为首页")]
        public string LblHome
        {
            get { return _lblHome; }
            set { _lblHome = value; }
        }
        #endregion

        #region 加入收藏
        private string _lblFavorite = "加入收藏";

        [Category("控件属性")]
        [Description("加入收藏文字")]
        [DisplayName("加入收藏")]
        public string LblFavorite
        {
            get { return _lblFavorite; }
            set { _lblFavorite = value; }
        }
        #endregion

        #region 当前时间
        private string _lblDate = "当前时间：";

        [Category("控件属性")]
        [Description("当前时间文字")]
        [DisplayName("当前时间")]
        public string LblDate
        {
            get { return _lblDate; }
            set { _lblDate = value; }
        }
        #endregion
        #region 文字文字样式名
        /// <summary>
        /// FontCss is written into the class attribute of every cell; when it is null, the
        /// attribute is rendered as class="".
        /// </summary>
        private string _fontCss;

        [Category("控件属性")]
        [Description("文字Css样式名")]
        [DisplayName("文字Css样式名")]
        public string FontCss
        {
            get { return _fontCss; }
            set { _fontCss = value; }
        }

        /// <summary>
        /// HomePage is placed as given inside single-quoted JavaScript string arguments in both
        /// links.
        /// </summary>
        private string _homePage;

        [Category("控件属性")]
        [Description("主页链接地址")]
        [DisplayName("主页链接地址")]

        public string HomePage
        {
            get { return _homePage; }
            set { _homePage = value; }
        }
       
        #endregion

        /// <summary>
        /// LblYear, LblMonth and LblDay replace the first year, month and day characters in the
        /// browser's toLocaleString output. They have an effect only when the browser formats dates
        /// with those characters.
        /// </summary>
        private string _lblYear = "年";

        [Category("控件属性")]
        [Description("年")]
        [DisplayName("年")]
        public string LblYear
        {
            get { return _lblYear; }
            set { _lblYear = value; }
        }

        private string _lblMoneth = "月";

        [Category("控件属性")]
        [Description("月")]
        [DisplayName("月")]
        public string LblMonth
        {
            get { return _lblMoneth; }
            set { _lblMoneth = value; }
        }

        private string _lblDay = "日";

        [Category("控件属性")]
        [Description("日")]
        [DisplayName("日")]
        public string LblDay
        {
            get { return _lblDay; }
            set { _lblDay = value; }
        }

        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"" + Width.ToString()+"\">");
            builder.AppendLine("<tr>");
            // A null or empty label omits its cell entirely, and the remaining cells keep their
            // own percentages; for example, without the home cell the row uses 30% + 40% = 70% of
            // the width.
            if (!string.IsNullOrEmpty(LblHome))
            {
                // The onclick attaches the homepage behavior to the anchor before calling
                // setHomePage, and the javascript:void(null) href keeps the click from navigating.
                builder.AppendLine("<td height=\"" + Height.ToString() + "\" width=\"" + TdHomeWidth.ToString() + "%\" class=\"" + FontCss + "\"><a href=\"javascript:void(null)\" onclick=\"this.style.behavior='url(#default#homepage)';this.setHomePage('" + HomePage + "');\">" + LblHome + "</a></td>");
    
            }
            if (!string.IsNullOrEmpty(LblFavorite))
            {
                // The favorites link passes HomePage as the URL and an empty string as the title.
                builder.AppendLine("<td height=\"" + Height.ToString() + "\" width=\"" + TdFavoriteWidth.ToString() + "%\" class=\"" + FontCss + "\"><a href=\"javascript:window.external.Addfavorite('" + HomePage + "','')\">"+LblFavorite+"</a></td>");
            }
            if (!string.IsNullOrEmpty(LblDate))
            {
                // The cell id "td_" + ClientID is what the timer script uses to address the cell.
                // setInterval rewrites the cell's innerHTML every 1000 ms, so the cell stays empty
                // until the first tick, about one second after load.
                builder.AppendLine("<td height=\"" + Height.ToString() + "\" width=\"" + TdDateWidth.ToString() + "%\" class=\"" + FontCss + "\" id=\"td_" + this.ClientID + "\"><script>setInterval('td_" + this.ClientID + ".innerHTML=new Date().toLocaleString().replace(\"年\",\"" + LblYear + "\").replace(\"月\",\"" + LblMonth + "\").replace(\"日\",\"" + LblDay + "\");',1000); </script></td>");
            }
            builder.AppendLine("</tr></table>");
            // The markup is written in one call, and base rendering is not invoked.
            writer.Write(builder.ToString());
        }
    
    }
}
