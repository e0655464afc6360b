using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The style builder of an element's inline style: the css rule editor without a rule name;
    /// cssText holds the style given and, after OK, the one built.
    /// </summary>
    public class StyleBuilderDialog : CssStyle
    {
        public string cssText;

        public StyleBuilderDialog(string cssText) : base("", cssText, null)
        {
            this.cssText = cssText;
            FormClosed += delegate
            {
                if (isOk)
                {
                    this.cssText = CurrStyle.Replace("\n", " ").Trim();
                }
            };
        }
    }
}
