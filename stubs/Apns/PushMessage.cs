// Stand-in for the push sender of JdSoft.Apple.Apns.Notifications (outside push library, not
// served). No Apple push server is reached: every device of the table gets a PushFail callback,
// then PushMsgFinish is called once, so the callers record each delivery as failed.
using System.Data;

namespace JdSoft.Apple.Apns.Notifications
{
    public class PushMessage
    {
        public delegate void PushSuccess(object sender, Notification notify);

        public delegate void PushFail(object sender, Notification notify);

        public delegate void PushMsgFinish(int msgId);

        private PushSuccess onSuccess;
        private PushFail onFail;
        private PushMsgFinish onFinish;

        public PushMessage(PushSuccess success, PushFail fail, PushMsgFinish finish, string p12File, string p12FilePassword, bool production, int connections)
        {
            onSuccess = success;
            onFail = fail;
            onFinish = finish;
        }

        public void Push(DataTable devices, string text, int msgId)
        {
            if (devices != null && devices.Columns.Contains("Id"))
            {
                foreach (DataRow row in devices.Rows)
                {
                    if (onFail != null)
                    {
                        onFail(this, new Notification(row["Id"].ToString(), msgId, text));
                    }
                }
            }
            if (onFinish != null)
            {
                onFinish(msgId);
            }
        }
    }
}
