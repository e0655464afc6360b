/*
 * Builds a high-priority plain-text message with a UTF-8 subject, body and sender name, and sends
 * it asynchronously over an SSL SMTP connection, reporting the outcome in message boxes.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace SolteVex
{
    class AppSendEmail
    {
        /// <summary>
        /// 发送邮件函数
        /// </summary>
        /// <param name="receive">收件人</param>
        /// <param name="cc">抄送</param>
        /// <param name="name">发件人名称</param>
        /// <param name="title">邮件标题</param>
        /// <param name="content">邮件内容</param>
        public static void Send(string receive, string cc, string name, string title, string content)
        {
            // The outer catch covers building the message, such as a malformed or empty recipient
            // that To.Add rejects, and shows only the stack trace.
            try
            {
                MailMessage msg = new MailMessage();

                // To.Add accepts either a single address or a comma-separated list of addresses.
                msg.To.Add(receive);

                msg.From = new MailAddress("noreply@mailer.example", name, System.Text.UTF8Encoding.UTF8);
                msg.Subject = "系统运行错误";
                msg.Body = content;
                msg.SubjectEncoding = System.Text.UTF8Encoding.UTF8;
                msg.BodyEncoding = System.Text.UTF8Encoding.UTF8;
                msg.IsBodyHtml = false;
                msg.Priority = System.Net.Mail.MailPriority.High;

                SmtpClient client = new SmtpClient();

                client.Credentials = new System.Net.NetworkCredential("YOUR_SMTP_USER", "YOUR_SMTP_PASSWORD");
                client.Host = "smtp.gmail.com";
                client.EnableSsl = true;


                object userState = msg;
                try
                {
                    // The handler is attached before SendAsync so that the completion is always
                    // observed. It runs later, with Error set when the send failed.
                    client.SendCompleted += (s, e) =>
                    {
                        if (e.Error != null)
                            MessageBox.Show(e.Error.Message, "发送邮件出错");
                        else
                            MessageBox.Show("发送成功");
                    };
                    // The message itself is passed as the user state and comes back as e.UserState
                    // in the completion event.
                    client.SendAsync(msg, userState);
                }
                catch (System.Net.Mail.SmtpException se)
                {
                    // Only SmtpExceptions thrown while starting the send land here; failures
                    // during the send arrive in the handler above.
                    MessageBox.Show(se.Message, "发送邮件出错");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }
    }
}
