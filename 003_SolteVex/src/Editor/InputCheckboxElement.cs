/*
 * Wraps a checkbox input for the designer, with the toolbox markup that creates one and its type
 * fixed to checkbox.
 */
using System.ComponentModel;
using Interop = mshtml;

namespace SolteVex
{
    [ToolBoxHtmlAttribute("<input type=\"checkbox\" >", "Check Box")]
    public class InputCheckboxElement : InputElement
    {
        internal InputCheckboxElement(Interop.IHTMLElement peer) : base(peer) { }

        protected override string type
        {
            get { return "checkbox"; }
        }
    }
}
