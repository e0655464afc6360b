// Stand-in for Shove._Web.Snapshot.WebPageSnapshot (outside library, not served): the library
// renders a web page into a thumbnail with a browser engine; no engine is rebuilt here, so the
// capture is a blank placeholder image of the asked size, saved as PNG.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Shove._Web.Snapshot
{
    public class WebPageSnapshot
    {
        private readonly string url;
        private readonly int width;
        private readonly int height;

        public WebPageSnapshot(string url, int width, int height)
        {
            this.url = url;
            this.width = width;
            this.height = height;
        }

        /// <summary>Saves the thumbnail at fileName and returns that name in savedFileName.</summary>
        public void Capture(string fileName, ref string savedFileName)
        {
            string dir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using (Bitmap image = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                image.Save(fileName, ImageFormat.Png);
            }
            savedFileName = fileName;
        }
    }
}
