// Part of the AjaxPro stand-in (outside library, not served): writes DataTable, DataSet and
// DataRow answers as plain JSON (a table is {"Columns":[names],"Rows":[{column:value}]}).
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;

namespace AjaxPro
{
    /// <summary>
    /// Builds the handler's serializer: CreateSerializer lifts the length limit and registers this
    /// converter. The converter writes a DataSet as {"Tables":[...]}, a table as column names plus
    /// rows, and a row as a column-to-value map with DBNull as null; it never reads them back.
    /// </summary>
    internal class JsonConverters : JavaScriptConverter
    {
        public static JavaScriptSerializer CreateSerializer()
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = int.MaxValue;
            serializer.RegisterConverters(new JavaScriptConverter[] { new JsonConverters() });
            return serializer;
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get { return new Type[] { typeof(DataTable), typeof(DataSet), typeof(DataRow) }; }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            throw new NotSupportedException("Data objects are answers only.");
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            DataSet ds = obj as DataSet;
            if (ds != null)
            {
                List<object> tables = new List<object>();
                foreach (DataTable table in ds.Tables)
                {
                    tables.Add(Serialize(table, serializer));
                }
                return new Dictionary<string, object> { { "Tables", tables } };
            }

            DataRow row = obj as DataRow;
            if (row != null)
            {
                return RowToDictionary(row);
            }

            DataTable dt = (DataTable)obj;
            List<string> columns = new List<string>();
            foreach (DataColumn column in dt.Columns)
            {
                columns.Add(column.ColumnName);
            }
            List<object> rows = new List<object>();
            foreach (DataRow r in dt.Rows)
            {
                rows.Add(RowToDictionary(r));
            }
            return new Dictionary<string, object> { { "Columns", columns }, { "Rows", rows } };
        }

        private static Dictionary<string, object> RowToDictionary(DataRow row)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (DataColumn column in row.Table.Columns)
            {
                values[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
            }
            return values;
        }
    }
}
