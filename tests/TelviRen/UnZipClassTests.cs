/*
 * Tests UnZipClass.UnZip against archives built here with SharpZipLib. Each test gets its own
 * temporary folder, which is created in the constructor and deleted with its contents in Dispose,
 * because xUnit disposes the class after every test. MakeZip writes name and text pairs as
 * entries, with an optional password. The tests check that folders are rebuilt, that a password
 * opens an encrypted archive, and that an entry whose path leads above the target is not written.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using TelviRen;
using Xunit;

namespace SolteVex.Tests.TelviRen
{
    public class UnZipClassTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so parallel or repeated runs never
        /// share a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "telviren-unzip-" + Guid.NewGuid().ToString("N"));

        public UnZipClassTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the unpacked "out" folder and the archive.
            Directory.Delete(folder, true);
        }

        private string MakeZip(string password, params string[] namesAndTexts)
        {
            string zip = Path.Combine(folder, "control.zip");
            using (ZipOutputStream zos = new ZipOutputStream(File.Create(zip)))
            {
                if (password != null)
                {
                    // The password is set before any entry is added, so every entry is written
                    // encrypted.
                    zos.Password = password;
                }
                // Arguments are read in pairs, name then text; an odd count would index past the
                // end at i + 1.
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                {
                    zos.PutNextEntry(new ZipEntry(namesAndTexts[i]));
                    // A null text, used for folder entries such as "EIMS_C_12/", writes an empty
                    // entry.
                    byte[] data = Encoding.UTF8.GetBytes(namesAndTexts[i + 1] ?? "");
                    zos.Write(data, 0, data.Length);
                    zos.CloseEntry();
                }
            }
            return zip;
        }

        [Fact]
        public void DownloadedControlIsUnpackedWithItsFolders()
        {
            string zip = MakeZip(null, "EIMS_C_12/", null, "EIMS_C_12/Control.ascx", "<%@ Control %>", "readme.txt", "hello");
            string target = Path.Combine(folder, "out");

            // An empty password is passed for archives written without one.
            UnZipClass.UnZip(zip, target, "");

            Assert.Equal("<%@ Control %>", File.ReadAllText(Path.Combine(target, "EIMS_C_12", "Control.ascx")));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(target, "readme.txt")));
        }

        [Fact]
        public void EncryptedArchiveOpensWithItsPassword()
        {
            string zip = MakeZip("s3cret", "data.txt", "secret text");
            string target = Path.Combine(folder, "out");

            UnZipClass.UnZip(zip, target, "s3cret");

            Assert.Equal("secret text", File.ReadAllText(Path.Combine(target, "data.txt")));
        }

        [Fact]
        public void EntryLeadingOutOfTheTargetIsSkipped()
        {
            string zip = MakeZip(null, "../escaped.txt", "x", "inside.txt", "y");
            string target = Path.Combine(folder, "out");

            UnZipClass.UnZip(zip, target, "");

            // Target is folder/out, so "../escaped.txt" would land at folder/escaped.txt; only the
            // entry inside the target appears.
            Assert.False(File.Exists(Path.Combine(folder, "escaped.txt")));
            Assert.Equal("y", File.ReadAllText(Path.Combine(target, "inside.txt")));
        }
    }
}
