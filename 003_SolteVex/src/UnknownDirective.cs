/*
 * A Directive whose DirectiveName returns, unchanged, the name given to its constructor.
 */
namespace SolteVex
{
    public class UnknownDirective : Directive
    {
        private string _name;

        public UnknownDirective(string name)
        {
            _name = name;
        }

        public override string DirectiveName
        {
            get
            {
                return _name;
            }
        }
    }
}
