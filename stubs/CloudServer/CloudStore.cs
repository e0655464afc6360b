// Stand-in for the cloud sign-in and account service (not to be had): the data of its answers,
// read from CloudData.xml. Each record is a set of long field names with their values; changes
// made through the server are kept in memory until it stops.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CloudServer
{
    public class Record : Dictionary<string, string>
    {
        public string Get(string name)
        {
            string value;
            return TryGetValue(name, out value) ? value : "";
        }
    }

    public class CloudStore
    {
        private readonly Dictionary<string, List<Record>> tables = new Dictionary<string, List<Record>>();
        public readonly object Sync = new object();

        public CloudStore(string dataFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(dataFile);
            foreach (XmlNode table in doc.DocumentElement.ChildNodes)
            {
                XmlElement t = table as XmlElement;
                if (t == null)
                {
                    continue;
                }
                if (t.HasChildNodes)
                {
                    Table(t.Name);
                    foreach (XmlNode row in t.ChildNodes)
                    {
                        if (row is XmlElement)
                        {
                            Table(t.Name).Add(ToRecord((XmlElement)row));
                        }
                    }
                }
                if (t.Attributes.Count > 0)
                {
                    // A table element with attributes is itself a one-row table (server_info, update).
                    Table(t.Name + "@").Add(ToRecord(t));
                }
            }
        }

        private static Record ToRecord(XmlElement e)
        {
            Record r = new Record();
            foreach (XmlAttribute a in e.Attributes)
            {
                r[a.Name] = a.Value;
            }
            return r;
        }

        public List<Record> Table(string name)
        {
            List<Record> t;
            if (!tables.TryGetValue(name, out t))
            {
                t = new List<Record>();
                tables[name] = t;
            }
            return t;
        }

        public Record Single(string name)
        {
            return Table(name + "@").FirstOrDefault() ?? new Record();
        }

        public Record Find(string table, string field, string value)
        {
            return Table(table).FirstOrDefault(r => r.Get(field) == value);
        }

        public long NextId(string table)
        {
            long max = 0;
            foreach (Record r in Table(table))
            {
                long id;
                if (long.TryParse(r.Get("id"), out id) && id > max)
                {
                    max = id;
                }
            }
            return max + 1;
        }

        /// <summary>Rows whose data_ver is later than the given time text (all rows when it does not parse).</summary>
        public IEnumerable<Record> Newer(string table, string dataVer)
        {
            DateTime since;
            if (!DateTime.TryParse(dataVer, out since))
            {
                return Table(table);
            }
            return Table(table).Where(r =>
            {
                DateTime v;
                return !DateTime.TryParse(r.Get("data_ver"), out v) || v > since;
            });
        }

        /// <summary>The latest data_ver of a table, as the time text the client reads.</summary>
        public string LatestVersion(string table)
        {
            DateTime latest = new DateTime(2010, 1, 1);
            foreach (Record r in Table(table))
            {
                DateTime v;
                if (DateTime.TryParse(r.Get("data_ver"), out v) && v > latest)
                {
                    latest = v;
                }
            }
            return latest.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
