/*
 * Holds message state in private static string fields behind static properties, so every caller in
 * the process shares one copy. FormList and All_Msg can be read and written. Sender_Id,
 * Sender_Time and Sender_Content have getters only, so they keep their empty starting value unless
 * code inside this class assigns them. ClearMsg resets All_Msg and leaves the other values
 * untouched.
 */
using System.Data.SqlClient;
using System.Data.SQLite;
namespace SolteVex
{
    class ClassMessage
    {
        private static string sender_id = "";
        private static string sender_content = "";
        private static string sender_time = "";
        private static string all_msg = "";
        /// <summary>
        /// 获取或设置窗体列表
        /// </summary>
        public static string FormList
        {
            set { formlist = value; }
            get { return ClassMessage.formlist; }
        }
        /// <summary>
        /// 获取发送者Id
        /// </summary>
        public static string Sender_Id
        {
            get { return ClassMessage.sender_id; }
        }
        /// <summary>
        /// 获取发送时间
        /// </summary>
        public static string Sender_Time
        {
            get { return ClassMessage.sender_time; }
        }
        /// <summary>
        /// 初始化消息对象
        /// </summary>
        /// <returns></returns>
        public static bool MsgInitializec()
        {
            // Does no setup work and returns true on every call.
            return true;
        }

        /// <summary>
        /// 获取发送内容
        /// </summary>
        public static string Sender_Content
        {
            get { return ClassMessage.sender_content; }
        }
        /// <summary>
        /// 获取或设置全部消息
        /// </summary>
        public static string All_Msg
        {
            set { all_msg = value; } get { return ClassMessage.all_msg; }
        }
        private static string formlist = "";
        /// <summary>
        /// Empties only All_Msg, through its setter; FormList and the three sender fields keep
        /// whatever they held.
        /// </summary>
        public static void ClearMsg()
        {
            All_Msg = "";     
        }
    }
}
