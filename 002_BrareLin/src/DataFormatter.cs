using System;
using System.Data;

namespace BrareLin
{
    /// <summary>
    /// Turns the publish service's answer (compressed DataSet bytes) back into a DataSet.
    /// </summary>
    public class DataFormatter
    {
        public static DataSet RetrieveDataSet(byte[] data)
        {
            return Compression.RetrieveDataSet(data);
        }
    }
}
