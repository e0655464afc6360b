using Interop = mshtml;

namespace SolteVex
{
    /// <summary>
    /// The &lt;input&gt; elements; each subclass fixes its input type.
    /// </summary>
    public abstract class InputElement : SelectableElement
    {
        internal InputElement(Interop.IHTMLElement peer) : base(peer) { }

        protected abstract string type { get; }
    }
}
