/*
 * Builds the small result-and-message strings that handlers return, each shaped as
 * {result:N,msg:...} with the number inserted as digits. BuildReturnMsg wraps the message in
 * double quotes, while BuildReturnJSON inserts its argument unchanged, so callers must pass text
 * that is already a complete JSON value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using Shove;
using System.Web.SessionState;


namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// AjaxMethod 的摘要说明
    /// </summary>
    public class AjaxMethod
    {
        /// <summary>
        /// 构建成功的返回信息（json）
        /// </summary>
        /// <returns>json字符串{result:xxx,msg:"eee"}</returns>
        public static string BuildReturnMsg(int number, string message)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{result:");
            sb.Append(number);
            sb.Append(",msg:\"");
            // Inner double quotes are escaped so the message cannot close the quoted value early;
            // for example, say "hi" becomes msg:"say \"hi\"". A null message throws here.
            sb.Append(message.Replace("\"", "\\\""));
            sb.Append("\"}");
            string ret = sb.ToString();
            sb = null;
            return ret;
        }

        /// <summary>
        /// 构建成功的返回信息(json格式{result:xxx,msg:{eee:xxxx,rrr:xxxx}})
        /// </summary>
        /// <returns></returns>
        public static string BuildReturnJSON(int number, string json)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{result:");
            sb.Append(number);
            sb.Append(",msg:");
            sb.Append(json);
            sb.Append("}");
            string ret = sb.ToString();
            sb = null;
            return ret;
        }

    }
}
