/*
 * Sends one email through SMTP, using sender settings stored in the first row of the T_Options
 * table. SendEmail first calls GetSenderAccount to load the host, login, password, body template
 * and company name into a SenderAccount, and checks them. It then fills in or checks the message
 * fields according to MessageFormat, builds a System.Net.Mail message and sends it with the stored
 * credentials. Validation failures, and format or SMTP errors raised while sending, all surface as
 * a plain Exception carrying a Chinese message.
 */
using System;
using DataHelper;
using SolteVex.Site.Cache;
using SolteVex.Site;
using System.Web;
using System.Data;
using System.Web.UI.WebControls;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 发送邮件的类
    /// </summary>
    public class CyteNex_SendEmail
    {
        /// <summary>
        /// 验证码 makes SendEmail fill the subject, sender and body from the stored settings; 邮件 sends
        /// the caller's fields as given and requires a non-empty Content.
        /// </summary>
        public enum MessageFormat : int{验证码=0,邮件=1}
        /// <summary>
        /// 邮件信息
        /// </summary>
        public struct EmailMessage
        {
            /// <summary>
            /// In 验证码 mode this is overwritten with the configured login mailbox; in 邮件 mode the
            /// caller must supply a valid address.
            /// </summary>
            public string From;
            public string To;
            public string Subject;
            /// <summary>
            /// Always sent as HTML because IsBodyHtml is set; in 验证码 mode this holds the code that
            /// is inserted into the stored template.
            /// </summary>
            public string Content;
            public MessageFormat Format;
        }
        /// <summary>
        /// 邮件服务器
        /// </summary>
        private struct SenderAccount
        {
            /// <summary>
            /// 登陆邮箱
            /// </summary>
            public string SenderEmail;
            /// <summary>
            /// 邮箱密码
            /// </summary>
            public string SenderPassword;
            /// <summary>
            /// 邮件服务器
            /// </summary>
            public string SenderEmailHost;
            /// <summary>
            /// 邮件格式
            /// </summary>
            public string SenderEmailFormat;
            /// <summary>
            /// 服务器提供商
            /// </summary>
            public string SenderCompany;
        }
        /// <summary>
        /// Reads only the first row of T_Options (Open with 0, 1) and copies five columns into
        /// Sender. Returns false when no row comes back, so SendEmail can report missing settings.
        /// Values go through ToString, so a DBNull becomes an empty string, which SendEmail's empty
        /// checks then reject.
        /// </summary>
        private bool GetSenderAccount(ref SenderAccount Sender)
        {
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            DataTable dt = factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "",0, 1);
            if (dt == null || dt.Rows.Count == 0)
            {
                return false;
            }
            factory.Close();
            Sender.SenderEmail = dt.Rows[0]["EmailUser"].ToString();
            Sender.SenderPassword = dt.Rows[0]["EmailPass"].ToString();
            Sender.SenderEmailHost = dt.Rows[0]["EmailSTMPHost"].ToString();
            // The EmailCCTip column holds the body template used for verification mails.
            Sender.SenderEmailFormat = dt.Rows[0]["EmailCCTip"].ToString();
            Sender.SenderCompany = dt.Rows[0]["CompanyName"].ToString();
            return true;

        }

        /// <summary>
        /// 发送Email
        /// </summary>
        /// <param name="emailMessage">消息结构</param>
        public void SendEmail(EmailMessage emailMessage)
        {
            //获取邮件服务器
            SenderAccount Sender =new SenderAccount();
            // The account is loaded again on every send, so edits to T_Options apply to the next
            // mail.
            if (!GetSenderAccount(ref Sender))
            {
                throw new Exception("不存的系统设置");
            }
            
            if (string.IsNullOrEmpty(Sender.SenderEmailHost))
            {
                throw new Exception("邮件服务器为空,请进行系统设置");
            }
            if (string.IsNullOrEmpty(Sender.SenderPassword))
            {
                throw new Exception("邮箱密码为空,请进行系统设置");
            }
            if (string.IsNullOrEmpty(Sender.SenderEmail))
            {
                throw new Exception("登陆邮箱为空,请进行系统设置");
            }
            // Only the login mailbox is format-checked; the host is only checked for being
            // non-empty.
            if (!PublicFunction.IsEmailFormat(Sender.SenderEmail))
            {
                throw new Exception("登陆的邮箱格式不正确");
            }

            if (emailMessage.Format == MessageFormat.验证码)
            {
                if (string.IsNullOrEmpty(emailMessage.Subject))
                {
                    // Subject defaults to the company name plus " 邮箱验证!", so company "ABC" gives
                    // "ABC 邮箱验证!"; a subject the caller supplied is kept.
                    emailMessage.Subject = Sender.SenderCompany+" 邮箱验证!";
                }
                // When a template is configured, every "XXXXX" in it is replaced by the caller's
                // Content, so template "Code: XXXXX" with Content "4821" gives "Code: 4821". With
                // no template, Content is sent unchanged.
                emailMessage.Content = string.IsNullOrEmpty(Sender.SenderEmailFormat) ? emailMessage.Content : Sender.SenderEmailFormat.Replace("XXXXX", emailMessage.Content);
                emailMessage.From = Sender.SenderEmail;
            }
            else {
                // Plain mails must bring their own body; verification mails are not checked here
                // because the template may supply the text.
                if (string.IsNullOrEmpty(emailMessage.Content))
                {
                    throw new Exception("发送内容为空");
                }   
            }
            //验证参数
            if (string.IsNullOrEmpty(emailMessage.From))
            {
                throw new Exception("发件人为空");
            }
            if (string.IsNullOrEmpty(emailMessage.To))
            {
                throw new Exception("收件人为空");
            }
            if (string.IsNullOrEmpty(emailMessage.Subject))
            {
                throw new Exception("主题为空");
            }
            // These checks run after the format step, so they see the From and Subject filled in
            // for 验证码 mails; IsEmailFormat accepts any text that contains an address-like part.
            if (!PublicFunction.IsEmailFormat(emailMessage.From))
            {
                throw new Exception("发件人的邮箱格式不正确");
            }
            if (!PublicFunction.IsEmailFormat(emailMessage.To))
            {
                throw new Exception("收件人的邮箱格式不正确");
            }
            try
            {
                //初始化一个邮件类型
                using (System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(emailMessage.From, emailMessage.To, emailMessage.Subject, emailMessage.Content))
                {
                    // A new client is built for each call with no port set, so the default or
                    // configured port applies; only the message is disposed by the using block.
                    System.Net.Mail.SmtpClient stmp = new System.Net.Mail.SmtpClient(Sender.SenderEmailHost);
                    stmp.Credentials = new System.Net.NetworkCredential(Sender.SenderEmail, Sender.SenderPassword);
                    message.IsBodyHtml = true;
                    //发送邮件

                    stmp.Send(message);
                }
            }
            catch (FormatException fe)
            {
                // Rethrown as a plain Exception carrying only the message, so callers get the same
                // type as for the validation errors above.
                throw new Exception(fe.Message);
            }
            catch (System.Net.Mail.SmtpException se)
            {
                // SMTP failures are converted the same way; any other exception type propagates
                // unchanged.
                throw new Exception(se.Message);
            }
        }

    }
}
