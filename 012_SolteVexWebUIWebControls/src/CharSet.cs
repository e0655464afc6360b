/*
 * Adds CharSet to the partial Enums class; its members take the values 0 to 4 in declaration
 * order, so All is the default.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 字符集
        /// </summary>
        public enum CharSet
        {
            All,
            OnlyNumeric,
            OnlyLetterUpper,
            OnlyLetterLower,
            OnlyLetter
        }
    }
}
