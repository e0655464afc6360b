// Stand-in for com.google.zxing.common.ByteMatrix (old C# port of ZXing, not served): the module
// grid of an encoded code, read from ZXing.Net's BitMatrix.
namespace com.google.zxing.common
{
    public class ByteMatrix
    {
        private readonly ZXing.Common.BitMatrix matrix;

        public ByteMatrix(ZXing.Common.BitMatrix matrix)
        {
            this.matrix = matrix;
        }

        public int Width
        {
            get { return matrix.Width; }
        }

        public int Height
        {
            get { return matrix.Height; }
        }

    }
}
