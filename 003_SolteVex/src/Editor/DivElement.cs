using Interop = mshtml;

namespace SolteVex
{
    /// <summary>
    /// A &lt;div&gt; block on the page.
    /// </summary>
    public class DivElement : SelectableElement
    {
        internal DivElement(Interop.IHTMLElement peer) : base(peer) { }
    }
}
