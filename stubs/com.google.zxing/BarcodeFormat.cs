// Stand-in for com.google.zxing.BarcodeFormat (old C# port of ZXing, not served): the formats the
// project names; each has the name of its ZXing.Net format, to which ToZXing hands it on.
namespace com.google.zxing
{
    public enum BarcodeFormat
    {
        QR_CODE,
        CODE_128,
        CODE_39,
        DATAMATRIX,
        EAN_13,
        EAN_8,
        ITF,
        PDF417,
        UPC_A,
        UPC_E
    }

    public static class BarcodeFormatExtensions
    {
        public static ZXing.BarcodeFormat ToZXing(this BarcodeFormat format)
        {
            switch (format)
            {
                case BarcodeFormat.DATAMATRIX: return ZXing.BarcodeFormat.DATA_MATRIX;
                default: return (ZXing.BarcodeFormat)System.Enum.Parse(typeof(ZXing.BarcodeFormat), format.ToString());
            }
        }
    }
}
