using System.IO;
using CyviZa.Toolbox;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Toolbox
{
    /// <summary>
    /// The Toolbox's path joiner: file paths in the platform's separator (libgdiplus opens no
    /// '\' path under Mono).
    /// </summary>
    public class FileHelperTests
    {
        public FileHelperTests()
        {
            FakeRequest.Create("Admin/StandardSite/SubPage/ReplaceLogo.aspx", "", null);
        }

        [Fact]
        public void AFilePathTakesThePlatformSeparator()
        {
            string root = Path.GetTempPath();
            Assert.Equal(Path.Combine(root, "Images", "Logo.png"), FileHelper.PathCombine(root, "/Images\\Logo.png"));
        }
    }
}
