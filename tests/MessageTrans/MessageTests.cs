/*
 * Round-trips a message between BuildMessage and GetMessage keyed by a site GUID. Build encrypts a
 * small table for a GUID and URL-decodes the result. GetMessage must read the table back only with
 * the same GUID and an unaltered message. The refusal tests change the GUID, change the first
 * character, or build a message from an unsigned cipher followed by digests anyone can compute.
 */
using System.Web;
using SolteVex.MessageTrans;
using Xunit;

namespace SolteVex.Tests.MessageTrans
{
    public class MessageTests
    {
        private const string SiteGuid = "5D1C3B0E-7F47-4C2A-9E0B-3A1F2B6C8D90";

        private static string Build(string guid)
        {
            BuildMessage build = new BuildMessage("1", guid, null);
            // This one table, with a row named Options, is what the same-GUID test reads back.
            build.addXmlNode("<Table><Row><Name>Options</Name><Value>1</Value></Row></Table>");
            // The message travels as a posted form value, which the server URL-decodes.
            return HttpUtility.UrlDecode(build._encryptMessage);
        }

        [Fact]
        public void SameGuidReadsTheTableBack()
        {
            GetMessage get = new GetMessage(SiteGuid, Build(SiteGuid));

            Assert.False(get._isError, get._errorDes);
            Assert.Equal("Options", get.getOptionNode("Table").SelectSingleNode("Row/Name").InnerText);
        }

        [Fact]
        public void AnotherGuidIsRefused()
        {
            GetMessage get = new GetMessage("00000000-0000-0000-0000-000000000000", Build(SiteGuid));

            Assert.True(get._isError);
            // On refusal the decrypted text is left empty, so nothing of the content is exposed.
            Assert.Equal("", get._decryptMessage);
        }

        [Fact]
        public void DamagedMessageIsRefused()
        {
            string message = Build(SiteGuid);
            // The first character is always replaced by a different letter: 'A' becomes 'B', and
            // any other character becomes 'A'.
            message = (message[0] == 'A' ? "B" : "A") + message.Substring(1);

            GetMessage get = new GetMessage(SiteGuid, message);

            Assert.True(get._isError);
        }

        [Fact]
        public void ChangedCipherWithItsPlainDigestIsRefused()
        {
            // a cipher that the builder did not sign, followed by its plain MD5 and the site's guid digest
            string cipher = Shove._Security.Encrypt.EncryptSES("<InfoTrans><Table/></InfoTrans>", SiteGuid, CommFunction.SecurityCharset);
            // The message is laid out as the cipher, then its plain MD5, then the MD5 of the GUID.
            string message = cipher + Shove._Security.Encrypt.MD5(cipher, CommFunction.SecurityCharset) + Shove._Security.Encrypt.MD5(SiteGuid, CommFunction.SecurityCharset);

            GetMessage get = new GetMessage(SiteGuid, message);

            Assert.True(get._isError);
        }
    }
}
