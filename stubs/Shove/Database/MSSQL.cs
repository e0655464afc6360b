// Stand-in for Shove.Database.MSSQL (outside library, not served): backup of all user tables of a
// SQL Server database into a zipped data stream, and its restore (see DataZip).
using System.Data.SqlClient;

namespace Shove.Database
{
    public class MSSQL
    {
        public static byte[] BackupDataToZipStream(string connectionString)
        {
            return DataZip.Backup(new SqlConnection(connectionString), new SqlDataAdapter(), "select name from sys.tables where type = 'U'", "[", "]");
        }

        /// <summary>Writes the backup's rows back into their tables; returns the number of rows.</summary>
        public static int RestoreDataFromZipStream(string connectionString, byte[] data)
        {
            return DataZip.Restore(new SqlConnection(connectionString), data, "[", "]", "@");
        }
    }
}
