/*
 * Holds process-wide static settings for a pop-up message: title and body text, three timings kept
 * as strings, and a flag, true by default, read and written through MsgExit.
 */
using System.Windows.Forms;

namespace SolteVex
{
    public class CheckWinMsg
    {
        public static string msg_title = "title";
        public static string msg_message = "message";
        public static string open_time = "100"; // 渐现渐隐时间
        public static string display_time = "100"; // 消息显示时间
        public static string close_time = "100";// 步骤时间；
        static bool msgexit = true;
        public static bool MsgExit
        {
            get { return CheckWinMsg.msgexit; }
            set { CheckWinMsg.msgexit = value; }
        }
    }

}
