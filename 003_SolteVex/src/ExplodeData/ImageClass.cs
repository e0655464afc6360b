/*
 * Plain holders of image size data, kept as strings: ImageClass carries a name with a width and
 * height, and HWClass a width and height pair.
 */
using SolteVex;
using SolteVex.BuildData.AppCode;

namespace SolteVex.ExplodeData
{
    public class ImageClass
    {
        private string name;
        private string width;
        private string height;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Width
        {
            get { return width; }
            set { width = value; }
        }

        public string Height
        {
            get { return height; }
            set { height = value; }
        }
    }

    public class HWClass
    {
        private string width;
        private string height;

        /// <summary>
        /// Sets both values at creation; the properties still allow changes later. Nothing is
        /// parsed or checked, so any string, including null, is kept.
        /// </summary>
        public HWClass(string nWidth, string nHeight)
        {
            this.Width = nWidth;
            this.Height = nHeight;
        }

        public string Width
        {
            get { return width; }
            set { width = value; }
        }

        public string Height
        {
            get { return height; }
            set { height = value; }
        }
    }
}
