// Stand-in for Shove.DatabaseFactory.Factory.FieldValueCollect (outside library, not served): the
// ordered values that go with a FieldCollect; each becomes a command parameter, except a
// FieldValueCalculate, whose expression goes into the statement.
using System.Collections.Generic;

namespace Shove.DatabaseFactory
{
    public partial class Factory
    {
        public class FieldValueCollect : System.Collections.IEnumerable
        {
            private readonly List<object> values = new List<object>();

            public FieldValueCollect(params object[] fieldValues)
            {
                if (fieldValues == null)
                {
                    values.Add(null);
                    return;
                }
                values.AddRange(fieldValues);
            }

            public void Add(object value)
            {
                values.Add(value);
            }

            public int Count
            {
                get { return values.Count; }
            }

            public object this[int index]
            {
                get { return values[index]; }
                set { values[index] = value; }
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return values.GetEnumerator();
            }
        }
    }
}
