/*
 * Calls APIValidation.BindExPressPrintValidation directly and reads Number from the first result
 * row. The constructor stores the MD5 of the right password joined with
 * SitePublicFunction.PublicKey as the data-manager password and sets option 11083 to 0, so a
 * refused call can be seen to leave it unchanged. Sign rebuilds the caller's signature from the
 * id, the password and the key, joined in that order.
 */
using System.Data;
using System.Data.SQLite;
using System.IO;
using System;
using SolteVex.Site.Business;
using SolteVex.Site.Business.API;
using Xunit;

namespace SolteVex.Tests.Pay
{
    /// <summary>
    /// An ASMX web method of Business/API through its class on the test site's SQLite file: the
    /// express-print validation checks the caller's signature, then the data-manager password of
    /// T_Options, before it turns option 11083 on.
    /// </summary>
    public class ApiTests
    {
        public ApiTests()
        {
            PayDatabase.Create();
            // This path is the same file as NavigateDatabase.File, built here from its parts.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "create table if not exists T_Options (Id integer primary key, DataManagerPws nvarchar(64));"
                        + "delete from T_Options; insert into T_Options (Id, DataManagerPws) values (1, @pws);"
                        + "insert into F8_Options (Id, Name, Value, IsCanEdit, IsPassword) values (11083, '11083', '0', 1, 0);";
                    // The password is stored as the MD5 of the password with the public key
                    // appended.
                    cmd.Parameters.AddWithValue("@pws", Shove._Security.Encrypt.MD5("rightpass" + SitePublicFunction.PublicKey));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static string Sign(int eimsId, string password)
        {
            // The id, password and key are joined in this order and hashed as UTF-8. Any other
            // order or encoding gives a different hash.
            return Shove._Security.Encrypt.MD5(eimsId + password + SitePublicFunction.PublicKey, System.Text.Encoding.UTF8);
        }

        [Fact]
        public void ExpressPrintValidationRefusesABadSignature()
        {
            // "0000" is not a valid signature, so the call stops at the first check with -1001.
            DataTable result = new APIValidation().BindExPressPrintValidation(3, "rightpass", "0000");

            Assert.Equal(-1001, Convert.ToInt32(result.Rows[0]["Number"]));
        }

        [Fact]
        public void ExpressPrintValidationRefusesAWrongDataManagerPassword()
        {
            // A good signature over a wrong password passes the first check and fails the second
            // with -1002. Option 11083 must then still read 0.
            DataTable result = new APIValidation().BindExPressPrintValidation(3, "wrongpass", Sign(3, "wrongpass"));

            Assert.Equal(-1002, Convert.ToInt32(result.Rows[0]["Number"]));
            Assert.Equal("0", SolteVex.Site.Service.Option.GetString(11083));
        }
    }
}
