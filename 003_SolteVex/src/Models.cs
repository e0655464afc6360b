/*
 * Small WinForms and HTML-editor helpers. They include an attribute that tags an element class
 * with an HTML snippet and a toolbox name, and a label that wraps its text by measuring characters
 * and paints each line itself. There is also event data for a tree node rename, and a panel
 * element that wraps an MSHTML element and carries such a toolbox attribute.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Interop = mshtml;

namespace SolteVex
{
    /// <summary>
    /// Attribute for ToolBoxHtml
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ToolBoxHtmlAttribute : Attribute
    {
        #region private fields
        private string _html;
        private string _name;
        #endregion
        /// <summary>
        /// 自定义标记
        /// </summary>
        public ToolBoxHtmlAttribute(string html, string name)
        {
            _html = html;
            _name = name;
        }

        /// <summary>
        /// 查看是否为定义的标记
        /// </summary>
        public override bool Equals(object obj)
        {
            // Two attributes are equal when both Html and Name match by ordinal string comparison.
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj is ToolBoxHtmlAttribute)
            {
                ToolBoxHtmlAttribute other = (ToolBoxHtmlAttribute)obj;
                return (other.Html.Equals(this._html) && other.Name.Equals(this._name));
            }
            return false;
        }
        /// <summary>
        /// 获取散列
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// 是否为默认的
        /// </summary>
        public override bool IsDefaultAttribute()
        {
            // True when this attribute equals Default, meaning both fields hold empty strings.
            return Equals(Default);
        }
        /// <summary>
        /// 网页代码
        /// </summary>
        public string Html
        {
            get
            {
                // A null field reads back as an empty string.
                if (_html == null)
                {
                    return String.Empty;
                }
                return _html;
            }
        }
        /// <summary>
        /// 标记名
        /// </summary>
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    return String.Empty;
                }
                return _name;
            }
        }
        /// <summary>
        /// 默认的值
        /// </summary>
        public static readonly ToolBoxHtmlAttribute Default = new ToolBoxHtmlAttribute(String.Empty, String.Empty);
    }

    /// <summary>
    /// MyLabel
    /// </summary>
    public class MyLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// LineDistance
        /// </summary>
        public int LineDistance
        {
            get { return lineDistance; }
            set { lineDistance = value; }
        }

        /// <summary>
        /// Extra pixels added between drawn lines; the default is 5.
        /// </summary>
        private int lineDistance = 5;

        /// <summary>
        /// MyLabel
        /// </summary>
        public MyLabel()
        { }

        /// <summary>
        /// MyLabel
        /// </summary>
        public MyLabel(System.ComponentModel.IContainer container)
        {
            // Registers the label with the container so that the label is disposed along with it.
            container.Add(this);
        }

        /// <summary>
        /// OnPaint
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                string strText = this.Text;

                Font drawfont = this.Font;
                SolidBrush textbrush = new SolidBrush(this.ForeColor);

                SizeF strContent = g.MeasureString(this.Text, this.Font);

                // The height estimate divides the full text width by the label width and rounds to
                // even. For 250 px of text in a 100 px label, 2.5 rounds to 2, plus 1 gives 3
                // lines. With a 12 px text height and LineDistance 5, the label becomes 51 px
                // tall.
                int linecount = Convert.ToInt16(strContent.Width / this.Width) + 1;
                this.Height = (int)Convert.ToInt16((strContent.Height + lineDistance) * linecount);
                this.AutoSize = false;
                float PointX = 0;

                StringFormat stringFormat = new StringFormat();

                int SstringLimit = 1;
                // The loop bound is the character count, an upper limit on lines; the loop ends
                // early once the remaining text fits.
                linecount = strText.Length;

                for (int i = 0; i < linecount; i++)
                {
                    int j = 0;
                    // Finds the split point: the first j whose j-character prefix fits the width
                    // while j+1 characters do not. SstringLimit is then the most characters that
                    // fit on this line.
                    for (; j < strText.Length; j++)
                    {
                        string strCount = strText.Substring(0, j);
                        string strCountAdd = strText.Substring(0, j + 1);

                        SizeF CountLengthTemp = g.MeasureString(strCount, this.Font);
                        if (CountLengthTemp.Width <= this.Width)
                        {
                            if (g.MeasureString(strCountAdd, this.Font).Width > this.Width)
                            {
                                SstringLimit = j;
                                break;
                            }
                        }
                    }

                    // When no split point is found, the remaining text is drawn whole as the last
                    // line.
                    if (j == strText.Length)
                    {
                        string strLine = strText;
                        e.Graphics.DrawString(strLine, drawfont, textbrush, PointX,
                            Convert.ToInt16(strContent.Height * i) + i * LineDistance, stringFormat);
                        break;
                    }
                    // Each line's top is i times the single-line text height plus i times
                    // LineDistance. The drawn characters are then removed from strText.
                    string strLineTemp = strText.Substring(0, SstringLimit);
                    strText = strText.Substring(SstringLimit);
                    e.Graphics.DrawString(strLineTemp, drawfont, textbrush, PointX,
                        Convert.ToInt16(strContent.Height * i) + i * LineDistance, stringFormat);
                }
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// 重命名后，传递给事件接收者的数据
    /// </summary>
    public class WindowRenameEventArgs : EventArgs
    {
        /// <summary>
        /// 重命名后，传递给事件接收者的数据
        /// </summary>
        public WindowRenameEventArgs(TreeNode oldNode, string newText)
        {
            _oldNode = oldNode;
            _newText = newText;
        }

        /// <summary>
        /// 要重命名前的容器
        /// </summary>
        public TreeNode OldNode
        {
            get { return _oldNode; }
        }
        private TreeNode _oldNode;

        /// <summary>
        /// 重命名后的字体
        /// </summary>
        public string NewText
        {
            get { return _newText; }
        }
        private string _newText;

    }

    /// <summary>
    /// PanelElement File version 1.0
    /// </summary>
    [ToolBoxHtmlAttribute("<div style=\"height = 100; width=100\" >Div</div>", "Panel")]
    public sealed class PanelElement : DivElement
    {
        /// <summary>
        /// Wraps an MSHTML element through the DivElement base; the internal constructor limits
        /// creation to this assembly.
        /// </summary>
        internal PanelElement(Interop.IHTMLElement peer) : base(peer) { }
    }
}
