/*
 * Renders a floating online-service list of QQ numbers as one HTML string. GetData copies the
 * entries parsed from the control's inner markup into QQDropItemList into a DataTable with QQ and
 * Alias columns. Render reads that table twice: first to build the colon-separated number list for
 * an external presence script, then to write one row per number whose inline script picks the
 * online or offline link from online[i]. The rows sit in an absolutely positioned table named tab_
 * plus ClientID, with an optional close row above or below and a last cell holding the
 * GetFlashScroolJs output for that table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// QQ在线客服控件
    /// </summary>
    [DefaultProperty("width"),
    ToolboxData("<{0}:CyteNex_QQ runat=server></{0}:CyteNex_QQ>"),
    ParseChildren(true, "QQDropItemList")]
    public class CyteNex_QQ : CompositeControl
    {
        public CyteNex_QQ()
        {
        }

        /// <summary>
        /// 关闭按钮横向位置
        /// </summary>
        public enum CloseButtonHorizontalAlign
        {
            /// <summary>
            /// Render writes the member name itself, not its number, into the close cell's align
            /// attribute, so the names as declared reach the page.
            /// </summary>
            居左 = 0,
            居中 = 1,
            居右 = 2
        }

        /// <summary>
        /// 关闭按钮纵向位置
        /// </summary>
        public enum CloseButtonVerticalAlign
        {
            /// <summary>
            /// Chooses whether the close row is emitted before (居上) or after (居下) the number rows;
            /// only one of the two is written.
            /// </summary>
            居上 = 0,
            居下 = 1
        }

        /// <summary>
        /// 控件ID
        /// </summary>
        [Category("数据属性"), Description("控件ID"), DisplayName("控件ID")]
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
        /// Passed to GetFlashScroolJs as its scroll height and used nowhere else in this control.
        /// </summary>
        int _topScollHeight = 100;
        /// <summary>
        /// 控件滚动高度
        /// </summary>
        [Category("数据属性"), Description("控件滚动高度"), DisplayName("控件滚动高度"), DefaultValue("100")]
        public int TopScollHeight
        {
            get
            {
                return this._topScollHeight;
            }
            set
            {
                this._topScollHeight = value;
            }
        }

        int _topHeight = 100;
        /// <summary>
        /// 控件顶部高度
        /// </summary>
        [Category("数据属性"), Description("控件顶部高度"), DisplayName("控件顶部高度"), DefaultValue("100")]
        public int TopHeight
        {
            get
            {
                return this._topHeight;
            }
            set
            {
                this._topHeight = value;
            }
        }

        int _paddingLeftOrRight = 0;
        /// <summary>
        /// 控件左/右间距
        /// </summary>
        [Category("数据属性"), Description("控件居左就是设置左间距，居右设置右间距"), DisplayName("控件左/右间距"), DefaultValue(0)]
        public int PaddingLeftOrRight
        {
            get
            {
                return this._paddingLeftOrRight;
            }
            set
            {
                this._paddingLeftOrRight = value;
            }
        }

        /// <summary>
        /// Written into the close cell's height attribute, in whichever position the row is placed.
        /// </summary>
        int _closeButtonHeight = 30;
        /// <summary>
        /// 关闭按钮行高
        /// </summary>
        [Category("数据属性"), Description("关闭按钮行高"), DisplayName("关闭按钮行高"), DefaultValue(30)]
        public int CloseButtonHeight
        {
            get
            {
                return this._closeButtonHeight;
            }
            set
            {
                this._closeButtonHeight = value;
            }
        }

        Enums.ShowPosition _direction = Enums.ShowPosition.居右;
        /// <summary>
        /// QQ横向显示位置
        /// </summary>
        [Category("下拉框选择属性"), Description("QQ横向显示位置"), DisplayName("QQ横向显示位置")]
        public Enums.ShowPosition QQDirection
        {
            get
            {
                return this._direction;
            }
            set
            {
                this._direction = value;
            }
        }

        /// <summary>
        /// When false, the row script writes nothing for a number reported offline.
        /// </summary>
        bool _isOffLineShow = true;
        /// <summary>
        /// 是否显示离线QQ
        /// </summary>
        [Category("下拉框选择属性"), Description("是否显示离线QQ"), DisplayName("是否显示离线QQ")]
        public bool IsOffLineShow
        {
            get { return this._isOffLineShow; }
            set { this._isOffLineShow = value; }
        }

        /// <summary>
        /// On by default; when false, neither close row is written.
        /// </summary>
        bool _isShowCloseButton = true;
        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        [Category("下拉框选择属性"), Description("是否显示关闭按钮"), DisplayName("是否显示关闭按钮")]
        public bool IsShowCloseButton
        {
            get { return this._isShowCloseButton; }
            set { this._isShowCloseButton = value; }
        }

        CloseButtonHorizontalAlign _closeButtonHorizontalAlign = CloseButtonHorizontalAlign.居中;
        /// <summary>
        /// 关闭按钮横向显示位置
        /// </summary>
        [Category("下拉框选择属性"), Description("关闭按钮横向显示位置"), DisplayName("关闭按钮横向显示位置")]
        public CloseButtonHorizontalAlign CloseButtonHorizontal
        {
            get
            {
                return this._closeButtonHorizontalAlign;
            }
            set
            {
                this._closeButtonHorizontalAlign = value;
            }
        }

        /// <summary>
        /// Default 居上, so the close row sits above the list unless this is changed.
        /// </summary>
        CloseButtonVerticalAlign _closeButtonVerticalAlign = CloseButtonVerticalAlign.居上;
        /// <summary>
        /// 关闭按钮纵向显示位置
        /// </summary>
        [Category("下拉框选择属性"), Description("关闭按钮纵向显示位置"), DisplayName("关闭按钮纵向显示位置")]
        public CloseButtonVerticalAlign CloseButtomVertical
        {
            get
            {
                return this._closeButtonVerticalAlign;
            }
            set
            {
                this._closeButtonVerticalAlign = value;
            }
        }

        /// <summary>
        /// An empty value means no icon precedes the online link; otherwise an img tag carrying
        /// QQImageCss is built.
        /// </summary>
        String _onLineImage = "";
        /// <summary>
        /// QQ在线图标
        /// </summary>
        [Category("图片属性"), Description("QQ在线图标"), DisplayName("QQ在线图标"), DefaultValue(""), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string OnlineImage
        {
            get
            {
                return this._onLineImage;
            }
            set
            {
                this._onLineImage = value;
            }
        }

        /// <summary>
        /// Follows the same rule as OnlineImage but is used in the offline branch, which writes
        /// only when IsOffLineShow is true.
        /// </summary>
        String _offLineImage = "";
        /// <summary>
        /// QQ离线图标
        /// </summary>
        [Category("图片属性"), Description("QQ离线图标"), DisplayName("QQ离线图标"), DefaultValue(""), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string OfflineImage
        {
            get
            {
                return this._offLineImage;
            }
            set
            {
                this._offLineImage = value;
            }
        }

        /// <summary>
        /// Placed without filtering inside the close cell's background-image url(...).
        /// </summary>
        String _closeButtonBackGroundImage = "";
        /// <summary>
        /// 关闭按钮行背景
        /// </summary>
        [Category("图片属性"), Description("关闭按钮行背景颜色"), DisplayName("关闭按钮行背景颜色"), DefaultValue(""), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string CloseButtonImageBackGround
        {
            get
            {
                return this._closeButtonBackGroundImage;
            }
            set
            {
                this._closeButtonBackGroundImage = value;
            }
        }

        /// <summary>
        /// Passed through FilterImageUrl before being used as the close img src.
        /// </summary>
        String _closeButtonImage = "";
        /// <summary>
        /// 关闭按钮图片
        /// </summary>
        [Category("图片属性"), Description("关闭按钮图片"), DisplayName("关闭按钮图片"), DefaultValue(""), Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string CloseButtonImage
        {
            get
            {
                return this._closeButtonImage;
            }
            set
            {
                this._closeButtonImage = value;
            }
        }

        /// <summary>
        /// 控件宽度
        /// </summary>
        [Category("文本标签属性"), Description("控件宽度"), DisplayName("控件宽度"), DefaultValue(50)]
        public override Unit Width
        {
            // Written as Unit text into the outer table's width attribute; an unset Width gives an
            // empty value.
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
        [Category("文本标签属性"), Description("控件高度"), DisplayName("控件高度"), DefaultValue(100)]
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
        /// Created on first read and never replaced, since the property has no setter, so the page
        /// parser and the DropItemEditor add items to this same instance.
        /// </summary>
        ArrayList _qqDropItemList;
        /// <summary>
        /// QQ项集合
        /// </summary>
        [Category("文本标签属性"), Description("QQ项集合"), DefaultValue(""),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        MergableProperty(false),
        PersistenceMode(PersistenceMode.InnerDefaultProperty),
        Editor(typeof(DropItemEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual ArrayList QQDropItemList
        {
            get
            {
                if (this._qqDropItemList == null)
                {
                    this._qqDropItemList = new ArrayList();
                }

                return this._qqDropItemList;
            }
        }

        /// <summary>
        /// Used only as the title attribute of the offline link; the online link has no title.
        /// </summary>
        String _qqOffTitle = "";
        /// <summary>
        /// QQ离线提示
        /// </summary>
        [Category("文本标签属性"), Description("QQ离线提示"), DisplayName("QQ离线提示"), DefaultValue("")]
        public string QQOffTitle
        {
            get
            {
                return this._qqOffTitle;
            }
            set
            {
                this._qqOffTitle = value;
            }
        }

        /// <summary>
        /// The same class name is applied to both the online and the offline icon.
        /// </summary>
        String _qqImageCss = "";
        /// <summary>
        /// QQ图片样式名称
        /// </summary>
        [Category("文本标签属性"), Description("QQ图片样式名称"), DisplayName("QQ图片样式名称"), DefaultValue("")]
        public string QQImageCss
        {
            get
            {
                return this._qqImageCss;
            }
            set
            {
                this._qqImageCss = value;
            }
        }

        /// <summary>
        /// Left empty because all output is produced as text in Render, so there are no child
        /// controls to build.
        /// </summary>
        protected override void CreateChildControls()
        {
        }

        protected override void Render(HtmlTextWriter output)
        {
            StringBuilder sb = new StringBuilder();
            // Declares the global online array before the external script and every row script
            // that reads online[i]; the output order provides that sequence.
            sb.Append("<script type='text/javascript'> var  online = new Array();</script>");
            sb.Append("<table style=\"position:absolute\" id=\"tab_" + this.ClientID + "\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"" + this.Width + "\" height=\"" + this.Height + "\" style=\"position:absolute\">");

            // The top close row is written only when close buttons are shown and 居上 is chosen; the
            // 居下 row is written after the list instead.
            if (this.IsShowCloseButton && this.CloseButtomVertical == CloseButtonVerticalAlign.居上)
            {
                sb.Append("<tr id=\"trUpClose\">");
                sb.Append("<td align=\"" + this._closeButtonHorizontalAlign + "\" height=\"" + this.CloseButtonHeight + "\" style=\"background-image:url(" + this.CloseButtonImageBackGround + ");\">");
                // Clicking sets display to none on tab_ plus ClientID, the outer table's id, which
                // is referred to as a bare script name.
                sb.Append("<img id=\"imgUpClose\" src=\"" + PublicFunction.FilterImageUrl(this._closeButtonImage) + "\" alt=\"\" border=\"0\" onclick=\"tab_" + this.ClientID + ".style.display='none'\"/>");
                sb.Append("</td>");
                sb.Append("</tr>");
            }

            sb.Append("<tr>");
            sb.Append("<td>");

            // GetData always returns a table, with no columns when the list is empty, so both
            // loops below then run zero times.
            DataTable dt = GetData();
            StringBuilder numbers = new StringBuilder();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Each number is followed by a colon: numbers 10001 and 10002 produce
                    // "10001:10002:".
                    numbers.Append(row["QQ"].ToString() + ":");
                }
            }

            // The joined list follows Type=1& in the query of the external presence script; with
            // no items, the list is empty.
            sb.Append("<script type='text/javascript' src=\"http://webpresence.qq.com/getonline?Type=1&" + numbers.ToString() + "\"></script>");

            // Walks dt.Rows in the same order as the loop above, so online[i] refers to the i-th
            // number sent.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];

                {
                    string qq = row["QQ"].ToString();
                    // An empty Alias falls back to the number as the displayed name: Alias "" with
                    // QQ 10001 shows 10001.
                    string name = row["Alias"].ToString() == "" ? qq : row["Alias"].ToString();
                    // Icon tags are built only for non-empty image URLs, so an unset icon leaves
                    // just the link.
                    string offlineImage = this.OfflineImage == "" ? "" : "<img src='" + this.OfflineImage + "' border='0' class='" + this.QQImageCss + "' align='middle'/>";
                    string onlineImage = this.OnlineImage == "" ? "" : "<img src='" + this.OnlineImage + "' border='0' class='" + this.QQImageCss + "' align='middle'/>";

                    sb.Append("<table id=\"tableQQ\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">");
                    sb.Append("<tr>");
                    sb.Append("<td id=\"tdQQ\">");
                    // online[i] equal to 0 selects the offline branch; any other value, including
                    // an entry left undefined, selects the online branch. With IsOffLineShow
                    // false, the offline branch writes an empty string.
                    sb.Append("<script type='text/javascript'>if(online[" + i + "]==0) {\ndocument.write(\"" + (this.IsOffLineShow ? offlineImage +
                        "<a target='blank' href=http://wpa.qq.com/msgrd?V=1&Uin=" + qq + "&Site=在线咨询&Menu=no title=" + this.QQOffTitle + ">&nbsp;" + name +
                        "</a>" : "") + "\");}else {document.write(\"" + onlineImage +
                        "<a target='blank' href=http://wpa.qq.com/msgrd?V=1&Uin=" + qq + "&Site=在线咨询&Menu=no >&nbsp;" + name +
                        "</a>\");}</script>");
                    sb.Append("</td>");
                    sb.Append("</tr>");
                    sb.Append("</table>");
                }
            }

            sb.Append("</td>");
            sb.Append("</tr>");

            // Bottom close row, mirroring the top one, written after the number rows when 居下 is
            // chosen.
            if (this.IsShowCloseButton && this.CloseButtomVertical == CloseButtonVerticalAlign.居下)
            {
                sb.Append("<tr id=\"trDownClose\">");
                sb.Append("<td align=\"" + this._closeButtonHorizontalAlign + "\" height=\"" + this.CloseButtonHeight + "\" style=\"background-image:url(" + this.CloseButtonImageBackGround + ");\">");
                sb.Append("<img id=\"imgDownClose\" src=\"" + PublicFunction.FilterImageUrl(this._closeButtonImage) + "\" alt=\"\" border=\"0\" onclick=\"tab_" + this.ClientID + ".style.display='none'\" />");
                sb.Append("</td>");
                sb.Append("</tr>");
            }

            sb.Append("<tr id=\"trScript\">");
            sb.Append("<td id=\"tdScript\">");
            // Given the outer table's id tab_ plus ClientID, together with TopHeight,
            // TopScollHeight, QQDirection and PaddingLeftOrRight.
            sb.Append(PublicFunction.GetFlashScroolJs("tab_" + this.ClientID, this.TopHeight, this.TopScollHeight, this.QQDirection, this.PaddingLeftOrRight));
            sb.Append("</td>");
            sb.Append("</tr>");
            sb.Append("</table>");

            output.Write(sb.ToString());
        }

        /// <summary>
        /// Copies QQDropItemList into a DataTable with string columns QQ and Alias, one row per
        /// item in list order. Columns are added only when the list has items, so an empty list
        /// yields an empty table rather than null. Each entry is cast to QQDropItem, so any other
        /// object in the list throws InvalidCastException here.
        /// </summary>
        protected DataTable GetData()
        {
            DataTable dt = new DataTable();

            if (this.QQDropItemList != null && this.QQDropItemList.Count > 0)
            {
                dt.Columns.Add("QQ", typeof(string));
                dt.Columns.Add("Alias", typeof(string));

                for (int i = 0; i < this.QQDropItemList.Count; i++)
                {
                    DataRow row = dt.NewRow();
                    row["Alias"] = ((QQDropItem)this.QQDropItemList[i]).Alias;
                    row["QQ"] = ((QQDropItem)this.QQDropItemList[i]).Number;
                    dt.Rows.Add(row);
                }
            }

            return dt;
        }
    }
}
