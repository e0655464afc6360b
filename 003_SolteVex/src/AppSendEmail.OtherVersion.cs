/*
 * Builds a plain-text, high-priority UTF-8 email to one address with a fixed subject, starts
 * sending it over SSL-enabled SMTP without waiting, and reports the outcome in message boxes.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
namespace SolteVex
{
    class AppSendEmail
    {
        /// <summary>
        /// Only receive, name and content reach the message; receive must be a valid address, or
        /// To.Add throws and the outer catch shows the stack trace.
        /// </summary>
        public static void Send(string receive, string cc, string name, string title, string content)
        {
            try
            {
                MailMessage message = new MailMessage();

                // 设置收件人
                message.To.Add(receive);

                //设置发件人,发件人需要与设置的邮件发送服务器的邮箱一致
                message.From = new MailAddress("noreply@mail.example", name, Encoding.UTF8);

                // 设置邮件标题
                message.Subject = "系统运行错误";

                //邮件内容
                message.Body = content;

                // 设置邮件标题的编码
                message.SubjectEncoding = Encoding.UTF8;

                // 设置邮件内容的编码
                message.BodyEncoding = Encoding.UTF8;

                // 设置邮件正文为HTML格式true,或者为纯文本false格式
                message.IsBodyHtml = false;

                // 设置邮件优先级
                message.Priority = MailPriority.High;

                // 邮件发送服务器
                SmtpClient client = new SmtpClient();

                //设置发送人的邮箱账号和密码 ，POP3/SMTP服务器的验证信息(注意：用户名和密码将在SMTP服务器上验证)
                client.Credentials = new NetworkCredential("<SMTP_USER>", "<SMTP_PASSWORD>");
                client.Host = "smtp.gmail.com";
                client.EnableSsl = true;
                // The message itself becomes the user token that SendAsync returns in its
                // SendCompleted event arguments.
                object obj = message;
                try
                {
                    //非阻塞发送邮件
                    client.SendAsync(message, obj);
                    // This shows as soon as sending starts, since SendAsync returns before
                    // delivery; later failures arrive through SendCompleted, not the catch below.
                    System.Windows.Forms.MessageBox.Show("发送成功");
                }
                catch (System.Net.Mail.SmtpException oSmtpException)
                {
                    System.Windows.Forms.MessageBox.Show(oSmtpException.Message, "发送邮件出错");
                }
            }
            catch (Exception ex)
            {
                // This catches any other failure, such as an invalid address, and shows only the
                // stack trace, not the message.
                MessageBox.Show(ex.StackTrace);
            }
        }
    }
}
