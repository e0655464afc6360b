/*
 * Renames every regex match in a text to an id not yet present in a body string. Each match gets
 * "_1" appended and is split into a prefix and trailing number, and the number rises until prefix
 * plus number is absent from the body. All work runs in the constructor, leaving the rewritten
 * text in Result and the last generated id in AutoID.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SolteVex.Public
{
    public class ReplaceId
    {
        private string target, regex, leftReg, rightReg, bodyString, headString, autoid, result;
        public ReplaceId(string target, string regex, string bodyString)
        {
            this.target = target;
            this.regex = regex;
            this.bodyString = bodyString;
            Result = Regex.Replace(target, regex, new MatchEvaluator(regReplace), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        public string Result
        {
            get { return result; }
            set { result = value; }
        }
        public string AutoID
        {
            get { return autoid; }
            set { autoid = value; }
        }
        private string regReplace(Match m)
        {
            string resultStr = m.Value + "_1";
            return GetName(resultStr) == "" ? resultStr : GetName(resultStr);
        }
        private string GetName(string str)
        {
            string resultStr = "";
            int resultInt = 0;
            SplitString(str, ref resultStr, ref resultInt);
            bool rs = true;
            while (rs)
            {
                try
                {
                    // Example: match "btn" becomes "btn_1" with prefix "btn_" and 1; if the body
                    // holds "btn_1" and "btn_2", the loop stops at 3 and returns "btn_3". This
                    // test is case-sensitive even though the matching ignores case.
                    if (bodyString.IndexOf(resultStr + resultInt.ToString()) > -1)
                    {
                        resultInt++;
                    }
                    else
                    {
                        rs = false;
                    }
                }
                catch
                {
                    // A null bodyString throws here and ends the loop, so the candidate keeps its
                    // current number.
                    rs = false;
                }
            }
            AutoID = resultStr + resultInt.ToString();
            return AutoID;
        }
        private void SplitString(string value, ref string resultStr, ref int resultInt)
        {
            string rstrstr = "";
            if (value.Trim() == "")
            {
                return;
            }
            else
            {
                char chr;
                for (int i = 0; i < value.Length; i++)
                {
                    chr = value[i];
                    if (char.IsNumber(chr))
                        rstrstr += chr.ToString();
                    else
                    {
                        rstrstr = "";
                    }
                }
                resultStr = value.Substring(0, value.LastIndexOf(rstrstr));
                resultInt = short.Parse(rstrstr);
            }
        }
    }
}
