using System;
using System.Net;
using System.Net.Mail;

namespace ElreVan.Utilities
{
    /// <summary>Sends one mail through an SMTP server with the account's credentials.</summary>
    public class SMTPMailClient
    {
        private readonly string userName;
        private readonly string password;
        private readonly string smtpServer;
        private readonly int port;
        private readonly bool useSsl;
        private readonly string fromAddress;
        private readonly string subject;
        private readonly string body;
        private readonly bool isBodyHtml;
        private readonly int timeout = 100000;
        private readonly bool highPriority;

        /// <summary>A test mail from fromAddress; toAddress is the reply address.</summary>
        public SMTPMailClient(string userName, string password, string smtpServer, int port, string fromAddress, string toAddress, bool useSsl)
            : this(userName, password, smtpServer, port, "Test mail", "Mail server settings test from " + fromAddress + " (replies to " + toAddress + ").", useSsl, false, 100000, false)
        {
            this.fromAddress = fromAddress;
        }

        public SMTPMailClient(string userName, string password, string smtpServer, int port, string subject, string body, bool useSsl, bool isBodyHtml, int timeout, bool highPriority)
        {
            this.userName = userName;
            this.password = password;
            this.smtpServer = smtpServer;
            this.port = port;
            this.subject = subject;
            this.body = body;
            this.useSsl = useSsl;
            this.isBodyHtml = isBodyHtml;
            this.timeout = timeout > 0 ? timeout : this.timeout;
            this.highPriority = highPriority;
            fromAddress = userName;
        }

        /// <summary>Sends the mail to recipient; throws when the server refuses or cannot be reached.</summary>
        public void SendMail(string recipient)
        {
            using (var message = new MailMessage(fromAddress, recipient, subject, body))
            using (var client = new SmtpClient(smtpServer, port))
            {
                message.IsBodyHtml = isBodyHtml;
                message.Priority = highPriority ? MailPriority.High : MailPriority.Normal;
                client.EnableSsl = useSsl;
                client.Timeout = timeout;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                if (!string.IsNullOrEmpty(password))
                    client.Credentials = new NetworkCredential(userName, password);
                client.Send(message);
            }
        }
    }
}
