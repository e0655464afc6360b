/*
 * Draws "Hi" into a picture through ConvertWordToImage. With an empty savePath the picture lands
 * under Images/Upload/Temp; a path at the site root is answered with an empty string and no file
 * is written. Dispose clears both places after each test, so every run starts without them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The AjaxPro method ConvertWordToImage (SolteVex.Ajax.Ajax) as AjaxPro's handler runs it: a word
    /// drawn into a picture under the site's upload folder Images/Upload.
    /// </summary>
    public class AjaxWordImageTests : IDisposable
    {
        private readonly string _Upload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "Upload");
        private readonly string _Outside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "word.png");

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards; File.Delete does
        /// not throw when the file is absent.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(_Upload)) Directory.Delete(_Upload, true);
            File.Delete(_Outside);
        }

        /// <summary>
        /// The answer's error must be null, so a refused path comes back as an empty value rather
        /// than as an error.
        /// </summary>
        private static string Convert(string savePath)
        {
            FakeRequest.Create("ajaxpro/SolteVex.Ajax.Ajax,SolteVex.Ajax.ashx", "", "{}");
            string json = AjaxPro.AjaxHandler.Invoke(typeof(SolteVex.Ajax.Ajax).AssemblyQualifiedName, "ConvertWordToImage",
                "{\"returnType\":1,\"str\":\"Hi\",\"fontName\":\"DejaVu Sans\",\"fontSize\":12,\"fontStyle\":0,\"color\":\"#000000\",\"savePath\":\"" + savePath + "\",\"returnSize\":false,\"isDele\":false}", null, null);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            Assert.Null(answer["error"]);
            return (string)answer["value"];
        }

        [Fact]
        public void ThePictureIsSavedOnlyInTheUploadFolder()
        {
            // An empty savePath leads to the default folder. The answer is a site-relative URL, so
            // its leading slash is trimmed before combining it with the base directory.
            string saved = Convert("");
            Assert.StartsWith("/Images/Upload/Temp/", saved);
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, saved.TrimStart('/'))));

            Assert.Equal("", Convert("/word.png"));
            Assert.False(File.Exists(_Outside));
        }
    }
}
