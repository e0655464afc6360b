/*
 * Registers a sealed toolbox item named Panel, whose markup is a 100 by 100 div. It adds no
 * behaviour beyond DivElement.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Interop = mshtml;

namespace SolteVex
{
    [
    ToolBoxHtmlAttribute("<div style=\"height = 100; width=100\" >Div</div>", "Panel")
    ]
    public sealed class PanelElement : DivElement
    {
        internal PanelElement(Interop.IHTMLElement peer)
            : base(peer)
        {
        }
    }

}
