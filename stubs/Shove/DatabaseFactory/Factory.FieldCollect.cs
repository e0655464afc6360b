// Stand-in for Shove.DatabaseFactory.Factory.FieldCollect (outside library, not served): the
// ordered list of field names of a select, insert or update.
using System.Collections.Generic;

namespace Shove.DatabaseFactory
{
    public partial class Factory
    {
        public class FieldCollect : System.Collections.IEnumerable
        {
            private readonly List<string> fields = new List<string>();

            public FieldCollect(params string[] fieldNames)
            {
                Add(fieldNames);
            }

            public void Add(params string[] fieldNames)
            {
                if (fieldNames == null)
                {
                    return;
                }
                foreach (string name in fieldNames)
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        fields.Add(name);
                    }
                }
            }

            public int Count
            {
                get { return fields.Count; }
            }

            public string this[int index]
            {
                get { return fields[index]; }
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return fields.GetEnumerator();
            }
        }
    }
}
