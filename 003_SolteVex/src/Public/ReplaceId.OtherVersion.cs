/*
 * Rewrites every regex match in a target string into a numbered name that does not yet occur in a
 * body string, and keeps the rewritten text in Result. The constructor does all the work.
 * Regex.Replace hands each match to regReplace, which appends "_1" and asks GetName for a free
 * name. GetName uses SplitString to split off the trailing number and then counts upward against
 * bodyString. AutoID holds the last name produced.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

namespace SolteVex.Public
{
    /// <summary>
    /// 名称：Public.ReplaceId
    /// 功能：替换ID
    /// </summary>
    public class ReplaceId
    {
        private string target;//Value
        private string regex;//正则表达式
        private string leftReg;
        private string rightReg;
        private string bodyString;
        private string headString;
        private string autoid;
        private string result;
        public ReplaceId(string target, string regex, string bodyString)
        {
            this.target = target;
            this.regex = regex;
            this.bodyString = bodyString;
            // Matching ignores case, and Singleline lets "." also match newlines, so one match can
            // span lines of target.
            Result = Regex.Replace(target, regex, new MatchEvaluator(regReplace), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        public string Result
        {
            set { result = value; }
            get { return result; }
        }
        public string AutoID
        {
            set { autoid = value; }
            get { return autoid; }
        }
        private string regReplace(Match m)
        {
            // A "_" always comes before the appended "1", so SplitString always finds the digit
            // run "1" and the count starts at 1. For a match "txtName" the candidate is
            // "txtName_1".
            string str = m.Value + "_1";
            if (GetName(str) != "")
                return GetName(str);
            else
                return str;
        }
        private string GetName(string str)//得到新名称
        {
            string tempStr = "";
            int tempInt = 0;
            SplitString(str, ref tempStr, ref tempInt);//把名字和编号分开

            bool isContinue = true;
            while (isContinue)
            {
                try
                {
                    // This is a plain substring test. With "txtName_1" and "txtName_2" in
                    // bodyString, tempInt goes from 1 to 3 and the name is "txtName_3". A body
                    // holding "txtName_10" also counts as containing "txtName_1".
                    if (bodyString.IndexOf(tempStr + tempInt.ToString()) > -1)
                    {
                        tempInt++;
                    }
                    else
                    {
                        isContinue = false;
                    }
                }

                catch
                {
                    // If bodyString is null, IndexOf throws, and the loop stops with the current
                    // number.
                    isContinue = false;
                }
            }
            AutoID = tempStr + tempInt.ToString();
            return AutoID;
        }
        private void SplitString(string value, ref string resultStr, ref int resultInt)
        {
            string tempstr = "";
            if (value.Trim() == "")
                return;   //内容值为空，直接返回
            char c;
            foreach (char item in value)
            {
                c = item;
                if (char.IsNumber(c))
                {
                    tempstr = tempstr + c.ToString();
                }
                else
                {
                    // A non-digit resets the collected digits, so after the loop tempstr holds
                    // only the trailing digit run.
                    tempstr = "";
                }
            }
            // The prefix ends at the last occurrence of that run. For example, "a12_1" gives
            // "a12_" and 1.
            resultStr = value.Substring(0, value.LastIndexOf(tempstr));
            resultInt = Int16.Parse(tempstr);
        }

    }
}
