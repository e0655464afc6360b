/*
 * A DocumentDirective whose DirectiveName is always "WebHandler"; nothing else is overridden.
 */
namespace SolteVex
{
    public class WebHandlerDirective : DocumentDirective
    {
        public WebHandlerDirective() { }
        public override string DirectiveName
        {
            get { return "WebHandler"; }
        }

    }
}
