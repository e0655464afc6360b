using Interop = mshtml;

namespace SolteVex
{
    /// <summary>
    /// An element the designer lets the user select, move and size on the page.
    /// </summary>
    public class SelectableElement : StyledElement
    {
        internal SelectableElement(Interop.IHTMLElement peer) : base(peer) { }
    }
}
