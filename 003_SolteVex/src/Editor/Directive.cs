namespace SolteVex
{
    /// <summary>
    /// A &lt;%@ ... %&gt; directive at the head of a page; subclasses give its name.
    /// </summary>
    public abstract class Directive
    {
        protected Directive() { }

        public abstract string DirectiveName { get; }
    }
}
