using System;
using System.Data;
using System.IO;
using System.IO.Compression;

namespace BrareLin
{
    /// <summary>
    /// Unpacks a DataSet that the web service sends as gzip-compressed DataSet XML (with schema).
    /// </summary>
    public class Compression
    {
        /// <summary>
        /// Decompresses the bytes and reads the DataSet from them. No bytes give an empty DataSet.
        /// </summary>
        public static DataSet RetrieveDataSet(byte[] data)
        {
            DataSet ds = new DataSet();
            if (data == null || data.Length == 0)
            {
                return ds;
            }
            using (MemoryStream ms = new MemoryStream(data))
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
            {
                ds.ReadXml(zip, XmlReadMode.ReadSchema);
            }
            return ds;
        }
    }
}
