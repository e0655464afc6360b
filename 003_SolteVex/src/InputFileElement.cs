/*
 * Wraps an mshtml input element as a file-upload control. The type override fixes the input type
 * to "file", and size reads and writes the size attribute with 20 as its default.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using i = mshtml;

namespace SolteVex
{
    [ToolBoxHtmlAttribute("<input type=\"file\" >", "File Upload")]
    public sealed class InputFileElement : InputElement
    {
        internal InputFileElement(i.IHTMLElement peer)
            : base(peer)
        {
        }

        
        [DefaultValue(20)]
        [Description("The width of this control, measured in characters")]
        [Category("Appearance")]
        public int size
        {
            get
            {

                // The getter, the setter and the DefaultValue attribute all use 20, so the grid
                // treats 20 as the unchanged width.
                return GetIntegerAttribute("size", 20);
            }
            set
            {
                SetIntegerAttribute("size", value, 20);
            }
        }

        protected override string type
        {
            // Overriding type makes the InputElement base treat this element as a file input.
            get { return "file"; }
        }
    }
}
