/*
 * Renders a horizontal navigation bar from the NavigateItem entries declared as inner content of
 * the control, which ParseChildren collects into NavigateItemList. GetData copies each item's
 * NavName and NavUrl into a two-column DataTable. Render first emits a script defining link(url),
 * which navigates the top-level window. It then emits an outer table with one cell per row of that
 * DataTable, each cell wrapping a nested table that holds a single anchor. IsFrame selects between
 * a plain href honoring IsTarget and an onclick that routes through link().
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;


namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// CyteNex_PageNavigate 的摘要说明。
    /// </summary>
    [DefaultValue("ID"),
    ParseChildren(true, "NavigateItemList"),
    ToolboxData("<{0}:CyteNex_PageNavigate runat=server></{0}:CyteNex_PageNavigate>")]
    public class CyteNex_PageNavigate : CompositeControl
    {
        #region 构造函数
        public CyteNex_PageNavigate()
        {
            
        }
        #endregion
        #region 栏目名称集合

        [Category("控件属性"), DisplayName("控件ID"), Description("控件ID")]
        public override string ID
        {
            set
            {
                base.ID = value;
            }
            get
            {
                return base.ID;
            }
        }

        [Category("控件属性"), DisplayName("控件宽度"), Description("控件宽度")]
        public override Unit Width
        {
            get
            {
                // An unset or zero Width falls back to 880 pixels, rendered as width="880px".
                if (base.Width == Unit.Empty || base.Width == (Unit)0)
                {
                    return (Unit)880;
                }
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        [Category("控件属性"), DisplayName("控件高度"), Description("控件高度")]
        public override Unit Height
        {
            get
            {
                // Height has no fallback; when it is unset, Unit.Empty renders as an empty string,
                // giving height="".
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        [Category("控件属性")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        [Editor(typeof(NavigateItemEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("栏目名称集合"), DisplayName("栏目名称集合")]
        public virtual ArrayList NavigateItemList
        {
            // The list is created on first access, so the page parser and the designer editor can
            // add items without a null check; this getter never returns null.
            get
            {
                if (_navigateItemList == null)
                {
                    _navigateItemList = new ArrayList();
                }
                return _navigateItemList;
            }
        }

        private ArrayList _navigateItemList;

        #endregion

        #region 栏目名称间距

        /// <summary>
        /// NavPaddingLeft is rendered in pixels on each item cell; for example, 20 gives
        /// padding-left:20px.
        /// </summary>
        private int _navPaddingLeft = 20;

        [Category("控件属性")]
        [Description("栏目名称间距")]
        [DisplayName("栏目名称间距")]
        public int NavPaddingLeft
        {
            get { return _navPaddingLeft; }
            set { _navPaddingLeft = value; }
        }

        #endregion

        #region 行高

        /// <summary>
        /// NavHeight is rendered with a "px" suffix on each item cell, for example height="30px".
        /// </summary>
        private int _navHeight = 30;

        [Category("控件属性")]
        [Description("行高")]
        [DisplayName("行高")]
        public int NavHeight
        {
            get { return _navHeight; }
            set { _navHeight = value; }
        }
        #endregion

        #region 栏目文字css样式

        private string _navCss = "lanmu_font";


        [Category("控件属性")]
        [Description("栏目文字css样式名称")]
        [DisplayName("栏目文字css样式名称")]
        public string NavCss
        {
            get { return _navCss; }
            set { _navCss = value; }
        }
        #endregion

        #region 栏目背景图片

        /// <summary>
        /// With the empty default, the table style becomes background-image:url();.
        /// </summary>
        private string _navBackGroundImage = "";


        [Category("控件属性")]
        [DefaultValue("")]
        [Description("导航栏背景图片")]
        [DisplayName("导航栏背景图片")]
        [Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string NavBackGroundImage
        {
            get { return _navBackGroundImage; }
            set { _navBackGroundImage = value; }
        }
        #endregion

        #region 栏目单元格宽度

        private int _spliteWidth = 60;

        [Category("控件属性")]
        [Description("分隔符单元格宽度")]
        [DisplayName("分隔符单元格宽度")]
        public int SpliteWidth
        {
            get { return _spliteWidth; }
            set { _spliteWidth = value; }
        }

        #endregion

        #region 打开页面

        /// <summary>
        /// The member names are written verbatim into the anchors' target attribute, which is why
        /// they carry the leading underscore.
        /// </summary>
        public enum IsTargetE
        {
            _blank,
            _self
        }
        /// <summary>
        /// Left uninitialized, the field holds the first member, so links default to
        /// target="_blank".
        /// </summary>
        private IsTargetE _isTarget;


        [Category("控件属性")]
        [Description("是否打开新导航页面")]
        [DisplayName("是否打开新导航页面")]
        public IsTargetE IsTarget
        {
            get { return _isTarget; }
            set { _isTarget = value; }
        }

        #endregion

        #region 是否框架页面

        private bool _isFrame = false;

        [Category("控件属性")]
        [Description("是否框架页面")]
        [DisplayName("是否框架页面")]
        public bool IsFrame
        {
            get { return _isFrame; }
            set { _isFrame = value; }
        }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("<script type=\"text/javascript\">");
            builder.Append("function link(url)");
            builder.Append("{");
            builder.Append("window.top.location.href=url;");
            builder.Append("}");
            builder.Append("</script>");
            // The outer table's id is "tab_" + ClientID, which keeps it distinct when several of
            // these controls share a page.
            builder.Append("<table id=\"tab_" + this.ClientID +"\"+ border=\"0\" width=\"" + this.Width + "\" height=\"" + this.Height + "\" style=\"background-image:url(" + this.NavBackGroundImage + ");\" cellpadding=\"0\" cellspacing=\"0\">");

            builder.Append("<tr>");
            // GetData returns a table with no rows when the list is empty. In that case the loop
            // is skipped and an empty <tr> is rendered.
            DataTable dtNav = GetData();
            if (dtNav!=null&&dtNav.Rows.Count>0)
            {
                for (int i = 0; i < dtNav.Rows.Count; i++)
                {
                    builder.Append("<td>");

                    builder.Append("<table width=\"100%\">");

                    builder.Append("<tr>");
                    builder.Append("<td style=\"padding-left:" + NavPaddingLeft + "px;\" class=\"" + NavCss + "\" height=\"" + this.NavHeight + "px\">");
                    if (!IsFrame)
                    {
                        // In this branch both the URL and the name pass through
                        // PublicFunction.FilterImageUrl before being written.
                        builder.Append("<a href=\"" + PublicFunction.FilterImageUrl(dtNav.Rows[i]["Url"].ToString()) + "\" target=\"" + _isTarget + "\" style=\"cursor: hand\">");
                        builder.Append(PublicFunction.FilterImageUrl(dtNav.Rows[i]["Name"].ToString()) + "</a>");
                    }
                    else
                    {
                        // The empty href plus "return false" cancels the anchor's own navigation.
                        // link() then sets window.top.location.href, so the page leaves any
                        // frameset regardless of target. Unlike the branch above, the name is
                        // written as stored.
                        builder.Append("<a href=\"\" onclick=\"link('" + PublicFunction.FilterImageUrl(dtNav.Rows[i]["Url"].ToString()) + "');return false;\" target=\"" + _isTarget + "\" style=\"cursor: hand\">");
                        builder.Append(dtNav.Rows[i]["Name"].ToString() + "</a>");
                    }

                    builder.Append("</td>");
                    builder.Append("</tr>");
                    builder.Append("</table>");

                    builder.Append("</td>");
                }
            }
           
            builder.Append("</tr>");
            builder.Append("</table>");

            writer.Write(builder.ToString());
        }

        /// <summary>
        /// Each list entry is cast to NavigateItem, so an entry of any other type throws
        /// InvalidCastException here. The Name and Url columns are added only when the list has
        /// entries.
        /// </summary>
        private DataTable GetData()
        {
            DataTable dtbl = new DataTable();
            if (this.NavigateItemList != null && this.NavigateItemList.Count > 0)
            {
                dtbl.Columns.Add("Name", typeof(string));
                dtbl.Columns.Add("Url",typeof(string));
               
                for (int i = 0; i < this.NavigateItemList.Count;i++)
                {
                    DataRow row = dtbl.NewRow();
                    row["Name"] = ((NavigateItem)this.NavigateItemList[i]).NavName;
                    row["Url"] = ((NavigateItem)this.NavigateItemList[i]).NavUrl;
                    dtbl.Rows.Add(row);
                }
            }
            // The result is never null, which the null check in Render does not depend on.
            return dtbl;
        }
    }
}
