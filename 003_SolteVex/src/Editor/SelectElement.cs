using Interop = mshtml;

namespace SolteVex
{
    /// <summary>
    /// A &lt;select&gt; list on the page.
    /// </summary>
    public class SelectElement : SelectableElement
    {
        internal SelectElement(Interop.IHTMLElement peer) : base(peer) { }
    }
}
