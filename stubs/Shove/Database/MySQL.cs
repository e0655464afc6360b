// Stand-in for Shove.Database.MySQL (outside library, not served): backup of all base tables of a
// MySQL / MariaDB database into a zipped data stream, and its restore (see DataZip).
using MySql.Data.MySqlClient;

namespace Shove.Database
{
    public class MySQL
    {
        public static byte[] BackupDataToZipStream(string connectionString)
        {
            return DataZip.Backup(new MySqlConnection(connectionString), new MySqlDataAdapter(), "select table_name from information_schema.tables where table_schema = database() and table_type = 'BASE TABLE'", "`", "`");
        }

        /// <summary>Writes the backup's rows back into their tables; returns the number of rows.</summary>
        public static int RestoreDataFromZipStream(string connectionString, byte[] data)
        {
            return DataZip.Restore(new MySqlConnection(connectionString), data, "`", "`", "@");
        }
    }
}
