/*
 * Calls APIApp.UpdateAllAppVersion with each platform given as version###address and checks what
 * lands in F8_Options. The constructor puts back four option rows holding version 1.0 and empty
 * addresses. Now supplies the timestamp text the call is signed with, and Stored reads one option
 * value back as text. The signature is the MD5 of the Android text, the iOS text, the timestamp
 * and the public key, joined in that order.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Site.Business.API;
using Xunit;

namespace SolteVex.Tests.Pay
{
    /// <summary>
    /// APIApp's UpdateAllAppVersion on the test site's SQLite file: a signed call stores the app
    /// versions and download addresses in F8_Options; a call with a bad signature changes nothing.
    /// </summary>
    public class AppApiTests
    {
        public AppApiTests()
        {
            PayDatabase.Create();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // Deleting before inserting lets the constructor run before every test without
                    // clashing on the fixed ids.
                    cmd.CommandText = "delete from F8_Options where Id in (11164, 11167, 11168, 11169);"
                        + "insert into F8_Options (Id, Name, Value, IsCanEdit, IsPassword) values (11164, 'APPSet_AndroidVersion', '1.0', 0, 0), (11167, 'APPSet_IOSQrcodeContent', '', 0, 0), (11168, 'APPSet_IOSVersion', '1.0', 0, 0), (11169, 'APPSet_AndroidQrcodeContent', '', 0, 0);";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Convert.ToString turns the null from a missing row into an empty string.
        /// </summary>
        private static string Stored(long id)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select Value from F8_Options where Id = @id";
                    cmd.Parameters.AddWithValue("@id", id);
                    return Convert.ToString(cmd.ExecuteScalar());
                }
            }
        }

        private static string Now()
        {
            // A fresh local time is taken for each call, so the signed timestamp is current.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        [Fact]
        public void ASignedCallStoresTheVersionsAndDownloadAddresses()
        {
            // Each value splits at ###. 2.1 goes to 11164 and the apk address to 11169; 3.4 goes
            // to 11168 and the ipa address to 11167, as the asserts below check.
            string android = "2.1###http://127.0.0.1/app.apk", ios = "3.4###http://127.0.0.1/app.ipa", timestamp = Now();
            string sign = Shove._Security.Encrypt.MD5(android + ios + timestamp + SitePublicFunction.PublicKey, System.Text.Encoding.UTF8);

            DataTable result = new APIApp().UpdateAllAppVersion(android, ios, timestamp, sign);

            // A Number of 1 means the update was accepted.
            Assert.Equal(1, Convert.ToInt32(result.Rows[0]["Number"]));
            Assert.Equal("2.1", Stored(11164));
            Assert.Equal("http://127.0.0.1/app.apk", Stored(11169));
            Assert.Equal("3.4", Stored(11168));
            Assert.Equal("http://127.0.0.1/app.ipa", Stored(11167));
        }

        [Fact]
        public void ABadSignatureChangesNothing()
        {
            // A bad signature returns -1001, and 11164 still holding 1.0 shows that nothing was
            // written.
            DataTable result = new APIApp().UpdateAllAppVersion("2.1###x", "3.4###y", Now(), "0000");

            Assert.Equal(-1001, Convert.ToInt32(result.Rows[0]["Number"]));
            Assert.Equal("1.0", Stored(11164));
        }
    }
}
