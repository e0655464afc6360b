namespace SolteVex
{
    /// <summary>
    /// The directive that names the kind of a document (WebHandler, WebService ...).
    /// </summary>
    public abstract class DocumentDirective : Directive
    {
        protected DocumentDirective() { }
    }
}
