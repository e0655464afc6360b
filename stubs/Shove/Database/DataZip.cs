// Part of the stand-in for Shove.Database (outside library, not served): the backup format shared
// by MSSQL and MySQL: every user table of the database as one DataSet (XML with schema), gzipped.
// Restoring empties each table that the backup holds and writes its rows back.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.Compression;

namespace Shove.Database
{
    internal static class DataZip
    {
        public static byte[] Backup(DbConnection conn, DbDataAdapter adapter, string listTablesSql, string quoteOpen, string quoteClose)
        {
            DataSet data = new DataSet("Backup");
            conn.Open();
            try
            {
                List<string> tables = new List<string>();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = listTablesSql;
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            tables.Add(reader.GetString(0));
                        }
                    }
                }
                foreach (string table in tables)
                {
                    DbCommand select = conn.CreateCommand();
                    select.CommandText = "select * from " + quoteOpen + table + quoteClose;
                    adapter.SelectCommand = select;
                    DataTable dt = new DataTable(table);
                    adapter.Fill(dt);
                    data.Tables.Add(dt);
                }
            }
            finally
            {
                conn.Close();
            }
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    data.WriteXml(zip, XmlWriteMode.WriteSchema);
                }
                return ms.ToArray();
            }
        }

        /// <summary>Returns the number of rows written.</summary>
        public static int Restore(DbConnection conn, byte[] backup, string quoteOpen, string quoteClose, string parameterMark)
        {
            DataSet data = new DataSet();
            using (GZipStream zip = new GZipStream(new MemoryStream(backup), CompressionMode.Decompress))
            {
                data.ReadXml(zip, XmlReadMode.ReadSchema);
            }
            int count = 0;
            conn.Open();
            DbTransaction tran = conn.BeginTransaction();
            try
            {
                foreach (DataTable dt in data.Tables)
                {
                    string table = quoteOpen + dt.TableName + quoteClose;
                    using (DbCommand del = conn.CreateCommand())
                    {
                        del.Transaction = tran;
                        del.CommandText = "delete from " + table;
                        del.ExecuteNonQuery();
                    }
                    List<string> names = new List<string>();
                    List<string> marks = new List<string>();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        names.Add(quoteOpen + dt.Columns[i].ColumnName + quoteClose);
                        marks.Add(parameterMark + "p" + i);
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        using (DbCommand ins = conn.CreateCommand())
                        {
                            ins.Transaction = tran;
                            ins.CommandText = "insert into " + table + " (" + string.Join(", ", names.ToArray()) + ") values (" + string.Join(", ", marks.ToArray()) + ")";
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                DbParameter p = ins.CreateParameter();
                                p.ParameterName = parameterMark + "p" + i;
                                p.Value = row[i];
                                ins.Parameters.Add(p);
                            }
                            count += ins.ExecuteNonQuery();
                        }
                    }
                }
                tran.Commit();
            }
            catch
            {
                tran.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            }
            return count;
        }
    }
}
