// Stand-in for Shove._Convert (outside library, not served): lenient string conversions that
// fall back to the given default when the text does not parse.
using System;
using System.Globalization;

namespace Shove
{
    public partial class _Convert
    {
        public static int StrToInt(string str, int defaultValue)
        {
            int result;
            return int.TryParse((str ?? "").Trim(), out result) ? result : defaultValue;
        }

        public static long StrToLong(string str, long defaultValue)
        {
            long result;
            return long.TryParse((str ?? "").Trim(), out result) ? result : defaultValue;
        }

        public static short StrToShort(string str, short defaultValue)
        {
            short result;
            return short.TryParse((str ?? "").Trim(), out result) ? result : defaultValue;
        }

        public static double StrToDouble(string str, double defaultValue)
        {
            double result;
            return double.TryParse((str ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static float StrToFloat(string str, float defaultValue)
        {
            float result;
            return float.TryParse((str ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool StrToBool(string str, bool defaultValue)
        {
            string s = (str ?? "").Trim().ToLower();
            if (s == "true" || s == "1")
            {
                return true;
            }
            if (s == "false" || s == "0")
            {
                return false;
            }
            return defaultValue;
        }

        public static DateTime StrToDateTime(string str, string defaultValue)
        {
            DateTime result;
            if (DateTime.TryParse((str ?? "").Trim(), out result))
            {
                return result;
            }
            return DateTime.Parse(defaultValue);
        }

        /// <summary>
        /// The rows of an XML document as a table: the repeated child elements of the root become rows,
        /// their child elements (or attributes) columns. Null when the text is no XML or lists no row.
        /// </summary>
        public static System.Data.DataTable XMLToDataTable(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                ds.ReadXml(new System.IO.StringReader(xml));
                return ds.Tables.Count > 0 ? ds.Tables[0] : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
