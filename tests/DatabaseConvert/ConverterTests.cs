/*
 * Checks the SQLite-to-MySQL conversion of a small site database. MakeSite builds a throwaway
 * SQLite file, and each test hands it to Converter.SQLiteToMySQL. One test aims at a port where no
 * server answers and expects false plus the fixed error text in the ref description. The other
 * starts a local MariaDB process, converts, and reads a text-joining view back through
 * MySqlConnection.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using ElbeMex.DatabaseFactory.Convert;
using MySql.Data.MySqlClient;
using SolteVex.Tests.Admin;
using Xunit;

namespace SolteVex.Tests.DatabaseConvert
{
    public class ConverterTests
    {
        private const string MySqlConnection = "server=127.0.0.1;port=3306;user id=soltevex;password=soltevex;database=soltevex_test;SslMode=None";

        private static string MakeSite()
        {
            // Each call makes a new GUID-named file under the temp folder, so no two tests share a
            // database.
            string file = Path.Combine(Path.GetTempPath(), "convert_" + Guid.NewGuid().ToString("N") + ".db");
            using (SQLiteConnection c = new SQLiteConnection("data source=" + file))
            {
                c.Open();
                SQLiteCommand cmd = c.CreateCommand();
                // All statements run in one ExecuteNonQuery. The view keeps only rows with Hits >
                // 4, so of ('first', 3) and ('second', 5) it shows just 'second'.
                cmd.CommandText = "CREATE TABLE T_Conv_News (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Title NVARCHAR(50) NOT NULL DEFAULT '', Hits INTEGER DEFAULT 0);"
                    + "CREATE INDEX IX_T_Conv_News_Title ON [T_Conv_News] ([Title]);"
                    + "INSERT INTO T_Conv_News (Title, Hits) VALUES ('first', 3);"
                    + "INSERT INTO T_Conv_News (Title, Hits) VALUES ('second', 5);"
                    + "CREATE VIEW VT_Conv_News AS SELECT ID, Title FROM T_Conv_News WHERE Hits > 4;";
                cmd.ExecuteNonQuery();
            }
            return file;
        }

        [Fact]
        public void UnreachableTargetIsReportedAndNothingIsWritten()
        {
            string description = null;

            // Port 1 on the loopback address is expected to refuse the connection, so the
            // conversion must fail before any data is written.
            bool ok = new Converter().SQLiteToMySQL(MakeSite(), "server=127.0.0.1;port=1;user id=x;password=x;database=x;SslMode=None", true, ref description);

            Assert.False(ok);
            Assert.Equal("连接目标数据库发生错误，请检查连接字符串", description);
        }

        [Fact]
        public void ViewJoiningTextKeepsTheTextOnMySql()
        {
            const string Target = "server=127.0.0.1;uid=root;pwd=;database=soltevex_conv;charset=utf8";
            string file = MakeSite();
            using (SQLiteConnection c = new SQLiteConnection("data source=" + file))
            {
                c.Open();
                SQLiteCommand cmd = c.CreateCommand();
                // SQLite's || joins text and numbers, so row 1 ('first', 3) gives the label
                // 'first-3', which the MySQL copy of the view must still return.
                cmd.CommandText = "CREATE VIEW VT_Conv_Label AS SELECT ID, Title || '-' || Hits AS Label FROM T_Conv_News;";
                cmd.ExecuteNonQuery();
            }
            using (Process server = MariaDb.Start())
            {
                try
                {
                    string description = null;
                    Assert.True(new Converter().SQLiteToMySQL(file, Target, true, ref description), description);

                    using (MySqlConnection conn = new MySqlConnection(Target))
                    {
                        conn.Open();
                        Assert.Equal("first-3", Convert.ToString(new MySqlCommand("select Label from VT_Conv_Label where ID = 1", conn).ExecuteScalar()));
                    }
                }
                finally
                {
                    // Killed in finally so the server process ends even when an assertion fails.
                    server.Kill();
                }
            }
        }
    }
}
