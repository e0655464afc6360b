// Stand-in for JdSoft.Apple.Apns.Notifications (outside push library, not served): one message
// to one device, as the push callbacks receive it.
namespace JdSoft.Apple.Apns.Notifications
{
    public class Notification
    {
        public Notification(string deviceId, int msgId, string text)
        {
            DeviceId = deviceId;
            MsgId = msgId;
            Text = text;
        }

        public string DeviceId { get; private set; }

        public int MsgId { get; private set; }

        public string Text { get; private set; }
    }
}
