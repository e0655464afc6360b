using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using SolteVex.Site.Business.Others;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The site's zip helper (Business/Others/FileFactory), which the back office uses to unpack
    /// and pack files.
    /// </summary>
    public class FileFactoryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "site-filefactory-" + Guid.NewGuid().ToString("N"));

        public FileFactoryTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UnZipOfADamagedArchiveEndsWithAnError()
        {
            string zip = Path.Combine(folder, "pack.zip");
            using (ZipOutputStream zos = new ZipOutputStream(File.Create(zip)))
            {
                zos.PutNextEntry(new ZipEntry("a.txt"));
                byte[] data = Encoding.UTF8.GetBytes(new string('x', 5000) + "end");
                zos.Write(data, 0, data.Length);
                zos.CloseEntry();
            }
            // The start of the entry's compressed data (after the local header, its name and its
            // extra field) is overwritten, as a broken download leaves it.
            byte[] bytes = File.ReadAllBytes(zip);
            int start = 30 + (bytes[26] | bytes[27] << 8) + (bytes[28] | bytes[29] << 8);
            bytes[start] = 0xFF;
            bytes[start + 1] = 0xFF;
            File.WriteAllBytes(zip, bytes);

            string erMsg = null;
            Task<bool> unzip = Task.Run(() => FileFactory.UnZip(zip, Path.Combine(folder, "out"), out erMsg));

            Assert.True(unzip.Wait(TimeSpan.FromSeconds(20)), "UnZip did not return");
            Assert.False(unzip.Result);
            Assert.NotEmpty(erMsg);
        }
    }
}
