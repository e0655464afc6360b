/*
 * Renders one inline script that calls a client-side Flash player function, passing a path, a
 * width, a height and a transparency flag that are set as designer properties. Render writes that
 * script only when a path is set and never calls the base rendering, so the control adds no other
 * markup and no child controls.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Flash播放器
    /// </summary>
    [ToolboxData("<{0}:CyteNex_Flash runat=server></{0}:CyteNex_Flash>")]
    [DefaultValue("FlashPicPath")]
    public class CyteNex_Flash : CompositeControl
    {

        #region 属性
        /// <summary>
        /// 说明：设置Flash宽度
        /// </summary>
        [Description("设置Flash宽度")]
        [Category("自定义属性")]
        [DisplayName("Flash宽度")]
        public int FlashWidth { get { return _FlashWidth; } set { _FlashWidth = value; } }

        /// <summary>
        /// 说明：设置Flash高度
        /// </summary>
        [DisplayName("Flash高度")]
        [Description("设置Flash高度")]
        [Category("自定义属性")]
        public int FlashHeight { get { return _FlashHeight; } set { _FlashHeight = value; } }

        /// <summary>
        /// 说明：Flash图径
        /// </summary>
        [DefaultValue("about:blank")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
        [Description("Flash图径")]
        [DisplayName("Flash图片路径")]
        [Category("自定义属性")]
        public string FlashPicPath
        {
            get
            {
                return _FlashPicPath;
            }
            set
            {
                _FlashPicPath = value;
            }
        }

        /// <summary>
        /// 说明：设置Flash图片是否透明
        /// </summary>
        [Description("设置Flash图片是否透明")]
        [Category("自定义属性")]
        [DisplayName("Flash图片是否透明")]
        public bool IsTransparent { get { return _IsTransparent; } set { _IsTransparent = value; } }
        #endregion

        #region 字段
        /// <summary>
        /// The default size is 500 by 200. Both values go into the script call as bare integers,
        /// with no unit suffix.
        /// </summary>
        private int _FlashWidth = 500;
        private int _FlashHeight = 200;
        /// <summary>
        /// The path starts empty, and Render writes nothing while it is null or empty, so a control
        /// without a path produces no output at all.
        /// </summary>
        private string _FlashPicPath = string.Empty;
        /// <summary>
        /// Transparency is on unless the page or designer turns it off.
        /// </summary>
        private bool _IsTransparent = true;

        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CyteNex_Flash()
        {
        }

        #endregion


        /// <summary>
        /// 说明：重载Render方法
        /// 日期：2009-09-15
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // When the path is empty, the method returns without writing anything. Because
            // base.Render is not called here, no wrapper tag is emitted in either case.
            if (!string.IsNullOrEmpty(FlashPicPath))
            {
                // This calls CyteNex_FlashPlay, which must already be loaded on the page.
                // The path is placed inside single quotes without escaping. Transparency is passed
                // as 1 or 0.
                writer.Write("<script type=\"text/javascript\">CyteNex_FlashPlay('" + FlashPicPath + "'," + FlashWidth + "," + FlashHeight + "," + (IsTransparent == true ? 1 : 0) + ")</script>");
            }
        }
    }
}
