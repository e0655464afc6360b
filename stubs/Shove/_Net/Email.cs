// Stand-in for Shove._Net.Email (outside library, not served): sends one HTML mail through the
// given SMTP server with System.Net.Mail. "to" may hold several addresses separated by commas or
// semicolons; the host may carry a port as "host:port" (25 otherwise). Returns 0 when the server
// took the mail, -1 when the arguments or the send failed.
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Shove._Net
{
    public class Email
    {
        public static int SendEmail(string from, string to, string subject, string body, string smtpHost, string userName, string password)
        {
            if (string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to) || string.IsNullOrEmpty(smtpHost))
            {
                return -1;
            }

            string host = smtpHost.Trim();
            int port = 25;
            int colon = host.LastIndexOf(':');
            if (colon > 0 && int.TryParse(host.Substring(colon + 1), out int p))
            {
                port = p;
                host = host.Substring(0, colon);
            }

            try
            {
                using (MailMessage message = new MailMessage())
                {
                    message.From = new MailAddress(from.Trim());
                    foreach (string address in to.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (address.Trim() != "")
                        {
                            message.To.Add(address.Trim());
                        }
                    }
                    if (message.To.Count == 0)
                    {
                        return -1;
                    }
                    message.Subject = subject ?? "";
                    message.Body = body ?? "";
                    message.IsBodyHtml = true;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.BodyEncoding = Encoding.UTF8;

                    using (SmtpClient client = new SmtpClient(host, port))
                    {
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        if (!string.IsNullOrEmpty(userName))
                        {
                            client.Credentials = new NetworkCredential(userName, password ?? "");
                        }
                        client.Send(message);
                    }
                }
            }
            catch (Exception)
            {
                return -1;
            }

            return 0;
        }
    }
}
