/*
 * Renders a visit counter as a one-row HTML table with three cells: a caption on the left, a run
 * of digit images in the middle and a caption on the right. The digit images come from
 * CounterItemList, where the item at position n supplies the image for digit n, so the number can
 * only be drawn when the list holds ten items in digit order. Render builds the whole markup in a
 * StringBuilder and writes it once. The number drawn is the local sumLen, which can be left-padded
 * to ten places with the digit-0 image.
 */
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.Collections;
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// ParseChildren(true, "CounterItemList") makes the inner markup of the tag fill
    /// CounterItemList rather than become child controls.
    /// </summary>
    [DefaultValue("ID"), ToolboxData("<{0}:CyteNex_Counter1 runat=server></{0}:CyteNex_Counter1>"), ParseChildren(true, "CounterItemList")]
    public class CyteNex_Counter1 : CompositeControl
    {

        /// <summary>
        /// Created on the first read of CounterItemList, so the property never returns null.
        /// </summary>
        private ArrayList _counterItemList;
        private bool _isShowAllImage = true;
        private string _leftText = "您当前是第";
        private string _rightText = "访问者";
        private string _textCss = "count_font";
        private string _imageHeight = "30";
        /// <summary>
        /// LeftScale and MiddleScale are percentages of the table width, and the right cell gets
        /// whatever remains of 100.
        /// </summary>
        private int _leftScale = 30;
        private int _middleScale = 60;
        public CyteNex_Counter1()
        {
        }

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
        [Category("控件属性"), Description("控件宽度"), DisplayName("控件宽度")]
        public override Unit Width
        {
            set
            {
                base.Width = value;
            }
            get
            {
                return base.Width;
            }
        }
        [Category("控件属性"), Description("控件高度"), DisplayName("控件高度")]
        public override Unit Height
        {
            set
            {
                base.Height = value;
            }
            get
            {
                return base.Height;
            }
        }

        [Category("控件属性"),
        DisplayName("数字图片集合"),
        Description("数字图片集合"),
        PersistenceMode(PersistenceMode.InnerDefaultProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(CounterItemEditor), typeof(UITypeEditor))]
        public virtual ArrayList CounterItemList
        {
            get
            {
                if (this._counterItemList == null)
                {
                    this._counterItemList = new ArrayList();
                }
                return _counterItemList;
            }
        }
        [Category("控件属性")]
        [Description("您当前是第")]
        [DisplayName("您当前是第")]
        public string LeftText
        {
            get { return _leftText; }
            set { _leftText = value; }
        }
        [Category("控件属性")]
        [Description("访问者")]
        [DisplayName("访问者")]
        public string RightText
        {
            get { return _rightText; }
            set { _rightText = value; }
        }

        [Category("控件属性")]
        [DisplayName("提示文字css样式名称")]
        [Description("提示文字css样式名称")]
        public string TextCss
        {
            get { return _textCss; }
            set { _textCss = value; }
        }
        [Category("控件属性")]
        [Description("数字图片是否全部显示")]
        [DisplayName("数字图片是否全部显示")]
        public bool IsShowImageAll
        {
            get { return _isShowAllImage; }
            set { _isShowAllImage = value; }
        }

        [Category("控件属性")]
        [DisplayName("行高")]
        [Description("行高")]
        public string ImageHeight
        {
            set { _imageHeight = value; }
            get { return this._imageHeight; }
        }

        [Category("控件属性")]
        [DisplayName("左单元格百分比")]
        [Description("左单元格百分比")]
        public int LeftScale
        {
            set { _leftScale = value; }
            get { return this._leftScale; }
        }

        [Category("控件属性")]
        [DisplayName("图片单元格百分比")]
        [Description("图片单元格百分比")]
        public int MiddleScale
        {
            set { _middleScale = value; }
            get { return this._middleScale; }
        }



        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table border=\"0\" cellpadding=\"0\" width=\"" + this.Width + "\" height=\"" + this.Height + "\" cellspacing=\"0\">");
            sb.Append("<tr>");
            sb.Append("<td valign=\"middle\" width=\"" + this.LeftScale + "%\" class=\"" + this.TextCss + "\">");
            sb.Append(this.LeftText);
            sb.Append("</td>");
            sb.Append("<td valign=\"middle\" width=\"" + this.MiddleScale + "%\" height=\"" + this.ImageHeight + "\">");
            int sumLen = 20;
            int iziga;
            //全部显示数字图片
            if (IsShowImageAll)
            {
                // The padding count is ten minus the number of digits. For sumLen 20 the string
                // "20" has 2 characters, which gives 8 leading images, so the cell holds ten
                // images in all.
                iziga = (10 - sumLen.ToString().Length);
                // Padding reads only index 0, yet it runs only when the list has more than one
                // item. The digit loop below needs all ten items.
                if (this.CounterItemList.Count > 1)
                {
                    for (int i = 0; i < iziga; i++)
                    {
                        sb.Append("<img src='" + PublicFunction.FilterImageUrl((((CounterItem)CounterItemList[0]).ImageUrl))
                        + "' alt='' />");
                    }
                }
            }


            if (this.CounterItemList.Count >= 10)
            {
                for (int i = 0; i < sumLen.ToString().Length; i++)
                {
                    // Each character minus '0' gives its digit value, which is used as a list
                    // index: "20" picks item [2] and then item [0]. With fewer than ten items
                    // these indexes would run past the end of the list, which is why the Count >=
                    // 10 check comes first.
                    sb.Append("<img src='" + PublicFunction.FilterImageUrl((((CounterItem)CounterItemList[sumLen.ToString()[i] - '0']).ImageUrl))
                         + "' alt='' />");
                }
            }

            sb.Append("</td>");

            int left;
            if (!int.TryParse((this.LeftScale).ToString(), out left))
            {
                left = 30;
            }
            int middle;
            if (!int.TryParse((this.MiddleScale).ToString(), out middle))
            {
                middle = 60;
            }
            // With the defaults 30 and 60 the right cell gets 10%. If LeftScale plus MiddleScale
            // exceeds 100 the string is negative, for example 50 and 60 give "-10%".
            string widthRight = (100 - left - middle).ToString() + "%";
            sb.Append("<td valign=\"middle\" width=\"" + widthRight + "\" class=\"" + this.TextCss + "\">");
            sb.Append(this.RightText);
            sb.Append("</td>");
            sb.Append("</tr>");
            sb.Append("</table>");
            writer.Write(sb.ToString());
        }
    }
}
