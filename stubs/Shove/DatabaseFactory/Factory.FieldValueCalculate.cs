// Stand-in for Shove.DatabaseFactory.Factory.FieldValueCalculate (outside library, not served): a
// value given as an SQL expression over the row's fields (e.g. Balance-10), written into the
// statement as it is instead of being passed as a parameter.
namespace Shove.DatabaseFactory
{
    public partial class Factory
    {
        public class FieldValueCalculate
        {
            public FieldValueCalculate(string fieldName, string expression)
            {
                FieldName = fieldName;
                Expression = expression;
            }

            public string FieldName { get; private set; }

            public string Expression { get; private set; }
        }
    }
}
