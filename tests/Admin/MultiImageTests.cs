using System;
using System.IO;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The multi-picture control of the content editor (EIMS_MultiImage): its save folder, as the
    /// edit page reads it for a product's pictures, is the folder under the site root, made there
    /// when missing.
    /// </summary>
    public class MultiImageTests : IDisposable
    {
        private readonly string _Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private", "MultiImageTests");

        public void Dispose()
        {
            if (Directory.Exists(_Folder)) Directory.Delete(_Folder, true);
        }

        [Fact]
        public void TheSaveFolderIsMadeUnderTheSiteRoot()
        {
            FakeRequest.Create("Admin/Edit/ContentEdit.aspx", "option=18&nId=10&op=1", null);
            EIMS_MultiImage control = new EIMS_MultiImage();
            control.SaveFolder = "Private/MultiImageTests";

            Assert.Equal("/Private/MultiImageTests/", control.SaveFolder);
            Assert.True(Directory.Exists(_Folder));
        }
    }
}
