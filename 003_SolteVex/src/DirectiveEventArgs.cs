/*
 * Wraps a single Directive given to the constructor and exposes it through a read-only property,
 * so it cannot be replaced afterwards.
 */
namespace SolteVex
{
    /// <summary>
    /// DirectiveEventArgs 的摘要说明
    /// </summary>
    public class DirectiveEventArgs
    {
        private Directive _directive;
        public DirectiveEventArgs(Directive directive)
        {
            _directive = directive;
        }
        public Directive Directive
        {
            get 
            {
                return _directive;
            }
        }
    }
}
